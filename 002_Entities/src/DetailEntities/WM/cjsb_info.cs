/*
 * Represents one cjsb_info row as an object that announces its own changes. Each column lives in a
 * private string field, and its property setter stores the new value and then calls
 * NotifyPropertyChanged from ParentClass with the property's own name. The setters never compare
 * the old and new values, so assigning the same value again still raises a notification.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// cjsb_info 表的行
    /// </summary>
    public class cjsb_info : ParentClass, Selected
    {
        #region model
        private string _KeyValue;
        private string _cjsb_ID;
        private string _flag;
        private string _note;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_type;
        private string _sb_ym;
        private string _y_ldlp_no;
        #endregion

        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        /// <summary>
        /// cjsb_ID is the only member here tagged with Property("Key"). The attribute applies to
        /// the property directly below it, so reordering lines must keep the two together.
        /// </summary>
        [Property("Key")]
        public string cjsb_ID { get { return _cjsb_ID; } set { _cjsb_ID = value; this.NotifyPropertyChanged("cjsb_ID"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_type { get { return _sb_type; } set { _sb_type = value; this.NotifyPropertyChanged("sb_type"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string y_ldlp_no { get { return _y_ldlp_no; } set { _y_ldlp_no = value; this.NotifyPropertyChanged("y_ldlp_no"); } }
    
        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// sh_flag is declared outside the model region but follows the same
        /// field-plus-notifying-property pattern.
        /// </summary>
        private string _sh_flag;
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        #endregion
    }
}
