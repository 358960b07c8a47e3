/*
 * Holds thirty independent Boolean flags, one per named field, exposed as bindable properties.
 * Each setter writes a private backing field and then passes the property's name to
 * RaisePropertyChanged, inherited from ObservableObject. Flags do not read or change one another,
 * so they can be set in any order and any number of times. Each starts false, the Boolean default.
 * The store-then-raise pattern is the same in every property, so a change made to one setter's
 * shape has to be repeated across the rest to keep them consistent.
 */
using ElraDor.Helper;
using System;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// The base class ObservableObject provides RaisePropertyChanged. This class adds no logic
    /// beyond the thirty store-then-raise setters.
    /// </summary>
    public class wtxyIsErrorEntity:ObservableObject
    {
        private Boolean _wtxy_id;

        public Boolean wtxy_id
        {
            get { return _wtxy_id; }
            // There is no equality check before raising, so assigning the value the flag already
            // holds still calls RaisePropertyChanged with "wtxy_id".
            set { _wtxy_id = value; RaisePropertyChanged("wtxy_id"); }
        }

        private Boolean _wtxy_no;

        public Boolean wtxy_no
        {
            get { return _wtxy_no; }
            set { _wtxy_no = value; RaisePropertyChanged("wtxy_no"); }
        }

        private Boolean _xy_mc;

        public Boolean xy_mc
        {
            get { return _xy_mc; }
            set { _xy_mc = value; RaisePropertyChanged("xy_mc"); }
        }

        private Boolean _ghs_id;

        public Boolean ghs_id
        {
            get { return _ghs_id; }
            set { _ghs_id = value; RaisePropertyChanged("ghs_id"); }
        }

        private Boolean _shxy_no;

        public Boolean shxy_no
        {
            get { return _shxy_no; }
            set { _shxy_no = value; RaisePropertyChanged("shxy_no"); }
        }

        private Boolean _nsrdj_no;

        public Boolean nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }

        private Boolean _nsrmc;

        public Boolean nsrmc
        {
            get { return _nsrmc; }
            set { _nsrmc = value; RaisePropertyChanged("nsrmc"); }
        }

        private Boolean _lxdz;

        public Boolean lxdz
        {
            get { return _lxdz; }
            set { _lxdz = value; RaisePropertyChanged("lxdz"); }
        }

        private Boolean _sqlxr;

        public Boolean sqlxr
        {
            get { return _sqlxr; }
            set { _sqlxr = value; RaisePropertyChanged("sqlxr"); }
        }

        private Boolean _sqlxrsfzh;

        public Boolean sqlxrsfzh
        {
            get { return _sqlxrsfzh; }
            // The literal "sqlxrsfzh" has to match the property name character for character. A
            // typo here would raise the change under a name no property has, while the stored
            // value still updates.
            set { _sqlxrsfzh = value; RaisePropertyChanged("sqlxrsfzh"); }
        }

        private Boolean _sqlxrzw;

        public Boolean sqlxrzw
        {
            get { return _sqlxrzw; }
            set { _sqlxrzw = value; RaisePropertyChanged("sqlxrzw"); }
        }

        private Boolean _lxdh;

        public Boolean lxdh
        {
            get { return _lxdh; }
            set { _lxdh = value; RaisePropertyChanged("lxdh"); }
        }

        private Boolean _czh;

        public Boolean czh
        {
            get { return _czh; }
            set { _czh = value; RaisePropertyChanged("czh"); }
        }

        private Boolean _yjdz;

        public Boolean yjdz
        {
            get { return _yjdz; }
            set { _yjdz = value; RaisePropertyChanged("yjdz"); }
        }

        private Boolean _qd_date;

        public Boolean qd_date
        {
            get { return _qd_date; }
            set { _qd_date = value; RaisePropertyChanged("qd_date"); }
        }

        private Boolean _yf_mc;

        public Boolean yf_mc
        {
            get { return _yf_mc; }
            set { _yf_mc = value; RaisePropertyChanged("yf_mc"); }
        }

        private Boolean _yf_dz;

        public Boolean yf_dz
        {
            get { return _yf_dz; }
            set { _yf_dz = value; RaisePropertyChanged("yf_dz"); }
        }

        private Boolean _yf_lxdh;

        public Boolean yf_lxdh
        {
            get { return _yf_lxdh; }
            // Setting yf_lxdh changes no other flag. Related-looking flags such as yf_czh and
            // yf_zhm are each set through their own property.
            set { _yf_lxdh = value; RaisePropertyChanged("yf_lxdh"); }
        }

        private Boolean _yf_czh;

        public Boolean yf_czh
        {
            get { return _yf_czh; }
            set { _yf_czh = value; RaisePropertyChanged("yf_czh"); }
        }

        private Boolean _yf_zhm;

        public Boolean yf_zhm
        {
            get { return _yf_zhm; }
            set { _yf_zhm = value; RaisePropertyChanged("yf_zhm"); }
        }

        private Boolean _acc_no;

        public Boolean acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; RaisePropertyChanged("acc_no"); }
        }

        private Boolean _khh_mc;

        public Boolean khh_mc
        {
            get { return _khh_mc; }
            set { _khh_mc = value; RaisePropertyChanged("khh_mc"); }
        }

        private Boolean _note;

        public Boolean note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }

        private Boolean _fj;

        public Boolean fj
        {
            get { return _fj; }
            // fj and have_fj are separate flags with no link in this code: setting one leaves the
            // other as it was.
            set { _fj = value; RaisePropertyChanged("fj"); }
        }

        private Boolean _fj_name;

        public Boolean fj_name
        {
            get { return _fj_name; }
            set { _fj_name = value; RaisePropertyChanged("fj_name"); }
        }

        private Boolean _have_fj;

        public Boolean have_fj
        {
            get { return _have_fj; }
            // have_fj follows the same pattern as the other flags: write the field, then raise
            // under "have_fj".
            set { _have_fj = value; RaisePropertyChanged("have_fj"); }
        }

        private Boolean _AddUserID;

        public Boolean AddUserID
        {
            get { return _AddUserID; }
            set { _AddUserID = value; RaisePropertyChanged("AddUserID"); }
        }

        private Boolean _AddTime;

        public Boolean AddTime
        {
            get { return _AddTime; }
            // AddTime is a Boolean like every other flag here, holding true or false rather than a
            // time value.
            set { _AddTime = value; RaisePropertyChanged("AddTime"); }
        }

        private Boolean _UpdateUserID;

        public Boolean UpdateUserID
        {
            get { return _UpdateUserID; }
            set { _UpdateUserID = value; RaisePropertyChanged("UpdateUserID"); }
        }

        private Boolean _UpdateTime;

        public Boolean UpdateTime
        {
            get { return _UpdateTime; }
            // UpdateTime is the last of the thirty flags. A flag added after it needs its own
            // backing field and a setter that raises its exact name, following the pattern above.
            set { _UpdateTime = value; RaisePropertyChanged("UpdateTime"); }
        }
    }
}
