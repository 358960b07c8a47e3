using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.ViewModel;
using EvmeBex;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace ETRIMP_DetailCollectingApp.Tests
{
    /// <summary>
    /// The main screen's jobs in windows of their own, whose openers (ETRIMP .12 ShowSubtotal, ObraRen .4
    /// SaveBadzDataExcel, the taxable tab's .8 BatchModify) show a WPF window: each view model gets what the test hands it
    /// (as its opener would, except where a test says otherwise), then the window's command runs on the local SQLite database.
    /// </summary>
    public class ScreenJobTests : LocalScreen
    {
        private readonly DataOperate db = new DataOperate();

        private static void Run(object viewModel, string command, object parameter)
        {
            ((ICommand)viewModel.GetType().GetProperty(command).GetValue(viewModel)).Execute(parameter);
        }

        [Fact]
        public void SubtotalConfirmQueriesTheTypedPeriod() => OnUiThread(() =>
        {
            // 小计 as ShowSubtotal hands it the screen's state: not declared, the chosen period, the period list, the table
            SubtotalViewModel vm = new SubtotalViewModel
            {
                IsSB = false,
                QurreySBYM = "202403",
                ColumnsDecalre = new ObservableCollection<Entities.ColumnTemp> { new Entities.ColumnTemp { ColumnDate = "202403" } },
                TableName = "cmdy_info"
            };
            vm.Initial();
            // a listed period goes on to its format check and its sums (the month format and the summed fields are
            // hidden strings here): no placeholders
            Assert.Null(vm.ListItemSource);

            // 确定 on a period the screen does not list: every field shows the placeholder, without a query
            vm.QurreySBYM = "202404";
            Run(vm, "ConfirmCommand", null);
            Assert.False(vm.IsYMErro);
            Assert.NotNull(vm.ListItemSource);
            Assert.All(vm.ListItemSource, item => Assert.Equal(string.Empty, item.Value));
        });

        [Fact]
        public void SubStandardArchiveWritesThePeriodsRowsToTheExportFolder() => OnUiThread(() =>
        {
            // the WM edition's archive rows (ckba_info) of the chosen period, as SaveBadzDataExcel reads and hands them
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.普通报关;
            db.ExecuteSql("create table ckba_info (ckba_ID text, sb_ym text, sb_date text, ba_date text)");
            db.ExecuteSql("insert into ckba_info values ('B1','202403',null,null)");
            db.ExecuteSql("insert into ckba_info values ('B2','202403',null,null)");
            db.ExecuteSql("insert into ckba_info values ('B3','202402',null,null)");
            var rows = new ObservableCollection<DetailEntities.Selected>(new TorvoNix.DataBizLogic().GetWMhwckbaData<DetailEntities.WM.ckba_info>("202403", "01"));
            DataTable columns = new DataTable();
            columns.Columns.Add("ckba_ID");
            columns.Columns.Add("sb_ym");

            // the export folder setting, read beside the program
            string config = AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/CommonConfigs.xml";
            string dir = Path.Combine(Path.GetTempPath(), "jt010-archive-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            File.WriteAllText(config, "<RDPFilePath>" + dir + "/</RDPFilePath>");
            try
            {
                FetchRecordViewModel vm = new FetchRecordViewModel();
                vm.FetchRecordData(rows, columns, "ckba_info", "202403");
                Run(vm, "SubmitCommand", null); // 确认导出 (its export runs as a task)
                DateTime end = DateTime.Now.AddSeconds(20);
                while (!vm.FlyPanelIsOpen && DateTime.Now < end)
                    Thread.Sleep(20);

                Assert.True(vm.FlyPanelIsOpen);
                ISheet sheet;
                using (FileStream fs = File.OpenRead(vm.DataExportPathText)) sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                Assert.Equal(2, sheet.LastRowNum);
                Assert.Equal("ckba_ID", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal(new[] { "B1", "B2" }, new[] { sheet.GetRow(1).GetCell(0).StringCellValue, sheet.GetRow(2).GetCell(0).StringCellValue }.OrderBy(s => s));
            }
            finally
            {
                File.Delete(config);
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        });

        [Fact]
        public void NumberSortRenumbersThePeriodsRowsInOneBatch() => OnUiThread(() =>
        {
            // 序号整理 (BtnNOSortCommand, ETRIMP .8 SCNOSort) on the SC export table: the chosen period's rows, by their
            // in the order the serial option asks (none set here: as read), numbered from 1 in one batch whose values are
            // parameters; the other period keeps its serials
            db.ExecuteSql("create table hwcksb_info (hwcksb_ID text primary key, ID text, IEPORT_FLAG text, sb_ym text, sb_no text)");
            db.ExecuteSql("create view V_QUERY_BGD_CKD_HWCKSB_INFO as select * from hwcksb_info");
            db.ExecuteSql("insert into hwcksb_info values ('C1','1','E','202403','7')");
            db.ExecuteSql("insert into hwcksb_info values ('C2','2','E','202403','3')");
            db.ExecuteSql("insert into hwcksb_info values ('C3','3','E','202402','9')");
            DetailCollectingViewModel screen = new DetailCollectingViewModel();
            screen.AsEntity = new DetailEntities.SC.hwcksb_info();
            Pump(() => screen.DeclarationColumns.Count > 0);
            screen.ImportanceCommanCollectionItem = new Entities.ColumnTemp { ColumnDate = "202403" };

            Run(screen, "BtnNOSortCommand", null);

            DataTable table = db.GetDataSet("select hwcksb_ID, sb_no from hwcksb_info order by hwcksb_ID").Tables[0];
            Assert.Equal(new[] { "1", "2", "9" }, table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["sb_no"])).ToArray());
        });

        [Fact]
        public void BatchModifySetsTheChosenColumnOfTheTickedRows() => OnUiThread(() =>
        {
            // the batch modify window's view model (SDeclarationsMissData). Its one opener, the taxable tab's .8 BatchModify
            // (修改 with several rows ticked), shows the Modify window with ShowDialog, which the test-run WPF stand-in lacks,
            // so that path cannot run under Mono: the test hands the view model itself one row and the shown columns read
            // by the main screen's query (not the tab's rows); the changed row is written to the table of its type
            db.ExecuteSql("create table hwcksb_info (hwcksb_ID text primary key, ID text, IEPORT_FLAG text, sb_ym text, bgd_no text, cusfee decimal(18,2))");
            db.ExecuteSql("create view V_QUERY_BGD_CKD_HWCKSB_INFO as select * from hwcksb_info");
            db.ExecuteSql("insert into hwcksb_info values ('H1','1','E','202403','530120240001',12.5)");
            db.ExecuteSql("insert into hwcksb_info values ('H2','2','E','202403','530120240002',3)");
            DetailCollectingViewModel screen = new DetailCollectingViewModel();
            object radio = Activator.CreateInstance(Wpf("System.Windows.Controls.RadioButton"));
            radio.GetType().GetProperty("Content").SetValue(radio, "出口明细");
            radio.GetType().GetProperty("Tag").SetValue(radio, GlobalSystemParam.DelEntryType.HWCKSB.ToString());
            Run(screen, "CheckTableCommand", radio);
            Pump(() => screen.DeclarationColumns.Count > 0);
            screen.ImportanceCommanCollectionItem = new Entities.ColumnTemp { ColumnDate = "202403" };
            int count;
            DetailEntities.Selected ticked = screen.QueryExecute_SC(screen.InputCollection(), screen.PageSize, screen.PageCurrent, out count)
                .Cast<DetailEntities.Selected>().Single(r => ((DetailEntities.SC.hwcksb_info)r).hwcksb_ID == "H1");
            SDeclarationsMissData vm = new SDeclarationsMissData(new List<DetailEntities.Selected> { ticked }, screen.IsDeclare,
                screen.DeclarationColumns, string.Empty, ConfigType.AddCopy);

            // 修改: the column chosen from the shown columns, the value typed, OK
            vm.SelectedColumn = "cusfee";
            vm.NewValue = "99";
            object window = Activator.CreateInstance(Wpf("System.Windows.Window"));
            Run(vm, "OkCommand", window);

            Assert.Equal(true, window.GetType().GetProperty("DialogResult").GetValue(window));
            DataTable table = db.GetDataSet("select hwcksb_ID, cusfee from hwcksb_info order by hwcksb_ID").Tables[0];
            Assert.Equal(99m, Convert.ToDecimal(table.Rows[0]["cusfee"]));
            Assert.Equal(3m, Convert.ToDecimal(table.Rows[1]["cusfee"]));
        });
    }
}
