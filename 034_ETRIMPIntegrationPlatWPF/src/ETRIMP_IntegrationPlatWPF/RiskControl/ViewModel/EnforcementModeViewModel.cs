/*
 * Declares a risk-control view model that takes all its behaviour from RCBaseViewModel; its
 * constructor, property and method regions are empty.
 */
using System.Windows.Forms;
using System.Windows.Controls;
using EvmeBex;
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFControl;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class EnforcementModeViewModel:RCBaseViewModel
    {
        #region 构造函数

        #endregion

        #region 属性

        #endregion

        #region 方法

       
        #endregion
    }
}
