/*
 * Holds SQL text for invoice, declaration, filing-record, statistics and upload-state tables as
 * public static strings and read-only properties that other code reads. Most entries are whole
 * statements with named placeholders (:name, a few @name) that the caller binds. Others are
 * fragments, such as a lone quote, an "in (" prefix or a {0} template, which the caller
 * concatenates or formats. Field initializers are evaluated once when the class initializes, while
 * expression-bodied properties rebuild their text on every read. GetBgdSoonOverdueCount also
 * overwrites GlobalSystemParam.BgdOverdueRemindDays whenever it is read.
 */
using System;


namespace ETRIMP_Common
{
    public static class CommonSqls
    {
        #region 增值税发票开具相关的sql语句

        /// <summary>
        /// 取得开票明细sql
        /// </summary>
        public static string CreateInvoiceSelectGhsSql = "select a.gds_seq,a.gname,a.cmcode,a.szcounts,a.szprice,a.szcode,(a.tax_rate*100) as tax_rate,j.dlzm,j.dlzm_name from etrade_exp_declaration_z_ps as a,etrade_exp_ldlp as b,etrade_exp_jzt_detail as j " +
            "where a.declaration_pno = b.ldlp_no and a.cmcode = j.cmcode(+) and (b.twdm in (@twdm) or @twdm = '全部') and b.szpzdm in (@szpzdm) and b.ts_firstdate = true " +
            "and b.declaration_pno = (select declaration_pno from etrade_exp_ldlp where declaration_id = (select declaration_id from etrade_exp_ldlp where ldlp_no = @ldlp_no))" +
            "ORDER BY a.gds_seq ";

        /// <summary>
        /// 取得开票明细CmcodeComboxList
        /// </summary>
        public static string CreateInvoiceCmcodeComboxList = "SELECT a.declaration_z_id as cmcode_id FROM etrade_exp_jzt_detail as a, (SELECT cmcode FROM  etrade_exp_declaration_z_ps  WHERE 1=1 and  declaration_pno = " +
            "(SELECT declaration_pno FROM etrade_exp_ldlp WHERE ldlp_no = :ldlp_no) ) as b WHERE a.cmcode = b.cmcode and dlzm = :dlzm ";

        /// <summary>
        /// 增值税发票开具开票明细查询sql
        /// </summary>
        public static string CreateInvoiceDataDetailsSearchSql = "SELECT a.gds_seq, a.gname, a.cmcode, a.szprice, a.szcode, b.ldlp_no, a.farrival_counts," +
                                                                       "(select max(e.istate) from etrade_exp_declaration_dec as d,etrade_exp_declaration_upload_data as e " +
		                                                               "where trim(b.enterprise_current_code) = trim(d.sb_uni_no) and trim(b.ciq_current_code) = trim(d.sb_dept_seq) " +
                                                                       "and trim(d.declaration_no) = trim(e.declaration_no) and e.istate <> 'F' GROUP BY d.declaration_no ) as istate," +
                                                                       "c.declaration_type,b.ldlp_create_date FROM etrade_exp_declaration_z_ps a, etrade_exp_ldlp b, etrade_exp_declaration_sbd c  WHERE a.declaration_pno = b.ldlp_no and c.declaration_no = b.declaration_no and c.sca_no = b.bond_reg_no " +
                                                                       "and (c.declaration_type='HGD' or c.declaration_type='CKSBD') " +
                                                                       "and (b.twdm in (@twdm) or @twdm = '全部') and b.szpzdm in (@szpzdm) and ((c.declaration_type='HGD' and c.declaration_status = 'HGD1000') or (c.declaration_type='CKSBD' and c.declaration_status = 'SBD1000') and c.status = '5')" +
                                                                       "and b.declaration_pno = (select declaration_pno from etrade_exp_ldlp where declaration_id = (select declaration_id from etrade_exp_ldlp where ldlp_no = @ldlp_no)) group by b.ldlp_no, a.gds_seq, a.gname, a.cmcode, a.szcounts, a.szprice, a.szcode, a.farrival_counts ORDER BY a.gds_seq";

        /// <summary>
        /// 增值税发票开具开票数据写入汇总单临时表sql
        /// </summary>
        public static string CreateInvoiceWriteHzdSql = "INSERT INTO etrade_exp_tzd_detail (tzd_detail_id, FPHXZ, SPMC, SPBM, XH, JE, SL, SE, KCE, REL_PPER, REL_PAPER, FGCSE)" +
            "select uuid() as tzd_detail_id, :FPHXZ as FPHXZ, gname as SPMC, cmcode as SPBM, gds_seq as XH, szprice as JE, tax_rate as SL, '0' as SE, to_number(farrival_counts) as KCE, '0' as REL_PPER, '0' as REL_PAPER, '0' as FGCSE " +
            "from etrade_exp_declaration_z_ps as a, etrade_exp_ldlp as b " +
            "where a.declaration_pno = b.ldlp_no";

        /// <summary>
        /// 开票明细查询sql
        /// </summary>
        public static string SelectCreateInvoiceDataDetailsSql = "SELECT a.gds_seq,a.gname,a.cmcode,a.szprice,a.szcode,b.ldlp_no,a.farrival_counts,e.istate FROM etrade_exp_declaration_z_ps a,etrade_exp_ldlp b,etrade_exp_declaration_sbd c,etrade_exp_declaration_dec d,etrade_exp_declaration_upload_data e " +
            "WHERE a.declaration_pno = b.ldlp_no and c.declaration_no = b.declaration_no and c.sca_no = b.bond_reg_no  and (c.declaration_type='HGD' or c.declaration_type='CKSBD')" +
            "and (b.twdm in (@twdm) or @twdm = '全部') and b.szpzdm in (@szpzdm) and ((c.declaration_type='HGD' and c.declaration_status = 'HGD1000') or (c.declaration_type='CKSBD' and c.declaration_status = 'SBD1000') and c.status = '5') and e.istate <> 'C'" +
            "and d.sb_uni_no = enterprise_current_code and d.sb_dept_seq = ciq_current_code and c.declaration_no = e.declaration_no " +
            "group by b.ldlp_no,a.gds_seq,a.gname,a.cmcode,a.szcounts,a.szprice,a.szcode,a.farrival_counts ORDER BY a.gds_seq";

        /// <summary>
        /// 开票明细查询sql【增加查询条件：按照开票内容】 0510
        /// </summary>
        public static string SelectCreateInvoiceDataDetailsInSql = "{0}";

        /// <summary>
        /// 最后入库一笔数据
        /// </summary>
        public static string GetLdlp_NoMax = "SELECT max(ldlp_no) as ldlp_no FROM etrade_exp_ldlp";

        #endregion
        #region 根据核消备案单物料编号和舱单舱单备注匹配cmcode
        /// <summary>
        /// 根据核消备案单物料编号和舱单舱单备注匹配cmcode
        /// </summary>
        public static string GetHxbgdWithJltzContrast = "SELECT cmcode FROM etrade_exp_jzt_detail WHERE CKHWWLBH = :bh OR BZ = :bz";
        /// <summary>
        /// 根据核消备案单物料编号和物料序号匹配cmcode
        /// </summary>
        public static string GetHxbgdWithJltzContrastNotIn = "SELECT cmcode FROM etrade_exp_jzt_detail WHERE CKHWWLBH = :bh OR BZ = :bz " +
            "INTERSECT SELECT cmcode FROM etrade_exp_declaration_z_ps WHERE szcode = :xh";
        #endregion

        #region 更新手册的报关单体现税成品归类dhk文字和税成品编码
        /// <summary>
        /// 根据单毛重和单净重计算体现税
        /// </summary>
        public static string GetHgdjcNoFromJltzWithSzchx = "SELECT cmcode FROM etrade_exp_jzt_detail WHERE SZCHX = '003'";

        /// <summary>
        /// 计算体现税
        /// </summary>
        public static string TayCalcWithHgdjc_noLostFocus = "SELECT sum(t.tax) AS taySum "
            + "FROM etr.etrade_exp_ldlp l, "
            + "(SELECT x.ldlp_no, s.cmcode, s.szprice, s.szcounts, s.gds_seq, s.PPER, x.closing_use, "
            + "CASE WHEN s.tax_id = '05170101' OR b.tax_id = '09010301' THEN s.szprice * s.szcounts * (1 - s.PPER / 100) * b.closing_value / 100 "
            + "ELSE s.szprice * s.szcounts * s.PPER / 100 END AS tax "
            + "FROM etr.etrade_exp_declaration_z_ps s "
            + "INNER JOIN etr.etrade_exp_ldlp x ON s.declaration_pno = x.ldlp_no "
            + "INNER JOIN etr.etrade_exp_declaration_tariff t ON x.declaration_no = t.declaration_no "
            + "INNER JOIN etr.etrade_exp_declaration_ex_doc j "
            + "ON x.closing_use = j.closing_use AND s.declaration_z_id = j.declaration_z_id "
            + "LEFT JOIN etr.etrade_exp_tax_item b ON j.closing_use = b.closing_use "
            + "INNER JOIN etr.etrade_exp_jzt_detail w ON s.cmcode = w.cmcode "
            + "WHERE x.ldlp_no = :ldlp_no AND t.TAXBAS_CODE = '07' "
            + "AND (CASE WHEN w.MODIFY_TAG = '5' THEN 1 "
            + "ELSE w.MODIFY_TAG || '_' || new_number(replace(w.szcms,'，',',') ,s.szprice,s.szcounts) END) in (:cms) "
            + "limit 1) AS t LEFT JOIN etr.etrade_exp_jzt_detail AS d "
            + "ON t.cmcode = d.cmcode WHERE l.ldlp_no = :ldlp_no";
        #endregion

        /// <summary>
        /// 舱单明细从核销备案单comlist表取已减值（税则品名为包装物料去掉备案文件自带车间废品；BOM中已经维护均耗、且需体现的物料的耗用量直接取BOM维护的均耗量）
        /// </summary>
        public static string GetHwcksbHgdjcNotDeclarationData = "SELECT xh, cpmc, cpmc_en, cpxh, jldw, jldw_str, sl, dhsl, dhxs FROM etrade_emp_declaration_comlist_ps b WHERE bgd_id = :bgd_id " +
            "and NOT (hwlbdm = '4' AND sfzzswdws = '1') AND not ( (xh = '999' OR instr(wlbm,'无') <> 0 OR instr(wlbm,'废旧') <> 0 OR instr(wlmc,'加工过程中') <> 0)" +
            "AND EXISTS(SELECT 1 FROM etrade_emp_declaration_item c WHERE b.bgd_id = c.bgd_id AND c.gb_type = 'A' AND c.note = '11'))" +
            "AND CASE WHEN EXISTS(SELECT 1 FROM etrade_emp_declaration_comlist_ps a WHERE a.bgd_id = :bgd_id AND a.xh = b.wlbm) THEN (dhsl * cj_lhb) <> 0 ELSE 1=1 END";

        /// <summary>
        /// 生成他管备案语句(国内来料)
        /// </summary>
        public static string GetNotDetectGnGhsInfo = "select gs.ghs_id,gs.cmcode,gs.ghs_length,gs.ghs_size,gs.ghs_measu_nuit,gs.ghs_currency,gs.nsrj_currency,gs.amount,gs.nsrj_notaxamt,gs.ghs_amt,gs.ghs_amt_rmb," +
            "kgg.customs_regim_cde,kgg.trade_country,kgg.delivery_country,kgg.orgn_country,kgg.first_dest_port,kgg.dpt_port,kgg.trade_cplt_cde,kgg.trade_mode,kgg.whous_no,kgg.area_cde," +
            "gi.etpsother_code,gi.etpsother_name,gs.taxbas_code,gs.fxdj,kgg.gcode,gs.ghs_rel_points,gs.ghs_fnl_points,gs.ghs_nm_g,gs.ghs_nt_g,gs.supvmode_cdd,gs.nsrj_cuspcs_mnycde,gs.nsrj_cpsmtlunt_nm," +
            "gs.ghs_cpsmtlunt_no,gs.nsrj_secd_lawf_qty,gs.ghs_secd_lawf_qty,gs.cusfiscalymd,gs.ghs_hawb,gs.ghs_mawb,gs.nsrj_no,gs.ghs_wrhs_no,gi.channel_no,kgg.gf_name,kgg.gf_code,kgg.gf_contno,gs.zhbzh," +
            "gs.nsrj_mtpck,gs.nsrj_netwt,gs.nsrj_grswt,gs.ghs_jby_sldj,gs.ghs_gg_pch,gs.ghs_kh_name,gs.ghs_kh_cuslicno,gs.ghs_kh_ciqfirmno " +
            "from etrade_exp_ghs gs left join etrade_exp_ghs_indet gi on gs.ghs_id = gi.ghs_id left join etrade_exp_ghs_outdet kgg on kgg.ghs_id = gs.ghs_id " +
            "where gs.declaration_id = :declaration_id and (gs.taxbas_code = '06' or gs.taxbas_code = '07')";

