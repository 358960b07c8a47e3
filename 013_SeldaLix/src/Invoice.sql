-- Tables of the invoice program (012 with 013's logic) that no other schema defines (SQLite), in the plainest form the
-- code implies: the lists the hub shows and the data import writes (the consumption-tax list with ConsumptionTaxInvoice's
-- columns, the VAT list, the batch documents, the guidance tab's self-made invoices (the import's table 删除重复导出) and
-- the suppliers the supplier and red-letter query tabs import (InvoiceNotificationGhs, ghs), with the columns the import's
-- settings map (EntityField.xml 数据导入, vat_fp) and the row key each list ticks rows by), the detail rows the self-made
-- invoices' import pairs them with (ckbgd_fpzz_mx), and the print settings the batch-document print reads
-- (InvoiceViewModel.2 PrintBatchDocuments: IsChinese, 景区名, ReportParam3 of its first row, so one row ships).
create table if not exists consumptiontaxinvoice (SellerInvoiceId text, IssueDate text, ProductNo text, Amount numeric, PaidTaxAmount numeric, SellerTaxNo text, nx_flag text, note text, ImportAuditNo text, BuyerTaxNo text, gfsCpcode text, inv_no text, Quantity numeric, Unit text, UnitPrice numeric, LineCount numeric, TaxAmount numeric, IsPosted integer, pp_flag text, AddTime text, UpdateTime text, RemainingAmount numeric, ntfsid text, AgreementID text, SurplusUseCount numeric);
create table if not exists 配置文件路径表 (IsChinese text, 景区名 text, ReportParam3 text);
insert into 配置文件路径表 (IsChinese, 景区名, ReportParam3) select 'True', '', '' where not exists (select 1 from 配置文件路径表);
create table if not exists vatinvoice (fpcode_ID text default (lower(hex(randomblob(16)))), zyfp_no text, zyfp_dm text, invoice_time text, invoice_head text, invoice_amt numeric, invoice_tax numeric, qnt text, sl numeric, se numeric, note text, AddTime text, UpdateTime text);
create table if not exists BatchDocumentsInvoice (jhfpd_ID text default (lower(hex(randomblob(16)))), cmcode text, item_no text, zyfp_no text, kpdate text, cmname text, qnt numeric, amt numeric, se numeric, sl numeric, sz text);
create table if not exists 删除重复导出 (SQID text, FPHM text, KCHBH text, KCYWCPCODE text, amt numeric, cmname text);
create table if not exists ckbgd_fpzz_mx (fpbs numeric, cmcode text, Invoiceniimbercustoms text, CommodityTaxNumber text);
create table if not exists InvoiceNotificationGhs (ghs_id text default (lower(hex(randomblob(16)))), nsrdj_no text, nsrmc text, lxr text, lxdh text, yjdz text, zcdz text, khh text, acc_no text, note text);
create table if not exists ghs (ghs_id text default (lower(hex(randomblob(16)))), nsrdj_no text, nsrmc text, lxr text, lxdh text, yjdz text, zcdz text, khh text, acc_no text, note text);
create table if not exists outwardinvoice (ckfp_ID text default (lower(hex(randomblob(16)))), InvoiceDate text, inv_no text, DeliveryNo text, TotalAmount numeric, ContractNo text, OrderNo text, BillAmount numeric, ClientName text, zygname text, Status text, note text, lj_date text, AddTime text, UpdateTime text, ReconciliationNo text, ntfsid text, yb_amt numeric, zyfp_no text, InvoiceAmountInspected numeric, InvoiceAmountInspectedRatio numeric, InvoiceAmount numeric, InvoiceInAmount numeric, InvoiceDecQuantity numeric, NotesOnCustomsDeclarationForm text, DateOfIssue text, DecEmsNo text, ReportNumber text, IcEnterpriseportCode text, bgd_no text, dlzm_no text, bgd_type_name text, Remark text, issuing_date text, kprq text, bfzt text);
