/*
 * Helpers for a view model that matches invoice ("Fp") entries by hand. Static predicates check an
 * entry's error texts. LoadMatchingData2 builds a DataAccessHelpers from two queries, runs its
 * RefreshSummary on the UI dispatcher and then clears isRunInProgress. ExecuteRecalculate runs
 * after an edit in a TipTextBox. It finds the edited field by the box's element name, sets the
 * box's tip text from a regex check, and then clamps that field's value on currentFp to a computed
 * limit. Values that depend on the edited one are recomputed from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ETRIMP_MatchingDocumentsApp.Model;
using ElraDor.ResourceDic.TextBoxs;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel: ObservableObject
    {
        /// <summary>
        /// Returns true if any of the four error texts read from the entry is non-empty, so an
        /// entry without errors gives false.
        /// </summary>
        private static bool CanSelectEntry(object e)
        {
            return !IsNullOrEmptyString(GetFpQntUseErrorText(e))
                || !IsNullOrEmptyString(GetFpSeUseErrorText(e))
                || !IsNullOrEmptyString(GetFpJeUseErrorText(e))
                || !IsNullOrEmptyString(GetFpTsAmtErrorText(e));
        }

        /// <summary>
        /// True only if the entry's QntZs error text is non-empty.
        /// </summary>
        private static bool HasNoValue(object e)
        {
            return !IsNullOrEmptyString(GetFpQntZsErrorText(e));
        }

        /// <summary>
        /// MTSMethod runs before the flag is cleared, so isRunInProgress stays set while it runs.
        /// </summary>
        private void FinishProcessing()
        {
            MTSMethod();
            isRunInProgress = false;
        }

        /// <summary>
        /// Same four tests as CanSelectEntry: true when at least one error text is present.
        /// </summary>
        private static bool IsEligibleForMatch(object e)
        {
            return !IsNullOrEmptyString(GetFpQntUseErrorText(e))
                || !IsNullOrEmptyString(GetFpSeUseErrorText(e))
                || !IsNullOrEmptyString(GetFpJeUseErrorText(e))
                || !IsNullOrEmptyString(GetFpTsAmtErrorText(e));
        }

        private void LoadMatchingData2()
        {
            DataAccessHelpers helper = new DataAccessHelpers();
            helper.ViewModel = this;
            // The maximum number is left-padded with '0' to eight characters, so "123" becomes
            // "00000123".
            helper.Label = (string)PadLeftString(GetMaxSbnoDbts(matchingDocumentBizLogic, string.Format(GetResourceString(15990), YearOfDeclaration, PcOfDeclaration)), 8, '0');
            // IsValid stays false if the data set is null, has no tables or has no rows.
            helper.IsValid = false;

            DataSet dataSet = (DataSet)QueryMatchingDocumentData(matchingDocumentBizLogic, GetResourceString(16104), "");
            try
            {
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    // bool.TryParse writes false when the text does not parse, so unparseable text
                    // also leaves IsValid false.
                    bool.TryParse(dataSet.Tables[0].Rows[0][GetResourceString(16134)].ToString(), out helper.IsValid);
                }
            }
            finally
            {
                // The data set is disposed even if reading the row throws.
                if (dataSet != null) dataSet.Dispose();
            }

            Action refresh = helper.RefreshSummary;
            // Dispatcher.Invoke runs RefreshSummary on the UI thread and blocks until it returns,
            // so the flag is cleared only after the summary has been refreshed.
            Application.Current.Dispatcher.Invoke(refresh, new object[0]);
            isRunInProgress = false;
        }

        private void ResetProcessing()
        {
            MTSMethod();
            isRunInProgress = false;
        }

        private static IEnumerable<string> GetFpNames(object e)
        {
            var fps = ((MatchingModifyNewModel)e).Fp;
            // The SelectFpName delegate is created once and cached in the static field, then
            // reused by later calls.
            if (fpNameSelector == null)
            {
                fpNameSelector = SelectFpName;
            }
            // Select is deferred, so the names are read only when the result is enumerated.
            return fps.Select(fpNameSelector);
        }

        private static MatchingHelpers.GroupHolder<IGrouping<IEnumerable<string>, MatchingModifyNewModel>> WrapGroup(IGrouping<IEnumerable<string>, MatchingModifyNewModel> e)
        {
            return new MatchingHelpers.GroupHolder<IGrouping<IEnumerable<string>, MatchingModifyNewModel>>(e);
        }

        private static bool IsFirstKeyMatch(object e)
        {
            // True when the Bgd's ZnpdFlag equals the resource string, compared with
            // AreStringsEqual.
            return AreStringsEqual(GetCustomsExportZnpdFlag(GetBgd(e)), GetResourceString(16164));
        }

        private static bool IsSecondKeyMatch(object e)
        {
            // Same comparison as IsFirstKeyMatch, so both give the same result for the same entry.
            return AreStringsEqual(GetCustomsExportZnpdFlag(GetBgd(e)), GetResourceString(16164));
        }

        void ClearDetailLists()
        {
            ExportDetailss.Clear();
            ImportDetailss.Clear();
        }

        private static string SelectFpName(object e)
        {
            return (string)GetInvoiceXfswsbh(e);
        }

        private void ExecuteRecalculate(ExCommandParameter e)
        {
            TipTextBox fpTxtBox;
            decimal qnt_bgd, d_fp_je, d_fp_limit, d_fp_ts;
            string objects = "";

            fpTxtBox = (TipTextBox)GetCommandSender(e);
            objects = (string)GetElementName(fpTxtBox);
            // A sender without an element name is ignored.
            if (objects == null)
                return;

            if (objects == GetResourceString(18704))
            {
                // The tip text is cleared when the text matches the pattern. Otherwise it shows
                // the error message. This happens even if no entry is current.
                SetTipPopupText(fpTxtBox, Regex.IsMatch(fpTxtBox.Text, GetResourceString(18776)) ? "" : GetResourceString(18492));
                if (currentFp == null)
                    return;

                qnt_bgd = BgdQntDataCalculation(currentFp);
                // A used quantity above the calculated limit, or a zero or negative value, is
                // replaced by the limit, with a floor of zero, and the caret moves to the end.
                if (GetMatchingFpQntUse(currentFp) > qnt_bgd || GetMatchingFpQntUse(currentFp) <= 0)
                {
                    // The value is written to DgvSelectedItemFp but read from currentFp. Example:
                    // a limit of 10 turns a used quantity of 12 or 0 into 10, and a limit of -3
                    // gives 0.
                    SetMatchingFpQntUse(DgvSelectedItemFp, qnt_bgd < 0 ? 0 : qnt_bgd);
                    SetTextBoxSelectionStart(fpTxtBox, GetTextBoxMaxLength(fpTxtBox));
                }

                // Shows the remaining quantity, so a limit of 10 with 4 used shows 6.
                BgdQntCalculation = string.Format(GetResourceString(14168), qnt_bgd - GetMatchingFpQntUse(currentFp));
                // The dependent amounts below are recalculated only in the automatic matching
                // mode.
                if (GetCurrentEntityType(MatchingDocumentsViewModel.instance) != TheCurrentEntityType.自动配单)
                    return;

                // QntZS is recomputed from the reference model's Bgd.
                currentFp.QntZS = QntZs_ZDPD(currentFp, (Entities.CustomsDeclaration.NewMatchingBgdModel)GetBgd(ReferenceModel));

                // The amount used is the unit amount times the quantity used. For example, Je 100,
                // Qnt 8 and 2 used give 100/8×2 = 25.00. A zero quantity gives 0 and avoids a
                // division by zero.
                if (GetInvoiceQnt(currentFp) != 0)
                    SetMatchingFpJeUse(currentFp, Math.Round(GetInvoiceJe(currentFp) / GetInvoiceQnt(currentFp) * GetMatchingFpQntUse(currentFp), 2, MidpointRounding.AwayFromZero));
                else
                    SetMatchingFpJeUse(currentFp, 0);

                // The refund amount is a percentage of the amount used: 25.00 at a rate of 13
                // gives 3.25.
                if (GetMatchingFpTsjhTsl(currentFp) != 0)
                    SetMatchingFpTsAmt(currentFp, Math.Round(GetMatchingFpJeUse(currentFp) * GetMatchingFpTsjhTsl(currentFp) / 100, 2, MidpointRounding.AwayFromZero));
                else
                    SetMatchingFpTsAmt(currentFp, 0);

                // The tax used follows the same percentage rule, with the Tsjh rate in place of
                // the refund rate.
                if (GetMatchingFpTsjhSl(currentFp) != 0)
                    SetMatchingFpSeUse(currentFp, Math.Round(GetMatchingFpJeUse(currentFp) * GetMatchingFpTsjhSl(currentFp) / 100, 2, MidpointRounding.AwayFromZero));
                else
                    SetMatchingFpSeUse(currentFp, 0);

                SetMatchingFpQntZSIsEnabled(currentFp, true);
            }
            else if (objects == GetResourceString(18720))
            {
                SetTipPopupText(fpTxtBox, Regex.IsMatch(fpTxtBox.Text, GetResourceString(18846)) ? "" : GetResourceString(18492));
                if (currentFp == null)
                    return;

                d_fp_je = FpJeDataCalculation(currentFp);
                if (GetMatchingFpJeUse(currentFp) > d_fp_je || GetMatchingFpJeUse(currentFp) <= 0)
                {
                    // The amount is clamped like the quantity, and the tax is then reset to its
                    // computed limit.
                    SetMatchingFpJeUse(DgvSelectedItemFp, d_fp_je < 0 ? 0 : Math.Round(d_fp_je, 2));
                    SetTextBoxSelectionStart(fpTxtBox, GetTextBoxMaxLength(fpTxtBox));
                    SetMatchingFpSeUse(DgvSelectedItemFp, FpSeDataCalculation(currentFp));
                }
                else if (GetMatchingFpJeUse(currentFp) == d_fp_je)
                {
                    // If the amount equals its limit exactly, the tax limit is used directly
                    // rather than recomputed.
                    SetMatchingFpSeUse(DgvSelectedItemFp, FpSeDataCalculation(currentFp));
                }
                else
                {
                    // If the amount is below its limit, tax is the amount times the invoice rate,
                    // so 50 at 13 gives 6.50.
                    SetMatchingFpSeUse(DgvSelectedItemFp, Math.Round(GetMatchingFpJeUse(currentFp) * GetInvoiceSl(currentFp) / 100, 2, MidpointRounding.AwayFromZero));
                }

                SetMatchingFpTsAmt(DgvSelectedItemFp, Math.Round(GetMatchingFpJeUse(currentFp) * GetMatchingFpTsjhTsl(currentFp) / 100, 2, MidpointRounding.AwayFromZero));
                // The refund amount may never exceed the tax used, so it is capped at that value.
                if (GetFpTsAmount(DgvSelectedItemFp) > GetMatchingFpSeUse(DgvSelectedItemFp))
                    SetMatchingFpTsAmt(DgvSelectedItemFp, GetMatchingFpSeUse(DgvSelectedItemFp));
            }
            else if (objects == GetResourceString(18734))
            {
                SetTipPopupText(fpTxtBox, Regex.IsMatch(fpTxtBox.Text, GetResourceString(18846)) ? "" : GetResourceString(18492));
                if (currentFp == null)
                    return;

                // The tax used is compared against the tax limit. An
                // out-of-range value is recomputed from the amount used and the invoice rate.
                d_fp_limit = FpSeDataCalculation(currentFp);
                if (GetMatchingFpSeUse(currentFp) > d_fp_limit || GetMatchingFpSeUse(currentFp) <= 0)
                {
                    // The limit variable is reused to hold the recomputed tax: 40 at 13 gives
                    // 5.20.
                    d_fp_limit = Math.Round(GetMatchingFpJeUse(currentFp) * GetInvoiceSl(currentFp) / 100, 2, MidpointRounding.AwayFromZero);
                    SetMatchingFpSeUse(currentFp, d_fp_limit < 0 ? 0 : Math.Round(d_fp_limit, 2));
                    SetTextBoxSelectionStart(fpTxtBox, GetTextBoxMaxLength(fpTxtBox));
                }

                // After the tax changes, the refund amount is capped at the tax again.
                if (GetFpTsAmount(currentFp) > GetMatchingFpSeUse(currentFp))
                    SetMatchingFpTsAmt(currentFp, GetMatchingFpSeUse(currentFp));
            }
            else if (objects == GetResourceString(18748))
            {
                SetTipPopupText(fpTxtBox, Regex.IsMatch(fpTxtBox.Text, GetResourceString(18846)) ? "" : GetResourceString(18492));
                if (currentFp == null)
                    return;

                // A refund amount above the tax used, or a zero or negative one, is rebuilt from
                // the amount and the refund rate.
                if (GetFpTsAmount(currentFp) > GetMatchingFpSeUse(currentFp) || GetFpTsAmount(currentFp) <= 0)
                {
                    d_fp_ts = Math.Round(GetMatchingFpJeUse(currentFp) * GetMatchingFpTsjhTsl(currentFp) / 100, 2, MidpointRounding.AwayFromZero);
                    // The rebuilt refund amount is capped at the tax used before it is stored.
                    if (d_fp_ts > GetMatchingFpSeUse(currentFp))
                        d_fp_ts = GetMatchingFpSeUse(currentFp);
                    SetMatchingFpTsAmt(currentFp, d_fp_ts < 0 ? 0 : Math.Round(d_fp_ts, 2));
                    SetTextBoxSelectionStart(fpTxtBox, GetTextBoxMaxLength(fpTxtBox));
                }
            }
            else if (objects == GetResourceString(18762))
            {
                // This field is only validated, and no value is recalculated.
                SetTipPopupText(fpTxtBox, Regex.IsMatch(fpTxtBox.Text, GetResourceString(18846)) ? "" : GetResourceString(18492));
            }
        }
    }
}
