/*
 * Holds a set of independent boolean flags, one per name, each exposed as a public property. Every
 * setter stores the new value and then calls RaisePropertyChanged, inherited from
 * ObservableObject, with that property's own name. No setter reads or changes another flag, and
 * nothing resets them. There is no constructor, so a new instance starts with every flag false.
 * Callers set whichever flags apply and read them back through the same property names.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// The only inherited member used here is RaisePropertyChanged. The class adds no methods of
    /// its own, so its whole contract is the set of property names and the bool each one holds.
    /// </summary>
    public class ExportIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// None of these backing fields is initialised explicitly, so each starts at the bool
        /// default of false. Only its own property setter ever writes it.
        /// </summary>
        private bool ldlpNo;
        private bool dpcodeId;
        private bool dpcodeError;
        private bool dpnameError;
        private bool sbYm;
        private bool sbPc;
        private bool sbNo;
        private bool hgdjcNo;
        private bool invNo;
        private bool ljDate;
        private bool bgdNo;
        private bool usdAmt;
        private bool usdHl;
        private bool rmbAmt;
        private bool hxdNo;
        private bool dlzmNo;
        private bool cmcodeError;
        private bool cmnameError;
        private bool hgcmnameError;
        private bool cmunitError;
        private bool sbcmcodeError;
        private bool sbcmnameError;
        private bool qntError;
        private bool tsQnt;
        private bool tsPri;
        private bool ckjhAmt;
        private bool tslError;
        private bool zzsTsAmt;
        private bool xfsTsAmt;
        private bool ywlxcodeError;
        private bool ywlxError;
        private bool yqshzmNo;
        private bool dzbqFlag;
        private bool xxbqFlag;
        private bool noteError;
        private bool zhFlag;
        private bool byFlag;
        private bool sbRsv;
        private bool flagError;
        private bool sbFlag;
        private bool tzFlag;
        private bool shFlag;
        private bool htNo;
        private bool itemNo;
        private bool bhtbaError;
        private bool bsyError;
        private bool addTimeError;
        private bool upboolError;
        private bool ywNo;

        /// <summary>
        /// The setter assigns the field before raising, so anything reacting to the call that reads
        /// the property back already sees the new value. The call is made on every assignment, even
        /// when the value equals the old one, because no equality check comes first.
        /// </summary>
        public bool ldlp_no
        {
            get { return ldlpNo; }
            set { ldlpNo = value; RaisePropertyChanged("ldlp_no"); }
        }
        public bool dpcode_ID
        {
            get { return dpcodeId; }
            set { dpcodeId = value; RaisePropertyChanged("dpcode_ID"); }
        }
        /// <summary>
        /// The property name and the backing field name differ here: dpcode is stored in
        /// dpcodeError. The same pattern repeats for several properties below. The string passed to
        /// RaisePropertyChanged follows the property name, not the field name.
        /// </summary>
        public bool dpcode
        {
            get { return dpcodeError; }
            set { dpcodeError = value; RaisePropertyChanged("dpcode"); }
        }
        public bool dpname
        {
            get { return dpnameError; }
            set { dpnameError = value; RaisePropertyChanged("dpname"); }
        }
        public bool sb_ym
        {
            get { return sbYm; }
            set { sbYm = value; RaisePropertyChanged("sb_ym"); }
        }
        public bool sb_pc
        {
            get { return sbPc; }
            set { sbPc = value; RaisePropertyChanged("sb_pc"); }
        }
        public bool sb_no
        {
            get { return sbNo; }
            set { sbNo = value; RaisePropertyChanged("sb_no"); }
        }
        public bool hgdjc_no
        {
            get { return hgdjcNo; }
            set { hgdjcNo = value; RaisePropertyChanged("hgdjc_no"); }
        }
        public bool inv_no
        {
            get { return invNo; }
            set { invNo = value; RaisePropertyChanged("inv_no"); }
        }
        public bool lj_date
        {
            get { return ljDate; }
            set { ljDate = value; RaisePropertyChanged("lj_date"); }
        }
        public bool bgd_no
        {
            get { return bgdNo; }
            set { bgdNo = value; RaisePropertyChanged("bgd_no"); }
        }
        public bool usd_amt
        {
            get { return usdAmt; }
            set { usdAmt = value; RaisePropertyChanged("usd_amt"); }
        }
        public bool usd_hl
        {
            get { return usdHl; }
            set { usdHl = value; RaisePropertyChanged("usd_hl"); }
        }
        public bool rmb_amt
        {
            get { return rmbAmt; }
            set { rmbAmt = value; RaisePropertyChanged("rmb_amt"); }
        }
        public bool hxd_no
        {
            get { return hxdNo; }
            set { hxdNo = value; RaisePropertyChanged("hxd_no"); }
        }
        public bool dlzm_no
        {
            get { return dlzmNo; }
            set { dlzmNo = value; RaisePropertyChanged("dlzm_no"); }
        }
        /// <summary>
        /// As with every property in this class, the literal "cmcode" must match the property name
        /// exactly. The compiler does not check it, so renaming the property without editing the
        /// string leaves the raised name pointing at a property that no longer exists.
        /// </summary>
        public bool cmcode
        {
            get { return cmcodeError; }
            set { cmcodeError = value; RaisePropertyChanged("cmcode"); }
        }
        public bool cmname
        {
            get { return cmnameError; }
            set { cmnameError = value; RaisePropertyChanged("cmname"); }
        }
        public bool hgcmname
        {
            get { return hgcmnameError; }
            set { hgcmnameError = value; RaisePropertyChanged("hgcmname"); }
        }
        public bool cmunit
        {
            get { return cmunitError; }
            set { cmunitError = value; RaisePropertyChanged("cmunit"); }
        }
        public bool sbcmcode
        {
            get { return sbcmcodeError; }
            set { sbcmcodeError = value; RaisePropertyChanged("sbcmcode"); }
        }
        public bool sbcmname
        {
            get { return sbcmnameError; }
            set { sbcmnameError = value; RaisePropertyChanged("sbcmname"); }
        }
        /// <summary>
        /// The raised string is case-sensitive text identical to the property name, underscores
        /// included. For example, this raises "qnt" and the next property raises "ts_qnt", never
        /// "Qnt" or "tsQnt".
        /// </summary>
        public bool qnt
        {
            get { return qntError; }
            set { qntError = value; RaisePropertyChanged("qnt"); }
        }
        public bool ts_qnt
        {
            get { return tsQnt; }
            set { tsQnt = value; RaisePropertyChanged("ts_qnt"); }
        }
        public bool ts_pri
        {
            get { return tsPri; }
            set { tsPri = value; RaisePropertyChanged("ts_pri"); }
        }
        public bool ckjh_amt
        {
            get { return ckjhAmt; }
            set { ckjhAmt = value; RaisePropertyChanged("ckjh_amt"); }
        }
        public bool tsl
        {
            get { return tslError; }
            set { tslError = value; RaisePropertyChanged("tsl"); }
        }
        public bool zzs_ts_amt
        {
            get { return zzsTsAmt; }
            set { zzsTsAmt = value; RaisePropertyChanged("zzs_ts_amt"); }
        }
        public bool xfs_ts_amt
        {
            get { return xfsTsAmt; }
            set { xfsTsAmt = value; RaisePropertyChanged("xfs_ts_amt"); }
        }
        public bool ywlxcode
        {
            get { return ywlxcodeError; }
            set { ywlxcodeError = value; RaisePropertyChanged("ywlxcode"); }
        }
        public bool ywlx
        {
            get { return ywlxError; }
            set { ywlxError = value; RaisePropertyChanged("ywlx"); }
        }
        public bool yqshzm_no
        {
            get { return yqshzmNo; }
            set { yqshzmNo = value; RaisePropertyChanged("yqshzm_no"); }
        }
        public bool dzbq_flag
        {
            get { return dzbqFlag; }
            set { dzbqFlag = value; RaisePropertyChanged("dzbq_flag"); }
        }
        public bool xxbq_flag
        {
            get { return xxbqFlag; }
            set { xxbqFlag = value; RaisePropertyChanged("xxbq_flag"); }
        }
        public bool note
        {
            get { return noteError; }
            set { noteError = value; RaisePropertyChanged("note"); }
        }
        public bool zh_flag
        {
            get { return zhFlag; }
            set { zhFlag = value; RaisePropertyChanged("zh_flag"); }
        }
        public bool by_flag
        {
            get { return byFlag; }
            set { byFlag = value; RaisePropertyChanged("by_flag"); }
        }
        public bool sb_rsv
        {
            get { return sbRsv; }
            set { sbRsv = value; RaisePropertyChanged("sb_rsv"); }
        }
        /// <summary>
        /// The property named flag is a single boolean like the others, not a summary of them.
        /// Setting it leaves every other property untouched, and setting any other property does
        /// not update it.
        /// </summary>
        public bool flag
        {
            get { return flagError; }
            set { flagError = value; RaisePropertyChanged("flag"); }
        }
        public bool sb_flag
        {
            get { return sbFlag; }
            set { sbFlag = value; RaisePropertyChanged("sb_flag"); }
        }
        public bool tz_flag
        {
            get { return tzFlag; }
            set { tzFlag = value; RaisePropertyChanged("tz_flag"); }
        }
        public bool sh_flag
        {
            get { return shFlag; }
            set { shFlag = value; RaisePropertyChanged("sh_flag"); }
        }
        public bool ht_no
        {
            get { return htNo; }
            set { htNo = value; RaisePropertyChanged("ht_no"); }
        }
        public bool item_no
        {
            get { return itemNo; }
            set { itemNo = value; RaisePropertyChanged("item_no"); }
        }
        public bool bhtba
        {
            get { return bhtbaError; }
            set { bhtbaError = value; RaisePropertyChanged("bhtba"); }
        }
        public bool bsy
        {
            get { return bsyError; }
            set { bsyError = value; RaisePropertyChanged("bsy"); }
        }
        /// <summary>
        /// AddTime and Upbool break the lower-case naming used above. The raised strings copy that
        /// capitalisation exactly, so "AddTime" is raised, not "add_time" or "addTime".
        /// </summary>
        public bool AddTime
        {
            get { return addTimeError; }
            set { addTimeError = value; RaisePropertyChanged("AddTime"); }
        }
        public bool Upbool
        {
            get { return upboolError; }
            set { upboolError = value; RaisePropertyChanged("Upbool"); }
        }
        /// <summary>
        /// To add a flag, follow the same three parts: a private bool field, a public bool property
        /// whose getter returns it, and a setter that assigns the field and then raises the new
        /// property's exact name.
        /// </summary>
        public bool yw_no
        {
            get { return ywNo; }
            set { ywNo = value; RaisePropertyChanged("yw_no"); }
        }
    }
}
