/*
 * Represents one cmdy_info row whose every column raises NotifyPropertyChanged with its own name
 * when set. Some columns sit next to near-namesakes that are fully separate fields with no link
 * between them: cm_code and cmcode, cmdy_ent_no and cmdy_ent_no_show, and cmcode/cmname/tsl
 * against tz_cmcode/tz_cmname/tz_tsl. Clone gives an editing window its own copy of the row.
 * Several extra string columns used by callers are appended after Clone in their own regions.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// cmdy_info 表的行
    /// </summary>
    public class cmdy_info : ParentClass, Selected
    {
        #region model
        private string _KeyValue;
        private string _UID;
        private string _bgd_no;
        private string _cm_code;
        private string _cmcode;
        private string _cmdy_ID;
        private string _cmdy_ent_no;
        private string _cmdy_ent_no_show;
        private string _cmname;
        private string _dlzm_no;
        private string _ent_order_no;
        private string _flag;
        private string _legalunitcode;
        /// <summary>
        /// lj_date is a non-nullable DateTime, so it reads DateTime.MinValue until assigned.
        /// sb_date is nullable and reads null instead.
        /// </summary>
        private DateTime _lj_date;
        private string _order_no;
        private DateTime? _sb_date;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        /// <summary>
        /// tsl and tz_tsl are decimals and start at 0 on a new row.
        /// </summary>
        private decimal _tsl;
        private string _tz_cmcode;
        private string _tz_cmname;
        private decimal _tz_tsl;
        #endregion

        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public string UID { get { return _UID; } set { _UID = value; this.NotifyPropertyChanged("UID"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        /// <summary>
        /// cm_code and cmcode are two distinct fields. Setting one leaves the other unchanged, so
        /// callers must choose the one they mean.
        /// </summary>
        public string cm_code { get { return _cm_code; } set { _cm_code = value; this.NotifyPropertyChanged("cm_code"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        /// <summary>
        /// cmdy_ID is the only property in this class tagged Property("Key").
        /// </summary>
        [Property("Key")]
        public string cmdy_ID { get { return _cmdy_ID; } set { _cmdy_ID = value; this.NotifyPropertyChanged("cmdy_ID"); } }
        public string cmdy_ent_no { get { return _cmdy_ent_no; } set { _cmdy_ent_no = value; this.NotifyPropertyChanged("cmdy_ent_no"); } }
        /// <summary>
        /// cmdy_ent_no_show is stored and notified on its own. Changing cmdy_ent_no does not update
        /// it.
        /// </summary>
        public string cmdy_ent_no_show { get { return _cmdy_ent_no_show; } set { _cmdy_ent_no_show = value; this.NotifyPropertyChanged("cmdy_ent_no_show"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string dlzm_no { get { return _dlzm_no; } set { _dlzm_no = value; this.NotifyPropertyChanged("dlzm_no"); } }
        public string ent_order_no { get { return _ent_order_no; } set { _ent_order_no = value; this.NotifyPropertyChanged("ent_order_no"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string legalunitcode { get { return _legalunitcode; } set { _legalunitcode = value; this.NotifyPropertyChanged("legalunitcode"); } }
        public DateTime lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string order_no { get { return _order_no; } set { _order_no = value; this.NotifyPropertyChanged("order_no"); } }
        public DateTime? sb_date { get { return _sb_date; } set { _sb_date = value; this.NotifyPropertyChanged("sb_date"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public string tz_cmcode { get { return _tz_cmcode; } set { _tz_cmcode = value; this.NotifyPropertyChanged("tz_cmcode"); } }
        public string tz_cmname { get { return _tz_cmname; } set { _tz_cmname = value; this.NotifyPropertyChanged("tz_cmname"); } }
        public decimal tz_tsl { get { return _tz_tsl; } set { _tz_tsl = value; this.NotifyPropertyChanged("tz_tsl"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public cmdy_info Clone()
        {
            // MemberwiseClone copies every field, including those declared in ParentClass, into a
            // new cmdy_info without running a constructor. The fields declared here are strings,
            // decimals and DateTime values, so later assignments on the copy leave the original
            // unchanged.
            return (cmdy_info)MemberwiseClone();
        }
    
        #region 调用方使用的列
        /// <summary>
        /// z7 uses the same store-then-notify setter as the model columns.
        /// </summary>
        private string _z7;
        public string z7 { get { return _z7; } set { _z7 = value; this.NotifyPropertyChanged("z7"); } }
        #endregion
    
        #region 调用方使用的列
        /// <summary>
        /// sbcmcode is a separate column from cmcode and cm_code. Nothing in this class keeps them
        /// in step.
        /// </summary>
        private string _sbcmcode;
        public string sbcmcode { get { return _sbcmcode; } set { _sbcmcode = value; this.NotifyPropertyChanged("sbcmcode"); } }
        #endregion
    
        #region 调用方使用的列 (t_report_five_cmdy_info, 011 IntelligentReportDataCheckLogic.NotInCmdyWM)
        /// <summary>
        /// These three string columns, sbdh, cmdh and cmdyname, are plain storage with change
        /// notification and are never set from the other columns.
        /// </summary>
        private string _sbdh;
        public string sbdh { get { return _sbdh; } set { _sbdh = value; this.NotifyPropertyChanged("sbdh"); } }
        private string _cmdh;
        public string cmdh { get { return _cmdh; } set { _cmdh = value; this.NotifyPropertyChanged("cmdh"); } }
        private string _cmdyname;
        public string cmdyname { get { return _cmdyname; } set { _cmdyname = value; this.NotifyPropertyChanged("cmdyname"); } }
        #endregion
    
    }
}
