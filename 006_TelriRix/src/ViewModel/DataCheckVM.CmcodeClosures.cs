/*
 * Small helper classes inside DataCheckVM that support checking commodity codes on customs
 * declaration rows. Callers fill each object's public fields first and then call its single
 * method, so the object carries everything that method needs. CommodityCodeFilter tests catalogue
 * entries by code, flag and date window. CmcodeSelectionUpdater validates a typed code through the
 * view model's GetCmname and copies the result to related rows in CollectionsCmdy_Cmcode.
 * CmcodeEffectiveSelector applies an entry chosen from a row's cmcode_Effective dictionary, or
 * fills default choices for rows in CollectionsKzm_Cmcode.
 */
using TelriRix.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        private sealed class BgdTextBuilder
        {
            public CheckResultState State;

            public StringBuilder Builder;

            /// <summary>
            /// Only pair.Key is passed as the format argument, into the format string returned by
            /// Resources2.CryptoHelper.DecryptPayloadText(2794); Builder must be assigned before
            /// this is called.
            /// </summary>
            public void AppendPair(KeyValuePair<string, string> pair)
            {
                Builder.Append(string.Format(Resources2.CryptoHelper.DecryptPayloadText(2794), pair.Key));
            }
        }

        /// <summary>
        /// Held by reference, so a CommodityCodeFilter compares against whatever code this holder
        /// contains at the moment Matches runs.
        /// </summary>
        private sealed class CmcodeHolder
        {
            public string cmcode;
        }

        private sealed class CommodityCodeFilter
        {
            public CmcodeHolder Holder;

            public DateTime ReferenceDate;

            /// <summary>
            /// An entry matches only when its trimmed bcflag is not empty, its cmcode equals the
            /// holder's, and ReferenceDate lies within st_date to end_date with both ends
            /// inclusive, so an entry whose end_date equals ReferenceDate still matches.
            /// </summary>
            public bool Matches(Entities.CommodityCode commodityCode)
            {
                return commodityCode.bcflag.Trim() != ""
                    && commodityCode.cmcode == Holder.cmcode
                    && ReferenceDate >= commodityCode.st_date
                    && ReferenceDate <= commodityCode.end_date;
            }
        }

        /// <summary>
        /// 设置有效优先和历史优先
        /// </summary>
        private sealed class CmcodeSelectionUpdater
        {
            public DataCheckVM ViewModel;

            public object Item;

            /// <summary>
            /// ViewModel and Item must be set first; Item is cast before the try block, so an Item
            /// of another type throws out of this method instead of clearing the row.
            /// </summary>
            public void Execute()
            {
                CustomsDeclarationForCheckCmcode customsDeclarationForCheckCmcode = (CustomsDeclarationForCheckCmcode)Item;

                try
                {
                    // Codes shorter than eight characters are cleared without any lookup, e.g.
                    // "1234567" resets code, name and tsl to empty, empty and 0.
                    if (customsDeclarationForCheckCmcode.cmcode_EffectiveSelected.Length < 8)
                    {
                        customsDeclarationForCheckCmcode.cmcode_EffectiveSelected = "";
                        customsDeclarationForCheckCmcode.cmname_EffectiveSelected = "";
                        customsDeclarationForCheckCmcode.tsl_EffectiveSelected = 0;
                        return;
                    }

                    decimal tsl = 0;

                    // GetCmname returns the name valid for this code at lj_date and writes the
                    // rate into tsl through ref; a null or empty name is treated as not found.
                    var cmname = ViewModel.GetCmname(customsDeclarationForCheckCmcode.cmcode_EffectiveSelected, customsDeclarationForCheckCmcode.lj_date, ref tsl);

                    if (string.IsNullOrEmpty(cmname))
                    {
                        customsDeclarationForCheckCmcode.cmcode_EffectiveSelected = "";
                        customsDeclarationForCheckCmcode.cmname_EffectiveSelected = "";
                        customsDeclarationForCheckCmcode.tsl_EffectiveSelected = 0;
                    }
                    else
                    {
                        customsDeclarationForCheckCmcode.cmcode_EffectiveSelected = customsDeclarationForCheckCmcode.cmcode_EffectiveSelected;
                        customsDeclarationForCheckCmcode.cmname_EffectiveSelected = cmname;
                        customsDeclarationForCheckCmcode.tsl_EffectiveSelected = tsl;

                        // A tsl_Invalid of exactly 1 is replaced by the looked-up tsl; any other
                        // value is kept.
                        if (customsDeclarationForCheckCmcode.tsl_Invalid == 1)
                        {
                            customsDeclarationForCheckCmcode.tsl_Invalid = tsl;
                        }

                        // Rows with the same cmcode_Invalid receive this selection only while
                        // their own selection is still empty, so choices already made on other
                        // rows are never overwritten.
                        foreach (var item in ViewModel.CollectionsCmdy_Cmcode)
                        {
                            //与选中的历史相同的归类统一
                            if (item.cmcode_Invalid != customsDeclarationForCheckCmcode.cmcode_Invalid)
                            {
                                continue;
                            }

                            if (!string.IsNullOrEmpty(item.cmcode_EffectiveSelected))
                            {
                                continue;
                            }

                            item.cmcode_EffectiveSelected = customsDeclarationForCheckCmcode.cmcode_EffectiveSelected;

                            item.cmname_EffectiveSelected = cmname;

                            item.tsl_EffectiveSelected = tsl;

                            if (item.tsl_Invalid == 1)
                            {
                                item.tsl_Invalid = tsl;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception clears only this row's selection, including a null code
                    // failing at Length; rows already filled by the loop keep their new values.
                    customsDeclarationForCheckCmcode.cmcode_EffectiveSelected = "";
                    customsDeclarationForCheckCmcode.cmname_EffectiveSelected = "";
                    customsDeclarationForCheckCmcode.tsl_EffectiveSelected = 0;
                }
            }
        }

        private sealed class CmcodeEffectiveSelector
        {
            public DataCheckVM ViewModel;

            public object Item;

            public object SelectedPair;

            /// <summary>
            /// With Item null and SelectedPair set, defaults are filled for the whole collection;
            /// otherwise SelectedPair must be a KeyValuePair&lt;string, string[]&gt; whose Key
            /// indexes Item's cmcode_Effective.
            /// </summary>
            public void ApplySelection()
            {
                CustomsDeclarationForCheckCmcode customsDeclarationForCheckCmcode = (CustomsDeclarationForCheckCmcode)Item;

                try
                {
                    if (customsDeclarationForCheckCmcode == null && SelectedPair != null)
                    {
                        foreach (var item in ViewModel.CollectionsKzm_Cmcode)
                        {
                            // Only rows with selectedIndex_Kzm equal to 0 take the dictionary's
                            // first entry, with Value[0] as name and Value[1] converted to tsl;
                            // other rows are left alone.
                            if (item.selectedIndex_Kzm == 0)
                            {
                                item.cmcode_EffectiveSelected = item.cmcode_Effective.First().Key;
                                item.cmname_EffectiveSelected = item.cmcode_Effective.First().Value[0];
                                item.tsl_EffectiveSelected = ETRIMP_Common.CommonFunctions.ToDecimal(item.cmcode_Effective.First().Value[1]);
                            }
                        }

                        return;
                    }

                    // For example, a key "01019000" whose array is {name, "3"} sets tsl to 3; a
                    // key absent from cmcode_Effective throws and the catch clears the selection.
                    string cmcode = ((KeyValuePair<string, string[]>)SelectedPair).Key;

                    customsDeclarationForCheckCmcode.cmcode_EffectiveSelected = cmcode;
                    customsDeclarationForCheckCmcode.cmname_EffectiveSelected = customsDeclarationForCheckCmcode.cmcode_Effective[cmcode][0];
                    customsDeclarationForCheckCmcode.tsl_EffectiveSelected = ETRIMP_Common.CommonFunctions.ToDecimal(customsDeclarationForCheckCmcode.cmcode_Effective[cmcode][1]);
                }
                catch (Exception)
                {
                    customsDeclarationForCheckCmcode.cmcode_EffectiveSelected = "";
                    customsDeclarationForCheckCmcode.cmname_EffectiveSelected = "";
                    customsDeclarationForCheckCmcode.tsl_EffectiveSelected = 0;
                }
            }
        }

        private sealed partial class CheckResultHolder
        {
            /// <summary>
            /// Each entry bundles four strings.
            /// </summary>
            public List<global::App.Quartets.Quartet<string, string, string, string>> Items;
        }
    }
}
