/*
 * Collects a year-month period for each declaration number and passes the derived dates to the
 * business logic, rewrites an XML file's lines so the text after a tag is escaped, and writes
 * declaration rows into the bafb table or through Update_vfp. All database work goes through the
 * _bizLogic field. SolveXml calls ReplaceXml on each line's text after its tag. Upd_BafbFk and
 * Ins_fk_new add the same kind of success line to a shared StringBuilder, and both skip a
 * declaration whose DecNo is already in it, so one builder can be passed across many declarations.
 */
using System.Windows;
using ETRIMP_BusinessLogic;
using System.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ElraDor.Helper;
using TalviFen;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 成交反馈报表
    /// </summary>
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 按报关单取得各期年月并生成日期表
        /// </summary>
        public void sjqy_cl()
        {
            DataSet ds_dec = null, ds_decg = null;
            Dictionary<string, string> txm_ym = null;
            ds_dec = _bizLogic.Get_all_dec_number();
            if (ds_dec == null)
                return;
            if (ds_dec.Tables.Count == 0)
                return;
            if (ds_dec.Tables[0].Rows.Count == 0)
                return;
            // Every declaration number starts with the placeholder "Y". Dictionary.Add throws on a
            // repeated key, so original_ciq_no must be unique in the first table that
            // Get_all_dec_number returns.
            txm_ym = new Dictionary<string, string>();
            foreach (DataRow row in ds_dec.Tables[0].Rows)
            {
                txm_ym.Add(row["original_ciq_no"].ToString(), "Y");
            }
            DataSet ds = _bizLogic.GetLastYM_nosw_dec();
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            // Rows for numbers not collected above are skipped, so this lookup
                            // only refines existing entries and never adds new ones.
                            if (!txm_ym.Keys.Contains(row["original_ciq_no"].ToString()))
                                continue;
                            if (row["ym"].ToString() != "")
                                txm_ym[row["original_ciq_no"].ToString()] = row["ym"].ToString();
                        }
                    }
            }
            ds_decg = _bizLogic.Get_all_ds_by_ym(txm_ym);
            if (ds_decg == null)
                return;
            if (ds_decg.Tables.Count == 0)
                return;
            if (ds_decg.Tables[0].Rows.Count == 0)
                return;
            List<String> dates = new List<string>();
            foreach (DataRow row in ds_decg.Tables[0].Rows)
            {
                // The stored period is replaced in the map by GetDate_ym's result before
                // GetLastDateInYM uses it with the row's yms. A ciq number in ds_decg that is
                // missing from the map makes the indexer throw KeyNotFoundException.
                txm_ym[row["original_ciq_no"].ToString()] = _bizLogic.GetDate_ym((string)txm_ym[row["original_ciq_no"].ToString()]);
                dates.Add(_bizLogic.GetLastDateInYM((string)txm_ym[row["original_ciq_no"].ToString()], row["yms"].ToString()));
            }
            // One date per ds_decg row is passed, in row order. GetDateTable's return value is not
            // kept.
            _bizLogic.GetDateTable(dates.ToArray());
        }
        /// <summary>
        /// 逐行读取XML文件，对标签内的值做XML转义；下一行没有"&gt;"时与下一行合并
        /// </summary>
        /// <param name="filename">The full name of a file</param>
        /// <returns></returns>
        public string SolveXml(string filename)
        {
            string txt = string.Empty;
            using (var reader = new StreamReader(filename))
            {
                txt = (string)reader.ReadToEnd();
            }
            var sb = new StringBuilder();
            // CRLF breaks become a ☆ marker and the text is split on it. A ☆ already in the file
            // therefore also splits, and a bare LF does not.
            txt = txt.Replace("\r\n", "☆");
            var strs = txt.Split('☆');
            var str = "";
            var go = true;
            // Each pass decides how line i is written by looking at line i+1. The last line is
            // never the current line and is appended raw after the loop.
            for (var i = 0; i < strs.Length - 1; i++)
            {
                go = false;
                if (strs[i + 1].IndexOf(">") < 0)
                {
                    strs[i + 1] = strs[i + 1] + ">";
                    go = true;
                }
                // tag is the next line's text before its first ">". For example, lines "<abc>x&y"
                // and "abc" give tag "abc". The current line contains "<abc>", so head is "<abc>"
                // and str is "x&y", which ReplaceXml turns into "x&amp;y".
                var tag = strs[i + 1].Substring(0, strs[i + 1].IndexOf(">"));
                var head = "";
                str = "";
                if (strs[i].IndexOf("<" + tag + ">") >= 0)
                {
                    head = strs[i].Substring(0, strs[i].IndexOf("<" + tag + ">") + tag.Length + 2);
                    str = strs[i].Substring(strs[i].IndexOf("<" + tag + ">") + tag.Length + 2);
                }
                else
                {
                    head = strs[i];
                    str = "";
                }
                str = ReplaceXml(str);
                // In the joined case, the example writes "<abc>x&amp;y" with no CRLF. The next
                // line is cut back to "abc", so its added ">" never reaches the output.
                if (go)
                {
                    sb.Append(head + str);
                    strs[i + 1] = strs[i + 1].Substring(0, strs[i + 1].IndexOf(">"));
                }
                else
                {
                    sb.Append(head + str + "\r\n");
                }
            }
            sb.Append(strs[strs.Length - 1]);
            return sb.ToString();
        }
        /// <summary>
        /// 替换XML谓词非法值 &amp;，&lt;，&gt;，&apos;，&quot;
        /// </summary>
        /// <param name="input">待替换字符串</param>
        /// <returns></returns>
        public string ReplaceXml(string input)
        {
            if (input == null)
            {
                input = "";
                return input;
            }
            // 检测特殊谓词/字符
            if (input.IndexOf("&amp;") >= 0 || input.IndexOf("&lt;") >= 0 || input.IndexOf("&gt;") >= 0
                || input.IndexOf("&apos;") >= 0 || input.IndexOf("&quot;") >= 0)
            {
                // Already escaped text is unescaped first so the escaping below does not double
                // it. "A &amp; B" becomes "A & B" and then "A &amp; B" again, not "A &amp;amp; B".
                // &quot; is held as the "▒ " marker until the last step.
                input = input.Trim().Replace("&amp;", "&");
                input = input.Trim().Replace("&lt;", "<");
                input = input.Trim().Replace("&gt;", ">");
                input = input.Trim().Replace("&apos;", "'");
                input = input.Trim().Replace("&quot;", "▒ ");
            }
            // & must be escaped first. Escaping it after < or > would turn their new &lt; and &gt;
            // into &amp;lt; and &amp;gt;. Every step trims, so surrounding whitespace is dropped.
            input = input.Trim().Replace("&", "&amp;");
            input = input.Trim().Replace("<", "&lt;");
            input = input.Trim().Replace(">", "&gt;");
            input = input.Trim().Replace("'", "&apos;");
            input = input.Trim().Replace("▒ ", "&quot;");
            return input;
        }
        /// <summary>
        /// 更新数据库中的报关单
        /// </summary>
        /// <param name="item"></param>
        /// <param name="strMsg"></param>
        public void Upd_BafbFk(Declare item, StringBuilder strMsg)
        {
            DataTable goods;
            goods = item.DecHead.Tables[0];
            if (goods.Rows.Count <= 0)
                return;
            // Only rows whose kind_end_product is an empty string pass. CopyToDataTable throws on
            // an empty array, so when nothing matches, an empty clone is used and the loop does
            // nothing.
            DataRow[] productRows = goods.Select("kind_end_product=''");
            goods = productRows.Length > 0 ? productRows.CopyToDataTable() : goods.Clone();
            foreach (DataRow row in goods.Rows)
            {
                string ciqNo = row["original_ciq_no"].ToString();
                // The amount is parsed before the blank-number check, so even a skipped row must
                // hold decimal text, or Convert.ToDecimal throws.
                decimal amount = Convert.ToDecimal(row["amount"].ToString());
                if (ciqNo.Trim() == "")
                    continue;
                // bafb is matched on the first four characters, so the number must be at least
                // four long. A differing amount updates that row; a missing row is inserted with
                // the whole number.
                DataSet ds = _bizLogic.Select_table("bafb", "year='" + ciqNo.Substring(0, 4) + "'");
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    if (Convert.ToDecimal(ds.Tables[0].Rows[0]["amount"].ToString()) != amount)
                        _bizLogic.Upd_bafb(amount, ciqNo.Substring(0, 4));
                }
                else
                {
                    _bizLogic.Ins_bafb(amount, ciqNo);
                }
            }
            if (strMsg.ToString().Contains(item.DecNo))
                return;
            strMsg.Append("报关单" + item.DecNo.PadRight(13, '\u3000') + "备案号" + item.DecPutrec.ToString().PadRight(6, ' ') + "的数据录入成功，计划录入数据");
        }
        /// <summary>
        /// 反馈报关单数据到数据库表
        /// </summary>
        /// <param name="dec"></param>
        /// <param name="strMsg"></param>
        /// <param name="sb_ym"></param>
        public void Ins_fk_new(Declare dec, StringBuilder strMsg, string sb_ym = "")
        {
            if (dec.DecHead == null)
                return;
            if (dec.DecHead.Tables.Count == 0)
                return;
            if (dec.DecHead.Tables[0].Rows.Count == 0)
                return;
            bool needDelayOneSeconds = false;
            DataTable dtItems;
            dtItems = dec.DecHead.Tables[0].Clone();
            try
            {
                if (dtItems.Columns.Contains("g_no"))
                {
                    // When a g_no column exists, the rows are merged sorted by g_no. The guards
                    // above ensure the array is never empty.
                    dtItems.Merge(dec.DecHead.Tables[0].Select("", "g_no").CopyToDataTable());
                }
                else
                {
                    dtItems.Merge(dec.DecHead.Tables[0]);
                }
                // needDelayOneSeconds comes back through ref and alone decides whether a message
                // is added. The finally block disposes the copy even if Update_vfp throws.
                Update_vfp(dtItems, dec.EntGoodsNoFromQp, ref needDelayOneSeconds, false, sb_ym);
            }
            finally
            {
                if (dtItems != null)
                    dtItems.Dispose();
            }
            if (!needDelayOneSeconds)
                return;
            if (strMsg.ToString().Contains(dec.DecNo))
                return;
            strMsg.Append("报关单" + dec.DecNo.PadRight(13, '\u3000') + "备案号" + dec.DecPutrec.ToString().PadRight(6, ' ') + "的数据录入成功，计划录入数据");
        }
    }
}
