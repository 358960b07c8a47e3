// ExCutCreateInventory, ExCmdSuccessAccount and ExCutRecoverDeclare, moved out of DetailCollectingViewModel.TabSwitchAndRevoke.cs (their
// first-commit file) so that ExCutRevokeBtn beside them is built; this file stays out of the build (see
// ETRIMP_DetailCollectingApp.csproj).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DetailEntities.WM;
using MahApps.Metro.Controls;
using System.Windows;
using DetailEntities;
using ElraDor.WPFWindow;
using System.Windows.Controls;
using ETRIMP_Common;
using ElraDor.Helper;
using Entities;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// 生成清单
        /// </summary>
        private void ExCutCreateInventory()
        {
            try {
                // When this flag is set, list generation is skipped entirely and no dialog opens.
                if (_isDeclare) { return; }
                WMTaxFreeForm e1 = new WMTaxFreeForm();
                // The owner is looked up by window type name; if no window matches, Owner is null
                // and the dialog opens without a parent.
                e1.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.GetType().Name == "DetailCollectingAppMainWindow");
                // With no selected header row the form opens with its own default sbym and sbpc.
                if (ImportanceCommanCollectionItem != null)
                {
                    ((WMTaxFreeFormViewModel)e1.DataContext).sbym = ImportanceCommanCollectionItem.sbym;
                    ((WMTaxFreeFormViewModel)e1.DataContext).sbpc = ImportanceCommanCollectionItem.sbpc;
                }
                e1.ShowDialog();
            }
            catch (Exception ex)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, "生成清单！");
            }
        }
        /// <summary>
        /// 过账指令
        /// </summary>
        private void ExCmdSuccessAccount()
        {
            List<string> list = new List<string>();
            bool? result = null;
            SelectedCustomsCollection();
            // SelectedCustomsCollection is expected to refill SelectedDC from the current checkbox
            // selection.
            if (SelectedDC == null || SelectedDC.Count <= 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择申报明细!", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                return;
            }
            // With no current item it prompts, as the window needs the item's sbym and sbpc.
            if (ImportanceCommanCollectionItem == null)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择一条数据", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                return;
            }
            // With the flag set, the finished-status check is bypassed.
            if (!_isDeclare && "完成" == ImportanceCommanCollectionItem.sbzt)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "当前状态已经完成", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                return;
            }
            foreach (var item in SelectedDC)
            {
                // The entity type decides how selected values are cast; an AsEntity of any other
                // type leaves the list empty. The whole selection is projected on each pass, so
                // the loop only repeats the same result.
                if (AsEntity.GetType().Name == "ExportDetailDeclarationModel")
                {
                    // Several selected rows can share an ldlp_no, so duplicates are removed; for
                    // example, three rows carrying numbers A, A and B give a list of A and B.
                    list = SelectedDC.Select(x => x.Value as ExportDetailDeclarationEntity).Select(e => e.ldlp_no).Distinct().ToList();
                }
                else if (AsEntity.GetType().Name == "PurchaseDetailDeclarationModel")
                {
                    list = SelectedDC.Select(x => x.Value as PurchaseDetailDeclarationEntity).Select(e => e.ldlp_no).Distinct().ToList();
                }
            }
            NoneFilingInformation nfg = new NoneFilingInformation();
            ((NoneFillingIngormationViewModel)nfg.DataContext).ListLdlp_no = list;
            ((NoneFillingIngormationViewModel)nfg.DataContext).IsDeclare = IsDeclare;
            ((NoneFillingIngormationViewModel)nfg.DataContext).flag = "1";
            ((NoneFillingIngormationViewModel)nfg.DataContext).sbym_sbpc = ImportanceCommanCollectionItem.sbym + ImportanceCommanCollectionItem.sbpc;
            ((NoneFillingIngormationViewModel)nfg.DataContext).Init();
            nfg.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.GetType().Name == "DetailCollectingAppMainWindow");
            result = nfg.ShowDialog();
            // The list is reloaded only when the dialog closes with a true result; cancel or close
            // leaves it as it is.
            if (result == true)
            {
                GetDacalreList(IsDeclare);
            }
        }
        /// <summary>
        /// 倒回撤消申报主表
        /// </summary>
        private void ExCutRecoverDeclare()
        {
            try
            {
                string icRecord = null;
                string dcRecord = null;
                RecoverDeclareViewModel recoverDeclareViewModel;
                RecoverDeclare recoverDeclare = new RecoverDeclare();
                // This looks for a window named DetailCollectingMainWindow, unlike the other
                // dialogs here, which look for DetailCollectingAppMainWindow.
                recoverDeclare.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.GetType().Name == "DetailCollectingMainWindow");
                // The SC system rolls back by sbym alone; every other system passes both sbym and
                // sbpc, and empty strings stand in when no row is selected.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.报关)
                {
                    icRecord = string.Empty;
                    if (ImportanceCommanCollectionItem != null)
                    {
                        icRecord = ImportanceCommanCollectionItem.sbym;
                    }
                    recoverDeclareViewModel = new RecoverDeclareViewModel(icRecord, string.Empty, recoverDeclare, false);
                }
                else
                {
                    icRecord = string.Empty;
                    dcRecord = string.Empty;
                    if (ImportanceCommanCollectionItem != null)
                    {
                        icRecord = ImportanceCommanCollectionItem.sbym;
                        dcRecord = ImportanceCommanCollectionItem.sbpc;
                    }
                    recoverDeclareViewModel = new RecoverDeclareViewModel(icRecord, dcRecord, recoverDeclare, false);
                }
                recoverDeclare.DataContext = recoverDeclareViewModel;

                bool? isNotCancle = recoverDeclare.ShowDialog();
                // A null or false result means the dialog was cancelled, so the selection and list
                // are left untouched.
                if (isNotCancle != null)
                {
                    if ((bool)isNotCancle)
                    {
                        ClearCheckBox();
                        DeclarationsCollection.Clear();
                        GetDacalreList(IsDeclare);
                    }
                }
            }
            catch (Exception ex)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, "倒回撤回申报单号异常!");

            }
        }
    }
}
