using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.ViewModel;
using EvmeBex;
using Xunit;

namespace ETRIMP_DetailCollectingApp.Tests
{
    /// <summary>
    /// The main screen's table choice (DetailCollectingViewModel.CheckTableCommand, as a table's radio button runs
    /// it) on the local SQLite database of the SC edition (报关): the chosen entity becomes AsEntity, whose setter
    /// posts ApplyEntity, and the table's columns and rows come from the database.
    /// </summary>
    public class TableChoiceTests : LocalScreen
    {
        public TableChoiceTests()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("insert into hwcksb_info (hwcksb_ID, ID, IEPORT_FLAG, sb_ym, bgd_no, cusfee) values ('H1','1','E','202403','530120240001',12.5)");
            db.ExecuteSql("insert into hwcksb_info (hwcksb_ID, ID, IEPORT_FLAG, sb_ym, bgd_no, cusfee) values ('H2','2','E','202403','530120240002',3)");
        }

        [Fact]
        public void ChosenTableLoadsItsColumnsAndRows() => OnUiThread(() =>
        {
            DetailCollectingViewModel vm = new DetailCollectingViewModel();
            Assert.Empty(vm.TableNameMap); // the map's names are hidden strings: no table to list here

            // a table's radio button: its caption, and its LoadView name as Tag
            object radio = Radio("出口明细", GlobalSystemParam.DelEntryType.HWCKSB.ToString());
            ((ICommand)typeof(DetailCollectingViewModel).GetProperty("CheckTableCommand").GetValue(vm)).Execute(radio);

            Assert.IsType<DetailEntities.SC.hwcksb_info>(vm.AsEntity);
            Pump(() => vm.DeclarationColumns.Count > 0);
            // .SettingAndQuery Query's search items: the fields the field map's attribute groups name (GetTableFields)
            Assert.Equal(new[] { "bgd_no", "sb_no" }, vm.SearchItemDataSouce);
            Assert.Contains("cusfee", vm.DeclarationColumns.Keys);
            ICollection gridColumns = (ICollection)typeof(DetailCollectingViewModel).GetProperty("GridColumnsCollection").GetValue(vm);
            Assert.Equal(vm.DeclarationColumns.Count + 1, gridColumns.Count); // the tick column first

            // the period chosen in the left list (its rows are loaded on the UI thread; Mono's dispatcher lacks the call)
            vm.ImportanceCommanCollectionItem = new Entities.ColumnTemp { ColumnDate = "202403" };
            int count;
            var rows = vm.QueryExecute_SC(vm.InputCollection(), vm.PageSize, vm.PageCurrent, out count);
            Assert.Equal(2, count);
            Assert.Equal(12.5m, ((DetailEntities.SC.hwcksb_info)rows[0]).cusfee);
        });

        [Fact]
        public void EverySCTableChoiceReadsItsView() => OnUiThread(() =>
        {
            // the SC edition's other table choices (their radios' Tags, .LoadView LoadView), each with a row of the period in
            // its table: the list's query (.SCQueryAndDelete QueryExecute_SC) reads it through the table's view
            string[] tables = { "cysm_info", "cmdy_info", "cksh_info", "bnsh_info", "tshz_info", "nsb_info", "tshz_fb", "tszl_sb", "hwck_ba", "jljg_info", "shyd_fk" };
            object[] tags = { GlobalSystemParam.DelEntryType.CYSM, GlobalSystemParam.BaseType.GoodsDetail_Base, GlobalSystemParam.DelEntryType.CKSB,
                GlobalSystemParam.DelEntryType.BNSH, GlobalSystemParam.DelEntryType.TSHZ, GlobalSystemParam.DelEntryType.NSB, GlobalSystemParam.BaseType.TSHZ_FB,
                GlobalSystemParam.DelEntryType.TSZL, GlobalSystemParam.DelEntryType.HWCKBA, GlobalSystemParam.DelEntryType.JLJG, GlobalSystemParam.DelEntryType.SHYDFK };
            DataOperate db = new DataOperate();
            DetailCollectingViewModel vm = new DetailCollectingViewModel();
            for (int i = 0; i < tables.Length; i++)
            {
                db.ExecuteSql("insert into " + tables[i] + " (sb_ym) values ('202403')");
                ((ICommand)typeof(DetailCollectingViewModel).GetProperty("CheckTableCommand").GetValue(vm)).Execute(Radio(tables[i], tags[i].ToString()));
                Assert.Equal(tables[i], vm.AsEntity.GetType().Name);
                // its posted ApplyEntity stops under Mono in .SettingAndQuery Query, before its query: the button setup compares the
                // number filter by DependencyObject.Equals (not in Mono's WindowsBase), whose error box the stand-ins lack
                try { Pump(() => true); } catch (System.Reflection.TargetInvocationException e) when (e.InnerException is TypeLoadException) { }
                vm.ImportanceCommanCollectionItem = new Entities.ColumnTemp { ColumnDate = "202403" };
                int count;
                vm.QueryExecute_SC(vm.InputCollection(), vm.PageSize, vm.PageCurrent, out count);
                Assert.Equal(1, count);
            }
        });

