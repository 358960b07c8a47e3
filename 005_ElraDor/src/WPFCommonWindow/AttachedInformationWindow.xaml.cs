namespace ElraDor.WPFCommonWindow
{
    /// <summary>
    /// 附列资料: the window 029's declaration screen opens (and casts its DataContext to AttachedInformationViewModel);
    /// absent from the first commit, written as the plainest host of that view model, which it creates.
    /// </summary>
    public partial class AttachedInformationWindow : MahApps.Metro.Controls.MetroWindow
    {
        public AttachedInformationWindow()
        {
            InitializeComponent();
        }
    }
}
