-- The commodity code table the refund-rate program reads (TaxRefundRateLogic, SQLite): the grid's columns of CommodityCode
-- (EntityAttribute.xml, group D_SLWK2), the filter columns of the query (039 CreateQueryDynColumns) and the code-table VERSION.
create table if not exists COMMODITYCODE (cmcode text, cmname text, cmunit text, zssl text, cmtsl numeric, cmsz text, st_date datetime, end_date datetime, SlwkCode text, SlwkTitle text, SlwkRefundChgeInfo text, finalTaxPercent text, finalTaxCode text, VERSION text);
-- The handbook head 039's start reads (TaxRefundRateLogic.IsManufacturingOrForeignTrade(""), SQLite): its HTYPEITEM,
-- "手册" or another kind.
create table if not exists HeadForJian (HTYPEITEM text);