        /// <summary>
        /// 生成他管备案语句（境外入区）
        /// </summary>
        public static string GetNotDetectDBTSGhsInfo = "select * from etrade_exp_ghs where declaration_id = :declaration_id and (taxbas_code = '02' or taxbas_code = '03' or taxbas_code = '04' or taxbas_code = '05')";

        /// <summary>
        /// 生成他管备案涉及的备案货物信息
        /// </summary>
        public static string GetGhsZyhwInfo = "select ghs_id,convert_cmcode,first_qty,first_measu_nuit,to_qty,amt,convert_gname,convert_rel_points,convert_fnl_points,convert_nm_g,convert_nt_g,convert_cpsmtlunt_nm,convert_secd_lawf_qty,convert_cpsmtlunt_no,convert_rel_7_points,convert_fnl_7_points,convert_secd_lawf_qty_7 from etrade_exp_ghs_zyhw where declaration_id = :declaration_id";

        /// <summary>
        /// 更新风险等级和备案模式
        /// </summary>
        public static string GetUpdFxdj = "UPDATE etrade_exp_ghs SET ghs_fxdj = :ghs_fxdj,ghs_bamod = :ghs_bamod WHERE ghs_id = :ghs_id";

        #region 税则之他管备案
        /// <summary>
        /// 从客户信息表获取生成他管备案信息
        /// </summary>
        public static string GetInsertGhsFromKhxx = "insert into etrade_exp_ghs(ghs_id,declaration_id,ghs_kh_name,ghs_kh_cuslicno,ghs_kh_ciqfirmno," +
            "declaration_date,ghs_wyh,ghs_jzlxh,ghs_xh,gname,cmcode,model,ghs_qty,unit_code,unit,amount,texemptprocess,ispayprocess,ispayproductprocess,custompaid,declaration_state) " +
            "select :ghs_new_id,:declaration_id,i.enterprise_frn,e.enterprise_customs,c.ciq_customs,:declaration_date,:wyh,d.jzthbh,z.szcode,z.gname,z.cmcode," +
            "case when trim(z.szgg) = '' or z.szgg = '/' then '-' else z.szgg end,z.szcounts,z.counttype,'件',z.szcounts*z.szprice,'0','0','0','0','0' " +
            "from etrade_exp_ldlp a inner join etrade_exp_declaration_sbd b on a.ldlp_no = :ldlp_no and a.bond_reg_no = b.sca_no and a.declaration_no = b.declaration_no " +
            "inner join etrade_exp_declaration_ciq c on c.declaration_no = b.declaration_no inner join etrade_exp_gate g on g.gate_id = b.gate_id " +
            "inner join etrade_exp_declaration_ex_doc d on d.declaration_id = b.declaration_id inner join etrade_exp_declaration_trans_way h on h.trade_way_code = d.declaration_trans_way " +
            "inner join etrade_exp_enterprise e on e.enterprise_id = b.enterprise_id inner join etrade_exp_declaration_z_ps z on z.declaration_pno = a.ldlp_no " +
            "inner join vmos_erp_item i on i.cmcode = z.cmcode " +
            "where z.szcode = :szcode and (case when :taxbas_code = '06' or :taxbas_code = '07' AND b.record_item_cosway_scope not like '%1%' and h.risk_code not like '%1%' then '电子账册' when z.szcode = '1001000200' then '木板' else z.gname2 end) = z.gname2 " +
            "and (SELECT d.declaration_commodity_cond FROM etrade_exp_declaration_item_cond d WHERE w.ghs_id = d.ghs_id AND d.gb_type = 'A' AND d.its_note = '45') = '合作交易' limit 1";

        /// <summary>
        /// Same insert as GetInsertGhsFromKhxx, but the whole WHERE predicate is a {0} slot that
        /// must be filled before binding; the text holds no other braces, so string.Format touches
        /// nothing else. Model becomes '-' when the trimmed szgg is blank or szgg is '/'. Unit is
        /// fixed to '件'. Amount is szcounts*szprice, so 4 × 2.5 gives 10. Five process and state
        /// flags start at '0'. limit 1 lets at most one row be inserted, so the caller-supplied
        /// :ghs_new_id is used once per run.
        /// </summary>
        public static string GetInsertGhsFromZR = "insert into etrade_exp_ghs(ghs_id,declaration_id,ghs_kh_name,ghs_kh_cuslicno,ghs_kh_ciqfirmno," +
            "declaration_date,ghs_wyh,ghs_jzlxh,ghs_xh,gname,cmcode,model,ghs_qty,unit_code,unit,amount,texemptprocess,ispayprocess,ispayproductprocess,custompaid,declaration_state) " +
            "select :ghs_new_id,:declaration_id,i.enterprise_frn,e.enterprise_customs,c.ciq_customs,:declaration_date,:wyh,d.jzthbh,z.szcode,z.gname,z.cmcode," +
            "case when trim(z.szgg) = '' or z.szgg = '/' then '-' else z.szgg end,z.szcounts,z.counttype,'件',z.szcounts*z.szprice,'0','0','0','0','0' " +
            "from etrade_exp_ldlp a inner join etrade_exp_declaration_sbd b on a.ldlp_no = :ldlp_no and a.bond_reg_no = b.sca_no and a.declaration_no = b.declaration_no " +
            "inner join etrade_exp_declaration_ciq c on c.declaration_no = b.declaration_no inner join etrade_exp_gate g on g.gate_id = b.gate_id " +
            "inner join etrade_exp_declaration_ex_doc d on d.declaration_id = b.declaration_id inner join etrade_exp_declaration_trans_way h on h.trade_way_code = d.declaration_trans_way " +
            "inner join etrade_exp_enterprise e on e.enterprise_id = b.enterprise_id inner join etrade_exp_declaration_z_ps z on z.declaration_pno = a.ldlp_no " +
            "inner join vmos_erp_item i on i.cmcode = z.cmcode where {0} limit 1";

        #region 获取保文换算信息
        /// <summary>
        /// Reads one invoice total hjje, matching either fp_id = :fp_id or an fpzyh value matched
        /// by a LIKE pattern built around :fpzyh2 in parentheses. The term :wyh = :wyh2 compares
        /// two bound values and involves no column, so nothing is returned unless the caller passes
        /// equal values for both. limit 1 without ORDER BY returns whichever matching invoice the
        /// database produces first.
        /// </summary>
        public static string GetGhsTZFromFp = "select a.hjje from etrade_exp_declaration_invoice a where (a.fp_id = :fp_id or a.fpzyh like '%(' + :fpzyh2 + ')%') and :wyh = :wyh2 limit 1";
        /// <summary>
        /// Removes every breakdown row for one ghs_id. Run it before GetInsertGhsTZSql for the same
        /// ghs_id, because that insert has no duplicate check and repeating it without this delete
        /// adds the same rows again.
        /// </summary>
        public static string GetDeleteGhsTZSql = "delete from etrade_exp_ghs_tz WHERE ghs_id = :ghs_id";
        /// <summary>
        /// Copies etrade_exp_tjz_sj rows with the given xh and wyh into etrade_exp_ghs_tz. There is
        /// no column list, so the SELECT order ghs_id, gtz_xh, gtz_gname, gtz_cmcode, gtz_num must
        /// match the table's column order. A guid qualifies only as an assemble code of :ldlp_no
        /// with positive real quantity whose invoice matches either by wyh (wlbm without '-') or by
        /// wlbm2 with bout_no = :gmph. The weight test allows a relative gap of at most 1%: hzl 10
        /// and hcxs 5 give 50, so gross_wt 50.4 passes (0.008) and 51 fails (0.02). Otherwise
        /// gdsmtno must equal goods_no.
        /// </summary>
        public static string GetInsertGhsTZSql = "INSERT INTO etrade_exp_ghs_tz select :ghs_id as ghs_id, xh as gtz_xh, bwlbm as gtz_gname,guid as gtz_cmcode,hzl as gtz_num from etrade.etrade_exp_tjz_sj b where xh = :xh and wyh = :wyh " +
            "and guid in " +  " ( select distinct a.cmcode from etrade.etrade_exp_declaration_1008_ps a,etrade.etrade_exp_declaration_comlist_ps s,etrade.etrade_exp_declaration_invoice c," +
            "etrade.etrade_exp_ldlp_1007 inv,etrade.etrade_exp_ldlp_1007_detail_3 r,etrade.etrade_exp_ldlp l where a.declaration_pno = :ldlp_no " +
            "and l.ldlp_no = :ldlp_no and l.declaration_pno = a.declaration_pno and inv.declaration_pno = l.declaration_pno  and r.bgd_item_id = s.bgd_item_id " +
            "and c.mtpck_id = a.mtpck_id and ((c.wyh = :wyh and s.wlbm not like '%-%') or (:wyh = s.wlbm2 and c.bout_no = :gmph)) and a.cmcode = r.assemble_gcode " +
            "and ((Cast(ifnull(s.hcxs,'0') as int) > 0 and (abs(inv.gross_wt - s.hzl * s.hcxs)/(s.hzl * s.hcxs) <= 0.01)) or (s.gdsmtno is not null and s.gdsmtno = r.goods_no)) and r.ass_invt_real_qty > 0 and (s.xh = :xh or rownum = 1))";
        /// <summary>
        /// Lists the product rows of one wyh, limited to ssxl '31'. bwxh and bwlbm are aliased to
        /// the gtz_xh and gtz_gname names used by etrade_exp_ghs_tz.
        /// </summary>
        public static string GetGhsCpxxTZSql = "select a.bwxh as gtz_xh,a.bwlbm as gtz_gname from etrade_exp_tjz_sj a where a.wyh = :wyh and a.ssxl = '31' ";
        /// <summary>
        /// Clears breakdown rows for every filing record of :declaration_id with taxbas_code '06'.
        /// This is the same set of ghs_id that GetInsertGhsCpxxTZSql writes, so running this first
        /// keeps a repeated insert from doubling the rows.
        /// </summary>
        public static string GetDeleteGhsCpxxTZSql = "delete from etrade_exp_ghs_tz WHERE ghs_id in (select ghs_id from etrade_exp_ghs where declaration_id = :declaration_id and taxbas_code = '06')";
        /// <summary>
        /// There is no column list here either, so the SELECT column order must match
        /// etrade_exp_ghs_tz. Each '06' filing record of :declaration_id is joined to ssxl '31'
        /// product rows whose wyh equals the part of ghs_hawb after the first '(' with ')' trimmed;
        /// for example, 'ABC(123)' gives '123'. One filing record receives one row per matching
        /// product, so it can get several.
        /// </summary>
        public static string GetInsertGhsCpxxTZSql = "INSERT INTO etrade_exp_ghs_tz select g.ghs_id as ghs_id, a.bwxh as gtz_xh, a.bwlbm as gtz_gname,a.guid as gtz_cmcode,a.hzl as gtz_num " +
            "from etrade_exp_ghs g inner join etrade_exp_tjz_sj a on a.wyh = trim(split(g.ghs_hawb,'(')[2],')') and a.ssxl = '31' and g.declaration_id = :declaration_id and g.taxbas_code = '06' ";
        #endregion
        #endregion

        #region 统计
        /// <summary>
        /// 查询国内备案是否已存在
        /// </summary>
        public static string GetGnGhsExist = "SELECT count(1) from etrade_exp_ghs WHERE taxbas_code = '06' and declaration_id = :declaration_id ";

        /// <summary>
        /// 查询转入备案是否已存在
        /// </summary>
        public static string GetZRGhsExist = "SELECT count(1) from etrade_exp_ghs WHERE taxbas_code = '07' and declaration_id = :declaration_id";

        /// <summary>
        /// 查询国内来料备案明细
        /// </summary>
        public static string GetGnGhs = "select gn.ghs_id,gn.cmcode,gn.ghs_hawb,gn.amount,gn.ghs_qty,gr.ghs_mawb,gn.nsrj_cpsmtlunt_nm,gn.ghs_cpsmtlunt_no,gn.nsrj_secd_lawf_qty,gr.ghs_kh_cuslicno,gr.gds_seq,gn.ghs_wrhs_no," +
            "(select enterprise_type from etrade_exp_enterprise where enterprise_id = (select enterprise_id from etrade_exp_declaration_sbd where declaration_no = gr.bond_regno) limit 1) as enterprise_type from (select a.taxbas_code,b.gds_seq,b.bond_regno,a.declaration_id from etrade_exp_ghs a,etrade_exp_ldlp b where a.declaration_id = :declaration_id and a.declaration_id = b.declaration_id GROUP BY a.taxbas_code,a.declaration_id) as gr inner join etrade_exp_ghs gn on gn.declaration_id = gr.declaration_id and gr.taxbas_code = gn.taxbas_code";

