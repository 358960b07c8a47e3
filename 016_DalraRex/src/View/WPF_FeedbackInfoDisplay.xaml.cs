namespace DalraRex
{
    /// <summary>
    /// The feedback detail window; its opener (ReadInFeedBackViewModel.ReadInFiles) sets FkSjfplCollectiopnVm as its DataContext.
    /// </summary>
    public partial class WPF_FeedbackInfoDisplay : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_FeedbackInfoDisplay()
        {
            InitializeComponent();
        }
    }
}
