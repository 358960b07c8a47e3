// Code-behind of WinDoubtfulPointInfo (the window stood nowhere): the opener sets its DataContext.
using MahApps.Metro.Controls;

namespace ZaltaVik
{
    public partial class WinDoubtfulPointInfo : MetroWindow
    {
        public WinDoubtfulPointInfo()
        {
            InitializeComponent();
        }
    }
}
