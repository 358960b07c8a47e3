namespace ElraDor.WPFWindow
{
    /// <summary>
    /// 附件上传: the window AttachedInformationViewModel opens (and casts its DataContext to UpLoadFileViewModel);
    /// absent from the first commit, written as the plainest host of that view model, which it creates.
    /// </summary>
    public partial class WinUpLoad : MahApps.Metro.Controls.MetroWindow
    {
        public WinUpLoad()
        {
            InitializeComponent();
        }
    }
}
