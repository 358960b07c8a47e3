/*
 * Reads the first worksheet of the workbook at exportDirectory through OleDb, maps its header
 * texts to properties of T, converts and checks each column, and builds a list of T from the rows.
 * ColumItems is keyed by property name, and each entry's inner dictionary supplies "BannerName"
 * (the header text), "ColumType" and "ColumMaxLengths". Cell-level problems are appended to
 * errItems and the import continues. An unknown header or any other failure aborts it with a
 * wrapped exception. DataImport fills colVisible and ColumMaxLength with Add, so neither may
 * already hold the keys it writes. LenCompare does the decimal precision check, and OpenExcelFiles
 * opens a file with the shell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace WelveLio
{
    /// <summary>
    /// excel导入导出帮助类
    /// </summary>
    public partial class ExcelHelper
    {
        /// <summary>
        /// EXCEL导入批量插入
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ColumItems"></param>
        /// <param name="colVisible"></param>
        /// <param name="errItems"></param>
        /// <param name="ColumMaxLength"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public IList<T> DataImport<T>(Dictionary<string, Dictionary<string, string>> ColumItems, ref Dictionary<string, string> colVisible, ref IList<ExcelImportErrorInfo> errItems, ref Dictionary<string, int> ColumMaxLength)
        {
            // Stays empty if mapping never runs. Only a successful pass through MapTableToList
            // replaces it.
            IList<T> outList = new List<T>();
            var dt = new DataTable();
            // This column is added to a local table that is never filled or read afterwards. The
            // rows actually come from sheetData.
            dt.Columns.Add("ErrInfo", typeof(string));
            string strCon = string.Empty;

            // Only the ".xls" extension uses the Jet provider; every other extension, including an
            // empty one, goes to ACE. HDR=Yes makes row 1 the column names, and IMEX=1 asks the
            // driver to read mixed-type columns as text.
            if (Path.GetExtension(exportDirectory) == ".xls")
            {
                //Microsoft.Jet.OLEDB.4.0
                strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + exportDirectory + ";Extended Properties='Excel 8.0;HDR=Yes;IMEX=1'";
            }
            else
            {
                //Microsoft.ACE.OLEDB.12.0
                strCon = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + exportDirectory + ";Extended Properties='Excel 12.0;HDR=Yes;IMEX=1'";
            }
            // The connection is disposed in the finally block, so it is closed on both success and
            // failure.
            OleDbConnection myConn = new OleDbConnection(strCon);
            try
            {
                myConn.Open();
                // Only the first row of the table schema is used, and index 2 is its TABLE_NAME
                // column. A workbook with several sheets therefore imports just whichever sheet
                // the provider lists first.
                DataTable schemaTable = myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                string tableName = schemaTable.Rows[0][2].ToString().Trim();
                string sqlStr = "SELECT * FROM [" + tableName + "]";

                OleDbDataAdapter myCommand = new OleDbDataAdapter(sqlStr, myConn);

                DataSet sheetData = new DataSet();
                myCommand.Fill(sheetData, tableName);
                myCommand.Dispose();
                // RemoveUnneededColumns runs before the header check, so any column it drops is
                // not required to match a known header.
                RemoveUnneededColumns(sheetData.Tables[0]);
                // Maps header text to property name, which is the reverse of ColumItems. Two
                // properties with the same BannerName make Add throw, and that ends up as the
                // wrapped import failure.
                Dictionary<string, string> oldColumName = new Dictionary<string, string>();
                T item = Activator.CreateInstance<T>();
                var cols = item.GetType().GetProperties();
                List<string> colDateTimeList = new List<string>();

                foreach (PropertyInfo pro in cols)
                {
                    // Properties named ErrorRows or TableName, and properties missing from
                    // ColumItems, get no header mapping. A sheet column with such a header is then
                    // rejected below.
                    if (pro.Name != "ErrorRows" && pro.Name != "TableName")
                    {
                        if (ColumItems.ContainsKey(pro.Name))
                            oldColumName.Add(ColumItems[pro.Name]["BannerName"], pro.Name);
                    }
                }

                var cc = sheetData.Tables[0].Columns.Count;
                for (int ColumnIndex = 0; ColumnIndex < cc; ColumnIndex++)
                {
                    // Headers are matched after trimming, so " Name " matches a BannerName of
                    // "Name". Any unmatched header aborts the whole import, not just the column.
                    if (!oldColumName.ContainsKey(sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim()))
                    {
                        throw new Exception("数据库字段" + sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim() + "不存在！");
                    }
                    else
                    {
                        var val = string.Empty;
                        var oneValue = oldColumName.TryGetValue(sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim(), out val);
                        // From here on the column is addressed by property name. The later error
                        // entries still show the header text, recovered from oldColumName by
                        // reverse lookup.
                        sheetData.Tables[0].Columns[ColumnIndex].ColumnName = val;
                        var rowType = sheetData.Tables[0].Columns[ColumnIndex].DataType;
                        var newType = typeof(string);
                        // An unknown or unlisted ColumType keeps the default of string.
                        switch (ColumItems[val]["ColumType"])
                        {
                            case "string":
                                newType = typeof(string);
                                break;
                            case "decimal":
                                newType = typeof(decimal);
                                break;
                            case "int":
                                newType = typeof(int);
                                break;
                            case "datetime":
                                newType = typeof(DateTime);
                                break;
                            default:
                                break;
                        }

                        // ColumMaxLength receives the configured length before the "__1" override.
                        // That dictionary can therefore differ from the limit actually checked
                        // below.
                        int colLength = GetColumnsMaxLength(ColumItems, val);
                        ColumMaxLength.Add(val, colLength);
                        if (val is "__1")
                            colLength = 4;
                        var colDisplay = ColumItems[val]["BannerName"];

                        // Conversion happens only when the driver's column type differs from the
                        // target. A new column val + "__TempValue" holds the converted values,
                        // while the original stays in place for the length checks further down.
                        if (rowType != newType)
                        {
                            DataColumn newColumn = new DataColumn();
                            newColumn.ColumnName = (val + "__TempValue");
                            newColumn.DataType = newType;
                            sheetData.Tables[0].Columns.Add(newColumn);

                            if (newType == typeof(string))
                            {
                                for (int j1 = 0; j1 < sheetData.Tables[0].Rows.Count; j1++)
                                {
                                    sheetData.Tables[0].Rows[j1][val + "__TempValue"] = sheetData.Tables[0].Rows[j1][val].ToString();
                                }
                            }
                            else if (newType == typeof(DateTime))
                            {
                                for (int j1 = 0; j1 < sheetData.Tables[0].Rows.Count; j1++)
                                {
                                    // Each date branch below is picked by the trimmed text length.
                                    // An empty cell is skipped, so its converted value stays
                                    // DBNull and gets no error.
                                    var oneValues = sheetData.Tables[0].Rows[j1][val].ToString().Trim();
                                    try
                                    {
                                        if (oneValues.Length == 0)
                                            continue;
                                        else if (oneValues.Length < 8)
                                        {
                                            // Values shorter than 8 characters, such as "2000-1-1"
                                            // or a 5-digit date serial, are reported without any
                                            // parse attempt.
                                            var oneKeys = oldColumName.First(m => m.Value == val).Key;
                                            ExcelImportErrorInfo errItem1 = new ExcelImportErrorInfo();
                                            errItem1.ExcelErrRow = j1 + 1;
                                            errItem1.ExcelErrColumn = sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim();
                                            errItem1.ErrInfo = "第" + errItem1.ExcelErrRow + "行数据[" + oneKeys.ToString() + "]格式错误(日期格式为：2000/01/01或2000-01-01或20000101)！";
                                            errItems.Add(errItem1);
                                            continue;
                                        }
                                        else if (oneValues.Length == 8 && !oneValues.Contains("-"))
                                        {
                                            // An 8-character value without a dash is read as
                                            // yyyyMMdd, so "20000101" becomes "2000-01-01". A
                                            // non-digit in those positions makes Convert throw and
                                            // is reported by the catch.
                                            oneValues = oneValues.Substring(0, 4) + "-" + oneValues.Substring(4, 2) + "-" + oneValues.Substring(6, 2);
                                            sheetData.Tables[0].Rows[j1][val + "__TempValue"] = Convert.ToDateTime(oneValues);
                                        }
                                        else if (oneValues.Length >= 8 && oneValues.Length < 10 && oneValues.Contains("-"))
                                        {
                                            // Covers dashed forms of 8 or 9 characters, such as
                                            // "2000-1-01", which are parsed by the current
                                            // culture.
                                            sheetData.Tables[0].Rows[j1][val + "__TempValue"] = Convert.ToDateTime(oneValues);
                                        }
                                        else if (oneValues.Length >= 10)
                                        {
                                            // A value the current culture can parse keeps only
                                            // its date. Otherwise fixed positions assume a
                                            // four-digit year and two-digit month and day, so
                                            // any separator works.
                                            // "2000/01/01 0:00:00" becomes "2000-01-01", and any
                                            // time part is dropped.
                                            DateTime parsedDate;
                                            if (DateTime.TryParse(oneValues, out parsedDate))
                                            {
                                                sheetData.Tables[0].Rows[j1][val + "__TempValue"] = parsedDate.Date;
                                            }
                                            else
                                            {
                                                oneValues = oneValues.Substring(0, 4) + "-" + oneValues.Substring(5, 2) + "-" + oneValues.Substring(8, 2);
                                                sheetData.Tables[0].Rows[j1][val + "__TempValue"] = Convert.ToDateTime(oneValues);
                                            }
                                        }
                                        else
                                        {
                                            // Reached only by a 9-character value with no dash.
                                            // That value is read as an integer OLE Automation date
                                            // serial, and its date part is round-tripped through
                                            // the culture's short date format.
                                            oneValues = DateTime.FromOADate(Convert.ToInt32(sheetData.Tables[0].Rows[j1][val])).ToString("d");
                                            sheetData.Tables[0].Rows[j1][val + "__TempValue"] = Convert.ToDateTime(oneValues);
                                        }
                                    }
                                    catch (Exception ex1)
                                    {
                                        // Any conversion exception lands here, including a failing
                                        // Substring on a 10+ character value that the culture
                                        // cannot parse. The reported row is 1-based among data
                                        // rows, because the header row is not counted.
                                        var oneKeys1 = oldColumName.First(m => m.Value == val).Key;
                                        ExcelImportErrorInfo errItem2 = new ExcelImportErrorInfo();
                                        errItem2.ExcelErrRow = j1 + 1;
                                        errItem2.ExcelErrColumn = sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim();
                                        errItem2.ErrInfo = "第" + errItem2.ExcelErrRow + "行数据[" + oneKeys1.ToString() + "]格式错误(日期格式为：2000/01/01或2000-01-01或20000101)！";
                                        errItems.Add(errItem2);
                                    }
                                }
                            }
                            else if (newType == typeof(int))
                            {
                                for (int j1 = 0; j1 < sheetData.Tables[0].Rows.Count; j1++)
                                {
                                    try
                                    {
                                        // Empty cells turn into "" and fail Convert.ToInt32, so a
                                        // blank integer cell is reported as an error rather than
                                        // left null.
                                        sheetData.Tables[0].Rows[j1][val + "__TempValue"] = Convert.ToInt32(sheetData.Tables[0].Rows[j1][val].ToString());
                                    }
                                    catch (Exception ex1)
                                    {
                                        var oneKeys = oldColumName.First(m => m.Value == val).Key;
                                        ExcelImportErrorInfo errItem2 = new ExcelImportErrorInfo();
                                        errItem2.ExcelErrRow = j1 + 1;
                                        errItem2.ExcelErrColumn = sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim();
                                        errItem2.ErrInfo = "第" + errItem2.ExcelErrRow + "行数据[" + oneKeys.ToString() + "]类型错误(应为整数类型)！";
                                        errItems.Add(errItem2);
                                    }
                                }
                            }                            
                            else if (newType == typeof(decimal))
                            {
                                for (int j1 = 0; j1 < sheetData.Tables[0].Rows.Count; j1++)
                                {
                                    try
                                    {
                                        try
                                        {
                                            // The string parse runs first. If it throws, the raw
                                            // cell value is converted directly, and only a failure
                                            // of both counts as a row error.
                                            sheetData.Tables[0].Rows[j1][val + "__TempValue"] = Convert.ToDecimal(sheetData.Tables[0].Rows[j1][val].ToString());
                                        }
                                        catch
                                        {
                                            sheetData.Tables[0].Rows[j1][val + "__TempValue"] = Convert.ToDecimal(sheetData.Tables[0].Rows[j1][val]);
                                        }
                                    }
                                    catch (Exception ex1)
                                    {
                                        var oneKeys = oldColumName.First(m => m.Value == val).Key;
                                        ExcelImportErrorInfo errItem2 = new ExcelImportErrorInfo();
                                        errItem2.ExcelErrRow = j1 + 1;
                                        errItem2.ExcelErrColumn = sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim();
                                        errItem2.ErrInfo = "第" + errItem2.ExcelErrRow + "行数据[" + oneKeys.ToString() + "]类型错误(应为整数类型)！";
                                        errItems.Add(errItem2);
                                    }
                                }
                            }
                            
                            // Every converted column is queued for the swap at the end, not only
                            // date columns.
                            colDateTimeList.Add(val);
                        }
                        // These checks read the original column text, not the converted value, so
                        // for dates and decimals they measure what the driver returned. Only the
                        // first matching check in the chain applies to each row.
                        for (int j1 = 0; j1 < sheetData.Tables[0].Rows.Count; j1++)
                        {
                            var oneValues = sheetData.Tables[0].Rows[j1][val].ToString().Trim();
                            // The length is counted in bytes of Encoding.Default, not in
                            // characters. A colLength of -1 turns the upper-bound check off.
                            if (System.Text.Encoding.Default.GetByteCount(oneValues) > colLength && colLength != -1)
                            {
                                var oneKeys = oldColumName.First(m => m.Value == val).Key;
                                ExcelImportErrorInfo errItem2 = new ExcelImportErrorInfo();
                                errItem2.ExcelErrRow = j1 + 1;
                                errItem2.ExcelErrColumn = sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim();
                                errItem2.ErrInfo = "第" + errItem2.ExcelErrRow + "行数据[" + oneKeys.ToString() + "]应该小于" + colLength + "个字长度(1个汉字=2个字长)！";
                                errItems.Add(errItem2);
                            }
                            else if (val is "UnitMark" && System.Text.Encoding.Default.GetByteCount(oneValues) != colLength)
                            {
                                // UnitMark values must have exactly colLength bytes, so an empty
                                // cell fails whenever colLength is above zero.
                                var oneKeys = oldColumName.First(m => m.Value == val).Key;
                                ExcelImportErrorInfo errItem2 = new ExcelImportErrorInfo();
                                errItem2.ExcelErrRow = j1 + 1;
                                errItem2.ExcelErrColumn = sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim();
                                errItem2.ErrInfo = "第" + errItem2.ExcelErrRow + "行数据[" + oneKeys.ToString() + "]应该等于" + colLength + "个字长度(1个汉字=2个字长)！";
                                errItems.Add(errItem2);
                            }
                            else if (newType == typeof(decimal))
                            {
                                // Only a setting containing a comma, read as "total,scale" such as
                                // "10,2", is checked. The value is split on '.' into integer and
                                // fraction parts, and any exception during the check is ignored.
                                string strZKW_前部 = ColumItems[val]["ColumMaxLengths"];
                                if (strZKW_前部.Contains(","))
                                {
                                    try
                                    {
                                        string[] oneLenFn = strZKW_前部.Split(',');
                                        string[] oneTransmittedIntensityFn = oneValues.Split('.');
                                        // A total of "-" becomes 100000000, so "-,2" is checked as
                                        // total 100000000 with scale 2.
                                        if (oneLenFn.Length > 0 && oneLenFn[0] == "-")
                                        { oneLenFn[0] = "100000000"; }

                                        // Example: setting "10,2" and cell "12345678.5" give an
                                        // integer part of 8 digits. That exceeds 10-2-1 = 7, so
                                        // the returned message is non-empty and a row error is
                                        // added.
                                        var oneLenCompare = LenCompare(oneLenFn, oneTransmittedIntensityFn);
                                        if (oneLenCompare.Length > 0)
                                        {
                                            var oneKeys = oldColumName.First(m => m.Value == val).Key;
                                            ExcelImportErrorInfo errItem2 = new ExcelImportErrorInfo();
                                            errItem2.ExcelErrRow = j1 + 1;
                                            errItem2.ExcelErrColumn = sheetData.Tables[0].Columns[ColumnIndex].ColumnName.Trim();
                                            errItem2.ErrInfo = "第" + errItem2.ExcelErrRow + "行数据[" + oneKeys.ToString() + "]数据类型错误(应为浮点型):" + oneLenCompare;
                                            errItems.Add(errItem2);
                                        }
                                    }
                                    catch (Exception ex1) { };
                                }
                            }
                        }
                    }
                }

                // Drops each original column and gives its converted twin the property name. The
                // mapper then sees only the typed values.
                for (int j = 0; j < colDateTimeList.Count; j++)
                {
                    sheetData.Tables[0].Columns.Remove(colDateTimeList[j]);
                    sheetData.Tables[0].Columns[colDateTimeList[j] + "__TempValue"].ColumnName = colDateTimeList[j];
                }
                // After the renames, every column whose name is a ColumItems key is added with its
                // header text. A key already in colVisible makes Add throw.
                foreach (DataColumn column in sheetData.Tables[0].Columns)
                {
                    if (ColumItems.ContainsKey(column.ColumnName))
                        colVisible.Add(column.ColumnName, ColumItems[column.ColumnName]["BannerName"]);
                }
                // Runs even when errItems is not empty. Callers must inspect errItems to tell
                // whether the rows are usable.
                outList = MapTableToList<T>(sheetData.Tables[0], oldColumName);
            }
            catch (Exception ex)
            {
                // Every failure, including the unknown-header exception, is rewrapped with a fixed
                // message. The caught exception becomes the new inner exception.
                throw new Exception("数据导入操作失败！", ex);
            }
            finally
            {
                // Disposed only after the adapter has filled the DataSet, or after a failure. The
                // adapter itself was disposed right after Fill.
                myConn.Dispose();
            }
            return outList;
        }

        /// <summary>
        /// 打开EXCEL文档
        /// </summary>
        /// <param name="path"></param>
        public void OpenExcelFiles(string path)
        {
            try
            {
                // A missing file throws this message and is caught just below. The catch
                // recognises it by its message text.
                if (!File.Exists(path))
                {
                    throw (new Exception("文件不存在！"));
                }
                // Process.Start on a document path hands it to the shell, which opens it in the
                // program associated with its extension.
                Process.Start(path);
            }
            catch (Exception ex)
            {
                // Every failure is logged before the rethrow, including the missing-file case.
                LogHelper.Fatal("error:extraction_2:" + "", ex);
                if (ex.Message == "文件不存在！")
                    throw (new Exception("文件不存在！"));
                else
                {
                    // The new exception takes the caught exception's InnerException, not the
                    // caught exception itself, so it may have no inner exception.
                    throw (new Exception("打开EXCEL文档失败！", ex.InnerException));
                }
            }
        }

        /// <summary>
        /// 比较数组长度大小
        /// </summary>
        /// <param name="sheDing"></param>
        /// <param name="bj"></param>
        /// <returns></returns>
        public string LenCompare(string[] sheDing, string[] bj)
        {
            // Returns "" when the value fits or cannot be checked, and otherwise a message naming
            // the part that is too long. DataImport treats any non-empty result as a row error.
            string rtnValue = "";
            try
            {
                if (sheDing != null && bj != null)
                {
                    // sheDing is the split "total,scale" setting, and bj is the value split on
                    // '.'. The integer part is checked before the fraction, so only the first
                    // violation is reported.
                    if (sheDing.Length == 2)  //若文件最大设置指标为2,即前部X后部y
                    {
                        if (bj.Length == 2) //实际值为2
                        {
                            // The integer part is compared by its digit count.
                            // The limit is total minus scale minus 1. For example, a setting of
                            // "10,2" gives 10-2-1 = 7 digits, and the fraction may have at most
                            // 2 digits.
                            if (bj[0].TrimStart('-').Length > Convert.ToInt32(sheDing[0]) - Convert.ToInt32(sheDing[1]) - 1)  //若前部大于设置的前部最大值
                            {
                                rtnValue = "前部" + bj[0] + "超出最大限制" + (Convert.ToInt32(sheDing[0]) - Convert.ToInt32(sheDing[1]) - 1); ;
                            }
                            else if (bj[1].Length > Convert.ToInt32(sheDing[1]))  //若后部大于设置的后部最大值
                            {
                                rtnValue = "后部" + bj[1] + "超出最大限制" + sheDing[1];
                            }
                        }
                        else if (bj.Length == 1)  //实际只有1
                        {
                            // A value without '.' is checked only on its integer digits. For
                            // "10,2" and "-1234567", the sign is stripped, 7 digits pass, and 8
                            // digits fail.
                            if (bj[0].TrimStart('-').Length > (Convert.ToInt32(sheDing[0]) - Convert.ToInt32(sheDing[1]) - 1))
                            {
                                rtnValue = "前部" + bj[0] + "超出最大限制" + (Convert.ToInt32(sheDing[0]) - Convert.ToInt32(sheDing[1]) - 1);
                            }
                        }
                    }
                    else if (sheDing.Length == 1)  //若文件最大设置指标为1 前部长度
                    {
                        if (bj.Length == 2)  //实际不为空
                        {
                            // With a one-part setting, the integer part's numeric value is
                            // compared, not its digit count. For example, setting "100" with value
                            // "150.5" is rejected, while a value without '.' is not checked.
                            if (Convert.ToInt32(bj[0]) > Convert.ToInt32(sheDing[0]))
                            {
                                rtnValue = "前部" + bj[0] + "超出最大限制" + Convert.ToInt32(sheDing[0]);
                            }
                        }
                        else if (bj.Length < 1)
                        {
                            rtnValue = "";
                        }
                    }
                    else if (sheDing.Length == 0)
                    {
                        rtnValue = "";
                    }
                    else { rtnValue = ""; }
                }
                else { rtnValue = ""; }
            }
            catch (Exception e) { rtnValue = ""; }
            // A setting with three or more parts, or a non-numeric part, yields "". A non-numeric
            // part throws inside Convert, and the catch turns that into "".
            return rtnValue;
        }
    }
}
