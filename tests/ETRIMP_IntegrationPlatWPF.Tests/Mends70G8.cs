using System;
using System.Collections.Generic;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// Issue 70, group 8: the basic information page reads a system record that has no customs code.
    /// </summary>
    [Collection("platform files")]
    public class Mends70G8 : IDisposable
    {
        private readonly LocalDatabase local;

        public Mends70G8()
        {
            local = new LocalDatabase("jt034-test");
            local.CreateTables("IntegrationPlat.sql", "SystemInfo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Basic_information_without_customs_code_still_shows_the_name()
        {
            new DataOperate().Insert("systeminfo", new Dictionary<string, object>
            {
                { "cpname", "No Code Trading Co" }, { "nsrdj_no", "N3" }, { "shxy_no", "S3" }, { "row_Create_Time", "2024-01-01 00:00:00" }
            });

            EIBasicInfoViewModel vm = new EIBasicInfoViewModel();

            Assert.Null(vm.EnterpriseInfo.CustomsCode);
            Assert.Equal("No Code Trading Co", vm.EnterpriseInfo.EnterpriseName);
            Assert.Equal("N3", vm.EnterpriseInfo.DutyParagraph);
        }
    }
}
