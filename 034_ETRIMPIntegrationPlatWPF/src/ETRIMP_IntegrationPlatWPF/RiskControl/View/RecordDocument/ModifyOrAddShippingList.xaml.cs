/*
 * Code-behind for a WPF view that loads its XAML controls and moves keyboard focus between fields:
 * one handler focuses inv_no and selects its text, and two calendar-closed handlers each pass
 * focus to a following text box with its contents selected.
 */
using DetailEntities;
using ETRIMP_BusinessLogic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddShippingList.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddShippingList
    {
        public ModifyOrAddShippingList()
        {
            // Assigns the named controls inv_no, tdh and shr used by the handlers below.
            InitializeComponent();
        }

        #region 选中文本框的全部内容
        /// <summary>
        /// 选中文本框的全部内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearText(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(inv_no);
            // Selecting after focusing means typed input overwrites inv_no's current text rather
            // than appending.
            this.inv_no.SelectAll();
        }
        #endregion

        private void zy_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            this.tdh.Focus();
            this.tdh.SelectAll();
        }

        /// <summary>
        /// Same focus-and-select step as above, but closing the lj_date calendar sends focus to
        /// shr.
        /// </summary>
        private void lj_date_CalendarClosed(object sender, RoutedEventArgs e)
        {
            this.shr.Focus();
            this.shr.SelectAll();
        }
    }
}
