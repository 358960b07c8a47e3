using System;
using Entities.InvoiceEntities;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: one customs-declaration row of guidance invoicing (指导开票) as the
    /// guidance screens read it: the declaration-invoice row ckbgd_fp (bgd_no, khname, nx_no, flag,
    /// yb_bz, ...) with the further columns the screens use.
    /// </summary>
    public class GuidanceInvoiceCkbgd : ckbgd_fp, Selected
    {
        public string fd_qnt { get; set; }

        public string yb_price { get; set; }

        public decimal rmb_amt { get; set; }

        public string sl { get; set; }

        public decimal se { get; set; }

        public string CGBH { get; set; }

        public string KCHBH { get; set; }

        public string FPHM { get; set; }

        public string FJH { get; set; }

        public string GMFID { get; set; }

        public string XFSH { get; set; }

        public string ckbg_no { get; set; }

        public string zzfpdm { get; set; }

        /// <summary>the split-document number (拆分单号) the invoice rows are grouped by with bgd_no and nx_no</summary>
        public string cf_no { get; set; }

        /// <summary>the further columns the export-invoice rows read (FpmxExport): cipher text, check code, payee, reviewer,
        /// drawer, notes, the buyer's tax number, the exchange rate and the invoice date as text</summary>
        public string fp_mw { get; set; }

        public string jym { get; set; }

        public string skr { get; set; }

        public string fhr { get; set; }

        public string kpr { get; set; }

        public string note { get; set; }

        public string note1 { get; set; }

        public string nsrdj_no { get; set; }

        public decimal yb_hl { get; set; }

        public string KprqText { get; set; }
    }
}
