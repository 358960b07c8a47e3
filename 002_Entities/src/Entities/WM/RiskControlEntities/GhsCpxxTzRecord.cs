using Entities;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 供货商产品信息特殊备注
    /// </summary>
    public class GhsCpxxTzRecord : ParentClass
    {
        /// <summary>
        /// 序号
        /// </summary>		
        [Property("Key")]
        public string ghs_cpxx_tz_id
        {
            // Key of the record, marked by the Property("Key") attribute. Change notification uses
            // "ghs_cpxx_tz_id".
            get
            {
                return _ghs_cpxx_tz_id;
            }

            set
            {
                _ghs_cpxx_tz_id = value;
                NotifyPropertyChanged("ghs_cpxx_tz_id");
            }
        }
        /// <summary>
        /// 内部编码
        /// </summary>		
        public string cmcode
        {
            // Product code shared in name with RiskControlItem.cmcode. Nothing here links the two
            // records.
            get
            {
                return _cmcode;
            }

            set
            {
                _cmcode = value;
                NotifyPropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// 品名
        /// </summary>		
        public string cmname
        {
            get
            {
                return _cmname;
            }

            set
            {
                _cmname = value;
                NotifyPropertyChanged("cmname");
            }
        }
        /// <summary>
        /// 纳税人单位
        /// </summary>		
        public string nsrdj_no
        {
            get
            {
                return _nsrdj_no;
            }

            set
            {
                _nsrdj_no = value;
                NotifyPropertyChanged("nsrdj_no");
            }
        }
        /// <summary>
        /// 生效月份
        /// </summary>		
        public string ss_ym
        {
            // The effective month is kept as a string, so its format is neither parsed nor
            // validated. Ordering is textual only.
            get
            {
                return _ss_ym;
            }

            set
            {
                _ss_ym = value;
                NotifyPropertyChanged("ss_ym");
            }
        }
        /// <summary>
        /// 金额
        /// </summary>		
        public decimal je
        {
            get
            {
                return _je;
            }

            // Defaults to 0 when never set, which cannot be told apart from an explicit zero
            // amount.
            set
            {
                _je = value;
                NotifyPropertyChanged("je");
            }
        }
        public string flag
        {
            get
            {
                return _flag;
            }

            // Raises "flag", not "Status". The status text has no fixed set of values in this
            // class.
            set
            {
                _flag = value;
                NotifyPropertyChanged("flag");
            }
        }
        /// <summary>
        /// 说明
        /// </summary>		
        public string note
        {
            get
            {
                return _note;
            }

            set
            {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }
        /// <summary>
        /// 登记人
        /// </summary>		
        public string AddUserID
        {
            get
            {
                return _AddUserID;
            }

            set
            {
                _AddUserID = value;
                NotifyPropertyChanged("AddUserID");
            }
        }
        /// <summary>
        /// 登记时间
        /// </summary>		
        public string AddTime
        {
            // The registration time is a string, not a DateTime. Sorting and comparison follow
            // text order and depend on the writer using one consistent format.
            get
            {
                return _AddTime;
            }

            set
            {
                _AddTime = value;
                NotifyPropertyChanged("AddTime");
            }
        }
        /// <summary>
        /// 更新人
        /// </summary>		
        public string UpdateUserID
        {
            get
            {
                return _UpdateUserID;
            }

            set
            {
                _UpdateUserID = value;
                NotifyPropertyChanged("UpdateUserID");
            }
        }
        /// <summary>
        /// 更新时间
        /// </summary>		
        public string UpdateTime
        {
            // Same string form as AddTime. Nothing here sets it automatically when other
            // properties change, so callers must update it together with UpdateUserID.
            get
            {
                return _UpdateTime;
            }

            set
            {
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }
        private string _ghs_cpxx_tz_id;
    private string _cmcode;       
    private string _cmname;
          private string _nsrdj_no;
    private string _ss_ym;
    private decimal _je;
    private string _flag;
    private string _note;
    private string _AddUserID;
    private string _AddTime;
    private string _UpdateUserID;
    private string _UpdateTime;
    
        #region 调用方使用的列
        private string _Btncss;
        private string _Enable;
        private string _Ghs_id;
        private string _Jkrq;
        private string _Kzdm;
        public string Btncss { get { return _Btncss; } set { _Btncss = value; this.NotifyPropertyChanged("Btncss"); } }
        public string Enable { get { return _Enable; } set { _Enable = value; this.NotifyPropertyChanged("Enable"); } }
        public string Ghs_id { get { return _Ghs_id; } set { _Ghs_id = value; this.NotifyPropertyChanged("Ghs_id"); } }
        public string Jkrq { get { return _Jkrq; } set { _Jkrq = value; this.NotifyPropertyChanged("Jkrq"); } }
        public string Kzdm { get { return _Kzdm; } set { _Kzdm = value; this.NotifyPropertyChanged("Kzdm"); } }
        #endregion
    }
}
