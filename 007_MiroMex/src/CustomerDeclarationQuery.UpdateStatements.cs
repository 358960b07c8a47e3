/*
 * Builds SQL text for the customs declaration, exchange rate and bill message tables by joining
 * fixed fragments with caller values, and runs some of that SQL directly. Quoted values pass
 * through EscapeSqlValue, but table and column names are inserted as given. Most members only
 * return a statement string, and the caller runs it later through Update or, as a batch, through
 * DeleteHwcksbData. UpdateZBSB and the query and count members execute at once, either on the
 * shared dataOperate field or on a new EvmeBex.DataOperate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data;
using System.Collections;
using ETRIMP_Common;
using System.Data.SqlClient;

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubling each single quote is how SQL writes a quote inside a '...' literal, so a'b
            // becomes a''b. Null stays null, and string concatenation treats null as empty text,
            // so a null value ends up as the empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 删除无纸报关单，比如存储表、存储表子表
        /// </summary>
        public string delInsetData_wm(string tabName, string bgd, string sb_ymCol, string sb_ymValue)
        {
            // Both filters are always written, so a row is removed only when both match. For
            // example, tabName T, bgd B1, column C and value X give DELETE FROM T WHERE
            // BGD_INNER_NO = 'B1' and C='X'.
            string hql;
            string[] sqlArray = new string[9];
            sqlArray[0] = "DELETE FROM ";
            sqlArray[1] = tabName;
            sqlArray[2] = " WHERE BGD_INNER_NO = '";
            sqlArray[3] = EscapeSqlValue(bgd);
            sqlArray[4] = "' and ";
            sqlArray[5] = sb_ymCol;
            sqlArray[6] = "='";
            sqlArray[7] = EscapeSqlValue(sb_ymValue);
            sqlArray[8] = "'";
            hql = string.Concat(sqlArray);
            return hql;
        }

        /// <summary>
        /// 删除手持单，比如存储表、存储表子表
        /// </summary>
        public string delInsetData_sc(string tabName, string bgd, string sb_ymCol, string sb_ymValue)
        {
            string hql = string.Empty;
            // When sb_ymCol is exactly "无", sb_ymValue is ignored and only the BGD_INNER_NO filter
            // is written. The four trailing empty slots add nothing to the concatenated text.
            if (sb_ymCol == "无")
            {
                string[] sqlArray = new string[9];
                sqlArray[0] = "DELETE FROM ";
                sqlArray[1] = tabName;
                sqlArray[2] = " where BGD_INNER_NO = '";
                sqlArray[3] = EscapeSqlValue(bgd);
                sqlArray[4] = "'";
                sqlArray[5] = string.Empty;
                sqlArray[6] = string.Empty;
                sqlArray[7] = string.Empty;
                sqlArray[8] = string.Empty;
                hql = string.Concat(sqlArray);
            }
            else
            {
                // Here the caller's column filter comes first and BGD_INNER_NO second, and both
                // must match for a row to be deleted.
                string[] skhj = new string[9];
                skhj[0] = "DELETE FROM ";
                skhj[1] = tabName;
                skhj[2] = " where ";
                skhj[3] = sb_ymCol;
                skhj[4] = " = '";
                skhj[5] = EscapeSqlValue(sb_ymValue);
                skhj[6] = "' and BGD_INNER_NO = '";
                skhj[7] = EscapeSqlValue(bgd);
                skhj[8] = "'";
                hql = string.Concat(skhj);
            }
            return hql;
        }

        /// <summary>
        /// 修改Ckbgd_ID的集货标志
        /// </summary>
        public string Update_ckbgdFlag(string ckbgdID, string sign)
        {
            string hql;
            string[] sqlArray = new string[5];
            {
                // This sets the flag on the single CKBGD_ID row. The inner braces only group the
                // assignments and have no effect on the result.
                sqlArray[0] = "update CUSTOM_CK_BGD SET CKBGD_CUSHION_INDICATOR = '";
                sqlArray[1] = EscapeSqlValue(sign);
                sqlArray[2] = "' where CKBGD_ID = '";
                sqlArray[3] = EscapeSqlValue(ckbgdID);
                sqlArray[4] = "'";
            }
            hql = string.Concat(sqlArray);
            return hql;
        }

        /// <summary>
        /// 修改tableName中SB_NO的值
        /// </summary>
        public string Update_Order_sbno(string tablename, string sb_no, string idName, string idValue)
        {
            // The table and the id column are both chosen by the caller and inserted unescaped.
            // Only sb_no and idValue are escaped.
            string hql;
            string[] sqlArray = new string[9];
            sqlArray[0] = "Update ";
            sqlArray[1] = tablename;
            sqlArray[2] = " set SB_NO = '";
            sqlArray[3] = EscapeSqlValue(sb_no);
            sqlArray[4] = "' where ";
            sqlArray[5] = idName;
            sqlArray[6] = " = '";
            sqlArray[7] = EscapeSqlValue(idValue);
            sqlArray[8] = "'";

            hql = string.Concat(sqlArray);

            return hql;
        }

        /// <summary>
        /// 修改报关单的状态
        /// </summary>
        public int UpdateZBSB(string ckbgdID)
        {
            // This runs at once on a fresh DataOperate and returns whatever Execute returns. The
            // argument is matched against bgd_no, not against a CKBGD_ID column.
            string sql = "update custom_bgd_movement_id set status='1' where bgd_no='" + EscapeSqlValue(ckbgdID) + "'";
            return new EvmeBex.DataOperate().Execute(sql);
        }


        /// <summary>
        /// 修改汇率表中的值
        /// </summary>
        public string InsertHLSql(string bicode, string biname, string sb_ym, decimal hl)
        {
            // The delete and the insert go into one string, so running it replaces the rate for
            // one BI_CODE and sb_ym pair: existing rows for that pair are removed and then the new
            // row is added. NEWID() gives CON_SEQNO a fresh GUID, and ISRENEW is always 0.
            StringBuilder queryString = new StringBuilder();
            queryString.Append(@" delete from Exchange_Rate  WHERE BI_CODE='" + EscapeSqlValue(bicode) + "' and sb_ym ='" + EscapeSqlValue(sb_ym) + "'");
            // Slots {1} to {5} take the values. hl is written unquoted as a numeric literal.
            // biname is escaped with an inline Replace, so a null biname throws
            // NullReferenceException, unlike the other values.
            queryString.Append(string.Format(" INSERT INTO Exchange_Rate (CON_SEQNO, BI_CODE, BI_NAME, SB_YM, FRATE,ISRENEW) VALUES (NEWID(),'{1}','{2}','{3}',{4},{5}) ",
                DataConfig.DATABASE_NAME, EscapeSqlValue(bicode), biname.Replace("'", "''"), EscapeSqlValue(sb_ym), hl, 0));
            return queryString.ToString();
        }

        /// <summary>
        /// 按汇率标志修改汇率表中的值
        /// </summary>
        public string InsertHL2Sql(string bicode, string biname, string sb_ym, decimal hl, string hl_flag)
        {
            StringBuilder queryString = new StringBuilder();
            // HL_FLAG is part of both the delete filter and the inserted row, so rows for the same
            // code and period but with a different flag are kept.
            queryString.Append(@" delete from Exchange_Rate  WHERE BI_CODE='" + EscapeSqlValue(bicode) + "' and sb_ym ='" + EscapeSqlValue(sb_ym) + "' and HL_FLAG ='" + EscapeSqlValue(hl_flag) + "'");
            queryString.Append(string.Format(" INSERT INTO Exchange_Rate (CON_SEQNO, BI_CODE, BI_NAME, SB_YM, FRATE, HL_FLAG, ISRENEW) VALUES (NEWID(),'{1}','{2}','{3}',{4},'{5}',{6}) ",
                DataConfig.DATABASE_NAME, EscapeSqlValue(bicode), biname.Replace("'", "''"), EscapeSqlValue(sb_ym), hl, EscapeSqlValue(hl_flag), 0));
            return queryString.ToString();
        }


        /// <summary>
        /// 修改报关单表体的条码值
        /// </summary>
        public string UpdateBatchSbztValueQuery(string bgdno, string sbzt)
        {
            string hql;
            string[] sqlArray = new string[5];

            // sbzt is written into BAR_CODE_FACT on every CUSTOM_CKDG_ENTRY row that shares the
            // declaration's BGD_INNER_NO, not on just one line.
            sqlArray[0] = "update CUSTOM_CKDG_ENTRY set BAR_CODE_FACT = '";
            sqlArray[1] = EscapeSqlValue(sbzt);
            sqlArray[2] = "' where BGD_INNER_NO ='";
            sqlArray[3] = EscapeSqlValue(bgdno);
            sqlArray[4] = "'";

            hql = string.Concat(sqlArray);

            return hql;
        }

        /// <summary>
        /// 监控批次是否已经全部审结
        /// </summary>
        /// <param name="cmcode"></param>
        public IList<T> SpdmBatchModifyingQueryData<T>(string cmcode)
        {
            // The text of cmcode followed by DataConfig.DATABASE_NAME is used as the format
            // string, so any {0} placeholder in it receives the FACT_AMOUNT IS NULL condition.
            string s1 = string.Format(cmcode + DataConfig.DATABASE_NAME, @"AND CUSTOM_CKDG_HWCC.FACT_AMOUNT IS NULL");

            string hql = @"SELECT DISTINCT *
                             FROM " + s1 + "'";
            EvmeBex.DataOperate dao = new EvmeBex.DataOperate();
            return dao.QueryData<T>(hql);
        }

        /// <summary>
        /// 修改单价调整表中cmcode的值
        /// </summary>
        public string UpdateBatchCmcodeValueQuery(string ckbgd_ID, string cmcode, string cmname)
        {
            string hql;
            string[] sqlArray = new string[7];
            // CMCODE and CMNAME change together on every CUSTOM_CKDG_HWCC row of the given
            // CKBGD_ID. cmname is escaped inline, so a null cmname throws.
            sqlArray[0] = "Update CUSTOM_CKDG_HWCC set CMCODE = '";
            sqlArray[1] = EscapeSqlValue(cmcode);
            sqlArray[2] = "', CMNAME = '";
            sqlArray[3] = cmname.Replace("'", "''");
            sqlArray[4] = "' where CKBGD_ID ='";
            sqlArray[5] = EscapeSqlValue(ckbgd_ID);
            sqlArray[6] = "'";

            hql = string.Concat(sqlArray);

            return hql;
        }

        /// <summary>
        /// 按list 批量执行删除语句
        /// </summary>
        /// <param name="list"></param>
        public void DeleteHwcksbData(List<string> list)
        {
            // The list is handed unchanged to UserDefineExecute, so statements built by the
            // string-returning methods above can be collected and run in one call.
            dataOperate.UserDefineExecute(list);
        }

        /// <summary>
        /// 查询系统信息表
        /// </summary>
        public DataSet QuerySysInfo()
        {
            // DataConfig.CUSTOM_CODE_NAME supplies the database part of the three-part name, so
            // sysinfo is read from that database and not from the connection's default one.
            return dataOperate.UseDefindSqlQuery(@"select * from " + DataConfig.CUSTOM_CODE_NAME + @".dbo.sysinfo");
        }

        /// <summary>
        /// 按报关日期取出报关单打印数据
        /// </summary>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetBgdDataByDatePrint(DateTime startDate, DateTime endDate)
        {

            StringBuilder sql = new StringBuilder();
            // Isnull(Export_Tax_Rt,9999) lets the CASE pick out lines with no Export_Tax_Rt.
            // GST_NUM and PRINTCNT count those lines, and CHRGS sums ExportTax over the remaining
            // lines, or gives 0 when there are none. For example, three lines where one has a null
            // rate and the other two have ExportTax 10 and 5 give GST_NUM 1, PRINTCNT 1 and CHRGS
            // 15. cn_in_date and I_E_DATE are blank constants, and RECEIPTS is always 0.
            sql.AppendLine(@" SELECT 
CUSTOM_CK_BGD.CKBGD_DATE, 
' ' cn_in_date,
DAT_BI.BI_NAME, 
CUSTOM_CK_BGD.OWNER_TAX_NO, 
CUSTOM_CK_BGD.I_E_PORT, 
' ' I_E_DATE, 
CUSTOM_CK_BGD.FEE_MARK COLLECT_CODE , 
CUSTOM_CK_BGD.DEL_TAX_NO , 
SUM(CASE Isnull(Export_Tax_Rt,9999) WHEN 9999 THEN 1 ELSE 0 END)GST_NUM, 
ISNULL( SUM(CASE Isnull(Export_Tax_Rt,9999) WHEN 9999 THEN 0 ELSE ExportTax END),0)CHRGS, 
0 RECEIPTS ,
SUM(CASE Isnull(Export_Tax_Rt,9999) WHEN 9999 THEN 1 ELSE 0 END) PRINTCNT ,
CUSTOM_CK_BGD.CKBGD_ID KEY_ID " );
            // Because both joins are inner joins, a declaration appears only if it has at least
            // one CUSTOM_CKDG_HWCC row and a DAT_BI row whose BI_CODE equals OWNER_TAX_NO. WHERE
            // 1=1 lets the following lines all start with AND.
            sql.AppendLine(@" FROM CUSTOM_CK_BGD JOIN CUSTOM_CKDG_HWCC ON CUSTOM_CK_BGD.CKBGD_ID = CUSTOM_CKDG_HWCC.CKBGD_ID join DAT_BI  ON OWNER_TAX_NO=BI_CODE WHERE 1=1	" );
            // Both bounds are inclusive and written as yyyy-MM-dd, so the time of day in startDate
            // and endDate is dropped.
            sql.AppendLine(@" AND CUSTOM_CK_BGD.CKBGD_DATE >= '" + startDate.ToString("yyyy-MM-dd") + "'");
            sql.AppendLine(@" AND CUSTOM_CK_BGD.CKBGD_DATE <= '" + endDate.ToString("yyyy-MM-dd") + "'");
            // The GROUP BY covers every selected column that is not aggregated, plus BGD_INNER_NO
            // and CONSIGNOR_NAME, so each declaration gives one output row.
            sql.AppendLine(@" GROUP BY CUSTOM_CK_BGD.BGD_INNER_NO, CUSTOM_CK_BGD.CONSIGNOR_NAME, CUSTOM_CK_BGD.OWNER_TAX_NO, CUSTOM_CK_BGD.I_E_PORT, CUSTOM_CK_BGD.FEE_MARK, CUSTOM_CK_BGD.DEL_TAX_NO, CUSTOM_CK_BGD.CKBGD_DATE,DAT_BI.BI_NAME,CUSTOM_CK_BGD.CKBGD_ID");
            EvmeBex.DataOperate dao = new EvmeBex.DataOperate();
            return dao.UserDefineQuery<Entities.CustomsDeclaration.CustomsDeclarationForExport>(sql.ToString());
        }

        /// <summary>
        /// 打单之后修改报关单的打印次数
        /// </summary>
        public string GetUpdatePrintCountSql(string tableName, string bgdnoCollection)
        {
            // bgdnoCollection is placed raw inside IN ( ), so the caller must pass already quoted,
            // comma-separated values. For example, 'A','B' gives BGD_INNER_NO in ( 'A','B' ). Only
            // rows with IS_DELETE=0 are counted up, and a PRINT_COUNT that is NULL stays NULL,
            // because NULL+1 is NULL in SQL.
            StringBuilder UPDATE = new StringBuilder();
            UPDATE.Append(@" UPDATE ");
            UPDATE.Append(tableName);
            UPDATE.Append(@" SET PRINT_COUNT = PRINT_COUNT +1  ");
            UPDATE.Append(@" WHERE IS_DELETE=0 AND BGD_INNER_NO in");
            UPDATE.Append(@" ( ");
            UPDATE.Append(bgdnoCollection);
            UPDATE.Append(@" ) ");
            return UPDATE.ToString();
        }

        /// <summary>
        /// 执行sql
        /// </summary>
        /// <param name="sql"></param>
        public int Update(string sql)
        {
            // Any SQL text, such as the strings built above, runs on the shared dataOperate, and
            // its return value is passed back unchanged.
            return dataOperate.Execute(sql);
        }

        /// <summary>
        /// 查询CKDG_BGD表中没有备案的数据
        /// </summary>
        public IList<T> SelectCkbgdDataNotFop<T>()
        {
            // This returns distinct bgd_no and CKBGD_ID pairs for declarations in cus_report that
            // have at least one entry row and whose BGD_INNER_NO has no CUS_REPORT_Info message
            // containing any of the three listed phrases.
            string hql = @"SELECT DISTINCT custom_ck_bgd.bgd_no,custom_ck_bgd.CKBGD_ID
                             FROM cus_report.dbo.custom_ck_bgd inner join cus_report.dbo.CUSTOM_CKDG_ENTRY on custom_ck_bgd.BGD_INNER_NO = CUSTOM_CKDG_ENTRY.BGD_INNER_NO
                             where custom_ck_bgd.BGD_INNER_NO not in
                             (
                            select BGD_INNER_NO from cus_report.dbo.CUS_REPORT_Info where  REPMESG like '%已生成电子手册%' or REPMESG like '%已投单%' or REPMESG like '%已说明补税原因退回%'
                             );";

            return dataOperate.QueryData<T>(hql);
        }

        /// <summary>
        /// 查询关联报文个数
        /// </summary>
        /// <param name="list"></param>
        public int SelectProMsspBtsspCount(List<string> list)
        {
            StringBuilder queryString = new StringBuilder();
            foreach (var item in list)
            {
                // An empty builder marks the first item. That item is written as a bare quoted
                // literal right after PRMSSP_ID=, and every later item is prefixed with OR
                // PRMSSP_ID=. For example, [a, b] gives WHERE PRMSSP_ID='a' OR PRMSSP_ID='b'.
                if (string.IsNullOrEmpty(queryString.ToString()))
                {
                    queryString.Append(@"'" + EscapeSqlValue(item) + "'");
                }
                else
                {
                    queryString.Append(@" OR PRMSSP_ID='" + EscapeSqlValue(item) + "'");
                }
            }
            string hql = @" SELECT COUNT(*) FROM EXG_PRODUCT_BILLMSG WHERE PRMSSP_ID=" + queryString.ToString() + " ";
            // COUNT(*) returns one value, which is turned into text and parsed with int.Parse.
            return int.Parse(dataOperate.GetDataScalar(hql).ToString());
        }

        /// <summary>
        /// 查询关联报文个数
        /// </summary>
        /// <param name="list"></param>
        public int SelectCarMsspBtsspCount(List<string> list)
        {
            // This builds the same OR chain as SelectProMsspBtsspCount, but counts rows in
            // EXG_BG_BILLMSG, still keyed on PRMSSP_ID.
            StringBuilder queryString = new StringBuilder();
            foreach (var item in list)
            {
                if (string.IsNullOrEmpty(queryString.ToString()))
                {
                    queryString.Append(@"'" + EscapeSqlValue(item) + "'");
                }
                else
                {
                    queryString.Append(@" OR PRMSSP_ID='" + EscapeSqlValue(item) + "'");
                }
            }
            string hql = @" SELECT COUNT(*) FROM EXG_BG_BILLMSG WHERE PRMSSP_ID=" + queryString.ToString() + " ";
            return int.Parse(dataOperate.GetDataScalar(hql).ToString());
        }
    }
}
