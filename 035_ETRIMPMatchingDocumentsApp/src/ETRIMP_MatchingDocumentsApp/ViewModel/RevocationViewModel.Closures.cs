using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using DetailEntities.WM;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// The closure classes and helpers of the undo screen that its pieces use and no piece
    /// declares, written from their uses.
    /// </summary>
    public partial class RevocationViewModel
    {
        #region rebuild of the matching rows after an undo of the outside-database rows (.Commands)

        // The detail rows of one declaration line; its declaration is the line whose number and
        // item number (padded to two digits) make the rows' bgd_no, as .CommExecutedAdd builds the same key.
        private sealed class BgdDeclarationFilter
        {
            public DgvSelectionAssigner AssignerRef;
            public List<dbts_info> DbtsInfos;

            public bool MatchesFirstDeclaration(NewMatchingBgdModel e)
            {
                return e.bgd_no + Formatting.CryptoHelper.DecryptResourceString(3660) + e.spxh.PadLeft(2, '0') == DbtsInfos.First().bgd_no;
            }
        }

        private sealed class BgdMatchScope
        {
            public BgdDeclarationFilter MatchScope;
            public DgvSelectionAssigner AssignerRef;
            public IEnumerable<NewMatchingBgdModel> BgdModels;

            public bool MatchesMatchingModel(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no == BgdModels.First().bgd_no && e.Bgd.spxh == BgdModels.First().spxh;
            }
        }

        private sealed class FpMatchScope
        {
            public BgdMatchScope MatchingModelScope;
            public BgdDeclarationFilter BgdMatchScope;
            public DgvSelectionAssigner AssignerRef;
            public ObservableCollection<NewMatchingFpModel> FpModels;

            public void AddNewMatchingModel()
            {
                MatchingModifyNewModel modifyModel = new MatchingModifyNewModel();
                modifyModel.Bgd = MatchingModelScope.BgdModels.First();
                modifyModel.Fp = FpModels;
                ManuallyConfigureTheFormViewModel.instance.CollectionNew.Add(modifyModel);
            }
        }

        // One detail row; its invoice is the one whose code and number make the row's zyfp_no.
        private sealed class DetailIterationScope
        {
            public FpMatchScope AdderScope;
            public BgdMatchScope ModelScope;
            public BgdDeclarationFilter BgdScope;
            public DgvSelectionAssigner AssignerRef;
            public dbts_info DbtsInfo;

            public bool MatchesInvoice(NewMatchingFpModel e)
            {
                return e.fp_dm + e.fp_no == DbtsInfo.zyfp_no;
            }
        }

        #endregion

        private sealed partial class RevocationWorkflow
        {
            private sealed partial class FpBuildClosure
            {
                public void AddNewMatchingModel()
                {
                    MatchingModifyNewModel modifyModel = new MatchingModifyNewModel();
                    modifyModel.Bgd = ((ExportBgdClosure)BgdClosure).BgdCandidates.First();
                    modifyModel.Fp = FpResults;
                    ManuallyConfigureTheFormViewModel.instance.CollectionNew.Add(modifyModel);
                }
            }

            // The old edition's rows were rebuilt by the key collector: the form takes the batch of
            // the undone rows (as ApplyDeclarationFields does for the new edition).
            public void ApplyRevocationFields()
            {
                ManuallyConfigureTheFormViewModel.instance.AssociationNumber = ExportDetail.ldlp_no;
                ManuallyConfigureTheFormViewModel.instance.YearOfDeclaration = ExportDetail.sb_ym;
                ManuallyConfigureTheFormViewModel.instance.PcOfDeclaration = ExportDetail.sb_pc;
                if (ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.Count > 0)
                {
                    ManuallyConfigureTheFormViewModel.instance.MatchingModifyModelSelected = ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.First();
                }
            }
        }

        // The state the window starts in: no message, no flyout open, nothing running.
        private void ResetDocumentState()
        {
            _message = "";
            isOpenFlySuccess = false;
            isOpenFlyImportDataError = false;
            IsGoing = false;
            dialogResult = false;
        }

        // The constructor set the bound fields directly: the window is told of them.
        private static void InitializeRevocation(RevocationViewModel viewModel)
        {
            RaisePropertyChangedOn(viewModel, "BorderThicknessVisibility");
            RaisePropertyChangedOn(viewModel, "ErrowDetailVisibility");
            RaisePropertyChangedOn(viewModel, "DataErrowString");
        }

        private static void ClearNewCollection3()
        {
            ManuallyConfigureTheFormViewModel.instance.CollectionNew.Clear();
        }

        private static object GetDetailBgdNo(object detail)
        {
            return ((dbts_info)detail).bgd_no;
        }

        private static void SetFlyoutsOpen(ManuallyConfigureTheFormViewModel viewModel, bool value)
        {
            viewModel.IsOpenFlyoutsSubmit = value;
        }

        // The ledger rows of the export row's declaration whose invoice is among the undone import
        // rows are queued for reset, quoted and comma-separated (as RestoreViewModel builds them).
        private static void MatchLedgers(ExportDetails export, List<Ledger> ledgerList, ObservableCollection<ImportDetails> importList, StringBuilder exportStr)
        {
            foreach (Ledger ledger in ledgerList.Where(l => l.bgd_no == export.bgd_no))
            {
                if (importList.Count(i => i.zyfp_no == ledger.zyfp_no) > 0)
                {
                    exportStr.Append(string.Format("'{0}',", ledger.ledger_ID));
                }
            }
        }
    }

    internal static class LogHelper
    {
        public static void Info(Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex);
        }
    }
}
