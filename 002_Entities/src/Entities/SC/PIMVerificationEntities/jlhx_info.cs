/*
 * A plain data entity that derives from ParentClass and holds one verification record as private
 * backing fields, each exposed through a get/set property that neither validates nor converts the
 * value. Callers fill or read the record only through these properties. VerificationId is the one
 * member tagged with Property("Key"). The type has no methods of its own, so it needs no order of
 * calls and keeps no state beyond the field values.
 */
namespace Entities.SC.PIMVerificationEntities
{
    /// <summary>
    /// Several property names differ from the fields behind them: VerificationId reads and writes
    /// _jlhx_ID, and BaseAmount reads and writes _jhfpl. Look up a property's backing field before
    /// mapping it to a stored column.
    /// </summary>
    public class jlhx_info : ParentClass
    {
        /// <summary>
        /// Backing value for VerificationId, the property marked with Property("Key").
        /// </summary>
        private string _jlhx_ID;
        /// <summary>
        /// Year-month values are kept as raw strings, so nothing here enforces a pattern or range.
        /// An entry such as "2020-1" is stored exactly as given.
        /// </summary>
        private string _sb_ym;
        private string _sb_no;
        private string _hgdjc_no;
        private string _fpl_year;
        /// <summary>
        /// Amount and rate fields are decimals, so a record built without setting them reads back
        /// 0, not null. A zero from these properties can therefore mean either "not set" or a real
        /// zero value.
        /// </summary>
        private decimal _jhfpl;
        private decimal _dzsq_amt;
        private decimal _rmb_amt;
        private decimal _sjfpl;
        private decimal _tzmdtdje;
        private decimal _tzbmzdkdje;
        /// <summary>
        /// String fields default to null until assigned. Code reading them, for example the status
        /// flags, must allow for null as well as empty text.
        /// </summary>
        private string _note;
        private string _sb_flag;
        private string _sh_flag;
        private string _rsv_str;
        private string _flag;
        private string _AddUserID;
        /// <summary>
        /// AddTime and UpdateTime are stored as strings, not DateTime, so no parsing happens.
        /// Ordering or comparing them as text only matches time order if every writer uses the same
        /// fixed-width format.
        /// </summary>
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;
        private string _sy_flag;
        private string _sy_ym;
        /// <summary>
        /// 主键ID
        /// </summary>
        [Property("Key")]
        public string VerificationId
        {
            get { return _jlhx_ID; }
            // The setter assigns directly, so a null, empty or duplicate key is accepted without
            // complaint at this level.
            set { _jlhx_ID = value;  }
        }
        /// <summary>
        /// 申报年月(2020-01)
        /// </summary>
        public string SocialInsuranceYearMonth
        {
            get { return _sb_ym; }
            set { _sb_ym = value;  }
        }
        /// <summary>
        /// 报关单号
        /// </summary>
        public string SocialInsuranceNo
        {
            get { return _sb_no; }
            set { _sb_no = value;  }
        }
        /// <summary>
        /// 核固维内部编号		
        /// </summary>
        public string HousingFundNo
        {
            get { return _hgdjc_no; }
            set { _hgdjc_no = value;  }
        }
        /// <summary>
        /// 法批文年度
        /// </summary>
        public string fpl_year
        {
            get { return _fpl_year; }
            set { _fpl_year = value;  }
        }
        /// <summary>
        /// 法批文费率
        /// </summary>
        public decimal BaseAmount
        {
            get { return _jhfpl; }
            set { _jhfpl = value;  }
        }
        /// <summary>
        /// ￥待折算申请金额
        /// </summary>
        public decimal ArrearsAmount
        {
            get { return _dzsq_amt; }
            set { _dzsq_amt = value;  }
        }
        /// <summary>
        /// ￥折算人民币
        /// </summary>
        public decimal RmbAmount
        {
            get { return _rmb_amt; }
            set { _rmb_amt = value;  }
        }
        /// <summary>
        /// 实际费率
        /// </summary>
        public decimal ActualBaseAmount
        {
            get { return _sjfpl; }
            set { _sjfpl = value;  }
        }
        /// <summary>
        /// ￥调整后MD
        /// </summary>
        public decimal AdjustAmount
        {
            get { return _tzmdtdje; }
            set { _tzmdtdje = value;  }
        }
        /// <summary>
        /// ￥调整部门账上扣账金额
        /// </summary>
        public decimal AdjustBaseAmount
        {
            get { return _tzbmzdkdje; }
            set { _tzbmzdkdje = value;  }
        }
        /// <summary>
        /// Free-text note with no length or content limit imposed by the entity.
        /// </summary>
        public string note
        {
            get { return _note; }
            set { _note = value;  }
        }
        /// <summary>
        /// 申报状态
        /// </summary>
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value;  }
        }
        /// <summary>
        /// 审核状态
        /// </summary>
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value;  }
        }
        /// <summary>
        /// 核销状态
        /// </summary>
        public string rsv_str
        {
            get { return _rsv_str; }
            set { _rsv_str = value;  }
        }
        /// <summary>
        /// 状态标志
        /// </summary>
        public string flag
        {
            get { return _flag; }
            set { _flag = value;  }
        }
        /// <summary>
        /// 录入人ID
        /// </summary>
        public string AddUserID
        {
            get { return _AddUserID; }
            set { _AddUserID = value;  }
        }
        /// <summary>
        /// 录入时间
        /// </summary>
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value;  }
        }
        /// <summary>
        /// 修改人ID
        /// </summary>
        public string UpdateUserID
        {
            get { return _UpdateUserID; }
            set { _UpdateUserID = value;  }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value;  }
        }
        /// <summary>
        /// 核销状态
        /// </summary>
        public string sy_flag
        {
            get { return _sy_flag; }
            set { _sy_flag = value;  }
        }
        /// <summary>
        /// 被核销记账时所属月份
        /// </summary>
        public string UnemploymentYearMonth
        {
            // UnemploymentYearMonth is backed by _sy_ym. Like the other year-month values, it is
            // kept as an unchecked string.
            get { return _sy_ym; }
            set { _sy_ym = value;  }
        }
    }
}
