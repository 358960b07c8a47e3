/*
 * Saves a matching run by building one batch of command text from import details, invoice flag
 * updates and export declarations, executing it once, and then removing the matched items from the
 * view model's lists or reporting failure. An FpAllocator carries the growing text and the shared
 * state into the per-group callbacks. The same mode test, HasImportDetails or the automatic entity
 * type, decides which callbacks run, which lists are filled and which lists are emptied after
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElraDor.Helper;
using Entities.MatchingDocuments;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using Entities.CustomsDeclaration;
using ZalraRel;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
	public partial class ManuallyConfigureTheFormViewModel : ObservableObject
	{
        #region ....................................手动配单.................

		private void RunMatching2()
		{
			try
			{
				FpAllocator allocator = new FpAllocator();
				allocator.Owner = this;
				allocator.FlagResults = new StringBuilder();
				allocator.AllocatedAmount = 0m;

				foreach (ImportDetails importDetailse in importDetails)
				{
					allocator.FlagResults.Append(InsertImportDetails(matchingDocumentBizLogic, importDetailse));
				}

                var innerImDetails = importDetails.GroupBy(CreateZyfpNoKey).Select(BuildImportGroupSummary);
				// This mode test appears again before the export loop and after saving, and all
				// three must agree: bgdMatchList is filled only in this mode and
				// exportDeclarationList only in the other.
				if (HasImportDetails || GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单)
                {
					innerImDetails.ToList().ForEach(allocator.AllocateFirstMatch);
				}
                else
                {
                    innerImDetails.ToList().ForEach(allocator.MatchSingleInvoice);
                }

                if (GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单)
                {
                    var innerImDetails2 = importDetails.GroupBy(CreateDzfpNoKey).Select(BuildImportGroupTotals);
                    innerImDetails2.ToList().ForEach(allocator.MatchImportDetails);
                }
                else
                {
					PlatformProcessing cPro = new PlatformProcessing();
					// In the non-automatic mode the returned dictionary drives the invoice flag
					// updates. For each entry, the first newFpModels item accepted by
					// MatchesKeyValueValue supplies the details that are searched by key and
					// amount.
					Dictionary<string, string> Ext = cPro.GetDzfpUpdateAddForJHPdCommit(
						importDetails.ToList());

                    if (Ext != null && Ext.Count() > 0)
                    {
                        StringBuilder sb2 = new StringBuilder();
                        KeyValueMatchScope scope = new KeyValueMatchScope();
                        scope.Parent = allocator;

                        foreach (var item1 in Ext)
                        {
                            // One scope object is reused for every entry, and the queries below
                            // read Pair lazily, so Pair must be set before they run.
                            scope.Pair = item1;
                            sb2.AppendFormat(GetResourceString(13198), item1.Key);

                            var query1 = newFpModels.Where(scope.MatchesKeyValueValue);
                            if (!query1.Any())
                                continue;
                            if (query1.First().VatInvoiceDz == null)
                                continue;
                            if (query1.First().VatInvoiceDz.Count() <= 0)
                                continue;

                            var matched = query1.First().VatInvoiceDz.Where(scope.MatchesKeyAndAmount);
                            if (matched.Any())
                            {
                                SetInvoicePpFlag(matched.First(), GetResourceString(3642));
                            }
                        }

                        // Remove(0, 1) drops the first character of the built text before it is
                        // passed to UpdateFpFlagByCode.
                        allocator.FlagResults.Append(UpdateFpFlagByCode(matchingDocumentBizLogic, sb2.Remove(0, 1).ToString()));
                    }
                }

				///=================出口
				DeclarationMatchScope declarationScope = new DeclarationMatchScope();
				// declarationScope is reused, with Export set for each detail before its queries
				// run; only the first matching declaration per detail is kept.
				declarationScope.Parent = allocator;
				foreach (ExportDetails exportDetail in exportDetails)
				{
					declarationScope.Export = exportDetail;
					allocator.FlagResults.Append(InsertExportDetails(matchingDocumentBizLogic, exportDetail));
					allocator.FlagResults.Append(UpdateBgdFlag(matchingDocumentBizLogic, GetExportBgdNo(exportDetail)));

					if (HasImportDetails || GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单)
					{
						var query3 = newBgdModels.Where(declarationScope.MatchesImportDeclaration);
						if (query3.Any())
						{
							bgdMatchList.Add(query3.First());
						}
					}
					else
					{
						var query4 = exportDeclarations.Where(declarationScope.MatchesExportDeclaration);
						if (query4.Any())
						{
							exportDeclarationList.Add(query4.First());
						}
					}
				}

				///提交配单数据
				int returnValueReviewIj = 0;
				// All the accumulated text is executed in one call. With no text,
				// returnValueReviewIj stays 0 and the failure path runs.
				if (allocator.FlagResults.Length > 0)
				{
					returnValueReviewIj = ExecuteSqlCommand(matchingDocumentBizLogic, allocator.FlagResults.ToString());
				}

				// Only a positive result removes the matched items and resets status. Otherwise
				// all four lists are emptied and a warning is shown, so nothing stays queued for
				// the next save.
				if (returnValueReviewIj > 0)
				{
					if (HasImportDetails || GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单)
					{
						bgdMatchList.ForEach(RemoveNewBgd);
						fpMatchList.ForEach(RemoveNewFp);
						bgdMatchList.Clear();
						fpMatchList.Clear();
					}
					else
					{
						exportDeclarationList.ForEach(DelBgdOutOfCollection);
						invoiceList.ForEach(DelFpOutOfCollection);
						exportDeclarationList.Clear();
						invoiceList.Clear();
					}
					ClearStatusThis();
				}
				else
				{
					bgdMatchList.Clear();
					fpMatchList.Clear();
					exportDeclarationList.Clear();
					invoiceList.Clear();

					ETRIMP_MessageBoxWPF.Show(null, "保存失败", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warining, ETRIMP_MessageBoxButtons.OK);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and not rethrown, and the match lists are left as they
				// were.
				LogException(ex, "SingleOrderListDataSearchForm -> SingleOrderListDataSearch报错,提示：");
			}
		}
        #endregion
    }
}
