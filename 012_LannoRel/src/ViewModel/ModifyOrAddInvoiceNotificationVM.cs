/*
 * Backs a notice dialog with two bindable values, the query button's visibility and an entry view
 * model. Both setters raise change notifications, and the entry view model stays null until
 * InitData runs.
 */
using System.Windows;
using ElraDor.WPFWindow;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 新增/修改开票通知书窗口（WPF_ModifyOrAddInvoiceNotification）的视图模型：
    /// 承载开票通知书录入视图模型 AddedValuetaxKpTzdViewModel（written from InvoiceNotificationQueryViewModel.DeclarationQuery's use; not in the first commit）
    /// </summary>
    public class ModifyOrAddInvoiceNotificationVM : AddUpdBaseVM
    {
        /// <summary>
        /// 查询按钮是否显示
        /// </summary>
        public Visibility QueryButtonVisibility
        {
            get { return _QueryButtonVisibility; }
            set { _QueryButtonVisibility = value; RaisePropertyChanged("QueryButtonVisibility"); }
        }
        /// <summary>
        /// Starts as Visible, so the query button shows unless a caller hides it.
        /// </summary>
        private Visibility _QueryButtonVisibility = Visibility.Visible;

        /// <summary>
        /// 开票通知书录入视图模型
        /// </summary>
        public object KpTzdViewModel
        {
            get { return _KpTzdViewModel; }
            set { _KpTzdViewModel = value; RaisePropertyChanged("KpTzdViewModel"); }
        }
        private object _KpTzdViewModel;

        /// <summary>
        /// 初始化：新建开票通知书录入视图模型
        /// </summary>
        public void InitData()
        {
            // Each call replaces any earlier instance and notifies bindings through the setter.
            KpTzdViewModel = new AddedValuetaxKpTzdViewModel();
        }
    }
}
