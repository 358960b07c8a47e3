/*
 * Tests two risk-control edits. RefreshCollection must replace the row whose key matches the
 * edited record, not the selected row. On the transport agreement, switching to tab 1 must load
 * the forwarder agreement named by the entity's hdxy_id from the local database.
 */
using System;
using System.Collections.ObjectModel;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Logistics;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// An edit result replaces the row of its own key (RCBaseViewModel.RefreshAndFilters RefreshCollection),
    /// and the transport agreement's forwarder tab finds its agreement by hdxy_id (ModifyOrAddTransportationAgreementVM).
    /// </summary>
    [Collection("platform files")]
    public class RiskControlEditTests : IDisposable
    {
        private readonly LocalDatabase local;

        public RiskControlEditTests()
        {
            // Only the second test needs tables, so it creates them itself.
            local = new LocalDatabase("jt034-m70g4");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Edited_record_replaces_the_row_with_its_key_not_the_current_row()
        {
            InvoiceNotificationViewModel vm = new InvoiceNotificationViewModel();
            kp_tzd a = new kp_tzd { kp_tzd_id = "A", kp_tzd_no = "a" };
            kp_tzd b = new kp_tzd { kp_tzd_id = "B", kp_tzd_no = "b" };
            vm.DeclarationsCollection = new ObservableCollection<ParentClass> { a, b };
            // Selecting a while editing b checks that the replacement goes by the key argument,
            // not by the current selection.
            vm.SelectItem = a;
            kp_tzd editedB = new kp_tzd { kp_tzd_id = "B", kp_tzd_no = "b2" };

            vm.RefreshCollection(editedB, "B");

            // Assert.Same checks identity: a is the untouched original and index 1 holds the very
            // editedB instance.
            Assert.Same(a, vm.DeclarationsCollection[0]);
            Assert.Same(editedB, vm.DeclarationsCollection[1]);
        }

        [Fact]
        public void Forwarder_tab_shows_the_agreement_chosen_on_the_transport_agreement()
        {
            local.CreateTables("IntegrationPlat.sql");
            // The row H1 is what the tab must find through the entity's hdxy_id.
            local.Db.ExecuteSql("insert into wl_hdxy (hdxy_id, hdxy_no, xy_no) values ('H1', 'N1', 'XY1')");
            ModifyOrAddTransportationAgreementVM vm = new ModifyOrAddTransportationAgreementVM();
            vm.DataEntity = new ysxy { hdxy_id = "H1", hdxy_no = "N1" };

            // Setting the tab index alone, with no other call, must fill HdxyDataEntity from row
            // H1, giving xy_no "XY1".
            vm.TabSelectIndex = 1;

            Assert.Equal("XY1", vm.HdxyDataEntity.xy_no);
        }
    }
}
