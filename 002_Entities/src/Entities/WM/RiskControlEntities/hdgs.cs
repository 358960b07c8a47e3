/*
 * Holds one hdgs row of five notifying strings, with hdgs_id tagged by the Property("Key")
 * attribute, and offers a Clone that copies the row for editing.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// hdgs 表的行
    /// </summary>
    public class hdgs : ParentClass
    {
        #region model
        private string _KHID;
        private string _KHMC;
        private string _hd_mc;
        private string _hdgs_id;
        private string _nsrdj_no;
        #endregion

        public string KHID { get { return _KHID; } set { _KHID = value; this.NotifyPropertyChanged("KHID"); } }
        public string KHMC { get { return _KHMC; } set { _KHMC = value; this.NotifyPropertyChanged("KHMC"); } }
        public string hd_mc { get { return _hd_mc; } set { _hd_mc = value; this.NotifyPropertyChanged("hd_mc"); } }
        [Property("Key")]
        public string hdgs_id { get { return _hdgs_id; } set { _hdgs_id = value; this.NotifyPropertyChanged("hdgs_id"); } }
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public hdgs Clone()
        {
            // MemberwiseClone copies every instance field, including any declared in ParentClass.
            // The strings here are immutable, so setting a property on the copy leaves the
            // original unchanged, but any reference-type field from ParentClass is shared by both.
            return (hdgs)MemberwiseClone();
        }
    }
}
