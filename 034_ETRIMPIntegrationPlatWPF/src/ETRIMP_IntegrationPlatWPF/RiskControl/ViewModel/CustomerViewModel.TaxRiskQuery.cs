/*
 * Builds the tax-risk table for the currently selected enterprises and commodities and reports
 * progress in lower-right popup windows. QueryData first turns the selected JB and CO keys into
 * update SQL strings through _bizLogic and sends each one with its matching data list. It then
 * fills DeclarationsCollection with one VModel.Customer per distinct cmcode. WaitImg is false
 * while the work runs and is set back to true on success or when the WCF endpoint cannot be
 * reached. ChangeQYVIS flips QYVIS between Hidden and Visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Entities;
using Entities.WM.RiskControlEntities;
using ElraDor;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DradaZo;
using System.Windows.Input;
using System.Data;
using DDIT.OnlineDeclare;
using System.Windows.Forms;
using LiveCharts.Wpf;
using System.Xml.Serialization;
using CylaVio;
using ETRIMP_ControlLibrary;
using System.ServiceModel;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
   public partial class CustomerViewModel:RCBaseViewModel
    {
        private void QueryData()
        {
            // With nothing selected, a Busy popup is shown and the method returns before WaitImg
            // changes or the collection is cleared, so the previous results stay on screen.
            if(SelectedDC.Count==0)
            {
                LowerRightMsgViewModel _LowerRightMsgViewModel = new LowerRightMsgViewModel();
                _LowerRightMsgViewModel.Title = "请求失败";
                _LowerRightMsgViewModel.ExplainText = "请选中对应的企业" ;
                _LowerRightMsgViewModel.ShowState = ShowState.Busy;
                _LowerRightMsgViewModel.IsEnableClick = false;
                WinLowerRightMsg _WPFLowerRightMsg = new WinLowerRightMsg(true);
                _WPFLowerRightMsg.DataContext = _LowerRightMsgViewModel;
                _WPFLowerRightMsg.Show();
               
                return;
            }
            WaitImg = false;  //数据请求显示
            LowerRightMsgViewModel _LowerRightMsgViewModel1 = new LowerRightMsgViewModel();
            _LowerRightMsgViewModel1.Title = "加载数据";
            // The selection count is appended to the text, so with 3 selected the message ends in
            // "请稍等3个企业".
            _LowerRightMsgViewModel1.ExplainText = "正在请求数据，请稍等" + SelectedDC.Count()+"个企业";
            _LowerRightMsgViewModel1.ShowState = ShowState.Waiting;
            _LowerRightMsgViewModel1.IsEnableClick = false;
            WinLowerRightMsg _WPFLowerRightMsg1 = new WinLowerRightMsg(true);
            _WPFLowerRightMsg1.DataContext = _LowerRightMsgViewModel1;
            _WPFLowerRightMsg1.Show();
            // The collection is emptied first so that the cmcode lookups in the loops below only
            // find rows built in this run.
            DeclarationsCollection.Clear();

            List<string> CMList = new List<string>();
            foreach (Entities.WM.RiskControlEntities.ghs_cpxx _ghs_cpxx in SelectedDC.Select(o => o.Value).ToList())
            {
                CMList.Add(_ghs_cpxx.cmcode);
            }
            foreach (Entities.WM.RiskControlEntities.gou_ghs_cpxx _ghs_cpxx in SelectedDCGOU.Select(o => o.Key).ToList())
            {
                CMList.Add(_ghs_cpxx.cmcode);
            }

            // JB statements are added before CO statements, and the update loop relies on this
            // order to pair each statement with the data entry at the same index.
            List<string> BuyFXSqlList = new List<string>();
            foreach (var a in SelectedDCJB.Select(o => o.Key).ToList())
            {
                BuyFXSqlList.Add(_bizLogic.GetUpdateRiskQyInfoSql("RiskManage_BuyQy", a));
            }
            foreach (var a in SelectedDCCO.Select(o => o.Key).ToList())
            {
                BuyFXSqlList.Add(_bizLogic.GetUpdateRiskQyInfoSql("RiskManage_CommercialQy", a));
            }
            // Built in the same JB-then-CO order as the list above, with the cmcode tables instead
            // of the enterprise tables.
            List<string> SaleFXSqlList = new List<string>();
            foreach (var a in SelectedDCJB.Select(o => o.Key).ToList())
            {
                SaleFXSqlList.Add(_bizLogic.GetUpdateRiskCmcodeInfoSql("RiskManage_BuyCmcode", a));
            }
            foreach (var a in SelectedDCCO.Select(o => o.Key).ToList())
            {
                SaleFXSqlList.Add(_bizLogic.GetUpdateRiskCmcodeInfoSql("RiskManage_CommercialCmcode", a));
            }

            #region//风险模型数据准备

            try
            {
               // Statement i is sent with SelectedQY16XYsList[i], so that list needs at least as
               // many entries as there are JB and CO keys combined. A shorter list throws inside
               // the try, is only logged by the general catch, and every later update is skipped.
               for(int i=0;i<BuyFXSqlList.Count;i++)
                {
                    _bizLogic.UpdateSql(BuyFXSqlList[i], SelectedQY16XYsList[i]);
                }

                //商品不需要风险归集，当作总风险计算的百分母，所以只用更新编码
                for (int i = 0; i < SaleFXSqlList.Count; i++)
                {
                    _bizLogic.UpdateSql(SaleFXSqlList[i], SelectedCM16XYsList[i]);
                }
            }
            catch (System.ServiceModel.EndpointNotFoundException ex)
            {
                // An unreachable WCF endpoint shows a Failure popup, restores WaitImg and returns
                // without building any rows.
                LowerRightMsgViewModel _LowerRightMsgViewModel2 = new LowerRightMsgViewModel();
                _LowerRightMsgViewModel2.Title = "加载失败";
                _LowerRightMsgViewModel2.ExplainText = "WCF服务连接失败" + ex.Message;
                _LowerRightMsgViewModel2.ShowState = ShowState.Failure;
                _LowerRightMsgViewModel2.IsEnableClick = false;
                WinLowerRightMsg _WPFLowerRightMsg2 = new WinLowerRightMsg(true);
                _WPFLowerRightMsg2.DataContext = _LowerRightMsgViewModel2;
                _WPFLowerRightMsg2.Show();

                WaitImg = true;
                return;
            }
            catch (Exception ex)
            {
                // Any other error is only logged, and execution goes on to build the table from
                // the lists that are already loaded.
                EntityData.Common.SaveExceptionMessage("风险评估plat风险归集错误", ex.Message + ex.StackTrace);
            }

            #endregion

            // The three passes run in the order QY, JB, CO, and each pass skips a cmcode that is
            // already present. An enterprise that appears in more than one selection therefore
            // keeps the row from the earliest pass.
            for (int i = 0; i < SelectedQYStrings.Count; i++)
            {
                VModel.Customer _CustomerBP;
                _CustomerBP = DeclarationsCollection.FirstOrDefault(o => o.cmcode == SelectedQYStrings[i].Key.cmcode);
                if (_CustomerBP != null) { continue; }
                _CustomerBP = new VModel.Customer();
                _CustomerBP.SetTemplateDisplayAndNotCalc(SelectedQYStrings[i].Key);
                // All three data sets are applied before TaxRiskAfterHandle runs, so the
                // post-processing sees the complete values.
                _CustomerBP.SetDataValue(SelectedQY13DXsList[i]);
                _CustomerBP.SetDataValue(SelectedQY16XYsList[i]);
                _CustomerBP.SetDataValue(SelectedQY18DZsList[i]);
                _CustomerBP.TaxRiskAfterHandle();
                DeclarationsCollection.Add(_CustomerBP);
            }

            for (int i = 0; i < SelectedDCJBStrings.Count; i++)
            {
                VModel.Customer _CustomerBP;
                _CustomerBP = DeclarationsCollection.FirstOrDefault(o => o.cmcode == SelectedDCJBStrings[i].Key.cmcode);
                if (_CustomerBP != null) { continue; }
                _CustomerBP = new VModel.Customer();
                _CustomerBP.SetTemplateDisplayAndNotCalc(SelectedDCJBStrings[i].Key);
                _CustomerBP.SetDataValue(SelectedCM16XYsList[i]);
                _CustomerBP.SetDataValue(SelectedCM17SBsList[i]);
                // JB rows take the CM data lists, and the pair's Value is passed to
                // CMTaxRiskAfterHandle for post-processing.
                _CustomerBP.CMTaxRiskAfterHandle(SelectedDCJBStrings[i].Value);
                DeclarationsCollection.Add(_CustomerBP);
            }
            for (int i = 0; i < SelectedDCCOStrings.Count; i++)
            {
                VModel.Customer _CustomerBP;
                _CustomerBP = DeclarationsCollection.FirstOrDefault(o => o.cmcode == SelectedDCCOStrings[i].Key.cmcode);
                if (_CustomerBP != null) { continue; }
                _CustomerBP = new VModel.Customer();
                _CustomerBP.SetTemplateDisplayAndNotCalc(SelectedDCCOStrings[i].Key);
                _CustomerBP.SetDataValue(SelectedCO16XYsList[i]);
                _CustomerBP.SetDataValue(SelectedCMCO17SBsList[i]);
                // CO rows take the CO data lists and are finished by OrgTaxRiskAfterHandle with
                // the pair's Value.
                _CustomerBP.OrgTaxRiskAfterHandle(SelectedDCCOStrings[i].Value);
                DeclarationsCollection.Add(_CustomerBP);
            }

            // The wait indicator is cleared only after all three passes have finished, and then
            // the Success popup is shown.
            WaitImg = true ;

            LowerRightMsgViewModel _LowerRightMsgViewModel3 = new LowerRightMsgViewModel();
            _LowerRightMsgViewModel3.Title = "加载完成";
            _LowerRightMsgViewModel3.ExplainText = "数据请求完成，点击查看";
            _LowerRightMsgViewModel3.ShowState = ShowState.Success;
            _LowerRightMsgViewModel3.IsEnableClick = false;
            WinLowerRightMsg _WPFLowerRightMsg3 = new WinLowerRightMsg(true);
            _WPFLowerRightMsg3.DataContext = _LowerRightMsgViewModel3;
            _WPFLowerRightMsg3.Show();
        }

        private void ChangeQYVIS()
        {
            // Only Hidden and Visible are swapped. Any other value, such as Collapsed, is left
            // unchanged.
            if(QYVIS==Visibility.Hidden)
            {
                QYVIS = Visibility.Visible;
            }
            else if (QYVIS == Visibility.Visible)
            {
                QYVIS = Visibility.Hidden;
            }
        }
    }
}
