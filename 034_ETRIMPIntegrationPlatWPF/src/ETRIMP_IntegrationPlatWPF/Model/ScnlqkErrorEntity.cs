/*
 * Holds nine boolean flags, each a property whose setter stores the value and then calls
 * RaisePropertyChanged from the ObservableObject base with the property's own name, so views bound
 * to these properties can refresh.
 */
using ElraDor.Helper;



namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 生产运营健康状况数据
    /// </summary>
    public class ScnlqkErrorEntity : ObservableObject
    {
        /// <summary>
        /// 是否重复
        /// </summary>
        private bool _scnlqk_ID;
        public bool scnlqk_ID
        {
            get
            {
                return _scnlqk_ID;
            }
            // The notification fires on every set, even when the new value equals the old one, so
            // listeners can get events with no real change.
            set
            {
                _scnlqk_ID = value;
                // The string must match the property name exactly, or bindings on scnlqk_ID are
                // not refreshed.
                RaisePropertyChanged("scnlqk_ID");
            }
        }

        /// <summary>
        /// 年月
        /// </summary>
        private bool _sb_ym;

        /// <summary>
        /// Typed as bool like every other property here, so it holds only a true/false state, not a
        /// year-month value.
        /// </summary>
        public bool sb_ym
        {
            get { return _sb_ym; }
            set 
            { 
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
        }
        /// <summary>
        /// 生产装置开工情况
        /// </summary>
        private bool _sccsqk;
        public bool sccsqk
        {
            get { return _sccsqk; }
            set 
            {
                _sccsqk = value;
                RaisePropertyChanged("sccsqk");
            }
        }

        /// <summary>
        /// 生产装置事故情况
        /// </summary>
        private bool _scsbqk;
        public bool scsbqk
        {
            get { return _scsbqk; }
            set
            {
                _scsbqk = value;
                RaisePropertyChanged("scsbqk");
            }
        }

        /// <summary>
        /// 财年情况
        /// </summary>
        private bool _cnqk;
        public bool cnqk
        {
            get { return _cnqk; }
            set
            {
                _cnqk = value;
                RaisePropertyChanged("cnqk");
            }
        }
        /// <summary>
        /// 用工情况
        /// </summary>
        private bool _ygqk;

        public bool ygqk
        {
            get { return _ygqk; }
            set 
            {
                _ygqk = value;
                RaisePropertyChanged("ygqk");
            }
        }

        /// <summary>
        /// 职教论坛
        /// </summary>
        private bool _zjlqk;
        public bool zjlqk
        {
            get { return _zjlqk; }
            set 
            { 
                _zjlqk = value;
                RaisePropertyChanged("zjlqk");
            }
        }
        /// <summary>
        /// 示范中介
        /// </summary>
        private bool _fszl;
        public bool fszl
        {
            get { return _fszl; }
            set 
            { 
                // The value is assigned before notifying, so handlers that read fszl during the
                // event see the new value.
                _fszl =value;
                RaisePropertyChanged("fszl");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private bool _note;
        public bool note
        {
            get { return _note; }
            set 
            { 
                _note = value;
                // A flag added to this class needs the same field, property and matching name
                // string to be observable.
                RaisePropertyChanged("note");
            }
        }
    }
}
