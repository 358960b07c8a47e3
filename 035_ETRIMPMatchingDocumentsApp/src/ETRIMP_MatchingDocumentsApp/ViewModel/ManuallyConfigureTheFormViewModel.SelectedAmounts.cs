/*
 * Belongs to the manual matching view model and covers three jobs: resetting the submit flyouts
 * for the current matching type, running matching after a system-code check, and refilling the
 * selected row's quantity or amount when a combo box selection changes. Runs are guarded by the
 * shared isRunInProgress flag, which every exit path must clear. The recalculation handlers work
 * on selectedModifyModel against allModifyModels. They subtract what the other rows with the same
 * selection already use from the source total, and never let the result go below zero.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using MahApps.Metro.Controls;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{

    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Clears the detail lists and closes the flyouts that belong to TheCurrentMatchingType;
        /// the window argument is not read. The default type and MTS_ZDPD_SD share one branch.
        /// </summary>
        private void ResetFlyouts(MetroWindow e)
        {
            if (TheCurrentMatchingType == MatchingType.WZF)
            {
                ImportDetailssWzf.Clear();
                IsOpenFlyoutsSubmitWzf = false;
                return;
            }

            if (TheCurrentMatchingType == default(MatchingType) || TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD)
            {
                ExportDetailss.Clear();
                ImportDetailss.Clear();
                IsOpenFlyoutsSubmit = false;
                IsOpenFlyoutsSubmitNew = false;
                return;
            }

            if (TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
            {
                CollectionNew.Clear();
                ExportDetailss.Clear();
                ImportDetailss.Clear();
                IsOpenFlyoutsSubmit = false;
                IsOpenFlyoutsSubmitNewZdpdOnlyOne = false;
                // After a ZD reset the view falls back to SD mode, so the next reset takes the SD
                // branch.
                TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
            }
        }

        private void RefreshMatchingState()
        {
            // The company code read from the first row of the system info table must match the
            // global one before any matching runs.
            string cpcode = QuerySystemInfo(matchingDocumentBizLogic).Tables[0].Rows[0][GetResourceString(18230)].ToString();
            if (cpcode != GlobalSystemParam.SysInfoCpcode)
            {
                // The log line is the time, the stored code and the global code, joined with
                // resource text; it goes to a file under the application base directory.
                string[] values = new string[5];
                values[0] = GetCurrentTime().ToString();
                values[1] = GetResourceString(18246);
                values[2] = cpcode;
                values[3] = GetResourceString(18282);
                values[4] = GlobalSystemParam.SysInfoCpcode;
                WriteLog(string.Concat(values), string.Concat(AppDomain.CurrentDomain.BaseDirectory, GetResourceString(18298)));
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, GetResourceString(18326), ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // isRunInProgress blocks a second run while one is in progress. Every return below line 72
            // must clear it. The background branch clears it in RunImportCallback instead.
            if (isRunInProgress)
            {
                return;
            }
            isRunInProgress = true;

            if (TheCurrentMatchingType == default(MatchingType))
            {
                // The default type checks matchingModels when import details exist and
                // allModifyModels otherwise, so either empty set ends the run with no work done.
                if (HasImportDetails ? matchingModels.Count < 1 : allModifyModels.Count < 1)
                {
                    isRunInProgress = false;
                    return;
                }
                RunMatching2();
                BgdQntCalculation = GetResourceString(3660);
                if (!string.IsNullOrEmpty(fpRemark))
                {
                    CompanyCodeText = fpRemark;
                }
                AssociationNumber = ResolveYearText(CompanyCodeText);
                isRunInProgress = false;
                return;
            }

            if (TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD || TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
            {
                if (matchingModels.Count < 1)
                {
                    isRunInProgress = false;
                    return;
                }
                // With this setting, matching runs on a thread-pool task and WaitNewImgZDPD shows
                // the wait state. The run flag stays set here and RunImportCallback clears it.
                if (GlobalSystemParam.CAGJCompanyUsing)
                {
                    WaitNewImgZDPD = true;
                    Task.Factory.StartNew(new Action(RunImportCallback));
                    return;
                }
                RunMatching2();
                BgdQntCalculation = GetResourceString(3660);
                if (!string.IsNullOrEmpty(fpRemark))
                {
                    CompanyCodeText = fpRemark;
                }
                AssociationNumber = ResolveYearText(CompanyCodeText);
                isRunInProgress = false;
                return;
            }

            // WZF loads data with LoadMatchingData instead of RunMatching2 and does not touch
            // CompanyCodeText or AssociationNumber.
            if (TheCurrentMatchingType == MatchingType.WZF)
            {
                if (matchingModels.Count < 1)
                {
                    isRunInProgress = false;
                    return;
                }
                LoadMatchingData();
                BgdQntCalculation = GetResourceString(3660);
                isRunInProgress = false;
            }
        }

        /// <summary>
        /// Runs off the UI thread, so the wait flag is cleared through the dispatcher.
        /// </summary>
        private void RunImportCallback()
        {
            try
            {
                RunMatching2();
                BgdQntCalculation = GetResourceString(3660);
                if (!string.IsNullOrEmpty(fpRemark))
                {
                    CompanyCodeText = fpRemark;
                }
                AssociationNumber = ResolveYearText(CompanyCodeText);
                Application.Current.Dispatcher.Invoke(new Action(ClearWaitNewImg), new object[0]);
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(ClearWaitNewImgOnError), new object[0]);
                LogException(ex, GetResourceString(18346));
            }
            // Placed after try/catch so the run flag is released on success and on error alike.
            isRunInProgress = false;
        }

        private void ClearWaitNewImg()
        {
            WaitNewImgZDPD = false;
        }

        private void ClearWaitNewImgOnError()
        {
            WaitNewImgZDPD = false;
        }

        private static void EmptyHandler()
        { }

        /// <summary>
        /// Fires on SelectionChanged. It rebuilds the selected row's CkQnt and JhQnt from the
        /// export line total, less what the other rows on the same declaration line already claim.
        /// </summary>
        private void UpdateSelectedAmounts(ExCommandParameter e)
        {
            // GetType is compared exactly, so only events raised by a ComboBox itself pass;
            // subclasses and other selectors are ignored.
            if (((SelectionChangedEventArgs)GetCommandEventArgs(e)).OriginalSource.GetType() != typeof(ComboBox))
            {
                return;
            }
            if (selectedModifyModel == null)
            {
                return;
            }
            try
            {
                ComboBox combobox = (ComboBox)GetCommandSender(e);
                // No recalculation when the combo's item equals the row's current selection.
                if (combobox.SelectedItem.Equals(GetBgdNoSelected(selectedModifyModel)))
                {
                    return;
                }

                decimal zdzl = new decimal(0);
                decimal gloss = new decimal(0);
                var matchingModifyModel = allModifyModels.Where(IsSameMatchingModel);
                if (matchingModifyModel.Any())
                {
                    var customsDeclarationForExport = allModifyModels.First().CustomsDeclarations.Where(IsMatchingExport);
                    if (customsDeclarationForExport.Any())
                    {
                        zdzl = GetCustomsExportFdQnt(customsDeclarationForExport.First());
                        gloss = GetCustomsExportFdQnt(customsDeclarationForExport.First());
                        foreach (var v in matchingModifyModel)
                        {
                            // Example: a total of 100, with two other rows holding 30 and 50,
                            // leaves 20. If the others held 120, the result of -20 is set as 0.
                            zdzl -= GetCkQnt(v);
                            gloss -= GetJhQnt(v);
                        }
                        SetCkQnt(selectedModifyModel, zdzl < new decimal(0) ? new decimal(0) : zdzl);
                        SetJhQnt(selectedModifyModel, gloss < new decimal(0) ? new decimal(0) : gloss);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, GetResourceString(18366));
            }
        }

        /// <summary>
        /// Matches rows with the same declaration selection but a different SbNo, so the selected
        /// row itself is left out.
        /// </summary>
        private bool IsSameMatchingModel(MatchingModifyModel e)
        {
            return object.Equals(GetBgdNoSelected(e), GetBgdNoSelected(selectedModifyModel))
                && !object.Equals(GetModifySbNo(e), GetModifySbNo(selectedModifyModel));
        }

        private bool IsMatchingExport(CustomsDeclarationForExport e)
        {
            // The key is built as the declaration number, then resource text, then the item number
            // padded to two digits: item 3 becomes "03" and item 12 stays "12". It is compared
            // with the row's selected value.
            return object.Equals(string.Concat(GetCustomsExportBgdNo(e), GetResourceString(3660), GetExportSpxh(e).ToString().PadLeft(2, '0')),
                GetBgdNoSelected(selectedModifyModel));
        }

        /// <summary>
        /// The invoice counterpart of UpdateSelectedAmounts. It sets Je to the invoice amount less
        /// the already-settled amount, less the Je of other rows using the same invoice.
        /// </summary>
        private void UpdateSelectedInvoiceAmounts(ExCommandParameter e)
        {
            if (((SelectionChangedEventArgs)GetCommandEventArgs(e)).OriginalSource.GetType() != typeof(ComboBox))
            {
                return;
            }
            if (selectedModifyModel == null)
            {
                return;
            }
            try
            {
                ComboBox combobox = (ComboBox)GetCommandSender(e);
                if (combobox.SelectedItem.Equals(GetZyspNoSelected(selectedModifyModel)))
                {
                    return;
                }

                decimal count = new decimal(0);
                var matchingModifyModel = allModifyModels.Where(IsSameModelKey);

                if (matchingModifyModel.Any())
                {
                    var invoices = allModifyModels.First().Invoices.Where(IsMatchingInvoice);

                    if (invoices.Any())
                    {
                        // Example: invoice 500, settled 100, and other rows holding 150 gives 250.
                        // A negative result is stored as 0.
                        count = GetInvoiceJe(invoices.First()) - GetInvoiceYzjsAmt(invoices.First());
                        foreach (var v in matchingModifyModel)
                        {
                            count -= GetJe(v);
                        }
                        SetJe(selectedModifyModel, count < new decimal(0) ? new decimal(0) : count);
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, GetResourceString(18394));
            }
        }

        /// <summary>
        /// Same invoice selection, different SbNo, which excludes the selected row.
        /// </summary>
        private bool IsSameModelKey(MatchingModifyModel e)
        {
            return object.Equals(GetZyspNoSelected(e), GetZyspNoSelected(selectedModifyModel))
                && !object.Equals(GetModifySbNo(e), GetModifySbNo(selectedModifyModel));
        }

        private bool IsMatchingInvoice(Invoice e)
        {
            // An invoice matches when its code and number joined together equal the row's selected
            // value.
            return object.Equals(string.Concat(GetInvoiceFpDm(e), GetInvoiceFpNo(e)), GetZyspNoSelected(selectedModifyModel));
        }
    }
}
