/*
 * Generates report data on a background task and then hands a copy to each selected report for
 * printing. OpenPrint chooses the selected print entities that match the current file source and
 * can first record the print state, then calls Print. Print runs DsGeneratingRports on a task and
 * attaches two continuations: one runs DataBaseBackup on the UI thread whatever the outcome, and
 * the other either calls StartPrint or logs the failure. StartPrint gives every entity its own
 * copy of dstable, waits for the print processes to drop below two, and then reports the result on
 * the UI thread.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Microsoft.Reporting.WinForms;
using ETRIMP_Common;
using CylaVio;
using TorvoNix;
using ETRIMP_DetailCollectingApp.Model;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 报表打印ViewModel
    /// </summary>
    public partial class ReportPrintViewModel : ElraDor.Helper.ObservableObject
    {
        private void Print()
        {
            // The task is created unstarted so that both continuations are attached before
            // task.Start() runs it.
            Task task = new Task(()=> {
                DsGeneratingRports();
            });

            // This continuation has no condition, so the backup runs after generation whether it
            // succeeded or faulted; it and the next continuation are independent and their order
            // is not fixed.
            task.ContinueWith((t) =>
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DataBaseBackup();
                }));
            });

            task.ContinueWith(t =>
            {
                // StartPrint runs on this continuation's pool thread, so it marshals its UI work
                // through the dispatcher itself.
                if (t.IsFaulted == false)
                {
                    StartPrint();
                }
                else
                {
                    // Only the first inner exception is logged, with its message appended to the
                    // prefix text.
                    var aex = t.Exception as AggregateException;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        string strMessage = "报表生成出错。具体信息：";
                        strMessage += aex.InnerException.Message;
                        CommonFunctions.WriteExceptionLog(aex.InnerException, strMessage);
                    }));
                }
            }
            
            );
            task.Start();
        }

        /// <summary>
        /// 生成报表处理
        /// </summary>
        private DataTable DsGeneratingRports()
        {
            //清除表数据
            dictionaryRportPrint.Clear();
            //更新流水号
            if (hfTimeChecked.Equals("True"))
            {
                // The invariant culture keeps the four-digit-year, dash-separated date format the
                // same on any machine culture.
                string UpdateTime = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                m_queryTime = UpdateTime;
                UpdateTable_Map((item) =>
                {
                    // Zero or negative numbers are blanked, so "0" becomes empty and "12" is kept;
                    // non-numeric text makes Convert.ToInt32 throw, which faults the generation
                    // task.
                    item.dbh = !string.IsNullOrWhiteSpace(item.dbh) && Convert.ToInt32(item.dbh) > 0 ? item.dbh : string.Empty;
                    item.gh = !string.IsNullOrWhiteSpace(item.gh) && Convert.ToInt32(item.gh) > 0 ? item.gh : string.Empty;
                    if (!string.IsNullOrWhiteSpace(item.dbh))
                        item.dbh = GetUpdateTimeStreamNumbers(item.dbh);

                    if (!string.IsNullOrWhiteSpace(item.gh))
                        item.gh = GetUpdateTimeStreamNumbers(item.gh);

                    // cjgh is replaced only when SellCode is non-empty; otherwise the row keeps
                    // its value.
                    if (King_Status_Query.SellCode.Length > 0)
                        item.cjgh = King_Status_Query.SellCode;
                    item.zdrq = UpdateTime;
                    // Gives "<date>-<_SLDB_TimesStream>", pairing today's date with the current
                    // stream value.
                    item.sldbtimes = string.Format("{0}-{1}", UpdateTime, _SLDB_TimesStream);

                    return item;
                });
                //更新计数
                CommonFunctions.CanculateStreamNumber(StreamNumbertype.SLDBTIMES);
            }
            //清除数据集合
            dictionaryRportPrint.Clear();

            var bizLogic = new DataBizLogic();

            // PrintLoopCount is incremented before the integer division, so with PrintCount 4 the
            // steps report 25, 50, 75 and 100.
            ProgressSetPrintData("正在生成组织机构信息……", (++PrintLoopCount * 100) / PrintCount);
            SetPrintData_OrgInfo(bizLogic);

            if (hOpenSaleDetailChecked.Equals("True"))
            {
                ProgressSetPrintData("正在生成卖出等明细清单信息……", (++PrintLoopCount * 100) / PrintCount);
                SetPrintData_SaleDetail(bizLogic);
            }

            if (hOpenCLFStepnChecked.Equals("True"))
            {
                ProgressSetPrintData("正在生成处理方式和步骤表清单信息……", (++PrintLoopCount * 100) / PrintCount);
                SetCLFStepData(bizLogic);
            }

            if (hOpenTjResultTableReportChecked.Equals("True"))
            {
                ProgressSetPrintData("正在生成统计结果表数据……", (++PrintLoopCount * 100) / PrintCount);
                SetStatisticsResultData(bizLogic);
            }

            if (hOpenWJCJBChecked.Equals("True"))
            {
                // This branch only advances the progress display.
                ProgressSetPrintData("正在更新文件打印登记表……", (++PrintLoopCount * 100) / PrintCount);

            }
           
            return dstable;
        }

        /// <summary>
        /// 报表数据处理
        /// </summary>
        private void StartPrint()
        {
            // CopyToDataTable throws InvalidOperationException when dstable has no rows.
            var printDiscMerge = dstable.AsEnumerable()
                .CopyToDataTable()
                .Copy();

            m_PrintCollection
                .AsParallel()
                .ForAll(pc =>
                {
                    var dsPrint = new DataSet();
                    // Each entity needs its own copy because a DataTable can belong to only one
                    // DataSet.
                    dsPrint.Tables.Add(printDiscMerge.Copy());
                    pc.PrintTableDsData = dsPrint;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        pc.PrintShowCurrentProgress = new ShowCurrentProgress(false);
                        pc.PrintShowCurrentProgress.CurrentText = "正在生成 " + pc.PrintTableReportName + " ……请等待！！";

                    }));
                    
                    // All parallel calls write their output into the same m_ListExeParam_print
                    // field.
                    PrintTableSetData(pc, this.FilePathPrintSelected, this.IsShowViewer, out m_ListExeParam_print);
                });
            //等待打印进程结束，防止关闭打印窗口
            int intNum = 0;
            // Blocks this worker thread and polls once a second until fewer than two print
            // processes are counted.
            do
            {
                intNum = CommonFunctions.GetPrintProcessCount();
                if (intNum >= 2)
                    System.Threading.Thread.Sleep(1000);
            }
            while (intNum >= 2);
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // In preview-before-print mode the window closes after success; otherwise it stays
                // open.
                if (this.IsPrintBeforeView)
                {
                    this.MessageDialog("打印成功");
                    this.Close();
                }
                else
                {
                    this.MessageDialog("生成打印报表成功", "提示");
                }
            }));
            
        }

        /// <summary>
        /// 报表生成流程处理
        /// </summary>
        private void OpenPrint()
        {

            if (this.FilePathPrintSelected == FilePathType.DataBaseFile)
            {
                // Only entities whose table names appear in the list for the chosen source are
                // kept.
                m_PrintCollection = this.lstSelectedPrintEntity.Where(f => hfPrintACC.Contains(f.PrintTableName)).ToList();
            }
            else if (this.FilePathPrintSelected == FilePathType.PdaFile)
            { 
                m_PrintCollection = this.lstSelectedPrintEntity.Where(f => hfPrintPDA.Contains(f.PrintTableName)).ToList();
            }
            else
            {
                m_PrintCollection = this.lstSelectedPrintEntity.Where(f => hfPrintSPD.Contains(f.PrintTableName)).ToList();
            }

            bool result = false;
            if (m_PrintCollection.Count == 0)
            {
                this.MessageDialog("所需打印数据为空，请核实是否选择对应文件。");
                return;
            }
            // The flag is compared as a string, so any value other than "True" or "False" leaves
            // result false and ends in the failure message.
            if (this.hIsSetPrintStateMemoFlag == "True")
                result = SetPrintStateMemo();

            if (this.hIsSetPrintStateMemoFlag == "False" || result == true)
            {
                Print();
            }
            else
            {
                this.MessageDialog("打印失败!", "提示");
            }
        }
    }
}
