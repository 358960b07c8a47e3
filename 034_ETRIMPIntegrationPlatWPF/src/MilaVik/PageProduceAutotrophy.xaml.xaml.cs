using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using ETRIMP_ControlLibrary.BELMETRA_Dialog;
using ETRIMP_Common;
using ETRIMP_BusinessLogic.ReportBizLogic;

using MilaVik.Utils;
using ElraDor.WPFWindow;
using Charts = MilaVik.Model.Charts;

namespace MilaVik
{
    /// <summary>
    /// 企业生产耗用表
    /// </summary>
    public partial class PageProduceAutotrophy : UserControl
    {
        /// <summary>
        /// Code-behind only builds the visual tree; the Loaded trigger fades the button border in
        /// over half a second.
        /// </summary>
        public PageProduceAutotrophy()
        {
            InitializeComponent();
        }
    }
}
