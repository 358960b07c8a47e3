/*
 * Holds one hdgs_hmd row of eleven fields, ten strings and a nullable sq_date, and offers a Clone
 * for editing a copy. Its setters follow the same pattern as the other rows: store the value, then
 * notify. hmd_id is the property tagged with the Property("Key") attribute.
 */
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
        /// <summary>
        /// sq_date is nullable, so null means no date was given. A plain DateTime would default to
        /// its minimum value instead.
        /// </summary>
        private DateTime? _sq_date;
        private string _hmd_id;
        private string _hd_mc;
        private string _scjydz;
        private string _lxr;
        private string _lxdh;
        private string _khh;
        private string _acc_no;
        #endregion

        public string hdxy_id { get { return _hdxy_id; } set { _hdxy_id = value; this.NotifyPropertyChanged("hdxy_id"); } }
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); } }
        public string sGUID { get { return _sGUID; } set { _sGUID = value; this.NotifyPropertyChanged("sGUID"); } }
        public DateTime? sq_date { get { return _sq_date; } set { _sq_date = value; this.NotifyPropertyChanged("sq_date"); } }
        // the black-list dialog's key (ModifyOrAddForwarderCompanyBlacklistVM.KeyFiled) and fields (its XAML)
        [Property("Key")]
        public string hmd_id { get { return _hmd_id; } set { _hmd_id = value; this.NotifyPropertyChanged("hmd_id"); } }
        public string hd_mc { get { return _hd_mc; } set { _hd_mc = value; this.NotifyPropertyChanged("hd_mc"); } }
        public string scjydz { get { return _scjydz; } set { _scjydz = value; this.NotifyPropertyChanged("scjydz"); } }
        public string lxr { get { return _lxr; } set { _lxr = value; this.NotifyPropertyChanged("lxr"); } }
        public string lxdh { get { return _lxdh; } set { _lxdh = value; this.NotifyPropertyChanged("lxdh"); } }
        public string khh { get { return _khh; } set { _khh = value; this.NotifyPropertyChanged("khh"); } }
        public string acc_no { get { return _acc_no; } set { _acc_no = value; this.NotifyPropertyChanged("acc_no"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public hdgs_hmd Clone()
        {
            // The copy keeps every field value, including hmd_id, so it carries the same key as
            // the original. No setter runs, so no change notification is raised for the copy.
            return (hdgs_hmd)MemberwiseClone();
        }
    }
}
