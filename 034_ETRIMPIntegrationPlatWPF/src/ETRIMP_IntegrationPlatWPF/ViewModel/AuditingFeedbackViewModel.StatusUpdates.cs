/*
 * Holds background routines that read data, decide what changed, and write it back through the
 * data-access helpers. sjqy_cl builds a per-yw_id parameter map with a default of "10" and turns
 * it into a distinct list for insertion. UpdateXxbqCheck records an xxbq entry only when failed
 * checks exist. SetCkbgdSbzt marks every listed declaration as sent across five tables. SolveXml
 * rewrites a file's text line by line and uses ReplaceXml to escape element text.
 */
using System;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Linq;
using System.Text;
using ElraDor.Helper;
using DradaZo;
using DetailEntities.SC;
using System.Windows.Threading;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;


namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 实时审核巡视的方法
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
         /// <summary>
         /// 数据质量评分陈列
         /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void sjqy_cl()
        {
            // An absent, table-less or empty result ends the method without writing anything.
            DataSet qc03 = LICSzjNSqt.qc_03_get();
            DataSet result;
            if (qc03 == null || qc03.Tables.Count == 0 || qc03.Tables[0].Rows.Count == 0)
            {
                return;
            }
            
            else
            {
                Dictionary<string, string> cs_item = new Dictionary<string, string> { };
                foreach (DataRow dr2 in qc03.Tables[0].Rows)
                {
                    // Every yw_id starts at "10". A repeated yw_id makes Add throw, and nothing
                    // here catches it.
                    cs_item.Add(dr2["yw_id"].ToString(), "10");
                }
                DataSet ds_qc03 = LICSzjNSqt.Get_qc_03_data();
                if (ds_qc03 != null && ds_qc03.Tables.Count > 0 && ds_qc03.Tables[0].Rows.Count > 0)
                {
                    // Only ids already in cs_item are overridden, and only by a non-empty qc03
                    // value. Example: ids A and B, where A's row has "7" and B's has "", give
                    // {A:"7", B:"10"}.
                    foreach (DataRow dr1 in ds_qc03.Tables[0].Rows)
                    {
                        if (!cs_item.Keys.Contains(dr1["yw_id"].ToString()))
                            continue;
                        if (dr1["qc03"].ToString() != "")
                            cs_item[dr1["yw_id"].ToString()] = dr1["qc03"].ToString();
                    }
                }
                result = LICSzjNSqt.Get_all_ds_by_ym(cs_item);

                if (result == null || result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0)
                {
                    return;
                }
                List<string> times = new List<string>();
                foreach (DataRow dr in result.Tables[0].Rows)
                {
                    // The entry is replaced by Get_ys_xs of itself before it feeds
                    // Get_type_by_times_ys_xs. A yw_id that appears twice is therefore transformed
                    // twice, and a yw_id missing from cs_item throws KeyNotFoundException.
                    cs_item[dr["yw_id"].ToString()] = LICSzjNSqt.Get_ys_xs(cs_item[dr["yw_id"].ToString()]);
                    times.Add(LICSzjNSqt.Get_type_by_times_ys_xs(cs_item[dr["yw_id"].ToString()], dr["yw_type"].ToString()));
                }
                // Duplicate results are removed before the insert.
                LICSzjNSqt.Insert_new_sjqyps(times.Distinct());
            }
        }

        /// <summary>
        /// 查看和更新校验结果
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateXxbqCheck()
        {
            int statusCode_Y;
            int statusCode_N;
            Dictionary<string, int> returnedCodeCount;
            DataSet ds;
            statusCode_Y = 0;
            statusCode_N = 0;
            returnedCodeCount = new Dictionary<string, int>();
            returnedCodeCount.Add("yes", statusCode_Y);
            returnedCodeCount.Add("no", statusCode_N);
            //查询合格数和不合格数
            using (ds = KShA9d31Gu.QueryCheckResults())
            {
                // Both counts stay 0 unless the first table has at least one row. An empty or
                // non-numeric cell makes Convert.ToInt32 throw.
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        //合格
                        returnedCodeCount["yes"] = Convert.ToInt32(ds.Tables[0].Rows[0]["yes"].ToString());
                        //不合格
                        returnedCodeCount["no"] = Convert.ToInt32(ds.Tables[0].Rows[0]["no"].ToString());
                    }
                }
            }

            statusCode_Y = returnedCodeCount["yes"];
            statusCode_N = returnedCodeCount["no"];
            int totalCount = statusCode_Y + statusCode_N;

            // An entry is inserted only when failed checks exist. Example: yes=5, no=0 returns
            // here, while yes=5, no=2 inserts. When the total is 0 and mKeAryuRDc is "1", the next
            // guard still returns because no is 0.
            if (totalCount <= 0 && mKeAryuRDc != "1") { return; }

            if (statusCode_N <= 0) { return; }

            KShA9d31Gu.InsertHzJcjgxxbq("xxbq", "ok");
        }

        /// <summary>
        /// 设置报关单数据报送状态
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetCkbgdSbzt()
        {
            ObservableCollection<hwcksb_info> hwcksb = new ObservableCollection<hwcksb_info>(KShA9d31Gu.GetCkbgdData<hwcksb_info>());
            StringBuilder jsons = new StringBuilder();
            List<string> sqls = new List<string>();
            foreach (hwcksb_info d in hwcksb)
            {
                // Every value gets a trailing comma. For values 11 and 12 the text is "11,12,".
                jsons.Append(string.Format("{0},", d.报送信息));
            }
            if (jsons.Length > 0)
            { 
                // Remove trims jsons in place, so this statement and the four that follow all use
                // "11,12". With no rows, sqls stays empty and is still passed on.
                sqls.Add("UPDATE ckbgd_head SET sbzt = '1' WHERE bsm IN (" + jsons.Remove(jsons.Length - 1, 1).ToString() + ")");
                sqls.Add("UPDATE ckbgd_list SET sbzt = '1' WHERE bsm IN (" + jsons.ToString() + ")");
                sqls.Add("UPDATE ckbgd_container SET sbzt = '1' WHERE bsm IN (" + jsons.ToString() + ")");
                sqls.Add("UPDATE ckbgd_doc SET sbzt = '1' WHERE bsm IN (" + jsons.ToString() + ")");
                sqls.Add("UPDATE hwcksb SET sbzt = '1' WHERE bsm IN (" + jsons.ToString() + ")");
            }
            KShA9d31Gu.UpdateCkbgdSbzt(sqls);
        }


        /// <summary>
        /// 解决XML代码
        /// </summary>
        /// <param name="filename">传入文件名</param>
        /// <returns>返回生成后的XML文件字符串</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string SolveXml(string filename)
        {
            string xml;
            xml = string.Empty;
            using (StreamReader sr = new StreamReader(filename))
            {
                xml = sr.ReadToEnd();
            }
            StringBuilder sb = new StringBuilder();
            // CRLF becomes ☆ so the text can be split on one character. A ☆ already in the file
            // also splits a line, and lines joined only by LF stay together.
            xml = xml.Replace("\r\n", "☆");
            string[] array = xml.Split(new char[] { '☆' });
            string m, t, n;
            for (int i = 0; i < array.Length - 1; i++)
            {
                bool wo = false;
                // If the next line has no '>', a temporary '>' is added so t can be cut from it,
                // and wo marks that this line joins the next without a line break.
                if (array[i + 1].IndexOf(">") < 0)
                {
                    array[i + 1] = array[i + 1] + ">";
                    wo = true;
                }
                t = array[i + 1].Substring(0, array[i + 1].IndexOf(">"));
                m = "";
                n = "";
                // t is the next line's text before its first '>'. Only when this line contains
                // '<'+t+'>' is the text after that tag escaped; otherwise the line is copied
                // unchanged.
                if (array[i].IndexOf("<" + t + ">") >= 0)
                {
                    m = array[i].Substring(0, array[i].IndexOf("<" + t + ">") + t.Length + 2);
                    n = array[i].Substring(array[i].IndexOf("<" + t + ">") + t.Length + 2);
                }
                else
                {
                    m = array[i];
                    n = "";
                }
                n = ReplaceXml(n);
                if (wo == true)
                {
                    sb.Append(m + n);
                    // Cutting at the first '>' removes only the temporary '>', so the next
                    // iteration sees the original line.
                    array[i + 1] = array[i + 1].Substring(0, array[i + 1].IndexOf(">"));
                }
                else
                {
                    sb.Append(m + n + "\r\n");
                }
            }
            // The last line is appended as it is and is never escaped. A one-line file comes back
            // unchanged.
            sb.Append(array[array.Length - 1]);
            return sb.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ReplaceXml(string input)
        {
            if (input != null)
            {
                // Any existing entity triggers a decode of all five entities first, so text that
                // is already escaped is not escaped twice. Example: "a &amp; b < c" becomes "a & b
                // < c" and then "a &amp; b &lt; c".
                if (input.IndexOf("&amp;") >= 0 || input.IndexOf("&lt;") >= 0 || input.IndexOf("&gt;") >= 0
                    || input.IndexOf("&quot;") >= 0 || input.IndexOf("&apos;") >= 0)
                {
                    input = input.Replace("&amp;", "&");
                    input = input.Replace("&lt;", "<");
                    input = input.Replace("&gt;", ">");
                    input = input.Replace("&quot;", "\"");
                    input = input.Replace("&apos;", "'");
                }

                // & is replaced first, so the & inside the entities added next is not escaped
                // again.
                input = input.Replace("&", "&amp;");
                input = input.Replace("<", "&lt;");
                input = input.Replace(">", "&gt;");
                input = input.Replace("\"", "&quot;");
                input = input.Replace("'", "&apos;");
                return input;
            }
            // null gives an empty string, so callers can always concatenate the result.
            input = "";
            return input;
        }
    }
}
