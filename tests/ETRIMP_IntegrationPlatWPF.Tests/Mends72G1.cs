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
    /// Issue 72, group 1: the company dialog's save check (ModifyOrAddCompanyVM.CheckAllValue) does not count
    /// the edited company's own row as a second company with the same number.
    /// </summary>
    [Collection("platform files")]
    public class Mends72G1 : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly string fieldSettings;
        private readonly bool madeFieldSettings;
        private readonly int userCount;

        public Mends72G1()
        {
            local = new LocalDatabase("jt034-m72g1");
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

        private class CompanyDialog : ModifyOrAddCompanyVM
        {
            public void CheckBeforeSave()
            {
                CheckAllValue();
            }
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
