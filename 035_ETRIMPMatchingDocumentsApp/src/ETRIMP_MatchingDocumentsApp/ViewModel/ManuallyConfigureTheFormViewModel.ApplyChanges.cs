/*
 * Handles edits on the manual matching form. It copies an invoice number across rows whose
 * declaration numbers share a prefix, and commits the "change to" texts. After a text box edit, it
 * checks the box's text, caps the selected row's quantities and amount at what other rows leave
 * unallocated, and rebuilds the totals text. Every step reads the shared allModifyModels list and
 * selectedModifyModel, so a row must be selected first.
 */
using ElraDor.ResourceDic.TextBoxs;
using System;
using System.Collections.Generic;
using System.Linq;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;
using WelveLio;
using ETRIMP_MatchingDocumentsApp.Model;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region MyRegion

        /// <summary>
        /// Copies the selected row's invoice number onto every other row whose selected declaration
        /// number matches it in the first 18 characters but whose DeclarationKeys differ.
        /// </summary>
        private void ApplyBgdFilter()
        {
            try
            {
                if (GetBgdNoSelected(selectedModifyModel) != null)
                {
                    // Only the first 18 characters are compared, so numbers that differ after that
                    // count as the same group.
                    IEnumerable<MatchingModifyModel> oMatchingModifyModels = allModifyModels.Where(e => GetBgdNoSelected(e) != null && AreStringsEqual(SubstringRange(GetBgdNoSelected(e), 0, 18), SubstringRange(GetBgdNoSelected(selectedModifyModel), 0, 18)) && e.DeclarationKeys != selectedModifyModel.DeclarationKeys);
                    if (oMatchingModifyModels.Any())
                    {
                        oMatchingModifyModels.ToList().ForEach(e => SetInvNo(e, GetModifyInvNo(selectedModifyModel)));
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void ApplyBgdChange()
        {
            // An empty text clears the committed value and refreshes the view. A non-empty text is
            // stored without a refresh.
            if (string.IsNullOrEmpty(BgdChangeToText))
            {
                BgdChangeToTextSeleted = string.Empty;
                Refresh();
            }
            else
            {
                BgdChangeToTextSeleted = BgdChangeToText;
            }
        }

        private void ApplyFpChange()
        {
            if (string.IsNullOrEmpty(FpChangeToText))
            {
                FpChangeToTextSeleted = string.Empty;
                Refresh();
            }
            else
            {
                FpChangeToTextSeleted = FpChangeToText;
            }
        }

        private void RefreshView()
        {
            Refresh();
        }
        #endregion

        private void RecalculateMatchingTotals(ExCommandParameter e)
        {
            // The command parameter is cast straight to TipTextBox, so this command expects to be
            // raised from that control.
            TipTextBox _textBox = (TipTextBox)GetCommandParameter(e);
            string name = (string)GetElementName(_textBox);
            if (name != null)
            {
                // Two box names share one pattern check and a third has its own. A match clears
                // the tip popup and a failure sets the shared warning text.
                if (AreStringsEqual(name, GetResourceString(3776)) || AreStringsEqual(name, GetResourceString(3790)))
                {
                    if (IsRegexMatch(GetTextBoxText(_textBox), GetResourceString(18422)))
                    {
                        SetTipPopupText(_textBox, "");
                    }
                    else
                    {
                        SetTipPopupText(_textBox, GetResourceString(18492));
                    }
                }
                else if (AreStringsEqual(name, GetResourceString(3804)))
                {
                    if (IsRegexMatch(GetTextBoxText(_textBox), GetResourceString(18508)))
                    {
                        SetTipPopupText(_textBox, "");
                    }
                    else
                    {
                        SetTipPopupText(_textBox, GetResourceString(18492));
                    }
                }
            }

            if (selectedModifyModel != null)
            {
                if (GetBgdNoSelected(selectedModifyModel) != null)
                {
                    // Same declaration line, different row (compared by SbNo), so the selected row
                    // is left out of what is subtracted.
                    IEnumerable<MatchingModifyModel> sameGroup = allModifyModels.Where(m => AreStringsEqual(GetBgdNoSelected(m), GetBgdNoSelected(selectedModifyModel)) && AreStringsNotEqual(GetModifySbNo(m), GetModifySbNo(selectedModifyModel)));
                    // The declaration key is the export number, a separator and Spxh padded to two
                    // digits, e.g. "3" becomes "03". At least one declaration in the first model
                    // must match, or First throws.
                    IEnumerable<CustomsDeclarationForExport> declarations = allModifyModels.First().CustomsDeclarations.Where(d => AreStringsEqual(ConcatThreeStrings(GetCustomsExportBgdNo(d), GetResourceString(3660), PadLeftString(GetExportSpxh(d), 2, '0')), GetBgdNoSelected(selectedModifyModel)));
                    // Both limits start from the same FdQnt. For example, FdQnt 100 with other
                    // rows holding 30 and 50 leaves 20.
                    decimal ckQnt = GetCustomsExportFdQnt(declarations.First());
                    decimal jhQnt = GetCustomsExportFdQnt(declarations.First());
                    if (sameGroup.Any())
                    {
                        foreach (var item in sameGroup)
                        {
                            ckQnt -= GetCkQnt(item);
                            jhQnt -= GetJhQnt(item);
                        }
                    }
                    // With that 20 left, an entry of 25 is cut to 20. If the others already exceed
                    // the total, the cap becomes 0 rather than a negative number.
                    if (GetCkQnt(selectedModifyModel) > ckQnt)
                    {
                        SetCkQnt(selectedModifyModel, ckQnt < 0 ? 0 : ckQnt);
                        // Moves the caret to the end after the value is overwritten.
                        SetTextBoxSelectionStart(_textBox, GetTextBoxMaxLength(_textBox));
                    }
                    if (GetJhQnt(selectedModifyModel) > jhQnt)
                    {
                        SetJhQnt(selectedModifyModel, jhQnt < 0 ? 0 : jhQnt);
                    }
                }

                if (GetZyspNoSelected(selectedModifyModel) != null)
                {
                    IEnumerable<MatchingModifyModel> sameFpGroup = allModifyModels.Where(m => AreStringsEqual(GetZyspNoSelected(m), GetZyspNoSelected(selectedModifyModel)) && AreStringsNotEqual(GetModifySbNo(m), GetModifySbNo(selectedModifyModel)));
                    IEnumerable<Invoice> invoices = allModifyModels.First().Invoices.Where(i => AreStringsEqual(ConcatStrings(GetInvoiceFpDm(i), GetInvoiceFpNo(i)), GetZyspNoSelected(selectedModifyModel)));
                    Invoice invoice = invoices.First();
                    // The available amount is the invoice amount minus both already-settled
                    // amounts, with the invoice found by FpDm followed by FpNo.
                    decimal je = GetInvoiceJe(invoice) - GetInvoiceYzjsAmt(invoice) - GetMatchingDocumentYzjsAmt(matchingDocumentBizLogic, ConcatStrings(GetInvoiceFpDm(invoice), GetInvoiceFpNo(invoice)));
                    if (sameFpGroup.Any())
                    {
                        foreach (var item in sameFpGroup)
                        {
                            je -= GetJe(item);
                        }
                    }
                    // Works like the quantity cap: it limits the row to the remaining amount, with
                    // a floor of 0.
                    if (GetJe(selectedModifyModel) > je)
                    {
                        SetJe(selectedModifyModel, je < 0 ? 0 : je);
                        SetTextBoxSelectionStart(_textBox, GetTextBoxMaxLength(_textBox));
                    }
                }
            }

            // Totals are summed over MatchingModifyModels, not allModifyModels, and formatted with
            // a resource template.
            SumValuesMatching = (string)FormatText(GetResourceString(18108), MatchingModifyModels.Sum(m => GetCkQnt(m)), MatchingModifyModels.Sum(m => GetJhQnt(m)), MatchingModifyModels.Sum(m => GetJe(m)));
        }
    }
}
