/*
 * Builds one invoice display model from a group of GuidanceInvoiceCkbgd records and adds it to
 * GuidanceInvoiceCkbgdFpList. Every header field is read from the group's first record. Seller
 * details come from the first row of Globle.dtSysinf, and buyer details come from
 * _khInfoColleciton. A total row is appended to the item list, the price-plus-tax amount is turned
 * into upper-case money text, and the note text is assembled from bracketed labels. The
 * foreign-currency amount is summed over the whole _guidanceInvoiceCkbgd collection rather than
 * over this group.
 */
#region

using LannoRel.Model;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ETRIMP_Common;

#endregion

namespace LannoRel.ViewModel
{
    public partial class DkfpDisplayDataViewModel : ObservableObject
    {
        #region 数据处理方法


        /// <summary>
        /// 单问题开票销货清单处理
        /// </summary>
        /// <param name="group"></param>
        private void SetGuidanceInvoiceCkbgd(IGrouping<string, GuidanceInvoiceCkbgd> group)
        {
            GuidanceInvoiceCkbgdFpModel guidanceInvoiceCkbgd = new GuidanceInvoiceCkbgdFpModel();
            guidanceInvoiceCkbgd.Selected = false;  //默认不选中
            // ToList makes a new list, so appending the total row later does not change the group
            // itself.
            var itemList = group.ToList();
            guidanceInvoiceCkbgd.BgdNoShow = group.First().bgd_no;
            guidanceInvoiceCkbgd.NxdNoShow = group.First().nx_no;
            guidanceInvoiceCkbgd.CfNoShow = group.First().cf_no;
            guidanceInvoiceCkbgd.Fp_mwText = group.First().fp_mw;
            guidanceInvoiceCkbgd.KhNameShow = group.First().khname;
            // Only the flag "check" gives "0"; every other flag value gives an empty string.
            guidanceInvoiceCkbgd.CheckFlagShow = group.First().flag == "check" ? "0" : "";

            guidanceInvoiceCkbgd.Fp_DwShow = group.First().fp_dm;
            guidanceInvoiceCkbgd.Fp_NoShow = group.First().fp_no;

            guidanceInvoiceCkbgd.KprqShow = group.First().KprqText;
            guidanceInvoiceCkbgd.JymShow = group.First().jym;
            guidanceInvoiceCkbgd.SkrShow = group.First().skr;
            guidanceInvoiceCkbgd.FhrShow = group.First().fhr;
            guidanceInvoiceCkbgd.KprShow = group.First().kpr;
            // Status text is set only for the flags "kp" and "qx"; any other flag leaves
            // KprStatusShow at the model's default.
            if (group.First().flag == "kp")
            {
                guidanceInvoiceCkbgd.KprStatusShow = "正 常";
            }
            else if (group.First().flag == "qx")
            {
                guidanceInvoiceCkbgd.KprStatusShow = "作 废";
            }
            
            guidanceInvoiceCkbgd.SpbmShow = group.First().spbm;
            guidanceInvoiceCkbgd.Qyspbm = group.First().qyspbm;

            // Only the exact value "0" gives "不使用"; any other value, including null or empty,
            // gives "使用".
            guidanceInvoiceCkbgd.Syyhzcbz = group.First().syyhzcbz=="0" ? "不使用" : "使用";
            guidanceInvoiceCkbgd.Lslbz = group.First().lslbz;
            guidanceInvoiceCkbgd.Yhzcsm = group.First().yhzcsm;

            guidanceInvoiceCkbgd.Kce = group.First().kce;
            // With no system rows, the four seller fields are blanked instead of being left null.
            // When sh_nsrdj2 is non-empty it replaces sh_nsrdj as the tax number. Phone and
            // address are joined with two spaces, and so are bank and account.
            if (Globle.dtSysinf != null && Globle.dtSysinf.Rows.Count > 0)
            {
                guidanceInvoiceCkbgd.Cpname = Globle.dtSysinf.Rows[0]["cp_name"].ToString();
                guidanceInvoiceCkbgd.Nsrdj_no = Globle.dtSysinf.Rows[0]["sh_nsrdj"].ToString();
                if (!string.IsNullOrEmpty(Globle.dtSysinf.Rows[0]["sh_nsrdj2"].ToString()))
                {
                    guidanceInvoiceCkbgd.Nsrdj_no = Globle.dtSysinf.Rows[0]["sh_nsrdj2"].ToString();
                }
                
                guidanceInvoiceCkbgd.AddressAndtel = Globle.dtSysinf.Rows[0]["wl_tel"].ToString() +"  "+ Globle.dtSysinf.Rows[0]["wl_address"].ToString();
                guidanceInvoiceCkbgd.BankAndbank_no = Globle.dtSysinf.Rows[0]["wl_bank"].ToString() + "  " + Globle.dtSysinf.Rows[0]["wl_bank_account"].ToString();
            }
            else
            {
                guidanceInvoiceCkbgd.Cpname = "";
                guidanceInvoiceCkbgd.Nsrdj_no = "";
                guidanceInvoiceCkbgd.AddressAndtel = "";
                guidanceInvoiceCkbgd.BankAndbank_no = "";
            }

            // The buyer is matched by exact khname, and only the first match supplies the tax
            // number, the address and phone, and the bank and account.
            var lnqForGf = _khInfoColleciton.Where(m => m.khname == group.First().khname);
            //再找不到，直接赋函数中的值
            if (lnqForGf.Any())
            {
                guidanceInvoiceCkbgd.Gf_khname = group.First().khname;
                guidanceInvoiceCkbgd.Gf_nsrdj_no = lnqForGf.First().nsrdj_no;
                guidanceInvoiceCkbgd.Gf_addressAndtel = lnqForGf.First().address + " " + lnqForGf.First().tel;
                guidanceInvoiceCkbgd.Gf_bankAndbank_no = lnqForGf.First().bank + " " + lnqForGf.First().bank_no;
            }
            else
            {
                lnqForGf = _khInfoColleciton.Where(m => m.khname == group.First().khname);
                if (lnqForGf.Any())
                {
                    guidanceInvoiceCkbgd.Gf_khname = group.First().khname;
                    guidanceInvoiceCkbgd.Gf_nsrdj_no = lnqForGf.First().nsrdj_no;
                    guidanceInvoiceCkbgd.Gf_addressAndtel = lnqForGf.First().address + " " + lnqForGf.First().tel;
                    guidanceInvoiceCkbgd.Gf_bankAndbank_no = lnqForGf.First().bank + " " + lnqForGf.First().bank_no;
                }
                else
                {
                    // With no customer match, the buyer tax number falls back to the record's own
                    // nsrdj_no, and the address and bank lines are left blank.
                    guidanceInvoiceCkbgd.Gf_khname = group.First().khname;
                    guidanceInvoiceCkbgd.Gf_nsrdj_no = group.First().nsrdj_no;
                    guidanceInvoiceCkbgd.Gf_addressAndtel = "";
                    guidanceInvoiceCkbgd.Gf_bankAndbank_no = "";
                }
            }

            // Quantity, price and rate are empty strings so that the total row shows only the
            // label, the amount and the tax.
            var disHj = new GuidanceInvoiceCkbgd
            {
                cmname = "\t\t\t\t    合\t\t计\t\t\t：",
                rmb_amt = itemList.Sum(m => m.rmb_amt),
                se = itemList.Sum(m => m.se),
                fd_qnt = "",
                yb_price = "",
                sl = ""
            };

            // The total row is appended only after the sums are taken, so it is never counted in
            // its own totals. It becomes the last row of GuidanceInvoiceList.
            itemList.Add(disHj);
            guidanceInvoiceCkbgd.GuidanceInvoiceList = itemList;
            
            // Example: a summed amount of 100 and tax of 13 give 113. That value is stored as
            // text, then converted to a double for ChineseNum.GetUpperMoney. A zero total leaves
            // both fields blank.
            if ((disHj.rmb_amt + disHj.se) != 0)
            {
                guidanceInvoiceCkbgd.JsheToLower = (disHj.rmb_amt + disHj.se).ToString();
                
                guidanceInvoiceCkbgd.JshjToUpper = ChineseNum.GetUpperMoney(Convert.ToDouble(guidanceInvoiceCkbgd.JsheToLower));
            }
            else
            {
                guidanceInvoiceCkbgd.JsheToLower = "";
                guidanceInvoiceCkbgd.JshjToUpper = "";
            }
            


            // The currency code is upper-cased, so "usd" shows as "USD". An empty code leaves only
            // the bare label.
            var xzmz = string.IsNullOrEmpty(group.First().yb_bz)
                ? "【外币币种："
                : "【外币币种：" + group.First().yb_bz.ToUpper();

            // A rate of 0 leaves only the bare label.
            var xzbj = group.First().yb_hl == 0 ? "【外币汇率：" : "【外币汇率：" + group.First().yb_hl;

            //处理汇率与外币不在明细中的问题
            var guidanceInvoiceCkbgdWb = _guidanceInvoiceCkbgd.GroupBy(m => m.nx_no).Where(m => m.Key == group.First().nx_no && m.First().yb_bz.ToLower() != "rmb");
            // The foreign-currency amount comes from the whole _guidanceInvoiceCkbgd collection,
            // not from this group: it groups by nx_no, keeps the group with this record's nx_no
            // when its first currency is not "rmb", and takes its yb_amt sum, or 0 when there is
            // none. A null yb_bz in a first item throws on ToLower().
            var nTotal = guidanceInvoiceCkbgdWb.Select(m => m.Sum(n => n.yb_amt)).FirstOrDefault();
            // The "n2" format uses group separators and two decimals, so 1234.5 becomes "1,234.50"
            // under a culture that uses commas and dots.
            var wbje = nTotal == 0 ? "【外币金额：" : "【外币金额：" + nTotal.ToString("n2");
            //是否显示发票备注
            var fpzzbz = string.IsNullOrEmpty(group.First().note) ? "" : "【发票类备注：" +
                group.First().note;

            // note1 carries the closing bracket, while the invoice-note label above gets its text
            // but no closing bracket of its own.
            var fpzzbz1 = string.IsNullOrEmpty(group.First().note1)
                ? ""
                : group.First().note1 + "】";

            guidanceInvoiceCkbgd.NoteText1 = string.IsNullOrEmpty(group.First().note1) ? "" : group.First().note1;

            if ((xzmz + wbje + xzbj) != "")
            {
                // The currency, rate and amount labels are joined with two spaces and closed by
                // one bracket. The result is used only in the report-number branch below.
                xzmz = xzmz + "  "+ xzbj + "  "+ wbje + "】";
            }
            else
            {
                xzmz = "";
            }

            var cfdh = string.Empty;
            // The count passed in is keyed by bgd_no concatenated with nx_no, together with "kp".
            // It is shown before cf_no in the cfdh segment.
            if (!string.IsNullOrEmpty(group.First().cf_no))
            {
                cfdh = "【不构成增值税征税范围专用发票清单总结 单：" +
                        _billManageViewModel._billManageApi.
                        SelectCfNoCount(group.First().bgd_no + group.First().nx_no, "kp") +
                        "份】【冲凭合计：" +
                        group.First().cf_no + "】";
            }

            // With a report number, the note is the report label, cfdh, the currency block, note1
            // and the invoice-note section. Without one, it uses nx_no and the raw note and has no
            // currency block.
            if (!string.IsNullOrEmpty(group.First().bgd_no))
            {
                guidanceInvoiceCkbgd.NoteText = "【报告单号：" +
                    group.First().bgd_no + cfdh + "】" + xzmz + fpzzbz1 + fpzzbz;
            }
            else
            {
                guidanceInvoiceCkbgd.NoteText = "【内销单号：" +
                    group.First().nx_no + cfdh + "】" + fpzzbz1 + group.First().note;
            }

            // Dispatcher.Invoke runs the add on the UI thread and waits for it to finish. Each
            // call also resets Selected and IsInitiallySelected.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Selected = false;
                IsInitiallySelected = false;
                GuidanceInvoiceCkbgdFpList.Add(guidanceInvoiceCkbgd);
            }));
        }

        #endregion
    }
}
