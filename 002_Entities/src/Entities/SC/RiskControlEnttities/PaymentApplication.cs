using System;

namespace Entities.SC.RiskControlEnttities
{
        /// <summary>
        /// 表名: 合同付款单
        /// </summary>
        public class PaymentApplication : ParentClass
       {
        #region 内部变量

        
        /// <summary>
        /// 字段: 付款单id
        /// </summary>        
        private string _gxht_fkd_id;
        /// <summary>
        /// 字段: 付款单编号
        /// </summary>        
        private string _gxht_fkd_no;
        /// <summary>
        /// 字段: 合同id
        /// </summary>        
        private string _gxht_id;
        /// <summary>
        /// 字段: 合同编号
        /// </summary>        
        private string _gxht_no;
        /// <summary>
        /// 字段: 合同名称
        /// </summary>        
        private string _ht_mc;
        /// <summary>
        /// 字段: 合同金额
        /// </summary>        
        private decimal _ht_je;
        /// <summary>
        /// 字段: 申请金额
        /// </summary>        
        private decimal _je;
        /// <summary>
        /// 字段: 供应商识别号
        /// </summary>        
        private string _nsrdj_no;
        /// <summary>
        /// 字段: 供应商名称
        /// </summary>        
        private string _nsrmc;
        /// <summary>
        /// 字段: 付款方式
        /// </summary>        
        private string _fkfs;
        /// <summary>
        /// 字段: 付款方式
        /// </summary>        
        private string _fkfs_mc;
        /// <summary>
        /// 字段: 付款对象
        /// </summary>        
        private string _fkdx;
        /// <summary>
        /// 字段: 开户行
        /// </summary>        
        private string _khh;
        /// <summary>
        /// 字段: 银行账号
        /// </summary>        
        private string _acc_no;
        /// <summary>
        /// 字段: 申请日期
        /// </summary>        
        private DateTime? _yfk_date;
        /// <summary>
        /// 字段: 申请人
        /// </summary>        
        private string _sqr;
        /// <summary>
        /// 字段: 申请时间
        /// </summary>        
        private DateTime? _sq_date;
        /// <summary>
        /// 字段: 审批人
        /// </summary>        
        private string _spr;
        /// <summary>
        /// 字段: 审批时间
        /// </summary>        
        private DateTime? _sp_date;
        /// <summary>
        /// 字段: 是否审批
        /// </summary>        
        private string _sp_flag;
        /// <summary>
        /// 字段: 审批意见
        /// </summary>        
        private string _spyj;
        /// <summary>
        /// 字段: 审批人
        /// </summary>        
        private string _fs_spr;
        /// <summary>
        /// 字段: 审批时间
        /// </summary>        
        private DateTime? _fs_sp_date;
        /// <summary>
        /// 字段: 是否通过
        /// </summary>        
        private string _fs_sp_flag;
        /// <summary>
        /// 字段: 审批意见
        /// </summary>        
        private string _fs_spyj;
        /// <summary>
        /// 字段: 确认人
        /// </summary>        
        private string _op_user;
        /// <summary>
        /// 字段: 确认时间
        /// </summary>        
        private DateTime? _op_date;
        /// <summary>
        /// 字段: 经办人
        /// </summary>        
        private string _tz_user;
        /// <summary>
        /// 字段: 经办时间
        /// </summary>        
        private DateTime? _tz_date;
        /// <summary>
        /// 字段: 备注信息
        /// </summary>        
        private string _note;
        /// <summary>
        /// 字段: 是否有效
        /// </summary>        
        private string _flag;
        /// <summary>
        /// 字段: 是否付款完成
        /// </summary>        
        private string _fk_flag;
        /// <summary>
        /// 字段: 财经人
        /// </summary>        
        private string _cjr;
        /// <summary>
        /// 字段: 财经日期
        /// </summary>        
        private DateTime? _cj_date;
        /// <summary>
        /// 字段: 付款申请单编号
        /// </summary>        
        private string _fp_dd_no;
        /// <summary>
        /// 字段: 凭证号
        /// </summary>        
        private string _pz_no;
        /// <summary>
        /// 字段: 附件名称
        /// </summary>        
        private string _fj_name;
        /// <summary>
        /// 字段: 有附件否
        /// </summary>        
        private bool _have_fj;
        #endregion
        #region 构造函数

