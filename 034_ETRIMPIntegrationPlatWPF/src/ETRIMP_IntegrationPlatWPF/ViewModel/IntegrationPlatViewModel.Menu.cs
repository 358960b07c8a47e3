// What the main view model's menu piece (IntegrationPlatViewModel.OpenWebPages) uses and no file declares,
// written from its uses.
using System.Collections.Generic;
using System.Windows;
using ElraDor.Model;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        /// <summary>
        /// The inspection rows collected for the summary; the menu clears them before it goes back to it.
        /// </summary>
        private readonly List<object> QuarantineData = new List<object>();

        /// <summary>
        /// The export page of the enterprise type just chosen (GlobalSystemParam.TheEnterpriseExportType),
        /// as the quick declaration picks it.
        /// </summary>
        private void OpenEnterpriseExport()
        {
            FileDelareSet();
        }

        /// <summary>Back to the summary: the main page of the current enterprise type.</summary>
        private void OpenSummary()
        {
            Mainstate = MainState.Default;
            FileDelareSet();
        }

        /// <summary>The option the menu reads before a module opens.</summary>
        private static class OptionXmlHelper
        {
            /// <summary>true when the option file holds the node.</summary>
            internal static bool LoadOption(OptionXmlCommon option, string parentNode, string nodeName)
            {
                return !option.IsNodeNotExist(parentNode, nodeName);
            }
        }

        /// <summary>The module windows the menu opens beside the main window.</summary>
        private static class ViewModel
        {
            internal static void ArtifactWindow(Window window)
            {
                window.Show();
            }
        }
    }
}
