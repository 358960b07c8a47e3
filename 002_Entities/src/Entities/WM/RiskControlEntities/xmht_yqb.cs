using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Contract extension request with creation, approval and operation details; each setter raises
    /// a change notification.
    /// </summary>
    public class xmht_yqb : ParentClass
    {
        private string _yq_id;
        private string _xmht_id;
        private string _xmht_no;
        private string _ht_mc;
        private DateTime? _yq_date;
        private string _yq_yy;
        private DateTime? _kg_date;
        private string _gq;
        private string _cjr;
        private DateTime? _cj_date;
        private string _spr;
        private DateTime? _sp_date;
        private string _sp_flag;
        private string _spyj;
        private string _op_user;
        private DateTime? _op_date;
        private string _tz_user;
        private DateTime? _tz_date;
        private string _note;
        private string _flag;
        private string _bg_flag;

        /// <summary>
        /// The Key attribute marks yq_id as the record key, stored in _yq_id.
        /// </summary>
        [Property("Key")]
        public string yq_id {
            get { return _yq_id; }
            // The notification carries the field name "yq_id", not "ProjectId", so a binding
            // listening for "ProjectId" by name is not told of this change.
            set { _yq_id = value; NotifyPropertyChanged("yq_id"); }
        }
        /// <summary>
        /// From here on, renamed properties still notify with their field's name (xmht_id raises
        /// "xmht_id"); properties that kept the field name, such as yq_date, notify under their own
        /// name.
        /// </summary>
        public string xmht_id
        {
            get { return _xmht_id; }
            set { _xmht_id = value; NotifyPropertyChanged("xmht_id"); }
        }
        public string xmht_no
        {
            get { return _xmht_no; }
            set { _xmht_no = value; NotifyPropertyChanged("xmht_no"); }
        }
        public string ht_mc
        {
            get { return _ht_mc; }
            set { _ht_mc = value; NotifyPropertyChanged("ht_mc"); }
        }
        public DateTime? yq_date
        {
            get { return _yq_date; }
            set { _yq_date = value; NotifyPropertyChanged("yq_date"); }
        }
        public string yq_yy
        {
            get { return _yq_yy; }
            // yq_yy holds the string field _yq_yy and raises "yq_yy".
            set { _yq_yy = value; NotifyPropertyChanged("yq_yy"); }
        }
        public DateTime? kg_date
        {
            get { return _kg_date; }
            set { _kg_date = value; NotifyPropertyChanged("kg_date"); }
        }
        /// <summary>
        /// gq is backed by _gq and raises "gq".
        /// </summary>
        public string gq
        {
            get { return _gq; }
            set { _gq = value; NotifyPropertyChanged("gq"); }
        }
        public string cjr
        {
            get { return _cjr; }
            set { _cjr = value; NotifyPropertyChanged("cjr"); }
        }
        public DateTime? cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; NotifyPropertyChanged("cj_date"); }
        }
        /// <summary>
        /// spr, sp_date, sp_flag and spyj hold the approval details; they are
        /// nullable and stay null until set.
        /// </summary>
        public string spr
        {
            get { return _spr; }
            set { _spr = value; NotifyPropertyChanged("spr"); }
        }
        public DateTime? sp_date
        {
            get { return _sp_date; }
            set { _sp_date = value; NotifyPropertyChanged("sp_date"); }
        }
        public string sp_flag
        {
            get { return _sp_flag; }
            set { _sp_flag = value; NotifyPropertyChanged("sp_flag"); }
        }
        public string spyj
        {
            get { return _spyj; }
            set { _spyj = value; NotifyPropertyChanged("spyj"); }
        }
        /// <summary>
        /// op_user/op_date and tz_user/tz_date are separate user and time pairs, each raising its
        /// own notification.
        /// </summary>
        public string op_user
        {
            get { return _op_user; }
            set { _op_user = value; NotifyPropertyChanged("op_user"); }
        }
        public DateTime? op_date
        {
            get { return _op_date; }
            set { _op_date = value; NotifyPropertyChanged("op_date"); }
        }
        public string tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; NotifyPropertyChanged("tz_user"); }
        }
        public DateTime? tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; NotifyPropertyChanged("tz_date"); }
        }
        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
        /// <summary>
        /// flag (field _flag, event "flag") and bg_flag are separate flags; setting one never
        /// changes the other.
        /// </summary>
        public string flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }
        public string bg_flag
        {
            get { return _bg_flag; }
            set { _bg_flag = value; NotifyPropertyChanged("bg_flag"); }
        }
    }
}
