/*
 * Builds per-supplier notice workbooks and queues one email per supplier. MenuTag picks the
 * invoice kind and the selection dictionary that supplies the records. `_bizLogic` fetches the
 * detail lines, contracts, supplier rows and mail rows for those records in bulk. The records are
 * then grouped by `ghs_yx_id`. Each record becomes an Excel file in a folder named after its
 * supplier, the folder is zipped, and the zip is attached to a `SendEmailModel` added to the
 * caller's list, which the caller sends later.
 */
using System;
using System.Windows;
using System.Collections;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using CylaVio;
using System.Text;
using EvmeBex;
using Entities;
using System.IO;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.eMail;
using Entities.WM.RiskControlEntities;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {

        /// <summary>
        /// Builds one Excel notice per selected record, zips the notices per supplier and adds one
        /// email per supplier to list. Returns true only when no notice failed and the number of
        /// emails queued equals the number of supplier mail rows fetched. Any exception is logged, a message is appended
        /// to sb and false is returned.
        /// </summary>
        private bool CreateInvoiceNotice(string templatePath, List<SendEmailModel> list, StringBuilder sb)
        {
            // Starts true and is only ever cleared, so any failure in any group keeps it false
            // until the end.
            bool result = true;
            try
            {
                ReportHelper reportHelper = new ReportHelper();
                DeclarationDataLogic declarationDataLogic = new DeclarationDataLogic();
                // Stays null when MenuTag matches neither branch, which makes the final check
                // return false with nothing queued.
                IList<ghs_yx> ghsList = null;
                // The two tag pairs never overlap, so at most one of the two branches runs per
                // call.
                if (MenuTag.Equals("4") || MenuTag.Equals("41"))
                {
                    List<kp_tzd> tzdInfo = new List<kp_tzd>();
                    // Tag "4" reads SelectedyscDC directly, while "41" casts each SelectedDC value
                    // to kp_tzd. A value of another type throws InvalidCastException, which the
                    // catch turns into false.
                    if (MenuTag.Equals("4"))
                    {
                        foreach (kp_tzd data in SelectedyscDC.Values)
                        {
                            tzdInfo.Add(data);
                        }
                    }
                    else
                    {
                        foreach (ParentClass data in SelectedDC.Values)
                        {
                            tzdInfo.Add((kp_tzd)data);
                        }
                    }
                    string titleTemp = "销售发票";
                    // These id lists feed WHERE IN style queries, so all related rows are fetched
                    // once rather than per record.
                    List<string> tpzdIdVales = tzdInfo.Select(u => u.kp_tzd_id).ToList();
                    IList<kp_tzd_glxx> glxx = this._bizLogic.QueryDataByWhereIn<kp_tzd_glxx>("T_WM_KP_TZD_GLXX", "KP_TZD_ID", tpzdIdVales);
                    IList<ghs> ghsinfo = this._bizLogic.QueryGhsDataByTzdIdList<ghs>(tpzdIdVales);
                    List<string> tzdList = tzdInfo.Select(u => u.tzmbbh).ToList();
                    IList<gxht> gxhtInfos = this._bizLogic.QueryDataByWhereIn<gxht>("T_WM_GXHT", "tzmbbh", tzdList);
                    List<string> ghs_yx_id_values = tzdInfo.Select(u => u.ghs_yx_id).ToList();
                    ghsList = this._bizLogic.QueryYxDataList<ghs_yx>(ghs_yx_id_values);
                    // Grouping by ghs_yx_id sets how many mails go out. For example, five records
                    // with two distinct ids give two folders, two zips and two emails.
                    var groups = from n in tzdInfo
                                 group n by n.ghs_yx_id into g
                                 select new
                                 {
                                     g
                                 };
                    foreach (var g in groups)
                    {
                        // The supplier row is matched on nsrdj_no equal to the group's first
                        // ghs_dm. It may be null, which only leaves the address parameter empty
                        // below.
                        ghs ghsInfo = ghsinfo.Where(u => u.nsrdj_no == g.g.FirstOrDefault().ghs_dm).FirstOrDefault();
                        // First throws when no mail row has this ghs_bm. The catch then returns
                        // false, though emails from earlier groups remain in list.
                        ghs_yx ghsyxInfo = ghsList.Where(u => u.ghs_bm == g.g.FirstOrDefault().ghs_yx_id).First();
                        SendEmailModel inEmail = new SendEmailModel();
                        inEmail.EMailToAddress = new string[] { ghsyxInfo.yjdz };
                        inEmail.EMailToUserName = new string[] { ghsyxInfo.lxr };
                        inEmail.EMailTitle = titleTemp;
                        // The folder sits under templatePath and is named from the title and the
                        // first record's ghs_dm. An existing folder is reused as is.
                        string directory = Path.Combine(templatePath, titleTemp + "_" + g.g.FirstOrDefault().ghs_dm);
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }
                        foreach (kp_tzd detailData in g.g.ToList())
                        {
                            List<object> dataSource = new List<object> { };
                            List<string> dataSourceName = new List<string> { };
                            // Data sets and their names are added in the same order, so index 0
                            // pairs with KpTzd and index 1 with KpTzdGlxx.
                            dataSource.Add(new List<kp_tzd> { detailData });
                            List<kp_tzd_glxx> glxxList = glxx.Where(u => u.kp_tzd_id == detailData.kp_tzd_id).ToList();
                            dataSource.Add(glxxList);
                            dataSourceName.Add("KpTzd");
                            dataSourceName.Add("KpTzdGlxx");
                            string gmf_dz = string.Empty;
                            string gmf_khh = string.Empty;
                            // The address text is zcdz joined to lxdh, falling back to frlxfs,
                            // otherwise empty. For example, zcdz "A", empty lxdh and frlxfs "123"
                            // give "A/123".
                            if (ghsInfo != null)
                            {
                                if (!string.IsNullOrEmpty(ghsInfo.lxdh))
                                {
                                    gmf_dz = ghsInfo.zcdz + "/" + ghsInfo.lxdh;
                                }
                                else if (!string.IsNullOrEmpty(ghsInfo.frlxfs))
                                {
                                    gmf_dz = ghsInfo.zcdz + "/" + ghsInfo.frlxfs;
                                }
                            }
                            // Bank text comes from the contract with the same tzmbbh, as
                            // "khh_mc/acc_no", or stays empty when none matches.
                            gxht gxhtInfo = gxhtInfos.Where(u => u.tzmbbh == detailData.tzmbbh).FirstOrDefault();
                            if (gxhtInfo != null)
                            {
                                gmf_khh = gxhtInfo.khh_mc + "/" + gxhtInfo.acc_no;
                            }
                            // The total is the sum of gjmxhj over this record's lines, cast to
                            // double before conversion to upper-case money text. No lines sums to
                            // 0.
                            ReportParameter fpxxhj = new ReportParameter("fpxxhj", ChineseNum.GetUpperMoney((double)glxxList.Sum(u => u.gjmxhj)));
                            ReportParameter gmf_dzdh = new ReportParameter("gmf_dz", gmf_dz);
                            ReportParameter gmf_yhzh = new ReportParameter("gmf_khyh", gmf_khh);
                            ReportParameter gmf_dzdh1 = new ReportParameter("bz", detailData.note);
                            ReportParameter zzsnsrdj = new ReportParameter("zzsnsrdj", g.g.FirstOrDefault().ghs_dm);
                            // Due date is today plus KpRevortDeadLine days, written as four-digit
                            // year, 年, two-digit month and two-digit day.
                            ReportParameter date = new ReportParameter("date", DateTime.Now.AddDays((double)(GlobalSystemParam.KpRevortDeadLine)).ToString("yyyy'年'MM'月'dd"));
                            ReportParameter[] rptParams = { fpxxhj, gmf_dzdh, gmf_yhzh, gmf_dzdh1, zzsnsrdj, date };
                            // Report name, data sets, parameters and the current version type
                            // string are handed to ReportHelper to build the LocalReport.
                            LocalReport localReport = reportHelper.GetReportObj("InvoiceNoticeTemplateN", dataSource, dataSourceName, rptParams, GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                            // Each workbook is named from the record's kp_tzd_no plus a fixed
                            // suffix. A null return from ToExcel is treated as failure.
                            string result1 = reportHelper.ToExcel(localReport, directory + "\\" + detailData.kp_tzd_no + "存储通知单.xls", "");
                            if (result1 == null)
                            {
                                result = false;
                                // This break leaves only the record loop. The folder is still
                                // zipped and the email may still be queued, but result stays
                                // false.
                                break;
                            }
                        }
                        // The zip is written next to the folder, with the same name plus ".zip".
                        string attachments = directory + ".zip";
                        declarationDataLogic.ZipFile(directory, attachments, false);
                        // The only test of zipping success is that the zip file now exists.
                        if (File.Exists(attachments))
                        {
                            inEmail.EMailAttachments = new string[] { attachments };
                            list.Add(inEmail);
                        }
                        else
                        {
                            result = false;
                            // This break ends the group loop, so later suppliers get no email in
                            // this call.
                            break;
                        }
                    }
                }
                // Tags "500100003" and "500100000" produce incoming invoice confirmations built
                // from kp_hzd records.
                if (MenuTag.Equals("500100003") || MenuTag.Equals("500100000"))
                {
                    string titleTemp = "进项发票";
                    List<kp_hzd> tzdInfo = new List<kp_hzd>();
                    // Tag "500100003" reads SelectedYscHzdDC. Otherwise each SelectedDC value is
                    // cast to kp_hzd, as in the first branch.
                    if (MenuTag.Equals("500100003"))
                    {
                        foreach (kp_hzd data in SelectedYscHzdDC.Values)
                        {
                            tzdInfo.Add(data);
                        }
                    }
                    else
                    {
                        foreach (ParentClass data in SelectedDC.Values)
                        {
                            tzdInfo.Add((kp_hzd)data);
                        }
                    }
                    List<string> tpHzdIdVales = tzdInfo.Select(u => u.kp_hzd_id).ToList();
                    IList<kp_hzd_cpxx> glxx = this._bizLogic.QueryCpxxDataByHzdIdListSC<kp_hzd_cpxx>(tpHzdIdVales);
                    List<string> tzdList = tzdInfo.Select(u => u.tzmbbh).ToList();
                    IList<gou_gxht> gxhtInfos = this._bizLogic.QueryDataByWhereIn<gou_gxht>("T_WM_GOU_GXHT", "tzmbbh", tzdList);
                    List<string> ghs_yx_id_values = tzdInfo.Select(u => u.ghs_yx_id).ToList();
                    ghsList = this._bizLogic.QueryHzdYxDataList<ghs_yx>(ghs_yx_id_values);
                    // Supplier rows are fetched by the mail ids and matched below through
                    // ghsips_id, not through a tax number as in the first branch.
                    IList<gou_ghs> ghsinfo = this._bizLogic.QuerySCGhsDataByTzdIdList<gou_ghs>(ghs_yx_id_values);
                    var groups = from n in tzdInfo
                                 group n by n.ghs_yx_id into g
                                 select new
                                 {
                                     g
                                 };
                    foreach (var g in groups)
                    {
                        // Here both the mail row lookup and the folder name come from this
                        // supplier row, through its ghs_yx_id and nsrdj_no.
                        gou_ghs ghsInfo = ghsinfo.Where(u => u.ghsips_id == g.g.FirstOrDefault().ghs_yx_id).FirstOrDefault();
                        ghs_yx ghsyxInfo = ghsList.Where(u => u.ghs_bm == ghsInfo.ghs_yx_id).First();
                        SendEmailModel inEmail = new SendEmailModel();
                        inEmail.EMailToAddress = new string[] { ghsyxInfo.yjdz };
                        inEmail.EMailToUserName = new string[] { ghsyxInfo.lxr };
                        inEmail.EMailTitle = titleTemp;
                        string directory = Path.Combine(templatePath, titleTemp + "_" + ghsInfo.nsrdj_no);
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }
                        foreach (kp_hzd detailData in g.g.ToList())
                        {
                            List<object> dataSource = new List<object> { };
                            List<string> dataSourceName = new List<string> { };
                            gou_gxht gxhtInfo = gxhtInfos.Where(u => u.tzmbbh == detailData.tzmbbh).FirstOrDefault();
                            if (gxhtInfo != null)
                            {
                                // The bank text is written onto the selected record itself before
                                // it is added to the KpHzd data set.
                                detailData.khh = gxhtInfo.khh_mc + "/" + gxhtInfo.acc_no;
                            }
                            dataSource.Add(new List<kp_hzd> { detailData });
                            dataSource.Add(glxx.Where(u => u.kp_hzd_id == detailData.kp_hzd_id).ToList());
                            dataSourceName.Add("KpHzd");
                            dataSourceName.Add("KpHzdCpxx");
                            // Unlike the first branch, the amount is the record's own jshj rather
                            // than a sum over its lines, and it is the only parameter.
                            ReportParameter fpxxhj = new ReportParameter("fpxxhj", ChineseNum.GetUpperMoney((double)detailData.jshj));
                            ReportParameter[] rptParams = { fpxxhj };
                            // This uses the InvoiceConfirmation report with the same version type
                            // string.
                            LocalReport localReport = reportHelper.GetReportObj("InvoiceConfirmation", dataSource, dataSourceName, rptParams, GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                            string result1 = reportHelper.ToExcel(localReport, directory + "\\" + detailData.kp_hzd_no + "存储通知单.xls", "");
                            if (result1 == null)
                            {
                                result = false;
                                break;
                            }
                        }
                        string attachments = directory + ".zip";
                        declarationDataLogic.ZipFile(directory, attachments, false);
                        if (File.Exists(attachments))
                        {
                            inEmail.EMailAttachments = new string[] { attachments };
                            list.Add(inEmail);
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                }
                // ghsList is null only when neither branch ran.
                if (ghsList == null)
                {
                    return false;
                }
                else
                {
                    // One email is queued per group, so the counts match only if every fetched
                    // ghs_yx row produced a zip. For example, 3 mail rows and 2 zips gives false.
                    // A failed report clears result, which also makes the return value false.
                    if (result && ghsList.Count == list.Count)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is appended without a separator, so the caller decides how to show
                // sb.
                sb.Append("创建发票存储通知单时出错！");
                CommonFunctions.WriteExceptionLog(ex, "CreateInvoiceNotice");
                result = false;
            }
            // Reached only after the catch, so it always returns false here.
            return result;
        }
    }
}
