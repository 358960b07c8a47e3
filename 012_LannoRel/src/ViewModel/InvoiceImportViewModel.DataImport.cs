/*
 * Turns the first table of an imported Excel DataSet into a table whose columns carry the property
 * names of entity type T, checking each cell on the way. DataImport reads T's properties to choose
 * the importable columns, checks that each of their headers is present, and drops every other
 * column. Where a column's type differs from the target type, it converts the values into a
 * temporary "_TYPECONVERT" column, then runs length and content rules, derives InvoiceQty for
 * invoices and swaps the converted columns in. Cell problems are added to errItems and do not stop
 * the import. It relies on the state _theCurrentEntityType, _importPassColumns and errInfo, which
 * come from the rest of the partial class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using ElraDor.Helper;
using WelveLio;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel : ObservableObject
    {

        /// <summary>
        /// 导入数据并自动验证数据
        /// </summary>
        /// <typeparam name="T">要从Excel导入数据的实体类类型</typeparam>
        /// <param name="oleDsExcle">导入的DATASET</param>
        /// <param name="columItems">实体类的字段和要导入Excel的列标题在数据库对照的字典(该实体类的类型)</param>
        /// <param name="errItems">输出的错误信息集合</param>
        /// <returns>成功:导入数据的DataTable类型，表头缺失:null</returns>
        public DataTable DataImport<T>(DataSet oleDsExcle,
            Dictionary<string, Dictionary<string, string>> columItems, ref IList<ExcelImportErrorInfo> errItems)
        {
            // Any exception raised below, such as a missing metadata key in columItems or a
            // duplicate screen name in dic.Add, ends up in the outer catch and is rethrown as a
            // generic import error.
            try
            {
                // Only the first table of the DataSet is used; every later step reads and modifies
                // this same table in place.
                DataTable ds = oleDsExcle.Tables[0];
                ConvertNullDataTable(ds);
                // With no data rows, a single error is recorded at row 0 and the table is returned
                // as it is, not null, so the caller has to inspect errItems to notice the problem.
                if (oleDsExcle.Tables[0].Rows.Count == 0)
                {
                    errItems.Add(new ExcelImportErrorInfo
                    {
                        ExcelErrRow = 0,
                        ExcelErrColumn = null,
                        ErrInfo = "不能导入表头为空的Excel文件"
                    });
                    return oleDsExcle.Tables[0];
                }

                // For invoices, two Excel headers are renamed before the header check, so the
                // later column lookups see 商业发票金额 and 客户物料编码 instead of the headers in the sheet.
                if (_theCurrentEntityType == CurrentEntityType.Invoice)
                {
                    ReadData(oleDsExcle.Tables[0]);
                    if (oleDsExcle.Tables[0].Columns.Contains("物料号"))
                    {
                        oleDsExcle.Tables[0].Columns["物料号"].ColumnName = "商业发票金额";
                    }
                    if (oleDsExcle.Tables[0].Columns.Contains("客户型号"))
                    {
                        oleDsExcle.Tables[0].Columns["客户型号"].ColumnName = "客户物料编码";
                    }
                }


                // dic maps each screen (Excel header) name to the entity property name; it decides
                // both which columns survive and how they are renamed.
                Dictionary<string, string> dic = new Dictionary<string, string>();

                // T needs a public parameterless constructor, because the instance exists only so
                // its public properties can be listed by reflection.
                T obj = Activator.CreateInstance<T>();
                PropertyInfo[] proInfo = obj.GetType().GetProperties();
                var filedName = new List<string>();
                foreach (PropertyInfo p in proInfo)//实体列
                {
                    if (columItems.ContainsKey(p.Name))
                    {
                        // CommercialInvoiceDate is never added to dic, so its column is dropped
                        // later like any unmapped one.
                        if (p.Name == "CommercialInvoiceDate")//跳过‘商发日期’的处理
                            continue;

                        // A property is imported unless IsImportFill is "true", or IsImportFill is
                        // "xor" while IsImportFillXor is "true"; both tests ignore case. For
                        // example, "TRUE" excludes the property, "xor" with IsImportFillXor
                        // "false" keeps it, and any other value keeps it.
                        if (!columItems[p.Name]["IsImportFill"].ToLower().Equals("true")
                            &&
                            (!columItems[p.Name]["IsImportFill"].ToLower().Equals("xor") ||
                                !columItems[p.Name]["IsImportFillXor"].ToLower().Equals("true")))
                        {
                            // Properties listed in _importPassColumns are left out of dic, and so
                            // are InvoiceQty, InvoiceAmount and OfficialTagNo for invoices;
                            // InvoiceQty is computed further down instead.
                            if (!_importPassColumns.Contains(p.Name))
                            {
                                //发票导入时，以下字段不添加到字典里面
                                if (_theCurrentEntityType == CurrentEntityType.Invoice && (p.Name.Equals("InvoiceQty") ||
                                                                                           p.Name.Equals("InvoiceAmount") ||
                                                                                           p.Name.Equals("OfficialTagNo")))
                                    continue;
                                // Two properties with the same 屏幕字段名 make Add throw, which aborts
                                // the whole import through the outer catch.
                                dic.Add(columItems[p.Name]["屏幕字段名"], p.Name);
                            }
                        }
                    }
                }

                // The column count is taken before any _TYPECONVERT columns are appended, so the
                // reverse loop below visits only the original Excel columns.
                int ecolNum = oleDsExcle.Tables[0].Columns.Count;

                bool hasColumn = false;
                // errInfo must be empty on entry: the comparison after this loop treats any text
                // beyond this header line as a missing column and makes the method return null.
                errInfo.AppendLine("以下Excel表头为空，不允许为空的字段：");
                foreach (var s in dic)
                {
                    hasColumn = false;
                    // Header names are trimmed before they are compared, so a header such as " 金额
                    // " still matches the key 金额.
                    foreach (DataColumn dc in oleDsExcle.Tables[0].Columns)
                    {
                        if (dc.ColumnName.Trim() != s.Key)
                            continue;
                        hasColumn = true;
                        break;
                    }
                    if (!hasColumn)
                    {
                        errInfo.AppendLine("不存在【" + s.Key + "】字段");
                    }
                }

                // When at least one required header is missing, the method returns null and leaves
                // the list of missing headers in errInfo for the caller, without adding anything
                // to errItems.
                if (errInfo.ToString().Trim() != "以下Excel表头为空，不允许为空的字段：")
                    return null;
                // On success the header line is cleared, so errInfo is left empty.
                errInfo.Clear();
                // Columns are walked from last to first because Remove shifts the indexes of later
                // columns; going backwards keeps each index still to be visited valid.
                for (int i = ecolNum - 1; i >= 0; --i)
                {
                    // 删除不需要导入的列
                    if (!dic.ContainsKey(oleDsExcle.Tables[0].Columns[i].ColumnName.Trim()))
                    {
                        oleDsExcle.Tables[0].Columns.Remove(oleDsExcle.Tables[0].Columns[i].ColumnName);
                        continue;
                    }

                    string val = string.Empty;
                    // The trimmed header was found in dic just above, so val always receives the
                    // property name here, and the column takes that name from now on.
                    dic.TryGetValue(oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), out val);
                    oleDsExcle.Tables[0].Columns[i].ColumnName = val; //将数据表变成字段数据库名称

                    Type dataColumnType = oleDsExcle.Tables[0].Columns[i].DataType; //列的类型
                    Type columnType = typeof(string);//字段类型.默认字符型
                    // The SQL-like type name in the 简称 entry selects the .NET type the column
                    // should hold; any unknown name falls back to string.
                    switch (columItems[val]["简称"])
                    {
                        case "NVARCHAR":
                            columnType = typeof(string);
                            break;

                        case "DECIMAL":
                            columnType = typeof(decimal);
                            break;

                        case "INT":
                            columnType = typeof(int);
                            break;

                        case "DATETIME":
                            columnType = typeof(DateTime);
                            break;

                        default:
                            columnType = typeof(string);
                            break;
                    }

                    // A maximum of -1 means no upper limit, as every maximum check below skips -1;
                    // the minimum has no such sentinel.
                    int colMaxL = ExtractMaxLength(columItems, val);
                    int colMinL = ExtractMinLength(columItems, val);
                    // A property named "PO Date" always gets a maximum of 4, whatever the metadata
                    // says.
                    if (val == "PO Date")
                    {
                        colMaxL = 4;
                    }

                    // A conversion runs only when the column's current DataType differs from the
                    // target type. A column that already has the right type skips conversion, and
                    // for DateTime columns that also skips all length and format checks.
                    if (dataColumnType != columnType)
                    {
                        //将字段下的数据类型整体转换为指定类型
                        DataColumn newColumn = new DataColumn();
                        // The converted values go into a parallel column named
                        // "<property>_TYPECONVERT". The original stays in place because the checks
                        // further down still read it, and the two are swapped at the end.
                        newColumn.ColumnName = val + "_TYPECONVERT";
                        newColumn.DataType = columnType;
                        oleDsExcle.Tables[0].Columns.Add(newColumn);
                        if (columnType == typeof(string))
                        {
                            for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; ++j)
                            {
                                //先转换String类型
                                oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] =
                                    oleDsExcle.Tables[0].Rows[j][val].ToString();
                            }
                        }
                        else if (columnType == typeof(DateTime))
                        {
                            for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; ++j)
                            {
                                // For dates the limits are compared against the number of
                                // characters of the trimmed text, whereas the later checks for the
                                // other types count bytes.
                                string cellVal = oleDsExcle.Tables[0].Rows[j][val].ToString().Trim();
                                try
                                {
                                    // Only the first matching branch runs for a cell, so a value
                                    // that is too long is reported only as too long and no parse
                                    // is attempted.
                                    if (colMaxL != -1 && cellVal.Length > colMaxL)
                                    {
                                        // dic is searched in reverse to find the Excel header of
                                        // this property for the message; its values are distinct
                                        // property names and val came from dic, so First always
                                        // finds one.
                                        string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                        errItems.Add(new ExcelImportErrorInfo
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo =
                                                "第" + (j + 2) + "行 中的【" + showName + "】超出最大字符长度限制," +
                                                colMaxL + "位"
                                        });
                                    }
                                    else if (cellVal.Length < colMinL)
                                    {
                                        string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                        errItems.Add(new ExcelImportErrorInfo
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo =
                                                "第" + (j + 2) + "行 中的【" + showName + "】小于最小字符长度限制," +
                                                colMinL + "位"
                                        });
                                    }
                                    else if (cellVal.Length == 0)
                                    {
                                        // An empty date cell that passes the minimum-length check
                                        // is left as DBNull in the converted column and gets no
                                        // error.
                                        continue;
                                    }
                                    else if (cellVal.Length < 8 && !cellVal.All(char.IsDigit))
                                    {
                                        string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                        errItems.Add(new ExcelImportErrorInfo
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo =
                                                "第" + (j + 2) + "行 中的【" + showName.ToString() + "】日起格式不正确"
                                        });
                                    }
                                    else
                                    {
                                        // Eight characters without separators are read as yyyyMMdd
                                        // and rewritten as yyyy/MM/dd before parsing.
                                        if (cellVal.Length == 8 && !cellVal.Contains("-") && !cellVal.Contains("/"))
                                        {
                                            cellVal = cellVal.Substring(0, 4) + "/" + cellVal.Substring(4, 2) + "/" +
                                                      cellVal.Substring(6, 2);
                                            oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] = Convert.ToDateTime(cellVal);
                                        }
                                        else if (cellVal.Length >= 8 && cellVal.Length < 10 && (cellVal.Contains("-") || cellVal.Contains("/")))
                                        {
                                            // Eight or nine characters containing '-' or '/' are
                                            // passed to Convert.ToDateTime unchanged, so their
                                            // meaning follows the current culture's date parsing.
                                            oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] = Convert.ToDateTime(cellVal);
                                        }
                                        else if (cellVal.Length >= 10)
                                        {
                                            //如果长度大于等于10位
                                            cellVal = cellVal.Substring(0, 4) + "/" + cellVal.Substring(5, 2) + "/" +
                                                      cellVal.Substring(8, 2);
                                            // Text of ten or more characters is cut to positions
                                            // 0–3, 5–6 and 8–9 and joined with '/', which assumes
                                            // a yyyy?MM?dd layout. Any time part after these
                                            // characters is dropped.
                                            oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] =
                                                Convert.ToDateTime(cellVal);
                                        }
                                        else
                                        {
                                            // The remaining texts (digits shorter than 8, or 8 or 9
                                            // characters other than 8 digits or separated dates) are
                                            // treated as an Excel serial day number
                                            // and converted with FromOADate. A value that is not
                                            // an integer throws and is reported by the catch.
                                            cellVal =
                                                DateTime.FromOADate(Convert.ToInt32(oleDsExcle.Tables[0].Rows[j][val]))
                                                    .ToString("yyyy/MM/dd");
                                            oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] =
                                                Convert.ToDateTime(cellVal);
                                        }

                                        // cellVal now holds a date text in every branch, including
                                        // the OADate one, so dates earlier than the one parsed
                                        // from "2000/1" can be reported even after they were
                                        // stored.
                                        if (Convert.ToDateTime(cellVal) < Convert.ToDateTime("2000/1"))
                                        {
                                            string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                            errItems.Add(new ExcelImportErrorInfo
                                            {
                                                ExcelErrRow = j + 2,
                                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo =
                                                    "第" + (j + 2) + "行 中的【" + showName + "】日起格式不正确"
                                            });
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Every parse or substring failure in this cell is reported as
                                    // a date format error on Excel row j + 2; for example, data
                                    // row 0 is Excel row 2, under the header row.
                                    string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                    errItems.Add(new ExcelImportErrorInfo
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo =
                                            "第" + (j + 2) + "行 中的【" + showName.ToString() + "】日起格式不正确"
                                    });
                                }
                            }
                        }
                        else if (columnType == typeof(int))
                        {
                            for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; ++j)
                            {
                                try
                                {
                                    // Convert.ToInt32 on the cell text throws for empty or decimal
                                    // text such as "3.5", so an empty integer cell is always
                                    // reported as a number format error.
                                    oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] =
                                        Convert.ToInt32(oleDsExcle.Tables[0].Rows[j][val].ToString());
                                }
                                catch (Exception ex)
                                {
                                    string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                    errItems.Add(new ExcelImportErrorInfo
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo =
                                            "第" + (j + 2) + "行 中的【" + showName.ToString() + "】不能转化为正确的数字格式"
                                    });
                                }
                            }
                        }
                        else if (columnType == typeof(decimal))
                        {
                            for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; ++j)
                            {
                                try
                                {
                                    try
                                    {
                                        // Only invoices derive a missing InvoiceActualAmount;
                                        // other entity types convert the cell text directly.
                                        if (_theCurrentEntityType == CurrentEntityType.Invoice)
                                        {
                                            // An empty InvoiceActualAmount is computed from the
                                            // row's 商业发票金额 and its discount column, so both cells
                                            // must be filled.
                                            if (val == "InvoiceActualAmount" &&
                                                string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j][val].ToString()))
                                            {
                                                //如果发票金额为空，那么发票金额=（商业发票金额*折扣）/100
                                                if (string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["发票金额折扣(_)[必填]"].ToString()))
                                                {
                                                    string showName = dic.First(o => o.Value == "InvoiceActualAmount").Key;
                                                    errItems.Add(new ExcelImportErrorInfo
                                                    {
                                                        ExcelErrRow = j + 2,
                                                        ExcelErrColumn = "发票金额折扣(_)[必填]",
                                                        ErrInfo =
                                                            "第" + (j + 2) + "行 中的【" + showName + "】为空时，发票金额折扣和商业发票金额不能为空"
                                                    });
                                                    // After a missing-input error the loop moves on to
                                                    // the next row, leaving the converted cell as
                                                    // DBNull.
                                                    continue;
                                                }
                                                if (string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["商业发票金额"].ToString()))
                                                {
                                                    string showName = dic.First(o => o.Value == "InvoiceActualAmount").Key;
                                                    errItems.Add(new ExcelImportErrorInfo
                                                    {
                                                        ExcelErrRow = j + 2,
                                                        ExcelErrColumn = "商业发票金额",
                                                        ErrInfo =
                                                            "第" + (j + 2) + "行 中的【" + showName + "】为空时，发票金额折扣和商业发票金额不能为空"
                                                    });
                                                    continue;
                                                }
                                                // The amount is 商业发票金额 × discount / 100, rounded to
                                                // two decimals. For example, 1000 and 95 give 1000 ×
                                                // 95 / 100 = 950.00, and 333.33 and 33 give
                                                // 109.9989, which is stored as 110.00.
                                                oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] =
                                                    decimal.Round(Convert.ToDecimal(oleDsExcle.Tables[0].Rows[j]["商业发票金额"].ToString()) * Convert.ToDecimal(oleDsExcle.Tables[0].Rows[j]["发票金额折扣(_)[必填]"].ToString()) / 100,2);
                                            }
                                            else
                                            {
                                                oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] =
                                                    Convert.ToDecimal(oleDsExcle.Tables[0].Rows[j][val].ToString());
                                            }
                                        }
                                        else
                                        {
                                            oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] =
                                                Convert.ToDecimal(oleDsExcle.Tables[0].Rows[j][val].ToString());
                                        }
                                    }
                                    catch
                                    {
                                        // When the text does not parse, for example a double shown
                                        // in exponent notation such as "1E-05", the raw cell
                                        // object is converted instead. If that fails too, the
                                        // outer catch reports a number format error.
                                        oleDsExcle.Tables[0].Rows[j][val + "_TYPECONVERT"] =
                                                Convert.ToDecimal(oleDsExcle.Tables[0].Rows[j][val]);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                    errItems.Add(new ExcelImportErrorInfo
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo =
                                            "第" + (j + 2) + "行 中的【" + showName.ToString() + "】不能转化为正确的数字格式"
                                    });
                                }
                            }
                        }
                        // The property name is recorded so the original column can be removed and
                        // its _TYPECONVERT copy renamed once all checks are done.
                        filedName.Add(val);
                    }

                    // The content checks run on every kept column, converted or not. They read the
                    // original column, not the _TYPECONVERT copy.
                    for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; ++j)
                    {
                        //所有类型的完整性检查
                        if (columnType != typeof(DateTime))
                        {
                            //除日期外的所有数据类型
                            string cellVal = oleDsExcle.Tables[0].Rows[j][val].ToString().Trim();
                            // The trimmed text is written back, so the original column keeps
                            // trimmed values for the later steps.
                            oleDsExcle.Tables[0].Rows[j][val] = cellVal;//trim之后重新赋值给单元格
                            // Length is measured in bytes of Encoding.Default, so a character that
                            // this encoding stores in several bytes counts more than once toward
                            // the limit.
                            if (Encoding.Default.GetByteCount(cellVal) > colMaxL && colMaxL != -1)
                            {
                                string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                errItems.Add(new ExcelImportErrorInfo
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo = "第" + (j + 2) + "行 中的【" + showName.ToString() + "】超出最大字符长度限制," +
                                              colMaxL + "位"
                                });
                            }
                            else if (Encoding.Default.GetByteCount(cellVal) < colMinL)
                            {
                                string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                string showMsg = "超出最小字符长度限制," + colMinL + "位";
                                // Invoice numbers and declaration numbers get their own messages
                                // for being too short; other properties use the generic
                                // minimum-length message.
                                if (val == "CommercialInvoiceNo" || val == "InvoiceNo")
                                    showMsg = "发票号不能小于最小位数";
                                else if (val == "DeclarationNo")
                                    showMsg = "报关单号不能小于最小位数";
                                errItems.Add(new ExcelImportErrorInfo
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo =
                                        "第" + (j + 2) + "行 中的【" + showName.ToString() + "】" + showMsg
                                });
                            }
                            else if (val == "OfficialTagNo" && !string.IsNullOrEmpty(cellVal) && !cellVal.ToUpper().Equals("N/A"))
                            {
                                //只能为 'N/A'和空
                                string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                // OfficialTagNo accepts only an empty cell or "N/A" in any case;
                                // for invoices this property is not in dic, so the check applies
                                // to other entity types.
                                string showMsg = "只能填写为[N/A]或不填写";
                                errItems.Add(new ExcelImportErrorInfo
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo =
                                        "第" + (j + 2) + "行 中的【" + showName.ToString() + "】" + showMsg
                                });
                            }
                            else if (val == "TaxBkNo" && !string.IsNullOrEmpty(cellVal) && !"CE1320".Contains(cellVal.Substring(0, 1)))
                            {
                                //只能以CE1320中的字符开头，为空跳过验证
                                string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                // Only the first character of TaxBkNo is tested against the
                                // characters C, E, 1, 3, 2 and 0. For example, "E5..." passes and
                                // "X5..." is reported, while empty cells are skipped.
                                string showMsg = "时价归类号不能填写为除CE1320开头之外的任何字符";
                                errItems.Add(new ExcelImportErrorInfo
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo =
                                        "第" + (j + 2) + "行 中的【" + showName.ToString() + "】" + showMsg
                                });
                            }
                            else if (columnType == typeof(decimal))
                            {
                                // A decimal is checked against the pattern in 简称FORMAT only when
                                // that pattern contains a comma; the pattern parts and the cell's
                                // integer and fraction parts are passed on together.
                                string format = columItems[val]["简称FORMAT"];
                                if (format.Contains(","))//如果含有千分位符，就检查是否符合规范
                                {
                                    try
                                    {
                                        string[] formatArry = format.Split(',');
                                        string[] cellArry = cellVal.Split('.');
                                        if (formatArry.Length > 0 && formatArry[0] == "+")
                                        {
                                            //对正负号做特殊处理
                                            formatArry[0] = @"\+";
                                        }
                                        // A leading "+" in the pattern has already been escaped
                                        // with a backslash. A non-empty message means a mismatch,
                                        // while any exception during the check is ignored and
                                        // gives no error.
                                        string errMsg = ValidCheckData(formatArry, cellArry);
                                        if (errMsg.Length > 0)
                                        {
                                            string showName = dic.First(o => o.Value == val).Key;//返回中文列名
                                            errItems.Add(new ExcelImportErrorInfo
                                            {
                                                ExcelErrRow = j + 2,
                                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo =
                                                    "第" + (j + 2) + "行 中的【" + showName.ToString() + "】" + errMsg
                                            });
                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                    }
                                }
                            }
                        }
                    }
                }


                // Any column still named after an Excel header gets its property name; columns
                // without a dic entry, such as the _TYPECONVERT copies, keep their names.
                foreach (DataColumn column in oleDsExcle.Tables[0].Columns) //用实体类属性替换列名
                {
                    string val = String.Empty;
                    dic.TryGetValue(column.ColumnName.Trim(), out val);
                    if (!string.IsNullOrEmpty(val))
                    {
                        column.ColumnName = val;
                    }
                }
                // Invoices always get an InvoiceQty decimal column, because it was kept out of dic
                // and is filled below.
                if (_theCurrentEntityType == CurrentEntityType.Invoice)
                {
                    if (!oleDsExcle.Tables[0].Columns.Contains("InvoiceQty"))
                    {
                        oleDsExcle.Tables[0].Columns.Add("InvoiceQty", typeof(decimal));
                    }
                }

                for (int i = 0; i < oleDsExcle.Tables[0].Rows.Count; ++i)
                {
                    DataRow dr = oleDsExcle.Tables[0].Rows[i];
                    if (_theCurrentEntityType == CurrentEntityType.Invoice)
                    {
                        // Each invoice row needs a positive InvoiceActualAmount that is below
                        // 不含税金额; otherwise an error is recorded and InvoiceQty stays DBNull.
                        // Because the converted columns are swapped only after this loop, a
                        // converted InvoiceActualAmount is read here from its trimmed original
                        // column.
                        if (ETRIMP_Common.CommonFunctions.ToDecimal(dr["InvoiceActualAmount"].ToString()) <= 0
                            || ETRIMP_Common.CommonFunctions.ToDecimal(dr["不含税金额"].ToString()) <=
                            ETRIMP_Common.CommonFunctions.ToDecimal(dr["InvoiceActualAmount"].ToString()))
                        {
                            errItems.Add(new ExcelImportErrorInfo
                            {
                                ExcelErrRow = i + 2,
                                ExcelErrColumn = "InvoiceActualAmount",
                                ErrInfo = "第" + (i + 2) + "行 中的【原币金额】必须小于【不含税金额】，如已正确输入请修改模板文件后重新上传 "
                            });
                            // Skipping the row here also avoids dividing by a 不含税金额 of zero or
                            // less, since the test above rejects such rows.
                            continue;
                        }
                        // InvoiceQty is the percentage that InvoiceActualAmount makes of 不含税金额,
                        // rounded to a whole number away from zero. For example, 125 / 1000 × 100
                        // = 12.5 gives 13, and 950 / 1000 × 100 gives 95.
                        dr["InvoiceQty"] = Math.Round(
                            (ETRIMP_Common.CommonFunctions.ToDecimal(dr["InvoiceActualAmount"].ToString()) /
                             ETRIMP_Common.CommonFunctions.ToDecimal(dr["不含税金额"].ToString())) * 100, 0,
                            MidpointRounding.AwayFromZero);
                    }
                }
                // Each converted column replaces its original: the text column is removed and the
                // typed copy takes back the property name. This has to come last, because every
                // check above reads the originals.
                for (int i = 0; i < filedName.Count; ++i)
                {
                    oleDsExcle.Tables[0].Columns.Remove(filedName[i]);
                    oleDsExcle.Tables[0].Columns[filedName[i] + "_TYPECONVERT"].ColumnName = filedName[i];
                }
                // The table is returned even when errItems gained entries, so a caller decides
                // from errItems whether the data can be used.
                return oleDsExcle.Tables[0];
            }
            catch (Exception ex)
            {
                // The new exception carries only the caught exception's InnerException, which may
                // be null, and not the caught exception itself.
                throw new Exception("导入数据发生错误", ex.InnerException);
            }
        }
    }
}
