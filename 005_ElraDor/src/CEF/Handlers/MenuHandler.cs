/*
 * Empties every page context menu, so right-clicking shows nothing.
 */
using CefSharp;

namespace ElraDor.CEF.Handlers
{
    /// <summary>
    /// IContextMenuHandler 的执行主类：清空网页的右键菜单
    /// </summary>
    public class MenuHandler : IContextMenuHandler
    {
        /// <summary>
        /// 右键菜单显示前触发
        /// </summary>
        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            // Removes all items CEF put in the model.
            model.Clear();
        }
    }
}
