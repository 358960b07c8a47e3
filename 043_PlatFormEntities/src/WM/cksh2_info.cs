/*
 * Holds one record's values (identifiers, batch and document numbers, dates, amounts, rates,
 * parties and flags) as a plain data object derived from ParentClass. Each value sits in a private
 * field behind a public property whose getter returns the field and whose setter overwrites it, so
 * data enters only by property assignment and leaves only through the getters. The class does no
 * validation, conversion or cross-field calculation, and no property reads another. Properties can
 * therefore be set in any order, and a new instance starts with every field at its type's default.
 */
using System;
using Entities;

namespace Entities.PlatFormEntities.WM
{
    ///<summary>
    ///V_SELL_INFO_1
    ///实体类 cksh2_info
    ///</summary> 
    public class cksh2_info : ParentClass
    {
        #region 自定义变量

        //基本变量
        private string _cksh_ID;
        /// <summary>
        /// Year-month and batch are kept as free text, so nothing here checks their format or keeps
        /// the two consistent with jxs_date.
        /// </summary>
        private string _sb_ym;
        private string _sb_pc;
        private string _sb_no;
        private string _inv_no;
        private string _bgd_no;
        /// <summary>
        /// DateTime is a non-nullable value type, so until a caller assigns it this field holds
        /// DateTime.MinValue. That sentinel is the only way this class can express "no date".
        /// </summary>
        private DateTime _jxs_date;
        /// <summary>
        /// The ID, code and name of the same party are three independent fields, so changing
        /// bicode_ID does not refresh bicode or biname; callers must set all three together to keep
        /// them matching.
        /// </summary>
        private string _bicode_ID;
        private string _bicode;
        private string _biname;
        /// <summary>
        /// Decimal fields default to 0, so an unset amount or rate cannot be told apart from a real
        /// zero.
        /// </summary>
        private decimal _yb_amt;
        private decimal _yb_hl;
        private decimal _rmb_amt;
        private string _srpz_no;
        /// <summary>
        /// Like jxs_date, this defaults to DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _sh_date;
        private string _jhfscode_ID;
        private string _jhfscode;
        private string _jhfsname;
        private string _bkcode;
        private string _busicode;
        /// <summary>
        /// This second ID, code and name triple is independent of the bicode triple above; nothing
        /// links or compares them.
        /// </summary>
        private string _sh_bicode_ID;
        private string _sh_bicode;
        private string _sh_biname;
        /// <summary>
        /// These three receipt-side values are separate from the yb_amt, yb_hl and rmb_amt group,
        /// and no code here reconciles the two groups.
        /// </summary>
        private decimal _sh_yb_amt;
        private decimal _sh_yb_hl;
        private decimal _sh_rmb_amt;
        private string _fh_user;
        private string _fh_addr;
        private string _fjksfh_yy;
        private string _fjkdfh_yy;
        private string _note;
        /// <summary>
        /// The flags are plain strings with no set of allowed values enforced here; null, empty or
        /// any text is accepted.
        /// </summary>
        private string _sb_flag;
        private string _sh_flag;
        private string _bsy;
        private string _rsv_str;
        private string _flag;
        /// <summary>
        /// The last-update time is a string rather than a DateTime, so no parsing happens and its
        /// format is whatever the caller supplies.
        /// </summary>
        private string _UpdateTime;
        #endregion

        #region 构造函数
        /// <summary>
        /// The constructor sets nothing, so strings start as null, decimals as 0 and dates as
        /// DateTime.MinValue.
        /// </summary>
        public cksh2_info() { }
        #endregion

