/*
 * Holds one deqckmx_info row for binding. The seven table columns call NotifyPropertyChanged on
 * every set, while gdh and hwlxname are plain auto-properties; no property here carries a
 * Property("Key") tag.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// deqckmx_info 表的行
    /// </summary>
    public class deqckmx_info : ParentClass, Selected
    {
        #region model
        private string _bgd_no;
        private string _btssp;
        private string _hwlxcode;
        private string _inv_no;
        /// <summary>
        /// usd_hl, yb_amt and yb_hl read 0 when the row is created and never filled.
        /// </summary>
        private decimal _usd_hl;
        private decimal _yb_amt;
        private decimal _yb_hl;
        #endregion

        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string btssp { get { return _btssp; } set { _btssp = value; this.NotifyPropertyChanged("btssp"); } }
        public string hwlxcode { get { return _hwlxcode; } set { _hwlxcode = value; this.NotifyPropertyChanged("hwlxcode"); } }
        public string inv_no { get { return _inv_no; } set { _inv_no = value; this.NotifyPropertyChanged("inv_no"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        /// <summary>外发加工单号 and 货物类型名称 (z_deqckmx.gdh / hwlxname, read by 034 ProduceAutotrophyViewModel.DeclarationToHwck)</summary>
        public string gdh { get; set; }
        /// <summary>
        /// Like gdh, this auto-property calls no NotifyPropertyChanged when set, unlike the columns
        /// above.
        /// </summary>
        public string hwlxname { get; set; }
    
    }
}
