/*
 * Builds one display model per invoice from the rows returned by bizLogic.GetDkfpData, grouping
 * rows whose bgd_no, nx_no and cf_no concatenate to the same key. Each model takes its header
 * fields from the group's first row, seller details from the first row of dtSysinf, and buyer
 * details from _khInfoColleciton. It also gets the group's line rows plus an appended total row
 * and a composed note. The models go into tempCollection, which is replaced on every call.
 */
using ETRIMP_Common;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Linq;


namespace LannoRel.ViewModel
{
public partial class DkfpDisplayDataViewModel : ElraDor.Helper.ObservableObject
{
	/// <summary>
	/// Buyer records matched against each group, first by fkdw_no and then by khname.
	/// </summary>
	private List<fkdw_fp> _khInfoColleciton = new List<fkdw_fp>();
	private void LoadAllInvoiceDisplayData()
	{
		this._guidanceInvoiceCkbgd = this.bizLogic.GetDkfpData();
		this.tempCollection = new List<GuidanceInvoiceCkbgdFpModel>();
		
		
		// Keys are plain concatenations, so rows with bgd_no "A1", nx_no "N2" and an empty cf_no
		// fall under "A1N2". Groups whose key is empty, with all three fields null or empty, are
		// skipped.
		foreach(var item in (from x in this._guidanceInvoiceCkbgd
                group x by x.bgd_no + x.nx_no + x.cf_no into x
                where !string.IsNullOrEmpty(x.Key)
                select x))
		{
			GuidanceInvoiceCkbgdFpModel model = new GuidanceInvoiceCkbgdFpModel();
   model.Selected = false;
			List<GuidanceInvoiceCkbgd> obList = item.ToList<GuidanceInvoiceCkbgd>();
			model.BgdNoShow = item.First<GuidanceInvoiceCkbgd>().bgd_no;
			model.NxdNoShow = item.First<GuidanceInvoiceCkbgd>().nx_no;
			model.CfNoShow = item.First<GuidanceInvoiceCkbgd>().cf_no;
			model.Fp_mwText = item.First<GuidanceInvoiceCkbgd>().fp_mw;
			model.KhNameShow = item.First<GuidanceInvoiceCkbgd>().khname;
			model.CheckFlagShow = (item.First<GuidanceInvoiceCkbgd>().flag == "4068") ? "是" : "";
			model.Fp_DwShow = item.First<GuidanceInvoiceCkbgd>().fp_dm;
			model.Fp_NoShow = item.First<GuidanceInvoiceCkbgd>().fp_no;
			model.KprqShow = item.First<GuidanceInvoiceCkbgd>().KprqText;
			model.JymShow = item.First<GuidanceInvoiceCkbgd>().jym;
			model.SkrShow = item.First<GuidanceInvoiceCkbgd>().skr;
			model.FhrShow = item.First<GuidanceInvoiceCkbgd>().fhr;
			model.KprShow = item.First<GuidanceInvoiceCkbgd>().kpr;
			if (item.First<GuidanceInvoiceCkbgd>().flag == "24686")
			{
				model.KprStatusShow = "正常";
			}
			else if (item.First<GuidanceInvoiceCkbgd>().flag == "66950")
			{
				model.KprStatusShow = "作废";
			}
			if (this.dtSysinf != null && this.dtSysinf.Rows.Count > 0)
			{
				model.Cpname = this.dtSysinf.Rows[0]["cpname"].ToString();
				model.Nsrdj_no = this.dtSysinf.Rows[0]["nsrdj_no"].ToString();
				// A non-empty bbnsrdjno replaces the nsrdj_no just assigned.
				if (!string.IsNullOrEmpty(this.dtSysinf.Rows[0]["bbnsrdjno"].ToString()))
				{
					model.Nsrdj_no = this.dtSysinf.Rows[0]["bbnsrdjno"].ToString();
				}
				model.AddressAndtel = this.dtSysinf.Rows[0]["address"].ToString() + "，" + this.dtSysinf.Rows[0]["cptel"].ToString();
				model.BankAndbank_no = this.dtSysinf.Rows[0]["banks"].ToString() + "，" + this.dtSysinf.Rows[0]["bank_no"].ToString();
			}
			else
			{
				model.Cpname = "";
				model.Nsrdj_no = "";
				model.AddressAndtel = "";
				model.BankAndbank_no = "";
			}
			// Buyer lookup falls back in three steps: a fkdw_no match, then a khname match, and
			// otherwise the group row's own nsrdj_no with blank address and bank. The third step
			// also runs when _khInfoColleciton is empty.
			IEnumerable<fkdw_fp> enumerable = from c in this._khInfoColleciton
				where c.fkdw_no == item.First<GuidanceInvoiceCkbgd>().fkdw_no
				select c;
			if (enumerable.Any<fkdw_fp>())
			{
				model.Gf_khname = item.First<GuidanceInvoiceCkbgd>().khname;
				model.Gf_nsrdj_no = enumerable.First<fkdw_fp>().nsrdj_no;
				model.Gf_addressAndtel = enumerable.First<fkdw_fp>().address + "，" + enumerable.First<fkdw_fp>().tel;
				model.Gf_bankAndbank_no = enumerable.First<fkdw_fp>().bank + "，" + enumerable.First<fkdw_fp>().bank_no;
			}
			else
			{
				enumerable = from f in this._khInfoColleciton
					where f.khname == item.First<GuidanceInvoiceCkbgd>().khname
					select f;
				if (enumerable.Any<fkdw_fp>())
				{
					model.Gf_khname = item.First<GuidanceInvoiceCkbgd>().khname;
					model.Gf_nsrdj_no = enumerable.First<fkdw_fp>().nsrdj_no;
					model.Gf_addressAndtel = enumerable.First<fkdw_fp>().address + "，" + enumerable.First<fkdw_fp>().tel;
					model.Gf_bankAndbank_no = enumerable.First<fkdw_fp>().bank + "，" + enumerable.First<fkdw_fp>().bank_no;
				}
				else
				{
					model.Gf_khname = item.First<GuidanceInvoiceCkbgd>().khname;
					model.Gf_nsrdj_no = item.First<GuidanceInvoiceCkbgd>().nsrdj_no;
					model.Gf_addressAndtel = "";
					model.Gf_bankAndbank_no = "";
				}
			}
			// The total row is built from sums taken before it is added to obList, so it is not
			// counted in its own total. Example: rmb_amt 100 and se 13 give a total of 113.
			GuidanceInvoiceCkbgd compute = new GuidanceInvoiceCkbgd
			{
				cmname = "合计",
				rmb_amt = obList.Sum((GuidanceInvoiceCkbgd g) => g.rmb_amt),
				se = obList.Sum((GuidanceInvoiceCkbgd g) => g.se),
				fd_qnt = "",
				yb_price = "",
				sl = ""
			};
			obList.Add(compute);
			model.GuidanceInvoiceList = obList;
			// A combined total of zero leaves both amount texts blank. Otherwise, 113 becomes
			// "113" and is also written out in Chinese upper-case money form.
			if (compute.rmb_amt + compute.se != 0)
			{
				model.JsheToLower = (compute.rmb_amt + compute.se).ToString();
				model.JshjToUpper = ChineseNum.GetUpperMoney(Convert.ToDouble(model.JsheToLower));
			}
			else
			{
				model.JsheToLower = "";
				model.JshjToUpper = "";
			}
			string ybText = ((item.First<GuidanceInvoiceCkbgd>().yb_bz != null) ? ("原币币种是" + item.First<GuidanceInvoiceCkbgd>().yb_bz.ToUpper()) : "原币币种是");
			string ybHlText = ((item.First<GuidanceInvoiceCkbgd>().yb_hl == 0) ? "原币汇率是" : ("原币汇率是" + item.First<GuidanceInvoiceCkbgd>().yb_hl));
			// The original-currency amount is summed over every row sharing bgd_no and nx_no,
			// across all cf_no values. For example, splits holding 50 and 70 give "120.00". The
			// item's own key is among the groups, so First finds a match.
			var temp = (from x in this._guidanceInvoiceCkbgd
					group x by x.bgd_no + "-" + x.nx_no into x
					where x.Key == item.First<GuidanceInvoiceCkbgd>().bgd_no + "-" + item.First<GuidanceInvoiceCkbgd>().nx_no
					select x).Select(delegate(IGrouping<string, GuidanceInvoiceCkbgd> x)
					{
						IGrouping<string, GuidanceInvoiceCkbgd> t = x;
						return new { yb_amt = t.Sum((GuidanceInvoiceCkbgd s) => s.yb_amt) };
					});
			decimal ybAmt = temp.First().yb_amt;
			string ybAmtText = ((ybAmt == 0) ? "原币金额是" : ("原币金额是" + ybAmt.ToString("0.00")));
			string bzText = (string.IsNullOrEmpty(item.First<GuidanceInvoiceCkbgd>().note) ? "" : ("备注是" + item.First<GuidanceInvoiceCkbgd>().note));
			string bznText1 = (string.IsNullOrEmpty(item.First<GuidanceInvoiceCkbgd>().note1) ? "" : ($"{item.First().note1};"));
			model.NoteText1 = ((!string.IsNullOrEmpty(item.First<GuidanceInvoiceCkbgd>().note1)) ? item.First<GuidanceInvoiceCkbgd>().note1 : "");
			if (ybText + ybAmtText + ybHlText != "")
			{
				ybText = ybText + "，" + ybHlText + "，" + ybAmtText + ";";
			}
			else
			{
				ybText = "";
			}
			string cfText = string.Empty;
			if (!string.IsNullOrEmpty(item.First<GuidanceInvoiceCkbgd>().cf_no))
			{
				// The count comes from bizLogic.SelectCfNoCount, called with the concatenated
				// bgd_no and nx_no and a fixed code. It is put into the split sentence only when
				// cf_no is set.
				cfText = $"第{this.bizLogic.SelectCfNoCount(item.First<GuidanceInvoiceCkbgd>().bgd_no + item.First<GuidanceInvoiceCkbgd>().nx_no, "24686").ToString()}次拆分为{item.First<GuidanceInvoiceCkbgd>().cf_no}发票";
			}
			if (!string.IsNullOrEmpty(item.First<GuidanceInvoiceCkbgd>().bgd_no))
			{
				// With a bgd_no, the note holds the currency, rate and amount text. Without a
				// bgd_no, the note starts from nx_no, leaves out that text and appends note raw,
				// without the remark prefix.
				model.NoteText = $"本地单号是{item.First<GuidanceInvoiceCkbgd>().bgd_no}" + cfText + ";" + ybText + bznText1 + bzText;
			}
			else
			{
				model.NoteText = $"内销单号是{item.First<GuidanceInvoiceCkbgd>().nx_no}" + cfText + ";" + bznText1 + item.First<GuidanceInvoiceCkbgd>().note;
			}
			tempCollection.Add(model);
		}
	}
}
}
