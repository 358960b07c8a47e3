/*
 * Turns one export detail into a new matching entry on the shared form view model, or copies the
 * workflow's declaration fields onto that model. Each process method filters the form's
 * declaration list for candidates. It then builds invoice-line models from the matching import
 * details through a closure object that holds both the workflow and the candidate scope. If the
 * form's entry list already holds a match, the detail is skipped. Otherwise the invoice number and
 * business type are copied onto the first candidate, and the entry is added on the UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using Entities.MatchingDocuments;
using WelveLio;
using ZalraRel;
using DetailEntities;
using Entities.CustomsDeclaration;
using ETRIMP_MatchingDocumentsApp.Model;
using ETRIMP_MatchingDocumentsApp.Views;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        private sealed partial class RevocationWorkflow
        {
            /// <summary>
            /// Attaches the first candidate declaration to the first built invoice line before
            /// adding the entry, and requires both to exist.
            /// </summary>
            public void ProcessRevocation(ExportDetails e)
            {
                var bgdScope = new BgdMatchScope();
                bgdScope.PendingBgdNo = this;
                bgdScope.SelectedBgdNo = e;
                // BgdModels is a deferred Where query over the singleton's list, so each later Any
                // or First reruns MatchesBgdModel against its current contents.
                bgdScope.BgdModels = ManuallyConfigureTheFormViewModel.instance.BgdCollectionNew.Where(bgdScope.MatchesBgdModel);
                // With no candidate declaration there is nothing to attach, so the detail is
                // dropped without any message.
                if (!bgdScope.BgdModels.Any())
                {
                    return;
                }

                var collectionScope = new CollectionScope();
                collectionScope.BgdContext = bgdScope;
                collectionScope.SelectedFpCode = this;
                collectionScope.FpModels = new ObservableCollection<NewMatchingFpModel>();
                // Each import detail that passes MatchesImportDetail is handed to AddFpModelsFor,
                // which fills FpModels; ToList is what makes ForEach available on the filtered
                // sequence.
                ImportDetailsList.Where(bgdScope.MatchesImportDetail).ToList().ForEach(collectionScope.AddFpModelsFor);

                var count = ManuallyConfigureTheFormViewModel.instance.CollectionNew.Count(bgdScope.MatchesModifyModel);
                // Any count of one or more means this declaration already has an entry in
                // CollectionNew, so the detail is not added a second time.
                if (count >= 1)
                {
                    return;
                }

                // Without at least one invoice line there is nothing to carry BgdInfo.
                if (!collectionScope.FpModels.Any())
                {
                    return;
                }

                bgdScope.BgdModels.First().inv_no = bgdScope.SelectedBgdNo.inv_no;
                // Business type is overwritten only when both the code and the name are non-empty,
                // so a half-filled pair leaves the candidate's existing values in place.
                if (!string.IsNullOrEmpty(bgdScope.SelectedBgdNo.ywlxcode) && !string.IsNullOrEmpty(bgdScope.SelectedBgdNo.ywlx))
                {
                    bgdScope.BgdModels.First().BusinessType = bgdScope.SelectedBgdNo.ywlxcode;
                    bgdScope.BgdModels.First().BusinessTypeName = bgdScope.SelectedBgdNo.ywlx;
                }
                // At least one import detail produced an invoice line, as checked above, so First
                // is safe here.
                collectionScope.FpModels.First().BgdInfo = bgdScope.BgdModels.First();

                // Invoke runs AddNewMatchingModel on the UI thread and blocks until it returns;
                // the empty array matches the parameterless Action.
                Application.Current.Dispatcher.Invoke(new Action(collectionScope.AddNewMatchingModel), new object[0]);
            }

            public void ApplyDeclarationFields()
            {
                // ExportDetail here is the workflow's own detail, not a method argument.
                ManuallyConfigureTheFormViewModel.instance.AssociationNumber = ExportDetail.ldlp_no;
                ManuallyConfigureTheFormViewModel.instance.YearOfDeclaration = ExportDetail.sb_ym;
                ManuallyConfigureTheFormViewModel.instance.PcOfDeclaration = ExportDetail.sb_pc;

                // On an empty entry list the current selection is left unchanged.
                if (ManuallyConfigureTheFormViewModel.instance.CollectionNew.Count > 0)
                {
                    ManuallyConfigureTheFormViewModel.instance.DgvSelectedItemBgd = ManuallyConfigureTheFormViewModel.instance.CollectionNew.First();
                }
            }

            /// <summary>
            /// Follows the same steps as ProcessRevocation with its own closure types, but checks
            /// only for candidate declarations, not for built invoice lines, and sets no BgdInfo.
            /// </summary>
            public void ProcessImportRevocation(ExportDetails e)
            {
                var candidateScope = new ExportBgdClosure();
                candidateScope.Reference = this;
                candidateScope.ExportDetail = e;
                candidateScope.BgdCandidates = ManuallyConfigureTheFormViewModel.instance.BgdCollectionNew.Where(candidateScope.MatchesBgdCandidate);
                if (!candidateScope.BgdCandidates.Any())
                {
                    return;
                }

                var buildClosure = new FpBuildClosure();
                buildClosure.BgdClosure = candidateScope;
                buildClosure.SourceEntry = this;
                buildClosure.FpResults = new ObservableCollection<NewMatchingFpModel>();
                ImportDetailsList.Where(candidateScope.MatchesImportDetails).ToList().ForEach(buildClosure.BuildFpResults);

                var count = ManuallyConfigureTheFormViewModel.instance.CollectionNew.Count(candidateScope.MatchesModifiedBgd);
                if (count >= 1)
                {
                    return;
                }

                // Changes go to the first candidate only, even when the filter matched several.
                candidateScope.BgdCandidates.First().inv_no = candidateScope.ExportDetail.inv_no;
                if (!string.IsNullOrEmpty(candidateScope.ExportDetail.ywlxcode) && !string.IsNullOrEmpty(candidateScope.ExportDetail.ywlx))
                {
                    candidateScope.BgdCandidates.First().BusinessType = candidateScope.ExportDetail.ywlxcode;
                    candidateScope.BgdCandidates.First().BusinessTypeName = candidateScope.ExportDetail.ywlx;
                }

                Application.Current.Dispatcher.Invoke(new Action(buildClosure.AddNewMatchingModel), new object[0]);
            }

            /// <summary>
            /// Same copy as ApplyDeclarationFields, but the first entry becomes
            /// MatchingModifyNewModelSelected rather than DgvSelectedItemBgd.
            /// </summary>
            public void ApplyDeclarationValues()
            {
                ManuallyConfigureTheFormViewModel.instance.AssociationNumber = ExportDetail.ldlp_no;
                ManuallyConfigureTheFormViewModel.instance.YearOfDeclaration = ExportDetail.sb_ym;
                ManuallyConfigureTheFormViewModel.instance.PcOfDeclaration = ExportDetail.sb_pc;

                if (ManuallyConfigureTheFormViewModel.instance.CollectionNew.Count > 0)
                {
                    ManuallyConfigureTheFormViewModel.instance.MatchingModifyNewModelSelected = ManuallyConfigureTheFormViewModel.instance.CollectionNew.First();
                }
            }

            /// <summary>
            /// Each of these three selectors returns one decimal field of an entry unchanged: the
            /// declared quantity, the allocated quantity or the allocated amount.
            /// </summary>
            private static decimal GetCkAmount(MatchingModifyModel e)
            {
                return e.DeclaredQuantity;
            }

            private static decimal GetJhAmount(MatchingModifyModel e)
            {
                return e.AllocatedQuantity;
            }

            private static decimal GetJeAmount(MatchingModifyModel e)
            {
                return e.AllocatedAmount;
            }
        }
    }
}
