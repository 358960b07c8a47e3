/*
 * Routes user actions on the invoice screen to the right work: a tab selection change picks the
 * current entity type and reloads that type's child view model, and command properties bind
 * buttons to open the declaration system, read in invoices, export, import, filter, delete and
 * print. Printing is allowed only for batch documents and only when every selected row shares one
 * entry bill number and batch number; the print step then reads its key from the first selected
 * row. Tab state is shared through SelectTag and TheCurrentEntityType, and the RoutedEvent flag
 * can make the tab handler skip one selection change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using System.Windows;
using MahApps.Metro.Controls;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using System.Windows.Controls;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceViewModel : ObservableObject
    {
        #region 发票类型处理
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvoiceTypeSelected(ExCommandParameter parameter)
        {
            SelectionChangedEventArgs args = (SelectionChangedEventArgs)parameter.EventArgs;
            // SelectionChanged is a bubbling routed event, so changes in lists or combo boxes
            // inside a tab also arrive here; only changes raised by a TabControl are acted on.
            if (args.OriginalSource.GetType() == typeof(TabControl))
            {
                // A set flag consumes exactly one tab change: it is cleared and nothing is
                // reloaded, so the following change is handled normally again.
                if (RoutedEvent)
                {
                    RoutedEvent = false;
                    return;
                }
                // A nested TabControl inside a tab would also pass the type check, so the reload
                // runs only when the event comes from the control the command is bound to.
                if (args.OriginalSource == parameter.Sender)
                {
                    InvoiceTypeSelect();
                }
            }
        }
        #endregion

        /// <summary>
        /// 给当前实体类型编辑并赋值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvoiceTypeSelect()
        {
            // The tag text decides both the entity type and which child view model reloads; a tag
            // matching no case leaves TheCurrentEntityType unchanged and loads nothing.
            string str = SelectTag.ToString();
            switch (str)
            {
                case "增值税发票":
                    TheCurrentEntityType = TheCurrentEntityType.增值税发票;
                    VatInvoiceViewModels.LoadList();
                    break;
                case "进货分批单":
                    TheCurrentEntityType = TheCurrentEntityType.进货分批单;
                    BatchDocumentsViewModels.QueryData(true);
                    break;
                case "出口发票":
                    TheCurrentEntityType = TheCurrentEntityType.出口发票;
                    OutwardInvoiceViewModels.QueryData();
                    break;
                case "消费税票":
                    TheCurrentEntityType = TheCurrentEntityType.消费税票;
                    ConsumptionTaxInvoiceViewModels.LoadList();
                    break;
                case "指导开票":
                    TheCurrentEntityType = TheCurrentEntityType.指导开票;
                    _guidanceHints.GetMainHintsList();
                    break;
                case "进口税单":
                    TheCurrentEntityType = TheCurrentEntityType.进口税单;
                    ImportVatViewModels.LoadList();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 打开应用程序（检索，报关，发运 ）
        /// </summary>
        /// <param name="appName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenApplication(string appName)
        {
            try
            {
                // Any failure to start the external program is logged with the requested name and
                // reported in a message box; it is not rethrown to the command.
                SolriRix.ClassC.DeclarationSysOpenHelper.OpenDeclarationSystem(appName, null);
            }
            catch (Exception ex)
            {
                ETRIMP_Common.LogHelper.Logger.WriteErr(ex, string.Format("OpenApplication({0})", appName));
                ETRIMP_MessageBoxWPF.Show(null, Window_strings.OpenApplication);//提示：报关系统启动失败，请检查报关系统启动程序是否正确安装在系统路径中！
            }
        }

        /// <summary>
        /// 进货分批单套打
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BatchDocumentSetPrint()
        {
            try
            {
                // Printing is refused for every entity type except batch documents, whatever rows
                // are selected in other tabs.
                var type = TheCurrentEntityType;
                switch (type)
                {
                    case TheCurrentEntityType.进货分批单://判断是否是套打的发票对象
                        // A null or empty selection falls to the no-selection message rather than
                        // reaching the grouping step.
                        if (BatchDocumentsViewModels.SelectedDC != null && BatchDocumentsViewModels.SelectedDC.Count != 0)
                        {
                            var actList = BatchDocumentsViewModels.SelectedDC.Values.ToArray();

                            // Groups by EntryBillNo and BatchNumber, so the check below rejects a
                            // selection that spans several customs declarations or several batches.
                            var ActGroupby = from itemEvt in actList
                                             group itemEvt by new { itemEvt.EntryBillNo, itemEvt.BatchNumber } into g
                                             select new { BatchNumber = g.Key.BatchNumber, EntryBillNo = g.Min(a => a.EntryBillNo), OptimistLock = g.Min(a => a.OptimistLock) };
                            //判断去重复后的分批单数量是否大于1
                            if (ActGroupby.ToList().Count > 1)
                            {
                                // Example: three selected rows, two with bill A batch 1 and one
                                // with bill A batch 2, form two groups and end here; if all three
                                // are bill A batch 1 there is one group and printing goes ahead.
                                ETRIMP_MessageBoxWPF.Show(null, Window_strings.GroupsBy);//不是同一批次或是不同的报关单下的进货分批单，请重新设置查询条件后再次查询打印！
                                return;
                            }
                            else
                            {
                                // The string returned by the print step is not used here, so a
                                // failed print shows no message from this method.
                                PrintBatchDocuments();
                                return;
                            }
                        }
                        else
                        {
                            ETRIMP_MessageBoxWPF.Show(null, Window_strings.NoChoiceBatch);//未选择分批单，不能打印！
                            return;
                        }
                    default://不是套打的发票对象
                        ETRIMP_MessageBoxWPF.Show(null, Window_strings.PrintInvoice);//仅能对“进货分批单”对象进行打印！
                        return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the user gets no message for a failure here.
                ETRIMP_Common.LogHelper.Logger.WriteErr(ex, "BatchDocumentSetPrint() 进货分批单套打");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string PrintBatchDocuments()
        {
            string strRtn = "";//返回值 
            try
            {
                string strConfigPath = "";
                IList<BatchDocumentsInvoice> response = null;
                //资源类
                DataSet dsReport = new InvoiceDataLogic().GetListByGroup("配置文件路径表", "");
                if (dsReport != null)
                {
                    strConfigPath = "Permission";//权限配置
                }

                // Taking the key from the first selected row is enough because the caller has
                // already checked that every selected row shares the same entry bill number and
                // batch number.
                response = this.BizLogic.GetFPDListGroupby(BatchDocumentsViewModels.SelectedDC.Values.ToList()[0].EntryBillNo, BatchDocumentsViewModels.SelectedDC.Values.ToList()[0].BatchNumber);

                if (response != null && response.Count > 0)
                {
                    // Rows are printed in ascending OptimistLock order.
                    response = response.OrderBy(a => a.OptimistLock).ToList();

                }
                // An empty or null result returns the empty string, which callers can tell apart
                // from "1" for printed and "0" for an exception.
                if (response == null || response.Count <= 0)
                {
                    return strRtn;
                }
                ETRIMP_ControlLibrary.Frm_PrintDialog pDialog = new ETRIMP_ControlLibrary.Frm_PrintDialog();

                List<Microsoft.Reporting.WinForms.ReportParameter> reportParameter = new List<Microsoft.Reporting.WinForms.ReportParameter>();

                // The three report parameters all come from the first row of the first table of
                // the lookup result, so that table must hold at least one row with these columns.
                reportParameter.Add(new Microsoft.Reporting.WinForms.ReportParameter("IsChinese", dsReport.Tables[0].Rows[0]["IsChinese"].ToString()));

                reportParameter.Add(new Microsoft.Reporting.WinForms.ReportParameter("景区名", dsReport.Tables[0].Rows[0]["景区名"].ToString()));

                reportParameter.Add(new Microsoft.Reporting.WinForms.ReportParameter("ReportParam3", dsReport.Tables[0].Rows[0]["ReportParam3"].ToString()));

                pDialog.PrintReport<BatchDocumentsInvoice>(strConfigPath, response, "InvoicePrintLog/BatchDocuments", reportParameter, GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                // "1" is set only after the print call returns without throwing.
                strRtn = "1";
            }
            catch (Exception ex)
            {
                ETRIMP_Common.LogHelper.Logger.WriteErr(ex, "PrintZCD()");
                strRtn = "0";
            }
            return strRtn;
        }

        #region ==========  报关  ==========

        /// <summary>
        /// Each read of this property builds a new RelayCommand; none is cached.
        /// </summary>
        public ICommand MatchingDocumentCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(MatchingDocumentCommandExecute); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MatchingDocumentCommandExecute()
        {
            // This command and CustomsDeclarationCommand pass the same application name, so both
            // buttons open the same program.
            string appName = "报关系统";
            OpenApplication(appName);
        }
        #endregion

        #region ==========  报关  ==========

        public ICommand CustomsDeclarationCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(CustomsDeclarationExecute); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CustomsDeclarationExecute()
        {
            string appName = "报关系统";
            OpenApplication(appName);
        }
        #endregion

        #region ==========  指导开票  ==========

        public ICommand ReadInCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(ReadInCommandExecute); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInCommandExecute()
        {
            // The declaration mode picks one of two read-in windows; only the single-document
            // branch hands the current VAT invoice list to the dialog's view model before it
            // opens.
            if (GlobalSystemParam.DeclarationWays == ETRIMP_Common.CommonEnum.DeclarationWays.单证申报)
            {
                WPF_InvoiceReadIn wpfReadIn = new WPF_InvoiceReadIn();
                // The dialog is owned by whichever window is active, so it stays above that window
                // while it is open.
                wpfReadIn.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive) ?? null;
                ((ReadInViewModel)wpfReadIn.DataContext).VatInvoiceViewModels = VatInvoiceViewModels.VatInvoiceViewModels;

                var dialogResult = wpfReadIn.ShowDialog();

                // ShowDialog returns a nullable bool, and only an explicit true counts as a
                // confirmed read-in; false or null leaves the list as it is.
                if (dialogResult == true)
                {
                    // NewOrUpdate is set to 1 before the reload so the reload runs with that mode
                    // in place.
                    VatInvoiceViewModels.NewOrUpdate = 1;
                    VatInvoiceViewModels.LoadList();
                }
            }
            else
            {
                WPF_ReadIn wpfReadInGood = new WPF_ReadIn();
                wpfReadInGood.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive) ?? null;
                var dialogResultGood = wpfReadInGood.ShowDialog();

                if (dialogResultGood == true)
                {
                    VatInvoiceViewModels.NewOrUpdate = 1;
                    VatInvoiceViewModels.LoadList();
                }
            }
        }

        #endregion


        #region ==========  导出  ==========

        public ICommand ExportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(ExportSelected); }
        }
        #endregion

        #region  ==========>内销清单处理<==========

        public ICommand DomesticSaleCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // This command takes the bound MetroWindow as its parameter and passes it to
                // ImportInvoice.
                return new RelayCommand<MetroWindow>(ImportInvoice);
            }
        }
        #endregion

        public ICommand btnXzmbClick
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(DownloadTemplate); }
        }

        #region ==========  高级查询  ==========

        public ICommand AdvancedFilterCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(AdvancedFilter); }
        }

        #endregion

        #region ==========  数据导入  ==========

        public ICommand DataImportCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(BatchImportData); }
        }

        #endregion

        #region ==========  数据删除  ==========

        public ICommand DataDeleteCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(DeleteInvoice); }
        }

        #endregion

        #region ==========  数据限流出  ==========

        public ICommand DataPrintCommand
        {
            // The print button goes through BatchDocumentSetPrint, so the entity-type and
            // single-batch checks always run before any printing.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(BatchDocumentSetPrint); }
        }

        #endregion

        #region ==========  标签设置  ==========

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTabIndex(string tabName)
        {
            try
            {
                // SelectTag is written only when it differs from the requested name, so asking for
                // the current tab changes nothing.
                if (!SelectTag.Equals(tabName))
                {
                    SelectTag = tabName;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a null SelectTag failing on Equals, are logged and
                // swallowed, so the caller never sees a failed tab switch.
                ETRIMP_Common.LogHelper.Logger.WriteErr(ex, "SetTabIndex()");
            }
        }

        #endregion

    }

}
