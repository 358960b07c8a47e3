/*
 * Code-behind for the certificate data collection window: it builds the XAML content and binds the
 * window to a new CertificationCollectingViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using SyneTia.ViewModel;
using ETRIMP_Common;
using CertificationEntities.SC;
using CertificationEntities.WM;
using static Entities.PlatFormEntities.SystemInfoEntities;
using static ETRIMP_Common.CommonEnum;
using SyneTiaBizLogic;
using ElraDor.AppWindow;

using ElraDor.WPFWindow;

namespace SyneTia.View
{
    /// <summary>
    /// CertificateDataCollectView.xaml 的交互逻辑
    /// </summary>
    public partial class CertificateDataCollectView : MetroWindow
    {
        /// <summary>
        /// 控件初始化方法
        /// </summary>
        public CertificateDataCollectView()
        {
            InitializeComponent();
            this.DataContext = new CertificationCollectingViewModel();//添加数据上下文
            // The indicator starts Hidden, which keeps its layout space, so showing it later does
            // not shift the other controls.
            this.WaitingIndicator.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