        /// <summary>
        /// 查询备案件数根据关区统计
        /// </summary>
        public static string GetGnGhsCountByArea = "select count(1) as COUNT from ((select a.declaration_id,a.ghs_id,a.ghs_fnl_points,a.ghs_wrhs_no from etrade_exp_ghs a where declaration_id = :declaration_id and taxbas_code = '06') as gn inner join (select declaration_id,ghs_id,ghs_fnl_points from etrade_exp_ghs where declaration_id = :declaration_id and taxbas_code = '07') as gr on gr.declaration_id = gn.declaration_id and (ifnull(gn.ghs_fnl_points,'') = '' or (ifnull(gr.ghs_fnl_points,'') <> '' and trim(substr(gn.ghs_fnl_points,0,2)) = trim(substr(gr.ghs_fnl_points,0,2))))) left join etrade_exp_tax_ghs_area x on x.manual_no = :manual_no and x.sccuscode = left(gn.ghs_wrhs_no,4)";
        /// <summary>
        /// Counts the '06' filing records of :declaration_id by a mode string. :counttype '1'
        /// counts records with ghs_fxdj = '02', and '2' counts records with ghs_dkzzs &gt; '0'. Any
        /// other value makes both branches false and returns 0. The second test compares text by
        /// character order, so '9' and '10' both count as greater than '0'.
        /// </summary>
        public static string GetGnGhsCountByFxdj = "select count(1) AS COUNT from etrade_exp_ghs where declaration_id = :declaration_id and taxbas_code = '06' and ((:counttype = '1' and ghs_fxdj = '02') or (:counttype = '2' and ghs_dkzzs > '0'))";
        /// <summary>
        /// Only :counttype '0' can count anything here. It counts '06' records whose ghs_wpfmmc
        /// contains 膜 anywhere; any other counttype returns 0.
        /// </summary>
        public static string GetGnGhsCountByFmXX = "select count(1) AS COUNT from etrade_exp_ghs where declaration_id = :declaration_id and taxbas_code = '06' and (:counttype = '0' and ghs_wpfmmc like '%膜%')";
        /// <summary>
        /// 查询备案件数根据保文统计
        /// </summary>
        public static string GetGnGhsCountByBg = "select count(1) as count from (select g.ghs_id,g.now_bg_type from etrade_exp_ghs g where exists(select 1 from etrade_exp_declaration_z_ps z JOIN etrade_exp_jzt_detail j on z.cmcode = j.cmcode JOIN etrade_exp_declaration_sbd d on d.declaration_id = g.declaration_id JOIN etrade_exp_ldlp l on l.declaration_no = d.declaration_no and l.ldlp_no = z.declaration_pno where l.declaration_pno = :declaration_pno and z.szpzdm = '99' and case when g.cmcode is null or g.cmcode = '' then g.gname = z.gname else g.cmcode = z.cmcode and g.gname <> z.gname end) and declaration_id = :declaration_id) as g left join etrade_exp_ghs_bw b on b.ghs_id = g.ghs_id WHERE g.now_bg_type like '%3%' and ifnull(b.szfwfxms,'') = '' and ifnull(b.fxms,'') = '' and (:gtz_gname is not null OR b.szfwfxms IS NOT NULL OR b.fxms IS NOT NULL)";
        /// <summary>
        /// 查询备案件数根据海运统计
        /// </summary>
        public static string GetGnGhsCountByHy = "select count(1) as count from etrade_exp_ghs where declaration_id = :declaration_id and taxbas_code = '06' and trim(substr(ghs_hawb,0,3)) <> trim(ghs_mawb) AND substr(ghs_mawb,0,3) <> 'MCC' AND substr(ghs_mawb,0,4) <> 'WECO'";
        /// <summary>
        /// 查询备案件数根据半年耗转换
        /// </summary>
        public static string GetHalfYearGhe = "select 2*avg(CUSVALUE) as ghe from etel.twarehouse13_bkk1 B INNER JOIN etel.twarehouse13_im_mx I on  B.EHECODE = I.FEHECODE where ssxl='31' and FEHECODE = :FEHECODE";

        /// <summary>
        /// 查询计算ghs_cpxx_length、ghs_gname、ghs_cpxh等
        /// </summary>
        public static string GetGhsCpxxCalc = "select count(DISTINCT x.goods_no) as length,group_concat(x.ghs_gname,'<br/>') as ghs_gname,group_concat(ghs_cpxh,'<br/>') as ghs_cpxh,group_concat(ghs_jldw_cn,'<br/>') as ghs_jldw_cn,group_concat(ghs_dhsl,'<br/>') as ghs_dhsl,group_concat(ghs_dhxs,'<br/>') as ghs_dhxs,group_concat(ghs_syrq_szdj_date,'<br/>') as ghs_syrq_szdj_date from (select gc.goods_no,gc.holding_dh,convert(round(sum(gc.holding_qty/gc.holding_dh * maxslt(gc.holding_qty)),2),VARCHAR) as ghs_dhsl,gc.holding_szdj_date as ghs_syrq_szdj_date,trim(gc.busi_no) as ghs_cpxh,gd.goods_name_cn as ghs_gname,maxslt(gc.holding_qty) as ghs_jldw_cn from etel.twarehouse13_bkk3_hw gc inner join etel.twarehouse13_imexg_bas_hs2 gd on gc.goods_no = gd.goods_no where gc.declaration_no = :declaration_no and gc.stock_no = :stock_no) as x";

        /// <summary>
        /// 查询耗用量跟单耗比较成功之后的料号
        /// </summary>
        public static string GetGheByCpxx = "select a.ghs_cpxh from etrade_exp_ghs_cpxx a where not exists (select * from etrade.etrade_exp_ghs_cpxx b where b.ghs_cpxh not in (select a.ghs_cpxh from etrade_exp_ghs_cpxx a where a.ghs_id = :ghs_id group by a.ghs_id) and (b.ghs_cpxh like a.ghs_cpxh or a.ghs_cpxh like b.ghs_cpxh or instr(a.ghs_cpxh,b.ghs_cpxh) > 0  or instr(b.ghs_cpxh,a.ghs_cpxh) > 0 ) and ghs_id = :ghs_id group by b.ghs_cpxh) and ghs_id = :ghs_id group by a.ghs_cpxh";

        /// <summary>
        /// 查询半年核的主表信息
        /// </summary>
        public static string GetGhsCpxxHalfYearGhe = @"select g.ghs_id,'" + PublicDefinition.NobradeCode + @"' as applicationmode,x.goods_code as EHECODE,g.cmcode as CmpItemID,gd.gd_area_code as vAreaCodes,group_concat(x.ghs_cpxh) as VItemNo,gi.etpsother_code as etpsOtherCode,g.gname as vGname,'"
            + PublicDefinition.Tjqd301 + @"' as STATUS,group_concat(x.ghs_syrq_szdj_date) as vSYRQ_SZDJ_DATE,sum(x.ghs_dhsl) as ghs_dhsl,group_concat(x.ghs_jldw_cn) as ghs_jldw_cn,group_concat(x.ghs_dhxs) as ghs_dhxs,group_concat(x.ghs_gname) as ghs_cpxh_gname,gi.etpsother_code,gi.etpsother_name 
            from etrade_exp_ghs_cpxx x inner join etrade_exp_ghs g on x.ghs_id = g.ghs_id inner join etrade_exp_ghs_outdet go on g.ghs_id = go.ghs_id inner join etrade_exp_ghs_indet gi on go.ghs_id = gi.ghs_id left join etrade.etrade_exp_invt_head h on h.head_area_code = go.head_area_code and h.guild_no = go.guild_no left join etrade.etrade_exp_invt_body b on h.head_id = b.head_id and b.item_no = x.goods_no inner join etrade.etrade_exp_invt_guild_tariff d on d.guild_no = h.guild_no and d.head_area_code = h.head_area_code 
            left join etrade.etrade_exp_bond_end_tarif e on d.tariff_id = e.tariff_id and e.et_pr_code = go.etpsother_code left join etrade_exp_tax_gd_area gd on go.trade_country = gd.tax_value 
            where x.ghs_id = :ghs_id and x.ghs_cpxh_pch is null group by g.ghs_hawb";
        /// <summary>
        /// 减非正常物料
        /// </summary>
        public static string GetGhsCpxxCountByFxBg = "SELECT count(1) FROM ( SELECT g.cmcode,gc.holding_szdj_date FROM etel.twarehouse13_bkk3 gc INNER JOIN etel.twarehouse13_im_mx gb ON gc.declaration_no = gb.FTZMYJKBH INNER JOIN etel.twarehouse13_bkk1 b ON gb.FEHECODE = b.ehecode INNER JOIN etel.twarehouse13_imexg_bas_hs2 b1 ON gc.goods_no = b1.goods_no INNER JOIN etrade_exp_ghs g ON gb.FTZMYJKBH = g.ghs_hawb WHERE upper ( IFNULL ( b1.goods_name_cn, b1.goods_ename ) ) = upper ( g.gname ) AND gb.FBARCODE = g.ghs_cpxh AND g.declaration_id = :declaration_id AND pc_kjid IS NULL GROUP BY gc.holding_szdj_date ) OR NOT EXISTS ( SELECT 1 FROM etel.twarehouse13_bkk3 gc INNER JOIN etel.twarehouse13_im_mx gb ON gc.declaration_no = gb.FTZMYJKBH INNER JOIN etel.twarehouse13_bkk1 b ON gb.FEHECODE = b.ehecode INNER JOIN etel.twarehouse13_imexg_bas_hs2 b1 ON gc.goods_no = b1.goods_no INNER JOIN etrade_exp_ghs g ON gb.FTZMYJKBH = g.ghs_hawb WHERE upper ( IFNULL ( b1.goods_name_cn, b1.goods_ename ) ) = upper ( g.gname ) AND gb.FBARCODE = g.ghs_cpxh AND g.declaration_id = :declaration_id AND pc_kjid IS NULL )";
        /// <summary>
        /// 查询备案件数根据产品信息
        /// </summary>
        public static string GetGhsCpxxByGhe = "select ghs_gname,ghs_cpxh,ghs_jldw_cn,round(sum(ghs_jldw_qty),2) as ghs_dhsl_total,group_concat(ghs_syrq_szdj_date,'<br/>') as ghs_syrq_szdj_date from (select a.ghs_id,a.ghs_gname,a.ghs_cpxh,a.ghs_jldw_cn,round(sum((a.ghs_jldw_qty*a.ghs_dhsl)/a.ghs_dhxs),8) as ghs_jldw_qty,a.ghs_syrq_szdj_date from etrade_exp_ghs_cpxx a where ghs_id = :ghs_id group by a.ghs_id,a.ghs_cpxh,a.ghs_jldw_cn union ALL select x.ghs_id,'' as ghs_gname,x.ghs_cpxh,x.ghs_jldw_cn,sum(x.ghs_hzl) as ghs_jldw_qty,x.ghs_syrq_szdj_date from etrade_exp_ghs_cpxx x where ghs_id = :ghs_id and ghs_cpxh_pch = '1' group by x.ghs_id,x.ghs_cpxh,x.ghs_jldw_cn) as d GROUP BY ghs_id,ghs_cpxh,ghs_jldw_cn";

        /// <summary>
        /// 相似查询获取税号、成分
        /// </summary>
        public static string GetDlzmDataWithCmcode = "SELECT Cf,cast(((Sl * 100)/100) as NUMERIC(18,2)) as sl,Dlzm,Bz FROM Yjgz WHERE Dlzm <> 'ZZZZZZ' Union SELECT Cf,cast(((Sl * 100)/100) as NUMERIC(18,2)) as sl,Dlzm,Bz FROM Yjgz WHERE Dlzm= 'AAAAAA' Union SELECT Cf,cast(((Sl * 100)/100) as NUMERIC(18,2)) as sl,Dlzm,Bz FROM Yjgz WHERE Dlzm <> 'BBBBBB' UNION SELECT Cf,cast(((Sl * 100)/100) as NUMERIC(18,2)) as sl,Dlzm,Bz FROM Yjgz WHERE Dlzm= 'ZZZZZZ' order by CodeTS";

        /// <summary>
        /// Combines four parts with UNION ALL, so duplicates are kept, unlike
        /// GetDlzmDataWithCmcode, which uses UNION. The parts are the AAAAAA rows, the rows whose
        /// CodeTS matches :cmcode under LIKE and whose Dlzm is not BBBBBB, and one fixed row per
        /// BBBBBB entry with Cf 错误(CMCODE校验不通过) and sl 23.22. The ZZZZZZ rows come last. :cmcode is
        /// used as given, so a prefix match needs the caller to add '%'. (sl*100)/100 keeps the
        /// value and only casts it to NUMERIC(18,2).
        /// </summary>
        public static string GetConfimDataSc = "SELECT Cf,cast(((sl * 100)/100) as NUMERIC(18,2)) as sl,Dlzm,Bz FROM Yjgz WHERE Dlzm='AAAAAA' UNION ALL SELECT Cf,cast(((sl * 100)/100) as NUMERIC(18,2)) as sl,Dlzm,Bz FROM Yjgz WHERE Dlzm <> 'BBBBBB' and CodeTS like :cmcode union all SELECT '错误(CMCODE校验不通过)' as Cf,23.22 as sl,'BBBBBB' as Dlzm,Bz FROM Yjgz WHERE Dlzm = 'BBBBBB' UNION ALL SELECT Cf,cast(((sl * 100)/100) as NUMERIC(18,2)) as sl,Dlzm,Bz FROM Yjgz WHERE Dlzm = 'ZZZZZZ' ORDER BY codeTs";
        /// <summary>
        /// 查询是否存在风险商品
        /// </summary>
        public static string GetTssbRiskCmcode = "SELECT z.cmcode from etrade_exp_tssb z WHERE z.cmcode = :cmcode";

