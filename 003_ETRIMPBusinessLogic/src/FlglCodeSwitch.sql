-- The customs-office switches the programs' start reads (PlatformProcessing.SetFlglCodeInfo, SQLite): the row of office
-- QDHGX in force today (kssj <= today <= jssj, yyyy-MM-dd) gives, as its first column, the code GlobalSystemParam.FlglCode.
create table if not exists t_bas_fljgqh (flglcode text, fuzsj text, kssj text, jssj text);
