/*
 * Two private actions of the view model are defined here. Export opens a modal export dialog that
 * receives an empty table built from EntityColumns, plus EntityAttribute. Batch edit converts the
 * selected items in SelectedDC into a table and opens a modal batch-edit dialog. If that dialog
 * returns true, the selection is cleared and QueryTable reloads the data.
 */
using CertificationEntities;
using SyneTia.Model;
using SyneTiaBizLogic;
using SyneTia.View;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Application = System.Windows.Application;

namespace SyneTia.ViewModel
{
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// 导出到excel
        /// </summary>
        /// <param name="e"></param>
        private void ExportToXml(Window e)
        {
            // Any exception here is rethrown wrapped, with its full text as the message, so the
            // caller sees both the text and the inner exception.
            try
            {
                // When nothing is loaded, the user only sees an information box and no export
                // dialog opens.
                if (_dataCollection.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请优先加载所需导出的数据", ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // This table gets columns but never rows, so it carries only the column layout to
                // the export dialog.
                DataTable expdataTable01 = new DataTable();
                try
                {
                    // Each pair becomes one column, with the key as ColumnName and the value as
                    // Caption; for example ("Name","名称") gives column Name with caption 名称.
                    foreach (KeyValuePair<string, string> keyValuePair in EntityColumns)
                    {
                        DataColumn dataColumn = new DataColumn();
                        expdataTable01.Columns.Add(dataColumn);
                        dataColumn.ColumnName = keyValuePair.Key;
                        dataColumn.Caption = keyValuePair.Value;
                    }
                    WPF_DataExport wPF_DataExport = new WPF_DataExport()
                    {
                        Owner = e
                    };
                    ((DataExportViewModel)wPF_DataExport.DataContext).TempTable = expdataTable01;
                    ((DataExportViewModel)wPF_DataExport.DataContext).EntityXml = this.EntityAttribute;
                    // ShowDialog blocks until the dialog closes, so the finally block disposes the
                    // table only after the dialog is done with it.
                    wPF_DataExport.ShowDialog();
                }
                finally
                {
                    if(expdataTable01 != null) { expdataTable01.Dispose(); }
                }
            }
            catch (Exception ex)
            {
                // Wrapping keeps the original exception as InnerException.
                throw new Exception(ex.ToString(), ex);

            }
        }

        /// <summary>
        /// 批量编辑
        /// </summary>
        private void BatchEdit()
        {
            try
            {
                // The selected values of SelectedDC are turned into table rows by
                // CommonFunctions.ToDataTable.
                DataTable dataTable = CommonFunctions.ToDataTable(SelectedDC.Values.ToList());
                try
                {
                    dataTable.Columns.Add("EditTable");
                    if (dataTable != null)
                    {
                        // With zero rows no dialog opens and nothing else happens.
                        if (dataTable.Rows.Count > 0)
                        {
                            WPF_BatchModifying BatchModifying = new WPF_BatchModifying();
                            // The owner is the currently active window, or null when no window is
                            // active.
                            BatchModifying.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(win => win.IsActive);
                            string entityName01 = string.Empty;
                            // The table is named after the entity name resolved from the runtime
                            // type of AsEntity.
                            entityName01 = CertificationHelper.GetEntityName(this.AsEntity.GetType(), ETRIMP_Common.CommonEnum.XtHelperType.Entity);
                            dataTable.TableName = entityName01;
                            {
                                BatchEditViewModel batchEditViewModel = (BatchEditViewModel)BatchModifying.DataContext;
                                batchEditViewModel.EntityAttribute = _entityAttribute;
                                batchEditViewModel.OperatingData = dataTable;
                                batchEditViewModel.SelCntText = string.Format("批量编辑（共{0}条）", dataTable.Rows.Count);
                                // SetComboxColunms is called only after EntityAttribute and
                                // OperatingData are assigned.
                                batchEditViewModel.SetComboxColunms();
                                batchEditViewModel.SelectedCollection = new ObservableCollection<IDataInfo>(SelectedDC.Values.ToList());
                                batchEditViewModel.EntityType = SelectedDC.Values.First().GetType();
                            }
                            var result = BatchModifying.ShowDialog();
                            var res = result;
                            // ShowDialog returns a nullable bool, and only true triggers the reset
                            // and reload.
                            if (res == true)
                            {
                                IsAllSelected = false;
                                ClearSelection();
                                Application.Current.Dispatcher.Invoke(new Action(() => { QueryTable(); }));
                                QueryTable();
                            }
                        }
                    }
                }
                finally
                {
                    if (dataTable != null) dataTable.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Unlike the export, failures here are reported to the user through
                // HandlerWPFError instead of being rethrown.
                ex.HandlerWPFError($"未正确选中要批量编辑的数据");
            }
        }
    }
}
