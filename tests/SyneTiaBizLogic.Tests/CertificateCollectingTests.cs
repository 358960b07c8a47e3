using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CertificationEntities.SC;
using Entities;
using ETRIMP_Common;
using ETRIMP.Tests;
using EvmeBex;
using SyneTia.ViewModel;
using Xunit;

namespace SyneTiaBizLogic.Tests
{
    /// <summary>
    /// The certificate-collection screens' jobs, through their view models (no WPF type touched), on a temporary
    /// local SQLite database whose tables come from the shipped schema (CertificationCollecting.sql): the edit dialogs'
    /// save and checks, the customs-declaration import, the data import.
    /// </summary>
    public class CertificateCollectingTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("key-one");
        private readonly string entityInfo;

        /// <summary>the 跨境代理 dialog (kjdl_info) with its OK (AddUpdBaseVM's OkCommand runs Submit) in reach</summary>
        private class AgencyExportDialog : AddUpdateSCKjdlInfoVM
        {
            public void Ok() { Submit(); }
        }

        /// <summary>the cigarette tax-free verification dialog (jyhx_info, whose entity bears the key column) with its OK in reach</summary>
        private class CigaretteVerificationDialog : AddUpdateJyhxInfoVM
        {
            public void Ok() { Submit(); }
        }

        /// <summary>the 委托出口货物证明 dialog (SCWtckInfo) with its OK in reach</summary>
        private class EntrustExportDialog : AddUpdEntrustExportCertificateEntityVM
        {
            public void Ok() { Submit(); }
        }

