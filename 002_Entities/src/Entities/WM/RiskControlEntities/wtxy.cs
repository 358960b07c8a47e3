/*
 * Holds one wtxy record as thirty private fields, each wrapped by a property whose setter writes
 * the field and then calls NotifyPropertyChanged with the property name as a string literal. No
 * validation, trimming or cross-field logic happens here, so callers own every rule about content
 * and consistency. Because each notice name is a literal, renaming a property without editing its
 * literal leaves listeners hearing the old name. A new instance is an empty row: strings and
 * qd_date are null and have_fj is false until callers set them.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Derives from ParentClass, which provides NotifyPropertyChanged; it declares no constructor,
    /// so the default one leaves every field at its type default.
    /// </summary>
    public class wtxy : ParentClass
    {
        #region Model
        /// <summary>
        /// In this class the backing fields are touched only through the matching properties below,
        /// so every change made here is followed by a notice.
        /// </summary>
        private string _wtxy_id;
        private string _wtxy_no;
        private string _xy_mc;
        private string _ghs_id;
        private string _shxy_no;
        private string _nsrdj_no;
        private string _nsrmc;
        private string _lxdz;
        private string _sqlxr;
        private string _sqlxrsfzh;
        private string _sqlxrzw;
        private string _lxdh;
        private string _czh;
        private string _yjdz;
        /// <summary>
        /// The only nullable field; have_fj, by contrast, defaults to false and has no separate
        /// "not set" state.
        /// </summary>
        private DateTime? _qd_date;
        private string _yf_mc;
        private string _yf_dz;
        private string _yf_lxdh;
        private string _yf_czh;
        private string _yf_zhm;
        private string _acc_no;
        private string _khh_mc;
        private string _note;
        private string _fj;
        private string _fj_name;
        private bool _have_fj;
        /// <summary>
        /// The audit fields are two user IDs and two times, all strings, filled by callers like any
        /// other property.
        /// </summary>
        private string _AddUserID;
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;

        /// <summary>
        /// Marks wtxy_id as the key for the Property attribute's consumer.
        /// </summary>
        [Property("Key")]
        public string wtxy_id
        {
            // The notice names "wtxy_id", so listeners keyed on "AgreementId" never see this
            // change.
            set
            {
                // Assignment comes first so a listener reading the property during the notice
                // already sees the new value.
                _wtxy_id = value; NotifyPropertyChanged("wtxy_id");
            }
            // Returns the stored value as it is; no getter here raises a notice, so reading a
            // property has no side effects.
            get { return _wtxy_id; }
        }

        /// <summary>
        /// Like every setter below, this assigns and then notifies with no equality, null or empty
        /// check, so null and "" are stored as given.
        /// </summary>
        public string wtxy_no
        {
            set
            {
                _wtxy_no = value; NotifyPropertyChanged("wtxy_no");
            }
            get { return _wtxy_no; }
        }

        public string xy_mc
        {
            set
            {
                _xy_mc = value; NotifyPropertyChanged("xy_mc");
            }
            get { return _xy_mc; }
        }

        public string ghs_id
        {
            set
            {
                _ghs_id = value; NotifyPropertyChanged("ghs_id");
            }
            get { return _ghs_id; }
        }

        public string shxy_no
        {
            set
            {
                _shxy_no = value; NotifyPropertyChanged("shxy_no");
            }
            get { return _shxy_no; }
        }

        /// <summary>
        /// nsrdj_no is also a property name on ysxy_fkd; nothing in either class links the two
        /// values.
        /// </summary>
        public string nsrdj_no
        {
            set
            {
                _nsrdj_no = value; NotifyPropertyChanged("nsrdj_no");
            }
            get { return _nsrdj_no; }
        }

        public string nsrmc
        {
            set
            {
                _nsrmc = value; NotifyPropertyChanged("nsrmc");
            }
            get { return _nsrmc; }
        }

        public string lxdz
        {
            set
            {
                _lxdz = value; NotifyPropertyChanged("lxdz");
            }
            get { return _lxdz; }
        }

        public string sqlxr
        {
            set
            {
                _sqlxr = value; NotifyPropertyChanged("sqlxr");
            }
            get { return _sqlxr; }
        }

        public string sqlxrsfzh
        {
            set
            {
                _sqlxrsfzh = value; NotifyPropertyChanged("sqlxrsfzh");
            }
            get { return _sqlxrsfzh; }
        }

        public string sqlxrzw
        {
            set
            {
                _sqlxrzw = value; NotifyPropertyChanged("sqlxrzw");
            }
            get { return _sqlxrzw; }
        }

        public string lxdh
        {
            set
            {
                _lxdh = value; NotifyPropertyChanged("lxdh");
            }
            get { return _lxdh; }
        }

        public string czh
        {
            set
            {
                _czh = value; NotifyPropertyChanged("czh");
            }
            get { return _czh; }
        }

        public string yjdz
        {
            set
            {
                _yjdz = value; NotifyPropertyChanged("yjdz");
            }
            get { return _yjdz; }
        }

        /// <summary>
        /// Nullable, so an agreement can exist without a sign date; this and fj_name, have_fj and
        /// the audit fields keep names that match their notice strings.
        /// </summary>
        public DateTime? qd_date
        {
            // Assigning null is allowed and still raises a "qd_date" notice, so listeners must
            // handle a missing date.
            set
            {
                _qd_date = value; NotifyPropertyChanged("qd_date");
            }
            get { return _qd_date; }
        }

        /// <summary>
        /// The yf_ properties are grouped by prefix only; each is set and announced on its own, so
        /// updating all five raises five separate notices.
        /// </summary>
        public string yf_mc
        {
            set
            {
                _yf_mc = value; NotifyPropertyChanged("yf_mc");
            }
            get { return _yf_mc; }
        }

        public string yf_dz
        {
            set
            {
                _yf_dz = value; NotifyPropertyChanged("yf_dz");
            }
            get { return _yf_dz; }
        }

        public string yf_lxdh
        {
            set
            {
                _yf_lxdh = value; NotifyPropertyChanged("yf_lxdh");
            }
            get { return _yf_lxdh; }
        }

        public string yf_czh
        {
            set
            {
                _yf_czh = value; NotifyPropertyChanged("yf_czh");
            }
            get { return _yf_czh; }
        }

        public string yf_zhm
        {
            set
            {
                _yf_zhm = value; NotifyPropertyChanged("yf_zhm");
            }
            get { return _yf_zhm; }
        }

        /// <summary>
        /// acc_no and khh_mc are independent strings; filling one does not require or change the
        /// other.
        /// </summary>
        public string acc_no
        {
            set
            {
                _acc_no = value; NotifyPropertyChanged("acc_no");
            }
            get { return _acc_no; }
        }

        public string khh_mc
        {
            set
            {
                _khh_mc = value; NotifyPropertyChanged("khh_mc");
            }
            get { return _khh_mc; }
        }

        public string note
        {
            set
            {
                _note = value; NotifyPropertyChanged("note");
            }
            get { return _note; }
        }

        /// <summary>
        /// fj, fj_name and have_fj are set independently; nothing here keeps have_fj in
        /// step with whether an attachment is present.
        /// </summary>
        public string fj
        {
            set
            {
                _fj = value; NotifyPropertyChanged("fj");
            }
            get { return _fj; }
        }

        /// <summary>
        /// fj_name is kept apart from fj, so clearing fj leaves fj_name as it was unless the caller
        /// clears both.
        /// </summary>
        public string fj_name
        {
            set
            {
                _fj_name = value; NotifyPropertyChanged("fj_name");
            }
            get { return _fj_name; }
        }

        public bool have_fj
        {
            // A notice is raised even when the new value equals the old one, as in every setter
            // here.
            set
            {
                _have_fj = value; NotifyPropertyChanged("have_fj");
            }
            get { return _have_fj; }
        }

        /// <summary>
        /// AddUserID and AddTime are never set by this class itself; code that creates a record
        /// must fill them.
        /// </summary>
        public string AddUserID
        {
            set
            {
                _AddUserID = value; NotifyPropertyChanged("AddUserID");
            }
            get { return _AddUserID; }
        }

        /// <summary>
        /// Audit times are plain strings, so their format depends entirely on whoever sets them.
        /// </summary>
        public string AddTime
        {
            set
            {
                _AddTime = value; NotifyPropertyChanged("AddTime");
            }
            get { return _AddTime; }
        }

        public string UpdateUserID
        {
            set
            {
                _UpdateUserID = value; NotifyPropertyChanged("UpdateUserID");
            }
            get { return _UpdateUserID; }
        }

        /// <summary>
        /// UpdateTime is stored as given and never compared with AddTime, so an update time earlier
        /// than the add time is accepted.
        /// </summary>
        public string UpdateTime
        {
            set
            {
                _UpdateTime = value; NotifyPropertyChanged("UpdateTime");
            }
            get { return _UpdateTime; }
        }
        #endregion Model
    }
}
