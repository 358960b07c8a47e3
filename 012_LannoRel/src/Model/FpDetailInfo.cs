using System;
using System.Collections.Generic;
using ElraDor.Helper;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using Entities;

namespace LannoRel.Model
{
    /// <summary>
    /// Each setter raises PropertyChanged unconditionally, even when the value is unchanged, so
    /// bound views refresh on every assignment.
    /// </summary>
    public class FpDetailInfo : ObservableObject
    {
        private string _kp_hzd_id;

        public string kp_hzd_id
        {
            get { return _kp_hzd_id; }
            set 
            { 
                _kp_hzd_id = value;
                this.RaisePropertyChanged("kp_hzd_id");
            }
        }

        private string _fp_no;

        public string fp_no
        {
            get { return _fp_no; }
            set 
            {
                _fp_no = value;
                this.RaisePropertyChanged("fp_no");
            }
        }

        private string _fp_dm;

        public string fp_dm
        {
            get { return _fp_dm; }
            set { _fp_dm = value;
            this.RaisePropertyChanged("fp_dm");
            }
        }

        /// <summary>
        /// Nullable so a record without an invoice date can bind as empty rather than as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _kp_date;

        public DateTime? kp_date
        {
            get { return _kp_date; }
            set { _kp_date = value;
            // nameof keeps the raised name in step with the property if it is renamed; the earlier
            // setters use literal strings that would not follow.
            this.RaisePropertyChanged(nameof(kp_date));
            }
        }

        /// <summary>
        /// Replacing the list notifies bindings, but adding or removing items inside it raises
        /// nothing, because List does not report changes.
        /// </summary>
        private List<kp_tzd_glxx> _glxxList;

        public List<kp_tzd_glxx> glxxList
        {
            get { return _glxxList; }
            set { _glxxList = value;
            this.RaisePropertyChanged(nameof(glxxList));
            }
        }

    }
}
