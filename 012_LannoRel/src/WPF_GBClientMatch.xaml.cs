/*
 * This window checks, once it has loaded, whether the platform's matching document is the new
 * edition. If it is, the window refreshes the matching data, passing whether its title names the
 * corrected new-edition report. If it is not, the window shows a message asking the user to update
 * the document and shuts the application down. The user can drag the window by its grid and close
 * it through a mouse-down handler.
 */
using ElraDor.Helper;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
#region 需求变更（新GB信息表）
using ETRIMP_BusinessLogic;
using ElraDor.Model;
#endregion

namespace LannoRel
{
    /// <summary>
    /// WPF_GBClientMatch.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_GBClientMatch : MahApps.Metro.Controls.MetroWindow
    {
        #region 构造函数
        public WPF_GBClientMatch()
        {
            InitializeComponent();
            // Subscribing to Loaded means the edition check runs only after the window and its
            // content have loaded.
            Loaded += WPF_GBClientMatch_Loaded;
          
        }
        #endregion

        #region 界面控件事件 

        private void WPF_GBClientMatch_Loaded(object sender, RoutedEventArgs e)
        {
            #region 需求变更（新GB信息表）
            // The loop exits by break once the document is the new edition; otherwise
            // Shutdown is requested after the message is shown and the loop exits as well.
            while (true) //匹配文档是否为为新版
            {
                if ((bool)this.Dispatcher.Invoke(new Func<bool>(() => { return PlatformProcessingFactory.GetInstance().GetIsMatchingDocumentsNewEdition(); })))
                {
                    // The flag is true only when the title exactly equals the corrected-report
                    // caption, so any other title refreshes with false.
                    this.Dispatcher.Invoke(new Action(() => { PlatformProcessingFactory.GetInstance().RefreshMatchingDocumentsData((bool)this.Dispatcher.Invoke(new Func<bool>(() => { return this.Title == "一般申报更正报表（新版）"; }))); }));  //更正文档
                    break;
                }
                else 
                {
                    MessageBox.Show("当前匹配文档为旧版，不能用新版信息表，请先更新文档，点击发票管理-右上角文档更新按钮");
                    // Shutdown ends the whole application, not only this window.
                    Application.Current.Shutdown();
                    break;
                }
            }
            #endregion
        }

        /// <summary>
        /// 鼠标拖动窗体事件
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void Align___vertical_centers_MouseDown(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
       

        #endregion
    }
}
