/*
 * Drives the detail-collection dialogs' view models the way their openers do and checks what their
 * OK writes to the local SQLite database. Each test sets the edition with Edition, which also
 * builds the main screen's view model, then opens a dialog with Open (main-screen path: window,
 * empty key, Initial) or OpenFromTaxableTab (the taxable tab's three static calls, found by
 * reflection). It fills DataEntity, runs OK, and reads the table back through DataOperate, usually
 * asserting exactly one row with the typed values. Other tests cover exchange-rate conversion on
 * leaving a currency box, a repeated duplicate warning, saving from a chosen row, and continued
 * entry.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Input;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.ViewModel;
using EvmeBex;
using Xunit;

namespace ETRIMP_DetailCollectingApp.Tests
{
    /// <summary>
    /// The add/modify dialogs of the main screen (opened by its modify, Gaps ModifyChosenRow / OpenDialog: an empty key, a
    /// new row, and its window, then Initial) and of the taxable-services tab (joined as its opener
    /// TaxableServicesViewModel.DetailModifyOrAddHandler DetailModifyOrAddHandler joins them: no chosen row's LastKeyValue, BindParameter(IsDeclare),
    /// InitData, SetWindow): the fields bound to the view model take the typed values, and the dialog's OK (OkCommand:
    /// Submit, as AddUpdBaseVM or the dialog itself declares it) writes the row to the local SQLite database.
    /// </summary>
    public class DialogSaveTests : LocalScreen
    {
        /// <summary>
        /// Seeds rows with ExecuteSql and reads the dialogs' writes back with GetDataSet from the
        /// same local database.
        /// </summary>
        private readonly DataOperate db = new DataOperate();

        /// <summary>the main screen (its view model is the one the dialogs refresh), then the dialog as its opener joins it</summary>
        private static T Open<T>(T dialog) where T : AddUpdBaseVM
        {
            // The window is made by type name through Wpf and set through reflection, and it is in
            // place before Initial runs.
            typeof(AddUpdBaseVM).GetProperty("ThisWin").SetValue(dialog, Activator.CreateInstance(Wpf("System.Windows.Window")));
            // An empty key is how the main screen opens a dialog for a new row.
            dialog.KeyValue = string.Empty;
            // Initial runs only after the window and the key are set.
            dialog.Initial();
            return dialog;
        }

        /// <summary>the taxable tab's opener's calls onto the dialog (TaxableServicesViewModel.DetailModifyOrAddHandler, with no row chosen)</summary>
        private static T OpenFromTaxableTab<T>(T dialog, bool isDeclare) where T : AddUpdBaseVM
        {
            // The type is looked up with throwOnError true, so a missing class fails here instead
            // of returning null.
            Type calls = typeof(TaxableServicesViewModel).Assembly.GetType("ETRIMP_DetailCollectingApp.ViewModel.TaxableServicesDialogCalls", true);
            // BindParameter, InitData and SetWindow are static and non-public, so they are looked
            // up with these flags.
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
            // The three calls run in the opener's order: parameters, data, then window.
            calls.GetMethod("BindParameter", flags).Invoke(null, new object[] { dialog, isDeclare });
            calls.GetMethod("InitData", flags).Invoke(null, new object[] { dialog });
            calls.GetMethod("SetWindow", flags).Invoke(null, new object[] { dialog, Activator.CreateInstance(Wpf("System.Windows.Window")) });
            return dialog;
        }

        /// <summary>
        /// OkCommand is found on the dialog's runtime type, because it may be declared on
        /// AddUpdBaseVM or on the dialog itself; it is executed with no parameter.
        /// </summary>
        private static void Ok(object dialog)
        {
            ((ICommand)dialog.GetType().GetProperty("OkCommand").GetValue(dialog)).Execute(null);
        }

        /// <summary>a code box left (its LostFocus, which the dialog's XAML hands to LostFocusCommond), with the code its binding wrote</summary>
        private static void LeaveCodeBox(object dialog, string name, string code)
        {
            // The code is written into the entity first, as the box's binding would have done
            // before the box loses focus.
            object entity = dialog.GetType().GetProperty("DataEntity").GetValue(dialog);
            entity.GetType().GetProperty(name).SetValue(entity, code);
            // The box is named after the entity property and holds the same code, so the handler
            // sees the sender the dialog's XAML would pass.
            System.Windows.DependencyObject box = (System.Windows.DependencyObject)Activator.CreateInstance(Type.GetType("ElraDor.ResourceDic.Combobox.DefinedComboBox, ElraDor", true));
            box.GetType().GetProperty("Name").SetValue(box, name);
            box.GetType().GetProperty("Text").SetValue(box, code);
            // The event arguments are made by name from PresentationCore and passed with the box
            // in an ExCommandParameter.
            EventArgs lostFocus = (EventArgs)Activator.CreateInstance(Type.GetType("System.Windows.RoutedEventArgs, PresentationCore", true));
            ((ICommand)dialog.GetType().GetProperty("LostFocusCommond").GetValue(dialog)).Execute(new ElraDor.Interactivity.ExCommandParameter { Sender = box, EventArgs = lostFocus });
        }

        /// <summary>
        /// Asserts exactly one row, so a save that writes a duplicate also fails the test.
        /// </summary>
        private DataRow OnlyRow(string table)
        {
            DataTable rows = db.GetDataSet("select * from " + table).Tables[0];
            Assert.Equal(1, rows.Rows.Count);
            return rows.Rows[0];
        }

        /// <summary>
        /// Sets the edition the dialogs branch on, empties the commodity-code data the screen
        /// reads, then builds the main screen's view model, which is not kept.
        /// </summary>
        private void Edition(CommonEnum.DeclareSystemType edition)
        {
            GlobalSystemParam.CurrentSBVersionType = edition;
            // what the start's worker loads from the (here empty) commodity-code table (App.xaml.cs)
            GlobalSystemParam.DTCmcodeInfo = new DataTable();
            GlobalSystemParam.CollectionCmcodeInfo = new System.Collections.Generic.List<Entities.CommodityCode>();
            new DetailCollectingViewModel();
        }

        [Fact]
        public void FobDifferenceDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            // 报关 edition: the SC tables, as against the 普通报关 WM ones.
            Edition(CommonEnum.DeclareSystemType.报关);
            AddUpdCysmViewModel vm = Open(new AddUpdCysmViewModel());
            vm.DataEntity.bgd_no = "530120240000000001";
            vm.DataEntity.inv_no = "INV-7";
            vm.DataEntity.cy_amt = 200m;
            Ok(vm);

            DataRow row = OnlyRow("sc_cysm_info");
            // The key the save put into DataEntity is the key stored, so the row was written under
            // the dialog's own key.
            Assert.Equal(vm.DataEntity.cysm_ID, row["cysm_ID"]);
            Assert.Equal("INV-7", row["inv_no"]);
            Assert.Equal(200m, Convert.ToDecimal(row["cy_amt"]));
            Assert.Equal("0", row["sb_flag"]); // not this period's declaration
        });

        [Fact]
        public void FobDifferenceDialogSavesAPlanNumberOfTheElectronicListType() => OnUiThread(() =>
        {
            // 保存 (the check, then the submit) of a plan number whose 19th character is 2 and 20th-21st are 10 (电子记录清单),
            // listed among the month's declarations, with matching amount and ratio
            Edition(CommonEnum.DeclareSystemType.报关);
            AddUpdCysmViewModel vm = Open(new AddUpdCysmViewModel());
            // Set before saving; SaveCommand runs the check and then the submit.
            vm.IsSubmitSync = true;
            vm.DataEntity.bgd_no = "530120240000000000210";
            // Lists the plan number among the declarations of the dialog's own month, read from
            // DataEntity.sb_ym.
            db.ExecuteSql("insert into sc_bgd_info (bgd_no, sb_ym) values ('530120240000000000210', '" + vm.DataEntity.sb_ym + "')");
            // The figures agree: 1000 − 800 = 200, and 200 over 800 is 25 percent.
            vm.DataEntity.b_rmb_amt = 1000m;
            vm.DataEntity.i_rmb_amt = 800m;
            vm.DataEntity.cy_amt = 200m;
            vm.DataEntity.cy_bl = 25m;
            vm.SaveCommand.Execute(null);

            // The check leaves DataGridOneItemsSource empty and the single saved row carries the
            // plan number.
            Assert.Empty(vm.DataGridOneItemsSource);
            Assert.Equal("530120240000000000210", OnlyRow("sc_cysm_info")["bgd_no"]);
        });

        [Fact]
        public void ScCommodityAdjustDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            AddUpdSCCmdyInfoViewModel vm = Open(new AddUpdSCCmdyInfoViewModel());
            // Only the number and the adjusted rate are typed; the row is still expected to be
            // saved with them.
            vm.DataEntity.bgd_no = "530120240000000002";
            vm.DataEntity.tz_tsl = 13m;
            Ok(vm);

            DataRow row = OnlyRow("wft_cmdy_info");
            Assert.Equal("530120240000000002", row["bgd_no"]);
            Assert.Equal(13m, Convert.ToDecimal(row["tz_tsl"]));
        });

        [Fact]
        public void ScReceiptDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            AddUpdSCCkshInfoViewModel vm = Open(new AddUpdSCCkshInfoViewModel());
            vm.DataEntity.inv_no = "INV-8";
            vm.DataEntity.yb_amt = 88m;
            Ok(vm);

            DataRow row = OnlyRow("cksh_info");
            Assert.Equal("INV-8", row["inv_no"]);
            Assert.Equal(88m, Convert.ToDecimal(row["yb_amt"]));
        });

        [Fact]
        public void ScReceiptDialogConvertsTheSettlementAtItsMonthsRate() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            // The base rate is 700, March's is 705 and April's is 710, so the result shows which
            // rate was taken.
            db.ExecuteSql("insert into sys_bicode (bicode, biname, bot_hl) values ('USD','美元',700)");
            db.ExecuteSql("insert into sys_bicode_hl (jxs_date, bicode, hl) values ('202403','USD',705)");
            db.ExecuteSql("insert into sys_bicode_hl (jxs_date, bicode, hl) values ('202404','USD',710)");
            AddUpdSCCkshInfoViewModel vm = Open(new AddUpdSCCkshInfoViewModel());
            // The dates and the amount are set before leaving the currency box, since the
            // conversion runs on that LostFocus.
            vm.TextJxsDate = new DateTime(2024, 3, 10);
            vm.TextShDate = new DateTime(2024, 4, 20);
            vm.DataEntity.sh_yb_amt = 100m;
            LeaveCodeBox(vm, "sh_bicode", "USD");

            // The April receipt date selects 710, neither March's 705 nor the base 700; 100 at 710
            // per hundred gives 710.
            Assert.Equal(710m, vm.DataEntity.sh_yb_hl);
            Assert.Equal(710m, vm.DataEntity.sh_rmb_amt);
        });

        [Fact]
        public void TwoRowsSavedInOnePeriodAreListedAsTwo() => OnUiThread(() =>
        {
            // two receipts saved by the SC receipt dialog into cksh_info, whose SC list (.SCQueryAndDelete QueryExecute_SC) groups
            // by ID, IEPORT_FLAG (the dialog writes neither), then listed by the screen for their period
            Edition(CommonEnum.DeclareSystemType.报关);
            // Each loop opens a fresh dialog, so the two receipts are separate saves; the period
            // of the last one is kept for the query.
            string period = null;
            foreach (string invoice in new[] { "INV-1", "INV-2" })
            {
                AddUpdSCCkshInfoViewModel vm = Open(new AddUpdSCCkshInfoViewModel());
                vm.DataEntity.inv_no = invoice;
                Ok(vm);
                period = vm.DataEntity.sb_ym;
            }
            DetailCollectingViewModel screen = new DetailCollectingViewModel();
            ((ICommand)typeof(DetailCollectingViewModel).GetProperty("CheckTableCommand").GetValue(screen)).Execute(Radio("出口收汇", GlobalSystemParam.DelEntryType.CKSB.ToString()));
            // A TypeLoadException raised while pumping, wrapped by reflection, is let pass so that
            // the query below still runs.
            try { Pump(() => true); } catch (System.Reflection.TargetInvocationException e) when (e.InnerException is TypeLoadException) { }
            // Sets the screen's period to the month the dialogs saved under.
            screen.ImportanceCommanCollectionItem = new Entities.ColumnTemp { ColumnDate = period };
            int count;
            // The count out parameter is the number of rows listed, so 2 means neither receipt was
            // merged into the other.
            screen.QueryExecute_SC(screen.InputCollection(), screen.PageSize, screen.PageCurrent, out count);
            Assert.Equal(2, count);
        });

        [Fact]
        public void ScNoReceiptDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            AddUpdSCBnshInfoViewModel vm = Open(new AddUpdSCBnshInfoViewModel());
            vm.DataEntity.inv_no = "INV-9";
            vm.DataEntity.wsh_yb_amt = 9m;
            Ok(vm);

            DataRow row = OnlyRow("bnsh_info");
            Assert.Equal("INV-9", row["inv_no"]);
            Assert.Equal(9m, Convert.ToDecimal(row["wsh_yb_amt"]));
        });

        [Fact]
        public void WmReceiptDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            // 普通报关 edition: this dialog writes the WM receipt table.
            Edition(CommonEnum.DeclareSystemType.普通报关);
            AddUpdCkshInfoViewModel vm = Open(new AddUpdCkshInfoViewModel());
            vm.DataEntity.inv_no = "INV-10";
            vm.DataEntity.fh_user = "payer";
            Ok(vm);

            DataRow row = OnlyRow("wm_ck_ybjob_Cksh_Ky");
            Assert.Equal("INV-10", row["inv_no"]);
            Assert.Equal("payer", row["fh_user"]);
        });

        [Fact]
        public void WmReceiptDialogConvertsAtTheRateOfTheNewCurrency() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            // USD at 700 and EUR at 780, both with no monthly rates.
            db.ExecuteSql("insert into sys_bicode (bicode, biname, bot_hl) values ('USD','美元',700)");
            db.ExecuteSql("insert into sys_bicode (bicode, biname, bot_hl) values ('EUR','欧元',780)");
            AddUpdCkshInfoViewModel vm = Open(new AddUpdCkshInfoViewModel());
            vm.DataEntity.yb_amt = 100m;
            // Leaving the box twice, first with USD then with EUR, checks that the rate follows
            // the last currency.
            LeaveCodeBox(vm, "bicode", "USD");
            LeaveCodeBox(vm, "bicode", "EUR");

            // EUR's 780 replaced USD's 700; 100 at 780 per hundred gives 780.
            Assert.Equal(780m, vm.DataEntity.yb_hl);
            Assert.Equal(780m, vm.DataEntity.rmb_amt);
        });

        [Fact]
        public void WmNoReceiptDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            AddUpdBnshInfoViewModel vm = Open(new AddUpdBnshInfoViewModel());
            vm.DataEntity.inv_no = "INV-11";
            vm.DataEntity.ht_no = "HT-1";
            Ok(vm);

            DataRow row = OnlyRow("bnsh_info");
            Assert.Equal("INV-11", row["inv_no"]);
            Assert.Equal("HT-1", row["ht_no"]);
        });

        [Fact]
        public void GoodsConfirmationDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            // The dialog is expected to write batch and amount to hdqk_info.
            AddUpdDocumentConfirmationViewModel vm = Open(new AddUpdDocumentConfirmationViewModel());
            vm.DataEntity.sb_pc = "03";
            vm.DataEntity.ts_amt = 30m;
            Ok(vm);

            DataRow row = OnlyRow("hdqk_info");
            Assert.Equal("03", row["sb_pc"]);
            Assert.Equal(30m, Convert.ToDecimal(row["ts_amt"]));
        });

        [Fact]
        public void SituationNoteDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            // The note dialog is opened from the main screen; its row goes to qksm_info.
            InsertQksmViewModel vm = Open(new InsertQksmViewModel());
            vm.DataEntity.sb_pc = "04";
            vm.DataEntity.smlx = "A";
            Ok(vm);

            DataRow row = OnlyRow("qksm_info");
            Assert.Equal("04", row["sb_pc"]);
            Assert.Equal("A", row["smlx"]);
        });

        [Fact]
        public void SituationNoteSavedAgainAfterItsWarningIsWarnedAgain() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            // the note of the list number, month and batch, registered with customs
            db.ExecuteSql("insert into qksm_info (qksm_ID, sb_ym, sb_pc, ldlp_no, sb_flag) values ('Q1','202403','04','LD-1','海关报关登记')");
            // the declared list's dialog: 保存 with the same number warns and saves nothing; the warning's 取消, then 保存 again
            InsertQksmViewModel vm = OpenFromTaxableTab(new InsertQksmViewModel(), true);
            vm.DataEntity.sb_ym = "202403";
            vm.DataEntity.sb_pc = "04";
            vm.DataEntity.ldlp_no = "LD-1";
            ICommand save = (ICommand)vm.GetType().GetProperty("SaveCommand").GetValue(vm);
            save.Execute(null);
            // The first save only lists this warning in DataGridTwoItemsSource.
            Assert.Equal(new[] { "报关申报的单号已存在" }, vm.DataGridTwoItemsSource);
            ((ICommand)vm.GetType().GetProperty("CancelTwoCommand").GetValue(vm)).Execute(null);
            save.Execute(null);

            // The second save warns again instead of saving after the earlier warning, and
            // qksm_info still holds only Q1.
            Assert.Equal(new[] { "报关申报的单号已存在" }, vm.DataGridTwoItemsSource);
            Assert.Equal("Q1", OnlyRow("qksm_info")["qksm_ID"]);
        });

        [Fact]
        public void AirLiquidationDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            // Opened through the taxable tab's undeclared view (isDeclare false).
            AddUpdHkysInfoViewModel vm = OpenFromTaxableTab(new AddUpdHkysInfoViewModel(), false);
            vm.DataEntity.gjyslb = "1";
            vm.DataEntity.yb_hl = 7.1m;
            Ok(vm);

            DataRow row = OnlyRow("hkys_info");
            Assert.Equal("1", row["gjyslb"]);
            Assert.Equal(7.1m, Convert.ToDecimal(row["yb_hl"]));
        });

        [Fact]
        public void AirLiquidationDialogOpensOnAChosenRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            // a chosen row: its opener (TaxableServicesViewModel.DetailModifyOrAddHandler) hands the row's ysxmbh as LastKeyValue, which no key bears
            db.ExecuteSql("insert into hkys_info (hkys_ID, ysxmbh) values ('K1','YS01')");
            // LastKeyValue is set before the opener's calls, as the tab does for a chosen row.
            AddUpdHkysInfoViewModel vm = new AddUpdHkysInfoViewModel { LastKeyValue = "YS01" };
            OpenFromTaxableTab(vm, false);
            vm.DataEntity.yb_hl = 7.1m;
            Ok(vm);

            // A second row next to K1 means the save added a row instead of overwriting K1.
            Assert.Equal(2, db.GetDataSet("select * from hkys_info").Tables[0].Rows.Count);
        });

        [Fact]
        public void ExpressIncomeDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            // The express-income dialog takes the same taxable-tab path with isDeclare false.
            AddUpdHtysInfoViewModel vm = OpenFromTaxableTab(new AddUpdHtysInfoViewModel(), false);
            vm.DataEntity.name = "carrier";
            vm.DataEntity.sk_yb_hl = 6.5m;
            Ok(vm);

            DataRow row = OnlyRow("htys_info");
            Assert.Equal("carrier", row["name"]);
            Assert.Equal(6.5m, Convert.ToDecimal(row["sk_yb_hl"]));
        });

        [Fact]
        public void PrepaidTaxDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            // The prepaid-tax dialog writes SC_YFSJ_SB.
            AddUpdYfsjSbViewModel vm = OpenFromTaxableTab(new AddUpdYfsjSbViewModel(), false);
            vm.DataEntity.jwdw_name = "buyer";
            vm.DataEntity.js_amt = 77m;
            Ok(vm);

            DataRow row = OnlyRow("SC_YFSJ_SB");
            Assert.Equal("buyer", row["jwdw_name"]);
            Assert.Equal(77m, Convert.ToDecimal(row["js_amt"]));
        });

        [Fact]
        public void DeductionDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.报关);
            // The deduction dialog writes Z_YSYK_SB.
            AddUpdSyykSbViewModel vm = OpenFromTaxableTab(new AddUpdSyykSbViewModel(), false);
            vm.DataEntity.skpz_no = "SK-2";
            vm.DataEntity.yb_amt = 15m;
            Ok(vm);

            DataRow row = OnlyRow("Z_YSYK_SB");
            Assert.Equal("SK-2", row["skpz_no"]);
            Assert.Equal(15m, Convert.ToDecimal(row["yb_amt"]));
        });

        [Fact]
        public void RetailExportDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            // the tab's declared view: the dialog writes the declared table (WM_lsck, not WM_tran_lsck)
            AddUpdLsckInfoViewModel vm = OpenFromTaxableTab(new AddUpdLsckInfoViewModel(), true);
            vm.DataEntity.jwdw_name = "retailer";
            vm.DataEntity.ckjh_amt = 5m;
            Ok(vm);

            DataRow row = OnlyRow("WM_lsck");
            Assert.Equal("retailer", row["jwdw_name"]);
            Assert.Equal(5m, Convert.ToDecimal(row["ckjh_amt"]));
        });

        [Fact]
        public void RetailPurchaseDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            // Undeclared view; the purchase dialog writes wm_lsjh_info.
            AddUpdLsjhInfoViewModel vm = OpenFromTaxableTab(new AddUpdLsjhInfoViewModel(), false);
            vm.DataEntity.zyfp_no = "FP-1";
            vm.DataEntity.ts_amt = 3m;
            Ok(vm);

            DataRow row = OnlyRow("wm_lsjh_info");
            Assert.Equal("FP-1", row["zyfp_no"]);
            Assert.Equal(3m, Convert.ToDecimal(row["ts_amt"]));
        });

        [Fact]
        public void OffsetDialogSavesTheTypedRow() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            // The offset dialog keeps its fields in CjsbInfo instead of DataEntity.
            OffsetWinModificationViewModel vm = Open(new OffsetWinModificationViewModel());
            vm.CjsbInfo.sb_pc = "05";
            vm.CjsbInfo.y_ldlp_no = "LD-1";
            // its OK (saving without the field check, after a Save's warning) takes the window (RelayCommand<Window>)
            object window = Activator.CreateInstance(Wpf("System.Windows.Window"));
            ((ICommand)typeof(OffsetWinModificationViewModel).GetProperty("OkCommand", System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(vm)).Execute(window);

            DataRow row = OnlyRow("cjsb_info");
            Assert.Equal("LD-1", row["y_ldlp_no"]);
            // sb_type is not typed by the test, so the B comes from the dialog's own save.
            Assert.Equal("B", row["sb_type"]);
        });

        [Fact]
        public void OffsetDialogContinuedEntryKeepsEachRowUnderItsOwnKey() => OnUiThread(() =>
        {
            Edition(CommonEnum.DeclareSystemType.普通报关);
            OffsetWinModificationViewModel vm = Open(new OffsetWinModificationViewModel());
            object window = Activator.CreateInstance(Wpf("System.Windows.Window"));
            // DeclaredOnly selects the OkCommand the offset view model declares itself, not one
            // from its base classes; the same command runs twice below.
            ICommand ok = (ICommand)typeof(OffsetWinModificationViewModel).GetProperty("OkCommand", System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(vm);
            // continued entry (no Save before): the form stays open for the next row
            vm.CjsbInfo.sb_pc = "05";
            // The second execute reuses the open form with a new batch after the first one saves.
            ok.Execute(window);
            vm.CjsbInfo.sb_pc = "06";
            ok.Execute(window);

            DataTable rows = db.GetDataSet("select cjsb_ID from cjsb_info").Tables[0];
            Assert.Equal(2, rows.Rows.Count);
            // Two rows with different keys show that the second OK got a new key instead of
            // reusing or overwriting the first row.
            Assert.NotEqual(rows.Rows[0]["cjsb_ID"], rows.Rows[1]["cjsb_ID"]);
        });
    }
}