        #region Model
        ///<summary>
        ///记录ID
        ///</summary> 
        public string cksh_ID
        {
            get { return _cksh_ID; }
            // The setter stores the value as given, with no trimming, length check or null check;
            // the same holds for every setter in the class.
            set
            {
                _cksh_ID = value;
            }
        }
        ///<summary>
        ///申报年月
        ///</summary> 
        public string sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
            }
        }
        ///<summary>
        ///申报批次
        ///</summary> 
        public string sb_pc
        {
            get { return _sb_pc; }
            set
            {
                _sb_pc = value;
            }
        }
        ///<summary>
        ///申报网站提交时提供的编号
        ///</summary> 
        public string sb_no
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
            }
        }
        ///<summary>
        ///请求表号/反馈单证号
        ///</summary> 
        public string inv_no
        {
            get { return _inv_no; }
            set
            {
                _inv_no = value;
            }
        }
        ///<summary>
        ///报关单号
        ///</summary> 
        public string bgd_no
        {
            get { return _bgd_no; }
            set
            {
                _bgd_no = value;
            }
        }
        ///<summary>
        ///申报日期
        ///</summary> 
        public DateTime jxs_date
        {
            get { return _jxs_date; }
            set
            {
                _jxs_date = value;
            }
        }
        ///<summary>
        ///供应商ID
        ///</summary> 
        public string bicode_ID
        {
            get { return _bicode_ID; }
            set
            {
                _bicode_ID = value;
            }
        }
        ///<summary>
        ///供应商代码
        ///</summary> 
        public string bicode
        {
            get { return _bicode; }
            set
            {
                _bicode = value;
            }
        }
        ///<summary>
        ///供应商
        ///</summary> 
        public string biname
        {
            get { return _biname; }
            set
            {
                _biname = value;
            }
        }
        ///<summary>
        ///货款原币
        ///</summary> 
        public decimal yb_amt
        {
            get { return _yb_amt; }
            set
            {
                // Setting this amount does not touch rmb_amt. For example, setting yb_amt to 100
                // and yb_hl to 6.5 leaves rmb_amt at 0 until a caller assigns it.
                _yb_amt = value;
            }
        }
        ///<summary>
        ///货款汇率
        ///</summary> 
        public decimal yb_hl
        {
            get { return _yb_hl; }
            set
            {
                // A rate of 0 or a negative rate is accepted unchanged, since nothing here checks
                // the range.
                _yb_hl = value;
            }
        }
        ///<summary>
        ///货款RMB
        ///</summary> 
        public decimal rmb_amt
        {
            get { return _rmb_amt; }
            set
            {
                // This value is stored, not computed from yb_amt and yb_hl, so it can disagree
                // with them if callers set them inconsistently.
                _rmb_amt = value;
            }
        }
        ///<summary>
        ///收入凭证号
        ///</summary> 
        public string srpz_no
        {
            get { return _srpz_no; }
            set
            {
                _srpz_no = value;
            }
        }
        ///<summary>
        ///收货日期
        ///</summary> 
        public DateTime sh_date
        {
            get { return _sh_date; }
            set
            {
                // Assigning the receipt date has no effect on jxs_date or on any flag.
                _sh_date = value;
            }
        }
        ///<summary>
        ///服务性质ID
        ///</summary> 
        public string jhfscode_ID
        {
            get { return _jhfscode_ID; }
            set
            {
                _jhfscode_ID = value;
            }
        }
        ///<summary>
        ///服务性质代码
        ///</summary> 
        public string jhfscode
        {
            get { return _jhfscode; }
            set
            {
                _jhfscode = value;
            }
        }
        ///<summary>
        ///服务性质
        ///</summary> 
        public string jhfsname
        {
            get { return _jhfsname; }
            set
            {
                _jhfsname = value;
            }
        }
        ///<summary>
        ///备案账册号
        ///</summary> 
        public string bkcode
        {
            get { return _bkcode; }
            set
            {
                _bkcode = value;
            }
        }
        ///<summary>
        ///操作流程ID
        ///</summary> 
        public string busicode
        {
            get { return _busicode; }
            set
            {
                _busicode = value;
            }
        }
        ///<summary>
        ///收货方ID
        ///</summary> 
        public string sh_bicode_ID
        {
            get { return _sh_bicode_ID; }
            set
            {
                _sh_bicode_ID = value;
            }
        }
        ///<summary>
        ///收货方代码
        ///</summary> 
        public string sh_bicode
        {
            get { return _sh_bicode; }
            set
            {
                _sh_bicode = value;
            }
        }
        ///<summary>
        ///收货方
        ///</summary> 
        public string sh_biname
        {
            get { return _sh_biname; }
            set
            {
                _sh_biname = value;
            }
        }
        ///<summary>
        ///收款原币
        ///</summary> 
        public decimal sh_yb_amt
        {
            get { return _sh_yb_amt; }
            set
            {
                // Setting this amount does not recompute sh_rmb_amt; each of the three receipt
                // values is written on its own.
                _sh_yb_amt = value;
            }
        }
        ///<summary>
        ///收款汇率
        ///</summary> 
        public decimal sh_yb_hl
        {
            get { return _sh_yb_hl; }
            set
            {
                _sh_yb_hl = value;
            }
        }
        ///<summary>
        ///收款RMB
        ///</summary> 
        public decimal sh_rmb_amt
        {
            get { return _sh_rmb_amt; }
            set
            {
                // The stored value is returned exactly as assigned, with no rounding applied.
                _sh_rmb_amt = value;
            }
        }
        ///<summary>
        ///付汇用户
        ///</summary> 
        public string fh_user
        {
            get { return _fh_user; }
            set
            {
                _fh_user = value;
            }
        }
        ///<summary>
        ///付汇单位地址
        ///</summary> 
        public string fh_addr
        {
            get { return _fh_addr; }
            set
            {
                _fh_addr = value;
            }
        }
        ///<summary>
        ///付境内收方汇原因
        ///</summary> 
        public string fjksfh_yy
        {
            get { return _fjksfh_yy; }
            set
            {
                _fjksfh_yy = value;
            }
        }
        ///<summary>
        ///付境内付方汇原因
        ///</summary> 
        public string fjkdfh_yy
        {
            get { return _fjkdfh_yy; }
            set
            {
                _fjkdfh_yy = value;
            }
        }
        ///<summary>
        ///备注
        ///</summary> 
        public string note
        {
            get { return _note; }
            set
            {
                _note = value;
            }
        }
        ///<summary>
        ///申报标志
        ///</summary> 
        public string sb_flag
        {
            get { return _sb_flag; }
            // The one-line setter behaves the same as the multi-line setters elsewhere and simply
            // overwrites the field.
            set { _sb_flag = value; }
        }
        ///<summary>
        ///审核标志
        ///</summary> 
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; }
        }
        ///<summary>
        ///保税油采购标志
        ///</summary> 
        public string bsy
        {
            get { return _bsy; }
            set
            {
                // Any string is accepted for this flag, including null.
                _bsy = value;
            }
        }
        ///<summary>
        ///备用
        ///</summary> 
        public string rsv_str
        {
            get { return _rsv_str; }
            set
            {
                _rsv_str = value;
            }
        }
        ///<summary>
        ///标记
        ///</summary> 
        public string flag
        {
            get { return _flag; }
            // Like the other flags, this holds caller-defined text with no meaning enforced by the
            // class.
            set { _flag = value; }
        }
        ///<summary>
        ///最后更新时间
        ///</summary> 
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                // No timestamp is generated here, so UpdateTime stays null unless a caller sets
                // it.
                _UpdateTime = value;
            }
        }
        #endregion
    }
}
