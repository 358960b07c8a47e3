/*
 * Adds to RiskControlViewModel the plain flags the customer pages read to choose their layout and
 * dialogs. It also adds a preparation step that loads usage counts through GetGlyyCount, and the
 * callback pages use to mark their menu item selected once loaded.
 */
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 风控主界面：客户档案页读取的界面开关（CustomerViewModel 各部分按这些开关决定布局与打开的窗口）
    /// </summary>
    public partial class RiskControlViewModel
    {
        /// <summary>侧边菜单已折叠（客户页按此选择列布局）</summary>
        public bool IsCollapsed { get; set; }

        /// <summary>定制版（导出时按实体属性隐藏列）</summary>
        public bool IsCustomized { get; set; }

        /// <summary>以企业视图打开客户记录（新增/修改客户时打开 RCAddCompany 窗口）</summary>
        public bool IsCompanyView { get; set; }

        /// <summary>当前菜单带子类型</summary>
        public bool IsHaveSubType { get; set; }

        /// <summary>
        /// 打开风控综合业务窗口前的准备（主界面菜单在工作线程上调用）：读取关联与签证的使用数量，
        /// 与主界面的风控打开命令在首次打开时所做的相同
        /// </summary>
        public void AddEventOpenPackRiskContro()
        {
            GetGlyyCount();
        }

        /// <summary>
        /// 页面按菜单加载完后回到主界面：把该菜单项标为当前项
        /// </summary>
        public void AfterMenuLoaded(TreeViewItem item)
        {
            // A null item is ignored, and an item that is already selected is not set again.
            if (item != null && !item.IsSelected)
                item.IsSelected = true;
        }
    }
}
