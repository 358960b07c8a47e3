using System;

namespace Entities.RiskControlEntities
{
	/// <summary>
	/// Passes to NotifyPropertyChanged the backing-field name (e.g. "je", "pri"), not the property
	/// name. Listeners or bindings keyed on property names such as "Amount" are not matched by
	/// these notifications. Renaming a field string changes what subscribers see.
	/// </summary>
	public class RiskNoticeRecord : ParentClass
	{
		/// <summary>
		/// Marked as the record's key through the Property attribute. Its notification uses
		/// lowercase "uuid" rather than "Uuid".
		/// </summary>
		[Property("Key")]
		public string Uuid
		{
			get
			{
				return _uuid;
			}
			set
			{
				_uuid = value;
				NotifyPropertyChanged("uuid");
			}
		}

		public string GhsId
		{
			get
			{
				return _ghs_id;
			}
			set
			{
				// GhsId is the only setter here with no change notification, so a bound screen is
				// not refreshed when it alone changes.
				_ghs_id = value;
			}
		}

		public string SerialNumber
		{
			get
			{
				return _xh;
			}
			set
			{
				_xh = value;
				NotifyPropertyChanged("xh");
			}
		}

		public string op_user
		{
			get
			{
				return _op_user;
			}
			set
			{
				_op_user = value;
				NotifyPropertyChanged("op_user");
			}
		}

		/// <summary>
		/// A null value means no operation date is recorded. A setter raises its notification even
		/// when the new value equals the old one.
		/// </summary>
		public DateTime? op_date
		{
			get
			{
				return _op_date;
			}
			set
			{
				_op_date = value;
				NotifyPropertyChanged("op_date");
			}
		}

		public string tz_user
		{
			get
			{
				return _tz_user;
			}
			set
			{
				_tz_user = value;
				NotifyPropertyChanged("tz_user");
			}
		}

		public DateTime? tz_date
		{
			get
			{
				return _tz_date;
			}
			set
			{
				_tz_date = value;
				NotifyPropertyChanged("tz_date");
			}
		}

		public string ReportNumber
		{
			get
			{
				return _bgd_no;
			}
			set
			{
				_bgd_no = value;
				NotifyPropertyChanged("bgd_no");
			}
		}

		/// <summary>
		/// Amount, TotalAmount, TaxAmount, GrossTotal and Sum_amt are stored independently. No
		/// setter recomputes another, so the caller keeps them consistent. For example, setting
		/// Quantity to 3 and Price to 2 leaves Amount unchanged.
		/// </summary>
		public decimal Amount
		{
			get
			{
				return _je;
			}
			set
			{
				_je = value;
				NotifyPropertyChanged("je");
			}
		}

		public decimal Price
		{
			get
			{
				return _pri;
			}
			set
			{
				_pri = value;
				NotifyPropertyChanged("pri");
			}
		}

		public decimal TotalAmount
		{
			get
			{
				return _amt;
			}
			set
			{
				_amt = value;
				NotifyPropertyChanged("amt");
			}
		}

		public string ContractNumber
		{
			get
			{
				return _gxht_no;
			}
			set
			{
				_gxht_no = value;
				NotifyPropertyChanged("gxht_no");
			}
		}

		public decimal Quantity
		{
			get
			{
				return _sl;
			}
			set
			{
				_sl = value;
				NotifyPropertyChanged("sl");
			}
		}

		public decimal TaxAmount
		{
			get
			{
				return _se;
			}
			set
			{
				_se = value;
				NotifyPropertyChanged("se");
			}
		}

		/// <summary>
		/// GrossTotal is assigned directly and is never derived from Amount and TaxAmount in this
		/// class.
		/// </summary>
		public decimal GrossTotal
		{
			get
			{
				return _jghj;
			}
			set
			{
				_jghj = value;
				NotifyPropertyChanged("jghj");
			}
		}

		public string Note
		{
			get
			{
				return _note;
			}
			set
			{
				_note = value;
				NotifyPropertyChanged("note");
			}
		}

		public string InvoiceNumber
		{
			get
			{
				return _fp_no;
			}
			set
			{
				_fp_no = value;
				NotifyPropertyChanged("fp_no");
			}
		}

		public string NoticeId
		{
			get
			{
				return _kp_tzd_id;
			}
			set
			{
				_kp_tzd_id = value;
				NotifyPropertyChanged("kp_tzd_id");
			}
		}

		public string Specification
		{
			get
			{
				return _ggxh;
			}
			set
			{
				_ggxh = value;
				NotifyPropertyChanged("ggxh");
			}
		}

		public string cmname
		{
			get
			{
				return _cmname;
			}
			set
			{
				_cmname = value;
				NotifyPropertyChanged("cmname");
			}
		}

		public string cmcode
		{
			get
			{
				return _cmcode;
			}
			set
			{
				_cmcode = value;
				NotifyPropertyChanged("cmcode");
			}
		}

		public string Unit
		{
			get
			{
				return _unit;
			}
			set
			{
				_unit = value;
				NotifyPropertyChanged("unit");
			}
		}

