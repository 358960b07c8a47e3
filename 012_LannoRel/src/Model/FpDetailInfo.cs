/*
 * Holds one invoice-related record for WPF data binding. Most setters store the value and then
 * call the inherited RaisePropertyChanged, so bound views refresh. A block of plain
 * auto-properties in the middle raises nothing. No property validates or derives its value; the
 * class only carries data for its callers.
 */
using System;
using System.Collections.Generic;
using ElraDor.Helper;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using Entities;

namespace LannoRel.Model
{
    public class FpDetailInfo : ObservableObject
    {
        private string _kp_hzd_id;

        /// <summary>
        /// The string given to RaisePropertyChanged must match the property name exactly, or
        /// bindings keep showing the old value after a rename.
        /// </summary>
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

        private DateTime? _kp_date;

        public DateTime? kp_date
        {
            get { return _kp_date; }
            set { _kp_date = value;
            this.RaisePropertyChanged(nameof(kp_date));
            }
        }

        private List<kp_tzd_glxx> _glxxList;

        /// <summary>
        /// Notification fires only when the whole list is replaced; adding or removing items in the
        /// same List&lt;T&gt; raises nothing for bound views.
        /// </summary>
        public List<kp_tzd_glxx> glxxList
        {
            get { return _glxxList; }
            set { _glxxList = value;
            this.RaisePropertyChanged(nameof(glxxList));
            }
        }

            // the red-letter write's names on a seller-invoice row (code, number, buyer, amount, unit price, kind, category)
        public string ID { get; set; }
        /// <summary>
        /// These auto-properties, and ID above, raise no change notification, so a bound view shows
        /// their first value but not later changes.
        /// </summary>
        public string fp { get; set; }
        public string fp_hm { get; set; }
        public string gfmc { get; set; }
        /// <summary>
        /// Unset decimals read as 0, which cannot be told apart from a real zero amount.
        /// </summary>
        public decimal fpdjhj { get; set; }
        public decimal pri { get; set; }
        public string fpzldm { get; set; }
        public string cplb { get; set; }
        public string Kptzs_no { get; set; }
    

        // the red-letter summary's detail names
        private string _Ybhs_w;
        /// <summary>
        /// Backing fields carry a _w suffix, but the notification uses the bare property name,
        /// which is what bindings listen for.
        /// </summary>
        public string Ybhs { get { return _Ybhs_w; } set { _Ybhs_w = value; this.RaisePropertyChanged("Ybhs"); } }
        private string _Registno_w;
        public string Registno { get { return _Registno_w; } set { _Registno_w = value; this.RaisePropertyChanged("Registno"); } }
        private string _Pzhs_w;
        public string Pzhs { get { return _Pzhs_w; } set { _Pzhs_w = value; this.RaisePropertyChanged("Pzhs"); } }
        private string _Nosi_curr1_w;
        public string Nosi_curr1 { get { return _Nosi_curr1_w; } set { _Nosi_curr1_w = value; this.RaisePropertyChanged("Nosi_curr1"); } }
        private string _Mark_no_w;
        public string Mark_no { get { return _Mark_no_w; } set { _Mark_no_w = value; this.RaisePropertyChanged("Mark_no"); } }
        private string _Kptzs_id_w;
        public string Kptzs_id { get { return _Kptzs_id_w; } set { _Kptzs_id_w = value; this.RaisePropertyChanged("Kptzs_id"); } }
        private string _Kphzd_no_w;
        public string Kphzd_no { get { return _Kphzd_no_w; } set { _Kphzd_no_w = value; this.RaisePropertyChanged("Kphzd_no"); } }
        private string _Decl_no_w;
        public string Decl_no { get { return _Decl_no_w; } set { _Decl_no_w = value; this.RaisePropertyChanged("Decl_no"); } }
    }
}
