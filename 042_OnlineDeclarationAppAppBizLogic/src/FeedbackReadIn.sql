-- Tables 014's customs-reply read (ZaltaVik WinYZQFKViewModel.SCNewXmlRead, 042 FeedBackClassLibrary/IntelligentBussinessInformationCheckScore
-- .CustomsReceipt.cs, 037 BizLogic.EntScore.cs, 011 IntelligentReportDataCheckLogic.FeedbackReadIn.cs) writes or updates and no
-- schema in the repository defines (SQLite), in the plainest form their SQL implies. Reply tables are saved under their
-- message names, one row per record, with the declaration's srccode.
create table if not exists d_dec_file (srccode text, djlx text, brifdata text, throughornot text, bbinfo text, fqrelease text, monitorprocess text);
create table if not exists d_jd (srccode text, jyhx text);
create table if not exists CEIRECEIPT_MAIN (srccode text, brifdata text);
create table if not exists Response_DecResult (srccode text, throughornot text);
create table if not exists Response_InfoFddata (srccode text, bbinfo text);
create table if not exists CEI_SYN_FENQIRELEASE_BATCH (srccode text, batchno text);
create table if not exists SJ_Jyhx_DeclState_Bodydt (srccode text, declstate text);
create table if not exists SJ_On_Entry_Conversation (srccode text, process text);
create table if not exists AGRDOCUMENT (srccode text, docucode text, certcode text);
create table if not exists AGRDOCUMENT_TABLE (srccode text, docucode text, certcode text);
create table if not exists r_sheet_cei_sj (idnum text, convencode text);
create table if not exists OnlneShipmentMga (idnum text, convencode text);
create table if not exists OnlineDecTzs (idnum text, convencode text, jzdlbh text);
create table if not exists TB_ENTTYPE (Ent_TypeId text, Ent_TypeName text);
create table if not exists TB_SCORE (Ent_name text, Score text, Day_Result text);
create table if not exists xxbq_check (cmcode text, flag text);
create table if not exists mdt_sysinf_yd (msgtype text, content text, addtime text, kjdwsbbm text);
-- What the feedback window's reply write-back (011 IntelligentBussinessInformationCheckScore.FeedbackReadIn.cs, from
-- WinYZQFKViewModel.SCXmlAndDecrypt / .XmlFeedbackUpdate) writes or reads, columns as those members name them: the registered system row, the SC
-- packing ratios and empty waybills, where the reply's files are, the feedback list, and the business-document XML
-- import's stored record and number pointers (CommonGlobal's table and column names).
create table if not exists Sysinf (YDLX text, YDH text, LicenceNo text, LicenceStatus text, DeviceId text, CardNo text, Ver text);
create table if not exists SC_PackingRatio (JS text, CDH text, flag text);
create table if not exists SC_EmptyYunDan (kind text, YDH text);
create table if not exists CDRexxTB (path text, addtime text);
create table if not exists fkxq (srccode text);
create table if not exists authentication (DECLARE_STATUS text, SAVE_DATE_TIME text);
create table if not exists filter_odsnumber (DECLARE_STATUS text);
create table if not exists xmlptr (DECLARE_STATUS text);
-- What the online declaration (014 ZaltaVik over 042) reads and writes, columns as their entities (002 YcsblshInfo,
-- YZQRecordInfo, shyd_fk) and the first-commit SQL name them: the declaration list and its review records, the
-- feedback request records, the audit feedback (shyd_fk, also 034's audit feedback pages, with da, the month the
-- waybill sync reads), the code table, the label confirmations, and the report-state rows the exemption list's start
-- reads (011 IntelligentReportDataCheckLogic.GetCheckState).
create table if not exists ycsblshInfo (ycsblsh_ID text, GUID text, sb_ym text, sb_pc text, ywlx text, shzt text, filename text, shyy text, read_ym text, uid text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text, tabName text, tabType text, ReceiptNumber text, lcxx text, bktgYdCount text, lcID text, lcslID text, isShowFK boolean, isShowZS boolean, ZhuanZS text, ConfirmState text, ycsb_id text, isShowNotice boolean, ReviewMessage text, flzlText text, zssb_id text, RecordId text, T_SHBH text, ID text, NSRSBH text, CJR_ID text, CJR_MC text, GJBZHYDM text, JGSbresult text, JZR_DH text, LRR text, RECORD_CIR_CODE_LOG text, RECORD_LOG text, RECORD_ZJ_LOG text, SBRESULTMSG text, SBRQ text, SBZRZZ_ID text, SBZT text, SEC_ID text, SSKJJZRQ text, SSKJQSRQ text, SSPSSWJG_DM text, SSSZJG_DM text, Ssqq text, Ssqz text, Swjgdm text, XGR text, XGR_CIR_CODE text, XGR_CIR_CODE_NSRSBH text, XGR_ID text, XGR_MC text, XGR_NSRSBH text, XGR_ZJ text, XGR_ZJ_NSRSBH text, YCID text, ZQR_MC text, ZQR_SFZJHM text, ZQR_SFZJZL text, ZSPGZZJGZZJG_ID text, ZSPSSWJG_DM text, ZSSWJGZZJG_ID text, ZXBZ text, admJqztDateTime text, admJqztInfo text, admJqztStatus text, baseInfo006 text, baseInfo016 text, bcssj text, bgResult text, bgfs text, bgjg text, bgysbz text, bgyy text, bwjResultContent text, clType text, currentStatusMethod text, currentStep text, czcg text, formatid text, jbrStatus text, jqzt text, jqztText text, lrrPhone text, msgId text, pw_no text, qyId text, rwztDateTime text, shlxr text, shlxrphone text, shsj text, shztImg text, skssqy_nsrsbh text, slr text, status text, tzzt text, wmzlbs text, xgfsh text, yhId text, sbym text, skssqy_mc text, slswjg_dm text, tyshxydm text, YcsblshNo text, YcsblshState text, WDDID text, WDDH text, MSG_TYPE text, XMDM text);
create table if not exists Ycsb_ZSSB_Query (ycsblsh_ID text, GUID text, sb_ym text, sb_pc text, ywlx text, shzt text, filename text, shyy text, read_ym text, uid text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text, tabName text, tabType text, ReceiptNumber text, lcxx text, bktgYdCount text, lcID text, lcslID text, isShowFK boolean, isShowZS boolean, ZhuanZS text, ConfirmState text, ycsb_id text, isShowNotice boolean, ReviewMessage text, flzlText text, zssb_id text, RecordId text, T_SHBH text, ID text, NSRSBH text, CJR_ID text, CJR_MC text, GJBZHYDM text, JGSbresult text, JZR_DH text, LRR text, RECORD_CIR_CODE_LOG text, RECORD_LOG text, RECORD_ZJ_LOG text, SBRESULTMSG text, SBRQ text, SBZRZZ_ID text, SBZT text, SEC_ID text, SSKJJZRQ text, SSKJQSRQ text, SSPSSWJG_DM text, SSSZJG_DM text, Ssqq text, Ssqz text, Swjgdm text, XGR text, XGR_CIR_CODE text, XGR_CIR_CODE_NSRSBH text, XGR_ID text, XGR_MC text, XGR_NSRSBH text, XGR_ZJ text, XGR_ZJ_NSRSBH text, YCID text, ZQR_MC text, ZQR_SFZJHM text, ZQR_SFZJZL text, ZSPGZZJGZZJG_ID text, ZSPSSWJG_DM text, ZSSWJGZZJG_ID text, ZXBZ text, admJqztDateTime text, admJqztInfo text, admJqztStatus text, baseInfo006 text, baseInfo016 text, bcssj text, bgResult text, bgfs text, bgjg text, bgysbz text, bgyy text, bwjResultContent text, clType text, currentStatusMethod text, currentStep text, czcg text, formatid text, jbrStatus text, jqzt text, jqztText text, lrrPhone text, msgId text, pw_no text, qyId text, rwztDateTime text, shlxr text, shlxrphone text, shsj text, shztImg text, skssqy_nsrsbh text, slr text, status text, tzzt text, wmzlbs text, xgfsh text, yhId text, sbym text, skssqy_mc text, slswjg_dm text, tyshxydm text, YcsblshNo text, YcsblshState text, WDDID text, WDDH text, MSG_TYPE text, XMDM text);
create table if not exists YCSB_YZQ_RECORD (yzqfk_record_ID text, Context text, ywlx text, sb_ym text, filename text, fkzt text, fkxx text, flag text, tabType text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text);
create table if not exists shyd_fk (AreaCode text, CODE_ID text, Ctm text, DataItemText text, FKDD text, FKID text, FK_ID text, FXDJ text, FkResId text, GDS_NM text, ID text, IsCheck boolean, IsSelect boolean, IsSelected boolean, KCH text, OLD_GDSMUNTPRIC_VLU text, PC text, PersonId text, RowNum int, SBDBSPID text, SBER text, SP_ID text, XH int, YCXM text, YCZJH text, anum int, err_lev text, err_msg text, ldlp_no text, ls text, paraid text, qksmText text, qksmValue text, sb_no text, sb_pc text, sb_ym text, sfgljccx int, sfycsb int, shyd_ID text, ydcode text, ydtg_flag numeric, zgcsjczydabh text, zgcsjczysfmc text, 单位 text, 国家代码 text, 处理结果 text, 备注 text, 批次号 text, 备案号 text, 报关单号 text, 报关企业名称 text, 生产企业代码 text, 编号 text, reportTable text, ChkResId text, TableName text, FkStatus int, da text);
create table if not exists t_tycode (dic_id text, code text, name text, v text, D text);
create table if not exists xxqr_jcfk (yhid text);
create table if not exists tshz_jljg (id text, sb_ym text, shzt text, sbdwmc text);
-- What 014's customs-document upload (海关单证上传, WinSignUploadViewModel) reaches in 042's DeclarationProgressBizLogic:
-- the signed-document business types its list reads (.CloudAndSigning GetSingedEnableYcsbIDList, from QueryWebSingedData) and, once the
-- upload service answers, the serial rows DeclareData (.DeclareAndSync) writes, columns as .CloudAndSigning's first-commit SQL names them.
create table if not exists YCSB_SelectSingedType (ywlx text, zsfs text, IsWebEnable integer);
create table if not exists YCSBLSH (YCSBLSH_ID text, A0_287_1 text, ADDTIME text);
create table if not exists YCSB_BKTGYDGL (YCSBLSH_ID text, ZLZT text);
