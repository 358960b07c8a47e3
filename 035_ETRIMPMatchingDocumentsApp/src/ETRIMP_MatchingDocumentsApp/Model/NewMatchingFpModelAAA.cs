using System;
namespace ETRIMP_MatchingDocumentsApp.Model
{
    using Entities;

    /// <summary>
    /// Represents the model object of an invoice used for matching.
    /// </summary>
    public class NewMatchingFpModelAAA : Entities.MatchingDocuments.Invoice
    {
        /// <summary>
        /// Holds the value for <see cref="GuidFpId"/>
        /// </summary>
        private Guid guidFpId;
        
        /// <summary>
        /// Holds the value for <see cref="QntUse"/>
        /// </summary>
        private decimal qntUse;

        /// <summary>
        /// Holds the value for <see cref="JeUse"/>
        /// </summary>
        private decimal jeUse;

        /// <summary>
        /// Holds the value for <see cref="SeUse"/>
        /// </summary>
        private decimal seUse;

        /// <summary>
        /// Holds the value for <see cref="FpDocumentNumber"/>
        /// </summary>
        private string zyspNo;

        /// <summary>
        /// Holds the value for <see cref="BalanceAmount"/>
        /// </summary>
        private decimal jhse;

        /// <summary>
        /// Holds the value for <see cref="TsAmt"/>
        /// </summary>
        private decimal tsAmt;

        /// <summary>
        /// Holds the value for <see cref="Note"/>
        /// </summary>
        private string note;

        /// <summary>
        /// 当前用量输入框错误提示
        /// </summary>
        private string quantityerrortext;

        /// <summary>
        /// 金额输入框错误提示
        /// </summary>
        private string amounterrortext;

        /// <summary>
        /// 税额输入框错误提示
        /// </summary>
        private string taxerrortext;

        /// <summary>
        /// 总金额输入框错误提示
        /// </summary>
        private string totalamounterrortext;

        /// <summary>
        /// Holds the value for <see cref="SettledQuantity"/>
        /// </summary>
        private decimal numbernumber;

        /// <summary>
        /// Holds the value for <see cref="SettledAmount"/>
        /// </summary>
        private decimal noTaxPice;

        /// <summary>
        /// Holds the value for <see cref="Remark"/>
        /// </summary>
        private string xxjc;

        /// <summary>
        /// Initializes a new instance of the NewMatchingFpModelAAA class.
        /// </summary>
        public NewMatchingFpModelAAA()
        {
            // Text fields start empty rather than null, so bindings and string checks see a value
            // before any input arrives.
            this.note = "";
            this.quantityerrortext = "";
            this.amounterrortext = string.Empty;
            this.taxerrortext = string.Empty;
            this.totalamounterrortext = string.Empty;
            this.xxjc = string.Empty;
        }

        /// <summary>
        /// Gets or sets GuidFpId.
        /// </summary>
        public Guid GuidFpId
        {
            get
            {
                return this.guidFpId;
            }

            set
            {
                this.guidFpId = value;
                // This notice uses a prefixed name, not "GuidFpId", so a binding on GuidFpId is
                // only refreshed if the base NotifyPropertyChanged maps this name.
                this.NotifyPropertyChanged("NewMatchingFpModelAAA_GuidFpId");
            }
        }

        /// <summary>
        /// Gets or sets QntUse.
        /// </summary>
        public decimal QntUse
        {
            get
            {
                return this.qntUse;
            }

            set
            {
                this.qntUse = value;
                this.NotifyPropertyChanged("QntUse");
            }
        }

        /// <summary>
        /// Gets or sets JeUse.
        /// </summary>
        public decimal JeUse
        {
            get
            {
                return this.jeUse;
            }

            set
            {
                this.jeUse = value;
                this.NotifyPropertyChanged("JeUse");
            }
        }

        /// <summary>
        /// Gets or sets SeUse.
        /// </summary>
        public decimal SeUse
        {
            get
            {
                return this.seUse;
            }

            set
            {
                this.seUse = value;
                this.NotifyPropertyChanged("SeUse");
            }
        }

