/*
 * Handles grid-header sorting and list upkeep for this view model. A sort command rebuilds
 * CollectionNew ordered by each item's customs export number, then by its spxh value. The same key
 * pair finds ReferenceModel's entry when it is removed. Other helpers drop items whose Fp list is
 * empty, or detach or clear Fp entries, and then rerun BgdQntDataCalculation.
 * RunAutoMatchingWorkflow checks the matching type and the selected row, then starts one of three
 * background jobs, with isRunInProgress stopping a second start.
 */
using Entities;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    //手动配单
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region DataGridHead排序事件

        /// <summary>
        /// Runs the header's sort cycle by hand: no direction goes to ascending, descending goes
        /// back to ascending, and ascending goes to descending. Only the column whose header equals
        /// resource string 18622 is reordered.
        /// </summary>
        private void DataGridBgdSorting(ExCommandParameter e)
        {
            DataGridSortingEventArgs args = (DataGridSortingEventArgs)GetCommandEventArgs(e);
            if (args.Column.Header.ToString() == GetResourceString(18622))
            {
                ListSortDirection? direction = args.Column.SortDirection;
                if (!direction.HasValue)
                {
                    // The collection is rebuilt from a sorted copy and reassigned, not reordered
                    // in place; items with equal export numbers are ordered by spxh.
                    CollectionNew = new ObservableCollection<MatchingModifyNewModel>(CollectionNew.ToList().OrderBy(ReadAscendingPrimaryKey).ThenBy(ReadAscendingSecondaryKey));
                    args.Column.SortDirection = ListSortDirection.Ascending;
                }
                else if (direction.Value == ListSortDirection.Descending)
                {
                    CollectionNew = new ObservableCollection<MatchingModifyNewModel>(CollectionNew.ToList().OrderBy(ReadReversePrimaryKey).ThenBy(ReadReverseSecondaryKey));
                    args.Column.SortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    // Only the primary key is descending here, because ThenBy keeps the spxh
                    // tie-break ascending. For example, export numbers B, B, A with spxh 2, 1, 5
                    // come out as B/1, B/2, A/5.
                    CollectionNew = new ObservableCollection<MatchingModifyNewModel>(CollectionNew.ToList().OrderByDescending(ReadDescendingPrimaryKey).ThenBy(ReadDescendingSecondaryKey));
                    args.Column.SortDirection = ListSortDirection.Descending;
                }
            }
            // Set for every column, including ones not sorted above, so the DataGrid's built-in
            // sorting never runs.
            args.Handled = true;
        }

        /// <summary>
        /// All six key readers return the same pair: the bgd's customs export number as the primary
        /// key and its spxh as the secondary key. Their direction names only tell which sort call
        /// uses them.
        /// </summary>
        private static string ReadReversePrimaryKey(MatchingModifyNewModel model)
        {
            return (string)GetCustomsExportBgdNo(GetBgd(model));
        }

        private static string ReadReverseSecondaryKey(MatchingModifyNewModel model)
        {
            return (string)GetExportSpxh(GetBgd(model));
        }

        private static string ReadDescendingPrimaryKey(MatchingModifyNewModel model)
        {
            return (string)GetCustomsExportBgdNo(GetBgd(model));
        }

        private static string ReadDescendingSecondaryKey(MatchingModifyNewModel model)
        {
            return (string)GetExportSpxh(GetBgd(model));
        }

        private static string ReadAscendingPrimaryKey(MatchingModifyNewModel model)
        {
            return (string)GetCustomsExportBgdNo(GetBgd(model));
        }

        private static string ReadAscendingSecondaryKey(MatchingModifyNewModel model)
        {
            return (string)GetExportSpxh(GetBgd(model));
        }

        #endregion

        private void RemovePreviousEntryAndSelectFirst()
        {
            if (ReferenceModel != null)
            {
                // First throws if no item carries ReferenceModel's key pair, so that entry must
                // still be in CollectionNew; only the first match is removed.
                CollectionNew.Remove(CollectionNew.First(IsSameAsSelectedModel));
            }
            // With nothing left, the count display is reset to resource string 3660 instead of
            // selecting a row.
            if (CollectionNew.Count <= 0)
            {
                BgdQntCalculation = GetResourceString(3660);
            }
            else
            {
                DgvSelectedItemBgd = CollectionNew.First();
            }
        }

        private bool IsSameAsSelectedModel(MatchingModifyNewModel model)
        {
            // Identity is the pair of export number and spxh, compared as strings, not object
            // reference.
            return (string)GetCustomsExportBgdNo(GetBgd(model)) == (string)GetCustomsExportBgdNo(GetBgd(ReferenceModel))
                && (string)GetExportSpxh(GetBgd(model)) == (string)GetExportSpxh(GetBgd(ReferenceModel));
        }

        /// <summary>
        /// Removes items whose Fp list is empty, but if no item has an empty list it clears the
        /// whole collection instead. In both cases BgdQntCalculation is reset, and failures are
        /// logged rather than thrown.
        /// </summary>
        private void RemoveItemsWithoutFpDocuments()
        {
            try
            {
                if (CollectionNew != null)
                {
                    IEnumerable<MatchingModifyNewModel> emptyItems = CollectionNew.Where(HasNoFpDocuments);
                    if (emptyItems.Any())
                    {
                        // Copied to a list first, because removing from CollectionNew while the
                        // lazy Where query still enumerates it would throw.
                        List<MatchingModifyNewModel> toRemove = emptyItems.ToList();
                        foreach (MatchingModifyNewModel item in toRemove)
                        {
                            CollectionNew.Remove(item);
                        }
                    }
                    else
                    {
                        CollectionNew.Clear();
                    }
                }
                BgdQntCalculation = GetResourceString(3660);
            }
            catch (Exception ex)
            {
                LogException(ex, GetResourceString(18630));
            }
        }

        private static bool HasNoFpDocuments(MatchingModifyNewModel model)
        {
            return !model.Fp.Any();
        }

        private void RefreshSelectedFpState()
        {
            if (currentFp == null)
            {
                return;
            }
            // Detaches currentFp from ReferenceModel, so ReferenceModel must be set whenever
            // currentFp is.
            ReferenceModel.Fp.Remove(currentFp);
            // In 自动配单 mode, if the Fp entry now first in the list has no bgd info, it is given
            // ReferenceModel's bgd.
            if ((TheCurrentEntityType)GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单
                && ReferenceModel.Fp != null
                && ReferenceModel.Fp.Count > 0
                && GetFpBgdInfo(ReferenceModel.Fp.First()) == null)
            {
                SetMatchingFpBgdInfo(ReferenceModel.Fp.First(), GetBgd(ReferenceModel));
            }
            BgdQntDataCalculation();
        }

        private void ClearSelectedFpAndRecalculate()
        {
            if (DgvSelectedItemBgd == null)
            {
                return;
            }
            // Empties the selected row's Fp list and recalculates; with no selection nothing
            // happens.
            DgvSelectedItemBgd.Fp.Clear();
            BgdQntDataCalculation();
        }

        /// <summary>
        /// isRunInProgress blocks a second start while a run is being prepared or running. Every
        /// rejecting path resets it to false.
        /// </summary>
        private void RunAutoMatchingWorkflow(MetroWindow window)
        {
            if (isRunInProgress)
            {
                // A call made while a run is preparing or running returns without doing anything.
                return;
            }
            isRunInProgress = true;
            try
            {
                // A matching type not listed here leaves the flag set, as the success paths do.
                switch (TheCurrentMatchingType)
                {
                    case MatchingType.MTS:
                    case MatchingType.MTS_ZDPD_SD:
                        if (DgvSelectedItemBgd == null)
                        {
                            isRunInProgress = false;
                            return;
                        }
                        // Any Fp entry passing CanSelectEntry blocks the run.
                        if (DgvSelectedItemBgd.Fp.Count(CanSelectEntry) != 0)
                        {
                            isRunInProgress = false;
                            return;
                        }
                        // MTS_ZDPD_SD also refuses when any Fp entry satisfies HasNoValue.
                        if (TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD && DgvSelectedItemBgd.Fp.Count(HasNoValue) > 0)
                        {
                            isRunInProgress = false;
                            return;
                        }
                        if (!ValidateConfiguration(window))
                        {
                            isRunInProgress = false;
                            return;
                        }
                        // WaitNewImg is raised before the task starts. The flag is not cleared on
                        // this path, so the run stays marked in progress after this method
                        // returns.
                        WaitNewImg = true;
                        Task.Factory.StartNew(FinishProcessing);
                        break;
                    case MatchingType.MTS_ZDPD_ZD:
                        // MTS_ZDPD_ZD skips the selection checks and relies on PrepareSubmit
                        // alone.
                        if (!PrepareSubmit(window))
                        {
                            isRunInProgress = false;
                            return;
                        }
                        WaitNewImg = true;
                        Task.Factory.StartNew(ResetProcessing);
                        break;
                    case MatchingType.WZF:
                        if (DgvSelectedItemBgd == null)
                        {
                            isRunInProgress = false;
                            return;
                        }
                        if (DgvSelectedItemBgd.Fp.Count(IsEligibleForMatch) != 0)
                        {
                            isRunInProgress = false;
                            return;
                        }
                        if (!ValidateInput(window))
                        {
                            isRunInProgress = false;
                            return;
                        }
                        WaitNewImg = true;
                        Task.Factory.StartNew(LoadMatchingData2);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown on this thread land here; one thrown inside a started
                // task is not caught by this block.
                isRunInProgress = false;
                LogException(ex, GetResourceString(18660));
                ETRIMP_MessageBoxWPF.Show(window, GetResourceString(18672), ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
            }
        }
    }
}
