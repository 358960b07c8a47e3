/*
 * Code-behind for a Metro window that only builds its XAML content and lets the user move the
 * window by pressing the left mouse button.
 */
using WelveLio;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Data.OleDb;
using ETRIMP_BusinessLogic;
using System.Windows.Threading;
using System.Data.SqlClient;

namespace GardeDex.View
{
    /// <summary>
    /// DataImport.xaml 的交互逻辑
    /// </summary>
    public partial class DataImport : MetroWindow
    {

        #region 方法     
        public DataImport()
        {
            InitializeComponent();
        }
        #endregion
        #region 事件     

        /// <summary>
        /// Window.DragMove only works while the left mouse button is held down, which this
        /// MouseLeftButtonDown handler ensures.
        /// </summary>
        private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #endregion
    }
}
