/*
 * Command handlers for a grid of invoice notification records. Each handler opens a modal window,
 * edits the filter chips, or exports or deletes the checked rows, then reloads the grid. The
 * reload usually runs ClearCheckBox, empties DeclarationsCollection and calls QueryData, in that
 * order. Export and delete run on a background task and marshal back to the UI thread through the
 * dispatcher, setting WaitImg while the work runs. Most handlers catch exceptions and log them;
 * ImportCommandFunction, DeleteCommandFunction and FilterItemModifyCommandFunction do not.
 */
using ElraDor.Helper;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Threading.Tasks;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// The supplier dialog opens only when SelectTag is "2".
        /// </summary>
        private void ModifyOrAddSupplierCommandFunction(object Owner)
        {
            try
            {
                // flag stays null only when no dialog was shown, so the reload below is skipped
                // just in that case.
                bool? flag = null;

                if (SelectTag.ToString().Equals("2"))
                {
                    WPF_ModifyOrAddSupplier ModifyOrAddSupplierForm = new WPF_ModifyOrAddSupplier();
                    ModifyOrAddSupplierViewModel ModifyOrAddSupplierViewModel;

                    ModifyOrAddSupplierForm.ThisGrid.Visibility = Visibility.Visible;

                    ModifyOrAddSupplierForm.Owner = Owner as Window;
                    ModifyOrAddSupplierViewModel = (ModifyOrAddSupplierViewModel)ModifyOrAddSupplierForm.DataContext;
                    // Initial runs on the dialog's view model before ThisWin hands it a reference
                    // to its own window.
                    ModifyOrAddSupplierViewModel.Initial();
                    ModifyOrAddSupplierViewModel.ThisWin = ModifyOrAddSupplierForm;

                    // ShowDialog blocks until the dialog closes; its result only matters for being
                    // non-null.
                    flag = ModifyOrAddSupplierForm.ShowDialog();
                }

                if (flag != null)
                {
                    ClearCheckBox();
                    DeclarationsCollection.Clear();
                    QueryData();
                }

            }
            catch (Exception ex)
            {
                LogHelper.Current.RecordError(ex, "ModifyOrAddSupplierCommandFunction");
            }
        }

        /// <summary>
        /// Clears QueryDic and the displayed rows before QueryData, so the reload starts from an
        /// empty collection.
        /// </summary>
        private void QueryCommandFunction()
        {
            try
            {
                QueryDic.Clear();

                DeclarationsCollection.Clear();

                QueryData();
            }
            catch (Exception ex)
            {
                LogHelper.Current.RecordError(ex, "QueryCommandFunction");
            }
        }

        // 查询条件中的过滤条件。
        private void AddFilterItemCommandFunction(ExCommandParameter Parameter)
        {
            try
            {
                // Empty search text adds no filter and skips the requery entirely.
                if (string.IsNullOrEmpty(QueryContent))
                    return;

                string ColumnName;
                // A ColumnName that is not a string throws here and is only logged.
                ColumnName = (string)SearchItem.ColumnName;
                if (ColumnName != null)
                {
                    // Each of the three columns owns one reusable filter item, so a second search
                    // on the same column overwrites its text instead of adding a chip. For
                    // example, searching "A" then "B" on EntryId leaves one item reading 报关单号 包含
                    // "B".
                    if (ColumnName == "EntryId")
                    {
                        entryIdFilterItem.Content = string.Format("报关单号 包含 \"{0}\"", QueryContent);
                        if (!ListBoxItems.Contains(entryIdFilterItem))
                        {
                            ListBoxItems.Add(entryIdFilterItem);
                        }
                    }
                    else if (ColumnName == "Supplier")
                    {
                        supplierFilterItem.Content = string.Format("运输公司 包含 \"{0}\"", QueryContent);
                        if (!ListBoxItems.Contains(supplierFilterItem))
                        {
                            ListBoxItems.Add(supplierFilterItem);
                        }
                    }
                    else if (ColumnName == "Remark")
                    {
                        remarkFilterItem.Content = string.Format("备注合同号 包含 \"{0}\"", QueryContent);
                        if (!ListBoxItems.Contains(remarkFilterItem))
                        {
                            ListBoxItems.Add(remarkFilterItem);
                        }
                    }
                }

                // The clear-all button is shown only while at least one chip exists. An unknown
                // column adds nothing but still triggers the requery below.
                if (ListBoxItems.Any())
                    EmptyFilterVisibility = Visibility.Visible;
                else
                    EmptyFilterVisibility = Visibility.Collapsed;

                ClearCheckBox();

                DeclarationsCollection.Clear();

                QueryData();

                // The search box is emptied only after QueryData has run.
                QueryContent = "";
            }
            catch (Exception ex)
            {
                LogHelper.Current.RecordError(ex, "QueryCommandFunction");
            }
        }

        // 双击打开函数。
        private void DoubleClickOpenChildFormCommandFunction(ExCommandParameter Parameter)
        {
            try
            {
                // The cast assumes the bound event supplies MouseButtonEventArgs.
                MouseButtonEventArgs MouseButtonEventArgs = (MouseButtonEventArgs)Parameter.EventArgs;

                if (MouseButtonEventArgs.ChangedButton != MouseButton.Left)
                    return;

                // Walks up the visual tree from the clicked element. A CheckBox ancestor is tested
                // before the row because the checkbox sits inside the row, so clicking it never
                // opens the form. Reaching the root without finding a row, such as on a header,
                // does nothing.
                DependencyObject OriginalSource = MouseButtonEventArgs.OriginalSource as DependencyObject;
                while (OriginalSource != null)
                {
                    if (OriginalSource is CheckBox)
                        return;

                    if (OriginalSource is DataGridRow)
                    {
                        DataGrid SenderObject = (DataGrid)Parameter.Sender;

                        // A row hit with no current item opens nothing.
                        if (SenderObject.CurrentItem == null)
                            return;

                        DoubleClickOpenChildForm(Parameter.Parameter);
                        return;
                    }

                    OriginalSource = VisualTreeHelper.GetParent(OriginalSource);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Current.RecordError(ex, "ModifyOrAddSupplierCommandFunction");
            }
        }

        // 双击打开函数。

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="Owner"></param>
        private void ExportToExcel(MetroWindow Owner)
        {
            try
            {
                // SelectedDC is inspected only after SelectedCustomsCollection runs. A null or
                // empty result shows a prompt and stops.
                SelectedCustomsCollection();
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "没有选中条目，不需要导出数据。", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                // With 3 selected rows the prompt reads "共3条记录导出。确定吗？".
                string Prompt = "共" + SelectedDC.Count() + "条记录导出。确定吗？";

                bool? flag = ETRIMP_MessageBoxWPF.Show(null, Prompt, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Attention, ETRIMP_MessageBoxButtons.OKCancel);

                // Only OK starts the background task; Cancel does nothing further.
                if (flag == true)
                    Task.Factory.StartNew(delegate ()
                    {
                        try
                        {
                            // WaitImg is a UI-bound property, so the worker sets it through the
                            // dispatcher.
                            Application.Current.Dispatcher.Invoke(new Action(delegate ()
                            {
                                WaitImg = true;
                            }));

                            // The worker pauses 80 ms after the wait image is set and before the
                            // export is dispatched.
                            Thread.Sleep(80);

                            // CommonExport runs synchronously on the UI thread, so the worker
                            // waits for it to finish.
                            Application.Current.Dispatcher.Invoke(new Action(() => CommonExport(Owner)));

                            Application.Current.Dispatcher.Invoke(new Action(delegate ()
                            {
                                WaitImg = false;
                                DeclarationsCollection.Clear();
                            }));

                            // ClearCheckBox and QueryData are called on the worker thread, not
                            // through the dispatcher.
                            ClearCheckBox();
                            QueryData();
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Current.RecordError(ex, "ModifyOrAddSupplierCommandFunction");

                            // On failure the wait image is cleared and a generic failure message
                            // is shown.
                            Application.Current.Dispatcher.Invoke(new Action(delegate ()
                            {
                                WaitImg = false;
                                ETRIMP_MessageBoxWPF.Show(null, "操作失败！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                            }));
                        }
                    });
            }
            catch (Exception ex)
            {
                LogHelper.Current.RecordError(ex, "ExportToExcel");
            }
        }

        /// <summary>
        /// Has no exception handling. The owner is whichever window is active, or null if none is.
        /// </summary>
        private void ImportCommandFunction()
        {
            WPF_Import ImportWindow = new WPF_Import();
            ImportWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
            ((ImportViewModel)ImportWindow.DataContext)._theCurrentEntityType = this.TheCurrentEntityType;
            ((ImportViewModel)ImportWindow.DataContext)._condition.Add("Supplier", "Supplier");
            ((ImportViewModel)ImportWindow.DataContext).tabName = "InvoiceNotificationHZ";

            bool? flag = ImportWindow.ShowDialog();
            // The grid reloads only when the import window returns true.
            if (flag == true)
            {
                ClearCheckBox();

                QueryData();
            }
        }

        private void DeleteCommandFunction()
        {
            SelectedCustomsCollection();

            List<string> list = new List<string>();
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            string whereSql = "";

            // This uses the same empty-selection message as export.
            if (SelectedDC == null || SelectedDC.Count <= 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "没有选中条目，不需要导出数据。", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // Confirmation is asked before SelectTag is tested, so it appears even when no delete
            // can follow.
            bool? flag = ETRIMP_MessageBoxWPF.Show(null, "确定删除选中的记录吗？", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Attention, ETRIMP_MessageBoxButtons.OKCancel);

            // The worker only copies the SelectedDC keys into the captured list; everything else
            // is dispatched.
            Action DeleteAction = delegate ()
            {
                foreach (KeyValuePair<string, ParentClass> entry in SelectedDC)
                {
                    list.Add(entry.Key);
                }
                // The delete call itself runs on the UI thread inside this Invoke.
                Application.Current.Dispatcher.Invoke(new Action(delegate ()
                {
                    WaitImg = true;
                    // DeleteInvoiceNotification reports success as true and writes any error text
                    // to _ErrorMessage.
                    if (DataBaseBusiness.DeleteInvoiceNotification(list, out _ErrorMessage) == true)
                    {
                        // This nested Invoke is made from the UI thread, so it runs immediately,
                        // in order.
                        Application.Current.Dispatcher.Invoke(new Action(delegate ()
                        {
                            WaitImg = false;
                            DeleteData();
                            ClearCheckBox();
                            QueryData();
                        }));
                    }
                    else// 执行失败。
                    {
                        Application.Current.Dispatcher.Invoke(new Action(delegate ()
                        {
                            WaitImg = false;
                            System.Windows.MessageBox.Show("Fail");
                        }));
                    }
                }));
            };

            // With SelectTag "0" or "1" the delete runs only after OK. Any other value deletes
            // nothing.
            if (SelectTag.ToString().Equals("0") && flag == true)
                Task.Factory.StartNew(DeleteAction);
            else if (SelectTag.ToString().Equals("1") && flag == true)
                Task.Factory.StartNew(DeleteAction);
        }

        /// <summary>
        /// Resets the filters through FilterClear and requeries, with no exception handling.
        /// </summary>
        private void FilterItemModifyCommandFunction()
        {
            FilterClear();
            QueryData();
        }

        private void EmptyFilterCommandFunction()
        {
            try
            {
                // This removes every filter chip, unlike AddFilterItemCommandFunction, which adds
                // or updates one.
                ListBoxItems.Clear();

                EmptyFilterVisibility = Visibility.Collapsed;

                // DeclarationsCollection is not cleared before this QueryData, unlike the other
                // reload paths.
                QueryData();
            }
            catch (Exception ex)
            {
                LogHelper.Current.RecordError(ex, "EmptyFilterCommandFunction");
            }
        }

        #endregion


    }
}
