using System;
using System.Collections.Generic;

namespace TelriRix.Model
{
    /// <summary>
    /// 出口报关单页面化数据实体: the confirmed export declaration line the data check lists
    /// (the columns of 027's CustomsDeclarationForExportDataConfirms, under the name the callers use).
    /// The English names the data check reads (another version's) stand over the same columns where one matches;
    /// the rest are the row's own values.
    /// </summary>
    public class CustomsDeclarationForExportDataConfirm : Entities.CustomsDeclaration.CustomsDeclarationForExportDataConfirms
    {
        public string Cdid { get => ckbgd_ID; set => ckbgd_ID = value; }
        public string DeclarationNo { get => bgd_no; set => bgd_no = value; }
        public string SerialNo { get => spxh; set => spxh = value; }
        public string Cmcode { get => cmcode; set => cmcode = value; }
        public string Cmname { get => cmname; set => cmname = value; }
        public string Specification { get => ggxh; set => ggxh = value; }
        public string Unit { get => fd_unit; set => fd_unit = value; }
        public decimal Quantity { get => fd_qnt; set => fd_qnt = value; }
        public DateTime LjDate { get => lj_date; set => lj_date = value; }
        public string TradeMode { get => tdcode; set => tdcode = value; }
        public decimal UsdAmount { get => usd_amt; set => usd_amt = value; }
        public decimal UsdRate { get => usd_hl; set => usd_hl = value; }
        public decimal YbAmount { get => yb_amt; set => yb_amt = value; }
        public decimal YbRate { get => yb_hl; set => yb_hl = value; }
        public decimal UnitPrice { get => yb_price; set => yb_price = value; }
        public string InvoiceNo { get => inv_no; set => inv_no = value; }
        public string ContractNo { get => ht_no; set => ht_no = value; }
        public string TransportMode { get => ysfs; set => ysfs = value; }
        public string PortCode { get => kacode; set => kacode = value; }
        public string DestinationCountry { get => ydg; set => ydg = value; }
        public string Remark { get => note; set => note = value; }
        public string ID { get => ckbgd_ID; set => ckbgd_ID = value; }
        /// <summary>the freight, insurance and other-charge currencies (deal_hl matches the rates on them)</summary>
        public string ckbgd_cy1 { get => yf_bz; set => yf_bz = value; }
        public string ckbgd_zf_curr { get => bf_bz; set => bf_bz = value; }
        public string ckbgd_zx_curr { get => zf_bz; set => zf_bz = value; }
        /// <summary>the domestic source-of-goods name (货源地)</summary>
        public string hyd_name { get => jnhydname; set => jnhydname = value; }
        public string DeclareType { get; set; }
        public string EmsNo { get; set; }
        public string InvoiceDate { get; set; }
        public decimal RmbAmount { get; set; }
        public decimal TaxRate { get; set; }
        public string ProductName { get; set; }
        public string Brand { get; set; }
        public string VODPOfDecHeadCommodityCode { get; set; }
        public string NotPassTips { get; set; }
        /// <summary>the declaration's currencies with their rates (ck_curr, hl), read by deal_hl</summary>
        public List<CurrencyRate> currList { get; set; } = new List<CurrencyRate>();

        public class CurrencyRate
        {
            public string ck_curr { get; set; }
            public decimal hl { get; set; }
        }
    }
}
