-- Tables TelriRix's own statements read and write (SQLite), in the plainest form its SQL implies:
-- pub_customsdeclare_head (the import declarations' read-in checks a sheet's rows against it and saves them in place of
-- the heads they name), t_cuscw_pub_dbfcode (the allocation relations' code list, columns of t_dbfcode_info) and t_cuscw_ckbgd_jbxx
-- (the allocation relations write xgdm, keyed by bgd_no, or ckbgd_ID in the cargo view).
create table if not exists pub_customsdeclare_head (订单编号 text, 订仓号 text, 仓库代码 text);
create table if not exists t_cuscw_pub_dbfcode (dbfcode_ID text, dbfcode text, dbfname text, dbftable text, flag text);
create table if not exists t_cuscw_ckbgd_jbxx (bgd_no text, ckbgd_ID text, ckbgd_no text, xgdm text);
-- DataCheckVM.DataConfirmation CheckFlag (数据确认's first stage): f_CustomsDeclarationForExport_Stat, the export declarations' lines
-- as CustomsDeclarationForExportDataConfirm reads them (t_ckbgd_info's columns, the line's DBF code as its DeclareType,
-- which the confirmation groups by: .ImportAndKindFilters RebuildConfirmations, .AmountAndDuplicateClosures DbfcodeMatcher), by the waybill or the goods key of
-- the lines chosen; and t_dbfcode_info (the DBF codes and names the confirmation lists, 027's entity).
create view if not exists f_CustomsDeclarationForExport_Stat as select *, dbfcode as DeclareType, WaybillInfoID as WaybillInfoIDList, ProductGuid as ProductIDList from t_ckbgd_info;
create table if not exists t_dbfcode_info (dbfcode_ID text, dbfcode text, dbfname text, dbftable text, flag text);
-- DataCheckVM.DataInsert InsertData (数据确认's last stage): the confirmed lines of DBF code 11, 15 and 17, with the columns its
-- two branches (the NWLD system and the others) insert.
create table if not exists DataConfirmLDLP11 (A1 text, A2 text, A3 text, A4 text, A6 text, A7 text, A8 text, A9 text, A10 text, A11 text, A12 text, A13 text, A14 text, A15 text, A16 text, A17 text, A18 text, A21 text, A24 text, A31 text, A38 text, A40 text, A41 text, A42 text, A44 text, A45 text, A46 text);
create table if not exists DataConfirmLDLP15 (K1 text, K2 text, K3 text, K4 text, K7 text, K8 text, K9 text, K10 text, K11 text, K12 text, K13 text, K14 text, K15 text, K16 text, K17 text, K19 text, K20 text, K21 text, K22 text, L1 text, L2 text, L3 text, L4 text, L6 text, L7 text, L9 text, L10 text, L11 text, L12 text, L13 text, L14 text, L16 text, L17 text, L18 text, L20 text, L21 text, L22 text, L23 text);
create table if not exists DataConfirmLDLP17 (L1 text, L2 text, L3 text, L4 text, L6 text, L7 text, L8 text, L9 text, L10 text, L11 text, L12 text, L13 text, L14 text, L15 text);
-- AICustomsAndInvoiceDownloadVM.CommandsAndCodeTables LoadCustomsCodeTables (the AI download window, as it opens): the code tables its
-- statements read, with the columns they name.
create table if not exists CmCodeHS (CmCode text, CmNumber text, CustomsCode text, FirstUnit text, SecondUnit text, TaxCode text);
create table if not exists tariffcode (code text, state text);
create table if not exists biconst (code text, name text, valueref1 text, istype text);
-- ReadInViewModel.CommandsAndCodeTables LoadCodeTables (the read-in window, as it opens): the trade modes' customs codes, read whole (007
-- ExecuteSelectSql); nothing names their columns in plain text, so they are the trade mode's code and name as 003's
-- TradeMode has them.
create table if not exists TD_CUSTOMSCODE (tdcode text, tdname text);
-- CustomsDeclarationDLVM.FieldMapping LoadDeclarationRecords (the download's currency codes) and the download windows' code
-- table (CustomsDeclarationDLVM.Gaps InitDeclarationDL, ImportDownloadVM.Gaps InitMBTask, through 003
-- PlatformProcessing.InitMB): 002's entities ExternalCurrencyType and UnitType.
create table if not exists ExternalCurrencyType (zhbicode_ID text, zhbicode text, bicode text, zhbiname text, note text);
create table if not exists UnitType (unitcode_ID text, unitcode text, unitname text, note text);
