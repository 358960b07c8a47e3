/*
 * Code-behind for a window that only steers keyboard focus: once it loads, nsrmc gets focus with
 * its text selected, and whenever the cl_date calendar closes, focus and selection move to zcdz.
 */
using ETRIMP_Common;
using ElraDor.ResourceDic.Windows;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Task
{
	/// <summary>
	/// ModifyOrAddForeignMerchantApply.xaml 的交互逻辑
	/// </summary>
	public partial class ModifyOrAddForeignMerchantApply : WinModification
	{
		public ModifyOrAddForeignMerchantApply()
		{
			// Must run first, since it creates nsrmc, cl_date and zcdz, which the handlers below
			// use.
			this.InitializeComponent();
			//窗口加载事件
			Win.Loaded += delegate { Keyboard.Focus(nsrmc); nsrmc.SelectAll(); };
           
            cl_date.CalendarClosed += delegate { zcdz.Focus(); zcdz.SelectAll(); };
        }
	}
}
