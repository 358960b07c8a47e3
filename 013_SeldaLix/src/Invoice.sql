-- Tables of the invoice program (012 with 013's logic) that no other schema defines (SQLite), in the plainest form the
-- code implies: the consumption-tax list the hub shows and the data import writes (ConsumptionTaxInvoice's columns), and
-- the print settings the batch-document print reads (InvoiceViewModel.2 PrintBatchDocuments: IsChinese, 景区名,
-- ReportParam3 of its first row, so one row ships).
create table if not exists consumptiontaxinvoice (SellerInvoiceId text, IssueDate text, ProductNo text, Amount numeric, PaidTaxAmount numeric, SellerTaxNo text, nx_flag text, note text, ImportAuditNo text, BuyerTaxNo text, gfsCpcode text, inv_no text, Quantity numeric, Unit text, UnitPrice numeric, LineCount numeric, TaxAmount numeric, IsPosted integer, pp_flag text, AddTime text, UpdateTime text, RemainingAmount numeric, ntfsid text, AgreementID text, SurplusUseCount numeric);
create table if not exists 配置文件路径表 (IsChinese text, 景区名 text, ReportParam3 text);
insert into 配置文件路径表 (IsChinese, 景区名, ReportParam3) select 'True', '', '' where not exists (select 1 from 配置文件路径表);
