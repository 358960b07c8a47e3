-- Tables DataAccess_ExchangeRate reads and writes (SQLite), in the plainest form the code implies:
-- HlCode holds the columns of ExchangeRateEntities.HlCodeEntity; userinfo the login name and id
-- QueryUserIdFromUserInfoByName reads.
create table if not exists HlCode (hlcode_ID text primary key, bicode text, biname text, sb_ym text, hl numeric, hl_flag text, AddUserID text, AddTime text, UpdateUserID text, UpdateTime text);
create table if not exists userinfo (user_ID text primary key, user_LogName text);
