/*
 * Holds one jljk_info record as a data object that announces its own changes. Each Model property
 * keeps its value in a private backing field; its setter stores the new value and then calls the
 * inherited NotifyPropertyChanged with the property's public name. Several backing fields have
 * names that differ from their properties, such as _DeclarationYearMonth behind sb_ym, so each
 * notification string follows the property and not the field. jljk_ID, HeBaoNo and Impid are plain
 * auto-properties outside this pattern, and Clone returns a shallow field-by-field copy of the
 * whole object.
 */
using System;

namespace Entities.SC.PIMVerificationEntities
{
    /// <summary>
    /// jljk_info:jljk_info
    /// </summary>	
    public class jljk_info : ParentClass
    {
        /// <summary>Column of another program version the verification screens (016) read and write.</summary>
        public string HeBaoNo { get; set; }
        #region Model
        /// <summary>
        /// This field and the next two hold the values of sb_ym, sb_no and hgdjc_no under longer
        /// names. The public property keeps the short name, and so does the notification string, so
        /// search for a column by its property name rather than by its field name.
        /// </summary>
        private string _DeclarationYearMonth;
        private string _DeclarationNumber;
        private string _CustomsRegistrationNumber;
        /// <summary>
        /// Not nullable: a record whose lj_date was never assigned reads DateTime.MinValue, whereas
        /// sbrq below reads null when unset.
        /// </summary>
        private DateTime _lj_date;
        private DateTime? _DeclarationDate;
        private string _ChangeOrderNumber;
        private string _CertificateNumber;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        /// <summary>
        /// The five decimal fields start at 0, so an amount that was never assigned reads the same
        /// as an explicit zero. Nothing on this object tells those two cases apart.
        /// </summary>
        private decimal _Quantity;
        private decimal _UsdAmount;
        private decimal _RmbAmount;
        private decimal _CustomsValueAmount;
        private decimal _LevyAmount;
        private string _tdcode_ID;
        private string _hgcode_ID;
        private string _note;
        private string _sb_flag;
        private string _sh_flag;
        private string _Status;
        private string _AddUserID;
        /// <summary>
        /// AddTime and UpdateTime are stored as strings, not DateTime, so whatever text a caller
        /// assigns is kept exactly as given. No parsing or conversion happens in this class.
        /// </summary>
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;
        private string _IdentifierCode;
        private string _tdcode;
        private string _tdname;
        private string _CustomsCode;
        private string _hgname;

