/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML. No
 * other behavior is added here.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.ResourceDic.Windows;

namespace GardeDex.UserControls
{
    /// <summary>
    /// UCUserPermission.xaml 的交互逻辑
    /// </summary>
    public partial class UCUserPermission : System.Windows.Controls.UserControl
    {
        public UCUserPermission()
        {
            InitializeComponent();
        }



    }
}
