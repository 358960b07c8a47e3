/*
 * Holds small predicate and holder classes nested in the view model, whose instance methods act as
 * filters when NewMatchingBgdModel records are paired with NewMatchingFpModel records and
 * JbsCmcode entries. Each predicate reads state from fields such as CurrentBgd, Source,
 * ExcludedNumbers, TargetNumber or DzNames, so the caller must fill those fields before handing a
 * method to a LINQ query. ExportStatusUpdater is separate: it closes the wait flyouts and writes
 * the outcome text and flags back onto the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_MatchingDocumentsApp.Model;
using System.Runtime;
using ETRIMP_Common;
using System.Windows.Controls;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;
using Entities;
using ETRIMP_InterfaceClassLibraryLogic;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class LoadContext
        {
            private sealed partial class BgdItemFilter
            {
                /// <summary>
                /// True only when all three hold: a '*'-separated segment of hwmc equals hgcmname,
                /// both units are equal after UnitConversion, and quantities are equal. For
                /// example, "*A*B" splits into "", "A" and "B", so an hgcmname of "B" matches but
                /// "A*B" does not.
                /// </summary>
                public bool MatchesInvoice(NewMatchingFpModel matchingFpModel)
                {
                    return matchingFpModel.hwmc.Split('*').Contains(CurrentBgd.hgcmname)
                        && ViewModel.ViewModel.UnitConversion(matchingFpModel.dw) ==
                           ViewModel.ViewModel.UnitConversion(CurrentBgd.fd_unit)
                        && CurrentBgd.fd_qnt == matchingFpModel.qnt;
                }

                /// <summary>
                /// Exact string comparison of the entry's cmcode with the current record's
                /// TzCmcode.
                /// </summary>
                public bool MatchesCmcode(JbsCmcode cmcodeDz)
                {
                    return cmcodeDz.cmcode == CurrentBgd.TzCmcode;
                }

                public bool MatchesInvoiceAlt(NewMatchingFpModel matchingFpModel)
                {
                    return matchingFpModel.hwmc.Split('*').Contains(CurrentBgd.hgcmname)
                        && ViewModel.ViewModel.UnitConversion(matchingFpModel.dw) ==
                           ViewModel.ViewModel.UnitConversion(CurrentBgd.fd_unit)
                        && CurrentBgd.fd_qnt == matchingFpModel.qnt;
                }

                public bool MatchesCmcodeAlt(JbsCmcode cmcodeDz)
                {
                    return cmcodeDz.cmcode == CurrentBgd.TzCmcode;
                }
            }

            private sealed class DzMatchFilterHolder
            {
                public object Owner;
                public object Scope;
                public IEnumerable<DzGhsCmname> DzNames;

                /// <summary>
                /// Compares the seller tax number with the one on the first DzNames entry only, so
                /// DzNames must hold at least one item, or First throws.
                /// </summary>
                public bool MatchesSellerTaxNo(NewMatchingFpModel matchingFpModel)
                {
                    return matchingFpModel.xfswsbh == DzNames.First().xfswsbh;
                }
            }

            private sealed class MatchingModifyHolder
            {
                public object Owner;
                public object Scope;
                public LoadContext Context;
                public MatchingModifyNewModel Model;

                /// <summary>
                /// Adds the prepared Model to the owning view model's CollectionNew through
                /// Context, so both fields must be set first.
                /// </summary>
                public void AddToCollection()
                {
                    Context.ViewModel.CollectionNew.Add(Model);
                }
            }

            private sealed class PdpdModifyHolder
            {
                public object Owner;
                public object Scope;
                public LoadContext Context;
                public MatchingModifyNewModel Model;

                public void AddToCollection()
                {
                    Context.ViewModel.CollectionNew.Add(Model);
                }
            }
        }

        private sealed class ExportStatusUpdater
        {
            public bool IsBatchMode;
            public ManuallyConfigureTheFormViewModel ViewModel;

            /// <summary>
            /// Closes both waiting flyouts before choosing the message. In batch mode with no
            /// BgdExportCollection items, the text asks the user to select a record. In batch mode
            /// with items it stays empty. Outside batch mode it reports that matching is complete.
            /// </summary>
            public void RunExportFlow()
            {
                ViewModel.IsOpenFlyoutsSubmitNewZdpdOnlyOne = false;
                ViewModel.IsOpenFlyOutWait = false;
                string message = "";

                #region 手动关联数据
                if (IsBatchMode)
                {
                    if (ViewModel.BgdExportCollection.Count() < 1)
                    {
                        message = "请选择一条记录";
                    }
                }
                else
                {
                    message = "匹配完成";
                }

                // The result flyout opens and clicking is disabled in every branch, and the result
                // picture is hidden.
                ViewModel.IsOpenFlyOutZdpdResult = true;
                ViewModel.ResultPic = Visibility.Collapsed;
                ViewModel.ExportStatus = "手动匹配";
                ViewModel.ExportDriectoryText = message;
                ViewModel.IsEnableClick = false;
                #endregion

                // Clears the loading flag last, after the result state has been written.
                ViewModel.IsTaskLoad = false;
            }
        }

        private sealed class BgdNoFilter
        {
            public IEnumerable<NewMatchingBgdModel> Source;
            public List<string> ExcludedNumbers;
            public ManuallyConfigureTheFormViewModel ViewModel;

            public bool IsUniqueBgdNo(string bgdNo)
            {
                // True when bgdNo is absent from Source. The distinct list is rebuilt on every
                // call, so the cost grows with Source for each element tested.
                return !Source.Select(p => p.bgd_no).Distinct().ToList().Contains(bgdNo);
            }

            public bool IsBgdNoNotExcluded(NewMatchingBgdModel bgdModel)
            {
                // Keeps a record unless its bgd_no appears in ExcludedNumbers. The list must not
                // be null.
                return !ExcludedNumbers.Contains(bgdModel.bgd_no);
            }
        }

        private sealed class BgdEntryScope
        {
            public BgdNoFilter ExcludeFilter;
            public string TargetNumber;

            public bool MatchesBgdNo(NewMatchingBgdModel bgdModel)
            {
                return bgdModel.bgd_no == TargetNumber;
            }
        }

        private sealed class FormContext
        {
            public BgdEntryScope NumberMatcher;
            public BgdNoFilter DistinctFilter;
            public IEnumerable<NewMatchingBgdModel> BgdSource;

            /// <summary>
            /// 关联记录选择
            /// </summary>
            public bool MatchesNote(NewMatchingFpModel matchingFpModel)
            {
                // The null check short-circuits before First is used. A match needs the first
                // detail's note to contain the ht_no of the first BgdSource record, so BgdSource
                // must be non-empty.
                return matchingFpModel.VatInvoiceDz != null
                    && matchingFpModel.VatInvoiceDz.First().note.Contains(BgdSource.First().ht_no);
            }

            public bool MatchesNoteAlt(NewMatchingFpModel matchingFpModel)
            {
                return matchingFpModel.VatInvoiceDz != null
                    && matchingFpModel.VatInvoiceDz.First().note.Contains(BgdSource.First().ht_no);
            }
        }

        private sealed partial class BgdMatchContext
        {
            public FormContext NoteFilter;
            public BgdEntryScope NumberMatcher;
            public BgdNoFilter DistinctFilter;
            public NewMatchingBgdModel CurrentBgd;

            public bool MatchesCmcode(JbsCmcode cmcodeDz)
            {
                return CmcodesEqual(GetCmcode(cmcodeDz), GetTzCmcode(CurrentBgd));
            }

            /// <summary>
            /// These three quantity predicates differ only in which CurrentBgd quantity they
            /// compare against the first VatInvoiceDz detail. None of them checks VatInvoiceDz for
            /// null or empty, so callers must pass records that have details.
            /// </summary>
            public bool MatchesNumberFilter(NewMatchingFpModel matchingFpModel)
            {
                return QntsEqual(GetInvoiceQnt(matchingFpModel.VatInvoiceDz.First()), GetExportCjQnt(CurrentBgd));
            }

            public bool MatchesFd2Qnt(NewMatchingFpModel matchingFpModel)
            {
                return QntsEqual(GetInvoiceQnt(matchingFpModel.VatInvoiceDz.First()), GetExportFd2Qnt(CurrentBgd));
            }

            public bool MatchesNoteSource(NewMatchingFpModel matchingFpModel)
            {
                return QntsEqual(GetInvoiceQnt(matchingFpModel.VatInvoiceDz.First()), GetExportFdQnt(CurrentBgd));
            }
        }
    }
}
