/*
 * Holds one verification record on top of ParentClass, mixing plain auto-properties with
 * field-backed properties. The five auto-properties at the top store values without raising any
 * change notification. Among the field-backed properties, VerificationId, marked Property("Key"),
 * only stores its value. Every other setter stores the field and then calls NotifyPropertyChanged
 * with a name taken from ResourceLookup.StringTable by an integer key.
 */
using System.Runtime.Serialization.Json;
namespace Entities.SC.PIMVerificationEntities
{
	public class jltz_info : ParentClass
	{
		/// <summary>Column of another program version the verification screens (016) read and write.</summary>
		public string qy_wrong_type { get; set; }
		/// <summary>Columns of another program version 016's data import reads and writes (item type, number, consignee, officer).</summary>
		public string dyry { get; set; }
		public string ghsj { get; set; }
		public string Consignee { get; set; }
		public string Officer { get; set; }
		private string _jltz_ID;

		private string _hgdjc_no;

		private string _bgd_no;

		private string _jckbz;

		private string _flag;

		/// <summary>
		/// _rmb_amt is a decimal, so a new record reports 0 rather than null until set, and no
		/// range or sign check is applied.
		/// </summary>
		private decimal _rmb_amt;


		/// <summary>
		/// 主键ID（Key）
		/// </summary>
		[Property("Key")]
		public string VerificationId
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._jltz_ID;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._jltz_ID=value;
			}
		}
		/// <summary>
		/// ReferenceNo and DeclarationNo are separate values; nothing checks that they match or
		/// that both are filled in.
		/// </summary>
		public string ReferenceNo
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._hgdjc_no;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._hgdjc_no=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(1772));
			}
		}
		/// <summary>
		/// 报关单号
		/// </summary>
		public string DeclarationNo
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._bgd_no;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._bgd_no=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(2278));
			}
		}
		public string StatusCode
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._jckbz;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				// StatusCode stores _jckbz as given; no set of allowed codes is enforced.
				this._jckbz=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(11114));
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
                // Key 548 is also passed by the flag setter in YqsbEntity, so both classes look up
                // the same notification name for their flag.
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(548));
			}
		}
		/// <summary>
		/// 人民币金额
		/// </summary>
		public decimal rmb_amt
		{
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {return this._rmb_amt;}
		  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set 
			{
				this._rmb_amt=value;
                NotifyPropertyChanged(ResourceLookup.StringTable.Get(1870));
			}
		}
	}
}
