using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The invoice-notice lists' search: the page's menu tag is the tree node's Tag ("&lt;menu tag N&gt;", set by
    /// ConfigRightPanel); InputCollection (E InvoiceNotificationViewModel.QueryConditions) builds the filter of report N from it:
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

        [Fact]
        public void Uploaded_notice_list_header_tick_follows_its_rows()
        {
            // the uploaded notices (恢复 reads them into DeclarationsCollectionYsc); a row's tick runs CheckyscAll
            InvoiceNotificationViewModel vm = new InvoiceNotificationViewModel();
            vm.DeclarationsCollectionYsc = new System.Collections.ObjectModel.ObservableCollection<Entities.WM.RiskControlEntities.kp_tzd>
            {
                new Entities.WM.RiskControlEntities.kp_tzd(), new Entities.WM.RiskControlEntities.kp_tzd()
            };

            vm.DeclarationsCollectionYsc[1].BSelected = true;
            vm.CheckyscAll.Execute(null);
            Assert.True(vm.IsyscAllSelected);

            vm.DeclarationsCollectionYsc[1].BSelected = false;
            vm.CheckyscAll.Execute(null);
            Assert.False(vm.IsyscAllSelected);
        }
    }
}
