/*
 * Reads and writes report rows by building SQL text and passing it to the shared dataOperate
 * helper. SelectNsbData queries tshzinfo_sb by period, the nsb_info overload of InsertNsbInfo
 * writes one row into that table, and the push_msg overload writes one push_msg row per message as
 * a single batch. GetNsbData works out the previous period from the entity's own period and fills
 * prior totals from several period lookups, with fallbacks. It then computes balances and a rate
 * from the entity's own figures. Text values have single quotes doubled before they are embedded,
 * and both insert methods return 0 if anything throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Entities;
using EvmeBex;
using DetailEntities.SC;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Data;
using System.Data.SqlClient;
using CryptoUtilities;


namespace DradaZo
{
    /// <summary>
    /// 智能报备数据校验操作类
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {

        /// <summary>
        /// 根据时间 查询数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>       
        public IList<T> SelectNsbData<T>(string sb_ym)
        {
            // A null period becomes an empty string, and each quote is doubled so the value stays
            // inside the quoted literal.
            string querySql = string.Format(@"select * from tshzinfo_sb where sb_ym='{0}'", (sb_ym ?? string.Empty).Replace("'", "''"));
            return dataOperate.QueryData<T>(querySql);
        }

        /// <summary>
        /// 保存 nsb_info 
        /// </summary>
        /// <param name="_nsbEntity"></param>
        /// <returns></returns>       
        public int InsertNsbInfo(nsb_info _nsbEntity)
        {
            try
            {
                // The period is escaped once here and reused both in the leading text and as the
                // second inserted value.
                string sbYm = (GetSbYm(_nsbEntity) ?? string.Empty).Replace("'", "''");
                StringBuilder sb = new StringBuilder();
                // The leading text built from CryptoHelpers.DecryptString pieces and the period
                // goes into the same SQL string ahead of the insert, so one ExecuteSql call runs
                // both.
                sb.Append(CryptoHelpers.DecryptString(392688) + sbYm + CryptoHelpers.DecryptString(26024));
                sb.Append(@"insert into tshzinfo_sb");
                // These two pieces supply the column list, so the order of the values appended
                // below must match it.
                sb.Append(CryptoHelpers.DecryptString(392768));
                sb.Append(CryptoHelpers.DecryptString(392796));
                sb.Append(@" values(");
                sb.AppendFormat(@"'{0}'", System.Guid.NewGuid().ToString(CryptoHelpers.DecryptString(28594)));
                sb.AppendFormat(@",'{0}'", sbYm);
                // Numeric getter results are appended without quotes, so their string form becomes
                // a bare SQL value.
                sb.AppendFormat(@",{0}", GetBm(_nsbEntity));
                sb.AppendFormat(@",{0}", GetGe(_nsbEntity));
                sb.AppendFormat(@",{0}", GetCz(_nsbEntity));
                sb.AppendFormat(@",{0}", GetKf(_nsbEntity));
                sb.AppendFormat(@",{0}", GetSbTotal(_nsbEntity));
                sb.AppendFormat(@",{0}", GetGt(_nsbEntity));
                sb.AppendFormat(@",{0}", GetGr(_nsbEntity));
                sb.AppendFormat(@",{0}", GetMf(_nsbEntity));
                sb.AppendFormat(@",{0}", GetQg(_nsbEntity));
                sb.AppendFormat(@",{0}", GetQn(_nsbEntity));
                sb.AppendFormat(@",{0}", GetSbNd(_nsbEntity));
                sb.AppendFormat(@",{0}", GetSbYd(_nsbEntity));
                sb.AppendFormat(@",{0}", GetKm(_nsbEntity));
                sb.AppendFormat(@",{0}", GetOther(_nsbEntity));
                // Only this text field is quoted; a null value becomes an empty string before its
                // quotes are doubled.
                sb.AppendFormat(@",'{0}'", (GetDr(_nsbEntity) ?? "").Replace("'", "''"));
                sb.Append(@",null");
                sb.Append(@")");
                return dataOperate.ExecuteSql(sb.ToString());
            }
            catch (Exception ex)
            {
                
                // Any exception, including one from a getter or the database, ends in a 0 return
                // and no row is reported as written.
                return 0;
            }

        }


        /// <summary>
        /// 保存 push_msg 
        /// </summary>
        /// <param name="msgList"></param>
        /// <returns></returns>       
        public int InsertNsbInfo(List<push_msg> msgList)
        {
            try
            {
                // One insert statement is collected per message, and all of them are handed over
                // together to ExcuteSql.
                List<string> list = new List<string>();
                foreach (var msg in msgList)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(@"insert into push_msg");
                    sb.Append(@"(msg_ID");
                    sb.Append(@",msg_no");
                    sb.Append(@",title");
                    sb.Append(@",content");
                    sb.Append(@",address");
                    sb.Append(@",area_code");
                    sb.Append(@",level");
                    sb.Append(@",AddTime");

                    sb.Append(@")");

                    sb.Append(@" values(");
                    sb.AppendFormat(@"'{0}'", System.Guid.NewGuid().ToString(CryptoHelpers.DecryptString(28594)));
                    sb.AppendFormat(@",'{0}'", EscapeSqlLiteralText(msg.msgNo));
                    sb.AppendFormat(@",'{0}'", EscapeSqlLiteralText(msg.title));
                    // Unlike the other fields, content is not passed through EscapeSqlLiteralText,
                    // so a null content throws here and the catch returns 0 for the whole batch.
                    sb.AppendFormat(@",'{0}'", msg.content.Replace("'", "''"));
                    sb.AppendFormat(@",'{0}'", EscapeSqlLiteralText(msg.address));
                    sb.AppendFormat(@",'{0}'", EscapeSqlLiteralText(msg.areaCode));
                    sb.AppendFormat(@",'{0}'", EscapeSqlLiteralText(msg.level));
                    // A null or empty AddTime is written as SQL null rather than as an empty
                    // string.
                    if (string.IsNullOrEmpty(msg.AddTime))
                        sb.AppendFormat(@",null");
                    else
                        sb.AppendFormat(@",'{0}'", EscapeSqlLiteralText(msg.AddTime));

                    sb.Append(@")");
                    list.Add(sb.ToString());        
                }
                return dataOperate.ExcuteSql(list);
            }
            catch (Exception e)
            {

                return 0; 
            }

        }

        private static string EscapeSqlLiteralText(object value)
        {
            // Convert.ToString turns a null object into an empty string, so a missing field is
            // stored as '' instead of throwing.
            return Convert.ToString(value).Replace("'", "''");
        }

      

        /// <summary>
        /// 根据统计形成CU
        /// </summary>
        /// <returns></returns>
        public nsb_info GetNsbData(nsb_info _nsbEntity)
        {
            string strSbYm = string.Empty;

            // The period must have at least six characters, with the month at positions 4–5. A
            // shorter value makes Substring throw.
            string sbym = GetSbYm(_nsbEntity);//年+月
            // For a December period such as 202312, the year drops by one to 2022 and fixed suffix
            // text is appended. Otherwise the whole period is parsed as a number less one, so
            // 202305 gives 202304.
            if ("12" == sbym.Substring(4, 2))
            {
                int nextYear = int.Parse(sbym.Substring(0, 4)) - 1;
                strSbYm = nextYear.ToString() + CryptoHelpers.DecryptString(78722);
            }
            else
            {
                int lastPeriod = int.Parse(sbym) - 1;
                strSbYm = lastPeriod.ToString();
            }
            // This is called with the current period, not the previous one, and before any lookup
            // runs.
            ProcessReportPeriod(sbym);

            if ("12" == sbym.Substring(4, 2))
            {
                // For December, both the previous total and collect_total_people come from the
                // single Get_tshzsjz_sbym lookup.
                using (DataSet ds_sblj = Get_tshzsjz_sbym(strSbYm))//之前年的数据
                {
                    if (ds_sblj != null && ds_sblj.Tables.Count > 0 && ds_sblj.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds_sblj.Tables[0].Rows[0];
                        SetPreviousTotal(_nsbEntity, ConvertAmount(dr[CryptoHelpers.DecryptString(48004)]).ToString());
                        SetCollectTotalPeople(_nsbEntity, ConvertAmount(dr["collect_total_people"]).ToString());
                    }
                }
            }
            else
            {
                // The previous total is read from Get_nsbsb_sbym first. Only when that gives no
                // row does the code fall back to Get_tshzsjz_sbym.
                using (DataSet ds_sb = Get_nsbsb_sbym(strSbYm))//之前年的数据
                {
                    if (ds_sb != null && ds_sb.Tables.Count > 0 && ds_sb.Tables[0].Rows.Count > 0)
                    {
                        SetPreviousTotal(_nsbEntity, ConvertAmount(ds_sb.Tables[0].Rows[0][CryptoHelpers.DecryptString(48004)]).ToString());
                    }
                    else
                    {
                        using (DataSet ds_sblj = Get_tshzsjz_sbym(strSbYm))//之前年的数据
                        {
                            if (ds_sblj != null && ds_sblj.Tables.Count > 0 && ds_sblj.Tables[0].Rows.Count > 0)
                            {
                                SetPreviousTotal(_nsbEntity, ConvertAmount(ds_sblj.Tables[0].Rows[0][CryptoHelpers.DecryptString(48004)]).ToString());
                            }
                        }
                    }
                }

                // collect_total_people follows the same pattern: Get_tshzsb_sbym first, then
                // Get_tshzsjz_sbym when no row is found.
                using (DataSet ds_sj_sbym = Get_tshzsb_sbym(strSbYm))//之前年的数据
                {
                    if (ds_sj_sbym != null && ds_sj_sbym.Tables.Count > 0 && ds_sj_sbym.Tables[0].Rows.Count > 0)
                    {
                        SetCollectTotalPeople(_nsbEntity, ConvertAmount(ds_sj_sbym.Tables[0].Rows[0]["collect_total_people"]).ToString());
                    }
                    else
                    {
                        using (DataSet ds_sblj = Get_tshzsjz_sbym(strSbYm))//之前年的数据
                        {
                            if (ds_sblj != null && ds_sblj.Tables.Count > 0 && ds_sblj.Tables[0].Rows.Count > 0)
                            {
                                SetCollectTotalPeople(_nsbEntity, ConvertAmount(ds_sblj.Tables[0].Rows[0]["collect_total_people"]).ToString());
                            }
                        }
                    }
                }
            }

            // In each lookup only the first row is used. When no row is found, the setter is
            // skipped and the entity keeps its earlier value.
            using (DataSet ds_info = Get_tshzinfo_sbym(strSbYm))
            {
                if (ds_info != null && ds_info.Tables.Count > 0 && ds_info.Tables[0].Rows.Count > 0)
                {
                    SetInfoTotal(_nsbEntity, ConvertAmount(ds_info.Tables[0].Rows[0][CryptoHelpers.DecryptString(47438)]).ToString());
                }
            }

            // The result is AddAmount(AddAmount(Gt, Gr) − Mf − Qg, Qn), worked out from values
            // already on the entity.
            SetGtBalance(_nsbEntity, AddAmount(AddAmount(GetGt(_nsbEntity), GetGr(_nsbEntity)) - GetMf(_nsbEntity) - GetQg(_nsbEntity), GetQn(_nsbEntity)));
            SetSbTotalRate(_nsbEntity, CalculateRate(GetSbTotal(_nsbEntity), GetSbNd(_nsbEntity)));
            // With SbTotal 500 and SbYd 120, the balance set here is 380.
            SetSbTotalBalance(_nsbEntity, GetSbTotal(_nsbEntity) - GetSbYd(_nsbEntity));
            SetPeopleCountOn(_nsbEntity, GetSbNd(_nsbEntity) - GetSbYd(_nsbEntity));

            // The same instance passed in is changed in place and returned.
            return _nsbEntity;
        }

}
}
