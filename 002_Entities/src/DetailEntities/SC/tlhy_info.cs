using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// tlhy_info 表的行
    /// </summary>
    public class tlhy_info : ParentClass, Selected
    {
        #region model
        private string _ysxmbh;
        #endregion

        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public tlhy_info Clone()
        {
            return (tlhy_info)MemberwiseClone();
        }
    
        #region 调用方使用的列
        private string _sb_flag;
        private string _sb_no;
        private string _sb_ym;
        private string _tlhy_ID;
        private string _yf;
        private string _yslb;
        private string _yslb_name;
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        [Property("Key")]
        public string tlhy_ID { get { return _tlhy_ID; } set { _tlhy_ID = value; this.NotifyPropertyChanged("tlhy_ID"); } }
        public string yf { get { return _yf; } set { _yf = value; this.NotifyPropertyChanged("yf"); } }
        public string yslb { get { return _yslb; } set { _yslb = value; this.NotifyPropertyChanged("yslb"); } }
        public string yslb_name { get { return _yslb_name; } set { _yslb_name = value; this.NotifyPropertyChanged("yslb_name"); } }
        #endregion
    
    }
}
