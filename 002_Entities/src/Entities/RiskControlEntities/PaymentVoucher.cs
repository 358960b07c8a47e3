/*
 * Holds one payment voucher record as a flat set of values, each kept in a private field behind a
 * public property. Every setter stores the new value first and then calls NotifyPropertyChanged
 * from the base type, passing the property's own name as a literal string, so the field already
 * holds the new value when that call runs. VoucherId is the only member carrying the Property
 * attribute with "Key". No setter checks, trims or converts its input, and the properties can be
 * assigned in any order.
 */
using System;

namespace Entities.RiskControlEntities
{
    /// <summary>
    /// Adds no constructor and no logic beyond storing values and raising change notices, so
    /// strings start as null, nullable dates as null and Amount as zero until something assigns
    /// them.
    /// </summary>
    public class PaymentVoucher : ParentClass
    {
        private string _ysxy_fkd_id;
        /// <summary>
        /// This attribute marks VoucherId alone with "Key"; any code that looks this attribute up
        /// on the type will find only this property.
        /// </summary>
        [Property("Key")]
       public string VoucherId
       {
           get { return _ysxy_fkd_id; }
           set 
           {
                // The field is written before the notice is raised, so anything reacting to
                // "VoucherId" reads the updated value; swapping the two statements would expose
                // the old one.
                _ysxy_fkd_id = value; NotifyPropertyChanged("VoucherId"); 
           }
       }

        private string _cjr;
       public string CreatedBy
       {
           get { return _cjr; }
           set { _cjr = value; NotifyPropertyChanged("CreatedBy"); }
       }

        /// <summary>
        /// Every date on this entity is DateTime?, so null stands for a date that was never set,
        /// unlike the non-nullable Amount.
        /// </summary>
        private DateTime? _cj_date;
       /// <summary>
       /// Some property names match their field names minus the leading underscore; the string
       /// passed to NotifyPropertyChanged is the exact property name, so renaming a property means
       /// changing this literal too.
       /// </summary>
       public DateTime? cj_date
       {
           get { return _cj_date; }
           set { _cj_date = value; NotifyPropertyChanged("cj_date"); }
       }

        private string _ysxy_id;
       public string SourceId
       {
           get { return _ysxy_id; }
           set { _ysxy_id = value; NotifyPropertyChanged("SourceId"); }
       }

        private string _xy_no;
       public string AgreementNo
       {
           get { return _xy_no; }
           set { _xy_no = value; NotifyPropertyChanged("AgreementNo"); }
       }

        private string _xy_mc;
       public string AgreementName
       {
           get { return _xy_mc; }
           set { _xy_mc = value; NotifyPropertyChanged("AgreementName"); }
       }

        /// <summary>
        /// Amount is a non-nullable decimal, so an amount never assigned reads as 0 and cannot be
        /// told apart from an explicit zero.
        /// </summary>
        private decimal _je;
       public decimal Amount
       {
           get { return _je; }
           // The notice fires on every assignment, including one that sets the same value again,
           // since the setter does not compare old and new.
           set { _je = value; NotifyPropertyChanged("Amount"); }
       }

        private string _hdxy_id;
       public string ContractId
       {
           get { return _hdxy_id; }
           set { _hdxy_id = value; NotifyPropertyChanged("ContractId"); }
       }

        private string _nsrdj_no;
       public string TaxpayerNo
       {
           get { return _nsrdj_no; }
           set { _nsrdj_no = value; NotifyPropertyChanged("TaxpayerNo"); }
       }

        private string _hd_mc;
       public string ContractName
       {
           get { return _hd_mc; }
           set { _hd_mc = value; NotifyPropertyChanged("ContractName"); }
       }

        private string _gxht_id;
       public string RelatedContractId
       {
           get { return _gxht_id; }
           set { _gxht_id = value; NotifyPropertyChanged("RelatedContractId"); }
       }

        private string _gxht_no;
       public string RelatedContractNo
       {
           get { return _gxht_no; }
           set { _gxht_no = value; NotifyPropertyChanged("RelatedContractNo"); }
       }

        private string _ht_mc;
       public string ContractTitle
       {
           get { return _ht_mc; }
           set { _ht_mc = value; NotifyPropertyChanged("ContractTitle"); }
       }

        private string _xmht_id;
       public string ProjectContractId
       {
           get { return _xmht_id; }
           set { _xmht_id = value; NotifyPropertyChanged("ProjectContractId"); }
       }

        private string _xmht_no;
       public string ProjectContractNo
       {
           get { return _xmht_no; }
           set { _xmht_no = value; NotifyPropertyChanged("ProjectContractNo"); }
       }

        private string _ht_mc2;
       public string ContractTitleSecondary
       {
           get { return _ht_mc2; }
           set { _ht_mc2 = value; NotifyPropertyChanged("ContractTitleSecondary"); }
       }

        private string _fkfs;
       public string PaymentMethod
       {
           get { return _fkfs; }
           set { _fkfs = value; NotifyPropertyChanged("PaymentMethod"); }
       }

