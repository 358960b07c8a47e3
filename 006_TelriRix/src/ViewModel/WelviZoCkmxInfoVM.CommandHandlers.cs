/*
 * Handles the commands of the customs declaration screen. Nearly every handler creates a WPF
 * window, makes the first active application window its Owner, fills the window's DataContext from
 * this view model's state (SelectedDC, CargoOrProduct, sWhere), and shows it modally. After some
 * dialogs close, the handler reloads the grid through f_Refresh or CargoOrProductQuery. The
 * double-click handler walks up the visual tree from the clicked element to decide whether a
 * declaration should open. Exceptions are caught in most handlers and reported through Console,
 * ShowError or LogException, so a failure does not leave the command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ETRIMP_BusinessLogic;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using MiroMex;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using ElraDor.WPFWindow;
using WPF = System.Windows; 
namespace TelriRix.ViewModel
{
    public partial class WelviZoCkmxInfoVM : ScreenViewModel
    {
        /// <summary>
        /// 双击行打开报关单
        /// </summary>
        /// <param name="e"></param>
        private static void HandleDataGridDoubleClick(object e)
        {
            try
            {
                // The cast throws if the command did not carry mouse button arguments; the catch
                // below then writes the error to the console.
                MouseButtonEventArgs args = (MouseButtonEventArgs)GetCommandEventArgs(e);
                // Only a left-button double-click goes on; right or middle double-clicks return
                // without opening anything.
                if (args.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                // OriginalSource is the innermost element hit, such as text inside a cell, so its
                // parents must be walked to learn whether the click fell on a row.
                DependencyObject dpo = args.OriginalSource as DependencyObject;
                while (dpo != null) //逐级回溯
                {
                    // A click inside a CheckBox ends the walk, so toggling a row's check mark
                    // never opens the declaration.
                    if (dpo is CheckBox)
                    {
                        break;
                    }
                    else if (dpo is DataGridRow)
                    {
                        // The row found only confirms the click was on a row; the data item itself
                        // is the SelectedItem of the command sender, which is cast to a DataGrid.
                        CustomsDeclarationForExport row = (CustomsDeclarationForExport)((DataGrid)GetCommandSender(e)).SelectedItem;
                        if (row == null)
                        {
                            return;
                        }
                        CustomerDeclarationQuery query = new CustomerDeclarationQuery();
                        // The declaration is reloaded by its bgd_no with a fixed second argument;
                        // the result is a list and may hold several items.
                        IList<CustomsDeclarationForExport> data = query.GetBgdDataByBgdnoPrint(row.bgd_no, "52170");
                        List<CustomsDeclarationForExport> exportList = data.ToList();
                        // Each reloaded item gets a barcode: its bgd_no becomes a report
                        // parameter, is Base64-encoded and is stored through SetBarCode.
                        exportList.ForEach(item =>
                        {
                            SetBarCode(item, EncodeBytesToBase64(CreateReportParameter(new ReportParameterEwmHelper(), item.bgd_no)));
                        });
                        ElraDor.WPFControl.ETRIMP_CustomsDeclarationForExportReportWPF customsReport = new ElraDor.WPFControl.ETRIMP_CustomsDeclarationForExportReportWPF();
                        // The report control's DataContext is cast to CustomsDeclarationViewModel;
                        // the collection is assigned before ApplyCollectionDetail runs on that
                        // view model.
                        CustomsDeclarationViewModel reportViewModel = (CustomsDeclarationViewModel)customsReport.DataContext;
                        reportViewModel.CustomscCollection = new ObservableCollection<CustomsDeclarationForExport>(data);
                        ApplyCollectionDetail(reportViewModel);
                        WPF_CustomsDeclarationShow wPF_CustomsDeclarationShow = new WPF_CustomsDeclarationShow();
                        CustomsDeclarationShowViewModel showViewModel = (CustomsDeclarationShowViewModel)wPF_CustomsDeclarationShow.DataContext;
                        SetPrintButtonVisibility(showViewModel, Visibility.Visible);
                        SetBgdName(showViewModel, LookupString(22252));
                        // The report control is hosted inside the grid named gri of the display
                        // window.
                        wPF_CustomsDeclarationShow.gri.Children.Add(customsReport);
                        // If no window is active, FirstOrDefault returns null and the dialog opens
                        // without an owner.
                        wPF_CustomsDeclarationShow.Owner = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault((w) => w.IsActive);
                        wPF_CustomsDeclarationShow.ShowDialog();
                        // Returning after the dialog is required: dpo is not changed in this
                        // branch, so without it the loop would reopen the dialog again and again.
                        return;
                    }
                    else
                    {
                        // At the root of the visual tree GetParent returns null, which ends the
                        // loop without opening anything.
                        dpo = VisualTreeHelper.GetParent(dpo);  //逐级向上寻找父对象
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console; the user sees no message.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 下载日志
        /// </summary>
        private static void ShowDownloadLog()
        {
            // The download log opens modally; nothing is reloaded after it closes.
            DownloadLog downloadLog = new DownloadLog();
            downloadLog.Owner = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault((w) => w.IsActive);
            downloadLog.ShowDialog();
        }

        /// <summary>
        /// 格式化订单
        /// </summary>
        private void OpenReportApplication()
        {
            try
            {

                // Any exception while creating or showing the report window is reported to the
                // user through ShowError.
                SingleReportWindow singleReportWindow = new SingleReportWindow();
                singleReportWindow.Owner = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault((w) => w.IsActive);

                singleReportWindow.ShowDialog();
            }
            catch (Exception e)
            {
                this.ShowError(e);
            }
        }

        /// <summary>
        /// 图标路径
        /// </summary>
        /// <param name="e"></param>
        private void f_InitializedMaximize(Window e)
        {
            // The parameter e is not used; IconPath gets the string form of the 46.png image, the
            // same value UpdateWindowState sets when it restores the window to Normal.
            IconPath = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Resource/Images/46.png", UriKind.Relative)).ToString();
        }
        /// <summary>
        /// 窗口最小化
        /// </summary>
        /// <param name="e"></param>
        private static void MinimizeWindow(object e)
        {
            ((Window)e).WindowState = WPF.WindowState.Minimized;
        }
        /// <summary>
        /// 窗口最大化
        /// </summary>
        /// <param name="e"></param>
        private void UpdateWindowState(Window e)
        {
            // This toggles the state. Maximized or Minimized goes back to Normal with icon 46.png,
            // and Normal goes to Maximized with icon 47.png. For example, clicking twice from
            // Normal gives Maximized, then Normal.
            if (e.WindowState != WPF.WindowState.Normal)
            {
                e.WindowState = WPF.WindowState.Normal;
                IconPath = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Resource/Images/46.png", UriKind.Relative)).ToString();
            }
            else
            {
                e.WindowState = WPF.WindowState.Maximized;
                IconPath = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Resource/Images/47.png", UriKind.Relative)).ToString();
            }
        }
        private void QueryCargoOrProduct()
        {
            // This only forwards to CargoOrProductQuery.
            CargoOrProductQuery();
        }
        /// <summary>
        /// 查看更多申报单数据
        /// </summary>
        private void OpenFirstApplication()
        {
            // OpenFirstApplication and OpenSecondApplication pass fixed identifiers to
            // OpenApplication.
            OpenApplication("WPF_ReportPrint.MoreSBD");
        }
        /// <summary>
        /// 查看详情
        /// </summary>
        private void OpenSecondApplication()
        {
            OpenApplication("WPF_ReportPrint.BGDZL");
        }
        private void OpenThirdApplication()
        {
            // This identifier comes from LookupString and is cast to string before it is passed.
            OpenApplication((string)LookupString(25824));
        }
        /// <summary>
        /// 打印选项
        /// </summary>
        private void OpenFormat()
        {
            try
            {
                WPF_PrintingOptions wPF_PrintingOptions = new WPF_PrintingOptions();
                wPF_PrintingOptions.Owner = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault((w) => w.IsActive);
                WPF_PrintingOptions e = wPF_PrintingOptions;
                // Declaration numbers are passed only when at least one row is selected; with none
                // selected, the print options dialog opens without them.
                if (SelectedDC.Count > 0)
                {
                    // The selected bgdno values are joined in the dictionary's enumeration order,
                    // each followed by a comma, as the print options split them. For example, A1
                    // and B2 become A1,B2, and TrimEnd(',') then removes the trailing comma.
                    string bgdnos = "";
                    foreach (KeyValuePair<string, CustomsDeclarationForExport> entry in SelectedDC)
                    {
                        bgdnos = bgdnos + entry.Value.bgd_no + ",";
                    }
                    if (!string.IsNullOrEmpty(bgdnos))
                        bgdnos = bgdnos.TrimEnd(',');
                    SetPrintingBgdNo(e.DataContext, bgdnos);
                }
                e.ShowDialog();
                // f_Refresh runs only after the modal dialog closes, so the grid shows any changes
                // made in print options.
                f_Refresh();
            }
            catch (Exception rr)
            {
                // Failures are logged with a fixed code string instead of being shown.
                LogException(rr, "011-EE01003");
            }
        }
        private void SelectAllChecks()
        {
            try
            {
                // SelectAllChecks and ClearAllChecks differ only in the flag passed to
                // GetCheckData; errors in either are written to the console.
                GetCheckData(true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        private void ClearAllChecks()
        {
            try
            {
                GetCheckData(false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 订单分配
        /// </summary>
        private void ShowAllocationRelations()
        {
            try
            {
                WPF_AllocationRelations wPF_AllocationRelations = new WPF_AllocationRelations();
                wPF_AllocationRelations.Owner = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault((w) => w.IsActive);
                WPF_AllocationRelations e = wPF_AllocationRelations;

                // The window is already constructed, but with no selection it is never shown; the
                // message box result is ignored.
                if (this.SelectedDC == null || this.SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择数据！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OKCancel);
                    return;
                }
                ((AllocationRelationsVM)e.DataContext).Wpf_AllocationRelations(new ObservableCollection<CustomsDeclarationForExport>(this.SelectedDC.Values.ToList()), CargoOrProduct);
                // CargoOrProductQuery runs after the allocation dialog closes, so allocation
                // changes show in the grid.
                e.ShowDialog();
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 数据下载
        /// </summary>
        private void HandleImportDownload()
        {
            try
            {
                // SelectTag picks the download window; any other tag value does nothing.
                if (SelectTag.ToString() == "TelriRix.QCKGD")
                {
                    WPF_ImprotDownloadInfo wPF_ImprotDownloadInfo = new WPF_ImprotDownloadInfo();
                    wPF_ImprotDownloadInfo.Owner = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault((w) => w.IsActive);
                    InitializeImportDownload(wPF_ImprotDownloadInfo.DataContext);
                    wPF_ImprotDownloadInfo.ShowDialog();
                    // Both download branches reload through f_Refresh once their dialog closes.
                    f_Refresh();
                }
                else if (SelectTag.ToString() == "TelriRix.BGDQC")
                {
                    WPF_DownloadInfo wPF_DownloadInfo = new WPF_DownloadInfo();
                    wPF_DownloadInfo.Owner = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault((w) => w.IsActive);
                    InitializeDeclarationLoad(wPF_DownloadInfo.DataContext);
                    wPF_DownloadInfo.ShowDialog();
                    f_Refresh();
                }
            }
            catch (Exception ex)
            {
                // Load failures from either branch go to LogException with a fixed message.
                LogException(ex, "数据LoadDoloadData加载出错。");
            }
        }
        /// <summary>
        /// 数据导出
        /// </summary>
        private void DataExport()
        {
            try
            {
                WPF_DataExport wPF_DataExport = new WPF_DataExport();
                wPF_DataExport.Owner = System.Windows.Application.Current.Windows.OfType<Window>().FirstOrDefault((w) => w.IsActive);
                WPF_DataExport e = wPF_DataExport;
                ((DataExportVM)e.DataContext).CargoOrProduct = this.CargoOrProduct;//获取导出类型
                ((DataExportVM)e.DataContext).strWhere = sWhere;
                // SetIsAllFields is given true on the export view model before the column layout
                // is attached.
                SetIsAllFields(e.DataContext, true);
                ((DataExportVM)e.DataContext).EntityXml = new BatchModifying().LoadDataBgdColumns();
                // The table only carries the column layout; no rows are added here. Each
                // dictionary key becomes a column name and each value becomes its caption.
                DataTable dt = new DataTable();

                // Product exports use CustomsDeclarationColumns; every other CargoOrProduct value
                // uses CargoColumns.
                Dictionary<string, string> dicColumns = this.cargoOrProduct == Inquire.Product ? this.CustomsDeclarationColumns : this.CargoColumns;
                foreach (KeyValuePair<string, string> corp in dicColumns)
                {
                    dt.Columns.Add(new DataColumn()
                    {
                        ColumnName = corp.Key,
                        Caption = corp.Value
                    });
                }
                // Selection is checked only after the window and columns are prepared; with
                // nothing checked, the method returns and the export window is never shown.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选勾选！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OKCancel);
                    return;
                }
                ((DataExportVM)e.DataContext).YbgDataExport(new ObservableCollection<CustomsDeclarationForExport>(this.SelectedDC.Values.ToList()), dt);
                e.ShowDialog();
            }
            catch (Exception ex)
            {
                // Export errors are written only to the console.
                Console.WriteLine(ex);
            }
        }
    }
}
