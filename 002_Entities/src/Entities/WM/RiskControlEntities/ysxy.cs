using System;

namespace Entities.WM.RiskControlEntities {
    /// <summary>
    /// Every setter stores the value and then raises a change notice, even when the new value
    /// equals the old one. Assigning the same value twice therefore raises two notices. Each notice
    /// carries the fixed string written in its setter, and for most properties that string is not
    /// the property's own name.
    /// </summary>
    public class ysxy : ParentClass {
        /// <summary>
        /// The Property("Key") attribute marks ysxy_id as the identifying field. Keep it on
        /// this property, and on only this one, when properties are reordered or renamed.
        /// </summary>
        [Property("Key")]
        public string ysxy_id {
            get {
                return _agreementId;
            }
            set {
                // The field is assigned before the notice is raised, so a handler that reads
                // ysxy_id back sees the new value. The same order holds in every setter below,
                // and swapping it would give handlers the stale value.
                _agreementId = value;
                // The string raised here is "ysxy_id", not "AgreementId". Any listener that
                // filters PropertyChanged by name has to match this string, so a rename must keep
                // it unchanged or those listeners stop refreshing.
                NotifyPropertyChanged("ysxy_id");
            }
        }

        private string _agreementId;

        public string gxht_id {
            get {
                return _contractId;
            }
            set {
                _contractId = value;
                // The notices "gxht_id" here and "gxht_no" on gxht_no share a prefix but belong
                // to different properties. Keep each string tied to its own setter.
                NotifyPropertyChanged("gxht_id");
            }
        }

        private string _contractId;

        public string hdxy_id {
            get {
                return _handlingAgreementId;
            }
            set {
                _handlingAgreementId = value;
                NotifyPropertyChanged("hdxy_id");
            }
        }

        private string _handlingAgreementId;

        public string xy_no {
            get {
                return _agreementNo;
            }
            set {
                _agreementNo = value;
                NotifyPropertyChanged("xy_no");
            }
        }

        private string _agreementNo;

        public string xy_mc {
            get {
                return _agreementName;
            }
            set {
                _agreementName = value;
                NotifyPropertyChanged("xy_mc");
            }
        }

        private string _agreementName;

        public string cyr {
            get {
                return _handler;
            }
            set {
                _handler = value;
                NotifyPropertyChanged("cyr");
            }
        }

        private string _handler;

        public string qdr {
            get {
                return _signatory;
            }
            set {
                _signatory = value;
                NotifyPropertyChanged("qdr");
            }
        }

        private string _signatory;

        /// <summary>
        /// Every date property in this class is nullable and starts as null, meaning "not set".
        /// Callers must check HasValue before reading Value, or an unset date throws.
        /// </summary>
        public System.Nullable<System.DateTime> qd_date {
            get {
                return _qd_date;
            }
            set {
                _qd_date = value;
                // This property and the other lower-case ones (st_date, end_date, sq_date,
                // cj_date, sp_date, sp_flag, op_user, op_date, tz_user, tz_date, note, flag) raise
                // their own exact names. They are the only ones where a name-based listener sees
                // the property name itself.
                NotifyPropertyChanged("qd_date");
            }
        }

        private System.Nullable<System.DateTime> _qd_date;

        public string lxr {
            get {
                return _contactPerson;
            }
            set {
                _contactPerson = value;
                NotifyPropertyChanged("lxr");
            }
        }

        private string _contactPerson;

        public string hwmc {
            get {
                return _goodsName;
            }
            set {
                _goodsName = value;
                NotifyPropertyChanged("hwmc");
            }
        }

        private string _goodsName;

        public string ysfs {
            get {
                return _repaymentMethod;
            }
            set {
                _repaymentMethod = value;
                NotifyPropertyChanged("ysfs");
            }
        }

        private string _repaymentMethod;

