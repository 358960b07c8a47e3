/*
 * Turns invoice rows into query-string style records, stores them through dataOperate, and reads
 * declaration summary totals back out. ExportInvoices and ExportDbtsInvoices pass each row of a
 * DataTable to BuildInvoiceRecord, execute the resulting strings in one call, and, when flag is
 * "0", re-read the same table joined with hzkj_skphj_fpxx through QueryInvoiceTable or
 * QueryDbtsInvoiceTable. GetCkAmt, SelectTtshzb and SelectDbts query the YHSB_HZW_ZL or
 * YHSB_HZW_DBTS summary for a period and batch, and BuildDataCreates chooses between them by
 * enterprise export type. State is shared through dataOperate, GlobalSystemParam switches,
 * DeclarePeriod and SbPc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ETRIMP_Common;
using System.Web.Script.Serialization;
using Newtonsoft.Json;

namespace DradaZo
{
    /// <summary>
    /// 汇总申报
    /// </summary>
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 增量开戳 jhfpd
        /// </summary>
        /// <param name="dt"></param>
        public void ExportInvoices(DataTable dt, string flag)
        {
            // An empty table skips building and executing records, but the flag "0" section below
            // still runs.
            if (dt.Rows.Count > 0)
            {
                List<string> list = new List<string>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Convert.ToString turns DBNull cells into empty strings, so a row with no
                    // gfsbh takes the fphm branch of BuildInvoiceRecord.
                    list.Add(BuildInvoiceRecord(Convert.ToString(dt.Rows[i]["gfsbh"]),
                                     Convert.ToString(dt.Rows[i]["fphm"]),
                                     Convert.ToString(dt.Rows[i]["je"]),
                                     Convert.ToString(dt.Rows[i]["sl"]),
                                     flag,
                                     Convert.ToString(dt.Rows[i]["dzfp_no"])));
                }

                if (GlobalSystemParam.IsHaveDZPDFunction)
                {
                    // The filter keeps rows whose dzfp_no is not an empty string; platform records
                    // are fetched only if at least one such row exists.
                    DataRow[] dzfpRows = dt.Select("dzfp_no <> ''");
                    if (dzfpRows.Any())
                    {
                        // The nsrsbh parameter is DeclarePeriod directly followed by SbPc; a null
                        // result adds nothing to the batch.
                        List<string> datatopt = new PlatformProcessing().GetDzfpUpdateAddForJH(true, true, "0077", "1", string.Format("method=Web.Sbhz.wmhz_pro&nsrsbh={0}", string.Concat(DeclarePeriod, SbPc)), false, "", "");
                        if (datatopt != null)
                        {
                            list.AddRange(datatopt);
                        }
                    }
                }

                // Row records come first, followed by any platform records, all in a single
                // execute call.
                dataOperate.UserDefineExecute(list);
            }

            #region zlkz（增量开战）

            if (flag == "0")
            {
                string fpzls = "";
                // Queries by the same table name as dt, so the DataSet's table is looked up under
                // that name below.
                DataSet dsfpzl = QueryInvoiceTable(dt.TableName);
                if (dsfpzl != null)
                {
                    dsfpzl.DataSetName = dt.TableName;
                }

                if (dsfpzl.Tables[dt.TableName].Rows.Count > 0)
                {
                    for (int i = 0; i < dsfpzl.Tables[dt.TableName].Rows.Count; i++)
                    {
                        // Each number is followed by a comma, e.g. rows 1001 and 1002 give
                        // "1001,1002,".
                        fpzls += Convert.ToString(dsfpzl.Tables[dt.TableName].Rows[i]["fphm"]) + ",";
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// 增量开戳-发票
        /// </summary>
        public string BuildInvoiceRecord(string fpcode_ID, string zyfp_no, string amt, string qnt, string flag, string dzfp_no = "")
        {
            string result = string.Empty;
            // An empty code selects the fphm key; otherwise the record carries fpdm with a literal
            // kprdm=(null) segment.
            if (fpcode_ID == string.Empty)
            {
                // Example: flag "0", amt "12.5", zyfp_no "A1" gives
                // "method=odis.zy.fpzlcfsb_je&flag=0&je=12.5&fphm=A1&".
                string[] tempfp = new string[] { "method=odis.zy.fpzlcfsb_je&flag=", flag, "&je=", amt, "&fphm=", zyfp_no, "&" };
                result = string.Concat(tempfp);
            }
            else
            {
                string[] tempdm = new string[] { "method=odis.zy.fpzlcfsb_je&flag=", flag, "&je=", amt, "&fpdm=", fpcode_ID, "&kprdm=(null)&" };
                result = string.Concat(tempdm);
            }

            // Every segment ends in "&", so appending further segments keeps the parameters
            // separated.
            if (GlobalSystemParam.CAGJCompanyUsing)
            {
                string tempResult = result;
                string[] tempgg = new string[] { tempResult, "jmbbh=4.0&flag=", flag, "&je=", amt, "&zyfphm=", zyfp_no, "&" };
                result = string.Concat(tempgg);
            }

            // Both electronic-invoice segments are added only when the function switch is on and
            // dzfp_no is non-empty; the second carries qnt, not amt, in its je field.
            if (GlobalSystemParam.IsHaveDZPDFunction && !string.IsNullOrEmpty(dzfp_no))
            {
                string tempResult = result;
                string[] tempJe = new string[] { tempResult, "method=odis.zy.dzzy_je&flag=", flag, "&je=", amt, "&dzfpid=", dzfp_no, "&" };
                result = string.Concat(tempJe);

                string tempJeResult = result;
                string[] tempZj = new string[] { tempJeResult, "jmbbh=1.1&flag=", flag, "&je=", qnt, "&dzfpid=", dzfp_no, "&" };
                result = string.Concat(tempZj);
            }

            return result;
        }

        /// <summary>
        /// 增量开戳 jhfpd
        /// </summary>
        public DataSet QueryInvoiceTable(string tabname)
        {
            #region 取建发票

            // The table name is placed inside square brackets; the left join keeps rows that have
            // no matching hzkj_skphj_fpxx entry on ptdm and sbmc.
            string sqlstring = string.Concat(new string[] { "SELECT * FROM [", tabname, "] left join hzkj_skphj_fpxx  on hzkj_skphj_fpxx.ptdm=[", tabname, "].ptdm and hzkj_skphj_fpxx.sbmc=[", tabname, "].sbmc" });

            return dataOperate.UserDefineQueryRes(sqlstring);

            #endregion
        }

        /// <summary>
        /// 增量开戳 jhfpd地方特色
        /// </summary>
        /// <param name="dt"></param>
        public void ExportDbtsInvoices(DataTable dt, string flag)
        {
            if (dt.Rows.Count > 0)
            {
                List<string> list = new List<string>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // An empty code makes every record use the fphm branch, and an empty dzfp_no
                    // means no electronic-invoice segments are appended and no platform records
                    // are fetched.
                    list.Add(BuildInvoiceRecord(string.Empty,
                                                                Convert.ToString(dt.Rows[i]["fphm"]),
                                                                Convert.ToString(dt.Rows[i]["je"]),
                                                                Convert.ToString(dt.Rows[i]["sl"]),
                                                                flag, ""));
                }

                dataOperate.UserDefineExecute(list);
            }

            #region zlkz（增量开战）

            if (flag == "0")
            {
                string fpzls = "";
                DataSet dsfpzl = QueryDbtsInvoiceTable(dt.TableName);

                // Looks up the result table by dt's name.
                if (dsfpzl.Tables[dt.TableName].Rows.Count > 0)
                {
                    for (int i = 0; i < dsfpzl.Tables[dt.TableName].Rows.Count; i++)
                    {
                        fpzls += Convert.ToString(dsfpzl.Tables[dt.TableName].Rows[i]["fphm"]) + ",";
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// 增量开戳 jhfpd地方特色
        /// </summary>
        public DataSet QueryDbtsInvoiceTable(string tabname)
        {
            #region 取建发票

            // Unlike QueryInvoiceTable, the join matches on ptdm only.
            string sqlstring = string.Concat(new string[] { "SELECT * FROM [", tabname, "] left join hzkj_skphj_fpxx  on hzkj_skphj_fpxx.ptdm=[", tabname, "].ptdm" });

            return dataOperate.UserDefineQueryRes(sqlstring);

            #endregion
        }

        /// <summary>
        /// 取汇总表里数据
        /// </summary>
        /// <param name="sb_ym">yhsb_hzw表里的sb_ym字段</param>
        /// <param name="sb_pc">yhsb_hzw表里的sb_pc字段</param>
        /// <returns>计税额Total</returns>
        public string GetCkAmt(string sb_ym, string sb_pc)
        {
            // Both filter values go through EscapeSqlLiteral before being embedded in the quoted
            // literals.
            string sql = string.Concat(new string[] { "SELECT je_total FROM YHSB_HZW_ZL WHERE sb_ym='", EscapeSqlLiteral(sb_ym), "' AND sb_pc='", EscapeSqlLiteral(sb_pc), "'" });

            string tempje = string.Empty;
            // 增量数据
            DataSet ds = dataOperate.UserDefineQueryRes(sql);

            // The finally block disposes the DataSet whether or not reading the value throws.
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first column of the first row is read; extra rows for the same
                        // period and batch are ignored.
                        tempje = ds.Tables[0].Rows[0][0].ToString();
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }

            if (!string.IsNullOrEmpty(tempje))
            {
                // Rounds half away from zero, e.g. "12.345" becomes 12.35 and "-0.005" becomes
                // -0.01; text that is not a number makes Convert.ToDecimal throw.
                decimal sendje = decimal.Round(Convert.ToDecimal(tempje.Trim()), 2, MidpointRounding.AwayFromZero);
                return sendje.ToString("0.00");
            }
            else
            {
                // A missing table, no rows or an empty value all yield "0.00".
                return "0.00";
            }
        }

        /// <summary>
        /// 查询统计信息
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <returns></returns>
        public DataSet SelectTtshzb(string sb_ym, string sb_pc)
        {
            // Selects every column of the summary rows for the given period and batch.
            string sql = string.Format("select * from YHSB_HZW_ZL where sb_ym='{0}' and sb_pc='{1}'", EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc));
            return dataOperate.UserDefineQueryRes(sql);
        }

        /// <summary>
        /// 查询统计信息A4
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <returns></returns>
        public DataSet SelectDbts(string sb_ym, string sb_pc)
        {
            // Same lookup as SelectTtshzb but against YHSB_HZW_DBTS.
            string sql = string.Format("select * from YHSB_HZW_DBTS where sb_ym='{0}' and sb_pc='{1}'", EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc));
            return dataOperate.UserDefineQueryRes(sql);
        }

        /// <summary>
        /// 经海
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <returns></returns>
        public List<DataCreate> BuildDataCreates(string sb_ym, string sb_pc)
        {
            // The "0" defaults remain when the export type matches neither branch or the query
            // returns no row.
            string t_je_total = "0";
            string t_sl_total = "0";
            string t_kpsl_total = "0";
            if (GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.M32li)
            {
                // The using block disposes the DataSet after the three totals are copied out as
                // strings.
                using (DataSet ds = SelectTtshzb(sb_ym, sb_pc))
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        t_je_total = ds.Tables[0].Rows[0]["je_total"].ToString();
                        t_sl_total = ds.Tables[0].Rows[0]["sl_total"].ToString();
                        t_kpsl_total = ds.Tables[0].Rows[0]["kpsl_total"].ToString();
                    }
                }
            }
            else if (GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.DBTS)
            {
                // Only the first row of the DBTS summary is read.
                using (DataSet ds = SelectDbts(sb_ym, sb_pc))
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        t_je_total = ds.Tables[0].Rows[0]["sl_total"].ToString();
                        t_sl_total = ds.Tables[0].Rows[0]["sl_total"].ToString();
                        t_kpsl_total = ds.Tables[0].Rows[0]["kpsl_total"].ToString();
                    }
                }
            }

            // The list always holds exactly three entries, in the order je_total, sl_total,
            // kpsl_total.
            List<DataCreate> ptcsArr = new List<DataCreate>();
            DataCreate Ptcs1 = new DataCreate("je_total", t_je_total);
            DataCreate Ptcs2 = new DataCreate("sl_total", t_sl_total);
            DataCreate Ptcs3 = new DataCreate("kpsl_total", t_kpsl_total);

            ptcsArr.Add(Ptcs1);
            ptcsArr.Add(Ptcs2);
            ptcsArr.Add(Ptcs3);

            return ptcsArr;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes, e.g. O'Neil becomes O''Neil; null passes through, and
            // string.Concat and string.Format render it as empty.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
