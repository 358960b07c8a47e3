/*
 * Holds one row of totals as five string values: hgdjc_no plus a count and USD amount pair for
 * both IBgd and EBgd, as a data object deriving from ObservableObject.
 */
using ElraDor.Helper;

namespace DalraRex.Model
{
    public class SubTatolEntity : ObservableObject
    {
        private string _hgdjc_no;
        private string _iBgdCount;
        private string _iBgdUsd_amt;
        private string _iBcdCount;
        private string _eBcdUsd_amt;

        public string hgdjc_no
        {
            // Here and in every setter below, only the backing field is assigned and no
            // property-change notification is raised.
            get { return _hgdjc_no; }
            set { _hgdjc_no = value; }
        }
        public string IBgdCount
        {
            get { return _iBgdCount; }
            set { _iBgdCount = value; }
        }
        public string IBgdUsd_amt
        {
            get { return _iBgdUsd_amt; }
            set { _iBgdUsd_amt = value; }
        }
        public string EBgdCount
        {
            // EBgdCount is backed by the field named _iBcdCount, which no other property uses.
            get { return _iBcdCount; }
            set { _iBcdCount = value; }
        }
        public string EBgdUsd_amt
        {
            get { return _eBcdUsd_amt; }
            set { _eBcdUsd_amt = value; }
        }
        public SubTatolEntity()
        {
            // Called without a property name, before any value has been set.
            this.OnPropertyChanged();
        }
    }
}
