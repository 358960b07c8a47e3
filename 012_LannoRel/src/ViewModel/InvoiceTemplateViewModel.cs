/*
 * Builds the display model for an invoice template from the assigned Invoice and the first row of
 * the table returned by InvoiceDataLogic.SelectSysinf. InvoiceTemplateViewModelLoad fills a fresh
 * model with invoice code, number and date, one goods line, buyer details, a total row and the
 * amount in figures and in Chinese uppercase. It then publishes that model through Collections on
 * the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LannoRel.Model;
using Entities.InvoiceEntities;
using System.Linq;
using SeldaLix;
using ETRIMP_Common;
using ElraDor.Helper;

namespace LannoRel.ViewModel
{
    public class InvoiceTemplateViewModel : ObservableObject
    {
        /// <summary>
        /// Bound model for the view; it is replaced as a whole by InvoiceTemplateViewModelLoad
        /// rather than edited field by field.
        /// </summary>
        GuidanceInvoiceCkbgdFpModel collections = new GuidanceInvoiceCkbgdFpModel();
        public GuidanceInvoiceCkbgdFpModel Collections
        {
            get { return collections; }
            set
            {
                collections = value;
                // Raising the notification lets bindings on the view pick up the new model after
                // each load.
                RaisePropertyChanged("Collections");

            }
        }

        private readonly InvoiceDataLogic _InvoiceDataLogic = new InvoiceDataLogic();
        private VatInvoice invoice;
        /// <summary>
        /// Has no change notification; its value is only read when InvoiceTemplateViewModelLoad
        /// runs, so it must be assigned before that call.
        /// </summary>
        public VatInvoice Invoice
        {
            get { return invoice; }
            set { invoice = value; }
        }
        /// <summary>
        /// Fills a local model first and assigns it to Collections only at the end, so the view
        /// never sees a half-filled model.
        /// </summary>
        public  void InvoiceTemplateViewModelLoad()
        {
            List<GuidanceInvoiceCkbgd> guidanceInvoiceList;

            #region 发票模型
            GuidanceInvoiceCkbgdFpModel _collections;
              _collections = new GuidanceInvoiceCkbgdFpModel();
            _collections.Selected = false;
            _collections.Fp_mwText = "";
            // An empty invoice code or number is shown as the placeholder "无" instead of a blank
            // field.
            _collections.Fp_DwShow = string.IsNullOrEmpty(invoice.fp_dm) ? "无" : invoice.fp_dm;
            _collections.Fp_NoShow = string.IsNullOrEmpty(invoice.fp_no) ? "无" : invoice.fp_no;
            _collections.KprqShow = invoice.kprq.ToString("yyyy-MM-dd");
            _collections.JymShow = "";



            _collections.SkrShow = "";
            _collections.FhrShow = "";
            _collections.KprShow = "";
            

            // The invoice carries a single goods line, so the list starts with exactly one entry
            // built from its fields.
            guidanceInvoiceList = new List<GuidanceInvoiceCkbgd>();
            GuidanceInvoiceCkbgd guidanceInvoice = new GuidanceInvoiceCkbgd();
            guidanceInvoice.cmname = invoice.hwmc;
            guidanceInvoice.ggxh = "";
            guidanceInvoice.cmunit = invoice.dw;
            guidanceInvoice.fd_qnt = invoice.qnt.ToString();
            guidanceInvoice.yb_price = invoice.dj.ToString();
            guidanceInvoice.rmb_amt = invoice.je;
            guidanceInvoice.sl = invoice.sl.ToString();
            guidanceInvoice.se = invoice.se;

            guidanceInvoiceList.Add(guidanceInvoice);
            #endregion

            #region 购买方信息
            // Disposed when the block ends; when it is null or has no rows, the buyer fields are
            // set to empty strings.
            using (DataTable dt = _InvoiceDataLogic.SelectSysinf())
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                     _collections.Gf_khname = dt.Rows[0]["gf_khname"].ToString();
                     _collections.Gf_nsrdj_no = dt.Rows[0]["gf_nsrdj_no"].ToString();
                     // A non-empty nsrdj_no takes precedence over gf_nsrdj_no for the buyer tax
                     // number.
                     if (!string.IsNullOrEmpty(dt.Rows[0]["nsrdj_no"].ToString()))
                     {
                         _collections.Gf_nsrdj_no = dt.Rows[0]["nsrdj_no"].ToString();
                     }
                     _collections.Gf_addressAndtel = dt.Rows[0]["gf_companyAddress"].ToString() + " " + dt.Rows[0]["gf_cotactPhoneNum"].ToString();
                     _collections.Gf_bankAndbank_no = dt.Rows[0]["gf_khyh"].ToString() + " " + dt.Rows[0]["gf_khyhzh"].ToString();
                }
                else
                {
                    _collections.Gf_khname = "";
                    _collections.Gf_nsrdj_no = "";
                    _collections.Gf_addressAndtel = "";
                    _collections.Gf_bankAndbank_no = "";
                }
            }

            _collections.Nsrdj_no = invoice.gfswsbh;
                 #endregion

            #region 合计
            // Total row labelled "合计"; its amount is the sum over the goods lines, while the text
            // columns stay blank.
            GuidanceInvoiceCkbgd totalInvoice = new GuidanceInvoiceCkbgd();
            totalInvoice.cmname = "合计";
            totalInvoice.rmb_amt = guidanceInvoiceList.Sum(b => b.rmb_amt);
            totalInvoice.se = guidanceInvoiceList.Sum(b => b.se);
            totalInvoice.fd_qnt = "";
            totalInvoice.yb_price = "";
            totalInvoice.sl = "";
            totalInvoice.se = invoice.se;
            guidanceInvoiceList.Add(totalInvoice);
            _collections.GuidanceInvoiceList = guidanceInvoiceList;
            #endregion

            #region 小写大写转换
            // For example, an amount of 100 and tax of 13 give JsheToLower "113", which is
            // converted to double for the uppercase text; a zero total leaves both fields empty.
            if (totalInvoice.rmb_amt + totalInvoice.se != 0)
            {
                _collections.JsheToLower = (totalInvoice.rmb_amt + totalInvoice.se).ToString();
                _collections.JshjToUpper = ChineseNum.GetUpperMoney(Convert.ToDouble(_collections.JsheToLower));
            }
            else
            {
                _collections.JsheToLower = "";
                _collections.JshjToUpper = "";
            }
             #endregion
            // The setter raises PropertyChanged, so the assignment is run on the application
            // dispatcher, which lets this method be called from a non-UI thread.
            App.Current.Dispatcher.Invoke(
            new Action(
                () =>
                {
                    Collections = _collections;
                }));
        }
    }
}
