using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// One trade-mode (tdcode) entry of the data-check settings: code, name, whether it is set and
    /// whether it is a tax-rebate mode.
    /// </summary>
    public class DataCheckTdcodeModel : ObservableObject
    {
        private string _tdcode;
        public string tdcode
        {
            get { return _tdcode; }
            set { _tdcode = value; RaisePropertyChanged("tdcode"); }
        }
        private string _tdname;
        public string tdname
        {
            get { return _tdname; }
            set { _tdname = value; RaisePropertyChanged("tdname"); }
        }
        /// <summary>the declaration ids of this trade mode (the user-defined rule updates them)</summary>
        public System.Collections.Generic.List<string> ckbgdIdList { get; set; }

        private bool _isSetting;
        public bool isSetting
        {
            get { return _isSetting; }
            set { _isSetting = value; RaisePropertyChanged("isSetting"); }
        }
        private bool _IsTaxRebate;
        public bool IsTaxRebate
        {
            get { return _IsTaxRebate; }
            set { _IsTaxRebate = value; RaisePropertyChanged("IsTaxRebate"); }
        }
        /// <summary>whether the check item is ticked (TelriRix ExportAgentProveConfirmVM.GridEditingAndCmname SplxCommandMethods: picks the update with or without code and is saved under Name)</summary>
        private bool _ckqk;
        public bool ckqk
        {
            get { return _ckqk; }
            set { _ckqk = value; RaisePropertyChanged("ckqk"); }
        }
        /// <summary>the check item's name, the key its ckqk is saved under</summary>
        public string Name { get; set; }

        private bool _isPageSetting;
        public bool isPageSetting
        {
            get { return _isPageSetting; }
            set { _isPageSetting = value; RaisePropertyChanged("isPageSetting"); }
        }
    }
}
