-- Table DataAccess_YCSB reads and updates (SQLite), in the plainest form the code implies: the
-- review records of ycsb_YSB_Query (the columns its SQL and YcsblshInfo name).
create table if not exists ycsb_YSB_Query (GUID text, lcID text, lcslID text, shzt text, sb_ym text, sb_pc text, ywlx text, shyy text, lcxx text, filename text, uid text, addTime text, tabName text, tabType text);
