using System;

namespace Entities.PlatFormEntities
{
    /// <summary>
    /// Record for an information lookup; the shared base class maps it to storage, and xxcx_ID is
    /// the property marked as its key.
    /// </summary>
    public class XXCXEntity : Entities.ParentClass
    {
		/// <summary>
		/// 编号 
		/// </summary>
		private string _xxcx_ID;

		private string _sb_ym;

		/// <summary>
		/// 批次/流水号 
		/// </summary>
		private string _sb_pc;

		/// <summary>
		/// 序号 
		/// </summary>
		private string _sb_no;

		private string _dzxx_type;

		private string _dzxx_name;

		/// <summary>
		/// 凭证号 
		/// </summary>
		private string _dzxx_no;

		/// <summary>
		/// 异动日期 
		/// </summary>
		private DateTime _dzxx_date;

		/// <summary>
		/// 确认标志 
		/// </summary>
		private string _qr_flag;

		/// <summary>
		/// 信息标志 
		/// </summary>
		private string _xx_flag;

		/// <summary>
		/// 备注 
		/// </summary>
		private string _note;

		/// <summary>
		/// 上报标志 
		/// </summary>
		private string _sb_flag;

		/// <summary>
		/// 审核标志 
		/// </summary>
		private string _sh_flag;

		/// <summary>
		/// 标志 
		/// </summary>
		private string _flag;

		/// <summary>
		/// 保留标志 
		/// </summary>
		private string _rsv_flag;

		private string _bsy;

		/// <summary>
		/// 修改时间 
		/// </summary>
		private string _UpdateTime;

		private string _sbzt;

		/// <summary>
		/// 确认状态 
		/// </summary>
		private string _qrzt;




		/// <summary>
		/// 编号 
		/// </summary>
		[Entities.Property("Key")]
		public string xxcx_ID
		{
			// This is the key field, so two records with the same value refer to the same stored
			// row.
			get { return this._xxcx_ID; }
			set { this._xxcx_ID = value; }
		}

		public string dzxx_type
		{
			get { return this._dzxx_type; }
			set { this._dzxx_type = value; }
		}

		/// <summary>
		/// 凭证号 
		/// </summary>
		public string dzxx_no
		{
			get { return this._dzxx_no; }
			set { this._dzxx_no = value; }
		}

		/// <summary>
		/// 确认标志 
		/// </summary>
		public string qr_flag
		{
			get { return this._qr_flag; }
			set { this._qr_flag = value; }
		}

		/// <summary>
		/// 信息标志 
		/// </summary>
		public string xx_flag
		{
			get { return this._xx_flag; }
			set { this._xx_flag = value; }
		}

		/// <summary>
		/// 备注 
		/// </summary>
		public string note
		{
			get { return this._note; }
			set { this._note = value; }
		}

		/// <summary>
		/// 上报标志 
		/// </summary>
		public string sb_flag
		{
			// There is no setter, so callers cannot assign this flag through the property.
			get { return this._sb_flag; }
		}

		/// <summary>
		/// 审核标志 
		/// </summary>
		public string sh_flag
		{
			get { return this._sh_flag; }
		}

		/// <summary>
		/// 标志 
		/// </summary>
		public string flag
		{
			get { return this._flag; }
		}

		/// <summary>
		/// 保留标志 
		/// </summary>
		public string rsv_flag
		{
			get { return _rsv_flag; }
			set { this._rsv_flag = value; }
		}

		public string bsy
		{
			get { return _bsy; }
			set { this._bsy = value; }
		}

		/// <summary>
		/// 修改时间 
		/// </summary>
		public string UpdateTime
		{
			// Kept as a string rather than a DateTime like _dzxx_date, so its format is whatever
			// the caller writes, and it is not checked here.
			get { return this._UpdateTime; }
			set { this._UpdateTime = value; }
		}

		public string sbzt
		{
			get { return this._sbzt; }
			set { this._sbzt = value; }
		}

		/// <summary>
		/// 确认状态 
		/// </summary>
		public string qrzt
		{
			get { return _qrzt; }
			set { this._qrzt = value; }
		}

		public DateTime dzxx_date
		{
		    get { return this._dzxx_date; }
		    set { this._dzxx_date = value; }
		}

		public string dzxx_name
		{
		    get { return this._dzxx_name; }
		    set { this._dzxx_name = value; }
		}

		public string sb_no
		{
		    get { return this._sb_no; }
		    set { this._sb_no = value; }
		}

		public string sb_pc
		{
		    get { return this._sb_pc; }
		    set { this._sb_pc = value; }
		}

		public string sb_ym
		{
		    get { return this._sb_ym; }
		    set { this._sb_ym = value; }
		}
    }

}
