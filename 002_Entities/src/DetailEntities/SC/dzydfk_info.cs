/*
 * Holds one dzydfk_info row for binding, with each setter storing its value and then calling
 * NotifyPropertyChanged with the property's name. No property is tagged Property("Key"), and fkrq
 * is kept as a string rather than a date.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// dzydfk_info 表的行
    /// </summary>
    public class dzydfk_info : ParentClass, Selected
    {
        #region model
        private string _QueryCondition;
        private string _fkrq;
        private string _mean;
        private string _sb_no;
        private string _sb_ym;
        private string _type_name;
        /// <summary>
        /// xh is the only integer column here and reads 0 until it is set.
        /// </summary>
        private int _xh;
        #endregion

        /// <summary>
        /// QueryCondition is an ordinary notifying string property like the others; nothing in this
        /// class reads it.
        /// </summary>
        public string QueryCondition { get { return _QueryCondition; } set { _QueryCondition = value; this.NotifyPropertyChanged("QueryCondition"); } }
        public string fkrq { get { return _fkrq; } set { _fkrq = value; this.NotifyPropertyChanged("fkrq"); } }
        public string mean { get { return _mean; } set { _mean = value; this.NotifyPropertyChanged("mean"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string type_name { get { return _type_name; } set { _type_name = value; this.NotifyPropertyChanged("type_name"); } }
        public int xh { get { return _xh; } set { _xh = value; this.NotifyPropertyChanged("xh"); } }
    
    }
}