        /// <summary>
        /// Looks up a risk entry for :cmcode with its dlzm and bz and the detail row's isigcond.
        /// The join is written as a left outer join, but the WHERE tests on h.country_dest and
        /// h.maxcode drop rows without a matching detail row. So a code comes back only when such a
        /// row exists for :country_dest. GetDbtsRiskCmcodeYsb holds the same text.
        /// </summary>
        public static string GetTssbRiskCmcodeYsb = "SELECT z.cmcode,z.dlzm,z.bz,h.isigcond FROM etrade_exp_tssb z left outer join etrade.etrade_exp_jzt_detail h on h.cmcode = z.cmcode  WHERE z.cmcode = :cmcode and h.country_dest = :country_dest and h.maxcode = ''";

        /// <summary>
        /// 计算毛重
        /// </summary>
        public static string GetSumFieldData = "select ifnull(sum(gross_wt),0) from etrade_exp_ldlp_1007 where declaration_pno = :ldlp_no AND wyh like '%" + PublicDefinition.NobradeCode + "%'";

        /// <summary>
        /// 获取cmcode可售量
        /// </summary>
        public static string GetGhsCmcodeKdl = "select klr from etel.twarehouse15_base where xtcpno = '180354000' and ysm = :ehecode union select giinv_qty from etel.twarehouse15_base where xtcpno = '180354000' and gccodes = :ehecode";

        /// <summary>
        /// 获取normal
        /// </summary>
        public static string GetGhsNsrj_no = "select normal from etrade_exp_ldlp_1007 where declaration_pno = :declaration_pno order by normal";

        /// <summary>
        /// 计算总价
        /// </summary>
        public static string GetSumGhsNsrj_noTs_amt = "select sum(ts_amt) from etrade_exp_ldlp_1007 where declaration_pno = :ldlp_no AND wyh like '%" + PublicDefinition.NobradeCode + "%'";

        /// <summary>
        /// 查询油棕果核壳件数，不通过发起归类审批
        /// </summary>
        public static string GetCountFromTsjh = "SELECT ifnull(sum(nsrj_secd_lawf_qty),0) as nsrj_secd_lawf_qty FROM etrade_exp_ldlp a INNER JOIN etrade_exp_ghs b ON a.declaration_no = b.declaration_no " +
            "WHERE a.ldlp_no = :ldlp_no and b.gname like '%油棕果核壳%'";
        #endregion

        #region 一般贸易
        /// <summary>
        /// Lists the distinct classification rows for the items of :ldlp_no; zk is zkjsdj converted
        /// by to_number, and zkrk is the same value kept as text. An item counts only when its
        /// szpzdm is not '99', ts_firstdate is true, its extended record has is_gf_flag '1', a 1007
        /// row assembles it with ass_invt_real_qty above 0, and its ciqdlzm exists in the tariff
        /// element table. The inner joins drop the item when any of these links is missing.
        /// DISTINCT applies to the whole row, so one cmcode appears twice when two element rows
        /// give different dlzm names.
        /// </summary>
        public static string GetDlzmDataDeclare = "SELECT DISTINCT j.ciqdlzm AS dlzm, b.bz_dlzm_name as dlzmmc, j.bm as cmcode, j.ciqpzdm AS pzdm,d.hs_unit_ex as sb_unit,to_number(j.zkjsdj) as zk,j.zkjsdj as zkrk,j.maxcode,j.dlzmbz from etrade_exp_ldlp l INNER JOIN etrade_exp_declaration_z_ps d on d.declaration_pno = l.ldlp_no INNER JOIN etrade_exp_ldlp_1007 r on r.declaration_pno = l.ldlp_no and d.cmcode = r.assemble_gcode and r.ass_invt_real_qty > 0 INNER JOIN vmos_erp_item_extend j on j.cmcode = d.cmcode INNER JOIN etrade_exp_tax_tariff_item_element b on b.dlzm = j.ciqdlzm WHERE l.ldlp_no = :ldlp_no and d.szpzdm <> '99' AND ts_firstdate = true AND j.is_gf_flag = '1'";

        /// <summary>
        /// Collects item rows for the declarations linked to :ldlp_no. These are the
        /// declaration_no_other of the record whose number is :ldlp_no without its last two
        /// characters ('AB1234' gives 'AB12'), plus the declaration_no of :ldlp_no itself.
        /// DISTINCT(c.cmcode) is not a per-column distinct: the parentheses only group the first
        /// column, and duplicates are removed over the whole selected row. The RIGHT JOIN keeps
        /// item rows even when etrade_exp_jzt_detail has no entry for the cmcode. The two 1008 left
        /// joins leave the ddd columns null when nothing matches.
        /// </summary>
        public static string GetJbsDataWithLdlp_no = "SELECT DISTINCT(c.cmcode), c.szgg, c.szcounts, c.szprice, c.counttype,a.ldlp_no,a.gds_seq,c.bozhong,c.szcode,c.gname,c.zzstaxcode,ddd.dezx,ddd.gyxhzqx,ddd.isblacklist,ddd.new_cus,ddd.timesissue,ddd.ysdlz,ddd.sblx FROM etrade_exp_jzt_detail i RIGHT JOIN etrade_exp_declaration_z_ps c ON i.cmcode = c.cmcode INNER JOIN etrade_exp_ldlp a ON a.ldlp_no = c.declaration_pno INNER JOIN etrade_exp_ldlp_1007_detail_3 b ON b.bgd_item_id = a.ldlp_no LEFT JOIN etrade_exp_declaration_1008_ps dd ON a.ldlp_no = dd.declaration_pno AND (dd.bgd_item_id is not null or instr(dd.bgd_item_id,CONCAT('<',b.bgd_item_id,'>')) > 0) LEFT JOIN etrade_exp_declaration_1008_detail ddd ON ddd.declaration_1008_ps_id = dd.declaration_1008_ps_id AND instr( dd.bgd_item_id, '<' || b.bgd_item_id || '>' ) > 0 WHERE a.declaration_no in (SELECT declaration_no_other FROM etrade_exp_ldlp WHERE ldlp_no =  SUBSTR(:ldlp_no,1,length(:ldlp_no) - 2) UNION SELECT declaration_no " +
        "FROM etrade_exp_ldlp WHERE ldlp_no = :ldlp_no)";

        /// <summary>
        /// 查询是否存在风险商品
        /// </summary>
        public static string GetDbtsRiskCmcode = "SELECT z.cmcode from etrade_exp_tssb z WHERE z.dlzm IS NOT NULL AND TRIM (z.dlzm) <> '' AND z.cmcode = :cmcode";

        /// <summary>
        /// Same text as GetTssbRiskCmcodeYsb, so editing one does not change the other. Unlike
        /// GetDbtsRiskCmcode, it has no non-blank dlzm filter.
        /// </summary>
        public static string GetDbtsRiskCmcodeYsb = "SELECT z.cmcode,z.dlzm,z.bz,h.isigcond FROM etrade_exp_tssb z left outer join etrade.etrade_exp_jzt_detail h on h.cmcode = z.cmcode  WHERE z.cmcode = :cmcode and h.country_dest = :country_dest and h.maxcode = ''";

        /// <summary>
        /// 计算毛重
        /// </summary>
        public static string GetDbtsSumFieldData = "select ifnull(sum(gross_wt),'0') from etrade_exp_ldlp_1007 where declaration_pno = :ldlp_no";

        /// <summary>
        /// 获取cmcode可售量
        /// </summary>
        public static string GetDbtsGhsCmcodeKdl = "select cast(klr as bigint) from etel.twarehouse15_base where xtcpno = '180354000' and ysm = :ehecode union select cast(giinv_qty as bigint) from etel.twarehouse15_base where xtcpno = '180354000' and gccodes = :ehecode";

        /// <summary>
        /// 获取normal
        /// </summary>
        public static string GetDbtsGhsNsrj_no = "select normal from etrade_exp_ldlp_1007 where declaration_pno = :declaration_pno order by normal";

        /// <summary>
        /// 计算总价
        /// </summary>
        public static string GetDbtsSumGhsNsrj_noTs_amt = "select sum(ts_amt) from etrade_exp_ldlp_1007 where declaration_pno = :ldlp_no";

        #endregion

        #region 放行单操作

        /// <summary>
        /// Builds one row for :bgdid that joins the fixed values appname 'ERS', userrole 100,
        /// branch 'start_risk' and skpfs '4' with declaration, party and inspection fields. The
        /// declaration needs an upload row in istate 'C' and a main result row with is_main_patr
        /// '1'. The ciq, item and dec tables are left-joined, so their columns are null when
        /// absent. When several rows qualify, descending order by ic_finish_date then
        /// updatedatetime plus limit 1 picks the newest. jsnq, jzgjsj and jsfsnq all carry
        /// l5.ic_finish_date.
        /// </summary>
        public static string GetSCYshBgdByBgdNo = "SELECT 'ERS' AS appname, 100 AS userrole,'start_risk' AS branch,'4' as skpfs,d.bgdid as vguid,d.qz_feedback_type as qz_feedback_type,d.qz_bg_code as qz_bg_code,consigner_codec as consigner_codec,consigner_namec as consigner_namec,consignee_codec as consignee_codec,consignee_namec as consignee_namec,notify_codec as notify_codec,notify_namec as notify_namec,grswt as grswt,nv as nv, b.createdatetime as createdatetime,'' as checkpriority,l5.ic_finish_date as jsnq,l5.ic_finish_date as jzgjsj,l5.customs_com_name_inspect_lan as jyrwjsgx,l5.customs_com_name_range_inspect_lan as jyfwjsgx,l5.customs_com_name_mea_lan as blfsjsgx,d.decl_port_code,d.dec_port_code,l5.relative_inspection as jsfwjsgx,l5.ic_finish_date as jsfsnq,si.policy_type as jyzcjsgx,si.inspection_policy as jyzclx,dd.bussinesstypecode as YWLX,l6.hsgnx_cus_result_code as jgxz,d.decl_way_code as sbfs,l5.risk_level_manage as jlywyzjb,l5.ic_assigner as ylyzjzys,l5.free_free_charge_mark as sfklf,d.total as total from etrade_exp_declaration_ex_doc d inner join etrade_exp_declaration_sbd b on b.declaration_id = d.declaration_id and b.declaration_no = d.pre_entry_id LEFT JOIN etrade_exp_declaration_ciq c3 ON b.declaration_no = c3.declaration_no LEFT JOIN etrade_exp_declaration_ciq_item s ON c3.ciq_id = s.declaration_ciq_id LEFT JOIN etrade_exp_declaration_ciq_item_other si ON s.declaration_ciq_item_id = si.declaration_ciq_item_id LEFT JOIN etrade_exp_declaration_dec l6 ON b.declaration_no = l6.declaration_no inner join etrade_exp_declaration_upload_data d5 ON d.declaration_no = d5.declaration_no inner join etrade_exp_declaration_result_other l5 on b.declaration_no = l5.declaration_no INNER JOIN etrade_exp_declaration_result dd ON b.declaration_no = dd.declaration_no AND dd.is_main_patr = '1' where d.bgdid = :bgdid and d5.istate = 'C' ORDER BY l5.ic_finish_date desc, l5.updatedatetime desc limit 1";

        /// <summary>
        /// 获取修改审批状态的bgd_no
        /// </summary>
        public static string GetWMYshBgdByBgdNo = "SELECT 'ERP' AS appname, '' AS userrole,'start_audit' AS branch,'C' as skpfs,m.bgd_mod_id as vguid,d.declaration_no as vdeclaration_no FROM etrade_emp_bgd_mod m INNER JOIN etrade_exp_declaration_sbd d ON m.bgd_code = d.declaration_no INNER JOIN etrade_exp_declaration_upload_data d5 ON m.bgd_code = d5.declaration_no and d5.istate = 'C' where m.bgd_mod_id = :bgdid LIMIT 1";

        /// <summary>
        /// 修改检疫状态为5
        /// </summary>
        public static string GETUpdXXJCByBgdNo = "UPDATE etrade_emp_bgd_mod SET instruction_checkyn = '5' WHERE bgd_mod_id = :vbgid";

