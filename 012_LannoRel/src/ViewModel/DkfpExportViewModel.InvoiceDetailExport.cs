/*
 * Builds display models for invoices from rows of guidance invoice data, one model per group of
 * rows, and adds them to a collection the caller supplies. FpmxExport groups the rows and copies
 * header fields from each group's first row. It fills seller fields from the first row of dtSysinf
 * and buyer fields from a matching customer record. It then appends a total line and composes the
 * amount and note texts. Default signer names come from ZdkpSysinf, and a count for the note comes
 * from _invoice.SelectCfNoCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LannoRel.Model;
using ETRIMP_Common;
using System.Data;
using Entities.InvoiceEntities;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Forms;
using WelveLio;
using Newtonsoft.Json;

namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel: ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Returns nothing: each built model goes into tempCollection, which the caller owns. The
        /// caller must pass a non-null guidanceInvoiceCkbgd and _khInfoColleciton, and ZdkpSysinf
        /// must hold at least one entry, because First() throws when it is empty.
        /// </summary>
        private void FpmxExport(DataTable dtSysinf, List<GuidanceInvoiceCkbgd> guidanceInvoiceCkbgd, ICollection<GuidanceInvoiceCkbgdFpModel> tempCollection, List<fkdw_fp> _khInfoColleciton)
        {
                {
                    // The key joins bgd_no and nx_no, then a resource separator, then cf_no. Each
                    // distinct key yields one model.
                    var groups = guidanceInvoiceCkbgd.GroupBy(s => (s.bgd_no + s.nx_no + StringResourceHelper.Get(13140) + s.cf_no));
                    foreach (var group in groups)
                    {
                        GuidanceInvoiceCkbgdFpModel fpModel = new GuidanceInvoiceCkbgdFpModel();
                        fpModel.Selected = false;
                        List<GuidanceInvoiceCkbgd> items = group.ToList();
                        // Header fields come only from the group's first row. The other rows only
                        // add lines and totals.
                        fpModel.BgdNoShow = group.First().bgd_no;
                        fpModel.NxdNoShow = group.First().nx_no;
                        fpModel.CfNoShow = group.First().cf_no;
                        fpModel.Fp_mwText = group.First().fp_mw;
                        fpModel.KhNameShow = group.First().khname;
                        // CheckFlagShow gets a resource text only when flag equals the compared
                        // resource; in every other case it is left empty.
                        fpModel.CheckFlagShow = group.First().flag == StringResourceHelper.Get(27180) ? StringResourceHelper.Get(2386) : "";
                        // An empty fp_dm or fp_no is shown as a resource placeholder text instead.
                        fpModel.Fp_DwShow = string.IsNullOrEmpty(group.First().fp_dm) ? StringResourceHelper.Get(35552) : group.First().fp_dm;
                        fpModel.Fp_NoShow = string.IsNullOrEmpty(group.First().fp_no) ? StringResourceHelper.Get(35580) : group.First().fp_no;
                        fpModel.KprqShow = group.First().KprqText;
                        fpModel.JymShow = group.First().jym;
                        // Signer names missing from the row fall back to the first ZdkpSysinf
                        // entry.
                        fpModel.SkrShow = string.IsNullOrEmpty(group.First().skr) ? ZdkpSysinf.First().skr : group.First().skr;
                        fpModel.FhrShow = string.IsNullOrEmpty(group.First().fhr) ? ZdkpSysinf.First().fhr : group.First().fhr;
                        fpModel.KprShow = string.IsNullOrEmpty(group.First().kpr) ? ZdkpSysinf.First().kpr : group.First().kpr;
                        if (dtSysinf != null && dtSysinf.Rows.Count > 0)
                        {
                            fpModel.Cpname = dtSysinf.Rows[0][StringResourceHelper.Get(19598)].ToString();
                            fpModel.Nsrdj_no = dtSysinf.Rows[0][StringResourceHelper.Get(1906)].ToString();
                            // The column read here replaces the one read just above, but only when
                            // its value is non-empty.
                            if (!string.IsNullOrEmpty(dtSysinf.Rows[0][StringResourceHelper.Get(1926)].ToString()))
                            {
                                fpModel.Nsrdj_no = dtSysinf.Rows[0][StringResourceHelper.Get(1926)].ToString();
                            }
                            // Address and phone are joined with a resource separator, and the next
                            // line joins bank and account number the same way.
                            fpModel.AddressAndtel = dtSysinf.Rows[0][StringResourceHelper.Get(22988)].ToString() + StringResourceHelper.Get(35600) + dtSysinf.Rows[0][StringResourceHelper.Get(22978)].ToString();
                            fpModel.BankAndbank_no = dtSysinf.Rows[0][StringResourceHelper.Get(23022)].ToString() + StringResourceHelper.Get(35600) + dtSysinf.Rows[0][StringResourceHelper.Get(23004)].ToString();
                        }
                        else
                        {
                            fpModel.Cpname = "";
                            fpModel.Nsrdj_no = "";
                            fpModel.AddressAndtel = "";
                            fpModel.BankAndbank_no = "";
                        }
                        // The buyer is matched by exact equality of khmc with khname. If several
                        // records match, the first one is used.
                        var khInfo = _khInfoColleciton.Where(x => x.khmc == group.First().khname);
                        if (khInfo.Any())
                        {
                            fpModel.Gf_khname = group.First().khname;
                            fpModel.Gf_nsrdj_no = khInfo.First().nsrdj_no;
                            fpModel.Gf_addressAndtel = khInfo.First().address + StringResourceHelper.Get(13240) + khInfo.First().tel;
                            fpModel.Gf_bankAndbank_no = khInfo.First().bank + StringResourceHelper.Get(13240) + khInfo.First().bank_no;
                        }
                        else
                        {
                            // Without a matching customer record, the row's own nsrdj_no is used
                            // and the address and bank fields stay empty.
                            fpModel.Gf_khname = group.First().khname;
                            fpModel.Gf_nsrdj_no = group.First().nsrdj_no;
                            fpModel.Gf_addressAndtel = "";
                            fpModel.Gf_bankAndbank_no = "";
                        }

                        GuidanceInvoiceCkbgd totalRow = new GuidanceInvoiceCkbgd();
                        totalRow.cmname = StringResourceHelper.Get(35608);
                        // Both sums run before totalRow is added, so the total never counts
                        // itself. For example, lines with rmb_amt 100 and 200 and se 13 and 26
                        // give a total of 300 and 39.
                        totalRow.rmb_amt = items.Sum(g => g.rmb_amt);
                        totalRow.se = items.Sum(g => g.se);
                        totalRow.fd_qnt = "";
                        totalRow.yb_price = "";
                        totalRow.sl = "";
                        // The total line ends up as the last entry of GuidanceInvoiceList, after
                        // all the real lines.
                        items.Add(totalRow);
                        fpModel.GuidanceInvoiceList = items;

                        // For the example totals, 300 + 39 gives JsheToLower "339", which is
                        // passed to ChineseNum.GetUpperMoney as 339.0. A zero sum leaves both
                        // texts empty.
                        if (totalRow.rmb_amt + totalRow.se != 0)
                        {
                            fpModel.JsheToLower = (totalRow.rmb_amt + totalRow.se).ToString();
                            fpModel.JshjToUpper = ChineseNum.GetUpperMoney(Convert.ToDouble(fpModel.JsheToLower));
                        }
                        else
                        {
                            fpModel.JsheToLower = "";
                            fpModel.JshjToUpper = "";
                        }


                        // A currency code is upper-cased before it is appended. A zero yb_hl
                        // leaves only the label.
                        string sb = string.IsNullOrEmpty(group.First().yb_bz) ? StringResourceHelper.Get(24508) : StringResourceHelper.Get(24508) + group.First().yb_bz.ToUpper();
                        string ob = group.First().yb_hl == 0 ? StringResourceHelper.Get(24536) : StringResourceHelper.Get(24536) + group.First().yb_hl;
                        // This groups only the current group's lines, so ybAmtText takes its sum
                        // from this declaration; if the filter removes every key the sum is zero.
                        var ybAmtGroups = group.GroupBy(c => c.bgd_no + StringResourceHelper.Get(13140) + c.nx_no).Where(x => x.Key.TrimStart(StringResourceHelper.Get(24591).ToCharArray()) != StringResourceHelper.Get(24465)).Select(x => new
                        {
                            yb_amt = x.Sum(s => s.yb_amt)
                        });
                        // Only the first subgroup's yb_amt is taken. Any later subgroup does not
                        // add to it.
                        var ybAmt = ybAmtGroups.Select(x => x.yb_amt).FirstOrDefault();
                        // A zero amount yields only the label; otherwise the label is followed by
                        // the amount, formatted with a resource format string.
                        string ybAmtText = ybAmt == 0 ? StringResourceHelper.Get(24562) : StringResourceHelper.Get(24562) + ybAmt.ToString(StringResourceHelper.Get(66206));//外币合计金额
                        string yb_bz = string.IsNullOrEmpty(group.First().note) ? "" : StringResourceHelper.Get(24590) + group.First().note;
                        string note = string.IsNullOrEmpty(group.First().note1) ? "" : group.First().note1 + StringResourceHelper.Get(33236);
                        fpModel.NoteText1 = string.IsNullOrEmpty(group.First().note1) ? "" : group.First().note1;
                        // The else branch is reached only when all three parts join to an empty
                        // string.
                        if ((sb + ybAmtText + ob) != "")
                        {
                            sb = sb + StringResourceHelper.Get(35600) + ob + StringResourceHelper.Get(35600) + ybAmtText + StringResourceHelper.Get(33236);
                        }
                        else
                        {
                            sb = "";
                        }

                        string cf_no = string.Empty;
                        // The cf_no text is built only for rows that carry a cf_no. It inserts the
                        // count that SelectCfNoCount returns for bgd_no joined with nx_no.
                        if (!string.IsNullOrEmpty(group.First().cf_no))
                        {
                            cf_no = StringResourceHelper.Get(24280) + _invoice.SelectCfNoCount(group.First().bgd_no + group.First().nx_no, StringResourceHelper.Get(27180)) + StringResourceHelper.Get(24298) + group.First().cf_no + StringResourceHelper.Get(66214);
                        }

                        // When bgd_no is present, the note includes the currency text, note1 and
                        // the prefixed note. Otherwise it uses nx_no and appends note1 and the raw
                        // note, without the currency text.
                        if (!string.IsNullOrEmpty(group.First().bgd_no))
                        {
                            fpModel.NoteText = "" + StringResourceHelper.Get(13086) + group.First().bgd_no + cf_no + StringResourceHelper.Get(33236) + sb + note + yb_bz;
                        }
                        else
                        {
                            fpModel.NoteText = "" + StringResourceHelper.Get(13100) + group.First().nx_no + cf_no + StringResourceHelper.Get(33236) + note + group.First().note;
                        }
                        tempCollection.Add(fpModel);
                    }//一个单据班组
                }
            

        }
    }
}
