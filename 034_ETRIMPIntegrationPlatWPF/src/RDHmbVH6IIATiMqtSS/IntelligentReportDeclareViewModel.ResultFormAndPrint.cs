/*
 * Turns a declaration-result table into the DeclareResultForm list and prepares and prints report
 * data sets from it. FillDeclareResultForm rebuilds the list and marks which entries can be
 * previewed. p0j0I9lrHQ then fills printItems with one PrintCollectionEntity per report to print,
 * chosen by the current declaration system type. zHE03TVOOW either opens the print panel for all
 * reports or prints one entry already in printItems, so p0j0I9lrHQ has to run before a
 * single-report print. Both public methods log exceptions instead of throwing them.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;

namespace RDHmbVH6IIATiMqtSS
{
    /// <summary>
    ///     申报结果视图模式
    /// </summary>
    internal partial class IntelligentReportDeclareViewModel : ObservableObject
    {
        /// <summary>
        /// Rebuilds DeclareResultForm from scratch and reads the first three columns by position,
        /// so the table needs at least three columns.
        /// </summary>
        private void FillDeclareResultForm(DataTable table)
        {
            DeclareResultForm.Clear();
            SetViewSort(table.DefaultView, HiddenString(91916));
            // Copies the sorted view into a new table; looping over the original table's Rows
            // would ignore the sort set just above.
            table = table.DefaultView.ToTable();
            foreach (DataRow row in table.Rows)
            {
                var form = new vBwa32aY1CdAPCxWG1.vo9i6I2ZihQVWTT5N7();
                form.ID = row[0].ToString();
                form.Num = ToInt(row[1].ToString());
                form.IO14vFPKef = row[2].ToString();
                // Preview is visible only when the item count is positive and the IO14vFPKef
                // value, wrapped in the same HiddenString(16340) value on both sides, is found in
                // chosenReportCodes; every other entry is collapsed.
                if (GetReportItemNum(form) > 0 &&
                    StringContains(chosenReportCodes,
                        (string)HiddenString(16340) + form.IO14vFPKef + (string)HiddenString(16340)))
                    SetReportItemIsPreview(form, Visibility.Visible);
                else
                    SetReportItemIsPreview(form, Visibility.Collapsed);
                DeclareResultForm.Add(form);
            }
        }

        public void zHE03TVOOW(string reportCode = "")
        {
            try
            {
                // A null or empty code means all reports: the panel slides in and the list is
                // built by BuildPrintListForAllReports on a task, so this call returns at once.
                if (string.IsNullOrEmpty(reportCode))
                {
                    PrintVisibily = Visibility.Visible;
                    PrintAnima = "Slide_Up";
                    StartNew(GetTaskFactory(), new Action(BuildPrintListForAllReports));
                }
                else
                {
                    // Looks up an entry that p0j0I9lrHQ or the all-reports path already added; the
                    // first table of its ReportBind data set is what gets printed.
                    var printItem = printItems.First(entity => entity.reportCode == reportCode);
                    if (printItem != null)
                    {
                        var dialog = new Frm_PrintDialog();
                        PrintReportInDialog(dialog, GetPrintTableReportName(printItem),
                            ((DataSet)printItem.ReportBind).Tables[0],
                            ReportParametersToArray(printItem.PrintReportParameterList), GetCurrentSBVersionType(printItem),
                            null);
                        ShowControl(dialog);
                    }
                }
            }
            catch (Exception ex)
            {
                // Print errors are only logged, so callers get no failure signal.
                LogHlp.Error(ex, "打印失败！");
            }
        }

        public void p0j0I9lrHQ(string reportCode = "")
        {
            try
            {
                // Nothing happens while DeclareResultForm is empty, so FillDeclareResultForm has
                // to run first.
                if (DeclareResultForm.Count > 0)
                {
                    // printItems is cleared on every call, so each call replaces the earlier print
                    // list rather than adding to it.
                    printItems.Clear();
                    // The common-report data set is queried once, shared by every
                    // BuildReportParameters call below, and disposed when the block ends.
                    using (var commonReports = (DataSet)QuerySysInfo(xpZermitWQ)) //常用报表
                    {
                        if (!string.IsNullOrEmpty(reportCode))
                        {
                            // Printing one named report skips the item-count, exclusion and
                            // version-type checks used for the full list.
                            var selected = DeclareResultForm.First(form => form.IO14vFPKef == reportCode);
                            if (selected != null)
                            {
                                var structureSet = (DataSet)QueryTable(xpZermitWQ,
                                    GetReportTableName(selected.IO14vFPKef), cp0ejRGr3H);
                                NameReportDataSet(structureSet, selected.IO14vFPKef);
                                printItems.Add(new PrintCollectionEntity
                                {
                                    reportCode = selected.IO14vFPKef,
                                    ReportBind = structureSet,
                                    Title = GetReportTitle(selected.IO14vFPKef),
                                    PrintReportParameterList =
                                        BuildReportParameters(selected.IO14vFPKef, structureSet, commonReports),
                                    reportCodes = GlobalSystemParam.CurrentSBVersionType.ToString()
                                });
                            }
                        }
                        else
                        {
                            foreach (var form in DeclareResultForm)
                            {
                                // In submit mode, entries with no items and three excluded codes
                                // are skipped, and each remaining report is read with QueryTable
                                // using cp0ejRGr3H.
                                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.提交申报)
                                {
                                    if (GetReportItemNum(form) <= 0) continue;
                                    if (form.IO14vFPKef == (string)HiddenString(4948) ||
                                        form.IO14vFPKef == (string)HiddenString(6878) ||
                                        form.IO14vFPKef == (string)HiddenString(91944)) continue;
                                    var structureSet = (DataSet)QueryTable(xpZermitWQ,
                                        GetReportTableName(form.IO14vFPKef), cp0ejRGr3H);
                                    NameReportDataSet(structureSet, form.IO14vFPKef);
                                    printItems.Add(new PrintCollectionEntity
                                    {
                                        reportCode = form.IO14vFPKef,
                                        ReportBind = structureSet,
                                        Title = GetReportTitle(form.IO14vFPKef),
                                        PrintReportParameterList =
                                            BuildReportParameters(form.IO14vFPKef, structureSet, commonReports),
                                        reportCodes = GlobalSystemParam.CurrentSBVersionType.ToString()
                                    });
                                }
                                else if (GlobalSystemParam.CurrentSBVersionType ==
                                         CommonEnum.DeclareSystemType.批量申报)
                                {
                                    // In batch mode, an entry needs a positive item count and a
                                    // match in chosenReportCodes, the same test
                                    // FillDeclareResultForm uses for preview, so the print list
                                    // matches the previewable entries. Any other system type adds
                                    // nothing.
                                    if (GetReportItemNum(form) <= 0) continue;
                                    if (!StringContains(chosenReportCodes,
                                            (string)HiddenString(16340) + form.IO14vFPKef +
                                            (string)HiddenString(16340))) continue;
                                    DataSet inputSet;
                                    // For this one code, the rows are fetched and then filtered in
                                    // memory through a DataView, and the result is copied into a
                                    // new data set.
                                    if (form.IO14vFPKef == (string)HiddenString(14712))
                                    {
                                        inputSet = new DataSet();
                                        var queryResult = (DataSet)QueryTableWM(xpZermitWQ,
                                            (string)HiddenString(92456), GetReportTableName(form.IO14vFPKef), "");
                                        var view = new DataView(queryResult.Tables[0]);
                                        SetViewRowFilter(view, GetReportFilter(form.IO14vFPKef));
                                        // OriginalRows keeps unchanged and deleted rows and the
                                        // original values of modified rows; added rows drop out.
                                        view.RowStateFilter = DataViewRowState.OriginalRows;
                                        inputSet.Tables.Add(view.ToTable());
                                    }
                                    else
                                    {
                                        // Other codes pass the report filter into the query joined
                                        // to "@ZLLX", so filtering happens in the query itself.
                                        inputSet = (DataSet)QueryTableWM(xpZermitWQ, "",
                                            GetReportTableName(form.IO14vFPKef),
                                            ConcatTwo("@ZLLX", GetReportFilter(form.IO14vFPKef)));
                                    }

                                    // The first table is named after the code, except that "SBBZR"
                                    // becomes "SBBZRY".
                                    SetTableName(inputSet.Tables[0],
                                        form.IO14vFPKef == "SBBZR" ? "SBBZRY" : form.IO14vFPKef);
                                    // Codes listed in HiddenString(92482) are renamed again,
                                    // overwriting the name set just above with the code minus
                                    // HiddenString(92590).
                                    if (StringContains(HiddenString(92482),
                                            (string)HiddenString(16340) + form.IO14vFPKef +
                                            (string)HiddenString(16340)))
                                        SetTableName(inputSet.Tables[0],
                                            form.IO14vFPKef.Replace((string)HiddenString(92590), ""));
                                    // Each entity stores the current system type as a string in
                                    // reportCodes.
                                    printItems.Add(new PrintCollectionEntity
                                    {
                                        reportCode = form.IO14vFPKef,
                                        ReportBind = inputSet,
                                        Title = GetReportTitle(form.IO14vFPKef),
                                        PrintReportParameterList =
                                            BuildReportParameters(form.IO14vFPKef, inputSet, commonReports),
                                        reportCodes = GlobalSystemParam.CurrentSBVersionType.ToString()
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Because printItems was cleared before the failing query, it may hold only the
                // reports added before the error.
                ETRIMP_ControlLibrary.LogHlp.Error(ex, "数据获取失败！");
            }
        }
    }
}
