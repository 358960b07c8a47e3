/*
 * Code-behind for a MahApps window: the constructor loads the tree defined in XAML, and a grid
 * left-button handler lets the user drag the window.
 */
namespace ElraDor.Server.Views
{
    using System.Runtime.CompilerServices;
    using System.CodeDom.Compiler;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using MahApps.Metro.Controls;
    using System.Windows.Media.Animation;
    using System.Windows;
    using ElraDor.Server.ViewModels;

    /// <summary>
    /// BatchImportCompany.xaml 的交互逻辑
    /// </summary>
    public partial class BatchImportCompany : MetroWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BatchImportCompany()
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Grid_MouseLeftButtonDown(object d, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove must be called while the left mouse button is pressed; otherwise WPF throws
            // InvalidOperationException.
            this.DragMove();
        }
    }
}
