/*
 * When the view model is built, a background task loads the company settings and every invoice row
 * whose status is CustomsSigned, then groups the rows by id so that each group becomes one
 * invoice. For each group it fills a GuidanceInvoiceCkbgdFpModel with seller, buyer, line items
 * plus a totals row, amount in words and note text, and passes it to ExportInvoiceFile on the UI
 * thread. If no rows are found, a NoData ReturnInfo goes to ReturnInfoDeal instead.
 */
using ElraDor.Helper;
using LannoRel.Model;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel : ObservableObject
    {
        public DkfpExportViewModel()
        {
            // The whole export runs inside this task, so the constructor does not wait for
            // database access or for file output.
            Task taskExportExcel = new Task(() =>
            {
                //系统配置的公司相关信息
                DataSet ds = _invoiceOperation.Get(_invoiceOperation.SelectSysinf);
                // Only the first row of this table is read below, for the seller fields.
                DataTable dt = ds.Tables[doc];

                //获取所有未导出的开票数据
                var guidanceInvoiceCkbgd = InvoiceOperation.Get(InvoiceOperation.SelectCkFp, Entities.InvoiceStatus.CustomsSigned.GetHashCode().ToString());
                //获取业务数据根据单据id分组
                var ckbgdList = guidanceInvoiceCkbgd.GuidanceInvoiceCkbgd.GroupBy(t => t.id).ToList();
                //获取所有未导出的开票数据
                var guidanceInvoiceCkbgdHj = InvoiceOperation.Get(InvoiceOperation.SelectCkFp, Entities.InvoiceStatus.CustomsSigned.GetHashCode().ToString());

                // An empty result skips the loop and reports NoData through ReturnInfoDeal.
                if (ckbgdList != null && ckbgdList.Count > 0)
                {
                    //根据单据id遍历每一个单据
                    foreach (var data in ckbgdList)
                    {
                        var ckbgdListShow = new GuidanceInvoiceCkbgdFpModel();
                        ckbgdListShow.Selected = false;

                        // ToList gives a new list, so the totals row added later does not change
                        // the group itself.
                        List<GuidanceInvoiceCkbgd> ginfo = data.ToList<GuidanceInvoiceCkbgd>();
                        //发票单单已存储数据
                        ckbgdListShow.BgdNoShow = data.First().bgd_no;    //报关单号
                        ckbgdListShow.NxdNoShow = data.First().nx_no;    //内销单号
                        ckbgdListShow.CfNoShow = data.First().cf_no;
                        ckbgdListShow.Fp_mwText = data.First().fp_mw;
                        ckbgdListShow.KhNameShow = data.First().khname;
                        // A tick is shown only when flag equals the name of plat_cfm_status.C.
                        ckbgdListShow.CheckFlagShow = data.First().flag == Entities.InvoiceEntities.plat_cfm_status.C.ToString() ? "√" : "";
                        // Empty invoice code and number fields are replaced by bracketed
                        // placeholder text.
                        ckbgdListShow.Fp_DwShow = string.IsNullOrEmpty(data.First().fp_dm) ? "【代码】" : data.First().fp_dm;
                        ckbgdListShow.Fp_NoShow = string.IsNullOrEmpty(data.First().fp_no) ? "【号码】" : data.First().fp_no;
                        ckbgdListShow.KprqShow = data.First().KprqText;
                        ckbgdListShow.JymShow = data.First().jym;
                        // Payee, reviewer and issuer fall back to the first ZdkpSysinf entry when
                        // the row's own value is empty.
                        ckbgdListShow.SkrShow = string.IsNullOrEmpty(data.First().skr) ? ZdkpSysinf.First().skr : data.First().skr;
                        ckbgdListShow.FhrShow = string.IsNullOrEmpty(data.First().fhr) ? ZdkpSysinf.First().fhr : data.First().fhr;
                        ckbgdListShow.KprShow = string.IsNullOrEmpty(data.First().kpr) ? ZdkpSysinf.First().kpr : data.First().kpr;
                        ckbgdListShow.SpbmShow = data.First().spbm;
                        ckbgdListShow.Qyspbm = data.First().qyspbm;
                        ckbgdListShow.Syyhzcbz = data.First().syyhzcbz == Entities.InvoiceEntities.funAssMark.Y.ToString() ? "优惠政策" : "非优惠政策";
                        ckbgdListShow.Lslbz = data.First().lslbz;
                        ckbgdListShow.Yhzcsm = data.First().yhzcsm;
                        ckbgdListShow.Kce = data.First().kce;

                        // 取得销货单位信息                                                                
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            ckbgdListShow.Cpname = dt.Rows[0][pf].ToString();
                            ckbgdListShow.Nsrdj_no = dt.Rows[0][cj].ToString();
                            // When the ck column has a value, it replaces the registration number
                            // just read from cj.
                            if (!string.IsNullOrEmpty(dt.Rows[0][ck].ToString())) ckbgdListShow.Nsrdj_no = dt.Rows[0][ck].ToString();
                            ckbgdListShow.AddressAndtel = dt.Rows[0][pr].ToString() + cp + dt.Rows[0][cq].ToString();
                            ckbgdListShow.BankAndbank_no = dt.Rows[0][cz].ToString() + cp + dt.Rows[0][da].ToString();
                        }
                        else
                        {
                            // With no settings row, the seller fields become empty strings rather
                            // than null.
                            ckbgdListShow.Cpname = "";
                            ckbgdListShow.Nsrdj_no = "";
                            ckbgdListShow.AddressAndtel = "";
                            ckbgdListShow.BankAndbank_no = "";
                        }


                        //购方
                        var fkdwInfo = _khInfoColleciton.Where(q => (q.ckhname == data.First().khname || q.khname == data.First().khname) && ((q.btgzq <= data.First().ApplyDate && q.bbtgzq >= data.First().ApplyDate) || (q.btgzq == null && q.bbtgzq == null)));
                        if (fkdwInfo.Any())
                        {
                            ckbgdListShow.Gf_khname = data.First().khname;
                            // Only the first matching record is used; with no match, the
                            // registration number comes from the invoice row and address and bank
                            // stay empty.
                            ckbgdListShow.Gf_nsrdj_no = fkdwInfo.First().nsrdj_no;
                            ckbgdListShow.Gf_addressAndtel = fkdwInfo.First().address + cx + fkdwInfo.First().tel;
                            ckbgdListShow.Gf_bankAndbank_no = fkdwInfo.First().bank + cx + fkdwInfo.First().bank_no;
                        }
                        else
                        {
                            ckbgdListShow.Gf_khname = data.First().khname;
                            ckbgdListShow.Gf_nsrdj_no = data.First().nsrdj_no;
                            ckbgdListShow.Gf_addressAndtel = "";
                            ckbgdListShow.Gf_bankAndbank_no = "";
                        }
                        // 集合增加一行                        
                        GuidanceInvoiceCkbgd ginfoHj = new GuidanceInvoiceCkbgd();
                        ginfoHj.cmname = "合计：";
                        ginfoHj.rmb_amt = ginfo.Sum(t => t.rmb_amt);
                        ginfoHj.se = ginfo.Sum(t => t.se);
                        ginfoHj.fd_qnt = "";
                        ginfoHj.yb_price = "";
                        ginfoHj.sl = "";
                        // The totals row is appended last, so it prints after every item line.
                        ginfo.Add(ginfoHj);

                        ckbgdListShow.GuidanceInvoiceList = ginfo;
                        // 计算大小写
                        if ((ginfoHj.rmb_amt + ginfoHj.se) != 0)
                        {
                            ckbgdListShow.JsheToLower = Convert.ToString(ginfoHj.rmb_amt + ginfoHj.se);
                            // The string from the line above is parsed back into a double for
                            // GetUpperMoney.
                            ckbgdListShow.JshjToUpper = ETRIMP_Common.ChineseNum.GetUpperMoney(Convert.ToDouble(ckbgdListShow.JsheToLower));
                        }
                        else
                        {
                            ckbgdListShow.JsheToLower = "";
                            ckbgdListShow.JshjToUpper = "";
                        }
                        // 备注信息
                        // 报关单备注1
                        string bgdbzText = string.IsNullOrEmpty(data.First().yb_bz) ? "币种：" : "币种：" + data.First().yb_bz.ToUpper();
                        string wbText = data.First().yb_hl == 0 ? "汇率：" : "汇率：" + data.First().yb_hl;
                        // Filters the second fetch to this invoice's customs number and sums
                        // yb_amt over all of its rows.
                        var _guidanceInvoiceCkbgd = guidanceInvoiceCkbgdHj.GuidanceInvoiceCkbgd.GroupBy(t => t.bgd_no)
                                                                                   .Where(t => t.Key == data.First().bgd_no)
                                                                                   .Select(s => new { yb_amt = s.ToList().Sum(y => y.yb_amt) });
                        decimal jeHj = _guidanceInvoiceCkbgd.First().yb_amt;
                        // N2 adds group separators and two decimals, e.g. 1234.5 becomes
                        // "1,234.50" in cultures that use those separators.
                        string jeText = jeHj == 0 ? "金额：" : "金额：" + (jeHj).ToString("N2");
                        string WzckdText = string.IsNullOrEmpty(data.First().note) ? "" : "报关单："+data.First().note;
                        // 报关单备注2
                        string note1Text = string.IsNullOrEmpty(data.First().note1) ? "" : data.First().note1 + " ";
                        ckbgdListShow.NoteText1 = string.IsNullOrEmpty(data.First().note1) ? "" : data.First().note1;
                        if ((bgdbzText + jeText + wbText) != "")
                        {
                            // Joins currency, rate and amount in that order with $ separators and
                            // a trailing space.
                            bgdbzText = bgdbzText + "$" + wbText + "$" + jeText + " ";
                        }
                        else
                        {
                            bgdbzText = "";
                        }

                        //发票备注
                        string cpText = string.Empty;
                        if (!string.IsNullOrEmpty(data.First().cf_no))
                        {
                            // The bracketed number is the count SelectCfNoCount returns for the
                            // customs and domestic-sale numbers joined together, with "Y".
                            cpText = "[第" + operation.SelectCfNoCount(data.First().bgd_no + data.First().nx_no, "Y") + "差票" + data.First().cf_no + "]";
                        }

                        if (!string.IsNullOrEmpty(data.First().bgd_no))
                        {
                            // Notes begin with the customs number when there is one; otherwise
                            // they begin with the domestic-sale number and leave out the currency,
                            // rate and amount part.
                            ckbgdListShow.NoteText = "报关单号："+data.First().bgd_no + cpText + " " + bgdbzText + note1Text + WzckdText;
                        }
                        else
                        {
                            ckbgdListShow.NoteText = "内销单号："+data.First().nx_no + cpText + " " + note1Text + data.First().note;
                        }


                        // Dispatcher.Invoke blocks this task until the export finishes on the UI
                        // thread, so invoices are written one at a time in group order.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ExportInvoiceFile(data, ckbgdListShow);
                        }));

                    }
                }
                else
                {
                    Entities.ReturnInfo returnInfo = new Entities.ReturnInfo();
                    returnInfo.RetCode = Entities.ReturnCode.NoData.GetHashCode();
                    returnInfo.RetMsg = Entities.InvoiceEntities.MessageInfo.NoData.GetDescription();
                    ReturnInfoDeal(returnInfo);
                }


            });
            // Start queues the task on the thread pool.
            taskExportExcel.Start();
        }
    }
}