        /// <summary>
        /// 修改指令单放行状态为5
        /// </summary>
        public static string GETXtaiBgdNo = "update etrade_sys_mp_zl_hwfx set state = '5',annotation = '5' where bgd_no = :guid";

        /// <summary>
        /// Checks whether :vbgd_no has an upload row in istate 'D'. The result is either that
        /// number or no row at all; limit 1 keeps a declaration with several such rows from coming
        /// back more than once.
        /// </summary>
        public static string GETDQUploadBgdSql = "select declaration_no from etrade_exp_declaration_upload_data where declaration_no = :vbgd_no and istate = 'D' limit 1";

        #endregion

        /// <summary>
        /// Computes the overdue-reminder query text on every read. Each read also overwrites the
        /// shared GlobalSystemParam.BgdOverdueRemindDays, so the value other code sees depends on
        /// when this property was last read. Outside the reminder window only the fixed fragments
        /// are joined. Inside it, the starts of last year and this year are placed between them.
        /// </summary>
        public static string GetBgdSoonOverdueCount
        {
            get
            {
                string sql = "";
                // DateTime.Now is read once so that the remaining time and both year starts come
                // from the same instant; separate calls could fall on either side of a day or year
                // boundary.
                DateTime now = DateTime.Now;
                DateTime overdueDate = Convert.ToDateTime(now.Year.ToString() + "");
                // Stores the day count from BgdOverdueRemindDate to overdueDate as the reminder
                // threshold. TimeSpan.Days keeps only whole days, so a gap of 30 days and 23 hours
                // gives 30.
                GlobalSystemParam.BgdOverdueRemindDays = (overdueDate - GlobalSystemParam.BgdOverdueRemindDate).Days;
                // Becomes negative once now is past overdueDate. remaining.Days is also truncated
                // toward zero, so 12 hours left gives 0, not 1.
                TimeSpan remaining = overdueDate - now;
                // lastYearStart goes back in three steps: one year, then to January with
                // AddMonths(-Month + 1), then to day 1 with AddDays(-Day + 1). For month 7, day
                // 15, the month steps from 7 to 1 and the day from 15 to 1. The time of day from
                // DateTime.Now is kept, so the result is not midnight.
                DateTime lastYear = now.AddYears(-1);
                lastYear = lastYear.AddMonths(-now.Month + 1);
                DateTime lastYearStart = lastYear.AddDays(-now.Day + 1);
                // The same month and day steps without the year shift give the first day of the
                // current year, again at the current time of day.
                DateTime thisYear = now.AddMonths(-now.Month + 1);
                DateTime thisYearStart = thisYear.AddDays(-now.Day + 1);
                // Chooses the branch. Remaining days at or above the threshold, or below zero,
                // take the plain text. With a threshold of 30, 45 remaining days or -3 take the
                // first branch and 10 takes the second.
                if (remaining.Days >= GlobalSystemParam.BgdOverdueRemindDays || remaining.Days < 0)
                {
                    sql = sql + "";
                }
                else
                {
                    // Only this branch places the formatted lastYearStart, followed by
                    // thisYearStart, into the text; outside the window neither date appears.
                    sql = sql + "" + lastYearStart.ToString("") + "" + thisYearStart.ToString("") + "";
                }
                sql = sql + "";
                return sql;
            }
        }

        /// <summary>
        /// Runs as one batch of three statements separated by ';', so the connection must accept
        /// multi-statement commands, and the result is the final SELECT's. First, :fp_id gets a
        /// random ghs_radom from type '1' invoices of enterprises matching NobradeCode other than
        /// :fp_id2. The group must have exactly :tmpNum rows and must not be entirely kpfs '1' nor
        /// entirely isdzfp '0' or ljzje '0'. count(cond OR NULL) counts rows where cond is true,
        /// because false OR NULL is NULL and count skips NULL. Three rows with two kpfs '1' give 2,
        /// which differs from :tmpNum 3 and passes. If no group qualifies, ghs_radom becomes NULL.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhDqYsb => "UPDATE etrade.etrade_exp_declaration_invoice SET ghs_radom = ( SELECT u.x FROM ( SELECT ghs_radom AS x FROM etrade.etrade_exp_declaration_invoice WHERE type = '1' AND enterprise_code like '%" + PublicDefinition.NobradeCode + "%' AND fp_id <> :fp_id2 GROUP BY ghs_radom HAVING count(1) = :tmpNum AND count(kpfs = '1' OR NULL) <> :tmpNum AND count(isdzfp = '0' OR ljzje = '0' OR NULL) <> :tmpNum ) AS u ORDER BY random() LIMIT 1 ) WHERE fp_id = :fp_id" +
            ";" +
        "UPDATE etrade.etrade_exp_declaration_invoice a SET ljzje = '0',ljzdm = '0',ljzmc = '即来即批', m_id = ( SELECT u.m_id FROM ( SELECT m_id AS m_id FROM etrade.etrade_exp_declaration_invoice WHERE fp_id <> :fp_id3 AND fp_id <> :fp_id2 AND ghs_radom IN ( SELECT ghs_radom FROM etrade.etrade_exp_declaration_invoice WHERE fp_id = :fp_id AND kpfs = '1' AND ghs_radom IS NOT NULL ) AND enterprise_code like '%" + PublicDefinition.NobradeCode + "%' AND isdzfp = '0' AND type = '1' ) AS u GROUP BY u.m_id LIMIT 1 ) WHERE fp_id <> :fp_id3 AND fp_id <> :fp_id2" +
            ";" +
            "SELECT t.m_id,is_check_pass FROM etrade.etrade_exp_declaration_invoice t WHERE t.isdzfp = '0' AND t.type = '1' AND t.fp_id = :fp_id2";

        public static string CommonSql_DzpdUpdateDzfpForJhIdYsb => "CALL UpdateinvoiceforjhidysbV2(:fp_id,:fp_id2,'" + PublicDefinition.NobradeCode + "',:fpSeq,@lastRadom,@REVALUE)";

        /// <summary>
        /// A three-statement batch like CommonSql_DzpdUpdateDzfpForJhDqYsb, but the enterprise set
        /// comes from the :fp_id invoice itself. It applies only when that invoice has no ljz
        /// values other than zero, blank or 即来即批. Candidates are kpfs '1' groups of size :tmpNum in
        /// which every row has ljzmc 即来即批 and both ljz fields null or both '0'. AND binds tighter
        /// than OR there, so a row with ljzje '0' and ljzdm null is not counted. EXCEPT removes
        /// values already used as ljzdm by invoices without ghs_radom. Both updates also stamp
        /// is_check_pass and kcrq/kcsj.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhDqWsb => "UPDATE etrade.etrade_exp_declaration_invoice SET ghs_radom = ( SELECT u.x FROM ( SELECT ghs_radom AS x FROM etrade.etrade_exp_declaration_invoice WHERE enterprise_code in (select enterprise_code from (select * from etrade.etrade_exp_declaration_invoice where fp_id = :fp_id) where not ( (ljzje is not null and ljzje <> '0') or (ljzdm is not null and trim(ljzdm) <> '') or (ljzmc is not null and trim(ljzmc) <> '' and ljzmc <> '即来即批') ) ) and type = '1' AND kpfs = '1' AND ghs_radom IS NOT NULL AND fp_id <> :fp_id2 GROUP BY ghs_radom HAVING count( 1 ) = :tmpNum  AND count( ljzje IS NULL AND ljzdm IS NULL or ljzje = '0' AND ljzdm = '0' OR NULL ) = :tmpNum AND count( ljzmc = '即来即批' OR NULL ) = :tmpNum EXCEPT SELECT ljzdm as ghs_radom FROM etrade.etrade_exp_declaration_invoice WHERE enterprise_code in (select enterprise_code from (select * from etrade.etrade_exp_declaration_invoice where fp_id = :fp_id) where not ( (ljzje is not null and ljzje <> '0') or (ljzdm is not null and ljzdm <> '0' and trim(ljzdm) <> '') or (ljzmc is not null and trim(ljzmc) <> '' and ljzmc <> '即来即批') ) ) and type = '1' AND kpfs = '1' AND ghs_radom IS NULL AND fp_id <> :fp_id2 GROUP BY ljzdm HAVING count( 1 ) = :tmpNum AND count( ljzje IS NULL OR ljzje = '0' OR NULL ) = :tmpNum AND count( ljzdm IS NULL OR ljzdm = '0' OR NULL ) = :tmpNum AND count( ljzmc = '即来即批' OR NULL ) = :tmpNum ) AS u ORDER BY random() LIMIT 1 ),is_check_pass = :is_check_pass,kcrq = current_date,kcsj = current_time WHERE fp_id = :fp_id" +
            ";" +
            "UPDATE etrade.etrade_exp_declaration_invoice SET ljzje = 0,ljzdm = 0,ljzmc = '即来即批',is_check_pass = :is_check_pass,kcrq = current_date,kcsj = current_time,m_id = ( SELECT u.m_id FROM ( SELECT m_id AS m_id FROM etrade.etrade_exp_declaration_invoice WHERE fp_id <> :fp_id3 AND fp_id <> :fp_id2 AND ghs_radom IN ( SELECT ghs_radom FROM etrade.etrade_exp_declaration_invoice WHERE fp_id = :fp_id AND kpfs = '1' AND ghs_radom IS NOT NULL ) AND enterprise_code in (select enterprise_code from (select * from etrade.etrade_exp_declaration_invoice where fp_id = :fp_id) where not ( (ljzje is not null and ljzje <> '0') or (ljzdm is not null and ljzdm <> '0' and trim(ljzdm) <> '') or (ljzmc is not null and trim(ljzmc) <> '' and ljzmc <> '即来即批') ) ) AND isdzfp = '0' AND type = '1' ) AS u GROUP BY u.m_id LIMIT 1 )  WHERE fp_id <> :fp_id3 AND fp_id <> :fp_id2" +
            ";" +
            "SELECT t.m_id,is_check_pass FROM etrade.etrade_exp_declaration_invoice t WHERE t.isdzfp = '0' AND t.type = '1' AND t.fp_id = :fp_id2";

        /// <summary>
        /// Procedure form of CommonSql_DzpdUpdateDzfpForJhDqWsb; it passes :is_check_pass where the
        /// Ysb call passes NobradeCode. CommonSql_DzpdUpdateDzfpForJhZyfpNoWsb holds the identical
        /// CALL text.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhIdWsb => "CALL UpdateinvoiceforjhidwsbV2(:fp_id,:fp_id2,:is_check_pass,:fpSeq,@lastRadom,@REVALUE)";

        /// <summary>
        /// Same three statements as CommonSql_DzpdUpdateDzfpForJhDqWsb, except that neither update
        /// writes is_check_pass. Only ghs_radom, the ljz fields, m_id and the kcrq/kcsj stamps
        /// change, so no :is_check_pass value needs binding.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhLdlpDqWsb => "UPDATE etrade.etrade_exp_declaration_invoice SET ghs_radom = ( SELECT u.x FROM ( SELECT ghs_radom AS x FROM etrade.etrade_exp_declaration_invoice WHERE enterprise_code in (select enterprise_code from (select * from etrade.etrade_exp_declaration_invoice where fp_id = :fp_id) where not ( (ljzje is not null and ljzje <> '0') or (ljzdm is not null and trim(ljzdm) <> '') or (ljzmc is not null and trim(ljzmc) <> '' and ljzmc <> '即来即批') ) ) and type = '1' AND kpfs = '1' AND ghs_radom IS NOT NULL AND fp_id <> :fp_id2 GROUP BY ghs_radom HAVING count( 1 ) = :tmpNum  AND count( ljzje IS NULL AND ljzdm IS NULL or ljzje = '0' AND ljzdm = '0' OR NULL ) = :tmpNum AND count( ljzmc = '即来即批' OR NULL ) = :tmpNum EXCEPT SELECT ljzdm as ghs_radom FROM etrade.etrade_exp_declaration_invoice WHERE enterprise_code in (select enterprise_code from (select * from etrade.etrade_exp_declaration_invoice where fp_id = :fp_id) where not ( (ljzje is not null and ljzje <> '0') or (ljzdm is not null and ljzdm <> '0' and trim(ljzdm) <> '') or (ljzmc is not null and trim(ljzmc) <> '' and ljzmc <> '即来即批') ) ) and type = '1' AND kpfs = '1' AND ghs_radom IS NULL AND fp_id <> :fp_id2 GROUP BY ljzdm HAVING count( 1 ) = :tmpNum AND count( ljzje IS NULL OR ljzje = '0' OR NULL ) = :tmpNum AND count( ljzdm IS NULL OR ljzdm = '0' OR NULL ) = :tmpNum AND count( ljzmc = '即来即批' OR NULL ) = :tmpNum ) AS u ORDER BY random() LIMIT 1 ),kcrq = current_date,kcsj = current_time WHERE fp_id = :fp_id" +
            ";"  +
            "UPDATE etrade.etrade_exp_declaration_invoice SET ljzje = 0,ljzdm = 0,ljzmc = '即来即批',kcrq = current_date,kcsj = current_time,m_id = ( SELECT u.m_id FROM ( SELECT m_id AS m_id FROM etrade.etrade_exp_declaration_invoice WHERE fp_id <> :fp_id3 AND fp_id <> :fp_id2 AND ghs_radom IN ( SELECT ghs_radom FROM etrade.etrade_exp_declaration_invoice WHERE fp_id = :fp_id AND kpfs = '1' AND ghs_radom IS NOT NULL ) AND enterprise_code in (select enterprise_code from (select * from etrade.etrade_exp_declaration_invoice where fp_id = :fp_id) where not ( (ljzje is not null and ljzje <> '0') or (ljzdm is not null and ljzdm <> '0' and trim(ljzdm) <> '') or (ljzmc is not null and trim(ljzmc) <> '' and ljzmc <> '即来即批') ) ) AND isdzfp = '0' AND type = '1' ) AS u GROUP BY u.m_id LIMIT 1 )  WHERE fp_id <> :fp_id3 AND fp_id <> :fp_id2" +
            ";" +
            "SELECT t.m_id,is_check_pass FROM etrade.etrade_exp_declaration_invoice t WHERE t.isdzfp = '0' AND t.type = '1' AND t.fp_id = :fp_id2";

