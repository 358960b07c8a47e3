/*
 * Moves keyboard focus through the form: on load it focuses xmht_no, and when either calendar
 * closes it focuses the next field and selects its text.
 */
using ElraDor.ResourceDic.Combobox;
using ElraDor.ResourceDic.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddPackingList.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddPackingList : WinModification
    {

        public ModifyOrAddPackingList()
        {
            InitializeComponent(); 
        }
         
        /// <summary>
        /// 页面加载完成触发方法
        /// </summary>
        private void ModifyOrAddPackingList_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }
         
        private void rq_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            cmhc.Focus();
            // Selecting all lets the first keystroke replace the old value instead of appending to
            // it.
            cmhc.SelectAll();
        }


        private void jb_date_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same focus-and-select step, here moving on to note.
            note.Focus();


            note.SelectAll();

        }
    }
}
