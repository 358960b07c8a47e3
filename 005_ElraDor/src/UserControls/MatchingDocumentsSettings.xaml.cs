/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content, adding no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ElraDor.ResourceDic.Windows;
using MahApps.Metro.Controls;
namespace ElraDor.UserControls
{
    /// <summary>
    /// MatchingDocumentsSettings.xaml 的互動邏輯
    /// </summary>
    public partial class MatchingDocumentsSettings : UserControl
    {
        public MatchingDocumentsSettings()
        {
            InitializeComponent();
        }
    }
}
