/*
 * Code-behind for a WinModification window that puts keyboard focus on sb_no once the window has
 * loaded. After the sq_date calendar closes, it focuses sb_no again and selects its text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    /// <summary>
    /// ModifyOrAddDBTS.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddDBTS : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddDBTS()
        {
            InitializeComponent();
            
            Loaded += (b, c) => Keyboard.Focus(this.sb_no);

            sq_date.CalendarClosed += (b, c) =>
            {
                this.sb_no.Focus();
                // Selecting all the text lets the next keystroke replace the current value.
                this.sb_no.SelectAll();
            };
        }
    }
}
