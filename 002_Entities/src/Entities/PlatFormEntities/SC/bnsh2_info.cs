/*
 * Holds one record as settable properties, each backed by a private field, and reports every
 * assignment through NotifyPropertyChanged, a member not defined in this class. Setters store the
 * given value as is, with no validation, rounding or cross-field calculation. The notification is
 * raised after the field is written, so a listener that reads the property sees the new value.
 * Notified names are the field names without the underscore, such as "bnsh_ID" or "yb_amt", which
 * for many properties differ from the public property name.
 */
using System;

using System.Xml.Serialization;
using System.Data.Common;
using FrameworkElement;
using Config;

namespace Entities.PlatFormEntities.SC
{
    /// <summary>
    /// 实体类bnsh2_info 。
    /// </summary>
    public class bnsh2_info : ParentClass
    {
        /// <summary>
        /// The constructor assigns nothing, so all of these strings start as null rather than as
        /// empty strings.
        /// </summary>
        private string _bnsh_ID, _sb_ym, _sb_no, _bgd_no, _inv_no, _bicode_ID, _bicode, _biname, _sh_bicode_ID, _sh_bicode, _sh_biname, _bnsh_yycd, _bnsh_yy,_zm_type,_ht_no, _note, _sb_flag, _sh_flag, _bsy, _rsv_str, _flag, _UpdateTime;
        /// <summary>
        /// Decimal holds amounts and rates such as 0.1 exactly, and each starts at 0 until
        /// assigned.
        /// </summary>
        private decimal _yb_amt, _yb_hl, _rmb_amt, _ysh_yb_amt, _wsh_yb_amt, _wsh_bl;
        /// <summary>
        /// Non-nullable, so an unassigned jxs_date reads DateTime.MinValue rather than an empty
        /// value.
        /// </summary>
        private DateTime _jxs_date;
        /// <summary>
        /// Nullable, so htsh_date reads null until a date is assigned.
        /// </summary>
        private DateTime? _htsh_date;

        /// <summary>
        /// 主键
        /// </summary>
        [Property("Key")]
        public string RecordId
        {
            get { return _bnsh_ID; }
            // Raises the notification as "bnsh_ID", not "RecordId", so a listener filtering by
            // property name must use the field-style name.
            set { _bnsh_ID = value; this.NotifyPropertyChanged("bnsh_ID"); }
        }

        /// <summary>
        /// 申报月份
        /// </summary>
        public string SocialInsurancePeriod
        {
            get { return _sb_ym; }
            // The period is kept as free text, and no format is checked before it is stored.
            set {_sb_ym = value;this.NotifyPropertyChanged("sb_ym");}
        }

        /// <summary>
        /// 申报单编号
        /// </summary>
        public string SocialInsuranceNo
        {
            get { return _sb_no; }
            set {_sb_no = value;this.NotifyPropertyChanged("sb_no");}
        }

