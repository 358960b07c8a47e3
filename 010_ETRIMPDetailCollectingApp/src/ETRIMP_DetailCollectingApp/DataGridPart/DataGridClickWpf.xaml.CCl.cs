using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_DetailCollectingApp.ViewModel;

namespace ETRIMP_DetailCollectingApp.DataGridPart
{
    /// <summary>
    /// DataGridClickWpf.xaml 的交互逻辑
    /// 报错显示所需的代码（为了使联动报错显示）
    /// </summary>
    public partial class DataGridClickWpf : UserControl
    {
        /// <summary>
        /// 全部数据的错误信息
        /// </summary>
        public ValidationErrorCollection ValidationErrorCollection { get; set; }
    }
}
