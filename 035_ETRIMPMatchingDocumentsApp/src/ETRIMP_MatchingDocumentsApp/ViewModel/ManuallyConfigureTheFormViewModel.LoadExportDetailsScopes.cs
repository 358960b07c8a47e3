#region 逻辑详解
/****************************************
    类名：ManuallyConfigureTheFormViewModel
    功能：手动分割表单首页ViewModel文件
    =======================================
 ****************************************/
#endregion
using Entities;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using ZalraRel;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Holds a list of invoice numbers. ContainsInvoiceNo is a filter predicate that is true
        /// when the item's inv_no is found in Codes by exact, case-sensitive string comparison.
        /// </summary>
        private sealed class FpGroupScope3
        {
            public List<string> Codes;
            public BindingHelpers Scope;

            public bool ContainsInvoiceNo(InvoiceItem e)
            {
                return Codes.Contains(e.inv_no);
            }
        }

        private sealed class InvoiceMatchScope3
        {
            public FpGroupScope3 NumberFilter;
            public BindingHelpers MatchingStateRef;
            public NewMatchingFpModel MatchingFp;

            /// <summary>
            /// An invoice matches when its inv_no equals fp_dm followed directly by fp_no, and its
            /// qnt equals QntUse. For example, fp_dm "A1" and fp_no "0005" give "A10005";
            /// string.Concat treats a null part as empty.
            /// </summary>
            public bool MatchesInvoice(InvoiceItem e)
            {
                return e.inv_no == string.Concat(MatchingFp.fp_dm, MatchingFp.fp_no) && e.qnt == MatchingFp.QntUse;
            }
        }

        private sealed class DataBuildScope
        {
            public BindingHelpers State;
            public IList<object> DataTables;

            /// <summary>
            /// Rebuilds the owner's Hhcblist from DataTables. Indexes 0 to 2 must be DataTables,
            /// and indexes 3 and 4 hold the upper and lower limits, read through ToString. Clearing
            /// the list first keeps repeated loads from piling up rows. With no tables, the list is
            /// left empty and the limits are not changed.
            /// </summary>
            public void LoadExportDetails()
            {
                ManuallyConfigureTheFormViewModel owner = State.Owner;
                owner.Hhcblist.Clear();
                if (!DataTables.Any())
                {
                    return;
                }

                // Rows are appended in the order table 2, then 1, then 0, and each table's rows
                // are tagged with their own color.
                AddExportRows((DataTable)DataTables[2], Formatting.CryptoHelper.DecryptResourceString(3642));
                AddExportRows((DataTable)DataTables[1], Formatting.CryptoHelper.DecryptResourceString(3648));
                AddExportRows((DataTable)DataTables[0], Formatting.CryptoHelper.DecryptResourceString(3654));

                // Only in MTS_ZDPD_ZD mode is the first earlier selection restored as the current
                // item.
                if (owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD && owner.selectedExportDetails.Count > 0)
                {
                    owner.HhcblistSeleted = owner.selectedExportDetails.First();
                }

                owner.HIGHLimit = CommonFunctions.ToDecimal(DataTables[3].ToString());
                owner.LowerLimit = CommonFunctions.ToDecimal(DataTables[4].ToString());
            }

            /// <summary>
            /// Adds one ExportDetails to the owner's Hhcblist for each row. Two columns are read by
            /// name, and the second is converted with ToDecimal.
            /// </summary>
            private void AddExportRows(DataTable table, string color)
            {
                foreach (DataRow row in table.Rows)
                {
                    ExportDetails detail = new ExportDetails();
                    detail.ldlp_no = row[Formatting.CryptoHelper.DecryptResourceString(3350)].ToString();
                    detail.hhcb = CommonFunctions.ToDecimal(row[Formatting.CryptoHelper.DecryptResourceString(25350)].ToString());
                    detail.color = color;
                    State.Owner.Hhcblist.Add(detail);
                }
            }
        }

        private sealed class BgdPrefixFilter
        {
            public string BgdPrefix;

            public bool MatchesBgdPrefix(ExportDetails e)
            {
                // A bgd_no of exactly 18 characters fails this check, because it must be longer
                // than 18. Only its first 18 characters are compared with BgdPrefix.
                return e.bgd_no != null && e.bgd_no.Length > 18 && e.bgd_no.Substring(0, 18) == BgdPrefix;
            }

            public bool MatchesBgdPrefixAlt(ExportDetails e)
            {
                return e.bgd_no != null && e.bgd_no.Length > 18 && e.bgd_no.Substring(0, 18) == BgdPrefix;
            }
        }

        private sealed class BusinessTypeFilterContext
        {
            public string[] SelectedCodes;

            /// <summary>
            /// Sets Selected to whether the item's ywlxcode appears in SelectedCodes. Items whose
            /// code is absent are cleared, not just left unchanged.
            /// </summary>
            public void SelectBusinessType(BusinessTypeCode e)
            {
                if (SelectedCodes.Contains(e.ywlxcode))
                {
                    e.Selected = true;
                }
                else
                {
                    e.Selected = false;
                }
            }
        }

        private sealed partial class LoadContext
        {
            public ManuallyConfigureTheFormViewModel ViewModel;
            public MetroWindow Window;
            private static Func<DzGhsCmname, bool> FilterPredicate;
            private static Func<DzGhsCmname, string> CmnameSelector;
        }
    }
}
