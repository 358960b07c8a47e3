using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// lsck_info 表的行
    /// </summary>
    public class lsck_info : ParentClass, Selected
    {
        #region model
        private string _cmcode;
        private string _cmname;
        private string _gbcode;
        private string _gbname;
        private string _lsck_ID;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private string _ysxmbh;
        private string _ywlx;
        private string _ywlxcode;
        #endregion

        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string gbcode { get { return _gbcode; } set { _gbcode = value; this.NotifyPropertyChanged("gbcode"); } }
        public string gbname { get { return _gbname; } set { _gbname = value; this.NotifyPropertyChanged("gbname"); } }
        [Property("Key")]
        public string lsck_ID { get { return _lsck_ID; } set { _lsck_ID = value; this.NotifyPropertyChanged("lsck_ID"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public lsck_info Clone()
        {
            return (lsck_info)MemberwiseClone();
        }
    
    }
}
