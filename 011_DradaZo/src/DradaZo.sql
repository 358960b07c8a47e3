-- Tables of DradaZo's logic (SQLite) that no other schema defines, in the plainest form the code implies (the columns
-- its SQL and entities name): the year-end detail tables (MxDataBackstageLogic, with WuxxInforQueryResultEntity's
-- columns), the CA password and the checks of IntelligentReportDataCheckLogic (returns, archives, report span, bonded
-- rows, declared batches, rate rows and their bound), the feedback read-in's stored sender (SysInfo, with the columns
-- 034 and 037 read) and result, the overdue switches and records (OverDueLogic), the locked months
-- (DetailCollectionBizLogic) and the risk-control overhead (entity zzf).
create table if not exists bs_BillDeclareBGDMx (bgdwlzlbh text, Spare28 text, SEOFLYQDM text, SEOXULNBH text, SEXMBSLX text, CTFQSXXBQK text);
create table if not exists bs_BillDeclareBGDMxWM (bgdwlzlbh text, calEndTime text, SEOFLYQDM text, SEOXULNBH text, SEXMBSLX text, CTFQSXXBQK text);
create table if not exists BusinessApp_CaServerCrypt (crypt_ca_pwd text, IsDisable int, IsDefault int);
create table if not exists djcc_cpkcbbb_jsb (SBNY text, SBPC text, BBLX text, DCBBH text, XH text, CJXX text, ZT text, ZJBCINF text, GD_BANCI text, LIAO_HAO text, ZZ_DATE text, GY_CODE text, SONKU_STATE text, ZPHCODE text, WEIGHT text, XRHS text, XRHS_DZ text, SCRWID text, SCRWID_DZ text, SD_TIME text, SD_BANCI text, SD_ZH text, SD_FLAG text, XR_FLAG text, jcxx text, SHZT text, pch text, cspc text, csny text);
create table if not exists EDRCSJSSBMASTER (SBLB text, sb_ym text);
create table if not exists W010101MASTER (SBLB text, sb_ym text);
create table if not exists fk_result (result text, code text);
create table if not exists RPDATACUSTOMERARCHIVES (NWIDETAILSPECIAL_SBYM text);
create table if not exists SysInfo (PersonNameOrAppCode text, TelePhone text, Addr text, yearFrom text, yearTo text);
create table if not exists t_Card_UnCheckReportSpan (sbrq text, DLSB_FSSJ text, ksrq text, jsrq text);
create table if not exists tb_backsys_kz (kzlx text, flag text, isactive integer, st_date text, end_date text, st_date1 text, end_date1 text);
create table if not exists tb_wuxx (id integer, sb_ym text, sb_pc text, isactive integer, wxbz integer, status integer, ldlp_no text, bgd_no text, dlzm_no text, wtzm_no text, zyfp_no text, bxdd_no text, dzxx_no text, shyjjg text, sbzhzt integer);
create table if not exists tblCJTSSBSH (sb_ym text, cpgsbpc text, jkzt text, djzt text, pz_286 text, stzt text);
create table if not exists tblHTSJWH (sb_ym text, cpgsbpc text, stzt text);
create table if not exists WM_SJGX_CONFIG (CONFIG_CODE text, CONFIG_VALUE text);
create table if not exists WM_SJGX_SLGL_SKKP_TJJC_HH (SB_YM text, SB_PC text, pch text, hhcb text, HGBGDHM text, COUNT integer, RATE real);
create table if not exists yw_slsqzt (slsqzt text, bak text);
create table if not exists zzf (zzf_id text, fylx text, fynr text, kplx text, zyfp_no text, kprq datetime, amt decimal, sl decimal, se decimal, xfswsbh text, xfmc text, qsym text, jzym text);
-- Tables of DradaZo's SQL that 034's jobs reach: the taxpayer record the online-service window reads
-- (IntelligentReportDataCheckLogic.SbsjAndSysInfo QuerySysInfo: the columns of its filing MERGE and those OnlineServiceViewModel reads),
-- the received amounts the exchange-earnings dialog sums (RiskControlBizLogic GetSumShAmt), the filing changes and
-- the index check's statistics (RiskControlBizLogic.Rdbg Zbtj_Rdbg, GetSaveTjfsSql), the taxpayer stores the customer
-- page's risk update writes once the platform answers (RiskControlBizLogic.GhsInfo UpdateGhsInfo, GhsRecord's columns) and the
-- suppliers and contacts the invoice-notice prints read (RiskControlBizLogic QueryGhsDataByTzdIdList, QuerySCGhsDataByTzdIdList).
create table if not exists BusinessApp_integrationSysInfo (TYPE_CODE text, Area_Code text, sys_nsrsbh text, sys_name text, sys_shxydm text, system_code integer, nsrdj_no text, shxy_no text, nsr_name text);
create table if not exists t_risk_ljxmttzd (guid text, ht_id text, ZB_SHJE decimal);
create table if not exists rdbg (zt integer, sq_type text, sq_date text, field_name text, field_mean text, field_new text, navigate text);
create table if not exists rdbg_tjfs (id text, ny text, score text, total_num text, first_num text, sq_ny text, bank_ny text);
create table if not exists EastTaxInfo (AddTime text, DZSJ text, NSRMC text, areacode text, bljd text, cktmsbarq datetime, cpcode text, djzclxmc text, ds_dm text, ds_mc text, dw_ins_time datetime, fddbrxm text, flgl_dm text, fpDz text, fpKhyh text, fpSh text, fxdj text, fz_zf text, gbhy_dl_dm text, gbhy_dl_mc text, gbhy_dm text, gbhy_mc text, gbhy_zl_dm text, gbhy_zl_mc text, ghmc text, ghs_id text, hzfs_flag text, jshj decimal, jyfw text, jyycml_sl text, nsrdj_no text, nsrlbmc text, nsrsbh text, nsrxydj text, nsrzh_id text, nsrzt_dm text, nsrzt_mc text, qsgg_sl text, qx_dm text, qx_mc text, qylx_dm text, qylx_mc text, qyxz text, scjydz text, sf_ckghqy text, sf_cktmsbaqy text, shxy_no text, sj_dm text, sj_mc text, sxqymd_sl text, tmsba_flag text, wtdb_flag text, xzcfgs_sl text, ysfxdj text, zcdz text, zdsswf_sl text, zfdb_flag text, dw_upd_time text);
create table if not exists WestTaxInfo (AddTime text, DZSJ text, NSRMC text, areacode text, bljd text, cktmsbarq datetime, cpcode text, djzclxmc text, ds_dm text, ds_mc text, dw_ins_time datetime, fddbrxm text, flgl_dm text, fpDz text, fpKhyh text, fpSh text, fxdj text, fz_zf text, gbhy_dl_dm text, gbhy_dl_mc text, gbhy_dm text, gbhy_mc text, gbhy_zl_dm text, gbhy_zl_mc text, ghmc text, ghs_id text, hzfs_flag text, jshj decimal, jyfw text, jyycml_sl text, nsrdj_no text, nsrlbmc text, nsrsbh text, nsrxydj text, nsrzh_id text, nsrzt_dm text, nsrzt_mc text, qsgg_sl text, qx_dm text, qx_mc text, qylx_dm text, qylx_mc text, qyxz text, scjydz text, sf_ckghqy text, sf_cktmsbaqy text, shxy_no text, sj_dm text, sj_mc text, sxqymd_sl text, tmsba_flag text, wtdb_flag text, xzcfgs_sl text, ysfxdj text, zcdz text, zdsswf_sl text, zfdb_flag text, dw_upd_time text);
create table if not exists T_RISK_GhsTzdSQB (ghs_id text, shxy_no text, nsrdj_no text, nsrmc text, nsrxydj text, zcdz text, scjydz text, fddbrxm text, fddbrsfzjhm text, frlxfs text, cwfzrxm text, cwfzrsfzjhm text, cwlxfs text, sqr text, sq_date datetime, sq_yy text, spr text, sp_date datetime, sp_flag text, spyj text, qxsqr text, qxsq_date datetime, qxsq_yy text, qxspr text, qxsp_date datetime, qxsp_flag text, qxspyj text, zrbz text, cl_date datetime, rd_date datetime, zczb decimal, czh decimal, cjr text, cj_date datetime, op_user text, op_date datetime, tz_user text, tz_date datetime, note text, khh text, acc_no text, lxr text, lxdh text, yjdz text, flag text, cp_sp_flag text, cp_flag text, cp_tz_user text, cp_tz_date datetime, g_type text, gb text, gbname text, yj_gh_st_date datetime, yj_gh_end_date datetime, yj_qksm text, yj_cx_date datetime, yj_hc_date datetime, gzjb text, djyy text, st_date datetime, end_date datetime, sffxqy text, qydm text, view_ID text, tmsba_flag text, wtdb_flag text, zfdb_flag text, cpcode text, bljd text, zfht_no text, areacode text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text, sendStates text, bljdStates text, sendTime datetime, record_ID text, ba_flag text, wtdbUpload_flag text, email_flag text, ywlx text, dw_ins_time datetime, sf_cktmsbaqy text, sf_ckghqy text, cktmsbarq datetime, djzclxmc text, nsrlbmc text, qylx_dm text, qylx_mc text, qyxz text, qyxz_mc text, flgl_dm text, nsrzt_dm text, nsrzt_mc text, jyfw text, gbhy_dl_dm text, gbhy_dl_mc text, gbhy_zl_dm text, gbhy_zl_mc text, gbhy_dm text, gbhy_mc text, sj_dm text, sj_mc text, ds_dm text, ds_mc text, qx_dm text, qx_mc text, zdsswf_sl text, qsgg_sl text, xzcfgs_sl text, sxqymd_sl text, jyycml_sl text, fz_zf text, fxdj text, ysfxdj text, je decimal, xh text, zyhwmc text, kpdate_start text, kpdate_end text, kpdate_quantum text, areacodeName text, nsrzh_id text, DH text, DWMC text, DZ text, KHID text, KHMC text, LHH text, YHZH text, YWLXMC text, ecip_no text, gf_Name text, gf_nsrdj_no text, gfid text, ghs_addr text, ghs_fax text, ghs_mc text, ghs_name text, ghs_no text, ghs_nsrdj_no text, ghs_tel text, ghsbh text, gxht_no text, new_address text, new_bank_account text, new_bank_name text, new_tel text, qdf_id text, qyjbxx_lxdh text, seler_khh text, seler_zh text, ts text, fddbr text, fxlb text, qymc text, sfsxqy text, sfzdjg text, sfzfrd text, xyjb text, RowGuid text, FZRGGuid text);
create table if not exists T_RISK_GhsTzdSQB_SC (ghs_id text, nsrdj_no text, nsrmc text, nsrxydj text, zcdz text, scjydz text, fddbrxm text, fddbrsfzjhm text, frlxfs text, cwfzrxm text, cwfzrsfzjhm text, cwlxfs text, sqr text, sq_date datetime, sq_yy text, spr text, sp_date datetime, sp_flag text, spyj text, qxsqr text, qxsq_date datetime, qxsq_yy text, qxspr text, qxsp_date datetime, qxsp_flag text, qxspyj text, zrbz text, shxy_no text, cl_date datetime, rd_date datetime, zczb decimal, czh decimal, cjr text, cj_date datetime, op_user text, op_date datetime, tz_user text, tz_date datetime, note text, khh text, acc_no text, lxr text, lxdh text, yjdz text, flag text, cp_sp_flag text, cp_flag text, cp_tz_user text, cp_tz_date datetime, g_type text, gb text, gbname text, yj_gh_st_date datetime, yj_gh_end_date datetime, yj_qksm text, yj_cx_date datetime, yj_hc_date datetime, gzjb text, djyy text, st_date datetime, end_date datetime, sffxqy text, KHID text, KHMC text, ghs_yx_id text, ghsbh text, ghsips_id text, RowGuid text, FZRGGuid text);
create table if not exists T_XMGK_JBXXB (RowGUID text, LinkMan text, LinkTel text, Phone text, LinkMail text, Remark text, FZDW text, Sfhx integer);
-- The foreign-trade service's and the risk-control year initialisation's records of the platform's answers (WZFBizLogic: the
-- information check's progress marks, entrusted and export proxy rows and filing records, as its statements name them).
create table if not exists wmkhxx (khxx_ID text, bljd text, lrrqy_swjg_dm text);
create table if not exists wmghs (ghs_id text, bljd text, lrrqy_swjg_dm text);
create table if not exists wmwtdb (wtdb_ID text, sb_no text, khxx_ID text, wt_cpcode text, wt_nsrdj_no text, wt_cpname text, wm_dlckxy_no text, dbtsxy_no text, dbtsbb_date text, bkname text, acc_no text, lc_type text, sb_flag text, sq_date text, sb_ym text, sh_flag text);
create table if not exists wmscwtdb (sc_ID text, khxx_ID text, sq_date text, dbtsxy_no text, dbtsbb_date text, lc_type text, zf_cpcode text, zf_nsrdj_no text, zf_name text, acc_no text, bkname text, wm_dlckxy_no text, sb_flag text, sh_flag text, sb_ym text);
create table if not exists wmrdxxb (view_ID text, khxx_ID text, nsrdj_no text, code text, name text, shxy_no text, zf_bank_account text, bkname text, acc_no text);
-- More tables of DradaZo's SQL that 034's jobs read: the enterprise information page's extension records
-- (EnterpriseLogic.QueryEnterpriseKZ, EnterpriseKZEntity), the year-end settlement's declared bills (MxDataBackstageLogic.DeclareBgdQuery
-- DeclareBGDQuery), the declaration year window's summary months (IntelligentReportDataCheckLogic.NsbAndTshzSbym Get_tshzsb), the VAT
-- window's months (Get_nsbsb_sbym) and the outside-data download's last declaration date (IntelligentBussinessInformationCheckScore.LoadEntities
-- GetCkbgdData): the columns their SQL names.
create table if not exists EnterpriceRDQZ (sysinf_kz_ID text, kzlx text, kz_info text, st_date text, end_date text, note text, sb_flag text, sh_flag text, flag text, bsy text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text, name text);
create table if not exists bs_BillDeclareSbbgs (sbbgs text, BGDStatus text, failBeginTime text, failPoint1Type text, failPoint1Status text, correctBeginTime text, correctEndTime text, calEndTime text, IsMaxVersion integer);
create table if not exists bs_BillDeclareSbbgs_Max (sbbgs text, BGDStatus text, failBeginTime text, failPoint1Type text, failPoint1Status text, correctBeginTime text, correctEndTime text, calEndTime text);
create table if not exists tb_tshz_qnbdm_jsmx (aac001 text, sb_ym text);
create table if not exists tb_nsb_qnbdm_jsmx_z (aaz003 text, sb_ym text);
create table if not exists bgd_ck (bgrq text);
-- The business-code rows the hub's feedback print hands its report (IntelligentBussinessInformationCheckScore.LoadEntities
-- GetYdcodeShydfk, from IntegrationPlatViewModel.RefreshAndFeedback PrintFeedbackReport): the columns its SQL names.
create table if not exists YdCode (YDQD text, YDGZ text);
-- the company's service code (_SC production, _WM foreign trade), read by the starts (011 IntelligentReportDataCheckLogic
-- and 018 DataBizLogic IsManufacturingOrForeignTrade, 010's App) and recorded by the registration (034 InitEnterpriseSystem)
create table if not exists SYSTEM_SERVICE (SERVICECODE text);
-- the zero-tax-rate filings (the columns ZeroTaxRateDataCheck's statements name on it): counted at 010's start by 018
-- DataBizLogic.IsHaveZeroTaxRate (the DBTS tab's constructor) and by ZeroTaxRateDataCheck.IsHaveZeroRaxRate
create table if not exists RT_Sb_Onlinesbd_S (sshjly text, dlcode text, CZLX text, sbzl text, ybzlc7 text, ybzlc9 text, yjly text);
-- the tax periods DetailCollectionBizLogic.is_cksh reads (010's WM receipt dialog, a declaration's check)
create table if not exists tb_sysm_syrqarr (sblx text, bgrq text, endrq text, enddate text, jkflag text);
-- The declaration QR-code tables DeclarationDataLogic.SbFlagAndEwmcode reads and writes (GetEwmcode's sb_hz, GetEncryptEwmcode's keyList,
-- UpdSysinfEwmcode's bgdSysInfo), reached by 034's foreign-trade service 申报 (FTCSDataDeclareViewModel ->
-- DeclarationDataLogic.DeclareBusinessZgrd DeclareBusinessLogic_ZGRD): the columns their statements name.
create table if not exists sb_hz (ywlcid text, tabname text, sbsj text, sbzt text, sbflag text, ColumnName text, ewmcode text);
create table if not exists keyList (keyMc text, keyTypeFlag text, keyValue text, defaultValue text);
create table if not exists bgdSysInfo (MsgOut text);
-- Tables of IntelligentReportDataCheckLogic that 034's check pages read: the ledger the self-run page's first
-- ball reads (.CancelBgdDeclaration QueryLedger, from ForeignTradeAutotrophyViewModel.StartChecking LedgerCheck; the columns .CancelBgdDeclaration's SQL names and those the
-- step reads from its Ledger rows) and the purchase invoices, orders and declarations whose missing declaration number the
-- agency page's ball 4 counts (Agency034 QueryPurchaseInvoiceListg4, from ForeignTradeAgencyViewModel.InvoiceChecks PurchaseInvoiceCheck).
create table if not exists etrimp_tssbmxb_lp (ledger_ID text, sbym text, sbpc text, goodsno text, merchand_no text, lp_sale_date text, Num text, DeclarationNo text);
create table if not exists t_invoice_for_suppliers (invoiceID text);
create table if not exists t_invoice (invoiceID text, invoiceCode1 text, invoiceNumber text, invoiceDate text, purchaseOrderNo text, tssb_ID text);
create table if not exists t_purchaseOrder (purchaseOrderNo text, purchaseId text, tradingCurrency text);
create table if not exists t_tssb_info (tssb_ID text, tssb_No text, sb_ym text, sb_pc text);
