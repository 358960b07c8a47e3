using Entities.PlatFormEntities;
using Entities;

namespace Entities.SC.PIMVerificationEntities
{
    /// <summary>
    /// 建立备案信息实体，用于存放新增时传递的值
    /// </summary>
    public class jlba_info : ParentClass
    {
        /// <summary>Column of another program version the verification screens (016) read and write.</summary>
        public string archive_status { get; set; }
        #region 以下是表字段信息
        //建立备案ID
        private string _jlba_ID;
        //命名用途：sb_ym
        //中文名称：上报月份
        //数据类型：NVARCHAR(50)
        private string _sb_ym;
        //命名用途：sb_no
        //中文名称：上报编号
        //数据类型：NVARCHAR(50)
        private string _sb_no;
        //命名用途：hgdjc_no
        //中文名称：环管信息登记表工艺编号
        //数据类型：NVARCHAR(50)
        private string _hgdjc_no;
        //命名用途：bicode_ID
        //中文名称：上报单位企业代码
        //数据类型：NVARCHAR(50)
        private string _bicode_ID;
        //命名用途：bicode
        //中文名称：上报单位企业代码
        //数据类型：NVARCHAR(50)
        private string _bicode;
        //命名用途：biname
        //中文名称：上报单位名称
        //数据类型：NVARCHAR(50)
        private string _biname;
        //命名用途：jhjk_amt
        //中文名称：季核减量
        //数据类型：decimal(18,4)
        private decimal _jhjk_amt;
        //命名用途：jhck_amt
        //中文名称：季核查量
        //数据类型：decimal(18,4)
        private decimal _jhck_amt;
        //命名用途：jhfpl
        //中文名称：季核减率
        //数据类型：decimal(18,4)
        private decimal _jhfpl;
        //命名用途：ba_year
        //中文名称：备案年度
        //数据类型：NVARCHAR(50)
        private string _ba_year;
        //命名用途：note
        //中文名称：备注
        //数据类型：NVARCHAR(50)
        private string _note;
        //命名用途：sb_flag
        //中文名称：上报标记
        //数据类型：NVARCHAR(50)
        private string _sb_flag;
        //命名用途：sh_flag
        //中文名称：审核标记
        //数据类型：NVARCHAR(50)
        private string _sh_flag;
        //命名用途：bsy
        //中文名称：办事员
        //数据类型：NVARCHAR(50)
        private string _bsy;
        //命名用途：rsv_str
        //中文名称：备用字符
        //数据类型：NVARCHAR(50)
        private string _rsv_str;
        //命名用途：flag
        //中文名称：有效标记
        //数据类型：NVARCHAR(50)
        private string _flag;
        //命名用途：UpdateTime
        //中文名称：操作时间
        //数据类型：DATETIME(8)
        private string _UpdateTime;
        #endregion

