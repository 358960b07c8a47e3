using ElraDor.WPFWindow;
using DetailEntities.SC ;
using ObraRen.Model;
using TorvoNix;
using DetailEntities;
using ETRIMP_Common;
using System.Windows;
using ObraRen.View;
using ObraRen.Model.SC;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Forms;
using Entities;
using ObraRen.Helper;

namespace ObraRen.ViewModel
{
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        #region Settings
        /// <summary>
        /// Runs once before this type is first used, so every instance of this screen shares the
        /// month and day set here.
        /// </summary>
        static ModifyOrAddSCExportViewModel()
        {
            sbjzMonth = "201806";
            sbjzDay = "";
        }

         #endregion
    }
}
