/*
 * Code-behind for the general settings control, whose constructor only builds the layout defined
 * in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using Microsoft.Win32;
using System.Windows.Forms;
#pragma warning disable 1591

 
namespace ElraDor.UserControls
{
	/// <summary>
	/// 通用设定控件
	/// </summary>
	public partial class GeneralSettings
	{

        #region 构造函数

        /// <summary>
        /// 初始化通用设定控件
        /// </summary>
        public GeneralSettings()
        {

            // Creates the named XAML elements, so nothing may touch them before this call.
            InitializeComponent();

        }

        #endregion

    }
}
