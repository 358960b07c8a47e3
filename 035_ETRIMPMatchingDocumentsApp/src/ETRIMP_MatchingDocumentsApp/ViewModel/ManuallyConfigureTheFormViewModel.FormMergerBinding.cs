/*
 * Pairs declaration lines (NewMatchingBgdModel) with invoice detail lines by name, unit and
 * quantity, and passes each agreeing pair to ApplyMatchingDocuments. Declaration lines are grouped
 * into the caller's dictionary, and detail lines from invoices kept by HasNoFirstVatInvoice are
 * grouped into a local one. Only declaration groups kept by HasExactlyOneItem are tried; for each
 * one, invoice groups are narrowed by name and unit, then procType picks the note and quantity
 * rules that decide the match.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region 方法
        /// <summary>
        /// bgdDic is owned by the caller and is refilled here, so the caller can read the
        /// declaration grouping after the call; an unrecognised procType, including the default "",
        /// builds both groupings but applies nothing.
        /// </summary>
        private void FormMergerBinding(ObservableCollection<NewMatchingBgdModel> selectedBgdListItems, ObservableCollection<NewMatchingFpModel> selectedFpListItems, Dictionary<string, ObservableCollection<NewMatchingBgdModel>> bgdDic, string procType = "")
        {
            // Clearing first keeps groups from an earlier call from mixing with this selection.
            bgdDic.Clear();
            foreach (var item in selectedBgdListItems)
            {
                // The key is spxh, hgcmname and cj_unit joined with no separator, so lines equal
                // in all three share one group.
                if (bgdDic.Keys.Contains(item.spxh + item.hgcmname + item.cj_unit))
                {
                    bgdDic[item.spxh + item.hgcmname + item.cj_unit].Add(item);
                }
                else
                {
                    bgdDic.Add(item.spxh + item.hgcmname + item.cj_unit, new ObservableCollection<NewMatchingBgdModel>() { item });
                }
            }

            // Only the VatInvoiceDz detail lines of invoices that pass HasNoFirstVatInvoice are
            // grouped; the invoices themselves are not matched.
            var fpDz = selectedFpListItems.Where(HasNoFirstVatInvoice);

            // Invoice details are keyed by hwmc followed by dw, so a key starts with the goods
            // name, which the StartsWith test below relies on.
            Dictionary<string, ObservableCollection<NewMatchingFpModel>> fpDic = new Dictionary<string, ObservableCollection<NewMatchingFpModel>>();

            foreach (var item in fpDz)
            {
                foreach (var itemm in item.VatInvoiceDz)
                {
                    if (fpDic.Keys.Contains(itemm.hwmc + itemm.dw))
                    {
                        fpDic[itemm.hwmc + itemm.dw].Add(itemm);
                    }
                    else
                    {
                        fpDic.Add(itemm.hwmc + itemm.dw, new ObservableCollection<NewMatchingFpModel> { itemm });
                    }
                }
            }

            var bgdGroups = bgdDic.Where(HasExactlyOneItem);

            if (bgdGroups != null && bgdGroups.Count() > 0 && fpDic != null && fpDic.Count > 0)
            {
                foreach (var item in bgdGroups)
                {
                    var bgdModel = item.Value.First();

                    // The unit is cj_unit unless it is "035", then fd2_unit if it is set and not
                    // "035", otherwise fd_unit; for example cj_unit "035", fd2_unit "" and fd_unit
                    // "007" give "007".
                    string measureUnits = "";

                    if (bgdModel.cj_unit != "035")
                    {
                        measureUnits = bgdModel.cj_unit;
                    }
                    else if (bgdModel.fd2_unit != "035" && !string.IsNullOrEmpty(bgdModel.fd2_unit))
                    {
                        measureUnits = bgdModel.fd2_unit;
                    }
                    else
                    {
                        measureUnits = bgdModel.fd_unit;
                    }


                    // An invoice group qualifies when its key begins with hgcmname and at least
                    // one of its items has the chosen unit, so a group can still hold items in
                    // other units.
                    var filterfpList = fpDic.Where(f => f.Key.StartsWith(bgdModel.hgcmname)
                       && (f.Value.Select(a => a.Unit).Contains(measureUnits)));

                    if (filterfpList != null && filterfpList.Count() > 0)
                    {
                        if (procType == "SPLC_BGD_FP")
                        {
                            var spxh = ETRIMP_Common.CommonFunctions.GetConvertSpxh(bgdModel.spxh);
                            List<NewMatchingFpModel> newFpList = new List<NewMatchingFpModel>();
                            foreach (var itemtwo in filterfpList)
                            {
                                foreach (var itemth in itemtwo.Value)
                                {
                                    // Commas are stripped from the note before the search; for
                                    // example a converted spxh of "3" and hgcmname "Bolt" give the
                                    // needle "3Bolt", which the note "1,3Bolt" matches as
                                    // "13Bolt".
                                    if (itemth.note.Replace(",", "").ToString().Contains(spxh + bgdModel.hgcmname))
                                    {
                                        newFpList.Add(itemth);
                                    }
                                }
                            }


                            // The summed Qnt of all note-matched items may equal either cj_qnt or
                            // fd_qnt.
                            if (newFpList.Count() > 0 && (bgdModel.cj_qnt == newFpList.Sum(o => o.Qnt) || bgdModel.fd_qnt == newFpList.Sum(o => o.Qnt)))
                            {
                                ApplyMatchingDocuments(bgdModel, newFpList, null, Formatting.CryptoHelper.DecryptResourceString(16796), null);

                                // Moving on here keeps the unit-narrowed retry below from applying
                                // the same declaration line a second time.
                                continue;
                            }

                            // Retry with only the items in the chosen unit, so items in other
                            // units no longer spoil the sum.
                            newFpList = newFpList.Where(o => o.Unit == measureUnits).ToList();
                            if (newFpList != null && newFpList.Count() > 0)
                            {
                                if (bgdModel.cj_qnt == newFpList.Sum(o => o.Qnt) || bgdModel.fd_qnt == newFpList.Sum(o => o.Qnt))
                                {
                                    ApplyMatchingDocuments(bgdModel, newFpList, null, Formatting.CryptoHelper.DecryptResourceString(16796), null);
                                }
                            }
                        }
                        else if (procType == "SPLC_BGD_INVOICE")
                        {
                            var spxh = ETRIMP_Common.CommonFunctions.GetConvertSpxh(bgdModel.spxh);
                            List<NewMatchingFpModel> newFpList = new List<NewMatchingFpModel>();
                            foreach (var itemtwo in filterfpList)
                            {
                                foreach (var itemth in itemtwo.Value)
                                {
                                    // Besides the spxh and name test, the note must hold the
                                    // literal "Lot：" and "企业料号：" markers in either order, around
                                    // four characters of bgd_no from index 14 or six from index
                                    // 12; bgd_no needs at least 18 characters or Substring throws.
                                    if (itemth.note.Replace(",", "").ToString().Contains(spxh + bgdModel.hgcmname)
                                        && (itemth.note.Contains("Lot：" + bgdModel.bgd_no.Substring(14, 4) + " 企业料号：")
                                        || itemth.note.Contains("Lot：" + bgdModel.bgd_no.Substring(12, 6) + " 企业料号：")
                                        || itemth.note.Contains("企业料号：" + bgdModel.bgd_no.Substring(14, 4) + " Lot：")
                                        || itemth.note.Contains("企业料号：" + bgdModel.bgd_no.Substring(12, 6) + " Lot：")))
                                    {
                                        newFpList.Add(itemth);
                                    }
                                }
                            }

                            // Unlike the SPLC_BGD_FP branch, only cj_qnt is compared and there is
                            // no unit-narrowed retry.
                            if (newFpList.Count() > 0 && bgdModel.cj_qnt == newFpList.Sum(o => o.Qnt))
                            {
                                ApplyMatchingDocuments(bgdModel, newFpList, null, Formatting.CryptoHelper.DecryptResourceString(16796), null);
                            }
                        }
                        else if (procType == "MERGER_BGDS")
                        {
                            // Only the first qualifying invoice group, in dictionary enumeration
                            // order, is considered here.
                            var fpList = filterfpList.First().Value;
                            if (fpList != null && fpList.Count() > 0)
                            {
                                if (bgdModel.cj_qnt == fpList.Sum(o => o.Qnt))
                                {
                                    ApplyMatchingDocuments(bgdModel, new ObservableCollection<NewMatchingFpModel>(fpList.ToList()), null, Formatting.CryptoHelper.DecryptResourceString(16796), null);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
