// Members the request/poll/download commands of the feedback read-in's version (WinYZQFKViewModel.CommandsAndTimer, .UpdateAndConfirm) use
// and that stand nowhere, written from their uses. Built with .CommandsAndTimer (it names .CommandsAndTimer's DataStatusChangedCommandExecute
// and CoStartupTimer_Elapsed).
namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        // the request/poll/download commands of the read-in's version (.CommandsAndTimer, .UpdateAndConfirm)
        private readonly YzqFeedbackRecordLogic yzqFeedbackRecordLogic = new YzqFeedbackRecordLogic();
        private readonly ETRIMP_BusinessLogic.PlatformProcessing platformProcessing = new ETRIMP_BusinessLogic.PlatformProcessing();
        private System.Timers.Timer statusTimer;
        /// <summary>poll interval of the status timer, seconds</summary>
        private int statusPollSeconds = 10;
        /// <summary>id of the stored request record</summary>
        private string requestRecordId = string.Empty;
        private string feedbackInfo = string.Empty;
        private string feedbackStatus = string.Empty;
        private System.Windows.Window confirmWindow;
        /// <summary>the download was abandoned</summary>
        private bool downloadAbandoned;

        private string currentSbYm { get { return SbYm; } }

        private System.Timers.ElapsedEventHandler coStartupTimerElapsed { get { return CoStartupTimer_Elapsed; } }

        private bool RunDataStatusChanged()
        {
            return DataStatusChangedCommandExecute();
        }
    }
}