        /// <summary>
        /// Identical CALL text to CommonSql_DzpdUpdateDzfpForJhIdWsb, so both names run the same
        /// procedure with the same four bound values and two session variables.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhZyfpNoWsb => "CALL UpdateinvoiceforjhidwsbV2(:fp_id,:fp_id2,:is_check_pass,:fpSeq,@lastRadom,@REVALUE)";

        /// <summary>
        /// Assigns :fp_id a random group key from 即来即批 invoices of matching enterprises with the
        /// same :bizz whose ex_doc has etr_doc_source '1'. The key is the invoice's ghs_radom or,
        /// when that is null, the ex_doc's. A group passes with exactly :tmpNum rows that are not
        /// all kpfs '1', not all with doc_cusres_no and not all without it. :tmpNum is compared
        /// with :hzFpCount, :jlpFpCount, :zzfpCount and :hwjlpCount to pick which pool flag and
        /// closing date apply; a match with :jlpFpCount checks kaipiao_flag_jlp and
        /// closing_time_jlp. That pool test does not refer to the group, so one open pool row
        /// before its closing date empties the candidate list and sets ghs_radom to NULL.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhYsbNoDzfp => "UPDATE etrade.etrade_exp_declaration_invoice SET ghs_radom = ( SELECT u.ghs_radom FROM ( SELECT ifnull( t.ghs_radom, t1.ghs_radom ) AS ghs_radom FROM etrade.etrade_exp_declaration_invoice t LEFT JOIN etrade.etrade_exp_declaration_ex_doc t1 ON t.declaration_no = t1.pre_entry_id WHERE t.enterprise_code like '%" + PublicDefinition.NobradeCode + "%' AND t.ljzmc = '即来即批' AND t1.etr_doc_source = '1' AND t.bizz = :bizz GROUP BY ifnull( t.ghs_radom, t1.ghs_radom ) HAVING count(1) = :tmpNum AND count( t.kpfs = '1' OR NULL ) <> :tmpNum AND count( t1.doc_cusres_no IS NOT NULL OR NULL ) <> :tmpNum AND count( t1.doc_cusres_no IS NULL OR NULL ) <> :tmpNum " +
            "AND NOT EXISTS ( SELECT 1 FROM etrade.etrade_exp_hzd_radom_pool AS a WHERE ( ( :tmpNum = :hzFpCount AND a.kaipiao_flag <> '0' AND CURDATE( ) < date_format( a.closing_time, '%Y-%m-%d' ) ) OR ( :tmpNum = :jlpFpCount AND a.kaipiao_flag_jlp <> '0' AND CURDATE( ) < date_format( a.closing_time_jlp, '%Y-%m-%d' ) ) OR ( :tmpNum = :zzfpCount AND a.kaipiao_flag_zzfp <> '0' AND CURDATE( ) < date_format( a.closing_time_zzfp, '%Y-%m-%d' ) ) OR ( :tmpNum = :hwjlpCount AND a.kaipiao_flag_hwjlp <> '0' AND CURDATE( ) < date_format( a.closing_time_hwjlp, '%Y-%m-%d' ) ) )) AS u ORDER BY random() LIMIT 1 ) WHERE fp_id = :fp_id";

        /// <summary>
        /// Like CommonSql_DzpdUpdateDzfpForJhYsbNoDzfp, but for etr_doc_source other than '1' and
        /// with exact counts. A group needs 2 × :tmpNum rows, exactly :kpfs rows with kpfs '1',
        /// :ciq rows with doc_cusres_no and :cus rows without it. Every row falls into exactly one
        /// of the last two counts, so nothing matches unless :ciq + :cus equals 2 × :tmpNum. With
        /// :tmpNum 2, a group of 4 can split as :ciq 1 and :cus 3.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhWsbNoDzfp => "UPDATE etrade.etrade_exp_declaration_invoice SET ghs_radom = ( SELECT u.ghs_radom FROM ( SELECT ifnull( t.ghs_radom, t1.ghs_radom ) AS ghs_radom FROM etrade.etrade_exp_declaration_invoice t LEFT JOIN etrade.etrade_exp_declaration_ex_doc t1 ON t.declaration_no = t1.pre_entry_id WHERE t.enterprise_code like '%" + PublicDefinition.NobradeCode + "%' AND t.ljzmc = '即来即批' AND t1.etr_doc_source <> '1' AND t.bizz = :bizz GROUP BY ifnull( t.ghs_radom, t1.ghs_radom ) HAVING count(1) = 2 * :tmpNum AND count( t.kpfs = '1' OR NULL ) = :kpfs AND count( t1.doc_cusres_no IS NOT NULL OR NULL ) = :ciq AND count( t1.doc_cusres_no IS NULL OR NULL ) = :cus " +
            "AND NOT EXISTS ( SELECT 1 FROM etrade.etrade_exp_hzd_radom_pool AS a WHERE ( ( :tmpNum = :hzFpCount AND a.kaipiao_flag <> '0' AND CURDATE( ) < date_format( a.closing_time, '%Y-%m-%d' ) ) OR ( :tmpNum = :jlpFpCount AND a.kaipiao_flag_jlp <> '0' AND CURDATE( ) < date_format( a.closing_time_jlp, '%Y-%m-%d' ) ) OR ( :tmpNum = :zzfpCount AND a.kaipiao_flag_zzfp <> '0' AND CURDATE( ) < date_format( a.closing_time_zzfp, '%Y-%m-%d' ) ) OR ( :tmpNum = :hwjlpCount AND a.kaipiao_flag_hwjlp <> '0' AND CURDATE( ) < date_format( a.closing_time_hwjlp, '%Y-%m-%d' ) ) )) AS u ORDER BY random() LIMIT 1 ) WHERE fp_id = :fp_id";

        /// <summary>
        /// Updates every invoice sharing :fpzyh rather than a single fp_id, so they all receive one
        /// common key. The candidate list combines three selects: the qualifying groups, an EXCEPT
        /// of keys already held through the fp_item rows of :fp_id, and a UNION of keys already
        /// carried by invoices with the same :fpzyh. The pool NOT EXISTS test sits only in the
        /// WHERE of the last select, so it filters just the keys added by that UNION.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhYsbHaveDzfp => "UPDATE etrade.etrade_exp_declaration_invoice SET ghs_radom = ( SELECT u.ghs_radom FROM ( SELECT ifnull(t.ghs_radom,t1.ghs_radom) AS ghs_radom FROM etrade.etrade_exp_declaration_invoice t LEFT JOIN etrade.etrade_exp_declaration_ex_doc t1 ON t.declaration_no = t1.pre_entry_id WHERE t.enterprise_code like '%" + PublicDefinition.NobradeCode + "%' AND t.ljzmc = '即来即批' AND t1.etr_doc_source = '1' AND t.bizz = :bizz GROUP BY ifnull(t.ghs_radom,t1.ghs_radom) HAVING count( 1 ) = :tmpNum AND count(t.kpfs = '1' OR NULL) <> :tmpNum AND count(t1.doc_cusres_no IS NOT NULL OR NULL) <> :tmpNum AND count(t1.doc_cusres_no IS NULL OR NULL) <> :tmpNum " +
            "EXCEPT SELECT ifnull(t.ghs_radom,t1.ghs_radom) AS ghs_radom FROM etrade.etrade_exp_declaration_fp_item t LEFT JOIN etrade.etrade_exp_declaration_invoice t2 ON t.fp_item_id = t2.fp_id LEFT JOIN etrade.etrade_exp_declaration_ex_doc t1 ON t2.declaration_no = t1.pre_entry_id WHERE t.fp_id = :fp_id AND t1.etr_doc_source = '1' UNION SELECT ifnull(t.ghs_radom,t1.ghs_radom) AS ghs_radom FROM etrade.etrade_exp_declaration_invoice n LEFT JOIN etrade.etrade_exp_declaration_invoice t ON n.fpzyh = :fpzyh LEFT JOIN etrade.etrade_exp_declaration_ex_doc t1 ON t.declaration_no = t1.pre_entry_id WHERE t.enterprise_code like '%" + PublicDefinition.NobradeCode + "%' AND t.ljzmc = '即来即批' AND t1.etr_doc_source = '1' AND t.bizz = :bizz AND ifnull(t.ghs_radom,t1.ghs_radom) IS NOT NULL AND ifnull(t.ghs_radom,t1.ghs_radom) = n.ghs_radom " +
            "AND NOT EXISTS ( SELECT 1 FROM etrade.etrade_exp_hzd_radom_pool AS a WHERE ( ( :tmpNum = :hzFpCount AND a.kaipiao_flag <> '0' AND CURDATE( ) < date_format( a.closing_time, '%Y-%m-%d' ) ) OR ( :tmpNum = :jlpFpCount AND a.kaipiao_flag_jlp <> '0' AND CURDATE( ) < date_format( a.closing_time_jlp, '%Y-%m-%d' ) ) OR ( :tmpNum = :zzfpCount AND a.kaipiao_flag_zzfp <> '0' AND CURDATE( ) < date_format( a.closing_time_zzfp, '%Y-%m-%d' ) ) OR ( :tmpNum = :hwjlpCount AND a.kaipiao_flag_hwjlp <> '0' AND CURDATE( ) < date_format( a.closing_time_hwjlp, '%Y-%m-%d' ) ) )) AS u ORDER BY random() LIMIT 1 ) WHERE fpzyh = :fpzyh";

        /// <summary>
        /// Counterpart of CommonSql_DzpdUpdateDzfpForJhYsbHaveDzfp for etr_doc_source other than
        /// '1'. It uses the exact-count rules of CommonSql_DzpdUpdateDzfpForJhWsbNoDzfp: 2 ×
        /// :tmpNum rows, with exactly :kpfs, :ciq and :cus in the three counts. It writes every row
        /// with fpzyh = :fpzyh, and when no candidate survives, those rows get a NULL ghs_radom.
        /// </summary>
        public static string CommonSql_DzpdUpdateDzfpForJhWsbHaveDzfp => "UPDATE etrade.etrade_exp_declaration_invoice SET ghs_radom = ( SELECT u.ghs_radom FROM ( SELECT ifnull(t.ghs_radom,t1.ghs_radom) AS ghs_radom FROM etrade.etrade_exp_declaration_invoice t LEFT JOIN etrade.etrade_exp_declaration_ex_doc t1 ON t.declaration_no = t1.pre_entry_id WHERE t.enterprise_code like '%" + PublicDefinition.NobradeCode + "%' AND t.ljzmc = '即来即批' AND t1.etr_doc_source <> '1' AND t.bizz = :bizz GROUP BY ifnull(t.ghs_radom,t1.ghs_radom) HAVING count( 1 ) = 2 * :tmpNum AND count(t.kpfs = '1' OR NULL) = :kpfs AND count(t1.doc_cusres_no IS NOT NULL OR NULL) = :ciq AND count(t1.doc_cusres_no IS NULL OR NULL) = :cus " +
            "EXCEPT SELECT ifnull(t.ghs_radom,t1.ghs_radom) AS ghs_radom FROM etrade.etrade_exp_declaration_fp_item t LEFT JOIN etrade.etrade_exp_declaration_invoice t2 ON t.fp_item_id = t2.fp_id LEFT JOIN etrade.etrade_exp_declaration_ex_doc t1 ON t2.declaration_no = t1.pre_entry_id WHERE t.fp_id = :fp_id AND t1.etr_doc_source <> '1' UNION SELECT ifnull(t.ghs_radom,t1.ghs_radom) AS ghs_radom FROM etrade.etrade_exp_declaration_invoice n LEFT JOIN etrade.etrade_exp_declaration_invoice t ON n.fpzyh = :fpzyh LEFT JOIN etrade.etrade_exp_declaration_ex_doc t1 ON t.declaration_no = t1.pre_entry_id WHERE t.enterprise_code like '%" + PublicDefinition.NobradeCode + "%' AND t.ljzmc = '即来即批' AND t1.etr_doc_source <> '1' AND t.bizz = :bizz AND ifnull(t.ghs_radom,t1.ghs_radom) IS NOT NULL AND ifnull(t.ghs_radom,t1.ghs_radom) = n.ghs_radom " +
            "AND NOT EXISTS ( SELECT 1 FROM etrade.etrade_exp_hzd_radom_pool AS a WHERE ( ( :tmpNum = :hzFpCount AND a.kaipiao_flag <> '0' AND CURDATE( ) < date_format( a.closing_time, '%Y-%m-%d' ) ) OR ( :tmpNum = :jlpFpCount AND a.kaipiao_flag_jlp <> '0' AND CURDATE( ) < date_format( a.closing_time_jlp, '%Y-%m-%d' ) ) OR ( :tmpNum = :zzfpCount AND a.kaipiao_flag_zzfp <> '0' AND CURDATE( ) < date_format( a.closing_time_zzfp, '%Y-%m-%d' ) ) OR ( :tmpNum = :hwjlpCount AND a.kaipiao_flag_hwjlp <> '0' AND CURDATE( ) < date_format( a.closing_time_hwjlp, '%Y-%m-%d' ) ) )) AS u ORDER BY random() LIMIT 1 ) WHERE fpzyh = :fpzyh";

