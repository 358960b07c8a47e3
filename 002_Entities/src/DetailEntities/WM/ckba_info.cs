/*
 * Represents one ckba_info row with four columns, each kept in a private field and announced
 * through NotifyPropertyChanged on every set. ba_date and sb_date are nullable DateTime, so a row
 * with no date holds null rather than a default date.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// ckba_info 表的行
    /// </summary>
    public class ckba_info : ParentClass, Selected
    {
        #region model
        private DateTime? _ba_date;
        private string _ckba_ID;
        private DateTime? _sb_date;
        private string _sb_ym;
        #endregion

        public DateTime? ba_date { get { return _ba_date; } set { _ba_date = value; this.NotifyPropertyChanged("ba_date"); } }
        /// <summary>
        /// ckba_ID is the only property in this class tagged Property("Key").
        /// </summary>
        [Property("Key")]
        public string ckba_ID { get { return _ckba_ID; } set { _ckba_ID = value; this.NotifyPropertyChanged("ckba_ID"); } }
        public DateTime? sb_date { get { return _sb_date; } set { _sb_date = value; this.NotifyPropertyChanged("sb_date"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
    
    }
}
