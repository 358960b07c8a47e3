/*
 * Holds only the nested DownBgdItem enum, reached as EnumDownload.DownBgdItem; the outer class has
 * no state.
 */
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 说明：页面数据呈现类型枚举
    /// </summary>
    public class EnumDownload
    {
        public EnumDownload() { }

        /// <summary>
        /// 页面下载按钮及状态枚举
        /// </summary>
        public enum DownBgdItem
        {
            /// <summary>
            /// Listed first, so it is the default value, 0, of any unset DownBgdItem.
            /// </summary>
            空,
            设置条件,
            执行下载,
            下载结束
        }
    }
}
