-- Tables DataAccess_CustomsDeclaration writes in local mode (SQLite), in the plainest form the
-- code implies: t_ckbgd_info (export declarations, keyed by dzjgbm = bgd_no + spxh), JKTS (import
-- declarations, keyed by DitID = BGD_ID + BGD_HBZT), QuartzSettings (certificate passwords), 商品自编号
-- (goods numbers stamped with the declaration month and batch), T_SBOPT_INVT_H (checklist heads: the
-- declaration they cite, 申报单证编号, and the flag [Bgd标记] MiroMex.UpdateBgdFlag sets by reg_id); with them the
-- columns MiroMex's statements on t_ckbgd_info name (the data check, the read-in's merge mark), and t_jkbgd_info
-- (import declarations: the columns of CustomsDeclarationForImport, the import tab's confirm mark edl_flag and the
-- print count MiroMex updates).
create table if not exists t_ckbgd_info (ID text, ckbgd_ID text, bgd_no text, spxh text, bgd_xh text, dzjgbm text, kjrq text, strtype text, hyd_name text, yb_amt numeric, sb_no text, sb_date text, sb_ym text, cus_no text, kacode text, merger_flag text);
create table if not exists t_jkbgd_info (jkbgd_ID text, bgd_no text, spxh text, cmcode text, cmname text, cmunit text, fd_qnt numeric, qyg text, qygname text, sbdwbm text, sbdwmc text, yb_price numeric, yb_amt numeric, yb_bz text, yb_bzname text, bicode text, biname text, ht_no text, hgdjc_no text, kacode text, kaname text, lj_date text, sb_date text, jnmdd text, jnmddname text, zhg text, zhgname text, zmxz text, zmxzname text, tdcode text, tdname text, ysfs text, ysfsname text, yd_no text, shdw text, shdwcode text, cj_type text, yf numeric, bf numeric, zf numeric, ylr_no text, note text, edl_flag text, PRINT_COUNT integer default 0, IS_DELETE integer default 0, BGD_INNER_NO text);
create table if not exists JKTS (DitID text, BGD_ID text, BGD_HBZT text, BGD_NO text, SPXH text, MYZE text);
create table if not exists QuartzSettings (SettingID integer, KjPaxPassword text, FgLawPassword text);
create table if not exists 商品自编号 (商品编号 text, 申报月份 text, 申报批次 text);
create table if not exists T_SBOPT_INVT_H (reg_id text, 申报单证编号 text, [Bgd标记] integer);
-- The declarations the customs download counts by number and goods number before it stores one (mh_bgd export,
-- mh_bgd_dr import, the columns CustomsDeclarationDataAccess's counts name).
create table if not exists mh_bgd (bgd_no text, gds_no text);
create table if not exists mh_bgd_dr (bgd_no text, gds_no text);
