/*
 * Holds a fixed set of true/false flags, one per public property, and raises a change notification
 * whenever any of them is assigned. Each property reads and writes only its own private field, and
 * each setter calls RaisePropertyChanged with that property's own name. No property depends on
 * another, so the flags can be set in any order. The backing fields start at the bool default of
 * false, and the constructor then runs 初始化 once before the object is handed back.
 */
using ElraDor.Helper;

namespace SyneTia.Model
{
    public partial class SCWtckInfoTaxErrorEntiy : ObservableObject
    {
        /// <summary>
        /// These are the backing fields, one for each public property below. Writing a field
        /// directly, instead of through its property, stores the value without raising any change
        /// notification.
        /// </summary>
        private bool ss_ym_;
        private bool sb_no_;
        private bool no_;
        private bool st_nsrdj_;
        private bool st_cpname_;
        private bool st_cpcode_;
        private bool item_no_;
        private bool dlxy_no_;
        private bool bgd_no_;
        private bool lj_date_;
        private bool cmcode_;
        private bool cmname_;
        private bool bicode_ID_;
        private bool bicode_;
        private bool biname_;
        private bool amt_;
        private bool sb_swname_;
        private bool note_;
        private bool ycj_no_;
        private bool sb_flag_;
        private bool sh_flag_;
        private bool flag_;
        private bool sb_rsv_;
        private bool rsv_str_;
        private bool dzsbh_;
        private bool bsy_;
        private bool AddTime_;

        /// <summary>
        /// Every property follows the same pattern. The getter returns the field as is. The setter
        /// stores the new value and then notifies, without comparing it to the old value, so
        /// assigning the same value again still raises a notification.
        /// </summary>
        public bool ss_ym
        {
            get
            {
                return ss_ym_;
            }
            set
            {
                // The value is stored before the notification so that a listener reading ss_ym
                // during the callback already sees the new value. Swapping these two lines would
                // hand the listener the old value instead.
                ss_ym_ = value;
                // This string must match the property name exactly. It is a plain literal that the
                // compiler does not check, so renaming ss_ym without also changing this text would
                // announce a name that no longer exists on the class.
                this.RaisePropertyChanged("ss_ym");
            }
        }

        public bool sb_no
        {
            get
            {
                return sb_no_;
            }
            set
            {
                sb_no_ = value;
                this.RaisePropertyChanged("sb_no");
            }
        }

        public bool no
        {
            get
            {
                return no_;
            }
            set
            {
                no_ = value;
                this.RaisePropertyChanged("no");
            }
        }

        public bool st_nsrdj
        {
            get
            {
                return st_nsrdj_;
            }
            set
            {
                st_nsrdj_ = value;
                this.RaisePropertyChanged("st_nsrdj");
            }
        }

        public bool st_cpname
        {
            get
            {
                return st_cpname_;
            }
            set
            {
                st_cpname_ = value;
                this.RaisePropertyChanged("st_cpname");
            }
        }

        public bool st_cpcode
        {
            get
            {
                return st_cpcode_;
            }
            set
            {
                st_cpcode_ = value;
                this.RaisePropertyChanged("st_cpcode");
            }
        }

        public bool item_no
        {
            get
            {
                return item_no_;
            }
            set
            {
                item_no_ = value;
                this.RaisePropertyChanged("item_no");
            }
        }

        public bool dlxy_no
        {
            get
            {
                return dlxy_no_;
            }
            set
            {
                dlxy_no_ = value;
                this.RaisePropertyChanged("dlxy_no");
            }
        }

        public bool bgd_no
        {
            get
            {
                return bgd_no_;
            }
            set
            {
                bgd_no_ = value;
                this.RaisePropertyChanged("bgd_no");
            }
        }

        public bool lj_date
        {
            get
            {
                return lj_date_;
            }
            set
            {
                lj_date_ = value;
                this.RaisePropertyChanged("lj_date");
            }
        }

