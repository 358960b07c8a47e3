/*
 * Holds one row of a declaration-matching table, adding refund-related codes, rates, units and
 * notes to the inherited declaration fields. Most properties store a private field, and their
 * setters call the inherited NotifyPropertyChanged with the property's name as a string literal so
 * bound views can refresh. FdUnit and ConversionUnitOfMeasurement are derived instead: their
 * getters build a value from inherited unit and quantity fields and write it into their backing
 * field on every read. QYBM and cmCodeok are auto-properties whose setters raise no notification.
 */
using System;


namespace Entities.CustomsDeclaration
{
    /// <summary>
    /// 新的匹配表格
    /// </summary>
    public class NewMatchingBgdModel : CustomsDeclarationForExport
    {
        
        /// <summary>
        /// 法定计量单位名称
        /// </summary>
        private string fd_unit1;

        /// <summary>
        /// 计量单位换算
        /// </summary>
        private string unitNum;

        /// <summary>
        /// 退税税率
        /// </summary>
        private decimal tsITotal;

        /// <summary>
        /// This is the backing field for IsldlpNoOnlyOne, despite its different name.
        /// </summary>
        private bool NoScannerData;

        /// <summary>
        /// 业务类型
        /// </summary>
        private string businessType;

        /// <summary>
        /// 业务类型名称
        /// </summary>
        private string businessTypeName1;

        private string hwlxcode1;

        private string hwlx1;

        /// <summary>
        /// 明细备注
        /// </summary>
        private string mxNote;

        /// <summary>
        /// 退税商品编码
        /// </summary>
        private string tzCmcode;

        /// <summary>
        /// 退税税率
        /// </summary>
        private decimal tsSl;

        /// <summary>
        /// 退税商品名称
        /// </summary>
        private string tz_cmname;

        /// <summary>
        /// 退税计量单位
        /// </summary>
        private string tzCmunit1;

        /// <summary>
        /// ky_qnt is a public field that the Ky_qnt property also wraps. Assigning the field
        /// directly raises no change notification.
        /// </summary>
        public decimal ky_qnt;

        /// <summary>
        /// 法定计量单位名称
        /// </summary>
        public string FdUnit {
                        
            // Every read overwrites fd_unit1 with fd_unitname, or with fd_unit when the name is
            // null or empty. As a result, a value passed to the setter is replaced on the next
            // read.
            get { return fd_unit1 = !string.IsNullOrEmpty(fd_unitname) ? fd_unitname : fd_unit; }
            // The notification names are literals, so renaming a property means updating its
            // string by hand, as in every setter below.
            set { this.fd_unit1 = value; this.NotifyPropertyChanged("FdUnit"); }
        }
        
       
       
        
        /// <summary>
        /// 法定第二数量或法定计量单位计算重量
        /// </summary>
        public string ConversionUnitOfMeasurement
        {
            get {
                            string units = "";
                            string cmunits = "";
                            decimal qnt2 = 0;
                            // The legal unit prefers the name over the code, and so does the
                            // second unit on the next line.
                            units = (!string.IsNullOrEmpty(fd_unitname)) ? fd_unitname : fd_unit;
                            cmunits = (!string.IsNullOrEmpty(fd2_unitname)) ? fd2_unitname : fd2_unit;
                            qnt2 = fd2_qnt;
                            // If there is no second legal unit, or it equals the first, the cj
                            // unit and cj_qnt are used instead. cmunits can be null here when both
                            // fd2 fields are null, which also counts as no second unit.
                            if (string.IsNullOrWhiteSpace(cmunits))
                            {
                                // For the cj fallback the order is reversed: cj_unit is used when
                                // non-empty, and cj_unitname otherwise.
                                cmunits = (string.IsNullOrEmpty(cj_unit)) ? cj_unitname : cj_unit;
                                qnt2 = cj_qnt;
                            }
                            else if (cmunits.Equals(units))
                            {
                                cmunits = (string.IsNullOrEmpty(cj_unit)) ? cj_unitname : cj_unit;
                                qnt2 = cj_qnt;
                            }
                            try
                            {
                                // When no unit is found at all, both sides are null, null == null
                                // is true, and the result is empty.
                                if ((units == (cmunits)))
                                {
                                    unitNum = "";
                                }
                                else
                                {
                                    //法定第二数量
                                    if (Convert.ToInt32(qnt2) == 0)
                                    {
                                        // Convert.ToInt32 rounds to the nearest integer with
                                        // halves going to even. A qnt2 of 0.4 or 0.5 therefore
                                        // gives 0 and yields empty text, while 1.5 gives 2 and the
                                        // ratio is built.
                                        unitNum = "";
                                    }
                                    else
                                    {
                                        // The result is the first-unit quantity per one second
                                        // unit, rounded to two places with halves away from zero.
                                        // For example, fd_qnt 100 with units "kg", and qnt2 40
                                        // with cmunits "pcs", gives "pcs:2.5kg". A fd_qnt of 1
                                        // with qnt2 8 gives 0.125, which becomes 0.13.
                                        unitNum = string.Format("{0}:{1}{2}",
                                                    cmunits,
                                                    Math.Round(fd_qnt / qnt2, 2, MidpointRounding.AwayFromZero),
                                                    units);
                                    }
                                                                      
                                }
                            }
                            catch (Exception)
                            {
                                // Convert.ToInt32 throws OverflowException when qnt2 is outside
                                // the int range, and that exception lands here. Very large second
                                // quantities therefore give empty text instead of a ratio.
                                unitNum = "";
                            }
                            

                            return unitNum;
                        }
            // The setter stores the text and raises a notification, but the getter rebuilds
            // unitNum on every read, so the assigned text is not what is read back.
            set { this.unitNum = value; this.NotifyPropertyChanged("ConversionUnitOfMeasurement"); }
        }
        
