/*
 * Gathers risk information for the entities selected in SelectedDC and builds the summary text for
 * the current menu. SearchRiskInfo turns the selected keys into a quoted list and uses MenuTag to
 * choose which product table to read, which product field to collect and whether supplier numbers
 * are collected. It then asks _bizLogic for risk records in pages of 100. Alarm statements built
 * from those records are sent in one call, and the count callbacks run before the summary text
 * reads the warning counters. Reset clears the filter fields used by the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using DradaZo;
using MahApps.Metro.Controls.Dialogs;
using Entities.WM.RiskControlEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 客户视图Model
    /// </summary>
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// Returns true only when the last page of a customer or product lookup comes back
        /// non-null. With nothing collected, or with an unmatched MenuTag, neither lookup runs and
        /// the result is false.
        /// </summary>
        private bool SearchRiskInfo()
        {
            bool blReturn = false;

            List<string> ddList = new List<string>();
            List<string> productList = new List<string>();
            List<RiskInfo> lstCustomerRisk = new List<RiskInfo>();
            List<RiskInfo> lstProductRisk = new List<RiskInfo>();

            string keys = "";
            string sql = "";

            // The two templates share the same supplier filter and differ only in the product
            // table they read from.
            string sql_cpxx = "select t1.* from di_organization_ghs_cpxx t1 where exists(select * from di_organization_ghs t2 where lxr like '%{0}%' and nsrdj_no like '%{1}%' and spzt like '{2}' and 1={3} and (org_code in('{4}') or dqbs='0') and t1.ghsbh=t2.ghsbh)";
            string sql_gou_cpxx = "select t1.* from di_organization_gou_ghs_cpxx t1 where exists(select * from di_organization_ghs t2 where lxr like '%{0}%' and nsrdj_no like '%{1}%' and spzt like '{2}' and 1={3} and (org_code in('{4}') or dqbs='0') and t1.ghsbh=t2.ghsbh)";

            #region 组装选中数据
            foreach (KeyValuePair<string, ParentClass> item in SelectedDC)
            {
                // Each key is wrapped in single quotes with inner quotes doubled, so keys A and
                // B'C become 'A','B''C' once the trailing comma is trimmed.
                keys = keys + "'" + item.Key.Replace("'", "''") + "',";
            }
            keys = keys.TrimEnd(',');
            #endregion

            #region 查询国际货商产品信息
            // The menu picks the product field collected: hsbm for 进口 and 出口, spmc for the customs
            // and foreign menus, and cmcode from the gou table for the rest. Only the last two
            // groups also collect supplier numbers, so 进口 and 出口 look up product risk alone.
            switch (MenuTag)
            {
                case "进口":
                case "出口":
                    sql = (string)this._bizLogic.UserDefineExecute(sql_cpxx, "QUERY_XML_NO", keys);
                    IList<ghs_cpxx> GHSInfoList = _bizLogic.QueryData<ghs_cpxx>(sql);
                    GHSInfoList.ToList().ForEach(item =>
                    {
                        if (item.hsbm != null && !"".Equals(item.hsbm))
                        {
                            productList.Add(item.hsbm);
                        }
                    });
                    break;
                case "进口报关":
                case "出口报关":
                case "外经":
                case "国际货商":
                    sql = (string)this._bizLogic.UserDefineExecute(sql_cpxx, "QUERY_XML_NO", keys);
                    IList<ghs_cpxx> lstcpxx = _bizLogic.QueryData<ghs_cpxx>(sql);
                    lstcpxx.ToList().ForEach(item =>
                    {
                        if (item.spmc != null && !"".Equals(item.spmc))
                        {
                            productList.Add(item.spmc);
                        }
                    });
                    foreach (KeyValuePair<string, ParentClass> kv in SelectedDC)
                    {
                        // Under these menus every value in SelectedDC must be a ghs; any other
                        // type makes this cast throw InvalidCastException.
                        ddList.Add(((ghs)kv.Value).ghsbh);
                    }
                    break;
                case "组织机构":
                case "客商系统":
                case "货物产品":
                case "企业信息":
                    sql = (string)this._bizLogic.UserDefineExecute(sql_gou_cpxx, "QUERY_XML_NO", keys);
                    IList<gou_ghs_cpxx> GouGhsInfoList = _bizLogic.QueryData<gou_ghs_cpxx>(sql);

                    Action<gou_ghs_cpxx> act = (item) =>
                    {
                        if (item.cmcode != null && !"".Equals(item.cmcode))
                        {
                            productList.Add(item.cmcode);
                        }
                    };
                    GouGhsInfoList.ToList().ForEach(act);

                    foreach (KeyValuePair<string, ParentClass> kv in SelectedDC)
                    {
                        // Under these menus every value must instead be a gou_ghs.
                        ddList.Add(((gou_ghs)kv.Value).ghsbh);
                    }
                    break;
                default:
                    break;
            }
            #endregion

            // Both counts are taken before paging, because the loops below remove items from both
            // lists.
            customerCount = ddList.Count;
            productCount = productList.Count;

            int pageSize = 100;

            #region 查询客户风险信息
            if (ddList.Count > 0)
            {
                // Pages are taken from the front and removed until at most 100 remain. For
                // example, 250 numbers give requests of 100, 100 and then 50. A null page is
                // skipped without stopping the loop.
                while (ddList.Count > pageSize)
                {
                    List<string> pageList = ddList.GetRange(0, pageSize);
                    List<RiskInfo> pageRisk = _bizLogic.GetRiskInfo(true, pageList);
                    if (pageRisk != null)
                    {
                        lstCustomerRisk.AddRange(pageRisk);
                    }
                    ddList.RemoveRange(0, pageSize);
                }
                // The remainder is always requested, and only its non-null result sets blReturn;
                // the earlier pages do not affect it.
                List<RiskInfo> restRisk = _bizLogic.GetRiskInfo(true, ddList);
                if (restRisk != null)
                {
                    lstCustomerRisk.AddRange(restRisk);
                    blReturn = true;
                }
            }
            #endregion

            #region 查询产品风险信息
            if (productList.Count > 0)
            {
                while (productList.Count > pageSize)
                {
                    List<string> pageList = productList.GetRange(0, pageSize);
                    List<RiskInfo> pageRisk = _bizLogic.GetRiskInfo(false, pageList);
                    if (pageRisk != null)
                    {
                        lstProductRisk.AddRange(pageRisk);
                    }
                    productList.RemoveRange(0, pageSize);
                }
                List<RiskInfo> restRisk = _bizLogic.GetRiskInfo(false, productList);
                if (restRisk != null)
                {
                    lstProductRisk.AddRange(restRisk);
                    blReturn = true;
                }
            }
            #endregion

            #region 预警信息
            List<string> alarmSqlList = new List<string>();

            if (lstCustomerRisk.Count > 0)
            {
                // AddCustomerAlarm gets true only for the menus that collected ghs numbers above.
                // Product alarms get true only for the gou menus instead.
                if (MenuTag == "进口报关" || MenuTag == "出口报关" || MenuTag == "外经" || MenuTag == "国际货商")
                {
                    lstCustomerRisk.ForEach(item => AddCustomerAlarm(alarmSqlList, item, true));
                }
                else
                {
                    lstCustomerRisk.ForEach(item => AddCustomerAlarm(alarmSqlList, item, false));
                }
                // The count callbacks run after the alarm statements are built, and the summary
                // text below reads the warning counters.
                lstCustomerRisk.ForEach(CountCustomerAlarm);
            }

            if (lstProductRisk.Count > 0)
            {
                if (MenuTag == "组织机构" || MenuTag == "客商系统" || MenuTag == "货物产品" || MenuTag == "企业信息")
                {
                    lstProductRisk.ForEach(item => AddProductAlarm(alarmSqlList, item, true));
                }
                else
                {
                    lstProductRisk.ForEach(item => AddProductAlarm(alarmSqlList, item, false));
                }
                lstProductRisk.ForEach(CountProductAlarm);
            }

            // Alarm statements from both lists go to the back end in a single call, which is made
            // even when the list is empty.
            _bizLogic.UserDefineExecute(alarmSqlList);
            #endregion

            // The summary text is chosen per menu. 进口 and 出口 report products only, since no
            // customers were collected for them. Any unmatched tag leaves statisticsText as it
            // was.
            switch (MenuTag)
            {
                case "进口":
                case "出口":
                case "外经":
                case "国际货商":
                case "货物产品":
                case "企业信息":
                    statisticsText = string.Format("共涉及产品【<font color='blue'><b>{0}</b></font>】个，涉及预警产品【<font color='blue'><b>{1}</b></font>】个，需重点关注",
                        productCount, warningProductCount);
                    break;
                case "进口报关":
                case "出口报关":
                    statisticsText = string.Format("共【<font color='blue'><b>{0}/{1}/{2}/{3}</b></font>】【客户机构|国际货商|国际货商产品|企业国际货商产品】，需重点关注",
                        customerCount, warningCustomerCount, productCount, warningProductCount);
                    break;
                case "组织机构":
                case "客商系统":
                    statisticsText = string.Format("共【<font color='blue'><b>{0}/{1}/{2}/{3}</b></font>】【客户机构|预警客户|产品|预警产品】，需重点关注",
                        customerCount, warningCustomerCount, productCount, warningProductCount);
                    break;
                default:
                    break;
            }

            return blReturn;
        }

        protected override void Reset()
        {
            this.Name = "";
            this.Lxr = "";
            this.Nsrdj_no = "";
            // Spzt is reset to null rather than to an empty string like the other fields.
            this.Spzt = null;
            this.Xydj = "";
            this.Shxy_no = "";
        }
    }
}
