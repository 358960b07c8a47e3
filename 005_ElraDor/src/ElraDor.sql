-- Tables of ElraDor's shared windows (SQLite) that no other schema defines, in the plainest form the code implies.
-- The options window's save (OptionViewModel.Saving SaveOptionInfo, the 保存 button) writes three settings tables through
-- 008 DataOperate.Update(table, values), "UPDATE <table> SET ..." with no WHERE: the table's one row, shipped here.
-- Their columns are those the save names: BaseData_SetOption the general and matching options, BaseData_SetAppInfo the
-- declaration mode, BaseData_SetGuideBillingOption the guide-billing options (saved while that page shows).
-- The build copies this file beside every program that references ElraDor (and so beside the platform, whose
-- registration creates these tables).
create table if not exists BaseData_SetOption (decr_querytimeout text, customs_summary_date text, UserCode text, AutoUpdate integer, MatchMode text, MatchMonth text, CustomsNo text, MatchDay text, CustomsPath text, CustomsDataPath text, UseCustomsData integer, CustomsDataMode text, CustomsCheck integer, blabber_line integer);
insert into BaseData_SetOption (AutoUpdate) select 0 where not exists (select 1 from BaseData_SetOption);
create table if not exists BaseData_SetAppInfo (AutoOnlineDeclare integer);
insert into BaseData_SetAppInfo (AutoOnlineDeclare) select 0 where not exists (select 1 from BaseData_SetAppInfo);
create table if not exists BaseData_SetGuideBillingOption (TradeMode text, TransMode text, TradeCountry text, DestinationPort text, TransactionMode text, PackType text, GoodsUnit text, Currency text, DistrictCode text, Origin text, DutyMode text, Purpose text, CheckWeight integer, WeightRate text, CheckPrice integer, PriceRate text, CheckGoodsName integer, Separator text, MergeAll text, CheckSpec text, CheckBrand text, SpecSeparator text, CheckElement text, CheckModel text, CheckUnit text);
insert into BaseData_SetGuideBillingOption (CheckWeight) select 0 where not exists (select 1 from BaseData_SetGuideBillingOption);
