/*
 * Loads summary customer counts into WtdbStatisticsEntity, and moves the customers selected in
 * SelectedDC in by first notifying an external system and then running an insert. The insert runs
 * only after that notification reports success.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Data;
using System.Collections.Generic;
using Entities.WM.RiskControlEntities;
using Entities.WM;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using System.Text;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 客户基础资料
    /// </summary>
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// Counts are reset to zero first, so a null dataset, a dataset with no tables or a first
        /// table with no rows leaves all four counts at 0. Only the first row of the first table is
        /// read.
        /// </summary>
        public void GetWzfWtdbSumCount()
        {

            DataSet data = _bizLogic.GetWzfWtdbSumCount();//基础统计数据
            WtdbStatisticsEntity.PorCusCount = 0;
            WtdbStatisticsEntity.HplCusCount = 0;
            WtdbStatisticsEntity.CftCusCount = 0;
            WtdbStatisticsEntity.TotalCusCount = 0;
            if (data != null)
            {
                if (data.Tables.Count > 0)
                {
                    if (data.Tables[0].Rows.Count > 0)
                    {
                        // An empty value, including DBNull (whose ToString gives an empty string),
                        // becomes 0. Otherwise the text is parsed, so "12" becomes 12.
                        WtdbStatisticsEntity.PorCusCount = string.IsNullOrEmpty(data.Tables[0].Rows[0]["PorCusCount"].ToString()) ? 0 : Convert.ToInt32(data.Tables[0].Rows[0]["PorCusCount"].ToString());
                        WtdbStatisticsEntity.HplCusCount = string.IsNullOrEmpty(data.Tables[0].Rows[0]["HplCusCount"].ToString()) ? 0 : Convert.ToInt32(data.Tables[0].Rows[0]["HplCusCount"].ToString());
                        WtdbStatisticsEntity.CftCusCount = string.IsNullOrEmpty(data.Tables[0].Rows[0]["CftCusCount"].ToString()) ? 0 : Convert.ToInt32(data.Tables[0].Rows[0]["CftCusCount"].ToString());
                        WtdbStatisticsEntity.TotalCusCount = string.IsNullOrEmpty(data.Tables[0].Rows[0]["TotalCusCount"].ToString()) ? 0 : Convert.ToInt32(data.Tables[0].Rows[0]["TotalCusCount"].ToString());
                    }
                }
            }

        }
        /// <summary>
        /// 转入
        /// </summary>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool ZhuanZSGhs(out string errMsg)
        {
            errMsg = "";
            List<ghs> cusList = SelectedDC.Values.Cast<ghs>().ToList();//需要转入的客户 
            Dictionary<string, object> rel = _bizLogic.NoticeWebQyChange(cusList, ETRIMP_Common.CommonEnum.GhsOperateFlag.FromZr);//通知qy_system增加或更新公司
            // Success is judged only by the presence of a "State" key, not by its value. On
            // failure, the "Msg" entry is handed back through errMsg.
            if (!rel.ContainsKey("State"))
            {
                errMsg = rel["Msg"].ToString();
                return false;
            }

            StringBuilder strInsert = new StringBuilder();
            foreach (var c in SelectedDC)
            {
                // Each key is quoted, with embedded quotes doubled, so O'Neil becomes 'O''Neil',
                // and a comma follows it.
                strInsert.Append(string.Format("'{0}',", c.Key.Replace("'", "''")));
            }
            // Drops the trailing comma. This needs at least one selected customer.
            strInsert.Remove(strInsert.Length - 1, 1);

            List<string> strSqls = new List<string>();
            // The quoted list fills the template's {0} placeholder.
            strSqls.Add(string.Format(ETRIMP_Common.CommonSqls.GetInsertGhsFromZR, strInsert.ToString()));
            return _bizLogic.UserDefineExecute(strSqls);
        }
    }
}
