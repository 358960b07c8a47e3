/*
 * Nested helper scopes pair declaration records with fp records for the revocation workflow.
 * BgdMatchScope holds the selected export declaration and the candidate declaration models, and it
 * supplies predicates that compare declaration numbers against them. CollectionScope filters the
 * shared FpCollectionNew of ManuallyConfigureTheFormViewModel.instance for an import detail. It
 * copies the first match into its FpModels, and it can then add a MatchingModifyNewModel to the
 * shared CollectionNew that pairs the first model of its BgdMatchScope with those fp models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        private sealed partial class RevocationWorkflow
        {
            /// <summary>
            /// Groups the declaration state that the matching predicates below read, so that they
            /// can be passed as method groups to LINQ filters.
            /// </summary>
            private sealed class BgdMatchScope
            {
                public object PendingBgdNo;
                public IEnumerable<NewMatchingBgdModel> BgdModels;
                public ExportDetails SelectedBgdNo;

                /// <summary>
                /// The composite key is the model's bgd_no, then resource string 3660, then spxh
                /// left-padded with '0' to two characters, so spxh "3" becomes "03" and "12" stays
                /// "12". It matches only when this key equals the selected declaration's bgd_no.
                /// </summary>
                public bool MatchesBgdModel(NewMatchingBgdModel bgdModel)
                {
                    return bgdModel.bgd_no + Formatting.CryptoHelper.DecryptResourceString(3660) + bgdModel.spxh.PadLeft(2, '0') == ((ExportDetails)SelectedBgdNo).bgd_no;
                }

                /// <summary>
                /// Import details compare by bgd_no alone, with no spxh suffix.
                /// </summary>
                public bool MatchesImportDetail(ImportDetails importDetail)
                {
                    return importDetail.bgd_no == ((ExportDetails)SelectedBgdNo).bgd_no;
                }

                /// <summary>
                /// Only the first entry of BgdModels is compared, on both bgd_no and spxh, and
                /// First throws InvalidOperationException if BgdModels is empty.
                /// </summary>
                public bool MatchesModifyModel(MatchingModifyNewModel modifyModel)
                {
                    return modifyModel.Bgd.bgd_no == BgdModels.First().bgd_no && modifyModel.Bgd.spxh == BgdModels.First().spxh;
                }
            }

            private sealed partial class CollectionScope
            {
                public object BgdContext;
                public object SelectedFpCode;
                public ObservableCollection<NewMatchingFpModel> FpModels;

                public void AddFpModelsFor(ImportDetails importDetail)
                {
                    FpMatchClosure closure = new FpMatchClosure();
                    closure.Context = this;
                    closure.Source = BgdContext;
                    closure.Target = SelectedFpCode;
                    closure.Import = importDetail;
                    // The filter is deferred, so Any and First below each enumerate
                    // FpCollectionNew again through MatchesFpNumber.
                    IEnumerable<NewMatchingFpModel> matches = ManuallyConfigureTheFormViewModel.instance.FpCollectionNew.Where(closure.MatchesFpNumber);
                    if (!matches.Any())
                    {
                        // Without a match, FpModels is left unchanged.
                        return;
                    }
                    NewMatchingFpModel first = matches.First();
                    // A fresh GuidFpId identifies the copy separately from the source record.
                    // Descriptive fp fields come from the first match, while the used amounts,
                    // quantities, note, ghfns_no and fpcode_ID come from the import detail.
                    NewMatchingFpModel fpModel = new NewMatchingFpModel();
                    fpModel.GuidFpId = Guid.NewGuid();
                    fpModel.fpcode_ID = closure.Import.fpcode_ID;
                    fpModel.fp_dm = first.fp_dm;
                    fpModel.fp_no = first.fp_no;
                    fpModel.je = first.je;
                    fpModel.sl = first.sl;
                    fpModel.se = first.se;
                    fpModel.xfswsbh = closure.Import.ghfns_no;
                    fpModel.kprq = first.kprq;
                    fpModel.gfswsbh = first.gfswsbh;
                    fpModel.yzjs_amt = first.yzjs_amt;
                    fpModel.nx_flag = first.nx_flag;
                    fpModel.readin_da = first.readin_da;
                    fpModel.note = closure.Import.note;
                    fpModel.JeUse = closure.Import.amt;
                    fpModel.SeUse = closure.Import.se;
                    fpModel.QntUse = closure.Import.qnt;
                    fpModel.TsjhSl = closure.Import.sl;
                    fpModel.TsjhTsl = closure.Import.tsl;
                    fpModel.TsAmt = closure.Import.ts_amt;
                    fpModel.Xxjc = first.Xxjc;
                    fpModel.hwmc = first.hwmc;
                    fpModel.dw = first.dw;
                    fpModel.qnt = first.qnt;
                    fpModel.dj = first.dj;
                    fpModel.QntZS = new decimal?(closure.Import.qnt);
                    if (!fpModel.QntZS.HasValue)
                    {
                        fpModel.QntZSIsEnabled = false;
                    }
                    FpModels.Add(fpModel);
                }

                public void AddNewMatchingModel()
                {
                    ObservableCollection<MatchingModifyNewModel> collection = ManuallyConfigureTheFormViewModel.instance.CollectionNew;
                    MatchingModifyNewModel modifyModel = new MatchingModifyNewModel();
                    // BgdContext must hold a BgdMatchScope, or the cast throws, and its BgdModels
                    // must be non-empty.
                    modifyModel.Bgd = ((BgdMatchScope)BgdContext).BgdModels.First();
                    // The model keeps a reference to this same FpModels collection, so fp models
                    // added to it later also appear in the model.
                    modifyModel.Fp = FpModels;
                    collection.Add(modifyModel);
                }
            }
        }
    }
}
