/*
 * Lets the user pick VAT invoices in a WPF dialog and refresh them from a remote platform.
 * SetDataSourceValue fills the grid with all rows selected. The check-all command and
 * DataGridSourceUpdated keep SelectedDC, keyed by fpcode_ID, in step with each row's Selected
 * flag. OkCommand starts a BackgroundWorker that runs QueryInvoices (password check, submit, poll
 * every five seconds, download and parse), then SaveFindResults (build and run SQL), sharing the
 * parsed invoices through findResults. It then compares selected and found keys to set SuccessNum,
 * FailedNum and the failure rows. Cancel and Finish request cancellation, which the work checks
 * between steps, and close the dialog with false or true.
 */
namespace LannoRel.ViewModel
{
    using Entities;
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.WPFWindow;
    using SeldaLix;
    using Entities.InvoiceEntities;
    using MahApps.Metro.Controls;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ElraDor.Interactivity;

    /// <summary>
    /// Holds the grid rows, the selection, and the popup flags and counters the view binds to. Each
    /// notifying setter raises PropertyChanged with the property's name as a string, so a renamed
    /// property must also get its string changed.
    /// </summary>
    public class OffsetBillUpdateViewModel : ObservableObject
    {
        /// <summary>
        /// Turns each found invoice into insert SQL and executes the whole SQL list in
        /// SaveFindResults.
        /// </summary>
        private readonly InvoiceDataLogic dB = new InvoiceDataLogic();
        /// <summary>
        /// Supplies the remote steps QueryInvoices chains together: submit (DZDZ_UP), status query
        /// (DZDZ_CX), download (DZDZ_XZ), file save and XML parsing.
        /// </summary>
        private readonly InvoiceBizLogic vB = new InvoiceBizLogic();
        /// 平台的实现
        private readonly PlatformProcessing cB = new PlatformProcessing();
        /// <summary>
        /// 更新的后台
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgWorker;

        #region "数据"
        /// <summary>
        /// 等待
        /// </summary>
        private bool waitImg = false;

        /// <summary>
        /// Set true before a fill or select-all task starts and false when it ends, each time
        /// through the dispatcher.
        /// </summary>
        public bool WaitImg
        {
            get { return this.waitImg; }
            set { this.waitImg = value; this.RaisePropertyChanged("WaitImg"); }
        }

        /// <summary>
        /// 发票数据源码
        /// </summary>
        private ObservableCollection<VatInvoice> dataSource = new ObservableCollection<VatInvoice>();

        public ObservableCollection<VatInvoice> DataSource
        {
            get { return this.dataSource; }
            set { this.dataSource = value; this.RaisePropertyChanged("DataSource"); }
        }

        /// <summary>
        /// 选中的发票
        /// </summary>
        private Dictionary<string, VatInvoice> selectedDC = new Dictionary<string, VatInvoice>();

        /// <summary>
        /// Keyed by fpcode_ID; Dictionary.Add throws on a repeated key, which is why the single-row
        /// handler checks ContainsKey first. The setter raises no change notification.
        /// </summary>
        public Dictionary<string, VatInvoice> SelectedDC
        {
            get { return this.selectedDC; }
            set { this.selectedDC = value; }
        }

        /// <summary>
        /// 是否选中全部
        /// </summary>
        private bool isAllSelected;

        public bool IsAllSelected
        {
            get { return this.isAllSelected; }
            set { this.isAllSelected = value; this.RaisePropertyChanged("IsAllSelected"); }
        }

        /// <summary>
        /// 表头边框是否显示
        /// </summary>
        private Visibility borderThicknessVisibility = Visibility.Collapsed;

        public Visibility BorderThicknessVisibility
        {
            get { return this.borderThicknessVisibility; }
            set { this.borderThicknessVisibility = value; this.RaisePropertyChanged("BorderThicknessVisibility"); }
        }
        #endregion

        #region "查看失败明细"

		/// <summary>
		/// 是否打开查看失败明细
		/// </summary>
		private bool isOpenShowDetails;

		/// <summary>
		/// Drives the failure-details popup; DoWork opens it automatically when there is at least
		/// one failure row, and ShowDetails or CloseShowDetails toggle it by hand.
		/// </summary>
		public bool IsOpenShowDetails
		{
			get { return this.isOpenShowDetails; }
			set { this.isOpenShowDetails = value; this.RaisePropertyChanged("IsOpenShowDetails"); }
		}

