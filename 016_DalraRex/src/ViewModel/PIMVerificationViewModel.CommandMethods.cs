/*
 * Command handlers for the verification view model. Most of them open a modal WPF window, give it
 * the currently active application window as owner, and set up its view model through DataContext.
 * They then block in ShowDialog until the user closes that window. Some handlers choose which
 * window to open from counts returned by cHLOAgSETr. The refresh handlers clear checkboxes and a
 * collection before querying again. The row handlers walk the visual tree so that clicks on a
 * checkbox do not start an edit. Several handlers catch exceptions and log them through LogHelper,
 * so those exceptions never reach the command binding.
 */
using ElraDor.Interactivity;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ElraDor.LogTools;
using WelveLio;
using DalraRex.Model;
using TalviFen;
using Entities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace DalraRex.ViewModel
{
    public partial class PIMVerificationViewModel : ObservableObject
    {
        private void GenerateDeclarationMethod()
        {
            WPF_Generate generateDeclarationWindow = new WPF_Generate();
            // FirstOrDefault gives null when no window of the application is active, and that null
            // is passed to SetOwner unchanged.
            Window mainView = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
            generateDeclarationWindow.SetOwner(mainView);

            // The cast throws InvalidCastException if the DataContext is of another type, and
            // nothing in this method catches it.
            GenerateDeclarationViewModel context = (GenerateDeclarationViewModel)generateDeclarationWindow.DataContext;
            context.About("请先设置列的属性");
            context.SetTitle("生成报关单");
            // HasError is only called when a column item is selected; otherwise the dialog opens
            // without that call.
            if (ColumnsDecalreItem != null)
            {
                context.HasError(ColumnsDecalreItem.ColumnCode);
            }

            generateDeclarationWindow.ShowDialog();
            // ShowDialog blocks, so GetTableData reloads the table only after the dialog has been
            // closed, which picks up any changes made in it.
            GetTableData();
        }

        private static void PrintDeclarationForm()
        {
            WPF_Print printingOptionsWindow = new WPF_Print();
            Window mainView = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
            printingOptionsWindow.SetOwner(mainView);

            PrintingOptionsVM context = (PrintingOptionsVM)printingOptionsWindow.DataContext;
            // IsDeclare is assigned before Initialize is called, so any use of the flag inside
            // Initialize sees true.
            context.IsDeclare = true;
            context.Initialize();

            printingOptionsWindow.ShowDialog();
        }

        private void AdjustmentMethod()
        {
            try
            {
                // Three outcomes. If the Jlsb count is 0, only the tips window opens. If Jlsb is 3
                // and Szchx is 2, WPF_Adjustment opens. If Jlsb is 3 and Szchx is 0,
                // WPF_AdjustmentTwo opens.
                if (cHLOAgSETr.SelectJlsbDataCount() > 0)
                {
                    if (cHLOAgSETr.SelectSzchxDataCount() > 0)
                    {
                        WPF_Adjustment adjustmentWindow = new WPF_Adjustment();

                        Window mainView = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
                        adjustmentWindow.SetOwner(mainView);

                        AdjustmentViewModel context = (AdjustmentViewModel)adjustmentWindow.DataContext;
                        // The window itself is handed to its view model, together with the data
                        // load, before it is shown.
                        context.SelectData(adjustmentWindow);

                        adjustmentWindow.ShowDialog();
                    }
                    else
                    {
                        WPF_AdjustmentTwo adjustmentWindow = new WPF_AdjustmentTwo();
                        Window mainView = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
                        adjustmentWindow.SetOwner(mainView);

                        AdjustCollectBgdDataViemModel context = (AdjustCollectBgdDataViemModel)adjustmentWindow.DataContext;
                        context.Load(adjustmentWindow);

                        adjustmentWindow.ShowDialog();
                    }
                }
                else
                {
                    WPF_VerificationSysTips show = new WPF_VerificationSysTips();
                    Window mainView = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
                    show.SetOwner(mainView);
                    show.ShowDialog();
                }
            }
            catch (Exception e)
            {
                // Exceptions from the count queries or from either dialog are logged under this
                // category string, and the user gets no message.
                LogHelper.WriteLog(e, "综合查询");
            }
        }

        private void ExportExcelTemplateMethod()
        {
            ExportTemplate();
        }

        private void RefreshDataMethod()
        {
            // With no column item selected, the method returns early and leaves the checkboxes and
            // the collection untouched.
            if (ColumnsDecalreItem==null)
            {
                return;
            }

            // Checkboxes and old rows are cleared before QueryData runs, so the new results are
            // not mixed with stale ones.
            ClearCheckBox();
            DeclarationsCollection.Clear();
            QueryData();
        }

        private void RefreshDataTab2Method()
        {
            // Same flow as RefreshDataMethod, but guarded by the tab 2 column item and clearing
            // the feedback collection; it still calls the same QueryData.
            if (ColumnsTab2DecalreItem==null)
            {
                return;
            }

            ClearCheckBox();
            RealAllocationFeedBackCollection.Clear();
            QueryData();
        }

        private void FormulateAllocationPlanMethod()
        {
            // The current IsAllSelected value is passed along, so the result depends on the
            // select-all state at the moment the command fires.
            IfAllSelectMethod(IsAllSelected);
        }

        private void ProcessCollectionMethod(ExCommandParameter e2)
        {
            try
            {
                // If EventArgs is not a MouseButtonEventArgs, this cast throws and the catch below
                // logs the error.
                MouseButtonEventArgs eventArgs = (MouseButtonEventArgs)e2.EventArgs;
                if (eventArgs.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                DependencyObject originalSource = eventArgs.OriginalSource as DependencyObject;

                // The walk goes upward from the clicked element. If a CheckBox comes first, the
                // method returns so that ticking a row does not open an edit. If a DataGridRow
                // comes first, the loop stops. If it reaches null, the click was outside any row,
                // for example on a header or empty space.
                while (originalSource!=null)
                {
                    if (originalSource is System.Windows.Controls.CheckBox)
                    {
                        return;
                    }
                    if (originalSource is System.Windows.Controls.DataGridRow)
                    {
                        break;
                    }
                    originalSource = VisualTreeHelper.GetParent(originalSource);
                }
                if (originalSource == null)
                {
                    return;
                }
                // Sender must be a DataGrid. An edit also needs a selected item, not just a click
                // inside a row.
                if (((System.Windows.Controls.DataGrid)e2.Sender).SelectedItem == null)
                {
                    return;
                }

                ModifyData(true);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
            }
        }

        /// <summary>
        /// Same logic as ProcessCollectionMethod for the second tab; only the final call,
        /// ModifyDataTab2, differs.
        /// </summary>
        private void ProcessCollectionTab2Method(ExCommandParameter e2)
        {
            try
            {
                MouseButtonEventArgs eventArgs = (MouseButtonEventArgs)e2.EventArgs;
                if (eventArgs.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                DependencyObject originalSource = eventArgs.OriginalSource as DependencyObject;

                while (originalSource != null)
                {
                    if (originalSource is System.Windows.Controls.CheckBox)
                    {
                        return;
                    }
                    if (originalSource is System.Windows.Controls.DataGridRow)
                    {
                        break;
                    }
                    originalSource = VisualTreeHelper.GetParent(originalSource);
                }
                if (originalSource == null)
                {
                    return;
                }
                if (((System.Windows.Controls.DataGrid)e2.Sender).SelectedItem == null)
                {
                    return;
                }
                ModifyDataTab2(true);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
            }
        }

        private void TryCalculateMethod(MahApps.Metro.Controls.MetroWindow mainView)
        {
            // Two guards run before the dialog opens. A positive QueryAccountBook result for the
            // selected column code stops here with a warning. _columnsDecalreItem is not
            // null-checked, so a missing selection throws here.
            if (cHLOAgSETr.QueryAccountBook("SB_YM", _columnsDecalreItem.ColumnCode, true, "", "", "") > 0)
            {
                // This warning uses the passed mainView as owner, while the next message box
                // passes null.
                ETRIMP_MessageBoxWPF.Show(mainView, "请选择与成本，含未审定报关单同公司对应的账本进行分摊试算", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // A null collection and an empty one are both rejected with the same prompt.
            if (FVhOpLlfZf == null || FVhOpLlfZf.Count() == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请先设置 成本项目 条件", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            var verificationWindow = new WPF_TryCalculate();
            Window owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
            verificationWindow.SetOwner(owner);

            ((TryCalculateViewModel)verificationWindow.DataContext).sb_ym = _columnsDecalreItem.ColumnCode;
            ((TryCalculateViewModel)verificationWindow.DataContext).SelectedDC = FVhOpLlfZf;

            verificationWindow.ShowDialog();
        }

        private static void PrintInventoryDetailsMethod()
        {
            // The local variable has the same name as its type; the later calls resolve to this
            // variable.
            WPF_Subtotal WPF_Subtotal = new WPF_Subtotal();

            Window mainView = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
            WPF_Subtotal.SetOwner(mainView);

            SubTotalViewModel context = (SubTotalViewModel)WPF_Subtotal.DataContext;
            context.SelectData();
            WPF_Subtotal.ShowDialog();
        }

        private void QueryDataMethod()
        {
            try
            {
                QueryData();
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e, "综合查询");
            }
        }

        private void AdjustCollectDataMethod()
        {
            try
            {
                // Unlike AdjustmentMethod, this checks only the Jlsb count. A count of 0 or less
                // shows an error box, and anything higher always opens WPF_AdjustmentTwo.
                if (cHLOAgSETr.SelectJlsbDataCount() <= 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "暂无可调整的数据", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                WPF_AdjustmentTwo adjustmentWindow = new WPF_AdjustmentTwo();
                Window mainView = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
                adjustmentWindow.SetOwner(mainView);

                AdjustCollectBgdDataViemModel context = (AdjustCollectBgdDataViemModel)adjustmentWindow.DataContext;
                // AdjustFromIndex is set to 1 before Load, so Load sees this value and not
                // whatever it holds when the window is reached through AdjustmentMethod.
                context.AdjustFromIndex = 1;
                context.Load(adjustmentWindow);

                adjustmentWindow.ShowDialog();
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e, "综合查询");
            }
        }
    }
}
