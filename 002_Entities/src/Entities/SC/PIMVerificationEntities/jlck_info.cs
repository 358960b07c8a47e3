/*
 * Holds one jlck_info row as a bindable object built on ParentClass. Most public properties wrap a
 * private field whose name differs from the property, such as RecordKey over jlck_ID_field and
 * DeclarationMonth over sb_ym_field. The change notice carries the public name, so listeners and
 * bindings must use the public names. RecordKey, HeBaoNo and Impid raise no notice, and every
 * other property raises one after storing its value. Clone gives callers a shallow field-by-field
 * copy of the whole object, key included, without running any setter.
 */
using System;

namespace Entities.SC.PIMVerificationEntities
{
    /// <summary>
    /// TableName: jlck_info
    /// </summary>
    public class jlck_info:ParentClass
    {
        /// <summary>Column of another program version the verification screens (016) read and write.</summary>
        public string HeBaoNo { get; set; }
        /// <summary>
        /// jlck_ID
        ///<summary>
        private string jlck_ID_field;
        /// <summary>
        /// The row's key, stored in jlck_ID_field and exposed as RecordKey. It is the only property
        /// here with a Property attribute. Its setter stores the value without a change notice, so
        /// listeners learn nothing when the key is assigned.
        /// </summary>
        [Property("Key")]
        public string RecordKey
        {
            get
            {
                return jlck_ID_field;
            }
            set
            {
                jlck_ID_field = value;
            }
        }


        /// <summary>
        /// sb_ym
        ///<summary>
        private string sb_ym_field;
        /// <summary>
        /// From here on, each setter stores the value and then raises a change notice carrying the
        /// property's own name (DeclarationMonth here), which is what bound screens listen for.
        /// </summary>
        public string DeclarationMonth
        {
            get
            {
                return sb_ym_field;
            }
            set
            {
                sb_ym_field = value;
                // The literal must match the public name, not the field. A notice for sb_ym would
                // match no property on this class.
                NotifyPropertyChanged("DeclarationMonth");
            }
        }

        /// <summary>
        /// sb_no
        ///<summary>
        private string sb_no_field;
        public string DeclarationNo
        {
            get
            {
                return sb_no_field;
            }
            set
            {
                sb_no_field = value;
                NotifyPropertyChanged("DeclarationNo");
            }
        }

        /// <summary>
        /// hgdjc_no
        ///<summary>
        private string hgdjc_no_field;
        public string CustomsRegistrationNo
        {
            get
            {
                return hgdjc_no_field;
            }
            set
            {
                hgdjc_no_field = value;
                NotifyPropertyChanged("CustomsRegistrationNo");
            }
        }

        /// <summary>
        /// jckbz
        ///<summary>
        private string jckbz_field;
        /// <summary>
        /// Held as free text. The class sets no range of allowed values, so any string or null is
        /// stored.
        /// </summary>
        public string ImportExportType
        {
            get
            {
                return jckbz_field;
            }
            set
            {
                jckbz_field = value;
                NotifyPropertyChanged("ImportExportType");
            }
        }

        /// <summary>
        /// year
        ///<summary>
        private string year_field;
        /// <summary>
        /// Stored as a string rather than a number. It is never compared with lj_date or
        /// DeclarationDate here, so the three are set independently.
        /// </summary>
        public string year
        {
            get
            {
                return year_field;
            }
            set
            {
                year_field = value;
                NotifyPropertyChanged("year");
            }
        }

        /// <summary>
        /// lj_date
        ///<summary>
        private DateTime lj_date_field;
        /// <summary>
        /// A non-nullable DateTime, so a row never assigned one reads DateTime.MinValue rather than
        /// null, and callers cannot tell that apart from an explicit minimum.
        /// </summary>
        public DateTime lj_date
        {
            get
            {
                return lj_date_field;
            }
            set
            {
                lj_date_field = value;
                NotifyPropertyChanged("lj_date");
            }
        }

        /// <summary>
        /// sbrq
        ///<summary>
        private DateTime? sbrq_field;
        /// <summary>
        /// Nullable, unlike lj_date. Null means no value was set, and assigning null still raises
        /// the notice.
        /// </summary>
        public DateTime? DeclarationDate
        {
            get
            {
                return sbrq_field;
            }
            set
            {
                sbrq_field = value;
                NotifyPropertyChanged("DeclarationDate");
            }
        }

        /// <summary>
        /// bgd_no
        ///<summary>
        private string bgd_no_field;
        /// <summary>
        /// Backed by bgd_no_field, a name that matches cmcode_fp's bgd_no property, but no code
        /// here links or copies values between the two classes.
        /// </summary>
        public string ReportNo
        {
            get
            {
                return bgd_no_field;
            }
            set
            {
                bgd_no_field = value;
                NotifyPropertyChanged("ReportNo");
            }
        }

        /// <summary>
        /// dlzm_no
        ///<summary>
        private string dlzm_no_field;
        public string AgentCode
        {
            get
            {
                return dlzm_no_field;
            }
            set
            {
                dlzm_no_field = value;
                NotifyPropertyChanged("AgentCode");
            }
        }

