/*
 * Holds the customs option settings as a bindable model. Every property setter stores its value
 * and then raises PropertyChanged with the property's name, with no equality check. Some setters
 * also set other properties: the automatic-download switch drives the daily, weekly and monthly
 * flags, each of those flags picks a DownloadType code, and turning the Shanghai edition flag off
 * clears the comparison flag. The constructor assigns defaults and then loads saved values through
 * OptionXmlCommon, so saved values take precedence over the defaults.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ElraDor.Annotations;

namespace ElraDor.Model
{
    public partial class CustomsOptionXmlModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until something subscribes, which is why OnPropertyChanged checks it before
        /// raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// IC卡密码
        /// </summary>
        private string _iCPassword;
        public string ICPassword
        {
            get { return _iCPassword; }
            set
            {
                _iCPassword = value;
                OnPropertyChanged("ICPassword");
            }
        }

        /// <summary>
        /// 数据下载覆盖
        /// </summary>
        private bool _isDown_Cover;
        public bool DataDownCover
        {
            get { return _isDown_Cover; }
            set
            {
                _isDown_Cover = value;
                OnPropertyChanged("DataDownCover");
            }
        }

        /// <summary>
        /// 是否自动下载
        /// </summary>
        private bool _isAutomaticDownload;
        /// <summary>
        /// Turning this on sets IsDays, which sets DownloadType to 1, but it does not clear IsWeeks
        /// or IsMonth. Turning it off clears all three flags but leaves DownloadType as it was. For
        /// example, with IsMonth true and DownloadType 3, setting this to false leaves DownloadType
        /// at 3. In both cases the flag events fire before this property's own event.
        /// </summary>
        public bool IsAutomaticDownload
        {
            get { return _isAutomaticDownload; }
            set
            {
                _isAutomaticDownload = value;
                if (value == true)
                {
                    IsDays = true;
                    OnPropertyChanged("IsAutomaticDownload");
                }
                else
                {
                    // The chained assignment runs from right to left, so IsDays is cleared first,
                    // then IsWeeks, then IsMonth, and each raises its own event.
                    IsMonth = IsWeeks = IsDays = false;
                    OnPropertyChanged("IsAutomaticDownload");
                }
            }
        }

        /// <summary>
        /// 下载类型
        /// </summary>
        private int _downloadType;
        /// <summary>
        /// The flag setters below use 1 for daily, 2 for weekly and 3 for monthly. This setter does
        /// not check the value, so any int is stored.
        /// </summary>
        public int DownloadType
        {
            get { return _downloadType; }
            set
            {
                _downloadType = value;
                OnPropertyChanged("DownloadType");
            }
        }

        /// <summary>
        /// 每日下载
        /// </summary>
        private bool _isDays;
        /// <summary>
        /// A true value sets DownloadType to 1 before this property's event is raised, and false
        /// leaves DownloadType unchanged. Setting one flag does not clear the other two, so more
        /// than one can be true at once.
        /// </summary>
        public bool IsDays
        {
            get { return _isDays; }
            set
            {
                _isDays = value;
                if (value)
                {
                    DownloadType = 1;
                }
                OnPropertyChanged("IsDays");
            }
        }
        /// <summary>
        /// 每周下载
        /// </summary>
        private bool _isWeeks;
        public bool IsWeeks
        {
            get { return _isWeeks; }
            set
            {
                _isWeeks = value;
                if (value)
                {
                    DownloadType = 2;
                }
                OnPropertyChanged("IsWeeks");
            }
        }


        /// <summary>
        /// 每月下载
        /// </summary>
        private bool _isMonth;
        public bool IsMonth
        {
            get { return _isMonth; }
            set
            {
                _isMonth = value;
                if (value)
                {
                    DownloadType = 3;
                }
                OnPropertyChanged("IsMonth");
            }
        }
        /// <summary>
        /// 几点
        /// </summary>
        private int _hours;
        /// <summary>
        /// No range check is made on Hours, Weeks or Days, and the constructor sets each of them to
        /// 1.
        /// </summary>
        public int Hours
        {
            get { return _hours; }
            set
            {
                _hours = value;
                OnPropertyChanged("Hours");
            }
        }
        /// <summary>
        /// 几周
        /// </summary>
        private int _weeks;
        public int Weeks
        {
            get { return _weeks; }
            set
            {
                _weeks = value;
                OnPropertyChanged("Weeks");
            }
        }
        /// <summary>
        /// 几天
        /// </summary>
        private int _days;
        public int Days
        {
            get { return _days; }
            set
            {
                _days = value;
                OnPropertyChanged("Days");
            }
        }
        /// <summary>
        /// 上海版数据校验
        /// </summary>
        private bool _isShangHaiEdition;
        /// <summary>
        /// Setting this to false forces IsComparisonOfSmall to false, so that event fires before
        /// this one. Setting it to true leaves IsComparisonOfSmall as it was.
        /// </summary>
        public bool IsShangHaiEdition
        {
            get { return _isShangHaiEdition; }
            set
            {
                _isShangHaiEdition = value;
                if (!_isShangHaiEdition)
                {
                    IsComparisonOfSmall = false;
                }
                OnPropertyChanged("IsShangHaiEdition");
            }
        }
        /// <summary>
        /// 表头与表体比较小于4个向上取整
        /// </summary>
        private bool _isComparisonOfSmall;

        public bool IsComparisonOfSmall
        {
            get { return _isComparisonOfSmall; }
            set
            {
                _isComparisonOfSmall = value;
                OnPropertyChanged("IsComparisonOfSmall");
            }
        }
        /// <summary>
        /// HT_NO代替INVT_NO
        /// </summary>
        private bool _htNoForInvNo;

        public bool HtNoForInvNo
        {
            get { return _htNoForInvNo; }
            set
            {
                _htNoForInvNo = value;
                OnPropertyChanged("HtNoForInvNo");
            }
        }
        /// <summary>
        /// 打印关注海关编码
        /// </summary>
        private bool _printKzCmcode;

        public bool PrintKzCmcode
        {
            get { return _printKzCmcode; }
            set
            {
                _printKzCmcode = value;
                OnPropertyChanged("PrintKzCmcode");
            }
        }
        /// <summary>
        /// 跳过申报类型
        /// </summary>
        private ObservableCollection<DataCheckTdcodeModel> _dataCheckTdcodeModels;

        /// <summary>
        /// Assigning a new collection raises a change for this property, while
        /// SetDataCheckTdcodeModels clears and refills whichever instance is currently held here.
        /// </summary>
        public ObservableCollection<DataCheckTdcodeModel> DataCheckTdcodeModels
        {
            get { return _dataCheckTdcodeModels; }
            set
            {
                _dataCheckTdcodeModels = value;
                OnPropertyChanged("DataCheckTdcodeModels");
            }
        }

        /// <summary>
        /// 报关单是否需要排序
        /// </summary>
        private bool _isBgdDefaultOrderBy;

        public bool IsBgdDefaultOrderBy
        {
            get { return _isBgdDefaultOrderBy; }
            set
            {
                _isBgdDefaultOrderBy = value;
                OnPropertyChanged("IsBgdDefaultOrderBy");
            }
        }

        /// <summary>
        /// Copying the event into a local means an unsubscribe between the null check and the call
        /// cannot leave a null delegate to invoke.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each default assignment raises PropertyChanged, but nothing can be subscribed yet.
        /// DownloadType is set to 1 directly, so IsDays stays false and IsAutomaticDownload stays
        /// false.
        /// </summary>
        public CustomsOptionXmlModel()
        {
            //标记初始化显示数据
            Hours = 1;
            Weeks = 1;
            Days = 1;
            DownloadType = 1;
            DataCheckTdcodeModels = new ObservableCollection<DataCheckTdcodeModel>();
            IsBgdDefaultOrderBy = true;
            // Must run after the collection is created, because SetDataCheckTdcodeModels calls
            // Clear on it.
            OptionXmlGetInit();
        }
        /// <summary>
        /// 读取保存的设置，覆盖默认值：数据下载覆盖标记与贸易方式列表
        /// </summary>
        private void OptionXmlGetInit()
        {
            // A new OptionXmlCommon is created for each read, and the value read replaces the
            // default false.
            DataDownCover = new OptionXmlCommon().GetDataDownCover();
            SetDataCheckTdcodeModels();
        }

        /// <summary>
        /// 跳过申报方式设置
        /// </summary>
        public void SetDataCheckTdcodeModels()
        {
            // Any exception from reading or parsing is logged and swallowed. Because Clear runs
            // first, a failure can leave the collection empty or holding only the entries added
            // before the error.
            try
            {
                // Clearing first means repeated calls do not add duplicate entries.
                DataCheckTdcodeModels.Clear();
                var list = new OptionXmlCommon().GetIsTaxRebateByTdcodes();
                list.ForEach(i =>
                {
                    // Only the whole entry is trimmed, not each field. For example,
                    // "0110,General,true,FALSE" gives tdcode "0110", isSetting true and
                    // IsTaxRebate false. Entries with fewer than four fields are skipped, and any
                    // fields after the fourth are ignored.
                    var arry = i.ToString().Trim().Split(',');
                    if (arry.Length > 3)
                    {
                        // The two flags match "TRUE" without regard to case, and any other text,
                        // including a field with a leading space, becomes false. Every loaded
                        // entry has isPageSetting set to true.
                        DataCheckTdcodeModels.Add(new DataCheckTdcodeModel()
                        {
                            tdcode = arry[0].ToString(),
                            tdname = arry[1].ToString(),
                            isSetting = arry[2].ToString().ToUpper() == "TRUE" ? true : false,
                            IsTaxRebate = arry[3].ToString().ToUpper() == "TRUE" ? true : false,
                            isPageSetting=true
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                // The error is logged and the constructor carries on, so a bad settings source
                // does not stop the model from being created.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "报关单设置报错");
            }
        }
        /// <summary>
        /// The rule name and key pairs for the entity, trade and submission rules are stored as
        /// given, with no validation.
        /// </summary>
        private string _RuleNameEntity;
        public string RuleNameEntity
        {
            get { return _RuleNameEntity; }
            set { _RuleNameEntity = value; OnPropertyChanged("RuleNameEntity"); }
        }
        private string _RuleKeyEntity;
        public string RuleKeyEntity
        {
            get { return _RuleKeyEntity; }
            set { _RuleKeyEntity = value; OnPropertyChanged("RuleKeyEntity"); }
        }
        private string _RuleNameTrade;
        public string RuleNameTrade
        {
            get { return _RuleNameTrade; }
            set { _RuleNameTrade = value; OnPropertyChanged("RuleNameTrade"); }
        }
        private string _RuleKeyTrade;
        public string RuleKeyTrade
        {
            get { return _RuleKeyTrade; }
            set { _RuleKeyTrade = value; OnPropertyChanged("RuleKeyTrade"); }
        }
        private string _RuleNameSubmission;
        public string RuleNameSubmission
        {
            get { return _RuleNameSubmission; }
            set { _RuleNameSubmission = value; OnPropertyChanged("RuleNameSubmission"); }
        }
        private string _RuleKeySubmission;
        public string RuleKeySubmission
        {
            get { return _RuleKeySubmission; }
            set { _RuleKeySubmission = value; OnPropertyChanged("RuleKeySubmission"); }
        }
        private bool _OpenCustomsBlack;
        public bool OpenCustomsBlack
        {
            get { return _OpenCustomsBlack; }
            set { _OpenCustomsBlack = value; OnPropertyChanged("OpenCustomsBlack"); }
        }
        /// <summary>
        /// Starts as an empty instance, so CcidPool is not null unless a caller assigns null. Only
        /// replacing the whole object raises a change for this property.
        /// </summary>
        private CcidPoolModel _CcidPool = new CcidPoolModel();
        public CcidPoolModel CcidPool
        {
            get { return _CcidPool; }
            set { _CcidPool = value; OnPropertyChanged("CcidPool"); }
        }
        private string _CustomsPath;
        public string CustomsPath
        {
            get { return _CustomsPath; }
            set { _CustomsPath = value; OnPropertyChanged("CustomsPath"); }
        }
        private bool _IsCustomsCheck;
        public bool IsCustomsCheck
        {
            get { return _IsCustomsCheck; }
            set { _IsCustomsCheck = value; OnPropertyChanged("IsCustomsCheck"); }
        }
        private bool _IsHhcb;
        public bool IsHhcb
        {
            get { return _IsHhcb; }
            set { _IsHhcb = value; OnPropertyChanged("IsHhcb"); }
        }
        private bool _IsUseCustomsData;
        public bool IsUseCustomsData
        {
            get { return _IsUseCustomsData; }
            set { _IsUseCustomsData = value; OnPropertyChanged("IsUseCustomsData"); }
        }
        private bool _IsWebAPIService;
        public bool IsWebAPIService
        {
            get { return _IsWebAPIService; }
            set { _IsWebAPIService = value; OnPropertyChanged("IsWebAPIService"); }
        }
        /// <summary>
        /// Stored as text, and no parsing or range check is done here.
        /// </summary>
        private string _SQLCommandTimeOut;
        public string SQLCommandTimeOut
        {
            get { return _SQLCommandTimeOut; }
            set { _SQLCommandTimeOut = value; OnPropertyChanged("SQLCommandTimeOut"); }
        }
    }

    /// <summary>
    /// 海关设置：CCID 池（Option.xml customsOption/ccidPool 的 serverUrl、minPool）
    /// </summary>
    public class CcidPoolModel
    {
        /// <summary>
        /// These are plain auto-properties that raise no change events, so bindings to them are not
        /// told about edits unless CcidPool itself is replaced.
        /// </summary>
        public string ServerUrl { get; set; }
        public int MinPool { get; set; }
    }
}
