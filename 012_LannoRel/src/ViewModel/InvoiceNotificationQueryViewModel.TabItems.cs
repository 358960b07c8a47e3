/*
 * Nests a five-member tab enum inside the partial view model class.
 */
#region

using System.Management.Instrumentation;
using System.Windows.Threading;
using ElraDor.Helper;
using EvmeBex;
using System.Windows;
using Entities.WM.RiskControlEntities;
using ETRIMP_Invoice;

#endregion

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        #region 选项卡

        /// <summary>
        /// Members get default int values 0 to 4 in declaration order, so reordering them changes
        /// their values.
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
