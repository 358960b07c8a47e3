/*
 * Prepares the customer evaluation page's data export. MenuTag picks a list title and decides
 * which columns of the selected DataTable are renamed, added or removed, and which EntityAttribute
 * columns are hidden. The selected objects, the adjusted table, the title and EntityAttribute then
 * go to the export dialog's view model, and the dialog is shown. All column edits are made on the
 * passed table before that hand-off, so they must come first, with SortExportColumns after the
 * additions in the branches that call it.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 客户分类评估页面视图模型
    /// </summary>
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="wpfDataExport">导出视图</param>
        /// <param name="selectTable">选中数据</param>
        protected override void DataExport(RCDataExport wpfDataExport, DataTable selectTable)
        {
            string columnText;
            DataRow row;
            // The Sensitive rename runs before the switch. The table must have a POINT column and
            // no TOTAL_POINT column, because the DataColumnCollection indexer returns null for a
            // missing name and a duplicate column name throws.
            if (MenuTag == "Sensitive")
            {
                selectTable.Columns["POINT"].ColumnName = "TOTAL_POINT";
            }
            // The title stays empty for any MenuTag not handled below, and the export then gets an
            // empty title.
            columnText = string.Empty;
            switch (MenuTag)
            {
                case "Customer":
                    columnText = "客户清单";
                    break;
                case "Sensitive":
                    AddVisibleColumn(selectTable, "REMARK", null, -1);
                    columnText = "敏感客户清单";
                    break;
                // General and NonSensitive share all their column work and differ only in the
                // title.
                case "General":
                case "NonSensitive":
                    AddVisibleColumn(selectTable, "REMARK", null, -1);
                    if (MenuTag == "General")
                    {
                        columnText = "一般客户清单";
                    }
                    else
                    {
                        columnText = "不敏感客户清单";
                    }
                    // This is the same POINT rename the Sensitive tag gets before the switch, so
                    // these two tags also need a POINT column in the table.
                    selectTable.Columns["POINT"].ColumnName = "TOTAL_POINT";
                    // This is the only call that passes a header text; every other call passes
                    // null.
                    AddVisibleColumn(selectTable, "CPT1_POINT", "初评得分", -1);
                    AddVisibleColumn(selectTable, "OPINION", null, -1);
                    AddVisibleColumn(selectTable, "ADDITEM", null, -1);
                    AddVisibleColumn(selectTable, "CPT2_POINT", null, -1);
                    AddVisibleColumn(selectTable, "FINAL_POINT", null, -1);
                    // Runs after the additions above, as in the other branches that sort.
                    SortExportColumns();
                    break;
                case "Missing":
                    columnText = "缺失客户清单";
                    break;
                case "Classify":
                    // Customized setups hide result columns through EntityAttribute instead of
                    // adding point columns, while other setups add the three point columns.
                    if (RiskControlViewModel.Instence.IsCustomized)
                    {
                        if (RiskControlViewModel.Instence.isWZF)
                        {
                            EntityAttribute["CPT1_RESULT"]["Column_Visible"] = "0";
                            EntityAttribute["CPT2_RESULT"]["Column_Visible"] = "0";
                            EntityAttribute["FINAL_RESULT"]["Column_Visible"] = "0";
                            // The isWZF path also drops the name, type and ID number columns, and
                            // adds CUSTOMERNO with index 0 instead of the -1 used elsewhere.
                            RemoveVisibleColumn(selectTable, "CUSTOMERNAME");
                            RemoveVisibleColumn(selectTable, "CUSTOMERTYPE");
                            RemoveVisibleColumn(selectTable, "IDNO");
                            AddVisibleColumn(selectTable, "CUSTOMERNO", null, 0);
                            // With no selection, one placeholder row is added with a marker text
                            // in ID, so the export does not come out empty.
                            if (SelectedDC == null || SelectedDC.Count == 0)
                            {
                                row = selectTable.NewRow();
                                row["ID"] = "无数据";
                                selectTable.Rows.Add(row);
                            }
                        }
                        else
                        {
                            // Unlike the isWZF path, this path also hides CPT1_POINT and leaves
                            // the table's columns untouched.
                            EntityAttribute["CPT1_RESULT"]["Column_Visible"] = "0";
                            EntityAttribute["CPT2_RESULT"]["Column_Visible"] = "0";
                            EntityAttribute["FINAL_RESULT"]["Column_Visible"] = "0";
                            EntityAttribute["CPT1_POINT"]["Column_Visible"] = "0";
                        }
                    }
                    else
                    {
                        AddVisibleColumn(selectTable, "CPT1_POINT", null, -1);
                        AddVisibleColumn(selectTable, "CPT2_POINT", null, -1);
                        AddVisibleColumn(selectTable, "FINAL_POINT", null, -1);
                    }
                    // The title here depends only on the declared system version type, not on the
                    // customization flags.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Standard)
                    {
                        columnText = "金融行业以外敏感客户清单";
                    }
                    else
                    {
                        columnText = "金融行业以外不敏感客户清单";
                    }
                    SortExportColumns();
                    break;
                case "FirstEvaluate":
                    AddVisibleColumn(selectTable, "CPT2_POINT", null, -1);
                    AddVisibleColumn(selectTable, "FINAL_POINT", null, -1);
                    SortExportColumns();
                    columnText = "初评客户清单";
                    break;
                case "SecondEvaluate":
                    columnText = "复评客户清单";
                    break;
                case "FinalEvaluate":
                    columnText = "终评客户清单";
                    break;
                case "Evaluate":
                    // Evaluate adds the date, org, state and evaluation date columns along with
                    // the three point columns before sorting.
                    AddVisibleColumn(selectTable, "DATADATE", null, -1);
                    AddVisibleColumn(selectTable, "ORGNO", null, -1);
                    AddVisibleColumn(selectTable, "STATE", null, -1);
                    AddVisibleColumn(selectTable, "EVALDATE", null, -1);
                    AddVisibleColumn(selectTable, "CPT1_POINT", null, -1);
                    AddVisibleColumn(selectTable, "CPT2_POINT", null, -1);
                    AddVisibleColumn(selectTable, "FINAL_POINT", null, -1);
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Standard)
                    {
                        columnText = "评估客户清单";
                    }
                    else
                    {
                        columnText = "金融行业以外评估客户清单";
                    }
                    SortExportColumns();
                    break;
                case "Adjust":
                    columnText = "调整客户清单";
                    break;
                case "History":
                    columnText = "历史客户清单";
                    // ID and SEQNO are passed with index Count - 1, not the -1 used by the other
                    // branches, and this branch does not sort.
                    AddVisibleColumn(selectTable, "ID", null, selectTable.Columns.Count - 1);
                    AddVisibleColumn(selectTable, "SEQNO", null, selectTable.Columns.Count - 1);
                    // As in Classify, an empty selection gets a single placeholder row, here with
                    // the marker text in CUSTOMERNO.
                    if (SelectedDC == null || SelectedDC.Count == 0)
                    {
                        row = selectTable.NewRow();
                        row["CUSTOMERNO"] = "无数据";
                        selectTable.Rows.Add(row);
                    }
                    break;
            }
            ((RCDataExportViewModel)wpfDataExport.DataContext).WPF_DataExport(new ObservableCollection<ParentClass>(SelectedDC.Values.ToList()),
                    selectTable, true, columnText, EntityAttribute);
            // The dialog opens only after WPF_DataExport has received the selected objects, the
            // table, the title and EntityAttribute.
            wpfDataExport.ShowDialog();
        }
    }
}
