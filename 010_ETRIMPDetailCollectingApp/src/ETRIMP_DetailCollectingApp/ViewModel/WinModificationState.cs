namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 新增窗口的修改状态的枚举
    /// </summary>
    public enum WinModificationState
    {
        /// <summary>
        /// 修改状态
        /// </summary>
        Modity = 0,

        /// <summary>
        /// 新增状态
        /// </summary>
        Add = 1
    }
}