        /// <summary>
        /// ysfsname is stored separately from ysfs. Setting one never updates
        /// the other, so both must be assigned together to stay in step.
        /// </summary>
        public string ysfsname {
            get {
                return _repaymentMethodName;
            }
            set {
                _repaymentMethodName = value;
                NotifyPropertyChanged("ysfsname");
            }
        }

        private string _repaymentMethodName;

        public string mdd {
            get {
                return _destination;
            }
            set {
                _destination = value;
                NotifyPropertyChanged("mdd");
            }
        }

        private string _destination;

        /// <summary>
        /// yf is a non-nullable decimal, so an unset amount reads as 0 rather than null.
        /// Zero cannot be told apart from "not entered" through this property.
        /// </summary>
        public decimal yf {
            get {
                return _payableAmount;
            }
            set {
                _payableAmount = value;
                // The setter accepts any value, including negatives, and does no rounding.
                NotifyPropertyChanged("yf");
            }
        }

        private decimal _payableAmount;

        public System.Nullable<System.DateTime> st_date {
            get {
                return _st_date;
            }
            set {
                _st_date = value;
                NotifyPropertyChanged("st_date");
            }
        }

        private System.Nullable<System.DateTime> _st_date;

        /// <summary>
        /// No check ties end_date to st_date. Either one may be null, and end_date may be set
        /// earlier than st_date.
        /// </summary>
        public System.Nullable<System.DateTime> end_date {
            get {
                return _end_date;
            }
            set {
                _end_date = value;
                NotifyPropertyChanged("end_date");
            }
        }

        private System.Nullable<System.DateTime> _end_date;

        public string sqr {
            get {
                return _applicant;
            }
            set {
                _applicant = value;
                NotifyPropertyChanged("sqr");
            }
        }

        private string _applicant;

        public System.Nullable<System.DateTime> sq_date {
            get {
                return _sq_date;
            }
            set {
                _sq_date = value;
                NotifyPropertyChanged("sq_date");
            }
        }

        private System.Nullable<System.DateTime> _sq_date;

        public string cjr {
            get {
                return _negotiator;
            }
            set {
                _negotiator = value;
                NotifyPropertyChanged("cjr");
            }
        }

        private string _negotiator;

        public System.Nullable<System.DateTime> cj_date {
            get {
                return _cj_date;
            }
            set {
                _cj_date = value;
                NotifyPropertyChanged("cj_date");
            }
        }

        private System.Nullable<System.DateTime> _cj_date;

        public string spr {
            get {
                return _approver;
            }
            set {
                _approver = value;
                NotifyPropertyChanged("spr");
            }
        }

        private string _approver;

        public System.Nullable<System.DateTime> sp_date {
            get {
                return _sp_date;
            }
            set {
                _sp_date = value;
                NotifyPropertyChanged("sp_date");
            }
        }

        private System.Nullable<System.DateTime> _sp_date;

        public string spyj {
            get {
                return _approvalOpinion;
            }
            set {
                _approvalOpinion = value;
                NotifyPropertyChanged("spyj");
            }
        }

        private string _approvalOpinion;

        /// <summary>
        /// sp_flag and flag are free strings, and the setters accept any text, including null or
        /// empty.
        /// </summary>
        public string sp_flag {
            get {
                return _sp_flag;
            }
            set {
                _sp_flag = value;
                NotifyPropertyChanged("sp_flag");
            }
        }

        private string _sp_flag;

        public string op_user {
            get {
                return _op_user;
            }
            set {
                _op_user = value;
                NotifyPropertyChanged("op_user");
            }
        }

        private string _op_user;

        public System.Nullable<System.DateTime> op_date {
            get {
                return _op_date;
            }
            set {
                _op_date = value;
                NotifyPropertyChanged("op_date");
            }
        }

        private System.Nullable<System.DateTime> _op_date;

        public string tz_user {
            get {
                return _tz_user;
            }
            set {
                _tz_user = value;
                NotifyPropertyChanged("tz_user");
            }
        }

