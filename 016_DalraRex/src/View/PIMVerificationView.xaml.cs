namespace DalraRex
{
    /// <summary>
    /// The verification window that the feedback read-in (ReadInFeedBackViewModel.ReadInFiles) looks for among the open windows to own its confirm dialog.
    /// </summary>
    public partial class PIMVerificationView : MahApps.Metro.Controls.MetroWindow
    {
        public PIMVerificationView()
        {
            InitializeComponent();
        }
    }
}