        /// <summary>
        /// 退税税率
        /// </summary>
        public decimal TsjhTsl
        {
            // TsjhTsl and TsjhSl share the same doc label but use separate fields. Setting one
            // does not change the other.
            get { return tsITotal; }
            set { this.tsITotal = value; this.NotifyPropertyChanged("TsjhTsl"); }
        }
        
        /// <summary>
        /// The flag is false until it is set.
        /// </summary>
        public bool IsldlpNoOnlyOne
        {
            get { return NoScannerData; }
            set { this.NoScannerData = value; this.NotifyPropertyChanged("IsldlpNoOnlyOne");}
        }
        
        /// <summary>
        /// 业务类型
        /// </summary>
        public string BusinessType
        {
            get { return businessType; }
            set { this.businessType = value; this.NotifyPropertyChanged("BusinessType"); }
        }
        
        /// <summary>
        /// 业务类型名称
        /// </summary>
        public string BusinessTypeName
        {
            get { return businessTypeName1; }
            set { this.businessTypeName1 = value; this.NotifyPropertyChanged("BusinessTypeName"); }
        }
        
        public string hwlxcode
        {
            get { return hwlxcode1; }
            set { this.hwlxcode1 = value; this.NotifyPropertyChanged("hwlxcode"); }
        }
        
        public string hwlx
        {
            get { return hwlx1; }
            set { this.hwlx1 = value; this.NotifyPropertyChanged("hwlx"); }
        }
        
        /// <summary>
        /// 明细备注
        /// </summary>
        public string MxNote
        {
            get { return mxNote; }
            set { this.mxNote = value; this.NotifyPropertyChanged("MxNote"); }
        }
        
        /// <summary>
        /// 退税商品编码
        /// </summary>
        public string TzCmcode
        {
            get { return tzCmcode; }
            set { this.tzCmcode = value; this.NotifyPropertyChanged("TzCmcode");}
        }
        
        /// <summary>
        /// 退税税率
        /// </summary>
        public decimal TsjhSl
        {
            get { return tsSl; }
            set { this.tsSl = value; this.NotifyPropertyChanged("TsjhSl"); }
        }
        
       /// <summary>
       /// 退税商品名称
       /// </summary>
        public string TzCmname
        {
            get { return tz_cmname; }
            set { this.tz_cmname = value; this.NotifyPropertyChanged("TzCmname"); }
        }
       
        /// <summary>
        /// 退税计量单位
        /// </summary>
        public string TzCmunit
        {
            get { return tzCmunit1; }
            set { this.tzCmunit1 = value; this.NotifyPropertyChanged("TzCmunit"); }
        }
        
        public decimal Ky_qnt
        {
            get { return ky_qnt; }
            set { this.ky_qnt = value; this.NotifyPropertyChanged("Ky_qnt"); }
        }
         
        /// <summary>
        /// Each tz_* property below pairs a private string with a notifying setter. Values such as
        /// tz_ydje and tz_cmcode_num are kept as text, so numeric use needs parsing.
        /// </summary>
        private string _tz_djbh;
        public string tz_djbh
        {
            get { return _tz_djbh; }
            set { _tz_djbh = value; NotifyPropertyChanged("tz_djbh"); }
        }
        private string _tz_ydje;
        public string tz_ydje
        {
            get { return _tz_ydje; }
            set { _tz_ydje = value; NotifyPropertyChanged("tz_ydje"); }
        }
        private string _tz_bgdh;
        public string tz_bgdh
        {
            get { return _tz_bgdh; }
            set { _tz_bgdh = value; NotifyPropertyChanged("tz_bgdh"); }
        }
        private string _tz_cmcode_mc;
        public string tz_cmcode_mc
        {
            get { return _tz_cmcode_mc; }
            set { _tz_cmcode_mc = value; NotifyPropertyChanged("tz_cmcode_mc"); }
        }
        private string _tz_cmcode_num;
        public string tz_cmcode_num
        {
            get { return _tz_cmcode_num; }
            set { _tz_cmcode_num = value; NotifyPropertyChanged("tz_cmcode_num"); }
        }
        private string _tz_cmcode_Unit;
        public string tz_cmcode_Unit
        {
            get { return _tz_cmcode_Unit; }
            set { _tz_cmcode_Unit = value; NotifyPropertyChanged("tz_cmcode_Unit"); }
        }
        /// <summary>企业编码 (035 matching, compared with the supplier tax number of the name mappings)</summary>
        public string QYBM { get; set; }
        /// <summary>核定商品编码 (035 matching, joined with the adjustment and commodity codes)</summary>
        public string cmCodeok { get; set; }
    }
}