        public static string CommonSql_DzfpDataForJhDqYsb => "";

        public static string CommonSql_DzfpDataForJhIdYsb => "";

        public static string CommonSql_DzfpDataForJhDqWsb => "";

        public static string CommonSql_DzfpDataForJhIdWsb => "";

        public static string CommonSql_DzfpDataForJhLdlpDqWsb => "";

        public static string CommonSql_DzfpDataForJhZyfpNoWsb => "";

        /// <summary>
        /// Takes no parameters and so covers the whole history table. A row gets znpd_flag '1' and
        /// istate '1' when its declaration has an inspection item with inspection_sj '1' whose
        /// inspection_znpd_flag is not '1'; IFNULL turns a null flag into '', so it counts as
        /// unset. There must also be an etrade_exp_declaration_sbd row for that declaration with a
        /// type other than 'ECBG'. The test reads the item table, not the history row's own flag,
        /// so a repeated run updates the same rows again.
        /// </summary>
        public static string CommonSql_historyBgdUpdateZnpd_falg => "UPDATE etrade_exp_declaration_history_sbd h SET znpd_flag = '1',istate = '1' WHERE EXISTS ( SELECT 1 FROM etrade_exp_declaration_ciq_item t WHERE t.declaration_no = h.declaration_no AND t.inspection_sj = '1' AND IFNULL(t.inspection_znpd_flag,'') <> '1' ) AND EXISTS(SELECT 1 FROM etrade_exp_declaration_sbd x WHERE x.declaration_no = h.declaration_no AND x.declaration_type <> 'ECBG')";

        /// <summary>
        /// Deletes history declarations for one :cklpcp_seq_no with cklpcp_type '0', in two sets.
        /// The first is the fw_rowguid values of its PublicDefinition.Rcsl1007 rows. The second is
        /// the pre_entry_id values of PublicDefinition.Rcsl646 ex_doc entries under that record's
        /// declaration_id. Rows already marked in the inspection items with Rcsl188, istate '1' and
        /// znpd_flag '1' are kept. The second set compares declaration_id with a subquery using
        /// '=', which requires that subquery to return at most one row. The ORDER BY inside the NOT
        /// IN subquery does not affect membership.
        /// </summary>
        public static string CommonSql_historyfpcodeDZDelete => "DELETE FROM etrade_exp_declaration_history_dec WHERE declaration_no in (SELECT fw_rowguid FROM etrade_exp_declaration_cklpcp_sbd WHERE cklpcp_seq_no = :cklpcp_seq_no AND ds_type = '" + PublicDefinition.Rcsl1007 + "' AND fw_rowguid NOT IN ( SELECT declaration_no FROM etrade_exp_declaration_ciq_item WHERE declaration_no = fw_rowguid AND declaration_flag = '" + PublicDefinition.Rcsl188 + "' AND istate = '1' AND znpd_flag = '1' ORDER BY createdatetime ) AND cklpcp_type = '0') OR declaration_no in (SELECT pre_entry_id FROM etrade_exp_declaration_ex_doc WHERE declaration_id = (SELECT declaration_id FROM etrade_exp_declaration_cklpcp_sbd WHERE cklpcp_seq_no = :cklpcp_seq_no AND ds_type = '" + PublicDefinition.Rcsl1007 + "' AND fw_rowguid NOT IN ( SELECT declaration_no FROM etrade_exp_declaration_ciq_item WHERE declaration_no = fw_rowguid AND declaration_flag = '" + PublicDefinition.Rcsl188 + "' AND istate = '1' AND znpd_flag = '1' ORDER BY createdatetime ) AND cklpcp_type = '0') AND etr_doc_type = '" + PublicDefinition.Rcsl646 + "')";

        /// <summary>
        /// Sums a fee per amt_ids and rounds the total to five decimals. A row uses jsfj_khqd +
        /// khgl when tesubj is '17' or '31' and ha_type is 'hg' or 'gt', and jsfj_khcj otherwise;
        /// 1.2 + 0.3 gives 1.5. :srplf 'NNNNN' selects the ych lookup through twarehouse13_bw_ckdp2
        /// by :srgmph instead of the direct mch match. :xnck other than 'NNN' keeps only the ych
        /// equal to :xnck. ysph is cross-joined into the fee rows, so an empty ysph yields no rows
        /// and a NULL result. Only fees whose tran_id belongs to a summary head of :ldlp_no count.
        /// </summary>
        public static string CommonSql_SumYtsDetailsData => "SELECT sum(ots) FROM ( WITH ytsprms AS ( SELECT q.gmph FROM etrade.etrade_exp_hzd_head AS q WHERE q.ldlp_no = " +
                                                " ( SELECT ldlp_no FROM etrade.etrade_exp_ldlp WHERE ldlp_no = :ldlp_no ) AND trim( :srplf ) !=  'NNNNN' UNION SELECT b.mch FROM etel.twarehouse13_bw_ckdp2 AS b WHERE b.mch = :srgmph AND :srplf = 'NNNNN' ), " +
                                                "ysph AS ( SELECT c.ych FROM etrade.etrade_exp_hzd_head AS m INNER JOIN etrade.etrade_exp_hzd_body AS n ON m.hzd_head_id = n.hzd_head_id INNER JOIN etel.twarehouse13_bw_ckdp AS c ON n.mch_id = c.mch_id WHERE m.ldlp_no = ( SELECT ldlp_no FROM etrade.etrade_exp_ldlp WHERE ldlp_no = :ldlp_no ) AND trim( :xnck ) = 'NNN' UNION SELECT ych FROM etel.twarehouse13_bw_ckdp WHERE mch = :srgmph AND trim( :srplf ) != 'NNNNN' AND trim( :xnck ) = 'NNN' UNION SELECT y.ych FROM etel.twarehouse13_bw_ckdp AS y INNER JOIN etel.twarehouse13_bw_ckdp2 AS x ON y.mch = x.mch WHERE x.mch = :srgmph AND :srplf = 'NNNNN' AND trim( :xnck ) = 'NNN' UNION SELECT ych FROM etel.twarehouse13_bw_ckdp WHERE mch = :srgmph AND trim( :srplf ) != 'NNNNN' AND trim( :xnck ) != 'NNN' AND ych = :xnck UNION SELECT y.ych FROM etel.twarehouse13_bw_ckdp AS y INNER JOIN etel.twarehouse13_bw_ckdp2 AS x ON y.mch = x.mch WHERE x.mch = :srgmph AND :srplf = 'NNNNN' AND ych = :xnck ) SELECT round(SUM(u.khcjsf),5) ots FROM ( SELECT amt_ids,CASE WHEN e.tesubj IN ( '17','31' ) AND e.ha_type IN ( 'hg', 'gt' ) THEN SUM(e.jsfj_khqd + e.khgl) ELSE SUM(e.jsfj_khcj) END khcjsf FROM etrade.etrade_exp_bw_jy_khqd AS e CROSS JOIN ysph INNER JOIN etrade.etrade_exp_tysbd AS d ON e.sbjcd_id = d.id INNER JOIN etrade.etrade_exp_tysbd_mx AS a ON e.amt_ids = a.amt_id WHERE e.tran_id IN ( SELECT bb.tran_id FROM etrade.etrade_exp_bw_guid_ref AS aa INNER JOIN etrade.etrade_exp_bw_cas_mfst_order AS bb ON aa.log_id = bb.guild_no WHERE aa.HZD_HEAD_ID IN ( SELECT a.hzd_head_id FROM etrade.etrade_exp_hzd_head AS a INNER JOIN etrade.etrade_exp_ldlp AS b ON a.ldlp_no = b.ldlp_no WHERE a.ldlp_no = :ldlp_no ) GROUP BY bb.tran_id ) GROUP BY amt_ids ) u ) yts";

        /// <summary>
        /// 个人消费保税进口之删除归类数据 0512
        /// </summary>
        public static string CommonSql_OneTimeDeleteDZ => "DELETE FROM etrade_exp_declaration_history_dec WHERE (declaration_no IN (SELECT fw_rowguid FROM etrade_exp_declaration_cklpcp_sbd WHERE cklpcp_seq_no = :cklpcp_seq_no AND cklpcp_type = '0') OR declaration_no IN (SELECT pre_entry_id FROM etrade_exp_declaration_ex_doc WHERE declaration_id IN (SELECT declaration_id FROM etrade_exp_declaration_cklpcp_sbd WHERE cklpcp_seq_no = :cklpcp_seq_no AND cklpcp_type = '0'))) AND (declaration_no IN (SELECT y.declaration_no FROM etrade_exp_declaration_cklpcp_sbd AS y JOIN etrade_exp_gate AS x ON y.gate_id = x.gate_id WHERE y.cklpcp_type = '0' AND x.ds_type = '1007' AND y.cklpcp_seq_no = :cklpcp_seq_no) OR declaration_no in (SELECT t1.pre_entry_id FROM etrade_exp_declaration_ex_doc t1,etrade_exp_declaration_cklpcp_sbd t2 WHERE t1.declaration_id = t2.declaration_id AND t1.etr_doc_type = '1007' AND t2.cklpcp_type = '0' AND t2.cklpcp_seq_no = :cklpcp_seq_no))";

        /// <summary>
        /// Same two-set delete as CommonSql_historyfpcodeDZDelete, but with cklpcp_type '1' instead
        /// of '0', and the same at-most-one-row rule applies to the declaration_id subquery.
        /// CommonSql_OneTimeDeleteDZ, by contrast, has no Rcsl188 exclusion and uses IN for that
        /// subquery.
        /// </summary>
        public static string CommonSql_DeleteDZWithExport => "DELETE FROM etrade_exp_declaration_history_dec WHERE declaration_no in (SELECT fw_rowguid FROM etrade_exp_declaration_cklpcp_sbd WHERE cklpcp_seq_no = :cklpcp_seq_no AND ds_type = '" + PublicDefinition.Rcsl1007 + "' AND fw_rowguid NOT IN ( SELECT declaration_no FROM etrade_exp_declaration_ciq_item WHERE declaration_no = fw_rowguid AND declaration_flag = '" + PublicDefinition.Rcsl188 + "' AND istate = '1' AND znpd_flag = '1' ORDER BY createdatetime ) AND cklpcp_type = '1') OR declaration_no in (SELECT pre_entry_id FROM etrade_exp_declaration_ex_doc WHERE declaration_id = (SELECT declaration_id FROM etrade_exp_declaration_cklpcp_sbd WHERE cklpcp_seq_no = :cklpcp_seq_no AND ds_type = '" + PublicDefinition.Rcsl1007 + "' AND fw_rowguid NOT IN ( SELECT declaration_no FROM etrade_exp_declaration_ciq_item WHERE declaration_no = fw_rowguid AND declaration_flag = '" + PublicDefinition.Rcsl188 + "' AND istate = '1' AND znpd_flag = '1' ORDER BY createdatetime ) AND cklpcp_type = '1') AND etr_doc_type = '" + PublicDefinition.Rcsl646 + "')";

