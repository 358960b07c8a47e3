using ElraDor.Helper;
using ElraDor.ViewModel;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 数据合并界面的ViewModel
    /// </summary>
    public class DataMergingViewModel : ObservableObject
    {
        /// <summary>
        /// 获得开票日期
        /// </summary>
        public string DateOfIssue { get; set; }
    }
}
