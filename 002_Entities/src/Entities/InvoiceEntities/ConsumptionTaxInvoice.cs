/*
 * Carries one consumption-tax invoice line as a data object derived from ParentClass. Dates,
 * quantities, prices, amounts, tax numbers and flags are stored as given, and no setter validates
 * them. The one derived value is RemainingAmount, which is worked out from Amount and
 * PaidTaxAmount on every read. Only AgreementID and SurplusUseCount pass their own names to the
 * inherited NotifyPropertyChanged when set. Every other property changes silently, including
 * Amount and PaidTaxAmount, so nothing is notified when the inputs of RemainingAmount change.
 */
using System;

namespace Entities.InvoiceEntities
{
    public class ConsumptionTaxInvoice : ParentClass
    {
        /// <summary>
        /// Backing fields keep short names that often differ from their property names, so match
        /// them through the accessors rather than by name. For example, xfsfp_IDField backs
        /// SellerInvoiceId and fdslField backs LineCount.
        /// </summary>
        private string xfsfp_IDField;
        /// <summary>
        /// This date is a non-nullable DateTime, so an invoice whose date was never set reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        private System.DateTime kprqField;
        private string zysp_noField;
        private decimal jeField;
        private decimal yzjs_amtField;
        private string xfswsbhField;
        private string nx_flagField;
        private string noteField;
        private string jkshmField;
        private string gfswsbhField;
        private string gfsCpcodeField;
        private string inv_noField;
        private decimal qntField;
        private string dwField;
        private decimal djField;
        private decimal fdslField;
        private decimal seField;
        private bool iszdppField;
        private string pp_flagField;
        /// <summary>
        /// Add and update times are kept as strings, so their format is whatever the caller writes.
        /// </summary>
        private string AddTimeField;
        private string UpdateTimeField;

        /// <summary>
        /// Model构造函数
        /// </summary>
        public ConsumptionTaxInvoice()
        {

        }
        public string SellerInvoiceId
        {
            get { return this.xfsfp_IDField; }
            set { this.xfsfp_IDField = value; }
        }

        /// <summary>
        /// 开票日期
        /// </summary>        
        public System.DateTime IssueDate
        {
            get { return this.kprqField; }
            set { this.kprqField = value; }
        }

        /// <summary>
        /// 征免税商品编号
        /// </summary>        
        public string ProductNo
        {
            get { return this.zysp_noField; }
            set { this.zysp_noField = value; }
        }

        /// <summary>
        /// 金额
        /// </summary>        
        public decimal Amount
        {
            get { return this.jeField; }
            set { this.jeField = value; }
        }

        /// <summary>
        /// 已征减缴
        /// </summary>        
        public decimal PaidTaxAmount
        {
            get { return this.yzjs_amtField; }
            set { this.yzjs_amtField = value; }
        }

        /// <summary>
        /// 销方税务报备号
        /// </summary>        
        public string SellerTaxNo
        {
            get { return this.xfswsbhField; }
            set { this.xfswsbhField = value; }
        }

        /// <summary>
        /// 农险标志
        /// </summary>        
        public string nx_flag
        {
            get { return this.nx_flagField; }
            set { this.nx_flagField = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>        
        public string note
        {
            get { return this.noteField; }
            set { this.noteField = value; }
        }

        /// <summary>
        /// 缴款书关税税号
        /// </summary>        
        public string ImportAuditNo
        {
            get { return this.jkshmField; }
            set { this.jkshmField = value; }
        }

        /// <summary>
        /// 购方税务备案号
        /// </summary>        
        public string BuyerTaxNo
        {
            get { return this.gfswsbhField; }
            set { this.gfswsbhField = value; }
        }

        /// <summary>
        /// 购方编码
        /// </summary>        
        public string gfsCpcode
        {
            get { return this.gfsCpcodeField; }
            set { this.gfsCpcodeField = value; }
        }

        /// <summary>
        /// 发票编号
        /// </summary>        
        public string inv_no
        {
            get { return this.inv_noField; }
            set { this.inv_noField = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>        
        public decimal Quantity
        {
            get { return this.qntField; }
            set { this.qntField = value; }
        }

        /// <summary>
        /// 单位
        /// </summary>        
        public string Unit
        {
            get { return this.dwField; }
            set { this.dwField = value; }
        }

        /// <summary>
        /// 单价
        /// </summary>        
        public decimal UnitPrice
        {
            get { return this.djField; }
            set { this.djField = value; }
        }

        /// <summary>
        /// 附带数量
        /// </summary>        
        public decimal LineCount
        {
            get { return this.fdslField; }
            set { this.fdslField = value; }
        }

        /// <summary>
        /// 税额
        /// </summary>        
        public decimal TaxAmount
        {
            get { return this.seField; }
            set { this.seField = value; }
        }

        /// <summary>
        /// 是否正启票
        /// </summary>        
        public bool IsPosted
        {
            get { return this.iszdppField; }
            set { this.iszdppField = value; }
        }

        /// <summary>
        /// 匹配标志
        /// </summary>        
        public string pp_flag
        {
            get { return this.pp_flagField; }
            set { this.pp_flagField = value; }
        }

        /// <summary>
        /// 增加时间
        /// </summary>        
        public string AddTime
        {
            get { return this.AddTimeField; }
            set { this.AddTimeField = value; }
        }

        /// <summary>
        /// 修改时间
        /// </summary>        
        public string UpdateTime
        {
            get { return this.UpdateTimeField; }
            set { this.UpdateTimeField = value; }
        }

        /// <summary>
        /// 应征加缴
        /// </summary>        
        public decimal RemainingAmount
        {
            // RemainingAmount is read-only and not stored: it returns Amount minus PaidTaxAmount,
            // floored at zero. With Amount 100 and PaidTaxAmount 30 it returns 70. With Amount 50
            // and PaidTaxAmount 80 the difference is -30, so it returns 0.
            get
            {
                var v = this.Amount - this.PaidTaxAmount;
                // Because of the clamp, an overpaid row never reports a negative amount, so
                // summing this value across rows cannot offset one row against another.
                return v < 0 ? 0 : v;
            }
        }
        /// <summary>
        /// A plain auto-property with none of the backing fields above and no change notification.
        /// </summary>
        public string ntfsid { get; set; }
        #region 调用方使用的列
        private string _AgreementID;
        /// <summary>
        /// The setter passes the literal "AgreementID" to NotifyPropertyChanged, so renaming the
        /// property also means changing that string. It notifies even when the new value equals the
        /// old one.
        /// </summary>
        public string AgreementID { get { return _AgreementID; } set { _AgreementID = value; NotifyPropertyChanged("AgreementID"); } }
        #endregion
        #region 调用方使用的列
        private decimal _SurplusUseCount;
        /// <summary>
        /// Follows the same pattern as AgreementID: every assignment, changed or not, notifies with
        /// "SurplusUseCount".
        /// </summary>
        public decimal SurplusUseCount { get { return _SurplusUseCount; } set { _SurplusUseCount = value; NotifyPropertyChanged("SurplusUseCount"); } }
        #endregion
    }
}