        [Fact]
        public void ATableChosenAgainAfterAnotherGetsItsColumnsBack() => OnUiThread(() =>
        {
            DetailCollectingViewModel vm = new DetailCollectingViewModel();
            object exportDetail = new DetailEntities.SC.hwcksb_info();
            vm.AsEntity = exportDetail;
            Pump(() => vm.DeclarationColumns.ContainsKey("cusfee"));
            // another table, then the first one again: each posts its ApplyEntity (which stops under Mono in .SettingAndQuery
            // Query once the columns stand, as in EverySCTableChoiceReadsItsView)
            vm.AsEntity = new DetailEntities.SC.jljg_info();
            try { Pump(() => !vm.DeclarationColumns.ContainsKey("cusfee")); } catch (System.Reflection.TargetInvocationException e) when (e.InnerException is TypeLoadException) { }
            Assert.DoesNotContain("cusfee", vm.DeclarationColumns.Keys);
            vm.AsEntity = exportDetail;
            try { Pump(() => vm.DeclarationColumns.ContainsKey("cusfee")); } catch (System.Reflection.TargetInvocationException e) when (e.InnerException is TypeLoadException) { }

            Assert.Contains("cusfee", vm.DeclarationColumns.Keys);
        });

        [Fact]
        public void ReadingTheDeclarationTabsColumnsKeepsItsRows() => OnUiThread(() =>
        {
            // the 统计表申报 tab's view model, as the screen makes it; its rows as its query sets them (.Gaps RestoreScrollChangedAfterQuery)
            DBTSViewModel tab = new DetailCollectingViewModel().DBTSViewModel;
            tab.DeclarationsCollection = new System.Collections.ObjectModel.ObservableCollection<DetailEntities.Selected> { new DetailEntities.WM.dbts_info() };
            // the grid's binding reads the columns
            Assert.NotEmpty(tab.GridColumnsCollection);

            Assert.Single(tab.DeclarationsCollection);
        });

        [Fact]
        public void NumberSearchTakesTheTypedNumberAsAValue() => OnUiThread(() =>
        {
            DetailCollectingViewModel vm = new DetailCollectingViewModel();
            object radio = Radio("出口明细", GlobalSystemParam.DelEntryType.HWCKSB.ToString());
            ((ICommand)typeof(DetailCollectingViewModel).GetProperty("CheckTableCommand").GetValue(vm)).Execute(radio);
            Pump(() => vm.DeclarationColumns.Count > 0);
            ICommand search = (ICommand)typeof(DetailCollectingViewModel).GetProperty("btnBgdQuery_Click").GetValue(vm);
            ICommand emptyFilters = (ICommand)typeof(DetailCollectingViewModel).GetProperty("EmptyFilter_OnMouseLeftButtonDown").GetValue(vm);
            int count;

            // the search (.DeductAndNumberQuery QueryByBgdNo): its filter is shown, and its condition read as the background query reads it
            vm.QueryBgdNo = "0002";
            search.Execute(null);
            Assert.EndsWith(" = 0002", vm.ListBoxItems.Single().ShowText);
            var rows = vm.QueryExecute_SC(vm.InputCollection(), vm.PageSize, vm.PageCurrent, out count);
            Assert.Equal(1, count);
            Assert.Equal("530120240002", ((DetailEntities.SC.hwcksb_info)rows[0]).bgd_no);
            // a query again (refresh; paging likewise) keeps the number's filter
            vm.BtnRefreshCommand.Execute(null);
            vm.QueryExecute_SC(vm.InputCollection(), vm.PageSize, vm.PageCurrent, out count);
            Assert.Equal(1, count);

            // emptying the filters takes the number's condition away (Mono's DependencyObject cannot compare the filter
            // items, so the search is not repeated over its own filter here)
            emptyFilters.Execute(null);
            vm.ImportanceCommanCollectionItem = new Entities.ColumnTemp { ColumnDate = "202403" }; // the rows of the chosen period again
            vm.QueryExecute_SC(vm.InputCollection(), vm.PageSize, vm.PageCurrent, out count);
            Assert.Equal(2, count);

            vm.QueryBgdNo = "' or '1'='1";
            search.Execute(null);
            vm.QueryExecute_SC(vm.InputCollection(), vm.PageSize, vm.PageCurrent, out count);
            Assert.Equal(0, count);
        });

        [Fact]
        public void PrecalculationKeepsTheNumberFilterAfterTheGridsQuery() => OnUiThread(() =>
        {
            DetailCollectingViewModel vm = new DetailCollectingViewModel();
            vm.AsEntity = new DetailEntities.SC.hwcksb_info();
            Pump(() => vm.DeclarationColumns.Count > 0);
            vm.ImportanceCommanCollectionItem = new Entities.ColumnTemp { ColumnDate = "202403" };
            vm.QueryBgdNo = "0002";
            ((ICommand)typeof(DetailCollectingViewModel).GetProperty("btnBgdQuery_Click").GetValue(vm)).Execute(null);
            int count;
            vm.QueryExecute_SC(vm.InputCollection(), vm.PageSize, vm.PageCurrent, out count); // the grid's query, as it reads the condition

            // 预计算 (DoCalculation) counts the rows the number finds, not the period's
            vm.BtnDoCalculationCommand.Execute(null);
            Assert.Equal("1", vm.ShowDataCurrentNum);
        });
    }
}