       /// <summary>
       /// 缺省构造函数
       /// </summary>
       public PaymentApplication()
       {
       }

     

        #endregion
        #region 公共属性

         /// <summary>
        /// 字段: 付款单id
        /// </summary>
       [Property("Key")]
        public string PaymentApplicationId
        {
            // This is the key marked by the Property("Key") attribute. It starts as null on a new
            // instance, and no setter checks it for empty or duplicate values.
            get {return _gxht_fkd_id;}
            // The setter raises the change with the column name "gxht_fkd_id", not the property
            // name PaymentApplicationId. A listener that matches on the property name will not see
            // this change. Every setter in this class follows the same rule, so keep the raised
            // string equal to the column name when renaming a property.
            set{_gxht_fkd_id = value; NotifyPropertyChanged("gxht_fkd_id");}
        }
        /// <summary>
        /// 字段: 付款单编号
        /// </summary>
       
        public string PaymentApplicationNo
        {
            get {return _gxht_fkd_no;}
            // The setter notifies on every assignment, even when the new value equals the old one.
            // Repeated writes therefore reach listeners each time.
            set{_gxht_fkd_no = value; NotifyPropertyChanged("gxht_fkd_no");}
        }
        /// <summary>
        /// 字段: 合同id
        /// </summary>
       
        public string ContractId
        {
            get {return _gxht_id;}
            set{_gxht_id = value; NotifyPropertyChanged("gxht_id");}
        }
        /// <summary>
        /// 字段: 合同编号
        /// </summary>
       
        public string ContractNo
        {
            get {return _gxht_no;}
            set{_gxht_no = value; NotifyPropertyChanged("gxht_no");}
        }
        /// <summary>
        /// 字段: 合同名称
        /// </summary>
       
        public string ContractName
        {
            get {return _ht_mc;}
            set{_ht_mc = value; NotifyPropertyChanged("ht_mc");}
        }
        /// <summary>
        /// 字段: 合同金额
        /// </summary>
       
        public decimal ContractAmount
        {
            get {return _ht_je;}
            // A new instance holds 0 here because the field is a plain decimal. A zero amount
            // cannot be told apart from an amount that was never set.
            set{_ht_je = value; NotifyPropertyChanged("ht_je");}
        }
        /// <summary>
        /// 字段: 申请金额
        /// </summary>
       
        public decimal Amount
        {
            get {return _je;}
            // The setter does not compare this with ContractAmount and does not reject negatives.
            // For example, 1200 against a contract of 1000 is stored as given.
            set{_je = value; NotifyPropertyChanged("je");}
        }
        /// <summary>
        /// 字段: 供应商识别号
        /// </summary>
       
        public string TaxpayerRegistrationNo
        {
            get {return _nsrdj_no;}
            // The raised name "nsrdj_no" differs from the property name TaxpayerRegistrationNo.
            // Bindings must listen for the column name.
            set{_nsrdj_no = value; NotifyPropertyChanged("nsrdj_no");}
        }
        /// <summary>
        /// 字段: 供应商名称
        /// </summary>
       
        public string TaxpayerName
        {
            get {return _nsrmc;}
            set{_nsrmc = value; NotifyPropertyChanged("nsrmc");}
        }
        /// <summary>
        /// 字段: 付款方式
        /// </summary>
       
        public string PaymentMethod
        {
            get {return _fkfs;}
            set{_fkfs = value; NotifyPropertyChanged("fkfs");}
        }
        /// <summary>
        /// 字段: 付款方式
        /// </summary>
       
