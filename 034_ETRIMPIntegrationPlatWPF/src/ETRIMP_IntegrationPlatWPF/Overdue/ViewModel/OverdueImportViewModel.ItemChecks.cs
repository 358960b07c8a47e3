/*
 * Helpers for an import view model that recalculate derived fields, look up values from source
 * tables, validate and normalise input strings, and expose the bound commands.
 * RecalculateItemValue rewrites entries of a column-to-string dictionary and passes each new value
 * to CheckItemValueFormat, which rounds it using the template Y6Z6iYrb6wi. CalculateFormula loads
 * each source table once into the VAU6iRYMeJI cache. It filters the rows with a predicate object
 * and copies the first match into the caller's dictionary, renaming columns through D656itYwEYl.
 * The remaining checks report problems through an out message, and every command getter builds a
 * fresh RelayCommand around a handler method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Data;
using MahApps.Metro;
using ElraDor.Helper;
using System.Globalization;
using System.Text.RegularExpressions;
using DradaZo;
using ETRIMP_Common;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// ViewModel归集 
    /// </summary>
    public partial class OverdueImportViewModel : ObservableObject
    {
        #region 成员数据

        /// <summary>
        /// 计算字段值
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RecalculateItemValue(string itemName, Dictionary<string, string> values)
        {
            // Any exception, such as a missing dictionary key or a zero divisor, is logged and
            // turned into a false return, so callers only ever see a bool.
            try
            {
                switch (itemName)
                {
                    // Each payment is withdrawal × ratio / 100, for example 2000 × 35 / 100 = 700.
                    // The cumulative payment is recomputed together with the monthly one, and each
                    // result is rounded to its template precision before storage.
                    case "补充医疗保险本月支付数":
                        values["补充医疗保险本月支付数"] = (CommonFunctions.ToDecimal(values["补充医疗保险本月提撤数"].ToString()) * CommonFunctions.ToDecimal(values["补充医疗保险本月结存月数比例"].ToString()) / 100).ToString();
                        CheckItemValueFormat(values, "补充医疗保险本月支付数", Y6Z6iYrb6wi);
                        values["补充医疗保险累计支付数"] = (CommonFunctions.ToDecimal(values["补充医疗保险累计提撤数"].ToString()) * CommonFunctions.ToDecimal(values["补充医疗保险累计结存比例"].ToString()) / 100).ToString();
                        CheckItemValueFormat(values, "补充医疗保险累计支付数", Y6Z6iYrb6wi);
                        break;
                    // The ratio is cumulative payment / (cumulative payment + cumulative personal
                    // withdrawal) × 100, for example 300 / (300 + 100) × 100 = 75. If both are
                    // zero, the decimal division throws and the method returns false.
                    case "补充医疗保险累计总缴存比例":
                        values["补充医疗保险本月支付数"] = (CommonFunctions.ToDecimal(values["补充医疗保险本月提撤数"].ToString()) * CommonFunctions.ToDecimal(values["补充医疗保险本月结存月数比例"].ToString()) / 100).ToString();
                        CheckItemValueFormat(values, "补充医疗保险本月支付数", Y6Z6iYrb6wi);
                        values["补充医疗保险累计总缴存比例"] = (CommonFunctions.ToDecimal(values["补充医疗保险累计支付数"].ToString())
                            / (CommonFunctions.ToDecimal(values["补充医疗保险累计支付数"].ToString()) + CommonFunctions.ToDecimal(values["补充医疗保险累计个人提取数"].ToString())) * 100).ToString();
                        CheckItemValueFormat(values, "补充医疗保险累计总缴存比例", Y6Z6iYrb6wi);
                        break;
                    // Any other item name leaves the dictionary unchanged and still returns true.
                    default:
                        break;
                }


            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "重新计算指标值");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查是否小数格式
        /// </summary>
        /// <param name="values"></param>
        /// <param name="colName"></param>
        /// <param name="dictTemplate"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckItemValueFormat(Dictionary<string, string> values, string colName, Dictionary<string, Dictionary<string, string>> dictTemplate)
        {
            //如果是小数点类型，要按照小数点规范格式化
            if (dictTemplate[colName]["data_type"].ToLower().Equals("numeric") && values[colName] != null)
            {
                // The template is looked up by column name, so colName must be a key in it or the
                // indexer throws. The data_type check ignores case, and non-numeric columns and
                // null values are left as they are.
                String[] data_precision_info = dictTemplate[colName]["data_precision"].Split(',');
                // Rounding happens only when data_precision splits into exactly two parts. For
                // example, "18,2" gives scale 2, so 1234.5678 becomes 1234.57, while a single-part
                // precision leaves the value unrounded.
                if (data_precision_info.Length == 2)
                {
                    //小数点类型的
                    values[colName] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(values[colName].ToString()), CommonFunctions.ToInt(data_precision_info[1])).ToString();
                }
            }
        }


        /// <summary>
        /// 计算单一公式的值
        /// </summary>
        /// <param name="sourceTable"></param>
        /// <param name="columns"></param>
        /// <param name="resultColumn"></param>
        /// <param name="whereClause"></param>
        /// <param name="updateValues"></param>
        /// <param name="isMustCalc"></param>
        /// <param name="outMessage"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CalculateFormula(string sourceTable, string[] columns, string resultColumn, string whereClause,
            Dictionary<string, string> updateValues, bool isMustCalc, out string outMessage)
        {
            // The where clause is wrapped in a bqnu5hviEZKj4yGWaF6 instance, which is later handed
            // to the row filter so its predicate can read the clause.
            var whereScope = new bqnu5hviEZKj4yGWaF6();
            whereScope.KorqeUeA39u = whereClause;
            // A null D656itYwEYl means no renaming, and every column is read under its own name.
            var columnMap = D656itYwEYl;
            // An empty or whitespace condition fails only when isMustCalc is set. Otherwise it
            // counts as success and updateValues is left untouched.
            if (string.IsNullOrWhiteSpace(whereScope.KorqeUeA39u))
            {
                if (isMustCalc)
                {
                    outMessage = "公式条件为空值，需要计算该公式!";
                    return false;
                }
                outMessage = "";
                return true;
            }

            try
            {
                // The filter object takes the scope and the result column name, mapped if the map
                // has an entry, and its YT1qepIdi7r method serves as the row predicate.
                var rowFilter = new wlap5PvfktJwJnWuFrg();
                rowFilter.HFcqechLfAG = whereScope;
                String[] mapColumns = null;
                if (columnMap != null)
                {
                    //转换字段名称
                    if (columnMap.ContainsKey(resultColumn))
                        rowFilter.S8AqeZ7Dv6G = columnMap[resultColumn];
                    else
                        rowFilter.S8AqeZ7Dv6G = resultColumn;

                    // Names without a map entry pass through unchanged. For example, the map
                    // {"A"→"col_a"} turns ["A","B"] into ["col_a","B"].
                    var len = columns.Length;
                    mapColumns = new string[len];
                    for (int i = 0; i < len; i++)
                    {
                        if (columnMap.ContainsKey(columns[i]))
                            mapColumns[i] = columnMap[columns[i]];
                        else
                            mapColumns[i] = columns[i];
                    }
                }
                else
                {
                    mapColumns = columns;
                    rowFilter.S8AqeZ7Dv6G = resultColumn;
                }

                // The table cache is created lazily. The first request for a table name queries it
                // through Yxf6iEWiyED.SelectFromTableName, and later requests for the same name
                // reuse the cached DataTable without querying again.
                if (VAU6iRYMeJI == null)
                    VAU6iRYMeJI = new Dictionary<string, DataTable>();
                if (!VAU6iRYMeJI.ContainsKey(sourceTable))
                {
                    VAU6iRYMeJI.Add(sourceTable, Yxf6iEWiyED.SelectFromTableName(sourceTable));
                }
                var dt = VAU6iRYMeJI[sourceTable];
                // Where is deferred, so Count() and each FirstOrDefault() below run the predicate
                // over the table again.
                var rows = dt.AsEnumerable().Where(rowFilter.YT1qepIdi7r);
                // Only the first matching row is used. Each requested column is stored as a string
                // under its unmapped name, and a DBNull field becomes an empty string.
                if (rows.Count() > 0)
                {
                    foreach (string column in columns)
                    {
                        if (columnMap != null && columnMap.ContainsKey(column))
                            updateValues[column] = rows.FirstOrDefault()[columnMap[column]].ToString();
                        else
                            updateValues[column] = rows.FirstOrDefault()[column].ToString();
                    }
                    outMessage = "";
                    return true;
                }

                // No matching row gives false with a message taken from the resource table.
                outMessage = StringResources.HiddenStrings.Get(170220);
                return false;
            }
            catch (Exception ex)
            {
                // Errors such as a column missing from the loaded table are logged, and callers
                // get a fixed generic message instead.
                CommonFunctions.WriteExceptionLog(ex, "CalculateFormula");
                outMessage = "计算公式过程中发生未知异常！";
                return false;
            }
        }

        /// <summary>
        /// 检查年月格式
        /// </summary>
        /// <param name="yearMonth">年月</param>
        /// <param name="erroMsg">返回消息</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckYearMonth(string yearMonth, out string erroMsg)
        {
            // Only six-character input is validated. Any other length passes with an empty
            // message, and a null argument throws on the Length access.
            bool result = true;
            erroMsg = string.Empty;
            if (yearMonth.Length == 6)
            {
                DateTime date;
                // A null provider makes TryParseExact use the current culture with the format
                // string returned by xkGjx1KhTXLCRscjTclE.
                if (!DateTime.TryParseExact(yearMonth, (string)xkGjx1KhTXLCRscjTclE(33676), null, DateTimeStyles.None, out date))
                {
                    erroMsg = (string)xkGjx1KhTXLCRscjTclE(75020);
                    result = false;
                }
                else if (date.Year > DateTime.Now.Year + 1)
                {
                    // Years more than one past the current year are rejected, so current year + 1
                    // passes and current year + 2 fails.
                    erroMsg = string.Format((string)xkGjx1KhTXLCRscjTclE(74976), DateTime.Now.ToString((string)xkGjx1KhTXLCRscjTclE(18836)));
                    result = false;
                }
                else if (date.Year < 2000)
                {
                    // Years before 2000 get the same message as unparseable input.
                    erroMsg = (string)xkGjx1KhTXLCRscjTclE(75020);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// 格式化数字编码
        /// </summary>
        /// <param name="code">编码</param>
        /// <param name="formatted">格式化后的编码</param>
        /// <param name="erroMsg">返回消息</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool FormatDigitCode(string code, out string formatted, out string erroMsg)
        {
            // Digits are summed from the original string, while every character that is neither a
            // digit nor a letter is stripped from code. For example, "1-2" gives a sum of 3 and
            // the code "12".
            erroMsg = string.Empty;
            decimal digitSum = 0;
            string source = code;
            for (int i = 0; i < source.Length; i++)
            {
                char ch = source[i];
                if (char.IsDigit(ch))
                    digitSum += Convert.ToDecimal(ch.ToString());
                if (!char.IsDigit(ch) && !char.IsLetter(ch))
                    code = code.Replace(ch.ToString(), "");
            }

            // The first-character check runs only when digitSum > 0, which means a digit survived
            // stripping, so code[0] exists. Codes made only of zeros have a sum of 0 and are never
            // padded.
            if (digitSum > 0 && char.IsDigit(code[0]))
            {
                // Left-padding with the xkGjx1KhTXLCRscjTclE(2580) string continues until the
                // length reaches at least 4.
                while (code.Length < 4)
                    code = string.Concat(xkGjx1KhTXLCRscjTclE(2580), code);
            }

            // A four-character result may start with a letter, but positions 1 to 3 must be
            // digits.
            if (code.Length == 4)
            {
                for (int i = 1; i < 4; i++)
                {
                    if (!char.IsDigit(code[i]))
                        erroMsg = (string)xkGjx1KhTXLCRscjTclE(170254);
                }
            }
            else
            {
                erroMsg = (string)xkGjx1KhTXLCRscjTclE(170254);
            }

            // The method returns true whatever the outcome, so callers must check whether erroMsg
            // is empty to know if the code was valid.
            formatted = code;
            return true;
        }

        /// <summary>
        /// 格式化单元格名称
        /// </summary>
        /// <param name="cellName">单元格名称</param>
        /// <returns>格式不正确时返回空字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatCellName(string cellName)
        {
            // Any character outside 0–9 and A–Z, including lowercase letters, rejects the whole
            // name with an empty string.
            string source = cellName;
            for (int i = 0; i < source.Length; i++)
            {
                char ch = source[i];
                if (!((ch >= '0' && ch <= '9') || (ch >= 'A' && ch <= 'Z')))
                    return string.Empty;
            }

            // A single non-digit gets the xkGjx1KhTXLCRscjTclE(2580) string appended. Other names
            // shorter than two characters get it prepended, names of two or more characters are
            // left as they are, and empty input stays empty.
            if (cellName.Length != 0)
            {
                if (cellName.Length == 1 && !char.IsDigit(cellName[0]))
                {
                    cellName = string.Concat(cellName, xkGjx1KhTXLCRscjTclE(2580));
                }
                else
                {
                    while (cellName.Length < 2)
                        cellName = string.Concat(xkGjx1KhTXLCRscjTclE(2580), cellName);
                }
            }

            // A two-character result that is a digit followed by a non-digit is rejected with an
            // empty string.
            if (cellName.Length == 2 && char.IsDigit(cellName[0]) && !char.IsDigit(cellName[1]))
                cellName = "";

            return cellName;
        }


        /// <summary>
        /// 检查识别结果
        /// </summary>
        /// <param name="sb_ym">识别年月</param>
        /// <param name="pc">批次</param>
        /// <param name="dtShData">导入数据集</param>
        /// <param name="erroMsg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckYmSh(string sb_ym, string pc, DataTable dtShData, out string erroMsg)
        {
            // The filter object carries the year-month and batch, and its WvjqeNuI94Y method is
            // the predicate applied to each row. Any matching row means that year-month has
            // already been imported, so the method returns false.
            var yearMonthFilter = new vYeI9vvuuDKIwVBiRs9();
            yearMonthFilter.sb_ym = sb_ym;
            yearMonthFilter.ahrqeTxLCnX = pc;

            if (dtShData.AsEnumerable().Where(yearMonthFilter.WvjqeNuI94Y).Count() > 0)
            {
                erroMsg = "该识别年月已导入数据,请修改！";
                return false;
            }
            erroMsg = "";
            return true;
        }

        /// <summary>
        /// 检查数据格式
        /// </summary>
        /// <param name="str">单元格名称</param>
        /// <param name="value">单元格值</param>
        /// <param name="erroMsg">返回消息</param>
        /// <returns>通过格式检查为true</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool xxcx_dzxx_no_fv(string str, string value, out string erroMsg)
        {
            // A null or empty value always passes. A match against each pattern constrains the
            // length of str, not of value, and the first rule that fails returns its message.
            erroMsg = string.Empty;
            if (string.IsNullOrEmpty(value))
                return true;

            // Rules run in a fixed order: exactly 21, exactly 18, at most 20, exactly 22 and
            // exactly 22 characters. A value matching several patterns is therefore reported by
            // the earliest failing rule.
            if (Regex.IsMatch(value, (string)xkGjx1KhTXLCRscjTclE(5574)) && str.Length != 21)
            {
                erroMsg = (string)xkGjx1KhTXLCRscjTclE(170304);
                return false;
            }
            if (Regex.IsMatch(value, (string)xkGjx1KhTXLCRscjTclE(5590)) && str.Length != 18)
            {
                erroMsg = (string)xkGjx1KhTXLCRscjTclE(73920);
                return false;
            }
            if (Regex.IsMatch(value, (string)xkGjx1KhTXLCRscjTclE(73950)) && str.Length > 20)
            {
                erroMsg = (string)xkGjx1KhTXLCRscjTclE(73958);
                return false;
            }
            if (Regex.IsMatch(value, (string)xkGjx1KhTXLCRscjTclE(73996)) && str.Length != 22)
            {
                erroMsg = (string)xkGjx1KhTXLCRscjTclE(74004);
                return false;
            }
            if (Regex.IsMatch(value, (string)xkGjx1KhTXLCRscjTclE(74050)) && str.Length != 22)
            {
                erroMsg = (string)xkGjx1KhTXLCRscjTclE(74058);
                return false;
            }
            // The last pattern demands a length from 13 to 20 inclusive, with separate messages
            // for too short and too long.
            if (Regex.IsMatch(value, (string)xkGjx1KhTXLCRscjTclE(74104)))
            {
                if (str.Length < 13)
                {
                    erroMsg = (string)xkGjx1KhTXLCRscjTclE(74112);
                    return false;
                }
                if (str.Length > 20)
                {
                    erroMsg = (string)xkGjx1KhTXLCRscjTclE(74156);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 绑定命令
        /// <summary>
        /// 导入Excel
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            // Every read of the property builds a new RelayCommand, so two reads by a binding
            // return distinct command instances around the same handler.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(EGG6iNGxZwa); }
        }


        /// <summary>
        /// 保存导入数据
        /// </summary>
        public RelayCommand DataImportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(MxG6iTf8Jy0); }
        }

        public RelayCommand DetailMouseClickCommands
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(C8P6iil2hBb); }
        }
        public RelayCommand BackDetailsMouseClickCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(lri6iQyrsas); }
        }
        /// <summary>
        /// This command and CancelCommand are typed to Window, so their handlers receive whatever
        /// Window the binding passes as the command parameter.
        /// </summary>
        public ICommand BtnOkCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand<Window>(uqM6i1reIEo); }
        }
        /// <summary>
        /// 取消事件
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand<Window>(Bc66iB0Lxhp); }
        }

        #endregion
    }
}
