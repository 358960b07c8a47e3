/*
 * Holds one boolean per named field of a record, so that a WPF view can bind to each flag
 * separately. Each setter stores the value first and then, for most properties, calls the base
 * RaisePropertyChanged with the property's own name, so bound controls re-read it. The four *_flag
 * properties from bgd_flag to jhpz_flag only store the value.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class WuXXErrorEntity : ObservableObject
    {
        /// <summary>
        /// Every backing field starts as false, so a new instance has no flag set until a caller
        /// assigns one.
        /// </summary>
        private bool _ldlp_no;
        private bool _bgd_no;
        private bool _dlzm_no;
        private bool _wtzm_no;
        private bool _ckxx_flag;
        private bool _zyfp_no;
        private bool _bgd_flag;
        private bool _dlzm_flag;
        private bool _wtzm_flag;
        private bool _jhpz_flag;
        private bool _wuxx_ID;
        private bool _sb_ym;
        private bool _sb_pc;
        private bool _sb_no;
        private bool _dzxx_type;
        private bool _dzxx_no;
        private bool _dzxx_name;
        private bool _dzxx_date;
        private bool _note;

        public bool ldlp_no
        {
            get { return _ldlp_no; }
            // The string passed must match the property name exactly. If a property is renamed and
            // this literal is not, the notification names a property that does not exist, and
            // bindings to the new name stop refreshing.
            set { _ldlp_no = value;RaisePropertyChanged("ldlp_no"); }
        }

        public bool bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; RaisePropertyChanged("bgd_no"); }
        }

        public bool dlzm_no
        {
            get { return _dlzm_no; }
            set { _dlzm_no = value; RaisePropertyChanged("dlzm_no"); }
        }

        public bool wtzm_no
        {
            get { return _wtzm_no; }
            set { _wtzm_no = value; RaisePropertyChanged("wtzm_no"); }
        }

        public bool ckxx_flag
        {
            get { return _ckxx_flag; }
            set { _ckxx_flag = value; RaisePropertyChanged("ckxx_flag"); }
        }

        public bool zyfp_no
        {
            get { return _zyfp_no; }
            set { _zyfp_no = value; RaisePropertyChanged("zyfp_no"); }
        }

        /// <summary>
        /// This setter and the next three raise no change notification, so a view bound to them
        /// shows the value read at binding time and does not update on later assignments.
        /// </summary>
        public bool bgd_flag
        {
            get { return _bgd_flag; }
            set { _bgd_flag = value; }
        }

        public bool dlzm_flag
        {
            get { return _dlzm_flag; }
            set { _dlzm_flag = value; }
        }

        public bool wtzm_flag
        {
            get { return _wtzm_flag; }
            set { _wtzm_flag = value; }
        }

        public bool jhpz_flag
        {
            get { return _jhpz_flag; }
            set { _jhpz_flag = value; }
        }

        /// <summary>
        /// Despite the ID suffix, this is a bool like the other flags and carries no identifier
        /// value.
        /// </summary>
        public bool wuxx_ID
        {
            get { return _wuxx_ID; }
            set { _wuxx_ID = value; RaisePropertyChanged("wuxx_ID"); }
        }

        public bool sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; RaisePropertyChanged("sb_ym"); }
        }

        public bool sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; RaisePropertyChanged("sb_pc"); }
        }

        public bool sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; RaisePropertyChanged("sb_no"); }
        }

        public bool dzxx_type
        {
            get { return _dzxx_type; }
            set { _dzxx_type = value; RaisePropertyChanged("dzxx_type"); }
        }

        public bool dzxx_no
        {
            get { return _dzxx_no; }
            set { _dzxx_no = value; RaisePropertyChanged("dzxx_no"); }
        }

        public bool dzxx_name
        {
            get { return _dzxx_name; }
            set { _dzxx_name = value; RaisePropertyChanged("dzxx_name"); }
        }

        public bool dzxx_date
        {
            get { return _dzxx_date; }
            set { _dzxx_date = value; RaisePropertyChanged("dzxx_date"); }
        }

        public bool note
        {
            get { return _note; }
            // The notification fires on every assignment, even when the new value equals the
            // stored one.
            set { _note = value; RaisePropertyChanged("note"); }
        }


    }
}
