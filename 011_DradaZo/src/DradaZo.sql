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
-- the company's service code (_SC production, _WM foreign trade), read by the starts (011 IntelligentReportDataCheckLogic
-- and 018 DataBizLogic IsManufacturingOrForeignTrade, 010's App) and recorded by the registration (034 InitEnterpriseSystem)
create table if not exists SYSTEM_SERVICE (SERVICECODE text);
-- the zero-tax-rate filings (the columns ZeroTaxRateDataCheck's statements name on it): counted at 010's start by 018
-- DataBizLogic.IsHaveZeroTaxRate (the DBTS tab's constructor) and by ZeroTaxRateDataCheck.IsHaveZeroRaxRate
create table if not exists RT_Sb_Onlinesbd_S (sshjly text, dlcode text, CZLX text, sbzl text, ybzlc7 text, ybzlc9 text, yjly text);
-- the tax periods DetailCollectionBizLogic.is_cksh reads (010's WM receipt dialog, a declaration's check)
create table if not exists tb_sysm_syrqarr (sblx text, bgrq text, endrq text, enddate text, jkflag text);
