/*
 * Holds one record of the szchx_fk table as a plain data object derived from ParentClass. Each
 * private field backs one public property whose setter stores the value and whose getter returns
 * it, with no checks and no change notification. Only szchx_fk_ID carries the Property("Key")
 * attribute, which marks it as the key column.
 */
using System;

namespace Entities.SC.PIMVerificationEntities
{
	/// <summary>
	/// Entities for szchx_fk表
	/// </summary>
    public class szchx_fk : ParentClass
	{
		#region Model

		private string _szchx_fk_id;
		private string _dzzch;
		private string _scbh;
		/// <summary>
		/// jarq is a non-nullable DateTime, so a record that never sets it reads as
		/// DateTime.MinValue, not null.
		/// </summary>
		private DateTime _jarq;
		/// <summary>
		/// hx_date, st_date and end_date are nullable and stay null until they are assigned.
		/// </summary>
		private DateTime? _hx_date;
		private DateTime? _st_date;
		private DateTime? _end_date;
		private string _bgd_no;
		private string _AddUserID;
		/// <summary>
		/// AddTime and UpdateTime are stored as strings, not DateTime, so any formatting or parsing
		/// is left to the caller.
		/// </summary>
		private string _AddTime;
		private string _UpdateUserID;
		private string _UpdateTime;
        
		/// <summary>
		/// 主键
		/// </summary>
        [Property("Key")]
        public string szchx_fk_ID
		{
			set{ _szchx_fk_id=value;}
			get{ return _szchx_fk_id;}
		}
		public string dzzch
		{
			set{ _dzzch=value;}
			get{return _dzzch;}
		}
		/// <summary>
		/// 문서自동편호
		/// </summary>
		public string scbh
		{
			set{ _scbh=value;}
			get{return _scbh;}
		}
		public DateTime jarq
		{
			set{ _jarq=value;}
			get{return _jarq;}
		}
		public System.DateTime? hx_date
		{
			set{ _hx_date=value;}
			get{return _hx_date;}
		}
		public System.DateTime? st_date
		{
			set{ _st_date=value;}
			get{return _st_date;}
		}
		public System.DateTime? end_date
		{
			set{ _end_date=value;}
			get{return _end_date;}
		}
		/// <summary>
		/// 보고서번호
		/// </summary>
		public string bgd_no
		{
			set{ _bgd_no=value;}
			get{return _bgd_no;}
		}
		public string AddUserID
		{
			set{ _AddUserID=value;}
			get{return _AddUserID;}
		}
		public string AddTime
		{
			set{ _AddTime=value;}
			get{return _AddTime;}
		}
		public string UpdateUserID
		{
			set{ _UpdateUserID=value;}
			get{return _UpdateUserID;}
		}
		public string UpdateTime
		{
			set{ _UpdateTime=value;}
			get{return _UpdateTime;}
		}
		#endregion Model

	}
}
