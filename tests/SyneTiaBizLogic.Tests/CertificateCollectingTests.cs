using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using CertificationEntities.SC;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using SyneTiaBizLogic;
using Xunit;

namespace SyneTiaBizLogic.Tests
{
    /// <summary>
    /// The certificate edit dialogs' save and uniqueness check (SC 跨境代理 kjdl_info, as AddUpdateSCKjdlInfoVM
    /// calls them) on a temporary local SQLite database.
    /// </summary>
    public class CertificateCollectingTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly CertificationCollectingQuery query;

        public class KjdlErrors
        {
            public bool wt_cpcode { get; set; }
        }

        public CertificateCollectingTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "synetia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "key-one" };
            new DataOperate().ExecuteSql("create table kjdl_info (kjdl_ID text primary key, ss_ym text, sb_no text, wt_cpcode text, wt_cpname text)");
            query = new CertificationCollectingQuery();
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        private CheckBizLogic Check(kjdl_info entity, string keyValue, ObservableCollection<string> errors, ObservableCollection<string> warnings, KjdlErrors flags)
        {
            var check = new CheckBizLogic();
            var fields = new Dictionary<string, Dictionary<string, string>>
            {
                { "wt_cpcode", new Dictionary<string, string> { { "FieldChsName", "委托方代码" } } }
            };
            check.SetProperty(entity, errors, warnings, flags, "kjdl_info", "kjdl_ID", keyValue, "SC_KJDL_INFO", fields);
            return check;
        }

        [Fact]
        public void InsertedCertificateIsReadBackAndASecondOneWithTheSameCodeIsRefused()
        {
            query.InsertData(new Dictionary<string, object> { { "kjdl_ID", "k1" }, { "ss_ym", "202401" }, { "sb_no", "0001" }, { "wt_cpcode", "9131000012345678XA" } }, "kjdl_info");

            Assert.Equal(1, query.Sel_TabCount("kjdl_info"));
            Assert.Equal("0001", query.SelectFromSQLContent("select sb_no from kjdl_info where kjdl_ID = 'k1'").Rows[0][0]);

            var errors = new ObservableCollection<string>();
            var warnings = new ObservableCollection<string>();
            var flags = new KjdlErrors();
            var second = new kjdl_info { wt_cpcode = "9131000012345678XA" };

            Check(second, "", errors, warnings, flags).CheckUniqueByNo("wt_cpcode", true);

            Assert.Single(errors);
            Assert.Contains("委托方代码", errors[0]);
            Assert.True(flags.wt_cpcode);
        }

        [Fact]
        public void TheRowBeingEditedDoesNotCountAsARepeat()
        {
            query.InsertData(new Dictionary<string, object> { { "kjdl_ID", "k1" }, { "wt_cpcode", "A1" } }, "kjdl_info");
            var errors = new ObservableCollection<string>();
            var warnings = new ObservableCollection<string>();

            Check(new kjdl_info { wt_cpcode = "A1" }, "k1", errors, warnings, new KjdlErrors()).CheckUniqueByNo("wt_cpcode", true);

            Assert.Empty(errors);
            Assert.Empty(warnings);
        }

        [Fact]
        public void ARepeatNotMarkedAsErrorIsOnlyAWarning()
        {
            query.InsertData(new Dictionary<string, object> { { "kjdl_ID", "k1" }, { "wt_cpcode", "A1" } }, "kjdl_info");
            var errors = new ObservableCollection<string>();
            var warnings = new ObservableCollection<string>();
            var flags = new KjdlErrors();

            Check(new kjdl_info { wt_cpcode = "A1" }, "", errors, warnings, flags).CheckUniqueByNo("wt_cpcode", false);

            Assert.Empty(errors);
            Assert.Single(warnings);
            Assert.False(flags.wt_cpcode);
        }

        [Fact]
        public void FeedbackReadInKeepsOneReceiptRecordPerDeclarationWhenReadAgain()
        {
            // ReadInFeedBackViewModel.4: each read-in records the declarations' receipt files, then removes the repeats
            query.CreateFeedbackTables();
            query.Get_Sql_Query(new List<string> { query.Get_Rec_Url_FileName("D001"), query.Get_Rec_Url_FileName("D002") });
            query.Get_Sql_Query(new List<string> { query.Get_Rec_Url_FileName("D001") });

            Assert.Equal(1, query.DeleteRedundance(query.Get_Tab_Urls().Tables[0]));
            var left = query.Get_Tab_Urls().Tables[0];
            Assert.Equal(2, left.Rows.Count);
            Assert.Equal("D001", left.Rows[0]["DECLARE_NO"]);
            Assert.Equal("D002", left.Rows[1]["DECLARE_NO"]);
        }

        public class TgbsErrors
        {
            public bool no { get; set; }
        }

