using System;
using Entities;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 货运提单
    /// </summary>
    public class hytd : ParentClass
    {
        /// <summary>
        /// Data record for one bill of lading. Each setter stores the value and then raises a
        /// change notice named after the backing field without its leading underscore, not after
        /// the property, so listeners must subscribe by those short names. For example, setting
        /// hytd_id reports "hytd_id".
        /// </summary>
        private string _hytd_id;
        [Property("Key")]
        public string hytd_id
        {
            get { return _hytd_id; }
            set
            {
                _hytd_id = value;
                // Notification always follows the store, so a listener reading the property sees
                // the new value. It fires on every set, even when the value is unchanged.
                NotifyPropertyChanged("hytd_id");
            }
        }

        /// <summary>
        /// Links to an export contract by ID. ht_mc and hbh hold the contract's name and
        /// number as separate copies, and nothing here keeps them in step.
        /// </summary>
        private string _ckht_id;
        /// <summary>
        /// 出口合同ID
        /// </summary>
        public string ckht_id
        {
            get { return _ckht_id; }
            set
            {
                _ckht_id = value;
                NotifyPropertyChanged("ckht_id");
            }
        }


        private string _tdh;
        /// <summary>
        ///提单号
        /// </summary>
        public string tdh
        {
            get { return _tdh; }
            set
            {
                _tdh = value;
                NotifyPropertyChanged("tdh");
            }
        }

        private string _ht_mc;
        /// <summary>
        ///合同名称
        /// </summary>
        public string ht_mc
        {
            get { return _ht_mc; }
            set
            {
                _ht_mc = value;
                NotifyPropertyChanged("ht_mc");
            }
        }

        private string _tyr;
        /// <summary>
        /// 托运人
        /// </summary>
        public string tyr
        {
            get { return _tyr; }
            set
            {
                _tyr = value;
                NotifyPropertyChanged("tyr");
            }
        }

        private string _shr;
        /// <summary>
        /// 收货人
        /// </summary>
        public string shr
        {
            get { return _shr; }
            set
            {
                _shr = value;
                NotifyPropertyChanged("shr");
            }
        }

        private string _shdz;
        /// <summary>
        /// 收货人地址
        /// </summary>
        public string shdz
        {
            get { return _shdz; }
            set
            {
                _shdz = value;
                NotifyPropertyChanged("shdz");
            }
        }

        private string _fhr;
        /// <summary>
        /// 发货人
        /// </summary>
        public string fhr
        {
            get { return _fhr; }
            set
            {
                _fhr = value;
                NotifyPropertyChanged("fhr");
            }
        }

        private string _fhdz;
        /// <summary>
        /// 发货人地址
        /// </summary>
        public string fhdz
        {
            get { return _fhdz; }
            set
            {
                _fhdz = value;
                NotifyPropertyChanged("fhdz");
            }
        }

        /// <summary>
        /// Per the field comment, this holds the vessel name and voyage in one string. Its notice
        /// is "cmhc".
        /// </summary>
        private string _cmhc;
        /// <summary>
        /// 船名航次
        /// </summary>
        public string cmhc
        {
            get { return _cmhc; }
            set
            {
                _cmhc = value;
                NotifyPropertyChanged("cmhc");
            }
        }


        /// <summary>
        /// Per the field comment, this holds a contract number. Its notice is "hbh".
        /// </summary>
        private string _hbh;
        /// <summary>
        /// 合同编号
        /// </summary>
        public string hbh
        {
            get { return _hbh; }
            set
            {
                _hbh = value;
                NotifyPropertyChanged("hbh");
            }
        }

        /// <summary>
        /// Per the field comment, this holds the actual departure date, and null means no date is
        /// set. Its notice is "sjlgr".
        /// </summary>
        private DateTime? _sjlgr;
        /// <summary>
        /// 实际离港日
        /// </summary>
        public DateTime? sjlgr
        {
            get { return _sjlgr; }
            set
            {
                _sjlgr = value;
                NotifyPropertyChanged("sjlgr");
            }
        }
        /// <summary>
        /// Per the field comment, this holds the port of loading. Its notice is "zhg".
        /// </summary>
        private string _zhg;
        /// <summary>
        ///起运港
        /// </summary>
        public string zhg
        {
            get { return _zhg; }
            set
            {
                _zhg = value;
                NotifyPropertyChanged("zhg");
            }
        }

        /// <summary>
        /// Per the field comment, this holds the port of discharge. Its notice is "xhg".
        /// </summary>
        private string _xhg;
        /// <summary>
        ///卸货港
        /// </summary>
        public string xhg
        {
            get { return _xhg; }
            set
            {
                _xhg = value;
                NotifyPropertyChanged("xhg");
            }
        }
  
        /// <summary>
        /// The package count is a decimal with a default of 0, so an unset count cannot be told
        /// apart from a count of zero.
        /// </summary>
        private decimal _bgs;
        /// <summary>
        /// 包件数
        /// </summary>
        public decimal bgs
        {
            get { return _bgs; }
            set
            {
                _bgs = value;
                NotifyPropertyChanged("bgs");
            }
        }

        private string _hw_mc;
        /// <summary>
        /// 货物描述
        /// </summary>
        public string hw_mc
        {
            get { return _hw_mc; }
            set
            {
                _hw_mc = value;
                NotifyPropertyChanged("hw_mc");
            }
        }

        /// <summary>
        /// The gross weight defaults to 0, and the setter does no range check, so negative values
        /// are stored as given.
        /// </summary>
        private decimal _hw_mz;
        /// <summary>
        /// 货物毛重
        /// </summary>
        public decimal hw_mz
        {
            get { return _hw_mz; }
            set
            {
                _hw_mz = value;
                NotifyPropertyChanged("hw_mz");
            }
        }

        private decimal _hw_cm;
        /// <summary>
        /// 包件尺码
        /// </summary>
        public decimal hw_cm
        {
            get { return _hw_cm; }
            set
            {
                _hw_cm = value;
                NotifyPropertyChanged("hw_cm");
            }
        }

        private string _hw_wxxsm;
        /// <summary>
        /// 危险性说明
        /// </summary>
        public string hw_wxxsm
        {
            get { return _hw_wxxsm; }
            set
            {
                _hw_wxxsm = value;
                NotifyPropertyChanged("hw_wxxsm");
            }
        }

        private DateTime? _zh_date;
        /// <summary>
        /// 装货日
        /// </summary>
        public DateTime? zh_date
        {
            get { return _zh_date; }
            set
            {
                _zh_date = value;
                NotifyPropertyChanged("zh_date");
            }
        }

        /// <summary>
        /// The freight defaults to 0, and no currency is held in this record.
        /// </summary>
        private decimal _yf;
        /// <summary>
        /// 运费
        /// </summary>
        public decimal yf
        {
            get { return _yf; }
            set
            {
                _yf = value;
                NotifyPropertyChanged("yf");
            }
        }
        /// <summary>
        /// Per the field comment, this holds the carrier. Its notice is "cyr".
        /// </summary>
        private string _cyr;
        /// <summary>
        /// 承运人
        /// </summary>
        public string cyr
        {
            get { return _cyr; }
            set
            {
                _cyr = value;
                NotifyPropertyChanged("cyr");
            }
        }
        private string _jbr;
        /// <summary>
        /// 经办人
        /// </summary>
        public string jbr
        {
            get { return _jbr; }
            set
            {
                _jbr = value;
                NotifyPropertyChanged("jbr");
            }
        }

        private DateTime? _jb_date;
        /// <summary>
        /// 经办日
        /// </summary>
        public DateTime? jb_date
        {
            get { return _jb_date; }
            set
            {
                _jb_date = value;
                NotifyPropertyChanged("jb_date");
            }
        }
        private string _op_user;
        /// <summary>
        /// 操作员
        /// </summary>
        public string op_user
        {
            get { return _op_user; }
            set
            {
                _op_user = value;
                NotifyPropertyChanged("op_user");
            }
        }
        private DateTime? _op_date;
        /// <summary>
        /// 操作日
        /// </summary>
        public DateTime? op_date
        {
            get { return _op_date; }
            set
            {
                _op_date = value;
                NotifyPropertyChanged("op_date");
            }
        }
        /// <summary>
        /// Adjustment operator and date; these are separate from op_user and op_date.
        /// </summary>
        private string _tz_user;
        /// <summary>
        /// 调整操作员
        /// </summary>
        public string tz_user
        {
            get { return _tz_user; }
            set
            {
                _tz_user = value;
                NotifyPropertyChanged("tz_user");
            }
        }
        private DateTime? _tz_date;
        /// <summary>
        /// 调整日
        /// </summary>
        public DateTime? tz_date
        {
            get { return _tz_date; }
            set
            {
                _tz_date = value;
                NotifyPropertyChanged("tz_date");
            }
        }
        private string _note;
        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get { return _note; }
            set
            {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }

        private string _fj_name;
        /// <summary>
        /// 附件名
        /// </summary>
        public string fj_name
        {
            get { return _fj_name; }
            set
            {
                _fj_name = value;
                NotifyPropertyChanged("fj_name");
            }
        }
        /// <summary>
        /// This flag is set on its own and is not derived from fj_name, so the two can disagree.
        /// </summary>
        private bool _have_fj;
        /// <summary>
        /// 是否存在附件
        /// </summary>
        public bool have_fj
        {
            get { return _have_fj; }
            set
            {
                _have_fj = value;
                NotifyPropertyChanged("have_fj");
            }
        }
        /// <summary>
        /// Project contract ID, number and name are a second contract link, independent of
        /// ckht_id.
        /// </summary>
        private string _xmht_id;
        /// <summary>
        ///项目合同ID
        /// </summary>
        public string xmht_id
        {
            get { return _xmht_id; }
            set
            {
                _xmht_id = value;
                NotifyPropertyChanged("xmht_id");
            }
        }
        private string _xmht_no;
        /// <summary>
        ///项目合同号
        /// </summary>
        public string xmht_no
        {
            get { return _xmht_no; }
            set
            {
                _xmht_no = value;
                NotifyPropertyChanged("xmht_no");
            }
        }
        private string _xmht_mc;
        /// <summary>
        ///项目合同名称
        /// </summary>
        public string xmht_mc
        {
            get { return _xmht_mc; }
            set
            {
                _xmht_mc = value;
                NotifyPropertyChanged("xmht_mc");
            }
        }
    
        #region 调用方使用的列
        private bool _PageState;
        private string _title_num;
        public bool PageState { get { return _PageState; } set { _PageState = value; this.NotifyPropertyChanged("PageState"); } }
        public string title_num { get { return _title_num; } set { _title_num = value; this.NotifyPropertyChanged("title_num"); } }
        #endregion
    }
}
