/*
 * Code-behind for a MahApps Metro window that builds its XAML content, moves the window when a
 * left-mouse-down handler fires, and closes it when a click handler fires.
 */
using ETRIMP_ControlLibrary;
using ElraDor;
using ElraDor.WPFControl;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using System.Xml.Linq;

using Entities;
using DetailEntities;
using System.Xml.XPath;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using MiroMex;

namespace TelriRix
{
    /// <summary>
    /// WPF_CustomsDeclaration.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_CustomsDeclaration : MetroWindow
    {
        /// <summary>
        /// 构造
        /// </summary>
        public WPF_CustomsDeclaration()
        {
            // Loads the window's XAML and connects its named elements and any event handlers the
            // markup names to this class.
            InitializeComponent();
        }

        /// <summary>
        /// 标题栏拖动事件
        /// 窗口Title栏进行拖动时
        /// </summary>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object e, System.Windows.Input.MouseButtonEventArgs o)
        {
            // DragMove needs the left button held down, which this handler guarantees, and it
            // returns only once the button is released.
            this.DragMove();
        }

        /// <summary>
        /// 点击 X
        /// 关闭窗口
        /// </summary>
        /// <param name="e"></param>
        private void Button_Click(object e, RoutedEventArgs o)
        {
            // Close raises the Closing event first, so a handler there can still cancel it.
            this.Close();
        }
    }

}
