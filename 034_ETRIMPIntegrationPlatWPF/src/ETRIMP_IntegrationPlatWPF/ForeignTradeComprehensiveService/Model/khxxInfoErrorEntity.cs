/*
 * Keeps twenty boolean flags, one per item of a customer record, ranging from identifiers and
 * contact details to bank details and audit fields. Each flag sits behind a property whose setter
 * writes the backing field and then calls the base class's RaisePropertyChanged with the
 * property's name as a string literal. The constructor does no work, so all flags start false. The
 * class holds no logic linking one flag to another.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.Model
{
    /// <summary>
    /// 客户信息返回值错误实体
    /// </summary>
    public class khxxInfoErrorEntity : ObservableObject
    {
        /// <summary>
        /// Backing field for khxx_ID. The field is written only by its setter, which keeps every
        /// stored change paired with a notification.
        /// </summary>
        private bool _khxx_ID;

        /// <summary>
        /// khxx_ID
        /// </summary>
        public bool khxx_ID
        {
            get { return _khxx_ID; }
            // The setter does not compare the old and new values. Assigning true to a flag that is
            // already true still raises a notification.
            set
            {
                _khxx_ID = value;
                // The literal must equal the property name. Renaming the property without changing
                // this string leaves the notification pointing at a name that no longer exists on
                // the class.
                this.RaisePropertyChanged("khxx_ID");
            }
        }

        private bool _tmsba_flag;

        /// <summary>
        /// 特殊监管标识
        /// </summary>
        public bool tmsba_flag
        {
            get { return _tmsba_flag; }
            set
            {
                _tmsba_flag = value;
                this.RaisePropertyChanged("tmsba_flag");
            }
        }

        /// <summary>
        /// wtdb_flag and zfdb_flag are separate booleans. Nothing prevents both from being true or
        /// both false at once.
        /// </summary>
        private bool _wtdb_flag;

        /// <summary>
        /// 委托担保标识
        /// </summary>
        public bool wtdb_flag
        {
            get { return _wtdb_flag; }
            set
            {
                _wtdb_flag = value;
                this.RaisePropertyChanged("wtdb_flag");
            }
        }

        private bool _zfdb_flag;

        /// <summary>
        /// 自付担保标识
        /// </summary>
        public bool zfdb_flag
        {
            get { return _zfdb_flag; }
            set
            {
                _zfdb_flag = value;
                this.RaisePropertyChanged("zfdb_flag");
            }
        }

        private bool _nsrdj_no;

        /// <summary>
        /// 税务登记证号
        /// </summary>
        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            set
            {
                _nsrdj_no = value;
                this.RaisePropertyChanged("nsrdj_no");
            }
        }

        /// <summary>
        /// The property named name notifies under the literal "name". As elsewhere, changing one
        /// without the other breaks the match.
        /// </summary>
        private bool _name;

        /// <summary>
        /// 单位名称
        /// </summary>
        public bool name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.RaisePropertyChanged("name");
            }
        }

        private bool _cpcode;

        /// <summary>
        /// 单位代码
        /// </summary>
        public bool cpcode
        {
            get { return _cpcode; }
            set
            {
                _cpcode = value;
                this.RaisePropertyChanged("cpcode");
            }
        }

        /// <summary>
        /// bljd's summary only repeats its name. In code it behaves exactly like every other flag
        /// here.
        /// </summary>
        private bool _bljd;

        /// <summary>
        /// bljd
        /// </summary>
        public bool bljd
        {
            get { return _bljd; }
            set
            {
                _bljd = value;
                this.RaisePropertyChanged("bljd");
            }
        }

        private bool _lxr;

        /// <summary>
        /// 联系人
        /// </summary>
        public bool lxr
        {
            get { return _lxr; }
            set
            {
                _lxr = value;
                this.RaisePropertyChanged("lxr");
            }
        }

        private bool _lxdh;

        /// <summary>
        /// 联系电话
        /// </summary>
        public bool lxdh
        {
            get { return _lxdh; }
            set
            {
                _lxdh = value;
                this.RaisePropertyChanged("lxdh");
            }
        }

        private bool _emailAdd;

        /// <summary>
        /// 邮箱地址
        /// </summary>
        public bool emailAdd
        {
            get { return _emailAdd; }
            set
            {
                _emailAdd = value;
                this.RaisePropertyChanged("emailAdd");
            }
        }

        private bool _zfht_no;

        /// <summary>
        /// 政府合同号
        /// </summary>
        public bool zfht_no
        {
            get { return _zfht_no; }
            set
            {
                _zfht_no = value;
                this.RaisePropertyChanged("zfht_no");
            }
        }

        private bool _khh;

        /// <summary>
        /// 开户行
        /// </summary>
        public bool khh
        {
            get { return _khh; }
            set
            {
                _khh = value;
                this.RaisePropertyChanged("khh");
            }
        }

        private bool _acc_no;

        /// <summary>
        /// 账号
        /// </summary>
        public bool acc_no
        {
            get { return _acc_no; }
            set
            {
                _acc_no = value;
                this.RaisePropertyChanged("acc_no");
            }
        }

        private bool _AddUserID;

        /// <summary>
        ///添加人
        /// </summary>
        public bool AddUserID
        {
            get { return _AddUserID; }
            set
            {
                _AddUserID = value;
                this.RaisePropertyChanged("AddUserID");
            }
        }

        /// <summary>
        /// Although AddTime's summary describes a time, the property holds a single bool, like
        /// AddUserID and the update pair below.
        /// </summary>
        private bool _AddTime;

        /// <summary>
        /// 添加时间
        /// </summary>
        public bool AddTime
        {
            get { return _AddTime; }
            set
            {
                _AddTime = value;
                this.RaisePropertyChanged("AddTime");
            }
        }

        private bool _UpdateUserID;

        /// <summary>
        /// 修改人
        /// </summary>
        public bool UpdateUserID
        {
            get { return _UpdateUserID; }
            set
            {
                _UpdateUserID = value;
                this.RaisePropertyChanged("UpdateUserID");
            }
        }

        /// <summary>
        /// UpdateTime is not set automatically when UpdateUserID changes. Each is assigned and
        /// notified separately.
        /// </summary>
        private bool _UpdateTime;

        /// <summary>
        /// 修改时间
        /// </summary>
        public bool UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                _UpdateTime = value;
                this.RaisePropertyChanged("UpdateTime");
            }
        }

        private bool _areacode;

        /// <summary>
        /// 行政区划代码
        /// </summary>
        public bool areacode
        {
            get { return _areacode; }
            set
            {
                _areacode = value;
                this.RaisePropertyChanged("areacode");
            }
        }

        /// <summary>
        /// ywlx is the last flag. Adding another one follows the same shape: a private bool field,
        /// then a property whose setter stores the value and raises a notification with its exact
        /// name.
        /// </summary>
        private bool _ywlx;

        /// <summary>
        /// 业务类型
        /// </summary>
        public bool ywlx
        {
            get { return _ywlx; }
            set
            {
                _ywlx = value;
                this.RaisePropertyChanged("ywlx");
            }
        }

        /// <summary>
        /// Sets no fields and raises no notifications, so a new instance reports every item as
        /// false.
        /// </summary>
        public khxxInfoErrorEntity()
        {
        }
    }
}
