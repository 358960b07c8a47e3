/*
 * An empty view model that only derives from Helper.ObservableObject; its constructor does nothing
 * and it holds no state.
 */
using ETRIMP_BusinessLogic;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 保存相关的
    /// </summary>
    public class WinSaveViewModel : Helper.ObservableObject
    {
        #region 构造函数
        public WinSaveViewModel()
        {
        }
        #endregion
    }
}
