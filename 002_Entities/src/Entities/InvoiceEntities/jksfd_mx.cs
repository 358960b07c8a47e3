/*
 * Holds one 进口税费单明细 row as a flat bag of values: six decimal quantities and amounts (cjsl, clsl,
 * sbsl, se, whzsl, wsjg) and ten string codes and names. Each setter writes its backing field
 * first and then calls the inherited NotifyPropertyChanged with the property's literal name. A
 * handler that reads the property during the notification therefore already sees the new value.
 * Nothing here derives one value from another or checks ranges.
 */
using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 进口税费单明细
    /// </summary>
    public class jksfd_mx : ParentClass
    {
        #region model
        private string _cjbz;
        /// <summary>
        /// The decimal fields start at 0, not null, so a freshly built row cannot tell a zero
        /// quantity or tax from one never filled in. The string fields start as null.
        /// </summary>
        private decimal _cjsl;
        private decimal _clsl;
        private string _goodsNo;
        private string _hm;
        private string _hwdw;
        private string _hwxx_sbdw;
        private string _rateType;
        private decimal _sbsl;
        private decimal _se;
        private string _sh;
        private string _taxHeadSeqNo;
        private decimal _whzsl;
        private decimal _wsjg;
        private string _zmfs;
        private string _zmfsmc;
        #endregion

        public string cjbz { get { return _cjbz; } set { _cjbz = value; this.NotifyPropertyChanged("cjbz"); } }
        public decimal cjsl { get { return _cjsl; } set { _cjsl = value; this.NotifyPropertyChanged("cjsl"); } }
        public decimal clsl { get { return _clsl; } set { _clsl = value; this.NotifyPropertyChanged("clsl"); } }
        public string goodsNo { get { return _goodsNo; } set { _goodsNo = value; this.NotifyPropertyChanged("goodsNo"); } }
        public string hm { get { return _hm; } set { _hm = value; this.NotifyPropertyChanged("hm"); } }
        public string hwdw { get { return _hwdw; } set { _hwdw = value; this.NotifyPropertyChanged("hwdw"); } }
        public string hwxx_sbdw { get { return _hwxx_sbdw; } set { _hwxx_sbdw = value; this.NotifyPropertyChanged("hwxx_sbdw"); } }
        public string rateType { get { return _rateType; } set { _rateType = value; this.NotifyPropertyChanged("rateType"); } }
        public decimal sbsl { get { return _sbsl; } set { _sbsl = value; this.NotifyPropertyChanged("sbsl"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public string sh { get { return _sh; } set { _sh = value; this.NotifyPropertyChanged("sh"); } }
        /// <summary>
        /// taxHeadSeqNo is held as a string, so any numeric ordering or comparison by it must parse
        /// it first.
        /// </summary>
        public string taxHeadSeqNo { get { return _taxHeadSeqNo; } set { _taxHeadSeqNo = value; this.NotifyPropertyChanged("taxHeadSeqNo"); } }
        public decimal whzsl { get { return _whzsl; } set { _whzsl = value; this.NotifyPropertyChanged("whzsl"); } }
        public decimal wsjg { get { return _wsjg; } set { _wsjg = value; this.NotifyPropertyChanged("wsjg"); } }
        public string zmfs { get { return _zmfs; } set { _zmfs = value; this.NotifyPropertyChanged("zmfs"); } }
        public string zmfsmc { get { return _zmfsmc; } set { _zmfsmc = value; this.NotifyPropertyChanged("zmfsmc"); } }
    }
}
