/*
 * Loads the invoices not yet marked as checked into a numbered grid collection, then on command
 * sends their numbers in batches to an existence query and writes a status back for each invoice.
 * LoadData fills DataCollection on a background task, and the check command only does real work
 * once that collection has rows. The check runs on its own task and is guarded by IsRuning, so a
 * click while a run is in progress is ignored. Each window and message box is raised through the
 * dispatcher. The count of rows marked "H", together with the row count given to LoadData, forms
 * the closing summary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using SeldaLix;
using Newtonsoft.Json;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using Entities.InvoiceEntities;
using System.Linq;
using System.Threading.Tasks;
using LannoRel.Model;
using System.Collections.ObjectModel;
using MahApps.Metro.Controls.Dialogs;

namespace LannoRel.ViewModel
{
    public class InformationDetectionVM : ObservableObject
    {
        private readonly InvoiceBizLogic _invoiceBizLogic = new InvoiceBizLogic();
        /// <summary>
        /// Window passed in by the command, kept so that a successful run can close it after the
        /// summary popup appears.
        /// </summary>
        private Window win;
        /// <summary>
        /// Row count passed to LoadData, not the size of the filtered collection; ShowProgress
        /// subtracts the "H" count from it.
        /// </summary>
        private int TotalCount;
        private readonly InvoiceDataLogic _invoiceDataLogic = new InvoiceDataLogic();
        /// <summary>
        /// Set by Check(Window) and cleared on every exit path of Check(), including its early
        /// returns and its catch block.
        /// </summary>
        private bool IsRuning = false;
        public InformationDetectionVM()
        {
            DataCollection = new ObservableCollection<FpInfoDetectEntity>();
            this.ProgressBarVisibility = Visibility.Collapsed;
        }
        #region Binding属性
        private ObservableCollection<FpInfoDetectEntity> _dataCollection;
        public ObservableCollection<FpInfoDetectEntity> DataCollection
        {
            get { return this._dataCollection; }
            set
            {
                this._dataCollection = value;
                this.RaisePropertyChanged("DataCollection");
            }
        }
        private bool _waitImg;
        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; this.RaisePropertyChanged("WaitImg"); }
        }
        private Visibility _progressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set { _progressBarVisibility = value; this.RaisePropertyChanged("ProgressBarVisibility"); }
        }
        #endregion

        #region Binding函数

        /// <summary>
        /// A new RelayCommand is built on each get; the bound Window arrives as the command
        /// parameter.
        /// </summary>
        public ICommand BtnCheckCommand
        {
            get
            {
                return new RelayCommand<Window>(Check);
            }
        }

        private void Check(Window b)
        {
            try
            {
                this.win = b;
                // A run already in progress makes this click a no-op, but the window reference
                // above has already been replaced.
                if (IsRuning)
                {
                    return;
                }
                IsRuning = true;

                // The work runs off the UI thread, so Check() must reach every UI element through
                // the dispatcher.
                Task.Factory.StartNew(() => Check());
            }
            catch (Exception ex)
            {

                CommonFunctions.WriteExceptionLog(ex, "InformationDetectionVM.Check");
            }
        }
        #endregion

        #region 函数
        /// <summary>
        /// Returns as soon as the task is queued, so DataCollection is filled later on the
        /// dispatcher.
        /// </summary>
        public void LoadData(ObservableCollection<VatInvoice> fpDeclaration, int rowCount)
        {
            TotalCount = rowCount;
            var task = new Action(
                () =>
                {
                    try
                    {
                        // BeginInvoke followed by Wait blocks until the wait image is actually
                        // set, before the filtering starts.
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(
                                () =>
                                {
                                    WaitImg = true;
                                })).Wait();
                        System.Threading.Thread.Sleep(80);
                        var items = new ObservableCollection<FpInfoDetectEntity>();
                        // Invoices whose xxjc is already "1" are left out, so rows that were
                        // checked before are not sent again.
                        var allItems = fpDeclaration.Where(p => p.xxjc != "1");
                        allItems.ToList().ForEach(
                            x => items.Add(new FpInfoDetectEntity { zyfp_no = x.fp_dm + x.fp_no, }));

                        // The padding width is the digit count of the item count, with a minimum
                        // of 2. For example, 7 items give "01" to "07", and 123 items give "001"
                        // to "123".
                        int noLength = items.Count().ToString().Length < 2 ? 2 : items.Count().ToString().Length;
                        int no = 0;
                        items.ToList().ForEach(
                            x =>
                            {
                                no++;
                                x.no = no.ToString().PadLeft(noLength, '0');
                            });

                        Application.Current.Dispatcher.Invoke(
                            new Action(
                                () =>
                                {
                                    // The collection bound to the grid is updated on the UI thread
                                    // instead of being replaced.
                                    DataGridQuickUpdate.CopyCollection(DataCollection, items);
                                }));
                        Application.Current.Dispatcher.Invoke(
                            new Action(
                                () =>
                                {
                                    WaitImg = false;
                                }));
                        
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "InformationDetectionVM.LoadData");                        
                        // On failure the wait image is cleared and a message box reports that the
                        // invoice folder failed to load; DataCollection keeps its previous
                        // contents.
                        Application.Current.Dispatcher.Invoke(
                            new Action(
                                () =>
                                {
                                    WaitImg = false;
                                    ETRIMP_MessageBoxWPF.Show(null, "加载发票夹失败", ETRIMP_MessageBoxCaption.信息, ETRIMP_MessageBoxIcon.滴答信息, ETRIMP_MessageBoxButtons.OK);
                                }));
                    }
                });
            Task.Factory.StartNew(task);

        }


        private void Check()
        {
            try
            {
                // With no rows loaded, only a message box is shown, and the flag is reset so the
                // next click can run.
                if (DataCollection.Count == 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ETRIMP_MessageBoxWPF.Show(null, "未识别到符合条件的发票", ETRIMP_MessageBoxCaption.信息, ETRIMP_MessageBoxIcon.滴答信息, ETRIMP_MessageBoxButtons.OK)));
                    IsRuning = false;
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarVisibility = Visibility.Visible));

                var fpNoList = new List<string>();
                // The numbers are copied into a separate list, so the batching below can trim it
                // without touching the bound collection.
                DataCollection.ToList().ForEach(x => fpNoList.Add(x.zyfp_no));
                // Shared by reference across every AddCheckSql call, so it totals the "H" rows
                // over all batches.
                int countB = 0;

                #region 发票查重
                while (fpNoList.Count > ETRIMP_Common.GlobalSystemParam.FpInfoDetectMaxCount)
                {
                    // Full batches of FpInfoDetectMaxCount are sent from the front of the list and
                    // then removed. For example, with a maximum of 100 and 250 numbers, the loop
                    // sends 100 and 100, and the last call below sends 50.
                    var ret = _invoiceBizLogic.FpExistQuery(fpNoList.GetRange(0, ETRIMP_Common.GlobalSystemParam.FpInfoDetectMaxCount));
                    // An "ERROR" key ends the run at once; batches already sent keep their
                    // database updates, and the progress popup is not shown.
                    if (ret.ContainsKey("ERROR"))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => ShowFalseMsg(ret["ERROR"])));
                        IsRuning = false;
                        return;
                    }
                    var checkList = JsonConvert.DeserializeObject<List<FpExistCheckEntity>>(ret["TABLE"]);
                    var sqlList = new List<string>();
                    checkList.ForEach(p => AddCheckSql(sqlList, p, ref countB));
                    // Each batch's SQL is run before the next query is sent.
                    _invoiceDataLogic.ExcuteSql(sqlList);
                    fpNoList.RemoveRange(0, ETRIMP_Common.GlobalSystemParam.FpInfoDetectMaxCount);
                }

                // Sends whatever remains, between 1 and the maximum count; a list of exactly the
                // maximum skips the loop and is sent here whole.
                var retMthz = _invoiceBizLogic.FpExistQuery(fpNoList);
                if (retMthz.ContainsKey("ERROR"))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ShowFalseMsg(retMthz["ERROR"])));
                    IsRuning = false;
                    return;
                }
                // The "TABLE" entry holds a JSON array of check rows, one per invoice that the
                // service returned.
                var fpmthzV = JsonConvert.DeserializeObject<List<FpExistCheckEntity>>(retMthz["TABLE"]);
                var lastSqlList = new List<string>();
                fpmthzV.ForEach(p => AddCheckSql(lastSqlList, p, ref countB));
                _invoiceDataLogic.ExcuteSql(lastSqlList);
                #endregion

                #region 进度信息
                // ShowProgress creates a window, so it must run on the dispatcher thread.
                Application.Current.Dispatcher.Invoke(new Action(()=> ShowProgress(win, countB)));
                #endregion

                IsRuning = false;
            }
            catch (Exception ex)
            {
                // This path hides the progress bar but shows no message to the user.
                ProgressBarVisibility = Visibility.Collapsed;
                IsRuning = false;
                CommonFunctions.WriteExceptionLog(ex, "InformationDetectionVM.Check");
            }

        }
        /// <summary>
        /// Adds one status update per row, plus an SBYT_DM update when that value is present.
        /// </summary>
        private void AddCheckSql(List<string> sqlList, FpExistCheckEntity p, ref int countB)
        {
            // When FlglCode passes this test, RZ_FLAG alone decides the status. Otherwise both
            // RZ_FLAG and XF_FLAG must be "W" for a row to get "1".
            if ("Y".Contains(ETRIMP_Common.GlobalSystemParam.FlglCode))
            {
                if ("W".Equals(p.RZ_FLAG))
                {
                    sqlList.Add(_invoiceDataLogic.GetUpdateXXJCSql(p.ZYFP_NO, p.RZRQ,
                        p.XF_FLAG, "1"));
                }
                else
                {
                    sqlList.Add(_invoiceDataLogic.GetUpdateXXJCSql(p.ZYFP_NO, p.RZRQ,
                        p.XF_FLAG, "H"));
                    // Each row marked "H" is counted; this count becomes the number to delete in
                    // the summary.
                    countB++;
                }
            }
            else if ("W".Equals(p.RZ_FLAG) && "W".Equals(p.XF_FLAG))
            {
                sqlList.Add(_invoiceDataLogic.GetUpdateXXJCSql(p.ZYFP_NO, p.RZRQ,
                    p.XF_FLAG, "1"));
            }
            else
            {
                sqlList.Add(_invoiceDataLogic.GetUpdateXXJCSql(p.ZYFP_NO, p.RZRQ,
                    p.XF_FLAG, "H"));
                countB++;
            }

            // The value is trimmed before it is written.
            if (!string.IsNullOrEmpty(p.SBYT_DM))
            {
                sqlList.Add(_invoiceDataLogic.GetUpdSbytSql(p.ZYFP_NO, p.SBYT_DM.Trim()));
            }
        }
        private void ShowProgress(Window win, int count)
        {
            WinLowerRightMsg msgwin = new WinLowerRightMsg(true);
            ElraDor.ViewModel.LowerRightMsgViewModel viewmodel = new ElraDor.ViewModel.LowerRightMsgViewModel();
            viewmodel.Title = "发票夹检测状态";
            viewmodel.Text = "发票夹检测完成！";
            // The remaining count is clamped at zero. For example, TotalCount 10 with 3 "H" rows
            // reads 7 invoices and 3 to delete, while 2 with 3 reads 0 and 3.
            viewmodel.ExplainText = string.Format("发票夹共 {0} 张发票，需要删除 {1} 张发票", TotalCount - count > 0 ? TotalCount - count : 0, count);
            viewmodel.IsEnableClick = false;
            viewmodel.ShowState = ShowState.Yes;
            msgwin.DataContext = viewmodel;
            msgwin.Show();
            ProgressBarVisibility = Visibility.Collapsed;
            if (win != null)
            {
                // The calling window closes only after a successful run; ShowFalseMsg leaves it
                // open.
                win.Close();
            }
        }
        /// <summary>
        /// Shows the service's error text in the same lower-right popup, in the failed state.
        /// </summary>
        private void ShowFalseMsg(string explainText)
        {
            WinLowerRightMsg msgwin = new WinLowerRightMsg(true);
            ElraDor.ViewModel.LowerRightMsgViewModel viewmodel = new ElraDor.ViewModel.LowerRightMsgViewModel();
            viewmodel.Title = "发票夹检测状态";
            viewmodel.Text = "发票夹检测失败！";
            viewmodel.ExplainText = explainText;
            viewmodel.IsEnableClick = false;
            viewmodel.ShowState = ShowState.No;
            msgwin.DataContext = viewmodel;
            msgwin.Show();
            ProgressBarVisibility = Visibility.Collapsed;
        }
        #endregion
    }
}
