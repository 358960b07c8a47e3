/*
 * Command handlers behind the customs-declaration grid: adding a supplier, filtering, deleting,
 * importing, exporting, opening a row's detail and loading one page of data. Most handlers end by
 * clearing the grid or check boxes and calling QueryData, so the grid is reloaded from the current
 * filter chips in ListBoxItems and the current page settings. Deletion and page loading run work
 * off the UI thread and send WaitImg and collection updates back through
 * Application.Current.Dispatcher. Rows stay ticked across reloads because LoadPageData re-marks
 * any row whose CodeTS is a key in SelectedDC.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ElraDor.Helper;
using Entities;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using System.Windows.Media;
using Entities.WM.RiskControlEntities;
using MahApps.Metro.Controls;
using Entities.MatchingDocuments;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationGhsViewModel : ObservableObject
    {
        /// <summary>
        /// 添加供应商
        /// </summary>
        /// <param name="parameter"></param>
        void AddCustomsNotificationRecord(object parameter)
        {
            try
            {
                // Stays null unless the supplier dialog is shown, so for any other tab the method
                // returns before anything is reloaded.
                bool? isTrue = null;
                if (SelectTag.ToString() == "2")
                {
                    WPF_ModifyOrAddSupplier import = new WPF_ModifyOrAddSupplier();
                    import.Visibility = Visibility.Visible;
                    import.Owner = parameter as Window;
                    ModifyOrAddSupplierViewModel importModel = (ModifyOrAddSupplierViewModel)import.DataContext;
                    importModel.Initial();
                    importModel.ThisWin = import;
                    // ShowDialog gives true or false once the window closes, so the grid refreshes
                    // whether the dialog was confirmed or cancelled.
                    isTrue = import.ShowDialog();
                }
                if (!isTrue.HasValue)
                    return;
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
            }
            catch (Exception ex)
            {
                ToLogFile(ex, "添加供应商错误");
            }
        }

        /// <summary>
        /// 报关数据上传
        /// </summary>
        void Up1()
        {
            try
            {
                DeclarationsCollection.Clear();
                QueryData();
            }
            catch (Exception ex)
            {
                ToLogFile(ex, "报关数据上传错误：");
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="parameter"></param>
        void Query(ExCommandParameter parameter)
        {
            try
            {
                // An empty search box leaves the filter chips and the grid as they are.
                if (string.IsNullOrEmpty(QueryContent))
                {
                    return;
                }
                string SearchContent = (string)SearchItem.ColumnName;
                if (SearchContent != null)
                {
                    // Each searchable column has a single reusable chip. Searching "上海" on 始发港
                    // sets its header to "始发港：上海", and a later search on the same column replaces
                    // that text rather than adding a second chip.
                    if (SearchContent == "始发港")
                    {
                        SearchKeyItem.Header = String.Format("始发港：{0}", QueryContent);
                        if (!ListBoxItems.Contains(SearchKeyItem))
                        {
                            ListBoxItems.Add(SearchKeyItem);
                        }
                    }
                    else if (SearchContent == "供应商")
                    {
                        SearchTypeItem.Header = String.Format("供应商：{0}", QueryContent);
                        if (!ListBoxItems.Contains(SearchTypeItem))
                        {
                            ListBoxItems.Add(SearchTypeItem);
                        }
                    }
                }
                // The clear-all-filters button is shown only while at least one chip remains.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Collapsed;
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
                // The search box is cleared after the reload, so the next query begins empty.
                QueryContent = "";
            }
            catch (Exception ex)
            {
                ToLogFile(ex, "查询报关单错误：");
            }
        }

        /// <summary>
        /// 打开详情
        /// </summary>
        /// <param name="parameter"></param>
        void OpenDetail(ExCommandParameter parameter)
        {
            try
            {
                // A parameter whose EventArgs are not mouse-button args throws here, and the catch
                // below logs it.
                MouseButtonEventArgs args = (MouseButtonEventArgs)parameter.EventArgs;
                if (args.ChangedButton != MouseButton.Left) return;
                DependencyObject originalsource = args.OriginalSource as DependencyObject;
                // Walks up the visual tree from the clicked element until it reaches a row or a
                // check box. A click outside any row, such as on a header, runs out to null.
                while (originalsource != null && !(originalsource is DataGridRow) && !(originalsource is CheckBox))
                {
                    originalsource = (DependencyObject)VisualTreeHelper.GetParent(originalsource);
                }
                // Clicks on a row's check box only toggle the check and do not open the detail
                // form.
                if (originalsource == null || originalsource is CheckBox) return;
                if (((DataGrid)parameter.Sender).SelectedItem == null) return;
                DoubleClickOpenChildForm(parameter.Parameter);
            }
            catch (Exception ex)
            {
                ToLogFile(ex, "添加供应商错误");
            }
        }

        /// <summary>
        /// 下载商品编码状态（将预归类反馈zip下载到本地目录）
        /// </summary>
        /// <param name="parameter"></param>
        void DownloadCommodityCodeState(object parameter)
        {
            OpenUpdateForm(parameter, false);
        }

        /// <summary>
        /// 删除
        /// </summary>
        void Delete(MetroWindow parameter)
        {
            try
            {
                SelectedCustomsCollection();
                // SelectedCustomsCollection fills SelectedDC from the ticked rows, so it must run
                // before the count is checked.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "至少选中一条记录");
                    return;
                }
                string message = "请问确定要删除选中 " + SelectedDC.Count().ToString() + " 条报关单吗？";
                bool? isTrue = ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OkCancel);
                // The delete runs as a Task so the UI thread is free to show the wait indicator
                // while DeleteData runs.
                if (isTrue == true)
                    Task.Factory.StartNew(ExecuteDelete);
            }
            catch (Exception ex)
            {
                ToLogFile(ex, "删除报关单错误");
            }
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        void ExecuteDelete()
        {
            try
            {
                // Invoke blocks until the UI thread has set WaitImg, so the indicator is on before
                // the delete starts.
                Application.Current.Dispatcher.Invoke(new Action(BeginLoadData));
                Thread.Sleep(80);
                DeleteData();
                Application.Current.Dispatcher.Invoke(new Action(EndLoadData));
                // ClearCheckBox and QueryData run on the worker thread after the delete, reloading
                // the grid without the removed records.
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                ToLogFile(ex, "添加供应商错误");
                // WaitImg is turned off on failure as well, and the user sees a failure message.
                Application.Current.Dispatcher.Invoke(new Action(EndLoadDataError));
            }
        }

        /// <summary>
        /// 开始加载数据
        /// </summary>
        void BeginLoadData()
        {
            WaitImg = true;
        }

        /// <summary>
        /// 加载错误
        /// </summary>
        void EndLoadDataError()
        {
            WaitImg = false;
            ETRIMP_MessageBoxWPF.Show(null, "删除失败");
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        void EndLoadData()
        {
            WaitImg = false;
            // The grid is emptied here and refilled by the QueryData call that follows in
            // ExecuteDelete.
            DeclarationsCollection.Clear();
        }

        /// <summary>
        /// 公共导出
        /// </summary>
        /// <param name="parameter"></param>
        void ExportData1(object parameter)
        {
            CommonExport(parameter);
        }

        /// <summary>
        /// 导入
        /// </summary>
        void ImportData()
        {
            WPF_Import importWindow = new WPF_Import();
            ImportViewModel import = (ImportViewModel)importWindow.DataContext;
            import._theCurrentEntityType = this.TheCurrentEntityType;
            import._condition.Add("始发港", "始发港");
            import.tabName = "InvoiceNotificationGhs";
            // The owner is whichever application window is active, or null if none is.
            importWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(item => item.IsActive);
            var isTrue = importWindow.ShowDialog();
            // Unlike adding a supplier, only a confirmed import (true) reloads the grid.
            if (isTrue != true)
                return;
            ClearCheckBox();
            QueryData();
        }

        /// <summary>
        /// 全部取消
        /// </summary>
        void CancelFilter()
        {
            // Unlike EmptyFilter, this goes through CancelFilterCondition and leaves the chips and
            // EmptyFilterVisibility as they are.
            CancelFilterCondition();
            QueryData();
        }

        /// <summary>
        /// 清空自定义查询
        /// </summary>
        void EmptyFilter()
        {
            try
            {
                ListBoxItems.Clear();
                EmptyFilterVisibility = Visibility.Collapsed;
                QueryData();
            }
            catch (Exception ex)
            {
                ToLogFile(ex, "清空自定义查询失败：");
            }
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        void LoadPageData()
        {
            try
            {
                // BeginInvoke followed by Wait blocks this worker thread until the UI thread has
                // turned on the wait indicator.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                Thread.Sleep(80);
                int n = 0;
                ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
                // GetLimitData returns the rows for PageCurrent at PageSize rows per page and
                // gives the total match count through n, which drives TotalCount for paging.
                tempCollection = GetLimitData(InputCollection(), this.PageSize, this.PageCurrent, out n);
                // The new collection and count are set on the UI thread because bound properties
                // and ObservableCollection must be changed there.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DeclarationsCollection = tempCollection;
                    TotalCount = n;
                }));//多线程进行单线程封送，防止线程间异常
                // The list is a copy, so setting IsChecked below does not iterate the bound
                // collection itself.
                List<ParentClass> list = DeclarationsCollection.ToList();
                if (SelectedDC.Count() > 0)
                {
                    foreach (ParentClass item in list)
                    {
                        // Ticked rows are remembered by CodeTS. A row ticked on page 1 is shown
                        // ticked again when the user returns to page 1.
                        if (SelectedDC.Keys.Contains(item.CodeTS))
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                ModifyViewData();
                RefreshViewData();
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
            catch (Exception ex)
            {
                // The wait indicator is cleared on failure too, so the grid is not left showing
                // the loading image.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                ToLogFile(ex, "报关数据上传错误：");
            }
        }
    }
}
