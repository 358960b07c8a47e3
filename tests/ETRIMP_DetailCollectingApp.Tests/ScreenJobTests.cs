using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.ViewModel;
using ETRIMP_IntegrationPlatWPF.Tests;
using EvmeBex;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace ETRIMP_DetailCollectingApp.Tests
{
    /// <summary>
    /// The main screen's jobs in windows of their own, whose openers (.WindowOpeners ShowSubtotal, .InputCollectionAndBadData
    /// SaveBadzDataExcel, the taxable tab's .BatchModifyImportExport BatchModify) show a WPF window: each view model gets what the test hands it
    /// (as its opener would, except where a test says otherwise), then the window's command runs on the local SQLite database.
    /// </summary>
    public class ScreenJobTests : LocalScreen
    {
        private readonly DataOperate db = new DataOperate();

        private static void Run(object viewModel, string command, object parameter)
        {
            ((ICommand)viewModel.GetType().GetProperty(command).GetValue(viewModel)).Execute(parameter);
        }

        /// <summary>a workbook of one sheet with these rows (the first: the headers), in the temp folder</summary>
        private static string Sheet(params string[][] cells)
        {
            string path = Path.Combine(Path.GetTempPath(), "jt010-import-" + Guid.NewGuid().ToString("N") + ".xls");
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("rows");
            for (int r = 0; r < cells.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < cells[r].Length; c++)
                    row.CreateCell(c).SetCellValue(cells[r][c]);
            }
            using (FileStream fs = File.Create(path)) book.Write(fs);
            return path;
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
            db.ExecuteSql("insert into ckba_info (ckba_ID, sb_ym) values ('B1','202403')");
            db.ExecuteSql("insert into ckba_info (ckba_ID, sb_ym) values ('B2','202403')");
            db.ExecuteSql("insert into ckba_info (ckba_ID, sb_ym) values ('B3','202402')");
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
        public void SubStandardArchiveExportsAgainAfterAFailedExport() => OnUiThread(() =>
        {
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.普通报关;
            db.ExecuteSql("insert into ckba_info (ckba_ID, sb_ym) values ('B1','202403')");
            var rows = new ObservableCollection<DetailEntities.Selected>(new TorvoNix.DataBizLogic().GetWMhwckbaData<DetailEntities.WM.ckba_info>("202403", "01"));
            DataTable columns = new DataTable();
            columns.Columns.Add("ckba_ID");
            string config = AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/CommonConfigs.xml";
            string dir = Path.Combine(Path.GetTempPath(), "jt010-archive-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            File.WriteAllText(config, "<RDPFilePath>" + dir + "/</RDPFilePath>");
            try
            {
                // a month that is not yyyyMM: that export fails
                FetchRecordViewModel vm = new FetchRecordViewModel();
                vm.FetchRecordData(rows, columns, "ckba_info", "2024");
                Run(vm, "SubmitCommand", null);
                Thread.Sleep(2000);

                // 确认导出 again with the month right
                vm.FetchRecordData(rows, columns, "ckba_info", "202403");
                Run(vm, "SubmitCommand", null);
                DateTime end = DateTime.Now.AddSeconds(20);
                while (!vm.FlyPanelIsOpen && DateTime.Now < end)
                    Thread.Sleep(20);
                Assert.True(vm.FlyPanelIsOpen);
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
            // 序号整理 (BtnNOSortCommand, .RefreshAndCommands SCNOSort) on the SC export table: the chosen period's rows, by their
            // in the order the serial option asks (none set here: as read), numbered from 1 in one batch whose values are
            // parameters; the other period keeps its serials
            db.ExecuteSql("insert into hwcksb_info (hwcksb_ID, ID, IEPORT_FLAG, sb_ym, sb_no) values ('C1','1','E','202403','7')");
            db.ExecuteSql("insert into hwcksb_info (hwcksb_ID, ID, IEPORT_FLAG, sb_ym, sb_no) values ('C2','2','E','202403','3')");
            db.ExecuteSql("insert into hwcksb_info (hwcksb_ID, ID, IEPORT_FLAG, sb_ym, sb_no) values ('C3','3','E','202402','9')");
            DetailCollectingViewModel screen = new DetailCollectingViewModel();
            screen.AsEntity = new DetailEntities.SC.hwcksb_info();
            Pump(() => screen.DeclarationColumns.Count > 0);
            screen.ImportanceCommanCollectionItem = new Entities.ColumnTemp { ColumnDate = "202403" };

            Run(screen, "BtnNOSortCommand", null);

            DataTable table = db.GetDataSet("select hwcksb_ID, sb_no from hwcksb_info order by hwcksb_ID").Tables[0];
            Assert.Equal(new[] { "1", "2", "9" }, table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["sb_no"])).ToArray());
        });

        [Fact]
        public void RevokeRefusesAFinishedPeriod() => OnUiThread(() =>
        {
            DetailCollectingViewModel screen = new DetailCollectingViewModel();
            Run(screen, "CheckTableCommand", Radio("出口明细", GlobalSystemParam.DelEntryType.HWCKSB.ToString()));
            Pump(() => screen.DeclarationColumns.Count > 0);
            // a period of cmdy_info's whose filing state (Export_Detail_Declaration) is 完成, with a row of the chosen table
            db.ExecuteSql("insert into cmdy_info (cmdy_ID, sb_ym) values ('D1','202403')");
            db.ExecuteSql("insert into Export_Detail_Declaration (ID, sb_ym, sb_pc, declaration_state) values ('E1','202403','','完成')");
            db.ExecuteSql("insert into hwcksb_info (hwcksb_ID, ID, IEPORT_FLAG, sb_ym) values ('H1','1','E','202403')");
            // the period list (GetDacalreList), whose last step, restoring the chosen period through
            // Dispatcher.BeginInvoke(Delegate, object[]), Mono's WindowsBase does not implement: the period is chosen and
            // its rows listed as the screen does
            Assert.Throws<NotImplementedException>(() => screen.GetDacalreList(screen.IsDeclare));
            screen.ImportanceCommanCollectionItem = screen.ColumnsDecalre.Single();
            int count;
            foreach (DetailEntities.Selected row in screen.QueryExecute_SC(screen.InputCollection(), screen.PageSize, screen.PageCurrent, out count))
                screen.DeclarationsCollection.Add(row);

            // 撤回明细单号 (DataCancellationCommand, .TabSwitchAndRevoke ExCutRevokeBtn) refuses it with its notice
            Assert.Equal(new[] { "仅有外贸总署可以进行撤回操作" }, MessageBoxes.ShownDuring(() => Run(screen, "DataCancellationCommand", null)));
        });

        [Fact]
        public void TaxableTabImportWritesTheSheetToTheTabsTable() => OnUiThread(() =>
        {
            string path = Sheet(new[] { "ysxmbh", "sb_ym", "yb_hl" }, new[] { "YS01", "202403", "7.1" });
            DetailCollectingViewModel screen = new DetailCollectingViewModel();
            TaxableServicesViewModel tab = screen.TaxableServicesViewModel;
            Run(tab, "CheckTableCommand", Radio("hkys_info", "SC.hkys_info"));
            // 导入 (BtnImportCommand, .BatchModifyImportExport Import) shows the Import window with its ImportBack: the file is typed, 导入 runs
            // the import worker (ImportViewModel.ImportWorker worker_DoWork), 确定 closes the window
            ImportViewModel import = null;
            EventInfo showing = Wpf("System.Windows.Window").GetEvent("Showing");
            EventHandler user = (window, e) =>
            {
                import = (ImportViewModel)window.GetType().GetProperty("DataContext").GetValue(window);
                import.FilePath = path;
                Run(import, "DataImportCommand", null);
                Pump(() => import.FlyImportResultIsOpen || !string.IsNullOrEmpty(import.ErrowText));
                Run(import, "ResultCommandClose", window);
            };
            showing.AddEventHandler(null, user);
            try
            {
                // the tab's reload after the import goes through Dispatcher.BeginInvoke(Delegate, object[]) (not in Mono)
                Assert.Throws<NotImplementedException>(() => Run(tab, "BtnImportCommand", null));
            }
            finally
            {
                showing.RemoveEventHandler(null, user);
                File.Delete(path);
            }

            Assert.IsType<ImportBack>(import);
            Assert.Equal(string.Empty, import.ErrowText ?? string.Empty);
            DataRow written = db.GetDataSet("select hkys_ID, ysxmbh, yb_hl from hkys_info").Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("YS01", written["ysxmbh"]);
            Assert.Equal(7.1m, Convert.ToDecimal(written["yb_hl"]));
            Assert.Equal(32, written["hkys_ID"].ToString().Length);
        });

        [Fact]
        public void FieldMapHoldsTheTablesTheChoiceOffers()
        {
            // 导出 (.WindowOpeners ShowExport) and 不达标存档 (.InputCollectionAndBadData SaveBadzDataExcel) start by looking the chosen table up in its
            // edition's section of the field map (037 EntityInfo.xml, loaded as the screen's GetTableFields loads it); their
            // windows cannot be made from the test-run stand-ins, so that lookup is run here: the SC choice's tshz_fb and
            // jljg_info (entities of no fields) and the WM choice's SC shyd_fk
            TalviFen.BizXMLLogic map = new TalviFen.BizXMLLogic();
            foreach (var choice in new[] { Tuple.Create(CommonEnum.DeclareSystemType.报关, "tshz_fb", 0),
                Tuple.Create(CommonEnum.DeclareSystemType.报关, "jljg_info", 0), Tuple.Create(CommonEnum.DeclareSystemType.普通报关, "shyd_fk", 58) })
            {
                GlobalSystemParam.CurrentSBVersionType = choice.Item1;
                Assert.Equal(choice.Item3, map.GetEntityColums(map.GetEntityProperty(), choice.Item2).Count);
            }
        }

        /// <summary>
        /// 导入 into the table its radio chooses: .SearchAndImport ImportCom, which Mono cannot compile (its reload calls
        /// Dispatcher.Invoke(Action), which Mono's WindowsBase lacks), so the Import window is made and handed what ImportCom
        /// hands it; the file is chosen, 导入 runs the worker (.ImportWorker worker_DoWork) and its result's 确定 closes the window
        /// </summary>
        private static void ImportThroughTheWindow(string caption, string tag, string path)
        {
            DetailCollectingViewModel screen = new DetailCollectingViewModel();
            Run(screen, "CheckTableCommand", Radio(caption, tag));
            // past hwcksb_info, the posted ApplyEntity stops under Mono in .SettingAndQuery Query once the grid's columns stand (its
            // button setup compares by DependencyObject.Equals, not in Mono's WindowsBase, whose error box the stand-ins lack)
            try { Pump(() => screen.DeclarationColumns.Count > 0); } catch (TargetInvocationException e) when (e.InnerException is TypeLoadException) { }

            MissingMethodException missing = Assert.Throws<MissingMethodException>(() => Run(screen, "BtnImportCommand", null));
            Assert.Contains("Dispatcher.Invoke", missing.Message);
            object window = Activator.CreateInstance(typeof(DetailCollectingViewModel).Assembly.GetType("ETRIMP_DetailCollectingApp.Import", true));
            ImportViewModel vm = (ImportViewModel)window.GetType().GetProperty("DataContext").GetValue(window);
            vm.IsDeclare = screen.IsDeclare;
            vm.EntityName = screen.AsEntity.GetType().Name;
            vm.FilePath = path;
            try
            {
                Run(vm, "DataImportCommand", null);
                Pump(() => vm.FlyImportResultIsOpen || !string.IsNullOrEmpty(vm.ErrowText));
            }
            finally
            {
                File.Delete(path);
            }
            Assert.Equal(string.Empty, vm.ErrowText ?? string.Empty);
            Run(vm, "ResultCommandClose", window);
            Assert.Equal(true, window.GetType().GetProperty("DialogResult").GetValue(window));
        }

        [Fact]
        public void ImportWindowWritesTheSheetsRowsToTheChosenTable() => OnUiThread(() =>
        {
            // a small sheet whose headers name columns of the chosen table (出口明细, hwcksb_info)
            string path = Sheet(new[] { "bgd_no", "sb_ym", "cusfee" }, new[] { "530120240001", "202403", "12.5" }, new[] { "530120240002", "202403", "3" });
            ImportThroughTheWindow("出口明细", GlobalSystemParam.DelEntryType.HWCKSB.ToString(), path);

            DataTable table = db.GetDataSet("select hwcksb_ID, bgd_no, sb_ym, cusfee from hwcksb_info order by bgd_no").Tables[0];
            Assert.Equal(new[] { "530120240001", "530120240002" }, table.Rows.Cast<DataRow>().Select(r => r["bgd_no"].ToString()).ToArray());
            Assert.Equal(12.5m, Convert.ToDecimal(table.Rows[0]["cusfee"]));
            Assert.All(table.Rows.Cast<DataRow>(), r => Assert.Equal(32, r["hwcksb_ID"].ToString().Length));
        });

        [Fact]
        public void ImportWindowWritesTheSheetsRowsToAKeylessTable() => OnUiThread(() =>
        {
            // 进料加工 (jljg_info): its entity has no key, so the field map has none to generate
            string path = Sheet(new[] { "sb_ym" }, new[] { "202403" }, new[] { "202404" });
            ImportThroughTheWindow("进料加工", GlobalSystemParam.DelEntryType.JLJG.ToString(), path);

            DataTable table = db.GetDataSet("select sb_ym from jljg_info order by sb_ym").Tables[0];
            Assert.Equal(new[] { "202403", "202404" }, table.Rows.Cast<DataRow>().Select(r => r["sb_ym"].ToString()).ToArray());
        });

        [Fact]
        public void BatchModifySetsTheChosenColumnOfTheTickedRows() => OnUiThread(() =>
        {
            // the batch modify window's view model (SDeclarationsMissData), whose one opener is the taxable tab's .BatchModifyImportExport
            // BatchModify (修改 with several rows ticked): the test hands the view model itself one row and the shown columns
            // read by the main screen's query (not the tab's rows); the changed row is written to the table of its type
            db.ExecuteSql("insert into hwcksb_info (hwcksb_ID, ID, IEPORT_FLAG, sb_ym, bgd_no, cusfee) values ('H1','1','E','202403','530120240001',12.5)");
            db.ExecuteSql("insert into hwcksb_info (hwcksb_ID, ID, IEPORT_FLAG, sb_ym, bgd_no, cusfee) values ('H2','2','E','202403','530120240002',3)");
            DetailCollectingViewModel screen = new DetailCollectingViewModel();
            object radio = Radio("出口明细", GlobalSystemParam.DelEntryType.HWCKSB.ToString());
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