        /// <summary>
        /// jljk_ID is the only auto-property in this class and has no backing field, so assigning
        /// it raises no change notification, unlike every other member.
        /// </summary>
        [Property("Key")]
        public string jljk_ID { get; set; }
        /// <summary>
        /// Every notifying setter from here down to hgname keeps the same order: store the value
        /// first, then notify. Any code run by the NotifyPropertyChanged call that reads the
        /// property therefore sees the new value. The setter does not compare the new value with
        /// the old one, so assigning the current value again still makes the call.
        /// </summary>
        public string sb_ym
        {
            get
            {
                return _DeclarationYearMonth;
            }
            set
            {
                _DeclarationYearMonth = value;
                // The string literal must match the property name, not the backing field. If sb_ym
                // is renamed without updating this string, notifications go out under the old
                // name.
                NotifyPropertyChanged("sb_ym");
            }
        }
        public string sb_no
        {
            get
            {
                return _DeclarationNumber;
            }
            set
            {
                _DeclarationNumber = value;
                NotifyPropertyChanged("sb_no");
            }
        }
        public string hgdjc_no
        {
            get
            {
                return _CustomsRegistrationNumber;
            }
            set
            {
                _CustomsRegistrationNumber = value;
                NotifyPropertyChanged("hgdjc_no");
            }
        }
        /// <summary>
        /// Unlike sbrq, this property cannot take null, so every caller must supply a concrete
        /// DateTime when setting it.
        /// </summary>
        public DateTime lj_date
        {
            get
            {
                return _lj_date;
            }
            set
            {
                _lj_date = value;
                NotifyPropertyChanged("lj_date");
            }
        }
        public DateTime? sbrq
        {
            get
            {
                return _DeclarationDate;
            }
            set
            {
                _DeclarationDate = value;
                NotifyPropertyChanged("sbrq");
            }
        }
        public string ChangeOrderNumber
        {
            get
            {
                return _ChangeOrderNumber;
            }
            set
            {
                _ChangeOrderNumber = value;
                NotifyPropertyChanged("ChangeOrderNumber");
            }
        }
        public string CertificateNumber
        {
            get
            {
                return _CertificateNumber;
            }
            set
            {
                _CertificateNumber = value;
                NotifyPropertyChanged("CertificateNumber");
            }
        }
        public string cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode = value;
                NotifyPropertyChanged("cmcode");
            }
        }
        public string cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname = value;
                NotifyPropertyChanged("cmname");
            }
        }
        public string cmunit
        {
            get
            {
                return _cmunit;
            }
            set
            {
                _cmunit = value;
                NotifyPropertyChanged("cmunit");
            }
        }
        public decimal Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                _Quantity = value;
                NotifyPropertyChanged("Quantity");
            }
        }
        public decimal UsdAmount
        {
            get
            {
                return _UsdAmount;
            }
            set
            {
                _UsdAmount = value;
                NotifyPropertyChanged("UsdAmount");
            }
        }
        public decimal RmbAmount
        {
            get
            {
                return _RmbAmount;
            }
            set
            {
                _RmbAmount = value;
                NotifyPropertyChanged("RmbAmount");
            }
        }
        public decimal CustomsValueAmount
        {
            get
            {
                return _CustomsValueAmount;
            }
            set
            {
                _CustomsValueAmount = value;
                NotifyPropertyChanged("CustomsValueAmount");
            }
        }
        public decimal LevyAmount
        {
            get
            {
                return _LevyAmount;
            }
            set
            {
                _LevyAmount = value;
                NotifyPropertyChanged("LevyAmount");
            }
        }
        public string tdcode_ID
        {
            get
            {
                return _tdcode_ID;
            }
            set
            {
                _tdcode_ID = value;
                NotifyPropertyChanged("tdcode_ID");
            }
        }
        public string hgcode_ID
        {
            get
            {
                return _hgcode_ID;
            }
            set
            {
                _hgcode_ID = value;
                NotifyPropertyChanged("hgcode_ID");
            }
        }
        public string note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }
        public string sb_flag
        {
            get
            {
                return _sb_flag;
            }
            set
            {
                _sb_flag = value;
                NotifyPropertyChanged("sb_flag");
            }
        }
        public string sh_flag
        {
            get
            {
                return _sh_flag;
            }
            set
            {
                _sh_flag = value;
                NotifyPropertyChanged("sh_flag");
            }
        }
        public string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
                NotifyPropertyChanged("Status");
            }
        }
        public string AddUserID
        {
            get
            {
                return _AddUserID;
            }
            set
            {
                _AddUserID = value;
                NotifyPropertyChanged("AddUserID");
            }
        }
        public string AddTime
        {
            get
            {
                return _AddTime;
            }
            set
            {
                _AddTime = value;
                NotifyPropertyChanged("AddTime");
            }
        }
        public string UpdateUserID
        {
            get
            {
                return _UpdateUserID;
            }
            set
            {
                _UpdateUserID = value;
                NotifyPropertyChanged("UpdateUserID");
            }
        }
        public string UpdateTime
        {
            get
            {
                return _UpdateTime;
            }
            set
            {
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }
        public string IdentifierCode
        {
            get
            {
                return _IdentifierCode;
            }
            set
            {
                _IdentifierCode = value;
                NotifyPropertyChanged("IdentifierCode");
            }
        }
        public string tdcode
        {
            get
            {
                return _tdcode;
            }
            set
            {
                _tdcode = value;
                NotifyPropertyChanged("tdcode");
            }
        }
        public string tdname
        {
            get
            {
                return _tdname;
            }
            set
            {
                _tdname = value;
                NotifyPropertyChanged("tdname");
            }
        }
        public string CustomsCode
        {
            get
            {
                return _CustomsCode;
            }
            set
            {
                _CustomsCode = value;
                NotifyPropertyChanged("CustomsCode");
            }
        }
        public string hgname
        {
            get
            {
                return _hgname;
            }
            set
            {
                _hgname = value;
                // hgname is the last property that notifies. Impid below is an auto-property, like
                // jljk_ID and HeBaoNo, so setting it calls nothing.
                NotifyPropertyChanged("hgname");
            }
        }
        /// <summary>
        /// The import batch the row came from.
        /// </summary>
        public string Impid { get; set; }
        #endregion Model
        /// <summary>A copy of the row for an add dialog to start from (the verification screens' add with template).</summary>
        public jljk_info Clone()
        {
            // MemberwiseClone makes a shallow copy of every field declared here and in
            // ParentClass, and it sets fields directly without calling any setter. The fields
            // declared here are strings, decimals, DateTimes and a nullable DateTime. The copy
            // shares the same string references, which cannot change in place, and gets its own
            // copies of the numbers and dates. The copy also keeps the source's jljk_ID, so a
            // caller that saves it as a new row must assign a different key itself.
            return (jljk_info)MemberwiseClone();
        }
    }
}
