/*
 * Partial view-model code that handles page actions for this check screen. Most handlers go
 * through IntegrationPlatViewModel.instance.OpenApplication, which takes a title and an optional
 * action that shows a message or opens a check view. Small predicates compare entities against the
 * view model's current Batch and DateOfIssue, and selector helpers cast objects to read their
 * quantity or status. The Cmd handlers do nothing when AppModel is "WAI_MA_SHEN_BAO", and they log
 * any exception instead of letting it escape.
 */
using DetailEntities.WM;
using ETRIMP_Common;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_InterfaceClassLibraryLogic;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Builds the single shared instance when the type is first used, so code reading instance
        /// never sees it unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ForeignTradeAutotrophyViewModel()
        {
            instance = new ForeignTradeAutotrophyViewModel();
        }

        /// <summary>
        /// Matches only when both date_of_issue and batch equal the view model's current
        /// DateOfIssue and Batch. It is an instance method because it reads those properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ifCompare(PurchaseDetailDeclarationEntity p)
        {
            return p.date_of_issue == DateOfIssue && p.batch == Batch;
        }

        /// <summary>
        /// Matches on batch alone. The "业务流水号" branch of ForeignTrade_SelectionChanged passes this
        /// to Hit as a Func filter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ifBatch(PurchaseDetailDeclarationEntity p)
        {
            return p.batch == Batch;
        }

        #region 辅助方法
        /// <summary>
        /// Casts without a check, so any object that is not a ShareSnQueryBillEntity throws
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static decimal getReCount_Qty(object c)
        {
            return ((ShareSnQueryBillEntity)c).goods_qty;
        }

        /// <summary>
        /// Like getReCount_Qty, this reads goods_qty from the cast entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static decimal getReTrade_Totals(object c)
        {
            return ((ShareSnQueryBillEntity)c).goods_qty;
        }

        /// <summary>
        /// Also reads goods_qty and has the same cast requirement.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static decimal getUse_Qty(object c)
        {
            return ((ShareSnQueryBillEntity)c).goods_qty;
        }

        /// <summary>
        /// Same batch-only test as ifBatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ifBatchClick(PurchaseDetailDeclarationEntity p)
        {
            return p.batch == Batch;
        }

        /// <summary>
        /// Same goods_qty selector and cast requirement as the helpers above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static decimal use_Qty(object p)
        {
            return ((ShareSnQueryBillEntity)p).goods_qty;
        }
        /// <summary>
        /// Compares the stored status string with the enum member's name text, so the match holds
        /// only when ModuleStatus holds exactly that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool isModuleStatus(object p)
        {
            return ((InfoError)p).ModuleStatus == InfoErrorStatus.序号重复.ToString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool isModuleStatusSpace(object p)
        {
            return ((InfoError)p).ModuleStatus == InfoErrorStatus.序号为空.ToString();
        }

        /// <summary>
        /// Selects the ball entry whose Name text is "进口采购清单". A null Name throws here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool isImportPurchaseList(BallInformationDataBase p)
        {
            return p.Name.ToString() == "进口采购清单";
        }
        #endregion

        /// <summary>
        /// Passes OpenApplication a title and a delegate; the message appears only if
        /// OpenApplication invokes that delegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OpenWithNotice1()
        {
            IntegrationPlatViewModel.instance.OpenApplication("重新查询当前选中行的商品详细情况", delegate
            {
                MainWindow.Instance.ShowMessageAsync("提示", "提示信息1");
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OpenWithNotice2()
        {
            IntegrationPlatViewModel.instance.OpenApplication("正在清空手册备案库存数据和查验业务表头", delegate
            {
                MainWindow.Instance.ShowMessageAsync("提示", "提示信息2");
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OpenWithNotice3()
        {
            IntegrationPlatViewModel.instance.OpenApplication("正在清空手册备案库存数据和查验业务表头", delegate
            {
                MainWindow.Instance.ShowMessageAsync("提示", "提示信息3");
            });
        }

        /// <summary>
        /// Picks the action from the trimmed text of the selected value, then hands it to
        /// OpenApplication.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ForeignTrade_SelectionChanged(object obj)
        {
            // action stays null when obj is null, or when no matching ball entry exists.
            // OpenApplication is then called with no action, as in OpenWithoutAction.
            Action action = null;
            if (obj != null)
            {
                switch (obj.ToString().Trim())
                {
                    case "业务流水号":
                        // FirstOrDefault takes the first matching entry, or null when none
                        // matches.
                        BallInformationDataBase item = BallEntity9.ItemsSource.Where(isImportPurchaseList).FirstOrDefault();
                        if (item != null)
                        {
                            action = delegate
                            {
                                // The closure captures item. PurchasePanelFlip is cast with as,
                                // giving null if it is not a Grid. Hit gets five values: the
                                // entry, "ImportList", the column-name array, the ifBatch filter
                                // and true.
                                new CheckDataViewModel(PurchasePanelFlip as Grid).Hit(new object[5] { item, "ImportList", new string[1] { "业务流水号" }, new Func<PurchaseDetailDeclarationEntity, bool>(ifBatch), true });
                            };
                        }
                        break;
                    case "序号":
                        action = delegate
                        {
                            MainWindow.Instance.ShowMessageAsync("提示", "提示信息5");
                        };
                        break;
                    case "备案计划关联表":
                        action = delegate
                        {
                            MainWindow.Instance.ShowMessageAsync("提示", "提示信息6");
                        };
                        break;
                    // Any other selection text falls through to the generic message.
                    default:
                        action = delegate
                        {
                            MainWindow.Instance.ShowMessageAsync("提示", "提示信息7");
                        };
                        break;
                }
            }
            // Runs for every path, including a null obj.
            IntegrationPlatViewModel.instance.OpenApplication("正在打开单证补录责任界面", action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OpenWithNotice4()
        {
            IntegrationPlatViewModel.instance.OpenApplication("刷新当前页面，使数据生效", delegate
            {
                MainWindow.Instance.ShowMessageAsync("提示", "提示信息4");
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void OpenWithoutAction()
        {
            string title = "正在打开界面";
            IntegrationPlatViewModel.instance.OpenApplication(title, null);
        }

        /// <summary>
        /// Skips the page when AppModel is "WAI_MA_SHEN_BAO", and logs failures instead of throwing
        /// from the command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CmdHhcbCkxqPage()
        {
            try
            {
                if (IntegrationPlatViewModel.instance.AppModel != "WAI_MA_SHEN_BAO")
                {
                    HhcbCkxqPageCommand();
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "服务端总单处理-》打开台账属性查看界面  InvoicePageCommand出错");
            }
        }

        /// <summary>
        /// Same guard-and-log pattern as CmdHhcbCkxqPage, around InvoicePageCommand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CmdInvoicePage()
        {
            try
            {
                if (IntegrationPlatViewModel.instance.AppModel != "WAI_MA_SHEN_BAO")
                {
                    InvoicePageCommand();
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "服务端总单处理-》打开台账属性查看界面  InvoicePageCommand出错");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void CmdQACheckView(Window o)
        {
            try
            {
                if (IntegrationPlatViewModel.instance.AppModel != "WAI_MA_SHEN_BAO")
                {
                    // Owner is set to the main window so the dialog is tied to it.
                    WinQACheckViewDetails qaCheckViewDetails = new WinQACheckViewDetails();
                    // The DataContext is cast to WinQACheckViewModel, and its hhList is set from
                    // hhcbjcResult before LoadData is called.
                    qaCheckViewDetails.Owner = Application.Current.MainWindow;
                    ((WinQACheckViewModel)qaCheckViewDetails.DataContext).hhList = hhcbjcResult;
                    ((WinQACheckViewModel)qaCheckViewDetails.DataContext).LoadData();
                    // ShowDialog blocks until the dialog closes.
                    qaCheckViewDetails.ShowDialog();
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "打开WinQACheckViewDetails界面出错");
            }
        }
    }
}
