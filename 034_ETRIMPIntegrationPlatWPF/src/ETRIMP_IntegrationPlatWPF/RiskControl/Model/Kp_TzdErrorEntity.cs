/*
 * Holds five boolean flags for one record, each kept in a private field and exposed through a
 * property whose setter assigns the field and then calls RaisePropertyChanged from
 * ObservableObject with the property name as a string literal. The properties do not depend on one
 * another and can be set in any order.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class Kp_TzdErrorEntity: ObservableObject
    {
        private bool _kpTzdId;
        private bool _ghsId;
        private bool _gxhtNo;
        private bool _kpTzdNo;
        private bool _kptzdrq;

        /// <summary>
        /// Nothing is initialised here, so all five flags start false and no notification is raised
        /// at construction.
        /// </summary>
        public Kp_TzdErrorEntity()
        {
        }

        public bool kp_tzd_id
        {
            get
            {
                return _kpTzdId;
            }
            set
            {
                _kpTzdId = value;
                RaisePropertyChanged("kp_tzd_id");
            }
        }

        public bool ghs_id
        {
            get
            {
                return _ghsId;
            }
            set
            {
                _ghsId = value;
                RaisePropertyChanged("ghs_id");
            }
        }

        public bool gxht_no
        {
            get
            {
                return _gxhtNo;
            }
            set
            {
                _gxhtNo = value;
                RaisePropertyChanged("gxht_no");
            }
        }      
        

        public bool kp_tzd_no
        {
            get
            {
                return _kpTzdNo;
            }
            set
            {
                _kpTzdNo = value;
                RaisePropertyChanged("kp_tzd_no");
            }
        }

        public bool kptzdrq
        {
            get
            {
                return _kptzdrq;
            }
            set
            {
                _kptzdrq = value;
                // As with the other setters, this one notifies even when the new value equals the
                // old one.
                RaisePropertyChanged("kptzdrq");
            }
        }
    }
}
