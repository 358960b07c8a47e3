/*
 * Code-behind for a window with its own title-bar buttons for dragging, closing, minimizing and
 * toggling maximize or restore. It also has click handlers that open modal add or edit dialogs,
 * one for currency types and one for department codes. Each of these handlers follows the same
 * order. It creates a view and its view model, makes this window the owner, and sets the data
 * context. It then calls Initial, stores the view in ThisWin and blocks on ShowDialog until the
 * dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ElraDor.ResourceDic.Helper;
using MahApps.Metro.Controls;
using NorsaRen.View;
using NorsaRen.ViewModel;

namespace NorsaRen
{
    /// <summary>
    /// DataDictionaryWpf.xaml 的交互逻辑
    /// </summary>
    public partial class DataDictionaryWpf : MetroWindow
    {
        public DataDictionaryWpf()
        {

            InitializeComponent();
        }

        /// <summary>
        /// DragMove throws unless the left mouse button is down, and this MouseLeftButtonDown
        /// handler guarantees that it is.
        /// </summary>
        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            // Only Normal goes to Maximized, and any other state goes back to Normal. The button
            // image is swapped to match the new state.
            if (this.WindowState == WindowState.Normal) {
                this.WindowState = WindowState.Maximized;
                BtnMaxImg.Source = new BitmapImage(new Uri("./Ei/守护版-视窗后退.png", UriKind.Relative));
            }
            else
            {
                this.WindowState = WindowState.Normal;
                BtnMaxImg.Source = new BitmapImage(new Uri("./Ei/守护版-视窗还原.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Checks the radio button inside the first item's container as the list loads, so one
        /// entry starts selected. An empty list, or a container with no RadioButton, leaves nothing
        /// checked.
        /// </summary>
        private void itemsControl_Loaded(object sender, RoutedEventArgs e)
        {
            ItemsControl itemsControl = sender as ItemsControl;
            if (itemsControl.Items.Count > 0)
            {
                Visual visual = itemsControl.ItemContainerGenerator.ContainerFromIndex(0) as Visual;
                RadioButton rbtn = ControlHelper.GetVisualChild<RadioButton>(visual);
                if (rbtn != null)
                {
                    rbtn.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// 币种类型：打开新增编辑窗口
        /// </summary>
        private void RbCurrencyType_Click(object sender, RoutedEventArgs e)
        {
            CurrentcyTypeView view = new CurrentcyTypeView();
            ModifyOrAddCurrencyTypeVM vm = new ModifyOrAddCurrencyTypeVM();
            // The owner keeps the dialog above this window.
            view.Owner = this;
            view.DataContext = vm;
            vm.Initial();
            vm.ThisWin = view;
            view.ShowDialog();
        }

        /// <summary>
        /// 部门代码：打开新增编辑窗口
        /// </summary>
        private void RbDepartmentCode_Click(object sender, RoutedEventArgs e)
        {
            AddOrModityDepartCodeView view = new AddOrModityDepartCodeView();
            AddOrModityDepartCodeViewModel vm = new AddOrModityDepartCodeViewModel();
            view.Owner = this;
            view.DataContext = vm;
            // Initial runs after DataContext is set and before ThisWin is assigned, as in the
            // currency handler.
            vm.Initial();
            vm.ThisWin = view;
            view.ShowDialog();
        }
    }
}
