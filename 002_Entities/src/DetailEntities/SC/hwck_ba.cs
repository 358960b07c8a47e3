/*
 * Holds one hwck_ba row for binding, keyed by the Property("Key")-tagged hwckba_ID, with each
 * setter storing its value and then calling NotifyPropertyChanged with the property's name.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// hwck_ba 表的行
    /// </summary>
    public class hwck_ba : ParentClass, Selected
    {
        #region model
        private string _hwckba_ID;
        /// <summary>
        /// Both dates are nullable and read null until they are set.
        /// </summary>
        private DateTime? _ba_date;
        private DateTime? _sb_date;
        private string _sb_ym;
        #endregion

        [Property("Key")]
        public string hwckba_ID { get { return _hwckba_ID; } set { _hwckba_ID = value; this.NotifyPropertyChanged("hwckba_ID"); } }
        public DateTime? ba_date { get { return _ba_date; } set { _ba_date = value; this.NotifyPropertyChanged("ba_date"); } }
        public DateTime? sb_date { get { return _sb_date; } set { _sb_date = value; this.NotifyPropertyChanged("sb_date"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
    
    }
}
