/*
 * Holds one cysm_info row as a bindable object. Each private field backs a public property whose
 * setter stores the value and then calls NotifyPropertyChanged with the property's own name. The
 * first block holds the table columns and the second the values the entry dialog edits; both
 * follow the same pattern, so a listener sees changes made through either. cysm_ID is the only
 * property tagged Property("Key").
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// cysm_info 表的行
    /// </summary>
    public class cysm_info : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// Unset decimal fields read 0 and unset string fields read null, so nothing here tells an
        /// amount that was never filled apart from one set to zero.
        /// </summary>
        private string _KeyValue;
        private decimal _b_rmb_amt;
        private string _bgd_no;
        private decimal _cy_amt;
        private decimal _cy_bl;
        private string _cysm_ID;
        private string _dlzm_no;
        private decimal _i_rmb_amt;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_ym;
        #endregion

        /// <summary>
        /// No setter compares the new value with the old one, so assigning the same value again
        /// still calls NotifyPropertyChanged.
        /// </summary>
        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public decimal b_rmb_amt { get { return _b_rmb_amt; } set { _b_rmb_amt = value; this.NotifyPropertyChanged("b_rmb_amt"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public decimal cy_amt { get { return _cy_amt; } set { _cy_amt = value; this.NotifyPropertyChanged("cy_amt"); } }
        public decimal cy_bl { get { return _cy_bl; } set { _cy_bl = value; this.NotifyPropertyChanged("cy_bl"); } }
        /// <summary>
        /// KeyValue above is a plain column; this tag on cysm_ID is the one key marker in the
        /// class.
        /// </summary>
        [Property("Key")]
        public string cysm_ID { get { return _cysm_ID; } set { _cysm_ID = value; this.NotifyPropertyChanged("cysm_ID"); } }
        public string dlzm_no { get { return _dlzm_no; } set { _dlzm_no = value; this.NotifyPropertyChanged("dlzm_no"); } }
        public decimal i_rmb_amt { get { return _i_rmb_amt; } set { _i_rmb_amt = value; this.NotifyPropertyChanged("i_rmb_amt"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
    
        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// These fields follow the same store-then-notify pattern. The string passed to
        /// NotifyPropertyChanged must match the property name exactly, or a listener keyed on that
        /// name misses the update.
        /// </summary>
        private string _inv_no;
        private decimal _i_usd_amt;
        private decimal _b_usd_amt;
        private string _cy_reason;
        private string _note;
        private string _sh_flag;
        private string _flag;
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        public decimal i_usd_amt { get { return _i_usd_amt; } set { _i_usd_amt = value; this.NotifyPropertyChanged("i_usd_amt"); } }
        public decimal b_usd_amt { get { return _b_usd_amt; } set { _b_usd_amt = value; this.NotifyPropertyChanged("b_usd_amt"); } }
        public string cy_reason { get { return _cy_reason; } set { _cy_reason = value; this.NotifyPropertyChanged("cy_reason"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        #endregion
    }
}
