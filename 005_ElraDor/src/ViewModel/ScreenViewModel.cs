namespace ElraDor.ViewModel
{
    /// <summary>
    /// 画面viewModel抽象类
    /// </summary>
    public abstract class ScreenViewModel : ViewModelBase
    {
        /// <summary>
        /// 是否为初次加载
        /// </summary>
        public bool IsFirstLoadData { get; set; } = true;

        /// <summary>
        /// 刷新UI
        /// </summary>
        public abstract void RefreshUI();
    }
}
