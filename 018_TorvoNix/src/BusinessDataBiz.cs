/*
 * Reads the first sheet of an Excel workbook through OLE DB, maps its header captions onto the
 * columns of a template DataTable, and checks every cell against the template's types, lengths and
 * decimal precision. Problems are not thrown; each one is collected as a row in an error table
 * while the converted data is kept. The cleaned table then gets derived amounts, percentages and
 * padded period fields filled in. Both the data table and the error table are published through
 * static FrameworkInfomation fields rather than returned, so callers read them after a true
 * result. Any failure is rethrown as one of two generic messages.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;



using System.Data.OleDb;

using System.Windows.Forms;


using EvmeBex;
using DetailEntities;
using BusinessLogic;
using WelveLio;
using ETRIMP_Common;

#endregion

namespace TorvoNix
{
    public partial class BusinessDataBiz
    {
        /// <summary>
        /// Excel數據轉化成DataSet,同時驗證DataSet中的數據是否合法
        /// </summary>
        /// <param name="objtemp">需要導入數據的列、Excel路徑、數據類型ID</param>
        /// <returns></returns>
        public bool Xls_dr(object[] objtemp)
        {
            // objtemp is positional: [0] is the template table whose Caption values must match the
            // Excel headers, [1] is the workbook path, and [2] is the data type ID that switches
            // the type-specific rules below.
            DataTable dt = (DataTable)objtemp[0];
            string strPath = objtemp[1].ToString();
            string strTypeID = objtemp[2].ToString();

            string strSQLCon = string.Empty;
            // The extension test is an exact, case-sensitive match, so only a lowercase ".xls"
            // uses the Jet 8.0 provider; every other extension, ".XLS" included, goes to ACE 12.0.
            // IMEX=1 makes the providers read mixed-type columns as text, which is why column
            // types are compared and converted further down.
            if (Path.GetExtension(strPath) == ".xls")
                strSQLCon = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strPath + @";Extended Properties='Excel 8.0;IMEX=1;ReadOnly=False'";
            else
                strSQLCon = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strPath + @";Extended Properties='Excel 12.0;IMEX=1;ReadOnly=False'";
            OleDbConnection sqlCon = new OleDbConnection(strSQLCon);
            // Collects every validation problem instead of stopping at the first, so the user can
            // see all bad cells at once.
            DataTable Err_dt = new DataTable();
            Err_dt.Columns.Add("Term_Err", typeof(string));
            try
            {
                #region 打開Excel數據表
                sqlCon.Open();
                DataTable dt1 = sqlCon.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                // Column 2 of the OleDb tables schema is TABLE_NAME, and only the first row is
                // used, so only the first sheet the provider lists is imported.
                string tableName = dt1.Rows[0][2].ToString().Trim();

                string strCom = "SELECT * FROM [" + tableName + "]";
                OleDbDataAdapter da = new OleDbDataAdapter(strCom, sqlCon);

                DataSet ds = new DataSet();
                da.Fill(ds, tableName);
                // An empty sheet throws here, but the catch below replaces this message with one
                // of its own.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    JSException jE = new JSException("導入Excel表無數據!");
                    throw jE;
                }
                #endregion

                ds.Tables[0].AcceptChanges();
                // Taken before the columns are renamed, so this clone keeps the original Excel
                // header names as its schema.
                FrameworkInfomation._DataImportContainsColumns = ds.Tables[0].Clone();
                // d1 maps the template caption, which is what the Excel header must contain, to
                // the template column name. Add throws on a duplicate caption, and that also ends
                // in the generic error below.
                Dictionary<string, string> d1 = new Dictionary<string, string>();
                List<string> lcolumnName = new List<string>();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // The update-user column, auto-increment columns and the imm column are left
                    // out of the map, so an Excel header matching their caption is rejected as
                    // unknown.
                    if (dt.Columns[i].ColumnName != "upt_usr_id" && !dt.Columns[i].AutoIncrement && dt.Columns[i].ColumnName != DEnumHandle.AttributeAbbreviation.imm.ToString())
                    {
                        d1.Add(dt.Columns[i].Caption.Trim(), dt.Columns[i].ColumnName.Trim());
                    }
                }
                int count = ds.Tables[0].Columns.Count;

                KeyValuePair<string, string> Month = new KeyValuePair<string, string>();
                string      headername  = null, caption = null;
                Type        t0          = null, t1 = null;
                int         iMaxLength  = 0;
                DataColumn  dataColumn;
                for (int i = 0; i < count; i++)
                {
                    // Every Excel header must be a known caption; one extra or misspelt header
                    // fails the whole import.
                    if (!d1.ContainsKey(ds.Tables[0].Columns[i].ColumnName.Trim()))
                    {
                        throw new Exception(ds.Tables[0].Columns[i].ColumnName.Trim() + "不存在模板字段中，導入失敗!");
                    }

                    headername = string.Empty;
                    d1.TryGetValue(ds.Tables[0].Columns[i].ColumnName.Trim(), out headername);
                    // After this rename the Excel column carries the template name. The
                    // error-reporting lookups below therefore search d1 by value to get the
                    // caption back for messages.
                    ds.Tables[0].Columns[i].ColumnName = headername;

                    t0 = ds.Tables[0].Columns[i].DataType;
                    t1 = dt.Columns[headername].DataType;
                    iMaxLength = dt.Columns[headername].MaxLength;

                    // Year is held to 4 bytes whatever the template's MaxLength says.
                    if (headername == "Year")
                    {
                        iMaxLength = 4;
                    }
                    caption = dt.Columns[headername].Caption;

                    // When the provider's inferred type differs from the template type, a parallel
                    // "<name>_DataErr" column of the template type receives the converted values.
                    // The raw column stays in place for the length checks, and the two are swapped
                    // after validation.
                    if (t0 != t1)
                    {
                        dataColumn = new DataColumn();
                        dataColumn.ColumnName = headername + "_DataErr";
                        dataColumn.DataType = t1;
                        ds.Tables[0].Columns.Add(dataColumn);
                        // For string targets every value is copied through ToString, so DBNull
                        // becomes an empty string.
                        if (t1 == typeof(System.String))
                        {
                            for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                            {
                                ds.Tables[0].Rows[j][headername + "_DataErr"] = ds.Tables[0].Rows[j][headername].ToString();
                            }
                        }
                        else if (t1 == typeof(System.DateTime))
                        {
                            for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                            {
                                string strValue = ds.Tables[0].Rows[j][headername].ToString().Trim();
                                try
                                {
                                    // Blank dates are skipped and left null. Values shorter than 8
                                    // characters are reported as bad dates without trying to parse
                                    // them.
                                    if (strValue.Length == 0)
                                    {
                                        continue;
                                    }
                                    if (strValue.Length < 8)
                                    {
                                        Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                                        Err_dt.Rows.Add(CreateNewDateRow("日期格式錯誤", j + 1, Month.Key.ToString(), Err_dt));
                                        continue;
                                    }
                                    string[] strDateStr = new string[5];
                                    // An 8-character value with no slash is read as yyyyMMdd and
                                    // rewritten as yyyy-MM-dd.
                                    if (strValue.Length == 8 && !strValue.Contains("/"))
                                    {
                                        strDateStr[0] = strValue.Substring(0, 4);
                                        strDateStr[1] = "-";
                                        strDateStr[2] = strValue.Substring(4, 2);
                                        strDateStr[3] = "-";
                                        strDateStr[4] = strValue.Substring(6, 2);
                                        strValue = string.Concat(strDateStr);
                                    }
                                    else if (strValue.Length >= 10)
                                    {
                                        strDateStr[0] = strValue.Substring(0, 4);
                                        strDateStr[1] = "-";
                                        strDateStr[2] = strValue.Substring(5, 2);
                                        strDateStr[3] = "-";
                                        strDateStr[4] = strValue.Substring(8, 2);
                                        strValue = string.Concat(strDateStr);
                                    }
                                    else if (!strValue.Contains("/"))
                                    {
                                        DateTime dtValue = Convert.ToDateTime(ds.Tables[0].Rows[j][headername].ToString());
                                        strValue = dtValue.ToString("yyyy-MM-dd");
                                    }
                                    ds.Tables[0].Rows[j][headername + "_DataErr"] = Convert.ToDateTime(strValue);
                                }
                                catch (Exception)
                                {
                                    Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                                    Err_dt.Rows.Add(CreateNewDateRow("日期格式錯誤", j + 1, Month.Key.ToString(), Err_dt));
                                }
                            }
                        }
                        else if (t1 == typeof(System.Int32))
                        {
                            for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                            {
                                try
                                {
                                    // Convert.ToInt32 on a string rejects blanks and values with a
                                    // decimal point, such as "3.0", so those cells are reported as
                                    // not numeric.
                                    ds.Tables[0].Rows[j][headername + "_DataErr"] = Convert.ToInt32(ds.Tables[0].Rows[j][headername].ToString());
                                }
                                catch (Exception)
                                {
                                    Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                                    Err_dt.Rows.Add(CreateNewDateRow("不是數字數據", j + 1, Month.Key.ToString(), Err_dt));
                                }
                            }
                        }
                        else if (t1 == typeof(System.Decimal))
                        {
                            for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                            {
                                try
                                {
                                    // The string parse is tried first. If it fails, the raw object
                                    // is converted directly, which covers a numeric cell value
                                    // whose text form does not parse.
                                    try
                                    {
                                        ds.Tables[0].Rows[j][headername + "_DataErr"] = Convert.ToDecimal(ds.Tables[0].Rows[j][headername].ToString());
                                    }
                                    catch
                                    {
                                        ds.Tables[0].Rows[j][headername + "_DataErr"] = Convert.ToDecimal(ds.Tables[0].Rows[j][headername]);
                                    }

                                }
                                catch (Exception)
                                {
                                    Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                                    Err_dt.Rows.Add(CreateNewDateRow("不是數字數據", j + 1, Month.Key.ToString(), Err_dt));
                                }
                            }
                        }
                        // Remembers which columns have a "_DataErr" twin so they can be swapped in
                        // after validation.
                        lcolumnName.Add(headername);
                    }

                    // These checks run for every column, converted or not, and use the raw trimmed
                    // text rather than the typed value.
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {
                        string strValue = ds.Tables[0].Rows[j][headername].ToString().Trim();
                        // Length is counted in bytes of the system default encoding, so in a
                        // double-byte code page each such character counts as two. A MaxLength of
                        // -1, the DataColumn default, means no limit.
                        if (Encoding.Default.GetByteCount(strValue) > iMaxLength && iMaxLength != -1)
                        {
                            Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                            Err_dt.Rows.Add(CreateNewDateRow("字數過長", j + 1, Month.Key.ToString(), Err_dt));
                        }
                        // Wrapping the name in commas makes this an exact match against the four
                        // period columns, so a name like "Mon" does not match "Month".
                        if (",Year,Month,Week,Day,".Contains("," + headername + ",") && MethodHandle.externalvariable(strValue))
                        {
                            Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                            Err_dt.Rows.Add(CreateNewDateRow(Month.Key + "含有非法字幕", j + 1, Month.Key.ToString(), Err_dt));
                        }
                        // M5105 imports also need Period to be at least 10 characters and Code and
                        // Name to be non-blank.
                        if (strTypeID == "M5105")
                        {
                            if (headername == "Period" && strValue.Length < 10)
                            {
                                Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                                Err_dt.Rows.Add(CreateNewDateRow(Month.Key + "日期長度不足", j + 1, Month.Key.ToString(), Err_dt));
                            }
                            else if (headername == "Code" && strValue == "")
                            {
                                Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                                Err_dt.Rows.Add(CreateNewDateRow(Month.Key + "含有非法字幕", j + 1, Month.Key.ToString(), Err_dt));
                            }
                            else if (headername == "Name" && strValue == "")
                            {
                                Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                                Err_dt.Rows.Add(CreateNewDateRow(Month.Key + "含有非法字幕", j + 1, Month.Key.ToString(), Err_dt));
                            }
                        }
                        // A decimal column whose caption carries a precision, like "Amount(18,2)",
                        // has each value checked against it.
                        if (t1 == typeof(System.Decimal) && caption.IndexOf("(") > 0 && caption.IndexOf(",") > 0)
                        {
                            try
                            {
                                // For "Amount(18,2)", "(" is at index 6 and the length is 12, so
                                // Substring(7, 4) gives "18,2". This split gives ["18","2"], and a
                                // value "123.45" splits into ["123","45"] for decLenBiJiao.
                                string strLength = caption.Substring(caption.IndexOf("(") + 1, caption.Length - caption.IndexOf("(") - 2);
                                string[] strDecLength = strLength.Split(',');
                                string[] strDecValue = strValue.Split('.');
                                // A declared precision of 38 is compared as 28, in line with the
                                // roughly 28 significant digits a System.Decimal can hold.
                                if (strDecLength.Length > 0 && strDecLength[0] == "38")
                                {
                                    strDecLength[0] = "28";
                                }
                                string strDecErr = decLenBiJiao(strDecLength, strDecValue);
                                if (strDecErr.Length > 0)
                                {
                                    Month = d1.First(fd => fd.Value.Equals(ds.Tables[0].Columns[i].ColumnName));
                                    Err_dt.Rows.Add(CreateNewDateRow(strDecErr, j + 1, Month.Key.ToString(), Err_dt));
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                object[] obj = { ds.Tables[0], d1, Err_dt };
                // YXX_test receives the table, caption map and error table for every type ID
                // except these four.
                if (!strTypeID.Equals("M5101") && !strTypeID.Equals("OCAnnualStatement") && !strTypeID.Equals("ILPOperatingCost") && !strTypeID.Equals("ChildCarePlace"))
                {
                    YXX_test(obj);
                }

                // Drops each raw column and renames its typed twin to the template name. The
                // swapped columns end up at the end of the table, so column order no longer
                // follows the sheet.
                for (int k = 0; k < lcolumnName.Count; k++)
                {
                    ds.Tables[0].Columns.Remove(lcolumnName[k]);
                    ds.Tables[0].Columns[lcolumnName[k] + "_DataErr"].ColumnName = lcolumnName[k];
                }
                // Adds any template column the sheet lacked, including the excluded update-user
                // and auto-increment columns. The per-row assignments below need those columns to
                // exist.
                DataTable dtTemplate = dt.Clone();
                for (int k = 0; k < dtTemplate.Columns.Count; k++)
                {
                    if (!ds.Tables[0].Columns.Contains(dtTemplate.Columns[k].ColumnName))
                    {
                        DataColumn newColumn = new DataColumn(dtTemplate.Columns[k].ColumnName, dtTemplate.Columns[k].DataType);
                        ds.Tables[0].Columns.Add(newColumn);
                    }
                }
                // Trims every string column. Because DBNull.ToString() is empty, null string cells
                // become empty strings here.
                for (int k = 0; k < ds.Tables[0].Columns.Count; k++)
                {
                    if (ds.Tables[0].Columns[k].DataType == typeof(System.String))
                    {
                        for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                        {
                            ds.Tables[0].Rows[j][k] = ds.Tables[0].Rows[j][k].ToString().Trim();
                        }
                    }
                }
                DateTime dtupdate = DateTime.Now;
                string strupdateUserName = dtupdate.ToString();
                DataColumnCollection importColumns = ds.Tables[0].Columns;
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    DataRow drImport = ds.Tables[0].Rows[j];
                    // The first template column gets the current time, formatted with hyphens in
                    // the time part and read again for each row.
                    drImport[dt.Columns[0].ColumnName] = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
                    // Every row gets the same value: the string form of the single timestamp taken
                    // above the loop.
                    drImport["upt_usr_id"] = strupdateUserName;
                    // Amount is Qty × Ratio / 100, rounded to 2 places away from zero. For
                    // example, Qty 3 and Ratio 12.5 give 0.375, stored as 0.38. It is computed
                    // before the rules below that read Amount, so their order matters. A blank
                    // operand throws FormatException and ends in the generic error.
                    if (importColumns.Contains("Amount") && importColumns.Contains("Qty") && importColumns.Contains("Ratio"))
                    {
                        drImport["Amount"] = Math.Round(Convert.ToDecimal(drImport["Qty"].ToString()) * Convert.ToDecimal(drImport["Ratio"].ToString()) / 100, 2, MidpointRounding.AwayFromZero);
                    }
                    if (importColumns.Contains("Cost") && importColumns.Contains("CostQty") && importColumns.Contains("CostRatio"))
                    {
                        drImport["Cost"] = Math.Round(Convert.ToDecimal(drImport["CostQty"].ToString()) * Convert.ToDecimal(drImport["CostRatio"].ToString()) / 100, 2, MidpointRounding.AwayFromZero);
                    }
                    // The TotalAmount ≠ 0 test sits in the condition, so a zero total leaves
                    // AmountPct untouched. Otherwise Amount 25 with total 200 gives 12.50.
                    if (importColumns.Contains("AmountPct") && importColumns.Contains("Amount") && importColumns.Contains("TotalAmount") && Convert.ToDecimal(drImport["TotalAmount"].ToString()) != 0)
                    {
                        drImport["AmountPct"] = Math.Round(Convert.ToDecimal(drImport["Amount"].ToString()) * 100 / Convert.ToDecimal(drImport["TotalAmount"].ToString()), 2, MidpointRounding.AwayFromZero);
                    }
                    // DiffAmount is Amount × (EndRatio − BeginRatio) / 100; BeginAmount and
                    // SumAmount below follow the same rounding.
                    if (importColumns.Contains("DiffAmount") && importColumns.Contains("Amount") && importColumns.Contains("EndRatio") && importColumns.Contains("BeginRatio"))
                    {
                        drImport["DiffAmount"] = Math.Round(Convert.ToDecimal(drImport["Amount"].ToString()) * (Convert.ToDecimal(drImport["EndRatio"].ToString()) - Convert.ToDecimal(drImport["BeginRatio"].ToString())) / 100, 2, MidpointRounding.AwayFromZero);
                    }
                    if (importColumns.Contains("BeginAmount") && importColumns.Contains("Amount") && importColumns.Contains("BeginRatio"))
                    {
                        drImport["BeginAmount"] = Math.Round(Convert.ToDecimal(drImport["Amount"].ToString()) * Convert.ToDecimal(drImport["BeginRatio"].ToString()) / 100, 2, MidpointRounding.AwayFromZero);
                    }
                    if (importColumns.Contains("SumAmount") && importColumns.Contains("Amount") && importColumns.Contains("OtherAmount"))
                    {
                        drImport["SumAmount"] = Math.Round(Convert.ToDecimal(drImport["Amount"].ToString()) + Convert.ToDecimal(drImport["OtherAmount"].ToString()), 2, MidpointRounding.AwayFromZero);
                    }
                    // Single-character Month, Week and Day values are zero-padded, so "3" becomes
                    // "03".
                    if (importColumns.Contains("Month") && drImport["Month"].ToString().Length == 1)
                    {
                        drImport["Month"] = "0" + drImport["Month"];
                    }
                    if (importColumns.Contains("Week") && drImport["Week"].ToString().Length == 1)
                    {
                        drImport["Week"] = "0" + drImport["Week"];
                    }
                    if (importColumns.Contains("Day") && drImport["Day"].ToString().Length == 1)
                    {
                        drImport["Day"] = "0" + drImport["Day"];
                    }
                    if (importColumns.Contains("ActualQty") && importColumns.Contains("PlanQty") && importColumns.Contains("PlanPct"))
                    {
                        // PlanPct is Plan / (Actual + Plan) × 100, rounded to 5 places and stored
                        // as text. Actual 2 with Plan 1 gives "33.33333", and a zero sum stores
                        // "0".
                        drImport["PlanPct"] = (Convert.ToDecimal(drImport["ActualQty"].ToString()) + Convert.ToDecimal(drImport["PlanQty"].ToString())) != 0
                            ? Math.Round(Convert.ToDecimal(drImport["PlanQty"].ToString()) / (Convert.ToDecimal(drImport["ActualQty"].ToString()) + Convert.ToDecimal(drImport["PlanQty"].ToString())) * 100, 5, MidpointRounding.AwayFromZero).ToString()
                            : "0";
                    }
                }

                // For M5103, Rate is Numerator / Denominator × 100, rounded to a whole number, so
                // 1 / 3 gives 33. A zero denominator leaves that row's Rate as it was. If either
                // source column is missing, every Rate is set to 0.
                if (strTypeID == "M5103" && importColumns.Contains("Rate"))
                {
                    if (importColumns.Contains("Numerator") && importColumns.Contains("Denominator"))
                    {
                        for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                        {
                            if (Convert.ToDecimal(ds.Tables[0].Rows[j]["Denominator"].ToString()) != 0)
                            {
                                ds.Tables[0].Rows[j]["Rate"] = decimal.Round(Convert.ToDecimal(ds.Tables[0].Rows[j]["Numerator"].ToString()) / Convert.ToDecimal(ds.Tables[0].Rows[j]["Denominator"].ToString()) * 100, 0, MidpointRounding.AwayFromZero);
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                        {
                            ds.Tables[0].Rows[j]["Rate"] = 0;
                        }
                    }
                }

                // The sort order depends on the type ID and is applied to the table's default
                // view.
                string strSort = GetSortExpression(strTypeID);
                ds.Tables[0].DefaultView.Sort = strSort;
                // Restores the template captions, since the added and renamed columns otherwise
                // carry only their column names as captions.
                foreach (DataColumn importColumn in ds.Tables[0].Columns)
                {
                    if (dt.Columns.Contains(importColumn.ColumnName))
                    {
                        importColumn.Caption = dt.Columns[importColumn.ColumnName].Caption;
                    }
                }

                // Callers read the results from these static copies. Validation errors never make
                // the method return false: it returns true or throws, so callers must check _ErrDt
                // themselves.
                FrameworkInfomation._DataImport_dt = ds.Tables[0].Copy();
                FrameworkInfomation._ErrDt = Err_dt.Copy();

                // Clearing ds only drops this local reference; the published copies above are
                // separate tables.
                DisposeObject(ds);
                if (ds != null)
                {
                    ds = null;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Every failure, including the empty-sheet and unknown-header exceptions above, is
                // replaced here. The original message is used only to pick which of the two
                // messages is thrown.
                if (MethodHandle.Return_Create_ModuleString(ex.Message, DEnumHandle.ModuleName.Excel) == "Yes")
                {
                    throw new Exception(@"報表模板錯誤，請重新下載模板");
                }
                else
                    throw new Exception(@"請檢查標頭列是否沒有自動填入，若沒有填入請與系統管理員聯係；若為Excel格式錯誤請重複下載最新Excel模板；若為數據格式問題請連以下問題");
            }
            finally
            {
                // Runs on both success and failure, so the workbook connection is always handed to
                // DisposeDataOleDbConnection.
                DisposeDataOleDbConnection(sqlCon);
                if (sqlCon != null)
                {
                    sqlCon = null;
                }
            }


        }
    }
}
