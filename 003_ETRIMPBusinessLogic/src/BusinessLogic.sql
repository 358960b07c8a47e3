-- Tables of ETRIMP_BusinessLogic (SQLite) that no other schema defines, in the plainest form the code implies (the
-- columns its SQL and entities name; 011's DeclarationDataLogic and 006/010/016's readers share them): the business
-- types (PlatformProcessing.GetCollectionYwlx, entity BusinessTypeCode), the CA password row (BizCheckCaPwd, with the
-- columns 029 and 037 read), the weekly declaration amounts, the buffer rows the restore clears, the trade modes
-- (entity TradeMode) and the declaration summaries of a month and batch (YHSB_HZW_ZL, YHSB_HZW_DBTS).
create table if not exists BusinessTypecode (typecode text, typecodedesc text, ywlxcode_ID text, ywlxcode text, ywlxname text, note text, tsflag text, flag decimal, codeNo text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text);
create table if not exists HL_KPS_P_CONFIG (config_id text, property text, crypt_ca_pwd text, PARAMTYPE text, crypt_wzh text, crypt_wzhqy text);
create table if not exists sb_mx_xz_weekDeclare (sb_ym text, usd_amt text);
create table if not exists t_sys_buffer (STR5 text);
create table if not exists TradeMode (tdcode_ID text, tdcode text, tdname text, fullname text, ts_flag int, jhd_flag bit, eportfullName text);
create table if not exists YHSB_HZW_ZL (sb_ym text, sb_pc text, je_total text, sl_total text, kpsl_total text, 统计数量 text, 申报金额 text, 申报毛重 text);
create table if not exists YHSB_HZW_DBTS (sb_ym text, sb_pc text, sl_total text, kpsl_total text, 申报票数 text, 申报金额 text, 申报毛重 text);
-- The customs-office switches the programs' start reads (PlatformProcessing.SetFlglCodeInfo, SQLite): the row of office
-- QDHGX in force today (kssj <= today <= jssj, yyyy-MM-dd) gives, as its first column, the code GlobalSystemParam.FlglCode.
create table if not exists t_bas_fljgqh (flglcode text, fuzsj text, kssj text, jssj text);
-- The second commodity code table the code-table update empties and refills (PlatformProcessing.UP_SysCmcode, 039's
-- automatic and manual update, from CMCODE_A.DBF): no statement names its columns; the code and name as in cmcode.
create table if not exists cmcode_a (cmcode text, cmname text);
-- The attached-material (附列资料) records FlzlLogic reads and writes (entity flzl_info), which 014's online query of
-- formal declarations saves once the tax platform answers (042 DeclarationProgressBizLogic.OnlineFormalQuery GetSQLlist, FlzlInsertSql).
create table if not exists flzl_info (flzl_ID text, sb_ym text, sb_pc text, sb_id text, OriginalInsuranceId text, lc_id text, slzl_code text, slzl_name text, flzl_code text, flzl_name text, filename text, filetext text, tabname text, tabtype text, jq_flag text, sl_flag text, sl_yy text, zf_flag text, zf_yy text, bz_flag text, bz_yy text, isShowsc boolean, isShowck boolean, isShowdl boolean, flzlcode_ID text, bb_flag text, sub_id text, CollectionInsuranceId text, slzl_ID text, bb_flagCny text);
-- The print's stored QR codes (ReportParameterEwmHelper.GetEwmcode / UpdEwmcode, which 029's 打印 reaches through
-- CertificationCollectingQuery): the code ewmcode of the print kind logid.
create table if not exists DEC_MAIN (logid text, ewmcode text);
-- The enterprise record's tax office, which 029's start reads to tell the test system (PlatformProcessing.GetRdxxSwcode).
create table if not exists rdxx (swcode text);
-- The largest pre-entry number of a declaration month (PlatformProcessing.Get_max_ldlp, which 035's matching number box reads
-- through GetMaxldlp_no): max1 the largest LDLP_NO, _left2 the month its like compares, over the export declarations'
-- details of 010's DetailCollecting.sql.
create view if not exists vw_maxldlp_no as select max(LDLP_NO) as max1, SB_YM as _left2 from Export_Detail_Declaration group by SB_YM;
-- The edition the platform data's set-up reads (PlatformProcessing.IsManufacturingOrForeignTrade through
-- InitPlatformData, which 016's verification screen runs at its start and its trade feedback on opening): sb_edition.
create table if not exists sb (sb_edition text);
-- The system configuration the e-seal check reads before a filing (ElraDor DeclareSignaturePDF.CheckPdfCom ->
-- PlatformProcessing.GetSyscfgInfo, 029's 数据申报: no row, no sealing) and UpdateIntegrationPlatFormSql fills.
create table if not exists T_SCM_SYSCFG (COMPANY_ID text, AUTO_ID text, ORIGIN_CIQ_CODE text, ORIGIN_EMS_NO text, ORIGIN_IEMARK_NO text, BASE_PACK text, BASE_WEIGHT text, CUSTOMS_CODE text, HAS_ZERO_BASE text, IN_PORTION_LIMIT text, OFTEN_USE_FIRST text, OUT_RATE_TYPE text, PRE_ADD_BASE text, PRINT_TYPE text, PRINT_WEIGTH text, REF_SCALE text, WORK_MODE text, HADWARE_PRINT text, CHECK_QTY text, EXTENDLOG text, PORTCHECK text, DECL_GOODS_RCD_NO_CHECK text, ALLOW_MIN_QTY text, VALID_CHECK text, LOWLIMIT_QTY text, QTY_KEEP_DIGITS text, BELONG_CQ_CODE text, MATERIAL_ALER_CNTS text, LCL_WAREHOUSE text, CHK_CREDENTIAL text, SENDMAIL_ADDRES text, FINANCEMAIL_TIMES text, FINANCEMAIL_SUBJECT text, FINANCEMAIL_BODY text, OPER_USER text, OPER_TIME text, WORK_SPOT text, INV_SV_INTERVAL text, IS_CHARGE_CHECK text, CONVEYANCE_REF_PREFIX text, INVENTORY_MERGER_RULE text, MODULE_MAIN_CODE text, MODULE_INFO_VALUE text);
-- The system configuration the company login loads (034 UserCtrlCompanyManageVM.LoginSelectedCompany -> 011 SysLogic.AppInit
-- -> InitCfgInfo -> PlatformProcessing.SetCommonSysCfgInfo: its first row, as SysInformation.SysCfgInfo): the columns of
-- entity SystemConfigurationEntity (043) and the three its reader names (AllowedPackagesFilePath, AllowedPackagesFilePathOwn,
-- CheckWithOutExport).
create table if not exists T_SYS_CONFIGURATION (FollowSystemBoot bit, AdvanceDay text, OnlineServiceOnOff bit, ExportFileAddress text, SkinStyle text, BackupPath text, CheckWithOutExport text, Cpcode text, DaszxPath text, FlfgPath text, JyaqyPath text, AllowedPackagesFilePath text, AllowedPackagesFilePathOwn text);
