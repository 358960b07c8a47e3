/*
 * Each property is a boolean named after a khda_info field. Its setter stores the value and raises
 * PropertyChanged with the property's own name, so a bound error marker follows whatever a check
 * assigns, both when a field fails and when it is cleared.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.Model
{
    /// <summary>
    /// The failed-validation flags of a company record (khda_info) on the add/modify company
    /// dialogs: each flag marks one field, set by the field check and by the code checks.
    /// </summary>
    public class khda_infoErrorEntity : ObservableObject
    {
        /// <summary>
        /// The setter calls RaisePropertyChanged on every assignment without checking for an
        /// unchanged value, and the other eight properties repeat this pattern.
        /// </summary>
        private bool _qylx;
        public bool qylx
        {
            get { return _qylx; }
            set { _qylx = value; RaisePropertyChanged("qylx"); }
        }

        private bool _cpcode;
        public bool cpcode
        {
            get { return _cpcode; }
            set { _cpcode = value; RaisePropertyChanged("cpcode"); }
        }

        private bool _shxy_no;
        public bool shxy_no
        {
            get { return _shxy_no; }
            set { _shxy_no = value; RaisePropertyChanged("shxy_no"); }
        }

        private bool _nsrdj_no;
        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }

        private bool _cpname;
        public bool cpname
        {
            get { return _cpname; }
            set { _cpname = value; RaisePropertyChanged("cpname"); }
        }

        private bool _dlr;
        public bool dlr
        {
            get { return _dlr; }
            set { _dlr = value; RaisePropertyChanged("dlr"); }
        }

        private bool _khda_no;
        public bool khda_no
        {
            get { return _khda_no; }
            set { _khda_no = value; RaisePropertyChanged("khda_no"); }
        }

        private bool _areacode;
        public bool areacode
        {
            get { return _areacode; }
            set { _areacode = value; RaisePropertyChanged("areacode"); }
        }

        private bool _dldate;
        public bool dldate
        {
            get { return _dldate; }
            set { _dldate = value; RaisePropertyChanged("dldate"); }
        }
    }
}
