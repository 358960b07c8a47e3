/*
 * Prepares an invoice spreadsheet import and holds column helpers for it. The entry routine checks
 * the selected path and clears the previous import's lists, counters and error panel. It then
 * either unzips a .blink package or copies the file into the in-model folder, and hands that path
 * in DataImportPathSheet to BarInitWorker. The helpers trim blank trailing columns from a
 * DataTable, read numeric positions from a name-keyed field map, and compare two arrays of numeric
 * strings, returning an error message or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;

namespace LannoRel.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        #region 导入excel发票
        /// <summary>
        /// Walks columns from the last one leftwards and stops at the first column with any
        /// non-blank cell, so only trailing blank columns are removed. For example, with five
        /// columns where only the last two are blank, columns 5 and 4 go and column 3 ends the
        /// loop. A table with no rows loses every column.
        /// </summary>
        private void RemoveNoUseColumn(DataTable dataTable)
        {
            for (int col = dataTable.Columns.Count; col > 0; col--)
            {
                for (int row = 0; row < dataTable.Rows.Count; row++)
                {
                    // A DBNull cell's ToString() is empty, so it counts as blank.
                    if (!string.IsNullOrEmpty(dataTable.Rows[row][col - 1].ToString().Trim()))
                    {
                        return;
                    }
                }
                dataTable.Columns.Remove(dataTable.Columns[col - 1]);
            }
        }

        private int Getzdxh(Dictionary<string, Dictionary<string, string>> zdmap, string name)
        {
            int result = 0;
            // A missing name or "zdxh" entry throws KeyNotFoundException, and other non-numeric
            // text makes Convert.ToInt32 throw FormatException. Neither is caught here.
            string zdxh = zdmap[name]["zdxh"];
            if (zdxh.Contains("-"))
            {
                // Takes the start of the range, the part before '-'.
                result = Convert.ToInt32(zdxh.Split('-')[0]);
            }
            else if (zdxh.Equals("其它"))
            {
                // 其它 maps to 254 here, whereas GetEndzdxh maps it to 0.
                result = 254;
            }
            else
            {
                result = Convert.ToInt32(zdxh);
            }
            return result;
        }
        /// <summary>
        /// Reads the "end" entry instead. For a range it takes the part after '-', so "3-5" gives
        /// 5.
        /// </summary>
        private int GetEndzdxh(Dictionary<string, Dictionary<string, string>> zdmap, string name)
        {
            int result = 0;
            string zdxh = zdmap[name]["end"];
            if (zdxh.Contains("-"))
            {
                result = Convert.ToInt32(zdxh.Split('-')[1]);
            }
            else if (zdxh.Equals("其它"))
            {
                result = 0;
            }
            else
            {
                result = Convert.ToInt32(zdxh);
            }
            return result;
        }

        /// <summary>
        /// Compares two arrays of integer strings and returns the first failing message. Any parse
        /// failure or missing element is caught and reported as the column-name error.
        /// </summary>
        private string Checkheader(string[] head, string[] head1)
        {
            int position = 0;
            int total = 0;
            string error = "";
            try
            {
                if (head != null && head1 != null)
                {
                    if (head.Length == 1 && head1.Length == 2)
                    {
                        error = "列名有误！";
                    }
                    else if (head.Length >= 1 && head1.Length == 1)
                    {
                        // Reads head[1], so a one-element head throws IndexOutOfRangeException,
                        // which the catch below reports as a header error.
                        position = Convert.ToInt32(head[0]) - Convert.ToInt32(head[1]) - 1;
                        // With head {"10","3"}, position is 10 - 3 - 1 = 6, so head1 {"7"} fails
                        // and {"6"} passes.
                        if (Convert.ToInt32(head1[0]) > position)
                        {
                            error = "发票起始编号缺失！";
                        }
                    }
                    else
                    {
                        // With head {"10","3"} and head1 {"6","3"}, total 10 is not above 10, 6 is
                        // not above 10 - 3 - 1 = 6, and 3 is not above 3, so there is no error. An
                        // empty head1 throws here and lands in the catch.
                        total = Convert.ToInt32(head1[0]) + Convert.ToInt32(head1[1]) + 1;
                        if (total > Convert.ToInt32(head[0]))
                        {
                            error = "发票起始编号缺失！";
                        }
                        else if (Convert.ToInt32(head1[0]) > Convert.ToInt32(head[0]) - Convert.ToInt32(head[1]) - 1)
                        {
                            error = "发票起始编号缺失！";
                        }
                        else if (Convert.ToInt32(head1[1]) > Convert.ToInt32(head[1]))
                        {
                            error = "发票起始编号缺失！";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = "列名有误！";
            }
            // Returns "" when either array is null or when every check passes.
            return error;
        }
        #endregion
        #region 导入符合国税的开票登记excel文件
        private void _backgroundWorker_DoWork()
        {
            // The reset below is skipped while the worker is busy or no file is selected.
            if (BarInitWorker != null && BarInitWorker.IsBusy)
            {
                return;
            }
            if (string.IsNullOrEmpty(ImportFilePath))
            {
                return;
            }
            this.ErrowDetailVisibility = Visibility.Collapsed;
            L7IA91423s = false;
            ReadInInvoiceList.Clear();
            RepeatInvoiceCollection.Clear();
            _unzipFileName = "";
            _unzipFolder = "";
            DataImportPathSheet = ImportFilePath;
            ImportRowCount = OtherRowCount = 0;
            try
            {
                // The extension test ignores case. A path with no '.' makes Substring(-1) throw,
                // and the outer catch reports the import failure.
                if (ImportFilePath.Substring(ImportFilePath.LastIndexOf(".", StringComparison.Ordinal)).ToLower().Equals(".blink"))
                {
                    _unzipFolder = GetBlinkPath.It.GetInModelPath();
                    try
                    {
                        // Only the first extracted name is used. Any exception appends the
                        // not-found message and returns before the worker starts.
                        _unzipFileName = ETRIMP_Common.FolderZip.unZipFile(DataImportPathSheet, _unzipFolder, false)[0];
                    }
                    catch (Exception)
                    {
                        ErrorBuilder.Append("压缩包中未找到对应的发票源文件");
                        return;
                    }
                    DataImportPathSheet = _unzipFolder + "\\" + _unzipFileName;
                }
                else
                {
                    // Other files are copied by name into the in-model folder, overwriting any
                    // same-named file, so the worker reads the copy.
                    DataImportPathSheet = System.IO.Path.Combine(GetBlinkPath.It.GetInModelPath(), ImportFilePath.Substring(ImportFilePath.LastIndexOf("\\", StringComparison.Ordinal) + 1));
                    System.IO.File.Copy(ImportFilePath, DataImportPathSheet, true);
                }

                BarInitWorker.RunWorkerAsync();//启动另外线程
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.ToString());
                ErrorBuilder.Append("导入失败");
                IsImportSuccess = false;
            }
            return;
        }
        #endregion
    }
}
