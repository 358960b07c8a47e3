using System;

namespace Entities.ExamineModel
{
    /// <summary>
    /// Invoice picked for a risk-control red-letter (hzd) notice: its code, number and issue date.
    /// </summary>
    public class RiskInvoice : ParentClass
    {
        #region model
        private string _fp_dm;
        private string _fp_no;
        private DateTime _kprq;

        public string fp_dm
        {
            get { return _fp_dm; }
            set { _fp_dm = value; NotifyPropertyChanged("fp_dm"); }
        }
        public string fp_no
        {
            get { return _fp_no; }
            set { _fp_no = value; NotifyPropertyChanged("fp_no"); }
        }
        public DateTime kprq
        {
            get { return _kprq; }
            set { _kprq = value; NotifyPropertyChanged("kprq"); }
        }
        #endregion model
    }
}