        /// <summary>
        /// 报关单编号
        /// </summary>
        public string ReceiptNo
        {
            get { return _bgd_no; }
            set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); }
        }

        /// <summary>
        /// 发票编号
        /// </summary>
        public string inv_no
        {
            get { return _inv_no; }
            set {_inv_no = value;this.NotifyPropertyChanged("inv_no");}
        }

        /// <summary>
        /// 结汇日期
        /// </summary>
        public DateTime jxs_date
        {
            get { return _jxs_date; }
            // Notifies on every assignment, even when the same date is set again, because there is
            // no equality check before raising.
            set {_jxs_date = value;this.NotifyPropertyChanged("jxs_date");}
        }

        /// <summary>
        /// 外币编码
        /// </summary>
        public string bicode_ID
        {
            get { return _bicode_ID; }
            set {_bicode_ID = value;this.NotifyPropertyChanged("bicode_ID");}
        }

        /// <summary>
        /// 外币代码
        /// </summary>
        public string bicode
        {
            get { return _bicode; }
            set {_bicode = value;this.NotifyPropertyChanged("bicode");}
        }

        /// <summary>
        /// 外币名称
        /// </summary>
        public string biname
        {
            get { return _biname; }
            set {_biname = value;this.NotifyPropertyChanged("biname");}
        }

        /// <summary>
        /// 原币金额(外币)
        /// </summary>
        public decimal MedicalInsuranceAmount
        {
            get { return _yb_amt; }
            // Stored without regard to MedicalInsuranceRate or AmountRmb, so changing it does not
            // update either.
            set {_yb_amt = value;this.NotifyPropertyChanged("yb_amt");}
        }

        /// <summary>
        /// 原币汇率
        /// </summary>
        public decimal MedicalInsuranceRate
        {
            get { return _yb_hl; }
            set {_yb_hl = value;this.NotifyPropertyChanged("yb_hl");}
        }

        /// <summary>
        /// 人民币金额(本币)
        /// </summary>
        public decimal AmountRmb
        {
            get { return _rmb_amt; }
            // Not derived from amount and rate: after setting an amount of 200 at a rate of 7,
            // AmountRmb still holds whatever was last assigned, and 1400 must be set here
            // explicitly.
            set {_rmb_amt = value;this.NotifyPropertyChanged("rmb_amt");}
        }

        /// <summary>
        /// 售汇币种编码
        /// </summary>
        public string sh_bicode_ID
        {
            get { return _sh_bicode_ID; }
            set {_sh_bicode_ID = value;this.NotifyPropertyChanged("sh_bicode_ID");}
        }

        /// <summary>
        /// 售汇币种代码
        /// </summary>
        public string sh_bicode
        {
            get { return _sh_bicode; }
            set {_sh_bicode = value;this.NotifyPropertyChanged("sh_bicode");}
        }

        /// <summary>
        /// 售汇币种名称
        /// </summary>
        public string sh_biname
        {
            get { return _sh_biname; }
            set {_sh_biname = value;this.NotifyPropertyChanged("sh_biname");}
        }

        /// <summary>
        /// 已售汇原币金额
        /// </summary>
        public decimal ReceivableMedicalAmount
        {
            get { return _ysh_yb_amt; }
            set {_ysh_yb_amt = value;this.NotifyPropertyChanged("ysh_yb_amt");}
        }

        /// <summary>
        /// 未售金额
        /// </summary>
        public decimal UnreceivedMedicalAmount
        {
            get { return _wsh_yb_amt; }
            // Kept independently of ReceivableMedicalAmount, so the class does not check that the
            // two add up to MedicalInsuranceAmount.
            set {_wsh_yb_amt = value;this.NotifyPropertyChanged("wsh_yb_amt");}
        }

        /// <summary>
        /// 未售比例
        /// </summary>
        public decimal UnreceivedRate
        {
            get { return _wsh_bl; }
            // Not computed from UnreceivedMedicalAmount, and no range such as 0 to 1 or 0 to 100
            // is enforced.
            set {_wsh_bl = value;this.NotifyPropertyChanged("wsh_bl");}
        }

        /// <summary>
        /// 备案银行机构代码
        /// </summary>
        public string OperatingSite
        {
            get { return _bnsh_yycd; }
            // Notifies as "bnsh_yycd", so a listener filtering on "OperatingSite" will not match
            // this event.
            set {_bnsh_yycd = value;this.NotifyPropertyChanged("bnsh_yycd");}
        }

        /// <summary>
        /// 备案银行机构名称
        /// </summary>
        public string OperatingBusiness
        {
            get { return _bnsh_yy; }
            set {_bnsh_yy = value;this.NotifyPropertyChanged("bnsh_yy");}
        }

        /// <summary>
        /// 期别
        /// </summary>
        public string zm_type
        {
            get { return _zm_type; }
            set { _zm_type = value; this.NotifyPropertyChanged("zm_type"); }
        }

        /// <summary>
        /// 合同售汇时间
        /// </summary>
        public DateTime? htsh_date
        {
            get { return _htsh_date; }
            // Assigning null is accepted and still raises the "htsh_date" notification.
            set { _htsh_date = value; this.NotifyPropertyChanged("htsh_date"); }
        }

        /// <summary>
        /// 买汇合同号
        /// </summary>
        public string ContractNo
        {
            get { return _ht_no; }
            set { _ht_no = value; this.NotifyPropertyChanged("ht_no"); }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return _note; }
            set {_note = value;this.NotifyPropertyChanged("note");}
        }

        /// <summary>
        /// 有效性
        /// </summary>
        public string sb_flag
        {
            get { return _sb_flag; }
            // sb_flag and sh_flag carry the same summary text but are separate fields with
            // separate notification names.
            set {_sb_flag = value;this.NotifyPropertyChanged("sb_flag");}
        }

        /// <summary>
        /// 有效性
        /// </summary>
        public string sh_flag
        {
            get { return _sh_flag; }
            set {_sh_flag = value;this.NotifyPropertyChanged("sh_flag");}
        }

        /// <summary>
        /// 备忘
        /// </summary>
        public string Memo
        {
            get { return _bsy; }
            set {_bsy = value;this.NotifyPropertyChanged("bsy");}
        }

        /// <summary>
        /// 历史保存数据
        /// </summary>
        public string rsv_str
        {
            get { return _rsv_str; }
            set {_rsv_str = value;this.NotifyPropertyChanged("rsv_str");}
        }

        /// <summary>
        /// 有效标志
        /// </summary>
        public string Status
        {
            get { return _flag; }
            // Notifies as "flag" rather than "Status".
            set {_flag = value;this.NotifyPropertyChanged("flag");}
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime
        {
            get { return _UpdateTime; }
            // Kept as a string, so no date parsing or format is applied to the update time.
            set {_UpdateTime = value;this.NotifyPropertyChanged("UpdateTime");}
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public bnsh2_info()
        {
        }
    }
}
