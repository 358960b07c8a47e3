/*
 * Handles deleting, filtering, sorting and paged loading for the certification list, keeping the
 * selection in SelectedDC and the sort clause in DeclarationSorting. Deleting checks the
 * selection, rejects flagged rows, asks for confirmation, then runs DeleteSelectedWorker in the
 * background with QueryTaskCompleted after it. Adding a filter or clicking a column header changes
 * the filter list or the sort clause and then calls Query. LoadData posts BeginLoading, the page
 * result and EndLoading to the dispatcher in that order, waiting for each, and ticks again the
 * rows whose keys are in SelectedDC.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyneTia.ViewModel
{
    using System;
    using System.Reflection;
    using System.Linq;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public partial class CertificationCollectingViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 作废删除按钮处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteSelected()
        {
            // Only the confirmation text is stored here; the warning paths show their own strings
            // directly.
            String message = "";

            try
            {
                // Runs before any check below reads SelectedDC or AsEntity.
                SelectedCustomsCollection();

                //初始化实体类型
                Type entityType = AsEntity.GetType();

                //判断是否有选中的数据
                if (SelectedDC.Count == 0)
                {
                    // An empty selection gets a warning and stops before any confirmation is
                    // asked.
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, (string)HiddenString(25908), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示,
                        ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.Yes);
                    return;
                }

                // The property is looked up by name on the runtime entity type; if that type has
                // no such property, GetProperty returns null and the flag check below is skipped.
                MarkedPropertyFilter selectedFilter = new MarkedPropertyFilter();
                selectedFilter.MarkedProperty = entityType.GetProperty((string)HiddenString(9084));

                //选中数据中存在不可删除的数据时，后续操作停止
                if (selectedFilter.MarkedProperty != null && SelectedDC.Values.Count(selectedFilter.IsMarked) > 0)
                {
                    // One flagged row among the selected values cancels the whole deletion, so no
                    // row is deleted.
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, (string)HiddenString(25992), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示,
                        ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.Yes);
                    return;
                }

                // The number of selected rows is the only format argument, so selecting 3 rows
                // puts 3 into the prompt.
                message = String.Format((string)HiddenString(26014), SelectedDC.Count);

                // Show returns a nullable bool; only true goes on, so No (false) and closing the
                // box (null) both stop here.
                bool? confirmResult = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, message, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示,
                    ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.Yes_No);

                //点击了取消或者X时，后续操作停止
                if (confirmResult == true)
                {
                    // The delete runs on a thread-pool task and this method returns at once; the
                    // continuation has no options, so QueryTaskCompleted runs whether the worker
                    // finished or threw.
                    Task.Factory.StartNew(new Action(DeleteSelectedWorker)).ContinueWith(new Action<Task>(QueryTaskCompleted));
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers here, failures are rethrown, with the full text of the
                // first exception as the message.
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 过滤项添加处理
        /// </summary>
        /// <param name="e">参数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddFilterItem(TextBlock e)
        {
            try
            {
                // The TextBlock must sit in a ListBoxItem whose parent is a ListBox; any other
                // layout throws a cast or null error, which the catch below shows.
                ListBox ownerListBox = ((ListBox)((ListBoxItem)e.Parent).Parent);

                // The owning ListBox's Tag chooses which of the three filter items gets updated; a
                // null Tag throws and is caught.
                String tag = ownerListBox.Tag.ToString();

                // A tag matching no branch changes no item, but the visibility update and Query
                // still run.
                if (tag == (string)HiddenString(26048))
                {
                    // The item's text is a fixed prefix plus the clicked text; the Contains check
                    // keeps each item in the list once, so a second click only replaces its text.
                    H5NGALsufA.ShowText = (string)HiddenString(26074) + e.Text;
                    if (!ListBoxItems.Contains(H5NGALsufA))
                    {
                        ListBoxItems.Add(H5NGALsufA);
                    }
                }
                else if (tag == (string)HiddenString(26088))
                {
                    P5MGIScKRV.ShowText = (string)HiddenString(26114) + e.Text;
                    if (!ListBoxItems.Contains(P5MGIScKRV))
                    {
                        ListBoxItems.Add(P5MGIScKRV);
                    }
                }
                else if (tag == (string)HiddenString(26128))
                {
                    Wi9GXPDL1m.ShowText = (string)HiddenString(26156) + e.Text;
                    if (!ListBoxItems.Contains(Wi9GXPDL1m))
                    {
                        ListBoxItems.Add(Wi9GXPDL1m);
                    }
                }

                //设置过滤按钮是否可见
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

                // Runs the query again with the changed filter list.
                Query();

            }
            catch (Exception ex)
            {
                // Errors are shown in a dialog and not rethrown.
                ElraDor.Helper.ETRIMP_MessageBoxEx.ShowDialog(ex);
            }
        }

        /// <summary>
        /// 排序处理
        /// </summary>
        /// <param name="e">参数：排序后的事件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSorting(DataGridSortingEventArgs e)
        {
            try
            {
                // The direction is read before it is changed, because both branches below test the
                // old value.
                var sortDirection = e.Column.SortDirection;

                // A column that is not yet sorted or is sorted descending is queried ascending; an
                // ascending column is queried descending.
                if (sortDirection != ListSortDirection.Ascending)
                {
                    // For a member path such as Name, the clause becomes Name here and Name DESC
                    // in the else branch.
                    DeclarationSorting = e.Column.SortMemberPath;

                    e.Column.SortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    DeclarationSorting = e.Column.SortMemberPath + " DESC";

                    e.Column.SortDirection = ListSortDirection.Descending;
                }

                // Runs with the new DeclarationSorting value.
                Query();

                // Re-applies the direction set above, so the displayed arrow follows the
                // direction used for the query.
                if (sortDirection != ListSortDirection.Ascending)
                {
                    e.Column.SortDirection = ListSortDirection.Ascending;
                }
                else
                {
                    e.Column.SortDirection = ListSortDirection.Descending;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown with their message and not rethrown.
                ElraDor.Helper.ETRIMP_MessageBoxEx.ShowDialog(ex.Message, ex);
            }
        }


        /// <summary>
        /// 获取单据表体排序方式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDetailSorting(string e)
        {

            // Stays empty when the entity type name matches no branch, so an empty string is
            // returned.
            string o = string.Empty;

            string t = string.Empty;


            // The system type chooses which set of type names is tested; the foreign-trade set
            // returns early.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ForeignTrade)
            {
                //当前实体类型
                t = AsEntity.GetType().Name;

                if (t == (string)HiddenString(296))
                {
                    // Each branch fills a type-specific format with the passed value e and the
                    // same second argument.
                    o = string.Format((string)HiddenString(26198), e, HiddenString(17910));
                }
                else if (t == (string)HiddenString(350))
                {
                    o = string.Format((string)HiddenString(26330), e, HiddenString(17910));
                }
                else if (t == (string)HiddenString(400))
                {
                    o = string.Format((string)HiddenString(26458), e, HiddenString(17910));
                }
                else if (t == (string)HiddenString(448))
                {
                    o = string.Format((string)HiddenString(26568), e, HiddenString(17910));
                }
                else if (t == (string)HiddenString(496))
                {
                    o = string.Format((string)HiddenString(26678), e, HiddenString(17910));
                }
                else if (t == (string)HiddenString(688))
                {
                    o = string.Format((string)HiddenString(26788), e, HiddenString(17910));
                }
                else if (t == (string)HiddenString(592))
                {
                    o = string.Format((string)HiddenString(26898), e, HiddenString(17910));
                }

                return o;
            }

            //当前实体类型
            t = AsEntity.GetType().Name;

            // Some format strings are used in both sets, so different type names can yield the
            // same clause.
            if (t == (string)HiddenString(880))
            {
                o = string.Format((string)HiddenString(27008), e, HiddenString(17910));
            }
            else if (t == (string)HiddenString(1004))
            {
                o = string.Format((string)HiddenString(27118), e, HiddenString(17910));
            }
            else if (t == (string)HiddenString(1152))
            {
                o = string.Format((string)HiddenString(26458), e, HiddenString(17910));
            }
            else if (t == (string)HiddenString(1236))
            {
                o = string.Format((string)HiddenString(26568), e, HiddenString(17910));
            }
            else if (t == (string)HiddenString(1300))
            {
                o = string.Format((string)HiddenString(27236), e, HiddenString(17910));
            }
            else if (t == (string)HiddenString(1492))
            {
                o = string.Format((string)HiddenString(27354), e, HiddenString(17910));
            }
            else if (t == (string)HiddenString(1678))
            {
                o = string.Format((string)HiddenString(26788), e, HiddenString(17910));
            }
            else if (t == (string)HiddenString(1610))
            {
                o = string.Format((string)HiddenString(26898), e, HiddenString(17910));
            }

            // Same rule as the early return: empty when no type name matched.
            return o;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string[] SplitByColon(object e)
        {
            // Splits on the full-width colon '：', not the ASCII ':'; a null input becomes an empty
            // string and gives a one-element array.
            return Convert.ToString(e).Split('：');
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetFirstPart(object e)
        {
            // Expects the array from SplitByColon; the first element always exists.
            return ((string[])e)[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetSecondPart(object e)
        {
            // Needs at least two elements, that is, text that held the full-width colon; otherwise
            // indexing throws.
            return ((string[])e)[1];
        }    

        //数据加载处理
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadData()
        {
            // Carries the rows and the total from the query to Apply on the UI thread.
            PageResult pageResult = new PageResult();
            pageResult.Owner = this;

            // Waits until the table is cleared and the wait flag is set before querying.
            Application.Current.Dispatcher.BeginInvoke(new Action(BeginLoading), new object[0]).Wait();

            SleepThread(100);

            // These defaults stay when the system type is neither foreign trade nor manufacturing,
            // so an empty page with total 0 is applied.
            pageResult.Rows = new ObservableCollection<CertificationEntities.IDataInfo>();
            pageResult.Total = 0;

            switch (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType)
            {
                case ETRIMP_Common.CommonEnum.DeclareSystemType.ForeignTrade:
                    // Total is filled through out, so it must be a field of PageResult.
                    pageResult.Rows = QueryWMCertificationData(PageSize, PageCurrent, out pageResult.Total);
                    break;
                case ETRIMP_Common.CommonEnum.DeclareSystemType.Manufacturing:
                    pageResult.Rows = QuerySCCertificationData(PageSize, PageCurrent, out pageResult.Total);
                    break;
                default:
                    break;
            }

            // Waited on so that the ShowCollection snapshot below is taken after Apply has run.
            Application.Current.Dispatcher.BeginInvoke(new Action(pageResult.Apply), new object[0]).Wait();

            // Copied to a list so the loop below does not enumerate the bound collection directly.
            List<CertificationEntities.IDataInfo> currentPage = ShowCollection.ToList();

            //加载已选择数据键值集合
            if (SelectedDC.Count > 0)
            {
                // Rows selected on earlier pages are matched by primary key, so their Selected
                // flag survives paging.
                foreach (CertificationEntities.IDataInfo item in currentPage)
                {
                    //若已选择数据包含此KEY
                    if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                    {
                        item.Selected = true;
                    }
                }
            }

            // Only one entity type name gets the date-time adjustment.
            if (String.Equals((string)HiddenString(27468), AsEntity.GetType().Name))
            {
                ModifyDateTimeToNull(AsEntity.GetType().Name);
            }

            // Invoke is synchronous, so LoadData returns only after EndLoading has run.
            Application.Current.Dispatcher.Invoke(new Action(EndLoading), new object[0]);
        }

        //清空表格数据并显示等待
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BeginLoading()
        {
            // The collection may be null before the first load; clearing removes the old page
            // before the wait indicator shows.
            if (ShowCollection != null)
            {
                ShowCollection.Clear();
            }

            WaitImg = true;
        }

        //加载完成，隐藏等待
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EndLoading()
        {
            // Runs after the Selected flags are restored, so the all-selected state reflects the
            // restored rows.
            RefreshIsAllSelected();
            WaitImg = false;
        }

        //判断值是否非空
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsNotEmpty(object e)
        {
            // Negation of IsEmpty, so both always agree for the same value.
            return !IsEmpty(e);
        }
    }
}
