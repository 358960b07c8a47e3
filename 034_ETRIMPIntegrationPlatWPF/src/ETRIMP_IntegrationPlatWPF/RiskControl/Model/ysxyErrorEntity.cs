/*
 * Holds a set of independent boolean flags in a class derived from ObservableObject. Each property
 * reads and writes its own private backing field. Its setter then passes the property's own name,
 * as a string, to the base class's RaisePropertyChanged. No property touches another's field, and
 * each setter does nothing beyond that one call, so the flags can be set in any order. A new
 * instance starts with every flag false, since the constructor sets nothing.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class ysxyErrorEntity : ObservableObject
    {
        /// <summary>
        /// Each backing field ends in an underscore and is used only by the property with the same
        /// stem, for example ysxy_id_ by ysxy_id.
        /// </summary>
        private bool ysxy_id_;

        private bool gxht_id_;

        private bool hdxy_id_;

        private bool xy_no_;

        private bool xy_mc_;

        private bool cyr_;

        private bool qdr_;

        private bool qd_date_;

        private bool lxr_;

        private bool hwmc_;

        private bool ysfs_;

        private bool ysfsname_;

        private bool mdd_;

        private bool yf_;

        private bool st_date_;

        private bool end_date_;

        private bool sqr_;

        private bool sq_date_;

        private bool cjr_;

        private bool cj_date_;

        private bool spr_;

        private bool sp_date_;

        private bool spyj_;

        private bool sp_flag_;

        private bool op_user_;

        private bool op_date_;

        private bool tz_user_;

        private bool tz_date_;

        private bool note_;

        private bool flag_;

        private bool ht_mc_;

        private bool gxht_no_;

        private bool khh_;

        private bool acc_no_;

        private bool hdxy_no_;

        public bool ysxy_id
		{
			get
			{
				return this.ysxy_id_;
			}
			set
			{
				// The field is written before the base call, so anything that reads ysxy_id while
				// that call runs already sees the new value; swapping the two lines would expose
				// the old one.
				this.ysxy_id_ = value;
				// The string must match the property name exactly; a rename that leaves this
				// literal unchanged would pass a name that no longer exists on the class.
				base.RaisePropertyChanged("ysxy_id");
			}
		}

		public bool gxht_id
		{
			get
			{
				return this.gxht_id_;
			}
			set
			{
				// There is no comparison with the old value, so assigning true to a flag that is
				// already true still calls RaisePropertyChanged.
				this.gxht_id_ = value;
				base.RaisePropertyChanged("gxht_id");
			}
		}

		public bool hdxy_id
		{
			get
			{
				return this.hdxy_id_;
			}
			set
			{
				this.hdxy_id_ = value;
				base.RaisePropertyChanged("hdxy_id");
			}
		}

		public bool xy_no
		{
			get
			{
				return this.xy_no_;
			}
			set
			{
				this.xy_no_ = value;
				base.RaisePropertyChanged("xy_no");
			}
		}

		public bool xy_mc
		{
			get
			{
				return this.xy_mc_;
			}
			set
			{
				this.xy_mc_ = value;
				base.RaisePropertyChanged("xy_mc");
			}
		}

		public bool cyr
		{
			get
			{
				return this.cyr_;
			}
			set
			{
				this.cyr_ = value;
				base.RaisePropertyChanged("cyr");
			}
		}

		public bool qdr
		{
			get
			{
				return this.qdr_;
			}
			set
			{
				this.qdr_ = value;
				base.RaisePropertyChanged("qdr");
			}
		}

		public bool qd_date
		{
			get
			{
				return this.qd_date_;
			}
			set
			{
				this.qd_date_ = value;
				// Like every setter here, this passes a fixed literal rather than a computed name,
				// so a copied setter needs its string edited by hand.
				base.RaisePropertyChanged("qd_date");
			}
		}

		public bool lxr
		{
			get
			{
				return this.lxr_;
			}
			set
			{
				this.lxr_ = value;
				base.RaisePropertyChanged("lxr");
			}
		}

		public bool hwmc
		{
			get
			{
				return this.hwmc_;
			}
			set
			{
				this.hwmc_ = value;
				base.RaisePropertyChanged("hwmc");
			}
		}

		public bool ysfs
		{
			get
			{
				return this.ysfs_;
			}
			set
			{
				this.ysfs_ = value;
				base.RaisePropertyChanged("ysfs");
			}
		}

		public bool ysfsname
		{
			get
			{
				return this.ysfsname_;
			}
			set
			{
				this.ysfsname_ = value;
				// ysfsname is a separate flag from ysfs; setting one leaves the other as it was.
				base.RaisePropertyChanged("ysfsname");
			}
		}

		public bool mdd
		{
			get
			{
				return this.mdd_;
			}
			set
			{
				this.mdd_ = value;
				base.RaisePropertyChanged("mdd");
			}
		}

		public bool yf
		{
			get
			{
				return this.yf_;
			}
			set
			{
				this.yf_ = value;
				base.RaisePropertyChanged("yf");
			}
		}

		public bool st_date
		{
			get
			{
				return this.st_date_;
			}
			set
			{
				this.st_date_ = value;
				// st_date and end_date are stored independently, and nothing checks one against
				// the other.
				base.RaisePropertyChanged("st_date");
			}
		}

		public bool end_date
		{
			get
			{
				return this.end_date_;
			}
			set
			{
				this.end_date_ = value;
				base.RaisePropertyChanged("end_date");
			}
		}

		public bool sqr
		{
			get
			{
				return this.sqr_;
			}
			set
			{
				this.sqr_ = value;
				base.RaisePropertyChanged("sqr");
			}
		}

		public bool sq_date
		{
			get
			{
				return this.sq_date_;
			}
			set
			{
				this.sq_date_ = value;
				base.RaisePropertyChanged("sq_date");
			}
		}

		public bool cjr
		{
			get
			{
				return this.cjr_;
			}
			set
			{
				this.cjr_ = value;
				base.RaisePropertyChanged("cjr");
			}
		}

		public bool cj_date
		{
			get
			{
				return this.cj_date_;
			}
			set
			{
				this.cj_date_ = value;
				base.RaisePropertyChanged("cj_date");
			}
		}

		public bool spr
		{
			get
			{
				return this.spr_;
			}
			set
			{
				this.spr_ = value;
				base.RaisePropertyChanged("spr");
			}
		}

		public bool sp_date
		{
			get
			{
				return this.sp_date_;
			}
			set
			{
				this.sp_date_ = value;
				base.RaisePropertyChanged("sp_date");
			}
		}

		public bool spyj
		{
			get
			{
				return this.spyj_;
			}
			set
			{
				this.spyj_ = value;
				base.RaisePropertyChanged("spyj");
			}
		}

		public bool sp_flag
		{
			get
			{
				return this.sp_flag_;
			}
			set
			{
				this.sp_flag_ = value;
				// sp_flag follows the same store-then-raise pattern, and its name gives it no
				// extra behaviour beyond the bool it stores.
				base.RaisePropertyChanged("sp_flag");
			}
		}

		public bool op_user
		{
			get
			{
				return this.op_user_;
			}
			set
			{
				this.op_user_ = value;
				base.RaisePropertyChanged("op_user");
			}
		}

		public bool op_date
		{
			get
			{
				return this.op_date_;
			}
			set
			{
				this.op_date_ = value;
				base.RaisePropertyChanged("op_date");
			}
		}

		public bool tz_user
		{
			get
			{
				return this.tz_user_;
			}
			set
			{
				this.tz_user_ = value;
				base.RaisePropertyChanged("tz_user");
			}
		}

		public bool tz_date
		{
			get
			{
				return this.tz_date_;
			}
			set
			{
				this.tz_date_ = value;
				base.RaisePropertyChanged("tz_date");
			}
		}

		public bool note
		{
			get
			{
				return this.note_;
			}
			set
			{
				this.note_ = value;
				base.RaisePropertyChanged("note");
			}
		}

		public bool flag
		{
			get
			{
				return this.flag_;
			}
			set
			{
				this.flag_ = value;
				// flag is a plain stored bool like the rest, and its setter makes one change call
				// carrying "flag".
				base.RaisePropertyChanged("flag");
			}
		}

		public bool ht_mc
		{
			get
			{
				return this.ht_mc_;
			}
			set
			{
				this.ht_mc_ = value;
				base.RaisePropertyChanged("ht_mc");
			}
		}

		public bool gxht_no
		{
			get
			{
				return this.gxht_no_;
			}
			set
			{
				this.gxht_no_ = value;
				base.RaisePropertyChanged("gxht_no");
			}
		}

		public bool khh
		{
			get
			{
				return this.khh_;
			}
			set
			{
				this.khh_ = value;
				base.RaisePropertyChanged("khh");
			}
		}

		public bool acc_no
		{
			get
			{
				return this.acc_no_;
			}
			set
			{
				this.acc_no_ = value;
				base.RaisePropertyChanged("acc_no");
			}
		}

		public bool hdxy_no
		{
			get
			{
				return this.hdxy_no_;
			}
			set
			{
				// hdxy_no is distinct from hdxy_id above; each has its own field and its own name
				// string.
				this.hdxy_no_ = value;
				base.RaisePropertyChanged("hdxy_no");
			}
		}

		/// <summary>
		/// Any starting state other than all false has to come from setting properties after
		/// construction, and each such assignment makes its own RaisePropertyChanged call.
		/// </summary>
		public ysxyErrorEntity()
		{
		}
    }
}
