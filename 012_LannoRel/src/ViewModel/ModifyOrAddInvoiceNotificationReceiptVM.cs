using SeldaLix;
using System.Windows;
using System.Windows.Controls;
using LannoRel.Model;
using ElraDor.ResourceDic.Windows;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using System.Windows.Controls.Primitives;
using ElraDor.Helper;
using System.Windows.Threading;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 修改/新建发票通知单红字信息表的VM
    /// </summary>
    public class ModifyOrAddInvoiceNotificationReceiptVM : ObservableObject
    {
        /// <summary>
        /// 发票通知单id
        /// </summary>
        public string kp_tzd_id { get; set; }

        /// <summary>
        /// 发票通知单编号
        /// </summary>
        public string kptzs { get; set; }
    }
}
