using System.Runtime.CompilerServices;
namespace Entities.WM.RiskControlEntities
{
	/// <summary>
	/// Record for one supplier ledger entry. Like the contract record, each setter stores the value
	/// and then notifies under a short column name. It raises a notice even when the value does not
	/// change.
	/// </summary>
	public class GhsTzRecord : ParentClass
	{
		private string _transferId;
		private string _registrationNo;
		private string _belongingPeriod;
		private decimal _amount;
		private string _flag;
		private string _note;
		private string _addUserId;
		private string _addTime;
		private string _updateUserId;
		private string _updateTime;

		#region Model
		[Property("Key")]
		public string ghs_tz_id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._transferId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._transferId = value;
				this.NotifyPropertyChanged("ghs_tz_id");
			}
		}
		public string nsrdj_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._registrationNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._registrationNo = value;
				// Uses the same notice name as nsrdj_no on the contract record, so views can
				// link the two records by that name.
				this.NotifyPropertyChanged("nsrdj_no");
			}
		}
		/// <summary>
		/// Stored as a plain string. Neither its format nor whether it is a valid period is
		/// checked.
		/// </summary>
		public string ss_ym
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._belongingPeriod;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._belongingPeriod = value;
				this.NotifyPropertyChanged("ss_ym");
			}
		}
		public decimal je
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._amount;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._amount = value;
				this.NotifyPropertyChanged("je");
			}
		}
		public string flag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._flag;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._flag = value;
				this.NotifyPropertyChanged("flag");
			}
		}
		public string note
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._note;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._note = value;
				this.NotifyPropertyChanged("note");
			}
		}
		public string AddUserID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._addUserId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// The audit fields notify under their own property names, unlike the short names
				// used elsewhere. Their times are strings, so no date parsing or ordering is done
				// here.
				this._addUserId = value;
				this.NotifyPropertyChanged("AddUserID");
			}
		}
		public string AddTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._addTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._addTime = value;
				this.NotifyPropertyChanged("AddTime");
			}
		}
		public string UpdateUserID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._updateUserId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._updateUserId = value;
				this.NotifyPropertyChanged("UpdateUserID");
			}
		}
		public string UpdateTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._updateTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._updateTime = value;
				this.NotifyPropertyChanged("UpdateTime");
			}
		}
		#endregion
		#region 基本方法
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GhsTzRecord()
		{
		}
		#endregion
	
        #region 调用方使用的列
        private string _Ghs_id;
        public string Ghs_id { get { return _Ghs_id; } set { _Ghs_id = value; this.NotifyPropertyChanged("Ghs_id"); } }
        #endregion
    }
}
