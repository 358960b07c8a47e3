#pragma warning disable 1591

namespace Entities {
	using System.ComponentModel;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// There are no comments for scnlqk_info in the schema.
	/// </summary>
	public class scnlqk_info : ParentClass {
		#pragma warning disable 1591

		/// <summary>
		/// Backing fields are named after the schema columns with a "_prop" suffix; each setter
		/// raises a change notification with the column name, not the C# property name.
		/// </summary>
		private string scnlqk_ID_prop;
		private string sb_ym_prop;
		private string sccsqk_prop;
		private string scsbqk_prop;
		private string cnqk_prop;
		private string ygqk_prop;
		private string zjlqk_prop;
		private string fszl_prop;
		private string note_prop;
		private string sb_flag_prop;
		private string sh_flag_prop;
		private string flag_prop;
		private string UpdateTime_prop;

		#pragma warning restore 1591

		/// <summary>
		/// There are no comments for Property scnlqk_ID_prop in the schema.
		/// </summary>
		[Property("Key")]
		public string scnlqk_ID {
			// This value is the record key, so changing it on a stored record makes the entry
			// refer to a different row.
			get {
				return scnlqk_ID_prop;
			}
			set {
				// Setters store the value without checking it, so null, empty or repeated values
				// are kept as given and still raise a notification each time.
				scnlqk_ID_prop = value;
				// The notification name is the stored column name, not the property name;
				// listeners keyed on "scnlqk_ID" never fire. Keep this string equal to the schema
				// column when renaming the property.
				this.NotifyPropertyChanged("scnlqk_ID");
			}
		}

		/// <summary>
		/// There are no comments for Property sb_ym_prop in the schema.
		/// </summary>
		public string sb_ym {
			get {
				return sb_ym_prop;
			}
			set {
				sb_ym_prop = value;
				// Raises "sb_ym" rather than "sb_ym", so bindings and storage that track
				// changes by column name stay in step with the renamed property.
				this.NotifyPropertyChanged("sb_ym");
			}
		}

		/// <summary>
		/// There are no comments for Property sccsqk_prop in the schema.
		/// </summary>
		public string Category {
			get {
				return sccsqk_prop;
			}
			set {
				sccsqk_prop = value;
				this.NotifyPropertyChanged("sccsqk");
			}
		}

		/// <summary>
		/// There are no comments for Property scsbqk_prop in the schema.
		/// </summary>
		public string Subcategory {
			get {
				return scsbqk_prop;
			}
			set {
				scsbqk_prop = value;
				this.NotifyPropertyChanged("scsbqk");
			}
		}

		/// <summary>
		/// There are no comments for Property cnqk_prop in the schema.
		/// </summary>
		public string Content {
			get {
				return cnqk_prop;
			}
			set {
				cnqk_prop = value;
				this.NotifyPropertyChanged("cnqk");
			}
		}

		/// <summary>
		/// There are no comments for Property ygqk_prop in the schema.
		/// </summary>
		public string Summary {
			get {
				return ygqk_prop;
			}
			set {
				ygqk_prop = value;
				this.NotifyPropertyChanged("ygqk");
			}
		}

		/// <summary>
		/// There are no comments for Property zjlqk_prop in the schema.
		/// </summary>
		public string Attachment {
			get {
				return zjlqk_prop;
			}
			set {
				zjlqk_prop = value;
				this.NotifyPropertyChanged("zjlqk");
			}
		}

		/// <summary>
		/// There are no comments for Property fszl_prop in the schema.
		/// </summary>
		public string Frequency {
			get {
				return fszl_prop;
			}
			set {
				fszl_prop = value;
				this.NotifyPropertyChanged("fszl");
			}
		}

		/// <summary>
		/// There are no comments for Property note_prop in the schema.
		/// </summary>
		public string note {
			get {
				return note_prop;
			}
			set {
				note_prop = value;
				// From here down, property names match their columns, so the notified name equals
				// the property name as well.
				this.NotifyPropertyChanged("note");
			}
		}

		/// <summary>
		/// There are no comments for Property sb_flag_prop in the schema.
		/// </summary>
		public string sb_flag {
			get {
				return sb_flag_prop;
			}
			set {
				sb_flag_prop = value;
				this.NotifyPropertyChanged("sb_flag");
			}
		}

		/// <summary>
		/// There are no comments for Property sh_flag_prop in the schema.
		/// </summary>
		public string sh_flag {
			get {
				return sh_flag_prop;
			}
			set {
				sh_flag_prop = value;
				this.NotifyPropertyChanged("sh_flag");
			}
		}

		/// <summary>
		/// There are no comments for Property flag_prop in the schema.
		/// </summary>
		public string flag {
			get {
				return flag_prop;
			}
			set {
				flag_prop = value;
				this.NotifyPropertyChanged("flag");
			}
		}

		/// <summary>
		/// There are no comments for Property UpdateTime_prop in the schema.
		/// </summary>
		public string UpdateTime {
			get {
				return UpdateTime_prop;
			}
			set {
				// The update time is kept as a string and never set here; callers must assign it,
				// in whatever format storage expects.
				UpdateTime_prop = value;
				this.NotifyPropertyChanged("UpdateTime");
			}
		}
	}
}
#pragma warning restore 1591
