// Names the main screen's modify opener (DetailCollectingViewModel.OpenModifyWindow) uses and that stand
// nowhere, written from its uses: the dialogs' edition setters (the declare mode, the dialogs' isDeclare / IsDeclare),
// the platform the WM dialogs are handed (the screen's PlatformProcessing), and its error report.
using System;
using ElraDor.WPFWindow;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel
    {
        /// <summary>平台信息: the platform processing the screen's constructor sets (SetPlatformProcessing)</summary>
        private ETRIMP_BusinessLogic.PlatformProcessing PlatformInfo
        {
            get { return _platformProcessing; }
        }

        /// <summary>the opener's failure, shown with the operation's name</summary>
        private static void ShowErrorMessage(Exception ex, string errorCode)
        {
            ETRIMP_MessageBoxWPF.ShowErrorMessage(ex, errorCode);
        }
    }

    public partial class AddUpdCmdyInfoViewModel
    {
        /// <summary>平台信息 the opener hands the WM dialog</summary>
        public ETRIMP_BusinessLogic.PlatformProcessing PlatformInfo { get; set; }
    }

    public partial class AddUpdCkshInfoViewModel
    {
        /// <summary>平台信息 the opener hands the WM dialog</summary>
        public ETRIMP_BusinessLogic.PlatformProcessing PlatformInfo { get; set; }
    }

    public partial class AddUpdBnshInfoViewModel
    {
        /// <summary>平台信息 the opener hands the WM dialog</summary>
        public ETRIMP_BusinessLogic.PlatformProcessing PlatformInfo { get; set; }
    }

    /// <summary>the dialogs' edition setters the opener calls: the declare mode, each dialog's isDeclare (IsDeclare), as the
    /// taxable-services opener sets it (TaxableServicesDialogCalls.BindParameter)</summary>
    internal static class ModifyWindowDialogCalls
    {
        internal static void AddUpdSCType(this AddUpdBaseVM dialog, bool isDeclare)
        {
            dialog.BindParameter(isDeclare);
        }

        internal static void AddUpdWMType(this AddUpdBaseVM dialog, bool isDeclare)
        {
            dialog.BindParameter(isDeclare);
        }
    }
}
