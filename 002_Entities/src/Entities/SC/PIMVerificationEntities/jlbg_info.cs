/*
 * Holds one row of a record as private fields behind properties. Every setter except the key's
 * raises a change notification through ParentClass, so bound views see edits. Clone gives a
 * field-by-field copy of the row.
 */
using System.Data.SqlTypes;
namespace Entities.SC.PIMVerificationEntities
{
	public class jlbg_info : ParentClass
	{
		/// <summary>Column of another program version the verification screens (016) read and write.</summary>
		public string archive_status { get; set; }
		public jlbg_info()
		{;}
		#region Model
		private string _jlbg_id;
        /// <summary>
        /// The key property has no change notification in its setter, unlike the other properties
        /// here.
        /// </summary>
        [Property("Key")]
		public string RecordId
		{
			get{ return this._jlbg_id; }
			set{ this._jlbg_id = value;}
		}
		private string _sb_ym;
		public string InsuranceYearMonth
		{
			get{ return this._sb_ym; }
			// The notification carries the column-style name "sb_ym", not "InsuranceYearMonth", so
			// a listener matching on the property name misses it. StatusCode sends "bsy" the same
			// way.
			set{ this._sb_ym = value;this.NotifyPropertyChanged("sb_ym");}
		}
		private decimal _jhfpl;
		public decimal jhfpl
		{
			get{ return this._jhfpl; }
			set{ this._jhfpl = value;this.NotifyPropertyChanged("jhfpl");}
		}
		private decimal _jhfpl_new;
		public decimal jhfpl_new
		{
			get{ return this._jhfpl_new; }
			set{ this._jhfpl_new = value;this.NotifyPropertyChanged("jhfpl_new");}
		}
		private string _note;
		public string note
		{
			get{ return this._note; }
			set{ this._note = value;this.NotifyPropertyChanged("note");}
		}
		private string _sb_flag;
		public string sb_flag
		{
			get{ return this._sb_flag; }
			set{ this._sb_flag = value;this.NotifyPropertyChanged("sb_flag");}
		}
		private string _sh_flag;
		public string sh_flag
		{
			get{ return this._sh_flag; }
			set{ this._sh_flag = value;this.NotifyPropertyChanged("sh_flag");}
		}
		private string _bsy;
		public string StatusCode
		{
			get{ return this._bsy; }
			set{ this._bsy = value;NotifyPropertyChanged("bsy");}
		}
		private string _flag;
		public string flag
		{
			get{ return this._flag; }
			set{ this._flag = value;this.NotifyPropertyChanged("flag");}
		}
		private string _updatetime;
		public string UpdateTime
		{
			get{ return this._updatetime; }
			set{ this._updatetime = value;NotifyPropertyChanged("UpdateTime");}
		}
		#endregion
		/// <summary>A copy of the row for an add dialog to start from (the verification screens' add with template).</summary>
		public jlbg_info Clone()
		{
			// MemberwiseClone makes a shallow copy. The fields declared here are strings and
			// decimals, so the copy shares nothing mutable through them, and it keeps the same
			// RecordId.
			return (jlbg_info)MemberwiseClone();
		}
	}
}
