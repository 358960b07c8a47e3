/*
 * Builds Excel files from RDLC report templates for the selected invoice notices (kp_tzd) and
 * summary notices (kp_hzd). PrintInvoiceReport gathers the selected notices and loads their linked
 * rows, suppliers and contracts in one batch query per table. It then calls GeneralInvoiceReport
 * once per notice, which filters those lists down to that notice and fills the data sources and
 * parameters. PrintSummaryInvoiceReport does the same work inline, reading from one of two
 * selection dictionaries. Both methods stop at the first report whose file path comes back null
 * and then return false.
 */
using DDIT.OnlineDeclare;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using CylaVio;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 发票风险通知 视图Model。
    /// </summary>
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 生成开票通知单报表。
        /// </summary>
        /// <param name="fillePath">报表文件路径前缀。</param>
        /// <param name="model">开票通知单数据。</param>
        /// <param name="gl">开票通知单关联信息。</param>
        /// <param name="ins1">供货商数据。</param>
        /// <param name="ins2">购销合同数据。</param>
        /// <returns></returns>
        private string GeneralInvoiceReport(string fillePath, kp_tzd model, IList<kp_tzd_glxx> gl, IList<ghs> ins1, IList<gxht> ins2)
        {
            // ds and dt are parallel lists: the data source at index i is bound under the name at
            // index i, so the Add calls must keep the same order.
            List<object> ds = new List<object>();
            List<string> dt = new List<string>();
            //对象集合的名称必须和rdlc文件中引入的数据集名称保持一致。
            ds.Add(new List<kp_tzd> { model });
            var d1 = gl.Where(it => it.kp_tzd_id == model.ID).ToList();
            ds.Add(d1);
            dt.Add("kp_tzd");
            dt.Add("kp_tzd_glxx");

            // If several suppliers share the taxpayer number, the first one wins; if none match,
            // ghsIn is null and the address, phone and p9 parameters stay empty.
            var ghsIn = ins1.Where(x => x.ghs_no == model.isc_taxpayer_number_erp).FirstOrDefault();

            //将供货商的地址从  注册地址 中转换出来。目前仅这样操作。
            string ghsAddressTel = String.Empty;
            string bankAccount = String.Empty;

            if (ghsIn != null)
            {
                // The contact phone lxdh is preferred and frlxfs is the fallback; if both are
                // empty, ghsAddressTel stays empty even when a supplier was found.
                if (!String.IsNullOrEmpty(ghsIn.lxdh))
                {
                    ghsAddressTel = ghsIn.zcdz + "  " + ghsIn.lxdh;//供货商的地址和电话。
                }
                else if (!String.IsNullOrEmpty(ghsIn.frlxfs))
                {
                    ghsAddressTel = ghsIn.zcdz + "  " + ghsIn.frlxfs;//供货商的地址和电话。--取供货商联系电话
                }
            }
            // The contract is matched by contract number, so only contracts that
            // PrintInvoiceReport loaded by htbh can match here.
            var gxhtIn = ins2.Where(x => x.htbh == model.htbh).FirstOrDefault();
            if (gxhtIn != null)
            {
                bankAccount = gxhtIn.khh_mc + "  " + gxhtIn.acc_no;//银行账号。
            }
            //开票通知单，大写。
            var sumSE = d1.Sum(x => x.kp_se);
            // The kp_se values of the linked rows are summed and turned into upper-case Chinese
            // money text. For example, rows of 100 and 250.5 give 350.5 as a double.
            ReportParameter p1 = new ReportParameter("prib5", ChineseNum.GetUpperMoney((double)sumSE));//开票通知单大写。
            ReportParameter p2 = new ReportParameter("mstp_addr", ghsAddressTel);//供货商信息集。
            ReportParameter p3 = new ReportParameter("mstp_ar", bankAccount);//银行账户信息。
            //加入备注到报表
            ReportParameter p4 = new ReportParameter("na8", model.note);
            //加入供货商统一社会信用代码
            ReportParameter p5 = new ReportParameter("p9", ghsIn == null ? String.Empty : ghsIn.nsrdj_no);
            //开票通知单生成后须在规定天数内给出反馈
            ReportParameter p6 = new ReportParameter("p10", DateTime.Now.AddDays(GlobalSystemParam.KpRevortDeadLine).ToString("yyyyMMdd"));

            // The order of parameters does not matter because each one is bound by name, but every
            // name must exist in KpTzdReport.rdlc.
            ReportParameter[] param = new ReportParameter[] { p1, p2, p3, p4, p5, p6 };
            LocalReport localReport = _reportHelper.GetReportObj(@"Report\KpTzdReport.rdlc", ds, dt, param, GlobalSystemParam.CurrentSBVersionType.ToString());
            // The output name is the prefix, an underscore, the notice number and a fixed suffix,
            // so prefix "r" with notice "K01" gives "r_K01履行通知单". The file is written with GBK
            // encoding.
            var filePath = _reportHelper.ToExcel(localReport, fillePath + "_" + model.kp_tzd_no + "履行通知单", "GBK");
            return filePath;
        }

        /// <summary>
        /// 打印选中的开票通知单报表。
        /// </summary>
        /// <param name="fillePath">报表文件路径前缀。</param>
        /// <returns></returns>
        private bool PrintInvoiceReport(string fillePath)
        {
            String fileName = String.Empty;
            bool retValue = true;
            try
            {
                var y = SelectedDC.Values.Cast<ParentClass>().ToList();
                List<string> tzdIds = new List<string>();
                List<string> tzdNos = new List<string>();
                foreach (var it in y)
                {
                    kp_tzd tzd = (kp_tzd)it;
                    tzdIds.Add(tzd.ID);
                    tzdNos.Add(tzd.htbh);
                }
                //通知单关联信息。
                var glxxs = _bizLogic.QueryDataByWhereIn<kp_tzd_glxx>(BaseTableName.kp_tzd_glxx, "kp_tzd_id", tzdIds);
                //供货商数据。
                var ghss = _bizLogic.QueryGhsDataByTzdIdList<ghs>(tzdIds);
                //通知单产品数据。
                var cpsSale = _bizLogic.QueryCpxxDataByHzdIdListSC<kp_hzd_cpxx>(tzdIds);
                // The contract lookup is keyed by the contract numbers collected above, which is
                // what GeneralInvoiceReport matches contracts on (model.htbh).
                var gxhts = _bizLogic.QueryDataByWhereIn<gxht>(BaseTableName.gxht, "htbh", tzdNos);

                // A null path stops the loop, so later notices get no report and the method
                // returns false.
                foreach (var item in y)
                {
                    fileName = GeneralInvoiceReport(fillePath, (kp_tzd)item, glxxs, ghss, gxhts);
                    if (fileName == null)
                    {
                        retValue = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex, "打印开票通知单出错。");
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// 打印选中的开票汇总单报表。
        /// </summary>
        /// <param name="fillePath">报表文件路径前缀。</param>
        /// <returns></returns>
        private bool PrintSummaryInvoiceReport(string fillePath)
        {
            Dictionary<String, ParentClass> dc = null;
            // Only the "YscHzd" menu reads from SelectedYscHzdDC; every other menu reads from
            // SelectedDC.
            if (MenuTag == "YscHzd")
            {
                dc = SelectedYscHzdDC;
            }
            else
            {
                dc = SelectedDC;
            }
            ReportHelper helper = new ReportHelper();
            bool retValue = true;
            List<string> hzdIds = new List<string>();
            List<string> gxNos = new List<string>();
            // Unlike the invoice path, this method has no try/catch, so a failed cast or query
            // here passes the exception to the caller.
            foreach (ParentClass it in dc.Values)
            {
                kp_hzd hzd = (kp_hzd)it;
                hzdIds.Add(hzd.ID);
                gxNos.Add(hzd.gx_no);
            }
            //汇总单产品数据。
            var cpxxs = _bizLogic.QueryCpxxDataByHzdIdListSC<kp_hzd_cpxx>(hzdIds);
            //购销合同数据。
            var gxhts = _bizLogic.QueryDataByWhereIn<gou_gxht>("gou_gxht", "gx_no", gxNos);

            foreach (ParentClass it in dc.Values)
            {
                kp_hzd hzd = (kp_hzd)it;
                List<object> ds = new List<object>();
                List<string> dt = new List<string>();
                var gxhtIn = gxhts.Where(x => x.gx_no == hzd.gx_no).FirstOrDefault();
                if (gxhtIn != null)
                {
                    // This writes onto the selected kp_hzd object itself, so the change stays in
                    // the selection dictionary. Without a matching contract, bank_account keeps
                    // whatever value it had before.
                    hzd.bank_account = gxhtIn.khh_mc + "  " + gxhtIn.acc_no;//银行账户信息。
                }
                ds.Add(new List<kp_hzd> { hzd });
                ds.Add(cpxxs.Where(x => x.kp_hzd_id == hzd.ID).ToList());
                dt.Add("kp_hzd");
                dt.Add("kp_hzd_cpxx");

                ReportParameter[] param = new ReportParameter[1];
                // The amount in words comes from the header amount kp_je, not from a sum of the
                // product rows.
                param[0] = new ReportParameter("prib5", ChineseNum.GetUpperMoney((double)hzd.kp_je));//金额大写。
                LocalReport localReport = helper.GetReportObj(@"Report\KpHzdReport.rdlc", ds, dt, param, GlobalSystemParam.CurrentSBVersionType.ToString());
                string filePath = helper.ToExcel(localReport, fillePath + "_" + hzd.kp_hzd_no + "履行通知单", "GBK");
                // A null path stops the loop early and returns false, the same rule the invoice
                // path follows.
                if (filePath == null)
                {
                    retValue = false;
                    break;
                }
            }
            return retValue;
        }
    }
}
