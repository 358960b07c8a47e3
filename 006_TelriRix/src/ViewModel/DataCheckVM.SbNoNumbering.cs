/*
 * Renumbers the declaration code column of a table and filters keyboard input and field values for
 * this view model. Calculation_sbno advances a code by one, carrying from the rightmost position
 * leftward through digit runs and letters. Order_sbno and Order_sbno_ssym query the table's rows,
 * assign each row the code that follows the previous row's code, and send one UPDATE per row,
 * keyed on the first column's value, as a single batch through declarationQuery. Get_Max_Ldlp_No
 * and Get_ID build SQL text, with EscapeSqlText doubling quotes in interpolated values. The key
 * handlers and clear methods guard the year-month and batch fields.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using MiroMex;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Entities;
using Resources2;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 数据检查ViewModel模型类
    /// </summary>
    public partial class DataCheckVM : ObservableObject
    {
        #region WinForm数据处理类库移植(申报编号重新计算、排序；申报目录重新计算、排序)
        /// <summary>
        /// 申报编号重新计算
        /// </summary>
        /// <param name="sb_no">当前输入的申报编号</param>
        public string Calculation_sbno(string sb_no)
        {           
            // The input must be non-empty, because the next steps read sb_no[0]. len is the width
            // that every returned result is padded back to.
            int len = sb_no.ToString().Length;
            // Only the exact two-letter "ZZ" wraps to "0001". Longer all-letter codes go through
            // the recursive path below.
            if (sb_no == "ZZ")
            {
                return "0001";
            }
            // A leading digit means the whole string is parsed as one integer. For example, "0099"
            // becomes 100, which is padded back to "0100".
            if (char.IsDigit(sb_no[0]))
            {
                int sum = Convert.ToInt32(sb_no) + 1;
                // The sum grew a digit, for example "9999" becoming 10000, so the width
                // overflowed. A fixed text padded to the original width is returned instead.
                if (sum.ToString().Length > len)
                {
                    return CryptoHelper.DecryptPayloadText(48394).PadLeft(len, '0');
                }
                else
                {
                    return (sum.ToString()).PadLeft(len, '0');
                }
            }
            // The first character is a letter here. It is advanced only when the rest of the
            // string carries into it.
            char lastchar = sb_no[0];
            if (len == 1)
            {
                if (lastchar != 'Z')
                {
                    // Moves to the next character code, for example 'A' becomes 'B'.
                    lastchar = Convert.ToChar(lastchar + 1);
                    return lastchar.ToString();
                }
                return CryptoHelper.DecryptPayloadText(43132);
            }
            // Recurses on the tail. A result longer than the tail signals a carry into the leading
            // letter.
            string str = sb_no.Substring(1, len - 1);
            string result = Calculation_sbno(str);
            // Example: "A99" gives tail "99", which becomes "100", which is longer. So the result
            // is 'B' plus "00", which is "B00".
            if (result.Length > str.Length)
            {
                if (lastchar != 'Z')
                {
                    lastchar = Convert.ToChar(lastchar + 1);
                    // Substring(1) drops the extra carry digit so the total width stays at len.
                    return lastchar + result.Substring(1);
                }
                return CryptoHelper.DecryptPayloadText(43132).PadLeft(len + 1, '0');
            }
            // With no carry, for example "A12", the tail becomes "13" and the leading letter is
            // kept, giving "A13".
            return lastchar + result.PadLeft(len - 1, '0');
        }

        /// <summary>
        /// 检索最大料单统一编码
        /// </summary>
        public string Get_Max_Ldlp_No(string tabName,string sb_ym)
        {
            string sql;
            string maxNo = "";
            DataSet ds = null;

            sql = "select ";
            // Compares SB_NO numerically through to_number. A table with no matching rows yields
            // an empty string instead of null.
            sql = sql + " case when max(to_number(SB_NO)) is null THEN '' ELSE max(to_number(SB_NO)) END SB_NO";
            sql = sql + " from " + tabName;
            // Restricts the search to rows whose LP_CODE starts with the six-character sb_ym.
            sql = sql + " where substr(LP_CODE,1,6)='" + EscapeSqlText(sb_ym) + "'";
            ds = declarationQuery.GetTableInfo(sql);
            try
            {
                if ((ds != null) && ds.Tables.Count > 0)
                {
                    // The aggregate query returns a single row, so the first cell holds the
                    // maximum.
                    maxNo = ds.Tables[0].Rows[0][0].ToString();
                }


            }
            finally
            {
                if (ds != null)
                {
                    // Any exception raised by Dispose is swallowed, so it cannot hide the query
                    // result or an earlier exception.
                    try
                    {
                        ds.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            // With no matching rows, or an empty or failed result, the method falls back to six
            // zeros.
            if (string.IsNullOrEmpty(maxNo))
            {
                maxNo = "000000";
            }
            return maxNo;
        }


        /// <summary>
        /// 组织统一编码值
        /// </summary>
        public string Get_ID(List<string> drtmp)
        {
            // Wraps each item in single quotes and separates the items with commas, for example
            // ["a","b"] becomes "'a','b'". An empty list yields an empty string.
            string str = string.Empty;

            for (int i = 0; i < drtmp.Count(); i++)
            {
                if (i != drtmp.Count() - 1)
                {
                    str = str + "'" + drtmp[i].ToString() + "',";
                }
                else
                {
                    str = str + "'" + drtmp[i].ToString() + "'";
                }
            }
            return str;
        }


        /// <summary>
        /// 申报编号计算
        /// </summary>
        /// <param name="tabName">料件表或成品表</param>
        public void Order_sbno(string tabName)
        {
            List<string> item_SQL = new List<string>();
            string strSql;
            // This is the starting code, given to the first row. Each later row receives the
            // successor of the previous row's code.
            string finall_ldlp_no = CryptoHelper.DecryptPayloadText(4406);

            DataSet ds = null;

            // The row order of this query decides which row gets which code.
            strSql = CryptoHelper.DecryptPayloadText(48526) + tabName + GetTableSuffix(tabName);
            ds = declarationQuery.GetTableInfo(strSql);
            try
            {
                for (int i = 0; i <= (ds.Tables[0].Rows.Count - 1); i++)
                {
                    // Row 0 keeps the starting value, and every later row advances the code once,
                    // so the codes are consecutive in query order.
                    if (i != 0)
                    {
                        //计算下一个料件申报编号
                        finall_ldlp_no = Calculation_sbno(finall_ldlp_no);
                    }
                    ds.Tables[0].Rows[i][CryptoHelper.DecryptPayloadText(48558)] = finall_ldlp_no;
                    // Each update targets the row whose first-column value matches. The first
                    // column therefore has to identify a row uniquely, or several rows receive the
                    // same code.
                    item_SQL.Add("update " + tabName + @" set sb_no='" + EscapeSqlText(finall_ldlp_no) + "' " + "" + " where " + ds.Tables[0].Columns[0].ColumnName + "='" + EscapeSqlText(ds.Tables[0].Rows[i][0].ToString()) + "'");
                }
            }
            finally
            {
                if (ds != null)
                {
                    try
                    {
                        ds.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            // The updates are executed together only after the whole loop has finished and the
            // DataSet has been disposed.
            declarationQuery.UserDefineExecute(item_SQL);
        }

        /// <summary>
        /// 根据表名取得检索语句的后续部分
        /// </summary>
        private string GetTableSuffix(string tabName)
        {
            // A table name matching none of the five known names leaves the suffix empty, so the
            // query ends right after the table name.
            string str = string.Empty;

            if (tabName == CryptoHelper.DecryptPayloadText(46374))
            {
                str = CryptoHelper.DecryptPayloadText(48572);
            }
            else if (tabName == CryptoHelper.DecryptPayloadText(46456))
            {
                str = CryptoHelper.DecryptPayloadText(48618);
            }
            else if (tabName == CryptoHelper.DecryptPayloadText(46400)
                || tabName == CryptoHelper.DecryptPayloadText(46430)
                || tabName == CryptoHelper.DecryptPayloadText(46486))
            {
                str = CryptoHelper.DecryptPayloadText(48670);
            }
            return str;
        }

        /// <summary>
        /// 申报目录编号计算
        /// </summary>
        /// <param name="tabName">料件表或成品表</param>
        /// <param name="sb_ymColumns">要操作的相应申报年月序列的数据列名（例如开始时则为vs$sb_ym vs$sb_ym1 vs$sb_ym2）</param>
        public void Order_sbno_ssym(string tabName, string sb_ymColumns)
        {
            // The counter runs across all year-month groups without restarting. Only the very
            // first row of the first group keeps this starting value.
            string manu_gkddjhm = CryptoHelper.DecryptPayloadText(4406);
            string strSql;
            DataSet ds = null;

            List<string> item_SQL = new List<string>();
            List<string> the_Data = new List<string>();

            strSql = CryptoHelper.DecryptPayloadText(48526) + tabName + GetTableSuffix(tabName);
            ds = declarationQuery.GetTableInfo(strSql);
            try
            {
                //收集不重复的申报年月
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string ym = ds.Tables[0].Rows[i][sb_ymColumns].ToString();
                    if (!the_Data.Contains(ym))
                    {
                        the_Data.Add(ym);
                    }
                }

                //按申报年月逐组计算申报编号
                for (int k = 0; k < the_Data.Count; k++)
                {
                    // The same DefaultView is reused, and its filter is replaced for each group.
                    // Example: rows with months A, B, A are numbered row1, row3, row2, so each
                    // month gets a consecutive run of codes.
                    DataView view = ds.Tables[0].DefaultView;
                    view.RowFilter = sb_ymColumns + CryptoHelper.DecryptPayloadText(48718) + EscapeSqlText(the_Data[k].ToString()) + "'";
                    for (int j = 0; j < view.Count; j++)
                    {
                        // The condition is true for every row except the first row of the first
                        // group, so the codes carry on from one group to the next.
                        if (j != 0 || k != 0)
                        {
                            manu_gkddjhm = Calculation_sbno(manu_gkddjhm);
                        }
                        view[j][CryptoHelper.DecryptPayloadText(48558)] = manu_gkddjhm;
                        // This builds one keyed UPDATE per row, the same way as in Order_sbno.
                        item_SQL.Add("update " + tabName + " set sb_no='" + EscapeSqlText(manu_gkddjhm) + "' where " + ds.Tables[0].Columns[0].ColumnName + "='" + EscapeSqlText(view[j][0].ToString()) + "'");
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    try
                    {
                        ds.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            declarationQuery.UserDefineExecute(item_SQL);
        }

        /// <summary>
        /// 转义文本中的单引号
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // A null value becomes an empty string. Each single quote is doubled, for example a'b
            // becomes a''b, so the value stays inside a quoted SQL literal.
            return (value ?? string.Empty).Replace("'", "''");
        }
        #endregion

        /// <summary>
        /// 只允许输入数字、Tab键和退格键
        /// </summary>
        private void KeyDown(ExCommandParameter param)
        {
            try
            {
                // If param.EventArgs is not a KeyEventArgs, the cast throws. The empty catch then
                // leaves the key unhandled, so it passes through.
                KeyEventArgs e = (KeyEventArgs)param.EventArgs;
                // Accepts both the top-row digit keys and the numeric keypad digit keys.
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    e.Handled = false;
                }
                else if (e.Key == Key.Tab || e.Key == Key.Back)
                {
                    e.Handled = false;
                }
                else
                {
                    // Setting Handled to true suppresses every other key, including arrows and
                    // Delete.
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 只允许输入数字、字母、Tab键和退格键
        /// </summary>
        private void LetterOrDigitKeyDown(ExCommandParameter param)
        {
            try
            {
                KeyEventArgs e = (KeyEventArgs)param.EventArgs;
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    e.Handled = false;
                }
                else if (e.Key == Key.Tab || e.Key == Key.Back)
                {
                    e.Handled = false;
                }
                else if (e.Key >= Key.A && e.Key <= Key.Z)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 申报年月符合检查规则时清空
        /// </summary>
        private void ClearInvalidSbYm()
        {
            // The field is cleared when it matches the pattern. A value that does not match is
            // kept unchanged.
            Regex regex = new Regex(CryptoHelper.DecryptPayloadText(48726));
            if (regex.IsMatch(DeclarationYearMonth))
            {
                DeclarationYearMonth = "";
            }
        }

        /// <summary>
        /// 申报批次号符合检查规则时清空
        /// </summary>
        private void ClearInvalidSbPc()
        {
            // Uses the same pattern as ClearInvalidSbYm, but applies it to DeclarationBatchCode.
            Regex regex = new Regex(CryptoHelper.DecryptPayloadText(48726));
            if (regex.IsMatch(DeclarationBatchCode))
            {
                DeclarationBatchCode = "";
            }
        }
    }
}
