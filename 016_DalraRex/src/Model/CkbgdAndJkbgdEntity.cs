using System;
using Entities;

namespace DalraRex.Model
{
    /// <summary>
    /// A line of an export or import declaration with its commodity, amounts and the freight,
    /// insurance and other charges (cj_type, yf/bf/zf with their kind and currency) the adjustment
    /// screens convert and allocate (AdjustmentViewModel, AdjustTwoViewModel, AdjustCollectBgdDataViemModel).
    /// </summary>
    public class CkbgdAndJkbgdEntity : ParentClass
    {
        public string ckbgd_ID { get; set; }
        public string ckbgd_no { get; set; }
        public string bgd_no { get; set; }
        public string spxh { get; set; }
        public string hgdjc_no { get; set; }
        public string year { get; set; }
        public string sblx { get; set; }
        public string ckjk { get; set; }
        public string dt { get; set; }
        public string tm { get; set; }
        public DateTime lj_date { get; set; }
        public DateTime sb_date { get; set; }
        public string cmcode { get; set; }
        public string cmname { get; set; }
        public string cmunit { get; set; }
        public decimal cmtsl { get; set; }
        public string zssl_set { get; set; }
        public string tdcode { get; set; }
        public string kacode { get; set; }
        public string pmcode { get; set; }
        public string jgfscode { get; set; }
        public string scbhdzzch { get; set; }
        public decimal fd_qnt { get; set; }
        public string yb_bz { get; set; }
        public decimal yb_amt { get; set; }
        public string yb_amt2 { get; set; }
        public decimal sum_yb_amt { get; set; }
        public decimal usd_amt { get; set; }
        public decimal rmb_amt { get; set; }
        public string cj_type { get; set; }
        public string yf_type { get; set; }
        public string yf_bz { get; set; }
        public decimal yf { get; set; }
        public decimal yf_qnt { get; set; }
        public string bf_type { get; set; }
        public string bf_bz { get; set; }
        public decimal bf { get; set; }
        public string zf_type { get; set; }
        public string zf_bz { get; set; }
        public decimal zf { get; set; }
        public string Hw3bkKX48 { get; set; }
        /// <summary>the line's second (adjusted) commodity code, matched against the code table (AdjustmentViewModel.CommodityCodeCheck)</summary>
        public string cmcode2 { get; set; }
        /// <summary>the line's key: declaration number and item number</summary>
        public string bgdspxh { get { return bgd_no + spxh; } }
    }
}
