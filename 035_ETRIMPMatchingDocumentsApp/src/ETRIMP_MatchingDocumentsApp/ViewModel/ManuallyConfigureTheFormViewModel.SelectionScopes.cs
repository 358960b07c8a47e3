/*
 * Nested helper classes give the manual form-matching view model small objects that carry captured
 * state into LINQ predicates and per-item actions. The lookup and filter classes compare
 * business-type codes and names. The select-all contexts push one SelectedValue onto each
 * declaration or invoice. The item and candidate scopes match records by ckbgd_ID or fpcode_ID
 * against a target that must be set first. The query scopes pair the view model with two
 * destination collections for DataGridQuickUpdate.CopyCollection. FpAllocator adds up an amount
 * per code group and, when it covers the first matching invoice's open balance, flags that invoice
 * and records it.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using PairHolders;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手工配单用户程序
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class BusinessTypeCodeLookup
        {
            /// <summary>
            /// Takes an untyped item and returns its ywlxcode; the cast throws if the item is not a
            /// BusinessTypeCode.
            /// </summary>
            internal static object GetBusinessTypeCode(object e)
            {
                return ((BusinessTypeCode)e).ywlxcode;
            }

            /// <summary>
            /// Both arguments are cast to string, so string == compares their contents and two
            /// nulls count as equal; a non-string argument makes the cast throw.
            /// </summary>
            internal static bool CodesEqual(object e, object o)
            {
                return (string)e == (string)o;
            }
        }

        private sealed class BusinessTypeNameFilter
        {
            public string TargetName;

            /// <summary>
            /// Exact, case-sensitive comparison of ywlxname against TargetName, which must be
            /// assigned before the predicate is used.
            /// </summary>
            public bool MatchesBusinessTypeName(BusinessTypeCode e)
            {
                return e.ywlxname == TargetName;
            }
        }

        private sealed class BgdSelectAllContext
        {
            public bool SelectedValue;

            /// <summary>
            /// Writes the same SelectedValue onto each declaration it is applied to, so one
            /// instance drives a select-all or clear-all pass.
            /// </summary>
            public void ApplySelection(CustomsDeclarationForExport e)
            {
                e.Selected = SelectedValue;
            }
        }

        private sealed class FpSelectAllContext
        {
            public bool SelectedValue;

            public void ApplySelection(Invoice e)
            {
                e.Selected = SelectedValue;
            }
        }

        private sealed class BgdItemSelectionContext
        {
            public CustomsDeclarationForExport TargetExport;

            /// <summary>
            /// Both predicates here compare ckbgd_ID with TargetExport's; a null TargetExport
            /// throws on first use.
            /// </summary>
            public bool MatchesExportCode(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == TargetExport.ckbgd_ID;
            }

            public bool HasSameExportCode(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == TargetExport.ckbgd_ID;
            }
        }

        private sealed class FpItemSelectionContext
        {
            public Invoice TargetInvoice;

            /// <summary>
            /// Both predicates here compare fpcode_ID with TargetInvoice's; a null TargetInvoice
            /// throws on first use.
            /// </summary>
            public bool MatchesInvoice(Invoice e)
            {
                return e.fpcode_ID == TargetInvoice.fpcode_ID;
            }

            public bool HasSameInvoice(Invoice e)
            {
                return e.fpcode_ID == TargetInvoice.fpcode_ID;
            }
        }

        private sealed class BgdQueryScope
        {
            public ObservableCollection<CustomsDeclarationForExport> FirstExportCopy;
            public ObservableCollection<CustomsDeclarationForExport> SecondExportCopy;
            public ManuallyConfigureTheFormViewModel ViewModel;

            /// <summary>
            /// ViewModel and FirstExportCopy must be assigned before this runs; it passes the view
            /// model's BgdCollection and the first copy to CopyCollection.
            /// </summary>
            public void CopyExportsToFirst()
            {
                DataGridQuickUpdate.CopyCollection(ViewModel.BgdCollection, FirstExportCopy);
            }

            public void CopyExportsToSecond()
            {
                DataGridQuickUpdate.CopyCollection(ViewModel.BgdCollection, SecondExportCopy);
            }
        }

        private sealed class BgdItemScope
        {
            /// <summary>
            /// Shared query scope, so item-level predicates can reach the same view model and copy
            /// collections.
            /// </summary>
            public BgdQueryScope CopyClosure;
            public CustomsDeclarationForExport TargetExport;

            public bool MatchesExport(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == TargetExport.ckbgd_ID;
            }

            public bool HasSameExport(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == TargetExport.ckbgd_ID;
            }
        }

        private sealed class BgdFilterScope
        {
            public BgdQueryScope CopyClosure;
            public CustomsDeclarationForExport TargetExport;

            public bool MatchesExport(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == TargetExport.ckbgd_ID;
            }

            public bool HasSameExport(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == TargetExport.ckbgd_ID;
            }
        }

        private sealed class FpQueryScope
        {
            public ObservableCollection<Invoice> FirstInvoiceCopy;
            public ObservableCollection<Invoice> SecondInvoiceCopy;
            public ManuallyConfigureTheFormViewModel ViewModel;

            /// <summary>
            /// ViewModel and FirstInvoiceCopy must be assigned before this runs; it passes
            /// FpCollection and the first copy to CopyCollection.
            /// </summary>
            public void CopyInvoicesToFirst()
            {
                DataGridQuickUpdate.CopyCollection(ViewModel.FpCollection, FirstInvoiceCopy);
            }

            public void CopyInvoicesToSecond()
            {
                DataGridQuickUpdate.CopyCollection(ViewModel.FpCollection, SecondInvoiceCopy);
            }
        }

        private sealed class FpItemScope
        {
            public FpQueryScope CopyClosure;
            public Invoice TargetInvoice;

            public bool MatchesInvoice(Invoice e)
            {
                return e.fpcode_ID == TargetInvoice.fpcode_ID;
            }

            public bool HasSameInvoice(Invoice e)
            {
                return e.fpcode_ID == TargetInvoice.fpcode_ID;
            }
        }

        private sealed class FpCandidateScope
        {
            public FpQueryScope CopyClosure;
            public Invoice TargetInvoice;

            public bool MatchesInvoice(Invoice e)
            {
                return e.fpcode_ID == TargetInvoice.fpcode_ID;
            }

            public bool HasSameInvoice(Invoice e)
            {
                return e.fpcode_ID == TargetInvoice.fpcode_ID;
            }
        }

        private sealed partial class FpAllocator
        {
            /// <summary>
            /// Collects the text returned by each UpdateFpPpflag call across allocations.
            /// </summary>
            public StringBuilder FlagResults;
            public decimal AllocatedAmount;
            public ManuallyConfigureTheFormViewModel Owner;

            public void AllocateFirstMatch(PairHolder<IEnumerable<string>, decimal> e)
            {
                IEnumerable<NewMatchingFpModel> matches;
                AllocationClosure closure = new AllocationClosure();
                closure.Marker = this;
                closure.CodeArgs = e;
                // Adds the group's Second amount to GetYzjsAmt for the group's first code; an
                // empty code list passes null. Example: Second 100 plus 20 gives 120.
                AllocatedAmount = closure.CodeArgs.Second + matchingDocumentBizLogic.GetYzjsAmt(closure.CodeArgs.GetFirst().FirstOrDefault());
                // The Where query is deferred, so newFpModels is filtered again by each Any and
                // First call below.
                matches = Owner.newFpModels.Where(closure.MatchesCode);
                // Compares the total with je minus yzjs_amt of the first match. Example: je 150
                // and yzjs_amt 40 leave 110, and 120 >= 110 passes, so that invoice is flagged and
                // added to fpMatchList.
                if (matches.Any() && AllocatedAmount >= matches.First().je - matches.First().yzjs_amt)
                {
                    FlagResults.Append(matchingDocumentBizLogic.UpdateFpPpflag(matches.First().fpcode_ID));
                    Owner.fpMatchList.Add(matches.First());
                }
            }
        }
    }
}
