/*
 * Keeps twenty-nine independent boolean flags, each behind a public property whose setter stores
 * the value and then raises a change notification through the inherited ObservableObject, so
 * listeners learn when a flag turns on or off. The constructor runs RegisterProperties, which
 * hands the new instance to ErrorFlags.SetAll with false before any caller can use it. Each
 * property reads and writes only its own private backing field, so no flag is derived from another
 * and setting one never changes the rest.
 */
using ElraDor.Helper;
using System.Runtime.CompilerServices;
namespace ETRIMP_IntegrationPlatWPF.Model
{
    public partial class WMBnshInfoIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private void RegisterProperties()
        {
            ErrorFlags.SetAll(this, false);
        }

        /// <summary>
        /// Backing fields, one per public property below and in the same order. In this file each
        /// is written only by its own property's setter, and each starts at the language default of
        /// false before the constructor body runs.
        /// </summary>
        private bool _sbYm;
        private bool _sbPc;
        private bool _sbNo;
        private bool _invNo;
        private bool _bgdNo;
        private bool _jxsDate;
        private bool _bicodeId;
        private bool _bicode;
        private bool _biname;
        private bool _ybAmt;
        private bool _ybHl;
        private bool _rmbAmt;
        private bool _shBicodeId;
        private bool _shBicode;
        private bool _shBiname;
        private bool _yshYbAmt;
        private bool _wshYbAmt;
        private bool _wshBl;
        private bool _bnshYycd;
        private bool _bnshYy;
        private bool _zmType;
        private bool _htshDate;
        private bool _htNo;
        private bool _note;
        private bool _sbFlag;
        private bool _shFlag;
        private bool _bsy;
        private bool _rsvStr;
        private bool _flag;

        /// <summary>
        /// NoInlining stops the JIT from inlining this constructor and every accessor below that
        /// carries the same attribute, so each stays a separate call rather than being folded into
        /// its caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WMBnshInfoIsErrorEntity()
        {
            // Runs before the constructor returns, so no caller ever receives an instance that has
            // skipped the ErrorFlags.SetAll step.
            RegisterProperties();
        }

        #region 拆分字段属性
        /// <summary>
        /// Every property below follows this pattern: the getter returns the backing field, and the
        /// setter stores the value and then raises the notification under the property's own name
        /// via nameof. Renaming a property therefore renames the notification it sends, and
        /// anything bound to the old name by a string must change with it.
        /// </summary>
        public bool sb_ym
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _sbYm; }
            // The setter does not compare the new value with the stored one before notifying.
            // Setting sb_ym to true twice raises two notifications, and assigning false to a flag
            // that is already false still raises one.
            [MethodImpl(MethodImplOptions.NoInlining)]set { _sbYm = value; RaisePropertyChanged(nameof(sb_ym)); }
        }
        public bool sb_pc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _sbPc; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _sbPc = value; RaisePropertyChanged(nameof(sb_pc)); }
        }
        public bool sb_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _sbNo; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _sbNo = value; RaisePropertyChanged(nameof(sb_no)); }
        }
        public bool inv_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _invNo; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _invNo = value; RaisePropertyChanged(nameof(inv_no)); }
        }
        public bool bgd_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _bgdNo; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _bgdNo = value; RaisePropertyChanged(nameof(bgd_no)); }
        }
        public bool jxs_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _jxsDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _jxsDate = value; RaisePropertyChanged(nameof(jxs_date)); }
        }
        /// <summary>
        /// bicode_ID and bicode have separate backing fields, so setting one leaves the other
        /// unchanged; a caller that wants both marked must set both.
        /// </summary>
        public bool bicode_ID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _bicodeId; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _bicodeId = value; RaisePropertyChanged(nameof(bicode_ID)); }
        }
        public bool bicode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _bicode; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _bicode = value; RaisePropertyChanged(nameof(bicode)); }
        }
        public bool biname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _biname; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _biname = value; RaisePropertyChanged(nameof(biname)); }
        }
        /// <summary>
        /// yb_amt, yb_hl and rmb_amt are three independent booleans here, and no setter recomputes
        /// one from the others.
        /// </summary>
        public bool yb_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _ybAmt; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _ybAmt = value; RaisePropertyChanged(nameof(yb_amt)); }
        }
        public bool yb_hl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _ybHl; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _ybHl = value; RaisePropertyChanged(nameof(yb_hl)); }
        }
        public bool rmb_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _rmbAmt; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _rmbAmt = value; RaisePropertyChanged(nameof(rmb_amt)); }
        }
        /// <summary>
        /// The sh_ properties parallel bicode_ID, bicode and biname above but use their own fields.
        /// Nothing here keeps a pair in step, so marking bicode does not mark sh_bicode.
        /// </summary>
        public bool sh_bicode_ID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _shBicodeId; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _shBicodeId = value; RaisePropertyChanged(nameof(sh_bicode_ID)); }
        }
        public bool sh_bicode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _shBicode; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _shBicode = value; RaisePropertyChanged(nameof(sh_bicode)); }
        }
        public bool sh_biname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _shBiname; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _shBiname = value; RaisePropertyChanged(nameof(sh_biname)); }
        }
        public bool ysh_yb_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _yshYbAmt; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _yshYbAmt = value; RaisePropertyChanged(nameof(ysh_yb_amt)); }
        }
        public bool wsh_yb_amt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _wshYbAmt; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _wshYbAmt = value; RaisePropertyChanged(nameof(wsh_yb_amt)); }
        }
        public bool wsh_bl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _wshBl; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _wshBl = value; RaisePropertyChanged(nameof(wsh_bl)); }
        }
        /// <summary>
        /// bnsh_yycd and bnsh_yy, like every other pair here, are stored and notified separately.
        /// </summary>
        public bool bnsh_yycd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _bnshYycd; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _bnshYycd = value; RaisePropertyChanged(nameof(bnsh_yycd)); }
        }
        public bool bnsh_yy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _bnshYy; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _bnshYy = value; RaisePropertyChanged(nameof(bnsh_yy)); }
        }
        public bool zm_type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _zmType; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _zmType = value; RaisePropertyChanged(nameof(zm_type)); }
        }
        public bool htsh_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _htshDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _htshDate = value; RaisePropertyChanged(nameof(htsh_date)); }
        }
        public bool ht_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _htNo; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _htNo = value; RaisePropertyChanged(nameof(ht_no)); }
        }
        public bool note
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _note; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _note = value; RaisePropertyChanged(nameof(note)); }
        }
        public bool sb_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _sbFlag; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _sbFlag = value; RaisePropertyChanged(nameof(sb_flag)); }
        }
        public bool sh_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _shFlag; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _shFlag = value; RaisePropertyChanged(nameof(sh_flag)); }
        }
        public bool bsy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _bsy; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _bsy = value; RaisePropertyChanged(nameof(bsy)); }
        }
        /// <summary>
        /// rsv_str is a bool like every other property in this class; it holds only a true or false
        /// flag, whatever its name's suffix suggests.
        /// </summary>
        public bool rsv_str
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _rsvStr; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _rsvStr = value; RaisePropertyChanged(nameof(rsv_str)); }
        }
        /// <summary>
        /// flag is stored like the others and is not computed from them, so it does not turn true
        /// when another flag does; setting it raises a notification named flag only.
        /// </summary>
        public bool flag {
            [MethodImpl(MethodImplOptions.NoInlining)]get { return _flag; }
            [MethodImpl(MethodImplOptions.NoInlining)]set { _flag = value; RaisePropertyChanged(nameof(flag)); }
        }
        #endregion
    }
}
