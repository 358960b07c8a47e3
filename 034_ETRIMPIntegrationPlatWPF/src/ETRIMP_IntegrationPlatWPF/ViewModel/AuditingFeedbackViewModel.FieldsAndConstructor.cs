/*
 * Holds the shared state of the auditing-feedback view model: static header lists and field
 * dictionaries for the two data groups, paths and flags of the current import, cached texts,
 * counters and data sets, and the Visibility and text values the WPF view binds to. The shared
 * instance is created by the static field initializer through the private constructor. The
 * constructor chooses which buttons show from the current declaration system type, then loads
 * local base data if its file exists. Each public property here pairs with a private backing field
 * and raises a change notification under its own name, so bound controls refresh when it is set.
 */
using DetailEntities.SC;
using DetailEntities.WM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Views;
using MahApps.Metro.Controls;
using DradaZo;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Reflection;
using LiveCharts.Wpf;
using Newtonsoft.Json;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 审核反馈
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 智能业务审核评分逻辑
        /// </summary>
        static readonly IntelligentBussinessInformationCheckScore informationCheckScore;
        /// <summary>
        /// 审核逻辑类
        /// </summary>
        static readonly IntelligentReportDataCheckLogic reportDataCheckLogic;

        /// <summary>
        /// 原进/货物表头
        /// </summary>
        static public List<string> jhOldField;
        /// <summary>
        /// 进/货数据SB表字段的Dic
        /// </summary>
        static public Dictionary<string, string> jhSbFieldDic;
        /// <summary>
        /// 进/货数据FK表字段的Dic
        /// </summary>
        static public Dictionary<string, string> jhFkFieldDic;

        /// <summary>
        /// 原出/物流表头，包含Du_huo
        /// </summary>
        static public List<string> hzOldField;
        /// <summary>
        /// 出/物流数据SB表字段的Dic
        /// </summary>
        static public Dictionary<string, string> hzSbFieldDic;
        /// <summary>
        /// 出/物流数据FK表字段的Dic
        /// </summary>
        static public Dictionary<string, string> hzFkFieldDic;

        /// <summary>
        /// 当前对象的实例
        /// </summary>
        static public AuditingFeedbackViewModel instance = new AuditingFeedbackViewModel();
        /// <summary>
        /// 单据审核器
        /// </summary>
        DeclarationDataLogic declarationDataLogic = new DeclarationDataLogic();
        /// <summary>
        /// 商报地址
        /// </summary>
        public string SBPath = "";
        /// <summary>
        /// 反馈地址
        /// </summary>
        public string fk_path = "";
        /// <summary>
        /// 判断反馈是否为商环反馈
        /// </summary>
        public bool is_shyd_fk = false;
        /// <summary>
        /// firVis and secVis have no initializer, so they start as Visibility.Visible, the enum's
        /// zero value, until a setter changes them.
        /// </summary>
        private Visibility firVis;
        private Visibility secVis;
        /// <summary>
        /// 第二个主表所要显示的表头
        /// </summary>
        private ObservableCollection<shyd_fk> shfkListItems = new ObservableCollection<shyd_fk>();
        /// <summary>
        /// 表 “jh_billmaster”的集合
        /// </summary>
        private ObservableCollection<shyd_fk> columnsQksmData = new ObservableCollection<shyd_fk>();
        /// <summary>
        /// 表 “jh_cd”的集合
        /// </summary>
        private ObservableCollection<shyd_fk> columnsQksmDataqk2 = new ObservableCollection<shyd_fk>();
        /// <summary>
        /// 反馈数据的集合
        /// </summary>
        private ObservableCollection<ExportDetailDeclarationEntity> feedbackDeclarations = new ObservableCollection<ExportDetailDeclarationEntity>();
        /// <summary>
        /// 当前反馈数据索引
        /// </summary>
        public int IndexOfFeedBack = 0;
        /// <summary>
        /// Backing field for FilePath; it starts empty rather than null, so reading it before a
        /// file is chosen gives an empty string.
        /// </summary>
        private string filePath = "";
        /// <summary>
        /// 检测报错位置
        /// </summary>
        public bool errflag = true;
        /// <summary>
        /// 选取yb_yunshuBillmaster一条信息
        /// </summary>
        private shyd_fk information;
        /// <summary>
        /// These three start as Visible, the default enum value; only the constructor's
        /// Default-mode branch collapses them.
        /// </summary>
        private Visibility glhVisibility;
        private Visibility sbpcVisibility;
        private Visibility glhRightVisibility;
        /// <summary>
        /// Starts at 1, so the second-part input area selector begins on its second entry rather
        /// than the first.
        /// </summary>
        private int selectCommboxIndex = 1;
        private shyd_fk feedBackDataSelectItem;
        private string selectTextShow;
        private bool isOpenSuccessFlyoutPanel;
        private string ysydFeedBackText = "";
        private string zsTableText = "";
        private string jhfplFeedBackText = "";
        private string qyhgdmText = "";
        private string ssqText = "";
        /// <summary>
        /// Collapsed removes an element from layout, while the Hidden used for the two progress
        /// bars below keeps their space reserved, so showing a bar does not shift neighbouring
        /// controls.
        /// </summary>
        private Visibility jhfplFeedVisibility = Visibility.Collapsed;
        private Visibility ssqTextVisibility = Visibility.Collapsed;
        private Visibility zhsnssbTableVisibility = Visibility.Collapsed;
        private Visibility progressBarVisibility = Visibility.Hidden;
        private Visibility progressBarVisibility1 = Visibility.Hidden;
        private Visibility panelVisibility1 = Visibility.Collapsed;
        /// <summary>
        /// panelVisibility2 has no initializer and so starts Visible, the only one of the five
        /// numbered panels shown at first.
        /// </summary>
        private Visibility panelVisibility2;
        private Visibility panelVisibility3 = Visibility.Collapsed;
        private Visibility panelVisibility4 = Visibility.Collapsed;
        /// <summary>
        /// The cacheText fields all start empty rather than null.
        /// </summary>
        private string cacheText1 = "";
        private bool stateFlag1;
        private bool stateFlag2;
        /// <summary>
        /// Public counters that start at 0 until assigned.
        /// </summary>
        public int tshzWMCount;
        public int ckbainfoCount;
        private string cacheText2 = "";
        private string cacheText3 = "";
        private ObservableCollection<shyd_fk> feedbackItems = new ObservableCollection<shyd_fk>();
        private bool stateFlag3;
        /// <summary>
        /// 获取商环反馈全部数据的Dic
        /// </summary>
        private Dictionary<string, shyd_fk> feedbackDataDic = new Dictionary<string, shyd_fk>();
        /// <summary>
        /// 反馈字段是否成功
        /// </summary>
        public bool _isSuccess;
        /// <summary>
        /// stateIndex starts at 1, not 0.
        /// </summary>
        private int stateIndex = 1;
        private Visibility panelVisibility5 = Visibility.Collapsed;
        /// <summary>
        /// stateFlag4, stateFlag5 and stateFlag6 start true, while stateFlag1 to stateFlag3 and
        /// stateFlag7 start false; anything reading them before assignment sees these defaults.
        /// </summary>
        private bool stateFlag4 = true;
        private bool stateFlag5 = true;
        private string cacheText4 = string.Empty;
        private string cacheText5 = string.Empty;
        private string cacheText6 = string.Empty;
        private string cacheText7 = string.Empty;
        private string cacheText8 = string.Empty;
        /// <summary>
        /// amount starts at decimal zero.
        /// </summary>
        private decimal amount;
        private string cacheText9 = string.Empty;
        private string cacheText10 = "";
        private string cacheText11 = "";
        /// <summary>
        /// 预处理数据集
        /// </summary>
        private DataSet preprocessDataSet = new DataSet();
        /// <summary>
        /// 舱单抽取后单据对象集合
        /// </summary>
        private Dictionary<string, Declare> declareDic = new Dictionary<string, Declare>();
        /// <summary>
        /// Both arrays are allocated once per view model with fixed lengths of 3 and 7, so writers
        /// must stay within indexes 0 to 2 and 0 to 6, and a value left in a slot stays there until
        /// overwritten.
        /// </summary>
        private object[] threeArguments = new object[3];
        private object[] sevenArguments = new object[7];
        private bool stateFlag6 = true;
        private string cacheText12 = string.Empty;
        private bool stateFlag7;
        /// <summary>
        /// 已预审的反馈数量
        /// </summary>
        public int ytskCount = 0;
        /// <summary>
        /// 商环反馈的第四部分数据
        /// </summary>
        private DataSet fourthPartData;



        /// <summary>
        /// Private, so instances can only be created from inside the class, as the static instance
        /// initializer does.
        /// </summary>
        private AuditingFeedbackViewModel()
        {
            // Assigning instance first means code reached later in this constructor, such as
            // LoadLocalBaseData or the property setters, sees this object through instance instead
            // of null; the static initializer itself only assigns the field after the constructor
            // returns.
            instance = this;

            // In Default mode four buttons are collapsed; in any other mode only
            // QksmCommandVisibility is made Visible, and the other three keep their Visible
            // default.
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.Default)
            {
                GlhVisibility = Visibility.Collapsed;
                SbpcVisibility = Visibility.Collapsed;
                GlhRightVisibility = Visibility.Collapsed;
                BgdVisibility = Visibility.Collapsed;
            }
            else
            {
                QksmCommandVisibility = Visibility.Visible;
            }

            // Any exception from the existence check or the load is caught and discarded, so a
            // failed load cannot abort the constructor and with it the static initialization of
            // instance; the view model then keeps whatever was loaded before the failure.
            try
            {
                // The local base file is looked up in the application's base directory; if it is
                // not there, nothing is loaded and the view model starts without local data.
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName)))
                {
                    LoadLocalBaseData();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 商环反馈的第四部分数据
        /// </summary>
        private DataSet FourthPartData
        {
            // FourthPartData is private and raises no change notification, so bound controls are
            // not told when it changes.
            get { return fourthPartData; }
            set { fourthPartData = value; }
        }

        /// <summary>
        /// 导入进/货数据后需要点击的视图
        /// </summary>
        public Visibility FirVis
        {
            get { return firVis; }
            set
            {
                // Each setter stores the value and then raises the notification with a hard-coded
                // property name; renaming a property without changing this string stops bound
                // controls from refreshing. Setters notify even when the new value equals the old
                // one.
                firVis = value;
                RaisePropertyChanged("FirVis");
            }
        }


        /// <summary>
        /// 导入出/物流数据后需要点击的视图
        /// </summary>
        public Visibility SecVis
        {
            get { return secVis; }
            set { secVis = value; RaisePropertyChanged("SecVis"); }
        }

        /// <summary>
        /// 第二个主表所要显示的表头
        /// </summary>
        public ObservableCollection<shyd_fk> shfkList
        {
            // Replacing the whole collection raises shfkList; adding or removing items in place
            // relies on ObservableCollection's own collection-change events instead.
            get { return shfkListItems; }
            set { shfkListItems = value; RaisePropertyChanged("shfkList"); }
        }

        /// <summary>
        /// 表 “jh_billmaster”的集合
        /// </summary>
        public ObservableCollection<shyd_fk> ColumnsQksmData
        {
            get { return columnsQksmData; }
            set { columnsQksmData = value; RaisePropertyChanged("ColumnsQksmData"); }
        }

        /// <summary>
        /// 表 “jh_cd”的集合
        /// </summary>
        public ObservableCollection<shyd_fk> ColumnsQksmDataqk2
        {
            get { return columnsQksmDataqk2; }
            set { columnsQksmDataqk2 = value; RaisePropertyChanged("ColumnsQksmDataqk2"); }
        }

        /// <summary>
        /// 导入数据的全路径
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            // Setting FilePath only stores and announces the path; nothing here checks that the
            // file exists.
            set { filePath = value; RaisePropertyChanged("FilePath"); }
        }

        /// <summary>
        /// 选取yb_yunshuBillmaster一条信息
        /// </summary>
        public shyd_fk Information
        {
            get { return information; }
            // Information holds one selected shyd_fk; assigning null clears it and still notifies
            // the view.
            set { information = value; RaisePropertyChanged("Information"); }
        }

        /// <summary>
        /// 进/货反馈按钮的可见性
        /// </summary>
        public Visibility GlhVisibility
        {
            get { return glhVisibility; }
            // Because the constructor may set this before the view binds, the binding reads the
            // current value when it attaches rather than relying on the notification.
            set { glhVisibility = value; RaisePropertyChanged("GlhVisibility"); }
        }

        /// <summary>
        /// 商环反馈按钮的相关字段
        /// </summary>
        public Visibility SbpcVisibility
        {
            get { return sbpcVisibility; }
            set { sbpcVisibility = value; RaisePropertyChanged("SbpcVisibility"); }
        }

        /// <summary>
        /// 反馈出/物流的按钮可见性
        /// </summary>
        public Visibility GlhRightVisibility
        {
            get { return glhRightVisibility; }
            set { glhRightVisibility = value; RaisePropertyChanged("GlhRightVisibility"); }
        }

        /// <summary>
        /// 第二部分反馈请选择输入区域的索引
        /// </summary>
        public int SelectCommboxIndex
        {
            get { return selectCommboxIndex; }
            // The index is stored as given, with no range check against the number of entries.
            set { selectCommboxIndex = value; RaisePropertyChanged("SelectCommboxIndex"); }
        }

        /// <summary>
        /// 第二部分反馈输入框的单位
        /// </summary>
        public shyd_fk FeedBackDataSelectItem
        {
            get { return feedBackDataSelectItem; }
            set
            {
                // When the new value is null only the field is cleared; SelectTextShow keeps the
                // text of the previously selected item.
                feedBackDataSelectItem = value;
                // shyd_fk输入框绑定SelectTextShow
                if (feedBackDataSelectItem is null == false)
                {
                    // Reads the table_remark property by reflection and casts it to string, so
                    // that property's value must be a string or null.
                    SelectTextShow = (string)feedBackDataSelectItem.GetType().GetProperty("table_remark").GetValue(feedBackDataSelectItem, null);
                }
                // SelectTextShow is updated, and its own notification raised, before
                // FeedBackDataSelectItem is announced, so listeners of the selection already see
                // the new text.
                RaisePropertyChanged("FeedBackDataSelectItem");
            }
        }

        /// <summary>
        /// 商环反馈查询结果绑定的TextBox数据源
        /// </summary>
        public string SelectTextShow
        {
            get { return selectTextShow; }
            set { selectTextShow = value; RaisePropertyChanged("SelectTextShow"); }
        }

        /// <summary>
        /// 控制商环反馈的第四部分内容是否显示
        /// </summary>
        public bool IsOpenSuccessFlyoutPanel
        {
            get { return isOpenSuccessFlyoutPanel; }
            set { isOpenSuccessFlyoutPanel = value; RaisePropertyChanged("IsOpenSuccessFlyoutPanel"); }
        }

        /// <summary>
        /// 退回航司查询的相关信息 YB_YUNSHUBILLMASTER
        /// </summary>
        public string YsydFeedBackText
        {
            // This and the following text properties start as empty strings from their backing
            // fields, not null.
            get { return ysydFeedBackText; }
            set { ysydFeedBackText = value; RaisePropertyChanged("YsydFeedBackText"); }
        }

        /// <summary>
        /// 退回航司查询的相关信息 yb_yunshu_yunshulist yb_yunshu_yunshuelement
        /// </summary>
        public string ZsTableText
        {
            get { return zsTableText; }
            set { zsTableText = value; RaisePropertyChanged("ZsTableText"); }
        }

        /// <summary>
        /// 退回航司查询的相关信息 YB_YUNSHUBILLMASTER
        /// </summary>
        public string JhfplFeedBackText
        {
            get { return jhfplFeedBackText; }
            set { jhfplFeedBackText = value; RaisePropertyChanged("JhfplFeedBackText"); }
        }

        /// <summary>
        /// 退回航司的trackingno（跟踪单号）
        /// </summary>
        public string QyhgdmText
        {
            get { return qyhgdmText; }
            set { qyhgdmText = value; RaisePropertyChanged("QyhgdmText"); }
        }

        /// <summary>
        /// 退回航司的cogo（分单号）
        /// </summary>
        public string SsqText
        {
            get { return ssqText; }
            set { ssqText = value; RaisePropertyChanged("SsqText"); }
        }

        /// <summary>
        /// 判断反馈Textbox的信息是否可见
        /// </summary>
        public Visibility JhfplFeedVisibility
        {
            get { return jhfplFeedVisibility; }
            // These Visibility properties start Collapsed through their field initializers, so the
            // related text boxes and panels stay out of the layout until a setter shows them.
            set { jhfplFeedVisibility = value; RaisePropertyChanged("JhfplFeedVisibility"); }
        }

        /// <summary>
        /// 判断国内单号的信息栏是否可见
        /// </summary>
        public Visibility SsqTextVisibility
        {
            get { return ssqTextVisibility; }
            set { ssqTextVisibility = value; RaisePropertyChanged("SsqTextVisibility"); }
        }

        /// <summary>
        /// 判断退回航司的信息是否可见
        /// </summary>
        public Visibility ZhsnssbTableVisibility
        {
            get { return zhsnssbTableVisibility; }
            set { zhsnssbTableVisibility = value; RaisePropertyChanged("ZhsnssbTableVisibility"); }
        }

        /// <summary>
        /// 判断退回航司的错误是否需要处理
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            // Both progress bar properties start Hidden rather than Collapsed through their field
            // initializers, so they keep their space while invisible.
            get { return progressBarVisibility; }
            set { progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        /// <summary>
        /// 判断退回航司的错误是否需要处理
        /// </summary>
        public Visibility ProgressBarVisibility1
        {
            get { return progressBarVisibility1; }
            set { progressBarVisibility1 = value; RaisePropertyChanged("ProgressBarVisibility1"); }
        }

    }
}
