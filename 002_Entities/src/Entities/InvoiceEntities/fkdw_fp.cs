/*
 * Holds one 付款单位 record as eleven string properties plus the caller-side lxrdh column. Each setter
 * stores its value in the matching private field and then calls the inherited
 * NotifyPropertyChanged with the property's name. No setter validates, trims or compares its
 * input, and an unset property reads as null.
 */
using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 付款单位
    /// </summary>
    public class fkdw_fp : ParentClass
    {
        #region model
        private string _address;
        private string _bank;
        private string _bank_no;
        private string _cpname;
        private string _fkdw_ID;
        private string _fkdw_no;
        private string _khdh;
        private string _khmc;
        private string _khname;
        private string _nsrdj_no;
        private string _tel;
        #endregion

        /// <summary>
        /// Every setter notifies even when the new value equals the old one. The name is a
        /// hard-coded literal, so renaming a property here also means changing the string passed in
        /// its setter.
        /// </summary>
        public string address { get { return _address; } set { _address = value; this.NotifyPropertyChanged("address"); } }
        public string bank { get { return _bank; } set { _bank = value; this.NotifyPropertyChanged("bank"); } }
        public string bank_no { get { return _bank_no; } set { _bank_no = value; this.NotifyPropertyChanged("bank_no"); } }
        public string cpname { get { return _cpname; } set { _cpname = value; this.NotifyPropertyChanged("cpname"); } }
        public string fkdw_ID { get { return _fkdw_ID; } set { _fkdw_ID = value; this.NotifyPropertyChanged("fkdw_ID"); } }
        public string fkdw_no { get { return _fkdw_no; } set { _fkdw_no = value; this.NotifyPropertyChanged("fkdw_no"); } }
        public string khdh { get { return _khdh; } set { _khdh = value; this.NotifyPropertyChanged("khdh"); } }
        public string khmc { get { return _khmc; } set { _khmc = value; this.NotifyPropertyChanged("khmc"); } }
        public string khname { get { return _khname; } set { _khname = value; this.NotifyPropertyChanged("khname"); } }
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); } }
        public string tel { get { return _tel; } set { _tel = value; this.NotifyPropertyChanged("tel"); } }
    
        #region 调用方使用的列
        private string _lxrdh;
        /// <summary>
        /// lxrdh uses the same store-then-notify pattern but has its own field. Nothing in this
        /// class copies tel or khdh into it.
        /// </summary>
        public string lxrdh { get { return _lxrdh; } set { _lxrdh = value; this.NotifyPropertyChanged("lxrdh"); } }
        #endregion
    }
}
