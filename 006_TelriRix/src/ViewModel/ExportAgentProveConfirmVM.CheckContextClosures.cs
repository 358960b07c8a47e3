/*
 * Supplies the small accessors and predicates used while checking declaration items against
 * commodity codes. The static methods cast an untyped object to kjdl_info,
 * CustomsDeclarationForCheckCmcode, CommodityCode or ICollection<kjdl_info>, then read or write
 * one field. The filter classes hold captured context and act as predicates over check rows,
 * commodity codes and declaration items. AddCopy and AddSubCopy build a new check row from a
 * declaration item and append it to CollectionsKzm_Cmcode or CollectionsSub_Cmcode. Rows are
 * matched on cmcode plus lj_date as text, so every comparison and every created row formats the
 * date with the same DecryptPayloadText(2058) format string.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using ETRIMP_ControlLibrary;
using TelriRix.Model;
using WelveLio;
using Microsoft.Win32;
using Entities;
using Entities.CustomsDeclaration;

using Newtonsoft.Json;
using System.Windows.Controls;

using ETRIMP_Common;
using Microsoft.Reporting.WinForms;


namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        private sealed partial class DeclarationCheckContext
        {
            /// <summary>
            /// Each accessor casts its argument directly, so a wrong type throws
            /// InvalidCastException and a null argument throws NullReferenceException on the member
            /// access.
            /// </summary>
            internal static object GetCustomsName(object e)
            {
                // Reads from a kjdl_info, while the setters below write to a
                // CustomsDeclarationForCheckCmcode, so getter and setter take different element
                // types.
                return ((kjdl_info)e).cmname;
            }

            internal static void SetCustomsNameInvalid(object e, object o)
            {
                ((CustomsDeclarationForCheckCmcode)e).cmname_Invalid = (string)o;
            }

            internal static void SetTslInvalid(object e, decimal value)
            {
                ((CustomsDeclarationForCheckCmcode)e).tsl_Invalid = value;
            }

            /// <summary>
            /// Returns the DateTime itself, whereas SetLjDate stores the already formatted string
            /// on the check row.
            /// </summary>
            internal static DateTime GetLjDate(object e)
            {
                return ((kjdl_info)e).lj_date;
            }

            internal static void SetLjDate(object e, object o)
            {
                ((CustomsDeclarationForCheckCmcode)e).lj_date = (string)o;
            }

            internal static void SetCmcodeEffectiveSelected(object e, object o)
            {
                ((CustomsDeclarationForCheckCmcode)e).cmcode_EffectiveSelected = (string)o;
            }

            internal static void SetCmnameEffectiveSelected(object e, object o)
            {
                ((CustomsDeclarationForCheckCmcode)e).cmname_EffectiveSelected = (string)o;
            }

            internal static void SetTslEffectiveSelected(object e, decimal value)
            {
                ((CustomsDeclarationForCheckCmcode)e).tsl_EffectiveSelected = value;
            }

            internal static int GetCount(object e)
            {
                // Needs a collection of kjdl_info, not just any enumerable, because the count
                // comes from ICollection<T>.Count.
                return ((ICollection<kjdl_info>)e).Count;
            }

            internal static DateTime GetEndDate(object e)
            {
                return ((CommodityCode)e).end_date;
            }

            private sealed class CmcodeMatchFilter
            {
                public object Accessors;
                public int Index;

                /// <summary>
                /// Looks the item up again on every call, so changing Index or DeclarationItems
                /// between calls changes what matches, and Index must lie within DeclarationItems.
                /// </summary>
                public bool MatchesCheckCmcode(CustomsDeclarationForCheckCmcode e)
                {
                    kjdl_info item = ((DeclarationCheckContext)Accessors).DeclarationItems[Index];
                    // The date test only runs when the codes match, because && stops at the first
                    // false result.
                    if (e.cmcode_Invalid == item.cmcode)
                    {
                        // The date is compared as text, so it matches only when the stored lj_date
                        // was written with this same format, as AddCopy does.
                        return e.lj_date == item.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                    }
                    return false;
                }

                public bool MatchesCommodityCode(CommodityCode e)
                {
                    kjdl_info item = ((DeclarationCheckContext)Accessors).DeclarationItems[Index];
                    // Compares codes only, with no date-range test, unlike
                    // AdjustmentMatchContext.MatchesCommodity.
                    return e.cmcode == item.cmcode;
                }
            }

            private sealed class EndDateFilter
            {
                public object Accessors;
                public object Target;
                public DateTime EndDate;

                public bool MatchesEndDate(CommodityCode e)
                {
                    // Uses exact DateTime equality, so a time of day or tick difference makes two
                    // otherwise equal dates unequal.
                    return e.end_date == EndDate;
                }
            }
        }

        private sealed class CmcodeLjDateFilter
        {
            public DeclarationCheckContext ViewModel;
            public CommodityRows.CommodityRow<kjdl_info, string, string, DateTime, DateTime, decimal> Record;

            /// <summary>
            /// Same code-then-date test as CmcodeMatchFilter, except that the item comes from
            /// Record.qwspk4Ukg0() rather than an indexed list.
            /// </summary>
            public bool MatchesCmcodeAndLjDate(CustomsDeclarationForCheckCmcode e)
            {
                kjdl_info item = Record.qwspk4Ukg0();
                if (e.cmcode_Invalid == item.cmcode)
                {
                    return e.lj_date == item.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                }
                return false;
            }

            /// <summary>
            /// Appends a row whose effective selection starts empty: both selected strings are ""
            /// and the selected tsl is 0, while cmcode_Effective is copied from ViewModel.cmcode.
            /// </summary>
            public void AddCopy()
            {
                ObservableCollection<CustomsDeclarationForCheckCmcode> s = ViewModel.ViewModel.CollectionsKzm_Cmcode;
                kjdl_info item = Record.qwspk4Ukg0();
                CustomsDeclarationForCheckCmcode e = new CustomsDeclarationForCheckCmcode();
                e.bgd_no = ViewModel.BgdNos;
                e.cmcode_Invalid = item.cmcode;
                e.cmname_Invalid = item.cmname;
                // Formats the date the same way as the match predicates, so a later
                // MatchesCmcodeAndLjDate call finds this row.
                e.lj_date = item.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                e.cmcode_Effective = ViewModel.cmcode;
                e.cmcode_EffectiveSelected = "";
                e.cmname_EffectiveSelected = "";
                e.tsl_EffectiveSelected = 0m;
                s.Add(e);
            }

            public bool MatchesYcjNoAndItemNo(kjdl_info e)
            {
                kjdl_info item = Record.qwspk4Ukg0();
                // Identifies a declaration line by the pair ycj_no and item_no; both must be
                // equal.
                return e.ycj_no == item.ycj_no && e.item_no == item.item_no;
            }
        }

        private sealed class AdjustmentCheckContext
        {
            public DeclarationCheckContext ViewModel;
            public DateRangeFilters.DateRangeFilter<kjdl_info, string, string, DateTime, DateTime, decimal, string> Record;

            public bool MatchesCheckCmcodeAndLjDate(CustomsDeclarationForCheckCmcode e)
            {
                kjdl_info item = Record.E2Xpe7cbq9();
                if (e.cmcode_Invalid == item.cmcode)
                {
                    return e.lj_date == item.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                }
                return false;
            }

            public bool MatchesCheckCmcodeAndLjDateAlt(CustomsDeclarationForCheckCmcode e)
            {
                kjdl_info item = Record.E2Xpe7cbq9();
                if (e.cmcode_Invalid == item.cmcode)
                {
                    return e.lj_date == item.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                }
                return false;
            }

            /// <summary>
            /// Unlike AddCopy, fills the selected code, name and tsl from Record and leaves
            /// cmcode_Effective unset, and adds to CollectionsSub_Cmcode.
            /// </summary>
            public void AddSubCopy()
            {
                ObservableCollection<CustomsDeclarationForCheckCmcode> s = ViewModel.ViewModel.CollectionsSub_Cmcode;
                kjdl_info item = Record.E2Xpe7cbq9();
                CustomsDeclarationForCheckCmcode e = new CustomsDeclarationForCheckCmcode();
                e.bgd_no = ViewModel.BgdNos;
                e.cmcode_Invalid = item.cmcode;
                e.cmname_Invalid = item.cmname;
                e.lj_date = item.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                // YFSpCAbOul, N5Pp2qo6rK and cPepbQoShJ are read from the same Record that
                // supplies the item, so all values in the row come from one record.
                e.cmcode_EffectiveSelected = Record.YFSpCAbOul();
                e.cmname_EffectiveSelected = Record.N5Pp2qo6rK();
                e.tsl_EffectiveSelected = Record.cPepbQoShJ();
                s.Add(e);
            }

            public bool MatchesYcjNoAndItemNo(kjdl_info e)
            {
                kjdl_info item = Record.E2Xpe7cbq9();
                return e.ycj_no == item.ycj_no && e.item_no == item.item_no;
            }
        }

        private sealed partial class AdjustmentMatchContext
        {
            public DeclarationCheckContext ViewModel;
            public kjdl_info CustomsDeclaration;

            /// <summary>
            /// Returns true only when all three checks pass; evaluation stops at the first failing
            /// check, so the date checks run only after the codes are equal.
            /// </summary>
            public bool MatchesCommodity(CommodityCode e)
            {
                return AreStringsEqual(GetCommodityCmcode(e), GetDeclarationCmcode(CustomsDeclaration))
                    && IsOnOrBefore(GetDeclarationLjDate(CustomsDeclaration), GetCommodityEndDate(e))
                    && IsOnOrAfter(GetDeclarationLjDate(CustomsDeclaration), GetCommodityStartDate(e));
            }
        }
    }
}
