-- Tables 033's rate maintenance (ExchangeRateDataLogic: QueryHlCodeInfo, SelectionActions) and 032's delete read and
-- write (SQLite), in the plainest form the code implies: the rate table holds HlCodeEntity's columns and the ones
-- SelectionActions writes; the supervision-centre view gives the login's centre id.
create table if not exists REXRMO_TR_HL_CODE (hlcode_ID text primary key, bicode text, biname text, sb_ym text, hl numeric, hl_flag text, HLBZ text, BONDEDAREACODE text, MODTIME text, CHKPEOPLE text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text);
create table if not exists REXR_VIEW_HLCENTERID (HLCENTERID text, QYLX text, INNERCODE text);
-- The company relations 032's start reads (ExchangeRateDataLogic.IsManufacturingOrForeignTrade, SQLite): whether a row of
-- enterprise kind FQYLX '1' with FMDFDTXSH '1' holds an internal id.
create table if not exists T_XTSJ_QYGX (FINTERNALID text, FQYLX text, FMDFDTXSH text);
