/*
 * Holds a flat set of settings values, mostly strings plus one decimal and several bools, for
 * binding to views. Every property follows one pattern: the setter writes its private field, then
 * calls RaisePropertyChanged from the ObservableObject base with the property's own name, so
 * listeners hear about each assignment. No setter validates, trims or compares, so assigning the
 * value already held still raises the notification, and null strings are accepted. Nothing links
 * one property to another; each is read and written on its own.
 */
using ElraDor.Helper;

namespace ElraDor.Model
{
    public class ZdkpSettingModel : ObservableObject
    {
        private string _sys_ID;
        public string sys_ID
        {
            get { return _sys_ID; }
            // The string passed must equal the property name exactly. After a rename the literal
            // has to change with it, or listeners are told about a name that matches no property.
            // The same holds for every setter below.
            set { _sys_ID = value; RaisePropertyChanged("sys_ID"); }
        }
        private string _gs_no;
        public string gs_no
        {
            get { return _gs_no; }
            set { _gs_no = value; RaisePropertyChanged("gs_no"); }
        }
        private string _khyh;
        public string khyh
        {
            get { return _khyh; }
            set { _khyh = value; RaisePropertyChanged("khyh"); }
        }
        private string _bank;
        public string bank
        {
            get { return _bank; }
            set { _bank = value; RaisePropertyChanged("bank"); }
        }
        private string _swift;
        public string swift
        {
            get { return _swift; }
            set { _swift = value; RaisePropertyChanged("swift"); }
        }
        private string _account;
        public string account
        {
            get { return _account; }
            set { _account = value; RaisePropertyChanged("account"); }
        }
        private string _zc_add;
        public string zc_add
        {
            get { return _zc_add; }
            set { _zc_add = value; RaisePropertyChanged("zc_add"); }
        }
        private string _address;
        public string address
        {
            get { return _address; }
            set { _address = value; RaisePropertyChanged("address"); }
        }
        private string _tel;
        public string tel
        {
            get { return _tel; }
            set { _tel = value; RaisePropertyChanged("tel"); }
        }
        private string _fax;
        public string fax
        {
            get { return _fax; }
            set { _fax = value; RaisePropertyChanged("fax"); }
        }
        private string _note;
        public string note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }
        private string _kpr;
        public string kpr
        {
            get { return _kpr; }
            set { _kpr = value; RaisePropertyChanged("kpr"); }
        }
        private string _skr;
        public string skr
        {
            get { return _skr; }
            set { _skr = value; RaisePropertyChanged("skr"); }
        }
        private string _fhr;
        public string fhr
        {
            get { return _fhr; }
            set { _fhr = value; RaisePropertyChanged("fhr"); }
        }
        /// <summary>
        /// A decimal with no range check, so zero and negative amounts are stored as given; it
        /// starts at 0.
        /// </summary>
        private decimal _topamt;
        public decimal topamt
        {
            get { return _topamt; }
            set { _topamt = value; RaisePropertyChanged("topamt"); }
        }
        /// <summary>
        /// Stored separately from topamt. Setting either one leaves the other unchanged and raises
        /// only its own notification.
        /// </summary>
        private bool _topamt_flag ;
        public bool topamt_flag
        {
            get { return _topamt_flag; }
            set { _topamt_flag = value; RaisePropertyChanged("topamt_flag"); }
        }
        private bool _xml_flag;
        public bool xml_flag
        {
            get { return _xml_flag; }
            set { _xml_flag = value; RaisePropertyChanged("xml_flag"); }
        }
        /// <summary>
        /// Paths are stored as given, without checking that they exist or are well formed.
        /// </summary>
        private string _fpdc_path;
        public string fpdc_path
        {
            get { return _fpdc_path; }
            set { _fpdc_path = value; RaisePropertyChanged("fpdc_path"); }
        }
        private string _fpdr_path;
        public string fpdr_path
        {
            get { return _fpdr_path; }
            set { _fpdr_path = value; RaisePropertyChanged("fpdr_path"); }
        }
        private string _spbmbbh;
        public string spbmbbh
        {
            get { return _spbmbbh; }
            set { _spbmbbh = value; RaisePropertyChanged("spbmbbh"); }
        }
        private bool _ssflbm_flag;
        public bool ssflbm_flag
        {
            get { return _ssflbm_flag; }
            set { _ssflbm_flag = value; RaisePropertyChanged("ssflbm_flag"); }
        }
        /// <summary>
        /// This setter is spread over several lines but behaves the same as the others: store, then
        /// notify.
        /// </summary>
        private bool _exportxmlways;
        public bool exportxmlways
        {
            get { return _exportxmlways; }
            set
            {
                _exportxmlways = value; RaisePropertyChanged("exportxmlways");
            }
        }
        /// <summary>
        /// A plain string that this class does not limit to any set of values.
        /// </summary>
        private string _type;
        public string type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged("type"); }
        }
        private string _cpname;
        public string cpname
        {
            get { return _cpname; }
            set { _cpname = value; RaisePropertyChanged("cpname"); }
        }
        private string _ywcpname;
        public string ywcpname
        {
            get { return _ywcpname; }
            set { _ywcpname = value; RaisePropertyChanged("ywcpname"); }
        }
        /// <summary>
        /// This backing field is public, so other code can write it directly. Such a write bypasses
        /// the setter and raises no notification.
        /// </summary>
        public string _bwVersion;
        public string bwVersion
        {
            get { return _bwVersion; }
            set { _bwVersion = value; RaisePropertyChanged("bwVersion"); }
        }
        /// <summary>
        /// haveggxh, haveFob and haveCIF are strings rather than bools, so any text or null is kept
        /// as is with no conversion.
        /// </summary>
        private string _haveggxh;
        public string haveggxh
        {
            get { return _haveggxh; }
            set { _haveggxh = value; RaisePropertyChanged("haveggxh"); }
        }
        private string _haveFob;
        public string haveFob
        {
            get { return _haveFob; }
            set { _haveFob = value; RaisePropertyChanged("haveFob"); }
        }
        private string _haveCIF;
        public string haveCIF
        {
            get { return _haveCIF; }
            set { _haveCIF = value; RaisePropertyChanged("haveCIF"); }
        }
        private string _fDunit;
        public string fDunit
        {
            get { return _fDunit; }
            set { _fDunit = value; RaisePropertyChanged("fDunit"); }
        }
        /// <summary>
        /// A string, while exportxmlways above is a bool. The two are stored independently of each
        /// other.
        /// </summary>
        private string _xmlways_zdkp;
        public string xmlways_zdkp
        {
            get { return _xmlways_zdkp; }
            set
            {
                _xmlways_zdkp = value; RaisePropertyChanged("xmlways_zdkp");
            }
        }
        private string _qyxx_flag;
        public string qyxx_flag
        {
            get { return _qyxx_flag; }
            set { _qyxx_flag = value; RaisePropertyChanged("qyxx_flag"); }
        }
        /// <summary>
        /// Does nothing, so a new instance starts with null strings, false flags and a topamt of 0.
        /// It raises no notifications until a property is set.
        /// </summary>
        public ZdkpSettingModel()
        {
        }
        /// <summary>
        /// Kept as text with no parsing. Any numeric meaning is left to the code that reads it.
        /// </summary>
        private string _Zdkp_AddUpPrice;
        public string Zdkp_AddUpPrice
        {
            get { return _Zdkp_AddUpPrice; }
            set { _Zdkp_AddUpPrice = value; RaisePropertyChanged("Zdkp_AddUpPrice"); }
        }
        private string _Zdkp_AccountNoAddUpPrice;
        public string Zdkp_AccountNoAddUpPrice
        {
            get { return _Zdkp_AccountNoAddUpPrice; }
            set { _Zdkp_AccountNoAddUpPrice = value; RaisePropertyChanged("Zdkp_AccountNoAddUpPrice"); }
        }
    }
}
