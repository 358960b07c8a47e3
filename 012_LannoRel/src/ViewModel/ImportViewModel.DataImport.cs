/*
 * Checks an imported spreadsheet table and reshapes it into columns named after the public
 * properties of T, typed as a per-property settings dictionary prescribes. DataImport drops empty
 * rows and builds a map from sheet titles to property names. It confirms that every mapped title
 * exists in the sheet, then walks the columns to rename, retype and validate cells, and last runs
 * entity-specific calculations and duplicate checks. Cell problems are appended to the caller's
 * errItems and the table is still returned, while missing titles are reported through the shared
 * _errorMessage builder and a null return. The field _theCurrentEntityType selects the special
 * branches, so it must be set before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElraDor.Helper;
using System.Data;
using Entities;
using System.Reflection;
using WelveLio;
using ElraDor.Properties;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using ETRIMP_Common;

namespace LannoRel.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
		#region 公共方法
        /// <summary>
        /// NoInlining stops the JIT from inlining this method, so it keeps its own frame in stack
        /// traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable DataImport<T>(DataSet oleDsExcle, Dictionary<string, Dictionary<string, string>> columItems, ref IList<ExcelImportErrorInfo> errItems)
        {
            // The whole body sits in one try, so any exception (a missing settings key, a repeated
            // title, a rejected cell assignment) reaches the final catch. Every step edits
            // oleDsExcle.Tables[0] in place, so the table may already be partly changed when that
            // happens.
            try
            {
                //删除空行
                DeleteEmptyRows(oleDsExcle.Tables[0]);
                // Checked after blank rows are removed, so a sheet of only blank lines also counts
                // as empty; the entry uses row 0 because it belongs to no sheet row.
                if (oleDsExcle.Tables[0].Rows.Count == 0)
                {
                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = 0, ExcelErrColumn = null, ErrInfo = "请导入有效的文档。" });

                    return oleDsExcle.Tables[0]; ;
                }

                #region 特殊处理
                // For TheCurrentEntityType.出口发票, ReadData runs on the table, then the columns
                // titled "底帐编码" and "箱唛" take the property names from GlobalConstants, which the
                // inspected-amount derivation further down looks up directly.
                if (_theCurrentEntityType == TheCurrentEntityType.出口发票)
                {
                    ReadData(oleDsExcle.Tables[0]);

                    if (oleDsExcle.Tables[0].Columns.Contains("底帐编码"))
                    {
                        oleDsExcle.Tables[0].Columns["底帐编码"].ColumnName = GlobalConstants.InvoiceAmount;
                    }

                    if (oleDsExcle.Tables[0].Columns.Contains("箱唛"))
                    {
                        oleDsExcle.Tables[0].Columns["箱唛"].ColumnName = GlobalConstants.InvoiceCaseMark;
                    }
                }


                #endregion

                // dicItems maps a sheet title (the "标题" setting) to a property name and drives
                // header checking, column selection, renaming and the reverse lookup of titles for
                // error messages. Titles must be unique: Dictionary.Add throws on a repeat, and
                // the outer catch turns that into the generic import exception.
                Dictionary<string, string> dicItems = new Dictionary<string, string>();
                // Activator.CreateInstance<T> needs a public parameterless constructor; the
                // instance is used only to read the property list by reflection.
                T entity = Activator.CreateInstance<T>();
                PropertyInfo[] pis = entity.GetType().GetProperties();
                // Collects the property names of columns that get a typed _temp twin; the swap
                // loop at the end consumes it.
                List<string> removeColumns = new List<string>();

                //默认值的特殊处理
                foreach (PropertyInfo pi in pis)
                {
                    // A property with no settings entry, the InvoiceFName property, or a "是否必录"
                    // value of "n" in any letter case is left out. The || short-circuits, so the
                    // settings entry is indexed only after ContainsKey has succeeded.
                    if (!columItems.ContainsKey(pi.Name)
                        || pi.Name == GlobalConstants.InvoiceFName
                        || columItems[pi.Name]["是否必录"].ToLower().Equals("n"))
                    {
                        continue;
                    }

                    // A "y" property whose "默认值" is also "n" is skipped; a "是否必录" value other than
                    // "y" or "n" passes both tests and stays in.
                    if (columItems[pi.Name]["是否必录"].ToLower().Equals("y")
                        && columItems[pi.Name]["默认值"].ToLower().Equals("n"))
                    {
                        continue;
                    }
                    // Names listed in _importPassColumns never become expected sheet columns.
                    if (_importPassColumns.Contains(pi.Name))
                    {
                        continue;
                    }
                    // For export invoices, InvoiceDecQuantity and the properties named by
                    // GlobalConstants.InvoiceQuantity and GlobalConstants.InvoiceGWUnit are kept
                    // out of the title map; InvoiceDecQuantity is computed near the end instead of
                    // being read from the sheet.
                    if (_theCurrentEntityType == TheCurrentEntityType.出口发票
                        && (pi.Name.Equals("InvoiceDecQuantity") || pi.Name.Equals(GlobalConstants.InvoiceQuantity) || pi.Name.Equals(GlobalConstants.InvoiceGWUnit)))
                    {
                        continue;
                    }

                    dicItems.Add(columItems[pi.Name]["标题"], pi.Name);
                }

                // Counted before any _temp column is added, so the backward column loop visits
                // only the sheet's own columns.
                int columnCount = oleDsExcle.Tables[0].Columns.Count;

                bool blnFound = false;

                // The builder starts with the header line, and the comparison after the title
                // check treats any added line as a missing column. This relies on _errorMessage
                // being empty on entry: text left from earlier makes the comparison fail and the
                // method returns null.
                _errorMessage.AppendLine(GlobalConstants.NOTFOUNDCOLUMNSMSG);
                //出口发票单位
                if (_theCurrentEntityType == TheCurrentEntityType.出口发票 && GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.单一窗口增值税
                    && oleDsExcle.Tables[0].Columns.Contains(InvoiceFacade.InvoiceControlDC))
                {
                    // Under 单一窗口增值税, when the sheet has a column titled
                    // InvoiceFacade.InvoiceControlDC, that column feeds DeclUnitEN and the entry
                    // keyed "DeclUnit" is dropped, so it is no longer demanded as a sheet column.
                    // Add throws if that title is already in the map.
                    dicItems.Add(InvoiceFacade.InvoiceControlDC, "DeclUnitEN");
                    if (dicItems.ContainsKey("DeclUnit"))
                    {
                        dicItems.Remove("DeclUnit");
                    }
                }
                //检查文档列是否和标准列名对应。
                foreach (var item in dicItems)
                {
                    // Reset for each title; each title with no matching column adds one line to
                    // _errorMessage.
                    blnFound = false;
                    foreach (DataColumn column in oleDsExcle.Tables[0].Columns)
                    {
                        // Only the sheet's column name is trimmed, so a header with stray spaces
                        // around it still matches its title.
                        if (column.ColumnName.Trim() == item.Key)
                        {
                            blnFound = true;
                            break;
                        }
                    }

                    if (!blnFound)
                    {
                        _errorMessage.AppendLine("文档列:" + item.Key + "找不到对应列");
                    }
                }
                // When a title was not found, the method returns null and leaves the list in
                // _errorMessage for the caller, without touching errItems; otherwise the builder
                // is cleared.
                if (_errorMessage.ToString().Trim() != GlobalConstants.NOTFOUNDCOLUMNSMSG)
                {
                    return null;
                }
                else
                {
                    _errorMessage.Clear();
                }

                // Walks from last to first, so removing column j shifts only columns after it and
                // the columns still to visit keep their indices. Columns are renamed one at a time
                // as the loop reaches them, so columns left of j still carry their sheet titles
                // while j is processed.
                for (int j = columnCount - 1; j >= 0; j--)
                {
                    //不需要生成的字段remove掉
                    if (!dicItems.ContainsKey(oleDsExcle.Tables[0].Columns[j].ColumnName.Trim()))
                    {
                        // Any sheet column whose trimmed name is not a title in dicItems is
                        // dropped, whatever data it holds.
                        oleDsExcle.Tables[0].Columns.Remove(oleDsExcle.Tables[0].Columns[j].ColumnName);
                        continue;
                    }
                    string name = string.Empty;
                    // From here on the column carries the property name, and name is both the key
                    // into columItems and the base of the _temp column name.
                    dicItems.TryGetValue(oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(), out name);
                    oleDsExcle.Tables[0].Columns[j].ColumnName = name;

                    Type columnType = oleDsExcle.Tables[0].Columns[j].DataType;
                    Type fieldType = typeof(string);
                    //类型先处理，如果Excel中类型和数据库中类型一致直接用，不一致需要进行转换
                    switch (columItems[name]["类型"])
                    {
                        // The "类型" setting picks the target CLR type; a value that matches none of
                        // the constants falls to the default case and the column is handled as
                        // text.
                        case GlobalConstants.PropertyTypeString:
                            fieldType = typeof(string);
                            break;
                        case GlobalConstants.PropertyTypeDecimal:
                            fieldType = typeof(decimal);
                            break;
                        case GlobalConstants.PropertyTypeInt:
                            fieldType = typeof(int);
                            break;
                        case GlobalConstants.PropertyTypeDatetime:
                            fieldType = typeof(DateTime);
                            break;
                        default:
                            fieldType = typeof(string);
                            break;
                    }

                    // length and minlength come from the settings. A length of -1 switches off the
                    // byte maximum in the text checks below, and InvoiceMMT is held to 4 whatever
                    // its setting says.
                    int length = GetFieldLength(columItems, name);
                    int minlength = GetFieldMinLength(columItems, name);

                    if (name == GlobalConstants.InvoiceMMT)
                    {
                        length = 4;
                    }

                    // columnType is the type the sheet reader gave the column. When it differs
                    // from the target, a twin column name + "_temp" of the target type receives
                    // the converted values and name goes into removeColumns; a column already of
                    // the target type is kept as is.
                    if (columnType != fieldType)
                    {
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = name + "_temp";
                        dc.DataType = fieldType;

                        oleDsExcle.Tables[0].Columns.Add(dc);

                        //新增列
                        if (fieldType == typeof(string))
                        {
                            for (int i = 0; i < oleDsExcle.Tables[0].Rows.Count; i++)
                            {
                                // ToString turns DBNull into an empty string, so blank cells
                                // become "" rather than null in the text twin.
                                oleDsExcle.Tables[0].Rows[i][name + "_temp"] = oleDsExcle.Tables[0].Rows[i][name].ToString();
                            }
                        }
                        else if (fieldType == typeof(DateTime))
                        {
                            for (int i = 0; i < oleDsExcle.Tables[0].Rows.Count; i++)
                            {
                                string strDate = oleDsExcle.Tables[0].Rows[i][name].ToString().Trim();
                                try
                                {
                                    // The byte limit is compared here with the character count of
                                    // the trimmed text before parsing. The checks run in order
                                    // (too long, too short, empty, under eight characters), and
                                    // each ends the row with its own outcome.
                                    if (strDate.Length > length)//超出了某个长度  比如10
                                    {
                                        // The column was already renamed, so its sheet title is
                                        // found again by searching dicItems for the entry whose
                                        // value is the property name. ExcelErrRow adds 2 to the
                                        // zero-based index: one for one-based counting and one for
                                        // the header row.
                                        string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                                        errItems.Add(new ExcelImportErrorInfo
                                        {
                                            ExcelErrRow = i + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                            ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "超出了" + length + "个字节的长度"
                                        });
                                        continue;
                                    }
                                    if (strDate.Length < minlength)//小于某个长度 比如8
                                    {
                                        string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                                        errItems.Add(new ExcelImportErrorInfo
                                        {
                                            ExcelErrRow = i + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                            ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "没有达到" + minlength + "个字节的长度"
                                        });
                                        continue;
                                    }
                                    // Reached only when minlength allows an empty value; the twin
                                    // cell stays DBNull and no error is recorded.
                                    if (strDate.Length == 0)
                                    {
                                        continue;
                                    }
                                    // Text shorter than the eight characters of yyyyMMdd is
                                    // rejected before any parsing.
                                    if (strDate.Length < 8)
                                    {
                                        string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                                        errItems.Add(new ExcelImportErrorInfo
                                        {
                                            ExcelErrRow = i + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                            ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "不是有效日期"
                                        });
                                        continue;
                                    }

                                    // Eight characters without a hyphen are read as yyyyMMdd and
                                    // cut into yyyy-MM-dd before Convert.ToDateTime.
                                    if (strDate.Length == 8 && !strDate.Contains("-"))
                                    {
                                        strDate = strDate.Substring(0, 4) + "-" + strDate.Substring(4, 2) + "-" + strDate.Substring(6, 2);
                                        oleDsExcle.Tables[0].Rows[i][name + "_temp"] = Convert.ToDateTime(strDate);
                                    }
                                    else if (strDate.Length >= 8 && strDate.Length < 10 && strDate.Contains("-"))
                                    {
                                        // Eight or nine characters with hyphens, such as yyyy-M-d
                                        // or yyyy-MM-d, go straight to Convert.ToDateTime under
                                        // the current culture.
                                        oleDsExcle.Tables[0].Rows[i][name + "_temp"] = Convert.ToDateTime(strDate);
                                    }
                                    else if (strDate.Length >= 10)
                                    {
                                        // Ten or more characters the current culture can parse keep
                                        // their date. Otherwise the year comes from positions 0–3,
                                        // the month from 5–6 and the day from 8–9, whatever the
                                        // separators are. Any time part is dropped.
                                        DateTime parsedDate;
                                        if (DateTime.TryParse(strDate, out parsedDate))
                                        {
                                            oleDsExcle.Tables[0].Rows[i][name + "_temp"] = parsedDate.Date;
                                        }
                                        else
                                        {
                                            strDate = strDate.Substring(0, 4) + "-" + strDate.Substring(5, 2) + "-" + strDate.Substring(8, 2);
                                            oleDsExcle.Tables[0].Rows[i][name + "_temp"] = Convert.ToDateTime(strDate);
                                        }
                                    }
                                    else
                                    {
                                        // Reached only by nine-character text without a hyphen.
                                        // The raw cell is taken as a whole number of days for
                                        // DateTime.FromOADate and formatted back to yyyy-MM-dd;
                                        // whatever Convert.ToInt32 or FromOADate rejects lands in
                                        // the catch.
                                        strDate = DateTime.FromOADate(Convert.ToInt32(oleDsExcle.Tables[0].Rows[i][name])).ToString("yyyy-MM-dd");
                                        oleDsExcle.Tables[0].Rows[i][name + "_temp"] = Convert.ToDateTime(strDate);
                                    }


                                    // Checked after the twin cell is written, so a date earlier
                                    // than GlobalConstants.INIT_DATE keeps its value in the twin
                                    // and is marked only by the error entry. In the TryParse
                                    // branch strDate still holds the original text and is parsed
                                    // again here.
                                    if (Convert.ToDateTime(strDate) < Convert.ToDateTime(GlobalConstants.INIT_DATE))
                                    {
                                        string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                                        errItems.Add(new ExcelImportErrorInfo
                                        {
                                            ExcelErrRow = i + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                            ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "不是有效日期"
                                        });
                                        continue;
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any other exception for the row ends here as a "不是有效日期"
                                    // entry. The twin cell stays DBNull unless a value was written
                                    // before the failure.
                                    string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                                    errItems.Add(new ExcelImportErrorInfo
                                    {
                                        ExcelErrRow = i + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                        ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "不是有效日期"
                                    });
                                }
                            }
                        }
                        else if (fieldType == typeof(int))
                        {
                            for (int i = 0; i < oleDsExcle.Tables[0].Rows.Count; i++)
                            {
                                try
                                {
                                    // CommonFunctions.ToInt receives the cell's text; an exception
                                    // from it becomes a "不是有效数字" entry and leaves the twin cell
                                    // DBNull.
                                    oleDsExcle.Tables[0].Rows[i][name + "_temp"] = ETRIMP_Common.CommonFunctions.ToInt(oleDsExcle.Tables[0].Rows[i][name].ToString());
                                }
                                catch (Exception)
                                {
                                    string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                                    errItems.Add(new ExcelImportErrorInfo
                                    {
                                        ExcelErrRow = i + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                        ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "不是有效数字"
                                    });
                                }
                            }
                        }
                        else if (fieldType == typeof(decimal))
                        {
                            for (int i = 0; i < oleDsExcle.Tables[0].Rows.Count; i++)
                            {
                                try
                                {
                                    //单一窗口的修改 当发票上没有报检总金额时 用报检单金额*报检总金额比例/100= 该行的报检金额
                                    try
                                    {
                                        if (_theCurrentEntityType == TheCurrentEntityType.出口发票)
                                        {
                                            // Only an empty inspected-amount cell is derived, and
                                            // a filled one is converted in the else branch. A
                                            // blank ratio or amount cell in the same row ends the
                                            // row with an error naming that column and leaves the
                                            // twin DBNull.
                                            if (name == GlobalConstants.InvoiceAmountInspected && string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[i][name].ToString()))
                                            {
                                                if (string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[i][GlobalConstants.InvoiceAmountInspectedRatio].ToString()))
                                                {
                                                    string tempKey = dicItems.First(a => a.Value == GlobalConstants.InvoiceAmountInspectedRatio).Key;
                                                    errItems.Add(new ExcelImportErrorInfo
                                                    {
                                                        ExcelErrRow = i + 2,
                                                        ExcelErrColumn = GlobalConstants.InvoiceAmountInspectedRatio,
                                                        ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "为空或者无效的数值"
                                                    });
                                                    continue;
                                                }
                                                else if (string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[i][GlobalConstants.InvoiceAmount].ToString()))
                                                {
                                                    string tempKey = dicItems.First(a => a.Value == GlobalConstants.InvoiceAmount).Key;
                                                    errItems.Add(new ExcelImportErrorInfo
                                                    {
                                                        ExcelErrRow = i + 2,
                                                        ExcelErrColumn = GlobalConstants.InvoiceAmount,
                                                        ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "为空或者无效的数值"
                                                    });
                                                    continue;
                                                }
                                                else
                                                {
                                                    // decimal.Round with two places uses banker's
                                                    // rounding: an amount of 1234.50 with a ratio of 30
                                                    // gives 370.35, while 10.05 with 50 gives 5.025,
                                                    // stored as 5.02.
                                                    oleDsExcle.Tables[0].Rows[i][name + "_temp"] = decimal.Round(CommonFunctions.ToDecimal((oleDsExcle.Tables[0].Rows[i][GlobalConstants.InvoiceAmount]).ToString()) *
                                                            CommonFunctions.ToDecimal((oleDsExcle.Tables[0].Rows[i][GlobalConstants.InvoiceAmountInspectedRatio]).ToString()) / 100, 2);
                                                }

                                            }
                                            else
                                            {
                                                oleDsExcle.Tables[0].Rows[i][name + "_temp"] = CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[i][name].ToString());
                                            }
                                        }
                                        else
                                        {
                                            oleDsExcle.Tables[0].Rows[i][name + "_temp"] = CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[i][name].ToString());
                                        }
                                    }
                                    catch
                                    {
                                        // This bare catch turns any failure in the derivation into
                                        // a plain conversion of the cell itself. One such failure
                                        // is a lookup by property name of a column that still
                                        // carries its sheet title. Only an exception from that
                                        // fallback reaches the outer catch.
                                        oleDsExcle.Tables[0].Rows[i][name + "_temp"] = CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[i][name].ToString());
                                    }

                                }
                                catch (Exception)
                                {
                                    // A cell ToDecimal cannot convert becomes a "不是有效数字" entry,
                                    // and its twin cell stays DBNull.
                                    string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                                    errItems.Add(new ExcelImportErrorInfo
                                    {
                                        ExcelErrRow = i + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                        ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "不是有效数字"
                                    });
                                }
                            }
                        }

                        // Recorded so that the original column is swapped for its typed twin only
                        // after every check below has read the original text.
                        removeColumns.Add(name);
                    }

                    // Runs for every kept column, converted or not, and validates the text of the
                    // original column. For converted columns the trimmed value written back is
                    // dropped with the original at the end and the typed twin survives. DateTime
                    // fields are skipped because their checks ran during conversion.
                    for (int i = 0; i < oleDsExcle.Tables[0].Rows.Count; i++)
                    {
                        if (fieldType == typeof(DateTime)) continue;

                        string value = oleDsExcle.Tables[0].Rows[i][name].ToString().Trim();
                        oleDsExcle.Tables[0].Rows[i][name] = value;

                        //验证数据是否超差
                        if (Encoding.Default.GetByteCount(value) > length && length != -1)
                        {
                            string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                            errItems.Add(new ExcelImportErrorInfo
                            {
                                ExcelErrRow = i + 2,
                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "超出了" + length + "个字节的长度"
                            });
                        }
                        else if (Encoding.Default.GetByteCount(value) < minlength)
                        {
                            // An empty cell fails this check whenever minlength is above 0, so
                            // minlength also works as a required-value rule.
                            string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                            string message = "没有达到" + minlength + "个字节的长度";
                            // InvoiceStockInParam and InvoiceF907 use GlobalConstants.ErrorDDBM
                            // and InvoiceCaseMark uses GlobalConstants.ErrorXM instead of the
                            // byte-count text.
                            if (name == GlobalConstants.InvoiceStockInParam || name == GlobalConstants.InvoiceF907)
                            {
                                message = GlobalConstants.ErrorDDBM;
                            }
                            else if (name == GlobalConstants.InvoiceCaseMark)
                            {
                                message = GlobalConstants.ErrorXM;
                            }
                            errItems.Add(new ExcelImportErrorInfo
                            {
                                ExcelErrRow = i + 2,
                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "导入的数据不合法(" + message
                            });
                        }

                        else if (name == GlobalConstants.InvoiceGWUnit && !string.IsNullOrEmpty(value) && !value.ToUpper().Equals(GlobalConstants.InvoicePropertyY))
                        {
                            // A non-empty InvoiceGWUnit value passes only if, upper-cased, it
                            // equals GlobalConstants.InvoicePropertyY. For export invoices this
                            // property never gets here, because it was left out of dicItems.
                            string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                            string message = GlobalConstants.AmountInspectValidate;
                            errItems.Add(new ExcelImportErrorInfo
                            {
                                ExcelErrRow = i + 2,
                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "导入的数据不合法(" + message
                            });
                        }
                        else if (name == GlobalConstants.InvoiceDefaultHSCode && !string.IsNullOrEmpty(value) && !GlobalConstants.AmountHSCodeValidate.Contains(value.Substring(0, 1)))
                        {
                            // The first character of a non-empty InvoiceDefaultHSCode must occur
                            // in GlobalConstants.AmountHSCodeValidate.
                            string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                            string message = GlobalConstants.AmountHSCodeValidateDetail;
                            errItems.Add(new ExcelImportErrorInfo
                            {
                                ExcelErrRow = i + 2,
                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "导入的数据不合法(" + message
                            });
                        }
                        else if (fieldType == typeof(decimal))
                        {
                            // Only a "备注" setting containing a comma triggers the precision check;
                            // its first part "浮点" is replaced by "18". The cell text is split at
                            // '.' into integer and fractional parts, and a non-empty string from
                            // CheckDecPrec becomes the error text. An exception in this block is
                            // swallowed and records nothing.
                            string strPrec = columItems[name]["备注"];
                            if (strPrec.Contains(","))
                            {
                                string[] prec, strs;
                                try
                                {
                                    strs = strPrec.Split(',');
                                    prec = value.Split('.');
                                    if (strs.Length > 0  && strs[0] == "浮点")
                                    {
                                        strs[0] = "18";
                                    }

                                    string strRet = CheckDecPrec(strs, prec);
                                    if (strRet.Length > 0)
                                    {
                                        string tempKey = dicItems.First(a => a.Value == oleDsExcle.Tables[0].Columns[j].ColumnName).Key;
                                        errItems.Add(new ExcelImportErrorInfo
                                        {
                                            ExcelErrRow = i + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                            ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.COLSMSG + tempKey + "导入的数据不合法(" + strRet
                                        });
                                    }

                                }
                                catch (Exception)
                                {
                                }


                            }
                        }

                        if (_theCurrentEntityType == TheCurrentEntityType.自制发票)
                        {
                            if (name == GlobalConstants.InvoiceDZTYPE)
                            {
                                // DZTYPELST is searched for "," + value + ",", so only a whole
                                // comma-framed item matches, not part of one. Accepted values are
                                // written back upper-cased.
                                if ((!string.IsNullOrEmpty(value)) && (!GlobalConstants.DZTYPELST.Contains("," + value.ToUpper() + ",")))
                                {
                                    errItems.Add(new ExcelImportErrorInfo
                                    {
                                        ExcelErrRow = i + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[j].ColumnName.Trim(),
                                        ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + GlobalConstants.ErrorDZTYPELST
                                    });
                                }
                                else
                                {
                                    oleDsExcle.Tables[0].Rows[i][name] = value.ToUpper();
                                }
                            }
                            else if (name == GlobalConstants.InvoiceVDate && !string.IsNullOrEmpty(value))
                            {
                                // Non-empty VDate text is left-padded with '0' to two characters,
                                // so "5" becomes "05" and longer values are unchanged.
                                oleDsExcle.Tables[0].Rows[i][name] = value.PadLeft(2, '0');
                            }
                        }
                    }
                }

                // Renames any column whose trimmed name is still a key of dicItems. Columns kept
                // by the loop above already carry property names, so a column changes here only if
                // its name is also a title.
                foreach (DataColumn item in oleDsExcle.Tables[0].Columns)
                {
                    string name = string.Empty;
                    dicItems.TryGetValue(item.ColumnName.Trim(), out name);
                    if (!string.IsNullOrEmpty(name))
                    {
                        item.ColumnName = name;
                    }
                }

                // Added when absent, as a decimal column, to hold the quantity computed below.
                if (_theCurrentEntityType == TheCurrentEntityType.出口发票 && !oleDsExcle.Tables[0].Columns.Contains("InvoiceDecQuantity"))
                {
                    oleDsExcle.Tables[0].Columns.Add("InvoiceDecQuantity", typeof(decimal));
                }
                //计算报关数量
                if (_theCurrentEntityType == TheCurrentEntityType.出口发票)
                {
                    // The inspected amount is read from its typed _temp copy where there is one: an
                    // amount derived from InvoiceAmount and the ratio stands only there.
                    string inspected = oleDsExcle.Tables[0].Columns.Contains(GlobalConstants.InvoiceAmountInspected + "_temp") ? GlobalConstants.InvoiceAmountInspected + "_temp" : GlobalConstants.InvoiceAmountInspected;
                    for (int i = 0; i < oleDsExcle.Tables[0].Rows.Count; i++)
                    {
                        DataRow row = oleDsExcle.Tables[0].Rows[i];
                        // A row is rejected when the inspected amount is 0 or less, or when
                        // InvoiceInAmount does not exceed it. A passing row has InvoiceInAmount >
                        // inspected > 0, so the division below never divides by zero, and rejected
                        // rows keep DBNull in InvoiceDecQuantity.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(row[inspected].ToString()) <= 0 ||ETRIMP_Common.CommonFunctions.ToDecimal(row["InvoiceInAmount"].ToString()) <= ETRIMP_Common.CommonFunctions.ToDecimal(row[inspected].ToString()))
                        {
                            errItems.Add(new ExcelImportErrorInfo
                            {
                                ExcelErrRow = i + 2,
                                ExcelErrColumn = GlobalConstants.InvoiceAmountInspected,
                                ErrInfo = GlobalConstants.ROWSMSG + (i + 2) + "行内销金额、内销重量存在不正常的数据"
                            });
                        }
                        else
                        {
                            // Quantity is inspected / InvoiceInAmount × 100 rounded to a whole
                            // number, with halves away from zero: 370.35 of 1000 gives 37.035,
                            // stored as 37, and 125 of 1000 gives 12.5, stored as 13. With the
                            // rule above the result lies between 0 and 100.
                            row["InvoiceDecQuantity"] = Math.Round((ETRIMP_Common.CommonFunctions.ToDecimal(row[inspected].ToString()) / ETRIMP_Common.CommonFunctions.ToDecimal(row["InvoiceInAmount"].ToString()) * 100), 0, MidpointRounding.AwayFromZero);
                        }
                    }
                }
                if (_theCurrentEntityType == TheCurrentEntityType.出口发票 && oleDsExcle.Tables[0].Columns.Contains("DeclUnitEN"))
                {
                    // Finds InvoiceCode values held by more than one row. Field<string> needs
                    // InvoiceCode to be a string column, and null cells form one group. Each
                    // repeated code goes on its own line of one message, recorded as a single
                    // entry with row 0.
                    IEnumerable<string> group= oleDsExcle.Tables[0].AsEnumerable().
                        GroupBy(r => r.Field<string>("InvoiceCode")).
                        Where(g => g.Count() > 1).
                        Select(g => g.Key);
                    List<string> groupingResult = group.ToList();
                    if(groupingResult.Count>0)
                    {
                        StringBuilder strcode = new StringBuilder();
                        foreach (string item in groupingResult)
                        {
                            strcode.AppendLine(item);
                        }
                        // The reported column and message depend on the declaring system type; the
                        // duplicate test is the same for both.
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.单一窗口增值税)
                        {
                            errItems.Add(new ExcelImportErrorInfo
                            {
                                ExcelErrRow = 0,
                                ExcelErrColumn = InvoiceFacade.InvoiceControlDC,
                                ErrInfo = string.Format("商品编码{0}内的商品信息里InvoiceControlDC管控代码存在相同数据，请确认。", strcode)
                            });
                        }
                        else
                        {
                            errItems.Add(new ExcelImportErrorInfo
                            {
                                ExcelErrRow = 0,
                                ExcelErrColumn = "DeclUnit",
                                ErrInfo = string.Format("商品编码{0}内的商品信息里ControlDBCode单证管控系统平台会员代码存在相同数据，请确认。", strcode)
                            });
                        }
                    }
                }


                //供货商信息导入时检查重复项
                if (_theCurrentEntityType == TheCurrentEntityType.供货商信息
                    && oleDsExcle.Tables[0].Columns.Contains("CorrespondingCode"))
                {
                    // Projects each row to its CorrespondingCode. The query yields every row of a
                    // code seen more than once, so codes A, B, A give two rows and still one error
                    // entry. Matching is exact string equality, and null codes group together as
                    // repeats.
                    var ls = oleDsExcle.Tables[0].AsEnumerable().Select(r =>
                        new
                        {
                            CorrespondingCode = r.Field<string>("CorrespondingCode"),
                        }
                        );
                    var repeats = from item in ls
                                  group item by item.CorrespondingCode into g
                                  from row in g
                                  where g.Count() > 1
                                  select row;
                    if (repeats.ToList().Count > 0)
                    {
                        errItems.Add(new ExcelImportErrorInfo
                        {
                            ExcelErrRow = 0,
                            ExcelErrColumn = "SupplierCode",
                            ErrInfo = "客户编码、供应商简称和海关十位编码相同的数据有重复项"
                        });
                    }
                }

                //剔除掉多余的字段
                for (int i = 0; i < removeColumns.Count; i++)
                {
                    // The original must be removed before the twin is renamed, because a DataTable
                    // cannot hold two columns with the same name. Afterwards each converted column
                    // holds the typed values under the property name.
                    oleDsExcle.Tables[0].Columns.Remove(removeColumns[i]);
                    oleDsExcle.Tables[0].Columns[removeColumns[i] + "_temp"].ColumnName = removeColumns[i];
                }

                // The table is returned even when errItems received entries, so the caller must
                // inspect that list; the method only appends to it and never clears it.
                return oleDsExcle.Tables[0];
            }
            catch (Exception ex)
            {
                // Every exception from the body is rethrown as an Exception with the format
                // message. The caught exception's InnerException, not the caught exception itself,
                // becomes the new inner exception.
                throw new Exception("导入文档异常，请检查文档格式。", ex.InnerException);
            }
        }
        #endregion
    }
}
