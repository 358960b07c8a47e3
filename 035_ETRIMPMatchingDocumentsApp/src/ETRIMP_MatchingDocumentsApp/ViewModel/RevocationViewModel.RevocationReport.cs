/*
 * Builds a text report of export and import rows, and pushes matching results into the shared
 * ManuallyConfigureTheFormViewModel.instance form state. ProcessMatchingRecords filters that
 * instance's BgdCollectionNew for one export detail and builds Fp lines from the matching import
 * details. When no entry in CollectionNew already matches, it copies the invoice number and
 * business type onto the first matching Bgd and adds a modify model. ApplyRevocationSteps and
 * RefreshDeclarationSummary copy ExportDetail's association number, year and Pc into the same
 * instance, and the refresh also writes amount totals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ElraDor.Helper;

namespace ETRIMP_MatchingDocumentsApp.ViewModel {
    public partial class RevocationViewModel : ObservableObject {
        private sealed partial class RevocationWorkflow {
            /// <summary>
            /// ApplyRevocationSteps and RefreshDeclarationSummary read this field, so it must be
            /// set before either is called.
            /// </summary>
            public ExportDetails ExportDetail;
            public List<ImportDetails> ImportDetailsList;
            public StringBuilder ReportBuilder;
            public List<CustomsDeclarationForExport> CustomsExportList;
            public List<Invoice> InvoiceList;

            /// <summary>
            /// Every row is followed by the same separator string, including the last row.
            /// </summary>
            public void AppendExportRow(ExportDetails e) {
                ReportBuilder.Append(string.Concat(GetBgdNo(e), HiddenString(23766)));
            }

            public void AppendImportRow(ImportDetails e) {
                ReportBuilder.Append(string.Concat(GetZyfpNo(e), HiddenString(23766)));
            }

            public void ProcessMatchingRecords(ExportDetails e) {
                BgdMatchContext context = new BgdMatchContext();
                context.ResultValue = this;
                context.ExportDetail = e;
                // Where is lazy, so Any and First below each re-run the filter over
                // BgdCollectionNew.
                context.MatchingBgds = ManuallyConfigureTheFormViewModel.instance.BgdCollectionNew.Where(context.MatchesBgd);
                if (!context.MatchingBgds.Any()) {
                    return;
                }

                FpLineBuilder builder = new FpLineBuilder();
                builder.MatchContext = context;
                builder.FpKey = this;
                builder.FpLines = new ObservableCollection<NewMatchingFpModel>();
                List<ImportDetails> listImportDetails = ImportDetailsList;
                // ToList collects all matching imports before BuildFpLines runs for each one.
                listImportDetails.Where(context.MatchesImport).ToList().ForEach(builder.BuildFpLines);

                int matchedCount = ManuallyConfigureTheFormViewModel.instance.CollectionNew.Count(context.MatchesModifyModel);
                // Any existing match in CollectionNew means this export is already represented, so
                // no second modify model is added.
                if (matchedCount >= 1) {
                    return;
                }

                NewMatchingBgdModel firstBgd = context.MatchingBgds.First();
                SetInvNo(firstBgd, GetInvNo(e));
                // The code and the name are written only together, so the Bgd never gets one
                // without the other.
                if (!IsEmptyString(GetYwlxCode(e)) && !IsEmptyString(GetYwlx(e))) {
                    SetBusinessType(firstBgd, GetYwlxCode(e));
                    SetBusinessTypeName(firstBgd, GetYwlx(e));
                }

                Action action = new Action(builder.AddModifyModel);
                // Dispatcher.Invoke runs AddModifyModel on the WPF UI thread and waits for it to
                // finish.
                Application.Current.Dispatcher.Invoke(action, new object[0]);
            }

            public void ApplyRevocationSteps() {
                SetAssociationNumber(ManuallyConfigureTheFormViewModel.instance, GetAssociationNumber(ExportDetail));
                SetYearOfDeclaration(ManuallyConfigureTheFormViewModel.instance, GetSbYm(ExportDetail));
                SetPcOfDeclaration(ManuallyConfigureTheFormViewModel.instance, GetSbPc(ExportDetail));
                // This guard is needed because First would throw on an empty collection.
                if (ManuallyConfigureTheFormViewModel.instance.CollectionNew.Count > 0) {
                    SetDgvSelectedItemBgd(ManuallyConfigureTheFormViewModel.instance, ManuallyConfigureTheFormViewModel.instance.CollectionNew.First());
                }
            }

            public void RefreshDeclarationSummary() {
                SetAssociationNumber(ManuallyConfigureTheFormViewModel.instance, GetAssociationNumber(ExportDetail));
                SetYearOfDeclaration(ManuallyConfigureTheFormViewModel.instance, GetSbYm(ExportDetail));
                SetPcOfDeclaration(ManuallyConfigureTheFormViewModel.instance, GetSbPc(ExportDetail));
                InvokeSelectedCollectionBgd(ManuallyConfigureTheFormViewModel.instance);
                InvokeSelectedCollectionFp(ManuallyConfigureTheFormViewModel.instance);

                ManuallyConfigureTheFormViewModel instance = ManuallyConfigureTheFormViewModel.instance;
                // Sum over an empty MatchingModifyModels gives 0. The three totals fill format
                // arguments 0, 1 and 2 in that order.
                decimal a = ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.Sum(m => GetCkAmount(m));
                decimal b = ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.Sum(m => GetJhAmount(m));
                decimal c = ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.Sum(m => GetJeAmount(m));
                SetSumValuesMatching(instance, string.Format((string)HiddenString(18108), a, b, c));
            }
        }
    }
}
