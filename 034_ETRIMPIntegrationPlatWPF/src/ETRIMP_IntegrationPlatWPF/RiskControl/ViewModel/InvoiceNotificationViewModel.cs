/*
 * Holds the bindable state and commands for a WPF screen that queries, creates and voids invoice
 * notifications, and builds invoice summary sheets. Text and date properties carry the query
 * criteria, and observable collections carry result rows and selections. Selected-item setters
 * copy fields of the chosen row into the plain text properties. Every command property hands
 * control to a DoSomething handler of the class, and the class is declared partial. The #define
 * turns on the DEBUG symbol for this file only, so any DEBUG-conditional code here is compiled in
 * whatever the build configuration.
 */
#define DEBUG
#undef CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using DradaZo;
using CylaVio;
using Entities;
using ETRIMP_BusinessLogic;
using DDIT.OnlineDeclare;
using Entities.MatchingDocuments;
using CaldaNia;
using Microsoft.Reporting.WinForms;
using Entities.WM.RiskControlEntities;
using MahApps.Metro.Controls.Dialogs;
using ElraDor.Helper;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    using System = global::System;
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        /// <summary>
        /// Because this field is static, one reference is shared by all instances of the view model
        /// and by any code that reads it.
        /// </summary>
        public static InvoiceNotificationViewModel instince;
        #region 报表打印
        private ReportHelper reportHelper;
        #endregion
        #region 界面显示相关变量
        //申请文书工作区
        private object workcontent;
        /// <summary>
        /// Typed as object so the workspace can be given any view or view model, and the UI is told
        /// to refresh every time it is set.
        /// </summary>
        public object WorkContent
        {
            get { return workcontent; }
            // The notification is raised on every assignment, even when the same value is assigned
            // again.
            set { workcontent = value; OnPropertyChanged("WorkContent"); }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; this.OnPropertyChanged("Name"); }
        }
        #endregion

        #region   一口价开票  页面查询 开票 作废 变量属性
        private string ltdNoForInvoice;

        /// <summary>
        /// Backed by ltdNoForInvoice; the getter and setter read and write only that field.
        /// </summary>
        public string kp_tzd_no
        {
            get { return ltdNoForInvoice; }
            set { ltdNoForInvoice = value; OnPropertyChanged("LtdNoForInvoice"); }
        }
        /// <summary>
        /// 纳税登记号
        /// </summary>
        private string nsrdj_noForInvoice;

        public string nsrdj_no
        {
            get { return nsrdj_noForInvoice; }
            set { nsrdj_noForInvoice = value; OnPropertyChanged("Nsrdj_noForInvoice"); }
        }
        /// <summary>
        /// 报关单号
        /// </summary>
        private string bgdNo;

        public string bgd_no
        {
            get { return bgdNo; }
            set { bgdNo = value; OnPropertyChanged("Bgd_no"); }
        }
        private string ckYm;

        public string ck_ym
        {
            get { return ckYm; }
            set { ckYm = value; OnPropertyChanged("Ck_ym"); }
        }
        /// <summary>
        /// 发票代码
        /// </summary>
        private string fpDm;

        public string fp_dm
        {
            get { return fpDm; }
            set { fpDm = value; OnPropertyChanged("Fp_dm"); }
        }
        /// <summary>
        /// 发票号码
        /// </summary>
        private string fpNo;

        public string fp_no
        {
            get { return fpNo; }
            set { fpNo = value; OnPropertyChanged("Fp_no"); }
        }
        /// <summary>
        /// 海关商品编码 绑定值
        /// </summary>
        private string cmcodeText;

        public string cmcode
        {
            get { return cmcodeText; }
            set { cmcodeText = value; OnPropertyChanged("cmcode"); }
        }
        /// <summary>
        /// 海关商品编码 选择值
        /// </summary>
        private ObservableCollection<CommodityCode> cmcodeCollection;

        /// <summary>
        /// Assigning a new collection raises CmcodeCollection, while adding or removing items is
        /// reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<CommodityCode> CmcodeCollection
        {
            get { return cmcodeCollection; }
            set { cmcodeCollection = value; RaisePropertyChanged("CmcodeCollection"); }
        }

        private CommodityCode cmcodeSelectedItem;

        public CommodityCode CmcodeSelectedItem
        {
            get { return cmcodeSelectedItem; }
            // Selecting a code also overwrites the cmcode text, so the typed value and the chosen
            // item stay in step.
            set
            {
                cmcodeSelectedItem = value;
                // A null selection clears the text to an empty string instead of leaving the
                // previous code. For example, after the selection is cleared, cmcode reads ""
                // rather than null.
                cmcode = cmcodeSelectedItem == null ? string.Empty : cmcodeSelectedItem.cmcode;
                OnPropertyChanged("CmcodeSelectedItem");
            }
        }
        /// <summary>
        /// 合同号
        /// </summary>
        private string xmhtNo;

        public string xmht_no
        {
            get { return xmhtNo; }
            set { xmhtNo = value; OnPropertyChanged("Xmht_no"); }
        }
        /// <summary>
        /// 售达方
        /// </summary>
        private string sdhzName;

        public string sdhz
        {
            get { return sdhzName; }
            set { sdhzName = value; OnPropertyChanged("Sdhz"); }
        }
        /// <summary>
        /// 开票汇总单编号
        /// </summary>
        private string kpHzdNo;

        public string kp_hzd_no
        {
            get { return kpHzdNo; }
            set { kpHzdNo = value; this.OnPropertyChanged("Kp_hzd_no"); }
        }
        /// <summary>
        /// 增值单价
        /// </summary>
        private string zzdj;

        public string Zzdj
        {
            get { return zzdj; }
            set { zzdj = value; OnPropertyChanged("Zzdj"); }
        }

        /// <summary>
        /// 入账单价
        /// </summary>
        private string rzdj;

        public string Rzdj
        {
            get { return rzdj; }
            set { rzdj = value; OnPropertyChanged("Rzdj"); }
        }

        /// <summary>
        /// 开票汇总单编号 时间查询
        /// </summary>
        private DateTime? kphzdDate;

        /// <summary>
        /// Nullable, so null means no date has been chosen for the summary-sheet query.
        /// </summary>
        public DateTime? kphzdrq
        {
            get { return kphzdDate; }
            set { kphzdDate = value; RaisePropertyChanged("Kphzdrq"); }
        }
        /// <summary>
        /// 销售合同单号
        /// </summary>
        private string xshtNo;

        public string xsht_no
        {
            get { return xshtNo; }
            set { xshtNo = value; OnPropertyChanged("Xsht_no"); }
        }
        /// <summary>
        /// 开票日期
        /// </summary>
        private DateTime? kpDate;

        /// <summary>
        /// Nullable like kphzdrq; null means the invoice date is left unset.
        /// </summary>
        public DateTime? kprq
        {
            get { return kpDate; }
            set { kpDate = value; RaisePropertyChanged("Kprq"); }
        }

        #endregion


        #region 通知单

        //一口价开票
        private ObservableCollection<kp_tzd> declarationsCollectionYsc;

        /// <summary>
        /// Holds kp_tzd notification rows; replacing the whole collection raises
        /// DeclarationsCollectionYsc.
        /// </summary>
        public ObservableCollection<kp_tzd> DeclarationsCollectionYsc
        {
            get { return declarationsCollectionYsc; }
            set { declarationsCollectionYsc = value; RaisePropertyChanged("DeclarationsCollectionYsc"); }
        }

        //原始通知单编号集合
        private List<string> yscKpData;

        /// <summary>
        /// A plain List, so only assigning a new list raises YscKpData; adding to or removing from
        /// the current list sends no notification.
        /// </summary>
        public List<string> YscKpData
        {
            get { return yscKpData; }
            set { yscKpData = value; RaisePropertyChanged("YscKpData"); }
        }
        //原始开票汇总单编号集合
        private List<string> yscKpHzdData;

        /// <summary>
        /// Like YscKpData, only replacing the list notifies the UI.
        /// </summary>
        public List<string> YscKpHzdData
        {
            get { return yscKpHzdData; }
            set { yscKpHzdData = value; RaisePropertyChanged("YscKpHzdData"); }
        }

        //开票汇总单查询底部
        private ObservableCollection<gxht> bottomCollectionGxht;

        public ObservableCollection<gxht> BottomCollectionGxht
        {
            get { return bottomCollectionGxht; }
            set { bottomCollectionGxht = value; RaisePropertyChanged("BottomCollectionGxht"); }
        }

        private gxht bottomCollectionSelectedItemGxht;

        public gxht BottomCollectionSelectedItemGxht
        {
            get { return bottomCollectionSelectedItemGxht; }
            // Choosing a contract row fills GhsName from customer and Gxht_no from gxhth.
            set
            {
                bottomCollectionSelectedItemGxht = value;
                // When the selection becomes null, the supplier name and contract number keep
                // their last values and are not cleared.
                if (value != null)
                {
                    GhsName = value.customer;
                    Gxht_no = value.gxhth;
                }
                OnPropertyChanged("BottomCollectionSelectedItemGxht");
            }
        }
        //供货商名称
        private string ghsName;
        public string GhsName
        {
            get { return ghsName; }
            set { ghsName = value; OnPropertyChanged("GhsName"); }
        }
        //供销合同号
        private string gxht_no;
        public string Gxht_no
        {
            get { return gxht_no; }
            set { gxht_no = value; OnPropertyChanged("Gxht_no"); }
        }
        /// <summary>
        /// 开票通知单相关
        /// </summary>
        public ObservableCollection<kp_tzd_glxx> KpTadData;
        //原始数量集合 
        public Dictionary<string, decimal> Bgd_noSumQnt;
        //底部总条数信息
        private string tzsCount;
        public string TzsCount
        {
            get { return tzsCount; }
            set { tzsCount = value; OnPropertyChanged("TzsCount"); }
        }
        //底部总金额信息
        private decimal sumTzsMoney;
        /// <summary>
        /// Stored as decimal so that summed money amounts avoid binary floating-point rounding.
        /// </summary>
        public decimal SumTzsMoney
        {
            get { return sumTzsMoney; }
            set { sumTzsMoney = value; OnPropertyChanged("SumTzsMoney"); }
        }
        #endregion

        #region   创建开票通知单    开票汇总单 变量属性

        private bool waitImgEmail;

        public bool WaitImgEmail
        {
            get { return waitImgEmail; }
            set { waitImgEmail = value; OnPropertyChanged("WaitImgEmail"); }
        }

        //字符型面板 字符列表监控
        private ObservableCollection<kp_tzd_glxx> variablePanelCollection;

        private bool variablePanelState;

        //通知单字典
        protected Dictionary<string, ParentClass> SelectedhzdDC;
        //界面上被选中的数据
        public ObservableCollection<kp_tzd_glxx> DeclarationsSelectedhzdDC;

        //开票汇总单集合
        private ObservableCollection<kp_hzd> kpHzdlCollection;

        private bool kpHzdState;

        /// <summary>
        /// Keyed by string like SelectedhzdDC, and holding ParentClass values for the summary-sheet
        /// side.
        /// </summary>
        protected Dictionary<string, ParentClass> SelectedYscHzdDC;

        private bool switchYscHzd;

        /// <summary>
        /// 开票通知单
        /// </summary>
        protected Dictionary<string, kp_tzd> SelectedyscDC;
        //界面上被选中的数据
        public ObservableCollection<kp_tzd> DeclarationsSelectedyscDC;

        #endregion
        
        #region 一口价销售通知单开票 方法

        /// <summary>
        /// Overrides the base menu command. The getter builds a new RelayCommand on each read, so
        /// every binding that reads it gets its own instance, all wired to DoSomethingStart.
        /// </summary>
        public override RelayCommand<TreeViewItem> MenuCommand
        {
            get
            {
                // RelayCommand<TreeViewItem> passes the command parameter as the clicked
                // TreeViewItem to DoSomethingStart.
                return new RelayCommand<TreeViewItem>(DoSomethingStart);
            }
        }

        /// <summary>
        /// 一口价销售通知单刷新 
        /// </summary>
        public ICommand BtnCreateInvoiceCommand
        {
            // Parameterless command; DoSomethingRefreshRecord runs without receiving any value
            // from the view.
            get { return new RelayCommand(DoSomethingRefreshRecord); }
        }
        /// <summary>
        /// 一口价新生成销售单开票
        /// </summary>
        public ICommand BtnAddCreateInvoiceCommand
        {
            // The generic object parameter lets the view pass whatever CommandParameter it binds,
            // and DoSomethingAddCreateDeclData receives it unchanged.
            get { return new RelayCommand<object>(DoSomethingAddCreateDeclData); }
        }
        /// <summary>
        /// 一口价作废销售单
        /// </summary>
        public ICommand DeleteCommand
        {
            // The parameter is typed kp_tzd, so the view must bind a kp_tzd row as
            // CommandParameter for DoSomethingDelete to receive it.
            get { return new RelayCommand<kp_tzd>(DoSomethingDelete); }
        }
        #endregion
        #region 开票汇总单 方法
        public ICommand BtnWriteHzdCommand
        {
            // As with the other commands, a new instance is created on each read, and the view's
            // parameter is passed through as object.
            get { return new RelayCommand<object>(DoSomethingWriteHzdCommand); }
        }
        #endregion
        #region 区间查询页面方法
        /// <summary>
        /// Overrides the base export command and sends the parameter to DoSomethingExportCommand.
        /// </summary>
        public override ICommand BtnExportCommand
        {
            get
            {
                return new RelayCommand<object>(DoSomethingExportCommand);
            }
        }
        /// <summary>
        /// 打开恢复页面
        /// </summary>
        public ICommand BtnRecoverCommand
        {
            // Parameterless; DoSomethingBtnRecoverCommand gets no parameter from the view.
            get { return new RelayCommand(DoSomethingBtnRecoverCommand); }
        }




        #endregion

        #region 电邮
        /// <summary>
        /// 电邮
        /// </summary>
        public ICommand BtnSendEmailCommand
        {
            // Parameterless; DoSomethingEmailCommand is invoked without any parameter from the
            // view.
            get { return new RelayCommand(DoSomethingEmailCommand); }
        }

        #endregion


        #region 开票通知查询  开票汇总单查询使用

        public ICommand TabHzdSelectionChangedCommand
        {
            // Bound to a tab selection change. It is parameterless, so
            // DoSomethingTabHzdSelectionChangedCommand does not receive the selection-changed
            // event arguments.
            get { return new RelayCommand(DoSomethingTabHzdSelectionChangedCommand); }
        }

        #endregion

    }
}
