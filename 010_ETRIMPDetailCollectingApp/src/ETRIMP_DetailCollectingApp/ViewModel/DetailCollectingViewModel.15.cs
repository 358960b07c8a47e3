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
        /// 切换TabControl刷新界面
        /// </summary>
        /// <param name="e">ExCommandParameter参数</param>
        private void ExCutSelectionChanged(ExCommandParameter e)
        {
            TabControl tc = e.Sender as TabControl;
            var obj = (e.EventArgs as SelectionChangedEventArgs).Source;
            // SelectionChanged bubbles up from nested selectors such as grids and combo boxes;
            // only a change raised by a TabControl itself should switch tabs.
            if (obj.GetType() == typeof(TabControl))
            {
                if (tc == null)
                {
                    return;
                }
                // The match is on the full type name of the tab content, so renaming or moving
                // those tab controls silently stops their view models from being created.
                switch (tc.SelectedContent.ToString())
                {
                    case "ETRIMP_DetailCollectingApp.TaxableServicesTabControl":
                        // Each tab's view model is built lazily on first visit and then kept, so
                        // returning to a tab keeps its state.
                        if (TaxableServicesViewModel == null)
                        {
                            TaxableServicesViewModel = new TaxableServicesViewModel();
                            return;
                        }
                        break;
                    case "ETRIMP_DetailCollectingApp.DBTSTabControl":
                        if (DBTSViewModel == null)
                        {
                            DBTSViewModel = new DBTSViewModel();
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 撤回明细单号
        /// </summary>
        private void ExCutRevokeBtn()
        {
            try
            {
                // A header row with a filled-in sbym and at least one loaded declaration are both
                // required before anything can be withdrawn.
                if ((ImportanceCommanCollectionItem == null) || string.IsNullOrEmpty(ImportanceCommanCollectionItem.sbym) || (DeclarationsCollection.Count == 0))
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择一条数据", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                    return;
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType != ETRIMP_Common.CommonEnum.DeclareSystemType.普通报关 && "完成" == ImportanceCommanCollectionItem.sbzt)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "仅有外贸总署可以进行撤回操作", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                    return;
                }
                // Finished batches under WM also stop here, so in practice only unfinished batches
                // ever reach the background withdrawal.
                if ("完成" == ImportanceCommanCollectionItem.sbzt)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "当前状态已经完成", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
                }
                else
                {
                    // The withdrawal runs off the UI thread, so every touch of bound state
                    // (WaitImg, DeclarationsCollection, GetDacalreList) is marshalled back through
                    // the dispatcher.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = true;
                            }));
                            // The short pause gives the dispatcher a chance to render the wait
                            // indicator before the blocking withdrawal work starts.
                            Thread.Sleep(80);
                            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType != ETRIMP_Common.CommonEnum.DeclareSystemType.普通报关)
                            {
                                SCNOSort();
                            }
                            else
                            {
                                WMNOSort();
                            }
                            // Checkbox state is cleared before the list is rebuilt, so no stale
                            // selection survives the reload.
                            ClearCheckBox();

                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = false;
                                DeclarationsCollection.Clear();
                                GetDacalreList(IsDeclare);
                            }));
                        }
                        catch (Exception ex)
                        {
                            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, "撤回明细单号出现异常！");
                            // On failure only the wait indicator is reset and a notice shown; the
                            // list is not reloaded, so it still shows the pre-withdrawal rows.
                            Application.Current.Dispatcher.Invoke(new Action(BadOperation));
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, "撤回明细单号出现异常！");
            }
        }

        /// <summary>
        /// 异常情况提示方法
        /// </summary>
        private void BadOperation()
        {
            WaitImg = false;
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "点击撤单异常，请联系管理员！", ETRIMP_MessageBoxCaption.Infomation, ETRIMP_MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// 生成清单
        /// </summary>
        private void ExCutCreateInventory()
        {
            try {
                // When this flag is set, list generation is skipped entirely and no dialog opens.
                if (oiTxhwKkBF) { return; }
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
            // With the flag set, the finished-status check is bypassed; otherwise
            // ImportanceCommanCollectionItem must not be null here or this line throws.
            if (!oiTxhwKkBF && "完成" == ImportanceCommanCollectionItem.sbzt)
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
