/*
 * Supplies the detail data sets for the invoice view model and handles the save button. Saving
 * empties tzd_list, then runs US_AddedValueTaxInvoice on a background task, so the click returns
 * before saving ends and errors go to the log.
 */
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using CylaVio;
using Entities.WM.RiskControlEntities;
using DetailEntities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    public partial class AddedValueTaxInvoiceVM : AddUpdBaseVM
    {
        /// <summary>
        /// 控证明细数据For税自动计算费用
        /// </summary>
        /// <returns></returns>
        public List<tzd> GetKZMingXiDataSet(string ghs_id)
        {
            // Each call returns a new, empty list.
            return new List<tzd>();
        }

        public List<hzd> GetGhsKZMingXiDataSet(string ghs_id)
        {
            return new List<hzd>();
        }
        #region 按钮点击事件
        /// <summary>
        /// save按钮点击事件
        /// </summary>
        /// <param name="obj"></param>
        public void SaveClick(object obj)
        {
            // Replaced on the calling thread, before the background work starts.
            tzd_list = new ObservableCollection<kp_tzd_glxx>();
            System.Action action = () =>
            {
                try
                {
                    
                    US_AddedValueTaxInvoice();
                   
                }
                catch (Exception ex)
                {
                    // Nothing is rethrown, so a failed save is only written to the error log.
                    CommonFunctions.WriteExceptionLog(ex, GlobalValue.LOG_ERROR_PATH);
                }
                finally
                {
                    
                }
            };

            // Not awaited, so SaveClick returns at once.
            Task.Factory.StartNew(action);
        }
        #endregion
    }
}
