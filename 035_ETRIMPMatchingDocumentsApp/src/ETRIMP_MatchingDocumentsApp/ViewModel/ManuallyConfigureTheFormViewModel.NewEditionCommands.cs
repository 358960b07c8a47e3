/*
 * Numbers detail rows, exposes the new-edition grid commands and runs the MTS matching pass.
 * MTSMethod builds a BindingHelpers object as the shared state for the whole pass: current maximum
 * serial numbers, the company checking flag, remark texts per invoice key, a status picked from
 * the matching type and, under the FENTALIX setting, seller-invoice matches per invoice. It then
 * clears the detail lists, runs every matching model through that state, and finally hands results
 * to the UI thread. Calls that touch bound collections go through Dispatcher.Invoke, which waits
 * until the UI thread has finished them, so they stay in order.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;
using MahApps.Metro.Controls;
using Entities.InvoiceEntities;
using ElraDor.Model;
using ElraDor;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手工配载逻辑
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Both lists are optional; a null or empty list is skipped. Export and import rows get
        /// separate sequences, each seeded with "1", and each row's sb_no is what Calculation_sbno
        /// derives from the value given to the row before it.
        /// </summary>
        private void AssignSbNumbers(
      List<ExportDetails> exportDetailss = null,
      List<ImportDetails> importDetailss = null)
        {
            string str = "1";
            if (exportDetailss != null && exportDetailss.Count > 0)
            {
                foreach (ExportDetails exportDetails in exportDetailss)
                {
                    str = this.Calculation_sbno(str);
                    exportDetails.sb_no = str;
                }
            }
            string str3 = "1";
            if (importDetailss != null && importDetailss.Count > 0)
            {
                foreach (ImportDetails importDetails in importDetailss)
                {
                    str3 = this.Calculation_sbno(str3);
                    importDetails.sb_no = str3;
                }
            }
        }

        /// <summary>
        /// Each read of one of these properties builds a new RelayCommand, so the bound control
        /// keeps whichever instance it read.
        /// </summary>
        public ICommand BgdSearchNewCommand => new RelayCommand(() => this.RefreshBgdFilter());

        public ICommand FpSearchNewCommand => new RelayCommand(() => this.RefreshFpFilter());

        public ICommand DataGridDeclaration_SortingBgdNew => new RelayCommand<ExCommandParameter>(delegate (ExCommandParameter parameterEx)
        {
            this.DataGridBgdSorting(parameterEx);
        });

        public ICommand BgdDeleteNewCommand => new RelayCommand(() => this.RemovePreviousEntryAndSelectFirst());

        public ICommand BgdDeleteAllNewCommand => new RelayCommand(() => this.RemoveItemsWithoutFpDocuments());

        public ICommand FpDeleteNewCommand => new RelayCommand(() => this.RefreshSelectedFpState());

        public ICommand FpDeleteAllNewCommand => new RelayCommand(() => this.ClearSelectedFpAndRecalculate());

        /// <summary>
        /// 提交匹配数据
        /// </summary>
        public ICommand SubmitNewCommand => new RelayCommand<MetroWindow>(delegate (MetroWindow window)
        {
            // The command parameter, the calling window, is passed on to the workflow.
            this.RunAutoMatchingWorkflow(window);
        });

        public void MTSMethod()
        {
            try
            {
                BindingHelpers bindingHelpers = new BindingHelpers();
                bindingHelpers.Owner = this;
                string str = string.Empty;
                // The serial-number mode decides the scope of the maximum-number lookup: either
                // the association number alone, or the declaration year together with
                // PcOfDeclaration.
                bindingHelpers.ExportNumber = new OptionXmlCommon().GetSerialNumberOrderByWays();
                if (bindingHelpers.ExportNumber == CommonEnum.SerialTypeEnum.ByAssociationNumber.ToString())
                {
                    str = string.Format("DeclarationType='14' and AssociationNumber='{0}'", EscapeSqlLiteral(this.AssociationNumber));
                }
                else
                {
                    str = string.Format("DeclarationType='14' and YearOfDeclaration='{0}' and PcOfDeclaration='{1}'", EscapeSqlLiteral(this.YearOfDeclaration), EscapeSqlLiteral(this.PcOfDeclaration));
                }
                // The leading " and " joins this filter to the condition Get_maxsbno builds.
                // PadLeft widens the result to four characters, so "7" becomes "0007", while
                // longer values stay unchanged. The ExportDetails maximum goes to ImportNumber and
                // the ImportDetails maximum to CurrencyCode.
                bindingHelpers.ImportNumber = matchingDocumentBizLogic.Get_maxsbno("ExportDetails", " and " + str).PadLeft(4, '0');
                bindingHelpers.CurrencyCode = matchingDocumentBizLogic.Get_maxsbno("ImportDetails", " and " + str).PadLeft(4, '0');
                matchingDocumentBizLogic.GetTableInfo<AdjustmentCommodityCode>(null);
                bindingHelpers.CustomerName = this.AssociationNumber;
                bindingHelpers.CompanyCheckFlag = false;
                DataSet tableResult = matchingDocumentBizLogic.GetTableResult("select CompanyBusinessCheckingIndicator from declaration_general", "");
                try
                {
                    if ((tableResult != null) && (tableResult.Tables.Count > 0))
                    {
                        if (tableResult.Tables[0].Rows.Count > 0)
                        {
                            // bool.TryParse accepts only "True" or "False", ignoring case and
                            // surrounding whitespace; any other stored value, or an empty table,
                            // leaves CompanyCheckFlag false.
                            bool.TryParse(tableResult.Tables[0].Rows[0]["CompanyBusinessCheckingIndicator"].ToString(), out bindingHelpers.CompanyCheckFlag);
                        }
                    }
                }
                finally
                {
                    if (tableResult != null)
                    {
                        tableResult.Dispose();
                    }
                }
                bindingHelpers.DeclarationNumber = string.Empty;
                bindingHelpers.ContractNumber = string.Empty;
                bindingHelpers.ReferenceCode = string.Empty;
                bindingHelpers.IsMatched = false;
                bindingHelpers.DeclarationNumber = bindingHelpers.CustomerName;
                bindingHelpers.ExportLookup = new Dictionary<string, string>();
                if (this.IsAssociationNoByGhs)
                {
                    // Each group key is a set of invoice names. The first new name gets
                    // CustomerName as its remark, and each later new name gets ResolveYearText
                    // applied to the previous remark. With names A, B and C, B maps to
                    // ResolveYearText(CustomerName) and C to ResolveYearText of B's remark. A name
                    // already present is skipped and does not advance the chain. The last remark
                    // ends up in fpRemark.
                    var groups = this.matchingModels.GroupBy(GetFpNames).Select(x => new { Group = x });
                    string remark = "";
                    foreach (var group in groups)
                    {
                        foreach (string key in group.Group.Key)
                        {
                            if (bindingHelpers.ExportLookup.ContainsKey(key))
                            {
                                continue;
                            }
                            if (!string.IsNullOrEmpty(remark))
                            {
                                remark = this.ResolveYearText(remark);
                            }
                            else
                            {
                                remark = bindingHelpers.CustomerName;
                            }
                            bindingHelpers.ExportLookup.Add(key, remark);
                        }
                    }
                    this.fpRemark = remark;
                }
                bindingHelpers.ImportLookup = new Dictionary<string, string>();
                bindingHelpers.SelectedStatus = string.Empty;
                // The status is Default for type 0 or WZF, Manual for MTS_ZDPD_SD and Automatic
                // for MTS_ZDPD_ZD; any other type leaves it empty.
                if ((this.TheCurrentMatchingType == 0) || (this.TheCurrentMatchingType == MatchingType.WZF))
                {
                    bindingHelpers.SelectedStatus = CommonEnum.MxSjlyEnum.Default.ToString();
                }
                if (this.TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD)
                {
                    bindingHelpers.SelectedStatus = CommonEnum.MxSjlyEnum.Manual.ToString();
                }
                else if (this.TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
                {
                    bindingHelpers.SelectedStatus = CommonEnum.MxSjlyEnum.Automatic.ToString();
                }
                bindingHelpers.SelectedIds = new List<string>();
                if (GlobalSystemParam.FENTALIXCompanyUsing && (this.TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD))
                {
                    if (this.matchingModels.Where(IsFirstKeyMatch).Count() > 0)
                    {
                        FpGroupScope3 fpScope = new FpGroupScope3();
                        fpScope.Scope = bindingHelpers;
                        fpScope.Codes = new List<string>();
                        foreach (MatchingModifyNewModel modifyNewModel3 in this.matchingModels.Where(IsSecondKeyMatch))
                        {
                            foreach (NewMatchingFpModel fpModel in modifyNewModel3.Fp)
                            {
                                // The key is the invoice code followed directly by the number,
                                // with no separator; the same form is used for SelectedIds below.
                                fpScope.Codes.Add(fpModel.FpDm + fpModel.FpNo);
                            }
                            modifyNewModel3.xfsFp.Clear();
                        }
                        IEnumerable<InvoiceItem> enumerable3 = this.XfsfpCollectionZdpd.Where(fpScope.ContainsInvoiceNo);
                        if ((enumerable3 != null) && (enumerable3.Count<InvoiceItem>() > 0))
                        {
                            foreach (MatchingModifyNewModel modifyNewModel in this.matchingModels)
                            {
                                // Only models flagged "Y" look for seller invoices. An invoice
                                // with exactly one matching seller invoice gets it attached; none
                                // or several puts the invoice key into SelectedIds, at most once.
                                if (modifyNewModel.Bgd.znpd_flag == "Y")
                                {
                                    InvoiceMatchScope3 invoiceScope = new InvoiceMatchScope3();
                                    invoiceScope.NumberFilter = fpScope;
                                    invoiceScope.MatchingStateRef = bindingHelpers;
                                    foreach (NewMatchingFpModel fpModel2 in modifyNewModel.Fp)
                                    {
                                        invoiceScope.MatchingFp = fpModel2;
                                        IEnumerable<InvoiceItem> source = enumerable3.Where(invoiceScope.MatchesInvoice);
                                        if ((source != null) && (source.Count<InvoiceItem>() == 1))
                                        {
                                            modifyNewModel.xfsFp.Add(source.First<InvoiceItem>());
                                        }
                                        else if (!bindingHelpers.SelectedIds.Contains(fpModel2.FpDm + fpModel2.FpNo))
                                        {
                                            bindingHelpers.SelectedIds.Add(fpModel2.FpDm + fpModel2.FpNo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Dispatcher.Invoke returns only after ClearDetailLists has run on the UI thread,
                // so the lists are empty before the matching steps below refill them.
                Application.Current.Dispatcher.Invoke(new Action(this.ClearDetailLists), new object[0]);
                // ToList takes a snapshot, so RunMatchingSteps iterates over a copy of
                // matchingModels.
                this.matchingModels.ToList<MatchingModifyNewModel>().ForEach(bindingHelpers.RunMatchingSteps);
                bindingHelpers.ResultTable = new DataTable();
                // The result table gets columns and rows only when some invoices stayed unmatched
                // and ImportDetailss holds rows that MatchesSelectedImport accepts; otherwise it
                // stays an empty, unnamed table.
                if (GlobalSystemParam.FENTALIXCompanyUsing && (bindingHelpers.SelectedIds.Count<string>() > 0))
                {
                    this.importDetailList.Clear();
                    this.importDetailList = this.ImportDetailss.Where(bindingHelpers.MatchesSelectedImport).ToList<ImportDetails>();
                    if (this.importDetailList.Count<ImportDetails>() > 0)
                    {
                        bindingHelpers.ResultTable.Columns.Add(new DataColumn { ColumnName = "CorporateCode", Caption = "Corporate Code" });
                        bindingHelpers.ResultTable.Columns.Add(new DataColumn { ColumnName = "CompanyName", Caption = "Company Name" });
                        foreach (ImportDetails details4 in this.importDetailList)
                        {
                            DataRow row = bindingHelpers.ResultTable.NewRow();
                            row["CorporateCode"] = details4.LdlpNo;
                            row["CompanyName"] = details4.ZyfpNo;
                            bindingHelpers.ResultTable.Rows.Add(row);
                        }
                        bindingHelpers.ResultTable.TableName = "ResultTable";
                    }
                }
                if (!this.WzfIsMatchingType)
                {
                    DataBuildScope buildScope = new DataBuildScope();
                    buildScope.State = bindingHelpers;
                    string exportSql = "";
                    string importSql = "";
                    // Each insert statement is rewritten to target the ...Target tables. The
                    // export statements come first in the batch, followed by the import
                    // statements, and the whole batch goes to GetHHCBData together with the year
                    // and PcOfDeclaration.
                    foreach (ImportDetails details in this.importDetails)
                    {
                        importSql = importSql + matchingDocumentBizLogic.InsertImportDetails(details).Replace("ImportDetails", "ImportDetailsTarget");
                    }
                    foreach (ExportDetails details2 in this.exportDetails)
                    {
                        exportSql = exportSql + matchingDocumentBizLogic.InsertExportDetails(details2).Replace("ExportDetails", "ExportDetailsTarget");
                    }
                    buildScope.DataTables = matchingDocumentBizLogic.GetHHCBData(this.YearOfDeclaration, this.PcOfDeclaration, exportSql + importSql);
                    Application.Current.Dispatcher.Invoke(new Action(buildScope.LoadExportDetails), new object[0]);
                }
                // Runs last on the UI thread, after the lists and tables above have been built.
                Application.Current.Dispatcher.Invoke(new Action(bindingHelpers.RunMatchingWorkflow), new object[0]);
            }
            catch (Exception exception9)
            {
                // Frame 0 of a new StackTrace is the current method, so the handler receives
                // "MTSMethod" as the method name.
                base.ExceptionHandling(exception9, new StackTrace(true).GetFrame(0).GetMethod().Name);
            }
        }

        /// <summary>
        /// Doubles every single quote so the value fits inside a quoted SQL literal: O'Neil becomes
        /// O''Neil, and null becomes an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
    }
}
