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
        private string H4UoWNojBP;
        /// <summary>目标表</summary>
        private string ay7KSD6uu0;
        /// <summary>数据来源</summary>
        private string WsQKqJu7eI;
        /// <summary>必填(主键)栏位</summary>
        private string[] FIPKA8X6HK;
        private string g4bKMTrYXl;
        private Window wWsK3gFXxD;
        private bool KTNoCif08h;
        private Visibility VGWow3WIde;
        private Visibility OHUoJiw3Nn;
        private string H1mK8m85Ph;
        private string IknKalPIui;
        private Visibility caTKUIXw9a;
        private bool HrQKpTyPnI;
        private bool mY4KcVC7CT;
        private bool Pl5KZg0sbx;
        private string o54KNbvINY;

        // E .LookupTables cached lookup tables
        private DataTable FV8KD1XOwk, x7mKE708TW, yJPKkjsLbg, K1gKvkqnKQ, x7dKguIXny, pRZKRHMKFa, kZrKtqfNjK,
            RHmKLjqas6, BSfKd5dq9C, E1wKO5yCTH, BwqKGljACx, yfrKortjfl, uSRKK6GFEX, qa9Ks0NsAy, aA5Km3nWmi,
            HmLK7JB8lL, eF3K51X8vf, lECKPMObWA, fL7K0c0Upp, L17KeoHEeR;

        // M .ConstructorAndWorker constructor/worker fields
        private RiskControlBizLogic QgAox2dia8;
        /// <summary>导入模板栏位</summary>
        private List<string> yI5oFF1dbK;
        /// <summary>导入错误信息</summary>
        private StringBuilder QuTozhQt85;
        private List<RiskInfo> YyoKBHvd5f;
        private BackgroundWorker i0KoHn6Woi;
        /// <summary>失败行数</summary>
        private int u0qK9nbOfq;
        /// <summary>导入行数</summary>
        private int freK6XFZVf;

        /// <summary>E .RiskDataChecks's names of the risk list and the logic object the constructor creates.</summary>
        private List<RiskInfo> _riskinfos { get { return YyoKBHvd5f; } }
        private RiskControlBizLogic RiskControlBiz { get { return QgAox2dia8; } }

        /// <summary>选择文件 (M .DispatchAndDialogs OnDispatch)</summary>
        private void Jr2o6aRblX()
        {
            OpenFileDialog();
        }

        /// <summary>开始导入 (M .DispatchAndDialogs StartImport)</summary>
        private void rrEoqxxiwI()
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
            freK6XFZVf = 0;
            u0qK9nbOfq = 0;
            string table = string.IsNullOrEmpty(ay7KSD6uu0) ? EntiyName : ay7KSD6uu0;
            DataTable sheet;
            try
            {
                DataSet ds = new ExcelHelper(FilePath).ExcelImport(string.Empty);
                sheet = ds == null || ds.Tables.Count == 0 ? null : ds.Tables[0];
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "RCDataImport");
                QuTozhQt85.AppendLine("读取导入文件出错：" + ex.Message);
                return;
            }
            if (sheet == null || sheet.Rows.Count == 0)
            {
                QuTozhQt85.AppendLine("导入文件数据不能为空!");
                return;
            }
            List<string> tableCols = QgAox2dia8.GetTableColNames(table);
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
                QuTozhQt85.AppendLine("导入文件的栏位名称与模板不同!");
                return;
            }
            if (IsDataImportDelete)
            {
                QgAox2dia8.ExecuteSql("DELETE FROM " + table);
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
                freK6XFZVf++;
                if (FIPKA8X6HK != null && FIPKA8X6HK.Any(k => !string.IsNullOrEmpty(k) && data.Keys.Any(c => string.Equals(c, k, StringComparison.OrdinalIgnoreCase) && data[c] == null)))
                {
                    u0qK9nbOfq++;
                    continue;
                }
                try
                {
                    if (QgAox2dia8.InsertData(data, table) <= 0)
                    {
                        u0qK9nbOfq++;
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "RCDataImport");
                    u0qK9nbOfq++;
                }
            }
        }
    }
}
