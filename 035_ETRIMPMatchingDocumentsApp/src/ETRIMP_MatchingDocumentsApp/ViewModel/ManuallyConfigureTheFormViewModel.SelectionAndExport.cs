/*
 * Keeps the manual matching form's document edits consistent and drives the auto-matching entry
 * point and its result panel. Edits to the reference item, or to the selected export detail, are
 * copied to every other row with the same customs declaration number, inside try blocks that
 * either swallow or log failures. Opening auto-matching either shows a modal window bound to the
 * shared instance or resets the matching models and queues a load. The export methods then set the
 * result flyout's status text, directory message, picture and export-button visibility from the
 * counts and data flags.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entities;
using MahApps.Metro.Controls;


namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region 更变选中的单据值
        private void ResetBgdPanel(ExCommandParameter e)
        {
            // A null original means no edit is pending, so the panel is left as it is.
            if (BgdChangeToTextOriginal == null)
            {
                return;
            }
            IsBottomListOpenBgd = false;
            IsBgdRefreshNeeded = false;
            // Restores the edited text to its saved original after closing the list and clearing
            // the refresh flag.
            BgdChangeToTextNew = BgdChangeToTextOriginal;
        }

        private void ResetFpPanel(ExCommandParameter e)
        {
            // Same guard as the declaration panel: nothing to restore when no original was saved.
            if (FpChangeToTextOriginal == null)
            {
                return;
            }
            IsBottomListOpenFp = false;
            IsFpRefreshNeeded = false;
            FpChangeToTextNew = FpChangeToTextOriginal;
        }

        private void UpdateMatchingFromSelected()
        {
            try
            {
                // Copying only runs outside the auto-matching entity type.
                if (GetCurrentEntityType(MatchingDocumentsViewModel.instance) != TheCurrentEntityType.自动配单)
                {
                    if (ReferenceModel == null)
                    {
                        return;
                    }
                    // When this option is configured, invoice numbers are not copied across rows.
                    if (IsCkfpNumConfigured(new OptionXmlCommon()))
                    {
                        return;
                    }
                    // Iterates over a list snapshot of the collection, not the collection itself.
                    List<MatchingModifyNewModel> matchingList = CollectionNew.ToList();
                    matchingList.ForEach(CopyMatchedValueToItem);
                }
            }
            catch (Exception)
            {
            }
        }

        private void CopyMatchedValueToItem(MatchingModifyNewModel matchingModify)
        {
            // Rows are linked by equal customs export declaration numbers, and the reference's
            // second invoice-number value is written into each one.
            if (AreStringsEqual(GetCustomsExportBgdNo(GetBgd(matchingModify)), GetCustomsExportBgdNo(GetBgd(ReferenceModel))))
            {
                SetExportInvNo(GetBgd(matchingModify), GetExportInvNo2(GetBgd(ReferenceModel)));
            }
        }

        private void ApplyExportSelection()
        {
            try
            {
                // The filter carries the prefix that both detail lists are matched against.
                BgdPrefixFilter matcher = new BgdPrefixFilter();
                if (ExportDetailssSelected == null)
                {
                    return;
                }
                // A selection without a declaration number or invoice number has nothing to
                // propagate.
                if (IsNullOrEmptyString(GetExportBgdNo(ExportDetailssSelected)))
                {
                    return;
                }
                if (IsNullOrEmptyString(GetExportInvNo(ExportDetailssSelected)))
                {
                    return;
                }
                if (IsCkfpNumConfigured(new OptionXmlCommon()))
                {
                    return;
                }
                // Longer numbers are cut to their first 18 characters. A 20-character number gives
                // an 18-character prefix, and a number of 18 characters or fewer is used whole.
                matcher.BgdPrefix = GetStringLength(GetExportBgdNo(ExportDetailssSelected)) > 18 ? SubstringRange(GetExportBgdNo(ExportDetailssSelected), 0, 18) : GetExportBgdNo(ExportDetailssSelected);
                // The main list and the auto-matching list use different match predicates on the
                // same prefix, and both receive the selected invoice number.
                List<ExportDetails> exportList = ExportDetailss.Where(matcher.MatchesBgdPrefix).ToList();
                exportList.ForEach(ApplySelectedExportDetail);
                List<ExportDetails> zdpdList = ExportDetailssZdpd.Where(matcher.MatchesBgdPrefixAlt).ToList();
                zdpdList.ForEach(ApplySelectedExportDetailToZdpd);
            }
            catch (Exception)
            {
            }
        }

        private void ApplySelectedExportDetail(ExportDetails exportDetail)
        {
            SetDetailsInvNo(exportDetail, GetExportInvNo(ExportDetailssSelected));
        }

        private void ApplySelectedExportDetailToZdpd(ExportDetails exportDetail)
        {
            SetDetailsInvNo(exportDetail, GetExportInvNo(ExportDetailssSelected));
        }

        private void LoadBusinessTypeFilters()
        {
            try
            {
                if (ReferenceModel != null)
                {
                    if (GetBgd(ReferenceModel) == null)
                    {
                        return;
                    }
                    BusinessTypeFilterContext filterContext = new BusinessTypeFilterContext();
                    // The reference declaration's business type is a comma-separated code list.
                    // Each code then goes to the filter context, which uses these selected codes.
                    filterContext.SelectedCodes = SplitString(GetBgdBusinessType(GetBgd(ReferenceModel)), new char[] { ',' });
                    BusinessTypeCodes.ToList().ForEach(filterContext.SelectBusinessType);
                }
            }
            catch (Exception ex)
            {
                LogException(ex, GetResourceString(18916));
            }
        }

        private void ApplyMatchingToCollection()
        {
            try
            {
                if (ReferenceModel != null)
                {
                    if (GetBgd(ReferenceModel) == null)
                    {
                        return;
                    }
                    // An empty note after normalizing means there is nothing to copy.
                    if (IsNullOrEmptyString(NormalizeText(GetBgdMxNote(GetBgd(ReferenceModel)))))
                    {
                        return;
                    }
                    // Candidates share the reference's customs export number and have no note of
                    // their own, so existing notes are never overwritten.
                    List<MatchingModifyNewModel> matchingList = CollectionNew.Where(IsMatchingCandidate).ToList();
                    matchingList.ForEach(ApplyReferenceToItem);
                }
            }
            catch (Exception ex)
            {
                LogException(ex, GetResourceString(18942));
            }
        }

        private void ApplyReferenceToItem(MatchingModifyNewModel matchingModify)
        {
            SetBgdMxNote(GetBgd(matchingModify), GetBgdMxNote(GetBgd(ReferenceModel)));
        }

        private bool IsMatchingCandidate(MatchingModifyNewModel matchingModify)
        {
            return AreStringsEqual(GetCustomsExportBgdNo(GetBgd(matchingModify)), GetCustomsExportBgdNo(GetBgd(ReferenceModel))) && IsNullOrEmptyString(NormalizeText(GetBgdMxNote(GetBgd(matchingModify))));
        }
        #endregion

        /// <summary>
        /// 点击自动配单出来界面
        /// </summary>
        private void OpenAutoMatchingWindow(MetroWindow senderWin)
        {
            // A normalized company code shorter than 10 characters blocks auto-matching with a
            // prompt.
            if (GetStringLength(NormalizeText(CompanyCodeText)) < 10)
            {
                ETRIMP_MessageBoxWPF.Show(senderWin, GetResourceString(13548), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            // With this global flag on, auto-matching runs in its own modal window. Otherwise the
            // models are cleared and a load is queued on the sender window.
            if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing)
            {
                this.IsOpenFlyoutsSubmitNewZdpdOnlyOne = true;
                ResetZdpdState();
                // Refreshes the shared supplier company list before the window opens.
                ETRIMP_Common.GlobalSystemParam.ZDPDCompanyList = new OptionXmlCommon().GetSuppliearCompany();
                WPF_AutoMatching autoMatching = new WPF_AutoMatching();
                // The owner is the first active application window, or null when none is active.
                SetWindowOwner(autoMatching, GetAppWindows(GetApplicationCurrent()).Cast<System.Windows.Window>().FirstOrDefault(IsMatchingWindow));
                // The window shares this instance as its data context, so its bindings act on the
                // same state.
                SetDataContext(autoMatching, instance);
                autoMatching.ShowDialog();
                return;
            }
            ClearNewModels(matchingModels);
            TheCurrentMatchingType = MatchingType.MTS_ZDPD_ZD;
            // Clears any commodity selection before the queued load.
            SetCommodityAllSelected(GetCommodityViewModelInstance(), false);
            QueueWindowLoad(senderWin);
        }

        private static bool IsMatchingWindow(object window)
        {
            return IsWindowActive(window);
        }

        #region 导出功能
        private void UpdateExportStatus()
        {
            IsOpenFlyoutsSubmitNewZdpdOnlyOne = false;
            IsOpenFlyOutWait = false;
            // Only the first missing-data reason applies, checked in this order: invoices,
            // declarations, import declarations, differing-year declarations, then an empty
            // collection. When all data is present and rows exist, the message stays empty.
            string directoryText = "";
            if (!isHaveFpData)
            {
                directoryText = GetResourceString(18962);
            }
            else if (!isHaveBgdData)
            {
                directoryText = GetResourceString(18990);
            }
            else if (!isHaveImportBgdData)
            {
                directoryText = GetResourceString(19020);
            }
            else if (!isHaveDifferenceYearBgd)
            {
                directoryText = GetResourceString(13630);
            }
            else if (!CollectionNew.Any())
            {
                directoryText = GetResourceString(19066);
                // The export button is hidden only in the empty-collection case. The other
                // branches leave its visibility unchanged.
                ZdpdExportVisibility = Visibility.Collapsed;
            }
            // Opens the result flyout in its not-completed state: picture hidden and clicks
            // disabled.
            IsOpenFlyOutZdpdResult = true;
            ResultPic = Visibility.Collapsed;
            ExportStatus = GetResourceString(19136);
            ExportDriectoryText = directoryText;
            IsEnableClick = false;
            IsTaskLoad = false;
        }

        private void RefreshLoadText()
        {
            // Both counts feed the load message.
            LoadText = FormatStringWithTwo(GetResourceString(19150), ypdCount, ddpdCount);
        }

        private void RefreshExportState()
        {
            // Preselects the first model so the result view has a row to show.
            if (CountModifyNewModels(matchingModels) > 0)
            {
                MatchingModifyNewModelSelected = matchingModels.First();
            }
            IsOpenFlyOutZdpdResult = true;
            ExportStatus = GetResourceString(19204);
            // A nonzero second count shows both counts and enables export. For example, with 5 and
            // 0, only the first count appears and export is hidden.
            if (ddpdCount != 0)
            {
                ExportDriectoryText = FormatStringWithTwo(GetResourceString(19248), ypdCount, ddpdCount);
                ZdpdExportVisibility = Visibility.Visible;
            }
            else
            {
                ExportDriectoryText = FormatStringWithOne(GetResourceString(19218), ypdCount);
                ZdpdExportVisibility = Visibility.Collapsed;
            }
            ResultPic = Visibility.Visible;
            IsEnableClick = false;
        }

        private void InitializeExportState()
        {
            // Sets the same flyout state as the status update, but with an empty directory message
            // and without closing the other flyouts or changing export visibility.
            if (CountModifyNewModels(matchingModels) > 0)
            {
                MatchingModifyNewModelSelected = matchingModels.First();
            }
            IsOpenFlyOutZdpdResult = true;
            ResultPic = Visibility.Collapsed;
            ExportStatus = GetResourceString(19136);
            ExportDriectoryText = "";
            IsEnableClick = false;
            IsTaskLoad = false;
        }
        #endregion
    }
}
