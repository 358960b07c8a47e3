/*
 * Fills an Excel workbook template with driver rows through Excel COM automation and saves the
 * result as a new file. The file also holds a reflection helper that maps DataTable rows onto
 * objects. GhqyExportExcelByMicrosoft unpacks a five-element argument array and opens the template
 * in a new Excel instance. It splits the driver table into two row sets and writes each into its
 * own worksheet as a 15-column block starting at row 9, with header cells taken from the first row
 * of the DataSet's first table. The outcome comes back as the returned string: the saved path on
 * success, or a code or message on failure, and the finally block closes and releases any Excel
 * instance that was started.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using OfficeOpenXml;
using ETRIMP_Common;
namespace WelveLio
{
    public partial class ExcelHelper
    {
        /// <summary>
        /// 将DataTable转换成泛型集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<T> MapTableToList<T>(DataTable table, Dictionary<string, string> columnMap)
        {
            // A null table yields null rather than an empty list, while a table with no rows
            // yields an empty list.
            if (table == null)
            {
                return default(IList<T>);
            }
            IList<T> list = new List<T>();
            for (var rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
            {
                // A new T is built for each row with its parameterless constructor, and the public
                // properties are read from the runtime type of that instance.
                var item = Activator.CreateInstance<T>();
                var properties = item.GetType().GetProperties();
                for (var columnIndex = 0; columnIndex < table.Columns.Count; columnIndex++)
                {
                    var column = columnIndex;
                    foreach (var property in properties)
                    {
                        // Column names are trimmed and both sides are upper-cased, so a column
                        // named " driverName " matches property DriverName. Columns with no
                        // matching property are skipped, and the break stops at the first match.
                        if (table.Columns[column].ColumnName.Trim().ToUpper().Equals(property.Name.ToUpper()))
                        {
                            // When the column type differs from the property type, the cell goes
                            // through Convert.ChangeType; for example, an Int32 column feeding a
                            // String property gives "42". DBNull becomes null in both branches,
                            // and a value that cannot be converted throws out of the method.
                            if (table.Columns[column].DataType != property.PropertyType)
                            {
                                property.SetValue(item, table.Rows[rowIndex][column] == DBNull.Value ? null : Convert.ChangeType(table.Rows[rowIndex][column], property.PropertyType), null);
                            }
                            else
                            {
                                property.SetValue(item, table.Rows[rowIndex][column] != DBNull.Value ? table.Rows[rowIndex][column] : null, null);
                            }
                            break;
                        }
                    }
                }
                list.Add(item);
            }
            return list;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GhqyExportExcelByMicrosoft(object[] param)
        {
            string expName = string.Empty;
            // param must hold, in order, the driver table, the header DataSet and three values
            // turned into strings. These casts run before the try block, so a short array or a
            // wrong type throws to the caller instead of becoming an error string.
            DataTable dt0 = (DataTable)param[0];
            DataSet ds = (DataSet)param[1];
            string DriverID = param[2].ToString();
            string LineID = param[3].ToString();
            string DirectionID = param[4].ToString();

            // Both the template path and the output path start with DirectionID followed by
            // resource strings. The output name also embeds the current time, formatted by another
            // resource string.
            string templateFile = DirectionID + (string)GetResourceString(1474);
            string saveFile = DirectionID + string.Concat(GetResourceString(1496), GetCurrentTime().ToString((string)GetResourceString(202)), GetResourceString(148));

            Microsoft.Office.Interop.Excel.Workbook xBook = null;
            Microsoft.Office.Interop.Excel.Workbooks books = null;
            Microsoft.Office.Interop.Excel.Worksheet xSheet1 = null;
            Microsoft.Office.Interop.Excel.Worksheet xSheet2 = null;
            Microsoft.Office.Interop.Excel.Application xApp = null;

            try
            {
                // Missing.Value fills each optional argument of Workbooks.Open so that Excel
                // applies its defaults.
                object _Nothing = System.Reflection.Missing.Value;

                xApp = new Microsoft.Office.Interop.Excel.ApplicationClass();

                if (!File.Exists(templateFile))
                {
                    CommonFun.CopyFile(templateFile, CommonFun.getTempFileName());
                }
                books = (Microsoft.Office.Interop.Excel.Workbooks)xApp.Workbooks;
                xBook = (Microsoft.Office.Interop.Excel.Workbook)(books.Open(templateFile, _Nothing, _Nothing, _Nothing,
                    _Nothing, _Nothing, _Nothing, _Nothing, _Nothing, _Nothing, _Nothing, _Nothing, _Nothing, _Nothing, _Nothing));

                xSheet1 = (Microsoft.Office.Interop.Excel.Worksheet)xBook.Worksheets["去程"];
                xSheet2 = (Microsoft.Office.Interop.Excel.Worksheet)xBook.Worksheets["回程"];

                Microsoft.Office.Interop.Excel.Range range1;
                Microsoft.Office.Interop.Excel.Range range2;

                // Both row predicates are stored in fields on first use and reused by later calls
                // on the same instance.
                if (cachedRowPredicateFirst == null)
                {
                    cachedRowPredicateFirst = new Func<DataRow, bool>(IsMatchingRow);
                }
                // driversmyList goes to the first sheet, and driversmyList1 (rows whose
                // DirectionID column equals "2") goes to the second. Both are deferred queries, so
                // every Count() below scans dt0 again.
                var driversmyList = dt0.AsEnumerable().Where(cachedRowPredicateFirst);

                if (cachedRowPredicateSecond == null)
                {
                    cachedRowPredicateSecond = r => r.Field<string>("DirectionID").Equals("2");
                }
                var driversmyList1 = dt0.AsEnumerable().Where(cachedRowPredicateSecond);

                // If either sheet has fewer rows than its row set, the method returns "-1" without
                // saving; the finally block still closes Excel.
                if (xSheet1.Rows.Count < driversmyList.Count() ||
                    xSheet2.Rows.Count < driversmyList1.Count())
                {
                    expName = "-1";
                    return  expName;
                }

                // The template holds 20 data rows, and each extra row is inserted above row 13,
                // inside that block, taking its format from above. With 23 rows, 3 rows are
                // inserted and the data fills rows 9 to 31.
                if (driversmyList.Count()>20)
                {
                    Microsoft.Office.Interop.Excel.Range xRange = (Microsoft.Office.Interop.Excel.Range)xSheet1.Rows[13, Type.Missing];
                    for (int i = 0; i < driversmyList.Count() - 20; i++)
                    {
                        xRange.EntireRow.Insert(Microsoft.Office.Interop.Excel.XlDirection.xlDown,
                                Microsoft.Office.Interop.Excel.XlInsertFormatOrigin.xlFormatFromLeftOrAbove);
                    }
                }

                // Same expansion for the second sheet, counted from its own row set.
                if (driversmyList1.Count()>20)
                {
                    Microsoft.Office.Interop.Excel.Range xRange = (Microsoft.Office.Interop.Excel.Range)xSheet2.Rows[13, Type.Missing];
                    for (int i = 0; i < driversmyList1.Count() - 20; i++)
                    {
                        xRange.EntireRow.Insert(Microsoft.Office.Interop.Excel.XlDirection.xlDown,
                                Microsoft.Office.Interop.Excel.XlInsertFormatOrigin.xlFormatFromLeftOrAbove);
                    }
                }
                // Each row becomes 15 string cells in a 2-D array, so a whole block is written
                // with one Value2 assignment instead of one COM call per cell. The fifteenth
                // column is left blank.
                object[,] tdArr1 = new object[driversmyList.Count(), 15];
                int row = 0;
                foreach (var dr in driversmyList.ToList())
                {
                    tdArr1[row, 0] = dr["SerialNumber"].ToString();
                    tdArr1[row, 1] = dr["Stands"].ToString();
                    tdArr1[row, 2] = dr["DriverCode"].ToString();
                    tdArr1[row, 3] = dr["DriverName"].ToString();
                    tdArr1[row, 4] = dr["DriverAge"].ToString();
                    tdArr1[row, 5] = dr["Seniority"].ToString();
                    // Salary and on-duty values are divided by 100, so 12345 becomes 123.45. An
                    // empty value stays empty, and a non-numeric one throws into the general
                    // catch.
                    tdArr1[row, 6] = string.IsNullOrEmpty(dr["DriverSalary"].ToString()) ? "" : (Convert.ToDecimal(dr["DriverSalary"].ToString()) / 100).ToString();
                    tdArr1[row, 7] = string.IsNullOrEmpty(dr["OnDuty"].ToString()) ? "" : (Convert.ToDecimal(dr["OnDuty"].ToString()) / 100).ToString();
                    tdArr1[row, 8] = dr["PunctualityRate"].ToString();
                    tdArr1[row, 9] = dr["SecurityRate"].ToString();
                    tdArr1[row, 10] = dr["EvaluationScore"].ToString();
                    tdArr1[row, 11] = dr["RewardsPunishments"].ToString();
                    tdArr1[row, 12] = dr["Training"].ToString();
                    tdArr1[row, 13] = dr["Remark"].ToString();
                    tdArr1[row, 14] = string.Empty;

                    row++;
                }

                object[,] tdArr2 = new object[driversmyList1.Count(), 15];
                row = 0;
                foreach (var dr in driversmyList1.ToList())
                {
                    tdArr2[row, 0] = dr["SerialNumber"].ToString();
                    tdArr2[row, 1] = dr["Stands"].ToString();
                    tdArr2[row, 2] = dr["DriverCode"].ToString();
                    tdArr2[row, 3] = dr["DriverName"].ToString();
                    tdArr2[row, 4] = dr["DriverAge"].ToString();
                    tdArr2[row, 5] = dr["Seniority"].ToString();
                    tdArr2[row, 6] = string.IsNullOrEmpty(dr["DriverSalary"].ToString()) ? "" : (Convert.ToDecimal(dr["DriverSalary"].ToString()) / 100).ToString();
                    tdArr2[row, 7] = string.IsNullOrEmpty(dr["OnDuty"].ToString()) ? "" : (Convert.ToDecimal(dr["OnDuty"].ToString()) / 100).ToString();
                    tdArr2[row, 8] = dr["PunctualityRate"].ToString();
                    tdArr2[row, 9] = dr["SecurityRate"].ToString();
                    tdArr2[row, 10] = dr["EvaluationScore"].ToString();
                    tdArr2[row, 11] = dr["RewardsPunishments"].ToString();
                    tdArr2[row, 12] = dr["Training"].ToString();
                    tdArr2[row, 13] = dr["Remark"].ToString();
                    tdArr2[row, 14] = string.Empty;

                    row++;
                }

                // The using block disposes the caller's DataSet when it ends, whether or not an
                // exception occurs, so the caller cannot use it after this call.
                using (ds)
                {
                    if (driversmyList.Count() > 0)
                    {
                        // The target range runs from row 9 to count + 8 across 15 columns,
                        // matching the array's shape. With no rows the write is skipped, but the
                        // header cells are still filled.
                        range1 = xSheet1.get_Range(xSheet1.Cells[9, 1], xSheet1.Cells[driversmyList.Count() + 8, 15]);
                        range1.Value2 = tdArr1;
                    }
                    // Header values come from the first row of the first table, so a DataSet with
                    // no tables or rows throws into the general catch.
                    xSheet1.Cells[1, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1846)].ToString();
                    xSheet1.Cells[2, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1858)].ToString();
                    xSheet1.Cells[3, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1870)].ToString();
                    xSheet1.Cells[4, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1890)].ToString();
                    xSheet1.Cells[5, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1906)].ToString();
                    // DriverID is split into its first four characters and the next two; an ID
                    // shorter than six characters throws into the general catch.
                    xSheet1.Cells[5, 7] = DriverID.Substring(0, 4);
                    xSheet1.Cells[5, 9] = DriverID.Substring(4, 2);
                    xSheet1.Cells[5, 12] = LineID;

                    if (driversmyList1.Count() > 0)
                    {
                        range2 = xSheet2.get_Range(xSheet2.Cells[9, 1], xSheet2.Cells[driversmyList1.Count() + 8, 15]);
                        range2.Value2 = tdArr2;
                    }
                    xSheet2.Cells[1, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1846)].ToString();
                    xSheet2.Cells[2, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1858)].ToString();
                    xSheet2.Cells[3, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1870)].ToString();
                    xSheet2.Cells[4, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1890)].ToString();
                    xSheet2.Cells[5, 3] = ds.Tables[0].Rows[0][(string)GetResourceString(1906)].ToString();
                    xSheet2.Cells[5, 7] = DriverID.Substring(0, 4);
                    xSheet2.Cells[5, 9] = DriverID.Substring(4, 2);
                    xSheet2.Cells[5, 12] = LineID;
                }

                string path = xApp.Version;
                int fileFormat;
                // xApp.Version is parsed as a number, and both branches save with the same format
                // code. From version 12 on, the compatibility check is also turned off so that it
                // does not run during SaveAs.
                if (Convert.ToDouble(path) < 12)
                {
                    fileFormat = -4143;
                }
                else
                {
                    fileFormat = -4143;
                    xBook.CheckCompatibility = false;
                }
                // On success the saved path becomes the return value, and the template is then
                // deleted, ignoring any failure to do so.
                xBook.SaveAs(saveFile, fileFormat, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                xApp.Visible = false;

                expName = saveFile;
                try
                {
                    File.Delete(templateFile);
                }
                catch (Exception)
                {
                }
            }
            catch (System.Runtime.InteropServices.COMException ce)
            {
                // A COM failure returns "2" and tries to delete the template.
                expName = "2";
                try { File.Delete(templateFile); } catch (Exception) { }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and returns a fixed message saying the company
                // Excel template was not found, whatever the exception was, after trying to delete
                // the template.
                LogException(ex, GetResourceString(1986));
                try { File.Delete(templateFile); } catch (Exception) { }
                expName = "对不起，未找到企业Excel模板";
            }
            finally
            {
                if (xApp != null)
                {
                    // Alerts are turned off before Close(false), which discards unsaved changes
                    // without a prompt; the copy written by SaveAs is not affected.
                    xApp.DisplayAlerts = false;
                    if (xBook != null)
                    {
                        xBook.Close(false, Type.Missing, Type.Missing);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(xBook);
                    }
                    xApp.Quit();
                    // After Quit, the application is released with ReleaseComObject, as the
                    // workbook was above. The local references are then cleared before
                    // ForceGarbageCollection is called.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(xApp);
                }
                xBook = null;
                books = null;
                xSheet1 = null;
                xSheet2 = null;
                xApp = null;
                ForceGarbageCollection();
            }
            return expName;

        }


    }
}
