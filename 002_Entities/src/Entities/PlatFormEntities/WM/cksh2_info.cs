/*
 * Holds one record of string, decimal and DateTime values as a change-notifying entity, with each
 * property backed by its own private field. Every setter stores the value first and then calls
 * NotifyChanged with a property name that ResolveString fetches by numeric index from
 * ResourceLookup.StringTable. Because the field is written before the call, listeners that read
 * the property during notification already see the new value. NotifyChanged hands that name to
 * SelectedBase.NotifyPropertyChanged, so each instance must be usable as a SelectedBase. The
 * constructor only runs Bootstrapper.Startup.Initialize through InitializeDefaults and leaves
 * every field at its language default.
 */
using System;

namespace Entities.PlatFormEntities.WM
{
    /// <summary>
    /// Nothing here assigns the fields at construction, so a new instance reads null for strings, 0
    /// for decimals and DateTime.MinValue for dates until a setter runs.
    /// </summary>
    public class cksh2_info : ParentClass
    {
        private string recordId;
        /// <summary>
        /// RecordId is the only property in this class that carries the Property attribute, here
        /// with the argument "Key"; the other properties have no attribute.
        /// </summary>
        [Property("Key")]
        public string RecordId
        {
            get
            {
                return recordId;
            }

            set
            {
                // The value is stored before the notification so a handler that reads RecordId
                // gets the new value. There is no equality check, so assigning the same value
                // again still raises a notification.
                recordId = value;
                NotifyChanged(this, ResolveString(2260));
            }
        }

        private string batchMonth;
        public string BatchMonth
        {
            get
            {
                return batchMonth;
            }

            set
            {
                batchMonth = value;
                // Each setter passes a different index to ResolveString, and that index alone
                // selects the name that is announced. A copied setter needs its index changed too,
                // or listeners are told the wrong property changed.
                NotifyChanged(this, ResolveString(628));
            }
        }

        private string batchPeriodCode;
        public string BatchPeriodCode
        {
            get
            {
                return batchPeriodCode;
            }

            set
            {
                batchPeriodCode = value;
                NotifyChanged(this, ResolveString(2770));
            }
        }

        private string batchNumber;
        public string BatchNumber
        {
            get
            {
                return batchNumber;
            }

            set
            {
                batchNumber = value;
                NotifyChanged(this, ResolveString(1758));
            }
        }

        private string invNo;
        public string inv_no
        {
            get
            {
                return invNo;
            }

            // No trimming, validation or format check is done on any string property, so empty
            // strings and null are stored and announced exactly as given.
            set
            {
                invNo = value;
                NotifyChanged(this, ResolveString(2294));
            }
        }

        private string billingNumber;
        /// <summary>
        /// 报关单号
        /// </summary>
        public string BillingNumber
        {
            get
            {
                return billingNumber;
            }

            set
            {
                billingNumber = value;
                NotifyChanged(this, ResolveString(2278));
            }
        }

        /// <summary>
        /// With no initialisation in the constructor, jxs_date reads DateTime.MinValue until
        /// something assigns it, and callers cannot tell that value from a real date without their
        /// own check.
        /// </summary>
        private DateTime jxsDate;
        public DateTime jxs_date
        {
            get
            {
                return jxsDate;
            }

            set
            {
                jxsDate = value;
                NotifyChanged(this, ResolveString(2310));
            }
        }

        private string bicodeId;
        /// <summary>
        /// bicode_ID, bicode and biname are three separate fields; setting one neither looks up,
        /// fills nor clears the others, so callers must keep them consistent.
        /// </summary>
        public string bicode_ID
        {
            get
            {
                return bicodeId;
            }

            set
            {
                bicodeId = value;
                NotifyChanged(this, ResolveString(2330));
            }
        }

        private string bicodeValue;
        public string bicode
        {
            get
            {
                return bicodeValue;
            }

            set
            {
                bicodeValue = value;
                NotifyChanged(this, ResolveString(2352));
            }
        }

        private string binameValue;
        public string biname
        {
            get
            {
                return binameValue;
            }

            set
            {
                binameValue = value;
                NotifyChanged(this, ResolveString(2368));
            }
        }

