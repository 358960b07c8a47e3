/*
 * Handles the window and command actions of the audit-feedback view model: loading and closing
 * windows, opening the read-in dialog, passing the feedback list to IntegrationPlatViewModel,
 * exporting it, filtering it, and saving reasons for selected rows. The methods share state held
 * on the partial class, chiefly allFeedbackList (the full set) and shfkList (the filtered view),
 * plus IndexOfFeedBack and several flyout flags. ShowReadInWindow resets those flags and sets
 * IndexOfFeedBack before its modal dialog opens, and CloseImportWindow later reads IndexOfFeedBack
 * to decide how that dialog ends. Most failures are written to WriteLog rather than shown to the
 * user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using DetailEntities.SC;
using ElraDor.Helper;
using System.Data;
using System.Windows;
using ElraDor.WPFWindow;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 加载页面
        /// </summary>
        /// <param name="b"></param>
        private void LoadWindow(Window b)
        {
            // Loading goes through DispatcherHelper so that LoadData runs on the UI thread.
            DispatcherHelper.CheckBeginInvokeOnUI(delegate { this.LoadData(); });
        }

        public void LoadData()
        {
            // LoadData only forwards to NB0qJQLov6; being public, other code can trigger the same
            // reload.
            NB0qJQLov6();
        }

        /// <summary>
        /// 返回关闭导入界面
        /// </summary>
        /// <param name="b"></param>
        private void CloseImportWindow(Window b)
        {
            // The flyout is closed whatever IndexOfFeedBack holds.
            this.IsZsFeedBackOpenFlyoutPanel = false;
            // Only indices 2 to 5 set DialogResult, which closes a window opened with ShowDialog.
            // Any other value, such as the 1 set by ShowReadInWindow, leaves the window open.
            switch (this.IndexOfFeedBack)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                    {
                        b.DialogResult = false;
                        break;
                    }
            }
            // ObjMethodB03 runs on the UI thread on every path, whether or not the window was
            // closed.
            DispatcherHelper.CheckBeginInvokeOnUI(delegate { this.ObjMethodB03(); });
        }

        /// <summary>
        /// Any argument that is not a Window throws InvalidCastException here.
        /// </summary>
        private static void CloseWindow(object vObj)
        {
            ((Window)vObj).Close();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="b"></param>
        private void CloseWhenIdle(Window b)
        {
            // The window stays open while the progress bar is Visible; Hidden and Collapsed both
            // allow closing.
            if (this.ProgressBarVisibility != Visibility.Visible)
            {
                b.Close();
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="b"></param>
        private void InitFeedBackPage(Window b)
        {
            // The prompt text is set on AuditFeedBackViewModel.instance, a different singleton
            // from this class.
            QksmPageVisibility = Visibility.Collapsed;
            AuditFeedBackViewModel.instance.shfkTextVisibility = Visibility.Visible;
            AuditFeedBackViewModel.instance.shfkText = "没有导入有反馈的审核反馈，请点击导入反馈数据";
        }

        /// <summary>
        /// 打开读入界面
        /// </summary>
        private void ShowReadInWindow()
        {
            // The dialog shares the static instance as its DataContext, so its bindings read and
            // write this view model's state.
            ReadIn ri1 = new ReadIn { Owner = Application.Current.MainWindow };
            ri1.DataContext = instance;
            // The path and flags are reset before ShowDialog because that call blocks until the
            // dialog closes. Setting IndexOfFeedBack to 1 means CloseImportWindow will not set
            // DialogResult.
            this.FilePath = "";
            IsOpenSuccessFlyoutPanel = false;
            IsSecuessReadInFlyoutPanel = false;
            IsZsFeedBackOpenFlyoutPanel = false;
            IndexOfFeedBack = 1;
            ri1.ShowDialog();
        }

        /// <summary>
        /// 读入导入的文件数据
        /// </summary>
        /// <param name="b"></param>
        private void ReadInAndRefresh(Window b)
        {
            // The window is closed first, and only then is the audit data read.
            b.Close();
            ReadAuditDataList();
        }

        private void ImportFeedBack(Window b)
        {
            try
            {
                // A non-empty list is assigned by reference to IntegrationPlatViewModel before
                // UpdateShfkWindow runs. A null or empty list shows a prompt and hands nothing
                // over.
                if (shfkList != null && shfkList.Count() != 0)
                {
                    IntegrationPlatViewModel.instance.shfkList = shfkList;
                    IntegrationPlatViewModel.instance.UpdateShfkWindow();
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请打开已经审核的检查结果文件！");
                    return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged by message; the user sees nothing.
                WriteLog.Instance.Write(ex.Message, "TALVILIO.IntegrationPlatWPF.ViewModel:AuditingFeedbackViewModel.cs->Exc_ImportFeedBack");
            }
        }

        private static void ExportFeedBack(object vObj)
        {
            try
            {
                // The prompt is shown before the list is checked, so it appears even when feedback
                // exists.
                IntegrationPlatViewModel.instance.MessageShow("清选择一个已经反馈过的审核结果");

                if (IntegrationPlatViewModel.instance.shfkList == null || IntegrationPlatViewModel.instance.shfkList.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请导入或选择一个已经反馈过的审核结果");
                    return;
                }

                // ClearFKcolumn runs before FKColumns is read. Each entry's key becomes a column
                // name and its value the caption, giving an empty table that acts as the export
                // layout.
                DataTable dataviewList = new DataTable();
                IntegrationPlatViewModel.instance.ClearFKcolumn();
                Dictionary<string, string> FKColumns = IntegrationPlatViewModel.instance.FKColumns;

                //构造DataTable
                foreach (var item in FKColumns)
                {
                    var column = new DataColumn();
                    column.ColumnName = item.Key;
                    column.Caption = item.Value;
                    dataviewList.Columns.Add(column);
                }
                //有反馈的数据表
                WinDataExport dataView = new WinDataExport { Owner = Application.Current.MainWindow };
                ((DataExportVM)dataView.DataContext).WPF_DataExport(IntegrationPlatViewModel.instance.shfkList, dataviewList);
                // ShowDialog blocks until the export window closes.
                dataView.ShowDialog();
            }
            catch (Exception ex)
            {
                WriteLog.Instance.Write(ex.Message, "TALVILIO.IntegrationPlatWPF.ViewModel:AuditingFeedbackViewModel.cs->Exc_ImportFeedBack");
            }

        }

        /// <summary>
        /// 切换Tab时，页面控件的的重新加载
        /// </summary>
        private void ShowQksmPage()
        {
            QksmPageVisibility = Visibility.Visible;
            // For the "*" area code, the view switches to tab 1 and the feedback text is hidden.
            // ReadAuditFeedBackQksm runs in both cases.
            if (ETRIMP_Common.GlobalSystemParam.TheAreaCode == "*")
            {
                TabSelectedIndex = 1;
                AuditFeedBackViewModel.instance.shfkTextVisibility = Visibility.Collapsed;
                AuditFeedBackViewModel.instance.shfkText = "对于省级用户，反馈功能不可用。";
                BJVisibily = Visibility.Visible;
            }
            this.ReadAuditFeedBackQksm();
        }

        /// <summary>
        /// 根据输入条件初始化界面数据
        /// 根据输入的孙查询条件进行查询
        /// </summary>
        private void FilterFeedBackList()
        {
            try
            {
                // With no source data, shfkList is left unchanged.
                if (allFeedbackList != null && allFeedbackList.Count() > 0)
                {
                    // The combo box index picks the field to filter on. Indices outside 0 to 3
                    // leave shfkList unchanged unless the query is empty.
                    switch (SelectCommboxIndex)
                    {
                        case 0: shfkList = new ObservableCollection<shyd_fk>(allFeedbackList.Where(b => { return b.PersonId.Contains(QueryBgdNo); })); break;
                        case 1: shfkList = new ObservableCollection<shyd_fk>(allFeedbackList.Where(b => { return b.ChkResId.Contains(QueryBgdNo); })); break;
                        // The query is upper-cased because Contains is case-sensitive, so table
                        // names are matched in upper case.
                        case 2: shfkList = new ObservableCollection<shyd_fk>(allFeedbackList.Where(b => { return b.TableName.Contains(QueryBgdNo.ToUpper()); })); break;
                        case 3:
                            {
                                // Status text maps to a number: "是" or "已反馈" gives 1, "否" or "未反馈"
                                // gives 0, and any other non-empty text gives 2. For example,
                                // "未反馈" holds neither of the first two strings, so it gives 0 and
                                // keeps the rows with FkStatus 0.
                                decimal search = 0;
                                if (QueryBgdNo.Contains("是") || QueryBgdNo.Contains("已反馈"))
                                {
                                    search = 1;
                                }
                                else if (QueryBgdNo.Contains("否") || QueryBgdNo.Contains("未反馈"))
                                {
                                    search = 0;
                                }
                                else if (!String.IsNullOrEmpty(QueryBgdNo))
                                {
                                    search = 2;
                                }
                                shfkList = new ObservableCollection<shyd_fk>(allFeedbackList.Where(b => { return b.FkStatus == search; }));
                                break;
                            }
                    }
                    // An empty query restores the full list after whichever case ran.
                    if (String.IsNullOrEmpty(QueryBgdNo)) { shfkList = new ObservableCollection<shyd_fk>(allFeedbackList); }
                }
            }
            catch (Exception ex)
            {
                WriteLog.Instance.Write(ex.Message, "TALVILIO.IntegrationPlatWPF.ViewModel:AuditingFeedbackViewModel.cs->Fun_ImportFeedBack");
            }
        }

        /// <summary>
        /// 拿到选中单元格的方法
        /// </summary>
        private void SaveQksmReason()
        {
            try
            {
                // SelectedCollection must run first to fill SelectedDC. A null and an empty
                // selection get the same prompt.
                this.SelectedCollection();
                if (SelectedDC == null)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请先选择需要标记为原因的单元格！");
                    return;
                }
                else if (SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请先选择需要标记为原因的单元格！");
                    return;
                }
                // Empty reason text returns silently, with no message.
                if (String.IsNullOrEmpty(this.QksmText) == true)
                {
                    return;
                }
                this.InsertQksmData();
            }
            catch (Exception ex)
            {
                WriteLog.Instance.Write(ex.Message, "TALVILIO.IntegrationPlatWPF.ViewModel:AuditingFeedbackViewModel.cs->Exc_FKReason");
            }
        }


        /// <summary>
        /// 检查选中单元格后保存未反馈原因
        /// </summary>
        private void SaveSelectedQksmReason()
        {
            try
            {
                this.SelectedCollection();
                // Every selected row must have a non-empty FkResId. Unlike SaveQksmReason, the
                // reason text is not checked here.
                if (SelectedDC != null && SelectedDC.Count() != 0)
                {

                    StringBuilder se = new StringBuilder();
                    foreach (KeyValuePair<String, shyd_fk> fk in SelectedDC)
                    {
                        if (string.IsNullOrEmpty(fk.Value.FkResId))
                        {
                            // Each row that lacks FkResId adds one clause ending in a full-width
                            // comma.
                            se.Append(string.Format("缺少光盘用户ID-{0}和单位代码-{1}，", fk.Value.PersonId, fk.Value.AreaCode));
                        }
                    }
                    if (se.Length > 0)
                    {
                        // The last comma is removed and replaced by "。". Two missing rows give
                        // "…，…。", and nothing is saved.
                        ETRIMP_MessageBoxWPF.Show(null, se.Remove(se.Length - 1, 1).ToString() + "。");
                        return;
                    }
                    else
                    {
                        this.InsertQksmData();
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请先选择需要标记为原因的单元格！");
                    return;
                }
            }
            catch (Exception ex)
            {
                WriteLog.Instance.Write(ex.Message, "TALVILIO.IntegrationPlatWPF.ViewModel:AuditingFeedbackViewModel.cs->Exc_FKReason");
            }
        }

        /// <summary>
        /// 是否全选按钮的点击事件
        /// </summary>
        private void SelectAll()
        {
            // The current IsAllSelected value is passed on, so the checkbox state decides whether
            // rows are selected or cleared.
            this.IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 审核反馈导出
        /// </summary>
        /// <param name="b"></param>
        private void ExportFeedBackData(Window b)
        {
            // Export stops at a null or empty shfkList. Otherwise FTMSY3CDVD runs on the UI
            // thread.
            if (this.shfkList == null || this.shfkList.Count() == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "没有反馈数据，无法导出！", msgBoxIcon: ETRIMP_MessageBoxIcon.Information);
                return;
            }

            DispatcherHelper.CheckBeginInvokeOnUI(delegate { this.FTMSY3CDVD(); });
        }
    }
}