        /// <summary>
        /// 查询明细列表
        /// </summary>
        private ObservableCollection<VatInvoice> detailsCollection;

        public ObservableCollection<VatInvoice> DetailsCollection
        {
            get { return this.detailsCollection; }
            set { this.detailsCollection = value; this.RaisePropertyChanged("DetailsCollection"); }
        }

        /// <summary>
        /// 是否显示查看明细
        /// </summary>
        private Visibility isShowDetailsBtn = Visibility.Collapsed;

        public Visibility IsShowDetailsBtn
        {
            get { return this.isShowDetailsBtn; }
            set { this.isShowDetailsBtn = value; this.RaisePropertyChanged("IsShowDetailsBtn"); }
        }
        #endregion

        #region  "打开更新完成"

		/// <summary>
		/// 是否打开抵消完成
		/// </summary>
		private bool isOpenUpdateFinish;

		/// <summary>
		/// Set true at the end of every worker run that is not cancelled before the save step,
		/// whatever the outcome.
		/// </summary>
		public bool IsOpenUpdateFinish
		{
			get { return this.isOpenUpdateFinish; }
			set { this.isOpenUpdateFinish = value; this.RaisePropertyChanged("IsOpenUpdateFinish"); }
		}
		/// <summary>
		/// 成功数量
		/// </summary>
		private int successNum;

		public int SuccessNum
		{
			get { return this.successNum; }
			set { this.successNum = value; this.RaisePropertyChanged("SuccessNum"); }
		}

		/// <summary>
		/// 失败数量
		/// </summary>
		private int failedNum;

