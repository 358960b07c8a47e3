/*
 * Casting helpers and delegate state for the overdue export-declaration query view model. Each
 * internal static method takes plain object arguments, casts them to a WPF, data or view-model
 * type, and then reads a property, sets one or calls one method, so callers can pass untyped
 * values. A wrong argument type makes the cast throw InvalidCastException. The nested classes hold
 * state shared by delegates. FilterContext loads declarations and then applies a tab's select-all
 * flag on the UI dispatcher. InputCollectionClosure, together with SelectAllClosure, flags every
 * loaded row and rebuilds or clears SelectedDC while the wait image shows. ExportTextBuilders
 * formats declaration values into two StringBuilders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using Entities.CustomsDeclaration;
using ElraDor;
using ElraDor.ViewModel;
using ElraDor.Model;
using ElraDor.Interactivity;
using ETRIMP_Common;
using ElraDor.WPFControl;
using System.Windows;
using System.Data;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 出境报关单/清单逾期未申报查询窗体的数据源
    /// </summary>
    public partial class CustomsDeclarationOverdueViewModel : ScreenViewModel
    {

        /// <summary>
        /// Casting a null o to Window gives null, so passing null clears the owner instead of
        /// failing.
        /// </summary>
        internal static void SetWindowOwner(object e, object o)
        {
            ((Window)e).Owner = (Window)o;
        }

        internal static object GetDataContext(object e)
        {
            return ((FrameworkElement)e).DataContext;
        }

        internal static object BeginInvokeDelegate(object e, object o, object s)
        {
            // Queues the delegate asynchronously with s as its argument array, which must match
            // the delegate's parameters. The returned DispatcherOperation can be passed to
            // WaitForOperation.
            return ((Dispatcher)e).BeginInvoke((Delegate)o, (object[])s);
        }

        internal static DispatcherOperationStatus WaitForOperation(object e)
        {
            // Blocks until the queued operation finishes or is aborted, and reports which of these
            // happened.
            return ((DispatcherOperation)e).Wait();
        }

        internal static void SleepThread(int e)
        {
            // The argument is in milliseconds.
            Thread.Sleep(e);
        }

        internal static void SetIsFirstLoadData(object e, bool o)
        {
            ((ScreenViewModel)e).IsFirstLoadData = o;
        }

        /// <summary>
        /// A separate reader is needed for List, because List&lt;T&gt; does not derive from
        /// Collection&lt;T&gt;. Passing a List here, or a Collection to
        /// GetCustomsDeclarationListCount, throws.
        /// </summary>
        internal static int GetCustomsDeclarationCount(object e)
        {
            return ((Collection<CustomsDeclarationForExport>)e).Count;
        }

        internal static int GetCustomsDeclarationListCount(object e)
        {
            return ((List<CustomsDeclarationForExport>)e).Count;
        }

        internal static bool GetIsFirstLoadData(object e)
        {
            return ((ScreenViewModel)e).IsFirstLoadData;
        }

        internal static void InvokeAction(object e)
        {
            ((Action)e).Invoke();
        }

        internal static bool IsWindowActive(object e)
        {
            return ((Window)e).IsActive;
        }

        internal static bool IsDeclarationSelected(object e)
        {
            return ((CustomsDeclarationForExport)e).Selected;
        }

        internal static void SetIsAllFields(object e, bool value)
        {
            ((DataExportVM)e).IsAllFileds = value;
        }

        internal static object GetDataTableColumns(object e)
        {
            return ((DataTable)e).Columns;
        }

        /// <summary>
        /// DataTable uses ColumnName for lookups. Renaming a column that is already in a table to a
        /// name another column uses throws DuplicateNameException.
        /// </summary>
        internal static void SetDataColumnName(object e, object o)
        {
            ((DataColumn)e).ColumnName = (string)o;
        }

        /// <summary>
        /// Caption is display text only and does not need to be unique.
        /// </summary>
        internal static void SetDataColumnCaption(object e, object o)
        {
            ((DataColumn)e).Caption = (string)o;
        }

        /// <summary>
        /// Throws if the column already belongs to a table or if its name clashes with an existing
        /// column.
        /// </summary>
        internal static void AddDataColumn(object e, object o)
        {
            ((DataColumnCollection)e).Add((DataColumn)o);
        }

        internal static object GetCommandParameterValue(object e)
        {
            return ((ExCommandParameter)e).Parameter;
        }

        internal static object GetSelectedItem(object e)
        {
            // Selector is the base of ListBox, ComboBox and DataGrid, so this works for any of
            // them. It returns null when nothing is selected.
            return ((System.Windows.Controls.Primitives.Selector)e).SelectedItem;
        }

        internal static object GetContentValue(object e)
        {
            return ((ContentControl)e).Content;
        }

        internal static object GetTextBlockText(object e)
        {
            return ((TextBlock)e).Text;
        }

        internal static object GetListBoxItemId(object e)
        {
            return ((ListBoxItemClickWPF)e).ID;
        }

        internal static void RunAdvancedSearch(object e)
        {
            ((AdvancedFilterViewModel)e).SearchFilter();
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when o is negative or not less than the count.
        /// </summary>
        internal static void RemoveItemAt(object e, int o)
        {
            ((Collection<ListBoxItemClickWPF>)e).RemoveAt(o);
        }

        internal static object GetCommandEventArgs(object e)
        {
            return ((ExCommandParameter)e).EventArgs;
        }

        internal static object GetGridEventColumn(object e)
        {
            return ((DataGridColumnEventArgs)e).Column;
        }

        internal static object GetSortMemberPath(object e)
        {
            // SortMemberPath is the property path the grid sorts by. It can be null or empty for
            // columns without one.
            return ((DataGridColumn)e).SortMemberPath;
        }

        /// <summary>
        /// Setting Handled to true stops the DataGrid's built-in sort, so the view model can apply
        /// its own ordering.
        /// </summary>
        internal static void SetSortingHandled(object e, bool o)
        {
            ((DataGridSortingEventArgs)e).Handled = o;
        }

        internal static object GetOriginalSource(object e)
        {
            return ((RoutedEventArgs)e).OriginalSource;
        }

        internal static bool AreTypesEqual(Type e, Type o)
        {
            // Compares Type objects by identity, so a derived type against its base type gives
            // false.
            return e == o;
        }

        internal static MouseButton GetChangedMouseButton(object e)
        {
            // Gives the button that raised the event, such as Left for a left click, not every
            // button held down.
            return ((MouseButtonEventArgs)e).ChangedButton;
        }

        internal static void ConvertCollectionAndSetDetail(object e)
        {
            ((ElraDor.ViewModel.CustomsDeclarationViewModel)e).CollectionConvertAndSetDetail();
        }

        internal static void SetPrintButtonVisibility(object e, Visibility value)
        {
            ((CustomsDeclarationShowViewModel)e).BtnPrintVisibility = value;
        }

        internal static void SetBgdName(object e, object o)
        {
            ((CustomsDeclarationShowViewModel)e).BgdName = (string)o;
        }

        internal static object GetPanelChildren(object e)
        {
            return ((Panel)e).Children;
        }

        internal static int AddUIElementChild(object e, object o)
        {
            // Returns the index at which the child was added.
            return ((UIElementCollection)e).Add((UIElement)o);
        }

        internal static void ConvertCargoModel2(object e, object o)
        {
            ((ElraDor.ViewModel.CustomsDeclarationOnCargoViewModel)e).ConvertCargoModel((CustomsDeclarationForExport)o);
        }

        internal static object GetVisualParent(object e)
        {
            // Returns null at the root of the visual tree.
            return System.Windows.Media.VisualTreeHelper.GetParent((DependencyObject)e);
        }

        public class QueryCondition
        {
            /// <summary>
            ///  绑定参数
            /// </summary>
            public string Value { get; set; }
            public string Key { get; set; }

        }

        /// <summary>
        /// Holds the view model and tab condition for a delegate. LoadAndApplySelectAll runs
        /// LoadDeclarations on the calling thread, then moves to the UI thread to apply selection.
        /// </summary>
        private sealed class FilterContext
        {
            public CustomsDeclarationOverdueViewModel viewModel;

            public TabNameAndConditionParameter tabCondition;

            public void LoadAndApplySelectAll()
            {
                viewModel.LoadDeclarations();
                // Invoke is synchronous, so this method returns only after the selection state has
                // been applied on the dispatcher thread.
                Application.Current.Dispatcher.Invoke(new Action(ApplySelectAll), new object[0]);
            }

            public void ApplySelectAll()
            {
                // The view model's IsAllSelected flag is set first, so it shows the tab's state.
                // IfAllSelectMethod then applies that same value to the rows.
                viewModel.IsAllSelected = tabCondition.IsAllSelected;
                viewModel.IfAllSelectMethod(tabCondition.IsAllSelected);
            }
        }

        /// <summary>
        /// Shared by InputCollectionClosure instances so that each of them sees the same view model
        /// and target selection value.
        /// </summary>
        private sealed class SelectAllClosure
        {
            public CustomsDeclarationOverdueViewModel viewModel;

            public bool isSelected;
        }

        private sealed class InputCollectionClosure
        {
            public CustomsDeclarationOverdueViewModel.SelectAllClosure selectionScope;

            public string queryText;

            /// <summary>
            /// Flags the loaded rows, rebuilds SelectedDC to match, and refreshes the count
            /// display, all between showing and hiding the wait image.
            /// </summary>
            public void LoadOverdueData()
            {
                // Waiting on the BeginInvoke result means WaitImg is already true on the UI thread
                // before the slow query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(this.ShowWaitImage), new object[0]).Wait();
                // Pauses 80 ms before the work begins, giving the dispatcher time to render the
                // wait image.
                Thread.Sleep(80);
                // ToList takes a snapshot, so ForEach walks a copy. Only rows already loaded get
                // their Selected flag changed here.
                this.selectionScope.viewModel.CustomsDeclarationsCollection.ToList().ForEach(this.SelectDeclaration);

                ObservableCollection<CustomsDeclarationForExport> AllccdCollection = new ObservableCollection<CustomsDeclarationForExport>();
                // When selecting, SelectedDC is rebuilt from a fresh query of queryText with page
                // size NMax, page 1. It therefore covers matching declarations beyond the current
                // page, up to NMax of them. The total output is not used.
                if (this.selectionScope.isSelected)
                {
                    this.selectionScope.viewModel.SelectedDC.Clear();
                    int total;
                    AllccdCollection = this.selectionScope.viewModel.QueryAll(this.queryText, this.selectionScope.viewModel.NMax, 1, out total);

                    using (var z = AllccdCollection.GetEnumerator())
                    {
                        while (z.MoveNext())
                        {
                            var one = z.Current;
                            // Each selected declaration is keyed by its ckbgd_ID.
                            this.selectionScope.viewModel.SelectedDC.Add(one.ckbgd_ID, one);
                        }
                    }
                }
                else
                {
                    this.selectionScope.viewModel.SelectedDC.Clear();
                }
                // Runs after SelectedDC is updated, so the display is refreshed from the new
                // selection.
                this.selectionScope.viewModel.RefreshCurrentNumDisplay(this.selectionScope.viewModel.sWhere);
                Application.Current.Dispatcher.Invoke(new Action(this.HideWaitImage), new object[0]);
            }

            private void ShowWaitImage()
            {
                this.selectionScope.viewModel.WaitImg = true;
            }

            public void SelectDeclaration(CustomsDeclarationForExport e)
            {
                // Copies the shared flag onto each row. For example, isSelected false clears
                // Selected on every loaded row.
                e.Selected = selectionScope.isSelected;
            }

            private void HideWaitImage()
            {
                this.selectionScope.viewModel.WaitImg = false;
            }
        }

        private sealed partial class ExportTextBuilders
        {
            public StringBuilder reportBuilder;

            public StringBuilder summaryBuilder;

            /// <summary>
            /// Formats bgd_no with the format text for 12498 and appends it to reportBuilder.
            /// </summary>
            public void AppendBgdNoLine(CustomsDeclarationForExport e)
            {
                AppendToBuilder(reportBuilder, FormatString(GetFormatKey(12498), GetBgdNo(e)));
            }

            public void AppendSummaryLine(CustomsDeclarationForExport e)
            {
                // Uses the same format text as AppendBgdNoLine, but with GetId(e), and appends to
                // summaryBuilder instead.
                AppendToBuilder(summaryBuilder, FormatString(GetFormatKey(12498), GetId(e)));
            }

            internal static object GetFormatKey(int e)
            {
                // Returns whatever Resources2.CryptoHelper.DecryptPayloadText gives for e. Callers
                // use that text as a composite format string.
                return Resources2.CryptoHelper.DecryptPayloadText(e);
            }

            internal static object GetBgdNo(object e)
            {
                return ((CustomsDeclarationForExport)e).bgd_no;
            }

            internal static object FormatString(object e, object o)
            {
                // Only placeholder {0} can be filled. A format string that refers to a higher
                // index throws FormatException.
                return string.Format((string)e, o);
            }

            internal static object AppendToBuilder(object e, object o)
            {
                // Append returns the same builder it was called on. Appending a null string adds
                // nothing.
                return ((StringBuilder)e).Append((string)o);
            }
        }
    }
}
