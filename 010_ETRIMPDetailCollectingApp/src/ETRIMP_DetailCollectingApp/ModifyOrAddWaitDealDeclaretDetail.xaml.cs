/*
 * Moves keyboard focus between the form's input fields: on load it focuses sb_ym with its text
 * selected, and when a calendar closes it sends focus on to cmcode or to amt.
 */
#define TRACE
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using ElraDor.ResourceDic.Combobox;
using DetailEntities;
namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// ModifyOrAddWaitDealDeclaretDetail.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddWaitDealDeclaretDetail
    {
        public ModifyOrAddWaitDealDeclaretDetail()
        {
            InitializeComponent();
        }

        void ModifyOrAddWaitDealDeclaretDetail_Loaded(object sender, RoutedEventArgs e)
        {
            
            Keyboard.Focus(this.sb_ym);
            // Selecting all lets the first keystroke replace the current value.
            sb_ym.SelectAll();           
        }

        private void lj_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            cmcode.Focus();
        }

        private void amt_CalendarClosed(object sender, RoutedEventArgs e)
        {
            amt.Focus();
            // Selecting all here lets typing overwrite amt.
            amt.SelectAll();
        }
    }
}
