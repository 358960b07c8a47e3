/*
 * Exposes the view model's navigation and window-opening actions as ICommand properties and adds
 * helpers that show modal dialogs over the main window. Every command getter builds a new
 * RelayCommand around a handler method on each read. SelectDateOfIssue gets the declaration date
 * and batch from the user. It writes them to this view model and to the shared
 * IntegrationPlatViewModel.instance. If the user cancels, it cancels the running work and clears
 * the shared progress display.
 */
#region using namespace
using System;
using ETRIMP_IntegrationPlatWPF.Helper;
using Entities;
using Entities.MatchingDocuments;
using System.Windows;
using ElraDor.WPFWindow;
using System.Threading;
using System.Windows.Input;
using System.Windows.Controls;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using Entities.CustomsDeclaration;
using System.Runtime.CompilerServices;
#endregion
namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 外贸自营汇单
    /// </summary>
    public partial class ForeignTradeAutotrophyViewModel : Model.CheckDataBase
    {
        #region Command

        #region OpenBgdApplicationCommand

        /// <summary>
        /// 打开报关单分类申报窗口
        /// </summary>
        public ICommand OpenBgdApplicationCommand => new ElraDor.Helper.RelayCommand(OpenBgdApplicationCommandMethod);

        #endregion

        #region OpenZzsfpApplicationCommand

        /// <summary>
        /// 跳转到增值税专用发票页
        /// </summary>
        public ICommand OpenZzsfpApplicationCommand => new ElraDor.Helper.RelayCommand(OpenZzsfpApplicationCommandMethod);

        #endregion

        #region OpenCkfpApplicationCommand

        /// <summary>
        /// 跳转到出口非现发票页
        /// </summary>
        public ICommand OpenCkfpApplicationCommand => new ElraDor.Helper.RelayCommand(OpenCkfpApplicationCommandMethod);

        #endregion

        #region OpenMxcjApplicationCommand

        /// <summary>
        /// 打开明细采集
        /// </summary>
        public ICommand OpenMxcjApplicationCommand => new ElraDor.Helper.RelayCommand<object>(OpenMxcjApplicationCommandMethod);

        /// <summary>
        /// 核注清单重推方法明细采集
        /// </summary>
        public ICommand OpenMatchingDocumentsCommand => new ElraDor.Helper.RelayCommand(OpenMatchingDocumentsMethod);

        /// <summary>
        /// 打开明细采集
        /// </summary>
        public ICommand OpenDetailCollectingCommand => new ElraDor.Helper.RelayCommand(OpenDetailCollectingMethod);

        /// <summary>
        /// 打开明细采集
        /// </summary>
        public ICommand OpenMxcjApplicationHhcbCommand
        {
            get
            {
                // A fresh RelayCommand is built on every read of this property, so two reads
                // return different command objects that wrap the same handler.
                return new ElraDor.Helper.RelayCommand(OpenMxcjApplicationHhcbCommandMethod);
            }
        }

        #endregion

        #region OpenExportInvoiceExceptionDataCommand

        /// <summary>
        /// 打开异常数据窗口
        /// </summary>
        public ICommand OpenExportInvoiceExceptionDataCommand => new ElraDor.Helper.RelayCommand(OpenExportInvoiceExceptionDataCommandMethod);

        #endregion

        #region OpenHhcbDetailsCommand

        /// <summary>
        /// 跳转到核注清单配比明细页面
        /// </summary>
        public ICommand OpenHhcbDetailsCommand
        {
            get
            {
                // The generic RelayCommand hands the handler a Window, so the binding's
                // CommandParameter must supply one.
                return new ElraDor.Helper.RelayCommand<Window>(OpenHhcbDetailsCommandMethod);
            }
        }

        #endregion

        #endregion

        #region Command CallBackMethod

        /// <summary>
        /// 选择申报日期和批次
        /// </summary>
        private void SelectDateOfIssue()
        {
            // Seeds the dialog's view model with today's date in yyyyMMdd form and the current
            // batch, so the user starts from these defaults.
            DateOfDeclarationViewModel dateOfDeclarationViewModel = new DateOfDeclarationViewModel();
            string dateOfIssue = DateTime.Now.ToString("yyyyMMdd");
            dateOfDeclarationViewModel.NowDateTime = dateOfIssue;
            dateOfDeclarationViewModel.NowNum = Batch;
            var dialog = new WinDateOfDeclaration();
            dialog.Owner = App.Current.MainWindow;
            dialog.DataContext = dateOfDeclarationViewModel;
            // ShowDialog blocks until the window closes, so the branch below sees the final
            // DialogResult.
            dialog.ShowDialog();

            // DialogResult is a nullable bool, so only an explicit true counts as confirmation and
            // both false and null take the cancel branch.
            if (dialog.DialogResult == true)
            {
                // The chained assignment stores the same date both in the shared platform view
                // model and in this view model.
                DateOfIssue = IntegrationPlatViewModel.instance.DateOfIssue = dateOfDeclarationViewModel.NowDateTime;
                // PadLeft makes the batch at least two characters long, so "3" becomes "03" while
                // "12" and "123" stay unchanged.
                Batch = IntegrationPlatViewModel.instance.Sbpc = dateOfDeclarationViewModel.NowNum.PadLeft(2, '0');
            }
            else
            {
                // Cancelling here signals any work that watches this token to stop, and the
                // progress bar and message are then reset to empty.
                CancellationToken.Cancel();
                IntegrationPlatViewModel.instance.ProgressValue = 0;
                IntegrationPlatViewModel.instance.ProgressMessage = "";
            }
            // Runs after both branches, so the flag is cleared whether the user confirmed or
            // cancelled.
            IntegrationPlatViewModel.instance.IsRapidDeclarationDateOfIssueWM = false;
        }

        /// <summary>
        /// 打开重新编号窗口
        /// </summary>
        private static void ShowNumberRearrangementWindow()
        {
            // Shows the renumbering window modally with the main window as owner, so the caller
            // waits until it closes.
            WinNumberRearrangement numberRearrangement = new WinNumberRearrangement();
            numberRearrangement.Owner = App.Current.MainWindow;
            numberRearrangement.ShowDialog();
        }

        /// <summary>
        /// 上网信息申报提示
        /// </summary>
        private static void ShowGoodsOnlineDeclarationPrompt()
        {
            // Shows a Yes/No warning with no owner window, asking whether to redo the online
            // information declaration.
            ETRIMP_MessageBoxWPF.Show(null, "您将重新进行上网信息申报，是否继续？", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Warn, ETRIMP_MessageBoxButtons.YesNo);
        }

        /// <summary>
        /// 打开异常数据窗口
        /// </summary>
        private static void ShowOtherTableErrorInfoWindow()
        {
            // Shows the error-info window modally over the main window and blocks until the user
            // closes it.
            WinOtherTableErrorInfo winOtherTableErrorInfo = new WinOtherTableErrorInfo();
            winOtherTableErrorInfo.Owner = App.Current.MainWindow;
            winOtherTableErrorInfo.ShowDialog();
        }

        #endregion
    }
}
