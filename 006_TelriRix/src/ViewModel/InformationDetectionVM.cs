/*
 * Builds the view model for a WPF window that checks customs declarations. LoadData lists the
 * chosen declaration numbers that are not yet confirmed. The button command then runs the check on
 * a background task. The check gets SQL statements from UpdateBgdXXJC for the listed numbers, runs
 * them as one batch through _download, and shows the outcome in a lower-right popup. LoadData
 * should run before the command so that DataCollection, TotalCount and win are set. Every UI
 * change in the background path goes through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using MiroMex;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Written from its callers (CustomsDeclarationVM.TabVisibilityAndSearch, YcustomsDeclarationVM.ConfirmAndWindows, WelviZoCkmxInfoVM.BgdNoQueryAndWindows):
    /// the customs declaration information check of WPF_InformationDetection. LoadData lists the selected
    /// declarations not yet confirmed (xxjc != "1"); the check runs the first commit's 011
    /// MxDataBackstageLogic.UpdateBgdXXJC on them (the declaration-exists service in batches of
    /// BgdInfoDetectMaxCount, the statements marking the declarations it knows) and runs its statements in one
    /// batch. It follows 012's invoice version of the same screen.
    /// </summary>
    public class InformationDetectionVM : ObservableObject
    {
        /// <summary>
        /// Runs the statement batch produced during the check and returns the number of rows
        /// written.
        /// </summary>
        private readonly CustomsDeclarationDownloadDiSanFang _download = new CustomsDeclarationDownloadDiSanFang();
        private Window win;
        /// <summary>
        /// The caller's row count, shown in the success message instead of the number of distinct
        /// declarations checked.
        /// </summary>
        private int TotalCount;
        private Inquire CargoOrProduct;
        /// <summary>
        /// Set on the UI thread before the task starts and cleared in the background method's
        /// finally, so clicks during a running check are ignored.
        /// </summary>
        private bool IsRuning = false;

        public InformationDetectionVM()
        {
            // Starts empty, so running the check before LoadData only shows the no-declarations
            // message.
            DataCollection = new ObservableCollection<BgdExistCheckEntity>();
            ProgressBarVisibility = Visibility.Collapsed;
        }

        private ObservableCollection<BgdExistCheckEntity> _dataCollection;
        public ObservableCollection<BgdExistCheckEntity> DataCollection
        {
            get { return _dataCollection; }
            set { _dataCollection = value; RaisePropertyChanged("DataCollection"); }
        }

        private bool _waitImg;
        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        private Visibility _progressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set { _progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        public ICommand BtnCheckCommand
        {
            // A new RelayCommand is made on each read, and the bound Window arrives as its
            // parameter.
            get { return new RelayCommand<Window>(Check); }
        }

        /// <summary>
        /// Lists the selected declarations (one row per declaration number, product rows repeat it)
        /// that are not confirmed yet. rowCount is the total the caller counts.
        /// </summary>
        public void LoadData(ObservableCollection<CustomsDeclarationForExport> declarations, Inquire cargoOrProduct, int rowCount, Window window)
        {
            TotalCount = rowCount;
            CargoOrProduct = cargoOrProduct;
            win = window;
            // A row is dropped when xxjc is "1" or the number is empty. Distinct then merges
            // product rows with the same number. For example, rows A(0), A(0) and B(1) give the
            // single entry A.
            var items = declarations.Where(p => p.xxjc != "1" && !string.IsNullOrEmpty(p.bgd_no))
                .Select(p => p.bgd_no).Distinct()
                .Select(no => new BgdExistCheckEntity { BGD_NO = no });
            DataCollection = new ObservableCollection<BgdExistCheckEntity>(items);
        }

        private void Check(Window b)
        {
            // A null parameter keeps the window passed to LoadData.
            if (b != null)
            {
                win = b;
            }
            if (IsRuning)
            {
                return;
            }
            IsRuning = true;
            Task.Factory.StartNew(() => Check());
        }

        private void Check()
        {
            try
            {
                // Returning here still runs the finally block, which clears IsRuning and hides the
                // progress bar.
                if (DataCollection.Count == 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ETRIMP_MessageBoxWPF.Show(null, "未识别到符合条件的报关单", ETRIMP_MessageBoxCaption.信息, ETRIMP_MessageBoxIcon.滴答信息, ETRIMP_MessageBoxButtons.OK)));
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarVisibility = Visibility.Visible));
                // Only the declaration numbers are passed on, each wrapped in a new export object.
                List<string> sqlList = new DradaZo.YearEndSettlement.MxDataBackstageLogic().UpdateBgdXXJC(DataCollection.Select(x => new CustomsDeclarationForExport { bgd_no = x.BGD_NO }).ToList(), false);
                // a batch that writes nothing is a failure, as the first commit's BGDCheck takes it
                if (sqlList.Count > 0 && _download.ExecuteNonQueryDataList(sqlList) <= 0)
                {
                    // The catch block logs this exception and shows its message in the failure
                    // popup. An empty statement list skips execution and counts as success.
                    throw new Exception("异常，BGD动作处理标识失败！");
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowMsg("报关单信息检测完成！", string.Format("共 {0} 条", TotalCount), ShowState.Yes);
                    if (win != null)
                    {
                        // The window closes only on success. After a failure it stays open, so the
                        // check can be run again.
                        win.Close();
                    }
                }));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "InformationDetectionVM.Check");
                Application.Current.Dispatcher.Invoke(new Action(() => ShowMsg("报关单信息检测失败！", ex.Message, ShowState.No)));
            }
            finally
            {
                IsRuning = false;
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarVisibility = Visibility.Collapsed));
            }
        }

        private void ShowMsg(string text, string explainText, ShowState state)
        {
            // Creates and shows a window, so this must run on the UI thread. Each call in this
            // class does so inside Dispatcher.Invoke.
            WinLowerRightMsg msgwin = new WinLowerRightMsg(true);
            LowerRightMsgViewModel viewmodel = new LowerRightMsgViewModel();
            viewmodel.Title = "报关单信息检测状态";
            viewmodel.Text = text;
            viewmodel.ExplainText = explainText;
            viewmodel.IsEnableClick = false;
            viewmodel.ShowState = state;
            msgwin.DataContext = viewmodel;
            msgwin.Show();
        }
    }
}
