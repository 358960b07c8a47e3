/*
 * Fills a Word template with report data and exports it as a PDF through Word automation. Load
 * opens one of two template files beside the executable, chosen by the system version type. It
 * runs a replace-all for each text replacement item, then matches each table in the document to a
 * table item by the text in its top-left cell. A matched table is filled below its header row,
 * which CheckHeadRow confirms cell by cell. The result is saved as export.pdf in the given folder
 * and its path is returned, or an empty string on any failure.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ETRIMP_Common;

namespace DradaZo.YearEndSettlement
{
    public class ExportYearEndSettleReport
    {
        /// <summary>
        /// Passed for every optional COM argument so that Word uses that argument's default.
        /// </summary>
        private object miss = System.Reflection.Missing.Value;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Load(WordDataModifyCollection dataModifies,string dir)
        {
            // Declared outside the try so the catch block can close the document and quit Word
            // when a step fails partway through.
            Microsoft.Office.Interop.Word._Application word = null;
            Microsoft.Office.Interop.Word._Document wordDoc = null;
            try
            {
                string wordTableLocate = "";
                // The non-company version uses the plain template; every other version type uses
                // the company template.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.NOT_COMPANY_VERSION)
                {
                    wordTableLocate = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "年终奖税率表.docx");
                }
                else
                {
                    wordTableLocate = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "年终奖税率表_公司.docx");
                }
                object path = wordTableLocate;
                object newDir = System.IO.Path.Combine(dir, "export.pdf");
                // In the Open call below, this value fills the Format slot (tenth argument) and
                // isConver fills the Visible slot (twelfth argument).
                object ReadOnly = Microsoft.Office.Interop.Word.WdOpenFormat.wdOpenFormatAuto;
                object format = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatPDF;
                object isConver = true;
                word = new Microsoft.Office.Interop.Word.Application();
                //打开目标文件
                wordDoc = word.Documents.Open(ref path, ref miss, ref miss, ref miss, ref miss, ref miss,
                        ref miss, ref miss, ref miss, ref ReadOnly, ref miss, ref isConver, ref miss, ref miss, ref miss, ref miss);
                wordDoc.SpellingChecked = false;
                wordDoc.ShowSpellingErrors = false;

                //根据提供的数据，进行替换
                foreach(IWordDataModify item in dataModifies)
                {
                    if (item is WordDataReplace)
                    {
                        WordDataReplace replace = (WordDataReplace)item;
                        Replace(wordDoc, replace.Source, replace.To);
                    }
                }

                // Keeps the items whose runtime type implements IWordTableDataModify, so a
                // collection holding only replacements yields no table matches.
                var tableDatas = dataModifies.Where(c=>typeof(IWordTableDataModify).IsAssignableFrom(c.GetType())).Cast<IWordTableDataModify>();
                foreach (Microsoft.Office.Interop.Word.Table rtable in wordDoc.Tables)
                {

                    IWordTableDataModify data = null;
                    #region 表格替换
                    {
                        if (rtable.Rows.Count>0)
                        {
                            // Word collections are 1-based, so this reads the top-left cell. The
                            // first item whose TableName occurs in that text is used, and a table
                            // with no match is left unchanged.
                            data = tableDatas.FirstOrDefault(c => rtable.Rows[1].Cells[1].Range.Text.Contains(c.TableName));
                            if (data != null)
                            {
                                int rowCount = rtable.Rows.Count;

                                for (int i = 1; i <= rowCount; i++)
                                {
                                    Microsoft.Office.Interop.Word.Row row = rtable.Rows[i];
                                    if (row == null)
                                        break;
                                    if (data is WordTableData)
                                    {
                                        WordTableData wordTabdle = (WordTableData)data;
                                        // Rows are scanned until one looks like the header: its
                                        // first cell contains FirstColumnName and CheckHeadRow
                                        // accepts the remaining cells against Keys.
                                        if (!row.Cells[1].Range.Text.Contains(wordTabdle.FirstColumnName) || !CheckHeadRow(row, wordTabdle.Keys.ToList()))
                                            continue;
                                        row = row.Next;
                                        if (row == null)
                                            break;
                                        // Values are written left to right into the row right
                                        // after the header, in the same enumeration order used for
                                        // the header check. The scan then stops, so only the first
                                        // matching header is filled.
                                        Microsoft.Office.Interop.Word.Cell cell = row.Cells[1];
                                        foreach (KeyValuePair<string, string> kv in wordTabdle)
                                        {
                                            cell.Range.Text = kv.Value;
                                            cell = cell.Next;
                                        }
                                        break;
                                    }
                                    else if (data is WordTable)
                                    {
                                        WordTable wordTable = (WordTable)data;
                                        if (row.Cells[1].Range.Text.Contains(wordTable.FirstColumnName) && CheckHeadRow(row, wordTable.Columns))
                                        {
                                            foreach (List<string> list in wordTable)
                                            {
                                                // Each list becomes one row below the header, and
                                                // when the table runs out of rows, Rows.Add appends
                                                // a new one at the end. For example, a two-row table
                                                // (header plus one row) given three lists reuses row
                                                // 2 and appends rows 3 and 4.
                                                row = row.Next;
                                                if (row == null)
                                                    row = rtable.Rows.Add(ref miss);
                                                if (row != null)
                                                {
                                                    Microsoft.Office.Interop.Word.Cell cell = row.Cells[1];
                                                    foreach (string value in list)
                                                    {
                                                        cell.Range.Text = value;
                                                        cell = cell.Next;
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #endregion
                }
                // The document is saved as a PDF at newDir. Closing with false afterwards leaves
                // the template file on disk unchanged, and quitting ends the Word instance started
                // above.
                wordDoc.SaveAs(ref newDir, ref format, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss);
                object doNotSaveChanges = false;
                wordDoc.Close(ref doNotSaveChanges, ref miss, ref miss);
                word.Quit(ref doNotSaveChanges, ref miss, ref miss);

                return newDir.ToString();
            }
            catch(Exception ex)
            {
                // On any failure the empty string signals the error to callers. The Word process
                // started above is closed and quit on this path.
                object noSave = false;
                if (wordDoc != null)
                {
                    try { wordDoc.Close(ref noSave, ref miss, ref miss); } catch { }
                }
                if (word != null)
                {
                    try { word.Quit(ref noSave, ref miss, ref miss); } catch { }
                }
                CommonFunctions.WriteExceptionLog(ex, "ExportYearEndSettleReport");
                return "";
            }
        }

        /// <summary>
        /// Requires the row's cell count to equal columns.Count, then compares cells 2..n with
        /// columns[1..n-1]. columns[0] is skipped because the caller checks the first cell against
        /// FirstColumnName. For example, columns A, B, C on a three-cell row pass only if cell 2
        /// contains B and cell 3 contains C. Matching is by substring, and a one-entry list passes
        /// on the count alone.
        /// </summary>
        private bool CheckHeadRow(Row row,IList<string> columns)
        {
            if (row.Cells.Count != columns.Count)
                return false;
            for(int i=1;i<columns.Count;i++)
            {
                if (!row.Cells[i + 1].Range.Text.Contains(columns[i]))
                    return false;
            }
            return true;
        }
        #region 文档替换方法
        /// <summary>
        /// 文档替换方法
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Replace(Microsoft.Office.Interop.Word._Document wordDoc, string replace, string to)
        {
            object replaceAll = Microsoft.Office.Interop.Word.WdReplace.wdReplaceAll;

            wordDoc.Select();//首先游标选定文档，才能触发其Find的Excute方法。
            // Clearing both formatting settings stops formatting criteria left over from an
            // earlier search from narrowing this one or being applied to the replacement.
            wordDoc.Application.Selection.Find.Replacement.ClearFormatting();
            wordDoc.Application.Selection.Find.ClearFormatting();
            wordDoc.Application.Selection.Find.Text = replace;
            wordDoc.Application.Selection.Find.Replacement.Text = to;
            // wdReplaceAll replaces every occurrence across the selection. The returned flag is
            // Execute's result, which Load ignores.
            return wordDoc.Application.Selection.Find.Execute(ref miss, ref miss, ref miss, ref miss, ref miss,
                                                              ref miss, ref miss, ref miss,
                                                              ref miss, ref miss, ref replaceAll, ref miss, ref miss, ref miss,
                                                              ref miss);
        }
        #endregion

    }
}