        public bool cmcode
        {
            get
            {
                return cmcode_;
            }
            set
            {
                cmcode_ = value;
                this.RaisePropertyChanged("cmcode");
            }
        }

        public bool cmname
        {
            get
            {
                return cmname_;
            }
            set
            {
                cmname_ = value;
                this.RaisePropertyChanged("cmname");
            }
        }

        /// <summary>
        /// bicode_ID and bicode are separate flags with separate fields and separate notification
        /// names. Setting one leaves the other unchanged and announces only its own name.
        /// </summary>
        public bool bicode_ID
        {
            get
            {
                return bicode_ID_;
            }
            set
            {
                bicode_ID_ = value;
                this.RaisePropertyChanged("bicode_ID");
            }
        }

        public bool bicode
        {
            get
            {
                return bicode_;
            }
            set
            {
                bicode_ = value;
                this.RaisePropertyChanged("bicode");
            }
        }

        public bool biname
        {
            get
            {
                return biname_;
            }
            set
            {
                biname_ = value;
                this.RaisePropertyChanged("biname");
            }
        }

        public bool amt
        {
            get
            {
                return amt_;
            }
            set
            {
                amt_ = value;
                this.RaisePropertyChanged("amt");
            }
        }

        public bool sb_swname
        {
            get
            {
                return sb_swname_;
            }
            set
            {
                sb_swname_ = value;
                this.RaisePropertyChanged("sb_swname");
            }
        }

        public bool note
        {
            get
            {
                return note_;
            }
            set
            {
                note_ = value;
                this.RaisePropertyChanged("note");
            }
        }

        public bool ycj_no
        {
            get
            {
                return ycj_no_;
            }
            set
            {
                ycj_no_ = value;
                this.RaisePropertyChanged("ycj_no");
            }
        }

        public bool sb_flag
        {
            get
            {
                return sb_flag_;
            }
            set
            {
                sb_flag_ = value;
                this.RaisePropertyChanged("sb_flag");
            }
        }

        public bool sh_flag
        {
            get
            {
                return sh_flag_;
            }
            set
            {
                sh_flag_ = value;
                this.RaisePropertyChanged("sh_flag");
            }
        }

        /// <summary>
        /// sb_flag, sh_flag and flag are three independent booleans. Assigning one raises a
        /// notification only under its own name, and the other two keep their values.
        /// </summary>
        public bool flag
        {
            get
            {
                return flag_;
            }
            set
            {
                flag_ = value;
                this.RaisePropertyChanged("flag");
            }
        }

        public bool sb_rsv
        {
            get
            {
                return sb_rsv_;
            }
            set
            {
                sb_rsv_ = value;
                this.RaisePropertyChanged("sb_rsv");
            }
        }

        public bool rsv_str
        {
            get
            {
                return rsv_str_;
            }
            set
            {
                rsv_str_ = value;
                this.RaisePropertyChanged("rsv_str");
            }
        }

        public bool dzsbh
        {
            get
            {
                return dzsbh_;
            }
            set
            {
                dzsbh_ = value;
                this.RaisePropertyChanged("dzsbh");
            }
        }

        public bool bsy
        {
            get
            {
                return bsy_;
            }
            set
            {
                bsy_ = value;
                this.RaisePropertyChanged("bsy");
            }
        }

        /// <summary>
        /// AddTime is a bool like every other property here, not a time value. Its setter announces
        /// the change under the name "AddTime", following the same store-then-notify order.
        /// </summary>
        public bool AddTime
        {
            get
            {
                return AddTime_;
            }
            set
            {
                AddTime_ = value;
                this.RaisePropertyChanged("AddTime");
            }
        }

        /// <summary>
        /// Construction does nothing except call 初始化, so any setup an instance needs before use has
        /// to happen in that method. When it starts, every field still holds false.
        /// </summary>
        public SCWtckInfoTaxErrorEntiy()
        {
            // If 初始化 assigns values through the properties, each assignment raises its
            // notification while the object is still being constructed.
            初始化();
        }
    }
}
