/*
 * A window that, once loaded, raises its minimum height to fit its tab control's measured content,
 * capped by MaxHeight. It also keeps its vertical center fixed by moving Top by half of each
 * height change.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using ElraDor.Helper;
    using ElraDor.ResourceDic.Combobox;
    using ElraDor.ResourceDic.Windows;
    using ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl;

    /// <summary>
    /// RCAddCompany.xaml 的交互逻辑
    /// </summary>
    public partial class RCAddCompany : ElraDor.ResourceDic.Windows.WinModification
    {
        /// <summary>
        /// Holds the MinHeight from before the load-time adjustment, so the minimum never drops
        /// below it.
        /// </summary>
        private double _bodyheight;




        public RCAddCompany()
        {
            this.InitializeComponent();
        }

        void ScrollingTextBox_Loaded(object sender, RoutedEventArgs e)
        {

            search.Focus();
            this._bodyheight = this.MinHeight;
            TabControl tab = ElraDor.Helper.ControlsHelper.GetVisualChild<TabControl>(this);
            Size si = ElraDor.Helper.ControlsHelper.GetMaxSize(tab, new Size(this.MaxContentWidth, double.PositiveInfinity), new Size(0.0, 120.0));
            // For example, MinHeight 300, measured 450 and MaxHeight 400 give max(450, 300) = 450,
            // capped to 400.
            this.MinHeight = Math.Min(this.MaxHeight, Math.Max(si.Height, this._bodyheight));
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            Size si = sizeInfo.NewSize;

            if (sizeInfo.HeightChanged)
            {
                double checknum = si.Height - sizeInfo.PreviousSize.Height;
                // Growing from 400 to 500 gives a difference of 100, so Top moves up 50 and the
                // window grows equally above and below.
                this.Top = this.Top - checknum / 2;
            }
            return;
        }
    }
}
