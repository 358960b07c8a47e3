/*
 * Holds one code-table row as six string properties on a ParentClass base. Each setter stores the
 * value in its private field and then calls NotifyPropertyChanged with the property's own name, so
 * listeners hear of every assignment, even one that repeats the current value.
 */
using System.Resources;
using System.Runtime.CompilerServices;

using Entities.Annotations;

namespace Entities.CodeTable
{
    public class flzlcode_info : ParentClass
    {
        #region Entity Fields

        public flzlcode_info()
		{
		}

		/// <summary>
		/// This is the only property with the Property attribute given "Key". Each notified name
		/// must match its property name exactly, so renaming a property means changing its string
		/// too.
		/// </summary>
		[Property("Key")]
		public string flzlcode_ID
		{
			get{return _flzlcodeId;}
			set{
					_flzlcodeId = value;
					NotifyPropertyChanged("flzlcode_ID");
				}
		}

		public string slzl_code
		{
			get{return _slzlCode;}
			set{
					_slzlCode = value;
					NotifyPropertyChanged("slzl_code");
				}
		}

		public string slzl_name
		{
			get{return _slzlName;}
			set{
					_slzlName = value;
					NotifyPropertyChanged("slzl_name");
				}
		}

		public string flzl_code
		{
			get{return _flzlCode;}
			set{
					_flzlCode = value;
					NotifyPropertyChanged("flzl_code");
				}
		}

		public string flzl_name
		{
			get{return _flzlName;}
			set{
					_flzlName = value;
					NotifyPropertyChanged("flzl_name");
				}
		}

		public string bb_flag
		{
			get{return _bbFlag;}
			set{
					_bbFlag = value;
					NotifyPropertyChanged("bb_flag");
				}
		}


        private string _flzlcodeId;
        private string _slzlCode;
        private string _slzlName;
        private string _flzlCode;
        private string _flzlName;
        private string _bbFlag;
		#endregion
    }
}