        public CertificateCollectingTests()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // the dialogs read BaseDirectory + "XMLInfo/EntityInfo.xml"; the test host's BaseDirectory has no trailing
            // separator (a program's has), so the shipped copy beside the tests is put where they look, removed after the test
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
            {
                entityInfo = bin + "XMLInfo";
                Directory.CreateDirectory(entityInfo);
                File.Copy(Path.Combine(bin, "XMLInfo", "EntityInfo.xml"), Path.Combine(entityInfo, "EntityInfo.xml"), true);
            }
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;
            local.CreateTables("CertificationCollecting.sql");
        }

        public void Dispose()
        {
            if (entityInfo != null) Directory.Delete(entityInfo, true);
            local.Dispose();
        }

        private static void Sql(string sql)
        {
            new DataOperate().ExecuteSql(sql);
        }

        private static System.Data.DataTable Rows(string sql)
        {
            return new DataOperate().Query(sql).Tables[0];
        }

        [Fact]
        public void AgencyExportDialogAddsARecordAndTheEditOpenedOnItsKeySavesTheChange()
        {
            var add = new AgencyExportDialog();
            add.Initial();
            add.DataEntity.wt_cpcode = "9131000012345678XA";
            add.DataEntity.wt_cpname = "first";
            add.Ok();

            var row = Rows("select * from kjdl_info").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(DateTime.Now.ToString("yyyyMM"), row["ss_ym"]);
            Assert.Equal("first", row["wt_cpname"]);

            // as the screen's Modify opens the dialog on the chosen record: its key (KeyValue), then Initial
            var edit = new AgencyExportDialog { KeyValue = row["kjdl_ID"].ToString() };
            edit.Initial();
            Assert.Equal("first", edit.DataEntity.wt_cpname);
            edit.DataEntity.wt_cpname = "second";
            edit.Ok();

            row = Rows("select * from kjdl_info").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("second", row["wt_cpname"]);
        }

        [Fact]
        public void DialogWhoseEntityBearsTheKeyColumnAddsItsRecord()
        {
            var add = new CigaretteVerificationDialog();
            add.Initial();
            add.DataEntity.cmname = "goods";
            add.Ok();

            var row = Rows("select * from jyhx_info").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(add.DataEntity.jyhx_ID, row["jyhx_ID"]);
            Assert.Equal("goods", row["cmname"]);
        }

        [Fact]
        public void DelegateExportDialogTakesTheUsdRateOfTheMonthFromTheRateTable()
        {
            Sql("insert into bi_currency (bicode_ID, bicode, biname, new_hl) values ('c1', '502', 'USD', 6.5)");
            Sql("insert into ls_sl (sb_ym, biaoshi_1, biaoshi_2, fl) values ('202401', '142', 'USD', 7.1)");

            // as the screen's Modify opens it: the dialog (its currency list), Initial, then a currency chosen in its list
            var dialog = new AddDelegateExportCertificateVM();
            dialog.Initial();
            dialog.DataEntity.ss_ym = "202401";
            dialog.BottomCollectionSelectedItemBicode = dialog.DataSourceBicode.Single();

            Assert.Equal(7.1m, dialog.DataEntity.usd_hl);
        }

        [Fact]
        public void EntrustExportDialogOpensAndAddsItsRecord()
        {
            var add = new EntrustExportDialog();
            add.Initial();
            add.DataEntity.st_cpname = "agent";
            add.Ok();

            Assert.Equal("agent", Rows("select st_cpname from SCWtckInfo").Rows.Cast<System.Data.DataRow>().Single()["st_cpname"]);
        }

        [Fact]
        public void DialogsPassOnASaveTheDatabaseRefuses()
        {
            // the table gone after the dialog opened: the insert fails, and OK must not take the record as saved
            var entrust = new EntrustExportDialog();
            entrust.Initial();
            Sql("drop table SCWtckInfo");
            Assert.ThrowsAny<Exception>(() => entrust.Ok());

            var cigarette = new CigaretteVerificationDialog();
            cigarette.Initial();
            Sql("drop table jyhx_info");
            Assert.ThrowsAny<Exception>(() => cigarette.Ok());
        }

        [Fact]
        public void NewRecordDialogsSeedTheMonthAsYearAndMonth()
        {
            GlobalSystemParam.CollectionCmcodeInfo = new List<CommodityCode>();
            string month = DateTime.Now.ToString("yyyyMM");

            var delegateExport = new AddDelegateExportCertificateVM();
            delegateExport.Initial();
            Assert.Equal(month, delegateExport.DataEntity.ss_ym);

            var materials = new AddUpdatelljgmszmVM();
            materials.Initial();
            Assert.Equal(month, materials.DataEntity.ss_ym);

            var dutyFree = new AddUpdateZyjyInfoSCVM();
            dutyFree.Initial();
            Assert.Equal(month, dutyFree.DataEntity.ss_ym);
        }

        [Fact]
        public void ReturnedGoodsDialogOpensWithTheCustomsOfficesThatHaveACode()
        {
            Sql("insert into hgcode_info (hgcode_ID, hgcode, hgname, hgDm) values ('h1', '5300', 'office', ''), ('h2', '', 'none', '')");

            var dialog = new AddUpdSCReturnedCargoTaxVM();

            Assert.Equal("5300", dialog.BottomCollectionHgDm.Single().hgcode);
        }

        [Fact]
        public void ImportReadsASheetOfTheChosenTypeIntoItsTable()
        {
            // the cigarette certificate skips the check against stored rows
            var stored = Import("DeclarationOfTaxExemptionForExportCigarettesEntity", "scjyhx_info_wm", "202401", "导入成功1条").Single();
            Assert.Equal("202401", stored["ss_ym"]);
            Assert.Equal("v-cmcode", stored["cmcode"]);
            Assert.False(string.IsNullOrEmpty(stored["JyhxId"].ToString()));

            // the returned-goods certificate (its own check of stored invoices, a nullable receipt date)
            stored = Import("ReturnShipmentBackTaxesCertificateEntity", "WM_ReturnShipmentBackTaxesCertificate", "202401", "导入成功1条").Single();
            Assert.Equal("v-BgdNo", stored["BgdNo"]);
            Assert.StartsWith("2024-01-15", stored["rk_date"].ToString());
        }

        [Fact]
        public void ImportLeavesOutOrReplacesTheRowsOfAPeriodItsTableHoldsAlready()
        {
            string stored = Import("EntrustExportCertificateEntity", "SCWtckInfo", "202401", "导入成功1条").Single()["WtckId"].ToString();
            Assert.Single(Import("EntrustExportCertificateEntity", "SCWtckInfo", "202401", "导入成功0条，失败1条"));
            Assert.Equal(2, Import("EntrustExportCertificateEntity", "SCWtckInfo", "202402", "导入成功1条").Length);

            // 覆盖 ticked: the sheet's row takes the place of the one stored for its period
            var rows = Import("EntrustExportCertificateEntity", "SCWtckInfo", "202401", "导入成功1条", true);
            Assert.Equal(2, rows.Length);
            Assert.DoesNotContain(rows, r => r["WtckId"].ToString() == stored);
        }

        /// <summary>a one-row sheet of the type, headed as its import columns in the shipped EntityInfo.xml name them (a
        /// sheet's template), read as WPF_DataImport runs it (cover: 覆盖 ticked); the rows of its table after the run</summary>
        private System.Data.DataRow[] Import(string entity, string table, string period, string result, bool cover = false)
        {
            // the dialog's type list reads StartupPath + @"\Language\chinese.set" (english.set ships beside it), StartupPath being the
            // test host's folder here: the shipped files are put there for the test (where none stands) and exactly those
            // copies are taken away after it, with the folder if the test made it
            string languages = Path.Combine(System.Windows.Forms.Application.StartupPath, "Language");
            bool madeLanguages = !Directory.Exists(languages);
            var copied = new List<string>();
            try
            {
                Directory.CreateDirectory(languages);
                foreach (string language in new[] { "chinese", "english" })
                {
                    string copy = Path.Combine(languages, language + ".set");
                    if (File.Exists(copy)) continue;
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", language + ".set"), copy);
                    copied.Add(copy);
                }
                return ImportSheet(entity, table, period, result, cover);
            }
            finally
            {
                foreach (string copy in copied)
                    File.Delete(copy);
                if (madeLanguages)
                    Directory.Delete(languages);
            }
        }

        private System.Data.DataRow[] ImportSheet(string entity, string table, string period, string result, bool cover)
        {
            var columns = System.Xml.Linq.XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XMLInfo", "EntityInfo.xml"))
                .Root.Element("ForeignTrade").Element(entity).Elements("Column").Where(c => (string)c.Attribute("Required") == "true").ToList();
            string sheet = Path.Combine(local.Dir, entity + ".xls");
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var head = book.CreateSheet("sheet1").CreateRow(0);
            var row = book.GetSheetAt(0).CreateRow(1);
            for (int i = 0; i < columns.Count; i++)
            {
                string key = (string)columns[i].Attribute("Key"), kind = (string)columns[i].Attribute("ExtendType");
                head.CreateCell(i).SetCellValue((string)columns[i].Attribute("ColumnNames"));
                row.CreateCell(i).SetCellValue(key == "ss_ym" ? period : kind == "System.DateTime" ? "20240115" : kind == "System.Decimal" ? "12" : "v-" + key);
            }
            using (var file = File.Create(sheet))
                book.Write(file);
            // the collection screen stands behind the dialog (its import asks it for the fields not imported)
            CertificationCollectingViewModel.instance = (CertificationCollectingViewModel)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CertificationCollectingViewModel));
            GlobalSystemParam.CollectionCmcodeInfo = new List<CommodityCode>();

            // as WPF_DataImport runs it: the type chosen in its list (SelectionChangedCommand), the file, 导入
            var dialog = new DataImportViewModel();
            var choice = dialog.ComboxCollection.First(c => c.ID == entity);
            // each type once, from the program's language only (english.set stands beside it)
            Assert.Single(dialog.ComboxCollection, c => c.ID == choice.ID);
            dialog.SelectionChangedCommand.Execute(choice);
            dialog.IsConver = cover;
            // the browse (an open-file dialog) sets the path and hides the error details
            dialog.BrowseDataImportPathText = sheet;
            var details = typeof(DataImportViewModel).GetProperty("ErrowDetailVisibility");
            details.SetValue(dialog, Enum.Parse(details.PropertyType, "Collapsed"));
            dialog.DataImportCommand.Execute(null);
            for (int wait = 0; wait < 300 && !dialog.FlyImportDataResult && !dialog.IsOpenFlyImportDataErrow; wait++)
                System.Threading.Thread.Sleep(100);

            Assert.True(dialog.FlyImportDataResult, dialog.ImportDataErrowString);
            Assert.Equal(result, dialog.ImportDataRowsMsg);
            return Rows("select * from " + table).Rows.Cast<System.Data.DataRow>().ToArray();
        }

        [Fact]
        public void BatchModifyWritesTheChosenColumnOfTheTickedRecordsToTheTableOfTheirType()
        {
            // 委托出口货物证明 (DelegateExportCertificateEntity) is saved by its dialog to WM_ETDELEGATE_EXPORT_CERTIFICATE
            Sql("insert into WM_ETDELEGATE_EXPORT_CERTIFICATE (ID, ss_ym, sb_no) values ('d1', '202401', 'old'), ('d2', '202401', 'old')");
            var ticked = new CertificationEntities.WM.DelegateExportCertificateEntity { RecordKey = "d1" };

            // a value holding a quote is written as typed; a key holding a condition changes nothing (values as parameters)
            Assert.True(new BatchEditViewModel().ModifyData(new[] { ticked }, "sb_no", "O'Neil"));
            Assert.True(new BatchEditViewModel().ModifyData(new[] { new CertificationEntities.WM.DelegateExportCertificateEntity { RecordKey = "x' or '1'='1" } }, "sb_no", "all"));

            var rows = Rows("select ID, sb_no from WM_ETDELEGATE_EXPORT_CERTIFICATE order by ID").Rows;
            Assert.Equal("O'Neil", rows[0]["sb_no"]);
            Assert.Equal("old", rows[1]["sb_no"]);
        }

        [Fact]
        public void CustomsDeclarationImportListsOnlyProductRowsWithoutDeclarationNumber()
        {
            Sql("insert into SbCkbgd_Product (EX_ID, ckbgd_ID, bgd_no, jygs_no, hgcmname) values ('e1','c1','','','free'), ('e2','c2','0123','','declared')");
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.XH;

            var screen = new CustomsDeclarationImportViewModel();

            Assert.Single(screen.ConfirmationDb);
            Assert.Equal("c1", screen.ConfirmationDb[0].ckbgd_ID);
            Assert.Equal("free", screen.ConfirmationDb[0].hgcmname);
        }

        [Fact]
        public void CustomsDeclarationImportStoresEachValueOfARecordInItsOwnColumn()
        {
            Func<SyneTia.Model.CustomsDeclarationImportModel> record = () => new SyneTia.Model.CustomsDeclarationImportModel
            {
                ckbgd_ID = "c1", lj_date = new DateTime(2024, 1, 15), bgd = "0123  -  01", hxd_no = "h1", tz_cmcode = "8471",
                tz_cmname = "laptop", hgcmname = "computer", cmunit = "011", qnt = 2, usd_amt = 100, usd_hl = 700,
                rmb_amt = 700, cj_type = "F", bicode = "USD", tdcode = "0110", yb_amt = 100, yb_hl = 700
            };

            // outside the XH edition (the fixture's ForeignTrade) the import writes SbCkbgd
            new CustomsDeclarationImportViewModel { sb_ym = "202401" }.InsertData(new List<SyneTia.Model.CustomsDeclarationImportModel> { record() });
            var declarations = Rows("select lj_date, bgd_no, cj_type, tdcode, yb_hl, ckbgd_id from SbCkbgd").Rows;
            Assert.Equal(1, declarations.Count);
            Assert.Equal("15-01-24", declarations[0]["lj_date"]);
            Assert.Equal("0123  -  01", declarations[0]["bgd_no"]);
            Assert.Equal("F", declarations[0]["cj_type"]);
            Assert.Equal("0110", declarations[0]["tdcode"]);
            Assert.Equal(700m, Convert.ToDecimal(declarations[0]["yb_hl"]));
            Assert.Equal("c1", declarations[0]["ckbgd_id"]);

            // the XH edition writes SbCkbgd_Product
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.XH;
            new CustomsDeclarationImportViewModel { sb_ym = "202401" }.InsertData(new List<SyneTia.Model.CustomsDeclarationImportModel> { record() });
            var products = Rows("select lj_date, bgd_no, cj_type, tdcode from SbCkbgd_Product").Rows;
            Assert.Equal(1, products.Count);
            Assert.Equal("15-01-24", products[0]["lj_date"]);
            Assert.Equal("0123  -  01", products[0]["bgd_no"]);
            Assert.Equal("F", products[0]["cj_type"]);
            Assert.Equal("0110", products[0]["tdcode"]);
        }

        [Fact]
        public void JyDeclarationImportSavesEveryRecordOfAMonthPastTheSerialZAndOneWithoutName()
        {
            Sql("create table tj_bgd_im (ckbgd_ID text, bgd_no text, spxh text, cmcode text, cmname text)");
            Sql("create table ckbgd_im (ckbgd_ID text, statu text)");
            Sql("create table table_wg_31_3 (onlyflag text, sb_ym text, sb_no text, lj_date text, bgd_no text, spxh text, ht_no text, inv_no text, hxd_no text, cmcode text, cmname text, fd_unit text, fd_qnt text)");
            // 40 records into an empty month: serials 1-9, A-Z and on; the first record has no product name
            for (int i = 1; i <= 40; i++)
                Sql(string.Format("insert into tj_bgd_im values ('c{0}', '0123', '{0}', '8471', {1})", i, i == 1 ? "null" : "'laptop'"));

            var screen = new CustomsDeclarationImportViewModelJy { sb_ym = "202401" };
            screen.SelectDBCkbgdData();
            screen.InsertData(screen.ConfirmationDb.ToList());

            var serials = Rows("select sb_no from table_wg_31_3").Rows.Cast<System.Data.DataRow>().Select(r => r["sb_no"].ToString()).ToList();
            Assert.Equal(40, serials.Count);
            Assert.Equal(40, serials.Distinct().Count());
        }
    }
}
