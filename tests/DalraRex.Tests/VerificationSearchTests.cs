using System;
using System.Collections.ObjectModel;
using DalraRex.ViewModel;
using Entities;
using Entities.SC.PIMVerificationEntities;
using ETRIMP.Tests;
using Xunit;

// one program state (the database folder, the application) at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalraRex.Tests
{
    /// <summary>
    /// The verification screen (016 PIMVerificationViewModel, the 核销 tab of MainWindow's WPF_ProcessingIMViewModel): its
    /// start (with module rights) and its stage radio set the record type of the stage's table, and the search (商品序号 / 核查合同号, the typed value, 查询)
    /// makes the condition its page read takes: the chosen month (a parameter) and the first commit's SetHXSBSqlComplate
    /// condition for the typed value, quoted. (The page read itself runs 008's paged query, whose statement is a hidden string, so its rows
    /// cannot be read here.)
    /// </summary>
    public class VerificationSearchTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("dalrarex-search");

        public void Dispose()
        {
            ETRIMP_Common.GlobalSystemParam.ModulePermissions = string.Empty;
            local.Dispose();
        }

        private static object Wpf(string type, string name, object content = null)
        {
            object control = Activator.CreateInstance(Type.GetType(type + ", PresentationFramework", true));
            control.GetType().GetProperty("Name").SetValue(control, name);   // the XAML's x:Name
            if (content != null) control.GetType().GetProperty("Content").SetValue(control, content);
            return control;
        }

        [Fact]
        public void StartAndStageRadioSetTheRecordTypeAndTheSearchConditionHoldsTheMonthAndTheTypedValue()
        {
            Type application = Type.GetType("System.Windows.Application, PresentationFramework", true);
            if (application.GetProperty("Current").GetValue(null) == null) Activator.CreateInstance(application);
            ETRIMP_Common.GlobalSystemParam.ModulePermissions = "MODULE_PRIMARY";
            PIMVerificationViewModel vm = new WPF_ProcessingIMViewModel().VerificationVM;
            // the start: no check-table rows, so the mapping stage (MODULE_SECONDARY) and its table's record type (the
            // constructor's own catch takes Mono's missing dispatcher Invoke after the type is set)
            Assert.Equal("MODULE_SECONDARY", vm.CheckRadioBtn);
            Assert.IsType<szchx_fk>(vm.AsEntity);
            // MainWindow's 核销 radio TABLE_PRIMARY (the next verification stage). The record type's setter then clears
            // the ticks through the dispatcher's Invoke(Delegate, object[]), which Mono lacks: the type is set before that.
            try { vm.CheckTableCommand.Execute(Wpf("System.Windows.Controls.RadioButton", "TABLE_PRIMARY", "MODULE_PRIMARY")); }
            catch (NotImplementedException) { }

            Assert.Equal("MODULE_PRIMARY", vm.CheckRadioBtn);
            Assert.IsType<jlck_info>(vm.AsEntity);

            vm.ColumnsDecalreItem = new ColumnTemp { ColumnCode = "202403" };
            typeof(PIMVerificationViewModel).GetProperty("SearchSelectedItem").SetValue(vm, Wpf("System.Windows.Controls.ComboBoxItem", "GoodsNo"));
            vm.QueryContent = "12'3";

            string condition = vm.InputCollection();

            // the month is the paged read's parameter (008 QueryDataAndPagingGroupBy binds the condition's values)
            Assert.StartsWith(" where sb_ym = ? ", condition);
            Assert.Equal(new object[] { "202403" }, EvmeBex.DataOperationFunctions.ValuesOf(condition));
            Assert.Contains("AND  ContractRegNo like '%12''3%'", condition);

            // 核查合同号, with no month chosen: the condition still opens its where clause
            typeof(PIMVerificationViewModel).GetProperty("SearchSelectedItem").SetValue(vm, Wpf("System.Windows.Controls.ComboBoxItem", "CheckContNo"));
            vm.ColumnsDecalreItem = null;

            Assert.Equal(" where 1=1 AND A.CheckContno LIKE '%12''3%'", vm.InputCollection());
        }

        private static jlfk_info Row(string key)
        {
            jlfk_info row = new jlfk_info();
            row.SetPrimaryKeyValue(key);
            return row;
        }

        /// <summary>
        /// The verification screen's refresh after an edited record is saved (RefreshCollection, as the exchange-rate feedback
        /// dialog's save calls it): on the FPL tab the edited row replaces the selected feedback row of the feedback list.
        /// </summary>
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

        /// <summary>
        /// The 核销申报 grid binds its rows (DeclarationsCollection) and its columns (GridColumnsCollection): reading the
        /// columns, as the grid's binding does, keeps the rows loaded.
        /// </summary>
        [Fact]
        public void ReadingTheGridColumnsKeepsTheLoadedRows()
        {
            Type application = Type.GetType("System.Windows.Application, PresentationFramework", true);
            if (application.GetProperty("Current").GetValue(null) == null) Activator.CreateInstance(application);
            ETRIMP_Common.GlobalSystemParam.ModulePermissions = "MODULE_PRIMARY";
            PIMVerificationViewModel vm = new WPF_ProcessingIMViewModel().VerificationVM;
            vm.DeclarationsCollection = new ObservableCollection<ParentClass> { Row("K1") };

            Assert.NotNull(vm.GridColumnsCollection);

            Assert.Single(vm.DeclarationsCollection);
        }
    }
}
