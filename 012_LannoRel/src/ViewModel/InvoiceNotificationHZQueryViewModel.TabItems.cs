/*
 * Adds the nested TabItems enum to the partial view model, assigning its five members consecutive
 * integer values from 0 through 4.
 */
#region Using directives

using ElraDor.Helper;

#endregion

namespace LannoRel.ViewModel
{

    /// <summary>
    /// 发票红字通知单查询
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        #region TabItem切换
        /// <summary>
        /// Explicit values keep each member's integer fixed even if members are reordered.
        /// </summary>
        public enum TabItems
        {
            KPTZSSC = 0,
            KPTZSCX = 1,
            KPTZSHZTX = 2,
            KPTZSHZCX = 3,
            GHSXX = 4
        }
        #endregion
    }
}
