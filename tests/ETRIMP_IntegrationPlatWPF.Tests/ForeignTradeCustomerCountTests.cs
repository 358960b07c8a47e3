using System;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The foreign-trade service's customer page counts its customers above the list (CustomerInfoViewModel.Selection
    /// GetDataSumCount, run by the page's load) from the customer table khxx_info, which ships in IntegrationPlat.sql:
    /// on a database the registration's InitEnterpriseSystem made, the counts answer.
    /// </summary>
    [Collection("platform files")]
    public class ForeignTradeCustomerCountTests : IDisposable
    {
        private readonly LocalDatabase local;

        public ForeignTradeCustomerCountTests()
        {
            local = new LocalDatabase("jt034-ftcs-count");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Customer_counts_read_the_customer_table_the_registration_creates()
        {
            Assert.True(new EnterpriceBusiness().InitEnterpriseSystem(false, false, "注册认证", true, true, true));
            local.Db.ExecuteSql("insert into khxx_info (khxx_ID, tmsba_flag, wtdb_flag) values ('K1', '1', '0')");
            local.Db.ExecuteSql("insert into khxx_info (khxx_ID, tmsba_flag, wtdb_flag) values ('K2', '0', '1')");
            CustomerInfoViewModel page = new CustomerInfoViewModel();

            page.GetDataSumCount();

            Assert.Equal(2, page.ShowCustomerSumCount);
            Assert.Equal(1, page.ShowTmsbaCustomerCount);
            Assert.Equal(1, page.ShowWtdbCustomerCount);
        }
    }
}