        private decimal medicalAmount;
        /// <summary>
        /// The decimal properties are stored as given with no rounding or range check, so negative
        /// values and values with any scale pass through unchanged; an unset amount reads 0.
        /// </summary>
        public decimal MedicalAmount
        {
            get
            {
                return medicalAmount;
            }

            set
            {
                medicalAmount = value;
                NotifyChanged(this, ResolveString(2384));
            }
        }

        private decimal medicalRatio;
        /// <summary>
        /// MedicalRatio is stored independently of MedicalAmount and RmbAmount; no setter computes
        /// one from another, so changing an amount leaves the ratio as it was.
        /// </summary>
        public decimal MedicalRatio
        {
            get
            {
                return medicalRatio;
            }

            set
            {
                medicalRatio = value;
                NotifyChanged(this, ResolveString(2400));
            }
        }

        private decimal rmbAmount;
        public decimal RmbAmount
        {
            get
            {
                return rmbAmount;
            }

            set
            {
                rmbAmount = value;
                NotifyChanged(this, ResolveString(1870));
            }
        }

        private string voucherNumber;
        public string VoucherNumber
        {
            get
            {
                return voucherNumber;
            }

            set
            {
                voucherNumber = value;
                NotifyChanged(this, ResolveString(2414));
            }
        }

        private DateTime shDate;
        public DateTime sh_date
        {
            get
            {
                return shDate;
            }

            set
            {
                shDate = value;
                NotifyChanged(this, ResolveString(2432));
            }
        }

        private string jhfscodeId;
        /// <summary>
        /// jhfscode_ID, jhfscode and PaymentMethodName are independent fields, and none of these
        /// setters derives one from another.
        /// </summary>
        public string jhfscode_ID
        {
            get
            {
                return jhfscodeId;
            }

            set
            {
                jhfscodeId = value;
                NotifyChanged(this, ResolveString(2450));
            }
        }

        private string jhfscodeValue;
        public string jhfscode
        {
            get
            {
                return jhfscodeValue;
            }

            set
            {
                jhfscodeValue = value;
                NotifyChanged(this, ResolveString(2476));
            }
        }

        private string paymentMethodName;
        public string PaymentMethodName
        {
            get
            {
                return paymentMethodName;
            }

            set
            {
                paymentMethodName = value;
                NotifyChanged(this, ResolveString(2496));
            }
        }

        private string bkcodeValue;
        public string bkcode
        {
            get
            {
                return bkcodeValue;
            }

            set
            {
                bkcodeValue = value;
                NotifyChanged(this, ResolveString(2516));
            }
        }

        private string busicodeValue;
        public string busicode
        {
            get
            {
                return busicodeValue;
            }

            set
            {
                busicodeValue = value;
                NotifyChanged(this, ResolveString(2532));
            }
        }

        private string shBicodeId;
        /// <summary>
        /// The sh_bicode_ID, sh_bicode and sh_biname trio is kept apart from bicode_ID, bicode and
        /// biname; setting one group never copies into or changes the other.
        /// </summary>
        public string sh_bicode_ID
        {
            get
            {
                return shBicodeId;
            }

            set
            {
                shBicodeId = value;
                NotifyChanged(this, ResolveString(2552));
            }
        }

        private string shBicode;
        public string sh_bicode
        {
            get
            {
                return shBicode;
            }

            set
            {
                shBicode = value;
                NotifyChanged(this, ResolveString(2580));
            }
        }

        private string shBiname;
        public string sh_biname
        {
            get
            {
                return shBiname;
            }

            set
            {
                shBiname = value;
                NotifyChanged(this, ResolveString(2602));
            }
        }

        private decimal auditMedicalAmount;
        /// <summary>
        /// AuditMedicalAmount has its own field and notification, separate from MedicalAmount, so
        /// both must be set explicitly if they are meant to match.
        /// </summary>
        public decimal AuditMedicalAmount
        {
            get
            {
                return auditMedicalAmount;
            }

            set
            {
                auditMedicalAmount = value;
                NotifyChanged(this, ResolveString(2624));
            }
        }

        private decimal auditMedicalRatio;
        public decimal AuditMedicalRatio
        {
            get
            {
                return auditMedicalRatio;
            }

            set
            {
                auditMedicalRatio = value;
                NotifyChanged(this, ResolveString(2646));
            }
        }