        #region 属性
        /// <summary>
        ///建立备案ID
        /// </summary>
        [Property("Key")]
        public string jlba_ID
        {
            get
            {
                // Marked as the key through the Property attribute; nothing in this class fills it
                // in, so it stays null until the caller assigns one, unlike the change-log entity,
                // which makes its own.
                return _jlba_ID;
            }
            set
            {
                // This setter alone raises no change notice, so a view bound to jlba_ID
                // keeps showing the old value after it is reassigned; every other property on this
                // class does notify.
                _jlba_ID = value;
            }
        }
        /// <summary>
        ///上报月份
        /// </summary>
        public string ReportMonth
        {
            get
            {
                return _sb_ym;
            }
            set
            {
                _sb_ym = value;
                // Bound views are told "sb_ym", the column name, not "ReportMonth"; a view bound
                // by the property name is not refreshed by this call, so keep the string in step
                // with whatever the bindings listen for.
                NotifyPropertyChanged("sb_ym");
            }
        }
        /// <summary>
        ///上报编号
        /// </summary>
        public string sb_no
        {
            get
            {
                return _sb_no;
            }
            set
            {
                _sb_no = value;
                NotifyPropertyChanged("sb_no");
            }
        }
        /// <summary>
        ///环管信息登记表工艺编号
        /// </summary>
        public string BatchNo
        {
            get
            {
                return _hgdjc_no;
            }
            set
            {
                _hgdjc_no = value;
                NotifyPropertyChanged("hgdjc_no");
            }
        }
        /// <summary>
        ///上报单位企业代码
        /// </summary>
        public string bicode_ID
        {
            get
            {
                return _bicode_ID;
            }
            set
            {
                _bicode_ID = value;
                // Both bicode_ID and bicode carry the same Chinese label; they are kept as two
                // separate fields with separate notices, and setting one never changes the other.
                NotifyPropertyChanged("bicode_ID");
            }
        }
        /// <summary>
        ///上报单位企业代码
        /// </summary>
        public string bicode
        {
            get
            {
                return _bicode;
            }
            set
            {
                _bicode = value;
                NotifyPropertyChanged("bicode");
            }
        }
        /// <summary>
        ///上报单位名称
        /// </summary>
        public string biname
        {
            get
            {
                return _biname;
            }
            set
            {
                _biname = value;
                NotifyPropertyChanged("biname");
            }
        }
        /// <summary>
        ///季核减量
        /// </summary>
        public decimal DebitAmount
        {
            get
            {
                return _jhjk_amt;
            }
            set
            {
                _jhjk_amt = value;
                // DebitAmount reports as "jhjk_amt" and CreditAmount as "jhck_amt"; swapping the
                // two strings would refresh the wrong column in a bound view while the stored
                // values stay correct.
                NotifyPropertyChanged("jhjk_amt");
            }
        }
        /// <summary>
        ///季核查量
        /// </summary>
        public decimal CreditAmount
        {
            get
            {
                return _jhck_amt;
            }
            set
            {
                _jhck_amt = value;
                NotifyPropertyChanged("jhck_amt");
            }
        }
        /// <summary>
        ///季核减率
        /// </summary>
        public decimal VoucherAmount
        {
            get
            {
                return _jhfpl;
            }
            set
            {
                _jhfpl = value;
                // The property is named VoucherAmount but holds the quarterly reduction rate, and
                // it announces itself as "jhfpl". No check limits the value to a range here, so
                // any decimal set is kept and reported as is.
                NotifyPropertyChanged("jhfpl");
            }
        }
        /// <summary>
        ///备案年度
        /// </summary>
        public string ba_year
        {
            get
            {
                return _ba_year;
            }
            set
            {
                _ba_year = value;
                NotifyPropertyChanged("ba_year");
            }
        }
        /// <summary>
        ///备注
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
        ///上报标记
        /// </summary>
        public string sb_flag
        {
            get
            {
                return _sb_flag;
            }
            set
            {
                _sb_flag = value;
                NotifyPropertyChanged("sb_flag");
            }
        }
        /// <summary>
        ///审核标记
        /// </summary>
        public string sh_flag
        {
            get
            {
                return _sh_flag;
            }
            set
            {
                _sh_flag = value;
                NotifyPropertyChanged("sh_flag");
            }
        }
        /// <summary>
        ///办事员
        /// </summary>
        public string BusinessCode
        {
            get
            {
                return _bsy;
            }
            set
            {
                _bsy = value;
                // BusinessCode holds the clerk field and reports as "bsy"; code that looks up the
                // change by the property name will not match.
                NotifyPropertyChanged("bsy");
            }
        }
        /// <summary>
        ///备用字符
        /// </summary>
        public string rsv_str
        {
            get
            {
                return _rsv_str;
            }
            set
            {
                _rsv_str = value;
                NotifyPropertyChanged("rsv_str");
            }
        }
        /// <summary>
        ///有效标记
        /// </summary>
        public string flag
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
                NotifyPropertyChanged("flag");
            }
        }
        /// <summary>
        ///操作时间
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return _UpdateTime;
            }
            set
            {
                // The operation time is held as a string rather than a DateTime, so no parsing or
                // format check happens here, and an empty or badly formed value is stored and
                // announced unchanged.
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public jlba_info()
        {
        }
        #endregion
        /// <summary>A copy of the row for an add dialog to start from (the verification screens' add with template).</summary>
        public jlba_info Clone()
        {
            return (jlba_info)MemberwiseClone();
        }
    }
}
