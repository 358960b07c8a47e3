/*
 * Holds one row of settled amounts as plain mutable state. Each property writes its backing field
 * and then calls the inherited NotifyPropertyChanged with its own name, so anything observing the
 * object through ParentClass hears about every assignment. No property validates its value or
 * derives one from another. Amounts such as yzjs_amt, jh_amt, sl, se and fphj are stored
 * independently, and keeping them consistent is left to whoever fills the row.
 */
namespace Entities.MatchingDocuments
{
    /// <summary>
    /// Row of WM.InvoiceYzjs: the amounts already settled against one invoice (by invoice code and number).
    /// </summary>
    public class InvoiceYzjs : ParentClass
    {
        #region model
        /// <summary>
        /// Only the properties write these fields. Assigning a field directly would change the
        /// value without any change notification.
        /// </summary>
        private string _hg_inv_t_id;
        private string _fp_dm;
        private string _fp_no;
        private string _fpfpxjh_no;
        private string _cjh_no;
        /// <summary>
        /// Decimal fields start at 0m, so an unfilled row reads as zero amounts rather than as
        /// missing. String fields start as null.
        /// </summary>
        private decimal _yzjs_amt;
        private decimal _jh_amt;
        private decimal _jhsb_amt;
        private decimal _ckjh_amt;
        private decimal _sl;
        private decimal _se;
        private decimal _fphj;
        /// <summary>
        /// filesize is held as text rather than a number, so any arithmetic on it needs a parse by
        /// the caller.
        /// </summary>
        private string _filesize;

        /// <summary>
        /// hg_inv_t_id is the only member tagged Property("Key"), so code that reads that tag sees
        /// this column as the row's key.
        /// </summary>
        [Property("Key")]
        public string hg_inv_t_id
        {
            get { return _hg_inv_t_id; }
            // The notification fires on every set, even when the new value equals the old one,
            // because the setter does no comparison.
            set { _hg_inv_t_id = value; NotifyPropertyChanged("hg_inv_t_id"); }
        }
        public string fp_dm
        {
            get { return _fp_dm; }
            // The literal passed to NotifyPropertyChanged must match the property name exactly.
            // Renaming one without the other makes listeners wait for a name that is never raised.
            set { _fp_dm = value; NotifyPropertyChanged("fp_dm"); }
        }
        public string fp_no
        {
            get { return _fp_no; }
            set { _fp_no = value; NotifyPropertyChanged("fp_no"); }
        }
        public string fpfpxjh_no
        {
            get { return _fpfpxjh_no; }
            set { _fpfpxjh_no = value; NotifyPropertyChanged("fpfpxjh_no"); }
        }
        public string cjh_no
        {
            get { return _cjh_no; }
            set { _cjh_no = value; NotifyPropertyChanged("cjh_no"); }
        }
        public decimal yzjs_amt
        {
            get { return _yzjs_amt; }
            set { _yzjs_amt = value; NotifyPropertyChanged("yzjs_amt"); }
        }
        public decimal jh_amt
        {
            get { return _jh_amt; }
            set { _jh_amt = value; NotifyPropertyChanged("jh_amt"); }
        }
        public decimal jhsb_amt
        {
            get { return _jhsb_amt; }
            set { _jhsb_amt = value; NotifyPropertyChanged("jhsb_amt"); }
        }
        public decimal ckjh_amt
        {
            get { return _ckjh_amt; }
            set { _ckjh_amt = value; NotifyPropertyChanged("ckjh_amt"); }
        }
        public decimal sl
        {
            get { return _sl; }
            set { _sl = value; NotifyPropertyChanged("sl"); }
        }
        public decimal se
        {
            get { return _se; }
            set { _se = value; NotifyPropertyChanged("se"); }
        }
        public decimal fphj
        {
            get { return _fphj; }
            set { _fphj = value; NotifyPropertyChanged("fphj"); }
        }
        public string filesize
        {
            get { return _filesize; }
            set { _filesize = value; NotifyPropertyChanged("filesize"); }
        }
        #endregion model
    }
}
