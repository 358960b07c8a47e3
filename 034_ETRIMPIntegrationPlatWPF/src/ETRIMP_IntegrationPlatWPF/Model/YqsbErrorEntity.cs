/*
 * Holds one bool flag for each field of a record, 13 in all, for a WPF view to bind to. Each
 * setter raises PropertyChanged under its own property name, so a binding refreshes as soon as a
 * flag changes. Every flag is initialised to false, and the constructor then runs
 * ErrorFlags.SetAll(this, false). Several names match string or DateTime properties on
 * BgdErrorShowEntity, but here every one is a bool.
 */
using ElraDor.Helper;
using System.Xml.Serialization;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class YqsbErrorEntity : ObservableObject
    {
        /// <summary>
        /// The false initializer here and the constructor's reset both leave this flag false,
        /// whichever of the two touches it.
        /// </summary>
        private bool _yqsb_ID = false;
        public bool yqsb_ID
        {
            set
            {
                _yqsb_ID = value;
                // The string must equal the property name; a mismatch would leave bindings on
                // yqsb_ID stale. The same holds for each setter in this class.
                RaisePropertyChanged("yqsb_ID");
            }
            get
            {
                return _yqsb_ID;
            }
        }

        private bool _sb_ym = false;
        public bool sb_ym
        {
            set
            {
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
            get
            {
                return _sb_ym;
            }
        }

        //申报流水号
        private bool _sb_no = false;
        public bool sb_no
        {
            set
            {
                _sb_no = value;
                RaisePropertyChanged("sb_no");
            }
            get
            {
                return _sb_no;
            }
        }

        //报关单号
        private bool _bgd_no = false;
        /// <summary>
        /// Same name as the string bgd_no on BgdErrorShowEntity, but it is a flag here, not a
        /// number.
        /// </summary>
        public bool bgd_no
        {
            set
            {
                _bgd_no = value;
                RaisePropertyChanged("bgd_no");
            }
            get
            {
                return _bgd_no;
            }
        }
        //电子账册号
        private bool _dlzm_no = false;
        public bool dlzm_no
        {
            set
            {
                _dlzm_no = value;
                RaisePropertyChanged("dlzm_no");
            }
            get
            {
                return _dlzm_no;
            }
        }

        //审核通过时间
        private bool _lj_date = false;
        /// <summary>
        /// A bool flag here, while BgdErrorShowEntity's lj_date holds a DateTime.
        /// </summary>
        public bool lj_date
        {
            set
            {
                _lj_date = value;
                RaisePropertyChanged("lj_date");
            }
            get
            {
                return _lj_date;
            }
        }
        //企业海关代码
        private bool _cmcode = false;
        public bool cmcode
        {
            set
            {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
            get
            {
                return _cmcode;
            }
        }
        //企业海关名称
        private bool _cmname = false;
        public bool cmname
        {
            set
            {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
            get
            {
                return _cmname;
            }
        }
        /// <summary>
        /// yqyy and yqyy_name are separate flags, so setting one leaves the other unchanged.
        /// </summary>
        private bool _yqyy = false;
        public bool yqyy
        {
            set
            {
                _yqyy = value;
                RaisePropertyChanged("yqyy");
            }
            get
            {
                return _yqyy;
            }
        }

        private bool _yqyy_name = false;
        public bool yqyy_name
        {
            set
            {
                _yqyy_name = value;
                RaisePropertyChanged("yqyy_name");
            }
            get
            {
                return _yqyy_name;
            }
        }
        //数据备注
        private bool _note = false;
        public bool note
        {
            set
            {
                _note = value;
                RaisePropertyChanged("note");
            }
            get
            {
                return _note;
            }
        }
        /// <summary>
        /// zyfp_no and inv_no are separate flags and change independently.
        /// </summary>
        private bool _zyfp_no = false;
        public bool zyfp_no
        {
            set
            {
                _zyfp_no = value;
                RaisePropertyChanged("zyfp_no");
            }
            get
            {
                return _zyfp_no;
            }
        }

        private bool _inv_no = false;
        public bool inv_no
        {
            set
            {
                _inv_no = value;
                RaisePropertyChanged("inv_no");
            }
            get
            {
                return _inv_no;
            }
        }

        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private void OnForm_InformationCompleted()
        {
            ErrorFlags.SetAll(this, false);
        }

        /// <summary>
        /// Field initializers run before this body, so every flag is already false when the reset
        /// runs.
        /// </summary>
        public YqsbErrorEntity()
        {
            //默认进行初始化
            OnForm_InformationCompleted();
        }
    }
}
