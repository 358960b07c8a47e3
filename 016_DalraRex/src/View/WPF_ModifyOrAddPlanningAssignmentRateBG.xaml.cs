using System.Windows;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The window its callers open with ModifyOrAddPlanningAssignmentRateBGVM as its DataContext.
    /// </summary>
    public partial class WPF_ModifyOrAddPlanningAssignmentRateBG : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_ModifyOrAddPlanningAssignmentRateBG()
        {
            InitializeComponent();
            DataContext = new ModifyOrAddPlanningAssignmentRateBGVM();
        }

        /// <summary>
        /// Shown state of the save buttons, set by the opener.
        /// </summary>
        public Visibility ButtonVisibility { get; set; }

        /// <summary>
        /// Whether the window adds or modifies a record, set by the opener.
        /// </summary>
        public ElraDor.ResourceDic.Windows.WinModificationState ModificationState { get; set; }
    }
}
