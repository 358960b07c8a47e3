/*
 * Holds one declaration record as string and date properties on top of ParentClass, each backed by
 * a private field. Every setter first stores the value and then calls NotifyPropertyChanged with a
 * name looked up from ResourceLookup.StringTable by an integer key, so a handler that reads the
 * property already sees the new value. No setter validates or compares its input: null, empty or
 * unchanged values are stored and still raise a notification. DeclarationId carries the
 * Property("Key") attribute, which marks it as the record's key for any code that reads that
 * attribute.
 */
using System;
using System.Runtime.Serialization.Json;
namespace Entities.PlatFormEntities
{
	/// <summary>
	/// 申报实体
	/// </summary>
	public class YqsbEntity : ParentClass
	{
		/// <summary>
		/// Backs DeclarationId, the key property; like the other string fields it is null until
		/// assigned.
		/// </summary>
		private string _yqsb_ID;

		private string _sb_ym;

		private string _sb_no;

		private string _bgd_no;

		private string _dlzm_no;

		/// <summary>
		/// A DateTime is a value type, so a new entity holds DateTime.MinValue here until set,
		/// while the string fields start as null.
		/// </summary>
		private DateTime _lj_date;

		private string _cmcode;

		private string _cmname;

		private string _yqyy;

		private string _yqyy_name;

		private string _zyfp_no;

		private string _inv_no;

		private string _note;

		private string _sb_flag;

		private string _sh_flag;

		private string _flag;

		/// <summary>
		/// _AddTime and _UpdateTime are kept as strings rather than DateTime, so any text is stored
		/// without parsing or format checks.
		/// </summary>
		private string _AddTime;

		private string _UpdateTime;



		/// <summary>
		/// 主键ID（Key）
		/// </summary>
		[Property("Key")]
		public string DeclarationId
		{
		  // NoInlining stops the runtime from inlining the accessor; every accessor in this class
		  // carries the same attribute.
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._yqsb_ID;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._yqsb_ID=value;
                // The notification name comes from the string table rather than nameof, so
                // changing the key number changes the name listeners receive; each setter in this
                // class passes a different key.
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(11128));
			}
		}
		/// <summary>
		/// 申报年月
		/// </summary>
		public string DeclarationMonth
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._sb_ym;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._sb_ym=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(628));
			}
		}
		/// <summary>
		/// 申报编号
		/// </summary>
		public string DeclarationSerialNo
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._sb_no;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._sb_no=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(1758));
			}
		}
		/// <summary>
		/// 报关单号
		/// </summary>
		public string CustomsDeclarationNo
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._bgd_no;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._bgd_no=value;
                // Key 2278 is also passed by the DeclarationNo setter in jltz_info, so both
                // classes look up the same notification name for this column.
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(2278));
			}
		}
		/// <summary>
		/// GuaranteeNo wraps _dlzm_no and, like the rest, accepts any string including null or
		/// empty.
		/// </summary>
		public string GuaranteeNo
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._dlzm_no;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._dlzm_no=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(3284));
			}
		}
		/// <summary>
		/// 离境日期
		/// </summary>
		public DateTime lj_date
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._lj_date;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				// Assigning a DateTime copies the value, so later changes to the caller's variable
				// do not affect this entity.
				this._lj_date=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(3266));
			}
		}
		/// <summary>
		/// cmcode and cmname are independent fields; setting one neither updates nor checks the
		/// other.
		/// </summary>
		public string cmcode
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._cmcode;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._cmcode=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(1590));
			}
		}
		public string cmname
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._cmname;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._cmname=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(1392));
			}
		}
		/// <summary>
		/// 原因代码
		/// </summary>
		public string ReasonCode
		{
		  // ReasonCode and yqyy_name are stored separately, so nothing keeps the name in step with
		  // the code; callers must set both.
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._yqyy;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._yqyy=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(11146));
			}
		}
		/// <summary>
		/// 原因名称
		/// </summary>
		public string yqyy_name
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._yqyy_name;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._yqyy_name=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(11158));
			}
		}
		/// <summary>
		/// 增值税专用发票号
		/// </summary>
		public string VatInvoiceNo
		{
		  // VatInvoiceNo and inv_no have separate fields and notification keys, so setting one
		  // leaves the other unchanged.
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._zyfp_no;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._zyfp_no=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(3692));
			}
		}
		/// <summary>
		/// 发票号
		/// </summary>
		public string inv_no
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._inv_no;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._inv_no=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(2294));
			}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string note
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._note;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._note=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(214));
			}
		}

		/// <summary>
		/// 申报标志
		/// </summary>
		public string sb_flag
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._sb_flag;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				// sb_flag, sh_flag and flag are plain strings with no allowed-value check, so any
				// text is stored exactly as given.
				this._sb_flag=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(724));
			}
		}
		/// <summary>
		/// 审核标志
		/// </summary>
		public string sh_flag
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._sh_flag;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._sh_flag=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(742));
			}
		}
		/// <summary>
		/// 标识
		/// </summary>
		public string flag
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._flag;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._flag=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(548));
			}
		}
		/// <summary>
		/// 录入时间
		/// </summary>
		public string AddTime
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._AddTime;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._AddTime=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(1272));
			}
		}
		/// <summary>
		/// 修改时间
		/// </summary>
		public string UpdateTime
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._UpdateTime;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._UpdateTime=value;
                // UpdateTime is not refreshed when other properties change; callers must assign it
                // themselves.
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(760));
			}
		}
	}
}