        [Fact]
        public void ReturnedGoodsSaveRefusesASecondRowWithTheSameItemNumberInOneDeclaration()
        {
            new DataOperate().ExecuteSql("create table tgbs (tgbs_ID text primary key, ss_ym text, sb_no text, no text)");
            query.InsertData(new Dictionary<string, object> { { "tgbs_ID", "t1" }, { "ss_ym", "202401" }, { "sb_no", "0001" }, { "no", "1" } }, "tgbs");
            var errors = new ObservableCollection<string>();
            var flags = new TgbsErrors();
            var check = new CheckBizLogic();
            check.SetProperty(null, errors, new ObservableCollection<string>(), null, null, "tgbs_ID", null, "SCReturnedCargoTax", null);

            // as AddUpdSCReturnedCargoTaxVM checks before saving: another declaration's row is no repeat, the same one is
            check.CheckOnlyOn("tgbs", new tgbs_info { ss_ym = "202402", sb_no = "0001", no = "1" }, errors, flags, "tgbs_ID", "");
            Assert.Empty(errors);
            check.CheckOnlyOn("tgbs", new tgbs_info { ss_ym = "202401", sb_no = "0001", no = "1" }, errors, flags, "tgbs_ID", "");
            Assert.Single(errors);
            Assert.True(flags.no);
        }

        [Fact]
        public void ImportNumberingContinuesFromTheMonthsHighestNumber()
        {
            new DataOperate().ExecuteSql("create table table_wg_31_3 (sb_ym text, sb_no text)");
            new DataOperate().ExecuteSql("insert into table_wg_31_3 values ('202401','00002'), ('202401','00010'), ('202402','00099')");

            Assert.Equal("00010", query.GetMaxSbNoImp("table_wg_31_3", "202401"));
            Assert.Equal("", query.GetMaxSbNoImp("table_wg_31_3", "202403"));
        }

        [Fact]
        public void CustomsDeclarationImportListsOnlyProductRowsWithoutDeclarationNumber()
        {
            new DataOperate().ExecuteSql("create table SbCkbgd_Product (EX_ID text, ckbgd_ID text, bgd_no text, jygs_no text, hgcmname text)");
            new DataOperate().ExecuteSql("insert into SbCkbgd_Product values ('e1','c1','','','free'), ('e2','c2','0123','','declared')");
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.XH;

            var screen = new SyneTia.ViewModel.CustomsDeclarationImportViewModel();

            Assert.Single(screen.ConfirmationDb);
            Assert.Equal("c1", screen.ConfirmationDb[0].ckbgd_ID);
            Assert.Equal("free", screen.ConfirmationDb[0].hgcmname);
        }

        [Fact]
        public void DeletingSelectedCertificatesRemovesThemByTheTablesKeyColumn()
        {
            query.InsertData(new Dictionary<string, object> { { "kjdl_ID", "k1" }, { "sb_no", "0001" } }, "kjdl_info");
            query.InsertData(new Dictionary<string, object> { { "kjdl_ID", "k2" }, { "sb_no", "0002" } }, "kjdl_info");
            var selected = new kjdl_info { RecordId = "k1" };

            // as the collection screen's delete worker: the type's table, each record by its key
            string table = SyneTia.XtHelper.GetXtName(selected.GetType().Name, CommonEnum.XtHelperType.WMCertification);
            Assert.Equal(1, query.DeleteData(table, selected.GetPrimaryKeyName(), selected.GetPrimaryKeyValue()));

            Assert.Equal("k2", query.SelectFromSQLContent("select kjdl_ID from kjdl_info").Rows[0][0]);
            Assert.Equal(1, query.Sel_TabCount("kjdl_info"));
        }

        [Fact]
        public void DeclaringSelectedCertificatesWritesOnlyThoseRecords()
        {
            query.InsertData(new Dictionary<string, object> { { "kjdl_ID", "k1" }, { "ss_ym", "202401" }, { "sb_no", "0001" } }, "kjdl_info");
            query.InsertData(new Dictionary<string, object> { { "kjdl_ID", "k2" }, { "ss_ym", "202401" }, { "sb_no", "0002" } }, "kjdl_info");
            // as the collection screen opens the declaration: the chosen type's table and key column
            GlobalSystemParam.YcsbTabName = SyneTia.XtHelper.GetXtName("kjdl_info", CommonEnum.XtHelperType.WMCertification);
            string runFolder = Path.Combine(dir, "run1");

            var result = (object[])new DeclarationDataLogic().DeclarationData(true, SbType.其他, "202401", runFolder, false, "", new kjdl_info().GetPrimaryKeyName(), "'k2'", false, "", true, "");

            Assert.Equal(new object[] { "kjdl_info", 1 }, result);
            var written = new System.Data.DataSet();
            written.ReadXml(Path.Combine(runFolder, "kjdl_info_202401.xml"));
            Assert.Equal("0002", written.Tables[0].Rows[0]["sb_no"]);
            Assert.Single(written.Tables[0].Rows);
        }

        [Fact]
        public void StartRefusesMissingOrForeignLaunchArguments()
        {
            Assert.False(query.CheckGlobleParam(new string[0]));
            Assert.False(query.CheckGlobleParam(new[] { "not-the-mark;x" }));
        }
    }
}
