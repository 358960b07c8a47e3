/*
 * Reads purchase data and feedback files and writes updates through _bizLogic. sjqy_cl builds a
 * map from YCSBNO to a value, fills it from a second purchase query, then sends one update per
 * matching row and logs all the results in one call. SolveXml rewrites a text file line by line
 * and passes the text after a matched opening tag through ReplaceXml for escaping. Upd_BafbFk
 * applies the positive quantities of a Declare to material-plan rows and adds one summary line per
 * HeadNo to a shared message builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using System.Data;
using System.IO;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ElraDor.Helper.ObservableObject
    {

        public void sjqy_cl()
        {
            DataSet ds_purchase_y = _bizLogic.Get_ds_purchase_y();
            // With no rows in the first query, nothing is updated or logged.
            if (ds_purchase_y == null || ds_purchase_y.Tables.Count == 0 || ds_purchase_y.Tables[0].Rows.Count == 0) return;

            Dictionary<string, string> ym = new Dictionary<string, string>();
            foreach (DataRow dr in ds_purchase_y.Tables[0].Rows)
            {
                // Add throws if the same YCSBNO appears twice in this table.
                ym.Add(dr["YCSBNO"].ToString(), "");
            }

            DataSet ds = _bizLogic.Get_ds_purchase();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Only keys from the first query are kept, and only non-empty B_CMCU values
                    // overwrite them, so a later row wins and a key with no match keeps "".
                    if (!ym.Keys.Contains(dr["YCSBNO"].ToString())) continue;
                    if (dr["B_CMCU"].ToString() != "")
                    {
                        ym[dr["YCSBNO"].ToString()] = dr["B_CMCU"].ToString();
                    }
                }
            }

            DataSet dsp = _bizLogic.Get_all_ds_by_ym(ym);

            if (dsp != null && dsp.Tables.Count > 0 && dsp.Tables[0].Rows.Count > 0)
            {
                List<string> li = new List<string>();
                foreach (DataRow dr in dsp.Tables[0].Rows)
                {
                    // Each YCSBNO from dsp must already be a key of ym, or the indexer throws. The
                    // stored value is replaced by Get_purchase_bh's result, and that result is
                    // what Upd_purchase receives.
                    ym[dr["YCSBNO"].ToString()] = _bizLogic.Get_purchase_bh(ym[dr["YCSBNO"].ToString()]);
                    li.Add(_bizLogic.Upd_purchase(ym[dr["YCSBNO"].ToString()], dr["YCPM"].ToString()));
                }
                // The log is written once, with every Upd_purchase result, and only when dsp has
                // rows.
                _bizLogic.Ins_InterfaceLog(li.ToArray());
            }
        }

        public string SolveXml(string filename)
        {
            string strM = string.Empty;
            #region Read Xml and Split
            using (StreamReader reader = new StreamReader(filename))
            {
                strM = reader.ReadToEnd();
            }

            StringBuilder stringBuilder = new StringBuilder();

            // Only CRLF pairs split lines, so lines ending in a bare LF stay joined in one
            // segment.
            strM = strM.Replace("\r\n", "☆"); //B003

            string[] AorA = strM.Split('☆');

            int i = 0;
            bool isAppend = false;
            string comareStr = "";
            string HeadStr = "";
            string InputCellStr = "";
            // Each segment except the last is handled with a look ahead at the next one.
            for (i = 0; i < AorA.Length - 1; i++)
            {
                isAppend = false;
                // A '>' is added to a next segment that has none, so the Substring below cannot
                // fail. comareStr is then that whole segment.
                if (AorA[i + 1].IndexOf(">") < 0)
                {
                    AorA[i + 1] = AorA[i + 1] + ">";
                    isAppend = true;
                }
                comareStr = AorA[i + 1].Substring(0, AorA[i + 1].IndexOf(">"));

                HeadStr = "";
                InputCellStr = "";
                if (AorA[i].IndexOf("<" + comareStr + ">") >= 0)
                {
                    // The +2 covers the "<" and ">" around the name. For example, with next
                    // segment "b>rest" and this one "<b>1<2", HeadStr is "<b>" and InputCellStr
                    // "1<2" becomes "1&lt;2".
                    HeadStr = AorA[i].Substring(0, AorA[i].IndexOf("<" + comareStr + ">") + comareStr.Length + 2);
                    InputCellStr = AorA[i].Substring(AorA[i].IndexOf("<" + comareStr + ">") + comareStr.Length + 2);
                }
                else
                {
                    HeadStr = AorA[i];
                    InputCellStr = "";
                }

                InputCellStr = ReplaceXml(InputCellStr);
                if (!isAppend)
                {
                    stringBuilder.Append(HeadStr + InputCellStr + "\r\n");
                }
                else
                {
                    stringBuilder.Append(HeadStr + InputCellStr);
                    // The added '>' is the first one, so cutting there restores the next segment.
                    // This segment was written with no line break, so the two are joined.
                    AorA[i + 1] = AorA[i + 1].Substring(0, AorA[i + 1].IndexOf(">"));
                }
            }
            // The last segment is written unescaped.
            stringBuilder.Append(AorA[AorA.Length - 1]);
            #endregion
            return stringBuilder.ToString(); //Complete Modifying
        }


        /// <summary>
        /// 特殊字符XML分析
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string ReplaceXml(string input)
        {
            // Null gives "", as does text that is only whitespace, because each step trims.
            if (input == null) return "";

            if (input.IndexOf("&amp;") >= 0 || input.IndexOf("&lt;") >= 0 || input.IndexOf("&gt;") >= 0
                || input.IndexOf("&apos;") >= 0 || input.IndexOf("&quot;") >= 0)
            {
                // Any existing entity means the text was already escaped, so it is decoded first.
                // Otherwise the escaping below would turn "&amp;" into "&amp;amp;".
                input = input.Trim().Replace("&amp;", "&");
                input = input.Trim().Replace("&lt;", "<");
                input = input.Trim().Replace("&gt;", ">");
                input = input.Trim().Replace("&apos;", "'");
                // Since "&amp;" is decoded first, "&amp;lt;" becomes "<" after two steps.
                input = input.Trim().Replace("&quot;", "\"");
            }

            // "&" must be escaped before the others, or the "&" inside "&lt;" and the rest would
            // be escaped again. Every step also trims the text.
            input = input.Trim().Replace("&", "&amp;");
            input = input.Trim().Replace("<", "&lt;");
            input = input.Trim().Replace(">", "&gt;");
            input = input.Trim().Replace("'", "&apos;");
            input = input.Trim().Replace("\"", "&quot;");

            return input;
        }

        public void Upd_BafbFk(Declare item, StringBuilder strMsg)
        {
            DataTable dt = default;
            string goodsid = default;
            decimal qty = default;
            DataSet dsorder = default;

            dt = item.ds.Tables[0]; //read datatable
            // An empty table returns before the summary line is added.
            if (dt.Rows.Count <= 0) return;

            DataRow[] rows = dt.Select("QTY > 0");
            // CopyToDataTable throws when there are no rows, so Clone supplies an empty table with
            // the same columns.
            dt = rows.Length > 0 ? rows.CopyToDataTable() : dt.Clone();

            foreach (DataRow dr in dt.Rows)
            {
                goodsid = dr["YCSBNO"].ToString();
                qty = Convert.ToDecimal(dr["QTY"].ToString());
                if (goodsid.Trim() == "") continue;

                // Matches on the first four characters with quotes doubled. A non-blank goodsid
                // shorter than four characters makes Substring throw.
                dsorder = _bizLogic.Get_ds_wgs360_order_t_jobno_by_goodsid("T_MATPLAN", " GOODSID = '" + goodsid.Substring(0, 4).Replace("'", "''") + "'");

                if (dsorder != null && dsorder.Tables.Count > 0 && dsorder.Tables[0].Rows.Count > 0)
                {
                    // Only the first matched row's QTY is compared. If it is below qty, this row
                    // changes nothing.
                    if (Convert.ToDecimal(dsorder.Tables[0].Rows[0]["QTY"].ToString()) >= qty)
                    {
                        _bizLogic.Upd_matplan_by_t_jobno60(qty, goodsid.Substring(0, 4));
                    }
                }
                else
                {
                    // With no match, the update uses the full goodsid.
                    _bizLogic.Upd_matplan_by_goodsid(qty, goodsid);
                }
            }

            // The Contains check means a HeadNo already in strMsg adds no second line.
            if (!strMsg.ToString().Contains(item.HeadNo)) strMsg.Append(string.Concat(new string[] { "单号：", item.HeadNo.PadRight(13, '\u3000'), " 条数：", item.ItemCount.ToString().PadRight(6, ' '), "\r\n" }));
        }

    }


}
