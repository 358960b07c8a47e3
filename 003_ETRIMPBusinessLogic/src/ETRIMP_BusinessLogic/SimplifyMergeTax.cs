/*
 * Works out the pair of rates, sl and tsl, for a commodity line by checking its dates against a
 * rate table cached from the database. It also builds SQL text, looks up code names and table
 * names, and reads a risk list through the interface library. The static constructor creates the
 * shared DataOperate and InterfaceClassLibrary instances, so they exist before any member runs.
 * The rate table (jbscmcode) and the invoice list (Fpcmcode) are loaded on first read and kept
 * until their setters replace them; Get_tz_slSC and Get_tz_slWM read these caches, and Get_tz_slWM
 * calls Get_data_info to fill in a missing departure date. AddLink and AddValueLink filter the
 * columns of one DataTable by the same rules, so their outputs line up column for column.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Entities;
using Entities.MatchingDocuments;
using EvmeBex;
using System.Data;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ETRIMP_BusinessLogic
{
    public static partial class SimplifyMergeTax
    {
        /// <summary>
        /// Runs once, before the first use of any static member. dataOperate must be set here
        /// because both cached properties and every query helper use it. TransitionDeadline is
        /// readonly, so it can only be assigned here or where it is declared.
        /// </summary>
        static SimplifyMergeTax()
        {
            interfaceOperate = new InterfaceClassLibrary();
            TransitionDeadline = CommonFunctions.ToDateTime("2017-12-01");
            dataOperate = new DataOperate();
        }

        /// <summary>
        /// Public and writable; GetRiskInfo calls whichever instance this holds at the time of the
        /// call.
        /// </summary>
        public static InterfaceClassLibrary interfaceOperate;
        // CA key control shared by the declaration logic's key checks (011/037 DeclarationDataLogic Crypt_CheckKey); the Cryp_Ctl stand-in reports no device.
        public static Cryp_Ctl.CryptCtl cryptCtl;
        //20171201 加计抵减过渡期截止日期
        public static readonly DateTime TransitionDeadline;
        /// <summary>
        /// The single query helper behind the cached properties, Get_data_info, FeedBackYwlxYY and
        /// IsManufacturingOrForeignTrade.
        /// </summary>
        private static readonly DataOperate dataOperate;

        #region 静态属性
        /// <summary>
        /// Null means not loaded yet or the last load failed; while it stays null, every read of
        /// jbscmcode tries the load again.
        /// </summary>
        static IList<JbsCmcode> jbsCmcodeCache;
        /// <summary>
        /// Rate table rows, each with a cmcode, a st_date to end_date period and two rate pairs
        /// (zssl/tsl and tzzssl/tztsl). On a load error the exception is logged and null is
        /// returned, so a following Where call in either rate lookup throws ArgumentNullException.
        /// Assigning null forces a reload on the next read.
        /// </summary>
        public static IList<JbsCmcode> jbscmcode
        {
            get
            {
                if (jbsCmcodeCache == null)
                {
                    try
                    {
                        jbsCmcodeCache = dataOperate.QueryData<JbsCmcode>("cmcode!=null");
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "简易计税商品表");
                    }
                }
                return jbsCmcodeCache;
            }
            set { jbsCmcodeCache = value; }
        }

        static IList<Invoice> invoiceCache;
        /// <summary>
        /// Invoice list, cached the same way as jbscmcode; Get_tz_slWM looks up an invoice here and
        /// takes its sl.
        /// </summary>
        public static IList<Invoice> Fpcmcode
        {
            get
            {
                if (invoiceCache == null)
                {
                    try
                    {
                        invoiceCache = dataOperate.QueryData<Invoice>("fp_dm!=null");
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "简易计税商品表");
                    }
                }
                return invoiceCache;
            }
            set { invoiceCache = value; }
        }
        #endregion
        #region CUSTOM_CODE
        /// <summary>
        /// Returns the rates of the first table row for tz_cmcode whose period contains lj_date, or
        /// the sl and tsl passed in when lj_date is empty or no period contains it. The result
        /// always holds exactly the keys sl and tsl. Example: a matching row with zssl "13" and tsl
        /// "9" gives sl "13", tsl "9", whatever was passed in.
        /// </summary>
        public  static Dictionary<string, string> Get_tz_slSC(string tz_cmcode, string sl, string tsl, string lj_date)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(lj_date))
            {
                result.Add("sl", sl);
                result.Add("tsl", tsl);
                return result;
            }
            DateTime d_lj_date = CommonFunctions.ToDateTime(lj_date);
            // Both period bounds are inclusive, so a departure on end_date itself still matches.
            IEnumerable<JbsCmcode> myItems = jbscmcode
                .Where(t => t.cmcode == tz_cmcode && t.st_date <= d_lj_date && d_lj_date <= t.end_date);
            if (myItems.Any())
            {
                string zssl = myItems.First().zssl;
                string rebateRate = myItems.First().tsl;
                DateTime stDate = myItems.First().st_date;
                DateTime endDate = myItems.First().end_date;
                // This repeats the period test of the filter above, so for a row that passed the
                // filter this branch is always the one taken.
                if (stDate.CompareTo(d_lj_date) <= 0 && endDate.CompareTo(d_lj_date) >= 0)
                {
                    result.Add("sl", zssl);
                    result.Add("tsl", rebateRate);
                }
                else
                {
                    result.Add("sl", sl);
                    result.Add("tsl", tsl);
                }
            }
            else
            {
                result.Add("sl", sl);
                result.Add("tsl", tsl);
            }
            return result;
        }
        /// <summary>
        /// 获取商品的征收率和退税率,注意：税率表中可能存在同一个商品在不同时间有不同的征收率
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> Get_tz_slWM(string tabName, string cmcode, string tz_cmcode, string ldlp_no, string sl, string tsl, string kp_date, string lj_date, string tsjh_KeyName, string tsjh_KeyValue, decimal fpSl, string zyfp)
        {
            // Every path returns exactly the keys sl and tsl. Where no rule applies, the sl and
            // tsl passed in come back unchanged, so they act as the default. The rules look at
            // kp_date, the departure date lj_date, the invoice rate fpSl, and how many table rows
            // exist for tz_cmcode.
            Dictionary<string, string> result = new Dictionary<string, string>();
            // Without kp_date none of the date rules can be tested, so the inputs are returned.
            if (string.IsNullOrEmpty(kp_date))
            {
                result.Add("sl", sl);
                result.Add("tsl", tsl);
                return result;
            }
            // A missing lj_date is filled in only for tzd rows, from the dates Get_data_info
            // reads; for any other table the inputs are returned.
            if (string.IsNullOrEmpty(lj_date))
            {
                if ("tzd".Equals(tabName))
                {
                    // Rows are read in the order the query writes them: row 0 is the latest
                    // CK_Date and row 1 the latest bd_first_date from ldlp_po_ck for this ldlp_no
                    // and cmcode.
                    DataTable dtInfo = Get_data_info(ldlp_no,cmcode,tsjh_KeyName,tsjh_KeyValue);
                    // Each MAX without GROUP BY yields one row even when nothing matches, so
                    // Rows[1] exists. A NULL maximum reads as "" because DBNull.ToString() is
                    // empty.
                    string dw = dtInfo.Rows[1]["CK_Date"].ToString();
                    if (!"".Equals(dw))
                    {
                        DateTime bm = System.Convert.ToDateTime(kp_date);
                        // kp_date becomes the later of itself and dw. For example, a kp_date
                        // earlier than dw is replaced by dw, so every later rule treats dw as
                        // kp_date.
                        kp_date = bm.CompareTo(System.Convert.ToDateTime(dw)) > 0 ? kp_date : dw;
                    }
                    lj_date = dtInfo.Rows[0]["CK_Date"].ToString();
                    if ("".Equals(lj_date))
                    {
                        result.Add("sl", sl);
                        result.Add("tsl", tsl);
                        return result;
                    } 
                    //20171201 加计抵减过渡期截止日期
                    if (System.Convert.ToDateTime(lj_date).CompareTo(SimplifyMergeTax.TransitionDeadline) > 0)
                    {
                        result.Add("sl", sl);
                        result.Add("tsl", tsl);
                        return result;
                    }
                }
                else
                {
                    result.Add("sl", sl);
                    result.Add("tsl", tsl);
                    return result;
                }
            }


            // Stays false when zyfp is empty, and fpSl is then used as passed. It turns true only
            // when zyfp names an invoice that is not in Fpcmcode.
            bool isNotAssociatedInvoice = false;
            if (!string.IsNullOrEmpty(zyfp))
            {
                // zyfp is compared with fp_dm and fp_no joined with no separator. A match replaces
                // fpSl with that invoice's sl.
                IEnumerable<Invoice> arrInvoice = Fpcmcode.Where(t => (t.fp_dm+ t.fp_no).Equals(zyfp));
                if (arrInvoice.Any())
                {
                    fpSl = arrInvoice.First().sl;
                }
                else
                {
                    isNotAssociatedInvoice = true;
                }
            }
            if(!isNotAssociatedInvoice)
            {
                // For a linked or absent invoice with rate 17, issued before d2017_10_01 and
                // departing before a third fixed date, the inputs are kept. The == compares
                // decimals by value, so 17.00 also matches.
                if (System.Convert.ToDateTime(lj_date) < CommonFunctions.ToDateTime("2018-01-01") && System.Convert.ToDateTime(kp_date) < CommonFunctions.ToDateTime("2017-10-01")
                && fpSl == 17)
                {
                    result.Add("sl", sl);
                    result.Add("tsl", tsl);
                    return result;
                }
            }
            //税率表中匹配开票日期与离境日期处于征收率开始日期结束日期与退税率开始结束日期之间的数据（离境日期一定大于开票日期）
            IEnumerable<JbsCmcode> myItems = jbscmcode
                .Where(i => i.cmcode == tz_cmcode);

            // Convert.ToDateTime throws FormatException for text that is not a date, and the
            // exception reaches the caller.
            DateTime lj_date2 = System.Convert.ToDateTime(lj_date);
            // Unlike Get_tz_slSC, this takes every row for tz_cmcode regardless of dates. Only one
            // or two rows are handled; zero or more than two rows fall through to the final return
            // with the inputs.
            if (myItems.Any())
            {
                DateTime st_date = myItems.First().st_date;
                DateTime end_date = myItems.First().end_date;
                DateTime kp_date2 = System.Convert.ToDateTime(kp_date);
                var count = myItems.Count();
                DateTime d2017_10_01 = System.Convert.ToDateTime("2017-10-01");
                DateTime d2017_10_01b = System.Convert.ToDateTime("2017-10-01");
                // The earlier cut-off is d2017_10_01 and the later one is d2017_12_01, which holds
                // the same value as TransitionDeadline.
                DateTime d2017_12_01 = System.Convert.ToDateTime("2017-12-01");
                if (count == 1)
                {
                    // With a linked or absent invoice, the zssl of the single row picks the
                    // cut-off: "17" uses the earlier one, "13" and "11" the later one. On or
                    // before the cut-off both rates become fpSl. After it, sl is fpSl and tsl is
                    // the fixed value of that branch. Any other zssl falls through to the final
                    // return with the inputs.
                    if (isNotAssociatedInvoice==false)
                    {
                        if (myItems.First().zssl == "17")
                        {
                            if (lj_date2 <= d2017_10_01)
                            {
                                // decimal.ToString keeps the scale, so an fpSl holding 13.00 is
                                // written as "13.00".
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", fpSl.ToString());
                                return result;
                            }
                            if (lj_date2 > d2017_10_01)
                            {
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", "13");
                                return result;
                            }
                        }
                        else if (myItems.First().zssl == "13")
                        {
                            if (lj_date2 <= d2017_12_01)
                            {
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", fpSl.ToString());
                                return result;
                            }
                            if (lj_date2 > d2017_12_01)
                            {
                                // Example: zssl "13", fpSl 16 and a departure after the later
                                // cut-off give sl "16" and tsl "11".
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", "11");
                                return result;
                            }
                        }
                        else if (myItems.First().zssl == "11")
                        {
                            if (lj_date2 <= d2017_12_01)
                            {
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", fpSl.ToString());
                                return result;
                            }
                            if (lj_date2 > d2017_12_01)
                            {
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", "16");
                                return result;
                            }
                        }
                    }
                    else
                    {
                        // Without a linked invoice, the row's own period decides. The blocks below
                        // run in sequence and may reassign sl and tsl; when none of them returns,
                        // the final return hands back the values assigned last. A departure before
                        // the period with kp_date on or after st_date takes tzzssl/tztsl, and when
                        // st_date is not after end_date neither later block matches, so those
                        // rates are returned.
                        if (lj_date2.CompareTo(st_date) < 0)
                        {
                            if (kp_date2.CompareTo(st_date) < 0)
                            {
                                result.Add("sl", sl);
                                result.Add("tsl", tsl);
                                return result;
                            }
                            else
                            {
                                sl = myItems.First().tzzssl;
                                tsl = myItems.First().tztsl;
                            }
                        }
                        // Example: period S to E, kp_date before S and lj_date between S and E
                        // give the row's zssl and tsl through the final return. A kp_date inside
                        // the period returns the inputs.
                        if (lj_date2.CompareTo(st_date) >= 0 && lj_date2.CompareTo(end_date) <= 0)
                        {
                            if (kp_date2.CompareTo(st_date) < 0)
                            {
                                sl = myItems.First().zssl;
                                tsl = myItems.First().tsl;
                            }
                            else
                            {
                                result.Add("sl", sl);
                                result.Add("tsl", tsl);
                                return result;
                            }
                        }
                        if (lj_date2.CompareTo(end_date) > 0)//离境日期大于结束日期
                        {
                            result.Add("sl", sl);
                            result.Add("tsl", tsl);
                            return result;
                        }
                    }
                }
                else if (count == 2)
                {
                    // Here only fpSl and the input tsl are used; the rows' own rates are not read.
                    // Up to the later cut-off both rates are fpSl. After it, tsl is fpSl when the
                    // input tsl, converted by CommonFunctions.ToDecimal, is above fpSl, and "11"
                    // otherwise.
                    if (isNotAssociatedInvoice==false)
                    {
                        if (lj_date2 <= d2017_10_01)
                        {
                            result.Add("sl", fpSl.ToString());
                            result.Add("tsl", fpSl.ToString());
                            return result;
                        }
                        if (lj_date2 > d2017_10_01 && lj_date2 < d2017_10_01b)
                        {

                            if ((CommonFunctions.ToDecimal(tsl)) > fpSl)
                            {
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", fpSl.ToString());
                                return result;
                            }
                            else
                            {
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", tsl);
                                return result;
                            }

                        }
                        if (lj_date2 >= d2017_10_01b && lj_date2 <= d2017_12_01)
                        {
                            result.Add("sl", fpSl.ToString());
                            result.Add("tsl", fpSl.ToString());
                            return result;
                        }
                        if (lj_date2 > d2017_12_01)
                        {
                            // Example: input tsl "17" and fpSl 16 give "16" for both. Input tsl
                            // "13" and fpSl 16 give sl "16" and tsl "11".
                            if ((CommonFunctions.ToDecimal(tsl)) > fpSl)
                            {
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", fpSl.ToString());
                                return result;
                            }
                            else
                            {
                                result.Add("sl", fpSl.ToString());
                                result.Add("tsl", "11");
                                return result;
                            }

                        }
                    }
                    else
                    {
                        // First() and Last() are the two rows in cache order, read as the first
                        // and second periods. st_date and end_date bound the first period;
                        // end_date2 holds the second period's start and end_date3 its end. As in
                        // the one-row case, each block may reassign sl and tsl for the blocks
                        // after it.
                        DateTime end_date2 = myItems.Last().st_date;
                        DateTime end_date3 = myItems.Last().end_date;
                        if (lj_date2.CompareTo(st_date) < 0)//离境日期小于开始日期                        
                        {
                            if (kp_date2.CompareTo(st_date) < 0) //开票日期小于开始日期
                            {
                                result.Add("sl", sl);
                                result.Add("tsl", tsl);
                                return result;
                            }
                            else //开票日期大于开始日期小于截止日期
                            if (kp_date2.CompareTo(st_date) >= 0 && kp_date2.CompareTo(end_date2) < 0)
                            {
                                sl = myItems.First().tzzssl;
                                tsl = myItems.First().tztsl;
                            }
                            else //开票日期大于截止日期
                            {
                                sl = myItems.Last().tzzssl;
                                tsl = myItems.Last().tztsl;
                            }
                        }
                        // Departure within the first period: a kp_date before it takes the first
                        // row's zssl/tsl. A kp_date inside it keeps the inputs. A kp_date from the
                        // second period's start on takes the second row's tzzssl/tztsl.
                        if (lj_date2.CompareTo(st_date) >= 0 && lj_date2.CompareTo(end_date) <= 0) //离境日期介于开始日期与截止日期之间
                        {
                            if (kp_date2.CompareTo(st_date) < 0) //开票日期小于开始日期
                            {
                                sl = myItems.First().zssl;
                                tsl = myItems.First().tsl;
                            }
                            else
                            {
                                if (kp_date2.CompareTo(st_date) >= 0 && kp_date2.CompareTo(end_date2) < 0)
                                {
                                    result.Add("sl", sl);
                                    result.Add("tsl", tsl);
                                    return result;
                                }
                                else
                                {
                                    sl = myItems.Last().tzzssl;
                                    tsl = myItems.Last().tztsl;
                                }
                            }

                        }
                        // Reached only when no earlier block applied, so sl and tsl still hold the
                        // inputs here. A kp_date before the second start returns them; otherwise
                        // the second row's tzzssl/tztsl are chosen and returned by the else below.
                        if (lj_date2.CompareTo(end_date) > 0 && lj_date2.CompareTo(end_date2) < 0)//离境日期大于截止日期小于第二次开始日期
                        {
                            if (kp_date2.CompareTo(end_date2) < 0)
                            {
                                result.Add("sl", sl);
                                result.Add("tsl", tsl);
                                return result;
                            }
                            else
                            {
                                sl = myItems.Last().tzzssl;
                                tsl = myItems.Last().tztsl;
                            }
                        }
                        // This if/else ends the branch. A departure outside the second period
                        // returns whatever sl and tsl hold now, including rates chosen above.
                        // Example: lj_date before st_date and kp_date in the first period return
                        // the first row's tzzssl/tztsl. Inside the second period, a kp_date before
                        // its start takes the second row's zssl/tsl.
                        if (lj_date2.CompareTo(end_date2) >= 0 && lj_date2.CompareTo(end_date3) <= 0) //离境日期介于第二次开始日期与截止日期之间
                        {
                            if (kp_date2.CompareTo(end_date2) < 0) //开票日期小于第二次开始日期
                            {
                                sl = myItems.Last().zssl;
                                tsl = myItems.Last().tsl;
                            }
                            else //开票日期大于第二次开始日期小于第二次截止日期
                            {
                                result.Add("sl", sl);
                                result.Add("tsl", tsl);
                                return result;
                            }
                        }
                        else
                        {
                            result.Add("sl", sl);
                            result.Add("tsl", tsl);
                            return result;
                        }
                    }
                }
            }
            // Reached when no branch returned; sl and tsl are either the inputs or rates chosen by
            // a block above.
            result.Add("sl", sl);
            result.Add("tsl", tsl);
            return result;
        }

        #region
        /// <summary>
        /// Builds one query of four single-value rows: the latest CK_Date and the latest
        /// bd_first_date from ldlp_po_ck for ldlp_no and cmcode, then the same two values from tzd.
        /// The tzd rows are matched on declaration_no instead of ldlp_no and filtered by the column
        /// named in tsjh_KeyName. Values pass through SqlValue, but tsjh_KeyName is inserted as
        /// written, so it must be a column name. Returns the first table of the result.
        /// </summary>
        public static DataTable Get_data_info(string ldlp_no,string cmcode,string tsjh_KeyName,string tsjh_KeyValue)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("SELECT CK_Date FROM (");
            sql.AppendLine("SELECT");
            sql.AppendLine("    MAX(CK_Date) AS CK_Date");
            sql.AppendLine("FROM ldlp_po_ck");
            sql.AppendLine("WHERE");
            sql.AppendLine("   ldlp_no='" + SqlValue(ldlp_no) + "' AND cmcode1='" + SqlValue(cmcode) + "'");
            sql.AppendLine("UNION ALL");
            sql.AppendLine("SELECT MAX(bd_first_date) AS CK_Date FROM ldlp_po_ck");
            sql.AppendLine("WHERE");
            sql.AppendLine("   ldlp_no='" + SqlValue(ldlp_no) + "' AND cmcode1='" + SqlValue(cmcode) + "'");
            sql.AppendLine(") t1");
            sql.AppendLine("UNION ALL");
            sql.AppendLine("SELECT CK_Date FROM (");
            sql.AppendLine("SELECT");
            sql.AppendLine("    MAX(CK_Date) AS CK_Date");
            sql.AppendLine("FROM tzd");
            sql.AppendLine("WHERE");
            sql.AppendLine("   " + tsjh_KeyName + "='" + SqlValue(tsjh_KeyValue) + "'");
            sql.AppendLine("   AND declaration_no='" + SqlValue(ldlp_no) + "' AND cmcode1='" + SqlValue(cmcode) + "'");
            sql.AppendLine("UNION ALL");
            sql.AppendLine("SELECT MAX(bd_first_date) AS CK_Date FROM tzd");
            sql.AppendLine("WHERE");
            sql.AppendLine("   " + tsjh_KeyName + "='" + SqlValue(tsjh_KeyValue) + "'");
            sql.AppendLine("   AND declaration_no='" + SqlValue(ldlp_no) + "' AND cmcode1='" + SqlValue(cmcode) + "'");
            sql.AppendLine(") t2");

            return dataOperate.Query(sql.ToString()).Tables[0];
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside its quoted literal, e.g. a'b
        /// becomes a''b. A null comes back as null, and string concatenation then writes nothing,
        /// so the literal becomes ''.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #endregion

        /// <summary>
        /// 获取企业风险指数
        /// </summary>
        /// <returns></returns>
        public static List<Entities.SC.RiskControlEnttities.risk_fxxx> GetRiskInfo(List<string> list)
        {
            // Expects a JSON object whose success field reads as a boolean and whose message field
            // holds an object with a jcxx array of risk_fxxx records. A false success returns null
            // without logging. Any exception, such as a missing field dereferenced as null or
            // malformed JSON, is logged and also gives null.
            try
            {
                string result = interfaceOperate.GetRiskInfo(false, list);
                JObject obj = JObject.Parse(result);
                if (Convert.ToBoolean(obj["success"].ToString()))
                {
                    // message is turned into text and parsed again; ToString yields JSON text
                    // whether message is a nested object or a string holding one.
                    JObject obj2 = JObject.Parse(obj["message"].ToString());
                    List<Entities.SC.RiskControlEnttities.risk_fxxx> riskList = JsonConvert.DeserializeObject<List<Entities.SC.RiskControlEnttities.risk_fxxx>>(obj2["jcxx"].ToString());
                    return riskList;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取企业风险指数");
                return null;
            }
        }

        #region
        /// <summary>
        /// Produces the column-list part of an insert: names joined by commas, closed with ")
        /// VALUES (". SEQNO, read-only columns and columns whose Caption contains + or - are
        /// skipped; Caption defaults to ColumnName, so such a name is skipped too. Example: columns
        /// SEQNO, A (string) and B (int) give "A,B) VALUES (", and AddValueLink on a row with A "x"
        /// and B empty gives "^x^,0)".
        /// </summary>
        public static string AddLink(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dt.Columns.Count; i++)//循环列
            {
                if (dt.Columns[i].ColumnName == "SEQNO" || dt.Columns[i].ReadOnly)
                {
                    continue;
                }
                if (dt.Columns[i].Caption.IndexOf("+") >= 0 || dt.Columns[i].Caption.IndexOf("-") != -1)
                {
                    continue;
                }
                if (sb.Length != 0)
                    sb.Append("," + dt.Columns[i].ColumnName);
                else
                    sb.Append(dt.Columns[i].ColumnName);
            }
            sb.Append(") VALUES (");
            return sb.ToString();
        }
        #endregion

        #region
        /// <summary>
        /// Writes one row's values in column order, each formatted by its column's DataType. The
        /// skip rules must stay identical to AddLink's, or the values shift against the column
        /// list.
        /// </summary>
        public static string AddValueLink(DataRow dr)
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt = dr.Table;
            for (int i = 0; i < dt.Columns.Count; i++)//循环列
            {
                if (dt.Columns[i].ColumnName == "SEQNO" || dt.Columns[i].ReadOnly)
                {
                    continue;
                }
                if (dt.Columns[i].Caption.IndexOf("+") >= 0 || dt.Columns[i].Caption.IndexOf("-") != -1)
                {
                    continue;
                }
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                // Strings are trimmed, passed through CommonFunctions.Replace and wrapped in ^
                // instead of single quotes.
                if (dt.Columns[i].DataType == typeof(string))
                {
                    sb.Append("^" + CommonFunctions.Replace(dr[i].ToString().Trim()) + "^");
                    continue;
                }
                if (dt.Columns[i].DataType == typeof(int) ||
                    dt.Columns[i].DataType == typeof(long) ||
                    dt.Columns[i].DataType == typeof(decimal))
                {
                    // DBNull.ToString() is "", so a null in a numeric column is written as 0.
                    if (dr[i].ToString() == "")
                        sb.Append("0");
                    else
                        sb.Append(dr[i].ToString());
                    continue;
                }
                if (dt.Columns[i].DataType == typeof(DateTime))
                {
                    string value = dr[i].ToString().Trim();
                    // Empty values, the placeholder value tested here and any date in that
                    // placeholder's year are written as the SQL literal null. Other dates are
                    // written as ^yyyy-MM-dd^, which drops the time of day.
                    if (value == "" || value == "1899-12-30")
                    {
                        sb.Append("null");
                        continue;
                    }
                    DateTime dtmp = System.Convert.ToDateTime(value);
                    if (dtmp.Year == 1899)
                        sb.Append("null");
                    else
                        sb.Append("^" + System.Convert.ToDateTime(dr[i].ToString()).ToString("yyyy-MM-dd") + "^");
                    continue;
                }
                if (dt.Columns[i].DataType == typeof(bool))
                {
                    sb.Append(CommonFunctions.BoolToStr(dr[i].ToString()));
                    continue;
                }
                // Any other type, such as double, is appended as its plain ToString text.
                sb.Append(dr[i].ToString());
            }
            // Closes the parenthesis that AddLink's output opens.
            sb.Append(")");
            return sb.ToString();
        }
        #endregion

        #region

        /// <summary>
        /// Joins a fixed command prefix, keyName, the separator ',', keyValue and a closing quote.
        /// With keyName "a" and keyValue "b", the text after the prefix is a','b'. The method only
        /// builds this text and runs nothing.
        /// </summary>
        public static string Upd_tshz_lj(string keyValue, string keyName)
        {
            string[] strSQLAl = new string[5];
            strSQLAl[0] = "分元流程还元 Update_tshzTO|'";
            strSQLAl[1] = keyName;
            strSQLAl[2] = "','";
            strSQLAl[3] = keyValue;
            strSQLAl[4] = "'";
            string strSQL = string.Concat(strSQLAl);

            return strSQL;
        }

        /// <summary>
        /// 疑点反馈处理: the statement that writes the handling text of a doubtful point (one feedback code of
        /// one declaration month) into its feedback rows (shyd_fk.处理结果). Its first-commit callers (014 and 034
        /// WinDoubtHandingViewModel) collect the texts for one batch, so the values go beside it (008 WithValues).
        /// </summary>
        public static string FeedBackDispose(string ydcode, string result, string sbym)
        {
            // Null arguments are passed as "", so a null sbym matches only rows whose sb_ym is the
            // empty string.
            return DataOperationFunctions.WithValues("update shyd_fk set 处理结果=? where ydcode=? and sb_ym=?", result ?? "", ydcode ?? "", sbym ?? "");
        }

        /// <summary>
        /// 底单打印地址: the print-data path (GlobalSystemParam.GDPrintUrl) with the session token in its {0} slot,
        /// as ExemptionTaxViewModel.GetGDUrlPrint builds it; the caller adds the server address.
        /// </summary>
        public static string CreatUrl()
        {
            // A null GDPrintUrl gives "", and a pattern without {0} leaves the token out.
            return string.Format(GlobalSystemParam.GDPrintUrl ?? "", GlobalSystemParam.Token);
        }

        /// <summary>
        /// 疑点业务类型: the name of this doubtful-point code in the code table (T_TYCODE, the dic_id lists
        /// GetYdcodeShydfk reads), "" when none.
        /// </summary>
        public static string FeedBackYwlxYY(string ydcode)
        {
            // ydcode is passed as a query parameter. Only rows flagged D='Y' in the three listed
            // dic_id groups count, and when several match, the first row returned wins.
            DataSet ds = dataOperate.SqlQuery("select name from T_TYCODE where dic_id in ('PUBLIC_DM097','PUBLIC_DM054','WM_DM138') and D='Y' and code=?",
                new[] { ydcode ?? "" });
            object name = ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0] : null;
            return name == null || name == DBNull.Value ? string.Empty : name.ToString();
        }
        #endregion

        #region

        /// <summary>
        /// The table of an entity: for AllOperate the risk-control tables; for the other types the certificate
        /// entities of 029 (the table each one's edit dialog saves to, as the dialog names it). An unknown class name
        /// throws KeyNotFoundException. The batch modify of 029 names no type: its certificate tables.
        /// </summary>
        public static string GetTableNameFromEntity(string ClassName, CommonEnum.XtHelperType type = CommonEnum.XtHelperType.Table)
        {
            Dictionary<string, string> tableNames = new Dictionary<string, string>();

            if (type == CommonEnum.XtHelperType.AllOperate)
            {
                if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.I)
                {
                    Dictionary<string, string> _StypenareExp = new Dictionary<string, string>();
                    _StypenareExp.Add("Ck_JourC", "t_ck_journey");
                    _StypenareExp.Add("risk_zh_cd", "zh_cd");
                    _StypenareExp.Add("risk_dbsrjh_i", "c_cmcode");
                    _StypenareExp.Add("risk_mzcfjl_i", "ldlp_no");
                    _StypenareExp.Add("T_qykjhy_dazhb", "qykjhy_dazhb");
                    _StypenareExp.Add("risk_shxx_zhtl", "shxx_zhtl");
                    _StypenareExp.Add("token_ry_status", "bgy");
                    _StypenareExp.Add("risk_ysncsrj", "threat_id");
                    _StypenareExp.Add("yydj_tzd_i", "cert_no");
                    _StypenareExp.Add("T_TP_BM_i", "sr_no");
                    _StypenareExp.Add("risk_yc_log_i", "yc_log");
                    _StypenareExp.Add("risk_szhgsrj_i", "szhgsrj");
                    _StypenareExp.Add("tzd_i", "tzd_seqno");
                    tableNames = _StypenareExp;
                }
                else
                {
                    Dictionary<string, string> STypenare = new Dictionary<string, string>();
                    STypenare.Add("T_From_New", "T_From_New");
                    STypenare.Add("T_Jbs_CustomsNo", "T_Jbs_CustomsNo");
                    STypenare.Add("T_Jbs_CustomsTariff", "c_cmcode");
                    STypenare.Add("risk_lddn", "ldlp_no");
                    STypenare.Add("risk_xg_log", "xg_log");
                    STypenare.Add("risk_yc_ys", "yc_ys");
                    STypenare.Add("risk_zk", "threat_id");
                    STypenare.Add("tzd", "tz_seqno");
                    STypenare.Add("yydj_tzd", "cert_no");
                    STypenare.Add("T_TP_BM", "sr_no");
                    STypenare.Add("risk_yc_log", "yc_log");
                    STypenare.Add("risk_szhgsrj", "szhgsrj");
                    tableNames = STypenare;
                }
            }
            else
            {
                // Example: GetTableNameFromEntity("tgbs_info") returns "tgbs", while "Ck_JourC"
                // with the default type is not in this map and throws.
                tableNames.Add("ProcessingOfMaterialsExemptionCertificateEntity", "t_sc_lljgmszmsq");
                tableNames.Add("ProcessingOfMaterialsExemptionCertificateToWriteOffEntity", "etr_lljgms_sphx_sc");
                tableNames.Add("ReturnShipmentBackTaxesCertificateEntity", "WM_ReturnShipmentBackTaxesCertificate");
                tableNames.Add("EntrustExportCertificateEntity", "SCWtckInfo");
                tableNames.Add("DelegateExportCertificateEntity", "WM_ETDELEGATE_EXPORT_CERTIFICATE");
                tableNames.Add("ExportGoodsToDomesticSalesCertificateEntity", "ExportGoodsToDomesticSalesCertificate");
                tableNames.Add("DeclarationOfTaxExemptionForExportCigarettesEntity", "scjyhx_info_wm");
                tableNames.Add("DutyFreePurchaseCigarettesEntity", "WM_DutyFreePurchaseCigarettes");
                tableNames.Add("ckts_sb_wmqyjljgmymszmsqb", "ckts_sb_wmqyjljgmymszmsqb");
                tableNames.Add("ckts_sb_lljgmymshxzmsqb", "ckts_sb_lljgmymshxzmsqb");
                tableNames.Add("tgbs_info", "tgbs");
                tableNames.Add("wtck_info", "sc_wtck_info");
                tableNames.Add("kjdl_info", "kjdl_info");
                tableNames.Add("jyhx_info", "jyhx_info");
                tableNames.Add("zyjy_info", "zyjy_info");
            }

            return tableNames[ClassName];
        }
        #endregion

        #region
        /// <summary>
        /// 获取出口企业类型：制造企业返回true，外贸企业返回false
        /// </summary>
        /// <returns></returns>
        public static string IsManufacturingOrForeignTrade(string path = "")
        {
            // Runs the fixed query text as a scalar: through GetDataScalar when path is empty,
            // otherwise through DataScalar_L with path and GlobalSystemParam.LocalBaseName.
            object value;
            string querySql;
            querySql = "ceshi2";
            if (string.IsNullOrEmpty(path))
            {
                value = dataOperate.GetDataScalar(querySql);
            }
            else
            {
                value = dataOperate.DataScalar_L(path, GlobalSystemParam.LocalBaseName, querySql);
            }
            // The result is a string, not a bool: "" for no value or an empty one, "false" when
            // the value equals the literal tested below, and "true" for any other value, so an
            // unexpected value counts as true.
            if (value == null)
            {
                return "";
            }
            else
            {
                if (value.ToString().Length == 0)
                {
                    return "";
                }
                else
                {
                    if (value.ToString().Equals("外贸企业"))
                        return "false";
                    else
                        return "true";
                }
            }
        }
        #endregion
    }

}
