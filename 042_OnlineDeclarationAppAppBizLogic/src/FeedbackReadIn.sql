-- Tables 014's customs-reply read (ZaltaVik WinYZQFKViewModel.5, 042 FeedBackClassLibrary/IntelligentBussinessInformationCheckScore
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
-- WinYZQFKViewModel .4 / .18) writes or reads, columns as those members name them: the registered system row, the SC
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
