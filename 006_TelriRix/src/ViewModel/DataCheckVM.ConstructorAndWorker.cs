/*
 * Runs the step-by-step checking of a batch of customs export declarations behind a WPF view. The
 * constructor resets the view-model state and builds the list of tab titles, with optional tabs
 * chosen by the statistics switch, the converted-quantity visibility, and the declaration mode and
 * area. WPF_DataCheck stores the batch and options, refreshes the panels through the dispatcher
 * captured at construction, and starts a one-shot one-second timer whose Elapsed event goes to
 * OnTick. InitializeBackgroundWorker runs DoBackgroundWork on a BackgroundWorker, which calls
 * DataCheck or DataDataConfirmation depending on IsCheckData. DataCheck first retries the step
 * recorded as failed, then walks the remaining steps in tab order, with CheckBgdItem and
 * CheckBgdStatus as the shared state between phases and UI updates marshalled through
 * Application.Current.Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using System.ComponentModel;
using ETRIMP_BusinessLogic;
using Newtonsoft.Json.Linq;
using MiroMex;
using ETRIMP_Common;
using TelriRix.Model;
using DetailEntities.SC;
using DDIT.OnlineDeclare;
using Entities.CustomsDeclaration;
using System.Windows.Threading;
using ElraDor.Model;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataCheckVM()
        {
            // Assigning through the property stores the list in messageLog and raises
            // MenuCollection's change notification. Tabs are appended below in display order, and
            // SelectedIndex is a position in this list.
            MenuCollection = new ObservableCollection<string>();

            detailText = "";
            selectedItemTag = "";
            cmcodeFilter = "";
            exportDateText = "";
            toDateText = string.Empty;
            declarationNoFilter = string.Empty;
            errorVisibility = Visibility.Collapsed;
            warningVisibility = Visibility.Collapsed;
            periodText = string.Empty;
            // PcVisibility reads summaryVisibility, so the customs review panel starts Hidden,
            // which keeps its layout space. The error and warning panels start Collapsed instead.
            summaryVisibility = Visibility.Hidden;
            // Captures the dispatcher of the constructing thread. WPF_DataCheck invokes
            // UpdatePanelVisibility through it, so the view model must be created on the UI thread
            // for that call to reach the UI.
            newDispatcher = Dispatcher.CurrentDispatcher;
            fromDateText = string.Empty;
            checkCode = "";
            currentDeclarationNo = DefaultString;
            currentUserCode = DefaultString;
            yearMonth = string.Empty;
            isAllChecked = true;
            isBusy = true;
            // -1 is the TabControl index for no selected tab, exposed through SelectedIndex.
            pageIndex = -1;
            timeoutInterval = 2000;

            configXmlManager = new CommonXmlManager();
            entities = new ObservableCollection<HLModelEntity>();
            xmlWriter = new CommonXmlManager();

            confirmations = new ObservableCollection<CustomsDeclarationForDataConfirmation>();
            downloadService = new CustomsDeclarationDownloadDiSanFang();
            cmcodeWarnings = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
            archivedDeclarations = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
            cmcodeChecks = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
            declarationQuery = new CustomerDeclarationQuery();
            unitDescriptions = new Dictionary<string, string>();
            codeDescriptions = new Dictionary<string, string>();
            insertRecords = new ObservableCollection<CustomsDeclarationForInsertDbfTable>();
            exports = new ObservableCollection<CustomsDeclarationForExport>();
            tdcodeModels = new ObservableCollection<DataCheckTdcodeModel>();
            platformProcessing = new PlatformProcessing();
            checkMessages = new List<string>();
            detailItems = new List<deqckmx_info>();
            countryDescriptions = new Dictionary<string, string>();

            // The statistics tab comes first and only exists when GetIsWelviZoSwitch is on, so tab
            // positions shift by one depending on this switch.
            if (GetIsWelviZoSwitch())
            {
                MenuCollection.Add(ConstTabMenu.Menu[(int)TabMenu.数据统计]);
            }

            MenuCollection.Add(ConstTabMenu.Menu[(int)TabMenu.业务关联]);
            MenuCollection.Add(ConstTabMenu.Menu[(int)TabMenu.汇率配置]);
            MenuCollection.Add(ConstTabMenu.Menu[(int)TabMenu.商品代码]);

            // The converted-quantity tab appears only when CheckYfQntVisibility is Visible.
            // DataCheck uses the same test to decide whether CheckYfQnt runs after 商品代码.
            if (CheckYfQntVisibility == Visibility.Visible)
            {
                MenuCollection.Add(ConstTabMenu.Menu[(int)TabMenu.折算数量]);
            }

            MenuCollection.Add(ConstTabMenu.Menu[(int)TabMenu.商品类型]);

            // The value-declaration tab and DetectionBGVisibility are turned on only for online
            // declaration in the XSUpLoadZQ area. DataCheck's 商品类型 branch uses the same pair of
            // conditions to decide whether to run CheckBgdExist.
            if (GlobalSystemParam.DeclarationWays == ETRIMP_Common.CommonEnum.DeclarationWays.线上申报)//线上申报
            {
                if (GlobalSystemParam.TheAreaCode == ETRIMP_Common.CommonEnum.Area.XSUpLoadZQ.ToString())    //判断是否是珠三角OBC 线上报关
                {
                    DetectionBGVisibility = Visibility.Visible;
                    MenuCollection.Add(ConstTabMenu.Menu[(int)TabMenu.价值申明]);
                }
            }

            // The remarks tab is always added, and always last.
            MenuCollection.Add(ConstTabMenu.Menu[(int)TabMenu.备注申明]);
        }

        #endregion

        #region 属性

        /// <summary>
        /// 数据比对消息提示窗的显示隐藏
        /// </summary>
        public bool IsOpen_FlyDataChecked
        {
            get
            {
                return isInsertDone;
            }
            set
            {
                // The open state is kept in isInsertDone, so any code using that field reads and
                // changes this same value.
                isInsertDone = value;
                RaisePropertyChanged("IsOpen_FlyDataChecked");
            }
        }

        /// <summary>
        /// 核查住车月的消息提示窗显示隐藏
        /// </summary>
        private bool isOpen_FlyBelongYearMonth;
        public bool IsOpen_FlyBelongYearMonth
        {
            get
            {
                return isOpen_FlyBelongYearMonth;
            }
            set
            {
                isOpen_FlyBelongYearMonth = value;
                RaisePropertyChanged("IsOpen_FlyBelongYearMonth");
            }
        }

        /// <summary>
        /// 审核信息
        /// </summary>
        public string Count_BelongYearMonth
        {
            get
            {
                return dbfPath;
            }
            set
            {
                // Stored in dbfPath, so this text shares its storage with any code using that
                // field.
                dbfPath = value;
                RaisePropertyChanged("Count_BelongYearMonth");
            }
        }

        /// <summary>
        /// 海关复核显示隐藏
        /// </summary>
        public Visibility PcVisibility
        {
            get
            {
                return summaryVisibility;
            }
            set
            {
                summaryVisibility = value;
                RaisePropertyChanged("PcVisibility");
            }
        }

        /// <summary>
        /// 数据处理
        /// </summary>
        public bool IsOpen_FlyDataProcessing
        {
            get
            {
                return isSaving;
            }
            set
            {
                // Stored in isSaving; code using that field sees this flyout's open state.
                isSaving = value;
                RaisePropertyChanged("IsOpen_FlyDataProcessing");
            }
        }

        /// <summary>
        /// 业务完成
        /// </summary>
        public bool IsOpen_FlyOperationAchieve
        {
            get
            {
                return isCancelled;
            }
            set
            {
                // Stored in isCancelled; code using that field sees this flyout's open state.
                isCancelled = value;
                RaisePropertyChanged("IsOpen_FlyOperationAchieve");
            }
        }

        public ObservableCollection<string> MenuCollection
        {
            get
            {
                return messageLog;
            }

            set
            {
                messageLog = value;
                base.RaisePropertyChanged("MenuCollection");
            }
        }

        //选项卡 用于绑定
        public int SelectedIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                // Not range-checked. The tab count in MenuCollection varies with the constructor's
                // switches, so the same index can point at different tabs.
                pageIndex = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// 状态，用于UI页面绑定
        /// </summary>
        public ElraDor.ResourceDic.Helper.ItemState SelectItemState
        {
            get
            {
                return itemState;
            }
            set
            {
                itemState = value;
                RaisePropertyChanged("SelectItemState");
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 数据校验
        /// </summary>
        /// <param name="checkList">需要数据校验的导出单</param>
        /// <param name="CargoOrProduct">报关清单类型</param>
        /// <param name="IsDataCheck">是否启动数据核对</param>
        /// <param name="rowCount">一个报关单含有的表体个数</param>
        public void WPF_DataCheck(IList<CustomsDeclarationForExport> checkList, Inquire CargoOrProduct, bool IsDataCheck, int rowCount)
        {
            BgdCount = rowCount;
            IsCheckData = IsDataCheck;
            // Only the reference is kept, so later changes the caller makes to the list are seen
            // by the background checks.
            _customsDeclarationCopy = checkList;

            //清单类型：货物清单或物品清单
            _cargoOrProduct = CargoOrProduct;

            // Dispatcher.Invoke is synchronous, so the panels are updated before the timer is
            // created.
            Action act = new Action(UpdatePanelVisibility);
            newDispatcher.Invoke(act);

            // AutoReset false makes Elapsed fire once, about a second later, on a thread-pool
            // thread rather than the UI thread. The handler is attached right after Enabled, well
            // within that interval.
            System.Timers.Timer t = new System.Timers.Timer(1000);//实例化Timer，设置间隔时间为1000毫秒（1s)；   
            t.AutoReset = false;
            t.Enabled = true;
            t.Elapsed += new System.Timers.ElapsedEventHandler(OnTick);
        }

        /// <summary>
        /// 初始化后台线程并启动
        /// </summary>
        private void InitializeBackgroundWorker()
        {
            // A new worker is created on each call and stored in the shared field, which DataCheck
            // reads for CancellationPending.
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(DoBackgroundWork);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(OnWorkerProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnWorkerCompleted);
            // DoBackgroundWork runs on a thread-pool thread, so UI work inside it must go through
            // Application.Current.Dispatcher.
            backgroundWorker.RunWorkerAsync();
        }

        private void DoBackgroundWork(object sender, DoWorkEventArgs e)
        {
            // Invoke blocks until the progress ring is shown on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(ShowProgressRing), new object[0]);

            if (IsCheckData)
            {
                DataCheck();
                // Only the data-check path refreshes the tab column index after finishing.
                Application.Current.Dispatcher.Invoke(new Action(UpdateTabColumnIndex), new object[0]);
            }
            else
            {
                DataDataConfirmation();
            }

            // Because WorkerSupportsCancellation is true, CancelAsync sets CancellationPending.
            // The check below therefore holds, and the worker is disposed once its work has
            // returned.
            backgroundWorker.CancelAsync();

            if (backgroundWorker.CancellationPending)
            {
                backgroundWorker.Dispose();
            }
        }

        private void OnWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when DoWork returns or throws. e.Error is not read, so an exception from
            // DataCheck ends here with only the ring hidden.
            ProRingControlVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 数据校验
        /// </summary>
        public void DataCheck()
        {
            try
            {
                // First phase: retries the step stored in CheckBgdItem when the last run left
                // CheckBgdStatus at Error. The body runs at most once: it breaks if the step still
                // fails, and otherwise marks the item Right, which makes the loop condition false.
                while (CheckBgdStatus == CheckBgdStatus.Error)
                {
                    switch (CheckBgdItem)
                    {
                        case CheckBgdItem.ERP明细:
                            CheckWelviZoGetBbgd();
                            break;
                        case CheckBgdItem.业务关联:
                            CheckBusinessRelatedItem();
                            break;
                        case CheckBgdItem.汇率配置:
                            // cmcodeFilter is cleared before the rate scan and tested right after
                            // it.
                            cmcodeFilter = "";

                            if (IsOpen_FlyExchangeRate)
                            {
                                decimal exchangeRate;
                                // Rates are scanned only while the exchange-rate flyout is open.
                                // The break leaves only the foreach, so the first rate at or below
                                // zero sets the message and ends the scan.
                                foreach (HLModelEntity item in ComboBoxCollections_HL)
                                {
                                    exchangeRate = item.HlValue;
                                    if (Convert.ToDecimal(exchangeRate.ToString()) <= 0)
                                    {
                                        HlCheckErrowText = "汇率存在小于等于0的数据！";
                                        break;
                                    }
                                }
                            }

                            if (cmcodeFilter.Length > 0)
                            {
                                return;
                            }

                            // A negative result from InsertHLData returns from DataCheck entirely,
                            // skipping the second phase and InitializeCheckState.
                            if (InsertHLData() < 0)
                            {
                                HlCheckErrowText = "汇率更新失败！";
                                return;
                            }

                            CheckRates();
                            break;
                        case CheckBgdItem.商品代码:
                            CheckCmcode();
                            break;
                        case CheckBgdItem.折算数量:
                            CheckYfQnt();
                            break;
                        case CheckBgdItem.商品类型:
                            // Closes the tax-rebate flyout, then reclassifies and computes USD
                            // amounts. BBD_V uses GetUsdAmt; other declaration systems use
                            // GetUsdAmtSC followed by UpdataFlag. The second phase repeats the
                            // same pair.
                            IsOpen_FlyTaxRebate = false;

                            CheckCmcodeType();
                            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.BBD_V)
                            {
                                GetUsdAmt();
                            }
                            else
                            {
                                GetUsdAmtSC();
                                UpdataFlag();
                            }
                            break;
                        default:
                            break;
                    }

                    if (CheckBgdStatus == CheckBgdStatus.Error)
                    {
                        break;
                    }

                    SetItemState(ElraDor.ResourceDic.Helper.ItemState.Right);
                }

                // Second phase: advances until a step leaves CheckBgdStatus at Error or the item
                // reaches 检查完成. Each branch is keyed by the current item, closes that item's
                // flyout, and runs the check of the next tab. For example, after 业务关联 it runs
                // CheckRates. 空 starts at ERP明细 when GetIsWelviZoSwitch is on, otherwise at 业务关联.
                while (CheckBgdStatus != CheckBgdStatus.Error && CheckBgdItem != CheckBgdItem.检查完成)
                {
                    // Invoke waits for MoveToNextItem to finish on the UI thread, so the
                    // CheckBgdItem read below reflects any change it made.
                    Application.Current.Dispatcher.Invoke(new Action(MoveToNextItem), new object[0]);

                    if (CheckBgdItem == CheckBgdItem.空)
                    {
                        if (GetIsWelviZoSwitch())
                        {
                            CheckWelviZoGetBbgd();
                        }
                        else
                        {
                            CheckBusinessRelatedItem();
                        }
                    }
                    else if (CheckBgdItem == CheckBgdItem.ERP明细)
                    {
                        CheckBusinessRelatedItem();
                    }
                    else if (CheckBgdItem == CheckBgdItem.业务关联)
                    {
                        // This and each later step branch first checks CancellationPending.
                        // Returning there skips InitializeCheckState.
                        if (backgroundWorker.CancellationPending)
                        {
                            return;
                        }

                        IsOpen_FlyBusinessRelated = false;
                        CheckRates();
                    }
                    else if (CheckBgdItem == CheckBgdItem.汇率配置)
                    {
                        if (backgroundWorker.CancellationPending)
                        {
                            return;
                        }

                        IsOpen_FlyExchangeRate = false;
                        CheckCmcode();
                    }
                    else if (CheckBgdItem == CheckBgdItem.商品代码)
                    {
                        if (backgroundWorker.CancellationPending)
                        {
                            return;
                        }
                        IsOpen_FlyCommodityCode = false;

                        // Mirrors the constructor: without the converted-quantity tab, 商品代码 goes
                        // straight to the 商品类型 work.
                        if (CheckYfQntVisibility == Visibility.Visible)
                        {
                            CheckYfQnt();
                        }
                        else
                        {
                            CheckCmcodeType();
                            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.BBD_V)
                            {
                                GetUsdAmt();
                            }
                            else
                            {
                                GetUsdAmtSC();
                                UpdataFlag();
                            }
                        }

                    }
                    else if (CheckBgdItem == CheckBgdItem.折算数量)
                    {
                        if (backgroundWorker.CancellationPending)
                        {
                            return;
                        }

                        IsOpen_FlyYfQnt = false;

                        CheckCmcodeType();
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.BBD_V)
                        {
                            GetUsdAmt();
                        }
                        else
                        {
                            GetUsdAmtSC();
                            UpdataFlag();
                        }
                    }
                    else if (CheckBgdItem == CheckBgdItem.商品类型)
                    {
                        if (backgroundWorker.CancellationPending)
                        {
                            return;
                        }

                        // In the online XSUpLoadZQ case, the run finishes here only if
                        // CheckBgdExist leaves status at Error, which is turned into 检查完成 with
                        // Succeed. Every other case computes USD amounts with
                        // CaculateUsdAmt(false) and finishes at once.
                        if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == ETRIMP_Common.CommonEnum.DeclarationWays.线上申报)
                        {
                            if (GlobalSystemParam.TheAreaCode == ETRIMP_Common.CommonEnum.Area.XSUpLoadZQ.ToString())    //判断是否是珠三角OBC 线上报关;
                            {
                                CheckBgdExist();
                                if (CheckBgdStatus == CheckBgdStatus.Error)
                                {
                                    CheckBgdItem = CheckBgdItem.检查完成;
                                    CheckBgdStatus = CheckBgdStatus.Succeed;
                                    SetItemState(ElraDor.ResourceDic.Helper.ItemState.Right);
                                    IsOpen_FlyAchieve = true;
                                }
                            }
                            else
                            {
                                CaculateUsdAmt(false);
                                CheckBgdItem = CheckBgdItem.检查完成;
                                CheckBgdStatus = CheckBgdStatus.Succeed;
                                SetItemState(ElraDor.ResourceDic.Helper.ItemState.Right);
                                IsOpen_FlyAchieve = true;
                            }
                        }
                        else
                        {
                            CaculateUsdAmt(false);
                            CheckBgdItem = CheckBgdItem.检查完成;
                            CheckBgdStatus = CheckBgdStatus.Succeed;
                            SetItemState(ElraDor.ResourceDic.Helper.ItemState.Right);
                            IsOpen_FlyAchieve = true;
                        }
                    }
                    else if (CheckBgdItem == CheckBgdItem.信息检测)
                    {
                        // 信息检测 runs no check of its own here. It only marks the run complete and
                        // opens the completion flyout.
                        CheckBgdItem = CheckBgdItem.检查完成;
                        CheckBgdStatus = CheckBgdStatus.Succeed;
                        SetItemState(ElraDor.ResourceDic.Helper.ItemState.Right);
                        IsOpen_FlyAchieve = true;
                    }
                }

                // Reached with 检查完成 only when the run finished. An Error stop leaves the check
                // state unchanged, and a cancel or a failed rate update has already returned.
                if (CheckBgdItem == CheckBgdItem.检查完成)
                {
                    Application.Current.Dispatcher.Invoke(new Action(InitializeCheckState), new object[0]);
                }
            }

            catch (Exception ex)
            {
                // Rethrows with the full text of the original, including its stack trace, as the
                // message and the original as the inner exception. When called from
                // DoBackgroundWork, this reaches OnWorkerCompleted as e.Error.
                throw new Exception(ex.ToString(), ex);
            }
        }
        #endregion

    }
}
