using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using DradaZo;
using ElraDor.Helper;
using Entities;
using ETRIMP_Common;
using WelveLio;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// The members the import pieces (M .ConstructorAndWorker constructor/worker, M .DispatchAndDialogs commands, E .Properties properties,
    /// E .LookupTables lookup tables, E .RiskDataChecks risk lookups) use and none declares: their backing fields, the two
    /// steps M .DispatchAndDialogs calls, the commands the window's buttons bind, and the worker's DoWork, which
    /// reads the chosen Excel sheet into the page's table.
    /// </summary>
    public partial class RCDataImportViewModel
    {
        // E .Properties property backing fields
        private string _entiyName;
        /// <summary>目标表</summary>
        private string _targetTable;
        /// <summary>数据来源</summary>
        private string _dataSource;
        /// <summary>必填(主键)栏位</summary>
        private string[] _requiredColumns;
        private string g4bKMTrYXl;
        private Window _thisWindow;
        private bool _isConver;
        private Visibility _progressBarVisibility;
        private Visibility _lbViewVisibility;
        private string _errowText;
        private string _filePath;
        private Visibility _importErrowVisibility;
        private bool _flyImportResultIsOpen;
        private bool _flyImportErrowIsOpen;
        private bool _isDataImportDelete;
        private string _importDataRowsMsg;

        // E .LookupTables cached lookup tables
        private DataTable _dtCjfs, _dtxmht, _dtysfs, _dtGbcode, _dtfkfs, _dtHdgs, _dtGxht,
            _dtHdxy, _dtKhh, _dtYsxy, _dtGhs, _dtGouGhs, _dtWs, _dtGwGhs, _dtGhsYx,
            _dtGouGxHt, _dtBicod, _dtwtxy, _dtJhfs, _dtBnsh;

        // M .ConstructorAndWorker constructor/worker fields
        private RiskControlBizLogic _riskControlBiz;
        /// <summary>导入模板栏位</summary>
        private List<string> _templateColumns;
        /// <summary>导入错误信息</summary>
        private StringBuilder _importErrors;
        private List<RiskInfo> _riskInfoList;
        private BackgroundWorker _importWorker;
        /// <summary>失败行数</summary>
        private int _failedRowCount;
        /// <summary>导入行数</summary>
        private int _importedRowCount;

        /// <summary>E .RiskDataChecks's names of the risk list and the logic object the constructor creates.</summary>
        private List<RiskInfo> _riskinfos { get { return _riskInfoList; } }
        private RiskControlBizLogic RiskControlBiz { get { return _riskControlBiz; } }

        /// <summary>选择文件 (M .DispatchAndDialogs OnDispatch)</summary>
        private void SelectFile()
        {
            OpenFileDialog();
        }

        /// <summary>开始导入 (M .DispatchAndDialogs StartImport)</summary>
        private void RunDataImport()
        {
            dataimport();
        }

        public ICommand OpenFileCommand
        {
            get { return new RelayCommand(OnDispatch); }
        }

        public ICommand StartImportCommand
        {
            get { return new RelayCommand(StartImport); }
        }

        /// <summary>
        /// Reads the first sheet of FilePath and inserts each row into the import's table (the
        /// table the import type names, else the page's entity table): a column whose header,
        /// without the template's leading '*', names a table column is taken. A row whose insert
        /// fails, or that lacks a required column value, counts as failed; a file that cannot be
        /// read or matches no column is an error.
        /// </summary>
        private void dataimport_DoWork(object sender, DoWorkEventArgs e)
        {
            _importedRowCount = 0;
            _failedRowCount = 0;
            string table = string.IsNullOrEmpty(_targetTable) ? EntiyName : _targetTable;
            DataTable sheet;
            try
            {
                DataSet ds = new ExcelHelper(FilePath).ExcelImport(string.Empty);
                sheet = ds == null || ds.Tables.Count == 0 ? null : ds.Tables[0];
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "RCDataImport");
                _importErrors.AppendLine("读取导入文件出错：" + ex.Message);
                return;
            }
            if (sheet == null || sheet.Rows.Count == 0)
            {
                _importErrors.AppendLine("导入文件数据不能为空!");
                return;
            }
            List<string> tableCols = _riskControlBiz.GetTableColNames(table);
            Dictionary<DataColumn, string> map = new Dictionary<DataColumn, string>();
            foreach (DataColumn dc in sheet.Columns)
            {
                string name = dc.ColumnName.Trim().TrimStart('*');
                string col = tableCols.FirstOrDefault(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
                if (col != null && !map.ContainsValue(col))
                {
                    map.Add(dc, col);
                }
            }
            if (map.Count == 0)
            {
                _importErrors.AppendLine("导入文件的栏位名称与模板不同!");
                return;
            }
            if (IsDataImportDelete)
            {
                _riskControlBiz.ExecuteSql("DELETE FROM " + table);
            }
            BackgroundWorker bw = sender as BackgroundWorker;
            foreach (DataRow dr in sheet.Rows)
            {
                if (DoWorkStop || (bw != null && bw.CancellationPending))
                {
                    e.Cancel = true;
                    return;
                }
                Dictionary<string, object> data = new Dictionary<string, object>();
                foreach (KeyValuePair<DataColumn, string> m in map)
                {
                    string value = dr[m.Key].ToString().Trim();
                    if (UpperFileds.Contains(m.Key.ColumnName.TrimStart('*')))
                    {
                        value = value.ToUpper();
                    }
                    data.Add(m.Value, value.Length == 0 ? null : value);
                }
                if (data.Values.All(v => v == null))
                {
                    continue;
                }
                _importedRowCount++;
                if (_requiredColumns != null && _requiredColumns.Any(k => !string.IsNullOrEmpty(k) && data.Keys.Any(c => string.Equals(c, k, StringComparison.OrdinalIgnoreCase) && data[c] == null)))
                {
                    _failedRowCount++;
                    continue;
                }
                try
                {
                    if (_riskControlBiz.InsertData(data, table) <= 0)
                    {
                        _failedRowCount++;
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "RCDataImport");
                    _failedRowCount++;
                }
            }
        }
    }
}
