/*
 * Models one ImportDetails row as independent typed properties, with a second caller-side group
 * appended after the model properties. Each setter stores into its own private field and then
 * calls the inherited NotifyPropertyChanged with the property name as a literal string. No setter
 * checks, converts or cross-updates another member. amt, qnt, se, sl, ts_amt and tsl are decimal,
 * kpdate is a nullable DateTime, and everything else, zsl included, is a string.
 */
using System;

namespace Entities.MatchingDocuments
{
    /// <summary>
    /// ImportDetails 表的行
    /// </summary>
    public class ImportDetails : ParentClass
    {
        #region model
        /// <summary>
        /// _DzfpNo/_dzfp_no, _LdlpNo/_ldlp_no and _ZyfpNo/_zyfp_no are separate fields under two
        /// spellings. Filling DzfpNo leaves dzfp_no null, so readers must use the same spelling the
        /// writer used.
        /// </summary>
        private string _DzfpNo;
        private string _LdlpNo;
        /// <summary>
        /// _MxSjly is its own field, separate from _sjly, and nothing in this class copies one into
        /// the other.
        /// </summary>
        private string _MxSjly;
        private string _TsjhUsedInCarSingle;
        private string _ZyfpNo;
        /// <summary>
        /// Decimal amounts default to 0, so a row never given amt, se or ts_amt reports 0 rather
        /// than a missing value.
        /// </summary>
        private decimal _amt;
        private string _bgd_no;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _dpcode;
        private string _dpcode_ID;
        private string _dpname;
        private string _dzfp_no;
        private string _fp_dm;
        private string _fp_flag;
        /// <summary>
        /// _fpcode_ID and _fpcode_id differ only in letter case. Both exist side by side, and a
        /// case-insensitive name match cannot tell them apart.
        /// </summary>
        private string _fpcode_ID;
        private string _fpcode_id;
        private string _ghfns_no;
        /// <summary>
        /// _kpdate is nullable, so an unset date reads as null. Invoice.kprq, by contrast, is a
        /// non-nullable DateTime and reads DateTime.MinValue when unset.
        /// </summary>
        private DateTime? _kpdate;
        private string _ldlp_no;
        private string _note;
        private decimal _qnt;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private decimal _se;
        private string _sjly;
        private decimal _sl;
        private string _sz;
        private decimal _ts_amt;
        /// <summary>
        /// _tsjh_ID and _tsjh_id are likewise two case variants with independent storage.
        /// </summary>
        private string _tsjh_ID;
        private string _tsjh_id;
        private decimal _tsl;
        private string _ywlx;
        private string _ywlxcode;
        /// <summary>
        /// _zsl is a string while _sl and _tsl are decimal, so comparing it with them requires
        /// parsing first.
        /// </summary>
        private string _zsl;
        private string _zyfp_no;
        private string _zysp_no;
        #endregion

        /// <summary>
        /// Setters call NotifyPropertyChanged after the assignment, so a handler that reads the
        /// property back during the notification gets the new value. They also notify when the
        /// value is unchanged.
        /// </summary>
        public string DzfpNo { get { return _DzfpNo; } set { _DzfpNo = value; this.NotifyPropertyChanged("DzfpNo"); } }
        public string LdlpNo { get { return _LdlpNo; } set { _LdlpNo = value; this.NotifyPropertyChanged("LdlpNo"); } }
        public string MxSjly { get { return _MxSjly; } set { _MxSjly = value; this.NotifyPropertyChanged("MxSjly"); } }
        public string TsjhUsedInCarSingle { get { return _TsjhUsedInCarSingle; } set { _TsjhUsedInCarSingle = value; this.NotifyPropertyChanged("TsjhUsedInCarSingle"); } }
        public string ZyfpNo { get { return _ZyfpNo; } set { _ZyfpNo = value; this.NotifyPropertyChanged("ZyfpNo"); } }
        public decimal amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        public string dpcode { get { return _dpcode; } set { _dpcode = value; this.NotifyPropertyChanged("dpcode"); } }
        public string dpcode_ID { get { return _dpcode_ID; } set { _dpcode_ID = value; this.NotifyPropertyChanged("dpcode_ID"); } }
        public string dpname { get { return _dpname; } set { _dpname = value; this.NotifyPropertyChanged("dpname"); } }
        public string dzfp_no { get { return _dzfp_no; } set { _dzfp_no = value; this.NotifyPropertyChanged("dzfp_no"); } }
        public string fp_dm { get { return _fp_dm; } set { _fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        public string fp_flag { get { return _fp_flag; } set { _fp_flag = value; this.NotifyPropertyChanged("fp_flag"); } }
        /// <summary>
        /// fpcode_ID and fpcode_id notify under different literal names, so a listener subscribed
        /// to one name misses changes to the other.
        /// </summary>
        public string fpcode_ID { get { return _fpcode_ID; } set { _fpcode_ID = value; this.NotifyPropertyChanged("fpcode_ID"); } }
        public string fpcode_id { get { return _fpcode_id; } set { _fpcode_id = value; this.NotifyPropertyChanged("fpcode_id"); } }
        public string ghfns_no { get { return _ghfns_no; } set { _ghfns_no = value; this.NotifyPropertyChanged("ghfns_no"); } }
        public DateTime? kpdate { get { return _kpdate; } set { _kpdate = value; this.NotifyPropertyChanged("kpdate"); } }
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public string sjly { get { return _sjly; } set { _sjly = value; this.NotifyPropertyChanged("sjly"); } }
        public decimal sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        public string sz { get { return _sz; } set { _sz = value; this.NotifyPropertyChanged("sz"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string tsjh_ID { get { return _tsjh_ID; } set { _tsjh_ID = value; this.NotifyPropertyChanged("tsjh_ID"); } }
        public string tsjh_id { get { return _tsjh_id; } set { _tsjh_id = value; this.NotifyPropertyChanged("tsjh_id"); } }
        public decimal tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }
        public string zsl { get { return _zsl; } set { _zsl = value; this.NotifyPropertyChanged("zsl"); } }
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; this.NotifyPropertyChanged("zyfp_no"); } }
        public string zysp_no { get { return _zysp_no; } set { _zysp_no = value; this.NotifyPropertyChanged("zysp_no"); } }
    
        #region 调用方使用的列
        /// <summary>
        /// These caller-side fields follow the same pattern. _fp_no is distinct from dzfp_no and
        /// zyfp_no, and _item_num and _ciqbillno_order are strings, so treating them as numbers
        /// requires parsing.
        /// </summary>
        private string _ciqbillno;
        private string _ciqbillno_order;
        private string _comm_code;
        private string _fp_no;
        private string _item_num;
        private string _macno;
        public string ciqbillno { get { return _ciqbillno; } set { _ciqbillno = value; this.NotifyPropertyChanged("ciqbillno"); } }
        public string ciqbillno_order { get { return _ciqbillno_order; } set { _ciqbillno_order = value; this.NotifyPropertyChanged("ciqbillno_order"); } }
        public string comm_code { get { return _comm_code; } set { _comm_code = value; this.NotifyPropertyChanged("comm_code"); } }
        public string fp_no { get { return _fp_no; } set { _fp_no = value; this.NotifyPropertyChanged("fp_no"); } }
        public string item_num { get { return _item_num; } set { _item_num = value; this.NotifyPropertyChanged("item_num"); } }
        /// <summary>
        /// macno, the last caller-side column, has no initializer and reads null until assigned.
        /// </summary>
        public string macno { get { return _macno; } set { _macno = value; this.NotifyPropertyChanged("macno"); } }
        #endregion
    }
}
