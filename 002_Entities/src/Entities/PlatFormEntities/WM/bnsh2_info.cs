/*
 * Stores one settlement row as properties that raise a change notification through the ParentClass
 * base whenever they are set. Each setter first writes its private field and then calls
 * NotifyPropertyChanged, so a listener that reads the property back on notification sees the new
 * value. Many notifications use a short column-style name such as sb_ym or yb_amt instead of the
 * C# property name, while the lowercase properties notify under their own names. SettlementId is
 * the only member marked with the Key attribute.
 */
using System;
using Entities;
using Entities.PlatFormEntities;
using Entities.PlatFormEntities.WM;


namespace Entities.PlatFormEntities.WM
{
    /// <summary>
    /// NotifyPropertyChanged comes from ParentClass, and every setter below calls it with no
    /// equality check, so assigning the same value again still raises a notification.
    /// </summary>
    public class bnsh2_info : ParentClass
    {
        #region 属性

        string  settlementId;
        /// <summary>
        /// The Key attribute is placed on SettlementId alone; no other property in this class
        /// carries it.
        /// </summary>
        [Property("Key")]
        public string SettlementId
        {
            set
            {
                this.settlementId = value;
                // The notified name is bnsh_ID, not SettlementId, so a handler that filters by the
                // notified name must compare against bnsh_ID to see this change.
                base.NotifyPropertyChanged("bnsh_ID");
            }
            get { return this.settlementId; }
        }

        string  insuranceMonth;
        public string InsuranceMonth
        {
            set
            {
                this.insuranceMonth = value;
                // InsuranceMonth, InsuranceBatch and InsuranceNumber notify as sb_ym, sb_pc and
                // sb_no; each value is kept as a string with no format check.
                base.NotifyPropertyChanged("sb_ym");
            }
            get { return this.insuranceMonth; }
        }

        string  insuranceBatch;
        public string InsuranceBatch
        {
            set
            {
                this.insuranceBatch = value;
                base.NotifyPropertyChanged("sb_pc");
            }
            get { return this.insuranceBatch; }
        }

        string  insuranceNumber;
        public string InsuranceNumber
        {
            set
            {
                this.insuranceNumber = value;
                base.NotifyPropertyChanged("sb_no");
            }
            get { return this.insuranceNumber; }
        }

        string  invNo;
        /// <summary>
        /// inv_no keeps its lowercase name and notifies under that same name, unlike the renamed
        /// properties around it.
        /// </summary>
        public string inv_no
        {
            set
            {
                this.invNo = value;
                base.NotifyPropertyChanged("inv_no");
            }
            get { return this.invNo; }
        }

        string  reportNumber;
        public string ReportNumber
        {
            set
            {
                this.reportNumber = value;
                // ReportNumber notifies as bgd_no.
                base.NotifyPropertyChanged("bgd_no");
            }
            get { return this.reportNumber; }
        }

        /// <summary>
        /// jxs_date is a non-nullable DateTime, so an unset value reads as DateTime.MinValue rather
        /// than null, unlike htsh_date below.
        /// </summary>
        DateTime  jxsDate;
        public DateTime jxs_date
        {
            set
            {
                this.jxsDate = value;
                base.NotifyPropertyChanged("jxs_date");
            }
            get { return this.jxsDate; }
        }

        string  bicodeId;
        public string bicode_ID
        {
            set
            {
                this.bicodeId = value;
                base.NotifyPropertyChanged("bicode_ID");
            }
            get { return this.bicodeId; }
        }

        string  biCode;
        public string bicode
        {
            set
            {
                this.biCode = value;
                base.NotifyPropertyChanged("bicode");
            }
            get { return this.biCode; }
        }

        string  biName;
        public string biname
        {
            set
            {
                this.biName = value;
                base.NotifyPropertyChanged("biname");
            }
            get { return this.biName; }
        }

        /// <summary>
        /// The amounts and the rate are decimals that start at 0; no setter derives one from
        /// another, so CashAmount is not recomputed when MedicalInsuranceAmount or
        /// MedicalInsuranceRate changes.
        /// </summary>
        decimal  medicalInsuranceAmount;
        public decimal MedicalInsuranceAmount
        {
            set
            {
                this.medicalInsuranceAmount = value;
                base.NotifyPropertyChanged("yb_amt");
            }
            get { return this.medicalInsuranceAmount; }
        }

        decimal  medicalInsuranceRate;
        public decimal MedicalInsuranceRate
        {
            set
            {
                this.medicalInsuranceRate = value;
                base.NotifyPropertyChanged("yb_hl");
            }
            get { return this.medicalInsuranceRate; }
        }

        decimal  cashAmount;
        public decimal CashAmount
        {
            set
            {
                this.cashAmount = value;
                base.NotifyPropertyChanged("rmb_amt");
            }
            get { return this.cashAmount; }
        }

