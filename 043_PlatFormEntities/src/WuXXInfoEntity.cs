/*
 * Holds one record as a plain data object. Each private field backs at most one public property,
 * and no accessor validates, converts or computes anything, so values pass straight through in any
 * order. Several properties have only a setter or only a getter, so those values move in one
 * direction through this class. Dates such as sb_date, AddTime and UpdateTime are kept as strings,
 * and _dzxx_date is the only DateTime field.
 */
using System;
using Entities;
using Common;
namespace PlatFormEntities
{
	/// <summary>
	/// Derives from ParentClass and adds only storage and accessors; it overrides nothing.
	/// </summary>
	public class WuXXInfoEntity:ParentClass
	{
		/// <summary>
		/// The constructor assigns nothing, so every string field starts as null and _dzxx_date as
		/// DateTime.MinValue until set.
		/// </summary>
		public WuXXInfoEntity()
		{}
  
        /// <summary>
        /// Every property below reads or writes exactly one of these fields, unchanged.
        /// </summary>
        private string _sbzt;
        private string _ldlp_no;
        private string _bgd_no;
        private string _dlzm_no;
        private string _wtzm_no;
        private string _ckxx_flag;
        private string _zyfp_no;
        private string _wuxx_ID;
        private string _sb_ym;
        private string _sb_pc;
        private string _sb_no;
        private string _dzxx_type;
        private string _dzxx_no;
        private string _dzxx_name;
        private DateTime _dzxx_date;
        private string _note;
        private string _sb_flag;
        private string _sh_flag;
        private string _flag;
        private string _err_flag;
        private string _cqsb_flag;
        private string _sb_date;
        private string _AddUserID;
        private string _AddTime;
        private string _UpdateUserID;
        private string _UpdateTime;
        private string _bsy;
        private string _bgd_flag;
        private string _dlzm_flag;
        private string _wtzm_flag;
        private string _jhpz_flag;
   
        #region dictionary   
        /// <summary>
        /// wuxx_ID is the only property in this class marked with the Property attribute, given the
        /// argument "Key".
        /// </summary>
        [Property("Key")]
        public string wuxx_ID
        {
            get { return _wuxx_ID; }
            set { _wuxx_ID = value; }
        }
        public string sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; }
        }
        /// <summary>
        /// sb_pc has a setter only, so a caller can store a value but cannot read it back through
        /// this class.
        /// </summary>
        public string sb_pc
        {
            set { _sb_pc = value; }
        }
        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; }
        }
        /// <summary>
        /// dzxx_type has a getter only, and no member of this class assigns _dzxx_type.
        /// </summary>
        public string dzxx_type
        {
            get { return _dzxx_type; }
        }
        public string dzxx_no
        {
            get { return _dzxx_no; }
            set { _dzxx_no = value; }
        }
        public string dzxx_name
        {
            set { _dzxx_name = value; }
        }
        public string note
        {
            get { return _note; }
            set { _note = value; }
        }

        /// <summary>
        /// Here the setter comes before the getter, which does not change how the property behaves.
        /// </summary>
        public string sb_flag
        {
            set { _sb_flag = value; }
            get { return _sb_flag; }
        }
        public string sh_flag
        {
            set { _sh_flag = value; }
        }
        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
        public string err_flag
        {
            set { _err_flag = value; }
        }
        public string cqsb_flag
        {
            set { _cqsb_flag = value; }
            get { return _cqsb_flag; }
        }
        /// <summary>
        /// sb_date keeps a date as a plain string, so any format, or an empty value, is stored as
        /// given.
        /// </summary>
        public string sb_date
        {
            set { _sb_date = value; }
            get { return _sb_date; }
        }
        /// <summary>
        /// AddUserID, AddTime and UpdateTime are write-only, while UpdateUserID can be both set and
        /// read.
        /// </summary>
        public string AddUserID
        {
            set { _AddUserID = value; }
        }
        public string AddTime
        {
            set { _AddTime = value; }
        }
        public string UpdateUserID
        {
            set { _UpdateUserID = value; }
            get { return _UpdateUserID; }
        }
        public string UpdateTime
        {
            set { _UpdateTime = value; }
        }
        public string bsy
        {
            set { _bsy = value; }
            get { return _bsy; }
        }
        public string sbzt
        {
            set { _sbzt = value; }
            get { return _sbzt; }
        }
        public string ldlp_no
        {
            set { _ldlp_no = value; }
        }
        public string dlzm_no
        {
            set { _dlzm_no = value; }
            get { return _dlzm_no; }
        }
        public string wtzm_no
        {
            set { _wtzm_no = value; }
            get { return _wtzm_no; }
        }
        public string ckxx_flag
        {
            set { _ckxx_flag = value; }
        }
        public string zyfp_no
        {
            get { return _zyfp_no; }
        }
        public string bgd_flag
        {
            set { _bgd_flag = value; }
            get { return _bgd_flag; }
        }
        public string dlzm_flag
        {
            set { _dlzm_flag = value; }
        }
        public string wtzm_flag
        {
            set { _wtzm_flag = value; }
            get { return _wtzm_flag; }
        }
        /// <summary>
        /// jhpz_flag is write-only, like dlzm_flag, whereas bgd_flag and wtzm_flag can also be
        /// read.
        /// </summary>
        public string jhpz_flag
        {
            set { _jhpz_flag = value; }
        }
		#endregion  
	}
}
