-- Tables the platform's jobs read and write (SQLite) that no other schema defines, in the plainest form the code implies:
-- the columns of their entities (002, 043) and of the SQL that names them (011 DradaZo, 004 CommonSqls, 034).
-- dl_yhda: the tax-bureau accounts the DL login and the company dialog's check read (PlatformDataLogic).
-- EnterpriceRDXX, EnterpriceRDBG: the filing record and its changes (043 EnterpriceRDXXEntity, EnterpriceRDBGEntity).
-- TabOpcneDescriptionListBaseData: the account and operator SysLogic.InitSysInfo reads.
-- etrade_emp_declaration_comlist_ps, etrade_emp_declaration_item: the year-end settlement's bill lines (CommonSqls).
-- ETRIMP_JKD_DYSBYSHDATA, tblCJTSSBSJ: the declared batches the declaration date dialog and the agency checks read.
-- ghs_hmd: the suppliers' black list (entity ghs_hmd; rowstate, which the trader black list counts by).
-- push_msg: the pushed messages (entity push_msg, every property, as the message store writes them).
-- Registration: the registration record the registration writes and the login reads (011 Registration logic).
-- wtdb_info: the agency (委托代办) records (entity wtdb_info; sqrq, which the agency page's cancel deletes by).
-- 共享经费卡号: the year the more-data export checks (MoreDataExportViewModel: program_no).
create table if not exists dl_yhda (V_ID text, yhda_cpbm text, yhda_state integer, yhda_lxr_sj_phone text, yhda_mis_mm text);
create table if not exists EnterpriceRDXX (rdxx_ID text, sb_ym text, name text, eg_name text, code text, tel text, fax text, postcode text, email text, address text, jy_address text, nsrdj_no text, nsrlb text, sjname text, nsxydj text, zclxcode text, hycode text, lsgx text, jylxcode text, badj_no text, ysfw text, ysfwcode text, gsdjz_no text, gsdjz_fzrq text, gsdjz_yxq numeric, zczj text, qyfr text, qyfr_no text, qyfr_tel text, bkname text, acc_no text, bsy text, bsy_no text, bsy_tel text, bsy2 text, bsy2_no text, bsy2_tel text, yhzc text, zgwgj text, fszl text, js_mode text, qylx text, zzsbfs text, sjdwsb text, fbhs text, fbhscode text, sb_flag text, sh_flag text, flag text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text, swcode text, ysfs text, sq_date text, shxy_no text, ewm text, yfsjfw text, tsswcode text, kzlx text, wzfqy text, wzfqyChinese text, syscode text, nsrzt text, usergroup text, zxflag text, zxdate datetime, tsname text, zgswcode text, zgname text, uuid text, BGQDM text, BSZXJGDM text, BSZXJGMC text, GD_XM text, KP_PERSON text, REQUEST_INVOICE_ADDRESS text, REQUEST_INVOICE_BANKACCOUNT text, REQUEST_INVOICE_BANKNAME text, REQUEST_INVOICE_NSRSBH text, REQUEST_INVOICE_PERSON text, ysmj text, ECIQEntpCode text);
create table if not exists EnterpriceRDBG (rdbg_ID text, sb_ym text, sq_date datetime, sb_no text, field_name text, field_mean text, field_old text, field_new text, fszl text, note text, sb_flag text, sh_flag text, bsy text, bgzdlx text, flag text, AddTime text, UpdateTime text);
create table if not exists TabOpcneDescriptionListBaseData (ACC_NO text, ENGLISH_NAME text);
create table if not exists etrade_emp_declaration_comlist_ps (bgd_id text, xh text, cpmc text, cpmc_en text, cpxh text, jldw text, jldw_str text, sl numeric, dhsl numeric, dhxs numeric, hwlbdm text, sfzzswdws text, wlbm text, wlmc text, cj_lhb numeric);
create table if not exists etrade_emp_declaration_item (bgd_id text, gb_type text, note text);
create table if not exists ETRIMP_JKD_DYSBYSHDATA (YSH_YEAR text, YSH_PCH text);
create table if not exists tblCJTSSBSJ (tm text, jkzt text, jkcs integer, stzt text, sb_ym text, cpgsbpc text);
create table if not exists ghs_hmd (ghs_id text, nsrdj_no text, nsrmc text, acc_no text, nsrxydj text, sqr text, sq_date datetime, op_user text, op_date datetime, tz_user text, tz_date datetime, note text, rowstate text);
create table if not exists push_msg (msg_ID text, msg_no text, title text, content text, address text, area_code text, push_qylx text, push_flag text, level text, AddUserID text, AddTime text, AddTime_1 datetime, UpdateUserID text, UpdateTime text, IsFontWeight integer);
create table if not exists Registration (QuestionContent text, DeclareMode text, NameOrForeign text, AreaCode text, CustomsCode text, RegistCode text, AgentCode text, ShowRegistVerificationCode text, ShowExportVerificationCode text, ShowRegistHisDataVerificationCode text, ShowExportHisDataVerificationCode text);
create table if not exists wtdb_info (wtdb_ID text, sq_date datetime, sb_ym text, sb_no text, wt_nsrdj_no text, wt_cpcode text, wt_cpname text, wm_dlckxy_no text, dbtsxy_no text, dbtsbb_date datetime, bkname text, acc_no text, lc_type text, lc_type_name text, sb_flag text, sh_flag text, flag text, AddTime text, UpdateTime text, khxx_ID text, sqrq text);
create table if not exists 共享经费卡号 (program_no text);
