/*
 * Holds one export declaration row as a flat set of public auto-properties, with no validation and
 * no links between members, so each value stays exactly as a caller or loader last set it. Two
 * members are derived. BGDNO reads and writes the same storage as bgd_no. bjmm_note builds text
 * from note and jzxh each time it is read. Only Selected raises PropertyChanged, through
 * NotifyPropertyChanged, so listeners such as data bindings see changes to that flag and to
 * nothing else. No call order is needed: the empty constructor leaves every member at its default,
 * and any property can be set at any time.
 */
using System.Runtime.CompilerServices;

namespace Entities.CustomsDeclaration
{
  /// <summary>
  /// Related members are separate properties that the class never keeps in step, for example
  /// kacode_ID, kacode and kaname, or a quantity and its unit code and unit name. Code that changes
  /// one must set the others itself.
  /// </summary>
  public class CustomsDeclarationForExport : System.ComponentModel.INotifyPropertyChanged
  {
	/// <summary>
	/// Backing store for Selected, false until set. Write it only through the Selected setter,
	/// because assigning the field directly skips the change notification.
	/// </summary>
	private bool _selected;

	/// <summary>
	/// The accessors here and on most properties below carry MethodImplOptions.NoInlining, which
	/// stops the JIT from inlining them. Apart from that they behave like plain auto-properties.
	/// </summary>
	public string ckbgd_ID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	public bool sx_flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	/// <summary>
	/// Shares storage with BGDNO, so writing either one changes what both return.
	/// </summary>
	public string bgd_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
		
