/*
 * Turns the rows of a DataTable into one batch of SQL statements for the table named by TabName,
 * and submits that batch at the end. Each row passes through the same stages. First come
 * table-specific preparation of the row's values, then duplicate checks, then a log-entry
 * statement, and then a choice of insert, update, delete or skip based on the row's kind flag and
 * whether its ablh/AAA010 key already exists. Last come per-table detail statements or helper
 * calls. Statements pile up in one local list that goes to loViewModel.YL, or to loViewModel.Sys
 * when YL is null, only after every row is processed. Any early abort sets bTran to false and
 * returns without submitting anything. The shared fields symszj, ckbainfoCount, SqlCmdList, fField
 * and symskCount are read or updated along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml.Linq;
using System.Security.Cryptography;
using ElraDor.Helper;
using System.Windows;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        #region 事件
        /// <summary>
        /// Walks dt row by row, appends statements to loSqlArray and finally reports the submission
        /// result through bTran. Rows are changed in place (AE03 amounts, AAA027 remapping, AE31
        /// aggregates, quote doubling in BAF155), so the caller's DataTable holds these values
        /// afterwards. If any row fails a check, the method sets bTran to false and returns at
        /// once, and statements gathered for earlier rows are dropped. An empty dt skips the loop,
        /// but the count query and an empty submission still run.
        /// </summary>
        public void Update_vfp(DataTable dt, string TabName, ref bool bTran, bool NeedUpd = false, string sb_ym = "")
        {
            // Collects every statement built for all rows; it is only sent once, after the loop,
            // so one call covers the whole table.
            List<string> loSqlArray = new List<string>();
            // Receives "ablh|AAA010" (or "ablh|AAA010|AAC001") keys of rows whose log entry
            // already exists, in place of a new log-entry statement.
            List<string> liUpdkeyArray = new List<string>();
            // Extra row filter such as " AND BAF008=5"; it is reset for each row and later shapes
            // the WHERE clause of the update and delete statements.
            string lcyhselect = "";
            // Each pass handles row i; a continue drops only this row, while a return abandons the
            // whole batch.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                lcyhselect = "";
                DataRow dr = dt.Rows[i];
                StringBuilder lcytsWhere = new StringBuilder();
                // For AE03 this block runs once per outer row but rewrites every row of the table
                // each time, based on the current row's AAA027.
                if (TabName == "AE03")
                {
                    // Sets the ten amount columns of every row to the string "0" first, so only
                    // the column chosen below keeps a copied value.
                    for (int ii = 0; ii < dt.Rows.Count; ii++)
                    {
                        DataRow dr2 = dt.Rows[ii];
                        dr2["AAE002"] = 0.ToString();
                        dr2["AAE003"] = 0.ToString();
                        dr2["AAE004"] = 0.ToString();
                        dr2["AAE173"] = 0.ToString();
                        dr2["AAE174"] = 0.ToString();
                        dr2["AAE175"] = 0.ToString();
                        dr2["AAE185"] = 0.ToString();
                        dr2["AAE186"] = 0.ToString();

                        dr2["AAE187"] = 0.ToString();
                        dr2["AAE188"] = 0.ToString();
                    }
                    // Example: if the current row has AAA027 "11003", every row gets AAE186 =
                    // AAE148 and keeps AAE185 = "0"; any other code puts AAE148 into AAE185 and
                    // leaves AAE186 at "0".
                    if (dr[AE03.F_AAA027].ToString() == "11003")
                    {
                        for (int ii = 0; ii < dt.Rows.Count; ii++)
                        {
                            DataRow dr2 = dt.Rows[ii];

                            dr2["AAE186"] = dr2[AE03.F_AAE148];
                        }
                    }
                    else
                    {
                        for (int ii = 0; ii < dt.Rows.Count; ii++)
                        {
                            DataRow dr2 = dt.Rows[ii];

                            dr2["AAE185"] = dr2[AE03.F_AAE148];
                        }
                    }

                }
                else if (TabName == "AF04")
                {
                    // AF04 rows are narrowed by their own BAF008 value in the later update/delete
                    // WHERE clause.
                    lcyhselect = " AND BAF008=" + dt.Rows[i]["BAF008"];
                }
                ///AA行政区划特殊处理
                string llAA02 = "";
                // For AF02 and AE02 the row's AAA027 code is replaced with an element name looked
                // up in the loaded configuration XML.
                if (TabName == "AF02" || TabName == "AE02")
                {
                    string code = dt.Rows[i][AF02.F_AAA027].ToString();
                    // Picks the first ID element under CodeNameHashTableFile whose 说明 attribute
                    // has the given value; every child of that element is then scanned.
                    XElement xml = loViewModel.Sys.Confile.XDocument.Element("CodeNameHashTableFile").Elements("ID")
                        .Where(w => w.Attribute("说明").Value == "银行账户类别").FirstOrDefault();
                    // The loop has no break, so when several children contain the code, the last
                    // one in document order wins. The match is a substring test on the node's full
                    // text, markup included.
                    foreach (var item in xml.Nodes())
                    {
                        if (item.ToString().Contains(code))
                        {
                            llAA02 = ((XElement)item).Name.ToString();
                            // When the Yc_isGYZCSPK setting equals 1, the six-character name
                            // "112059" is swapped for "112056"; all other names pass through
                            // unchanged.
                            if ((int)fPub.myGet_xml_Value("Yc_isGYZCSPK") == 1 && llAA02.Length == 6)
                            {
                                if (llAA02 == "112059")
                                {
                                    llAA02 = "112056";
                                }
                            }
                        }
                    }
                    // If no child matched, the original code is kept, so the write-back below
                    // leaves the value unchanged.
                    if (string.IsNullOrEmpty(llAA02))
                        llAA02 = dt.Rows[i][AF02.F_AAA027].ToString();
                    // The mapped code is stored back into the row, so the shared-account check
                    // below and every statement built later see the mapped value, not the
                    // original.
                    dt.Rows[i][AF02.F_AAA027] = llAA02;
                }

                #region 多个个人共用一个账户声明的处理
                object obj = new object();
                if (TabName == "AF02")
                {
                    // Only AF02 rows whose mapped AAA027 is "11004" or "11005" go through the
                    // shared-account check.
                    if (dt.Rows[i][AF02.F_AAA027].ToString() == "11004" || dt.Rows[i][AF02.F_AAA027].ToString() == "11005")
                    {
                        // Counts YCAF02 rows for the same person (AAC001) and AAA010 that carry
                        // AAA027 '71000'; a count above zero means such a record already exists.
                        obj = loViewModel.Sys.DBIsto.GetValue("SELECT COUNT(*) FROM YCAF02 WHERE AAC001=" + dt.Rows[i]["AAC001"] +
                            " AND  AAA010='" + dt.Rows[i]["AAA010"] + "' AND AAA027='71000'");
                        if (Convert.ToInt32(obj) > 0)
                        {
                            // Fetches aac003 from that existing record so the prompt can name it.
                            string agc = loViewModel.Sys.DBIsto.GetValue2("SELECT aac003 FROM YCAF02 WHERE AAC001=" + dt.Rows[i][AF02.F_AAC001] +
                          " AND AAA010='" + dt.Rows[i]["AAA010"] + "' AND AAA027='71000'");
                            // Asks the user whether the existing record's data should be used;
                            // only the CANCEL answer is tested, and any other answer goes on.
                            var answer = MessageBoxEx.Show("对应存款账户由【" + agc + "】存量人填报,\r\n是否以存量人数据为准？"
                            , AppContext.PMSName, MessageBoxButtonEx.APPLY_CANCEL);
                            if (answer == MessageBoxResultEx.CANCEL)
                            {
                                // On CANCEL this row is skipped entirely: no log entry, no main
                                // statement and no detail work are produced for it, and the loop
                                // moves to the next row.
                                continue;
                            }
                            // Continuing narrows this row's later update/delete to the matching
                            // BAF002 value.
                            lcyhselect = " AND BAF002=" + dt.Rows[i]["BAF002"];
                        }
                    }
                }
                #endregion

                string operkind = "";
                // The operation kind comes from the KIND column, read through AE03.F_KIND for
                // every table. Expected values are "i", "u", "d" or "s", and the existence checks
                // below can rewrite it.
                operkind = dr[AE03.F_KIND].ToString();
                #region 标题行
                #region  生成日志信息
                //生成标题行
                string llDel = "";
                // llDel adds an AAA027 restriction to every key-based lookup and statement for
                // these tables; the AF02 and AF111 cases apply only when YWLX is "1490".
                if (TabName == "WA03")
                {
                    llDel = " AND AAA027='11002'";
                }
                else if (TabName == "WA04")
                {
                    llDel = " AND AAA027='19002'";
                }
                else if (TabName == "AF02" && loViewModel.Sys.YWLX == "1490")
                {
                    llDel = " AND AAA027>='21002'";
                }
                else if (TabName == "AF111" && loViewModel.Sys.YWLX == "1490")
                {
                    llDel = " AND AAA027>='21002'";
                }
                string lcyhWh = "";
                // For the listed ACWA tables and WA06, duplicate and existence checks are also
                // narrowed to the row's AAC001, read from the qualified column "TabName.AAC001".
                switch (TabName)
                {
                    case "ACWA100":
                    case "ACWA200":
                    case "ACWA300":
                    case "ACWA400":
                    case "ACWA500":
                    case "ACWA600":
                    case "ACWA700":
                    case "ACWA1000":
                    case "ACWA1100":
                    case "ACWA2100":
                    case "ACWA3100":
                    case "ACWA4100":
                    case "ACWA1900":
                    case "WA06":
                        lcyhWh = "  AND AAC001=" + dt.Rows[i][TabName + "." + "AAC001"];
                        break;
                    default:
                        break;
                }
                // For AE31 the row's BAE033, BAE005 and BAE027 are replaced by comma-joined lists
                // of those columns over all YCAE31 rows with the same AAA010, built by STRING_AGG.
                if (TabName== "AE31")
                {
                    DataRow dr2 = dt.Rows[i];
                    DataRow dr1 = loViewModel.Sys.DBIsto.GetDataRow("SELECT STRING_AGG(BAE033,',') AS BAE033,STRING_AGG(BAE005,',') AS BAE005,STRING_AGG(BAE027,',') AS BAE027 FROM YCAE31 WHERE AAA010='" + dr2["AAA010"] + "'");
                    dr2["BAE033"] = dr1["BAE033"];
                    dr2["BAE005"] = dr1["BAE005"];
                    dr2["BAE027"] = dr1["BAE027"];
                }
                // The duplicate checks run only when the row has a non-empty ablh; rows without
                // one go straight on.
                if (dr[TabName + "." + "ablh"].ToString() != "")
                {
                    lcytsWhere.Clear().Append(" ablh='" + dr[TabName + "." + "ablh"] + "' ").Append("AND AAA010='" + dr[TabName + "." + "AAA010"] + "'" + llDel);
                    // First check: an unqualified ablh/AAA010 match plus the llDel restriction.
                    if (loViewModel.YL.ExistsZt(TabName, lcytsWhere.ToString()))
                    {
                        // Any duplicate hit aborts the whole call: bTran becomes false and no
                        // statement collected so far is submitted.
                        fMessageBox.Show("个人编号为：" + dr["AAC001"].ToString() + "的不能重报，请重新选择进入的模块！");
                        bTran = false;
                        return;
                    }

                    // AF111 only: a second check that ignores llDel and looks for the same key
                    // with AAA027 at or above 21002.
                    if (TabName == "AF111" && loViewModel.YL.ExistsZt(TabName, "ABLH='" + dr[TabName + "." + "ablh"] + "' " + "AND AAA010='" + dr[TabName + "." + "AAA010"] + "' AND AAA027>=21002"))
                    {
                        fMessageBox.Show("个人编号为：" + dr["AAC001"].ToString() + "的不能重报，请重新选择进入的模块！");
                        bTran = false;
                        return;
                    }

                    // Third check: the table-qualified key plus the AAC001 filter in lcyhWh and
                    // the llDel restriction.
                    lcytsWhere.Clear().Append(TabName + "." + "ablh='" + dr[TabName + "." + "ablh"] + "' AND " + TabName + "." + "AAA010='" + dr[TabName + "." + "AAA010"] + "'").Append(lcyhWh).Append(llDel);

                    if (loViewModel.YL.ExistsZt(TabName, lcytsWhere.ToString()))
                    {
                        fMessageBox.Show("个人编号为：" + dr["AAC001"].ToString() + "的不能重报，请重新选择进入的模块！");
                        bTran = false;
                        return;
                    }

                }
                // symszj is set to the total row count, not the row index, and is passed into
                // every log-entry statement built below.
                symszj = dt.Rows.Count;


                #endregion

                #region 给日志表插入数据
                //给日志表插入数据
                switch (TabName)
                {
                    // The empty case labels fall through, so AE02 through WG04 share the ACWA
                    // handling: one log entry per ablh/AAA010 key.
                    case "AE02":
                    case "AF02":
                    case "AE03":
                    case "AE04":
                    case "AE111":
                    case "AJ10":
                    case "AJ30":
                    case "AJ51":
                    case "AJ52":
                    case "AJ70":
                    case "WA01":
                    case "WG04":


                    case "ACWA100":
                    case "ACWA200":
                    case "ACWA300":
                    case "ACWA400":
                    case "ACWA500":
                    case "ACWA600":
                    case "ACWA700":
                    case "ACWA800":
                    case "ACWA810":
                    case "ACWA1000":
                    case "ACWA1100":
                    case "ACWA2100":
                    case "ACWA3100":
                    case "ACWA4100":
                    case "ACWA1900":
                        // Builds the key used to check whether a log entry already exists for this
                        // batch number and AAA010.
                        lcytsWhere.Clear().Append("ablh='" + dr[TabName + "." + "ablh"] + "' AND " + TabName + "." + "AAA010='" + dr[TabName + "." + "AAA010"] + "'");
                        if (loViewModel.YL.ExistsZt(TabName, lcytsWhere.ToString()))
                        {
                            // An existing entry is only recorded as a key here; no new log
                            // statement is added for it.
                            liUpdkeyArray.Add(dr[TabName + "." + "ablh"] + "|" + dr[TabName + "." + "AAA010"]);
                        }
                        else
                        {
                            // Otherwise ckbainfoCount is increased and the log-entry statement
                            // from GetYBAinfoSql, which takes the period sb_ym, the ablh, the row
                            // total and AAA010, is queued ahead of the row's main statement.
                            ckbainfoCount++;
                            loSqlArray.Add(loViewModel.YL.GetYBAinfoSql(TabName, sb_ym, dr[TabName + "." + "ablh"].ToString(), symszj, dr[TabName + "." + "AAA010"].ToString()));
                        }
                        break;
                    case "WA06":

                    case "AF111":
                        // WA06 falls through to AF111; for these tables the log key also includes
                        // the person's AAC001, so each person gets a separate entry.
                        lcytsWhere.Clear().Append(TabName + "." + "ablh='" + dr[TabName + "." + "ablh"] + "' AND " + TabName + "." + "AAA010='" + dr[TabName + "." + "AAA010"] + "' AND " + TabName + ".AAC001=" + dt.Rows[i][TabName + "." + "AAC001"]);
                        if (loViewModel.YL.ExistsZt(TabName, lcytsWhere.ToString()))
                        {
                            liUpdkeyArray.Add(dr[TabName + "." + "ablh"] + "|" + dr[TabName + "." + "AAA010"] + "|" + dr[TabName + "." + "AAC001"]);
                        }
                        else
                        {
                            // Non-AF111 tables always get the new log entry; AF111 gets one only
                            // when no record with AAA027 at or above 21002 exists for the same
                            // ablh/AAA010.
                            if (TabName != "AF111" || (TabName == "AF111" && !loViewModel.YL.ExistsZt(TabName, "ABLH='" + dr[TabName + "." + "ablh"] + "' " + "AND AAA010='" + dr[TabName + "." + "AAA010"] + "' AND AAA027>=21002")))
                            {
                                ckbainfoCount++;
                                loSqlArray.Add(loViewModel.YL.GetYBAinfoSql(TabName, sb_ym, dr[TabName + "." + "ablh"].ToString(), symszj, dr[TabName + "." + "AAA010"].ToString(), dt.Rows[i][TabName + ".AAC001"].ToString()));
                            }
                        }
                        break;
                    default:
                        break;
                }
                #endregion

                #endregion

                #region 发送行
                //生成数据行
                string lcaac010Where = "";
                string lcaac010Where1 = "";
                string lcaac010Where2 = "";
                string lcAACo27Where = "";
                // Each fragment assigned here ends with " AND" because it is placed directly in
                // front of " ablh=..." inside the subquery WHERE of the update and delete
                // statements.
                switch (TabName)
                {
                    case "ACWA100":
                    case "ACWA200":
                    case "ACWA300":
                    case "ACWA400":
                    case "ACWA500":
                    case "ACWA600":
                    case "ACWA700":
                    case "ACWA1000":
                    case "ACWA1100":
                    case "ACWA2100":
                    case "ACWA3100":
                    case "ACWA4100":
                    case "ACWA1900":
                    case "WA06":
                        // Example: for ACWA100 with AAC001 42 the fragment is "  ACWA100.aac001=42
                        // AND".
                        lcaac010Where = "  "+ TabName + ".aac001=" + dr[TabName + ".AAC001"] + " AND";
                        break;
                    case "ACWA900":
                         lcaac010Where = "  " + TabName + ".bac001=" + dr[TabName + ".BAC001"] + " AND";
                        break;
                    case "ACWA800":
                    case "ACWA810":
                        lcaac010Where = "  " + TabName + ".aac001=" + dr[TabName + ".AAC001"] + " AND";
                        // ACWA800/810 rows whose AAA027 is not "17002" also limit the affected
                        // records to AAA027 below '17002'.
                        if (dr["AAA027"].ToString() != "17002")
                        {
                            lcAACo27Where = " and aaa027<'17002'";
                        }
                        break;
                    case "WA03":
                    case "WA04":
                        lcaac010Where = "  " + TabName + ".aac001=" + dr[TabName + ".AAC001"] + " AND";
                        lcaac010Where2 = " AND AAC001=" + dr[TabName + ".AAC001"];
                        // WA03/WA04 always limit the affected records to AAA027 above '11001' and
                        // narrow them by the row's AAC001.
                        lcAACo27Where = " and aaa027>'11001'";
                        break;
                    case "AF02":
                    case "AF04":
                    case "AF111":
                        lcaac010Where = "  " + TabName + ".aac001=" + dr[TabName + ".AAC001"] + " AND";
                        break;
                    case "AJ30":
                    case "AJ60":
                    case "AJ61":
                        lcaac010Where = " " + TabName + ".aac001=" + dr[TabName + ".AAC001"] + " AND";
                        break;
                    case "AF05":
                        // AF05 is narrowed by its AAE002 value; this fragment is appended after
                        // the key rather than placed in front of it.
                        lcaac010Where1 = " AND AAE002=" + dr[TabName + ".aae002"];
                        break;
                    case "AH14":
                    case "AH310":
                        // AH14/AH310 use the row's unqualified D091 column instead of a person
                        // number.
                        lcaac010Where = "D091=" + dr["D091"] + " AND";
                        break;
                    case "ACWA1200":
                    case "ACWA1300":
                    case "ACWA1400":
                    case "ACWA2200":
                    case "ACWA2300":
                    case "ACWA2400":
                    case "ACWA2500":
                    case "ACWA2600":
                    case "ACWA3200":
                    case "ACWA3300":
                    case "ACWA3400":
                    case "ACWA3500":
                    case "ACWA3600":
                    case "ACWA4200":
                    case "ACWA4300":
                    case "ACWA3700":
                        // These ACWA tables are keyed by the quoted BAA100 value rather than a
                        // person number.
                        lcaac010Where = " " + TabName + ".baa100='" + dr[TabName + ".BAA100"] + "' AND";
                        break;
                    default:
                        break;
                }
                switch (TabName)
                {
                    // For AE11, an insert whose ablh/AAA010 key already exists becomes "s", which
                    // emits no main statement.
                    case "AE11":
                        if (operkind == "i" && loViewModel.YL.ExistsZt(TabName, "ABLH='" + dr[TabName + "." + "ablh"] + "' " + "AND AAA010='" + dr[TabName + "." + "AAA010"] + "'"))
                            operkind = "s";
                        // AE11 and AE12 replace lcyhselect with their own row key (AAE334 or
                        // AAE372), which later picks the exact record to update or delete.
                        lcyhselect = " AND AAE334='" + dt.Rows[i]["AAE334"] + "'";
                        break;
                    case "AE12":
                        lcyhselect = " AND AAE372='" + dt.Rows[i]["AAE372"] + "'";
                        break;
                    default:
                        break;
                }
                // The existence check that chooses between the update path and the insert path; it
                // combines the AAC001 fragment, the ablh/AAA010 key and the llDel restriction.
                if (loViewModel.YL.ExistsZt(TabName, lcyhWh + " ablh='" + dr[TabName + "." + "ablh"] + "' AND " + TabName + "." + "AAA010='" + dr[TabName + "." + "AAA010"] + "'" + llDel))
                {
                    #region update
                    ///由于这些表生成的个人编号是最大+1，重报会导致个人编号后一个批次的数据对不上
                    ///应在上传最后选一个批次计数而不是这样暴力的替代
                    if (operkind != "d")
                    {
                        // When the key exists, AE03 rows are turned into "s" unless the row's
                        // WC_OPERKIND is "t"; deletes keep their "d".
                        if (TabName == "AE03" && dr["WC_OPERKIND"].ToString() != "t")
                        {
                            operkind = "s";
                        }
                    }
                    // For the listed tables an insert whose key already exists is also turned into
                    // "s". The test is a substring search in the comma-joined list.
                    if (operkind == "i" && ("AA02,WA01,ACWA100,ACWA200,ACWA300,ACWA400,ACWA500,ACWA600,ACWA700,ACWA800,ACWA810,ACWA1000,ACWA1100,ACWA2100,ACWA3100,ACWA4100,ACWA1900").IndexOf(TabName) > -1)
                    {
                        operkind = "s";
                    }
                    //修改个人编号无法进行修改的问题
                    if (TabName != "AE11" && TabName != "AE12" && TabName != "WA03" && TabName != "WA04")
                    {

                        // Every table except AE11, AE12, WA03 and WA04 first queues a DELETE of
                        // existing YC records for this key that have no ablh/AAA010 match in the
                        // YV table named by the first two letters of TabName. Example: AF02 checks
                        // against YVAF. This statement is queued even when the kind has just
                        // become "s".
                        loSqlArray.Add("DELETE " + TabName + " FROM (SELECT * FROM YC" + TabName + " WHERE  " + lcaac010Where + " ablh='" + dr[TabName + "." + "ablh"] + "' AND " + TabName + "." + "AAA010='" + dr[TabName + "." + "AAA010"] + "'" + llDel + lcaac010Where1 + lcAACo27Where + ") " +
                                        TabName + " LEFT OUTER JOIN YV" + TabName.Substring(0, 2) + " ON " + TabName + ".ablh=YV" + TabName.Substring(0, 2) + ".ablh AND " + TabName + ".AAA010=YV" + TabName.Substring(0, 2) + ".AAA010 WHERE YV" + TabName.Substring(0, 2) + ".ablh IS NULL ");
                    }
                    #endregion
                }
                else
                {
                    #region insert
                    ///由于这些表生成的个人编号是最大+1，重报会导致个人编号后一个批次的数据对不上
                    ///应在上传最后选一个批次计数而不是这样暴力的替代
                    if (operkind != "d")
                    {
                        // When the key does not exist, anything other than a delete becomes an
                        // insert, so a "u" row with no existing record is inserted instead.
                        operkind = "i";
                    }
                    #endregion
                }
                // A row that will be inserted or skipped while its WC_OPERKIND says "d" aborts the
                // whole batch with a message; nothing is submitted.
                if ((operkind == "i" || operkind == "s") && dr["WC_OPERKIND"].ToString() == "d")
                {
                    fMessageBox.Show("个人编号为：" + dr["AAC001"].ToString() + "的登记编号在总库中不存在，请检查！");
                    bTran = false;
                    return;
                }
                #region  主表发送sql

                StringBuilder fields = new StringBuilder();
                StringBuilder fieldValues = new StringBuilder();
                StringBuilder fieldsDetail = new StringBuilder();
                StringBuilder fieldValuesDetail = new StringBuilder();
                // lcyhselect1 is the row filter with "{0}." and every "=" removed; it may be
                // extended below and is reshaped again before it is used in the UPDATE's WHERE.
                string lcyhselect1 = lcyhselect.Replace("{0}.", "").Replace("=", "");
                // Insert path. WA01 inserts are excluded here and fall into the update branch
                // below, which therefore handles "u" rows and WA01 "i" rows.
                if (operkind == "i" && TabName != "WA01")
                {
                    // When an IDHF column exists, it is left out of the statement. If fField
                    // equals the YCAF02 query text, AAC003, AAC119, AAC011, BAF010 and BAF011 are
                    // also left out.
                    bool hehf = dr.Table.Columns.Contains("IDHF");

                    foreach (DataColumn item2 in dr.Table.Columns)
                    {
                        if (hehf == true)
                        {
                            if (item2.ColumnName == "IDHF")
                            {
                                continue;
                            }
                            // This exclusion is nested inside the IDHF test, so it only applies to
                            // tables that also have an IDHF column.
                            if (fField == "SELECT * FROM YCAF02 WHERE AAC001=")
                            {
                                if (item2.ColumnName == "AAC003" || item2.ColumnName == "AAC119" || item2.ColumnName == "AAC011" || item2.ColumnName == "BAF010" || item2.ColumnName == "BAF011")
                                {
                                    continue;
                                }
                            }
                        }
                        // Qualified column names such as "AF02.AAC001" come from joined sources;
                        // columns of the target table lose their prefix, and columns of other
                        // tables keep their full name.
                        if (item2.ColumnName.Contains("."))
                        {
                            if (fields.Length > 0)
                            {
                                fields.Append(",");
                                fieldValues.Append(",");
                            }

                            // Example: with TabName "AF02", "AF02.AAC001" is written as "AAC001",
                            // while "AE03.AAE148" stays as written.
                            if (item2.ColumnName.Split('.')[0] == TabName)
                            {
                                fields.Append(item2.ColumnName.Split('.')[1]);
                            }
                            else
                            {
                                fields.Append(item2.ColumnName);
                            }

                            // Null values become SQL NULL, except in the case handled just below.
                            if (dr.IsNull(item2.ColumnName))
                            {
                                //防止用寄存器值错误更新保险信息
                                if (loViewModel.Sys.sfjyzc == "31" && TabName == "AE03" && string.IsNullOrEmpty(dr["kind"].ToString()))
                                {
                                    // When sfjyzc is "31", the table is AE03 and kind is empty,
                                    // these amount and period columns get 0 instead of NULL, so
                                    // null register values do not clear insurance data.
                                    if (item2.ColumnName == "AAE185" || item2.ColumnName == "AAE186" || item2.ColumnName == "AAE187" || item2.ColumnName == "AAE188" || item2.ColumnName == "AAE173" || item2.ColumnName == "AAE174" || item2.ColumnName == "AAE175" || item2.ColumnName == "AAE140" || item2.ColumnName == "AAE002" || item2.ColumnName == "AAE003" || item2.ColumnName == "AAE004")
                                    {
                                        fieldValues.Append("0");
                                    }
                                    else
                                    {
                                        fieldValues.Append("NULL");
                                    }
                                }
                                else
                                {

                                    fieldValues.Append("NULL");
                                }

                            }
                            else
                            {
                                // For qualified columns, quoting depends on the column's declared
                                // type: string columns are wrapped in single quotes, and all other
                                // values are appended as their text.
                                if (item2.DataType == Type.GetType("System.String"))
                                {
                                    fieldValues.Append("'" + dr[item2.ColumnName.Split('.')[0] + "." + item2.ColumnName.Split('.')[1]] + "'");
                                }
                                else
                                {
                                    fieldValues.Append(dr[item2.ColumnName.Split('.')[0] + "." + item2.ColumnName.Split('.')[1]]);
                                }
                            }
                        }
                        else
                        {
                            if (fields.Length > 0)
                            {
                                fields.Append(",");
                                fieldValues.Append(",");
                            }
                            fields.Append(item2.ColumnName);
                            if (dr.IsNull(item2.ColumnName))
                            {
                                fieldValues.Append("NULL");
                            }
                            else
                            {
                                // For unqualified columns, quoting depends on the runtime type of
                                // the value instead of the column type.
                                if (dr[item2.ColumnName] is string)
                                {
                                    // BAF155 has its single quotes doubled before being quoted,
                                    // and the doubled text is also written back into the row.
                                    if (item2.ColumnName == "BAF155")
                                    {
                                        dr[item2.ColumnName] = dr[item2.ColumnName].ToString().Replace("'", "''");
                                    }
                                    fieldValues.Append("'" + dr[item2.ColumnName] + "'");
                                }
                                else
                                {
                                    fieldValues.Append(dr[item2.ColumnName]);
                                }
                            }
                        }
                    }
                    switch (TabName)
                    {
                        case "WA03":
                        case "WA04":
                            break;
                        case "ACWA100":
                        case "ACWA200":
                        case "ACWA300":
                        case "ACWA400":
                        case "ACWA500":
                        case "ACWA600":
                        case "ACWA700":
                        case "ACWA1000":
                        case "ACWA1100":
                        case "ACWA2100":
                        case "ACWA3100":
                        case "ACWA4100":
                        case "ACWA1900":
                            lcyhselect1 += "aac001=" + dr[TabName + ".aac001"] + " AND";
                            break;
                        case "ACWA800":
                        case "ACWA810":
                            lcyhselect1 += "aac001=" + dr[TabName + ".aac001"] + " AND";
                            if (dt.Rows[i]["AAA027"].ToString() != "17002")
                            {
                                lcAACo27Where = " and aaa027<'17002'";
                            }
                            break;
                        default:
                            break;
                    }
                    // The Replace strips every "TabName." occurrence from both the column list and
                    // the value list, values included.
                    loSqlArray.Add("INSERT INTO " + TabName + " (" +
                        fields.ToString().Replace(TabName + ".", "") +
                        ") VALUES(" +
                        fieldValues.ToString().Replace(TabName + ".", "") + ")");

                    // Every column of the row, including ones left out of the statement, is
                    // appended to SqlCmdList as "name:value".
                    foreach (DataColumn item2 in dr.Table.Columns)
                    {
                        SqlCmdList.Add(item2.ColumnName + ":" + dr[item2.ColumnName]);
                    }
                }
                else if (operkind == "u" || operkind == "i")
                {
                    // Builds "column=value" pairs with the same exclusions, prefix handling and
                    // null rules as the insert path, for "u" rows and WA01 inserts.
                    bool hehf = dr.Table.Columns.Contains("IDHF");
                    foreach (DataColumn item2 in dr.Table.Columns)
                    {
                        if (hehf == true)
                        {
                            if (item2.ColumnName == "IDHF")
                            {
                                continue;
                            }
                            if (fField == "SELECT * FROM YCAF02 WHERE AAC001=")
                            {
                                if (item2.ColumnName == "AAC003" || item2.ColumnName == "AAC119" || item2.ColumnName == "AAC011" || item2.ColumnName == "BAF010" || item2.ColumnName == "BAF011")
                                {
                                    continue;
                                }
                            }
                        }
                        // Qualified columns are handled as in the insert path, but quoting here
                        // follows the runtime type of the value.
                        if (item2.ColumnName.Contains("."))
                        {
                            if (fieldValues.Length > 0)
                            {
                                fieldValues.Append(",");
                            }
                            if (item2.ColumnName.Split('.')[0] == TabName)
                            {
                                fieldValues.Append(item2.ColumnName.Split('.')[1]);
                            }
                            else
                            {
                                fieldValues.Append(item2.ColumnName);
                            }
                            fieldValues.Append("=");
                            if (dr.IsNull(item2.ColumnName))
                            {
                                //防止用寄存器值错误更新保险信息
                                if (loViewModel.Sys.sfjyzc == "31" && TabName == "AE03" && string.IsNullOrEmpty(dr["kind"].ToString()))
                                {
                                    if (item2.ColumnName == "AAE185" || item2.ColumnName == "AAE186" || item2.ColumnName == "AAE187" || item2.ColumnName == "AAE188" || item2.ColumnName == "AAE173" || item2.ColumnName == "AAE174" || item2.ColumnName == "AAE175" || item2.ColumnName == "AAE140" || item2.ColumnName == "AAE002" || item2.ColumnName == "AAE003" || item2.ColumnName == "AAE004")
                                    {
                                        fieldValues.Append("0");
                                    }
                                    else
                                    {
                                        fieldValues.Append("NULL");
                                    }
                                }
                                else
                                {

                                    fieldValues.Append("NULL");
                                }

                            }
                            else
                            {

                                // An unqualified string column's value is wrapped in quotes;
                                // non-string values are appended as their text.
                                if (dr[item2.ColumnName] is string)
                                {
                                    fieldValues.Append("'" + dr[item2.ColumnName.Split('.')[0] + "." + item2.ColumnName.Split('.')[1]] + "'");
                                }
                                else
                                {
                                    fieldValues.Append(dr[item2.ColumnName.Split('.')[0] + "." + item2.ColumnName.Split('.')[1]]);
                                }
                            }

                        }
                        else
                        {
                            if (fieldValues.Length > 0)
                            {
                                fieldValues.Append(",");
                            }
                            fieldValues.Append(item2.ColumnName);
                            fieldValues.Append("=");
                            if (dr.IsNull(item2.ColumnName))
                            {
                                fieldValues.Append("NULL");
                            }
                            else
                            {
                                if (dr[item2.ColumnName] is string)
                                {
                                    if (item2.ColumnName == "BAF155")
                                    {
                                        dr[item2.ColumnName] = dr[item2.ColumnName].ToString().Replace("'", "''");
                                    }
                                    fieldValues.Append("'" + dr[item2.ColumnName] + "'");
                                }
                                else
                                {
                                    fieldValues.Append(dr[item2.ColumnName]);
                                }
                            }

                        }
                    }

                    // When no row filter was set earlier, the key column is added here (aac001 or
                    // bac001 followed by " AND"); AE11, AE12, WA03 and WA04 add nothing and keep
                    // an empty filter.
                    if (lcyhselect1 == "")
                    {
                        switch (TabName)
                        {
                            case "AE11":
                            case "AE12":
                            case "WA03":
                            case "WA04":
                                break;
                            case "ACWA100":
                            case "ACWA200":
                            case "ACWA300":
                            case "ACWA400":
                            case "ACWA500":
                            case "ACWA600":
                            case "ACWA700":
                            case "ACWA1000":
                            case "ACWA1100":
                            case "ACWA2100":
                            case "ACWA3100":
                            case "ACWA4100":
                            case "ACWA1900":
                                lcyhselect1 += "aac001=" + dr[TabName + ".aac001"] + " AND";
                                break;
                            case "ACWA900":
                                lcyhselect1 += "bac001=" + dr[TabName + ".bac001"] + " AND";
                                break;
                            case "ACWA800":
                            case "ACWA810":
                                lcyhselect1 += "aac001=" + dr[TabName + ".aac001"] + " AND";
                                if (dr["AAA027"].ToString() != "17002")
                                {
                                    lcAACo27Where = " and aaa027<'17002'";
                                }
                                break;
                            default:
                                break;
                        }
                    }



                    // The UPDATE targets a subquery over the YC table limited by the key fragments
                    // and restrictions; the WHERE text is lcyhselect1 with parentheses and "AND"
                    // removed and each "=" turned into "=AC". Example: "aac001=42 AND" becomes
                    // "aac001=AC42 ".
                    loSqlArray.Add("UPDATE " + TabName + " SET " +
                        fieldValues.ToString().Replace(TabName + ".", "") + " FROM ( SELECT * FROM YC" + TabName + " WHERE " + lcaac010Where + " ablh='" + dr[TabName + "." + "ablh"] + "' AND " + TabName + "." + "AAA010='" + dr[TabName + "." + "AAA010"] + "'" + llDel + " " + lcaac010Where1 + lcAACo27Where + ") " + TabName + " WHERE " + lcyhselect1.Replace(")", "").Replace("(", "").Replace("AND", "").Replace("=", "=AC"));


                    // As in the insert path, every column value of the row is logged to
                    // SqlCmdList.
                    foreach (DataColumn item2 in dr.Table.Columns)
                    {
                        SqlCmdList.Add(item2.ColumnName + ":" + dr[item2.ColumnName]);
                    }
                }
                else if (operkind == "d")
                {

                    // AE11 and AE12 deletes whose own TabName.operkind column is not "d" emit an
                    // UPDATE of the matching record instead of a DELETE.
                    if ("AE11,AE12".IndexOf(TabName) > -1 && dr[TabName + ".operkind"].ToString() != "d")
                    {
                        bool hehf = dr.Table.Columns.Contains("IDHF");
                        foreach (DataColumn item2 in dr.Table.Columns)
                        {
                            if (hehf == true)
                            {
                                if (item2.ColumnName == "IDHF")
                                {
                                    continue;
                                }
                                if (fField == "SELECT * FROM YCAF02 WHERE AAC001=")
                                {
                                    if (item2.ColumnName == "AAC003" || item2.ColumnName == "AAC119" || item2.ColumnName == "AAC011" || item2.ColumnName == "BAF010" || item2.ColumnName == "BAF011")
                                    {
                                        continue;
                                    }
                                }
                            }
                            if (item2.ColumnName.Contains("."))
                            {
                                if (fieldValues.Length > 0)
                                {
                                    fieldValues.Append(",");
                                }
                                if (item2.ColumnName.Split('.')[0] == TabName)
                                {
                                    fieldValues.Append(item2.ColumnName.Split('.')[1]);
                                }
                                else
                                {
                                    fieldValues.Append(item2.ColumnName);
                                }
                                fieldValues.Append("=");
                                if (dr.IsNull(item2.ColumnName))
                                {
                                    //防止用寄存器值错误更新保险信息
                                    if (loViewModel.Sys.sfjyzc == "31" && TabName == "AE03")
                                    {
                                        // Unlike the insert and update paths, this null-to-0 rule
                                        // does not check whether kind is empty.
                                        if (item2.ColumnName == "AAE185" || item2.ColumnName == "AAE186" || item2.ColumnName == "AAE187" || item2.ColumnName == "AAE188" || item2.ColumnName == "AAE173" || item2.ColumnName == "AAE174" || item2.ColumnName == "AAE175" || item2.ColumnName == "AAE140" || item2.ColumnName == "AAE002" || item2.ColumnName == "AAE003" || item2.ColumnName == "AAE004")
                                        {
                                            fieldValues.Append("0");
                                        }
                                        else
                                        {
                                            fieldValues.Append("NULL");
                                        }
                                    }
                                    else
                                    {

                                        fieldValues.Append("NULL");
                                    }

                                }
                                else
                                {
                                    if (dr[item2.ColumnName] is string)
                                    {
                                        fieldValues.Append("'" + dr[item2.ColumnName.Split('.')[0] + "." + item2.ColumnName.Split('.')[1]] + "'");
                                    }
                                    else
                                    {
                                        fieldValues.Append(dr[item2.ColumnName.Split('.')[0] + "." + item2.ColumnName.Split('.')[1]]);
                                    }
                                }

                            }
                            else
                            {
                                if (fieldValues.Length > 0)
                                {
                                    fieldValues.Append(",");
                                }
                                fieldValues.Append(item2.ColumnName);
                                fieldValues.Append("=");
                                if (dr.IsNull(item2.ColumnName))
                                {
                                    fieldValues.Append("NULL");
                                }
                                else
                                {
                                    if (dr[item2.ColumnName] is string)
                                    {
                                        fieldValues.Append("'" + dr[item2.ColumnName] + "'");
                                    }
                                    else
                                    {
                                        fieldValues.Append(dr[item2.ColumnName]);
                                    }
                                }
                            }
                        }

                        // Same UPDATE shape as above, but the WHERE is built from the raw
                        // lcyhselect (the AAE334 or AAE372 filter) rather than lcyhselect1.
                        loSqlArray.Add("UPDATE " + TabName + " SET " +
                            fieldValues.ToString().Replace(TabName + ".", "") + " FROM ( SELECT * FROM YC" + TabName + " WHERE " + lcaac010Where + " ablh='" + dr[TabName + "." + "ablh"] + "' AND " + TabName + "." + "AAA010='" + dr[TabName + "." + "AAA010"] + "'" + llDel + " " + lcaac010Where1 + lcAACo27Where + ") " + TabName + " WHERE " + lcyhselect.Replace(")", "").Replace("(", "").Replace("AND", "").Replace("=", "=AC"));
                    }
                    else
                    {
                        #region 删除语句
                        // AE31 and AE20 rows whose own operkind is "d" only check that the record
                        // exists and abort if it does not; no DELETE statement is queued for them.
                        if ((TabName == "AE31" || TabName == "AE20") && dr[TabName + ".operkind"].ToString() == "d")
                        {
                            if (TabName == "AE20")
                            {
                                // The record is looked up by ablh plus the row's identifying
                                // columns; an empty string from GetValue2 counts as "not found".
                                string lSql = "select * from YCAE20 WHERE ABLH='" + dr["AE20.ABLH"] + "' AND AAE236='" + dr["AE20.AAE236"] + "' AND AAE237='" + dr["AE20.AAE237"] + "' AND W12='" + dr["AE20.W12"] + "'";
                                if (loViewModel.Sys.DBIsto.GetValue2(lSql) == "")
                                {
                                    MessageBoxEx.Show("数据库里确实此行数据，不能删除");
                                    bTran = false;
                                    return;
                                }

                            }
                            if (TabName == "AE31")
                            {
                                // The AE31 lookup uses ablh, BAE033, AAE031 and W13 from the row.
                                if (loViewModel.Sys.DBIsto.GetValue2("SELECT * FROM YCAE31 WHERE ABLH='" + dr["AE31.ABLH"] + "' AND BAE033='" + dr["AE31.BAE033"] + "' AND AAE031='" + dr["AE31.AAE031"] + "' AND W13='" + dr["AE31.W13"] + "'") == "")
                                {
                                    MessageBoxEx.Show("数据库里确实此行数据，不能删除");
                                    bTran = false;
                                    return;
                                }
                            }

                        }
                        else
                        {

                            // The DELETE joins the key-limited records with a second pass over the
                            // same YC table, filtered by the reshaped lcyhselect, on matching ablh
                            // and AAA010.
                            loSqlArray.Add("DELETE " + TabName + " FROM (SELECT * FROM YC" + TabName + " WHERE " + lcaac010Where + " ablh='" + dr[TabName + "." + "ablh"] + "' AND " + TabName + "." + "AAA010='" + dr[TabName + "." + "AAA010"] + "'" + llDel + lcaac010Where1 + lcAACo27Where + ") " + TabName + " JOIN (SELECT * FROM YC" + TabName + " WHERE " + lcyhselect.Replace(")", "").Replace("(", "").Replace("AND", "").Replace("=", "=AC") + ") " + TabName + "_1 ON " + TabName + ".ablh=" + TabName + "_1.ablh AND " + TabName + ".AAA010=" + TabName + "_1.AAA010");
                        }
                        #endregion
                    }
                }
                else if (operkind == "s")
                {
                    //记录已存在，不再重复写入
                }
                else
                {
                    //不会出现的情下
                    MessageBoxEx.Show("操作标志不正确！");
                    // Any other kind value aborts the batch, so only "i", "u", "d" and "s" can get
                    // through.
                    bTran = false;
                    return;
                }
                #endregion

                #region  明细表发送sql
                // Detail work runs after the main statement for every row that got this far,
                // whatever its kind, except where a case checks the kind itself.
                switch (TabName)
                {
                    #region test
                    case "AE33":


                        // The loop runs once for each row counted in YWAA06, and each pass fetches
                        // a row with the same query.
                        int ytskCount = loViewModel.Sys.DBIsto.GetValue1("select count(*) from YWAA06");
                        for (int j = 0; j < ytskCount; j++)
                        {
                            // The fetched row's columns, except baa027, become an INSERT INTO
                            // AE13.
                            DataRow dr2 = loViewModel.Sys.DBIsto.GetDataRow("select * from YWAA06");
                            fieldsDetail.Clear();
                            fieldValuesDetail.Clear();
                            foreach (DataColumn item2 in dr2.Table.Columns)
                            {
                                // baa027 is left out of the column and value lists.
                                if (item2.ColumnName == "baa027")
                                {
                                    continue;
                                }
                                if (fieldsDetail.Length > 0)
                                {
                                    fieldsDetail.Append(",");
                                    fieldValuesDetail.Append(",");
                                }

                                fieldsDetail.Append(item2.ColumnName);

                                if (dr2.IsNull(item2.ColumnName))
                                {

                                    fieldValuesDetail.Append("NULL");
                                }
                                else
                                {
                                    if (item2.DataType == Type.GetType("System.String"))
                                    {
                                        fieldValuesDetail.Append("'" + dr2[item2.ColumnName] + "'");
                                    }
                                    else
                                    {
                                        fieldValuesDetail.Append(dr2[item2.ColumnName]);
                                    }
                                }

                            }
                            // Any "AE13." prefix is stripped from the columns and values before
                            // the statement is queued.
                            loSqlArray.Add("INSERT INTO AE13 (" +
                           fieldsDetail.ToString().Replace("AE13.", "") +
                           ") VALUES(" +
                           fieldValuesDetail.ToString().Replace("AE13.", "") + ")");

                        }

                        break;
                    #endregion

                    case "AE20":
                        // AE20 rows bring their own YCAE26 detail rows through DataRowEx; each one
                        // is copied into AE21.
                        foreach (DataRow dr1 in dr.DataRowEx().YCAE26().Rows)
                        {
                            switch (operkind)
                            {
                                // Only inserts copy detail rows; updates and deletes add nothing
                                // for AE21.
                                case "i":
                                    fieldsDetail.Clear();
                                    fieldValuesDetail.Clear();
                                    bool hehf2 = dr1.Table.Columns.Contains("IDHF");
                                    foreach (DataColumn item2 in dr1.Table.Columns)
                                    {
                                        if (hehf2 == true)
                                        {
                                            // BKC003 is also left out here, but only when the
                                            // detail table has an IDHF column.
                                            if (item2.ColumnName == "IDHF" || item2.ColumnName == "BKC003")
                                            {
                                                continue;
                                            }
                                            if (fField == "SELECT * FROM YCAF02 WHERE AAC001=")
                                            {
                                                if (item2.ColumnName == "AAC003" || item2.ColumnName == "AAC119" || item2.ColumnName == "AAC011" || item2.ColumnName == "BAF010" || item2.ColumnName == "BAF011")
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        if (fieldsDetail.Length > 0)
                                        {
                                            fieldsDetail.Append(",");
                                            fieldValuesDetail.Append(",");
                                        }

                                        fieldsDetail.Append(item2.ColumnName);

                                        if (dr1.IsNull(item2.ColumnName))
                                        {

                                            fieldValuesDetail.Append("NULL");
                                        }
                                        else
                                        {
                                            if (item2.DataType == Type.GetType("System.String"))
                                            {
                                                fieldValuesDetail.Append("'" + dr1[item2.ColumnName] + "'");
                                            }
                                            else
                                            {
                                                fieldValuesDetail.Append(dr1[item2.ColumnName]);
                                            }
                                        }

                                    }
                                    // The AE21 insert is queued after the AE20 main statement, so
                                    // it runs after it in the submitted batch.
                                    loSqlArray.Add("INSERT INTO AE21 (" +
                                       fieldsDetail.ToString().Replace("AE21.", "") +
                                       ") VALUES(" +
                                       fieldValuesDetail.ToString().Replace("AE21.", "") + ")");
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    case "AJ30":
                        // AJ30 work goes through the AJ31 helper instead of loSqlArray; its
                        // queries use the global FinalValue.AAA010_Value rather than the row's
                        // AAA010.
                        foreach (DataRow dr21 in loViewModel.AJ31.AJ31_26(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString()).Rows)
                        {
                            // Set returns the row index that every later AJ31 call for this BAJ035
                            // needs, so it must come first.
                            int liRow = loViewModel.AJ31.Set(dr21["BAJ035"].ToString());
                            loViewModel.AJ31.Update(liRow, dr21["BAJ035"].ToString());
                            foreach (DataRow dr5 in loViewModel.AJ31.AJ31_29(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString(), dr21["BAJ035"].ToString()).Rows)
                            {
                                loViewModel.AJ31.Update3(liRow, dr5["aaj136"].ToString(), dr5["aaj129"].ToString(), dr5["aaj130"].ToString(), dr5["aaj131"].ToString(), dr5["yyje"].ToString());
                            }
                        }
                        break;
                    case "AJ60":
                        // AJ60 and AJ61 run the same sequence through the AJ61 helper: Set,
                        // Update, then Update1, Update2 with Update3 or Update4, and Update5 for
                        // each group of detail rows.
                        foreach (DataRow dr21 in loViewModel.AJ61.AJ61_26(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString()).Rows)
                        {
                            int liRow = loViewModel.AJ61.Set(dr21["BAJ058"].ToString());
                            loViewModel.AJ61.Update(liRow, dr21["BAJ058"].ToString());
                            foreach (DataRow dr31 in loViewModel.AJ61.AJ61_27(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString(), dr21["BAJ058"].ToString()).Rows)
                            {
                                loViewModel.AJ61.Update1(liRow, dr31["aaj061"].ToString());
                            }
                            foreach (DataRow dr41 in loViewModel.AJ61.AJ61_28(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString(), dr21["BAJ058"].ToString()).Rows)
                            {
                                loViewModel.AJ61.Update2(liRow, dr41["aaj062"].ToString(), dr41["aaj063"].ToString(), dr41["aaj064"].ToString(), dr41["aaj065"].ToString(), dr41["aaj066"].ToString());
                                if (IsCodeVersionBefore(loViewModel.Sys.CODE_Version, "10.0.1.0"))
                                {
                                    loViewModel.AJ61.Update3(liRow, dr41["aaj062"].ToString(), dr41["aaj063"].ToString(), dr41["aaj064"].ToString(), dr41["aaj065"].ToString(), dr41["aaj066"].ToString());
                                }
                                else
                                {
                                    loViewModel.AJ61.Update4(liRow, dr41["aaj062"].ToString(), dr41["aaj063"].ToString(), dr41["aaj064"].ToString(), dr41["aaj065"].ToString(), dr41["aaj066"].ToString());
                                }
                            }
                            // Update5 gets the aaj068 to aaj071 and baj003 values of each matching
                            // detail row, using the same liRow.
                            foreach (DataRow dr51 in loViewModel.AJ61.AJ61_29(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString(), dr21["BAJ058"].ToString()).Rows)
                            {
                                loViewModel.AJ61.Update5(liRow, dr51["aaj068"].ToString(), dr51["aaj069"].ToString(), dr51["aaj070"].ToString(), dr51["aaj071"].ToString(), dr51["baj003"].ToString());
                            }
                        }
                        break;
                    case "AJ61":
                        // Same sequence as AJ60, repeated for AJ61.
                        foreach (DataRow dr21 in loViewModel.AJ61.AJ61_26(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString()).Rows)
                        {
                            int liRow = loViewModel.AJ61.Set(dr21["BAJ058"].ToString());
                            loViewModel.AJ61.Update(liRow, dr21["BAJ058"].ToString());
                            foreach (DataRow dr31 in loViewModel.AJ61.AJ61_27(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString(), dr21["BAJ058"].ToString()).Rows)
                            {
                                loViewModel.AJ61.Update1(liRow, dr31["aaj061"].ToString());
                            }
                            foreach (DataRow dr41 in loViewModel.AJ61.AJ61_28(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString(), dr21["BAJ058"].ToString()).Rows)
                            {
                                loViewModel.AJ61.Update2(liRow, dr41["aaj062"].ToString(), dr41["aaj063"].ToString(), dr41["aaj064"].ToString(), dr41["aaj065"].ToString(), dr41["aaj066"].ToString());
                                if (IsCodeVersionBefore(loViewModel.Sys.CODE_Version, "10.0.1.0"))
                                {
                                    loViewModel.AJ61.Update3(liRow, dr41["aaj062"].ToString(), dr41["aaj063"].ToString(), dr41["aaj064"].ToString(), dr41["aaj065"].ToString(), dr41["aaj066"].ToString());
                                }
                                else
                                {
                                    loViewModel.AJ61.Update4(liRow, dr41["aaj062"].ToString(), dr41["aaj063"].ToString(), dr41["aaj064"].ToString(), dr41["aaj065"].ToString(), dr41["aaj066"].ToString());
                                }
                            }
                            foreach (DataRow dr51 in loViewModel.AJ61.AJ61_29(dr["ablh"].ToString(), FinalValue.AAA010_Value, dr["aac001"].ToString(), dr21["BAJ058"].ToString()).Rows)
                            {
                                loViewModel.AJ61.Update5(liRow, dr51["aaj068"].ToString(), dr51["aaj069"].ToString(), dr51["aaj070"].ToString(), dr51["aaj071"].ToString(), dr51["baj003"].ToString());
                            }
                        }
                        break;
                    default:
                        break;
                }
                #endregion
                #endregion
            }
            // symskCount is the number of distinct persons in the table, with AF02 limited to
            // AAA027 below '21002'. It is read before the collected statements are submitted.
            symskCount = loViewModel.Sys.DBIsto.GetValue1("SELECT COUNT(DISTINCT(AAC001)) FROM " + TabName + (TabName == "AF02" ? " WHERE AAA027<'21002'" : ""));
            bool orTran = false;
            // All statements go out in one call to YL when it exists, otherwise to Sys; its
            // boolean result becomes bTran.
            if (loViewModel.YL != null)
                orTran = loViewModel.YL.Get_Sql_Query(loSqlArray);
            else
                orTran = loViewModel.Sys.Get_Sql_Query(loSqlArray);
            // bTran reflects only the submission result here; every earlier failure returned
            // before reaching this point.
            bTran = orTran;
        }

        /// <summary>
        /// Returns true when version is earlier than target.
        /// </summary>
        private static bool IsCodeVersionBefore(string version, string target)
        {
            Version current;
            if (Version.TryParse(version, out current))
                return current < new Version(target);
            // Unparsable text falls back to a culture-sensitive string comparison. A null version
            // reaches CompareTo and throws a NullReferenceException.
            return version.CompareTo(target) < 0;
        }

        #endregion
    }
}
