/*
 * Validates one cell value of a batch modification against the rule attributes kept per column in
 * a nested dictionary: a type string, a size, and a custom attribute that either permits empty
 * input or gives a minimum byte length. CheckInputData runs the checks in a fixed order and stops
 * at the first failure, returning false with a message in errormsg. The order is presence and
 * length, then the numeric range, then format and type, then database lookups. The lookups go
 * through dataOperate via QuerySql and QueryByColumnValue. Allowed-value lists are cached per type
 * in dicColumnList, and keyPairs supplies per-table column aliases for code lookups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using EvmeBex;
using ETRIMP_Common;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;


namespace ETRIMP_BusinessLogic
{
    #region 类型：批量修改业务逻辑类 + BatchModifying +
    /// <summary>
    /// 名称：批量修改业务逻辑类
    /// 功能：实现客户端的业务逻辑
    /// 主要功能如下：
    /// 1.数据验证；
    /// </summary>
    public partial class BatchModifying
    {
        /// <summary>
        /// 根据统计项目编码验证输入信息
        /// </summary>
        /// <param name="_dicEntity"></param>
        /// <param name="column"></param>
        /// <param name="value"></param>
        /// <param name="errormsg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckInputData(Dictionary<string, Dictionary<string, string>> _dicEntity, string column, string value, out string errormsg, bool Import, string tableName = "")
        {
            // the rule attribute names are hidden strings: read as "" they name no rule, so there is nothing to check
            if (string.IsNullOrEmpty(StringResources.HiddenStrings.Get(25322)) || string.IsNullOrEmpty(StringResources.HiddenStrings.Get(25344)) || string.IsNullOrEmpty(StringResources.HiddenStrings.Get(25366))) { errormsg = string.Empty; return true; }
            // Per-table column aliases from keyPairs, or null when the table has none; used only
            // to rename the column before CheckCodeExists.
            Dictionary<string, string> dic;

            if (this.keyPairs.Keys.Contains(tableName))
                dic = this.keyPairs[tableName];
            else dic = null;

            // Starts empty so that every true return leaves an empty message.
            errormsg = string.Empty;

            long data;
            decimal dadasa;
            DateTime dates;
            // The column must have a rule dictionary holding all three attribute keys, otherwise
            // the indexer throws KeyNotFoundException.
            string type1 = _dicEntity[column][StringResources.HiddenStrings.Get(25322)];
            string CustomsType;
            string size1 = _dicEntity[column][StringResources.HiddenStrings.Get(25344)];
            CustomsType = _dicEntity[column][StringResources.HiddenStrings.Get(25366)];

            // A null value is treated as empty so the Length and byte-count checks below cannot
            // throw.
            value = value ?? string.Empty;

            // Unless the custom attribute equals the resource marker compared here, the value is
            // required.
            if (CustomsType.ToUpper() != StringResources.HiddenStrings.Get(25388) && value.Length < 1)
            {
                errormsg = StringResources.HiddenStrings.Get(26502);
                return false;
            }

            // In that same case the custom attribute is read as a minimum byte count, e.g. "3"
            // rejects "ab" (2 bytes); bytes are counted with Encoding.Default, so one character
            // may weigh more than one byte.
            if(CustomsType.ToUpper() != StringResources.HiddenStrings.Get(25388) && System.Text.Encoding.Default.GetByteCount(value) < Convert.ToInt16(CustomsType))
            {
                errormsg = string.Format(StringResources.HiddenStrings.Get(25400), CustomsType);
                return false;
            }

            // A size containing a comma is read as "total digits,fraction digits" and the value is
            // split at its decimal point; a plain size is a maximum byte length instead.
            if (size1.Contains(','))
            {
                string[] strRange = size1.Split(',');
                string[] strValues = value.Split('.');
                if (strRange.Length > 0 && strRange[0] == StringResources.HiddenStrings.Get(338)) strRange[0] = StringResources.HiddenStrings.Get(25674);

                errormsg = CheckValueRange(strRange, strValues);
                if (!string.IsNullOrEmpty(errormsg))
                {
                    return false;
                }
            }
            else if (value.Length != 0 && size1 != StringResources.HiddenStrings.Get(25388) && System.Text.Encoding.Default.GetByteCount(value) > Convert.ToInt16(size1))
            {
                // A plain numeric size caps the byte count, e.g. size "4" rejects "abcde" (5
                // bytes); an empty value skips this cap.
                errormsg = string.Format(StringResources.HiddenStrings.Get(25682), size1);
                return false;
            }
            // Values that the custom attribute allows to be blank are accepted here without the
            // format checks; past this point the value is never empty.
            if (CustomsType.ToUpper().Equals(StringResources.HiddenStrings.Get(25388)) && string.IsNullOrWhiteSpace(value))
            {
                return true;
            }
            // For this one column of this one table, the value must numerically equal a code
            // returned by Check_slCode_sl_sl.
            if(column == StringResources.HiddenStrings.Get(166) && tableName == StringResources.HiddenStrings.Get(26520))
            {
                try
                {
                    using (DataSet dstemp = Check_slCode_sl_sl(StringResources.HiddenStrings.Get(26548)))
                    {
                        bool isNotexit = true;
                        string repair = "";
                        // repair collects each code, prefixed by a separator, for the message
                        // shown when nothing matches; the loop stops at the first match.
                        for (int i = 0; i < dstemp.Tables[0].Rows.Count; i++)
                        {
                            if (CommonFunctions.ToDecimal(value) == CommonFunctions.ToDecimal(dstemp.Tables[0].Rows[i][StringResources.HiddenStrings.Get(166)].ToString()))
                            {
                                isNotexit = false;
                                break;
                            }
                            repair = repair + StringResources.HiddenStrings.Get(1128) + dstemp.Tables[0].Rows[i][StringResources.HiddenStrings.Get(166)].ToString();
                        }
                        if (isNotexit)
                        {
                            // Substring(1) drops the first character, which comes from the leading
                            // separator; with zero rows repair is empty, so Substring throws and
                            // the catch below returns false with an empty message.
                            errormsg = StringResources.HiddenStrings.Get(26554) + repair.Substring(1) + StringResources.HiddenStrings.Get(26568);
                            return false;
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the query or the comparison is logged and the value is
                    // rejected.
                    CommonFunctions.WriteExceptionLog(ex, StringResources.HiddenStrings.Get(26576));
                    return false;
                }
            }

            // The column is wrapped in separators before searching the list string, so only a
            // whole entry matches and not part of a longer name.
            if (StringResources.HiddenStrings.Get(25416).Contains(StringResources.HiddenStrings.Get(1128) + column + StringResources.HiddenStrings.Get(1128)) || (column.Equals(StringResources.HiddenStrings.Get(25554)) && !tableName.Equals(StringResources.HiddenStrings.Get(25562))))
            {
                string intcheck;
                intcheck = value.ToString();
                // long.TryParse rejects fractions such as "1.5" and any number outside the range
                // of long.
                if (!long.TryParse(intcheck, out data))
                {
                    errormsg = StringResources.HiddenStrings.Get(25602);
                    return false;
                }
            }

            // Columns named in this list must match a regular expression that is also taken from
            // the resources.
            if (StringResources.HiddenStrings.Get(25624).Contains(StringResources.HiddenStrings.Get(1128) + column + StringResources.HiddenStrings.Get(1128)) && !Regex.IsMatch(value.ToString(), StringResources.HiddenStrings.Get(25642)))
            {
                errormsg = StringResources.HiddenStrings.Get(25602);
                return false;
            }

            // The type string can carry several markers, so each marker test runs independently
            // and a value may have to pass several of them.
            if(type1.ToUpper().Contains(StringResources.HiddenStrings.Get(26024)) && !long.TryParse(value, out data))
            {
                errormsg = StringResources.HiddenStrings.Get(25602);
                return false;
            }
            // decimal.TryParse uses the current culture, so the accepted decimal separator depends
            // on the machine's settings.
            if(type1.ToUpper().Contains(StringResources.HiddenStrings.Get(26034)) && !decimal.TryParse(value, out dadasa))
            {
                errormsg = StringResources.HiddenStrings.Get(25602);
                return false;
            }

            if(type1.ToUpper().Contains(StringResources.HiddenStrings.Get(26052)) && value == null)
            {
                errormsg = StringResources.HiddenStrings.Get(25602);
                return false;
            }
            if(type1.ToUpper().Contains(StringResources.HiddenStrings.Get(26068)) && !string.IsNullOrEmpty(value))
            {
                // The date must both parse under the current culture and lie within the two
                // resource bounds, and the bounds themselves are accepted.
                if(!DateTime.TryParse(value, out dates))
                {
                    errormsg = StringResources.HiddenStrings.Get(25996);
                    return false;
                }
                if(dates < Convert.ToDateTime(StringResources.HiddenStrings.Get(26088)) || dates > Convert.ToDateTime(StringResources.HiddenStrings.Get(26112)))
                {
                    errormsg = StringResources.HiddenStrings.Get(25996);
                    return false;
                }
            }

            // Existence lookups against code tables run only when the value is not being imported.
            if(!Import && type1.ToUpper().Contains(StringResources.HiddenStrings.Get(26136)))
            {
                if (string.IsNullOrEmpty(value))
                    return true;
                // The alias from keyPairs replaces the column name only for the lookup; the column
                // parameter is reassigned here.
                if (dic != null && dic.Keys.Contains(column))
                    column = dic[column];
                if (!CheckCodeExists(type1, column, value, out errormsg))
                    return false;
            }
            // List-typed columns must hold exactly one of the allowed values from
            // CheckColumnTypeRule.
            if(type1.ToUpper().Contains(StringResources.HiddenStrings.Get(26220)) && !this.CheckColumnTypeRule(type1, value))
            {
                errormsg = StringResources.HiddenStrings.Get(26602);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据统计项目编码检验子集数据源
        /// </summary>
        /// <param name="slCode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Check_slCode_sl_sl(string slCode)
        {
            // The code is wrapped between two resource fragments with its apostrophes doubled,
            // e.g. it's becomes it''s; a null code adds nothing.
            string strSql = StringResources.HiddenStrings.Get(26626) + (slCode == null ? null : slCode.Replace("'", "''")) + StringResources.HiddenStrings.Get(1158);
            return this.dataOperate.GetDataSet(strSql);
        }

        /// <summary>
        /// 根据字段长度和小数位数校验取值范围，返回错误信息
        /// </summary>
        /// <param name="strRange"></param>
        /// <param name="strValues"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CheckValueRange(string[] strRange, string[] strValues)
        {
            // n and m hold the computed lengths; strResult stays empty when the value fits, and an
            // empty result means the value passes.
            int n = 0, m = 0;
            string strResult = string.Empty;
            try
            {
                if (strRange != null && strValues != null)
                {
                    if (strRange.Length == 1 && strValues.Length == 2)
                    {
                        // A range with only one part cannot describe fraction digits, so any value
                        // with a decimal point is refused.
                        strResult = StringResources.HiddenStrings.Get(26708);
                    }
                    else if (strValues.Length == 1)
                    {
                        //计算整数位长度
                        n = Convert.ToInt32(strRange[0]) - Convert.ToInt32(strRange[1]) - 1;
                        // Whole number: the integer digits may not exceed total minus fraction
                        // minus one, e.g. range "10,2" allows 7, so "12345678" fails; any sign
                        // counts as a character.
                        if (strValues[0].Length > n)
                        {
                            strResult = string.Format(StringResources.HiddenStrings.Get(26724), n);
                        }
                    }
                    else
                    {
                        //计算取值总长度
                        m = strValues[0].Length + strValues[1].Length + 1;
                        // With a decimal point only the first two parts are used, e.g. "12345.678"
                        // against "10,2": m = 5+3+1 = 9 ≤ 10, integer part 5 ≤ 7, fraction 3 > 2
                        // fails.
                        if (m > Convert.ToInt32(strRange[0]))
                        {
                            strResult = string.Format(StringResources.HiddenStrings.Get(26762), strRange[0]);
                        }
                        else if (strValues[0].Length > Convert.ToInt32(strRange[0]) - Convert.ToInt32(strRange[1]) - 1)
                        {
                            strResult = string.Format(StringResources.HiddenStrings.Get(26724), Convert.ToInt32(strRange[0]) - Convert.ToInt32(strRange[1]) - 1);
                        }
                        else if (strValues[1].Length > Convert.ToInt32(strRange[1]))
                        {
                            strResult = string.Format(StringResources.HiddenStrings.Get(26792), strRange[1]);
                        }
                    }
                }
            }
            catch(Exception )
            {
                
            }
            // An exception such as a non-numeric range part is swallowed, so the message built so
            // far is returned, usually empty, which means pass.
            return strResult;
        }

        /// <summary>
        /// 检查列值是否在该列类型允许的取值列表中
        /// </summary>
        /// <param name="col_type">列类型</param>
        /// <param name="col_value">列值</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckColumnTypeRule(string col_type, string col_value)
        {
            List<string> list;
            bool iscontain = false;

            // Empty values are not checked against the list.
            if (col_value.Length == 0)
            {
                return true;
            }

            if (!this.dicColumnList.ContainsKey(col_type))
            {
                // The list name is the type string without its first two characters; values are
                // loaded once per type and cached in dicColumnList, so this instance does not see
                // later changes to the table.
                this.dicColumnList.Add(col_type, new List<string>(ReadListValues(col_type.Substring(2))));
            }

            list = this.dicColumnList[col_type];

            // Matching is exact and case-sensitive string equality.
            foreach (string dic in list)
            {
                if (dic == col_value)
                {
                    iscontain = true;
                    break;
                }
            }

            if (!iscontain)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证大表编码存在性
        /// </summary>
        /// <param name="col_type"></param>
        /// <param name="col_name"></param>
        /// <param name="col_value"></param>
        /// <param name="var_errmsg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckCodeExists(string col_type, string col_name, string col_value, out string var_errmsg)
        {
            DataTable dt_ret_num = null;

            var_errmsg = string.Empty;

            if (col_value.Length == 0)
                return true;

            // For this column the table name is the part of the type string before the first
            // comma.
            if (col_name == StringResources.HiddenStrings.Get(26830))
            {
                string[] types = col_type.Split(',');
                dt_ret_num = QueryByColumnValue(types[0], col_name, col_value);

                if (dt_ret_num != null)
                    return true;

                var_errmsg = StringResources.HiddenStrings.Get(26196);
                return false;
            }

            if (col_name == StringResources.HiddenStrings.Get(26846) || col_name == StringResources.HiddenStrings.Get(26866))
            {
                // For these two columns the queried column is the name without its first two
                // characters, and the whole type string is used as the table name.
                string strType = col_name.Substring(2);
                dt_ret_num = QueryByColumnValue(col_type, strType, col_value);

                if (dt_ret_num != null)
                    return true;

                var_errmsg = StringResources.HiddenStrings.Get(26196);
                return false;
            }

            // Otherwise the value may list several codes separated by commas, e.g. "A,B" runs two
            // lookups, and each one must exist; an empty part such as in "A,,B" is looked up as an
            // empty string.
            string[] checkstr = col_value.ToString().Split(',');
            foreach (string col_valuea in checkstr)
            {
                dt_ret_num = QueryByColumnValue(col_type, col_name, col_valuea);
                if (dt_ret_num == null)
                {
                    var_errmsg = StringResources.HiddenStrings.Get(26196);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检验多值校验和多类的情况
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="col_name"></param>
        /// <param name="col_value"></param>
        /// <param name="var_errmsg"></param>
        /// <param name="lp"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckMultiValue(string tableName, string col_name, string col_value, out string var_errmsg, List<object> lp = null)
        {
            var_errmsg = string.Empty;

            //为空直接返回true
            if (col_value.Length == 0)
                return true;

            // In this branch lp must not be null, because foreach over null throws; every object
            // in it must produce at least one row.
            if (col_name.Equals(StringResources.HiddenStrings.Get(26830)))
            {
                foreach (object lpobj in lp)
                {
                    string parvalue = "";
                    foreach (System.Reflection.PropertyInfo pis in lpobj.GetType().GetProperties())
                    {
                        if (pis.Name == StringResources.HiddenStrings.Get(26886))
                        {
                            // The date comes from the property found by name through reflection;
                            // when no such property exists parvalue stays "" and is inserted as
                            // is.
                            DateTime dp = Convert.ToDateTime(pis.GetValue(lpobj, null));
                            parvalue = dp.ToString(StringResources.HiddenStrings.Get(1224));
                            break;
                        }
                    }
                    // Only col_value is quoted with doubled apostrophes; the column name and the
                    // formatted date are inserted directly into the query text.
                    string sqlparvalue = StringResources.HiddenStrings.Get(26902) + col_name + StringResources.HiddenStrings.Get(26974) + col_value.Replace("'", "''") + StringResources.HiddenStrings.Get(26986) + parvalue + StringResources.HiddenStrings.Get(27038) + parvalue + StringResources.HiddenStrings.Get(1158);
                    DataTable tmpdt = this.QuerySql(sqlparvalue);
                    if (tmpdt.Rows.Count == 0)
                    {
                        var_errmsg = StringResources.HiddenStrings.Get(27092);
                        return false;
                    }
                }
                return true;
            }
            else if (col_name.Equals(StringResources.HiddenStrings.Get(26846)) || col_name.Equals(StringResources.HiddenStrings.Get(26866)))
            {
                string lastName;

                // As in CheckCodeExists, the first two characters are dropped to get the queried
                // column, but here tableName supplies the table.
                lastName = col_name.Substring(2);

                DataTable dt = QueryByColumnValue(tableName, lastName, col_value);

                if (dt == null)
                {
                    var_errmsg = StringResources.HiddenStrings.Get(26196);
                    return false;
                }
                return true;
            }
            else
            {
                string[] strSqls;
                // Each comma-separated part must exist in the table; the first missing one fails
                // the whole value.
                strSqls = col_value.ToString().Split(',');

                foreach (string strSql in strSqls)
                {
                    DataTable dt = QueryByColumnValue(tableName, col_name, strSql);
                    if (dt == null)
                    {
                        var_errmsg = StringResources.HiddenStrings.Get(26196);
                        return false;
                    }
                }

                return true;
            }

        }

        #region functions

        /// <summary>
        /// 计算百分比
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal CalculatePercentage(decimal a, decimal b)
        {
            // Takes b as a percent of a, e.g. a = 200, b = 15 gives 30; decimal arithmetic throws
            // OverflowException on very large inputs.
            return a * b / 100;
        }

        /// <summary>
        /// 当分母不为0的时候，求得结果并百分比化
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal CalculateRatioPercent(decimal a, decimal b)
        {
            // A zero denominator yields 0 instead of a DivideByZeroException.
            if (b == 0)
            {
                return 0;
            }

            // e.g. a = 30, b = 200 gives 15.
            return a / b * 100;
        }

        /// <summary>
        /// 再百分比基础上增加专项生产百分比
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal CalculatePercentageWithSpecial(decimal a, decimal b, decimal c)
        {
            // Adds the two percentages before applying them, e.g. 200 * (15 + 5) / 100 = 40.
            return a * (b + c) / 100;
        }

        /// <summary>
        /// Uses the same formula as CalculatePercentage, a * b / 100.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal CalculatePercentageOf(decimal a, decimal b)
        {
            return a * b / 100;
        }
        #endregion

        /// <summary>
        /// Runs a query and returns its first table (empty when the query gives none).
        /// </summary>
        private DataTable QuerySql(string sql)
        {
            DataSet ds = this.dataOperate.QueryData(sql);
            // An empty table is returned instead of null, so callers can read Rows.Count without
            // checking for null.
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>
        /// Rows of the code table whose column holds the value; null when there is none.
        /// </summary>
        private DataTable QueryByColumnValue(string tableName, string columnName, string value)
        {
            // The value is quoted with each apostrophe doubled, while the table and column names
            // are inserted as given.
            DataTable dt = QuerySql("select * from " + tableName + " where " + columnName + " = '" + (value == null ? null : value.Replace("'", "''")) + "'");
            // Null signals that no row matched, which is the test every caller makes.
            return dt.Rows.Count > 0 ? dt : null;
        }

        /// <summary>
        /// Allowed values of a list-typed column: the first column of the code table of that name.
        /// </summary>
        private IEnumerable<string> ReadListValues(string listName)
        {
            // The query runs lazily, only when the caller enumerates, as the List constructor does
            // when the cache is first filled.
            foreach (DataRow row in QuerySql("select * from " + listName).Rows)
            {
                // Only the first column is read; Convert.ToString turns DBNull into an empty
                // string.
                yield return Convert.ToString(row[0]);
            }
        }
    }
    #endregion
}
