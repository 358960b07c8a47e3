using System;
using System.Runtime.Serialization;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The main window's month entry: its text box runs the hub's TextChangedCommand as typed
    /// (IntegrationPlatViewModel.RapidDeclareAndPrint RapidDeclareDateOfIssue), which checks the declaration month.
    /// </summary>
    [Collection("platform files")]
    public class HubEntryTests
    {
        [Fact]
        public void The_typed_declaration_month_is_checked()
        {
            IntegrationPlatViewModel hub = (IntegrationPlatViewModel)FormatterServices.GetUninitializedObject(typeof(IntegrationPlatViewModel));
            hub.CancelOrDeclare = "申报";

            hub.Sbym = "202413";
            hub.TextChangedCommand.Execute(null);
            Assert.Equal("申报月份格式错误", hub.TextMessage);

            hub.Sbym = DateTime.Now.ToString("yyyyMM");
            hub.TextChangedCommand.Execute(null);
            Assert.Equal("", hub.TextMessage);
        }
    }
}
