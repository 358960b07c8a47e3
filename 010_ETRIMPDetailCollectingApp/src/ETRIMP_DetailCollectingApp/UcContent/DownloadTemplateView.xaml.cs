/*
 * Builds the template download screen and binds it to a DownloadTemplateViewModel.
 */
using System.Windows.Controls;
using Entities;
using ETRIMP_DetailCollectingApp.ViewModel;
using ElraDor.WPFControl;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// DownloadTemplateView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadTemplateView : UserControl
    {
        /// <summary>
        /// 从国税模板导入需要用到的构造函数
        /// </summary>
        public DownloadTemplateView()
        {
            // The XAML elements are created before the view model is built.
            InitializeComponent();
            // EntityCollections is passed into the constructor, so this view model is tied to that
            // set of collections and is not built empty.
            this.DataContext = new DownloadTemplateViewModel(EntityCollections);
        }
    }
}
