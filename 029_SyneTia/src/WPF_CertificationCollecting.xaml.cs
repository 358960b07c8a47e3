using ETRIMP_BusinessLogic;
using SyneTia.ViewModel;
using ElraDor.WPFControl;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyneTia
{
    /// <summary>
    /// WPF_CertificationCollecting.xaml 的交互逻辑
    /// </summary>
    public class WPF_CertificationCollecting : MahApps.Metro.Controls.MetroWindow, System.Windows.Markup.IComponentConnector
    {
        public WPF_CertificationCollecting()
        {
            InitializeComponent();
            if (this.WindowState == WindowState.Maximized)
                BtnMaxImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/SyneTia;component/Resources/Image/恢复.png", UriKind.Relative)); ;
        }
        private void Mouse_Left_Button_Down(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void minWindowBtn_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        private void BtnMax_Click(object sender, RoutedEventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
                BtnMaxImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/SyneTia;component/Resources/Image/全屏.png", UriKind.Relative));
            }
            else
            {
                this.WindowState = WindowState.Maximized;
                BtnMaxImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/SyneTia;component/Resources/Image/恢复.png", UriKind.Relative));
            }
        }
        internal CertificationCollectingViewModel certificationViewModel;
        internal System.Windows.Controls.TextBlock TitalText;
        internal System.Windows.Controls.Button BtnOption;
        internal System.Windows.Controls.Button BtnMax;
        internal System.Windows.Controls.Image BtnMaxImg;
        internal System.Windows.Controls.Canvas 读入;
        internal System.Windows.Shapes.Path LOGIN;
        internal System.Windows.Controls.Canvas 导出_修改_Copy;
        internal System.Windows.Shapes.Path PEN_3_拷贝1;
        internal System.Windows.Controls.Canvas 导出_修改;
        internal System.Windows.Shapes.Path UPLOAD_拷贝;
        internal System.Windows.Controls.DockPanel FeedBackTable;
        internal System.Windows.Controls.DataGrid DataGridFeedBack;
        internal System.Windows.Controls.StackPanel ax;
        internal System.Windows.Controls.ListBox ListBoxState;
        internal System.Windows.Controls.DataGrid DataGridShow;
        internal ETRIMP_PagingControlWPF PagingControl;
        private bool _contentLoaded;
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri e = new System.Uri(@"/SyneTia;component/wpf_certificationcollecting.xaml" , System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, e);
        }
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                this.certificationViewModel = ((SyneTia.ViewModel.CertificationCollectingViewModel)(target));
                return;
                case 2:
                ((System.Windows.Controls.Grid)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Mouse_Left_Button_Down);
                return;
                case 3:
                this.TitalText = ((System.Windows.Controls.TextBlock)(target));
                return;
                case 4:
                this.BtnOption = ((System.Windows.Controls.Button)(target));
                return;
                case 5:
                ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.minWindowBtn_Click);
                return;
                case 6:
                this.BtnMax = ((System.Windows.Controls.Button)(target));
                this.BtnMax.Click += new System.Windows.RoutedEventHandler(this.BtnMax_Click);
                return;
                case 7:
                this.BtnMaxImg = ((System.Windows.Controls.Image)(target));
                return;
                case 8:
                ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.closeBtn_Click);
                return;
                case 9:
                this.读入 = ((System.Windows.Controls.Canvas)(target));
                return;
                case 10:
                this.LOGIN = ((System.Windows.Shapes.Path)(target));
                return;
                case 11:
                this.导出_修改_Copy = ((System.Windows.Controls.Canvas)(target));
                return;
                case 12:
                this.PEN_3_拷贝1 = ((System.Windows.Shapes.Path)(target));
                return;
                case 13:
                this.导出_修改 = ((System.Windows.Controls.Canvas)(target));
                return;
                case 14:
                this.UPLOAD_拷贝 = ((System.Windows.Shapes.Path)(target));
                return;
                case 15:
                this.FeedBackTable = ((System.Windows.Controls.DockPanel)(target));
                return;
                case 16:
                this.DataGridFeedBack = ((System.Windows.Controls.DataGrid)(target));
                return;
                case 17:
                this.ax = ((System.Windows.Controls.StackPanel)(target));
                return;
                case 18:
                this.ListBoxState = ((System.Windows.Controls.ListBox)(target));
                return;
                case 19:
                this.DataGridShow = ((System.Windows.Controls.DataGrid)(target));
                return;
                case 20:
                this.PagingControl = ((ElraDor.WPFControl.ETRIMP_PagingControlWPF)(target));
                return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
    }
}