        /// <summary>
        /// The sh_ prefixed trio is stored apart from bicode_ID, bicode and biname; setting one
        /// group leaves the other unchanged.
        /// </summary>
        string  shBicodeId;
        public string sh_bicode_ID
        {
            set
            {
                this.shBicodeId = value;
                base.NotifyPropertyChanged("sh_bicode_ID");
            }
            get { return this.shBicodeId; }
        }

        string  shBicode;
        public string sh_bicode
        {
            set
            {
                this.shBicode = value;
                base.NotifyPropertyChanged("sh_bicode");
            }
            get { return this.shBicode; }
        }

        string  shBiname;
        public string sh_biname
        {
            set
            {
                this.shBiname = value;
                base.NotifyPropertyChanged("sh_biname");
            }
            get { return this.shBiname; }
        }

        /// <summary>
        /// OriginalSelfPayAmount notifies as ysh_yb_amt and FinalSelfPayAmount as wsh_yb_amt;
        /// SelfPayRatio, notifying as wsh_bl, is stored as given and not derived from them.
        /// </summary>
        decimal  originalSelfPayAmount;
        public decimal OriginalSelfPayAmount
        {
            set
            {
                this.originalSelfPayAmount = value;
                base.NotifyPropertyChanged("ysh_yb_amt");
            }
            get { return this.originalSelfPayAmount; }
        }

        decimal  finalSelfPayAmount;
        public decimal FinalSelfPayAmount
        {
            set
            {
                this.finalSelfPayAmount = value;
                base.NotifyPropertyChanged("wsh_yb_amt");
            }
            get { return this.finalSelfPayAmount; }
        }

        decimal  selfPayRatio;
        public decimal SelfPayRatio
        {
            set
            {
                this.selfPayRatio = value;
                base.NotifyPropertyChanged("wsh_bl");
            }
            get { return this.selfPayRatio; }
        }

        /// <summary>
        /// HospitalCode and HospitalName notify as bnsh_yycd and bnsh_yy.
        /// </summary>
        string  hospitalCode;
        public string HospitalCode
        {
            set
            {
                this.hospitalCode = value;
                base.NotifyPropertyChanged("bnsh_yycd");
            }
            get { return this.hospitalCode; }
        }

        string  hospitalName;
        public string HospitalName
        {
            set
            {
                this.hospitalName = value;
                base.NotifyPropertyChanged("bnsh_yy");
            }
            get { return this.hospitalName; }
        }

        string  zmType;
        public string zm_type
        {
            set
            {
                this.zmType = value;
                base.NotifyPropertyChanged("zm_type");
            }
            get { return this.zmType; }
        }

        /// <summary>
        /// htsh_date is nullable, so null is a valid stored value and still raises the notification
        /// like any other assignment.
        /// </summary>
        DateTime?  htshDate;
        public DateTime? htsh_date
        {
            set
            {
                this.htshDate = value;
                base.NotifyPropertyChanged("htsh_date");
            }
            get { return this.htshDate; }
        }

        /// <summary>
        /// ContractNumber notifies as ht_no.
        /// </summary>
        string  contractNumber;
        public string ContractNumber
        {
            set
            {
                this.contractNumber = value;
                base.NotifyPropertyChanged("ht_no");
            }
            get { return this.contractNumber; }
        }

        string  noteText;
        public string note
        {
            set
            {
                this.noteText = value;
                base.NotifyPropertyChanged("note");
            }
            get { return this.noteText; }
        }

        /// <summary>
        /// sb_flag, sh_flag and flag are plain strings; the class does not restrict them to any set
        /// of values.
        /// </summary>
        string  sbFlag;
        public string sb_flag
        {
            set
            {
                this.sbFlag = value;
                base.NotifyPropertyChanged("sb_flag");
            }
            get { return this.sbFlag; }
        }

        string  shFlag;
        public string sh_flag
        {
            set
            {
                this.shFlag = value;
                base.NotifyPropertyChanged("sh_flag");
            }
            get { return this.shFlag; }
        }

        string  businessType;
        /// <summary>
        /// BusinessType notifies as bsy.
        /// </summary>
        public string BusinessType
        {
            set
            {
                this.businessType = value;
                base.NotifyPropertyChanged("bsy");
            }
            get { return this.businessType; }
        }

        string  rsvStr;
        public string rsv_str
        {
            set
            {
                this.rsvStr = value;
                base.NotifyPropertyChanged("rsv_str");
            }
            get { return this.rsvStr; }
        }

        string  flagValue;
        public string flag
        {
            set
            {
                this.flagValue = value;
                base.NotifyPropertyChanged("flag");
            }
            get { return this.flagValue; }
        }

        /// <summary>
        /// UpdateTime is held as a string, not a DateTime, so its text is stored exactly as given
        /// with no parsing; it notifies under its own name.
        /// </summary>
        string  updateTime;
        public string UpdateTime
        {
            set
            {
                this.updateTime = value;
                base.NotifyPropertyChanged("UpdateTime");
            }
            get { return this.updateTime; }
        }

        #endregion
    }
}
