/*
 * Sets up a user control whose content is defined in its XAML; the code-behind only calls
 * InitializeComponent, which loads that markup and connects its named elements.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFControl;
using Entities.WM.RiskControlEntities;
using ElraDor.Helper;
using LannoRel.Model;
using Entities.PlatFormEntities;
using Newtonsoft.Json;
using SolriRix;
using Entities;
using 发票数据监控_发票关联 = Entities.WM.RiskControlEntities.kp_tzd_glxx;
using ETRIMP_ControlLibrary;
namespace LannoRel.View.UserControls
{
    /// <summary>
    /// InvoiceNotificationCreate.xaml 的交互逻辑
    /// </summary>
    public partial class InvoiceNotificationCreate : UserControl
    {
        public InvoiceNotificationCreate()
        {
            InitializeComponent();            
        }
    }
}
