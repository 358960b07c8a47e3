using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The company dialog (ModifyOrAddCompany + ModifyOrAddCompanyVM): its save first runs the dialog's
    /// CheckAllValue, which checks the new company against the company table (khda_info) and the
    /// licensed number of companies; any message it lists stops the save before Submit inserts.
    /// (The save command's own method names WPF windows and message boxes, which Mono cannot load, so
    /// the test runs the check step the save runs.)
    /// </summary>
    [Collection("platform files")]
    public class CompanyAdminTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly string fieldSettings;
        private readonly bool madeFieldSettings;
        private readonly int userCount;

        public CompanyAdminTests()
        {
            local = new LocalDatabase("jt034-company");
            // The dialog reads its field settings from BaseDirectory + "PluginConfig.xml" (the file DradaZo
            // ships); the test run's BaseDirectory has no trailing separator.
            fieldSettings = AppDomain.CurrentDomain.BaseDirectory + "PluginConfig.xml";
            if (!File.Exists(fieldSettings))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PluginConfig.xml"), fieldSettings);
                madeFieldSettings = true;
            }
            userCount = GlobalSystemParam.user_count;
            local.CreateTables("IntegrationPlat.sql", "InvoiceLists.sql");
            new DataOperate().Insert("khda_info", new Dictionary<string, object>
            {
                { "V_ID", "v1" }, { "khda_no", "0001" }, { "cpcode", "3100000001" }, { "nsrdj_no", "N1" }, { "cpname", "First Co" }, { "qylx", "1" }
            });
        }

        public void Dispose()
        {
            GlobalSystemParam.user_count = userCount;
            if (madeFieldSettings) File.Delete(fieldSettings);
            local.Dispose();
        }

        /// <summary>The dialog's view model, with its save's check step callable.</summary>
        private class CompanyDialog : ModifyOrAddCompanyVM
        {
            public void CheckBeforeSave()
            {
                CheckAllValue();
            }
        }

        private static CompanyDialog NewCompany(string khdaNo)
        {
            CompanyDialog vm = new CompanyDialog();
            vm.DataEntity = new khda_info { khda_no = khdaNo, cpcode = "3100000002", nsrdj_no = "N2", cpname = "Second Co" };
            vm.UserInfoCollection = new ObservableCollection<user_info>();
            return vm;
        }

        [Fact]
        public void Save_refuses_a_company_beyond_the_licensed_number()
        {
            GlobalSystemParam.user_count = 1;
            CompanyDialog vm = NewCompany("0002");

            vm.CheckBeforeSave();

            Assert.Equal(new[] { "企业服务器的个数不应超过该产品对应用户个数1个！" }, vm.DataGridOneItemsSource);
            Assert.Equal("1", vm.DataEntity.qylx);
        }

        [Fact]
        public void Save_refuses_a_company_number_that_is_taken()
        {
            GlobalSystemParam.user_count = 10;
            CompanyDialog vm = NewCompany("0001");

            vm.CheckBeforeSave();

            Assert.Equal(new[] { "该产品对应的纳税人已经绑定到企业数据库，请核对！" }, vm.DataGridOneItemsSource);
            Assert.True(vm.ErrorEntity.khda_no);
            Assert.False(vm.ErrorEntity.cpcode);
        }

        [Fact]
        public void Editing_a_company_keeps_its_own_number_without_a_duplicate_message()
        {
            GlobalSystemParam.user_count = 10;
            CompanyDialog vm = new CompanyDialog();
            vm.KeyValue = "v1";
            vm.DataEntity = new khda_info { khda_no = "0001", cpcode = "3100000001", nsrdj_no = "N1", cpname = "First Co Renamed" };
            vm.UserInfoCollection = new ObservableCollection<user_info>();

            vm.CheckBeforeSave();

            Assert.Empty(vm.DataGridOneItemsSource);
            Assert.False(vm.ErrorEntity.khda_no);
        }
    }
}
