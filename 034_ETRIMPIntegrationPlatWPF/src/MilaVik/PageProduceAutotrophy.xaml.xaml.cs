using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using BELMETRA_ControlLibrary.BELMETRA_Dialog;
using BELMETRA_Common;
using BELMETRA_BusinessLogic.ReportBizLogic;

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
