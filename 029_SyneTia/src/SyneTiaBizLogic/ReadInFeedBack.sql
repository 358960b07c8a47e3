-- Tables the certificate collection's feedback read-in (SyneTia ReadInFeedBackViewModel, over
-- CertificationCollectingQuery / CertificationCollectingBizLogic) reads and writes (SQLite), in the plainest form
-- the code implies: the columns are those its SQL and field uses name; text throughout.
-- SBXX: the local declaration record the read-in fills (FK_PATH, the batch DRXX_XGSJ, the flag time DRXX_FLAG, the memo columns
-- of fk_rdxx.xml, the update keys ID/SYXLH and UpdateTime of its UPDATE). The keys hold '' where a record is written without
-- them (Upd_fk_path, the read-in's first record), so that UPDATE's "ID='' and SYXLH=''" finds the record again.
create table if not exists SBXX (ID text not null on conflict replace default '', SYXLH text not null on conflict replace default '', FK_PATH text, TIMESTAMP text, DRXX_XGSJ text, DRXX_FLAG text, DR_BY1 text, DR_MEMO text, DRXX_MEMO text, DRMX_MEMO text, LSHBH text, PKEY text, XGR text, XGSJ text, UpdateTime text);
-- FLFS: acceptance queries still open (region code, serial); TFHHZ / XZTFHHZRYJETXX: the refund summary and its serials
-- (XZTFHHZRYJETXX also holds the enterprise extension records, EnterpriseKZEntity, by download kind XZLX).
create table if not exists FLFS (XZQHDM text, JHLSH text);
create table if not exists TFHHZ (HidBH text, JHLSH text, FFXH text);
create table if not exists XZTFHHZRYJETXX (sysinf_kz_ID text, kzlx text, kz_info text, st_date text, end_date text, note text, sb_flag text, sh_flag text, flag text, bsy text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text, name text, JHLSH text default '', FFXH text default '', XZLX text default '', SWJG_DM text default '');
-- USXZCH_U_SB_010701: one read-in record per feedback type and tax period; SBHZWJCL: the summary file results shown after it.
create table if not exists USXZCH_U_SB_010701 (FK_TYPE text, SSQ text, DRSJ text);
create table if not exists SBHZWJCL (WJMC text, CLJG text, CLSJ text);
-- Code lists (code -> MC): feedback file kind -> read-in table; read-in table -> node path; root node names.
create table if not exists ZD_XZWJYJGL (WJZLDM text, MC text);
create table if not exists SReceive (ReadInFeedBackName text, MC text);
create table if not exists [N虫卫证书采集(动植物疫)数据接口] ([动植物疫证书编制单位的检疫对象列表] text, MC text);
-- Field dictionary (XML element -> column) of the read-in tables.
create table if not exists ASSETDICTIONARYENTRY (id integer primary key, TAGNAME text, SHEETNAME text, CONTROLID text, KEYTEXART text);
-- The summary tables the read-in writes (rows keyed by a new GUID in HidBH).
create table if not exists BLJSD_YSD (HidBH text);
create table if not exists YSD_YSD (HidBH text);
-- Receipt files per declaration.
create table if not exists TAB_URLS (DECLARE_NO text, FILE_NAME text);
-- Reference lists the completion steps read.
create table if not exists PEOPLE_NC (people_name text, people_NC text);
create table if not exists DM_JGDZ_SAMPLING (com_name text, com_address text, com_NC text);
create table if not exists CK_AZYZ_WFCW (fs_quyu text, zm_type text, bnsh_yy text);
-- The audit log the read-in fills from the approved, unprocessed applications.
create table if not exists CEXX_FK_CEZLYJ (cezl text, yjsj text);
create table if not exists YST_YSSQ (dczl_dr text, dczl_drsj text, btgmxzt text, ptjs_zt text);
