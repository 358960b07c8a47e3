/*
 * Builds and runs SQL for the monthly export-goods checks: it counts and lists rows for a
 * declaration month (sb_ym), returns update statements as strings for callers to run, and decides
 * whether today falls inside an export check window. Caller values placed inside quotes pass
 * through ToSqlLiteral first. All queries go through the shared dataOperate object, and each
 * DataSet read here is disposed in a finally block once its first row has been read. The two
 * not-in-cmdy methods run the same three queries and the same matching pass, then differ only in
 * whether they count or list the unmatched declaration rows.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 查询货物出口检查任务
        /// </summary>
        /// <returns></returns>
        public IList<T> SelectHwckXxbqCount<T>(string sb_ym)
        {
            // Keeps rows with lx='0' and both hwck flags set to '1', newest id first, and maps
            // them onto T.
            string sql = string.Format(@"select * from xxbq_qd where lx='0' and hwck_gz='1' and hwck_kz='1' and sb_ym='{0}' order by id desc", ToSqlLiteral(sb_ym));
            return dataOperate.QueryData<T>(sql);
        }
        public DataSet SelectHwckXxbqCount_New(string sb_ym)
        {
            return null;
        }
        /// <summary>
        /// 查询智能审单上报数据
        /// </summary>
        /// <returns></returns>
        public IList<T> SelectHwckSbData<T>(string sb_ym)
        {
            // Only these five columns are selected, so they are the only values available for
            // mapping onto T.
            string sql = string.Format(@"select bh,sb_no,sb_zt,lc_zt,isqr from sbqd_new where sb_ym='{0}'", ToSqlLiteral(sb_ym));
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 生成更新出口修改日志单号的语句
        /// </summary>
        /// <returns></returns>
        public string Update_Order_sbno(string tabName,string sb_no, string id, string idValue)
        {
            // The statement is only built, not executed; tabName and the key column name go in as
            // written, and only the two values are escaped, e.g. ("t","a'b","id","5") gives update
            // t set sb_no='a''b' where id='5'.
            string sql = string.Format("update {0} set sb_no='{1}' where {2}='{3}'", tabName, ToSqlLiteral(sb_no), id, ToSqlLiteral(idValue));
            return sql;
        }


        /// <summary>
        /// 生成更新(清单申报)出口修改日志单号的语句
        /// </summary>
        /// <returns></returns>
        public string Update_OrderQksm_sbno(string tabName, string sb_no, string id, string idValue)
        {
            // Same shape as Update_Order_sbno, but the column set is qksm_sbno.
            string sql = string.Format("update {0} set qksm_sbno='{1}' where {2}='{3}'", tabName, ToSqlLiteral(sb_no), id, ToSqlLiteral(idValue));
            return sql;
        }

        /// <summary>
        /// 判断当前日期是否处于出口审核期间
        /// </summary>
        /// <returns></returns>
        public bool IsWithinCheckPeriod()
        {
            // Any exception inside, such as a date string that Convert.ToDateTime cannot parse,
            // makes the method return false.
            try
            {
                string nowdate = DateTime.Now.ToString("yyyyMMdd");//当前日期
                // Holds the same yyyyMMdd text as nowdate and is used only to find today's row by
                // sbrq.
                string nowtime = DateTime.Now.ToString("yyyyMMdd");
                string ksrq = string.Empty;//开始日期
                string jsrq = string.Empty;//结束日期

                #region 检查是否到上报时间
                string sql_y = string.Format("select DLSB_FSSJ,ksrq,jsrq from {0} where sbrq='{1}'", "t_Card_UnCheckReportSpan", nowtime);
                DataSet dt_y = (DataSet)dataOperate.Query(sql_y);
                try
                {
                    if (dt_y != null && dt_y.Tables.Count != 0 && dt_y.Tables[0].Rows.Count != 0)
                    {
                        // Only a DLSB_FSSJ value of "1" opens this window; eight-digit yyyyMMdd
                        // numbers order the same way as the dates, and both ends are inclusive.
                        if (dt_y.Tables[0].Rows[0]["DLSB_FSSJ"].ToString().ToUpper() == "1")
                        {
                            ksrq = Convert.ToDateTime(dt_y.Tables[0].Rows[0]["ksrq"]).ToString("yyyyMMdd");
                            jsrq = Convert.ToDateTime(dt_y.Tables[0].Rows[0]["jsrq"]).ToString("yyyyMMdd");
                            if (ConvertHelper.ToInt(nowdate) >= ConvertHelper.ToInt(ksrq) && ConvertHelper.ToInt(nowdate) <= ConvertHelper.ToInt(jsrq))
                            {
                                // A hit here returns at once, so the system switch below is
                                // consulted only when this table gives no answer.
                                return true;
                            }
                        }
                    }
                }
                finally
                {
                    if (dt_y != null)
                    {
                        dt_y.Dispose();
                    }
                }
                #endregion

                string hwcksb = string.Empty;
                string hwckshks = string.Empty;
                string hwckshjs = string.Empty;
                Dictionary<string, string> hwck;
                // Getsys_kz always adds all three keys, so these indexers do not throw for a
                // missing key.
                hwck = Getsys_kz("out");
                hwcksb = hwck["kzkg"];
                hwckshks = hwck["ksrq"];
                hwckshjs = hwck["jsrq"];

                bool sfyx = false;
                // bool.TryParse accepts "true" or "false" in any case; a value such as "1" fails
                // to parse and leaves sfyx false.
                bool.TryParse(hwcksb, out sfyx);

                bool pdresult = false;

                if (sfyx)//货物出口是否有效
                {
                    // Here jsrq receives the start date and ksrq the end date, so the test below
                    // still reads start <= today <= end. When Getsys_kz found no row, the start
                    // date is empty, Convert.ToDateTime throws, and the catch returns false.
                    jsrq = Convert.ToDateTime(hwckshks).ToString("yyyyMMdd");//审核开始日期
                    ksrq = Convert.ToDateTime(hwckshjs).ToString("yyyyMMdd");//审核结束日期

                    if (ConvertHelper.ToInt(nowdate) >= ConvertHelper.ToInt(jsrq) && ConvertHelper.ToInt(nowdate) <= ConvertHelper.ToInt(ksrq))
                    {
                        pdresult = true;
                    }
                }

                return pdresult;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 获取系统开关
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> Getsys_kz(string kzlx)
        {
            // Returns a dictionary with the keys kzkg, ksrq and jsrq, read from the first
            // SYS_CONFIG row matched for the given kind.
            Dictionary<string, string> dt = new Dictionary<string, string>();

            string kzkg = string.Empty;//控制开关
            string ksrq = string.Empty;//开始日期
            string jsrq = string.Empty;//结束日期

            string sqlHd = @"select csnr from SYS_CONFIG where csid='aefa1409-cc3d-4945-8938-818c99a5b9f2' and copid='31'";
            // The default query picks the row whose conValue equals the kind passed in.
            string sql = @" select kzkg,ksrq,jsrq from SYS_CONFIG where CSID='9fb8e8e8-4ef9-4a19-b676-b0ff036f2336' and copid='31' and kjlx='YCSB_KZ_Date' and conValue='" + ToSqlLiteral(kzlx) + "'";
            // "cy" and "bt" share one fixed config row and ignore conValue.
            if (kzlx == "cy" || kzlx == "bt")
                sql = @"select kzkg,ksrq,jsrq from SYS_CONFIG where CSID='bd6ef7c9-cdf4-4528-aa97-649bcfec8eb1' and copid='31'";

            if (kzlx == "out")
            {
                string nowdate = DateTime.Now.ToString("yyyyMMdd");
                // In "'today' between csnr and 'today'" the upper bound is always met, so a row
                // matches only when csnr <= today as a string comparison.
                sql = @"select kzkg,ksrq,jsrq from SYS_CONFIG where CSID='fc92d258-6456-4b67-9189-39e681150cac' and copid='31'
                        and '" + nowdate + "' between csnr and '" + nowdate + "'";
            }

            // Only the kind-specific query is sent, and only the first table's first row is read.
            DataSet ds = dataOperate.Query(sql);

            try
            {
                // Only the first row is used when several match.
                if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                {
                    kzkg = ds.Tables[0].Rows[0]["kzkg"].ToString();//控制开关
                    ksrq = ds.Tables[0].Rows[0]["ksrq"].ToString();//开始日期
                    jsrq = ds.Tables[0].Rows[0]["jsrq"].ToString();//结束日期
                }
                else
                {
                    // With no matching row the switch defaults to "true" with empty dates.
                    kzkg = "true";
                    ksrq = "";
                    jsrq = "";
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }

            // All three keys are added on both paths.
            dt.Add("kzkg", kzkg);
            dt.Add("ksrq", ksrq);
            dt.Add("jsrq", jsrq);


            return dt;
        }

        /// <summary>
        /// 查询货物出口审核表的申报数据条数
        /// </summary>
        /// <returns></returns>
        public int IsExistCkBnsh(string sb_ym)
        {
            string sql = null;


            object obj = null;
            sql = string.Format(@"select count(1) cr from hwcksb_info where sb_ym='{0}'", ToSqlLiteral(sb_ym));
            // The count is read from the column aliased cr.
            obj = dataOperate.QueryScalar<int>("cr", sql);
            if (obj == null)
            {
                return 0;
            }

            return ConvertHelper.ToInt(obj.ToString());
        }

        /// <summary>
        /// 查询货物出口审核表的申报数据
        /// </summary>
        /// <returns></returns>
        public IList<DetailEntities.SC.hwcksb_info> IsExistCkBnshInfo(string sb_ym)
        {
            string sql = string.Format(@"select * from hwcksb_info where sb_ym='{0}'", ToSqlLiteral(sb_ym));
            return dataOperate.QueryData<DetailEntities.SC.hwcksb_info>(sql);
        }

        /// <summary>
        /// 获取被退单的出口数据条数
        /// </summary>
        /// <param name="sb_ym">上报月份</param>
        /// <returns></returns>
        public int GetTgbsCount(string sb_ym)
        {
            // Counts returned-declaration rows for the month with cjlx='0'.
            string sql = string.Format(@"select count(1) cr from tgbs_info where sb_ym='{0}' and cjlx='0'", ToSqlLiteral(sb_ym));
            return dataOperate.QueryScalar<int>("cr", sql);
        }
        /// <summary>
        /// 获取未备案商品归类（已归类但是未备案的）
        /// </summary>
        /// <returns></returns>
        public int SelectNotInCmdyCmcode(string sb_ym)
        {
            // Rows are ordered by ddrq and then by id descending; the order does not change the
            // count returned.
            string sql = @"select * from sbqd_new where sb_ym='" + ToSqlLiteral(sb_ym) + "' order by ddrq,id desc";

            List<DetailEntities.WM.ExportDetailDeclarationEntity> lsb_no = new List<DetailEntities.WM.ExportDetailDeclarationEntity>(dataOperate.QueryData<DetailEntities.WM.ExportDetailDeclarationEntity>(sql));
            // With no declarations for the month, none of the other queries run.
            if (lsb_no.Count < 1)
            {
                return 0;
            }

            // The earliest and latest ddrq values bound the CommodityUsed window; style 120 with
            // varchar(10) yields yyyy-mm-dd, so lastdate is compared by day only.
            string maxtime = Convert.ToDateTime(lsb_no.Max(p => p.ddrq)).ToString("yyyyMMdd");
            string mintime = Convert.ToDateTime(lsb_no.Min(p => p.ddrq)).ToString("yyyyMMdd");
            
            //已归类的
            sql = @"select cmcode from CommodityUsed where convert(varchar(10),lastdate,120) between CONVERT(varchar(10), convert(datetime,'"
                        +mintime + "'),120) and CONVERT(varchar(10), convert(datetime,'" + maxtime + "'),120)";
            
            // These are the codes counted as already classified within the date window.
            List<Entities.CommodityCode> lcli = new List<Entities.CommodityCode>(dataOperate.QueryData<Entities.CommodityCode>(sql));

            List<string> lcmcode = new List<string>();

            //未备案的
            sql = @"select distinct cm_code from cmdy_info where sb_ym ='" + ToSqlLiteral(sb_ym) + "' order by cm_code";
            // These are the codes already present in cmdy_info for the same month.
            List<DetailEntities.WM.cmdy_info> lcmcd = new List<DetailEntities.WM.cmdy_info>(dataOperate.QueryData<DetailEntities.WM.cmdy_info>(sql));

            foreach (var item in lsb_no)
            {
                // A declaration row is counted only when its cmcode is missing from both lists.
                var items = lcli.Where(q => q.cmcode == item.cmcode);
                if (items.Count() == 0)
                {
                    var listcm = lcmcd.Where(q => q.cm_code == item.cmcode);
                    if (listcm.Count() == 0)
                    {
                        // Codes are not de-duplicated, so three rows sharing one unmatched code
                        // add 3 to the result.
                        lcmcode.Add(item.cmcode);
                    }
                }
            }

            return lcmcode.Count();
        }

        /// <summary>
        /// 获取未备案商品归类明细（已归类但是未备案的）
        /// </summary>
        public List<DetailEntities.SC.hwcksb_info> SelectNotInCmdyCmcodeInfo(string sb_ym)
        {
            // Returns an empty list, not null, when the month has no declarations.
            List<DetailEntities.SC.hwcksb_info> dt = new List<DetailEntities.SC.hwcksb_info>();
            string sql = @"select * from sbqd_new where sb_ym='" + ToSqlLiteral(sb_ym) + "' order by ddrq,id desc";

            List<DetailEntities.WM.ExportDetailDeclarationEntity> lsb_no = new List<DetailEntities.WM.ExportDetailDeclarationEntity>(dataOperate.QueryData<DetailEntities.WM.ExportDetailDeclarationEntity>(sql));
            if (lsb_no.Count < 1)
            {
                return dt;
            }

            // Same day-level window as in SelectNotInCmdyCmcode, taken from the earliest and
            // latest ddrq.
            string maxtime = Convert.ToDateTime(lsb_no.Max(p => p.ddrq)).ToString("yyyyMMdd");
            string mintime = Convert.ToDateTime(lsb_no.Min(p => p.ddrq)).ToString("yyyyMMdd");

            //已归类的
            sql = @"select cmcode from CommodityUsed where convert(varchar(10),lastdate,120) between CONVERT(varchar(10), convert(datetime,'"
                        + mintime + "'),120) and CONVERT(varchar(10), convert(datetime,'" + maxtime + "'),120)";

            List<Entities.CommodityCode> lcli = new List<Entities.CommodityCode>(dataOperate.QueryData<Entities.CommodityCode>(sql));

            //未备案的
            sql = @"select distinct cm_code from cmdy_info where sb_ym ='" + ToSqlLiteral(sb_ym) + "' order by cm_code";
            List<DetailEntities.WM.cmdy_info> lcmcd = new List<DetailEntities.WM.cmdy_info>(dataOperate.QueryData<DetailEntities.WM.cmdy_info>(sql));
            
            foreach (var item in lsb_no)
            {
                // Uses the same two-list test as SelectNotInCmdyCmcode, so this list's length
                // matches that method's count for the same data.
                var items = lcli.Where(q => q.cmcode == item.cmcode);
                if (items.Count() == 0)
                {
                    var listcm = lcmcd.Where(q => q.cm_code == item.cmcode);
                    if (listcm.Count() == 0)
                    {
                        // Only bgd_no, sb_no, dlzm_no and cmcode are copied; the other fields keep
                        // their defaults.
                        DetailEntities.SC.hwcksb_info info = new DetailEntities.SC.hwcksb_info();
                        info.bgd_no = item.bgd_no;
                        info.sb_no = item.sb_no;
                        info.dlzm_no = item.dlzm_no;
                        info.cmcode = item.cmcode;
                        dt.Add(info);
                    }
                }
            }
            return dt;
        }

       
        /// <summary>
        /// 获取被退单的出口数据
        /// </summary>
        /// <param name="sb_ym">上报月份</param>
        /// <returns></returns>
        public IList<T> SelectTgbsCJData<T>(string sb_ym)
        {
            // Returns the same rows that GetTgbsCount counts, ordered by id.
            string sql = string.Format(@"select * from tgbs_info where sb_ym='{0}' and cjlx='0' order by id", ToSqlLiteral(sb_ym));
            return dataOperate.QueryData<T>(sql);
        }
        
        /// <summary>
        /// 获取被退单并且已经重新生成待审核的数据条数
        /// </summary>
        /// <param name="sb_ym">上报月份</param>
        /// <returns></returns>
        public int GetHwckCount(string sb_ym)
        {
            string sql = string.Format(@"select count(1) cr from tgbs_info where sb_ym='{0}' and cjlx='0'", ToSqlLiteral(sb_ym));
            // Applies the same filter as GetTgbsCount, so both return the same number for the same
            // month.
            return dataOperate.QueryScalar<int>("cr", sql);
        }

        private static string ToSqlLiteral(string value)
        {
            // Doubles each single quote so the value stays inside the quoted literal, e.g. a'b
            // becomes a''b; null stays null and becomes empty text when formatted into the query.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
