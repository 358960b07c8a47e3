/*
 * Builds and runs the SQL for purchase (input) detail storage, status flags and detail audits.
 * InsertPurchaseDetailDeclaration turns entities into multi-row VALUES clauses for the caller's
 * list. The Update*ByNo methods only return statement text, and UpdateLedgerStatus executes such a
 * list. The Select* queries find declaration records whose related delivery, customs and purchase
 * records are all marked checked. The Update*Sbym methods clear CehckMsg for a period, and MXAudit
 * runs the stored-procedure audits for one period and batch. Text values are escaped by doubling
 * single quotes before they go into the SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CaldaNia;
using EvmeBex;
using ETRIMP_Common;
using Entities;
using DetailEntities.WM;
using CryptoUtilities;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        // 进项明细-入库
        public string InsertPurchaseDetailDeclaration(IList<PurchaseDetailDeclarationEntity> pdds, List<string> insertList)
        {
            StringBuilder bigValueSql = new StringBuilder();
            bigValueSql.Append(@"VALUES {0}");
            StringBuilder itemValueSql = new StringBuilder();
            int count = 0;
            // Throws NullReferenceException if pdds is null; an empty list adds nothing.
            foreach (PurchaseDetailDeclarationEntity pdd in pdds)
            {
                count++;
                StringBuilder valueSql = new StringBuilder();
                // Every field is appended with a leading comma, and the first comma is removed
                // when the row is closed.
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.tsjh_ID)));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.ldlp_no)));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.sz)));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.dpcode ?? "")));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.sb_ym)));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.sb_pc)));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.sb_no)));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.fpcode_ID)));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.fp_dm)));
                // Null text fields become empty strings rather than SQL NULL.
                valueSql.Append(string.Format(",'{0}'", pdd.zyfp_no == null ? "" : pdd.zyfp_no.Replace("'", "''")));// 专用发票号码
                valueSql.Append(string.Format(",'{0}'", pdd.ghfns_no == null ? "" : pdd.ghfns_no.Replace("'", "''"))); // 供货方纳税人识别号
                // A null kpdate yields '', and any other value is written as yyyy-MM-dd.
                valueSql.Append(string.Format(",'{0}'", pdd.kpdate?.ToString("yyyy-MM-dd")));
                valueSql.Append(string.Format(",'{0}'", EscapeSqlLiteralValue(pdd.cmcode)));
                valueSql.Append(string.Format(",'{0}'", pdd.cmname == null ? "" : pdd.cmname.Replace("'", "''")));
                valueSql.Append(string.Format(",'{0}'", pdd.cmunit == null ? "" : pdd.cmunit.Replace("'", "''")));
                // Numeric fields are written without quotes, using their default ToString form.
                valueSql.Append(string.Format(",{0}", pdd.qnt));
                valueSql.Append(string.Format(",{0}", pdd.amt));
                valueSql.Append(string.Format(",{0}", pdd.sl));
                valueSql.Append(string.Format(",{0}", pdd.se));
                valueSql.Append(string.Format(",{0}", pdd.ts_amt));
                valueSql.Append(string.Format(",'{0}'", pdd.note == null ? "" : pdd.note.Replace("'", "''"))); // 备注
                valueSql.Append(string.Format(",'{0}'", pdd.ywlxcode == null ? "" : pdd.ywlxcode.Replace("'", "''"))); // 业务类型代码
                valueSql.Append(string.Format(",'{0}'", pdd.ywlx == null ? "" : pdd.ywlx.Replace("'", "''"))); // 业务类型
                valueSql.Append(string.Format(",{0}", pdd.tsl)); // 实耗税率
                valueSql.Append(string.Format(",'{0}'", pdd.yw_no == null ? "" : pdd.yw_no.Replace("'", "''"))); // 钢厂凭证号码
                // Wraps the row in parentheses and puts a comma in front of it, which the flush
                // below strips from the first row.
                itemValueSql.Append(string.Format("{0}", "," + "(" + valueSql.Remove(0, 1).ToString() + ")"));

                // With 2500 entities, flushes happen at 1000 and 2000, and the check below flushes
                // the last 500, giving three statements.
                if (count % 1000 == 0)
                {
                    insertList.Add(string.Format(bigValueSql.ToString(), itemValueSql.Remove(0, 1).ToString()));
                    itemValueSql.Clear();
                }
            }
            if (itemValueSql.Length > 0)
            {
                insertList.Add(string.Format(bigValueSql.ToString(), itemValueSql.Remove(0, 1).ToString()));
            }
            return "";
        }

        private static string EscapeSqlLiteralValue(object value)
        {
            // Convert.ToString turns a null object into an empty string, so null fields become ''.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 更新业务上传的钢厂出库单的状态为已存储--InsertWMCkbgdData
        /// </summary>
        /// <returns></returns>
        public string UpdateCkbgdByNo(string upd_bgd_items)
        {
            // Returns the statement without running it. upd_bgd_items is placed verbatim inside IN
            // (…), so it must be a ready comma-separated list.
            string upd_bgd_items_copy = string.Format(@"
                UPDATE WM_CONSIGN_CKBGD SET IsCheck = 1 WHERE ID IN ({0})",
                upd_bgd_items);

            return upd_bgd_items_copy;
        }

        /// <summary>
        /// 更新业务已经上传的增值税发票状态为已存储（发_SAV）--InsertGXWMZzsfpXx
        /// 更新业务没有上传增值税发票单子，根据入库单上传自动生成的增值税发票状态为已存储（发_SAV）--InsertGXWMZzsfpXx
        /// </summary>
        /// <returns></returns>
        public string UpdateFpByNo(string haveFlag, string noFlag)
        {
            string upd_fp_items = "";
            // Either statement may be left out. When both are present, they are joined into one
            // string containing two UPDATE statements. When both inputs are empty, the result is
            // "".
            if (!string.IsNullOrEmpty(haveFlag))
            {
                upd_fp_items = string.Format(@"
                        UPDATE IM_PURCHASE SET IsCheck = 1 WHERE IM_PURCHASE.ID IN ({0})",
                        haveFlag);
            }

            if (!string.IsNullOrEmpty(noFlag))
            {
                // The first statement matches IM_PURCHASE.ID, this one matches SNO.
                upd_fp_items += string.Format(@" UPDATE IM_PURCHASE SET IsCheck = 1 WHERE SNO IN ({0})",
                                noFlag);
            }

            return upd_fp_items;
        }

        /// <summary>
        /// 更新钢厂出库报关单自身数据为已检查
        /// </summary>
        /// <returns></returns>
        public string UpdateLedgerByBgd(string upd_bgd_items)
        {
            // Same statement as UpdateCkbgdByNo, with the column name bracketed.
            string upd_ckbgd_items_copy = string.Format(@"
                UPDATE WM_CONSIGN_CKBGD SET [IsCheck] = 1 WHERE ID IN ({0})",
                upd_bgd_items);

            return upd_ckbgd_items_copy;
        }

        /// <summary>
        /// 执行更新状态
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int UpdateLedgerStatus(List<string> sql)
        {
            // Runs every statement in the list and returns whatever ExcuteSql reports.
            return dataOperate.ExcuteSql(sql);
        }

        /// <summary>
        /// 查询要检查的文件
        /// </summary>
        /// <returns></returns>
        public IList<T> SelectTssb<T>()
        {
            // Selects Tssb ids that are saved but not yet checked, and only when the same sbym and
            // sbpc have checked rows in all three of WhCkKd, WM_CONSIGN_CKBGD and IM_PURCHASE.
            string comm_str = @"
                SELECT Tssb.ID AS ID FROM [Tssb]
                WHERE Tssb.CehckMsg is null 
                AND Tssb.issave = 1
                AND EXISTS (SELECT sbym 
				            FROM [WhCkKd]
					        WHERE whckkd.sbym =tssb.sbym AND whckkd.sbpc = tssb.sbpc AND whckkd.IsCheck = 'True')
                AND EXISTS (SELECT sbym 
				            FROM [WM_CONSIGN_CKBGD]
					        WHERE WM_CONSIGN_CKBGD.sbym =tssb.sbym AND WM_CONSIGN_CKBGD.sbpc = tssb.sbpc AND WM_CONSIGN_CKBGD.IsCheck = 'True')
                AND EXISTS (SELECT SBYM 
				            FROM [IM_PURCHASE]
					        WHERE IM_PURCHASE.sbym =tssb.sbym  AND IM_PURCHASE.sbpc = tssb.sbpc AND IM_PURCHASE.IsCheck = 'True')";
            return dataOperate.QueryData<T>(comm_str);
        }

        /// <summary>
        /// 查询要检查的文件
        /// </summary>
        /// <returns></returns>
        public IList<T> SelectTsjh<T>()
        {
            // Selects unchecked Tsjh ids whose period already has a Tssb row with CehckMsg '0'.
            string comm_str = @"
                SELECT Tsjh.ID AS ID FROM [Tsjh]
                WHERE Tsjh.CehckMsg is null 
                AND EXISTS (SELECT ID 
				FROM [Tssb]
				WHERE Tssb.sbym =tsjh.sbym AND Tssb.sbpc = tsjh.sbpc AND Tssb.CehckMsg = '0')";
            return dataOperate.QueryData<T>(comm_str);
        }
        /// <summary>
        /// 查询钢厂出库报关单
        /// </summary>
        /// <returns></returns>
        public IList<T> SelectDbts<T>()
        {
            // Returns the customs rows whose IDs appear as mStrFlg of checked rows in a period
            // that has a Tssb row, checked WhCkKd rows and checked IM_PURCHASE rows. The inner
            // subqueries refer to the outer tssb and whckkd aliases.
            string comm_str = @"
                SELECT 
                        WM_CONSIGN_CKBGD.ID,
	                    WM_CONSIGN_CKBGD.F_GANGCHANG,
                        WM_CONSIGN_CKBGD.D_OUT_DATETIME,WM_CONSIGN_CKBGD.VOUCHERNO,WM_CONSIGN_CKBGD.SBYM,WM_CONSIGN_CKBGD.SBPC,WM_CONSIGN_CKBGD.F_XH,WM_CONSIGN_CKBGD.F_SL,
                        WM_CONSIGN_CKBGD.F_CKJE,WM_CONSIGN_CKBGD.F_CK_WEIGHT,WM_CONSIGN_CKBGD.KD_UNITCODE,WM_CONSIGN_CKBGD.KD_UNITNAME,WM_CONSIGN_CKBGD.SB_UNITCODE,WM_CONSIGN_CKBGD.SB_UNITNAME,WM_CONSIGN_CKBGD.DIF_PRICE,
                        WM_CONSIGN_CKBGD.DIF_TAX,WM_CONSIGN_CKBGD.D_SOURCE,
                        WM_CONSIGN_CKBGD.Note,WM_CONSIGN_CKBGD.D_CUSTOR,
                        WM_CONSIGN_CKBGD.D_OPERATOR,WM_CONSIGN_CKBGD.SOURCE,WM_CONSIGN_CKBGD.SORTNO
                        FROM  WM_CONSIGN_CKBGD
                        WHERE [WM_CONSIGN_CKBGD].[ID] IN (SELECT wmck.mStrFlg
                                                            FROM [Tssb] tssb, [WhCkKd] whckkd, [WM_CONSIGN_CKBGD] wmck
                                                            WHERE whckkd.sbym = tssb.sbym 
                                                                AND whckkd.sbpc = tssb.sbpc 
                                                                AND whckkd.IsCheck = 'True' 
                                                                AND wmck.sbym IN
                                                                     (SELECT sbym
                                                                        FROM [WhCkKd]
                                                                        WHERE whckkd.sbym =tssb.sbym AND whckkd.sbpc = tssb.sbpc AND whckkd.IsCheck = 'True')
                                                                AND wmck.sbpc IN 
                                                                    (SELECT sbpc
                                                                        FROM [WhCkKd]
                                                                        WHERE whckkd.sbym =tssb.sbym AND whckkd.sbpc = tssb.sbpc AND whckkd.IsCheck = 'True')
                                                                AND wmck.sbym = tssb.sbym 
                                                                AND wmck.sbpc = tssb.sbpc 
                                                                AND wmck.IsCheck = 'True' 
                    AND EXISTS (SELECT sbym 
				            FROM [IM_PURCHASE]
					        WHERE IM_PURCHASE.sbym =tssb.sbym AND IM_PURCHASE.sbpc = tssb.sbpc AND IM_PURCHASE.IsCheck = 'True')
                                )";
            return dataOperate.QueryData<T>(comm_str);
        }

        /// <summary>
        /// 更新WMCkbgd表中适用地点下面的类型下的sbym为空
        /// </summary>
        /// <param name="SBYM"></param>
        public void UpdateWMCkbgdDataSbymEmpty(string SBYM)
        {
            StringBuilder sql = new StringBuilder();
            SBYM = SBYM == null ? null : SBYM.Replace("'", "''");
            // Sends two statements in one batch. The ISNULL form also clears rows whose SBYM is
            // NULL when SBYM is null or empty; a null SBYM is formatted as an empty string.
            sql.AppendFormat(@"
                UPDATE WM_CONSIGN_CKBGD SET CehckMsg = NULL
                WHERE WM_CONSIGN_CKBGD.SBYM = '{0}'", SBYM);
            sql.AppendFormat(@"
                UPDATE WM_CONSIGN_CKBGD SET CehckMsg = NULL WHERE ISNULL(WM_CONSIGN_CKBGD.SBYM,'') = '{0}'", SBYM);
            dataOperate.ExecuteSql(sql.ToString());
        }

        public void UpdateWMCkbgdDataSbymEmpty_WZF(string SBYM)
        {
            StringBuilder sql = new StringBuilder();
            SBYM = SBYM == null ? null : SBYM.Replace("'", "''");
            // Same two-statement pattern with decrypted prefixes. String concatenation turns a
            // null SBYM into an empty string.
            sql.Append(CryptoHelpers.DecryptString(463974) + SBYM + "'");
            sql.Append(CryptoHelpers.DecryptString(464398) + SBYM + "'");
            dataOperate.ExecuteSql(sql.ToString());
        }

        /// <summary>
        /// 更新SCCkbgd表中SBYM为空
        /// </summary>
        /// <param name="sbym"></param>
        public void UpdateSCCkbgdDataSbymEmpty(string sbym)
        {
            sbym = sbym == null ? null : sbym.Replace("'", "''");
            // ISNULL makes an empty or null sbym also match rows whose SBYM is NULL.
            string sql = string.Format(@"UPDATE SC_CONSIGN_CKBGD SET CehckMsg = NULL WHERE ISNULL(SC_CONSIGN_CKBGD.SBYM,'') = '{0}'", sbym);
            dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// 更新SCHwck表中SBYM为空
        /// </summary>
        /// <param name="sbym"></param>
        public void UpdateSCHwckDataSbym(string sbym)
        {
            sbym = sbym == null ? null : sbym.Replace("'", "''");
            // Clears CehckMsg in IM_SALE_COMM using the same ISNULL matching.
            string sql = string.Format(@"UPDATE IM_SALE_COMM SET CehckMsg = NULL WHERE ISNULL(IM_SALE_COMM.SBYM,'') = '{0}'", sbym);
            dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// 更新WMTssb表中SBYM为空
        /// </summary>
        /// <param name="sbym"></param>
        /// <param name="sbpc"></param>
        public void UpdateWMTssbDataSbym(string sbym, string sbpc)
        {
            StringBuilder sql = new StringBuilder();
            sbym = sbym == null ? null : sbym.Replace("'", "''");
            sbpc = sbpc == null ? null : sbpc.Replace("'", "''");

            // A non-empty sbym is matched directly. Otherwise the ISNULL form is used so rows with
            // a NULL SBYM are included. A null sbpc is formatted as ''.
            if (!string.IsNullOrEmpty(sbym))
            {
                sql.AppendFormat(@"UPDATE WM_Tssb SET CehckMsg = NULL WHERE WM_Tssb.SBYM = '{0}' AND WM_Tssb.SBPC = '{1}'", sbym, sbpc);
            }
            else
            {
                sql.AppendFormat(@"UPDATE WM_Tssb SET CehckMsg = NULL WHERE ISNULL(WM_Tssb.SBYM,'') = '{0}' AND WM_Tssb.SBPC = '{1}'", sbym, sbpc);
            }
            dataOperate.ExecuteSql(sql.ToString());
        }

        public void UpdateWMTssbDataSbym_WZF(string sbym, string sbpc)
        {
            StringBuilder sql = new StringBuilder();
            sbym = sbym == null ? null : sbym.Replace("'", "''");
            sbpc = sbpc == null ? null : sbpc.Replace("'", "''");
            // Two statements built from decrypted prefixes, each filtered by sbym and sbpc.
            sql.Append(CryptoHelpers.DecryptString(466254) + sbym + "' AND WM_Tssb.SBPC = '" + sbpc + "'");
            sql.Append(CryptoHelpers.DecryptString(466322) + sbym + "' AND WM_Tssb.SBPC = '" + sbpc + "'");
            dataOperate.ExecuteSql(sql.ToString());
        }

        /// <summary>
        /// 校验存储过程中适用于电网的钢厂出库报关单、出库单、入库单之间的关系
        /// </summary>
        /// <param name="sbym"></param>
        /// <param name="sbpc"></param>
        /// <returns></returns>
        public IList<ColumnTemp> CheckCkmxCompareJhmx(string sbym, string sbpc)
        {
            try
            {
                sbym = sbym == null ? null : sbym.Replace("'", "''");
                sbpc = sbpc == null ? null : sbpc.Replace("'", "''");
                string comm_str = @"
                    {0}";

                // The outer template only inserts the decrypted query, which is filled with the
                // escaped sbym and sbpc.
                return dataOperate.QueryData<ColumnTemp>(string.Format(comm_str, string.Format(CryptoHelpers.DecryptString(454616), sbym, sbpc)));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CheckCkmxCompareJhmx执行失败！");
                // On any exception, logs it and returns null, so callers must handle a null list.
                return default(IList<ColumnTemp>);
            }
        }

        /// <summary>
        /// 明细稽核，即出库单与入库单的关系是否正确，与报关单之间还有进项关系
        /// </summary>
        public void MXAudit(string sb_ym, string sb_pc)
        {
            try
            {
                sb_ym = sb_ym == null ? null : sb_ym.Replace("'", "''");
                sb_pc = sb_pc == null ? null : sb_pc.Replace("'", "''");
                // Builds one batch of eight EXEC calls, separated by line breaks. The procedures
                // run in the listed order in a single ExecuteSql call.
                string audit_str = "";

                /// 进项校验 ACC_INVOICE｜FA_TS_INCOME_BANK_GCCKBGD
                audit_str += string.Format(@"exec UP_Audit_GCCKBGD_ACC_INVOICE_TS_INCOME '{0}','{1}'", sb_ym, sb_pc) + "\r\n";

                audit_str += string.Format(@"exec UP_Audit_GCCKBGD_MEASURE '{0}','{1}'", sb_ym, sb_pc) + "\r\n";

                audit_str += string.Format(@"exec UP_Audit_JHMX '{0}','{1}'", sb_ym, sb_pc) + "\r\n";

                //发票安全性稽核、发票正确开具、PO关系、品名关系
                audit_str += string.Format(@"exec UP_Audit_WMZyfp_SAFE '{0}','{1}'", sb_ym, sb_pc) + "\r\n";
                audit_str += string.Format(@"exec UP_Audit_WMZyfp_RIGHT '{0}','{1}'", sb_ym, sb_pc) + "\r\n";
                audit_str += string.Format(@"exec UP_Audit_WMZyfp_PO '{0}','{1}'", sb_ym, sb_pc) + "\r\n";
                audit_str += string.Format(@"exec UP_Audit_WMZyfp_CPMC '{0}','{1}'", sb_ym, sb_pc) + "\r\n";

                audit_str += string.Format(@"exec UP_Audit_JHMX_PO '{0}', '{1}'", sb_ym, sb_pc);

                dataOperate.ExecuteSql(audit_str);

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "明细稽核执行失败");
                // The original exception is logged but not attached to the new exception, so
                // callers see only the generic message.
                throw new Exception("执行明细稽核失败");
            }
        }

        public void MXAudit_WZF(string sb_ym, string sb_pc)
        {
            sb_ym = sb_ym == null ? null : sb_ym.Replace("'", "''");
            sb_pc = sb_pc == null ? null : sb_pc.Replace("'", "''");
            // Runs a single decrypted procedure call with the escaped period and batch. There is
            // no try/catch, so failures reach the caller unchanged.
            string audit_str = CryptoHelpers.DecryptString(468546) + sb_ym + "','" + sb_pc + "'";
            dataOperate.ExecuteSql(audit_str);
        }

    }
}