        private string _fkfs_mc;
       public string PaymentMethodName
       {
           get { return _fkfs_mc; }
           set { _fkfs_mc = value; NotifyPropertyChanged("PaymentMethodName"); }
       }

        private string _khh;
       public string BankName
       {
           get { return _khh; }
           set { _khh = value; NotifyPropertyChanged("BankName"); }
       }

        private string _acc_no;
       public string AccountNo
       {
           get { return _acc_no; }
           set { _acc_no = value; NotifyPropertyChanged("AccountNo"); }
       }

        private DateTime? _yfk_date;
       public DateTime? yfk_date
       {
           get { return _yfk_date; }
           set { _yfk_date = value; NotifyPropertyChanged("yfk_date"); }
       }

        private string _note;
       public string Note
       {
           get { return _note; }
           set { _note = value; NotifyPropertyChanged("Note"); }
       }

        private string _spr;
       public string Approver
       {
           get { return _spr; }
           set { _spr = value; NotifyPropertyChanged("Approver"); }
       }

        private DateTime? _sp_date;
       public DateTime? sp_date
       {
           get { return _sp_date; }
           set { _sp_date = value; NotifyPropertyChanged("sp_date"); }
       }

        /// <summary>
        /// This flag is a plain string with no allowed set of values enforced here; any text, empty
        /// or null, is stored as given.
        /// </summary>
        private string _sp_flag;
       public string sp_flag
       {
           get { return _sp_flag; }
           set { _sp_flag = value; NotifyPropertyChanged("sp_flag"); }
       }

        private string _spyj;
       public string ApprovalOpinion
       {
           get { return _spyj; }
           set { _spyj = value; NotifyPropertyChanged("ApprovalOpinion"); }
       }

        private string _fs_spr;
       public string SubmitApprover
       {
           get { return _fs_spr; }
           set { _fs_spr = value; NotifyPropertyChanged("SubmitApprover"); }
       }

        private DateTime? _fs_sp_date;
       public DateTime? fs_sp_date
       {
           get { return _fs_sp_date; }
           set { _fs_sp_date = value; NotifyPropertyChanged("fs_sp_date"); }
       }

        private string _fs_sp_flag;
       public string fs_sp_flag
       {
           get { return _fs_sp_flag; }
           set { _fs_sp_flag = value; NotifyPropertyChanged("fs_sp_flag"); }
       }

        private string _fs_spyj;
       public string SubmitApprovalOpinion
       {
           get { return _fs_spyj; }
           set { _fs_spyj = value; NotifyPropertyChanged("SubmitApprovalOpinion"); }
       }

        /// <summary>
        /// Status is backed by the field _flag; the property name and field name differ, and the
        /// notice uses "Status".
        /// </summary>
        private string _flag;
       public string Status
       {
           get { return _flag; }
           set { _flag = value; NotifyPropertyChanged("Status"); }
       }

        private string _op_user;
       public string op_user
       {
           get { return _op_user; }
           set { _op_user = value; NotifyPropertyChanged("op_user"); }
       }

        private DateTime? _op_date;
       public DateTime? op_date
       {
           get { return _op_date; }
           set { _op_date = value; NotifyPropertyChanged("op_date"); }
       }

        private string _tz_user;
       public string tz_user
       {
           get { return _tz_user; }
           set { _tz_user = value; NotifyPropertyChanged("tz_user"); }
       }

        private DateTime? _tz_date;
       public DateTime? tz_date
       {
           get { return _tz_date; }
           set { _tz_date = value; NotifyPropertyChanged("tz_date"); }
       }

        /// <summary>
        /// VoucherNo is kept in its own field, separate from the key VoucherId, so setting one
        /// never changes the other.
        /// </summary>
        private string _ysxy_fkd_no;
       public string VoucherNo
       {
           get { return _ysxy_fkd_no; }
           set { _ysxy_fkd_no = value; NotifyPropertyChanged("VoucherNo"); }
       }

        private string _pz_no;
       /// <summary>
       /// VoucherRefNo is backed by _pz_no and is stored independently of both VoucherId and
       /// VoucherNo.
       /// </summary>
       public string VoucherRefNo
       {
           get { return _pz_no; }
           set { _pz_no = value; NotifyPropertyChanged("VoucherRefNo"); }
       }

        private string _fk_flag;
       public string fk_flag
       {
           get { return _fk_flag; }
           set { _fk_flag = value; NotifyPropertyChanged("fk_flag"); }
       }

        private string _sqr;
        /// <summary>
        /// This property and the next use the same field-then-notify pattern as every member above,
        /// so a new property added here should follow it to keep notifications consistent.
        /// </summary>
        public string Applicant
        {
            get { return _sqr; }
            set { _sqr = value; NotifyPropertyChanged("Applicant"); }
        }

        private DateTime? _sq_date;
        public DateTime? sq_date
        {
            get { return _sq_date; }
            // The string "sq_date" matches the property name exactly, as with every other setter
            // in this class.
            set { _sq_date = value; NotifyPropertyChanged("sq_date"); }
        }
    }
}
