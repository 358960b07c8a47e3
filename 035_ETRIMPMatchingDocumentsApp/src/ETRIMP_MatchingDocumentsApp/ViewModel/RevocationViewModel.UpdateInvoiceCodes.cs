/*
 * Builds the update commands for one batch and collects them in the shared results list. The batch
 * is keyed by ldlp_no, sb_ym and sb_pc. Import invoices come first, then the platform's invoice
 * list for the batch key. Export declarations follow, and finally one ledger update when both
 * import and export rows exist. Any exception is logged and rethrown.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ZalraRel;
using Entities.MatchingDocuments;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using ElraDor.Helper;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        public void UpdateFpcodeAndCkbgd(string ldlp_no, string sb_ym, string sb_pc)
        {
            try
            {
                // 根据条件，进入表体
                ObservableCollection<ImportDetails> importList = new ObservableCollection<ImportDetails>(matchingBizLogic.GetImportData<ImportDetails>(ldlp_no, sb_ym, sb_pc));
                if (importList != null && importList.Count() > 0)
                {
                    foreach (ImportDetails item in importList)
                    {
                        //为修改发票代码号码生成JH文档
                        results.Add(matchingBizLogic.UpdateFpcodeImport(item.ZyfpNo.Substring(0, 10), item.ZyfpNo.Substring(10, 8)));
                        if (!string.IsNullOrEmpty(item.DzfpNo))
                        {
                            // The electronic invoice number is wrapped in commas, so "X" becomes
                            // ",X,".
                            results.Add(matchingBizLogic.UpdateFpcodeImportQuickDz("," + item.DzfpNo + ","));
                        }
                    }
                }

                PlatformProcessing platformProcessing = new PlatformProcessing();

                // The three key parts are joined with no separator and then wrapped in commas. For
                // example, "L1", "Y1" and "P1" become ",L1Y1P1,".
                var releaseTypeList = platformProcessing.GetDzfpUpdateAddForJH(false, false, "", "", "", false, "", "," + ldlp_no + sb_ym + sb_pc + ",");
                if (releaseTypeList != null && releaseTypeList.Count > 0)
                {
                    results.AddRange(releaseTypeList);
                }

                // 根据条件，进入表体
                ObservableCollection<ExportDetails> exportList = new ObservableCollection<ExportDetails>(matchingBizLogic.GetExportData<ExportDetails>(ldlp_no, sb_ym, sb_pc));
                if (exportList != null && exportList.Count() > 0)
                {
                    foreach (ExportDetails item in exportList)
                    {
                        // 为修改报关单原始数据：
                        results.Add(matchingBizLogic.UpdateFpcodeExport(item.BgdNo));
                    }
                }

                // Ledger matching needs both lists to be non-empty. If either is empty, no ledger
                // command is added.
                if (exportList != null && exportList.Count() > 0 &&
              importList != null && importList.Count() > 0)
                {
                    List<Ledger> ledgerList = matchingBizLogic.GetLedgerData() as List<Ledger>;

                    if (ledgerList.Any())
                    {
                        StringBuilder exportStr = new StringBuilder();

                        // MatchLedgers is the only code that writes to exportStr, once per export
                        // row.
                        exportList.ToList().ForEach(x =>
                        {
                            MatchLedgers(x, ledgerList, importList, exportStr);
                        });

                        if (exportStr.Length > 0)
                        {
                            // Drops the last character of the text that MatchLedgers built, then
                            // sends it as one command.
                            results.Add(matchingBizLogic.UpdateLedgerExport(exportStr.Remove(exportStr.Length - 1, 1).ToString()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and passed on to the caller. Commands already added to results stay there.
                ExceptionEx.WriteException(ex, "TongguanMatchingDocumentsViewModel.UpdateFpcodeAndCkbgd");
                throw;
            }
        }
    }
}
