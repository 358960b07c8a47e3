// Members the request/poll/download commands of the feedback read-in's version (WinYZQFKViewModel.CommandsAndTimer, .UpdateAndConfirm) use
// and that stand nowhere, written from their uses. Built with .CommandsAndTimer (it names .CommandsAndTimer's DataStatusChangedCommandExecute
// and CoStartupTimer_Elapsed).
namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        // the request/poll/download commands of the read-in's version (.CommandsAndTimer, .UpdateAndConfirm)
        private readonly YzqFeedbackRecordLogic LEGY8B6AE = new YzqFeedbackRecordLogic();
        private readonly ETRIMP_BusinessLogic.PlatformProcessing FkXD1XoGB = new ETRIMP_BusinessLogic.PlatformProcessing();
        private System.Timers.Timer statusTimer;
        /// <summary>poll interval of the status timer, seconds</summary>
        private int YNrdXmVVQr = 10;
        /// <summary>id of the stored request record</summary>
        private string requestRecordId = string.Empty;
        private string GP0djre1Hu = string.Empty;
        private string uA9doWYNy6 = string.Empty;
        private System.Windows.Window JUidgDxOO5;
        /// <summary>the download was abandoned</summary>
        private bool yTBdnZkr31;

        private string a5Pd2haNRY { get { return SbYm; } }

        private System.Timers.ElapsedEventHandler WHcmhM8ur { get { return CoStartupTimer_Elapsed; } }

        private bool RunDataStatusChanged()
        {
            return DataStatusChangedCommandExecute();
        }
    }
}