        private decimal auditRmbAmount;
        public decimal AuditRmbAmount
        {
            get
            {
                return auditRmbAmount;
            }

            set
            {
                auditRmbAmount = value;
                NotifyChanged(this, ResolveString(2666));
            }
        }

        private string fhUser;
        public string fh_user
        {
            get
            {
                return fhUser;
            }

            set
            {
                fhUser = value;
                NotifyChanged(this, ResolveString(2690));
            }
        }

        private string fhAddr;
        public string fh_addr
        {
            get
            {
                return fhAddr;
            }

            set
            {
                fhAddr = value;
                NotifyChanged(this, ResolveString(2708));
            }
        }

        private string reviewRemarkOne;
        /// <summary>
        /// ReviewRemarkOne and ReviewRemarkTwo are two distinct slots that raise separate
        /// notifications; filling one does not affect the other.
        /// </summary>
        public string ReviewRemarkOne
        {
            get
            {
                return reviewRemarkOne;
            }

            set
            {
                reviewRemarkOne = value;
                NotifyChanged(this, ResolveString(2726));
            }
        }

        private string reviewRemarkTwo;
        public string ReviewRemarkTwo
        {
            get
            {
                return reviewRemarkTwo;
            }

            set
            {
                reviewRemarkTwo = value;
                NotifyChanged(this, ResolveString(2748));
            }
        }

        private string note;
        public string Note
        {
            get
            {
                return note;
            }

            set
            {
                note = value;
                NotifyChanged(this, ResolveString(214));
            }
        }

        private string sbFlag;
        /// <summary>
        /// sb_flag, sh_flag and Flag are plain strings with no check against allowed values, so any
        /// string, including null, is stored and announced.
        /// </summary>
        public string sb_flag
        {
            get
            {
                return sbFlag;
            }

            set
            {
                sbFlag = value;
                NotifyChanged(this, ResolveString(724));
            }
        }

        private string shFlag;
        public string sh_flag
        {
            get
            {
                return shFlag;
            }

            set
            {
                shFlag = value;
                NotifyChanged(this, ResolveString(742));
            }
        }

        private string operatorName;
        public string Operator
        {
            get
            {
                return operatorName;
            }

            set
            {
                operatorName = value;
                NotifyChanged(this, ResolveString(1964));
            }
        }

        private string rsvStr;
        public string rsv_str
        {
            get
            {
                return rsvStr;
            }

            set
            {
                rsvStr = value;
                NotifyChanged(this, ResolveString(1946));
            }
        }

        private string flag;
        public string Flag
        {
            get
            {
                return flag;
            }

            set
            {
                flag = value;
                NotifyChanged(this, ResolveString(548));
            }
        }

        private string updateTime;
        /// <summary>
        /// UpdateTime is a string rather than a DateTime, and the setter neither parses nor formats
        /// it, so whatever text is assigned is kept and reported as is.
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return updateTime;
            }

            set
            {
                updateTime = value;
                NotifyChanged(this, ResolveString(760));
            }
        }

        /// <summary>
        /// Every construction calls InitializeDefaults, so the static startup routine runs once per
        /// new instance, not once per process, unless Bootstrapper.Startup.Initialize guards
        /// itself.
        /// </summary>
        public cksh2_info()
        {
            InitializeDefaults();
        }

        /// <summary>
        /// Returns the table entry as object, and NotifyChanged casts it to string, so an index
        /// that yields a non-string value throws InvalidCastException in the setter after the field
        /// has already changed.
        /// </summary>
        internal static object ResolveString(int index)
        {
            return ResourceLookup.StringTable.Get(index);
        }

        /// <summary>
        /// The hard cast to SelectedBase throws InvalidCastException if target is not one, so this
        /// helper works only when called with an instance that derives from SelectedBase. By that
        /// point the caller's field is already updated.
        /// </summary>
        internal static void NotifyChanged(object target, object propertyName)
        {
            ((SelectedBase)target).NotifyPropertyChanged((string)propertyName);
        }

        /// <summary>
        /// Being static, it has no access to the instance and sets no fields; its only effect is
        /// whatever Bootstrapper.Startup.Initialize does.
        /// </summary>
        internal static void InitializeDefaults()
        {
            Bootstrapper.Startup.Initialize();
        }
    }
}
