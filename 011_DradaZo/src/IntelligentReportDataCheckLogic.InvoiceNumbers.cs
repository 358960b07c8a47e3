/*
 * Builds and runs SQL that matches export declaration ledger rows against customs declaration rows
 * for a given year-month and batch, then fills in piece counts and goods numbers. The query
 * methods pass their text to dataOperate and return typed lists or tables. The update builders
 * only return SQL strings; CntCkfphEmpty concatenates those strings into batches and executes
 * them. CntCkfphEmpty is the main entry point: it copies counts from declarations into ledger
 * rows, aligns detail rows that share a truncated declaration number, and returns declaration
 * numbers from the two archived-record queries. Year-month and batch arguments may hold several
 * values joined by ',' with quotes, and EscapeSqlLiteralList escapes each part.
 */
using DetailEntities.WM;
using Entities.CustomsDeclaration;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace DradaZo
{
    /// <summary>
    /// 用于电子册账核对
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 更新台账商编
        /// </summary>
        public int RunUpdateScript()
        {
            // All three statements go in one batch so that #tgoods is still in scope when the
            // UPDATE reads it: any leftover temp table is dropped first, then refilled, then used.
            StringBuilder sb = new StringBuilder();
            int count = 0;
            sb.AppendLine(@"IF OBJECT_ID(N'tempdb..#tgoods') IS NOT NULL     
BEGIN      
DROP TABLE #tgoods    
END

");
            // Only goods with an empty goods_no and a non-empty mark_no are taken. Their new
            // goods_no is tssb_xh|origin_country|goods_spec|gLevel joined with +. Under SQL
            // Server's default CONCAT_NULL_YIELDS_NULL, a null part or a missing t_tssb_info row
            // makes the whole value null.
            sb.AppendLine(@"select tbi.tssb_xh + '|' + tgo.origin_country + '|' + tgo.goods_spec + '|' + tgo.gLevel as goods_no,tgo.t_goods_id ,tgo.unit,tgo.origin_country,tgo.gName,tgo.goods_spec,tgo.gLevel,tgo.net_weight 
   into #tgoods                                                 
   from t_goods tgo left join t_tssb_info tbi on tgo.t_tssb_id = tbi.tssb_ID
where isnull(tgo.goods_no,'') = '' and isnull(tgo.mark_no,'') <> ''");
            // A ledger row is matched by case-insensitive goods name, level and goods id. Rows
            // whose declaration state is 已归档, 已备案 or '02' keep their goods_no.
            sb.AppendLine("UPDATE LGOODS SET goods_no = T.goods_no FROM dbo.t_ls_goods LGOODS JOIN dbo.t_ls_ws_bgd_info LWBI ON LWBI.lg_bgd_ID = LGOODS.lg_bgd_ID JOIN #tgoods T ON LOWER(T.GNAME) = LOWER(LGOODS.goods_name) AND T.gLevel = LGOODS.goods_level AND T.t_goods_id = LGOODS.t_goods_id where LWBI.lg_bgd_State not in ('已归档','已备案','02')");
            // Returns the value ExecuteSql reports for the whole batch.
            return count = dataOperate.ExecuteSql(sb.ToString());
        }

        /// <summary>
        /// 审批已报关，未报关配对成功的
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        public IList<T> QueryTssbRecords<T>(string sb_ym,string sb_pc)
        {         
            // The first statement copies candidate t_tssb_info rows into #tssb. A row qualifies
            // only if it has a declaration number in t_bgd_gj and a t_jck row, ETLAPPLY_RESULT
            // '1', INV_NO '未备案', no project with bp_state '2', is_wf not 'Y', and at least one
            // goods row with total_qty <= inv_qty.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"
SELECT DISTINCT BGD.bgd_no AS bgd_no,   

                        TSSB.tssb_No AS tssb_no,  

                        TSSB.t_tssb_id AS tssb_ID,   

                        ISNULL(fpCode,'') AS fpCode INTO #tssb FROM t_tssb_info AS TSSB 
                                                LEFT JOIN t_bgd_gj AS BGD ON BGD.tssb_no = TSSB.tssb_No    
                                                JOIN t_jck j ON j.z_tc = BGD.tssb_no    
                                                LEFT JOIN (SELECT proj_bp_no FROM t_proj_info WHERE isnull(bp_state,'') = '2') PROJ ON BGD.custom_proj_no = PROJ.proj_bp_no 
WHERE 
	TSSB.tssb_No is not null  AND ISNULL(BGD.bgd_no, '') <> '' 
AND TSSB.sb_ym in('" + EscapeSqlLiteralList(sb_ym) + "')  AND TSSB.sb_pc IN ('" + EscapeSqlLiteralList(sb_pc) + @"')
                -- AND TSSB.ETLAPPLY_RESULT = '1' AND TSSB.ETLAPPLY_RESULT = '1' AND TSSB.ops_code is not null and TSSB.ops_code  in('01','02')    
                AND TSSB.ETLAPPLY_RESULT = '1' AND BGD.INV_NO='未备案' AND ISNULL(proj_bp_no,'') =''
AND isnull(BGD.is_wf,'')<>'Y'
                 AND TSSB.tssb_ID IN(
                 SELECT t.tssb_ID FROM dbo.t_tssb_goods t WHERE t.total_qty <= t.inv_qty
                 UNION
                 SELECT t.tssb_ID FROM dbo.t_ck_goods t WHERE t.total_qty <= t.inv_qty
                 )
                 
select tssb_no,tssb_ID,fpCode from #tssb fptssb where fptssb.tssb_ID 
in(select tsgoods.tssb_ID from t_tssb_goods tsgoods join t_bgd_gj_lss bgds on bgds.t_goods_id = tsgoods.clinetGoodsID where bgd_no = fptssb.tssb_no) 
and substring(fptssb.tssb_ID,1,1) = 'E'
and fptssb.fpCode = '' 
");
            // Both statements run in one call, so #tssb is visible to the final select. That
            // select keeps ids starting with 'E' that have an empty fpCode and goods listed in
            // t_bgd_gj_lss under the same number.
            return dataOperate.QueryData<T>(sb.ToString());
        }

        /// <summary>
        /// 审批已报关，未报关配对成功的
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        public IList<T> QueryCkbgdRecords<T>(string sb_ym, string sb_pc)
        {
            // Mirrors QueryTssbRecords for t_ck_info, which supplies clientNO and t_ck_id under
            // the same column names. Its final select keeps only ids that do not start with 'E'.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"
SELECT DISTINCT BGD.bgd_no AS bgd_no,   

                        CKD.clientNO AS tssb_no,  

                        CKD.t_ck_id AS tssb_ID,

                        ISNULL(fpCode,'') AS fpCode 

                        INTO #ckd 
                                FROM t_ck_info AS CKD  
                                LEFT JOIN t_bgd_gj AS BGD ON BGD.tssb_no = CKD.clientNO    

                                JOIN t_jck j ON j.z_tc = BGD.tssb_no    

                                LEFT JOIN (SELECT proj_bp_no FROM t_proj_info where isnull(bp_state,'') = '2') PROJ ON BGD.custom_proj_no = PROJ.proj_bp_no 

WHERE 

	ISNULL(CKD.clientNO, '') <> '' 
                AND ISNULL(BGD.bgd_no, '') <> '' 
                AND CKD.sb_ym in('{0}') AND CKD.sb_pc IN ('{1}')

                -- AND CKD.ETLAPPLY_RESULT = '1' AND CKD.ETLAPPLY_RESULT = '1' AND CKD.ops_code is not null and CKD.ops_code  in('01','02')        

               AND CKD.ETLAPPLY_RESULT = '1' and BGD.INV_NO='未备案' AND ISNULL(proj_bp_no,'') =''
 AND isnull(BGD.is_wf,'')<>'Y'
                 AND CKD.t_ck_id IN(
                 SELECT t.tssb_ID FROM dbo.t_tssb_goods t WHERE t.total_qty <= t.inv_qty
                 UNION
                 SELECT t.tssb_ID FROM dbo.t_ck_goods t WHERE t.total_qty <= t.inv_qty
                 )


select * from #ckd ckd where ckd.tssb_ID 
in(select ckgoods.t_ck_id from t_ck_goods ckgoods join t_bgd_gj_lss bgds on bgds.t_goods_id = ckgoods.clinetGoodsID where bgd_no = ckd.tssb_no)
and substring(ckd.tssb_ID,1,1) <> 'E'
and ckd.fpCode = ''
");
            // {0} and {1} are filled after escaping. The SQL text has no other braces, so
            // string.Format treats the rest as literal.
            return dataOperate.QueryData<T>(string.Format(sb.ToString(), EscapeSqlLiteralList(sb_ym), EscapeSqlLiteralList(sb_pc)));
        }

        /// <summary>
        /// 更新台账查抄单据件数
        /// </summary>
        public string UpdateTssbInvNO(string inv_no, string hwcksb_ID)
        {
            // Delegates to UpdateInvNO with the ledger table name. The string it returns is
            // appended to a batch by CntCkfphEmpty and is not executed here.
            return UpdateInvNO(inv_no, hwcksb_ID, "t_tssb_info");
        }

        /// <summary>
        /// Same as UpdateTssbInvNO but targets t_ck_info. CntCkfphEmpty calls it once per
        /// declaration-number group.
        /// </summary>
        public string UpdateCkbgdInvNO(string inv_no, string ckbgd_ID)
        {
            return UpdateInvNO(inv_no, ckbgd_ID, "t_ck_info");
        }

        /// <summary>
        /// 更新台账查抄单据件数
        /// </summary>
        public string UpdateTssbInvNO(string inv_no,string bgd_no, string sb_ym, string sb_pc)
        {
            // The format arguments are in a different order from the placeholder numbers: {0} is
            // inv_no, {1} sb_ym, {2} sb_pc, {3} bgd_no. The WHERE clause limits the update to rows
            // with total_qty greater than inv_qty, with a null is_wf read as 'N', and to ids that
            // either do not start with 'E' or have ETLAPPLY_RESULT '1'.
            string sql = string.Format(@"DECLARE @bgd_no varchar(20),@inv_no int

SELECT  @bgd_no = ''{3}''--申报单编号

SELECT @inv_no = ''{0}''--件数
UPDATE  t_tssb_info SET invt_qty = @inv_no 

FROM    t_tssb_info t left join t_bgd_gj bgd on t.tssb_No = bgd.tssb_no

WHERE   sb_ym = ''{1}'' and sb_pc = ''{2}'' and bgd_no = @bgd_no and isnull(is_wf,'N') = 'N'  and inv_no =''未备案''
and total_qty>inv_qty 

and (substring(t.tssb_ID,1,1) <> 'E' or (substring(t.tssb_ID,1,1) = 'E' and ETLAPPLY_RESULT = '1'))
", inv_no, sb_ym, sb_pc, bgd_no);

            // The text is only returned; the caller decides when to run it.
            return sql;

        }

        /// <summary>
        /// 统计申报表头fpcode为空的数量
        /// </summary>
        public List<string> CntCkfphEmpty(string sb_ym,string sb_pc)
        {
            List<string> details = new List<string>();
            // Each list is escaped once here so every query below can drop it straight into an IN
            // ('...') clause.
            string ymList = EscapeSqlLiteralList(sb_ym);
            string pcList = EscapeSqlLiteralList(sb_pc);

            #region 出口部分代码

            #region 1.报关单是否从申报产生的，如果是，保证申报单件数不大于报关单件数
            //只抄入报关单对应的申报单数据
            IList<ExportDetailDeclarationEntity> ckDetails = this.QueryDetailsTable<ExportDetailDeclarationEntity>("Export_Detail_Declaration", string.Format("SELECT * from   Export_Detail_Declaration where  (ENTLAPPLY_RESULT='1' or ETLAPPLY_RESULT = '1' or IsSynOffline = '1') AND declaration_state<>'STATE01' and sb_ym in('{0}') and sb_pc in ('{1}')", ymList, pcList));
            // Step 1 runs only when the period has export detail rows with an approved result flag
            // or offline sync and a state other than STATE01.
            if (ckDetails.Count > 0)
            {
                #region 出口报关单从申报系统产生
                List<string> updateSqlList = new List<string>();
                // SelectAllCkbgdData receives the table name and a FROM/WHERE fragment for the
                // declaration main rows of the same periods.
                IList<CustomsDeclarationForExport> ckList = SelectAllCkbgdData<CustomsDeclarationForExport>("customsdeclaration", string.Format("BGD_BGD_Main s WHERE s.sb_ym in('{0}')  AND s.sb_pc in ('{1}')",ymList,pcList));
                // Pairs detail rows with declaration rows by bgd_no after each side is filtered by
                // its own predicate. Each pair produces one ledger update keyed by the detail's
                // tssb_ID.
                var exportQuery = from ckd in ckDetails.Where(IsEmptyValue)
                                  join bgd in ckList.Where(IsBlankValue)
                                  on ckd.bgd_no equals bgd.bgd_no
                                  select new
                                  {
                                      ckd.inv_no,
                                      ckd.tssb_ID
                                  };
                // Statements are concatenated and flushed every 50 items. For example, 120 matches
                // give batches of 50 and 50 here, and 20 from the trailing flush.
                int i = 0;
                StringBuilder sb = new StringBuilder();
                foreach (var item in exportQuery)
                {
                    i++;
                    sb.Append(UpdateTssbInvNO(item.inv_no, item.tssb_ID));
                    if (i % 50 == 0)
                    {
                        updateSqlList.Add(sb.ToString());//每50条执行一次
                        sb.Clear();
                    }
                }
                // Flushes the remainder that did not fill a batch of 50.
                if (sb.Length > 0)
                {
                    updateSqlList.Add(sb.ToString());
                    sb.Clear();
                }

                // The second join matches on texts produced by ConvertToText and ConvertToTextAlt.
                // It is then grouped by bgd_no, so each declaration number gets one t_ck_info
                // update using the first pair's inv_no.
                var declarationQuery = from ckd in ckDetails.Where(IsDeclarationCandidate)
                                       join bgd in ckList
                                       on ConvertToText(ckd) equals ConvertToTextAlt(bgd)
                                       select new
                                       {
                                           ckd.inv_no,
                                           ckd.bgd_no
                                       };
                // The counter restarts but sb is already empty after the flush above, so no batch
                // mixes statements from the two loops.
                i = 0;
                foreach (var group in declarationQuery.GroupBy(x => x.bgd_no))
                {
                    i++;
                    sb.Append(UpdateCkbgdInvNO(group.First().inv_no, group.First().bgd_no));
                    if (i % 50 == 0)
                    {
                        updateSqlList.Add(sb.ToString());//每50条执行一次
                        sb.Clear();
                    }
                }
                if (sb.Length > 0)
                {
                    updateSqlList.Add(sb.ToString());
                    sb.Clear();
                }

                // Batches from both loops run in one call, after both queries have been fully
                // enumerated.
                if (updateSqlList.Count > 0)
                {
                    ExecuteNonQuery(updateSqlList.ToArray());
                }

                // Both lists are emptied and released before the detail table is reloaded below.
                if (ckDetails != null)
                {
                    ckDetails.Clear();
                    ckDetails = null;
                }
                if (ckList != null)
                {
                    ckList.Clear();
                    ckList = null;
                }
                #endregion

                #region 申报单件数按报关单统一
                // Reloads every export detail row for the period, this time without the
                // result-flag filter used in step 1.
                ckDetails = this.QueryDetailsTable<ExportDetailDeclarationEntity>("Export_Detail_Declaration", string.Format("SELECT * from   Export_Detail_Declaration where sb_ym in('{0}') and sb_pc in ('{1}')", ymList, pcList));
                if (ckDetails.Any())
                {
                    var filteredDetails = ckDetails.Where(IsEmptyCode);
                    // Reuses the sequence if it is already a list; otherwise it is materialized so
                    // the predicate runs only once per row.
                    IList<ExportDetailDeclarationEntity> emptyCodeDetails = filteredDetails as IList<ExportDetailDeclarationEntity> ?? filteredDetails.ToList();
                    if (emptyCodeDetails.Any())
                    {
                        StringBuilder bgdNos = new StringBuilder();
                        Dictionary<string, string> tssbBgdMap = new Dictionary<string, string>();
                        List<string> invSqlList = new List<string>();
                        foreach (var item in emptyCodeDetails)
                        {
                            // Declaration numbers longer than 18 characters are cut to 18; for
                            // example, a 20-character number keeps its first 18. The cut value
                            // serves as both the query filter and the map value.
                            string bgdNo = item.bgd_no.Length > 18 ? item.bgd_no.Substring(0, 18) : item.bgd_no;
                            bgdNos.Append(string.Format(",'{0}'", EscapeSqlLiteral(bgdNo)));
                            // Dictionary.Add throws ArgumentException if two empty-code rows share
                            // a tssb_ID.
                            tssbBgdMap.Add(item.tssb_ID, bgdNo);
                        }
                        string bgdWhere = string.Empty;
                        if (bgdNos.Length > 0)
                        {
                            // Remove(0, 1) drops the leading comma, giving for example " and
                            // bgd_no in ('A','B')".
                            bgdWhere = " and bgd_no in (" + bgdNos.Remove(0, 1) + ")";
                        }
                        // ckDetails now holds only rows whose bgd_no is in that list.
                        ckDetails = this.QueryDetailsTable<ExportDetailDeclarationEntity>("Export_Detail_Declaration", string.Format("SELECT * from   Export_Detail_Declaration where sb_ym in('{0}') and sb_pc in ('{1}'){2}", ymList, pcList, bgdWhere));
                        if (ckDetails.Any())
                        {
                            var invDetails = ckDetails.Where(IsEmptyValue2);
                            // Rows are grouped by GetLeadingCode, and each group key is compared
                            // with the truncated numbers stored in tssbBgdMap.
                            var invGroups = invDetails.GroupBy(GetLeadingCode);
                            if (invGroups.Any())
                            {
                                foreach (var group in invGroups)
                                {
                                    StringBuilder tssbIds = new StringBuilder();
                                    // Collects every tssb_ID mapped to this group's key; all of
                                    // them then receive the first row's inv_no.
                                    foreach (KeyValuePair<string, string> pair in tssbBgdMap)
                                    {
                                        if (pair.Value == group.Key)
                                        {
                                            tssbIds.Append(string.Format(",'{0}'", EscapeSqlLiteral(pair.Key)));
                                        }
                                    }
                                    // Requires at least one tssb_ID to map to the group key. If
                                    // none does, Remove on the empty builder throws
                                    // ArgumentOutOfRangeException.
                                    invSqlList.Add(string.Format("UPDATE Export_Detail_Declaration SET inv_no = '{0}' WHERE tssb_ID IN ({1})", EscapeSqlLiteral(group.First().inv_no), tssbIds.Remove(0, 1)));
                                }
                            }
                            if (invSqlList.Count > 0)
                            {
                                // These updates run through ExcuteSql as their own call, separate
                                // from the ledger batches executed above.
                                ExcuteSql(invSqlList);
                            }
                        }
                    }
                }
                #endregion
            }
            #endregion

            #region 2.单一窗口报关单是否从申报产生的，如果是，保证申报单件数不大于报关单件数

            //查询过归档的申报单
            IList<ExportDetailDeclarationEntity> archivedDetails = this.QueryTssbRecords<ExportDetailDeclarationEntity>(sb_ym, sb_pc);
            //查询过归档报关单数据
            IList<CustomsDeclarationForExport> archivedList = this.QueryCkbgdRecords<CustomsDeclarationForExport>(sb_ym, sb_pc);


            // Step 2 collects declaration numbers from both archived queries, ledger results first
            // and then t_ck_info results. Duplicates between the two are kept.
            foreach (var item in archivedDetails)
            {
                details.Add(item.bgd_no);
            }
            foreach (var item in archivedList)
            {
                details.Add(item.bgd_no);
            }
            #endregion

            // Step 1 changes the database but adds nothing to the result. The list is empty when
            // neither archived query returns rows.
            return details;

            #endregion
        }

        /// <summary>
        /// 生成更新件数的语句
        /// </summary>
        /// <param name="dt"></param>
        public List<string> GetUpdateInvNoSql(DataTable dt)
        {
            List<string> sql = new List<string>();
            // The key column comes from the second underscore-separated part of the table name;
            // for example, t_tssb_info gives tssb_ID. A name without an underscore throws
            // IndexOutOfRangeException.
            string key = dt.TableName.Split('_')[1] + "_ID";
            string strSql;
            foreach (DataRow row in dt.Rows)
            {
                // Values are inserted unquoted as their ToString text, one UPDATE per row.
                strSql = string.Format(@"UPDATE {0} SET INV_NO={1} WHERE {2}={3}", dt.TableName, row["INV_NO"], key, row[key]);
                sql.Add(strSql);
            }
            return sql;
        }

        /// <summary>
        /// 生成更新到期件数的语句
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="sql"></param>
        public void GetUpdateInvNoDlzm(Dictionary<string, string> dic, List<string> sql)
        {
            string strSql;
            // Appends one t_dlzm update per entry to the caller's list, with the entry key as
            // tssb_ID and the entry value as the new (超)定量.
            foreach (KeyValuePair<string, string> pair in dic)
            {
                strSql = string.Format(@"update {0} set (超)定量={1} where tssb_ID={2}", "t_dlzm", pair.Value, pair.Key);
                sql.Add(strSql);
            }

        }

        /// <summary>
        /// 获取报关单
        /// </summary>
        /// <param name="bgdno"></param>
        public DataTable GetckbgdByBgd(List<string> bgdno)
        {
            if (bgdno.Count < 0)
            {
                return null;
            }
            StringBuilder where = new StringBuilder("'");
            foreach (string bgd in bgdno)
            {
                where.AppendFormat(@"'{0}',", EscapeSqlLiteral(bgd));
            }
            where.Remove(where.Length - 1, 1);
            where.Append("'");
            // Each goods line of a matching declaration yields one row: bgd_no, invt_qty as
            // inv_no, and the line's tssb_ID.
            string sql = string.Format("SELECT main.bgd_no, main.invt_qty AS inv_no, item.t_tssb_id AS tssb_ID FROM BGD_BGD_Main AS main JOIN BGD_BGD_Goods_list AS item ON main.ID = item.main_ID WHERE main.bgd_no IN ({0})", where);
            // Returns only the first table of the result.
            return dataOperate.Query(sql).Tables[0];
        }

        /// <summary>
        /// 获取申报单
        /// </summary>
        /// <param name="bgdno"></param>
        public DataTable GetCkSbByBgd(List<string> bgdno,string sb_ym,string sb_pc)
        {
            if (bgdno.Count < 0)
            {
                return null;
            }
            StringBuilder where = new StringBuilder("'");
            foreach (string bgd in bgdno)
            {
                where.AppendFormat(@"'{0}',", EscapeSqlLiteral(bgd));
            }
            where.Remove(where.Length - 1, 1);
            where.Append("'");
            // With the per-enterprise setting, the view is filtered by declaration numbers,
            // year-month and batch. Otherwise only year-month applies, and bgdno and sb_pc are not
            // used.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.以企业为单位)
            {
                string sql = string.Format(@"
SELECT SBJBXTMX.*
FROM dbo.v_SBJBXT_MX_JZZ SBJBXTMX
WHERE SBJBXTMX.bgd_no IN ({2}) AND SBJBXTMX.sb_ym = '{0}' AND sb_pc = '{1}'
", EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc), where.ToString());
                return dataOperate.Query(sql).Tables[0];
            }
            else
            {
                string sql = string.Format(@"
SELECT SBJBXTMX.*
FROM dbo.v_SBJBXT_MX_JZZ SBJBXTMX
WHERE SBJBXTMX.sb_ym = '{0}'
", EscapeSqlLiteral(sb_ym));
                return dataOperate.Query(sql).Tables[0];
            }
        }
        

        /// <summary>
        /// 查询外贸采购发票表数据
        /// </summary>
        public IList<T> QueryPurchaseInvoiceList<T>()
        {
            // Only invoices listed in t_invoice_for_suppliers are returned. The sale order's
            // tssb_ID is converted to nvarchar(13) so it can be compared with the ledger id as
            // text.
            string sql = @"SELECT
	a.invoiceCode1 AS fpcode,
	a.invoiceNumber AS fpnumber,
	a.invoiceDate AS invoicedate,
	substring(b.purchaseId,0,1) AS gjfs,
	b.tradingCurrency AS gjfscode,
	c.waibuOrderNo AS datasouceno,
	main.tssb_No,
	c.tssb_ID AS ywssh,
	goods.clinetGoodsID,
	goods.get_gatherno AS wfcaigoubillno,
	a.invoiceID AS id
FROM
	t_invoice_for_suppliers l_inv
JOIN t_invoice a ON l_inv.invoiceID = a.invoiceID
JOIN t_tssb_info main ON main.tssb_ID = a.tssb_ID
JOIN t_tssb_goods goods ON goods.tssb_ID = a.tssb_ID
JOIN t_purchaseOrder b ON b.purchaseOrderNo = a.purchaseOrderNo
JOIN t_saleOrder c ON convert(nvarchar(13),c.tssb_ID) =  main.tssb_ID";
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 由于查询语句较复杂，通过返回理论发票数净重不一致的相应的 t_tssb_info 的 t_tssb_id 来查询
        /// </summary>
        public IList<T> SelFpcodeNotMatch<T>()
        {
            // A row qualifies when any one of invoice code, number, date or trade currency
            // differs. Ledger nulls are compared as empty strings.
            string sql = @"SELECT DISTINCT    c.invoiceCode1 AS fpCode , c.invoiceNumber AS fpnumber , convert(VARCHAR(10),c.invoiceDate,121) AS invoicedate ,SUBSTRING(d.purchaseId,1,1) AS gjfs , d.tradingCurrency AS gjfscode , e.waibuOrderNo AS datasourceno ,main.tssb_No ,main.t_tssb_id AS ywssh ,goods.clinetGoodsID , goods.get_gatherno AS wfcaigoubillno FROM      t_tssb_info main JOIN t_tssb_goods goods ON goods.tssb_ID = main.t_tssb_id LEFT JOIN t_invoice c ON c.purchaseOrderNo = goods.get_GatherNo LEFT JOIN t_saleOrder e ON CONVERT(NVARCHAR(13), e.tssb_ID) = main.t_tssb_id LEFT JOIN t_purchaseOrder d ON d.purchaseOrderNo = c.purchaseOrderNo WHERE     isnull(main.fpCode,'') <>  c.invoiceCode1 OR isnull(main.fpNumber,'') <>  c.invoiceNumber   OR        isnull(main.invoice_date,'') <>  c.invoiceDate  OR ISNULL(main.trdCurr, '') <> d.tradingCurrency";
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 统计缺失的发票数据条数
        /// </summary>
        public int CountLostRecords()
        {
            // The rows are loaded and counted on the client, so a ledger with several goods lines
            // and no invoice counts once per line.
            string sql = "SELECT goods.tssb_ID FROM t_tssb_goods goods LEFT JOIN t_invoice inv ON inv.tssb_ID = goods.tssb_ID WHERE inv.invoiceID IS NULL";
            int count = dataOperate.Query(sql).Tables[0].Rows.Count;
            return count;
        }


        private static string EscapeSqlLiteralList(string value)
        {
            if (value == null)
            {
                return null;
            }
            // Splits on the quote-comma-quote separator, escapes each part and rejoins with the
            // same separator. A single value is escaped as one part, and null stays null.
            return string.Join("','", value.Split(new[] { "','" }, StringSplitOptions.None).Select(EscapeSqlLiteral));
        }
    }
}
