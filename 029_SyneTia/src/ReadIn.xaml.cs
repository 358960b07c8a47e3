namespace SyneTia
{
    /// <summary>
    /// 读入 (feedback read-in): the window the collection screen's ReadInZipData command opens, absent from the first
    /// commit; written as the plainest window. Its XAML creates ReadInFeedBackViewModel (the feedback read-in) as DataContext and binds its commands.
    /// </summary>
    public partial class ReadIn : MahApps.Metro.Controls.MetroWindow
    {
        public ReadIn()
        {
            InitializeComponent();
        }
    }
}
