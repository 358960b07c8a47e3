using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CertificationEntities.SC;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using SyneTia.ViewModel;
using Xunit;

namespace SyneTiaBizLogic.Tests
{
    /// <summary>
    /// The certificate-collection screens' jobs, through their view models (no WPF type touched), on a temporary
    /// local SQLite database: the edit dialogs' save and checks, the revocation, the customs-declaration import.
    /// </summary>
    public class CertificateCollectingTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        /// <summary>the 跨境代理 dialog (kjdl_info) with its OK (AddUpdBaseVM's OkCommand runs Submit) in reach</summary>
        private class AgencyExportDialog : AddUpdateSCKjdlInfoVM
        {
            public void Ok() { Submit(); }
        }

        public CertificateCollectingTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "synetia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            marker = bin + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            // the dialogs read BaseDirectory + "XMLInfo/EntityInfo.xml"; the test host's BaseDirectory has no trailing
            // separator (a program's has), so the shipped copy beside the tests is put where they look
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
            {
                Directory.CreateDirectory(bin + "XMLInfo");
                File.Copy(Path.Combine(bin, "XMLInfo", "EntityInfo.xml"), bin + "XMLInfo/EntityInfo.xml", true);
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "key-one" };
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;
            Sql("create table bi_currency (bicode_ID text, bicode text, biname text, new_hl numeric)");
            Sql("create table bi_trademode (tdcode_ID text, tdcode text, tdname text)");
            Sql("create table kjdl_info (kjdl_ID text primary key, ss_ym text, wt_cpcode text, wt_cpname text, item_no text)");
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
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
        public void ReturnedGoodsDialogOpensWithTheCustomsOfficesThatHaveACode()
        {
            Sql("create table hgcode_info (hgcode_ID text, hgcode text, hgname text, hgDm text)");
            Sql("insert into hgcode_info values ('h1', '5300', 'office', ''), ('h2', '', 'none', '')");

            var dialog = new AddUpdSCReturnedCargoTaxVM();

            Assert.Equal("5300", dialog.BottomCollectionHgDm.Single().hgcode);
        }

        [Fact]
        public void RevocationTakesOutTheShownTypesCertificatesOfTheChosenMonthOnly()
        {
            Sql("insert into kjdl_info (kjdl_ID, ss_ym) values ('k1', '202401'), ('k2', '202401'), ('k3', '202402')");
            var revocation = new RevocationDataViewModel();
            revocation.Instance(typeof(kjdl_info).Name);
            revocation.SsYm = "202401";

            Assert.Equal(2, revocation.Revoke());
            Assert.Equal("k3", Rows("select kjdl_ID from kjdl_info").Rows.Cast<System.Data.DataRow>().Single()[0]);
            Assert.Equal(0, revocation.Revoke());
        }

        [Fact]
        public void CustomsDeclarationImportListsOnlyProductRowsWithoutDeclarationNumber()
        {
            Sql("create table SbCkbgd_Product (EX_ID text, ckbgd_ID text, bgd_no text, jygs_no text, hgcmname text)");
            Sql("insert into SbCkbgd_Product values ('e1','c1','','','free'), ('e2','c2','0123','','declared')");
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.XH;

            var screen = new CustomsDeclarationImportViewModel();

            Assert.Single(screen.ConfirmationDb);
            Assert.Equal("c1", screen.ConfirmationDb[0].ckbgd_ID);
            Assert.Equal("free", screen.ConfirmationDb[0].hgcmname);
        }
    }
}
