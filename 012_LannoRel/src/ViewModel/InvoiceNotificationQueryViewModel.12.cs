#region

using System.Management.Instrumentation;
using System.Windows.Threading;
using ETRIMP_Common.Entities;
using ElraDor.Helper;
using EvmeBex;
using ETRIMP_Invoice.BizLogic;
using System.Linq.Dynamic;
using System.Windows;
using LannoRel.UI.Invoice.issue;
using LannoRel.UI.Invoice.notification;
using Entities.WM.RiskControlEntities;
using ETRIMP_Invoice;
using ETRIMP_BusinessLogic.ControllerLogic.InvoiceBaseDataMaintenanceMgmt;
using Entities.WM.SpecificInvoiceInterfaceEntities;
using ETRIMP_BusinessLogic.ControllerLogic.BasicInformationMgmtLogic;
using Entities.WM.InterfaceEntities;
using ETRIMP_BusinessLogic.ControllerLogic.InvoiceApplyMgmt;
using ETRIMP_ControlLibrary.Resources;

#endregion

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        #region 选项卡

        /// <summary>
        /// One member for each of the screen's five tabs. With no explicit values they number 0 to
        /// 4 in declaration order, so inserting or reordering members changes the number of every
        /// member after it, including any stored or compared number.
        /// </summary>
        public enum TabItems
        {
            KPTZSSC,
            KPTZSCX,
            KPTZSHZTX,
            KPTZSHZCX,
            GHSXX
        }
        #endregion
    }
}
