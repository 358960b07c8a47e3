using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// The three steps a risk-control list calls when it opens the import window
    /// (RCBaseViewModel.ImportData): the page it is opened from, the import type of the page's
    /// entity and the window it closes.
    /// </summary>
    public partial class RCDataImportViewModel
    {
        /// <summary>打开导入的页面菜单标签</summary>
        public string MenuTag { get; private set; }

        public void Init(string menuTag)
        {
            MenuTag = menuTag;
        }

        /// <summary>导入类型：与页面实体同名的 Excel 类型</summary>
        public void SelectImportType(string entityName)
        {
            _SelectedExcels = entityName;
            EntiyName = entityName;
        }

        public void SetWindow(Window window)
        {
            CurrentWindow = window;
            ThisWindow = window;
        }
    }
}
