using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the custom remark window (WPF_ZdkpCustomRemarkViewModel is its DataContext).
    /// </summary>
    public partial class WPF_ZdkpCustomRemark : MetroWindow
    {
        public WPF_ZdkpCustomRemark()
        {
            InitializeComponent();
        }
    }
}
