/*
 * Holds a set of values as bindable properties for a view layer. Each property pairs a private
 * backing field with a public accessor, and each setter stores the value and then raises a change
 * notification named after the property through the inherited RaisePropertyChanged. Every property
 * is a string except AdjustFlag, which is a bool, so no numeric parsing, rounding or validation
 * happens here; any conversion falls to whoever reads or writes them. No property depends on
 * another, so they can be set in any order.
 */
using MahApps.Metro.Controls;
using ElraDor.Helper;
using System.Windows;
using TalviFen;
using Entities;
namespace DalraRex.Model
{
    /// <summary>
    /// There is no constructor, so the string properties start as null and AdjustFlag starts as
    /// false until a caller assigns them.
    /// </summary>
    public class TryCalculateEntity : ObservableObject
    {
        private string _hgdjc_no;

        public string hgdjc_no
        {
            get { return _hgdjc_no; }
            set
            {
                _hgdjc_no = value;
                // The notification fires on every assignment, even when the new value equals the
                // old one. The literal must match the property name exactly, so renaming a
                // property without changing this string stops bound controls from refreshing.
                RaisePropertyChanged("hgdjc_no");
            }
        }
        private string _fz;

        public string fz
        {
            get { return _fz; }
            set
            {
                _fz = value;
                RaisePropertyChanged("fz");
            }
        }
        private string _fm;

        public string fm
        {
            get { return _fm; }
            set
            {
                _fm = value;
                RaisePropertyChanged("fm");
            }
        }
        private string _ssfpl;

        public string ssfpl
        {
            get { return _ssfpl; }
            set
            {
                // An empty string or null is stored as given; nothing here trims or rejects it.
                _ssfpl = value;
                RaisePropertyChanged("ssfpl");
            }
        }

        private string _sjfpl;

        public string sjfpl
        {
            get { return _sjfpl; }
            set
            {
                _sjfpl = value;
                RaisePropertyChanged("sjfpl");
            }
        }
        private string _i_cnt;

        public string i_cnt
        {
            get { return _i_cnt; }
            set
            {
                _i_cnt = value;
                RaisePropertyChanged("i_cnt");
            }
        }
        private string _e_cnt;

        public string e_cnt
        {
            get { return _e_cnt; }
            set
            {
                _e_cnt = value;
                RaisePropertyChanged("e_cnt");
            }
        }
        private string _tzmdtdje;

        public string tzmdtdje
        {
            get
            {
                return _tzmdtdje;
            }
            set
            {
                _tzmdtdje = value;
                RaisePropertyChanged("tzmdtdje");
            }
        }
        private string _tzbmzdkdje;

        public string tzbmzdkdje
        {
            get
            {
                return _tzbmzdkdje;
            }
            set
            {
                _tzbmzdkdje = value;
                RaisePropertyChanged("tzbmzdkdje");
            }
        }

        /// <summary>
        /// The only member that is not a string; as a bool it can never be null, so a binding to it
        /// always sees true or false.
        /// </summary>
        private bool _AdjustFlag;

        public bool AdjustFlag
        {
            get { return _AdjustFlag; }
            set
            {
                _AdjustFlag = value;
                RaisePropertyChanged("AdjustFlag");
            }
        }
        private string _mdtdje;

        public string mdtdje
        {
            get
            {
                return _mdtdje;
            }
            set
            {
                _mdtdje = value;
                RaisePropertyChanged("mdtdje");
            }
        }
        private string _bmzdkdje;

        public string bmzdkdje
        {
            get
            {
                return _bmzdkdje;
            }
            set
            {
                _bmzdkdje = value;
                RaisePropertyChanged("bmzdkdje");
            }
        }
        private string _year;

        public string year
        {
            get
            {
                return _year;
            }
            set
            {
                _year = value;
                RaisePropertyChanged("year");
            }
        }
        private string _tzmdtse;

        public string tzmdtse
        {
            get
            {
                return _tzmdtse;
            }
            set
            {
                _tzmdtse = value;
                RaisePropertyChanged("tzmdtse");
            }
        }
        private string _tzbmzdkse;

        public string tzbmzdkse
        {
            get
            {
                return _tzbmzdkse;
            }
            set
            {
                _tzbmzdkse = value;
                RaisePropertyChanged("tzbmzdkse");
            }
        }
        private string _js_jk_amt;

        public string js_jk_amt
        {
            get
            {
                return _js_jk_amt;
            }
            set
            {
                _js_jk_amt = value;
                RaisePropertyChanged("js_jk_amt");
            }
        }
        private string _js_ck_amt;

        public string js_ck_amt
        {
            get
            {
                return _js_ck_amt;
            }
            set
            {
                _js_ck_amt = value;
                // As in the other setters, the event is raised after the field is written, so a
                // handler that reads js_ck_amt during the notification sees the new value.
                RaisePropertyChanged("js_ck_amt");
            }
        }
    }
}
