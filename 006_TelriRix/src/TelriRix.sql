-- Tables TelriRix's own statements read and write (SQLite), in the plainest form its SQL implies:
-- pub_customsdeclare_head (the import declarations' read-in checks a sheet's rows against it and deletes the heads it
-- names), t_cuscw_pub_dbfcode (the allocation relations' code list, columns of t_dbfcode_info) and t_cuscw_ckbgd_jbxx
-- (the allocation relations write xgdm, keyed by bgd_no, or ckbgd_no in the cargo view).
create table if not exists pub_customsdeclare_head (订单编号 text, 订仓号 text, 仓库代码 text);
create table if not exists t_cuscw_pub_dbfcode (dbfcode_ID text, dbfcode text, dbfname text, dbftable text, flag text);
create table if not exists t_cuscw_ckbgd_jbxx (bgd_no text, ckbgd_no text, xgdm text);
