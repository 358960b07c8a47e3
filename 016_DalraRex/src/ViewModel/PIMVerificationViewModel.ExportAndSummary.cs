/*
 * Exports the verification data as a filled report or as an empty template, saves memo edits as
 * SQL updates, and opens the add or modify dialog for one record, choosing the path in each case
 * by the runtime type name of AsEntity. For RegData and the two adjust types, report rows come
 * from the FVhOpLlfZf dictionary. For any other type, rows are queried through cHLOAgSETr. Export
 * and template both build a DataTable of columns from DeclarationColumns, pass it to the view
 * model of a modal window owned by the active window, and then show that window.
 */
using TalviFen;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using ElraDor;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using Entities;
using DalraRex.Model;
using System.Data.SqlClient;
using ElraDor.WPFWindow;

namespace DalraRex.ViewModel
{
    public partial class PIMVerificationViewModel : ObservableObject
    {
        /// <summary>
        /// 导出报表
        /// </summary>
        private void ExportReport()
        {
            // Any exception from the queries, the casts or the export window goes to
            // catchException with the method name, so it never reaches the command that called
            // this method.
            try
            {
                int total = 0;
                ObservableCollection<ParentClass> exportValuesCollection = null;
                // These three types export the rows already held in FVhOpLlfZf, so here the only
                // check is that the dictionary has entries.
                if (AsEntity.GetType().Name == "RegData" || AsEntity.GetType().Name == "ModifyOrAddVerificationExportAdjust"
                    || AsEntity.GetType().Name == "ModifyOrAddVerificationImportAdjust")
                {
                    if (FVhOpLlfZf == null || FVhOpLlfZf.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "报表中无数据！");
                        return;
                    }
                }
                else
                {
                    //初始化要查询的数据
                    if (AsEntity.GetType().Name == "WageData")
                    {
                        // WageData rows are queried by QueryExportAdjust with the parameters built
                        // by InputCollection and are typed as szchx_fk.
                        exportValuesCollection = new ObservableCollection<ParentClass>(cHLOAgSETr.QueryAndPagingGroupBy<
                           Entities.SC.PIMVerificationEntities.szchx_fk>(
                           "QueryExportAdjust", InputCollection(), null, 0, 0, out total, null));
                    }
                    else
                    {
                        // Every other type name, ProcessingData included, is queried by
                        // QueryImportAdjust and typed as hxbgd_fk.
                        exportValuesCollection = new ObservableCollection<ParentClass>(cHLOAgSETr.QueryAndPagingGroupBy<
                            Entities.SC.PIMVerificationEntities.hxbgd_fk>(
                            "QueryImportAdjust", InputCollection(), null, 0, 0, out total, null));
                    }
                    // A null or empty result shows the no-data message and returns before any
                    // window is created.
                    if (exportValuesCollection == null || exportValuesCollection.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "报表中无数据！");
                        return;
                    }
                }
                // FirstOrDefault gives a null Owner when no application window is active.
                WPF_DataExport wPF_DataExport = new WPF_DataExport()
                {
                    Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive)
                };
                DataTable table = new DataTable();
                // Each key becomes a ColumnName and each value a Caption, so DeclarationColumns
                // sets both the column order and the headers of the report.
                foreach (KeyValuePair<string, string> item in DeclarationColumns)
                {
                    // The two amendment-time keys are skipped, so they never appear as report
                    // columns.
                    if (item.Key == "EntityAmendmentTimeTypeName" || item.Key == "EntityAmendmentTimeType")
                    {
                        continue;
                    }
                    table.Columns.Add(new DataColumn()
                    {
                        ColumnName = item.Key,
                        Caption = item.Value
                    });
                }
                // fedExpress pairs EntityAdjustMode with "(*)" and is passed only for the
                // export-adjust report.
                Dictionary<string, string> fedExpress = new Dictionary<string, string>
                {
                    { "EntityAdjustMode","(*)"}
                };
                // The three in-memory cases pass a new collection of the dictionary values with
                // true as the third argument, and the two queried cases pass false. Any type name
                // outside these five cases still opens the dialog without calling WPF_DataExport.
                switch (AsEntity.GetType().Name)
                {
                    case "RegData":
                        (wPF_DataExport.DataContext as DataExportViewModel).WPF_DataExport(new ObservableCollection<ParentClass>(FVhOpLlfZf.Values.ToList()), table, true, "报关单报表", EntityAttribute, GetAutoCalculationField("RegData"));
                        break;
                    case "ModifyOrAddVerificationExportAdjust":
                        (wPF_DataExport.DataContext as DataExportViewModel).WPF_DataExport(new ObservableCollection<ParentClass>(FVhOpLlfZf.Values.ToList()), table, true, "出口报表", EntityAttribute, GetAutoCalculationField("ModifyOrAddVerificationExportAdjust"), fedExpress);
                        break;
                    case "ModifyOrAddVerificationImportAdjust":
                        (wPF_DataExport.DataContext as DataExportViewModel).WPF_DataExport(new ObservableCollection<ParentClass>(FVhOpLlfZf.Values.ToList()), table, true, "进口报表", EntityAttribute, GetAutoCalculationField("ModifyOrAddVerificationImportAdjust"));
                        break;
                    case "WageData" :
                        (wPF_DataExport.DataContext as DataExportViewModel).WPF_DataExport(exportValuesCollection, table, false, "工费报表", EntityAttribute, GetAutoCalculationField("WageData"));
                        break;
                    case "ProcessingData":
                        (wPF_DataExport.DataContext as DataExportViewModel).WPF_DataExport(exportValuesCollection, table, false, "加工贸易报表", EntityAttribute, GetAutoCalculationField("ProcessingData"));
                        break;
                }
                // ShowDialog blocks until the user closes the export window.
                wPF_DataExport.ShowDialog();
            }
            catch (Exception e)
            {
                catchException(e, "ExportReport");
            }
        }
        /// <summary>
        /// 导出报表模板
        /// </summary>
        public void ExportTemplate()
        {
            try
            {
                // The template window is built the same way as the export window, but it receives
                // only the column table and no rows.
                WPF_DownloadTemplate WPF_DownloadTemplate = new WPF_DownloadTemplate
                {
                    Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive)
                };
                DataTable table = new DataTable();
                // The same two amendment-time keys are left out here, so the template columns
                // match the export columns.
                foreach (KeyValuePair<string, string> item in DeclarationColumns)
                {
                    if (item.Key == "EntityAmendmentTimeTypeName" || item.Key == "EntityAmendmentTimeType")
                    {
                        continue;
                    }
                    table.Columns.Add(new DataColumn()
                    {
                        ColumnName = item.Key,
                        Caption = item.Value
                    });
                }
                Dictionary<string, string> fedExpress = new Dictionary<string, string>
                {
                    { "EntityAdjustMode","(*)"}
                };
                // Only three type names set up a template. For RegData, WageData or any other
                // name, the dialog opens without DownloadTemplate being called.
                switch (AsEntity.GetType().Name)
                {
                    case "ModifyOrAddVerificationExportAdjust":
                        (WPF_DownloadTemplate.DataContext as DownloadTemplateViewModel).DownloadTemplate(table, false, "出口报表", EntityAttribute, GetAutoCalculationField("ModifyOrAddVerificationExportAdjust"), fedExpress);
                        break;
                    case "ModifyOrAddVerificationImportAdjust":
                        (WPF_DownloadTemplate.DataContext as DownloadTemplateViewModel).DownloadTemplate(table, false, "进口报表", EntityAttribute, GetAutoCalculationField("ModifyOrAddVerificationImportAdjust"));
                        break;
                    case "ProcessingData":
                        // For ProcessingData the EntityAdjustMode column is removed before the
                        // template is built, but fedExpress with that key is still passed.
                        if (table.Columns.Contains("EntityAdjustMode"))
                        {
                            table.Columns.Remove("EntityAdjustMode");
                        }
                        (WPF_DownloadTemplate.DataContext as DownloadTemplateViewModel).DownloadTemplate(table, false, "加工贸易报表", EntityAttribute, GetAutoCalculationField("ProcessingData"), fedExpress);
                        break;
                }
                WPF_DownloadTemplate.ShowDialog();
            }
            catch (Exception e)
            {
                catchException(e, "ExportReport");
            }
        }
        #region 调整流水备注修改
        /// <summary>
        /// 保存调整流水备注
        /// </summary>
        private void summaryHandler()
        {
            // One update statement is built for each dictionary entry. The target table is the
            // type name of AsEntity, the entry's EntityCBMemo becomes the new value, and the
            // entry's key becomes the ID.
            List<string> cmds = new List<string>();
            foreach (var item in FVhOpLlfZf)
            {
                // Both the memo and the key go through EscapeSqlValue before they are placed
                // between the single quotes.
                cmds.Add("update " + AsEntity.GetType().Name + " set EntityCBMemo='" + EscapeSqlValue(item.Value.EntityCBMemo) + "' where ID='" + EscapeSqlValue(item.Key) + "';");
            }
            // All statements are sent together in one UserDefineExecute call, and there is no try
            // block here, so a failure reaches the caller.
            cHLOAgSETr.UserDefineExecute(cmds);
        }
        #endregion
        /// <summary>
        /// 打开新增或修改窗口
        /// </summary>
        /// <param name="isNotModify">是否新增</param>
        private void OpenModifyOrAddWindow(bool isNotModify)
        {
            ParentClass entity = null;
            // The message appears only when nothing is selected and the dictionary is empty as
            // well. With no selection but some rows present, the first dictionary value is used
            // instead.
            if (SelectItem == null && FVhOpLlfZf.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请先选择需要修改的数据！");
                return;
            }
            if (SelectItem == null)
            {
                entity = FVhOpLlfZf.First().Value;
            }
            else
            {
                entity = SelectItem;
            }
            // A null AsEntity returns without any message, after the entity has already been
            // chosen.
            if (AsEntity == null)
            {
                return;
            }
            if (AsEntity.GetType().Name == "RegData")
            {
                // RegData checks QueryIsSameRegApply with the parameters of _columnsDecalreItem
                // rather than the chosen entity, and any count above zero stops the add.
                if (cHLOAgSETr.QueryReusltCount("QueryIsSameRegApply", _columnsDecalreItem.GetQueryParameter(), true, "", "", "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "您选择的台账都不相同,不能进行新增！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The order matters: DataContext and ThisWin are set and DataEntity is assigned
                // before Initial runs. IsAdd is set after Initial, from isNotModify.
                WPF_ModifyOrAddVerificationApply cart = new WPF_ModifyOrAddVerificationApply();
                AddUpdJLSBViewModel addUpd = new AddUpdJLSBViewModel();
                cart.DataContext = addUpd;
                cart.AdjustTypeVisibility = Visibility.Visible;
                cart.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                // The window state is always set to Add, whatever isNotModify is.
                cart.ModifyState(WinModificationState.Add);
                addUpd.ThisWin = cart;
                // The entity is cast to jlsb_info, so another type throws InvalidCastException,
                // which is not caught in this method.
                addUpd.DataEntity = ((Entities.SC.PIMVerificationEntities.jlsb_info)entity).Clone();
                addUpd.Initial();
                addUpd.IsAdd = isNotModify;
                ((Window)cart).ShowDialog();
            }
            else if (AsEntity.GetType().Name == "ModifyOrAddVerificationExportAdjust")
            {
                // Unlike RegData, the export-adjust check uses the query parameters of the chosen
                // jlck_info entity with QueryIsSameApply.
                if (cHLOAgSETr.QueryReusltCount("QueryIsSameApply", ((Entities.SC.PIMVerificationEntities.jlck_info)entity).GetQueryParameter(), true, "", "", "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "您选择的台账都不相同,不能进行新增！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                WPF_ModifyOrAddVerificationExportAdjust cart = new WPF_ModifyOrAddVerificationExportAdjust();
                AddUpdExportAjustViewModel addUpd = new AddUpdExportAjustViewModel();
                cart.DataContext = addUpd;
                cart.AdjustTypeVisibility = Visibility.Visible;
                cart.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                cart.ModifyState(WinModificationState.Add);
                addUpd.ThisWin = cart;
                // The export dialog gets the Clone() result of the jlck_info entity, and the cast
                // throws here too if the entity is of another type.
                addUpd.DataEntity = ((Entities.SC.PIMVerificationEntities.jlck_info)entity).Clone();
                addUpd.Initial();
                addUpd.IsAdd = isNotModify;
                ((Window)cart).ShowDialog();
            }
            else if (AsEntity.GetType().Name == "ModifyOrAddVerificationImportAdjust")
            {
                // The import-adjust branch repeats the export steps with jljk_info,
                // QueryIsSameImportApply and the import window and view model.
                if (cHLOAgSETr.QueryReusltCount("QueryIsSameImportApply", ((Entities.SC.PIMVerificationEntities.jljk_info)entity).GetQueryParameter(), true, "", "", "") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "您选择的台账都不相同,不能进行新增！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                WPF_ModifyOrAddVerificationImportAdjust cart = new WPF_ModifyOrAddVerificationImportAdjust();
                AddUpdImportAdjustViewModel addUpd = new AddUpdImportAdjustViewModel();
                cart.DataContext = addUpd;
                cart.AdjustTypeVisibility = Visibility.Visible;
                cart.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
                cart.ModifyState(WinModificationState.Add);
                addUpd.ThisWin = cart;
                addUpd.DataEntity = ((Entities.SC.PIMVerificationEntities.jljk_info)entity).Clone();
                addUpd.Initial();
                // As in the other branches, ShowDialog runs only after IsAdd is set, so the dialog
                // opens with the add or modify flag already in place.
                addUpd.IsAdd = isNotModify;
                ((Window)cart).ShowDialog();
            }
        }
    }
}
