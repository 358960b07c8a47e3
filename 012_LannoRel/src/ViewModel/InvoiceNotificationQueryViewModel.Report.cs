/*
 * Exports invoice notices to Excel, one workbook per notice. CreateReport picks the selected
 * notices from one of two selection dictionaries. It loads their detail rows and buyer records in
 * one batch each, then calls the per-notice builder. The builder fills two report datasets and six
 * parameters, renders the local report and exports it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ETRIMP_Common;
using ElraDor.Helper;
using SeldaLix;
using Microsoft.Reporting.WinForms;
using CylaVio;
using System.Windows;
using MahApps.Metro.Controls;
using Entities;
using Entities.WM.RiskControlEntities;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        #region
        /// <summary>
        /// 生成报表，返回是否成功
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns></returns>
        private bool CreateReport(string type)
        {
            // Only checked for null, so the caller sees just a bool and not the export result.
            string message = null;
            bool isSuccessful = true;
            try
            {
                List<kp_tzd> tzdlistTemp;
                // With "Wm" the values are cast to kp_tzd; the other selection dictionary already
                // holds kp_tzd values.
                if (this.SelectTag.ToString() == "Wm") //物贸系统
                {
                    tzdlistTemp = SelectedDC.Values.Select(o => (kp_tzd)o).ToList();
                }
                else
                {
                    tzdlistTemp = SelectedyscDC.Values.ToList();
                }

                //主键集合
                var tzdidlistTemp = tzdlistTemp.Select(o => o.kp_tzd_no).ToList();


                // Notice numbers serve as the keys for both batch queries, so each child table is
                // read once rather than once per notice.
                var tzdList = tzdlistTemp.Select(o => o.kp_tzd_no).ToList();

                //根据主键集合，批量查询下属所有集合
                var tzdglxxList = _bizDataLogic.QueryDataByWhereIn<kp_tzd_glxx>("Wm", "kp_tzd_no", tzdList);
                var ghsList = _bizDataLogic.QueryGhsDataByTzdIdList<ghs>(tzdList);
                //遍历通知单
                foreach (kp_tzd item in tzdlistTemp)
                {
                    // Each notice gets its own workbook; the loop stops at the first null result
                    // and skips the remaining notices.
                    message = CreateNotifitionQueryReportFaceToFace(type, item, tzdglxxList, ghsList);
                    if (message == null)
                    {
                        isSuccessful = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from a query or export turns into false with no message kept.
                isSuccessful = false;
            }
            return isSuccessful;
        }
        private string CreateNotifitionQueryReportFaceToFace(string type, kp_tzd item, IList<kp_tzd_glxx> tzdglxxList, IList<ghs> ghsList)
        {

            // ParmList and _DataSetNameList are matched by position, so DataSet1 is the
            // single-notice header list and DataSet2 its detail rows; reordering either list swaps
            // the report's data.
            List<object> ParmList = new List<object>();
            List<string> _DataSetNameList = new List<string>();
            List<kp_tzd> bt = new List<kp_tzd>();
            bt.Add(item);

            ParmList.Add(bt);

            List<kp_tzd_glxx> glxxList = tzdglxxList.Where(o => o.kp_tzd_no == item.kp_tzd_no).ToList();
            ParmList.Add(glxxList);
            _DataSetNameList.Add("DataSet1");
            _DataSetNameList.Add("DataSet2");

            //销购方信息
            ghs ghs4 = ghsList.Where(o => o.gfid == item.gfnsrdj_no).FirstOrDefault();
            string zcdzlxdh = "";
            string khhzh = "";
            string reportType = "";
            string jsReportType = "";
            // Without a matching buyer, address/phone, bank/account and tax number stay empty
            // strings.
            if (ghs4 != null)
            {
                // The first phone field is preferred and the second is the fallback; if both are
                // empty, the address is dropped as well.
                if (!String.IsNullOrEmpty(ghs4.lxdh))
                {
                    zcdzlxdh = ghs4.zcdz + "," + ghs4.lxdh;
                }
                else if (!String.IsNullOrEmpty(ghs4.frlxfs))
                {
                    zcdzlxdh = ghs4.zcdz + "," + ghs4.frlxfs;
                }
                khhzh = ghs4.khh + "," + ghs4.acc_no;
            }

            //基础参数
            ReportParameter paramb = new ReportParameter("wspz_amount", ChineseNum.GetUpperMoney(Double.Parse(glxxList.Sum(o=>o.wspz_amount).ToString())));

            ReportParameter params2 = new ReportParameter("GFZCDZLXDH", zcdzlxdh);
            ReportParameter params3 = new ReportParameter("GFKHHZH", khhzh);
            ReportParameter params6 = new ReportParameter("Remark", item.note);
            ReportParameter params5 = new ReportParameter("GFNSRSBH", ghs4 != null ? ghs4.nsrdj_no : "");
            // Due date is today plus the configured deadline days, so a value of 15 prints the
            // date 15 days ahead.
            ReportParameter params7 = new ReportParameter("YQHXRQ", (DateTime.Now.AddDays(ETRIMP_Common.GlobalSystemParam.KpRevortDeadLine).ToString("yyyy-MM-dd")));
            ReportParameter[] param = new ReportParameter[] { paramb, params2, params3, params6, params5, params7 };


            // The current version type is passed as reportType to GetReportObj.
            reportType = ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString();

            LocalReport rpt = _noticeReportHelper.GetReportObj("通知单查询明细内容", ParmList, _DataSetNameList, param, reportType);

            // The file name is type, notice number and a fixed suffix, so type "A" and notice
            // "T001" give "A_T001_异地协查通知单".
            string result = _noticeReportHelper.ToExcel(rpt, type + "_" + item.kp_tzd_no + "_异地协查通知单", "A4");

            return result;
        }
        #endregion
    }
}
