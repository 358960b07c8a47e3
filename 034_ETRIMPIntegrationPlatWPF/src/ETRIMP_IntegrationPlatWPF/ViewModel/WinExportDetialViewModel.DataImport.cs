/*
 * Validates and converts the first sheet of an imported Excel DataSet against per-property column
 * settings for the public properties of the entity type T. DataImport maps header text (each
 * setting's "Remark") to property names. If a mapped header is absent, it returns null and lists
 * the missing headers in columIsNullStr. Otherwise it walks the columns from last to first: it
 * drops unmapped ones, renames mapped ones to the property name and copies columns whose type
 * differs from the configured one into typed "_cc" columns. Cell problems become
 * ExcelImportErrorInfo entries in errItems rather than stopping the import, and the same table is
 * returned, changed in place. GetImportCellText lets the TransMode/BLNo pairing rule read the
 * partner cell whether or not that column has been renamed yet.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinExportDetialViewModel : ObservableObject
    {
        // Reads a cell by property name, also when its column still carries the header text.
        private static string GetImportCellText(DataTable table, int rowIndex, Dictionary<string, string> canUseColumn, string realColumnName)
        {
            // Columns are scanned in order, and the first match wins; names are trimmed, so a
            // header with stray spaces still matches.
            foreach (DataColumn c in table.Columns)
            {
                string name = c.ColumnName.Trim();
                string mapped;
                // A match is either the property name itself, as after the rename in DataImport,
                // or a header text whose canUseColumn entry maps to that property, as for a column
                // the backward loop has not reached yet. For example, with "OrganizationCode"
                // mapped to BLNo, asking for "BLNo" finds a column still named "OrganizationCode".
                if (name == realColumnName || (canUseColumn.TryGetValue(name, out mapped) && mapped == realColumnName))
                {
                    // The cell is read as text and trimmed, so a DBNull cell gives an empty
                    // string.
                    return table.Rows[rowIndex][c].ToString().Trim();
                }
            }
            // When no column matches, the caller treats the result the same as an empty cell.
            return string.Empty;
        }

        /// <summary>
        /// 数据导入（传入相应的实体类、Excel数据Dictionary），返回DataTable
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable DataImport<T>(DataSet oleDsExcle, Dictionary<string, Dictionary<string, string>> columItems, ref IList<ExcelImportErrorInfo> errItems)
        {
            // Every exception below ends in the catch at the bottom. This includes a T without a
            // public parameterless constructor and a duplicate header text while building
            // canUseColumn.
            try
            {
                // These property names are kept out of the header map further down, even when
                // columItems lists them as importable. They are added to the _importPassColumns
                // member on each call, before the filter reads it.
                _importPassColumns.Add("CreateBy");
                _importPassColumns.Add("CreateTime");
                _importPassColumns.Add("CompanyId");
                _importPassColumns.Add("OperatorId");
                _importPassColumns.Add("OperatorName");
                _importPassColumns.Add("Operation");
                _importPassColumns.Add("OperateTime");
                _importPassColumns.Add("ImportPassColumn8");
                _importPassColumns.Add("ImportPassColumn9");

                // Only the first table of the DataSet is used, and it passes through
                // CommonFunctions.RemoveEmpty before its rows are counted.
                CommonFunctions.RemoveEmpty(oleDsExcle.Tables[0]);
                if (oleDsExcle.Tables[0].Rows.Count == 0)
                {
                    // An empty sheet is reported as one error at row 0 with no column. The table
                    // is returned rather than null, because null is the value used below for
                    // missing headers.
                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = 0, ExcelErrColumn = null, ErrInfo = "Excel表不存在任何数据行，请检查导入Excel的格式是否正确" });
                    return oleDsExcle.Tables[0];
                }
                //将Excel的列头转化为SetValue的对应的字段
                Dictionary<string, string> canUseColumn = new Dictionary<string, string>();
                // T is created only so that its public properties can be read through GetType.
                T s = Activator.CreateInstance<T>();
                PropertyInfo[] proInfoArray = s.GetType().GetProperties();

                // Holds the property names whose column got a typed "_cc" copy. At the end, each
                // raw column is removed and its copy takes the name.
                List<string> needRemoveRow = new List<string>();
                // When the DlzmNo field is shown and the caller gave no BLNo settings, a default
                // entry is added to the caller's own columItems dictionary, so it is still there
                // after the call. The filter below reads it as optional (Necessary "no",
                // IsUpdateColumn "no") text under the header "OrganizationCode"; it takes effect
                // only if T has a BLNo property.
                if (DlzmNoVisibility == Visibility.Visible && !columItems.ContainsKey("BLNo"))
                {
                    Dictionary<string, string> d = new Dictionary<string, string>();
                    d.Add("ShipNameEN", "BLNo");
                    d.Add("Agent", "BLNo");
                    d.Add("DataFormat", "IBLNo");
                    d.Add("TransModeDM", "TransType");
                    d.Add("IsUpdateColumn", "no");
                    d.Add("Necessary", "no");
                    d.Add("EntrustGoodCount", "yes");
                    d.Add("TransAssistant", "yes");
                    d.Add("DataType", "文本");
                    d.Add("Remark", "OrganizationCode");
                    columItems.Add("BLNo", d);
                }

                // A property enters canUseColumn when it has settings, is not "ID", is not marked
                // Necessary "yes", is not both Necessary "no" and IsUpdateColumn "yes", and is not
                // in _importPassColumns. If two kept properties share a Remark, Dictionary.Add
                // throws, and the outer catch wraps that exception.
                foreach (PropertyInfo p in proInfoArray)
                {
                    if (columItems.ContainsKey(p.Name) && p.Name != "ID")
                    {
                        if (!columItems[p.Name]["Necessary"].ToLower().Equals("yes"))
                        {
                            if (!(columItems[p.Name]["Necessary"].ToLower().Equals("no") &&
                                columItems[p.Name]["IsUpdateColumn"].ToLower().Equals("yes")))
                            {
                                if (!_importPassColumns.Contains(p.Name))
                                {
                                    canUseColumn.Add(columItems[p.Name]["Remark"], p.Name);
                                }
                            }
                        }
                    }
                }
                // The count is taken before any column is added or removed, so the backward loop
                // never visits the "_cc" columns it appends.
                int columnCount = oleDsExcle.Tables[0].Columns.Count;
                bool isPass = false;
                // columIsNullStr is reset and given its heading line. Missing headers are appended
                // after that line, so any text beyond the heading means at least one header is
                // missing.
                columIsNullStr.Clear();
                columIsNullStr.AppendLine("缺失列头用户名称为：");
                foreach (KeyValuePair<string, string> pair in canUseColumn)
                {
                    isPass = false;
                    // Sheet headers are compared after trimming, so a header with trailing spaces
                    // still matches its Remark.
                    foreach (DataColumn col in oleDsExcle.Tables[0].Columns)
                    {
                        if (col.ColumnName.Trim() == pair.Key)
                        {
                            isPass = true;
                            break;
                        }
                    }
                    if (!isPass)
                    {
                        columIsNullStr.AppendLine(" 「" + pair.Key + "」 ");
                    }
                }
                #region 格式验证 

                // A single mapped header absent from the sheet makes the whole import return null,
                // and no cell is checked. The list of missing headers stays in columIsNullStr.
                if (columIsNullStr.ToString().Trim() != "缺失列头用户名称为：")
                {
                    return null; //返回null定义为Excel输入格式不正确
                }
                // The builder is also cleared here, on the success path.
                columIsNullStr.Clear();
                #endregion

                //数值等格式验证
                for (int i = columnCount - 1; i >= 0; i--)
                {
                    // Going from the last column down means removing column i does not shift the
                    // columns still to be visited. A column whose trimmed header is not in
                    // canUseColumn is dropped.
                    if (!canUseColumn.ContainsKey(oleDsExcle.Tables[0].Columns[i].ColumnName.Trim()))
                    {
                        oleDsExcle.Tables[0].Columns.Remove(oleDsExcle.Tables[0].Columns[i].ColumnName);
                    }
                    else
                    {
                        string realColumnName = string.Empty;
                        // The mapped column is renamed from its header text to the property name.
                        // From here on, columItems and row cells are read by property name, and
                        // error entries carry the property name as their column.
                        canUseColumn.TryGetValue(oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), out realColumnName);
                        oleDsExcle.Tables[0].Columns[i].ColumnName = realColumnName;

                        Type _curT = oleDsExcle.Tables[0].Columns[i].DataType;
                        Type _shouldType = typeof(string);
                        // The configured DataType picks the target type; any value other than the
                        // four listed is treated as text.
                        switch (columItems[realColumnName]["DataType"])
                        {
                            case "文本":
                                _shouldType = typeof(string);
                                break;
                            case "数值":
                                _shouldType = typeof(decimal);
                                break;
                            case "整数":
                                _shouldType = typeof(int);
                                break;
                            case "时间":
                                _shouldType = typeof(DateTime);
                                break;
                            default:
                                _shouldType = typeof(string); break;
                        }

                        //进行类型转化与赋值
                        int colMaxLength = ExcelHelpers.GetColumnsMaxLength(columItems, realColumnName);
                        // A maximum of -1 means no upper limit in the checks below. LicenceOrgID
                        // is capped at 4 whatever its settings say.
                        int colMinLength = _dataCheckLogic.GetColumnsMinLength(columItems, realColumnName);
                        if (realColumnName == "LicenceOrgID")
                        {
                            colMaxLength = 4;
                        }
                        // A "_cc" column of the target type is appended only when the current type
                        // differs. The raw column stays until the end so that the checks below can
                        // still read the original text.
                        if (_curT != _shouldType)
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = realColumnName + "_cc";
                            dc.DataType = _shouldType;
                            oleDsExcle.Tables[0].Columns.Add(dc);
                            if (_shouldType == typeof(string))
                            {
                                for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; j++)
                                {
                                    // Text target: each cell is copied as its string form, with
                                    // DBNull becoming an empty string.
                                    oleDsExcle.Tables[0].Rows[j][realColumnName + "_cc"] = oleDsExcle.Tables[0].Rows[j][realColumnName].ToString();
                                }
                            }                            
                            else if (_shouldType == typeof(DateTime))
                            {
                                #region 验证时间的值
                                for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; j++)
                                {
                                    // Each date cell is checked on its trimmed text, and a
                                    // rejected or empty cell leaves its "_cc" cell DBNull. Rows
                                    // are reported as j + 2, so the first data row is reported as
                                    // row 2.
                                    string dateStr = oleDsExcle.Tables[0].Rows[j][realColumnName].ToString().Trim();
                                    try
                                    {
                                        // The length limits come first, counted in characters here
                                        // rather than bytes, and a failure skips every further
                                        // check for that cell.
                                        if (colMaxLength != -1 && dateStr.Length > colMaxLength)
                                        {
                                            string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                            errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo = "第" + (j + 2) + "行，\"" + canUseColumnName + "\"的值长度超过长度(最大" + colMaxLength + "个字符)，请检查是否正确" });
                                            continue;
                                        }


                                        if (dateStr.Length < colMinLength)
                                        {
                                            string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                            errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),  
                                                ErrInfo = "第" + (j + 2) + "行，\"" + canUseColumnName + "\"的值长度小于" + colMinLength + "个字符，请检查是否正确" });
                                            continue;
                                        }
                                         
                                        // An empty cell that passed the minimum check is allowed
                                        // and stays empty.
                                        if (dateStr.Length == 0)   
                                            continue;

                                        // Up to seven characters that are not all digits fit no
                                        // accepted form; for example, "24/7/16" is reported.
                                        if (dateStr.Length < 8 && !dateStr.All(char.IsDigit)) //无法转化为时间格式
                                        {
                                            string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                            errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                                ErrInfo = "第" + (j + 2) + "行，\""
                                                + canUseColumnName + "\"的值无法转化为日期格式" });
                                            continue;
                                        }
                                        // Eight characters without separators are read as
                                        // yyyyMMdd, so "20160724" becomes "2016-07-24".
                                        if (dateStr.Length == 8 && (!dateStr.Contains("/")) && !dateStr.Contains("-"))
                                        {
                                            dateStr = dateStr.Substring(0, 4) + "-" + dateStr.Substring(4, 2) + "-" + dateStr.Substring(6, 2);
                                            oleDsExcle.Tables[0].Rows[j][realColumnName + "_cc"] = Convert.ToDateTime(dateStr);

                                        }
                                        else if (dateStr.Length >= 8 && dateStr.Length < 10 && (dateStr.Contains("/") || dateStr.Contains("-")))
                                        {
                                            // Eight or nine characters with a slash or dash, such
                                            // as "2016/7/24", are left to Convert.ToDateTime with
                                            // the current culture.
                                            oleDsExcle.Tables[0].Rows[j][realColumnName + "_cc"] = Convert.ToDateTime(dateStr);
                                        }
                                        else if (dateStr.Length >= 10) // 允许出现类似 2012-07-24或者2012/07/24的格式
                                        {
                                            // 10 or more characters the current culture can parse
                                            // keep their date; otherwise fixed positions 0-3, 5-6
                                            // and 8-9 are taken. Any time part is dropped. For
                                            // example, "2012/07/24 08:00:00" becomes "2012-07-24".
                                            DateTime parsedDate;
                                            if (DateTime.TryParse(dateStr, out parsedDate))
                                            {
                                                oleDsExcle.Tables[0].Rows[j][realColumnName + "_cc"] = parsedDate.Date;
                                            }
                                            else
                                            {
                                                dateStr = dateStr.Substring(0, 4) + "-" + dateStr.Substring(5, 2) + "-" + dateStr.Substring(8, 2);
                                                oleDsExcle.Tables[0].Rows[j][realColumnName + "_cc"] = Convert.ToDateTime(dateStr);
                                            }

                                        }
                                        else
                                        {
                                            // Only digits shorter than 8, or a 9-character value
                                            // without a slash or dash, reach this branch. It is read as an
                                            // integer and treated as an OLE Automation date serial.
                                            dateStr = DateTime.FromOADate((double)Convert.ToInt32(oleDsExcle.Tables[0].Rows[j][realColumnName])).ToString("yyyy-MM-dd");
                                            // Convert.ToInt32 reads the raw cell rather than the
                                            // trimmed text; for example, the serial 42370 gives
                                            // "2016-01-01" here. A value outside int range or
                                            // outside the valid OLE date range throws and is
                                            // reported by the catch below.
                                            oleDsExcle.Tables[0].Rows[j][realColumnName + "_cc"] = Convert.ToDateTime(dateStr);
                                        }
                                        // Every date must be on or after 2016-01-01. For example,
                                        // serial 42369 gives 2015-12-31 and is reported with the
                                        // same message as an unreadable date, while its "_cc" cell
                                        // keeps the value already written. In the ten-character
                                        // branch, dateStr still holds the original text, so that
                                        // text is parsed again here.
                                        if (Convert.ToDateTime(dateStr) < Convert.ToDateTime("2016-01-01"))
                                        {
                                            string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                            errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                                ErrInfo = "第" + (j + 2) + "行，\"" + canUseColumnName + "\"的值无法转化为日期格式" });
                                            continue;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures from Substring, FromOADate or the conversions
                                        // all land here and are reported as an unreadable date for
                                        // that row; the loop continues with the next row.
                                        string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                        errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                            ErrInfo = "第" + (j + 2) + "行，\""
                                        + canUseColumnName + "\"的值无法转化为日期格式" });
                                    }
                                }
                                #endregion
                            }
                            else if (_shouldType == typeof(int))
                            {
                                for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; j++)
                                {
                                    try
                                    {
                                        // Integer target: Convert.ToInt32 on the text throws for
                                        // an empty cell, a decimal such as "3.5" or a value beyond
                                        // int range. Each such row is reported and its "_cc" cell
                                        // stays DBNull.
                                        oleDsExcle.Tables[0].Rows[j][realColumnName + "_cc"] = Convert.ToInt32(oleDsExcle.Tables[0].Rows[j][realColumnName].ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                        errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                            ErrInfo = "第" + (j + 2) + "行，\""
                                        + canUseColumnName + "\"的值无法转化为数值，请检查该列的格式" });
                                    }
                                }
                            }
                            else if (_shouldType == typeof(decimal))
                            {
                                for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; j++)
                                {
                                    decimal decValue;
                                    // The trimmed text is parsed with decimal.TryParse under the
                                    // current culture.
                                    if (decimal.TryParse(oleDsExcle.Tables[0].Rows[j][realColumnName].ToString().Trim(), out decValue))
                                    {
                                        oleDsExcle.Tables[0].Rows[j][realColumnName + "_cc"] = decValue;
                                    }
                                }
                            }
                            // Columns listed here have their raw column dropped and their "_cc"
                            // column renamed at the end. A "数值" cell that cannot be read as a
                            // number leaves its "_cc" cell DBNull.
                            needRemoveRow.Add(realColumnName);
                        }

                        // These checks run for every mapped column, converted or not, and read the
                        // raw column, so they see the original text rather than the typed "_cc"
                        // value. Date columns were checked above and are skipped.
                        for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; j++)
                        {
                            if (_shouldType != typeof(DateTime))
                            {
                                #region 转换后的验证
                                string changedValue = oleDsExcle.Tables[0].Rows[j][realColumnName].ToString().Trim();
                                // Length here is the byte count in Encoding.Default, so a
                                // non-ASCII character can count as more than one toward the limit.
                                // The checks form one chain: a value too long or too short is not
                                // checked for TransType, TransMode or number format.
                                if (System.Text.Encoding.Default.GetByteCount(changedValue) > colMaxLength && colMaxLength != -1)  //校验长度
                                {
                                    string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                        ErrInfo = "第" + (j + 2) + "行，\""
                                    + canUseColumnName.ToString() + "\"的值长度超过长度(最大"
                                    + colMaxLength + "个字符)，请检查是否正确"
                                    });
                                }
                                else if (System.Text.Encoding.Default.GetByteCount(changedValue) < colMinLength)  //校验长度
                                {
                                    // When the DlzmNo field is shown, TransMode and BLNo may each
                                    // be short or empty as long as the other one has a value in
                                    // the same row. The other column is found by property name or
                                    // header text; a missing column counts as empty.
                                    if (
                                    !(DlzmNoVisibility == Visibility.Visible && realColumnName == "TransMode" && !string.IsNullOrEmpty(GetImportCellText(oleDsExcle.Tables[0], j, canUseColumn, "BLNo")))
                                    && !(DlzmNoVisibility == Visibility.Visible && realColumnName == "BLNo" && !string.IsNullOrEmpty(GetImportCellText(oleDsExcle.Tables[0], j, canUseColumn, "TransMode")))
                                    )
                                    {
                                        // With a minimum above zero, an empty cell fails here, so
                                        // the minimum also acts as a required check. OrgID,
                                        // WareHouseCode and LicenceOrgID get a fixed
                                        // four-character message instead of the minimum.
                                        string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                        string mInfo = "长度不能小于" + colMinLength + "个字符，请检查是否正确";
                                        if (realColumnName == "OrgID" || realColumnName == "WareHouseCode")
                                        {
                                            mInfo = " 应该为4位代码";
                                        }
                                        else if (realColumnName == "LicenceOrgID")
                                        {
                                            mInfo = " 应该为4位代码";
                                        }
                                        errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                            ErrInfo = "第" + (j + 2) + "行，\"" + canUseColumnName.ToString() + "\"的值" + mInfo});
                                    }
                                }
                                else if (realColumnName == "TransType" && !string.IsNullOrEmpty(changedValue)
                                    && !changedValue.ToUpper().Equals("WL"))
                                {
                                    // A non-empty TransType must be WL in any letter case; "wl"
                                    // passes and "ZX" is reported.
                                    string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                    string gxfs = "应该为【网络申报】WL，请检查是否正确";
                                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                        ErrInfo = "第" + (j + 2) + "行，\"" + canUseColumnName.ToString() + "\"的值" + gxfs
                                    });
                                }
                                else if (realColumnName == "TransMode" && !string.IsNullOrEmpty(changedValue)
                                    && !"019120".Contains(changedValue.Substring(0, 1)))
                                {
                                    // A non-empty TransMode is judged only by its first character,
                                    // which must be 0, 1, 9 or 2. "10" passes and "30" is
                                    // reported; the characters after the first are not checked.
                                    string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                    string gxfs = "应该为【货物逻辑运输方式】00,10,20,19，请检查是否正确";
                                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                        ErrInfo = "第" + (j + 2) + "行，\"" + canUseColumnName.ToString() + "\"的值" + gxfs
                                    });
                                }
                                else if (_shouldType == typeof(decimal))
                                {
                                    // For numbers, a DataFormat containing a dot is a
                                    // comma-separated rule, which ExcelHelpers.LenCompare compares
                                    // against the value split at its dot. A non-empty result is
                                    // appended to the error message. A rule without a dot adds no
                                    // check.
                                    string changeRule = columItems[realColumnName]["DataFormat"];
                                    if (changeRule.Contains("."))
                                    {
                                        // Any exception during this comparison is swallowed, so
                                        // that cell gets no format error.
                                        try
                                        {
                                            string[] ruleNumbers = changeRule.Split(',');
                                            string[] execNumbers = changedValue.Split('.');
                                            // A first rule part of "至少4" is passed to LenCompare
                                            // as "至小4".
                                            if (ruleNumbers.Length > 0 && ruleNumbers[0] == "至少4")
                                            {
                                                ruleNumbers[0] = "至小4";
                                            }
                                            string lenCompare = ExcelHelpers.LenCompare(ruleNumbers, execNumbers);
                                            if (lenCompare.Length > 0)
                                            {
                                                string canUseColumnName = canUseColumn.First((pair) => pair.Value == realColumnName).Key;
                                                errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), 
                                                    ErrInfo = "第" + (j + 2) + "行，\"" + canUseColumnName.ToString() + "\"的值" + lenCompare
                                                });
                                            }
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                }



                // Any column whose trimmed name is still a header text in canUseColumn is renamed
                // to its property name. For other names, TryGetValue leaves realColumnName null
                // and the column is kept as it is.
                foreach (DataColumn c in oleDsExcle.Tables[0].Columns)
                {
                    string realColumnName = string.Empty;
                    canUseColumn.TryGetValue(c.ColumnName.Trim(), out realColumnName);
                    if (!string.IsNullOrEmpty(realColumnName))
                    {
                        c.ColumnName = realColumnName;
                    }
                }
                // Each converted column is swapped in: the raw column is removed and its "_cc"
                // copy takes the property name. The returned table therefore has typed columns
                // under the property names. Removing by name works because the backward loop
                // already renamed the raw column to exactly that name.
                for (int i = 0; i < needRemoveRow.Count; i++)
                {
                    oleDsExcle.Tables[0].Columns.Remove(needRemoveRow[i]);
                    oleDsExcle.Tables[0].Columns[needRemoveRow[i] + "_cc"].ColumnName = needRemoveRow[i];
                }
                // The returned table is the DataSet's own first table, changed in place, and it is
                // returned even when errItems holds errors.
                return oleDsExcle.Tables[0];
            }
            catch (Exception ex)
            {
                // Every exception is rethrown as a new Exception whose inner exception is the
                // caught exception's own InnerException, which can be null.
                throw new Exception("数据Excel无法导入这样时一些信息", ex.InnerException);
            }  
        }
    }
}
