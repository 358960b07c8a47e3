/*
 * Reads and updates declaration, invoice and ledger tables through dataOperate. Most methods build
 * SQL text from a declaration year-month and batch, passing those values through EscapeSqlText,
 * and return typed lists from QueryData, counts, or DataSets. Item lists such as bgdItems and
 * fpItems go into IN clauses exactly as given, so the caller must supply a ready comma-separated
 * SQL value list. Several methods switch SQL text on ConfigInvoker.GetDBType() returning "Oracle".
 * CountDeclaredDetails is built on SelTssbData and SelLedgerData, and CountTssb feeds the result
 * of one query into a second.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EvmeBex;

namespace DradaZo
{
    /// <summary>
    /// 智能申报数据校验Logic实现类
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        #region 更新贸易清单取消为报关单

        /// <summary>
        /// 更新贸易清单取消为报关单
        /// </summary>
        /// <param name="sbYm">申报年月</param>
        /// <param name="sbPc">申报批次</param>
        /// <returns></returns>
        public int CancelBgdDeclaration(string sbYm, string sbPc)
        {
            // The SQL comes from a SqlCustom format template, with sbYm and sbPc as format
            // arguments 0 and 1, so the template decides where and how they appear.
            string sql = SqlCustom.CancelBgdSbzt_WZF;

            // The result is the value InsertOrUpdateOrDeleteBySql returns for the formatted
            // statement.
            return dataOperate.InsertOrUpdateOrDeleteBySql(string.Format(sql, sbYm, sbPc));
        }

        #endregion

        #region 获取ETRIMP_BGDSJQDB导出数据

        /// <summary>
        /// 获取ETRIMP_BGDSJQDB导出数据
        /// </summary>
        /// <param name="sbym">申报年月</param>
        /// <param name="sbpc">申报批次</param>
        /// <returns></returns>
        public IList<T> GetExportData<T>(string sbym, string sbpc)
        {
            // Both joins are left joins, so every declaration row for the year-month and batch is
            // kept. When no etrimp_tssbmxb_lp row has goodsno equal to tssb_id, lp_sale_date
            // becomes '1900-01-01' and matching_rule becomes an empty string. Rows come back
            // sorted by customs_no, highest first.
            string querySql = @"select sbym,
                                       merge_key,
                                       drawback_no,
                                       tssb_id,
                                       customs_no,
                                       business_code,
                                       iocd_code,
                                       oper_mode,
                                       export_date,
                                       invoice_no,
                                       invoice_type,
                                       merchand_no,
                                       merchand_name,
                                       merchand_mark,
                                       merchand_ckh,
                                       trade_currency,
                                       invoice_amount,
                                       merchand_count,
                                       merchand_unit,
                                       merchand_amount,
                                       merchand_netmass,
                                       merchand_veprice,
                                       merchand_vcprice,
                                       exp_invoice_no,
                                       exp_invoice_ver,
                                       merchand_score,
                                       data_level,
                                       a.matching_type matching_type,
                                       case when b.goodsno is null then '1900-01-01' else lp_sale_date end lp_sale_date,
                                       case when b.goodsno is null then '' else c.remark end matching_rule
                                  from etrimp_bgdsjqdb a
                                  left join etrimp_tssbmxb_lp b on a.tssb_id = b.goodsno
                                  left join dic_matching_type c on a.matching_type=c.id
                                  where sbym ='" + EscapeSqlText(sbym) + "' and sbpc ='" + EscapeSqlText(sbpc) + "' order by customs_no desc";

            return dataOperate.QueryData<T>(querySql);
        }

        #endregion

        #region 查询台账匹配表,返回总条数

        /// <summary>
        /// 查询台账匹配表,返回总条数
        /// </summary>
        /// <returns></returns>
        public int QueryLedgerCount()
        {
            // The count query is expected to return a single row whose CNT field holds the total.
            IList<Entities.Rep.Count> reports;

            string sql = SqlCustom.Q_LEDGER_COUNT;

            reports = dataOperate.QueryData<Entities.Rep.Count>(sql);
            // A null or empty result gives 0 instead of an index error, so callers always get a
            // number.
            if (reports != null && reports.Count > 0)
            {
                // Only the first row is read; any further rows are ignored.
                return reports[0].CNT;
            }

            return 0;
        }

        #endregion

        #region 查询台账匹配表

        /// <summary>
        /// 查询台账匹配表
        /// </summary>
        /// <returns></returns>
        public IList<T> QueryLedger<T>()
        {
            string sql = SqlCustom.Q_LEDGER;

            return dataOperate.QueryData<T>(sql);
        }

        #endregion

        #region 查询台账匹配表

        /// <summary>
        /// 查询台账匹配表
        /// </summary>
        /// <returns></returns>
        public IList<T> QueryLedgerMatching<T>()
        {
            string sql = SqlCustom.Q_LEDGER_MATCHING;

            return dataOperate.QueryData<T>(sql);
        }

        #endregion

        #region 查询报关数据清单表

        /// <summary>
        /// 查询报关数据清单表
        /// </summary>
        /// <param name="sbYm">申报年月</param>
        /// <param name="sbPc">申报批次</param>
        /// <returns></returns>
        public IList<T> QueryTssbList<T>(string sbYm, string sbPc)
        {
            // Only rows with status sbzt '1' for the given year-month and batch are returned, in
            // merge_count order.
            string sql = @"select * from etrimp_bgdsjqdb where sbym='" + EscapeSqlText(sbYm) + "' and sbpc='" +
                EscapeSqlText(sbPc) + "' and sbzt='1' order by merge_count";

            return dataOperate.QueryData<T>(sql);
        }

        #endregion

        #region 查询数据条数

        /// <summary>
        /// 查询数据条数
        /// </summary>
        /// <returns></returns>
        public int QueryListCount(string sbYm, string sbPc, string tabName)
        {
            // The condition is built without the WHERE keyword, because GetConditionalDataAmount
            // receives the table name and the condition separately.
            string sql = "";
            string[] whereStrArr = new string[5];
            whereStrArr[0] = " sbym='";
            whereStrArr[1] = EscapeSqlText(sbYm);
            whereStrArr[2] = "' and sbpc='";
            whereStrArr[3] = EscapeSqlText(sbPc);
            whereStrArr[4] = "' and sbzt='1'";

            // For example, sbYm "A1" and sbPc "B2" give " sbym='A1' and sbpc='B2' and sbzt='1'".
            // Table tabName must have all three columns.
            sql = string.Concat(whereStrArr);
            // tabName goes into the call unchanged.
            return dataOperate.GetConditionalDataAmount(tabName, sql);
        }

        #endregion

        #region 查询报关数据清单明细表(通关)

        /// <summary>
        /// 查询报关数据清单明细表(通关)
        /// </summary>
        /// <param name="sbYm">申报年月</param>
        /// <param name="sbPc">申报批次</param>
        /// <returns></returns>
        public IList<T> QueryTsjhList<T>(string sbYm, string sbPc)
        {
            // The result is ordered by merge_invoice_no and then merge_invoice_type, so rows of
            // the same merged invoice sit together.
            string sql = @"select * from etrimp_cnfpb where sbym='" + EscapeSqlText(sbYm) + "' and sbpc='" +
                EscapeSqlText(sbPc) + "' and sbzt='1' order by merge_invoice_no,merge_invoice_type";

            return dataOperate.QueryData<T>(sql);
        }

        #endregion

        #region 查询报关数据清单表(一车货)

        /// <summary>
        /// 查询报关数据清单表(一车货)
        /// </summary>
        /// <param name="sbYm">申报年月</param>
        /// <param name="sbPc">申报批次</param>
        /// <param name="bgdItems">申报商品项目</param>
        /// <returns></returns>
        public IList<T> QueryTssbYsbList<T>(string sbYm, string sbPc, string bgdItems)
        {
            // The year-month and batch filter compares the concatenation SBYM || SBPC with the
            // escaped concatenation of sbYm and sbPc. The UNION joins rows whose merge_key comes
            // from ETRIMP_CNFPB with rows whose merge_key comes from ETRIMP_BGDSJQDB, and drops
            // duplicate rows. bgdItems must be a non-empty SQL value list, because an empty string
            // leaves "IN()" in the text.
            string sql = @"SELECT *
                            FROM ETRIMP_YSBSJQDB B3
                            WHERE merge_key IN (
                                SELECT merge_key
                                FROM ETRIMP_CNFPB
                                WHERE SBYM || SBPC = '" + EscapeSqlText(sbYm + sbPc) + "' AND SBZT = '1' AND MERCHAND_NO IN(" + bgdItems + @"))
                            UNION SELECT *
                                    FROM ETRIMP_YSBSJQDB B
                                    WHERE merge_key IN (SELECT merge_key FROM ETRIMP_BGDSJQDB WHERE SBYM || SBPC = '" + EscapeSqlText(sbYm + sbPc) + "' AND SBZT = '1' AND MERCHAND_NO IN(" + bgdItems + "))";

            return dataOperate.QueryData<T>(sql);
        }

        #endregion

        #region 查询报关数据清单明细表一车货(通关)

        /// <summary>
        /// 查询报关数据清单明细表(一车货)
        /// </summary>
        /// <param name="sbYm">申报年月</param>
        /// <param name="sbPc">申报批次</param>
        /// <returns></returns>
        public IList<T> QueryTsjhYsbList<T>(string sbYm, string sbPc, string fpItems)
        {
            // Same shape as QueryTssbYsbList, but read from ETRIMP_YSBCNFPB. UNION removes rows
            // that appear in both halves, and fpItems must be a non-empty SQL value list.
            string sql = @"SELECT *
                            FROM ETRIMP_YSBCNFPB B3
                            WHERE merge_key IN (
                                SELECT merge_key
                                FROM ETRIMP_CNFPB
                                WHERE SBYM || SBPC = '" + EscapeSqlText(sbYm + sbPc) + "' AND SBZT = '1' AND MERCHAND_NO IN(" + fpItems + @"))
                            UNION SELECT *
                                    FROM ETRIMP_YSBCNFPB B
                                    WHERE merge_key IN (SELECT merge_key FROM ETRIMP_CNFPB WHERE SBYM || SBPC = '" + EscapeSqlText(sbYm + sbPc) + "' AND SBZT = '1' AND MERCHAND_NO IN(" + fpItems + "))";

            return dataOperate.QueryData<T>(sql);
        }

        #endregion

        #region 查询内销分配表

        /// <summary>
        /// 查询内销分配表
        /// </summary>
        /// <returns></returns>
        public IList<T> QueryFpNxList<T>(string fpItems)
        {
            // fpItems is placed straight into the IN list, so it must already contain quoted,
            // comma-separated values.
            string sql = @"SELECT * FROM ETRIMP_NXFPB WHERE MERCHAND_NO IN (" + fpItems + ")";

            return dataOperate.QueryData<T>(sql);
        }

        #endregion

        #region 查询账册表序号

        /// <summary>
        /// 查询账册表序号
        /// </summary>
        /// <returns>序号</returns>
        public IList<T> QueryJbsCmcode<T>()
        {
            // Returns every row of etrimp_jbscisd, with no filter, limited to four columns.
            string sql = "select cmcode,business_code,book_no,bill_no from etrimp_jbscisd";
            return dataOperate.QueryData<T>(sql);
        }

        #endregion
        #region 台账审核 --查询台账匹配表未匹配数据
        /// <summary>
        /// 台账审核 --查询台账匹配表未匹配数据
        /// </summary>
        /// <returns></returns>
        public IList<T> SelLedgerNotMatch<T>()
        {
            // Only rows not flagged as deleted (delflg '0') whose Matching_rule is '91' are
            // returned.
            string sql = "select * from etrimp_zm_source where delflg='0' and Matching_rule='91'";

            return dataOperate.QueryData<T>(sql);
        }


        #endregion

        #region 电子账册库存总表
        /// <summary>
        /// 电子账册库存总表
        /// </summary>
        /// <param name="queryType"></param>
        /// <returns></returns>
        public IList<T> QueryLedgerNo<T>(int queryType)
        {
            // The template contains {0} twice, and string.Format fills both with the same icd_code
            // list. z1 totals quantities from etrimp_jbscisd and z2 from etrimp_jbscoed, and jysl
            // is z1's total minus z2's. txdate is today as yyyy-MM-dd. txdate2 keeps the first
            // eight characters, "yyyy-MM-", and appends "01". Because the joins are left joins, a
            // zmbm with no rows in z1 or z2 gets null sums there.
            string sql = "select substr(to_char(sysdate,'yyyy-MM-dd'),1,8)||'01' txdate2,to_char(sysdate,'yyyy-MM-dd') txdate,a.*,z1.c1,z1.d1,z1.c1 + z1.d1 accumulate_import,z2.c2,z2.d2,z2.c2 + z2.d2 accumulate_export,(z1.c1 + z1.d1 )-(z2.c2 + z2.d2 ) jysl from etrimp_ZM a left join (select merchand_no,sum(si_qty1)d1 ,sum(vdate_ye)c1 from etrimp_jbszmdb a1 left join etrimp_jbscisd a2 on a1.si_no =a2.si_no where a2.icd_code in ({0}) group by merchand_no)z1 on a.zmbm = z1.merchand_no left join (select merchand_no,sum(si_qty1)d2 ,sum(vdate_ye)c2 from etrimp_jbszmdb a1 left join etrimp_jbscoed a2 on a1.si_no =a2.si_no where a2.icd_code in ({0}) group by merchand_no)z2 on a.zmbm = z2.merchand_no ";

            // Type 1 filters on 'E', type 2 on 'D', and types 3 and 4 both use 'D','E'. Any other
            // value skips Format, so the literal {0} stays in the SQL sent to the database.
            switch(queryType)
            {
                case 1:
                    sql = string.Format(sql, "'E'");
                    break;
                case 2:
                    sql = string.Format(sql, "'D'");
                    break;
                case 3:
                    sql = string.Format(sql, "'D','E'");
                    break;
                case 4:
                    sql = string.Format(sql, "'D','E'");
                    break;
            }

            return dataOperate.QueryData<T>(sql);
        }


        #endregion


        #region 查询台帐审核数据
        /// <summary>
        /// 查询台帐审核数据
        /// </summary>
        /// <returns></returns>
        public IList<T> SelectInspectionDeclarations<T>()
        {
            // Selects the declaration rows with sbzt '1' and matching_type '75';
            // SelCountckbgdInWhere counts this same set.
            string sql = "select * from etrimp_bgdsjqdb where sbzt='1' and matching_type='75'";
            return dataOperate.QueryData<T>(sql);
        }

        #endregion

        #region 查询台帐匹配内盘报关未匹配的数据条数
        /// <summary>
        /// 查询台帐匹配内盘报关未匹配的数据条数
        /// </summary>
        /// <returns>数据</returns>
        public DataSet SelCountckbgdInWhere() {
            // The count comes back as a single-cell DataSet, not as an int.
            string sql = @" select count(*) from ETRIMP_BGDSJQDB where sbzt = '1' and matching_type = '75'";
            return (DataSet) dataOperate.QueryDataSet(sql);
        }
        #endregion
        #region 查询台账装备属性
        /// <summary>
        /// 查询台账装备属性
        /// </summary>
        /// <returns></returns>
        public DataSet BuildCountDataSet()
        {

            DataSet ds = new DataSet();
            StringBuilder sbsql = new StringBuilder();
            // Both branches express the same rule in Oracle and in the other dialect. Rows from
            // etrimp_sccm are combined with etrimp_fzccdzcmb rows whose expiry year-month comes
            // before that of the date 60 days ago. Only rows with out_qty above zero and an expiry
            // older than 60 days are kept. A null expiry counts as '1900-01-01', so it always
            // passes the age test.
            if (ConfigInvoker.GetDBType() == "Oracle")
            {
                // Rows are grouped per zmbm and status description and sorted by total out_qty,
                // highest first. Only the status column is returned.
                sbsql.Append(@" select  t.STATUS as EQPT_MTR
                            from (select zmbm, sum(out_qty)sum15 , sum(weight_out) sum16,p.edesc STATUS 
                            from (select * from etrimp_sccm union all  select t.* from etrimp_fzccdzcmb t 
                            where substr(t.Exp_Date, 1, 6) < substr(to_char(sysdate - 60, 'yyyy-mm-dd'), 1, 6)) b 
                            left join dic_eqpt_mtr p on b.EQPT_MTR = p.cdesc
                            inner join etrimp_zm k on b.zmbm = k.zmbm
                            where out_qty>0 and 
                                sysdate - 60 >
                                to_date(case
                                           when exp_date is null then
                                            '1900-01-01'
                                           else
                                            exp_date end,
                                        'yyyy-mm-dd')  
                            group by zmbm,p.edesc) t 
                            order by sum15 desc");
            }
            else
            {
                // IFNULL and the empty-string check map both a null and an empty exp_date to
                // '1900-01-01' before STR_TO_DATE parses it.
                sbsql.Append(@" select  t.STATUS as EQPT_MTR
                            from (select zmbm, sum(out_qty)sum15 , sum(weight_out) sum16,p.edesc STATUS  
                            from (select * from etrimp_sccm union all select t.*
                                        from etrimp_fzccdzcmb t
                                       where left(t.Exp_Date, 6) <
                                             left(date_add(now(), INTERVAL - 60 DAY),
                                                  6)) b left join dic_eqpt_mtr p on b.EQPT_MTR = p.cdesc
                                                  inner join etrimp_zm k on b.zmbm = k.zmbm
                                                  where out_qty>0 and 
                                                  date_add(now(), INTERVAL - 60 DAY) > 
                                                STR_TO_DATE(case when IFNULL(exp_date,'1900-01-01')='' then '1900-01-01' else IFNULL(exp_date,'1900-01-01') end, '%Y-%m-%d')  
                                                  group by zmbm,p.edesc) t 
                            order by sum15 desc ");
            }
            return (DataSet) dataOperate.QueryDataSet(sbsql.ToString());
        }


        #endregion
        #region 查询“导出发票清单”数据
        /// <summary>
        /// 查询“导出发票清单”数据
        /// </summary>
        /// <param name="bgdItems">商品项目</param>
        /// <returns>Int32</returns>
        public int QuerExportInvoiceList<T>(string bgdItems)
        {
            StringBuilder sb = new StringBuilder();
            // On Oracle the session date format is set before the two queries run, so date columns
            // in their results use yyyy-MM-dd.
            if (ConfigInvoker.GetDBType() == "Oracle")
            {
                sb.Append(@"alter session set nls_date_format = 'yyyy-MM-dd'");

                dataOperate.UserDefinedExecute(sb.ToString());
            }

            //通关数据
            string tgsql = @"select business_code,tssb_id,invoice_no,invoice_type,merchand_no,merchand_name,merchand_mark,merchand_unit,merchand_amount,merchand_netmass
  from etrimp_bgdsjqdb 
 where trade_type = '0' 
   and merchand_no in (" + bgdItems + ")";
            // Only the row count of the mapped list is used; the rows themselves are discarded.
            int ctgsql = dataOperate.QueryData<T>(tgsql).Count;

            //账册数据
            string zcsql = @"select business_code,c.tssb_id,invoice_no,invoice_type,merchand_no,merchand_name,merchand_mark,merchand_unit,merchand_amount,merchand_netmass
  from etrimp_tssbmxb_lp a
 left join etrimp_matching_ccb b 
    on a.sbym = b.sbym and a.sbpc = b.sbpc and a.goodsno = b.goodsno and b.delflg = '0'
 left join etrimp_bgdsjqdb c 
    on b.sbym = c.sbym and b.sbpc = c.sbpc and b.tssb_id = c.tssb_id and c.sbzt = '1'
 where a.merchand_no in (" + bgdItems + ")";
            int czcsql = dataOperate.QueryData<T>(zcsql).Count;

            // The result is the plain sum of both counts. For example, 4 customs rows and 6 ledger
            // rows give 10.
            return ctgsql + czcsql;
        }
        #endregion
        #region 查询已申报总提交申报数量
        /// <summary>
        /// 查询已申报总提交申报数量
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <returns>Int32</returns>
        public int CountTssb(string sb_ym)
        {
            int rt = 0;
            DataSet ds = new DataSet();
            //判断是否有已申报数据
            StringBuilder querysql = new StringBuilder();
            // The inner selects return, for each table, the latest sbym among status '1' rows
            // whose merge_key occurs more than once. The UNION merges the two values.
            querysql.Append("SELECT sbym FROM ( ");
            querysql.Append("SELECT max(sbym) sbym ");
            querysql.Append("FROM etrimp_bgdsjqdb ");
            querysql.Append("where sbzt='1' and merge_key in ");
            querysql.Append("(select merge_key from etrimp_bgdsjqdb where sbzt='1' group by merge_key having count(*)>1 ");
            querysql.Append(") ");
            querysql.Append("union ");
            querysql.Append(" SELECT max(SBYM) sbym ");
            querysql.Append(" FROM etrimp_cnfpb ");
            querysql.Append(" where sbzt='1' and merge_key in ");
            querysql.Append(" (select merge_key from etrimp_cnfpb where sbzt='1' group by merge_key having count(*)>1 ");
            querysql.Append(") ");
            querysql.Append(")  ");
            // With sb_ym given, only candidates up to that year-month are kept; without it, only
            // non-null candidates remain. The descending order then puts the latest candidate
            // first.
            if (!string.IsNullOrEmpty(sb_ym)) { 
                querysql.AppendFormat(@"WHERE sbym<= '{0}' ",EscapeSqlText(sb_ym));
            }
            if (string.IsNullOrEmpty(sb_ym))
            {
                querysql.Append("WHERE sbym is not null ");
            }
            querysql.Append("order by sbym desc ");

            ds = (DataSet)dataOperate.QueryDataSet(querysql.ToString());
            // Tables[0] is read without checking the table count, and an empty sbym in the first
            // row means there are no declared data, so 0 is returned.
            if (ds != null && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["sbym"].ToString() != "")
            {                
                // Distinct (sbym, merge_key) pairs are counted from both tables for the year-month
                // found. UNION ALL keeps a pair that exists in both tables twice in the count.
                StringBuilder sql = new StringBuilder();
                sql.Append(@" select count(1) counts from ( ");
                sql.Append(" select bgd.sbym,bgd.merge_key ");
                sql.Append(" from etrimp_bgdsjqdb bgd ");
                sql.Append(" where bgd.sbzt='1' ");
                sql.Append(" and bgd.sbym <= '" + ds.Tables[0].Rows[0]["sbym"].ToString() + "' ");
                if (ConfigInvoker.GetDBType() == "Oracle")
                {
                    // Declaration rows whose tssb_id is '@' are left out; invoice rows get no such
                    // filter.
                    sql.Append(" and (case when bgd.tssb_id<>'@' then 'Y' else 'N' end)='Y' ");
                }
                else
                {
                    sql.Append(" and (case when bgd.tssb_id<>'@' then 'Y' else 'N' end)='Y' ");
                }
               
                sql.AppendFormat(" and bgd.sbym = '{0}' ", ds.Tables[0].Rows[0]["sbym"].ToString());
                sql.Append(" GROUP BY bgd.sbym, bgd.merge_key ");
                sql.Append(" union all ");
                sql.Append(" select cnf.sbym,cnf.merge_key from etrimp_cnfpb cnf ");
                sql.Append(" where cnf.sbzt='1' ");        
                sql.Append(" and cnf.sbym = '" + ds.Tables[0].Rows[0]["sbym"].ToString() + "' "); 
                sql.Append(" GROUP BY sbym, merge_key ");
                sql.Append(") ");

                // ReadInt32 reads the single counts value as the result.
                rt = dataOperate.ReadInt32(sql.ToString());
            }
            // Stays 0 when the first query finds no year-month.
            return rt;
        }
        #endregion

        #region 查询当前申报报关单明细数据
        /// <summary>
        /// 查询当前申报报关单明细数据
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns></returns>
        public IList<T> SelTssbData<T>(string sb_ym, string sb_pc)
        {
            string sql = string.Format("select * from etrimp_bgdsjqdb where sbym='{0}' and sbpc='{1}' and sbzt='1'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            return dataOperate.QueryData<T>(sql);
        }
        #endregion

        #region 查询当前申报台账数据
        /// <summary>
        /// 查询当前申报台账数据
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns></returns>
        public IList<T> SelLedgerData<T>(string sb_ym, string sb_pc)
        {
            string sql = string.Format("select * from etrimp_tssbmxb_lp where sbym='{0}' and sbpc='{1}'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            return dataOperate.QueryData<T>(sql);
        }
        #endregion

        #region 查询当前申报明细条数
        /// <summary>
        /// 查询当前申报明细条数
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns>Int32</returns>
        public int CountDeclaredDetails(string sb_ym, string sb_pc)
        {
            int count = 0;
            List<string> keys = new List<string>();
            // Both lists are loaded for the same year-month and batch; the declaration query keeps
            // only sbzt '1' rows, while the ledger query takes all rows.
            IList<DetailEntities.WM.ExportDetailDeclarationEntity> declarations = SelTssbData<DetailEntities.WM.ExportDetailDeclarationEntity>(sb_ym, sb_pc);
            IList<Entities.MatchingDocuments.Ledger> ledgers = SelLedgerData<Entities.MatchingDocuments.Ledger>(sb_ym, sb_pc);

            // Both foreach loops expect non-null lists from QueryData.
            foreach (DetailEntities.WM.ExportDetailDeclarationEntity declaration in declarations)
            {
                keys.Add(declaration.ID.ToString());
            }

            foreach (Entities.MatchingDocuments.Ledger ledger in ledgers)
            {
                keys.Add(ledger.ledger_ID.ToString());
            }

            // Keys are not de-duplicated, so the count equals declarations plus ledger rows. For
            // example, 3 declarations and 2 ledger rows give 5.
            count = keys.Count();
            return count;
        }
        #endregion

        #region 更新等待申报、不可申报状态
        /// <summary>
        /// 更新等待申报状态
        /// </summary>
        /// <returns></returns>
        public int UpdateTssbRecords()
        {
            StringBuilder strb = new StringBuilder();
            // Both updates are wrapped in one BEGIN ... END block, so a single call to the
            // database runs them. This is PL/SQL syntax.
            strb.Append("BEGIN ");
            strb.Append("UPDATE etrimp_bgdsjqdb ");
            // decode with no default returns '0' when cstnm_cop is null and null otherwise, so
            // every sbzt '1' row becomes '0' or null. The invoice table does the same with
            // organization_code.
            strb.Append("SET sbzt = decode(cstnm_cop, null, '0') ");
            strb.Append("WHERE sbzt IN('1'); ");
            strb.Append("UPDATE etrimp_cnfpb ");
            strb.Append("SET sbzt = decode(organization_code, null, '0') ");
            strb.Append("WHERE sbzt IN('1'); ");
            strb.Append("END;");
            // The return value is whatever InsertOrUpdateOrDeleteBySql reports for the whole
            // block.
            int rt = dataOperate.InsertOrUpdateOrDeleteBySql(strb.ToString());

            return rt;
        }
        #endregion
    }
}
