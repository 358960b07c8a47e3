/*
 * Sets the view model's download-state display from whether a node exists in the customer
 * declaration options XML file, and closes a window passed as a plain object.
 */
using System.Windows;
using Entities;
using MiroMex;
using DetailEntities;
using ETRIMP_Common;
using Entities.YCSBEntities;
using ElraDor.Helper;
using ElraDor.Model;
using WelveLio;
using HtmlAgilityPack;
using System.Data.Common;
using EvmeBex;
using ETRIMP_BusinessLogic;

namespace TelriRix.ViewModel
{
    public partial class AICustomsAndInvoiceDownloadVM : ObservableObject
    {
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="win"></param>
        private void LoadDownloadState(Window win)
        {
            OptionXmlCommon option = new OptionXmlCommon();

            // When the check-result node is absent, the scsj element is shown and one decrypted
            // text goes into CheckBgd; otherwise it is collapsed and a different text is used.
            if (option.IsNodeNotExist(ConstantClasses.CustomerDeclarationOptionListXmlPath, ConstantClasses.NodeCheckResult))
            {
                scsjVisibility = System.Windows.Visibility.Visible;
                CheckBgd = Resources2.CryptoHelper.DecryptPayloadText(32116);
            }
            else
            {
                scsjVisibility = System.Windows.Visibility.Collapsed;
                CheckBgd = Resources2.CryptoHelper.DecryptPayloadText(32222);
            }

            // Runs after either branch, so IsFlyDownloadResult1 is always false afterwards.
            IsFlyDownloadResult1 = false;
        }

        /// <summary>
        /// The argument must be a Window: another type makes the cast throw InvalidCastException,
        /// and null throws NullReferenceException on Close.
        /// </summary>
        private static void OnCloseRequested(object win)
        {
            ((Window)win).Close();
        }
    }
}
