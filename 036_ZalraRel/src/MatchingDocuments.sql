-- Tables of the matching-documents program (035 over 036 MatchingDocumentBizLogic) that no other schema defines (SQLite),
-- in the plainest form the code implies.
-- The year tables: the SQL names them by the current year (Import_info_Y2026 ...); they ship here in their year-less form,
-- and the program's start (MatchingDocumentBizLogic.CreateYearTables) creates this year's tables with the same columns.
-- Import_info_Y / Export_info_Y / dbts_info_Y: the columns, in their order, of the rows the submit writes without a column
-- list (InsertTsJh, InsertTssb, InsertDbts), typed as the entities (ImportDetails, ExportDetails, dbts_info) hold them; the
-- columns reads name and nothing writes (the details search's fp_num, hgdjc_no, ldlp_no, tax_amt; the undo's bakorder,
-- inv_seq_no, ts_zhf) are generated columns, always null, which those inserts do not count.
create table if not exists Import_info_Y (tsjh_ID text, ldlp_no text, sz text, dpcode_ID text, dpcode text, sb_ym text, sb_pc text, sb_no text, fpcode_ID text, fp_dm text, zyfp_no text, fp_flag text, ghfns_no text, kpdate datetime, cmcode text, cmname text, cmunit text, qnt numeric, amt numeric, sl numeric, zsl text, se numeric, tsl numeric, ts_amt numeric, zysp_no text, ywlxcode text, ywlx text, note text, bgd_no text, sjly text, dzfp_no text, fp_num integer as (null), hgdjc_no text as (null));
create table if not exists Export_info_Y (tssb_ID text, ldlp_no text, dpcode_ID text, dpcode text, sb_ym text, sb_pc text, sb_no text, hgdjc_no text, inv_no text, bgd_no text, lj_date datetime, usd_amt numeric, usd_hl numeric, rmb_amt numeric, hxd_no text, cmcode text, cmname text, hgcmname text, cmunit text, sbcmcode text, sbcmname text, qnt numeric, ts_qnt text, ts_pri text, ckjh_amt text, tsl text, zzs_ts_amt text, xfs_ts_amt text, ywlxcode text, ywlx text, dlzm_no text, yqshzm_no text, dzbq_flag text, xxbq_flag text, note text, sjly text, bakorder text as (null), inv_seq_no text as (null), ts_zhf text as (null));
create table if not exists dbts_info_Y (dbts_ID text, sb_ym text, sb_pc text, sb_no text, wt_nsrdj_no text, bgd_no text, lj_date datetime, cmcode text, cmname text, sbcmcode text, sbcmname text, cmunit text, qnt numeric, usd_amt numeric, zyfp_no text, kpdate text, amt numeric, sl text, se text, tsl text, ts_amt text, ywlxcode text, ywlx text, hwlxcode text, hwlx text, note text, ldlp_no text as (null), tax_amt numeric as (null));
-- Ledger_Y: the ledger (041 Ledger's columns) with the columns the details search's and the undo's SQL name.
create table if not exists Ledger_Y (ledger_ID text, sx_flag boolean, yw_no text, qnt numeric, amt numeric, bgd_no text, zyfp_no text, sz text, pp_flag text, ldlp_no text, sb_ym text, sb_pc text, sbxh numeric, bgdlx text, bgd_seq_no text, bghzs_no text, bghtgs_amt numeric, bghtgs_se numeric, bghtgsl numeric, bghhwse numeric, wb_bank text, lj_date datetime, tax_qs_no text, qs_no text, note text);
-- INVOICE_Y: the levy invoices the details search's first query joins (GetFirstSearchData).
create table if not exists INVOICE_Y (ldlp_no text, sb_ym text, sb_pc text, qsyjbh text, hgq_amt numeric, hgq_se numeric, kjsj text);
-- mac_info: the rows the ledger's delete removes by ID (DeleteMachineDataSql).
create table if not exists mac_info (ID text);
-- The two interface tables whose rows the details search counts (DetailsSearchViewModel); the code names no column.
create table if not exists ZX_INTERFACEPORTITEM_1V (ID text);
create table if not exists ZX_IMPORTPLANPORTITEM_1N (ID text);
-- The new edition's submit (ManuallyConfigureTheFormViewModel.NewEditionCommands): its rows under the names the screen renames them to,
-- with the columns InsertImportDetails / InsertExportDetails name.
create table if not exists ImportDetailsTarget (tsjh_ID text, ldlp_no text, sz text, dpcode_ID text, dpcode text, sb_ym text, sb_pc text, sb_no text, fpcode_ID text, fp_dm text, zyfp_no text, fp_flag text, ghfns_no text, kpdate datetime, cmcode text, cmname text, cmunit text, qnt numeric, amt numeric, sl numeric, zsl text, se numeric, tsl numeric, ts_amt numeric, zysp_no text, ywlxcode text, ywlx text, note text, bgd_no text, sjly text, dzfp_no text);
create table if not exists ExportDetailsTarget (tssb_ID text, ldlp_no text, dpcode_ID text, dpcode text, sb_ym text, sb_pc text, sb_no text, hgdjc_no text, inv_no text, bgd_no text, lj_date datetime, usd_amt numeric, usd_hl numeric, rmb_amt numeric, hxd_no text, cmcode text, cmname text, hgcmname text, cmunit text, sbcmcode text, sbcmname text, qnt numeric, ts_qnt text, ts_pri text, ckjh_amt text, tsl text, zzs_ts_amt text, xfs_ts_amt text, ywlxcode text, ywlx text, dlzm_no text, yqshzm_no text, dzbq_flag text, xxbq_flag text, note text, sjly text);
-- The company record and parameters the manual matching's confirm reads first (确定: 035 ManuallyConfigureTheFormViewModel
-- RefreshMatchingState -> MatchingDocumentBizLogic.QuerySysInfo): testbook with the columns that statement selects, and
-- system_paramvalue, whose paramvalue it reads by paramEngName.
create table if not exists testbook (ID text, CZYID text, CZYNAME text, CZYPASSWORD text, PERMISSION text, QFADDR text, USEFLAG text, OPERTYPE text, FPZZZT text, CZSZFP text, QFFPJC text, QFFPXH text, QCKJEDIT text, CURRENTYEAR text, NSRSBH text, NSRMC text, DZSWJG text, ZYSWJG text, DYFW text, EEPS_QY text, EEPS_EMP text, DWJBZL text);
create table if not exists system_paramvalue (paramEngName text, paramvalue text);
