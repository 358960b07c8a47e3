/*
 * Validates one text value typed for a column during batch modification and reports why it fails.
 * The column's rules come from `_dicEntity[column]`: its "Type" entry picks the type and base-data
 * checks, "Length" sets a minimum byte count (or "NULL" for optional), and "IsEmpty" sets a
 * maximum byte count or a comma-separated range. Checks run in a fixed order, and the first
 * failure returns false with `errormsg` set. `CheckInputData` picks its column remapping by table
 * name and checks business-type codes itself, while `CheckInputDataCKZNX` always uses the
 * "BaseDataListPageParams" remapping and hands base-data values, with the caller's selection list,
 * to `CheckMultiValue`.
 */
using ETRIMP_Common;
using DetailEntities;
using Entities;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 批量修改
    /// </summary>
    public partial class BatchModifying
    {
        public DataTable DtJoinFiled;
        /// <summary>
        /// Keyed by a table name or by "BaseDataListPageParams"; each inner dictionary maps a
        /// column name to the name used for base-data lookups.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> keyPairs;
        private readonly DataOperate dataOperate;
        private Dictionary<string, Dictionary<string, object>> dicDefaultValues;
        private List<ColumnTemp> listColumnTemp;
        private System.Type entityType;
        private Dictionary<string, List<string>> dicColumnList;
        private DataTable dtSource;
        private DataTable dtTarget;
        private Dictionary<string, DataTable> dicBaseData;
        private DataTable dtColumns;
        private System.Type modifiedEntityType;
        private Dictionary<string, Dictionary<string, object>> entitiesDictionary;
        private List<ColumnTemp> declaredColumns;
        /// <summary>
        /// 检查输入数据
        /// </summary>
        /// <param name="_dicEntity">所有列集合</param>
        /// <param name="column">当前列</param>
        /// <param name="value">当前列的值</param>
        /// <param name="errormsg">错误消息</param>
        /// <returns>是否通过检查</returns>
        public bool CheckInputData(Dictionary<string, Dictionary<string, string>> _dicEntity, string column, string value, out string errormsg, string tableName = "")
        {
            // The default empty table name finds an entry only if `keyPairs` holds the key "";
            // with no match, `dic` is null and base-data columns keep their own name.
            Dictionary<string, string> dic = keyPairs.ContainsKey(tableName) ? keyPairs[tableName] : null;
            errormsg = "";
            long tmpLong;
            decimal tmpDecimal;
            DateTime tmpDateTime;
            // The dictionary indexer throws if the column, or its "Type", "IsEmpty" or "Length"
            // entry, is missing, so callers must describe every column they check.
            string dataType = _dicEntity[column]["Type"];
            string length;
            string allowEmpty = _dicEntity[column]["IsEmpty"];
            length = _dicEntity[column]["Length"];
            //检查空值
            value = value ?? string.Empty;

            // A null value was turned into an empty string just above. If Length is "NULL" (in any
            // case), an empty value passes at once and skips every later rule.
            if (length.ToUpper().Equals("NULL") && string.IsNullOrEmpty(value)) //允许空值
                return true;
            // Length is read as a minimum byte count under `Encoding.Default`, and
            // `Convert.ToInt16` throws if it is not numeric. Example: Length "3" and value "ab"
            // gives 2 < 3, so the value is rejected.
            if ((length.ToUpper() != "NULL") && Encoding.Default.GetByteCount(value) < Convert.ToInt16(length))
            {
                errormsg = string.Format("必填项或输入的文本小于{0}个字符", length);
                return false;
            }
            //验证电话号码和电子邮箱
            if ("D_COD_TELE,D_COD_MAIL,OP_ACCT".Contains("," + column + ",") || (column.Equals("D_COD_CODE") && !tableName.Equals("T_BD_AGENT")))
            {
                string str = value.ToString();
                // For a column matched by the comma-delimited lookup, or D_COD_CODE outside
                // T_BD_AGENT, the whole value must be two to four characters in U+4E00–U+9FA5.
                Regex reg = new Regex("^[\\u4E00-\\u9FA5]{2,4}$");
                if (!reg.IsMatch(str))
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
            }

            // This list has commas at both ends, so only an exact column name matches; its value
            // must be exactly two ASCII letters or digits.
            if (",D_COD_ACOD,D_COD_ACOD_N,OP_ID,".Contains("," + column + ",") &&
                    !System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"^[0-9A-Za-z]{2}$"))
            {
                errormsg = "该列的录入值不符合要求！";
                return false;
            }

            //超长判断，英文算1，汉字算2
            if (allowEmpty.Contains(','))
            {
                // A comma in IsEmpty marks a range, for example "18,2". The value is split at '.',
                // so "123.45" gives ["123","45"]. A blank first part, as in ",2", becomes "0". Any
                // non-empty message from `CheckValueRange` means failure.
                string[] lengthParts = allowEmpty.Split(',');
                string[] valueParts = value.Split('.');
                if (lengthParts.Length > 0 && lengthParts[0] == "")
                    lengthParts[0] = "0";
                errormsg = CheckValueRange(lengthParts, valueParts);
                if (!string.IsNullOrEmpty(errormsg))
                    return false;
            }
            else if (value.Length != 0 && allowEmpty != "NULL" && Encoding.Default.GetByteCount(value) > Convert.ToInt16(allowEmpty))
            {
                // Otherwise IsEmpty is a maximum byte count; an empty value, or IsEmpty "NULL",
                // skips this test.
                errormsg = string.Format("输入的文本大于{0}个字符", allowEmpty);
                return false;
            }

            // LAW_FIL needs at least 21 bytes, "I" at character index 18, and something other than
            // "00" at indexes 19–20, checked in that order.
            if (column.Equals("LAW_FIL"))
            {
                var pkValue = value.ToString();
                if (System.Text.Encoding.Default.GetByteCount(pkValue) < 21)
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
                if (pkValue.Substring(18, 1) != "I")
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
                if (pkValue.Substring(19, 2) == "00")
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
                foreach (var temp in pkValue)
                {
                    if (!char.IsNumber(temp))
                    {
                        errormsg = "该列的录入值不符合要求！";
                        return false;
                    }
                }
            }
            //验证需要长度为6位的年月字段
            if (column.Equals("COD_DAT") || column.Equals("ACC_DOC_DAT") || column.Equals("IMP_DAT") || column.Equals("VOU_SYS_DAT"))
            {
                // For these year-month columns the value must parse as an Int64; with six or more
                // characters, the first four are the year and the rest the month.
                string pkValue = value.ToString();

                // Only VOU_SYS_DAT must be exactly six characters; the other three may be shorter
                // and then only need to be an integer.
                if (column.Equals("VOU_SYS_DAT"))
                {
                    if (pkValue.Length > 6)
                    {
                        errormsg = "单证不允许超过6位长度";
                        return false;
                    }
                    if (pkValue.Length < 6)
                    {
                        errormsg = "单证不允许小于6位长度";
                        return false;
                    }
                }
                if (!Int64.TryParse(pkValue, out tmpLong))
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
                if (value.ToString().Length >= 6)
                {
                    // Example: "202405" splits into year 2024 (within 1900–2100) and month 05
                    // (within 1–12), so it passes. "202413" fails on the month, but the message
                    // still names the year range.
                    string yearTemp = pkValue.Substring(0, 4);
                    string monthTemp = pkValue.Substring(4);
                    if (CommonFunctions.ToInt(yearTemp) < 1900 || CommonFunctions.ToInt(yearTemp) > 2100)
                    {
                        errormsg = "日期的年必须>=1900,<=2100";
                        return false;
                    }

                    if (CommonFunctions.ToInt(monthTemp) < 1 || CommonFunctions.ToInt(monthTemp) > 12)
                    {
                        errormsg = "日期的年必须>=1900,<=2100";
                        return false;
                    }


                }
            }
            //如果是长整型
            if (dataType.ToUpper().Contains("INT64") && !Int64.TryParse(value, out tmpLong))
            {
                // The type tests match by substring, so any Type whose name contains INT64,
                // DECIMAL and so on gets that parse rule.
                errormsg = "该列的录入值不符合要求！";
                return false;
            }
            //验证小数
            if (dataType.ToUpper().Contains("DECIMAL") && !Decimal.TryParse(value, out tmpDecimal))
            {
                errormsg = "该列的录入值不符合要求！";
                return false;
            }
            //布尔
            if (dataType.ToUpper().Contains("BOOLEAN") && value == null)
            {
                errormsg = "该列的录入值不符合要求！";
                return false;
            }
            //日期
            if (dataType.ToUpper().Contains("DATETIME") && !String.IsNullOrEmpty(value))
            {
                // `DateTime.TryParse` uses the current culture. The upper bound is midnight on
                // 2100-01-01, so any later time that day is rejected.
                if (!DateTime.TryParse(value, out tmpDateTime))
                {
                    errormsg = "日期的年必须>=1900,<=2100";
                    return false;
                }
                if (tmpDateTime < Convert.ToDateTime("1900-01-01") || tmpDateTime > Convert.ToDateTime("2100-01-01"))
                {
                    errormsg = "日期的年必须>=1900,<=2100";
                    return false;
                }
            }

            //验证基础数据类
            if (dataType.ToUpper().Contains("BASEDATALIST"))
            {
                // Renames the column through the table's `keyPairs` entry before the lookup, so
                // the base data is searched under the mapped name.
                if (dic != null && dic.Keys.Contains<string>(column))
                {
                    column = dic[column];
                }
                // Only a Type equal to "basedatalist", ignoring case, is checked here. Other types
                // that contain BASEDATALIST go to `CheckCodeExists`, which sets `errormsg` itself.
                if (dataType.ToLower().Equals("basedatalist"))
                {

                    string[] status = value.Split(',');

                    List<BusinessTypeCode> listYwlx = GlobalSystemParam.CollectionYwlx;
                    // Tables whose name contains T_CD_MANIFEST_WZF are checked against their own
                    // business-type list.
                    if (tableName.Contains("T_CD_MANIFEST_WZF"))
                        listYwlx = GlobalSystemParam.CollectionYwlxWzf;
                    foreach (var str in status)
                    {
                        // Each comma-separated piece must equal some `ywlxcode`. For example,
                        // "A,B" needs both codes, and an empty value is split into one empty
                        // piece.
                        if (listYwlx.Count(p => p.ywlxcode == str) == 0)
                        {
                            errormsg = "基础数据录入有问题！";
                            return false;
                        }

                    }
                }
                else
                {
                    if (!CheckCodeExists(dataType, column, value, out errormsg))
                    {
                        return false;
                    }
                }
            }

            //验证保单

            if (dataType.ToUpper().Contains("CONFORMFORMLIST") && !CheckColumnTypeRule(dataType, value))
            {
                // For CONFORMFORMLIST types, `CheckColumnTypeRule` decides whether the value is
                // accepted.
                errormsg = "基础数据录入有问题！";
                return false;
            }


            //商品价格 、商品数量等大于0
            if ("Decimal,Int64".Contains("," + column + ","))
            {
                // `CommonFunctions.ToDecimal` converts the value, and zero or less is rejected;
                // D_ITM_QTY1 gets a message about quantity.
                decimal dt = CommonFunctions.ToDecimal(value);
                if (dt <= 0)
                {
                    if (column == "D_ITM_QTY1")
                    {
                        errormsg = "数量必须大于0！";
                    }
                    else
                    {
                        errormsg = "输入的文本的值必须大于0！";
                    }
                    return false;
                }
            }
            // Reached only when no rule above has rejected the value, so `errormsg` is still
            // empty.
            return true;
        }

        /// <summary>
        /// 检查输入数据自贸
        /// </summary>
        /// <param name="_dicEntity">所有列集合</param>
        /// <param name="column">当前列</param>
        /// <param name="value">当前列的值</param>
        /// <param name="errormsg">错误消息</param>
        /// <returns>是否通过检查</returns>
        public bool CheckInputDataCKZNX(Dictionary<string, Dictionary<string, string>> _dicEntity, string column, string value, out string errormsg,List<object> selectedList)
        {
            // Unlike `CheckInputData`, this method ignores the table name and always remaps
            // base-data columns through the "BaseDataListPageParams" entry.
            Dictionary<string, string> dic = keyPairs.ContainsKey("BaseDataListPageParams") ? keyPairs["BaseDataListPageParams"] : null;
            errormsg = "";
            long tmpLong;
            decimal tmpDecimal;
            DateTime tmpDateTime;
            string dataType = _dicEntity[column]["Type"];
            string length;
            string allowEmpty = _dicEntity[column]["IsEmpty"];
            length = _dicEntity[column]["Length"];
            //检查空值
            if (length.ToUpper().Equals("NULL") && string.IsNullOrWhiteSpace(value)) //允许空值
                return true;
            // Here the value is not replaced when null. A null or whitespace-only value passes the
            // optional return above when Length is "NULL". A null value with any other Length
            // reaches this byte count and the later calls on it.
            if ((length.ToUpper() != "NULL") && Encoding.Default.GetByteCount(value) < Convert.ToInt16(length))
            {
                errormsg = "必填项或输入的文本小于规定的字符个数";
                return false;
            }
            // These three columns must parse as a whole Int64, so "12a" fails while "0012" passes.
            if (",D_COD_CODE,COD_ISS,COD_ISS_CZG,".Contains("," + column + ",") )
            {
                string str = value.ToString();
                if (!Int64.TryParse(str, out tmpLong))
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
            }

            //超长判断，英文算1，汉字算2
            if (allowEmpty.Contains(','))
            {
                // The same range handling as in `CheckInputData`: ",2" with "1.25" sends ["0","2"]
                // and ["1","25"] to `CheckValueRange`.
                string[] lengthParts = allowEmpty.Split(',');
                string[] valueParts = value.Split('.');
                if (lengthParts.Length > 0 && lengthParts[0] == "")
                    lengthParts[0] = "0";
                errormsg = CheckValueRange(lengthParts, valueParts);
                if (!string.IsNullOrEmpty(errormsg))
                    return false;
            }
            else if (value.Length != 0 && allowEmpty != "NULL" && Encoding.Default.GetByteCount(value) > Convert.ToInt16(allowEmpty))
            {
                errormsg = "输入的文本大于规定的字符个数";
                return false;
            }

            // Applies the same LAW_FIL position rules as `CheckInputData`, in the same order.
            if (column.Equals("LAW_FIL"))
            {
                var pkValue = value.ToString();
                if (System.Text.Encoding.Default.GetByteCount(pkValue) < 21)
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
                if (pkValue.Substring(18, 1) != "I")
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
                if (pkValue.Substring(19, 2) == "00")
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
                foreach (var temp in pkValue)
                {
                    if (!char.IsNumber(temp))
                    {
                        errormsg = "该列的录入值不符合要求！";
                        return false;
                    }
                }
            }

            //验证需要长度为6位的年月字段
            if (new[] { "COD_DAT", "ACC_DOC_DAT", "IMP_DAT" }.Contains(column))
            {
                // Same year-month rule, but without the exact six-character rule that
                // `CheckInputData` applies to VOU_SYS_DAT.
                var pkValue = value.ToString();
                if (!Int64.TryParse(pkValue, out tmpLong))
                {
                    errormsg = "该列的录入值不符合要求！";
                    return false;
                }
                if (value.ToString().Length >= 6)
                {
                    string yearTemp = pkValue.Substring(0, 4);
                    string monthTemp = pkValue.Substring(4);
                    if (CommonFunctions.ToInt(yearTemp) < 1900 || CommonFunctions.ToInt(yearTemp) > 2100)
                    {
                        errormsg = "日期的年必须>=1900,<=2100";
                        return false;
                    }
                    if (CommonFunctions.ToInt(monthTemp) < 1 || CommonFunctions.ToInt(monthTemp) > 12)
                    {
                        errormsg = "日期的年必须>=1900,<=2100";
                        return false;
                    }
                }
            }
            //如果是长整型
            if (dataType.ToUpper().Contains("INT64") && !Int64.TryParse(value, out tmpLong))
            {
                errormsg = "该列的录入值不符合要求！";
                return false;
            }
            //验证小数
            if (dataType.ToUpper().Contains("DECIMAL") && !Decimal.TryParse(value, out tmpDecimal))
            {
                errormsg = "该列的录入值不符合要求！";
                return false;
            }
            //布尔
            if (dataType.ToUpper().Contains("BOOLEAN") && value == null)
            {
                errormsg = "该列的录入值不符合要求！";
                return false;
            }
            //日期
            if (dataType.ToUpper().Contains("DATETIME") && !String.IsNullOrEmpty(value))
            {
                // Dates go through the same culture-dependent parse and the same 1900-01-01 to
                // 2100-01-01 bounds.
                if (!DateTime.TryParse(value, out tmpDateTime))
                {
                    errormsg = "日期的年必须>=1900,<=2100";
                    return false;
                }
                if (tmpDateTime < Convert.ToDateTime("1900-01-01") || tmpDateTime > Convert.ToDateTime("2100-01-01"))
                {
                    errormsg = "日期的年必须>=1900,<=2100";
                    return false;
                }
            }

            //验证基础数据类
            if (dataType.ToUpper().Contains("BASEDATALIST"))
            {
                if (dic != null && dic.Keys.Contains<string>(column))
                {
                    column = dic[column];
                }
                // Every BASEDATALIST type, including plain "basedatalist", goes to
                // `CheckMultiValue` together with `selectedList`; that method fills `errormsg`
                // when it fails.
                if (!CheckMultiValue(dataType, column, value, out errormsg, selectedList))
                {
                    return false;
                }
            }

            //验证保单
            if (dataType.ToUpper().Contains("CONFORMFORMLIST") && !CheckColumnTypeRule(dataType, value))
            {
                errormsg = "基础数据录入有问题！";
                return false;
            }
            // This variant has no check that the value is greater than zero, so passing the listed
            // rules is enough.
            return true;
        }
    }
}
