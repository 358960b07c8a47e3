/*
 * Writes USD FOB amounts from export confirmation rows (IsCancle N'是', IsFlagToBgd N'否') into
 * declaration tables. Under the Wms system type it builds update statements for dbs_merge and
 * dbts. Otherwise it acts only when hwcksb_info has rows: it calls deal_hl and
 * dtbgddatetohwckadd_sc, then builds fob_total updates for hwckds_info. Every statement goes into
 * one list, which runs through a single UserDefineExecute call; a false result or any exception is
 * written to the customs log.
 */
using DetailEntities.SC;
using DetailEntities.WM;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using EvmeBex;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        public void DealWithBgdFob()
        {
            IEnumerable<CustomsDeclarationForExportDataConfirms> tem = null;
            decimal rt = 0m;
            try
            {
                List<string> sqlList = new List<string>();
                //出口订舱
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Wms)
                {
                    var de = commonDataOperate.QueryData<ExportDetailDeclarationEntity>("select * from dbs_merge_temp where yewubh in(select YUNSHU_SIGN_ID from CUSTOMSDECLARATION_FOR_EXPORTDATACONFIRMS where IsCancle=N'是' and IsFlagToBgd=N'否')");
                    var dt = commonDataOperate.QueryData<dbts_info>("select * from dbts_info where yewubh in(select YUNSHU_SIGN_ID from CUSTOMSDECLARATION_FOR_EXPORTDATACONFIRMS where IsCancle=N'是' and IsFlagToBgd=N'否')");
                    var cust = commonDataOperate.QueryData<CustomsDeclarationForExportDataConfirms>("select * from CUSTOMSDECLARATION_FOR_EXPORTDATACONFIRMS where IsCancle=N'是' and IsFlagToBgd=N'否'");
                    // GetUsdAmt receives sqlList and may append its own statements ahead of the
                    // ones built below.
                    if (cust.Count() > 0)
                        this.GetUsdAmt(cust, sqlList);
                    // de_fob_infogn returns a dictionary per merge row; only rows whose result has
                    // a "Y" key produce a dbs_merge update, built from that key's value.
                    if (de.Count() > 0)
                        sqlList.AddRange(de.Select(p => new { p, kv = de_fob_infogn(cust, p, de) }).Where(a => a.kv.ContainsKey("Y")).Select(a => dealwithupdategangedofexceldataandsql("dbs_merge", 0, a.p.djh, a.kv["Y"])));
                    if (dt.Count() > 0 && cust.Count() > 0)
                    {
                        // Rows are grouped by djh. Within a group, earlier rows get
                        // Writedefaultresult of their converted amount, summed into dadd. The last
                        // row gets its own unconverted-rounding amount minus dadd. Example: if the
                        // first row yields 30.46 and the last converts to 100, the last is written
                        // as 69.54.
                        var query = from p in dt
                                    group p by p.djh into g
                                    select new { dt2 = g };
                        foreach (var item in query)
                        {
                            decimal dadd = 0m;
                            int i = 0;
                            foreach (var dbts in item.dt2)
                            {
                                // The counter advances before the match check, so a skipped final
                                // row means no row in the group gets the subtraction.
                                i++;
                                tem = cust.Where(p => p.YUNSHU_SIGN_ID == dbts.yewubh);
                                if (!tem.Any())
                                    continue;
                                rt = 0m;
                                if (i == item.dt2.Count())
                                    rt = tem.First().TotalPrice / GetusdtototalRate(tem.First().Currency) - dadd;
                                else
                                    dadd = dadd + (rt = Writedefaultresult(tem.First().TotalPrice / GetusdtototalRate(tem.First().Currency), 2, MidpointRounding.AwayFromZero));
                                // Negative results are written as 0; the yewubh value is quoted
                                // through ToNVarcharLiteral.
                                sqlList.Add(string.Format("update dbts set fob_usd={0} where yewubh in({1})", rt <= 0 ? 0 : rt, ToNVarcharLiteral(dbts.yewubh)));
                            }
                        }
                    }
                }
                else if (commonDataOperate.ExecuteScalar<int>("select count(1) from hwcksb_info") > 0)//出口报关
                {
                    var cks_s = commonDataOperate.QueryData<hwcksb_info>("select * from hwcksb_info ");
                    var cust = commonDataOperate.QueryData<CustomsDeclarationForExportDataConfirms>("select * from CUSTOMSDECLARATION_FOR_EXPORTDATACONFIRMS where IsCancle=N'是' and IsFlagToBgd=N'否'");
                    if (cust.Count() > 0 && (cks_s.Count() > 0))
                    {
                        deal_hl(cust);
                        StringBuilder sbr = new StringBuilder();
                        // Distinct ywdh values are joined with ";" and the trailing separator is
                        // cut off; the cks_s count check keeps the string non-empty.
                        cks_s.Select(a => a.ywdh).Distinct().ToList().ForEach(p => sbr.Append(p + ";"));
                        dtbgddatetohwckadd_sc(cust, sbr.ToString().Substring(0, sbr.Length - 1));
                    }//出口三代
                    // Runs even when cust is empty, so deal_fobtototal must cope with no
                    // confirmation rows.
                    if (cks_s.Count() > 0)
                        sqlList.AddRange(cks_s.Select(p => new { p, kv = deal_fobtototal(cust, p) }).Where(a => a.kv.Any(b => b.Key == "Y")).Select(a => deal_hgandsql(a.p, "hwckds_info", "ywdh", "fob_total", a.kv["Y"])));
                }
                if (sqlList.Count > 0)
                {
                    bool de = commonDataOperate.UserDefineExecute(sqlList);
                    // On failure every statement is logged, one per line, under the same log title
                    // the catch uses.
                    if (!de)
                    {
                        StringBuilder sbr = new StringBuilder();
                        sqlList.ForEach(p => sbr.Append(p + "\r\n"));
                        WriteCustomsLog(new Exception(sbr.ToString()), "出口订舱金额报关单写入");
                    }
                }
            }
            catch (Exception ex)
            {
                WriteCustomsLog(ex, "出口订舱金额报关单写入");
            }
        }

        /// <summary>
        /// Builds an N'...' literal with single quotes doubled; a null value gives N''.
        /// </summary>
        private static string ToNVarcharLiteral(object value)
        {
            return "N'" + Convert.ToString(value).Replace("'", "''") + "'";
        }
    }
}
