/*
 * Handles the invoice grid's events for this view model: column sorting, row checkbox changes,
 * select-all, and the backfill dialog. Sorting does not reorder rows in the grid; it turns the
 * clicked column into a sort key in DeclarationSorting and runs QueryData. Checkbox changes keep
 * SelectedDC in step with the checked rows, then call CallIfChecked. Small helpers toggle the
 * WaitImg flag, merge rows in CollectionsDkfp and select its first row, for use around a load. A
 * confirmed backfill dialog also triggers QueryData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using ElraDor.Helper;
using LannoRel.Model;
using Entities.InvoiceEntities;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class DkfpDisplayDataViewModel : ObservableObject
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsMatchingEntry(Dictionary<string, string> b)
        {
            // Compares the entry's value under one resource-string key with another resource
            // string; a dictionary without that key throws KeyNotFoundException rather than
            // returning false.
            return b[StringResourceHelper.Get(618)].Equals(StringResourceHelper.Get(640));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowWaitImg()
        {
            WaitImg = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowWaitImgAgain()
        {
            WaitImg = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HideWaitImg()
        {
            WaitImg = false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MergeDkfpRows()
        {
            CollectionsDkfp.IsMerge();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectFirstItem()
        {
            // Clears the busy flag even when there is nothing to select; an empty collection
            // leaves the current selection as it was.
            WaitImg = false;
            if (CollectionsDkfp.Count > 0)
            {
                CollectionsDkfpSelected = CollectionsDkfp.First();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MergeDkfpRowsAgain()
        {
            CollectionsDkfp.IsMerge();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static object GetBgdFpKey(object b)
        {
            // The anonymous type compares by value on bgd_no and fp_no, so rows with the same pair
            // count as one key, for example when grouping. An object that is not a ckbgd_fpzz
            // throws InvalidCastException.
            return new { ((ckbgd_fpzz)b).bgd_no, ((ckbgd_fpzz)b).fp_no };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectFirstItemAgain()
        {
            WaitImg = false;
            if (CollectionsDkfp.Count > 0)
            {
                CollectionsDkfpSelected = CollectionsDkfp.First();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static object GetBgdFpKeyAgain(object b)
        {
            return new { ((ckbgd_fpzz)b).bgd_no, ((ckbgd_fpzz)b).fp_no };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SortingMethod(ExCommandParameter b)
        {
            DataGridSortingEventArgs args = (DataGridSortingEventArgs)(b.EventArgs);
            // The query sorts; the grid's own sort would flip the arrow and re-sort the page.
            args.Handled = true;
            string sortField = string.Empty;
            // Maps the grid column's SortMemberPath to the field name the query sorts by. Two
            // columns, YdNo and bgdCy, share GysCode. An unlisted column leaves sortField empty,
            // so DeclarationSorting becomes "" or "_DESC".
            switch (args.Column.SortMemberPath)
            {
                case "Id":
                    sortField = "ImNo";
                    break;
                case "BgdNo":
                    sortField = "BgdNo";
                    break;
                case "Hth":
                    sortField = "BgdCode";
                    break;
                case "YcbgdCy":
                    sortField = "BgdMode";
                    break;
                case "YdNo":
                case "bgdCy":
                    sortField = "GysCode";
                    break;
                case "FPH_Input":
                    sortField = "FpKjrq";
                    break;
                case "FpZldm":
                    sortField = "FpNo";
                    break;
                case "FpZlmc":
                    sortField = "FpZl";
                    break;
                case "FpKjrq":
                    sortField = "FpKjrq";
                    break;
            }
            ListSortDirection? direction = args.Column.SortDirection;
            // An ascending column asks for a descending query. A column that is descending or has
            // no direction asks for ascending.
            if (direction == ListSortDirection.Ascending)
            {
                // Example: an ascending FpZldm column gives "FpNo_DESC", and the arrow flips to
                // descending.
                DeclarationSorting = sortField + "_DESC";
                args.Column.SortDirection = ListSortDirection.Descending;
            }
            else
            {
                DeclarationSorting = sortField;
                args.Column.SortDirection = ListSortDirection.Ascending;
            }
            QueryData();
            // Sets the same direction as the branch above once more after the query, so the column
            // shows the new direction whatever QueryData did to it meanwhile.
            if (direction != ListSortDirection.Ascending)
                args.Column.SortDirection = ListSortDirection.Ascending;
            else
                args.Column.SortDirection = ListSortDirection.Descending;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckedChangedMethod(ExCommandParameter b)
        {
            System.Windows.Data.DataTransferEventArgs args = b.EventArgs as DataTransferEventArgs;
            // Only an exact CheckBox source changes the selection; any other source skips straight
            // to CallIfChecked.
            if (args.OriginalSource.GetType() == typeof(CheckBox))
            {
                // The global select-all state decides which row model sits behind the checkbox and
                // how its key is built.
                if (GuidanceOfInvoiceViewModel.instance.IsAllSelected)
                {
                    GuidanceInvoiceCkbgdFpModel model = (((CheckBox)(args.OriginalSource)).DataContext as GuidanceInvoiceCkbgdFpModel);
                    if (model.IsSelected)
                    {
                        // Key is bgd_no, fp_no and im_no joined by underscores, e.g. "A1_F2_3".
                        // The ContainsKey check keeps a repeated check event from adding the same
                        // key twice, which Dictionary.Add would reject with an exception.
                        if (!SelectedDC.ContainsKey(model.bgd_no + "_" + model.fp_no + "_" + model.im_no))
                            SelectedDC.Add(model.bgd_no + "_" + model.fp_no + "_" + model.im_no, model);
                    }
                    else if (SelectedDC.ContainsKey(model.bgd_no + "_" + model.fp_no + "_" + model.im_no))
                    {
                        SelectedDC.Remove(model.bgd_no + "_" + model.fp_no + "_" + model.im_no);
                    }
                }
                else
                {
                    // In this mode rows are keyed without fp_no, so two rows with the same bgd_no
                    // and im_no share one entry.
                    GuindanceInvoiceCkbgdFpZzModel zzModel = (((CheckBox)(args.OriginalSource)).DataContext as GuindanceInvoiceCkbgdFpZzModel);
                    if (zzModel.IsSelected)
                    {
                        if (!SelectedDC.ContainsKey(zzModel.bgd_no + "_" + zzModel.im_no))
                            SelectedDC.Add(zzModel.bgd_no + "_" + zzModel.im_no, zzModel);
                    }
                    else if (SelectedDC.ContainsKey(zzModel.bgd_no + "_" + zzModel.im_no))
                    {
                        SelectedDC.Remove(zzModel.bgd_no + "_" + zzModel.im_no);
                    }
                }
            }

            // Runs after every checkbox event, whether or not SelectedDC changed.
            CallIfChecked();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InvokeAllSelect()
        {
            // Dispatcher.CurrentDispatcher belongs to the calling thread, so Invoke runs
            // ApplyAllSelect synchronously on that thread.
            Dispatcher.CurrentDispatcher.Invoke(new Action(ApplyAllSelect));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyAllSelect()
        {
            // Passes the current IsAllSelected value, so the select-all logic reads the flag at
            // the moment it runs.
            IfAllSelectMethod(IsAllSelected);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InvoiceBackfillMethod()
        {
            try
            {
                // The active window owns the dialog so it opens modal over it. If no window is
                // active, Owner is null and the dialog opens without an owner.
                WPF_InvoiceBackfill dialog = new WPF_InvoiceBackfill {Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive)};
                bool? result = dialog.ShowDialog();
                // Only an explicit true result reloads the data; a result of false or null, such
                // as a cancelled dialog, leaves the grid as it is.
                if (result.HasValue && result.Value)
                {
                    QueryData();
                }
            }
            catch (Exception e)
            {
                // Errors from the dialog or from the reload are logged rather than rethrown, so
                // the command never brings down the UI.
                Logs.LogException(e, InvoiceProgram.INVOICEMATCH);
            }
        }
    }
}