	public string spxh { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string ty_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string kacode_ID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	public string kacode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	
		
	public string kaname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string hgdjc_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string ht_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string xmht_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string hxd_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	
	/// <summary>
	/// Not nullable, so an unset value reads as DateTime.MinValue, not null. Callers must treat
	/// that as missing.
	/// </summary>
	public System.DateTime lj_date { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string sbdhg { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	/// <summary>
	/// Same rule as lj_date: DateTime.MinValue when it was never assigned.
	/// </summary>
	public System.DateTime sb_date { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string jnhyd { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string jnhydname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string jh_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string jh_name { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string xkz_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string zmxz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string zmxzname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string ydg { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string ydgname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string mdd { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string mddname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string zm_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string zm_name { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// A decimal defaults to 0, so an unloaded price cannot be told apart from a real zero.
	/// </summary>
	public decimal yb_price { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string cmcode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string fjbh { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }


	public string cmname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string ggxh { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string hgcmcode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string hgcmname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string fd_unit { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// Each quantity sits beside separate unit-code and unit-name strings (fd_, fd2_ and cj_).
	/// Nothing here converts between units or checks that they match.
	/// </summary>
	public decimal fd_qnt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string fd_unitname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string fd2_unit { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal fd2_qnt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string fd2_unitname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string cj_unit { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal cj_qnt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string cj_unitname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string cj_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string yb_bz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string yb_bzname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		

	/// <summary>
	/// The rates and amounts in this group are stored independently. The class never derives yb_amt
	/// or usd_amt from a price, quantity or rate, so a change to one leaves the others as they
	/// were.
	/// </summary>
	public decimal yb_hl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public decimal usd_hl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal usd_amt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public decimal yb_amt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	/// <summary>
	/// The yf_ group holds a currency code, rate, value, type and quantity. The bf_ and zf_ groups
	/// below repeat the pattern without a quantity member.
	/// </summary>
	public string yf_bz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public decimal yf_hl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public decimal yf { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string yf_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal yf_qnt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string bf_bz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal bf_hl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public decimal bf { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string bf_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string zf_bz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal zf_hl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public decimal zf { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string zf_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	
	/// <summary>
	/// An id, a code and a name that are set separately. Changing tdcode does not refresh tdname,
	/// and the same holds for the dbfcode group below.
	/// </summary>
	public string tdcode_ID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	public string tdcode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	
		
	public string tdname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	
	public string dbfcode_ID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	public string dbfcode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	
		
	public string dbfname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string note { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string traf_name { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string yd_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string ysfs { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string ysfsname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string hc { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	/// <summary>
	/// Stored as a decimal even when it holds a count; it is 0 when unset.
	/// </summary>
	public decimal jzxsl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string qyxz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string jydwbm { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string jydwmc { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string fhdwbm { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string fhdwmc { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string sbdwbm { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string sbdwmc { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string nsdw { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string zyg { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string zygname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string bzzl { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string bzzlname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// js, mz and jz each default to 0. No relation between them is checked.
	/// </summary>
	public decimal js { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal mz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal jz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string sfdj { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string sfqygts { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string lxbz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// Read by bjmm_note. A null or empty value leaves note unchanged in that computed text.
	/// </summary>
	public string jzxh { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string baxh { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string sccj { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string hh { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string bbh { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string yfbiname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string bfbiname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string zfbiname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		

	/// <summary>
	/// flag, pp_flag and flag1 are strings, while flag2 and sx_flag are bools. Compare each by its
	/// own type, not by a shared convention.
	/// </summary>
	public string flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string pp_flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string flag1 { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public bool flag2 { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string cpcode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string cpname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string biname { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string inv_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string mssp { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	public string btssp { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string sbzt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// Get-only and computed on every read, so it cannot be set and always reflects the current
	/// note and jzxh.
	/// </summary>
	public string bjmm_note
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
    get {
			// With note "A" and jzxh "C1" it returns "A" + "\n" + "C1". With jzxh null or "" it
			// returns note as is, which may be null. With note null and jzxh "C1" it returns
			// "\nC1", because string concatenation treats null as empty.
			return string.IsNullOrEmpty(this.jzxh) ? this.note : this.note + "\n" + this.jzxh;
    }
	}

	public string wuxx { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string xxjc { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string sjly { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string dycs { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	/// <summary>
	/// The count and the two sums are plain storage. The class never computes them from other rows
	/// or members.
	/// </summary>
	public int countNum { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal sum_fob_yb_amt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public decimal sum_yb_amt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// Nullable, unlike lj_date and sb_date, so "not set" is null here rather than
	/// DateTime.MinValue.
	/// </summary>
	public System.Nullable<System.DateTime> YdAddTime { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// Invoice issue date (开票日期) of the record; null when no invoice is issued yet (the produce check compares it with a cutoff).
	/// </summary>
	/// <summary>The declaration number under the name the produce check's HWCKSB matching reads (bgd_no).</summary>
	public string BGDNO { get { return bgd_no; } set { bgd_no = value; } }
	/// <summary>企业商品编号 of another version (the record-document page swaps it for the CIQ goods number); a field, so the property-driven mapping stays as it was</summary>
	public string EntGoodsNo;
	/// <summary>可否编辑 (the record-document page opens printed declarations read-only); a field, so the mapping stays as it was</summary>
	public bool IsEditable = true;
		
	/// <summary>
	/// Nullable, so callers must check HasValue before reading Value, or an
	/// InvalidOperationException is thrown.
	/// </summary>
	public System.Nullable<System.DateTime> kp_date { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	public string znpd_flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// A plain bool that defaults to false and raises no change notification, unlike Selected.
	/// </summary>
	public bool iszdpp { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// The only property wired to PropertyChanged. Bindings that need to react to another property
	/// will not be notified when it changes.
	/// </summary>
	public bool Selected
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
    get { return _selected; }
		[MethodImpl(MethodImplOptions.NoInlining)]
    set {
			// The field is assigned before notifying, so a handler that reads Selected during the
			// event sees the new value.
			_selected = value;
			// Raised on every assignment, even when the value does not change, so setting true
			// twice notifies twice. The string must match the property name exactly for listeners
			// to match it.
			NotifyPropertyChanged("Selected");
    }
	}

	/// <summary>
	/// Null until something subscribes. It is raised only from NotifyPropertyChanged.
	/// </summary>
	public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

	public string BarCode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
		
	/// <summary>
	/// Defaults to false. The class never reads it, so any effect depends on the code that checks
	/// it.
	/// </summary>
	public bool isPrintKzCmcode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	/// <summary>
	/// Declared without NoInlining but otherwise the same as the other auto-properties. The same is
	/// true of P_CheckState.
	/// </summary>
	public string GLKindName { get; set; }

	public string P_CheckState { get; set; }

	/// <summary>核对状态 of the year-end settlement ("未检查" until checked; MxDataBackstageLogic.BgdCheck joins only those).</summary>
	public string Ischeck { get; set; }
		
		
	/// <summary>
	/// Protected and virtual, so a subclass can raise notifications for its own properties or
	/// change how they are raised.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	[global::CustomsDeclaration.Annotations.NotifyPropertyChangedInvocator]
	protected virtual void NotifyPropertyChanged(string propertyName)
	{
		// Copying the delegate to a local means that if the last subscriber is removed on another
		// thread between the null check and the call, the invoke still uses a non-null delegate
		// instead of throwing NullReferenceException.
		System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;

		if (handler != null)
		{
			// Passes this instance as the sender and the given name in the event args. An empty or
			// null name is passed through as is.
			handler.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// Sets nothing. Strings start null, numbers 0, non-nullable dates DateTime.MinValue, nullable
	/// members null, Selected false, and IsEditable true from its field initializer.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public CustomsDeclarationForExport()
	{
	}
	/// <summary>
	/// Plain storage like the rest. The class does not read path or ylr_no.
	/// </summary>
	public string path { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	public string ylr_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	/// <summary>
	/// An id kept as a string. Nothing here checks that it matches ckbgd_ID on another row.
	/// </summary>
	public string ref_ckbgd_id { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	public string i_e_type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	/// <summary>
	/// A string, unlike the decimal amounts above, so callers must parse it before doing arithmetic
	/// and must handle null or non-numeric text.
	/// </summary>
	public string amount { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	// columns 006's data check reads (the customs-side ids and dates of the declaration)
	public string cus_no { get; set; }
	/// <summary>
	/// Non-nullable, so a row loaded without this value reads DateTime.MinValue instead of null.
	/// </summary>
	public System.DateTime DeclEdate { get; set; }
	public string Customs_ID { get; set; }
	/// <summary>
	/// This id and the string ids after it are independent, default to null and are never validated
	/// here.
	/// </summary>
	public string Order_id { get; set; }
	public string CmplxCntntType { get; set; }
	public string CargoCmplxCntnt { get; set; }
	public string WaybillInfoID { get; set; }
	public string ProductGuid { get; set; }
	public string CargoNo { get; set; }
	// checklist columns 006's checklist tab reads (成交总价, 需复核)
	public decimal? dclTradeTotal { get; set; }
	/// <summary>
	/// Both checklist members are nullable. Null means no value, which is distinct from 0 or false,
	/// so callers must not use the defaults in place of missing data.
	/// </summary>
	public bool? dclIsCheck { get; set; }
	/// <summary>the single-window flag the online commodity-code check sends along</summary>
	public string is_dealsingle { get; set; }
  }
}
