/*
 * Models one InvoiceItem row, and through inheritance every xfsfp_dz, which derives from this
 * class without adding members. Each property setter assigns its private field and then calls the
 * inherited NotifyPropertyChanged with the property name, notifying even when the value is
 * unchanged. No setter validates or derives a value. The later properties declare each field next
 * to its property rather than in the model region, but behave the same way.
 */
using System;

namespace Entities.MatchingDocuments
{
    /// <summary>
    /// InvoiceItem 表的行
    /// </summary>
    public class InvoiceItem : ParentClass
    {
        #region model
        private bool _IsSelected;
        private string _cj_unit;
        private string _hwmc;
        private string _inv_no;
        /// <summary>
        /// _IsSelected and _iszdpp start false and are independent flags; neither setter touches
        /// the other.
        /// </summary>
        private bool _iszdpp;
        /// <summary>
        /// _je, _qnt and _se default to 0 and are not recomputed from _dj or _fdsl. A caller that
        /// changes dj or qnt must also set je and se itself.
        /// </summary>
        private decimal _je;
        private decimal _qnt;
        private decimal _se;
        #endregion

        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; this.NotifyPropertyChanged("IsSelected"); } }
        public string cj_unit { get { return _cj_unit; } set { _cj_unit = value; this.NotifyPropertyChanged("cj_unit"); } }
        public string hwmc { get { return _hwmc; } set { _hwmc = value; this.NotifyPropertyChanged("hwmc"); } }
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        public bool iszdpp { get { return _iszdpp; } set { _iszdpp = value; this.NotifyPropertyChanged("iszdpp"); } }
        public decimal je { get { return _je; } set { _je = value; this.NotifyPropertyChanged("je"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        private string _xfsfp_ID;
        public string xfsfp_ID
        {
            get { return _xfsfp_ID; }
            set { _xfsfp_ID = value; NotifyPropertyChanged("xfsfp_ID"); }
        }
        private string _jkshm;
        public string jkshm
        {
            get { return _jkshm; }
            set { _jkshm = value; NotifyPropertyChanged("jkshm"); }
        }
        /// <summary>
        /// _xfswsbh and _gfswsbh are plain strings stored as given, with no format or length check,
        /// and are null until set.
        /// </summary>
        private string _xfswsbh;
        public string xfswsbh
        {
            get { return _xfswsbh; }
            set { _xfswsbh = value; NotifyPropertyChanged("xfswsbh"); }
        }
        private string _gfswsbh;
        public string gfswsbh
        {
            get { return _gfswsbh; }
            set { _gfswsbh = value; NotifyPropertyChanged("gfswsbh"); }
        }
        private string _gfsCpcode;
        public string gfsCpcode
        {
            get { return _gfsCpcode; }
            set { _gfsCpcode = value; NotifyPropertyChanged("gfsCpcode"); }
        }
        private string _dw;
        public string dw
        {
            get { return _dw; }
            set { _dw = value; NotifyPropertyChanged("dw"); }
        }
        /// <summary>
        /// _tfrq is a non-nullable DateTime, so a row without that date reads DateTime.MinValue
        /// rather than null; kprq below behaves the same way.
        /// </summary>
        private DateTime _tfrq;
        public DateTime tfrq
        {
            get { return _tfrq; }
            set { _tfrq = value; NotifyPropertyChanged("tfrq"); }
        }
        private decimal _dj;
        public decimal dj
        {
            get { return _dj; }
            set { _dj = value; NotifyPropertyChanged("dj"); }
        }
        private decimal _fdsl;
        public decimal fdsl
        {
            get { return _fdsl; }
            set { _fdsl = value; NotifyPropertyChanged("fdsl"); }
        }
        private DateTime _kprq;
        /// <summary>开票日期</summary>
        public DateTime kprq
        {
            get { return _kprq; }
            set { _kprq = value; NotifyPropertyChanged("kprq"); }
        }
    }
}
