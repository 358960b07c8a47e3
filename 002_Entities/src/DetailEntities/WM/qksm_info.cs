/*
 * Holds one qksm_info row as nine string properties, each backed by a private field; every setter
 * stores the value and then calls the inherited NotifyPropertyChanged with the property's own name
 * as a literal, so renaming a property means editing that literal too.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// qksm_info 表的行
    /// </summary>
    public class qksm_info : ParentClass, Selected
    {
        #region model
        private string _KeyValue;
        private string _ldlp_no;
        private string _qksm_ID;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        /// <summary>
        /// sb_ym is plain text like every other field here; nothing in this class checks its
        /// format.
        /// </summary>
        private string _sb_ym;
        private string _smlx;
        private string _smlxhy;
        #endregion

        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        /// <summary>
        /// qksm_ID is the only property tagged Property("Key"); KeyValue is a separate untagged
        /// string, and this class does not tie the two together.
        /// </summary>
        [Property("Key")]
        public string qksm_ID { get { return _qksm_ID; } set { _qksm_ID = value; this.NotifyPropertyChanged("qksm_ID"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string smlx { get { return _smlx; } set { _smlx = value; this.NotifyPropertyChanged("smlx"); } }
        public string smlxhy { get { return _smlxhy; } set { _smlxhy = value; this.NotifyPropertyChanged("smlxhy"); } }
    
    }
}
