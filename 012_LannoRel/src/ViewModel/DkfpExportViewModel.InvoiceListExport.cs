/*
 * Turns the raw guidance-invoice rows of one customs declaration into grouped display models, and
 * turns the groups into detail lists that can be printed and exported. GetDateList builds the
 * ordinary groups (GuidanceInvoices) and the VAT groups (GuidanceInvoicesFpzz) for GD.LR.BGD_NO.
 * It also reloads CkbgdFpModels and CkbgdFpzzModels. FilterList refills one of those detail
 * collections from the groups, depending on FpKindSelectedIndex. ExceptionPringInvoiceList appends
 * print-log rows to PringDataTable. The Excel exports and CreateReportDataSource read that same
 * table, so what they output depends on how many rows earlier print calls have added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.WPFControl;
using LannoRel.Model;
using LannoRel.View;
using WelveLio;
using Entities.InvoiceEntities;
using System.Linq;
using System.Text;
using System.Data;
using Common = BELMETRA.Common;
using ReportType = LannoRel.Model.ReportType;
using Microsoft.Win32;
using EvmeBex;
using Microsoft.Reporting.WinForms;

namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel : ObservableObject
    {
        /// <summary>
        /// Builds two grouped lists: ordinary invoice rows grouped by bgd_no, jwfs and nx_no, and
        /// VAT rows grouped by bgd_no and nx_no. It then replaces GuidanceInvoices and
        /// GuidanceInvoicesFpzz as whole collections and reloads the detail collections for
        /// GD.LR.BGD_NO.
        /// </summary>
        public void GetDateList(ObservableCollection<LannoRel.Model.GuidanceInvoiceCkbgdFpModel> guidanceInvoicesAll)
        {
            var tempCollection = new ObservableCollection<LannoRel.Model.GuidanceInvoiceCkbgdFpModel>();
            // Both sides end with the same nsrdj_no, so this keeps only rows whose cpname equals
            // the trimmed khname. For example, cpname "ACME" with khname "ACME " is kept.
            var list = guidanceInvoicesAll.Where(b => b.cpname + b.nsrdj_no == b.khname.Trim() + b.nsrdj_no).ToList();
            // The group key is the plain string join of the three fields with no separator. That
            // joined string is also what BgdNoShow displays.
            list.GroupBy(t => t.bgd_no + t.jwfs + t.nx_no).ToList().ForEach(
                t =>
                {
                    var item = new LannoRel.Model.GuidanceInvoiceCkbgdFpModel();
                    item.Selected = false;
                    var temp = t.ToList();
                    item.GuidanceInvoiceList = temp;
                    // All header text comes from the group's first row, the drSys row and the
                    // first ZdkpSysinf entry. Rows later in a group are assumed to share these
                    // values.
                    item.ExporterNameAddress = Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).cpname +
                        $"{Constant.Betbig}" + drSys["yhmc"].ToString()
                         + $"{Constant.Next}" + Enumerable.First<zdkpsysinf_info>(ZdkpSysinf).address + $"{Constant.Betbig}" +
                        drSys["dzdh"].ToString();
                    item.ToNameAddress =  Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).khname + $"{Constant.Next}" + Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).address;
                    item.BankBranch = drSys["khhzh"].ToString() + $"{Constant.Next}" + Enumerable.First<zdkpsysinf_info>(ZdkpSysinf).bank;
                    item.CjfsText = string.Format("{0}/{1}",Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).cj_type, Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).mdd);
                    // Currency text lrybz is followed directly by the sum of amt with no space.
                    // For example, "USD" with amounts 100 and 50 gives "USD150".
                    item.TotalAmt =string.Format("{0}{1}",Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).lrybz, Enumerable.Sum<LannoRel.Model.GuidanceInvoiceCkbgd>(temp, i => i.amt));
                    item.GuidanceInvoiceList = t.ToList();
                    item.BgdNoShow = t.Key;
                    item.TrafName = Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).traf_name;
                    item.Xyz_no = Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).xyz_no;
                    item.Ycd = Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).ycd;
                    var date = Convert.ToDateTime(Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).kprq);
                    // Dates in 1900 or earlier, such as DateTime.MinValue, are shown as blank
                    // instead of as a real date.
                    if (date.Year <= 1900)
                    {
                        item.KprqText = string.Empty;
                    }
                    else
                    {
                        item.KprqText = Convert.ToDateTime(Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).kprq).ToShortDateString();
                    }

                    item.HtNo = Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).ht_no;
                    item.Mdd = Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).mdd;
                    item.Jnhydname = Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).jnhydname;
                    item.Invoice = Enumerable.First<LannoRel.Model.GuidanceInvoiceCkbgd>(temp).fp_no;
                    tempCollection.Add(item);
                });
            list = null;
            GD.IsBusy = true;
            System.Threading.Thread.Sleep(50);
            // The finished collection is assigned as a whole, so the view switches to the new
            // groups in one step rather than watching them being added one by one.
            GuidanceInvoices = tempCollection;
            // The detail collections and PrintList are emptied before reloading so that rows from
            // an earlier declaration do not stay mixed in.
            CkbgdFpModels.Clear();
            CkbgdFpzzModels.Clear();
            PrintList.Clear();
            var getCkbgdFpModels = this.ckbgdBll.GetCkbgdFpModels(GD.LR.BGD_NO);
            CkbgdFpModels.AddRange(getCkbgdFpModels);
            var ckbgdfpzz = this.ckbgdBll.GetCkbgdFpzzs(GD.LR.BGD_NO);
            CkbgdFpzzModels.AddRange(ckbgdfpzz);
            var tempCollection2 = new ObservableCollection<GuindanceInvoiceCkbgdFpZzModel>();
            // The anonymous-type key compares bgd_no and nx_no by value. Only bgd_no is copied
            // into BgdNoShow, so two groups that differ only in nx_no show the same label.
            ckbgdfpzz.GroupBy(t => new { t.bgd_no, t.nx_no }).ToList().ForEach(
                t =>
                {
                    var item2 = new GuindanceInvoiceCkbgdFpZzModel();
                    item2.Selected = false;
                    List<CkbgdFpzzModel> listFpzz = new List<CkbgdFpzzModel>();
                    // Each ckbgd_fpzz entity is wrapped in a CkbgdFpzzModel. FilterList later
                    // reads the entity back through Ckbgdfpzz.
                    foreach (ckbgd_fpzz fpzz in t)
                    {
                        listFpzz.Add(new CkbgdFpzzModel(fpzz));
                    }
                    item2.CjfsText = string.Format("{0}/{1}",Enumerable.First(t).cj_type, Enumerable.First(t).mdd);
                    // Unlike the ordinary list, the total puts yb_bz, a fixed label and the sum
                    // together with spaces between them.
                    item2.TotalAmt = string.Format("{0} 防疫物资 {1}" ,Enumerable.First(t).yb_bz, Enumerable.Sum(t, i => i.amt));
                    item2.GuidanceZzInvoiceList = listFpzz;
                    item2.BgdNoShow = t.Key.bgd_no;
                    // The VAT exporter name comes from ywcpname of the first ZdkpSysinf entry, not
                    // from the row's cpname as in the ordinary list.
                    item2.ExporterNameAddress = ZdkpSysinf.First().ywcpname + $"{Constant.Betbig}" + drSys["yhmc"].ToString() 
                        + $"{Constant.Next}" + ZdkpSysinf.First().address + $"{Constant.Betbig}" + drSys["dzdh"].ToString();
                    item2.ToNameAddress = Enumerable.First(t).khname + $"{Constant.Next}" + Enumerable.First(t).address;
                    item2.BankBranch = drSys["khhzh"].ToString() + $"{Constant.Next}" + ZdkpSysinf.First().bank;
                    item2.TrafName = Enumerable.First(t).traf_name;
                    item2.Xyz_no = Enumerable.First(t).xyz_no;
                    item2.Ycd = Enumerable.First(t).ycd;
                    var date = Convert.ToDateTime(Enumerable.First(t).kprq);
                    if (date.Year <= 1900)
                    {
                        item2.KprqText = string.Empty;
                    }
                    else
                    {
                        item2.KprqText = Convert.ToDateTime(Enumerable.First(t).kprq).ToShortDateString();
                    }

                    item2.HtNo = Enumerable.First(t).ht_no;
                    item2.Mdd = Enumerable.First(t).mdd;
                    item2.Jnhydname = Enumerable.First(t).jnhydname;
                    item2.Invoice = Enumerable.First(t).fp_no;
                    tempCollection2.Add(item2);
                });
            GuidanceInvoicesFpzz = tempCollection2;
        }

        /// <summary>
        /// 异常报关单导出选中的发票列表(【制】指引单)
        /// </summary>
        public void ExceptionPringInvoiceList()
        {
            //1 获取打印类型
            GD.LR.PRINT_NUM += 1;
            // PRINT_NUM is incremented before this test, so only the very first call on this
            // declaration logs the first-export operation type.
            if (GD.LR.PRINT_NUM == 1)
            {
                this.OperationLogInfo_Edit(OperationLogTypeEnum.决策导出发票列表_首次);
            }
            else
            {
                this.OperationLogInfo_Edit(OperationLogTypeEnum.决策导出发票列表);
            }
        


            var printType = SeldaLix.Global.PrintType.BgdDpInvoice_ZD;
            // Index 2 switches the print type to the VAT variant after a confirmation. Answering
            // No returns after PRINT_NUM has already been raised and the log written.
            if (FpKindSelectedIndex == 2)
            {
                if (MessageBox.Show("决策报告导出发票列表纸数据包含增票,增值票务款,与原始数据不对应,是否继续？","决策导出报关单发票列表",MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }
                printType = SeldaLix.Global.PrintType.BgdDpInvoice_ZZ;
            }
            DpInvoiceDAO dal = new DpInvoiceDAO();

            // Server time is used so that the print times do not depend on the local clock.
            DateTime now = this.CdReportRecordDao.GetServerDate();

            // Adds as many rows as the current PRINT_NUM. For example, the third call adds three
            // rows stamped now, now+1s and now+2s, so the rows keep distinct times.
            for (int k = 0; k < GD.LR.PRINT_NUM; k++)
            {
                var dr_log= ExceptionNewRow("发票");
                dr_log["data_seq"] = "【制】";
                dr_log["printType"] = printType;
                // printxz is only defaulted when ExceptionNewRow left it null. GetHashCode on an
                // enum gives its underlying integer value.
                if (dr_log["printxz"] == DBNull.Value)
                {
                    dr_log["printxz"] = BELMETRA.Common.EnumPrintxz.决策打印发票列表.GetHashCode();
                }
                dr_log["printTime"] =now.AddSeconds(k);
                // Rows are added to PringDataTable and are not cleared here, so they pile up
                // across calls. Later exports and report sources see all of them.
                PringDataTable.Rows.Add(dr_log);
            }
           
            //1.3 循环打印
            //<仅用于打印> 已经打印发票列表标识
            dal.UpdatePPT_FP(this.GD.LR.BGD_NO);
            #region 发票列表导出指定份数

            // The handler runs when the print view sends the DkfpExportPrint message. The
            // registration alone writes no log.
            Messenger.Defalult.Register<bool>(this, Interface.ViewModel.View.DkfpExportPrint, (msg) =>
            {
                try
                {
                    // Clone copies only the schema. The rows matching this call's printType are
                    // then copied in, so logs are written only for this print type.
                    var dtNew= this.PringDataTable.Clone();
                    foreach (DataRow dr in this.PringDataTable.Select("printType=" + printType))
                    {
                        dtNew.Rows.Add(dr.ItemArray);
                    }
                    // With no matching rows, no merge or insert is attempted. On failure, the
                    // error message is shown and nothing more is logged.
                    if(dtNew.Rows.Count > 0)
                    {
                        var dtPrint = CdReportRecordDao.GetMergeCdReportRecordWithExceptionPrint(dtNew, IntervalMS);
                        CdReportRecordDao.InsertPrintLog2(dtPrint);
                    }
                    
                }
                catch (Exception ex)
                {
                    ShowMessage(ex.Message.ToString());
                    return;
                }
            },
            new Func<bool, bool>(type =>
            {
                // The filter accepts every message value, so each message sent with this token
                // triggers the handler.
                return true;

            }));
            // The whole PringDataTable is passed for printing or preview, including rows left by
            // earlier calls.
            PrintOrSeePreview(this.PringDataTable);
            #endregion
        }

        /// <summary>
        /// 过滤显示框
        /// </summary>
        public void FilterList()
        {
            // The detail collections are cleared first, so the branch not taken below leaves its
            // collection empty.
            CkbgdFpModels.Clear();
            CkbgdFpzzModels.Clear();
            PrintList.Clear();
                GD.IsBusy = true;
                System.Threading.Thread.Sleep(50);
                StringBuilder sbrId = new StringBuilder();
                //1 获取选择的combox
                if (FpKindSelectedIndex == 1)
                {
                  
                    // Every group in GuidanceInvoices is read here, whether or not its Selected
                    // flag is set.
                    this.GuidanceInvoices.ForEach
                        (
                            itemSelected =>
                            {
                                var gdModel = (GuidanceInvoiceCkbgdFpModel)itemSelected;
                                // Each id is quoted and inner single quotes are doubled before it
                                // is joined into an IN list. Every entry ends with the separator,
                                // so the trailing separator is cut off when the query is built.
                                gdModel.GuidanceInvoiceList.ForEach(i => sbrId.Append(string.Format($"{Constant.Quote}{{0}}{Constant.Quote}{Constant.Next}", string.Concat(i.ckbgd_ID).Replace("'", "''"))));
                            }
                        );
                    // When no id was collected, no query is run, so no SQL with an empty IN list
                    // is built.
                    if (sbrId.Length > 0)
                    {
                        this.OperationLogInfo_Edit(OperationLogTypeEnum.决策预览发票列表_按条件查询);
                        // ToString(0, length minus the separator length) drops the separator that
                        // follows the last quoted id.
                        CkbgdFpModels.AddRange(this.ckbgdBll.GetCkbgdFpModelsBySql(string.Format("SELECT * FROM  yz_ckbgd_fp where ckbgd_id in ({0} )", sbrId.ToString(0, sbrId.Length - $"{Constant.Next}".Length))));

                    }

                    //2 无【制】指引单拆开清单，则需要把原发票普通显示到【制】

                    MergeShowInvoice_(true);

                }
                else
                {
                    // Any index other than 1, including 0 and 2, takes the VAT path and reads
                    // ckbgd_ID through each model's Ckbgdfpzz entity.
                    this.GuidanceInvoicesFpzz.ForEach
                        (
                            itemSelected =>
                            {
                                var gdModel = (GuindanceInvoiceCkbgdFpZzModel)itemSelected;
                                gdModel.GuidanceZzInvoiceList.ForEach(i => sbrId.Append(string.Format($"{Constant.Quote}{{0}}{Constant.Quote}{Constant.Next}", string.Concat(i.Ckbgdfpzz.ckbgd_ID).Replace("'", "''"))));
                            }
                        );
                    if (sbrId.Length > 0)
                    {
                        this.OperationLogInfo_Edit(OperationLogTypeEnum.决策预览_制指引单增票列表 );
                        var ckbgdfpzzList = this.ckbgdBll.GetCkbgdFpzzsBySql(string.Format("SELECT * FROM yz_ckbgd_fpzz where ckbgd_id in  ({0} )", sbrId.ToString(0, sbrId.Length - $"{Constant.Next}".Length)));
                        CkbgdFpzzModels.AddRange(ckbgdfpzzList);
                    }

                }

                // The busy flag is cleared only here, after the collection has been refilled.
                GD.IsBusy = false;
        }

        


        /// <summary>
        /// 显示报表
        /// </summary>
        public void ShowInvoicePage()
        {
          
            // Unwraps each model in CkbgdFpzzModels back to its ckbgd_fpzz entity for the report.
            // The invoice count returned through the out parameter is not used.
            List<ckbgd_fpzz> printList = new List<ckbgd_fpzz>();
            foreach (var CkbgdFor in CkbgdFpzzModels)
            {
                printList.Add(CkbgdFor.Ckbgdfpzz);
            }
            int invoiceNum;
            InvoiceReportWithTempData(printList,out invoiceNum );
        }

        /// <summary>
        /// 增票发票导出EXCEL
        /// </summary>
        public void ExportInvoice_Excel_zz()
        {


            // The Excel exports share one pattern: fetch the ZdkpsysinfModel2 list, write an
            // operation log, then pass PringDataTable and GD.LR.BGD_NO to one ExcelHepler method.
            ExcelHepler excelHelper = new ExcelHepler();
            List<ZdkpsysinfModel2> zdkpsysinf = this.ckbgdBll.GetZdkpsysinf();
            this.OperationLogInfo_Edit(OperationLogTypeEnum.决策文件导出发票_增票);
            excelHelper.ExportFp_zz(this.PringDataTable,zdkpsysinf, this.GD.LR.BGD_NO);
        }


        /// <summary>
        /// 增票发票导出EXCEL
        /// </summary>
        public void ExportInvoice_Excel_zzEx()
        {


            // Same inputs as ExportInvoice_Excel_zz and the same log type, but a different
            // ExcelHepler export method.
            ExcelHepler excelHelper = new ExcelHepler();
            List<ZdkpsysinfModel2> zdkpsysinf = this.ckbgdBll.GetZdkpsysinf();
            this.OperationLogInfo_Edit(OperationLogTypeEnum.决策文件导出发票_增票);
            excelHelper.ExportFp_ExceptionzzEx(this.PringDataTable, zdkpsysinf, this.GD.LR.BGD_NO);
        }





        /// <summary>
        /// 发票导出EXCEL
        /// </summary>
        public void ExportInvoice_Excel()
        {


            // Uses the ordinary-invoice log type and ExportFp.
            ExcelHepler excelHelper = new ExcelHepler();
            List<ZdkpsysinfModel2> zdkpsysinf = this.ckbgdBll.GetZdkpsysinf();
            this.OperationLogInfo_Edit(OperationLogTypeEnum.决策文件导出发票);
            excelHelper.ExportFp(this.PringDataTable, zdkpsysinf, this.GD.LR.BGD_NO);
        }

        /// <summary>
        /// 发票导出EXCEL
        /// </summary>
        public void ExportInvoice_Excel_Ex()
        {


            // Uses the _Ex log type and ExportFpEx, with the same table and declaration number.
            ExcelHepler excelHelper = new ExcelHepler();
            List<ZdkpsysinfModel2> zdkpsysinf = this.ckbgdBll.GetZdkpsysinf();
            this.OperationLogInfo_Edit(OperationLogTypeEnum.决策文件导出发票_Ex);
            excelHelper.ExportFpEx(this.PringDataTable, zdkpsysinf, this.GD.LR.BGD_NO);

        }

        /// <summary>
        /// 发票导出PDF
        /// </summary>
        public void ExportInvoice_pdf()
        {


            // The report is fed only the single PringDataTable source. GenReport is passed null
            // parameters, so CreateReportPars is not used on this path.
            var rds = CreateReportDataSource();

            this.OperationLogInfo_Edit(OperationLogTypeEnum.决策文件导出发票_pdf);
            GenReport(rds, "InvoicePage", null, ReportType.Pdf);



        }

        /// <summary>
        /// Holds the list from the most recent CreateReportPars call. Each call replaces it.
        /// </summary>
        System.Collections.Generic.List<Microsoft.Reporting.WinForms.ReportParameter> listParameters = null;
        /// <summary>
        /// Fills ksl, totalAmt and exporterName from the first selected group only. For example, a
        /// selected group with three rows gives ksl "3". With nothing selected, ksl is "0" and the
        /// texts are empty. bank and dzdh are always passed as empty strings.
        /// </summary>
        System.Collections.Generic.List<Microsoft.Reporting.WinForms.ReportParameter> CreateReportPars()
        {
            listParameters = new System.Collections.Generic.List<Microsoft.Reporting.WinForms.ReportParameter>();
            int ksl = 0;
            string totalAmt = string.Empty;
            string bank = string.Empty;
            string dzdh= string.Empty;
            string exporterName = string.Empty;
            foreach (var CkbgdFor in GuidanceInvoices)
            {
                if (CkbgdFor.Selected == false)
                {
                    continue;
                }
                ksl = CkbgdFor.GuidanceInvoiceList.Count;
                totalAmt = CkbgdFor.TotalAmt;
                exporterName = CkbgdFor.ExporterNameAddress;
                break;
            }

            listParameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(Constant.tmpPath, Utility.GetTempPath()));
            listParameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(Constant.ksl, ksl.ToString()));
            listParameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(Constant.totalAmt, totalAmt));
            listParameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(Constant.bank, bank));
            listParameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(Constant.dzdh, dzdh));
            listParameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(Constant.exporterName, exporterName));
            return listParameters;
        }

        /// <summary>
        /// Holds the list from the most recent CreateReportDataSource call. Each call replaces it.
        /// </summary>
        System.Collections.Generic.List<Tuple<string, DataTable>> reportDataParameters = null;
        /// <summary>
        /// Returns one data source named "InvoiceReportProject" bound to PringDataTable. The table
        /// itself is passed, so rows added after this call are still visible through it.
        /// </summary>
        System.Collections.Generic.List<Tuple<string, DataTable>> CreateReportDataSource()
        {
            reportDataParameters = new List<Tuple<string, DataTable>>();
            reportDataParameters.Add(new Tuple<string, DataTable>("InvoiceReportProject", PringDataTable));
            return reportDataParameters;
        }


    }

}
