/*
 * Holds one payment row whose setters store the value and then report the change through the base
 * class NotifyPropertyChanged, firing on every assignment even when the value is unchanged. The
 * amount and tax members are plain decimals that start at zero, and nothing here derives one from
 * another, so any totals must be set from outside.
 */
using Entities;
namespace Entities.SC.PIMVerificationEntities
{
    public class PaymentRecord : ParentClass
    {
        private string _paymentId;
        public string PaymentId
        {
            get { return _paymentId; }
            // Notifies "jljsxx_ID" rather than "PaymentId"; ReceiptNo, TotalAmount, ExemptAmount
            // and ExemptTax are renamed the same way, while the other members notify under their
            // own names.
            set { _paymentId = value; base.NotifyPropertyChanged("jljsxx_ID"); }
        }
        private string _receiptNo;
        public string ReceiptNo
        {
            get { return _receiptNo; }
            set { _receiptNo = value; base.NotifyPropertyChanged("hgdjc_no"); }
        }
        private string _year;
        public string year
        {
            get { return _year; }
            set { _year = value; base.NotifyPropertyChanged("year"); }
        }
        private decimal _totalAmount;
        public decimal TotalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; base.NotifyPropertyChanged("mdtdje"); }
        }
        private decimal _exemptAmount;
        public decimal ExemptAmount
        {
            get { return _exemptAmount; }
            set { _exemptAmount = value; base.NotifyPropertyChanged("bmzdkdje"); }
        }
        private decimal _mdtse;
        public decimal mdtse
        {
            get { return _mdtse; }
            set { _mdtse = value; base.NotifyPropertyChanged("mdtse"); }
        }
        private decimal _exemptTax;
        public decimal ExemptTax
        {
            get { return _exemptTax; }
            set { _exemptTax = value; base.NotifyPropertyChanged("bmzdkse"); }
        }
        /// <summary>
        /// amt is stored as given and is not computed from TotalAmount, ExemptAmount or the tax
        /// fields.
        /// </summary>
        private decimal _amt;
        public decimal amt
        {
            get { return _amt; }
            set { _amt = value; base.NotifyPropertyChanged("amt"); }
        }
        /// <summary>
        /// The three flag members accept any string, null included, and no allowed values are
        /// enforced here.
        /// </summary>
        private string _sb_flag;
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; base.NotifyPropertyChanged("sb_flag"); }
        }
        private string _sh_flag;
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; base.NotifyPropertyChanged("sh_flag"); }
        }
        private string _flag;
        public string flag
        {
            get { return _flag; }
            set { _flag = value; base.NotifyPropertyChanged("flag"); }
        }
        /// <summary>
        /// Kept as strings, so no date parsing or format check happens on assignment.
        /// </summary>
        private string _addTime;
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; base.NotifyPropertyChanged("AddTime"); }
        }
        private string _updateTime;
        public string UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; base.NotifyPropertyChanged("UpdateTime"); }
        }
    }
}