        private string _tz_user;

        public System.Nullable<System.DateTime> tz_date {
            get {
                return _tz_date;
            }
            set {
                _tz_date = value;
                NotifyPropertyChanged("tz_date");
            }
        }

        private System.Nullable<System.DateTime> _tz_date;

        public string note {
            get {
                return _note;
            }
            set {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }

        private string _note;

        public string flag {
            get {
                return _flag;
            }
            set {
                _flag = value;
                NotifyPropertyChanged("flag");
            }
        }

        private string _flag;

        public string ht_mc {
            get {
                return _contractName;
            }
            set {
                _contractName = value;
                NotifyPropertyChanged("ht_mc");
            }
        }

        private string _contractName;

        public string ht_mc_wl {
            get {
                return _contractMaterialName;
            }
            set {
                _contractMaterialName = value;
                // "ht_mc_wl" differs from ht_mc's "ht_mc" only by its suffix. Both strings
                // must stay distinct, or a listener for one would refresh on the other.
                NotifyPropertyChanged("ht_mc_wl");
            }
        }

        private string _contractMaterialName;

        public string gxht_no {
            get {
                return _contractNo;
            }
            set {
                _contractNo = value;
                NotifyPropertyChanged("gxht_no");
            }
        }

        private string _contractNo;

        public string khh {
            get {
                return _customerNo;
            }
            set {
                _customerNo = value;
                NotifyPropertyChanged("khh");
            }
        }

        private string _customerNo;

        public string acc_no {
            get {
                return _accountNo;
            }
            set {
                _accountNo = value;
                // acc_no and khh are stored as plain strings with no format check.
                // Leading zeros and spacing are kept exactly as assigned.
                NotifyPropertyChanged("acc_no");
            }
        }

        private string _accountNo;

        public string hd_mc {
            get {
                return _handlingAgreementName;
            }
            set {
                _handlingAgreementName = value;
                NotifyPropertyChanged("hd_mc");
            }
        }

        private string _handlingAgreementName;

        public string nsrdj_no {
            get {
                return _taxpayerRegistrationNo;
            }
            set {
                _taxpayerRegistrationNo = value;
                NotifyPropertyChanged("nsrdj_no");
            }
        }

        private string _taxpayerRegistrationNo;

        public string xmht_id {
            get {
                return _projectContractId;
            }
            set {
                _projectContractId = value;
                NotifyPropertyChanged("xmht_id");
            }
        }

        private string _projectContractId;

        public string xmht_no {
            get {
                return _projectContractNo;
            }
            set {
                _projectContractNo = value;
                NotifyPropertyChanged("xmht_no");
            }
        }

        private string _projectContractNo;

        public string xmht_mc {
            get {
                return _projectContractName;
            }
            set {
                _projectContractName = value;
                NotifyPropertyChanged("xmht_mc");
            }
        }

        private string _projectContractName;

        public string hdxy_no {
            get {
                return _handlingAgreementNo;
            }
            set {
                _handlingAgreementNo = value;
                NotifyPropertyChanged("hdxy_no");
            }
        }

        private string _handlingAgreementNo;

        public string hdxy_mc {
            get {
                return _handlingAgreementContractName;
            }
            set {
                _handlingAgreementContractName = value;
                // hdxy_mc raises "hdxy_mc", while hd_mc
                // raises "hd_mc". These are two separate properties with similar meanings, and
                // changing one does not notify listeners of the other.
                NotifyPropertyChanged("hdxy_mc");
            }
        }

        private string _handlingAgreementContractName;

        /// <summary>
        /// syje also defaults to 0 and is set independently. Nothing here keeps it
        /// consistent with yf, so whichever code assigns one must assign the other.
        /// </summary>
        public decimal syje {
            get {
                return _balanceAmount;
            }
            set {
                _balanceAmount = value;
                NotifyPropertyChanged("syje");
            }
        }

        private decimal _balanceAmount;

    }
}
