using ElraDor.Helper;
using Entities;

namespace TelriRix.Model
{
    /// <summary>
    /// Per-item material consumption record; every setter raises a change notification, even when
    /// the value is unchanged.
    /// </summary>
    public class HLModelEntity : ObservableObject
    {
        private string _bicode;
        /// <summary>
        /// 货号
        /// </summary>
        public string bicode
        {
            get { return this._bicode; }
            set
            {
                this._bicode = value;
                RaisePropertyChanged("bicode");
            }
        }
        private string _biname;
        /// <summary>
        /// 名称
        /// </summary>
        public string biname
        {
            get { return this._biname; }
            set
            {
                this._biname = value;
                RaisePropertyChanged("biname");
            }
        }
        private string _sb_ym;
        /// <summary>
        /// 申报备案号
        /// </summary>
        public string SbYmCode
        {
            get { return this._sb_ym; }
            set
            {
                this._sb_ym = value;
                RaisePropertyChanged("SbYmCode");
            }
        }
        /// <summary>
        /// Decimal keeps the consumption amount exact, with no binary rounding.
        /// </summary>
        private decimal _hl;
        /// <summary>
        /// 料件消耗量
        /// </summary>
        public decimal HlValue
        {
            get { return this._hl; }
            set
            {
                this._hl = value;
                RaisePropertyChanged("HlValue");
            }
        }
        // The agent-proof confirmation (ExportAgentProveConfirmVM.HlEntries/.UnpricedJoinAndHandlers) reads these properties under
        // obfuscated names: the filing month (yyyyMM, cut into year and month), the currency code (matched
        // against the rate table's column names), the rate (0 = missing) and the currency name.
        public string EYMYPYFWUJ { get { return SbYmCode; } set { SbYmCode = value; } }
        public string EKXWASDPNQ { get { return bicode; } set { bicode = value; } }
        public decimal FHOBBDBWAVE { get { return HlValue; } set { HlValue = value; } }
        public string TIZASDSGSYDISDU { get { return biname; } set { biname = value; } }
        public decimal BR_Hl { get { return HlValue; } set { HlValue = value; } }
    }
}
