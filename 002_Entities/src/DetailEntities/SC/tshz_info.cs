/*
 * Holds one tshz_info row, made up mostly of decimal amounts entered in the add/modify dialog.
 * Every setter assigns its private field and then calls the inherited NotifyPropertyChanged with
 * the property's own name, with no equality check, so assigning the same value again still
 * notifies. No setter reads or writes any other property. Groups such as usd_amt_hw, usd_amt_lw
 * and usd_amt are held side by side, and any figure that should follow from others must be set by
 * the caller. The key is tshz_ID, marked Property("Key").
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// tshz_info 表的行
    /// </summary>
    public class tshz_info : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// _tshz_ID and _sb_ym are the only fields in the model region; everything else sits under
        /// the dialog region.
        /// </summary>
        private string _tshz_ID;
        private string _sb_ym;
        #endregion

        /// <summary>
        /// tshz_ID is the only member tagged Property("Key"); sb_ym and the amount fields carry no
        /// attribute.
        /// </summary>
        [Property("Key")]
        public string tshz_ID { get { return _tshz_ID; } set { _tshz_ID = value; this.NotifyPropertyChanged("tshz_ID"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
    
            #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// Decimal fields default to 0, so on a fresh row every amount reads 0. A value the dialog
        /// left unset cannot be told apart from a real zero.
        /// </summary>
        private decimal _usd_amt_hw;
        private decimal _usd_amt_lw;
        private decimal _usd_amt;
        private decimal _rmb_amt_hw;
        private decimal _rmb_amt_lw;
        private decimal _rmb_amt_zf;
        private decimal _rmb_amt;
        private decimal _rmb_amt_lj;
        /// <summary>
        /// _rmb_amt_lj, _zzsxselj and the other _lj-style fields are plain stored decimals. Nothing
        /// in this class adds to them; each holds only the last value assigned.
        /// </summary>
        private decimal _zzsxselj;
        private decimal _rmb_ce;
        private decimal _dqdzbq_amt;
        private decimal _dqdzqq_amt;
        private decimal _dqdzbq_lw;
        private decimal _dqdzqq_lw;
        private decimal _qqdzqq_amt;
        private decimal _qqdzqq_lw;
        private decimal _dzqq_amt;
        private decimal _ms_usd_amt;
        private decimal _ms_rmb_amt;
        private decimal _qbck_usd_amt;
        private decimal _qbck_rmb_amt;
        private decimal _bymdt_amt;
        private decimal _ztsce_hw;
        private decimal _ztsce_lw;
        private decimal _ztsce;
        /// <summary>
        /// The fields from _sqbmzdkdje through _jzbmzdkdje are separate decimals; none is derived
        /// from another within this class.
        /// </summary>
        private decimal _sqbmzdkdje;
        private decimal _tzbmzdkse;
        private decimal _bmzdkdje;
        private decimal _bmzdkse;
        private decimal _bmzdkse_lj;
        private decimal _zzsbddklj;
        private decimal _bmzdkse_ce;
        private decimal _jzbmzdkdje;
        private decimal _ts_amt_hw;
        private decimal _ts_amt_lw;
        private decimal _ts_amt;
        private decimal _sqjzmdtdje;
        private decimal _tzmdtse;
        private decimal _mdtdje;
        private decimal _mdtse;
        private decimal _jzmdtdje;
        private decimal _qmldse;
        private decimal _jsqmldse;
        private decimal _ytse_hw;
        private decimal _ytse_lw;
        private decimal _ytse;
        private decimal _mdse_hw;
        private decimal _mdse_lw;
        private decimal _mdse;
        /// <summary>
        /// _sb_flag, _sh_flag and _note are the only strings in this region. They start as null,
        /// unlike the decimals, which start at 0.
        /// </summary>
        private string _sb_flag;
        private string _sh_flag;
        private string _note;
        private decimal _byts_amt;
        private decimal _zh_amt;
        /// <summary>
        /// Setting usd_amt_hw or usd_amt_lw leaves usd_amt as it was. Each setter writes only its
        /// own field and announces only its own name.
        /// </summary>
        public decimal usd_amt_hw { get { return _usd_amt_hw; } set { _usd_amt_hw = value; this.NotifyPropertyChanged("usd_amt_hw"); } }
        public decimal usd_amt_lw { get { return _usd_amt_lw; } set { _usd_amt_lw = value; this.NotifyPropertyChanged("usd_amt_lw"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        public decimal rmb_amt_hw { get { return _rmb_amt_hw; } set { _rmb_amt_hw = value; this.NotifyPropertyChanged("rmb_amt_hw"); } }
        public decimal rmb_amt_lw { get { return _rmb_amt_lw; } set { _rmb_amt_lw = value; this.NotifyPropertyChanged("rmb_amt_lw"); } }
        /// <summary>
        /// rmb_amt_zf has no _hw or _lw siblings; it is stored and announced like the rest.
        /// </summary>
        public decimal rmb_amt_zf { get { return _rmb_amt_zf; } set { _rmb_amt_zf = value; this.NotifyPropertyChanged("rmb_amt_zf"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public decimal rmb_amt_lj { get { return _rmb_amt_lj; } set { _rmb_amt_lj = value; this.NotifyPropertyChanged("rmb_amt_lj"); } }
        public decimal zzsxselj { get { return _zzsxselj; } set { _zzsxselj = value; this.NotifyPropertyChanged("zzsxselj"); } }
        /// <summary>
        /// rmb_ce is assigned directly rather than computed, so it keeps whatever the caller last
        /// set even if other amounts change afterwards.
        /// </summary>
        public decimal rmb_ce { get { return _rmb_ce; } set { _rmb_ce = value; this.NotifyPropertyChanged("rmb_ce"); } }
        public decimal dqdzbq_amt { get { return _dqdzbq_amt; } set { _dqdzbq_amt = value; this.NotifyPropertyChanged("dqdzbq_amt"); } }
        public decimal dqdzqq_amt { get { return _dqdzqq_amt; } set { _dqdzqq_amt = value; this.NotifyPropertyChanged("dqdzqq_amt"); } }
        public decimal dqdzbq_lw { get { return _dqdzbq_lw; } set { _dqdzbq_lw = value; this.NotifyPropertyChanged("dqdzbq_lw"); } }
        public decimal dqdzqq_lw { get { return _dqdzqq_lw; } set { _dqdzqq_lw = value; this.NotifyPropertyChanged("dqdzqq_lw"); } }
        public decimal qqdzqq_amt { get { return _qqdzqq_amt; } set { _qqdzqq_amt = value; this.NotifyPropertyChanged("qqdzqq_amt"); } }
        public decimal qqdzqq_lw { get { return _qqdzqq_lw; } set { _qqdzqq_lw = value; this.NotifyPropertyChanged("qqdzqq_lw"); } }
        public decimal dzqq_amt { get { return _dzqq_amt; } set { _dzqq_amt = value; this.NotifyPropertyChanged("dzqq_amt"); } }
        /// <summary>
        /// ms_usd_amt and ms_rmb_amt are set separately; nothing here computes one from the other.
        /// </summary>
        public decimal ms_usd_amt { get { return _ms_usd_amt; } set { _ms_usd_amt = value; this.NotifyPropertyChanged("ms_usd_amt"); } }
        public decimal ms_rmb_amt { get { return _ms_rmb_amt; } set { _ms_rmb_amt = value; this.NotifyPropertyChanged("ms_rmb_amt"); } }
        public decimal qbck_usd_amt { get { return _qbck_usd_amt; } set { _qbck_usd_amt = value; this.NotifyPropertyChanged("qbck_usd_amt"); } }
        public decimal qbck_rmb_amt { get { return _qbck_rmb_amt; } set { _qbck_rmb_amt = value; this.NotifyPropertyChanged("qbck_rmb_amt"); } }
        public decimal bymdt_amt { get { return _bymdt_amt; } set { _bymdt_amt = value; this.NotifyPropertyChanged("bymdt_amt"); } }
        /// <summary>
        /// ztsce, ztsce_hw and ztsce_lw follow the same pattern as the usd_amt group: three
        /// independent values.
        /// </summary>
        public decimal ztsce_hw { get { return _ztsce_hw; } set { _ztsce_hw = value; this.NotifyPropertyChanged("ztsce_hw"); } }
        public decimal ztsce_lw { get { return _ztsce_lw; } set { _ztsce_lw = value; this.NotifyPropertyChanged("ztsce_lw"); } }
        public decimal ztsce { get { return _ztsce; } set { _ztsce = value; this.NotifyPropertyChanged("ztsce"); } }
        public decimal sqbmzdkdje { get { return _sqbmzdkdje; } set { _sqbmzdkdje = value; this.NotifyPropertyChanged("sqbmzdkdje"); } }
        public decimal tzbmzdkse { get { return _tzbmzdkse; } set { _tzbmzdkse = value; this.NotifyPropertyChanged("tzbmzdkse"); } }
        public decimal bmzdkdje { get { return _bmzdkdje; } set { _bmzdkdje = value; this.NotifyPropertyChanged("bmzdkdje"); } }
        public decimal bmzdkse { get { return _bmzdkse; } set { _bmzdkse = value; this.NotifyPropertyChanged("bmzdkse"); } }
        public decimal bmzdkse_lj { get { return _bmzdkse_lj; } set { _bmzdkse_lj = value; this.NotifyPropertyChanged("bmzdkse_lj"); } }
        public decimal zzsbddklj { get { return _zzsbddklj; } set { _zzsbddklj = value; this.NotifyPropertyChanged("zzsbddklj"); } }
        /// <summary>
        /// bmzdkse_ce is stored as given, like rmb_ce; it is not recalculated when bmzdkse or
        /// bmzdkse_lj change.
        /// </summary>
        public decimal bmzdkse_ce { get { return _bmzdkse_ce; } set { _bmzdkse_ce = value; this.NotifyPropertyChanged("bmzdkse_ce"); } }
        public decimal jzbmzdkdje { get { return _jzbmzdkdje; } set { _jzbmzdkdje = value; this.NotifyPropertyChanged("jzbmzdkdje"); } }
        public decimal ts_amt_hw { get { return _ts_amt_hw; } set { _ts_amt_hw = value; this.NotifyPropertyChanged("ts_amt_hw"); } }
        public decimal ts_amt_lw { get { return _ts_amt_lw; } set { _ts_amt_lw = value; this.NotifyPropertyChanged("ts_amt_lw"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public decimal sqjzmdtdje { get { return _sqjzmdtdje; } set { _sqjzmdtdje = value; this.NotifyPropertyChanged("sqjzmdtdje"); } }
        public decimal tzmdtse { get { return _tzmdtse; } set { _tzmdtse = value; this.NotifyPropertyChanged("tzmdtse"); } }
        public decimal mdtdje { get { return _mdtdje; } set { _mdtdje = value; this.NotifyPropertyChanged("mdtdje"); } }
        public decimal mdtse { get { return _mdtse; } set { _mdtse = value; this.NotifyPropertyChanged("mdtse"); } }
        public decimal jzmdtdje { get { return _jzmdtdje; } set { _jzmdtdje = value; this.NotifyPropertyChanged("jzmdtdje"); } }
        /// <summary>
        /// Decimals accept negative values, and no setter here rejects or clamps them.
        /// </summary>
        public decimal qmldse { get { return _qmldse; } set { _qmldse = value; this.NotifyPropertyChanged("qmldse"); } }
        public decimal jsqmldse { get { return _jsqmldse; } set { _jsqmldse = value; this.NotifyPropertyChanged("jsqmldse"); } }
        public decimal ytse_hw { get { return _ytse_hw; } set { _ytse_hw = value; this.NotifyPropertyChanged("ytse_hw"); } }
        public decimal ytse_lw { get { return _ytse_lw; } set { _ytse_lw = value; this.NotifyPropertyChanged("ytse_lw"); } }
        public decimal ytse { get { return _ytse; } set { _ytse = value; this.NotifyPropertyChanged("ytse"); } }
        public decimal mdse_hw { get { return _mdse_hw; } set { _mdse_hw = value; this.NotifyPropertyChanged("mdse_hw"); } }
        public decimal mdse_lw { get { return _mdse_lw; } set { _mdse_lw = value; this.NotifyPropertyChanged("mdse_lw"); } }
        public decimal mdse { get { return _mdse; } set { _mdse = value; this.NotifyPropertyChanged("mdse"); } }
        /// <summary>
        /// sb_flag and sh_flag are free strings; no setter checks the values assigned.
        /// </summary>
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        /// <summary>
        /// byts_amt and zh_amt are declared last but behave like the other decimals. Declaration
        /// order has no effect on binding or notification.
        /// </summary>
        public decimal byts_amt { get { return _byts_amt; } set { _byts_amt = value; this.NotifyPropertyChanged("byts_amt"); } }
        public decimal zh_amt { get { return _zh_amt; } set { _zh_amt = value; this.NotifyPropertyChanged("zh_amt"); } }
        #endregion
    }
}
