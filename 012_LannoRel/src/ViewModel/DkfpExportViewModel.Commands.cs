/*
 * Exposes the export screen's toolbar and grid actions as bindable commands and handles two grid
 * events: column sorting and row checkbox changes. Most commands only wrap a handler defined
 * elsewhere in the class. Sorting turns the clicked column into a sort field stored in
 * DeclarationSorting, runs QueryData and keeps the header arrow in step with that order. Checkbox
 * changes keep the SelectedDC dictionary in line with the checked rows, then update the
 * all-selected state.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using ElraDor.Model;
using ElraDor;
using ETRIMP_ControlLibrary;
using LannoRel.Model;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel : ObservableObject
    {
        /// <summary>
        /// Each read of these expression-bodied properties builds a new RelayCommand. Refresh goes
        /// back to page 1 before querying so results start at the first page, and clears the
        /// checkboxes after the new rows load; any exception is logged with a label instead of
        /// reaching the UI.
        /// </summary>
        public RelayCommand RefreshCommand => new RelayCommand(() => {
            try
            {
                PageCurrent = 1;
                QueryData(true);
                ClearCheckBox();
            }
            catch (Exception ex)
            {
                ex.Log("单击刷新按钮");
            }
        });
        public RelayCommand UserConfigCommand => new RelayCommand(WxTuiSongClick);

        /// <summary>
        /// 单证检测
        /// </summary>
        public RelayCommand DataCheckCommand => new RelayCommand(GDremarkRegister);

        /// <summary>
        /// 单证检测
        /// </summary>
        public RelayCommand DataCheckZZCommand => new RelayCommand(GDremarkRegister);
        public RelayCommand BatchModifyingCommand => new RelayCommand(PlModify);

        public RelayCommand FpExportCommand => new RelayCommand(SjExport);

        public RelayCommand DataImportCommand => new RelayCommand(ImportExecute);

        public RelayCommand DeleteCommand => new RelayCommand(() => {
            DeleteData();
        });
        public RelayCommand UserDefinedNoteCommand => new RelayCommand(DoUserDefinedNoteCommand);
        public RelayCommand CmcodeUpdateCommand => new RelayCommand(DoCmcodeUpdateCommand);

        public ICommand EmptyFilter_OnMouseLeftButtonDown => new RelayCommand(InitSelect);

        public RelayCommand BtnExportCommand => new RelayCommand(ExportExecute);

        /// <summary>
        /// Runs the same ImportExecute handler as DataImportCommand.
        /// </summary>
        public ICommand BtnImportCommand => new RelayCommand(ImportExecute);

        /// <summary>
        /// Passes the triggering event's ExCommandParameter on to FilterExecute.
        /// </summary>
        public ICommand btnBgdQuery_Click => new RelayCommand<ExCommandParameter>(FilterExecute);

        public RelayCommand CustomRemarkCommand => new RelayCommand(DoCustomRemarkCommand);

        /// <summary>
        /// Sorting is done by the query, not the grid, so a header click only decides the sort
        /// field and direction and then reloads the data.
        /// </summary>
        private void DataGridSorting(ExCommandParameter b)
        {
            var col = (DataGridSortingEventArgs)b.EventArgs;
            // The query sorts; the grid's own sort would flip the arrow and re-sort the page.
            col.Handled = true;
            string orderName = col.Column.SortMemberPath;
            string memberPath = col.Column.SortMemberPath;

            // Known columns map to another sort field; any other column sorts by its own
            // SortMemberPath.
            if (memberPath == HiddenString(19938)) orderName = HiddenString(4838);
            else if (memberPath == HiddenString(19960)) orderName = HiddenString(20094);
            else if (memberPath == HiddenString(19982)) orderName = HiddenString(20110);
            else if (memberPath == HiddenString(20002)) orderName = HiddenString(20124);
            else if (memberPath == HiddenString(20026)) orderName = HiddenString(20140);
            else if (memberPath == HiddenString(20056)) orderName = HiddenString(20152);
            else if (memberPath == HiddenString(20076)) orderName = HiddenString(2252);

            // A column with no sort yet (SortDirection null) takes the else branch and becomes
            // ascending; a second click finds Ascending and switches to descending; a third click
            // finds Descending and goes back to ascending.
            if (col.Column.SortDirection == ListSortDirection.Ascending)
            {
                // A previous ascending sort on the column means this click sorts descending; the
                // sort field gets a suffix, unless the mapped field is empty, in which case no
                // sort is sent.
                DeclarationSorting = orderName.Length < 1 ? "" : orderName + HiddenString(9330);
                col.Column.SortDirection = ListSortDirection.Descending;
            }
            else
            {
                DeclarationSorting = orderName;
                col.Column.SortDirection = ListSortDirection.Ascending;
            }
            var direction = col.Column.SortDirection;
            // Unlike refresh, PageCurrent is not reset here, so the query runs with whatever page
            // is current.
            QueryData(false);
            // After the query the header arrow is restored to the direction just set above, which
            // matches the order used for the query.
            col.Column.SortDirection = direction;
        }

        /// <summary>
        /// Only checkbox targets change SelectedDC, but the all-selected state is updated for every
        /// binding transfer.
        /// </summary>
        private void CheckBoxChanged(ExCommandParameter b)
        {
            var args = b.EventArgs as DataTransferEventArgs;
            if (args.TargetObject.GetType() == typeof(CheckBox))
            {
                // The row model type depends on IsPtFp of the shared GuidanceOfInvoiceViewModel
                // instance, and the two types build their keys from different fields.
                if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    var model = ((CheckBox)args.TargetObject).DataContext as GuidanceInvoiceCkbgdFpModel;
                    // The key joins bgd_no, fp_no and file_name with one separator, so the same
                    // invoice listed under two files gives two entries.
                    string key = model.bgd_no + HiddenString(13140) + model.fp_no + HiddenString(13140) + model.file_name;
                    if (model.IsChecked)
                    {
                        // Checking a row that is already present, or unchecking one that is
                        // absent, leaves the dictionary unchanged, so repeated events neither add
                        // duplicates nor throw.
                        if (!SelectedDC.ContainsKey(key))
                        {
                            SelectedDC.Add(key, (Selected)model);
                        }
                    }
                    else if (SelectedDC.ContainsKey(key))
                    {
                        SelectedDC.Remove(key);
                    }
                }
                else
                {
                    var model = ((CheckBox)args.TargetObject).DataContext as GuindanceInvoiceCkbgdFpZzModel;
                    // With no file_name, rows sharing bgd_no and fp_no map to a single entry, and
                    // unchecking any one of them removes it.
                    string key = model.bgd_no + HiddenString(13140) + model.fp_no;
                    if (model.IsChecked)
                    {
                        if (!SelectedDC.ContainsKey(key))
                        {
                            SelectedDC.Add(key, (Selected)model);
                        }
                    }
                    else if (SelectedDC.ContainsKey(key))
                    {
                        SelectedDC.Remove(key);
                    }
                }
            }
            UpdateAllSelectedState();
        }
    }
}
