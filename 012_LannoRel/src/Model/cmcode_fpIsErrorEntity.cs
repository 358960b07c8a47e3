/*
 * Holds one bool error flag per field of the 商品 form, each raised as a change notification under
 * its own property name whenever it is set. Every flag starts false, so a new entity shows no
 * errors. A flag keeps its last assigned value until it is assigned again, because nothing in the
 * class clears flags on its own.
 */
using ElraDor.Helper;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: the error flags of the 商品 form, one per field of cmcode_fp and named like it,
    /// which AddUpdBaseVM.BaseAllFiledCheck sets by name and the form binds to.
    /// </summary>
    public class cmcode_fpIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Only its property's setter writes each backing field, which keeps every stored value
        /// matched by a notification.
        /// </summary>
        private bool _cmcode_ID;

        public bool cmcode_ID
        {
            get { return _cmcode_ID; }
            // The value is stored before the notification, so a listener that reads cmcode_ID
            // while handling it already sees the new value; with the two steps swapped it would
            // read the old one.
            set { _cmcode_ID = value; RaisePropertyChanged("cmcode_ID"); }
        }

        private bool _cmcode;

        public bool cmcode
        {
            get { return _cmcode; }
            // The string literal must equal the property name exactly: renaming cmcode without
            // also changing "cmcode" would send notifications under the old name.
            set { _cmcode = value; RaisePropertyChanged("cmcode"); }
        }

        private bool _cmname;

        public bool cmname
        {
            get { return _cmname; }
            set { _cmname = value; RaisePropertyChanged("cmname"); }
        }

        private bool _cmname1;

        public bool cmname1
        {
            get { return _cmname1; }
            set { _cmname1 = value; RaisePropertyChanged("cmname1"); }
        }

        private bool _ggxh;

        public bool ggxh
        {
            get { return _ggxh; }
            set { _ggxh = value; RaisePropertyChanged("ggxh"); }
        }

        private bool _cmunit;

        public bool cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; RaisePropertyChanged("cmunit"); }
        }

        private bool _sl;

        public bool sl
        {
            get { return _sl; }
            set { _sl = value; RaisePropertyChanged("sl"); }
        }

        private bool _spbm;

        public bool spbm
        {
            get { return _spbm; }
            set { _spbm = value; RaisePropertyChanged("spbm"); }
        }

        private bool _qyspbm;

        public bool qyspbm
        {
            get { return _qyspbm; }
            set { _qyspbm = value; RaisePropertyChanged("qyspbm"); }
        }

        private bool _UpdateTime;

        public bool UpdateTime
        {
            get { return _UpdateTime; }
            // The setter does not compare old and new values, so two assignments of true in a row
            // give two notifications.
            set { _UpdateTime = value; RaisePropertyChanged("UpdateTime"); }
        }

        private bool _type;

        public bool type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged("type"); }
        }

        private bool _yb_price;

        public bool yb_price
        {
            get { return _yb_price; }
            set { _yb_price = value; RaisePropertyChanged("yb_price"); }
        }

        private bool _ckbgd_ID;

        public bool ckbgd_ID
        {
            get { return _ckbgd_ID; }
            set { _ckbgd_ID = value; RaisePropertyChanged("ckbgd_ID"); }
        }

        private bool _fp_id;

        public bool fp_id
        {
            get { return _fp_id; }
            set { _fp_id = value; RaisePropertyChanged("fp_id"); }
        }

        private bool _bgd_no;

        public bool bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; RaisePropertyChanged("bgd_no"); }
        }

        private bool _nxd_no;

        public bool nxd_no
        {
            get { return _nxd_no; }
            set { _nxd_no = value; RaisePropertyChanged("nxd_no"); }
        }

        private bool _spxh;

        public bool spxh
        {
            get { return _spxh; }
            set { _spxh = value; RaisePropertyChanged("spxh"); }
        }
    }
}
