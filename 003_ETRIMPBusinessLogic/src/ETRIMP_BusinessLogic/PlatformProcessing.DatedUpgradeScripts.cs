/*
 * Holds the dated schema-upgrade steps of PlatformProcessing and the catalog checks a caller can
 * run before them. Most UpdateAllSql methods choose one statement by the isWm flag and send it
 * through the shared commonDataOperate object. They return the ExecuteSql result, 0 when
 * BreakForVersion finds the statement empty, or -1 when an exception is caught, and most of them
 * log it first. The check methods ask the database whether a column, index or trigger exists and
 * answer true or false, so a caller can skip a step whose change is already in place. Nothing is
 * kept between calls apart from commonDataOperate.
 */
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TelvaLin.Common.Public;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 仓储升级平台，转保关区升级数据库业务流程处理类
    /// 改动预提供给仓储平台升级
    /// </summary>
    public partial class PlatformProcessing
    {
        /// <summary>
        /// True when a numbered upgrade script has nothing to run for this database kind (its text is
        /// empty), so the script is skipped and counted as 0 rows.
        /// </summary>
        private bool BreakForVersion(string sql)
        {
            // IsNullOrWhiteSpace also treats null or a spaces-only statement as empty, so none of
            // these reach ExecuteSql.
            return string.IsNullOrWhiteSpace(sql);
        }

        /// <summary>
        /// 检查表名及字段名信息
        /// </summary>
        /// <param name="tableName">表名称(纯表名/带前缀表名)</param>
        /// <param name="columnName">字段名</param>
        /// <param name="isFullTableName">传递的声明是否全路径(带有前缀信息)</param>
        /// <returns>true/false</returns>
        public bool CheckColumnIsExistFromTableEntityName(string tableName, string columnName, bool isFullTableName = false)
        {
            // Declared outside the try so the finally block can see it; it stays null if the
            // column lookup throws.
            List<string> columns = null;
            try
            {
                // With the default false the caller passes a bare table name and
                // Const.TABLE_FOOTS_HEAD is put in front. Pass true when tableName already carries
                // that prefix, or the prefix is added twice and the lookup finds no columns.
                if (!isFullTableName)
                {
                    tableName = Const.TABLE_FOOTS_HEAD + tableName;
                }

                // If GetTableColNames throws, or returns null so that Contains below throws, the
                // catch answers false. A failed lookup therefore looks the same as a missing
                // column.
                columns = commonDataOperate.GetTableColNames(tableName);

                // List<string>.Contains compares ordinally and by case, so columnName must match
                // the spelling and case that GetTableColNames reports.
                if (columns.Contains(columnName))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Every exception ends here as false and never reaches the caller.
                return false;
            }
            finally
            {
                // Only clears the local reference; the value already chosen for return is not
                // affected.
                if (columns != null)
                {
                    columns = null;
                }
            }
        }

        /// <summary>
        /// 检查索引是否已追加到数据表
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public bool IsCheckIndexExits(bool isWm)
        {
            string indexName = string.Empty, sql = string.Empty;

            // The two index names belong to different tables; the second matches the index created
            // by UpdateAllSql_0531 for the non-isWm case.
            if (isWm)
            {
                indexName = "T_WMS_B997_PACK_INFO_GUID";
            }
            else
            {
                indexName = "IDX_T_TGG_INVMTYCLEAR_ACCPROOF";
            }

            sql = "SELECT INDEX_NAME FROM SYS.ALL_INDEXES where index_name='" + indexName + "'";
            // A null result is read as no index of that name in SYS.ALL_INDEXES.
            object objV = commonDataOperate.ExecuteScalar(sql);
            if (objV != null)
            {
                // The returned text must equal indexName exactly, so a value that differs, even
                // only in letter case, counts as not found.
                if (objV.ToString() == indexName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查索引是否已创建
        /// </summary>
        /// <param name="indexName">索引名称</param>
        /// <returns></returns>
        public bool IsExitsIndex(string indexName)
        {
            // Single quotes are doubled so the name stays one SQL literal: O'X becomes 'O''X'. A
            // null name is sent as an empty literal.
            string strSql = "SELECT INDEX_NAME FROM SYS.ALL_INDEXES where index_name='" + (indexName ?? string.Empty).Replace("'", "''") + "'";
            object objV = commonDataOperate.ExecuteScalar(strSql);
            if (objV != null)
            {
                // objV is compared with the unescaped indexName. For a null indexName the
                // comparison is against null, which a non-null string never equals, so the answer
                // is false.
                if (objV.ToString() == indexName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查触发器是否已创建
        /// </summary>
        /// <param name="triggerName">触发器名称</param>
        /// <returns></returns>
        public bool IsExitsTrigger(string triggerName)
        {
            // Counts matching rows instead of selecting names, so the query yields one row even
            // when nothing matches. Any count above zero gives true, including matches in more
            // than one schema.
            string sql = "SELECT COUNT(*) FROM ALL_OBJECTS WHERE OBJECT_TYPE='TRIGGER' AND OBJECT_NAME=" + "'" + (triggerName ?? string.Empty).Replace("'", "''") + "'";
            object objV = commonDataOperate.ExecuteScalar(sql);
            if (objV != null)
            {
                // The count is read through its text form. A value that is not an integer string
                // makes Convert.ToInt32 throw, and nothing here catches it.
                if (Convert.ToInt32(objV.ToString()) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取系统配置信息
        /// </summary>
        public DataTable GetSyscfgInfo()
        {
            // No WHERE clause, so rows for every COMPANY_ID in the configuration table are
            // returned.
            string strSql = @"SELECT * FROM T_SCM_SYSCFG";

            DataSet ds = commonDataOperate.GetDataSet(strSql);
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }

            // Returns null rather than an empty table when GetDataSet gives no data set or a set
            // with no tables; callers have to test for null.
            return null;
        }

        /// <summary>
        /// 集成平台脚本(杂货集成平台)【11G兼容脚本】
        /// </summary>
        /// <param name="isWm">是否为常平/泰州环境</param>
        /// <returns>true/false</returns>
        public bool UpdateIntegrationPlatFormSql(bool isWm)
        {
            string sql = string.Empty;

            // Both branches copy V_SCM_SYSCFG into T_SCM_SYSCFG with AUTO_ID fixed to 'W001'. The
            // two column lists are paired by position, 41 names each: PORT_ORICODE fills
            // ORIGIN_CIQ_CODE and UNI_CODE fills ORIGIN_EMS_NO. Adding a column to one list means
            // adding it at the same place in the other.
            if(isWm)
            {
                // The isWm statement has no NOT EXISTS guard, so each call inserts one row for
                // every row the view returns. The {COMPANYID} text is not replaced anywhere in
                // this method.
                sql = @"INSERT INTO T_SCM_SYSCFG(COMPANY_ID, AUTO_ID, ORIGIN_CIQ_CODE, ORIGIN_EMS_NO, ORIGIN_IEMARK_NO, BASE_PACK, BASE_WEIGHT, CUSTOMS_CODE, HAS_ZERO_BASE, IN_PORTION_LIMIT, OFTEN_USE_FIRST, OUT_RATE_TYPE, PRE_ADD_BASE, PRINT_TYPE, PRINT_WEIGTH, REF_SCALE, WORK_MODE, HADWARE_PRINT, CHECK_QTY, EXTENDLOG, PORTCHECK, DECL_GOODS_RCD_NO_CHECK, ALLOW_MIN_QTY, VALID_CHECK, LOWLIMIT_QTY, QTY_KEEP_DIGITS, BELONG_CQ_CODE, MATERIAL_ALER_CNTS, LCL_WAREHOUSE, CHK_CREDENTIAL, SENDMAIL_ADDRES, FINANCEMAIL_TIMES, FINANCEMAIL_SUBJECT, FINANCEMAIL_BODY, OPER_USER, OPER_TIME, WORK_SPOT, INV_SV_INTERVAL, IS_CHARGE_CHECK, CONVEYANCE_REF_PREFIX, INVENTORY_MERGER_RULE) "+
"SELECT '{COMPANYID}', 'W001', PORT_ORICODE, UNI_CODE, APP_TYPE, ORIGIN_QTY, ORIGIN_WEIGHT, PORT_CODE, IS_NEEDHEADSH, CAPITAL_CHARGE, IS_COMMON_USED, PRE_ADD_RATE, PRE_ADD_MATERIAL, PRINT_TYPE, SCALE_VALUE, ADJUST_COEF, CONFIG_MODE, HARDWARE_PRINT, CHECK_NETWEIGHT_QTY, SAVE_JOURNAL, PORT_CHECK, NOTICE_RCD_NO_CHECK, ALLOW_MAX_QTY, VALID_CHECK, LIMIT_QTY, QTY_KEEP_DIGITS, JURISDICTION, MATERIAL_WAR_CONTENT, COMMON_WAREHOUSE, CHECK_ORIG_CRTF, WARN_MAILBOX, WARN_MAX_CNT, WARN_TITLE, WARN_CONENT, NAME, UPD_TIME, OPEN_SPACE, ONCE_SCAN, EVENT_INVOICE, EXPORT_CI_PRENAME, INVT_MERGE_RULE FROM  V_SCM_SYSCFG";
            }
            else
            {
                // NOT EXISTS makes a repeat run insert nothing once a row for the company is
                // present, and the method then returns false.
                sql = @"INSERT INTO T_SCM_SYSCFG(COMPANY_ID, AUTO_ID, ORIGIN_CIQ_CODE, ORIGIN_EMS_NO, ORIGIN_IEMARK_NO, BASE_PACK, BASE_WEIGHT, CUSTOMS_CODE, HAS_ZERO_BASE, IN_PORTION_LIMIT, OFTEN_USE_FIRST, OUT_RATE_TYPE, PRE_ADD_BASE, PRINT_TYPE, PRINT_WEIGTH, REF_SCALE, WORK_MODE, HADWARE_PRINT, CHECK_QTY, EXTENDLOG, PORTCHECK, DECL_GOODS_RCD_NO_CHECK, ALLOW_MIN_QTY, VALID_CHECK, LOWLIMIT_QTY, QTY_KEEP_DIGITS, BELONG_CQ_CODE, MATERIAL_ALER_CNTS, LCL_WAREHOUSE, CHK_CREDENTIAL, SENDMAIL_ADDRES, FINANCEMAIL_TIMES, FINANCEMAIL_SUBJECT, FINANCEMAIL_BODY, OPER_USER, OPER_TIME, WORK_SPOT, INV_SV_INTERVAL, IS_CHARGE_CHECK, CONVEYANCE_REF_PREFIX, INVENTORY_MERGER_RULE) "+
"SELECT '{COMPANYID}', 'W001', PORT_ORICODE, UNI_CODE, APP_TYPE, ORIGIN_QTY, ORIGIN_WEIGHT, PORT_CODE, IS_NEEDHEADSH, CAPITAL_CHARGE, IS_COMMON_USED, PRE_ADD_RATE, PRE_ADD_MATERIAL, PRINT_TYPE, SCALE_VALUE, ADJUST_COEF, CONFIG_MODE, HARDWARE_PRINT, CHECK_NETWEIGHT_QTY, SAVE_JOURNAL, PORT_CHECK, NOTICE_RCD_NO_CHECK, ALLOW_MAX_QTY, VALID_CHECK, LIMIT_QTY, QTY_KEEP_DIGITS, JURISDICTION, MATERIAL_WAR_CONTENT, COMMON_WAREHOUSE, CHECK_ORIG_CRTF, WARN_MAILBOX, WARN_MAX_CNT, WARN_TITLE, WARN_CONENT, NAME, UPD_TIME, OPEN_SPACE, ONCE_SCAN, EVENT_INVOICE, EXPORT_CI_PRENAME, INVT_MERGE_RULE FROM  V_SCM_SYSCFG " +
"WHERE NOT EXISTS(SELECT COMPANY_ID FROM T_SCM_SYSCFG WHERE COMPANY_ID='{COMPANYID}')";
            }            

            // True only when the executed result is above zero. The call is outside any try, so a
            // database error reaches the caller instead of turning into false.
            if (commonDataOperate.ExecuteSql(sql) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 整体处理脚本【0116】
        /// 提货单追加单证审核轨迹编号
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0116(bool isWm)
        {
            try
            {
                string sql = string.Empty;

                // Adds the same column to a different table in each environment. ALTER TABLE ADD
                // fails when the column already exists, and the catch turns that into -1.
                // CheckColumnIsExistFromTableEntityName can tell a caller beforehand.
                if (isWm)
                {
                    sql = "ALTER TABLE T_IN_INVMTYCLEAR ADD  ACCPROOF_TRACK_NO VARCHAR(32) ";
                }
                else
                {
                    sql = @"ALTER TABLE T_TGG_INVMTYCLEAR ADD  ACCPROOF_TRACK_NO VARCHAR(32) ";
                }

                return commonDataOperate.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                // Every dated step logs under this same tag, so only the logged exception shows
                // which step failed.
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                // -1 marks failure; success returns whatever ExecuteSql reports.
                return -1;
            }
        }

        /// <summary>
        /// 整体处理脚本【0125】
        /// 对账数据表追加币制值字段
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0125(bool isWm)
        {
            try
            {
                string sql = string.Empty;

                // The test is negated here, unlike 0116, so isWm selects T_WL_ACCOUNT_STOCK and
                // the other case T_IN_ACCOUNT_STOCK.
                if (!isWm)
                {
                    sql = "ALTER TABLE T_IN_ACCOUNT_STOCK ADD CURRENCY_IDX VARCHAR(32)";
                }
                else
                {
                    sql = "ALTER TABLE T_WL_ACCOUNT_STOCK ADD CURRENCY_IDX VARCHAR(32)";
                }                

                return commonDataOperate.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                return -1;
            }
        }

        /// <summary>
        /// 整体处理脚本【0207】
        /// 申报主干表追加关联账册编号
        /// <param name="isWm">是否泰州库</param>
        /// </summary>
        public int UpdateAllSql_0207(bool isWm)
        {
            try
            {
                string sql = string.Empty;

                // isWm puts the column on T_IWM_INVTSTOCK; otherwise it goes on T_IN_INVTSTOCK.
                if (!isWm)
                {
                    sql = @"ALTER TABLE T_IN_INVTSTOCK ADD CO_AMS_NO VARCHAR(32)";
                }
                else
                {
                    sql = @"ALTER TABLE T_IWM_INVTSTOCK ADD  CO_AMS_NO VARCHAR(32)";
                }

                return commonDataOperate.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                return -1;
            }
        }

        /// <summary>
        /// 整体处理脚本【0217】
        /// 表名称不同的字段追加容差值
        /// 包括：商品明细表、舱单商品明细表，统计表
        /// </summary> 
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0217(bool isWm)
        {
            try
            {
                string sql = string.Empty;

                if (!isWm)
                {
                    // NUMERIC(24,4) allows 20 digits before the decimal point and 4 after, e.g.
                    // 12345.6789. A fifth decimal place is rounded by the database.
                    sql = @"ALTER TABLE T_IN_INVTDTL ADD TENDEROFF_QTY NUMERIC(24,4)";
                }
                else
                {
                    sql = @"ALTER TABLE T_IWM_INVTDTL ADD  TENDEROFF_QTY NUMERIC(24,4)";
                }

                return commonDataOperate.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                return -1;
            }
        }

        /// <summary>
        /// 整体处理脚本【0301】
        /// 预提表商品明细表，追加完税标记字段
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0301(bool isWm)
        {
            try
            {
                string sql = string.Empty;

                if (isWm)
                {
                    // With DEFAULT('0') the database fills '0' into rows that exist when the
                    // column is added and into later rows that omit it.
                    sql = @"ALTER TABLE T_TGG_INVTDTL_GEN ADD EXACT_TAX_OFF_MARK VARCHAR(2) DEFAULT('0')";
                }
                else
                {
                    sql = "";
                }

                return commonDataOperate.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                return -1;
            }
        }

        /// <summary>
        /// 整体处理脚本【0325】
        /// 预提表运输、舱单表，经停关区代码、经停关区名称
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0325(bool isWm)
        {
            // Set on every path, whether skip, execute or catch, so the single return below always
            // has a value.
            int result;
            try
            {
                string sql = string.Empty;

                if (!isWm)
                {
                    sql = "ALTER TABLE T_TGG_TRIF_GEN ADD PASSED_PORT_CODE VARCHAR(4)";
                }
                else
                {
                    sql = "";
                }

                // For isWm the statement is empty, so BreakForVersion skips it and the step
                // returns 0 without touching the database.
                if (BreakForVersion(sql))
                {
                    result = 0;
                }
                else
                {
                    result = commonDataOperate.ExecuteSql(sql);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                result = -1;
            }

            return result;
        }

        /// <summary>
        /// 整体处理脚本【0417】
        /// 全量明细、预提表同步升级
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0417(bool isWm)
        {
            int result;
            try
            {
                string sql = string.Empty;

                // Both branches hold text, so BreakForVersion never skips this step.
                if (!isWm)
                {
                    sql = "ALTER TABLE T_IN_STOCK_DETAIL ADD LAST_SEG_AMS_CODE VARCHAR(18)";                  
                }
                else
                {
                    sql = "ALTER TABLE T_IWM_STOCK_DETAIL ADD  LAST_SEG_AMS_CODE VARCHAR(18)";
                }

                if (BreakForVersion(sql))
                {
                    result = 0;
                }
                else
                {
                    result = commonDataOperate.ExecuteSql(sql);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// 整体处理脚本【0430】
        /// 预提表舱单明细表、全量明细表、增加最细段运输路线
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0430(bool isWm)
        {
            int result;
            try
            {
                string sql = string.Empty;

                if (!isWm)
                {
                    // Extends the same stock detail tables as 0417: T_IN_STOCK_DETAIL without isWm
                    // and T_IWM_STOCK_DETAIL with it.
                    sql = "ALTER TABLE T_IN_STOCK_DETAIL ADD LAST_SEG_TRANSPORT_CTNNO VARCHAR(64)";                         
                }
                else
                {
                    sql = "ALTER TABLE T_IWM_STOCK_DETAIL ADD LAST_SEG_TRANSPORT_CTNNO VARCHAR(64)";                   
                }

                if (BreakForVersion(sql))
                {
                    result = 0;
                }
                else
                {
                    result = commonDataOperate.ExecuteSql(sql);
                }                              
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");
                result = -1;
            }

            return result;
        } 

        /// <summary>
        /// 整体处理脚本【0509】
        /// 全账册码基础表枚举表更新
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0509(bool isWm)
        {
            int result;
            try
            {
                string sql = string.Empty;

                // Both branches are empty, so BreakForVersion always returns true and this step
                // always returns 0.
                if (!isWm)
                {
                    sql = @"";
                }
                else
                {
                    sql = "";
                }

                if (BreakForVersion(sql))
                {
                    result = 0;
                }
                else
                {
                    result = commonDataOperate.ExecuteSql(sql);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// 整体处理脚本【0531】
        /// 仓储数据对账查询优化(需重建索引)
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0531(bool isWm)
        {
            int result;
            try
            {
                string sql = string.Empty;

                // isWm indexes T_IN_INVMTYCLEAR, otherwise T_TGG_INVMTYCLEAR. Both indexes use
                // ACCPROOF_TRACK_NO, which UpdateAllSql_0116 adds to the matching table. 0116
                // therefore has to succeed first, or CREATE INDEX fails and returns -1.
                if (isWm)
                {
                    sql = "CREATE INDEX IDX_T_IN_INVMTYCLEAR_ACCPROOF ON T_IN_INVMTYCLEAR(ACCOUNT_BOOK_NO, ACCPROOF_TRACK_NO)";
                }
                else
                {
                    sql = "CREATE INDEX IDX_T_TGG_INVMTYCLEAR_ACCPROOF ON T_TGG_INVMTYCLEAR(ACCOUNT_BOOK_NO, ACCPROOF_TRACK_NO)";
                }

                // A second run fails because the index name is taken. IsExitsIndex with the same
                // name tells a caller whether to skip.
                if (BreakForVersion(sql))
                {
                    result = 0;
                }
                else
                {
                    result = commonDataOperate.ExecuteSql(sql);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");
                result = -1;
            }

            return result;
        }

        /// <summary>
        /// 整体处理脚本【0607】
        /// 全账册码对账表结构调整(账册对账数据表结构调整：字段去外币、币制；增加对账比例、外币对账数量、外币对账重量，同步ETMS升级脚本)
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0607(bool isWm)
        {
            int result;
            try
            {
                string sql = string.Empty;

                if (!isWm)
                {
                    // Puts the ratio column on the same account stock tables as 0125, again
                    // T_WL_ACCOUNT_STOCK for isWm.
                    sql = @"ALTER TABLE T_IN_ACCOUNT_STOCK ADD COMPARISON_RATIO VARCHAR(20)";
                }
                else
                {
                    sql = @"ALTER TABLE T_WL_ACCOUNT_STOCK ADD  COMPARISON_RATIO VARCHAR(20)";
                }

                if (BreakForVersion(sql))
                {
                    result = 0;
                }
                else
                {
                    result = commonDataOperate.ExecuteSql(sql);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                result = -1;
            }

            return result;
        }

        /// <summary>
        /// 整体处理脚本【0630】
        /// 优化对账查询/生成逻辑
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0630(bool isWm)
        {
            int result;
            try
            {
                string sql = string.Empty;

                if (!isWm)
                {
                    // Same table choice as 0125 and 0607. VARCHAR(8) holds at most eight
                    // characters per value.
                    sql = @"ALTER TABLE T_IN_ACCOUNT_STOCK ADD ACCOUNTING_NETWEIGHT VARCHAR(8)";
                }
                else
                {
                    sql = @"ALTER TABLE T_WL_ACCOUNT_STOCK ADD ACCOUNTING_NETWEIGHT VARCHAR(8)";
                }

                if (BreakForVersion(sql))
                {
                    result = 0;
                }
                else
                {
                    result = commonDataOperate.ExecuteSql(sql);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                result = -1;
            }

            return result;
        }

        /// <summary>
        /// 整体处理脚本【0630】
        /// 优化对账查询/生成逻辑
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0630_1(bool isWm)
        {
            try
            {
                // Runs no statement and returns 0 on every call, the same value a skipped step
                // gives.
                return 0;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                return -1;
            }
        }

        /// <summary>
        /// 整体处理脚本【0720】
        /// 总申报数量字段类型调整为VARCHAR2
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0720(bool isWm)
        {
            int result;
            try
            {
                // isWm is not read here: both environments modify T_IN_STOCK_HEAD. If the database
                // refuses to change the column type for the existing data, the catch returns -1.
                string sql = "ALTER TABLE T_IN_STOCK_HEAD MODIFY DECL_QTY VARCHAR(28)";

                if (BreakForVersion(sql))
                {
                    result = 0;
                }
                else
                {
                    result = commonDataOperate.ExecuteSql(sql);
                }                                            
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                result = -1;
            }

            return result;
        }

        /// <summary>
        /// 整体处理脚本【0801】
        /// 提货单表追加预提标识、费用信息表追加预提标识
        /// </summary>
        /// <param name="isWm">是否泰州库</param>
        /// <returns></returns>
        public int UpdateAllSql_0801(bool isWm)
        {
            int result;
            try
            {
                StringBuilder sbSql = new StringBuilder();

                // 提货单追加预提标识
                sbSql.Append(@"ALTER TABLE T_IN_INVMTY ADD PROVISION_MARK VARCHAR(2) NULL");
                
                // Without isWm, the T_IN_INVMTY statement runs at once through ExecuteNonQuery.
                // The builder is then cleared and refilled with the T_TGG_INVMTY statement, and
                // only the second statement's result is returned.
                if (!isWm)
                {
                    // If this first statement throws, the catch returns -1 and the T_TGG_INVMTY
                    // statement never runs.
                    commonDataOperate.ExecuteNonQuery(sbSql.ToString());
                    sbSql.Length = 0;
                    sbSql.Append(@"ALTER TABLE T_TGG_INVMTY ADD PROVISION_MARK VARCHAR(2) NULL");
                }
                else
                {
                    // Appending an empty string leaves the T_IN_INVMTY statement in the builder,
                    // so with isWm that is the statement run below.
                    sbSql.Append("");
                }

                // The builder always holds a statement, so its length is never below one
                // and this branch is never taken.
                if (sbSql.Length < 1)
                {
                    result = 0;
                }
                else
                {
                    // Runs whatever the builder holds: T_TGG_INVMTY without isWm, T_IN_INVMTY with
                    // it.
                    result = commonDataOperate.ExecuteSql(sbSql.ToString());
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                result = -1;
            }

            return result;
        }

        /// <summary>
        /// 整体处理脚本【0802】
        /// 清空 T_IN_INVTSTOCK_MODIFY_BAK
        /// </summary>
        /// <returns></returns>
        public int UpdateAllSql_0802()
        {
            try
            {
                // Deletes every row; there is no WHERE clause and no isWm choice.
                string sql = "DELETE FROM T_IN_INVTSTOCK_MODIFY_BAK";

                return commonDataOperate.ExecuteSql(sql);
            }
            catch (Exception)
            {
                // Unlike most steps, a failure here is not logged; it only returns -1.
                return -1;
            }
        }

        /// <summary>
        /// 整体处理脚本【0815】
        /// T_IN_INVMTY表追加3个字段
        /// </summary>
        /// <returns></returns>
        public int UpdateAllSql_0815()
        {
            try
            {
                // One ALTER adds three columns in parentheses. If any of them already exists, the
                // whole statement fails, none of the three are added, and -1 is returned. Existing
                // rows get 0, '0' and '0' from the defaults.
                string sql = @"ALTER TABLE T_IN_INVMTY ADD(LAST_TRANAF_PRVOIDE NUMBER DEFAULT 0,FEE_SUP_STAUTS VARCHAR(1) DEFAULT '0',HAS_F_VALUE VARCHAR(1) DEFAULT '0')";

                return commonDataOperate.ExecuteSql(sql);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PlatFormProcess/UpgradeDbToEtms/latesttime");

                return -1;
            }
        }

        /// <summary>
        /// 整体处理脚本【0816】
        /// 修复生成重复配额问题
        /// </summary>
        /// <returns></returns>
        public int UpdateAllSql_0816()
        {
            try
            {
                // Drops the index by name only. If it is already gone, the database error becomes
                // -1.
                string sql = @"DROP INDEX idx_t_trmif_quota_tmp";

                return commonDataOperate.ExecuteSql(sql);
            }
            catch (Exception)
            {
                // As in 0802, the exception is swallowed without a log entry.
                return -1;
            }
        }
    }
}
