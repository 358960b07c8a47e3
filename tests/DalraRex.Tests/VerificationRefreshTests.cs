using System;
using System.Collections.ObjectModel;
using DalraRex.ViewModel;
using Entities;
using Entities.SC.PIMVerificationEntities;
using ETRIMP.Tests;
using Xunit;

namespace DalraRex.Tests
{
    /// <summary>
    /// The verification screen's refresh after an edited record is saved (RefreshCollection, as the exchange-rate feedback
    /// dialog's save calls it): on the FPL tab the edited row replaces the selected feedback row of the feedback list.
    /// </summary>
    public class VerificationRefreshTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("dalrarex-refresh");

        public void Dispose()
        {
            ETRIMP_Common.GlobalSystemParam.ModulePermissions = string.Empty;
            local.Dispose();
        }

        private static jlfk_info Row(string key)
        {
            jlfk_info row = new jlfk_info();
            row.SetPrimaryKeyValue(key);
            return row;
        }

        [Fact]
        public void AnEditedFeedbackRowReplacesTheSelectedRowOfTheFeedbackListOnly()
        {
            Type application = Type.GetType("System.Windows.Application, PresentationFramework", true);
            if (application.GetProperty("Current").GetValue(null) == null) Activator.CreateInstance(application);
            ETRIMP_Common.GlobalSystemParam.ModulePermissions = "MODULE_PRIMARY";
            PIMVerificationViewModel vm = new WPF_ProcessingIMViewModel().VerificationVM;

            jlfk_info stale = Row("K1");
            jlfk_info declaration = Row("K1");
            vm.SelectTag = "FPL";
            vm.RealAllocationFeedBackCollection = new ObservableCollection<ParentClass> { stale };
            vm.DeclarationsCollection = new ObservableCollection<ParentClass> { declaration };
            vm.SelectItemFeedBack = stale;

            jlfk_info edited = Row("K1");
            vm.RefreshCollection(edited, "K1");

            Assert.Same(edited, vm.RealAllocationFeedBackCollection[0]);
            Assert.Same(declaration, vm.DeclarationsCollection[0]);
            Assert.Same(edited, vm.SelectItemFeedBack);
        }
    }
}