        public string PaymentMethodName
        {
            get {return _fkfs_mc;}
            // This holds the display name paired with the PaymentMethod code. Nothing keeps the
            // two in step, so set both when either changes.
            set{_fkfs_mc = value; NotifyPropertyChanged("fkfs_mc");}
        }
        /// <summary>
        /// 字段: 付款对象
        /// </summary>
       
        public string PaymentTarget
        {
            get {return _fkdx;}
            set{_fkdx = value; NotifyPropertyChanged("fkdx");}
        }
        /// <summary>
        /// 字段: 开户行
        /// </summary>
       
        public string BankName
        {
            get {return _khh;}
            set{_khh = value; NotifyPropertyChanged("khh");}
        }
        /// <summary>
        /// 字段: 银行账号
        /// </summary>
       
        public string AccountNo
        {
            get {return _acc_no;}
            // The account number is stored as a string, so leading zeros survive. No format check
            // is made here.
            set{_acc_no = value; NotifyPropertyChanged("acc_no");}
        }
        /// <summary>
        /// 字段: 申请日期
        /// </summary>
       
        public DateTime? yfk_date
        {
            get {return _yfk_date;}
            // For this property the raised name matches the property name "yfk_date", so bindings
            // by either name work. The value stays null until assigned.
            set{_yfk_date = value; NotifyPropertyChanged("yfk_date");}
        }
        /// <summary>
        /// 字段: 申请人
        /// </summary>
       
        public string Applicant
        {
            get {return _sqr;}
            set{_sqr = value; NotifyPropertyChanged("sqr");}
        }
        /// <summary>
        /// 字段: 申请时间
        /// </summary>
       
        public DateTime? sq_date
        {
            get {return _sq_date;}
            // The value is a nullable DateTime, and null means no application time has been
            // recorded. Setting it to null still raises the notification.
            set{_sq_date = value; NotifyPropertyChanged("sq_date");}
        }
        /// <summary>
        /// 字段: 审批人
        /// </summary>
       
        public string Approver
        {
            get {return _spr;}
            set{_spr = value; NotifyPropertyChanged("spr");}
        }
        /// <summary>
        /// 字段: 审批时间
        /// </summary>
       
        public DateTime? sp_date
        {
            get {return _sp_date;}
            set{_sp_date = value; NotifyPropertyChanged("sp_date");}
        }
        /// <summary>
        /// 字段: 是否审批
        /// </summary>
       
        public string sp_flag
        {
            get {return _sp_flag;}
            // This is the first-stage flag, stored as a string. The class sets no value for it and
            // does not tie it to Approver or sp_date.
            set{_sp_flag = value; NotifyPropertyChanged("sp_flag");}
        }
        /// <summary>
        /// 字段: 审批意见
        /// </summary>
       
        public string ApprovalOpinion
        {
            get {return _spyj;}
            // The raised name "spyj" belongs to the first approval stage. The second stage uses
            // "fs_spyj", so the two opinions notify separately.
            set{_spyj = value; NotifyPropertyChanged("spyj");}
        }
        /// <summary>
        /// 字段: 审批人
        /// </summary>
       
        public string SecondApprover
        {
            get {return _fs_spr;}
            // SecondApprover raises "fs_spr", while Approver raises "spr". The same person may
            // appear in both, since nothing compares them.
            set{_fs_spr = value; NotifyPropertyChanged("fs_spr");}
        }
        /// <summary>
        /// 字段: 审批时间
        /// </summary>
       
        public DateTime? fs_sp_date
        {
            get {return _fs_sp_date;}
            set{_fs_sp_date = value; NotifyPropertyChanged("fs_sp_date");}
        }
        /// <summary>
        /// 字段: 是否通过
        /// </summary>
       
