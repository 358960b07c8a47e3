using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The invoice-notice lists' search: the page's menu tag is the tree node's Tag ("&lt;menu tag N&gt;", set by
    /// ConfigRightPanel); InputCollection (E InvoiceNotificationViewModel.2) builds the filter of report N from it:
    /// the entered notice number goes into QueryDic, and the notice list (report 2) is ordered by date and invoice.
    /// </summary>
    public class InvoiceNotificationQueryTests
    {
        [Fact]
        public void Notice_list_search_takes_the_entered_number_and_its_order()
        {
            InvoiceNotificationViewModel vm = new InvoiceNotificationViewModel();
            vm.MenuTag = "<menu tag 2>";
            vm.kp_tzd_no = "T'01";

            string query = vm.InputCollection();

            Assert.EndsWith(" ORDER BY kphzdrq,fp_no", query);
            Assert.Equal("T''01", vm.QueryDic["kp_tzd_no"]);
        }
    }
}
