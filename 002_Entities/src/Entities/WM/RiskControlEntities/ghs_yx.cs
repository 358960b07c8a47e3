using System;

namespace Entities.WM.RiskControlEntities
{
    public class ghs_yx : ParentClass
    {

        private string yx_id_;
        /// <summary>
        /// Marked as the key, so two records with the same yx_id count as one row to anything that
        /// keys on this attribute.
        /// </summary>
        [Property("Key")]
        public string yx_id
        {
            get
            {
                return yx_id_;
            }
            set
            {
                yx_id_ = value;
                // Listeners must match on "yx_id", not "YxId"; renaming either side silently
                // breaks the link.
                NotifyPropertyChanged("yx_id");
            }
        }

        private string nsrmc_;
        public string nsrmc
        {
            get
            {
                return nsrmc_;
            }
            set
            {
                nsrmc_ = value;
                NotifyPropertyChanged("nsrmc");
            }
        }

        private string lxr_;
        public string lxr
        {
            get
            {
                return lxr_;
            }
            set
            {
                lxr_ = value;
                NotifyPropertyChanged("lxr");
            }
        }

        private string zw_;
        public string zw
        {
            get
            {
                return zw_;
            }
            set
            {
                zw_ = value;
                NotifyPropertyChanged("zw");
            }
        }

        private string yjdz_;
        public string yjdz
        {
            get
            {
                return yjdz_;
            }
            set
            {
                yjdz_ = value;
                // Notification fires on every set, even when the value is unchanged.
                NotifyPropertyChanged("yjdz");
            }
        }

        private string rsv_flag_;
        public string rsv_flag
        {
            get
            {
                return rsv_flag_;
            }
            set
            {
                rsv_flag_ = value;
                NotifyPropertyChanged("rsv_flag");
            }
        }

        private string op_user_;
        public string op_user
        {
            get
            {
                return op_user_;
            }
            set
            {
                op_user_ = value;
                NotifyPropertyChanged("op_user");
            }
        }

        /// <summary>
        /// Nullable, so an unset date stays null rather than DateTime.MinValue.
        /// </summary>
        private DateTime? op_date_;
        public DateTime? op_date
        {
            get
            {
                return op_date_;
            }
            set
            {
                op_date_ = value;
                NotifyPropertyChanged("op_date");
            }
        }

        private string tz_user_;
        public string tz_user
        {
            get
            {
                return tz_user_;
            }
            set
            {
                tz_user_ = value;
                NotifyPropertyChanged("tz_user");
            }
        }

        private DateTime? tz_date_;
        public DateTime? tz_date
        {
            get
            {
                return tz_date_;
            }
            set
            {
                tz_date_ = value;
                NotifyPropertyChanged("tz_date");
            }
        }

        private string ghs_id_;
        public string ghs_id
        {
            get
            {
                return ghs_id_;
            }
            set
            {
                ghs_id_ = value;
                NotifyPropertyChanged("ghs_id");
            }
        }

        /// <summary>
        /// Kept as free text; no range or allowed set of levels is enforced.
        /// </summary>
        private string lev_;
        public string lev
        {
            get
            {
                return lev_;
            }
            set
            {
                lev_ = value;
                // Notified as "lev", which differs from both the property name and its meaning, so
                // bindings must use this exact string.
                NotifyPropertyChanged("lev");
            }
        }

    
    
        #region 调用方使用的列
        private string _ghs_bm;
        private string _nsrdjhs;
        public string ghs_bm { get { return _ghs_bm; } set { _ghs_bm = value; this.NotifyPropertyChanged("ghs_bm"); } }
        public string nsrdjhs { get { return _nsrdjhs; } set { _nsrdjhs = value; this.NotifyPropertyChanged("nsrdjhs"); } }
        #endregion
    }

    /// <summary>
    /// Payment method code-to-name pair; the code is the key, and names are notified under
    /// column-style names.
    /// </summary>
    public class dm_fkfs : ParentClass
    {
        private string fkfs_dm_;
        [Property("Key")]
        public string fkfs_dm
        {
            get
            {
                return fkfs_dm_;
            }
            set
            {
                fkfs_dm_ = value;
                // Raised after the field is written, so handlers reading fkfs_dm see the new code.
                NotifyPropertyChanged("fkfs_dm");
            }
        }

        private string fkfs_mc_;
        public string fkfs_mc
        {
            get
            {
                return fkfs_mc_;
            }
            set
            {
                fkfs_mc_ = value;
                NotifyPropertyChanged("fkfs_mc");
            }
        }

    }
}
