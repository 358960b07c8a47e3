/*
 * Holds a bool error flag for each field of the 客户 form, each with a setter that stores the value
 * and then raises a change notification named after its own property, and every flag is false in a
 * new instance.
 */
using ElraDor.Helper;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: the error flags of the 客户 form, one per field of fkdw_fp and named like it,
    /// which AddUpdBaseVM.BaseAllFiledCheck sets by name and the form binds to.
    /// </summary>
    public class fkdw_fpIsErrorEntity : ObservableObject
    {
        private bool _address;

        public bool address
        {
            get { return _address; }
            // The value is stored first and the notification sent second, so a handler that reads
            // address during the notification gets the value just set.
            set { _address = value; RaisePropertyChanged("address"); }
        }

        private bool _bank;

        public bool bank
        {
            get { return _bank; }
            set { _bank = value; RaisePropertyChanged("bank"); }
        }

        private bool _bank_no;

        public bool bank_no
        {
            get { return _bank_no; }
            set { _bank_no = value; RaisePropertyChanged("bank_no"); }
        }

        private bool _cpname;

        public bool cpname
        {
            get { return _cpname; }
            set { _cpname = value; RaisePropertyChanged("cpname"); }
        }

        /// <summary>
        /// fkdw_ID is a flag like the rest: it holds only true or false, never an id value.
        /// </summary>
        private bool _fkdw_ID;

        public bool fkdw_ID
        {
            get { return _fkdw_ID; }
            set { _fkdw_ID = value; RaisePropertyChanged("fkdw_ID"); }
        }

        private bool _fkdw_no;

        public bool fkdw_no
        {
            get { return _fkdw_no; }
            set { _fkdw_no = value; RaisePropertyChanged("fkdw_no"); }
        }

        /// <summary>
        /// khdh, khmc and khname are separate flags, and setting one leaves the others as they
        /// were.
        /// </summary>
        private bool _khdh;

        public bool khdh
        {
            get { return _khdh; }
            set { _khdh = value; RaisePropertyChanged("khdh"); }
        }

        private bool _khmc;

        public bool khmc
        {
            get { return _khmc; }
            set { _khmc = value; RaisePropertyChanged("khmc"); }
        }

        private bool _khname;

        public bool khname
        {
            get { return _khname; }
            set { _khname = value; RaisePropertyChanged("khname"); }
        }

        private bool _nsrdj_no;

        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }

        private bool _tel;

        public bool tel
        {
            get { return _tel; }
            set { _tel = value; RaisePropertyChanged("tel"); }
        }

        private bool _lxrdh;

        public bool lxrdh
        {
            get { return _lxrdh; }
            // Every setter notifies even when the value does not change, so setting lxrdh to false
            // twice raises two notifications. Each literal must keep matching its property name.
            set { _lxrdh = value; RaisePropertyChanged("lxrdh"); }
        }
    }
}
