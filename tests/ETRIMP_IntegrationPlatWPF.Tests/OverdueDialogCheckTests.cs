/*
 * Tests the overdue dialog's report-month check against a local database created from
 * IntegrationPlat.sql. xUnit builds a new instance for each test, so the constructor gives each
 * test its own database and Dispose removes it.
 */
using System;
using System.Reflection;
using Entities;
using ETRIMP.Tests;
using ETRIMP_IntegrationPlatWPF.Overdue.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The overdue add/edit dialogs' completeness checks.
    /// </summary>
    [Collection("platform files")]
    public class OverdueDialogCheckTests : IDisposable
    {
        private readonly LocalDatabase local;

        public OverdueDialogCheckTests()
        {
            local = new LocalDatabase("jt034-g7");
            local.CreateTables("IntegrationPlat.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Service_refund_report_month_in_yyyy_MM_form_is_range_checked()
        {
            // the 服贸退税结算 dialog's save runs CheckAllValue; a month far past next year must be refused
            AddUpdFktxjsViewModel vm = new AddUpdFktxjsViewModel();
            // The year is the current year plus five, so the month is past the one-year limit on
            // whatever day the test runs.
            vm.DataEntity = new fktxjs_info { sb_ym = (DateTime.Now.Year + 5) + "-01", fktxjs_ID = "1" };
            vm.ErrorEntity = new ETRIMP_IntegrationPlatWPF.Model.FxtxjsErrorEntity();

            // CheckReportMonth is private, so it is reached by reflection and called with no
            // arguments.
            typeof(AddUpdFktxjsViewModel).GetMethod("CheckReportMonth", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);

            Assert.True(vm.ErrorEntity.sb_ym);
            // The message is matched exactly, including its two leading spaces.
            Assert.Contains("  *上报月份大于当前时间1年,请重新录入", vm.DataGridOneItemsSource);
        }
    }
}
