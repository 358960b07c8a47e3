/*
 * Small scope objects for the manual form-matching view model, each holding shared references
 * (Form, Grid, Section) plus one value to compare against or one item to add. Their predicates
 * test a single candidate cmcode, invoice or declaration row against that held value. The Add
 * methods append NewItem to the view model's CollectionNew and shift one unit from ddpdCount to
 * ypdCount before rebuilding LoadText. The static accessors cast an object argument to a fixed
 * type and read one field, so a wrong type throws InvalidCastException.
 */
using Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using System.Windows;
using ETRIMP_MatchingDocumentsApp.ViewModel;
using ETRIMP_MatchingDocumentsApp.Model;
using ETRIMP_BusinessLogic;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手工配单页面视图模型
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class BgdMatchContext
        {
            internal static object GetCmcode(object e)
            {
                return ((JbsCmcode)e).cmcode;
            }

            internal static object GetTzCmcode(object e)
            {
                return ((NewMatchingBgdModel)e).TzCmcode;
            }

            /// <summary>
            /// Both arguments are cast to string and compared with ==, which compares by value; two
            /// nulls count as equal.
            /// </summary>
            internal static bool CmcodesEqual(object e, object o)
            {
                return (string)e == (string)o;
            }

            internal static decimal GetInvoiceQnt(object e)
            {
                return ((Invoice)e).qnt;
            }

            internal static decimal GetExportCjQnt(object e)
            {
                return ((CustomsDeclarationForExport)e).cj_qnt;
            }

            /// <summary>
            /// Exact decimal equality, so 1.0 and 1.00 are equal because scale is ignored.
            /// </summary>
            internal static bool QntsEqual(decimal e, decimal o)
            {
                return e == o;
            }

            internal static decimal GetExportFd2Qnt(object e)
            {
                return ((CustomsDeclarationForExport)e).fd2_qnt;
            }

            internal static decimal GetExportFdQnt(object e)
            {
                return ((CustomsDeclarationForExport)e).fd_qnt;
            }
        }

        /// <summary>
        /// Section and its ViewModel must be non-null and NewItem set before AddItemAndRefresh
        /// runs, or the call throws or adds null.
        /// </summary>
        private sealed class InvoiceMatchScope2
        {
            public BgdMatchContext Accessors;
            public FormContext Form;
            public BgdEntryScope Grid;
            public BgdNoFilter Section;
            public MatchingModifyNewModel NewItem;

            public void AddItemAndRefresh()
            {
                var viewModel = Section.ViewModel;
                viewModel.CollectionNew.Add(NewItem);
                viewModel.ddpdCount--;
                viewModel.ypdCount++;
                // Each added item moves one unit from ddpdCount to ypdCount, so the two counts
                // keep the same sum. The first placeholder shows their sum and the second shows
                // ypdCount.
                viewModel.LoadText = string.Format("共加载{0}条料号.已匹配料号{1}条.", viewModel.ypdCount + viewModel.ddpdCount, viewModel.ypdCount);
            }
        }

        /// <summary>
        /// BgdModel is the declaration row that each predicate compares its candidate against.
        /// </summary>
        private sealed class BgdItemScope2
        {
            public FormContext Form;
            public BgdEntryScope Grid;
            public BgdNoFilter Section;
            public NewMatchingBgdModel BgdModel;

            public bool CmcodeMatches(JbsCmcode e)
            {
                return e.cmcode == BgdModel.TzCmcode;
            }

            /// <summary>
            /// Only the first invoice in VatInvoiceDz is checked, so qnt 10 against cj_qnt 10
            /// matches even if later invoices differ; an empty list makes First() throw
            /// InvalidOperationException.
            /// </summary>
            public bool FirstInvoiceQntMatchesExportCj(NewMatchingFpModel e)
            {
                return e.VatInvoiceDz.First().qnt == BgdModel.cj_qnt;
            }

            public bool FirstInvoiceQntMatchesExportFd2(NewMatchingFpModel e)
            {
                return e.VatInvoiceDz.First().qnt == BgdModel.fd2_qnt;
            }
        }

        private sealed class BgdGroupScope
        {
            public BgdItemScope2 MatchFilter;
            public FormContext Form;
            public BgdEntryScope Grid;
            public BgdNoFilter Section;
            public MatchingModifyNewModel NewItem;

            /// <summary>
            /// Worked example: with ddpdCount 5 and ypdCount 3, after the call they are 4 and 4,
            /// and LoadText reports 8 loaded and 4 matched.
            /// </summary>
            public void AddItemAndRefreshCounts()
            {
                var viewModel = Section.ViewModel;
                viewModel.CollectionNew.Add(NewItem);
                viewModel.ddpdCount--;
                viewModel.ypdCount++;
                viewModel.LoadText = string.Format("共加载{0}条料号.已匹配料号{1}条.", viewModel.ypdCount + viewModel.ddpdCount, viewModel.ypdCount);
            }
        }

        /// <summary>
        /// ValueIndex selects one value of ValueLookup by position, so it must be below the
        /// dictionary's count or the array index throws.
        /// </summary>
        private sealed class DifferenceSummary
        {
            public FormContext Form;
            public BgdEntryScope Grid;
            public BgdNoFilter Section;
            public Dictionary<decimal, string> ValueLookup;
            public int ValueIndex;

            public bool MatchesInvoice(NewMatchingFpModel e)
            {
                // An invoice qualifies only when iszdpp is false and its fp_dm and fp_no joined,
                // such as "123" + "456" giving "123456", equal the selected value. The values
                // array is rebuilt on every call.
                return !e.iszdpp && e.fp_dm + e.fp_no == ValueLookup.Values.ToArray()[ValueIndex];
            }
        }

        private sealed class ExportBatchState
        {
            public DifferenceSummary InvoiceFilter;
            public FormContext Form;
            public BgdEntryScope Grid;
            public BgdNoFilter Section;
            /// <summary>
            /// The price every candidate row's yb_price must equal exactly.
            /// </summary>
            public decimal TargetPrice;

            public bool PriceMatches(NewMatchingBgdModel e)
            {
                return e.yb_price == TargetPrice;
            }
        }

        private sealed class BatchAddClosure
        {
            public ExportBatchState PriceMatch;
            public DifferenceSummary InvoiceFilter;
            public FormContext Form;
            public BgdEntryScope Grid;
            public BgdNoFilter Section;
            public IEnumerable<NewMatchingBgdModel> BgdModels;
            public MatchingModifyNewModel NewItem;

            /// <summary>
            /// Only the first element of BgdModels is used, and the sequence is enumerated again on
            /// every call; an empty sequence makes First() throw.
            /// </summary>
            public bool CmcodeMatchesFirstBgd(JbsCmcode e)
            {
                return e.cmcode == BgdModels.First().TzCmcode;
            }

            /// <summary>
            /// Performs the same add and counter shift as the other Add methods, keeping ypdCount
            /// plus ddpdCount unchanged.
            /// </summary>
            public void AddItemAndRefreshBatch()
            {
                var viewModel = Section.ViewModel;
                viewModel.CollectionNew.Add(NewItem);
                viewModel.ddpdCount--;
                viewModel.ypdCount++;
                viewModel.LoadText = string.Format("共加载{0}条料号.已匹配料号{1}条.", viewModel.ypdCount + viewModel.ddpdCount, viewModel.ypdCount);
            }
        }

        private sealed partial class FpRowScope
        {
            public BgdNoFilter Section;
            public NewMatchingBgdModel BgdModel;

            /// <summary>
            /// A null VatInvoiceDz short-circuits to false. Otherwise the first invoice's note must
            /// contain the row's ht_no, an ordinal case-sensitive search. An empty ht_no always
            /// matches, and a null note throws.
            /// </summary>
            public bool NoteContainsHtNo(NewMatchingFpModel e)
            {
                return e.VatInvoiceDz != null && StringContains(GetInvoiceNote(e.VatInvoiceDz.First()), GetExportHtNo(BgdModel));
            }

            /// <summary>
            /// Compares the candidate's cmcode with the row's TzCmcode, passing both values to
            /// StringEquals as object.
            /// </summary>
            public bool CmcodeEqualsBgd(JbsCmcode e)
            {
                return StringEquals(GetCmcode(e), GetTzCmcode(BgdModel));
            }

            internal static object GetInvoiceNote(object e)
            {
                return ((Invoice)e).note;
            }

            internal static object GetExportHtNo(object e)
            {
                return ((CustomsDeclarationForExport)e).ht_no;
            }

            internal static bool StringContains(object e, object o)
            {
                return ((string)e).Contains((string)o);
            }

            internal static object GetCmcode(object e)
            {
                return ((JbsCmcode)e).cmcode;
            }

            internal static object GetTzCmcode(object e)
            {
                return ((NewMatchingBgdModel)e).TzCmcode;
            }
        }
    }
}
