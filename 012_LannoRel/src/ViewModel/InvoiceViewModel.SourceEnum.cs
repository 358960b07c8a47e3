/*
 * Declares the invoice-source enumeration, nested privately in the invoice view model so it is
 * visible only inside that partial class.
 */
using ElraDor.Helper;
using CylaVio;
using Entities.InvoiceEntities;
using Entities;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Model;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace LannoRel.ViewModel
{
    public partial class InvoiceViewModel : ObservableObject
    {
        #region 枚举：发票来源
        /// <summary>
        /// 发票来源
        /// </summary>
        private enum Sourse
        {
            /// <summary>
            /// Each member has an explicit integer from 0 to 5, so reordering the members does not
            /// change their values.
            /// </summary>
            ZZSFP = 0,
            JHFPD = 1,
            XFSP = 2,
            JKSD = 3,
            CKFP = 4,
            ZDKP = 5
        }
        #endregion
    }
}
