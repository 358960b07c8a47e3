/*
 * Represents one hdqk_info row. Each setter stores its value and then calls NotifyPropertyChanged
 * with the property's name. fhdate and hddate are nullable DateTime and stay null until set, while
 * ts_amt is a decimal that starts at 0.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// hdqk_info 表的行
    /// </summary>
    public class hdqk_info : ParentClass, Selected
    {
        #region model
        private string _KeyValue;
        private DateTime? _fhdate;
        private DateTime? _hddate;
        private string _hdqk_ID;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private decimal _ts_amt;
        #endregion

        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public DateTime? fhdate { get { return _fhdate; } set { _fhdate = value; this.NotifyPropertyChanged("fhdate"); } }
        public DateTime? hddate { get { return _hddate; } set { _hddate = value; this.NotifyPropertyChanged("hddate"); } }
        /// <summary>
        /// hdqk_ID is the only member tagged Property("Key"). KeyValue above is a separate,
        /// untagged string column.
        /// </summary>
        [Property("Key")]
        public string hdqk_ID { get { return _hdqk_ID; } set { _hdqk_ID = value; this.NotifyPropertyChanged("hdqk_ID"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
    
    }
}
