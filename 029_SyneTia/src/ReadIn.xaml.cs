namespace SyneTia
{
    /// <summary>
    /// 读入 (feedback read-in): the window the collection screen's ReadInZipData command opens, absent from the first
    /// commit; written as the plainest window. It is to host ReadInFeedBackViewModel, which is not yet compiling.
    /// </summary>
    public partial class ReadIn : MahApps.Metro.Controls.MetroWindow
    {
        public ReadIn()
        {
            InitializeComponent();
        }
    }
}
