// Written for the build: what the list import's built pieces (.cs, .7, .8) and its openers call and
// no piece declares: the checking prompts, the verify and import steps over the chosen Excel file,
// the certificate-row refresh, the column setup the hub asks for and the reset before a new import.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace LannoRel.ViewModel
{
    public partial class ImportViewModel
    {
        private void ShowCheckingPrompt()
        {
            BorderThicknessVisibility = Visibility.Visible;
        }

        private void CloseCheckingPrompt()
        {
            BorderThicknessVisibility = Visibility.Collapsed;
        }

        private void ShowCheckPassedPrompt()
        {
            VisibilityPrompt = Visibility.Visible;
        }

        /// <summary>Reads the chosen workbook's first sheet; an empty or unreadable file is reported.</summary>
        private void VerifyImportData()
        {
            try
            {
                using (DataSet sheets = ExcelHelpers.ExcelImport())
                {
                    if (sheets == null || sheets.Tables.Count == 0 || sheets.Tables[0].Rows.Count == 0)
                    {
                        _errorBuilder.Append("导入的发票excel中没有表数据");
                        return;
                    }
                    _importDataTable = sheets.Tables[0].Copy();
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ImportViewModel.VerifyImportData");
                _errorBuilder.Append("导入失败：该文件已经损坏或者数据类型不匹配。");
            }
        }

        /// <summary>Writes the verified rows into the list's table (tabName), skipping the pass columns.</summary>
        private void fp_read_cl()
        {
            if (_importDataTable == null)
            {
                VerifyImportData();
            }
            if (_importDataTable == null)
            {
                return;
            }
            _importRowCount = 0;
            _otherRowCount = 0;
            foreach (DataRow row in _importDataTable.Rows)
            {
                var data = new Dictionary<string, object>();
                foreach (DataColumn column in _importDataTable.Columns)
                {
                    if (!_importPassColumns.Contains(column.ColumnName))
                    {
                        data[column.ColumnName] = row[column];
                    }
                }
                try
                {
                    if (_dataLogic.InsertData(data, tabName) > 0) _importRowCount++; else _otherRowCount++;
                }
                catch (Exception ex)
                {
                    _otherRowCount++;
                    _errorBuilder.AppendLine(ex.Message);
                }
            }
        }

        /// <summary>The certificate rows shown after an import are read again from ckbgd_fpzz.</summary>
        private void RefreshFpzz()
        {
            var rows = _dataLogic.QueryData<Entities.InvoiceEntities.ckbgd_fpzz>("ckbgd_fpzz", "select * from ckbgd_fpzz");
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _fpzzCollection.Clear();
                foreach (var row in rows)
                {
                    _fpzzCollection.Add(row);
                }
            }));
        }

        /// <summary>The hub has set the entity type: the import is named after it and the cover shown for it.</summary>
        public void InitImportColumns()
        {
            _importTypeName = _theCurrentEntityType.ToString();
            SetCoverVisibility();
        }

        /// <summary>Clears what a previous import left (rows, certificate rows, messages).</summary>
        public void DeleteAllData()
        {
            _importDataTable = null;
            _fpzzCollection.Clear();
            _errorBuilder.Clear();
            _importRowCount = 0;
            _otherRowCount = 0;
        }
    }
}
