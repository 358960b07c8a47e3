/*
 * Holds the commands bound by the manual form-configuration view and the routine that loads and
 * runs matching between invoices and customs declarations. The command properties create handlers
 * that call methods of the same class. QueueWindowLoad hands the window and this view model to a
 * LoadContext and runs its BuildMatchingRows on a background task. LoadMatchingData clears
 * selection state and runs the import step, then picks a matching routine by rateCheck. It sends
 * every UI update through Application.Current.Dispatcher.Invoke, which runs the action
 * synchronously on the UI thread.
 */
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.InvoiceEntities;
using ZalraRel;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor.Helper;
using ElraDor.Interactivity;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配单观念模型
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Each getter builds a new RelayCommand on every read, so two reads of the same property
        /// return different command instances.
        /// </summary>
        public RelayCommand<ExCommandParameter> TextChangedNewCommand => new RelayCommand<ExCommandParameter>(ExecuteRecalculate);
        public RelayCommand<ExCommandParameter> BgdPopup_2_dropdownEnterCommand => new RelayCommand<ExCommandParameter>(ResetBgdPanel);
        public RelayCommand<ExCommandParameter> FpPopup_New_dropdownEnterCommand => new RelayCommand<ExCommandParameter>(ResetFpPanel);
        public ICommand SynchronizeInvNoCommand => new RelayCommand(UpdateMatchingFromSelected);
        public ICommand SynchronizeFlyoutInvNoCommand => new RelayCommand(ApplyExportSelection);
        public ICommand SynchronizeFilterBusinessTypeCommand => new RelayCommand(LoadBusinessTypeFilters);
        public ICommand MxNoteLostFocusCommand => new RelayCommand(ApplyMatchingToCollection);
        public ICommand BtnZdpdMatchingCommand => new RelayCommand<MetroWindow>(OpenAutoMatchingWindow);

        private void QueueWindowLoad(MetroWindow e)
        {
            // The task is started without being awaited, so the caller returns at once while
            // BuildMatchingRows runs on a pool thread.
            LoadContext loadContext = new LoadContext();
            loadContext.Window = e;
            loadContext.ViewModel = this;
            WaitNewImg = true;
            Task.Factory.StartNew(new System.Action(loadContext.BuildMatchingRows));
        }

        private void LoadMatchingData(MetroWindow e)
        {
            // The count and the cancel flag are reset before a new run because ExportCannelBool is
            // checked again once matching ends.
            this.ypdCount = 0;
            ExportCannelBool = false;
            try
            {
                ExportStatusUpdater exportStatus = new ExportStatusUpdater();
                exportStatus.ViewModel = this;
                this.IsTaskLoad = true;
                foreach (NewMatchingFpModel item in this.FpCollectionNew)
                {
                    // Only rows with at least one detail are touched; a row takes its first
                    // detail's note, and both the row and every detail lose their selection and
                    // IsYgl marks.
                    if (item.VatInvoiceDz != null && item.VatInvoiceDz.Count > 0)
                    {
                        item.Note = item.VatInvoiceDz.First().Note;
                        foreach (var cItem in item.VatInvoiceDz)
                        {
                            cItem.IsSelected = false;
                            cItem.IsYgl = false;
                        }
                        item.IsSelected = false;
                        item.IsYgl = false;
                    }
                }
                foreach (NewMatchingBgdModel item in this.BgdCollectionNew)
                {
                    item.Selected = false;
                }
                this.LoadText = "加载报关单号导入界面...";
                // Import's result is kept on exportStatus so that RunExportFlow can read it when
                // the import returned false or BgdExportCollection is empty.
                exportStatus.IsBatchMode = Import();//加载报关单号批量导入界面
                if (!exportStatus.IsBatchMode || this.BgdExportCollection.Count() < 1)
                {
                    Application.Current.Dispatcher.Invoke(new System.Action(exportStatus.RunExportFlow), new object[0]);
                    return;
                }
                // All four flags are set to true before matching, and any one of them being false
                // stops the run at the check after matching.
                this.isHaveFpData = true;  //是否有匹配发票数据
                this.isHaveBgdData = true; //是否有匹配报关单数据
                this.isHaveImportBgdData = true;   //是否导入报关单号
                this.isHaveDifferenceYearBgd = true;  //报关年度是否不一致
                // At most one branch runs; a rateCheck value other than these three skips matching
                // and goes straight to the checks below.
                if (this.rateCheck == "增值发票")
                {
                    this.RunMatching();
                }
                else if (this.rateCheck == "销方发票")
                {
                    foreach (InvoiceItem item in this.XfsfpCollectionZdpd)
                    {
                        item.IsSelected = false;
                    }
                    BuildMatchingData();
                }
                else if (this.rateCheck == "按供应商匹配")
                {
                    this.RunMatchingDocuments();
                }

                // When the cancel flag was set during matching, the method returns without any
                // further UI update.
                if (this.ExportCannelBool)
                {
                    return;
                }

                // An empty CollectionNew ends the run in the same way as a false flag.
                if (!this.isHaveFpData || !this.isHaveBgdData || !this.isHaveImportBgdData || !this.CollectionNew.Any() || !this.isHaveDifferenceYearBgd)
                {
                    Application.Current.Dispatcher.Invoke(new System.Action(UpdateExportStatus), new object[0]);
                    return;
                }
                Application.Current.Dispatcher.Invoke(new System.Action(RefreshLoadText), new object[0]);
                // When PrepareSubmit returns true, MTSMethod runs and the export state is then
                // refreshed; when it returns false, the matching type falls back to MTS_ZDPD_SD.
                if (PrepareSubmit(e))
                {
                    this.MTSMethod();
                    Application.Current.Dispatcher.Invoke(new System.Action(RefreshExportState), new object[0]);
                }
                else
                {
                    this.TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
                }
                this.IsTaskLoad = false;
            }
            catch (Exception ex)
            {
                // On any exception the state is reset on the UI thread, the matching type falls
                // back to MTS_ZDPD_SD, and the exception is written to file under the loading
                // message as its label.
                Application.Current.Dispatcher.Invoke(new System.Action(InitializeExportState), new object[0]);
                this.TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
                ex.ExceptionWriteToFile("加载报关单号导入界面...");
            }
        }
    }
}
