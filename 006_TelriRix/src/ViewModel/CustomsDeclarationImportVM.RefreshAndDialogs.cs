/*
 * Refreshes the customs-declaration import list and opens the read-in dialog. Confirming a
 * selection asks the user and, on Yes, starts a background sequence. That sequence sends its
 * UI-bound steps to the dispatcher (the wait indicator, then rebuilding the filter and clearing
 * the collection) and runs the query and selection reset off it. The header query either extends
 * or replaces a filter attached to the clicked list-box item before refreshing.
 */
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using MiroMex;
using ElraDor.WPFWindow;
using WelveLio;
using Entities.CustomsDeclaration;
using System;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Windows.Markup;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationImportVM : ScreenViewModel
    {
        private void ConfirmSelectedDeclarations()
        {
            string msg = null;
            try
            {
                // The null check runs before Count(), so a missing selection shows the prompt
                // instead of throwing.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择申报对象！", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.Message, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                msg = "你选择了" + SelectedDC.Count() + "个对象，是否进行单个修改？点击“否”按照默认修改下一个对象，点击“取消”返回列表。";
                var result = ETRIMP_MessageBoxWPF.Show(null, msg, ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                // Only a true result starts the work; any other result returns without changes.
                if (result == true)
                {
                    // Runs on a worker thread, so the steps inside that touch bound state go
                    // through Dispatcher.Invoke.
                    Task.Factory.StartNew(new Action(RunBackgroundRefresh));
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "ConfirmSelectedDeclarations");
            }
        }

        private void RunBackgroundRefresh()
        {
            // Invoke is synchronous, so WaitImg is already set when the pause starts, giving the
            // indicator time to appear.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowWaitImage2), new object[0]);
            Pause(80);
            QueryBySelectedKeys();
            ClearSelection();
            // sWhere is rebuilt and the collection cleared before RunBackgroundQuery, so the query
            // uses the new filter.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(ApplyFilter), new object[0]);
            RunBackgroundQuery();
        }

        private void ShowWaitImage2()
        {
            WaitImg = true;
        }

        private void ApplyFilter()
        {
            sWhere = InputCollection();
            ClearDeclarations(CustomsDeclarationsImportCollection);
        }

        /// <summary>
        /// 表头查询刷新
        /// </summary>
        private void ProcessQueryCommand(ExCommandParameter e)
        {
            try
            {
                // An empty query number leaves the filter and list untouched.
                if (string.IsNullOrEmpty(QueryBgdNo))
                {
                    return;
                }
                // Appends the number as a comma-separated value: filterText "A" plus QueryBgdNo
                // "B" gives "A,B". The "..." suffix is added only once.
                if (IsRemind && ListBoxItemsImport.Contains(clickedListBoxItem))
                {
                    filterText = filterText + string.Format(",{0}", QueryBgdNo);
                    if (!(clickedListBoxItem.ShowText.Contains("...")))
                    {
                        ListBoxItemClickWPF listBoxItem = clickedListBoxItem;
                        listBoxItem.ShowText = listBoxItem.ShowText + "...";
                    }
                }
                else
                {
                    filterText = QueryBgdNo;
                    clickedListBoxItem.ShowText = ("报关单号：" + QueryBgdNo);
                }
                // Keeps the clicked item from being listed twice.
                if (!ListBoxItemsImport.Contains(clickedListBoxItem))
                {
                    ListBoxItemsImport.Add(clickedListBoxItem);
                }
                EmptyFilterVisibility = ListBoxItemsImport.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearSelection();
                f_Refresh();
                // Cleared after the refresh, so the refresh still sees the entered number.
                QueryBgdNo = "";
            }
            catch (Exception ex)
            {
                // Errors here are only written to the console, not passed to LogException.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 表体查询刷新
        /// </summary>
        private void ResetAndRefresh()
        {
            ClearSelection();
            f_Refresh();
        }

        private void OpenReadInDialog()
        {
            WPF_ReadIn Child;
            JkReadInViewModel ViewModel;

            bool? result = null;
            Child = new WPF_ReadIn();

            // Owner is whichever window is active, or null if none is.
            Child.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive);
            ViewModel = new JkReadInViewModel();
            Child.DataContext = ViewModel;

            result = Child.ShowDialog();
            if (result == true)
            {
                ClearSelection();
                // Paging restarts at page 1 so the new query results start from the first page.
                PageCurrent = 1;
                IsAllSelected = false;
                CargoOrProductQuery();
            }
        }
    }
}
