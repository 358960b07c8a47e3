using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common
{
    /// <summary>
    /// 热力图刻度
    /// </summary>
    public class Level
    {
        /// <summary>
        /// 开始
        /// </summary>
        public double From { get; set; }

        /// <summary>
        /// 结束
        /// </summary>
        public double To { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public Color Color { get; set; }
    }
}
