using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// hdgs_hmd 表的行
    /// </summary>
    public class hdgs_hmd : ParentClass
    {
        #region model
        private string _hdxy_id;
        private string _nsrdj_no;
        private string _sGUID;
        private DateTime? _sq_date;
        #endregion

        public string hdxy_id { get { return _hdxy_id; } set { _hdxy_id = value; this.NotifyPropertyChanged("hdxy_id"); } }
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); } }
        public string sGUID { get { return _sGUID; } set { _sGUID = value; this.NotifyPropertyChanged("sGUID"); } }
        public DateTime? sq_date { get { return _sq_date; } set { _sq_date = value; this.NotifyPropertyChanged("sq_date"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public hdgs_hmd Clone()
        {
            return (hdgs_hmd)MemberwiseClone();
        }
    }
}
