/*
 * Represents one cmdy_info row as a bindable object and also publishes column-name constants for
 * some of its columns. Each property wraps a private field and calls the inherited
 * NotifyPropertyChanged with its own name on every set. cmdy_ID is tagged as the key, and Clone
 * yields an independent copy for editing.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// cmdy_info 表的行
    /// </summary>
    public class cmdy_info : ParentClass, Selected
    {
        #region 列名
        /// <summary>
        /// These constants cover only eleven columns. CMCODE, FYGBBZ1, KeyValue, TXXH, bgd_no,
        /// dlzm_no, tz_cmname and tz_tsl have none, and _LJ_date holds "LJ_date" while the matching
        /// property is spelled lj_date.
        /// </summary>
        public const string _LJ_date = "LJ_date";
        public const string _cmcode = "cmcode";
        public const string _cmdy_ID = "cmdy_ID";
        public const string _cmname = "cmname";
        public const string _sb_date = "sb_date";
        public const string _sb_flag = "sb_flag";
        public const string _sb_no = "sb_no";
        public const string _sb_ym = "sb_ym";
        public const string _tsl = "tsl";
        public const string _tz_cmcode = "tz_cmcode";
        public const string _wft_bgd1_info_ID = "wft_bgd1_info_ID";
        #endregion

        #region model
        /// <summary>
        /// Upper-case properties use m_-prefixed fields, while lower-case properties use the
        /// capitalised name. So Cmcode backs cmcode and m_CMCODE backs CMCODE: these are two
        /// separate values that must not be confused.
        /// </summary>
        private string m_CMCODE;
        private string m_FYGBBZ1;
        private string m_KeyValue;
        private string m_TXXH;
        private string Bgd_no;
        private string Cmcode;
        private string Cmdy_ID;
        private string Cmname;
        private string Dlzm_no;
        /// <summary>
        /// lj_date and sb_date are non-nullable, so an unset date reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        private DateTime Lj_date;
        private DateTime Sb_date;
        private string Sb_flag;
        private string Sb_no;
        private string Sb_ym;
        private decimal Tsl;
        private string Tz_cmcode;
        private string Tz_cmname;
        private decimal Tz_tsl;
        #endregion

        /// <summary>
        /// Setters notify without comparing the old and new values, and the string passed must stay
        /// equal to the property name.
        /// </summary>
        public string CMCODE { get { return m_CMCODE; } set { m_CMCODE = value; this.NotifyPropertyChanged("CMCODE"); } }
        public string FYGBBZ1 { get { return m_FYGBBZ1; } set { m_FYGBBZ1 = value; this.NotifyPropertyChanged("FYGBBZ1"); } }
        public string KeyValue { get { return m_KeyValue; } set { m_KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public string TXXH { get { return m_TXXH; } set { m_TXXH = value; this.NotifyPropertyChanged("TXXH"); } }
        public string bgd_no { get { return Bgd_no; } set { Bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string cmcode { get { return Cmcode; } set { Cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        [Property("Key")]
        public string cmdy_ID { get { return Cmdy_ID; } set { Cmdy_ID = value; this.NotifyPropertyChanged("cmdy_ID"); } }
        public string cmname { get { return Cmname; } set { Cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string dlzm_no { get { return Dlzm_no; } set { Dlzm_no = value; this.NotifyPropertyChanged("dlzm_no"); } }
        public DateTime lj_date { get { return Lj_date; } set { Lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public DateTime sb_date { get { return Sb_date; } set { Sb_date = value; this.NotifyPropertyChanged("sb_date"); } }
        public string sb_flag { get { return Sb_flag; } set { Sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return Sb_no; } set { Sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return Sb_ym; } set { Sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal tsl { get { return Tsl; } set { Tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public string tz_cmcode { get { return Tz_cmcode; } set { Tz_cmcode = value; this.NotifyPropertyChanged("tz_cmcode"); } }
        public string tz_cmname { get { return Tz_cmname; } set { Tz_cmname = value; this.NotifyPropertyChanged("tz_cmname"); } }
        public decimal tz_tsl { get { return Tz_tsl; } set { Tz_tsl = value; this.NotifyPropertyChanged("tz_tsl"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public cmdy_info Clone()
        {
            // MemberwiseClone copies every field. All of them are strings, decimals or dates, so
            // edits on the copy never reach the original row.
            return (cmdy_info)MemberwiseClone();
        }
    
    }
}
