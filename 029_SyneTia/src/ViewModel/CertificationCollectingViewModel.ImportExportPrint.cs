/*
 * Import, select-all, export, print and item-number rearrangement commands of the certification
 * collecting view model. Each command opens a modal dialog owned by the currently active window,
 * then usually refreshes the grid with QueryTable. The commands share state with the rest of the
 * class: shfkList feeds export and print, SelectedDC feeds rearrangement, and IsAllSelected and
 * ShowCollection are reset after changes. Failures are caught and logged, not rethrown.
 */
using ElraDor.LogTools;
using SyneTiaBizLogic;
using ElraDor.WPFWindow;
using EvmeBex;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_Common;

namespace SyneTia.ViewModel
{
    public partial class CertificationCollectingViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 从证书结果中导入进口商品明细制作证书
        /// </summary>
        private void ImportCustomDeclaration()
        {
            try
            {
                // The runtime type name of AsEntity picks the import dialog. For example, an
                // entity of type "zygjzmdz_info4" opens CustomsDeclarationImport. Unmatched names
                // open nothing but still reach the refresh below.
                var curTypeName = (string)AsEntity.GetType().Name.Clone();
                switch (curTypeName)
                {
                    case "zygjzmdz_info4":
                    case "zrjkmsgmszDZ_info":
                        {
                            CustomsDeclarationImport window = new CustomsDeclarationImport();
                            // FirstOrDefault yields null when no window is active, in which case
                            // the dialog opens without an owner.
                            window.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
                            window.ShowDialog();
                            break;
                        }
                    case "huanjingspzmdz_info1":
                    case "fxzmdz_info4":
                        {
                            WPF_CustomsDeclarationImport window1 = new WPF_CustomsDeclarationImport();
                            window1.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
                            // The dialog's DataContext must already be a
                            // CustomsDeclarationImportViewModelJy; otherwise the cast throws and
                            // the outer catch logs it. SetWindow is called before ShowDialog
                            // because ShowDialog blocks until the dialog closes.
                            CustomsDeclarationImportViewModelJy custvm = (CustomsDeclarationImportViewModelJy)window1.DataContext;
                            custvm.SetWindow(window1);
                            window1.ShowDialog();
                            break;
                        }
                }
                // Runs after any dialog closes, clearing the select-all state before the table is
                // requeried.
                this.IsAllSelected = false;
                QueryTable();
            }
            catch (Exception ex)
            {
                LogHelper.ErrorLog(ex, "从证书结果中导入进口商品明细制作证书时出现问题。");
            }
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        private void AllSelectChanged()
        {
            // Passes the already-updated IsAllSelected value on, so this must run after the
            // property changes.
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="window"></param>
        private void DataExport(Window window)
        {
            try
            {
                ReadAuditDataList_SHFK();
                // Export continues only when shfkList holds items after the re-read above; null
                // and empty both show the same prompt.
                if (shfkList == null || shfkList.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, Resources.NoSelect, caption: ETRIMP_MessageBoxCaption.Prompt, msgBoxIcon: ETRIMP_MessageBoxIcon.Information, msgBoxButtons: ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // Builds a row-less table whose columns come from FKColumns: each key becomes a
                // column name and each value its caption. The rows are supplied separately as
                // shfkList.
                System.Data.DataTable dt = new DataTable();
                InitFKColumns();
                foreach (var kv in FKColumns)
                {
                    DataColumn dc = new DataColumn();
                    dc.ColumnName = kv.Key;
                    dc.Caption = kv.Value;
                    dt.Columns.Add(dc);
                }
                var dataExport = new WPF_DataExportDZ()
                {
                    Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true),
                    DataContext = new DataExportDzViewModel()
                };
                ((DataExportDzViewModel)dataExport.DataContext).WPF_DataExport(shfkList, dt);
                // Modal, so the method returns only after the export dialog closes.
                dataExport.ShowDialog();
                return;

            }
            catch (Exception ex)
            {
                LogHelper.ErrorLog(ex, "导出数据失败。");
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="window"></param>
        private void Print(Window window)
        {
            try
            {
                // Unlike export, shfkList is used as it stands without being re-read first.
                if (shfkList == null)
                {
                    ETRIMP_MessageBoxWPF.Show(null, Resources.NoSelect, caption: ETRIMP_MessageBoxCaption.Prompt, msgBoxIcon: ETRIMP_MessageBoxIcon.Information, msgBoxButtons: ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (shfkList.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, Resources.NoSelect, caption: ETRIMP_MessageBoxCaption.Prompt, msgBoxIcon: ETRIMP_MessageBoxIcon.Information, msgBoxButtons: ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The parameterless overload does the printing once the list is known to be
                // non-empty.
                Print();
            }
            catch (Exception ex)
            {
                LogHelper.ErrorLog(ex, "导出数据失败。");
            }
        }

        /// <summary>
        /// 重排项号
        /// </summary>
        private void RearrangeItemNo()
        {
            try
            {
                SelectedCustomsCollection();
                // SelectedDC is read after SelectedCustomsCollection runs; an empty selection
                // shows a prompt and stops.
                if (SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, Resources.NoSelect, caption: ETRIMP_MessageBoxCaption.Prompt, msgBoxIcon: ETRIMP_MessageBoxIcon.Information, msgBoxButtons: ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The using block disposes the table when the dialog work ends.
                using (DataTable dt = CommonFunctions.ToDataTable<CertificationEntities.IDataInfo>(SelectedDC.Values.ToList()))
                {
                    // Remove throws if the column is absent, which the outer catch logs.
                    dt.Columns.Remove("IsSelected");
                    if (dt == null || dt.Rows.Count <= 0)
                    {
                        return;
                    }
                    var rearrangeWindow = new WPF_RearrangementOfItemNo();
                    rearrangeWindow.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
                    // The table is named from the entity's type name through XtHelper.
                    dt.TableName = XtHelper.GetXtName(AsEntity.GetType().Name, ETRIMP_Common.CommonEnum.XtHelperType.Table);
                    var rearrangeViewModel = (RearrangementOfItemNoViewModel)rearrangeWindow.DataContext;
                    rearrangeViewModel.OperatingData = dt;
                    rearrangeViewModel.SelectRowsText = string.Format("共 {0} 条数据", dt.Rows.Count);
                    // The certificate number comes from the first selected entry's primary key.
                    rearrangeViewModel.CertificateNo = SelectedDC.Values.First().GetPrimaryKeyValue();
                    var result = rearrangeWindow.ShowDialog();//打开重排项号界面
                    // Only a true dialog result continues; a false result leaves the selection and
                    // grid untouched.
                    if (!result.Value)
                    {
                        return;
                    }
                    this.IsAllSelected = false;
                    ClearSelection();
                    // Dispatcher.Invoke runs synchronously on the UI thread, so the collection is
                    // empty before QueryTable reloads it.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ShowCollection.Clear();
                    }));
                    QueryTable();
                }
            }
            catch (Exception ex)
            {
                LogHelper.ErrorLog(ex, "计数单位编辑失败。");
            }
        }
    }
}