        /// <summary>
        /// Totals the scores of check options for goods_no equal to :header or matching the pattern
        /// :body. Only rules with Is_Valid '1', Note '00' and Is_Ref_Id '0' take part. The inner
        /// GROUP BY keeps one option row per rule, declaration and goods number, so a duplicated
        /// option scores once. The outer SUM has no GROUP BY and returns a single row, whose
        /// result, next_opt and risk_refs come from one of the grouped rows. With no match, score
        /// is NULL.
        /// </summary>
        public static string GetCheckingBussinessScore => "select sum(V.score) as score,V.result,V.next_opt,V.risk_refs from ( select K.score,K._fw_rowguid,K.result,K.next_opt,K.risk_refs from ETRADE_SYS_AUTO_CHECK_OPT as K where K.rule_no in (select R.rule_no from ETRADE_SYS_AUTO_CHECK_RULE as R WHERE R.Note = '00' and R.Is_Ref_Id = '0' AND R.Is_Valid = '1') and (K.goods_no = :header or K.goods_no like :body) GROUP BY K.rule_no, K.declaration_no, K.goods_no ) as V";

        /// <summary>
        /// Sets JQZT and stores :domain_validate_id in fw_rowguid for the upload row keyed by both
        /// declaration_no and istate. Rows of the same declaration in other states are left alone.
        /// </summary>
        public static string GetUpdJqztAndGuidSql => "UPDATE etrade_exp_declaration_upload_data SET JQZT = :JQZT,fw_rowguid = :domain_validate_id WHERE declaration_no = :declaration_no AND istate = :istate";

        /// <summary>
        /// Sets JQZT and adds :MESG to MESG without repeating it. A null MESG becomes :MESG, and a
        /// MESG that already contains :MESG stays as is; otherwise ';' and :MESG are appended. So
        /// 'A' with 'B' gives 'A;B', and a second 'B' leaves 'A;B'. The containment test is a
        /// substring check, so 'B' is not appended to 'AB'.
        /// </summary>
        public static string GetSCUpdJqztBySbym => "UPDATE etrade_exp_declaration_upload_data SET JQZT = :JQZT,MESG = if(isnull(MESG),:MESG, if(instr(MESG,:MESG)>0,MESG,concat(MESG,';',:MESG))) WHERE declaration_no = :declaration_no AND istate = :istate";

        /// <summary>
        /// Counts the upload rows waiting in JQZT '004'; GetSCSyncYDInfoSql fetches those rows one
        /// at a time.
        /// </summary>
        public static string GetSCSyncYDCountBySbymSql => "SELECT count(*) FROM etrade_exp_declaration_upload_data WHERE JQZT = '004'";

        /// <summary>
        /// Takes the single oldest row in JQZT '004' by createdatetime. Repeated calls therefore
        /// work through the rows in creation order, provided each processed row leaves state '004'.
        /// </summary>
        public static string GetSCSyncYDInfoSql => "SELECT declaration_no,fw_rowguid,DEFAULT_KEY,is_rs_report,jqzt,istate,is_inspect_check,mesg FROM etrade_exp_declaration_upload_data WHERE JQZT = '004' ORDER BY createdatetime asc limit 1";

        /// <summary>
        /// Same update as GetUpdJqztAndGuidSql, but it leaves fw_rowguid alone and uses other
        /// parameter names: :upload_data_state, :declaration_no and :operate_status.
        /// </summary>
        public static string GetWMUpdJqztBySbym => "UPDATE etrade_exp_declaration_upload_data SET JQZT = :upload_data_state WHERE declaration_no = :declaration_no AND istate = :operate_status";

        /// <summary>
        /// Builds the value text for one insert from a DataRow, with the layout chosen by tabname.
        /// 'etrade_exp_declaration_z' and 'etrade_exp_declaration_z_ps' each have their own layout,
        /// and any other name returns an empty string. Values pass through EscapeSql,
        /// CommonFunctions.ToSqlTime or CommonFunctions.Replace before concatenation, and each call
        /// starts with a fresh Guid.
        /// </summary>
        public static string SetCmcodeSql(System.Data.DataRow dr, string tabname)
        {
            string str = "";
            string str1 = tabname;
            // A null tabname skips both branches, so the method returns the initial value of str.
            if (str1 != null)
            {
                if (str1 == "etrade_exp_declaration_z")
                {
                    // Guid.NewGuid runs on every call, so building the text twice for the same row
                    // yields two different ids.
                    str = "" + Guid.NewGuid().ToString() + "" + EscapeSql(dr[""].ToString().Trim())
                        + "" + CommonFunctions.ToSqlTime(dr[""]) + "" + CommonFunctions.Replace(dr[""].ToString().Trim())
                        + "" + EscapeSql(dr[""].ToString().Trim()) + "" + EscapeSql(dr[""])
                        + "" + CommonFunctions.ToSqlTime(dr[""]) + "" + EscapeSql(dr[""])
                        + "" + (dr[""].ToString() == "" ? "" : "")
                        + "" + (dr[""].ToString() == "" ? "" : "")
                        + "" + EscapeSql(dr[""]) + "" + EscapeSql(dr[""].ToString().Trim())
                        + "" + EscapeSql(dr[""]) + "" + EscapeSql(dr[""]) + "" + EscapeSql(dr[""])
                        + "" + EscapeSql(dr[""].ToString().Trim()) + "" + EscapeSql(dr[""].ToString().Trim())
                        + "" + EscapeSql(dr[""].ToString().Trim()) + "";
                }
                else if (str1 == "etrade_exp_declaration_z_ps")
                {
                    // The z_ps layout has four row values after the Guid: three go through
                    // EscapeSql and one through CommonFunctions.Replace.
                    str = "" + Guid.NewGuid().ToString() + "" + EscapeSql(dr[""].ToString().Trim())
                        + "" + CommonFunctions.Replace(dr[""].ToString().Trim()) + "" + EscapeSql(dr[""])
                        + "" + EscapeSql(dr[""].ToString().Trim()) + "";
                }
            }
            return str;
        }

        /// <summary>
        /// Looks up one tariff element (TIS_CODE and TARIFF_ELEMENT) for :declaration_no where
        /// CLOSING_USE is '2' and TIS_CODE is five characters long. LENGTH returns a number, which
        /// is compared with the text '5'. limit 1 without ORDER BY returns any one match when
        /// several qualify.
        /// </summary>
        public static string GetSlpzSql => "SELECT te.TIS_CODE as slpzdm, te.TARIFF_ELEMENT as slpzmc FROM etrade_exp_declaration_tariff_ps td INNER JOIN etrade_exp_tax_tariff_item_element te ON td.TARIFF_ELEMENT_CODE = te.TIS_CODE WHERE substr(Z_ID,0,LENGTH(:cmcode)) = :cmcode AND CLOSING_USE = '2' AND LENGTH(TIS_CODE) = '5' AND declaration_no = :declaration_no limit 1";

        /// <summary>
        /// Three escaped row values follow a fresh Guid; as with SetCmcodeSql, two calls for the
        /// same row give different ids.
        /// </summary>
        public static string SetSlpzSql(System.Data.DataRow dr) => "" + Guid.NewGuid().ToString() + "" + EscapeSql(dr[""]) + "" + EscapeSql(dr[""]) + "" + EscapeSql(dr[""]) + "";

        /// <summary>
        /// Sets cmcode_ver on every tax model row of :ldlp_no from the z_ps row of that ldlp with
        /// the matching szcode. The value comes from a scalar subquery, so cmcode_ver becomes NULL
        /// when no z_ps row matches, and the statement fails when more than one matches.
        /// </summary>
        public static string GetUpdCmcodeVerSql => "update etrade_exp_tax_model set cmcode_ver = (select cmcode_ver from etrade_exp_declaration_z_ps where declaration_pno = :ldlp_no and szcode = substr(etrade_exp_tax_model.szcode, 0, length(etrade_exp_tax_model.szcode))) WHERE ldlp_no = :ldlp_no";

        /// <summary>
        /// Copies item fields from z_ps into the tax model rows of :ldlp_no with UPDATE ... FROM,
        /// matched on hscode = szcode. unit prefers szunit and falls back to unit. szcounts takes
        /// z.szcounts when :flag is empty or the last :flag characters of :sgz equal '1', and z.qty
        /// otherwise. With :sgz '0101', :flag 1 gives '1' (szcounts) and :flag 2 gives '01' (qty).
        /// Rows also match on seqno, the 'init' marker in :xh, or an equal szprice.
        /// </summary>
        public static string GetUpdCmcodeSelfAllSql => "update etrade_exp_tax_model set cmcode = z.cmcode, cmcode_ver = z.cmcode_ver, gname = z.gname, unit = case when z.szunit is not null then z.szunit else z.unit end, model = z.model, szcounts = case when :flag = '' or right(:sgz,:flag) = '1' then z.szcounts else z.qty end, gg = z.gg, note = z.legal_note, ceve = z.gname2 from etrade_exp_declaration_z_ps z where ldlp_no = :ldlp_no and z.hscode = etrade_exp_tax_model.szcode and (z.seqno = split(:xh)[1] or split(:xh)[2] = 'init' or z.szprice = etrade_exp_tax_model.szprice)";

        /// <summary>
        /// Converts any value with Convert.ToString, which yields an empty string for null and
        /// DBNull. It then doubles each single quote so the text can sit inside a quoted SQL
        /// literal, so it's becomes it''s. All other characters pass through unchanged.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        #region 调用方使用的sql语句

        /// <summary>
        /// 结束引号(拼接在单值条件之后)
        /// </summary>
        public static string Selectfpsql2 = "'";
        /// <summary>
        /// A lone closing quote, like Selectfpsql2, to be appended after a value placed inside a
        /// quoted literal.
        /// </summary>
        public static string SelectClauseInAllDataSql = "'";

        /// <summary>
        /// 按开票通知书ID取得开票汇总单
        /// </summary>
        public static string SelectCreateInvoiceKphzdDatainfosql = "select * from kp_hzd where kptzs_id='";

        public static string GETYxDbInstance = "";
        public static string GETTotalBfDecl_sB = "";
        public static string GETDataBaseName = "";
        /// <summary>
        /// 红字单写入后回写开票通知书：红字状态（调用方接上带引号的通知书ID列表）
        /// </summary>
        public static string UpdateKptzderSql = "update kp_tzd set hzzt = '1' where kptzs_id in (";
        /// <summary>
        /// 红字单写入后回写开票通知书：红字截止状态（调用方接上带引号的通知书ID列表）
        /// </summary>
        public static string UpdateKptzder1Sql = "update kp_tzd set hzjz_state = '1' where kptzs_id in (";
        public static string UpdateBgdDownXzZt = "";
        /// <summary>
        /// 本月起的开票汇总单（调用方接上年月与结束引号，查询前缀 select top 100 * from）
        /// </summary>
        public static string Selectcreatehzfpsql = "kp_hzd where kp_hzd_no >= '";
        /// <summary>
        /// 本企业认定信息表（调用方以表名查询）
        /// </summary>
        public static string SelectEnterpriceRdxxSql = "EnterpriceRDXX";
        /// <summary>
        /// 报关单的供货商（调用方接上报关单号与结束引号）
        /// </summary>
        public static string SelectCreatehzfp_Ghs_Bgdinfosql = "select a.* from ghs a inner join ckbgd b on a.ghs_mc = b.gys where b.bgd_no = '";
        public static string SelectCreateInvoiceDataSql = "";
        public static string InsertRecord2p2051 = "";
        public static string InsertAndCheckGhsCpxxTZ = "";
        /// <summary>
        /// 红字单明细（调用方以 string.Format 填入 开票号、标记号、报关单号、币制、品种数、样本数）
        /// </summary>
        public static string INSERT_KPHZD_ITEMINFOSQL = "insert into kp_hzd_iteminfo (kphzd_no, mark_no, decl_no, nosi_curr1, pzhs, ybhs) values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}')";
        public static string HzdMaxNoSql = "";
        public static string GetLocalArisingVersion = "";
        public static string GetDefaultDlBBZD = "";
        public static string GetDefaultDlBBAll = "";
        public static string GetCmcodeSlpzSqlFormat = "";
        public static string GetCmcodeInfoSqlFormat = "";
        public static string GetBgdInfoShow = "";
        public static string GetBgdInfo = "";
        public static string GetBgdDownXz = "";
        public static string GetBgdByBgd = "";
        public static string DelGhsTZ = "";
        /// <summary>
        /// 红字单列表查询条件的开头
        /// </summary>
        public static string CreateOverdueLicensingSearchSql = "where 1=1";
        /// <summary>
        /// 红字单列表分页查询的表
        /// </summary>
        public static string CreateInvoiceWriteHzdListSql = "kp_hzd";
        /// <summary>
        /// 红字单列表的筛选条件（调用方以 string.Format 填入）
        /// </summary>
        public static string CreateCheckGroupSearchSql = " and ({0})";
        public static string CommonSql_DzpdUpdateDzfpForJhBgdNoWsb = "";
        public static string CommonSql_CargoPutAwayLogLastestForJhZyfpNo = "";
        public static string CheckfpNoAndfpDmForAddedValueTaxInvoicSql = "";
        public static string BgdDownXz = "";

        #endregion
    }
}
