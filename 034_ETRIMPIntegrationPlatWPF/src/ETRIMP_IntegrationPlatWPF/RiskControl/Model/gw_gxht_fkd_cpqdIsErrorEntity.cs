/*
 * Keeps 14 true-or-false flags for a second kind of record, each behind a property whose setter
 * stores the value and then raises a change notification through ObservableObject under the
 * property's name. The constructor passes the instance to ErrorFlags.SetAll with false. Several
 * names, such as gxht_id, gxht_fkd_id, je, op_user and note, also appear in
 * gw_gxht_fkdIsErrorEntity, but the two classes share no state, so a flag set on one never changes
 * the other.
 */
using ElraDor.Helper;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public  class gw_gxht_fkd_cpqdIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private static void RestModelPropertyToFalse(object entity)
        {
            ErrorFlags.SetAll(entity, false);
        }

        /// <summary>
        /// There is one backing field for each property below, and each is false under C# rules
        /// before the constructor body runs.
        /// </summary>
        private bool _gxht_fkd_cpqd_id;
        private bool _gxht_id;
        private bool _gxht_fkd_id;
        private bool _cmname;
        private bool _ggxh;
        private bool _unitcode;
        private bool _qnt;
        private bool _pri;
        private bool _je;
        private bool _op_user;
        //操作人
        private bool _op_date;
        //单据操作日期
        private bool _tz_user;
        //停止人
        private bool _tz_date;
        //停止日期
        private bool _note;
        //备注
        public bool gxht_fkd_cpqd_id
        {
            get
            {
                return _gxht_fkd_cpqd_id;
            }
            set
            {
                // The value is stored before the notification, so a listener that reads
                // gxht_fkd_cpqd_id during the notification sees the new value.
                _gxht_fkd_cpqd_id = value;
                // This literal is the only link between the notification and the property, so it
                // must be changed whenever the property is renamed.
                base.RaisePropertyChanged("gxht_fkd_cpqd_id");
            }
        }
        public bool gxht_id
        {
            get
            {
                return _gxht_id;
            }
            set
            {
                _gxht_id = value;
                base.RaisePropertyChanged("gxht_id");
            }
        }
        public bool gxht_fkd_id
        {
            get
            {
                return _gxht_fkd_id;
            }
            set
            {
                _gxht_fkd_id = value;
                base.RaisePropertyChanged("gxht_fkd_id");
            }
        }
        public bool cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname = value;
                base.RaisePropertyChanged("cmname");
            }
        }
        public bool ggxh
        {
            get
            {
                return _ggxh;
            }
            set
            {
                _ggxh = value;
                base.RaisePropertyChanged("ggxh");
            }
        }
        public bool unitcode
        {
            get
            {
                return _unitcode;
            }
            set
            {
                _unitcode = value;
                base.RaisePropertyChanged("unitcode");
            }
        }
        public bool qnt
        {
            get
            {
                return _qnt;
            }
            set
            {
                _qnt = value;
                base.RaisePropertyChanged("qnt");
            }
        }
        public bool pri
        {
            get
            {
                return _pri;
            }
            set
            {
                _pri = value;
                base.RaisePropertyChanged("pri");
            }
        }
        /// <summary>
        /// There is no comparison before RaisePropertyChanged, so each assignment notifies, even
        /// one that leaves the value unchanged.
        /// </summary>
        public bool je
        {
            get
            {
                return _je;
            }
            set
            {
                _je = value;
                base.RaisePropertyChanged("je");
            }
        }
        public bool op_user
        {
            get
            {
                return _op_user;
            }
            set
            {
                _op_user = value;
                base.RaisePropertyChanged("op_user");
            }
        }
        public bool op_date
        {
            get
            {
                return _op_date;
            }
            set
            {
                _op_date = value;
                base.RaisePropertyChanged("op_date");
            }
        }
        public bool tz_user
        {
            get
            {
                return _tz_user;
            }
            set
            {
                _tz_user = value;
                base.RaisePropertyChanged("tz_user");
            }
        }
        public bool tz_date
        {
            get
            {
                return _tz_date;
            }
            set
            {
                _tz_date = value;
                base.RaisePropertyChanged("tz_date");
            }
        }
        public bool note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                base.RaisePropertyChanged("note");
            }
        }
        /// <summary>
        /// Each new instance runs the reset once. Because the fields already start false and SetAll
        /// is given false, a fresh entity has all 14 flags false unless the helper does otherwise.
        /// </summary>
        public gw_gxht_fkd_cpqdIsErrorEntity()
        {
            RestModelPropertyToFalse(this);
        }
    }
}
