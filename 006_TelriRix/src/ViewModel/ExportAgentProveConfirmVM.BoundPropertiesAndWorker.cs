/*
 * Holds the bindable state for the confirmation view's flyouts, tab selection, progress ring and
 * check data, and runs the check sequence on a BackgroundWorker. Calling Initail creates the
 * worker and starts it. The DoWork handler shows the progress ring through the dispatcher and then
 * picks a check by IndexOfCheck, and the completion handler hides the ring again. The
 * exchange-rate check drives SelectedIndex, SelectItemState and the exchange-rate flyout, and
 * either moves on to the commodity-code check or stops with the flyout open. The commodity, unit
 * and trade-mode tables are fetched lazily through customerDeclarationQuery and cached in their
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections;
using System.Windows;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using MiroMex;
using Entities;
using ETRIMP_Common;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using ElraDor.Model;
using Entities.MatchingDocuments;
using TelriRix.Model;


namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        /// <summary>
        /// 表示退补税弹出框是否显示。
        /// </summary>
        public Boolean IsOpen_FlyTaxRebate
        {
            get { return isOpenFlyTaxRebate; }
            set
            {
                // Notification is raised on every set, even when the value is unchanged, so
                // bindings refresh each time; the other scalar properties below follow the same
                // pattern.
                isOpenFlyTaxRebate = value;
                this.RaisePropertyChanged("IsOpen_FlyTaxRebate");
            }
        }

        /// <summary>
        /// 选中的界面，0是退补税，1是汇率审核
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                this.RaisePropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// 环节选中后的状态(点击历史信息非环节列表时此状态不生效，标题显示为绿色状态)
        /// </summary>
        public ItemState SelectItemState
        {
            get { return selectItemState; }
            set
            {
                selectItemState = value;
                this.RaisePropertyChanged("SelectItemState");
            }
        }

        /// <summary>
        /// 动态控件是否可见
        /// </summary>
        public Visibility ProRingControlVisibility
        {
            get { return proRingVisibility; }
            set
            {
                proRingVisibility = value;
                this.RaisePropertyChanged("ProRingControlVisibility");
            }
        }

        /// <summary>
        /// 检测文本
        /// </summary>
        public string ShowCheckText
        {
            get { return showCheckText; }
            set
            {
                showCheckText = value;
                this.RaisePropertyChanged("ShowCheckText");
            }
        }

        /// <summary>
        /// 表示历史汇率弹出框是否显示。
        /// </summary>
        public Boolean IsOpen_FlyExchangeRate
        {
            get { return isFlyExchangeRateOpen; }
            set
            {
                isFlyExchangeRateOpen = value;
                this.RaisePropertyChanged("IsOpen_FlyExchangeRate");
            }
        }

        /// <summary>
        /// 汇率历史信息
        /// </summary>
        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL
        {
            get
            {
                if (hlComboBoxItems == null)
                {
                    hlComboBoxItems = new ObservableCollection<HLModelEntity>();
                }
 
                return hlComboBoxItems;
            }
            set
            {
                // The getter creates the collection on first read, so it never returns null; this
                // setter raises no PropertyChanged, so a bound ComboBox keeps showing the previous
                // instance.
                hlComboBoxItems = value;
            }
        }

        /// <summary>
        /// 汇率返回结果信息提示
        /// </summary>
        public string HlCheckErrowText
        {
            get { return hlCheckErrorText; }
            set
            {
                hlCheckErrorText = value;
                this.RaisePropertyChanged("HlCheckErrowText");
            }
        }

        /// <summary>
        /// 表示枢纽弹出框是否显示。
        /// </summary>
        public Boolean IsOpen_FlyCommodityCode
        {
            get { return isFlyCommodityCodeOpen; }
            set
            {
                isFlyCommodityCodeOpen = value;
                this.RaisePropertyChanged("IsOpen_FlyCommodityCode");
            }
        }

        /// <summary>
        /// 枢纽商品编码信息
        /// </summary>
        public IList<CommodityCode> Collections_Cmcode
        {
            get
            {
                if (cmcodeCollection == null)
                {
                    // Fetched once from the CommodityCode table and cached; assigning null through
                    // the setter makes the next read fetch the table again.
                    cmcodeCollection = customerDeclarationQuery.GetTableInfo<CommodityCode>("CommodityCode");
                }

                return cmcodeCollection;
            }
            set
            {
                cmcodeCollection = value;
            }
        }

        /// <summary>
        /// 枢纽计量单位信息
        /// </summary>
        public IList<AdjustmentCommodityCode> Collections_Cmdy
        {
            get
            {
                if (cmdyCollection == null)
                {
                    // Same lazy load as Collections_Cmcode, but from the Cmdy table.
                    cmdyCollection = customerDeclarationQuery.GetTableInfo<AdjustmentCommodityCode>("Cmdy");
                }

                return cmdyCollection;
            }
            set
            {
                cmdyCollection = value;
            }
        }

        /// <summary>
        /// 枢纽贸易方式信息
        /// </summary>
        public IList<TradeMode> Collections_Tdcode
        {
            get
            {
                if (tdcodeCollection == null)
                {
                    // Same lazy load, from the TradeMode table.
                    tdcodeCollection = customerDeclarationQuery.GetTableInfo<TradeMode>("TradeMode");
                }

                return tdcodeCollection;
            }
            set
            {
                tdcodeCollection = value;
            }
        }

        /// <summary>
        /// 口子获取的发票商品编码信息
        /// </summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsKzm_Cmcode
        {
            get { return collectionsKzmCmcode; }
            set
            {
                // Replacing the collection raises no PropertyChanged, so views bound to the old
                // instance are not told; adds and removes inside an ObservableCollection are still
                // reported by the collection itself.
                collectionsKzmCmcode = value;
            }
        }

        /// <summary>
        /// 申报计量单位的信息集合
        /// </summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsSub_Cmcode
        {
            get { return collectionsSubCmcode; }
            set
            {
                collectionsSubCmcode = value;
            }
        }

        /// <summary>
        /// 法定计量单位的信息集合
        /// </summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsCmdy_Cmcode
        {
            get { return cmdyCmcodeItems; }
            set
            {
                cmdyCmcodeItems = value;
            }
        }

        /// <summary>
        /// 枢纽内容-商品编码弹出框tab页面Index
        /// </summary>
        public int tabColCmcodeIndex
        {
            get { return cmcodeTabColumnIndex; }
            set
            {
                cmcodeTabColumnIndex = value;
                this.RaisePropertyChanged("tabColCmcodeIndex");
            }
        }

        /// <summary>
        /// 检测Tdcode的集合
        /// </summary>
        public ObservableCollection<DataCheckTdcodeModel> DataCheckTdcodeModels
        {
            get { return checkItems; }
            set
            {
                checkItems = value;
            }
        }

        /// <summary>
        /// 枢纽内容-商品编码偏黄色则图片显示
        /// </summary>
        public Image ImageContent_CmcodeType
        {
            get { return cmcodeTypeImage; }
            set
            {
                cmcodeTypeImage = value;
                this.RaisePropertyChanged("ImageContent_CmcodeType");
            }
        }

        /// <summary>
        /// 表示一键检查完成（首页所有环节都为绿色时，弹出对勾窗口，点击对勾跳转至结果验证模块）
        /// </summary>
        public Boolean IsCheckFinishFlyoutOpen
        {
            get { return isCheckFinishFlyoutOpen; }
            set
            {
                isCheckFinishFlyoutOpen = value;
                this.RaisePropertyChanged("IsCheckFinishFlyoutOpen");
            }
        }

        /// <summary>
        /// 初始化实例对象。
        /// </summary>
        public void Initail()
        {
            // Each call builds a new worker and overwrites backgroundWorker, so the check chosen
            // by IndexOfCheck runs once per call.
            InitializeWorker();
        }

        /// <summary>
        /// 创建并启动后台线程。
        /// </summary>
        private void InitializeWorker()
        {
            //提示查询
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true;
            // Needed by the CancelAsync call at the end of WorkerDoWork; without cancellation
            // support CancelAsync throws InvalidOperationException.
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(WorkerDoWork);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(WorkerProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerCompleted);
            // Starts WorkerDoWork on a thread-pool thread, so IndexOfCheck must already hold the
            // wanted check before this call.
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 异步DoWork（枢纽）
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void WorkerDoWork(object e, DoWorkEventArgs o)
        {
            // DoWork runs off the UI thread, so ShowProgressRing is invoked synchronously on the
            // dispatcher, and the check does not start until it returns.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowProgressRing));
            // A value of 0 runs the exchange-rate check and 2 runs SplxCommandMethods; any other
            // value goes straight to the cancellation step, and the ring is still hidden on
            // completion.
            if (IndexOfCheck == 0)
            {
                RunHlCheck();//检查历史汇率
            }
            else if (IndexOfCheck == 2)
            {
                SplxCommandMethods();
            }
            // With cancellation support on, CancelAsync sets CancellationPending to true, so the
            // Dispose branch below is taken; the handler never sets e.Cancel, so the run completes
            // as a normal finish.
            backgroundWorker.CancelAsync();
            if (backgroundWorker.CancellationPending)
            {
                backgroundWorker.Dispose();
            }
        }

        private void WorkerProgressChanged(object e, ProgressChangedEventArgs o)
        {
        }

        private void WorkerCompleted(object e, RunWorkerCompletedEventArgs o)
        {
            // Raised after DoWork returns or throws, through the context captured by
            // RunWorkerAsync, so the ring is hidden in both cases.
            ProRingControlVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 检查历史汇率是否正常
        /// </summary>
        private void RunHlCheck()
        {
            try
            {
                // Selects the exchange-rate page (index 0), marks the step Yellow while it runs,
                // and closes any flyout left open by an earlier run before checking again.
                SelectedIndex = 0;
                SelectItemState = ItemState.Yellow;
                IsOpen_FlyExchangeRate = false;
                CheckRatesing();//检查选中的历史
                // The getter never returns null, so the Count decides the path. An empty list
                // turns the step Green and runs the commodity-code check on this same worker
                // thread.
                if (ComboBoxCollections_HL == null || ComboBoxCollections_HL.Count == 0)
                {
                    SelectItemState = ItemState.Green;
                    CheckCmcodeFirst();//检查商品编码
                }
                else
                {
                    // A result that is not a string, or an empty one, falls back to the value
                    // returned by DecryptPayloadText. Otherwise the day is padded to two digits,
                    // so "5" becomes "05" while "12" stays "12".
                    string focusDay = GetFocusDayOf(new OptionXmlCommon()) as string;
                    filterPeriod = string.IsNullOrEmpty(focusDay) ? Resources2.CryptoHelper.DecryptPayloadText(15910) : focusDay.PadLeft(2, '0');
                    ProcessHlEntries();
                    // The flyout opens only after ProcessHlEntries has run. Red marks the step as
                    // needing attention, and the commodity-code check is not started on this path.
                    IsOpen_FlyExchangeRate = true;
                    SelectItemState = ItemState.Red;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so SelectItemState can stay Yellow with the
                // flyout closed, while the worker still completes and hides the ring.
                LogException(ex, "历史汇率检测出错");
            }
        }
    }
}
