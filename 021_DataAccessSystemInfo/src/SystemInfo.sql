-- Tables DataAccess_SystemInfo reads and writes (SQLite), in the plainest form the code implies:
-- record_base (exchange-rate records kept by SelectionActions), tb_userinfo (login name -> id),
-- WuXXInfo (overdue records: the Id key the SQL names plus the columns of WuXXInfoEntity it edits),
-- sys_system_info (the company's system information 006's start reads: 007 CustomerDeclarationQuery.InitSysInfo).
create table if not exists record_base (id text, currency text, effectiveDate text, sellingRate text, buyRate text, factorRate text, exportRate text, operatorId text, optTime text, createTime text);
create table if not exists tb_userinfo (id text primary key, userlogname text);
create table if not exists WuXXInfo (Id text primary key, wuxx_ID text, sb_ym text, sb_pc text, sb_no text, dzxx_type text, dzxx_no text, dzxx_name text, dzxx_date text, note text);
create table if not exists sys_system_info (cpcode text, nsrdjno text, shxyno text, baseurl text, faurl text, "key" text);
