using System;
namespace Entities.MatchingDocuments
{
    using Entities;

    /// <summary>
    /// Represents the model object of an invoice used for matching.
    /// </summary>
    public class NewMatchingFpModel : Invoice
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
        /// Holds the value for <see cref="ZyspNo"/>
        /// </summary>
        private string zyspNo;

        /// <summary>
        /// Holds the value for <see cref="Jhse"/>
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
        /// Holds the value for <see cref="Numbernumber"/>
        /// </summary>
        private decimal numbernumber;

        /// <summary>
        /// Holds the value for <see cref="NoTaxPice"/>
        /// </summary>
        private decimal noTaxPice;

        /// <summary>
        /// Holds the value for <see cref="Xxjc"/>
        /// </summary>
        private string xxjc;

        /// <summary>
        /// Initializes a new instance of the NewMatchingFpModelAAA class.
        /// </summary>
        public NewMatchingFpModel()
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
                this.NotifyPropertyChanged("GuidFpId");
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
        public string ZyspNo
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
                this.NotifyPropertyChanged("ZyspNo");
            }
        }

        /// <summary>
        /// Gets or sets Jhse.
        /// </summary>
        public decimal Jhse
        {
            get { return this.jhse; }
            set
            {
                this.jhse = value;
                this.NotifyPropertyChanged("Jhse");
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
                // The notice name matches the property name, QntUseErrorText.
                this.NotifyPropertyChanged("QntUseErrorText");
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
                // The notice name is "JeUseErrorText".
                this.NotifyPropertyChanged("JeUseErrorText");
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
                // The notice name is "SeUseErrorText".
                this.NotifyPropertyChanged("SeUseErrorText");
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
                // The notice name is "TsAmtErrorText".
                this.NotifyPropertyChanged("TsAmtErrorText");
            }
        }

        /// <summary>
        /// Gets or sets NoTaxPice.
        /// </summary>
        public decimal NoTaxPice
        {
            get
            {
                return this.noTaxPice;
            }

            set
            {
                this.noTaxPice = value;
                this.NotifyPropertyChanged("NoTaxPice");
            }
        }

        /// <summary>
        /// Gets or sets Numbernumber.
        /// </summary>
        public decimal Numbernumber
        {
            get
            {
                return this.numbernumber;
            }

            set
            {
                this.numbernumber = value;
                this.NotifyPropertyChanged("Numbernumber");
            }
        }

        public string Xxjc
        {
            get
            {
                return this.xxjc;
            }

            set
            {
                this.xxjc = value;
                this.NotifyPropertyChanged("Xxjc");
            }
        }

        // written for the build: the members the callers (035 matching, 003 PlatformProcessing) use beside the first commit's
        #region 调用方使用的列
        private object _BgdInfo;
        private string _FpDm;
        private string _FpNo;
        private bool _IsSelected;
        private bool _IsYgl;
        private string _Name;
        private decimal _Qnt;
        private decimal? _QntZS;
        private bool _QntZSIsEnabled;
        private decimal _TsjhSl;
        private decimal _TsjhTsl;
        private string _Unit;
        private System.Collections.Generic.List<NewMatchingFpModel> _VatInvoiceDz;
        public object BgdInfo { get { return _BgdInfo; } set { _BgdInfo = value; this.NotifyPropertyChanged("BgdInfo"); } }
        public string FpDm { get { return _FpDm; } set { _FpDm = value; this.NotifyPropertyChanged("FpDm"); } }
        public string FpNo { get { return _FpNo; } set { _FpNo = value; this.NotifyPropertyChanged("FpNo"); } }
        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; this.NotifyPropertyChanged("IsSelected"); } }
        public bool IsYgl { get { return _IsYgl; } set { _IsYgl = value; this.NotifyPropertyChanged("IsYgl"); } }
        public string Name { get { return _Name; } set { _Name = value; this.NotifyPropertyChanged("Name"); } }
        public decimal Qnt { get { return _Qnt; } set { _Qnt = value; this.NotifyPropertyChanged("Qnt"); } }
        public decimal? QntZS { get { return _QntZS; } set { _QntZS = value; this.NotifyPropertyChanged("QntZS"); } }
        public bool QntZSIsEnabled { get { return _QntZSIsEnabled; } set { _QntZSIsEnabled = value; this.NotifyPropertyChanged("QntZSIsEnabled"); } }
        public decimal TsjhSl { get { return _TsjhSl; } set { _TsjhSl = value; this.NotifyPropertyChanged("TsjhSl"); } }
        public decimal TsjhTsl { get { return _TsjhTsl; } set { _TsjhTsl = value; this.NotifyPropertyChanged("TsjhTsl"); } }
        public string Unit { get { return _Unit; } set { _Unit = value; this.NotifyPropertyChanged("Unit"); } }
        public System.Collections.Generic.List<NewMatchingFpModel> VatInvoiceDz { get { return _VatInvoiceDz; } set { _VatInvoiceDz = value; this.NotifyPropertyChanged("VatInvoiceDz"); } }
        #endregion
        /// <summary>单价、是否 STR、成员组合名称、编码 (035 automatic matching compares them between invoice lines)</summary>
        public decimal Price { get; set; }
        public bool IsSTR { get; set; }
        public string Cyzhmc { get; set; }
        public string CODE { get; set; }
    }
}
