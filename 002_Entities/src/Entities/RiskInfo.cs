/*
 * Holds one risk result as settable properties, each storing its field and then calling the
 * inherited NotifyPropertyChanged with its own name. Flags such as IsRisky and isFxFlag and the
 * dates stDate and endDate are all text. Comparing, ordering or testing them therefore means
 * parsing or string comparison done by the caller.
 */
using System;

namespace Entities
{
    /// <summary>
    /// 风险信息（接口返回）
    /// </summary>
    public class RiskInfo : ParentClass
    {
        #region model
        /// <summary>
        /// Every field here starts as null or 0m. No member supplies a default or checks the text
        /// that is assigned.
        /// </summary>
        private string _IsRisky;
        private string _cmcode;
        private string _djyy;
        /// <summary>
        /// _endDate and _stDate are strings, so sorting them as text matches date order only if
        /// every value uses the same fixed format.
        /// </summary>
        private string _endDate;
        private string _gzjb;
        private string _isFxFlag;
        private string _nsrdjNo;
        private string _stDate;
        #endregion

        public string IsRisky { get { return _IsRisky; } set { _IsRisky = value; this.NotifyPropertyChanged("IsRisky"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string djyy { get { return _djyy; } set { _djyy = value; this.NotifyPropertyChanged("djyy"); } }
        public string endDate { get { return _endDate; } set { _endDate = value; this.NotifyPropertyChanged("endDate"); } }
        public string gzjb { get { return _gzjb; } set { _gzjb = value; this.NotifyPropertyChanged("gzjb"); } }
        public string isFxFlag { get { return _isFxFlag; } set { _isFxFlag = value; this.NotifyPropertyChanged("isFxFlag"); } }
        public string nsrdjNo { get { return _nsrdjNo; } set { _nsrdjNo = value; this.NotifyPropertyChanged("nsrdjNo"); } }
        public string stDate { get { return _stDate; } set { _stDate = value; this.NotifyPropertyChanged("stDate"); } }
        /// <summary>
        /// From here on, each field is declared beside its property. ChjgZb, MjxhZb and Qzdj are
        /// decimals, while CpxhZb and GjmZb are text despite the shared Zb ending.
        /// </summary>
        private decimal _ChjgZb;
        public decimal ChjgZb
        {
            get { return _ChjgZb; }
            // These setters call NotifyPropertyChanged without "this.", which reaches the same
            // inherited method as the earlier one-line properties.
            set { _ChjgZb = value; NotifyPropertyChanged("ChjgZb"); }
        }
        private string _CpxhZb;
        public string CpxhZb
        {
            get { return _CpxhZb; }
            set { _CpxhZb = value; NotifyPropertyChanged("CpxhZb"); }
        }
        private string _GjmZb;
        public string GjmZb
        {
            get { return _GjmZb; }
            set { _GjmZb = value; NotifyPropertyChanged("GjmZb"); }
        }
        /// <summary>
        /// HtId and MbHid are stored as given. The class does not check that they refer to
        /// anything.
        /// </summary>
        private string _HtId;
        public string HtId
        {
            get { return _HtId; }
            set { _HtId = value; NotifyPropertyChanged("HtId"); }
        }
        private string _MbHid;
        public string MbHid
        {
            get { return _MbHid; }
            set { _MbHid = value; NotifyPropertyChanged("MbHid"); }
        }
        private decimal _MjxhZb;
        public decimal MjxhZb
        {
            get { return _MjxhZb; }
            set { _MjxhZb = value; NotifyPropertyChanged("MjxhZb"); }
        }
        private decimal _Qzdj;
        public decimal Qzdj
        {
            get { return _Qzdj; }
            set { _Qzdj = value; NotifyPropertyChanged("Qzdj"); }
        }
    }
}
