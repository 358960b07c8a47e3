/*
 * Overrides tree-menu handling for the task-issuing screens of the risk control module by choosing
 * an action from the clicked item's header text. The approval entry is refused with a message box,
 * and every other header goes to the base class's menu command.
 */
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 重点监管系统-任务下达模块业务处理类
    /// </summary>
    public class TaskViewModel : RCBaseViewModel
    {
        #region 构造函数

        public TaskViewModel()
        {

        }
        #endregion

        #region 重载
        public override RelayCommand<TreeViewItem> MenuCommand
        {
            get
            {
                // Each read of the property builds a new command. The handler calls ToString on
                // the item's Header, so a null header throws before any case is matched.
                return new RelayCommand<TreeViewItem>(b =>
                            {
                                switch (b.Header.ToString())
                                {
                                    case "任务下达":
                                    case "任务排查审核":
                                        base.MenuCommand.Execute(b);
                                        break;
                                    // This is the only header that never reaches the base command.
                                    // It shows a no-permission message instead.
                                    case "任务审批":
                                        System.Windows.Forms.MessageBox.Show("没有此功能权限！");
                                        break;
                                    default:
                                        base.MenuCommand.Execute(b);
                                        break;
                                }
                            });
            }
        }
        #endregion
    }
}
