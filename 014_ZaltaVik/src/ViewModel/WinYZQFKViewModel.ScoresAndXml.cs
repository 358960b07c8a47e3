/*
 * Syncs enterprise-type scores, escapes XML element text and writes per-type scores with a summary
 * message. sjqy_cl maps each type id from bizLogic to a name, transforms it and sends the
 * resulting codes back in one Upddata call. SolveXml splits a file's text at closing tags and runs
 * each element's text through ReplaceXml, which decodes and then re-escapes the five XML entities.
 * Upd_BafbFk reads the first result table of a Declare, inserts or updates one score per type id
 * through Fwgz7ue05, and records the enterprise once in the caller's StringBuilder.
 */
using System;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using OnlineDeclarationAppAppBizLogic;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Data;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        public void sjqy_cl()
        {
            DataSet ds = bizLogic.GetAllEntType();
            Dictionary<string,string> qylxdic = new Dictionary<string,string>();
            DataSet ds_2 = null;
            DataSet ds_3 =null;

            List<string> xyid_list = new List<string>();

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Add throws ArgumentException on a repeated Ent_TypeId, so the type list must
                // have unique ids; each id starts at "0" and keeps it unless a name is found
                // below.
                qylxdic.Add(dr["Ent_TypeId"].ToString(), "0");
            }

            ds_3 = bizLogic.Get_sjqy_Score();

            if(ds_3!=null && ds_3.Tables.Count>0 && ds_3.Tables[0].Rows.Count>0)
            {
                foreach (DataRow dr in ds_3.Tables[0].Rows)
                {
                    // Score rows whose id is not in the type list are skipped, and an empty name
                    // leaves the "0" in place.
                    if (qylxdic.Keys.Contains(dr["Ent_TypeId"].ToString()))
                    {
                        if (dr["Ent_TypeName"].ToString() != "")
                        {
                            qylxdic[dr["Ent_TypeId"].ToString()] = dr["Ent_TypeName"].ToString();
                        }
                    }
                }
            }

            ds_2 = bizLogic.Get_all_ds_by_ym(qylxdic);

            if(ds_2!=null && ds_2.Tables.Count>0 && ds_2.Tables[0].Rows.Count>0)
            {
                foreach (DataRow dr in ds_2.Tables[0].Rows)
                {
                    // The indexer throws KeyNotFoundException for an id missing from the
                    // dictionary; the result is written back, so a repeated id passes its already
                    // transformed value through havezdylslm again.
                    qylxdic[dr["Ent_TypeId"].ToString()] = bizLogic.havezdylslm(qylxdic[dr["Ent_TypeId"].ToString()]);
                    xyid_list.Add(bizLogic.GetSjxydm(qylxdic[dr["Ent_TypeId"].ToString()], dr["Day_Result"].ToString()));
                }

                // Upddata runs once with every collected code, and only when the third query
                // returned rows.
                bizLogic.Upddata(xyid_list.ToArray());
            }
        }
        public string SolveXml(string filename)
        {
            string xml = string.Empty;

            using (StreamReader s = new StreamReader(filename))
            {
                xml = s.ReadToEnd();
            }

            StringBuilder sb = new StringBuilder();

            // Example: "<a><b>x&y</b></a>" splits into "<a><b>x&y", "b>" and "a>"; the loop writes
            // "<a><b>x&amp;y</" and "b></", then "a>" is written after it.
            xml = xml.Replace("</", "☆");

            string[] vals = xml.Split('☆');

            string name = "";
            string value = "";

            // Segment i holds the text before a closing tag whose name starts segment i+1; the
            // last segment has no follower and is written unchanged after the loop.
            for (int i = 0; i < vals.Length - 1; i++)
            {
                bool added = false;
                // Without a ">" the Substring below would have no end, so one is appended and then
                // stripped again once the line is written.
                if (vals[i + 1].IndexOf(">") < 0)
                {
                    vals[i + 1] = vals[i + 1] + ">";
                    added = true;
                }
                string tag = vals[i + 1].Substring(0, vals[i + 1].IndexOf(">"));
                name = "";
                value = "";
                // Only the first bare "<tag>" matches; an opening tag with attributes leaves the
                // whole segment as name, with nothing escaped.
                if (vals[i].IndexOf("<" + tag + ">") >= 0)
                {
                    name = vals[i].Substring(0, vals[i].IndexOf("<" + tag + ">") + tag.Length + 2);
                    value = vals[i].Substring(vals[i].IndexOf("<" + tag + ">") + tag.Length + 2);
                }
                else
                {
                    name = vals[i];
                    value = "";
                }
                value = ReplaceXml(value);
                if (added)
                {
                    sb.AppendLine(name + value);
                    vals[i + 1] = vals[i + 1].Substring(0, vals[i + 1].IndexOf(">"));
                }
                else
                {
                    // The removed "</" goes back at the end of this line, and the next segment,
                    // beginning with the tag name, follows on a new line.
                    sb.AppendLine(name + value + "</");
                }
            }

            sb.AppendLine(vals[vals.Length - 1]);

            return sb.ToString();
        }

        public string ReplaceXml(string input)
        {
            if (input == null)
            {
                return "";
            }

            // Existing entities are first decoded so that the re-escape below does not turn
            // "&amp;" into "&amp;amp;".
            if (input.IndexOf("&amp;") >= 0 || input.IndexOf("&lt;") >= 0 || input.IndexOf("&gt;") >= 0 || input.IndexOf("&apos;") >= 0 || input.IndexOf("&quot;") >= 0)
            {
                input = input.Trim().Replace("&amp;", "&");
                input = input.Trim().Replace("&lt;", "<");
                input = input.Trim().Replace("&gt;", ">");
                input = input.Trim().Replace("&apos;", "'");
                input = input.Trim().Replace("&quot;", "\"");
            }
            // "&" is escaped first so the ampersands added by the later replacements are not
            // escaped again; "a &amp; b<" decodes to "a & b<" and ends as "a &amp; b&lt;".
            input = input.Trim().Replace("&", "&amp;");
            input = input.Trim().Replace("<", "&lt;");
            input = input.Trim().Replace(">", "&gt;");
            input = input.Trim().Replace("'", "&apos;");
            input = input.Trim().Replace("\"", "&quot;");
            return input;
        }

        public void Upd_BafbFk(Declare item, StringBuilder strMsg)
        {
            DataTable dt_fkqy = item.TE_RESULTS.Tables[0];

            decimal score = 0;
            string ReportName="";
            DataSet ds_sonfk;

            if (dt_fkqy.Rows.Count <= 0)
            {
                // An empty table returns before any write or message.
                return;
            }

            // When no row has a non-empty REPORT_NAME, an empty table with the same columns is used.
            DataRow[] namedRows = dt_fkqy.Select("REPORT_NAME <> ''");
            dt_fkqy = namedRows.Length > 0 ? namedRows.CopyToDataTable() : dt_fkqy.Clone();

            foreach (DataRow dr in dt_fkqy.Rows)
            {
                // ReportName holds the Ent_TypeId value, not REPORT_NAME.
                ReportName = dr["Ent_TypeId"].ToString();
                // Convert.ToDecimal throws FormatException when Score is empty or not numeric.
                score = Convert.ToDecimal(dr["Score"].ToString());

                if (ReportName.Trim() == "")
                {
                    continue;
                }

                // The lookup, update and insert all key on the full type id.
                ds_sonfk = Fwgz7ue05.GetDataByWhere("TB_SCORE", "Ent_name='" + ReportName.Replace("'", "''") + "'");

                if (ds_sonfk == null || ds_sonfk.Tables.Count == 0 || ds_sonfk.Tables[0].Rows.Count == 0)
                {
                    Fwgz7ue05.InsertScore(score, ReportName);
                    continue;
                }

                // Only the first matching row is compared, and equal scores cause no write.
                if (Convert.ToDecimal(ds_sonfk.Tables[0].Rows[0]["Score"].ToString()) != score)
                {
                    Fwgz7ue05.UpdateScore(score, ReportName);
                }
            }

            // The check keeps one line per enterprise across calls that share strMsg; the line is
            // still added when no row passed the REPORT_NAME filter.
            if (strMsg.ToString().Contains(item.EntName))
            {
                return;
            }

            // The name is left-padded with full-width spaces to 13 characters and the type name
            // with ASCII spaces to 6.
            strMsg.AppendLine("企业名称:" + item.EntName.PadLeft(13, '　') + "企业登记注册类型:" + item.EntTypeName.ToString().PadLeft(6, ' ') + ";");
        }
    
    }
}