		public int FailedNum
		{
			get { return this.failedNum; }
			set
			{
				// Setting FailedNum also sets the details button: any value above zero shows it,
				// zero or less collapses it, so the button always follows the last count written.
				this.failedNum = value; this.RaisePropertyChanged("FailedNum"); if (this.failedNum > 0)
					this.IsShowDetailsBtn = Visibility.Visible; else this.IsShowDetailsBtn = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// 失败消息
		/// </summary>
		private string failedMsg;

		public string FailedMsg
		{
			get { return this.failedMsg; }
			set { this.failedMsg = value; this.RaisePropertyChanged("FailedMsg"); }
		}
		#endregion

		#region "打开更新中"

		/// <summary>
		/// 是否打开更新中
		/// </summary>
		private bool isOpenUpdateDoingLog;

		public bool IsOpenUpdateDoingLog
		{
			get { return this.isOpenUpdateDoingLog; }
			set { this.isOpenUpdateDoingLog = value; this.RaisePropertyChanged("IsOpenUpdateDoingLog"); }
		}

        /// <summary>
        /// 更新中列表
        /// </summary>
        private ObservableCollection<ColumnTemp> updateDoingLogCollection;

        public ObservableCollection<ColumnTemp> UpdateDoingLogCollection
        {
            get { return this.updateDoingLogCollection; }
            set { this.updateDoingLogCollection = value; this.RaisePropertyChanged("UpdateDoingLogCollection"); }
        }
        #endregion

        /// <summary>
        /// 设置数据源的值
        /// </summary>
        /// <param name="_value"></param>
        public void SetDataSourceValue(List<VatInvoice> _value)
        {
            // BeginInvoke(...).Wait() holds the caller until the dispatcher has run the reset, so
            // the grid and selection are empty before the fill task starts adding rows.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                this.WaitImg = true;
                if (this.DataSource.Count > 0) this.DataSource.Clear();
                this.SelectedDC.Clear();
            })).Wait();
            Thread.Sleep(80);
            // Rows are added from a pool task so the wait indicator can render. Each
            // DataSource.Add goes through Dispatcher.Invoke because a collection bound to a
            // control must be changed on the UI thread. SelectedDC is filled on the task itself.
            Task.Factory.StartNew(() =>
            {
                _value.ForEach((c) =>
                {
                    // Every row starts selected and is entered in SelectedDC, so grid and
                    // selection match after the fill. Two input invoices with the same fpcode_ID
                    // would make Add throw inside the task.
                    var t = ETRIMP_Common.CommonFunctions.GetCopyObject<VatInvoice>(c);
                    t.Selected = true;
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        this.DataSource.Add(t);
                    }), null);
                    this.SelectedDC.Add(t.fpcode_ID, t);
                });
                // Runs after all rows are added, so the header check box and the wait indicator
                // change only once the grid is complete.
                Application.Current.Dispatcher.Invoke((System.Action)(() =>
                {
                    this.IsAllSelected = true;
                    this.WaitImg = false;
                }), null);
            });
        }

        /// <summary>
        /// 创建一个后台
        /// </summary>
        private void CreateBackgroudWorder()
        {
            // A new worker is built for each run; OkWindow refuses to build another while the
            // current one is busy.
            this.bgWorker = new BackgroundWorker();
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.WorkerSupportsCancellation = true;
            this.bgWorker.DoWork += (b, c) =>
            {
                // DoWork runs off the UI thread, so the header border is shown through the
                // dispatcher; RunWorkerCompleted collapses it again.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    this.BorderThicknessVisibility = Visibility.Visible;
                }), null);
                // Resets per-run state: old results are dropped, and failedMsg and
                // detailsCollection are written through their fields, so the view sees the fresh
                // details list only when it is assigned to DetailsCollection after the counts.
                this.findResults.Clear();
                this.failedMsg = string.Empty;
                //更新明细集合
                this.detailsCollection = new ObservableCollection<VatInvoice>();
                // Three outcomes: the query fails, so every selected invoice is a failure row; the
                // query works but the save fails, with the same result; or both work, and keys are
                // compared to split successes from failures.
                if (this.QueryInvoices())
                {
                    // A cancel seen between query and save ends the run with no counts and no
                    // finish popup.
                    if (this.bgWorker.CancellationPending == true)
                    {//取消查询
                        return;
                    }
                    #region "进行更新"
                    if (this.SaveFindResults() == true)
                    {//更新成功
                        // Keys are fp_dm followed by fp_no, the same format QueryInvoices passes
                        // to DzXmlToList, so both sides compare like with like.
                        var selectedKeys = this.SelectedDC.Select(cc => cc.Value.fp_dm + cc.Value.fp_no).ToList();
                        var foundKeys = this.findResults.Select(cc => cc.fp_dm + cc.fp_no).ToList().Distinct();
                        // Example: selected {A1, A2, A3} and found {A1, A4} give failed = {A2, A3} and
                        // all = {A1}, so SuccessNum = 1 and FailedNum = 2.
                        var failedKeys = selectedKeys.Distinct().Except(foundKeys);
                        var allKeys = foundKeys.Intersect(selectedKeys);
                        // Found invoices that were never selected are left out of both counts by
                        // the intersection.
                        SuccessNum = allKeys.Count();
                        FailedNum = failedKeys.Count();
                        // Failure rows reuse VatInvoice: fp_dm holds a sequence number padded to
                        // four digits (1 becomes "0001", 12 becomes "0012") and fp_no holds the
                        // combined key.
                        int index = 0;
                        foreach (var key in failedKeys)
                        {
                            index++;
                            // DetailsCollection still refers to the collection created at the
                            // start of this run, so adding through the property fills the same
                            // list the field holds.
                            this.DetailsCollection.Add(new VatInvoice { fp_dm = index.ToString().PadLeft(4, '0'), fp_no = key });
                        }
                    }
                    else
                    {
                        int index = 0;
                        foreach (var m in this.SelectedDC.Values)
                        {
                            index++;
                            this.DetailsCollection.Add(new VatInvoice { fp_dm = index.ToString().PadLeft(4, '0'), fp_no = m.fp_dm + m.fp_no });
                        }
                        SuccessNum = 0;
                        // Every selected invoice is counted as failed here; any positive count
                        // shows the details button.
                        FailedNum = this.DetailsCollection.Count;
                    }
                    #endregion
                }
                else
                {
                    int index = 0;
                    foreach (var m in this.SelectedDC.Values)
                    {
                        index++;
                        this.detailsCollection.Add(new VatInvoice { fp_dm = index.ToString().PadLeft(4, '0'), fp_no = m.fp_dm + m.fp_no });
                    }
                    SuccessNum = 0;
                    FailedNum = this.detailsCollection.Count;
                }
                // The finish popup opens whenever the run gets this far, including when every
                // invoice failed; FailedMsg may carry the reason from QueryInvoices.
                this.IsOpenUpdateFinish = true;
                // Assigning the property raises the notification that makes the view show this
                // run's rows before the popup opens.
                if (this.detailsCollection.Count > 0)
                {
                    this.DetailsCollection = this.detailsCollection;
                    this.IsOpenShowDetails = true;
                }
                // Requesting cancellation at the end of DoWork leaves CancellationPending set,
                // which RunWorkerCompleted uses to dispose the worker.
                this.bgWorker.CancelAsync();
            };
            // BackgroundWorker raises this on the thread that called RunWorkerAsync, so when the
            // run is started from the OK command the border is reset on the UI thread.
            this.bgWorker.RunWorkerCompleted += (b, c) =>
            {
                this.BorderThicknessVisibility = Visibility.Collapsed;
                if (this.bgWorker.CancellationPending) this.bgWorker.Dispose();
            };
            this.bgWorker.RunWorkerAsync();
        }
        #region "相关事件或命令"
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll { get { return new RelayCommand(() => this.IfAllSelectMethod(this.IsAllSelected)); } }

        /// <summary>
        /// 是否选择了数据
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            // Same pattern as SetDataSourceValue: show the wait indicator and block until the
            // dispatcher has done so before the background work starts.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                this.WaitImg = true;
            })).Wait();
            Thread.Sleep(80);
            Task.Factory.StartNew(() =>
            {
                // The selection is rebuilt from scratch: when bl is true every grid row is added
                // by fpcode_ID, and when it is false the dictionary stays empty.
                this.SelectedDC.Clear();
                if (bl)
                {
                    foreach (var item in this.DataSource)
                    {
                        this.SelectedDC.Add(item.fpcode_ID, item);
                    }
                }
                // ToList takes a snapshot, and every row's Selected flag is set to bl in both
                // cases, so the check boxes match the dictionary.
                this.DataSource.ToList().ForEach(p => { p.Selected = bl; });
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    this.WaitImg = false;
                }), null);
            });
        }

        /// <summary>
        /// 清除选择
        /// </summary>
        public void ClearCheckBox()
        {
            this.IsAllSelected = false;
            // A new dictionary replaces the old one, so any code holding the old reference keeps
            // its entries.
            this.SelectedDC = new Dictionary<string, VatInvoice>();
        }

        /// <summary>
        /// 数据更改
        /// </summary>
        /// <param name="parm"></param>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            // Each read of this property builds a new RelayCommand bound to DataGridSourceUpdated.
            get { return new RelayCommand<ExCommandParameter>(this.DataGridSourceUpdated); }
        }
        /// <summary>
        /// 数据更改
        /// </summary>
        /// <param name="parm"></param>
        private void DataGridSourceUpdated(ExCommandParameter parm)
        {
            // The arguments come from a binding SourceUpdated event. Only edits made through a
            // CheckBox change the selection; any other edit just rechecks the header state.
            var s = parm.EventArgs as System.Windows.Data.DataTransferEventArgs;
            #region "处理选中项"
            //选择单个
            if (s.OriginalSource.GetType() == typeof(System.Windows.Controls.CheckBox))
            {
                var dataContext = ((System.Windows.FrameworkElement)s.OriginalSource).DataContext as VatInvoice;
                // Selected already holds the new check state because the binding has written it to
                // the row before SourceUpdated fires.
                if (dataContext.Selected)
                {
                    //选中则添加 
                    if (!this.SelectedDC.ContainsKey(dataContext.fpcode_ID)) this.SelectedDC.Add(dataContext.fpcode_ID, dataContext);
                }
                else
                {//未选中则删除
                    if (this.SelectedDC.ContainsKey(dataContext.fpcode_ID)) this.SelectedDC.Remove(dataContext.fpcode_ID);
                }
            }
            this.SelectedAll();
            #endregion
        }

        /// <summary>
        /// 是否全部选中
        /// </summary>
        private void SelectedAll()
        {
            // With rows present and none unchecked, the header is checked; any unchecked row
            // clears it; an empty grid leaves it as it was. Example: three rows with one unchecked
            // sets IsAllSelected to false.
            if (this.DataSource.Count(p => !p.Selected) == 0 && this.DataSource.Count > 0) this.IsAllSelected = true;
            else if (this.DataSource.Count(p => !p.Selected) > 0) this.IsAllSelected = false;
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(this.CancelWindow); }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand<Window>(this.OkWindow); }
        }

        /// <summary>
        /// 完成
        /// </summary>
        public ICommand FinishCommand
        {
            get { return new RelayCommand<Window>(this.FinishWindow); }
        }

        /// <summary>
        /// 打开查看失败明细
        /// </summary>
        public ICommand OpenShowDetails
        {
            get { return new RelayCommand<Window>(this.ShowDetails); }
        }

        /// <summary>
        /// 关闭查看失败明细
        /// </summary>
        public ICommand CancelShowDetailsCommand
        {
            get { return new RelayCommand<Window>(this.CloseShowDetails); }
        }

        /// <summary>
        /// 取消并关闭窗口
        /// </summary>
        /// <param name="win"></param>
        private void CancelWindow(Window win)
        {
            // Cancellation is only requested from a running worker; DialogResult false closes a
            // window shown with ShowDialog.
            if (this.bgWorker != null && this.bgWorker.IsBusy) this.bgWorker.CancelAsync();
            if (win != null) win.DialogResult = false;
        }

        /// <summary>
        /// 开始更新
        /// </summary>
        /// <param name="win"></param>
        private void OkWindow(Window win)
        {
            // Clicks while a run is busy are ignored, and an empty selection shows a message
            // instead of starting a run.
            if (this.bgWorker != null && this.bgWorker.IsBusy) return;
            if (this.SelectedDC != null && this.SelectedDC.Any())
            {
                this.CreateBackgroudWorder();
            }
            else
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "请选择要更新的发票！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 完成并关闭窗口
        /// </summary>
        /// <param name="win"></param>
        private void FinishWindow(Window win)
        {
            if (this.bgWorker != null && this.bgWorker.IsBusy) this.bgWorker.CancelAsync();
            // Same as CancelWindow but closes with DialogResult true.
            if (win != null) win.DialogResult = true;
        }

        /// <summary>
        /// 打开明细
        /// </summary>
        /// <param name="win"></param>
        private void ShowDetails(Window win)
        {
            this.IsOpenShowDetails = true;
        }

        /// <summary>
        /// 关闭明细
        /// </summary>
        /// <param name="win"></param>
        private void CloseShowDetails(Window win)
        {
            this.IsOpenShowDetails = false;
        }

        #region "支持"

        /// <summary>
        /// 查询并下载发票
        /// </summary>
        /// <returns></returns>
        private bool QueryInvoices()
        {
            try
            {
                this.FailedMsg = "";
                string s = string.Empty;
                // On a failed password check, the message from the out parameter becomes FailedMsg
                // and DoWork lists every selected invoice as failed.
                if (!this.cB.BizCheckCaPwd(out s))
                {
                    this.FailedMsg = s;
                    return false;
                }
                string loginName = "15397785888";
                // Sends the latest kprq among the selected invoices as eight digits, year, month,
                // day. OkWindow only starts a run with at least one invoice selected, so Max
                // always has values here.
                string eff_date = this.SelectedDC.Values.Select(cc => cc.kprq).Max().ToString("yyyyMMdd");
                string re = string.Empty;
                this.vB.DZDZ_UP(loginName, eff_date, "", out re);
                // re identifies the submitted request for the status and download calls; an empty
                // value or "error" ends the query with false.
                if (string.IsNullOrEmpty(re) || re.Equals("error"))
                {
                    return false;
                }
                #region "查询事件状态"
                string stateAction = "";
                Dictionary<string, string> dir_state;
                // Polls every five seconds. A "0000" key means done; a "0001" key means failure
                // and carries the message, and it wins if both keys appear because it is checked
                // second. A cancel sets "1008" to leave the loop. With neither key the loop keeps
                // polling, without a limit.
                while ((!stateAction.Equals("0000")) && (!stateAction.Equals("1005")) && (!stateAction.Equals("1008")) && (!stateAction.Equals("0001")))
                {//事件处理完成还有没有完成或者无结果的情况则继续查询
                    Thread.Sleep(5000);
                    if (this.bgWorker.CancellationPending == true)
                    {//取消查询
                        stateAction = "1008";
                    }
                    else
                    {
                        dir_state = this.vB.DZDZ_CX(re);
                        //状态不为空
                        if (dir_state != null && dir_state.Any())
                        {
                            if (dir_state.ContainsKey("0000"))
                            {//完成
                                stateAction = "0000";
                            }
                            if (dir_state.ContainsKey("0001"))
                            {//失败
                                stateAction = "0001";
                                this.FailedMsg = dir_state["0001"];
                            }
                        }
                    }
                }
                #endregion
                // Only a completed status leads to the download; failure or cancel fall through to
                // false.
                if (stateAction.Equals("0000"))
                {
                    #region "获取返回结果"
                    JObject tempjob = null;
                    string xforder = string.Empty; string jg = string.Empty;
                    // Any download or JSON parse error is swallowed here, leaving tempjob, jg or
                    // xforder empty, so the check below returns false.
                    try
                    {
                        if (this.bgWorker.CancellationPending == true)
                        {//取消查询
                            return false;
                        }
                        JArray jarr;
                        var downloadResult = this.vB.DZDZ_XZ(re);
                        if (this.bgWorker.CancellationPending == true)
                        {//取消查询
                            return false;
                        }
                        if (downloadResult != null)
                        {
                            if (downloadResult.Count > 0)
                            {
                                var temp = downloadResult.First();
                                // Only the first entry of the download result is read, and only
                                // when it is the downloaded table (DZDZ_XZ stores it under XZ_TABLE).
                                if (temp.Key.Equals("XZ_TABLE"))
                                {//正确
                                    jarr = JArray.Parse(temp.Value);
                                    if (jarr.Count > 0)
                                    {
                                        // Only the first element of the downloaded array is read,
                                        // taking its xf_order and value fields.
                                        tempjob = JObject.Parse(jarr[0].ToString());
                                        xforder = tempjob["xf_order"].ToString();
                                        jg = tempjob["value"].ToString();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                    if (this.bgWorker.CancellationPending == true)
                    {//取消查询
                        return false;
                    }
                    if (tempjob != null && !string.IsNullOrEmpty(jg) && !string.IsNullOrEmpty(xforder))
                    {
                        string s_vaild = this.vB.SaveDownFiles(xforder, jg);
                        if (this.bgWorker.CancellationPending == true)
                        {//取消查询
                            return false;
                        }
                        // An empty result from SaveDownFiles leaves nothing to parse and ends in
                        // false.
                        if (!string.IsNullOrEmpty(s_vaild))
                        {//获取数据
                            var uniqueKeylst = this.SelectedDC.Select(cc => cc.Value.fp_dm + cc.Value.fp_no).ToList();
                            if (this.bgWorker.CancellationPending == true)
                            {//取消查询
                                return false;
                            }
                            //解析返回的数据
                            this.findResults = this.vB.DzXmlToList(s_vaild, uniqueKeylst);
                            // Succeeds only when at least one invoice was parsed; an empty list
                            // sends DoWork down the all-failed path.
                            if (this.findResults != null && this.findResults.Count > 0)
                            { return true; }
                            else { return false; }
                        }
                    }
                    #endregion
                }
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions are logged under a fixed tag and turned into false, which DoWork
                // treats as every selected invoice failing.
                CommonFunctions.WriteExceptionLog(ex, "/ExchangeRate/OffsetBillUpdate/LockStateChanged_GetData");
                return false;
            }
        }

        /// <summary>
        /// 平台验证
        /// </summary>
        /// <returns></returns>
        private bool SaveFindResults()
        {
            try
            {
                int updateCount = 0;
                var sqlList = new List<string>();
                // One SQL list is built: an insert per found invoice, then the update statements
                // from PlatformProcessing. They are all run in a single ExcuteSql call.
                var insertSqls = this.findResults.Select(invoice => this.dB.InsertFpSql_Dz(invoice)).ToList();
                if (insertSqls != null && insertSqls.Count > 0) sqlList.AddRange(insertSqls);
                List<string> lstDzdz = new PlatformProcessing().GetDzfpDownLoadUpdate(this.findResults);
                if (lstDzdz != null && lstDzdz.Count > 0) sqlList.AddRange(lstDzdz);
                if (sqlList != null && sqlList.Count > 0)
                {
                    //进行更新并取更新成功的数量
                    updateCount = this.dB.ExcuteSql(sqlList);
                    // Any positive count is success, even if fewer rows changed than statements
                    // were sent; an empty list or an exception gives false.
                    if (updateCount > 0)
                    {
                        return true;
                    }
                    else { return false; }
                }
                else { return false; }
            }
            catch (Exception ex)
            { return false; }
        }
        #endregion
        #endregion
        #region "定时器"
        /// <summary>
        /// 定时
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// 执行查询时间
        /// </summary>
        private int queryTime = 1800;

        /// <summary>
        /// 查找发票结果
        /// </summary>
        private List<VatInvoice> findResults = new List<VatInvoice>();

        /// <summary>
        /// 定时器超时
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void Timer_Elapsed(object s, System.Timers.ElapsedEventArgs e)
        {
            // Each elapsed event lowers queryTime by one from its starting value of 1800.
            this.queryTime--;
        }
        #endregion
    }
}