        public string fs_sp_flag
        {
            get {return _fs_sp_flag;}
            // This is the second-stage flag, held apart from sp_flag. No code here makes the
            // second stage wait for the first.
            set{_fs_sp_flag = value; NotifyPropertyChanged("fs_sp_flag");}
        }
        /// <summary>
        /// 字段: 审批意见
        /// </summary>
       
        public string SecondApprovalOpinion
        {
            get {return _fs_spyj;}
            set{_fs_spyj = value; NotifyPropertyChanged("fs_spyj");}
        }
        /// <summary>
        /// 字段: 确认人
        /// </summary>
       
        public string op_user
        {
            get {return _op_user;}
            set{_op_user = value; NotifyPropertyChanged("op_user");}
        }
        /// <summary>
        /// 字段: 确认时间
        /// </summary>
       
        public DateTime? op_date
        {
            get {return _op_date;}
            set{_op_date = value; NotifyPropertyChanged("op_date");}
        }
        /// <summary>
        /// 字段: 经办人
        /// </summary>
       
        public string tz_user
        {
            get {return _tz_user;}
            set{_tz_user = value; NotifyPropertyChanged("tz_user");}
        }
        /// <summary>
        /// 字段: 经办时间
        /// </summary>
       
        public DateTime? tz_date
        {
            get {return _tz_date;}
            set{_tz_date = value; NotifyPropertyChanged("tz_date");}
        }
        /// <summary>
        /// 字段: 备注信息
        /// </summary>
       
        public string Note
        {
            get {return _note;}
            set{_note = value; NotifyPropertyChanged("note");}
        }
        /// <summary>
        /// 字段: 是否有效
        /// </summary>
       
        public string Flag
        {
            get {return _flag;}
            // The validity flag is a string with no fixed set of values in this class. Code that
            // reads it must handle null on a new instance.
            set{_flag = value; NotifyPropertyChanged("flag");}
        }
        /// <summary>
        /// 字段: 是否付款完成
        /// </summary>
       
        public string fk_flag
        {
            get {return _fk_flag;}
            // This holds the payment-complete flag, also as a string. It is set on its own, apart
            // from VoucherNo or cj_date.
            set{_fk_flag = value; NotifyPropertyChanged("fk_flag");}
        }
        /// <summary>
        /// 字段: 财经人
        /// </summary>
       
        public string Creator
        {
            get {return _cjr;}
            // The property is named Creator but stores the field raised as "cjr". Listeners must
            // use "cjr".
            set{_cjr = value; NotifyPropertyChanged("cjr");}
        }
        /// <summary>
        /// 字段: 财经日期
        /// </summary>
       
        public DateTime? cj_date
        {
            get {return _cj_date;}
            set{_cj_date = value; NotifyPropertyChanged("cj_date");}
        }
        /// <summary>
        /// 字段: 付款申请单编号
        /// </summary>
       
        public string InvoiceOrderNo
        {
            get {return _fp_dd_no;}
            // InvoiceOrderNo stores the field raised as "fp_dd_no". Bind on that name, not on the
            // property name.
            set{_fp_dd_no = value; NotifyPropertyChanged("fp_dd_no");}
        }
        /// <summary>
        /// 字段: 凭证号
        /// </summary>
       
        public string VoucherNo
        {
            get {return _pz_no;}
            set{_pz_no = value; NotifyPropertyChanged("pz_no");}
        }
        /// <summary>
        /// 字段: 附件名称
        /// </summary>
       
        public string fj_name
        {
            get {return _fj_name;}
            // The attachment name is kept apart from have_fj. Setting one does not change the
            // other.
            set{_fj_name = value; NotifyPropertyChanged("fj_name");}
        }
        /// <summary>
        /// 字段: 有附件否
        /// </summary>
       
        public bool have_fj
        {
            get {return _have_fj;}
            // This is a plain bool, so a new instance reads false. It stays false until a caller
            // sets it, whatever fj_name holds.
            set{_have_fj = value; NotifyPropertyChanged("have_fj");}
        }
        #endregion
    }
}
