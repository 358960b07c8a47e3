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
-- The edition the platform data's set-up reads (LorneVel PlatformProcessing.IsManufacturingOrForeignTrade through
-- InitPlatformData, which 016's verification screen runs at its start and its trade feedback on opening): sb_edition.
create table if not exists sb (sb_edition text);