		/// <summary>
		/// ReturnQuantity, WriteOffQuantity and CurrentQuantity are independent values. The class
		/// enforces no range or sign rule on them, so negative or zero values are accepted as
		/// given.
		/// </summary>
		public decimal ReturnQuantity
		{
			get
			{
				return _tsl;
			}
			set
			{
				_tsl = value;
				NotifyPropertyChanged("tsl");
			}
		}

		public decimal ReturnTaxAmount
		{
			get
			{
				return _tse;
			}
			set
			{
				_tse = value;
				NotifyPropertyChanged("tse");
			}
		}

		public decimal WriteOffQuantity
		{
			get
			{
				return _wk_qnt;
			}
			set
			{
				_wk_qnt = value;
				NotifyPropertyChanged("wk_qnt");
			}
		}

		public decimal DeductionAmount
		{
			get
			{
				return _zdkkamt;
			}
			set
			{
				_zdkkamt = value;
				NotifyPropertyChanged("zdkkamt");
			}
		}

		public string tz_cmcode
		{
			get
			{
				return _tz_cmcode;
			}
			set
			{
				_tz_cmcode = value;
				NotifyPropertyChanged("tz_cmcode");
			}
		}

		public decimal CurrentQuantity
		{
			get
			{
				return _dq_qnt;
			}
			set
			{
				_dq_qnt = value;
				NotifyPropertyChanged("dq_qnt");
			}
		}

		public decimal Sum_amt
		{
			get
			{
				return _Sum_amt;
			}
			set
			{
				_Sum_amt = value;
				NotifyPropertyChanged("Sum_amt");
			}
		}

		/// <summary>
		/// The ErrorText properties only hold messages for display. Setting one does not block or
		/// alter the matching value, and clearing one is left to the caller. Each notifies under
		/// its own property name, unlike the data properties.
		/// </summary>
		public string AmtErrorText
		{
			get
			{
				return _AmtErrorText;
			}
			set
			{
				_AmtErrorText = value;
				NotifyPropertyChanged("AmtErrorText");
			}
		}

		public string PriErrorText
		{
			get
			{
				return _PriErrorText;
			}
			set
			{
				_PriErrorText = value;
				NotifyPropertyChanged("PriErrorText");
			}
		}

		public string JeErrorText
		{
			get
			{
				return _JeErrorText;
			}
			set
			{
				_JeErrorText = value;
				NotifyPropertyChanged("JeErrorText");
			}
		}

		public string SlErrorText
		{
			get
			{
				return _SlErrorText;
			}
			set
			{
				_SlErrorText = value;
				NotifyPropertyChanged("SlErrorText");
			}
		}

		public string UnitErrorText
		{
			get
			{
				return _UnitErrorText;
			}
			set
			{
				_UnitErrorText = value;
				NotifyPropertyChanged("UnitErrorText");
			}
		}

		/// <summary>
		/// Its notification name matches the property name "dq_qntErrorText", while CurrentQuantity
		/// itself notifies as "dq_qnt".
		/// </summary>
		public string dq_qntErrorText
		{
			get
			{
				return _dq_qntErrorText;
			}
			set
			{
				_dq_qntErrorText = value;
				NotifyPropertyChanged("dq_qntErrorText");
			}
		}

		public string tslErrorText
		{
			get
			{
				return _tslErrorText;
			}
			set
			{
				_tslErrorText = value;
				NotifyPropertyChanged("tslErrorText");
			}
		}

		/// <summary>
		/// ApprovalId notifies as "kp_hzd_id", and NoticeId notifies as "kp_tzd_id". The two names
		/// differ by one letter, so take care not to swap them.
		/// </summary>
		public string ApprovalId
		{
			get
			{
				return _kp_hzd_id;
			}
			set
			{
				_kp_hzd_id = value;
				NotifyPropertyChanged("kp_hzd_id");
			}
		}

		private string _uuid;

		private string _ghs_id;

		private string _xh;

		private string _op_user;

		private DateTime? _op_date;

		private string _tz_user;

		private DateTime? _tz_date;

		private string _bgd_no;

		private decimal _je;

		private decimal _pri;

		private decimal _amt;

		private string _gxht_no;

		private decimal _sl;

		private decimal _se;

		private decimal _jghj;

		private string _note;

		private string _fp_no;

		private string _kp_tzd_id;

		private string _ggxh;

		private string _cmname;

		private string _cmcode;

		private string _unit;

		private decimal _tsl;

		private decimal _tse;

		private decimal _wk_qnt;

		private decimal _zdkkamt;

		private string _tz_cmcode;

		private decimal _dq_qnt;

		private decimal _Sum_amt;

		private string _AmtErrorText;

		private string _PriErrorText;

		private string _JeErrorText;

		private string _SlErrorText;

		private string _UnitErrorText;

		private string _dq_qntErrorText;

		private string _tslErrorText;

		private string _kp_hzd_id;
	}
}