        /// <summary>
        /// cmcode
        ///<summary>
        private string cmcode_field;
        /// <summary>
        /// cmcode, cmname and cmunit share their names with their fields and with the matching
        /// properties on cmcode_fp, but they are separate values with no link to that class.
        /// </summary>
        public string cmcode
        {
            get
            {
                return cmcode_field;
            }
            set
            {
                cmcode_field = value;
                NotifyPropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// cmname
        ///<summary>
        private string cmname_field;
        public string cmname
        {
            get
            {
                return cmname_field;
            }
            set
            {
                cmname_field = value;
                NotifyPropertyChanged("cmname");
            }
        }

        /// <summary>
        /// cmunit
        ///<summary>
        private string cmunit_field;
        public string cmunit
        {
            get
            {
                return cmunit_field;
            }
            set
            {
                cmunit_field = value;
                NotifyPropertyChanged("cmunit");
            }
        }

        /// <summary>
        /// bg_qnt
        ///<summary>
        private decimal bg_qnt_field;
        /// <summary>
        /// The decimal amounts and quantities from here through UnitQuantity all default to 0. They
        /// are stored exactly as given, with no rounding, sign check or cross-check between them.
        /// </summary>
        public decimal ReportQuantity
        {
            get
            {
                return bg_qnt_field;
            }
            set
            {
                bg_qnt_field = value;
                NotifyPropertyChanged("ReportQuantity");
            }
        }

        /// <summary>
        /// daj_usd_amt
        ///<summary>
        private decimal daj_usd_amt_field;
        /// <summary>
        /// DeclaredUsdAmount and DeclaredRmbAmount are separate fields. Setting one leaves the
        /// other unchanged, because no conversion is computed here.
        /// </summary>
        public decimal DeclaredUsdAmount
        {
            get
            {
                return daj_usd_amt_field;
            }
            set
            {
                daj_usd_amt_field = value;
                NotifyPropertyChanged("DeclaredUsdAmount");
            }
        }

        /// <summary>
        /// daj_rmb_amt
        ///<summary>
        private decimal daj_rmb_amt_field;
        public decimal DeclaredRmbAmount
        {
            get
            {
                return daj_rmb_amt_field;
            }
            set
            {
                daj_rmb_amt_field = value;
                NotifyPropertyChanged("DeclaredRmbAmount");
            }
        }

        /// <summary>
        /// szgsxfs
        ///<summary>
        private decimal szgsxfs_field;
        /// <summary>
        /// Although the name suggests a method, the value is held as a decimal.
        /// </summary>
        public decimal TaxPaymentMethod
        {
            get
            {
                return szgsxfs_field;
            }
            // Being a decimal, an unset row reads 0, and whatever the number encodes is left to
            // callers to interpret.
            set
            {
                szgsxfs_field = value;
                NotifyPropertyChanged("TaxPaymentMethod");
            }
        }

        /// <summary>
        /// usd_amt
        ///<summary>
        private decimal usd_amt_field;
        /// <summary>
        /// UsdAmount and RmbAmount are independent of the Declared pair above. No setter copies or
        /// derives one value from another.
        /// </summary>
        public decimal UsdAmount
        {
            get
            {
                return usd_amt_field;
            }
            set
            {
                usd_amt_field = value;
                NotifyPropertyChanged("UsdAmount");
            }
        }

        /// <summary>
        /// rmb_amt
        ///<summary>
        private decimal rmb_amt_field;
        public decimal RmbAmount
        {
            get
            {
                return rmb_amt_field;
            }
            set
            {
                rmb_amt_field = value;
                NotifyPropertyChanged("RmbAmount");
            }
        }

        /// <summary>
        /// zssl
        ///<summary>
        private decimal zssl_field;
        /// <summary>
        /// Not computed from ReportQuantity or UnitQuantity; the class keeps whatever value a
        /// caller supplies.
        /// </summary>
        public decimal ConvertedQuantity
        {
            get
            {
                return zssl_field;
            }
            set
            {
                zssl_field = value;
                NotifyPropertyChanged("ConvertedQuantity");
            }
        }

        /// <summary>
        /// tsl
        ///<summary>
        private decimal tsl_field;
        public decimal UnitQuantity
        {
            get
            {
                return tsl_field;
            }
            set
            {
                tsl_field = value;
                NotifyPropertyChanged("UnitQuantity");
            }
        }

        /// <summary>
        /// tdcode_ID
        ///<summary>
        private string tdcode_ID_field;
        /// <summary>
        /// tdcode_ID and tdcode are separate properties, as are hgcode_ID and CustomsCode. Each is
        /// set on its own, and no code here keeps a pair in step.
        /// </summary>
        public string tdcode_ID
        {
            get
            {
                return tdcode_ID_field;
            }
            set
            {
                tdcode_ID_field = value;
                NotifyPropertyChanged("tdcode_ID");
            }
        }

        /// <summary>
        /// hgcode_ID
        ///<summary>
        private string hgcode_ID_field;
        public string hgcode_ID
        {
            get
            {
                return hgcode_ID_field;
            }
            set
            {
                hgcode_ID_field = value;
                NotifyPropertyChanged("hgcode_ID");
            }
        }

        /// <summary>
        /// note
        ///<summary>
        private string note_field;
        /// <summary>
        /// Free text, stored as given; null and empty strings are both kept without change.
        /// </summary>
        public string note
        {
            get
            {
                return note_field;
            }
            set
            {
                note_field = value;
                NotifyPropertyChanged("note");
            }
        }

        /// <summary>
        /// sb_flag
        ///<summary>
        private string sb_flag_field;
        /// <summary>
        /// The three flags are plain strings with no enforced set of accepted values. Each is
        /// stored and notified on its own.
        /// </summary>
        public string sb_flag
        {
            get
            {
                return sb_flag_field;
            }
            set
            {
                sb_flag_field = value;
                NotifyPropertyChanged("sb_flag");
            }
        }

        /// <summary>
        /// sh_flag
        ///<summary>
        private string sh_flag_field;
        public string sh_flag
        {
            get
            {
                return sh_flag_field;
            }
            set
            {
                sh_flag_field = value;
                NotifyPropertyChanged("sh_flag");
            }
        }

        /// <summary>
        /// flag
        ///<summary>
        private string flag_field;
        public string flag
        {
            get
            {
                return flag_field;
            }
            set
            {
                flag_field = value;
                NotifyPropertyChanged("flag");
            }
        }

        /// <summary>
        /// AddUserID
        ///<summary>
        private string AddUserID_field;
        /// <summary>
        /// The audit fields AddUserID, AddTime, UpdateUserID and UpdateTime hold only what callers
        /// set. The class stamps no user or time itself, and both times are strings.
        /// </summary>
        public string AddUserID
        {
            get
            {
                return AddUserID_field;
            }
            set
            {
                AddUserID_field = value;
                NotifyPropertyChanged("AddUserID");
            }
        }

        /// <summary>
        /// AddTime
        ///<summary>
        private string AddTime_field;
        public string AddTime
        {
            get
            {
                return AddTime_field;
            }
            set
            {
                AddTime_field = value;
                NotifyPropertyChanged("AddTime");
            }
        }

        /// <summary>
        /// UpdateUserID
        ///<summary>
        private string UpdateUserID_field;
        public string UpdateUserID
        {
            get
            {
                return UpdateUserID_field;
            }
            set
            {
                UpdateUserID_field = value;
                NotifyPropertyChanged("UpdateUserID");
            }
        }

        /// <summary>
        /// UpdateTime
        ///<summary>
        private string UpdateTime_field;
        /// <summary>
        /// Because the time is text, ordering or comparing rows by it depends on the string format
        /// callers write.
        /// </summary>
        public string UpdateTime
        {
            get
            {
                return UpdateTime_field;
            }
            set
            {
                UpdateTime_field = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        /// <summary>
        /// bsy
        ///<summary>
        private string bsy_field;
        public string Submitter
        {
            get
            {
                return bsy_field;
            }
            set
            {
                bsy_field = value;
                NotifyPropertyChanged("Submitter");
            }
        }

        /// <summary>
        /// tdcode
        ///<summary>
        private string tdcode_field;
        public string tdcode
        {
            get
            {
                return tdcode_field;
            }
            set
            {
                tdcode_field = value;
                NotifyPropertyChanged("tdcode");
            }
        }

        /// <summary>
        /// tdname
        ///<summary>
        private string tdname_field;
        /// <summary>
        /// Like hgname, a name kept beside its code and set separately from it.
        /// </summary>
        public string tdname
        {
            get
            {
                return tdname_field;
            }
            set
            {
                tdname_field = value;
                NotifyPropertyChanged("tdname");
            }
        }

        /// <summary>
        /// hgDm
        ///<summary>
        private string hgDm_field;
        /// <summary>
        /// Backed by hgDm_field and kept apart from hgname. Assigning a code does not look up or
        /// change the name.
        /// </summary>
        public string CustomsCode
        {
            get
            {
                return hgDm_field;
            }
            set
            {
                hgDm_field = value;
                NotifyPropertyChanged("CustomsCode");
            }
        }

        /// <summary>
        /// hgname
        ///<summary>
        private string hgname_field;
        public string hgname
        {
            get
            {
                return hgname_field;
            }
            set
            {
                hgname_field = value;
                NotifyPropertyChanged("hgname");
            }
        }

        /// <summary>
        /// The import batch the row came from.
        /// </summary>
        public string Impid { get; set; }
        /// <summary>A copy of the row for an add dialog to start from (the verification screens' add with template).</summary>
        public jlck_info Clone()
        {
            // MemberwiseClone copies every field, including those declared in ParentClass, without
            // calling setters, so no change notice fires while copying. The string, decimal and
            // DateTime values here become independent in the copy, because strings are immutable
            // and the others are value types. The copy carries the source's RecordKey, Impid and
            // HeBaoNo until new ones are assigned. Any reference fields in ParentClass are shared
            // with the source.
            return (jlck_info)MemberwiseClone();
        }
    }
}
