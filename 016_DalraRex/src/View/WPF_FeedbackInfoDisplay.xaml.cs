namespace DalraRex
{
    /// <summary>
    /// The feedback detail window; its opener (ReadInFeedBackViewModel.10) sets FkSjfplCollectiopnVm as its DataContext.
    /// </summary>
    public partial class WPF_FeedbackInfoDisplay : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_FeedbackInfoDisplay()
        {
            InitializeComponent();
        }
    }
}
