/*
 * Gives sbjzMonth and sbjzDay their starting values in a static constructor of this partial view
 * model.
 */
using ElraDor.WPFWindow;
using DetailEntities.SC ;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using DetailEntities;
using ETRIMP_Common;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Forms;
using Entities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        #region Settings
        /// <summary>
        /// Runs once, before the first instance or static member access, so every instance starts
        /// from these values.
        /// </summary>
        static ModifyOrAddSCExportViewModel()
        {
            sbjzMonth = "201806";
            sbjzDay = "";
        }

         #endregion
    }
}
