using System;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP.Tests;
using JalraVelBizLogic;
using PrisaTia;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The first reads of 032's and 039's starts (their App constructors, before the first window) on a new company's
    /// database, made by the registration's InitEnterpriseSystem from the schema files beside the platform. The App objects
    /// themselves are not made here: each would become the process's Application.Current, which the platform's code
    /// checks before it hands work to a dispatcher.
    /// </summary>
    [Collection("platform files")]
    public class RateProgramStartTests : IDisposable
    {
        private readonly LocalDatabase local;

        public RateProgramStartTests()
        {
            local = new LocalDatabase("jt034-ratestart");
            Assert.True(new EnterpriceBusiness().InitEnterpriseSystem(false, false, "注册认证", true, true, true));
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Exchange_rate_start_reads_the_company_relations()
        {
            // LorleRix.App's call; its path is a hidden string, read as ""
            Assert.Equal("", new ExchangeRateDataLogic().IsManufacturingOrForeignTrade(""));
            local.Db.ExecuteSql("insert into T_XTSJ_QYGX (FINTERNALID, FQYLX, FMDFDTXSH) values ('E1', '1', '1')");
            Assert.Equal("1", new ExchangeRateDataLogic().IsManufacturingOrForeignTrade(""));
        }

        [Fact]
        public void Tax_refund_rate_start_reads_the_handbook_head()
        {
            // JalraVel.App's call
            Assert.Equal("", new TaxRefundRateLogic().IsManufacturingOrForeignTrade(""));
            local.Db.ExecuteSql("insert into HeadForJian (HTYPEITEM) values ('手册')");
            Assert.Equal("2", new TaxRefundRateLogic().IsManufacturingOrForeignTrade(""));
        }
    }
}
