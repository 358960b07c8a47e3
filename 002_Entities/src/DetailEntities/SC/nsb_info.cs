/*
 * Holds one row of the nsb_info table as a bindable object. Each value lives in a private backing
 * field. Each property setter stores the new value and then raises NotifyPropertyChanged with that
 * property's own name, so views bound to the row read it again. The row's key is the nsb_ID
 * property, which carries the "Key" tag. SysSetManager's comment names that tag as the mark of a
 * row's primary-key property.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// nsb_info 表的行（生产企业）
    /// </summary>
    public class nsb_info : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// Until a setter runs, decimal fields start at 0 and string fields start at null, so a
        /// freshly built row shows zeros and empty text rather than missing values.
        /// </summary>
        private string _KeyValue;
        private decimal _bmzdkse;
        private decimal _bmzdkse_lj;
        private decimal _bnzx_btsr;
        /// <summary>
        /// Several amount-like fields are strings here, while their neighbours are decimal. Callers
        /// that sum or compare them must convert first, and a null string fails where a decimal 0
        /// would not.
        /// </summary>
        private string _bqdssl;
        private decimal _cbse;
        private decimal _cljr_info;
        private decimal _dnsegd;
        private decimal _hxkjxm_bnzx;
        private decimal _hxkjxm_ljzx;
        private decimal _jxse;
        private decimal _jxsezc;
        private decimal _jzbmzdkdje;
        private string _ksrq;
        private string _ljtdse;
        private string _ljtdssj;
        private string _ljtdssl;
        private decimal _ljzx_btsr;
        private decimal _nd;
        /// <summary>
        /// This is the backing field for nsb_ID, the row's tagged key. The separate KeyValue field
        /// is not tied to it by any code in this class.
        /// </summary>
        private string _nsb_ID;
        private decimal _qkjz_ljjz;
        private decimal _qmldse;
        private string _qtsr_bnzx;
        private decimal _qtsr_ljzx;
        private decimal _qtzyysr_bnzx;
        private string _qtzyysr_ljzx;
        private decimal _rmb_amt;
        private decimal _rmb_amt_lj;
        private string _sb_flag;
        private string _sb_ym;
        private decimal _sdkse;
        private decimal _sqldse;
        private string _syjye;
        private string _syrq;
        private decimal _xxse;
        private decimal _ydkse;
        private decimal _ynse;
        private decimal _ytse;
        private decimal _zscqxkf_bnzx;
        private decimal _zscqxkf_ljzx;
        #endregion

        /// <summary>
        /// No setter checks whether the value actually changed, so assigning the same value again
        /// still raises a change notice. The name string must match the property name exactly.
        /// After a rename, listeners stop hearing about changes unless the string is renamed too.
        /// </summary>
        public string KeyValue { get { return _KeyValue; } set { _KeyValue = value; this.NotifyPropertyChanged("KeyValue"); } }
        public decimal bmzdkse { get { return _bmzdkse; } set { _bmzdkse = value; this.NotifyPropertyChanged("bmzdkse"); } }
        public decimal bmzdkse_lj { get { return _bmzdkse_lj; } set { _bmzdkse_lj = value; this.NotifyPropertyChanged("bmzdkse_lj"); } }
        public decimal bnzx_btsr { get { return _bnzx_btsr; } set { _bnzx_btsr = value; this.NotifyPropertyChanged("bnzx_btsr"); } }
        public string bqdssl { get { return _bqdssl; } set { _bqdssl = value; this.NotifyPropertyChanged("bqdssl"); } }
        public decimal cbse { get { return _cbse; } set { _cbse = value; this.NotifyPropertyChanged("cbse"); } }
        public decimal cljr_info { get { return _cljr_info; } set { _cljr_info = value; this.NotifyPropertyChanged("cljr_info"); } }
        public decimal dnsegd { get { return _dnsegd; } set { _dnsegd = value; this.NotifyPropertyChanged("dnsegd"); } }
        public decimal hxkjxm_bnzx { get { return _hxkjxm_bnzx; } set { _hxkjxm_bnzx = value; this.NotifyPropertyChanged("hxkjxm_bnzx"); } }
        public decimal hxkjxm_ljzx { get { return _hxkjxm_ljzx; } set { _hxkjxm_ljzx = value; this.NotifyPropertyChanged("hxkjxm_ljzx"); } }
        public decimal jxse { get { return _jxse; } set { _jxse = value; this.NotifyPropertyChanged("jxse"); } }
        public decimal jxsezc { get { return _jxsezc; } set { _jxsezc = value; this.NotifyPropertyChanged("jxsezc"); } }
        public decimal jzbmzdkdje { get { return _jzbmzdkdje; } set { _jzbmzdkdje = value; this.NotifyPropertyChanged("jzbmzdkdje"); } }
        public string ksrq { get { return _ksrq; } set { _ksrq = value; this.NotifyPropertyChanged("ksrq"); } }
        public string ljtdse { get { return _ljtdse; } set { _ljtdse = value; this.NotifyPropertyChanged("ljtdse"); } }
        public string ljtdssj { get { return _ljtdssj; } set { _ljtdssj = value; this.NotifyPropertyChanged("ljtdssj"); } }
        public string ljtdssl { get { return _ljtdssl; } set { _ljtdssl = value; this.NotifyPropertyChanged("ljtdssl"); } }
        public decimal ljzx_btsr { get { return _ljzx_btsr; } set { _ljzx_btsr = value; this.NotifyPropertyChanged("ljzx_btsr"); } }
        /// <summary>
        /// nd is a decimal, not a string. Code that reads it as text gets decimal formatting, for
        /// example "2023" rather than a padded code.
        /// </summary>
        public decimal nd { get { return _nd; } set { _nd = value; this.NotifyPropertyChanged("nd"); } }
        /// <summary>
        /// The "Key" tag marks nsb_ID as the primary-key property. Moving the tag to another
        /// property changes which value identifies the row. Removing it leaves the row with no
        /// tagged key.
        /// </summary>
        [Property("Key")]
        public string nsb_ID { get { return _nsb_ID; } set { _nsb_ID = value; this.NotifyPropertyChanged("nsb_ID"); } }
        public decimal qkjz_ljjz { get { return _qkjz_ljjz; } set { _qkjz_ljjz = value; this.NotifyPropertyChanged("qkjz_ljjz"); } }
        public decimal qmldse { get { return _qmldse; } set { _qmldse = value; this.NotifyPropertyChanged("qmldse"); } }
        /// <summary>
        /// qtsr_bnzx is a string while qtsr_ljzx below is a decimal. Copying a value from one into
        /// the other needs an explicit conversion, and an empty or non-numeric string fails that
        /// conversion.
        /// </summary>
        public string qtsr_bnzx { get { return _qtsr_bnzx; } set { _qtsr_bnzx = value; this.NotifyPropertyChanged("qtsr_bnzx"); } }
        public decimal qtsr_ljzx { get { return _qtsr_ljzx; } set { _qtsr_ljzx = value; this.NotifyPropertyChanged("qtsr_ljzx"); } }
        public decimal qtzyysr_bnzx { get { return _qtzyysr_bnzx; } set { _qtzyysr_bnzx = value; this.NotifyPropertyChanged("qtzyysr_bnzx"); } }
        /// <summary>
        /// qtzyysr_ljzx is a string although its partner qtzyysr_bnzx above is a decimal. This is
        /// the reverse of the qtsr pair, so each pair must be converted in the opposite direction.
        /// </summary>
        public string qtzyysr_ljzx { get { return _qtzyysr_ljzx; } set { _qtzyysr_ljzx = value; this.NotifyPropertyChanged("qtzyysr_ljzx"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public decimal rmb_amt_lj { get { return _rmb_amt_lj; } set { _rmb_amt_lj = value; this.NotifyPropertyChanged("rmb_amt_lj"); } }
        /// <summary>
        /// sb_flag and sb_ym are plain strings with no tag or format check. Whatever text a caller
        /// assigns is stored and announced unchanged.
        /// </summary>
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal sdkse { get { return _sdkse; } set { _sdkse = value; this.NotifyPropertyChanged("sdkse"); } }
        public decimal sqldse { get { return _sqldse; } set { _sqldse = value; this.NotifyPropertyChanged("sqldse"); } }
        public string syjye { get { return _syjye; } set { _syjye = value; this.NotifyPropertyChanged("syjye"); } }
        public string syrq { get { return _syrq; } set { _syrq = value; this.NotifyPropertyChanged("syrq"); } }
        public decimal xxse { get { return _xxse; } set { _xxse = value; this.NotifyPropertyChanged("xxse"); } }
        public decimal ydkse { get { return _ydkse; } set { _ydkse = value; this.NotifyPropertyChanged("ydkse"); } }
        public decimal ynse { get { return _ynse; } set { _ynse = value; this.NotifyPropertyChanged("ynse"); } }
        public decimal ytse { get { return _ytse; } set { _ytse = value; this.NotifyPropertyChanged("ytse"); } }
        public decimal zscqxkf_bnzx { get { return _zscqxkf_bnzx; } set { _zscqxkf_bnzx = value; this.NotifyPropertyChanged("zscqxkf_bnzx"); } }
        /// <summary>
        /// The last setter follows the same store-then-notify pattern as every property above.
        /// Setting several properties therefore raises one change notice per property, in
        /// assignment order.
        /// </summary>
        public decimal zscqxkf_ljzx { get { return _zscqxkf_ljzx; } set { _zscqxkf_ljzx = value; this.NotifyPropertyChanged("zscqxkf_ljzx"); } }
    
    }
}
