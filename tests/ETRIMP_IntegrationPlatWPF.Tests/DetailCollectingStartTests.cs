using System;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// 010's start (ObraRen App: 018 DataBizLogic.IsManufacturingOrForeignTrade(""), "0" 报关, "1" 普通报关) on a new
    /// company's database, made by the registration's EnterpriceBusiness.InitEnterpriseSystem from the shipped schema files:
    /// it reads the company kind that the registration recorded.
    /// </summary>
    [Collection("platform files")]
    public class DetailCollectingStartTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("jt034-edition");

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Detail_collection_start_reads_the_company_kind_the_registration_recorded()
        {
            EnterpriceBusiness enterprise = new EnterpriceBusiness();

            Assert.True(enterprise.InitEnterpriseSystem(true, false, "注册认证", true, true, true));
            Assert.Equal("1", new TorvoNix.DataBizLogic().IsManufacturingOrForeignTrade(""));

            // registered again as a production company: its kind replaces the first
            Assert.True(enterprise.InitEnterpriseSystem(false, false, "注册认证", true, true, true));
            Assert.Equal("0", new TorvoNix.DataBizLogic().IsManufacturingOrForeignTrade(""));
        }
    }
}