        /// <summary>
        /// Built lazily from the inherited fp_dm and fp_no when no value was set; for example fp_dm
        /// "1100" and fp_no "0001" give "11000001".
        /// </summary>
        public string FpDocumentNumber
        {
            get
            {
                // Null or empty counts as unset, so assigning an empty string makes the next read
                // rebuild the number from fp_dm and fp_no.
                if (string.IsNullOrEmpty(this.zyspNo))
                {
                    // This fill-in raises no change notice, and the result is cached, so later
                    // changes to fp_dm or fp_no do not show here once it has been built.
                    this.zyspNo = this.fp_dm + this.fp_no; 
                }
                return this.zyspNo;
            }

            set
            {
                this.zyspNo = value;
                // The notice name does not match FpDocumentNumber, so bindings on that property
                // may not refresh.
                this.NotifyPropertyChanged("NewMatchingFpModelAAA_ZyspNo");
            }
        }

        /// <summary>
        /// Gets or sets BalanceAmount.
        /// </summary>
        public decimal BalanceAmount
        {
            get { return this.jhse; }
            set
            {
                this.jhse = value;
                // The notice name follows the field name, not BalanceAmount.
                this.NotifyPropertyChanged("NewMatchingFpModelAAA_Jhse");
            }
        }

        /// <summary>
        /// Gets or sets TsAmt.
        /// </summary>
        public decimal TsAmt
        {
            get { return this.tsAmt; }
            set
            {
                this.tsAmt = value;
                this.NotifyPropertyChanged("TsAmt");
            }
        }

        /// <summary>
        /// Gets or sets Note.
        /// </summary>
        public string Note
        {
            get
            {
                return this.note;
            }

            set
            {
                this.note = value;
                this.NotifyPropertyChanged("Note");
            }
        }

        /// <summary>
        /// 当前用量错误提示
        /// </summary>
        public string QntUseErrorText
        {
            get { return this.quantityerrortext; }
            set
            {
                this.quantityerrortext = value;
                // The notice name is "QuantityErrorText", not QntUseErrorText; a binding by
                // property name depends on how the base class handles this name.
                this.NotifyPropertyChanged("QuantityErrorText");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public string JeUseErrorText
        {
            get
            {
                return this.amounterrortext;
            }

            set
            {
                this.amounterrortext = value;
                // The notice name is "AmountErrorText", not JeUseErrorText.
                this.NotifyPropertyChanged("AmountErrorText");
            }
        }

        /// <summary>
        /// 税额
        /// </summary>
        public string SeUseErrorText
        {
            get
            {
                return this.taxerrortext;
            }

            set
            {
                this.taxerrortext = value;
                // The notice name is "TaxErrorText", not SeUseErrorText.
                this.NotifyPropertyChanged("TaxErrorText");
            }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public string TsAmtErrorText
        {
            get
            {
                return this.totalamounterrortext;
            }

            set
            {
                this.totalamounterrortext = value;
                // The notice name is "TotalAmountErrorText", not TsAmtErrorText.
                this.NotifyPropertyChanged("TotalAmountErrorText");
            }
        }

        /// <summary>
        /// Gets or sets SettledAmount.
        /// </summary>
        public decimal SettledAmount
        {
            get
            {
                return this.noTaxPice;
            }

            set
            {
                this.noTaxPice = value;
                // The notice name follows the field, not SettledAmount.
                this.NotifyPropertyChanged("NewMatchingFpModelAAA_NoTaxPice");
            }
        }

        /// <summary>
        /// Gets or sets SettledQuantity.
        /// </summary>
        public decimal SettledQuantity
        {
            get
            {
                return this.numbernumber;
            }

            set
            {
                this.numbernumber = value;
                // The notice name follows the field, not SettledQuantity.
                this.NotifyPropertyChanged("NewMatchingFpModelAAA_Numbernumber");
            }
        }

        public string Remark
        {
            get
            {
                return this.xxjc;
            }

            set
            {
                this.xxjc = value;
                // The notice name follows the field, not Remark.
                this.NotifyPropertyChanged("NewMatchingFpModelAAA_Xxjc");
            }
        }
    }
}
