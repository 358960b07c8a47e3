/*
 * Performs manual matching of invoices against the amounts and quantities allocated to them.
 * MatchSingleInvoice handles a single invoice code: it adds the already-settled amount to the
 * incoming amount and flags the first invoice in Owner.invoices2 whose code matches, if the total
 * covers that invoice's remaining balance. MatchImportDetails does the same for detail lines in
 * Owner.newFpModels, using the amount first and the quantity second. Both methods write to the
 * allocator's AllocatedAmount and append each flag-update result to FlagResults. The small scope
 * classes hold the arguments that the LINQ predicates compare against.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ZalraRel;
using Entities.MatchingDocuments;
using DetailEntities;
using System.Data;
using System.Data.OleDb;
using WelveLio;
using Entities.CustomsDeclaration;
using PairHolders;
using App.Records;
using Formatting;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region 手工配单

        private sealed partial class FpAllocator
        {
            /// <summary>
            /// 导入&出口(零散部分）
            /// </summary>
            public void MatchSingleInvoice(PairHolder<IEnumerable<string>, decimal> e)
            {
                InvoiceFilterScope filterScope = new InvoiceFilterScope();
                filterScope.Owner = this;
                filterScope.Args = e;
                // The total is the incoming amount plus the settled amount looked up for the first
                // code. For example, 100 incoming plus 50 settled gives 150.
                AllocatedAmount = filterScope.Args.Second + matchingDocumentBizLogic.GetYzjsAmt(filterScope.Args.GetFirst().FirstOrDefault());

                //导入
                IEnumerable<Invoice> iimpot = Owner.invoices2.Where(filterScope.MatchesInvoice);
                // Only the first matching invoice is considered. It is flagged when the total
                // covers je minus yzjs_amt. For example, je 200 and yzjs_amt 60 leave 140, which a
                // total of 150 covers.
                if (iimpot.Any() && (AllocatedAmount >= iimpot.First().je - iimpot.First().yzjs_amt))
                {
                    FlagResults.Append(matchingDocumentBizLogic.UpdateFpPpflag(iimpot.First().fpcode_ID));
                    // A flagged invoice is also added to Owner.invoiceList, so the caller sees it
                    // as matched.
                    Owner.invoiceList.Add(iimpot.First());
                }
            }

            /// <summary>
            /// 导入&出口（单证）
            /// </summary>
            public void MatchImportDetails(KeyValueRecord<IEnumerable<string>, IEnumerable<string>, decimal, decimal, IEnumerable<string>> e)
            {
                decimal Tatolqnt;
                FpMatchScope matchScope = new FpMatchScope();
                matchScope.Owner = this;
                matchScope.Args = e;
                Tatolqnt = 0;

                // Fetches the previously settled amt and qnt for this invoice, cm code and line
                // key. Only the first returned row is used.
                IList<ImportDetails> idetails = matchingDocumentBizLogic.GetYzjsAmtQnt_ZDPD<ImportDetails>(matchScope.Args.GetValue().FirstOrDefault(),
                    matchScope.Args.cmcode.FirstOrDefault(), matchScope.Args.GetKey().FirstOrDefault());
                if (idetails.Any())
                {
                    AllocatedAmount = matchScope.Args.Owner + idetails.First().amt;
                    Tatolqnt = matchScope.Args.Source + idetails.First().qnt;
                }
                else
                {
                    // With no prior record, the totals are just the record's Owner (amount) and
                    // Source (quantity) values.
                    AllocatedAmount = matchScope.Args.Owner;
                    Tatolqnt = matchScope.Args.Source;
                }

                //导入
                IEnumerable<NewMatchingFpModel> iimpot = Owner.newFpModels.Where(matchScope.MatchesFpCode);
                if (iimpot.Any())
                {

                    List<NewMatchingFpModel> newMatchingDetails = iimpot.First().VatInvoiceDz;

                    // A detail line qualifies when its code plus spxh equals the record's key and
                    // its qnt is positive. This skips lines that have no quantity.
                    IEnumerable<NewMatchingFpModel> newMatchingFpModels = newMatchingDetails.Where(matchScope.MatchesFpCodeWithAmount);

                    if (newMatchingFpModels.Any())
                    {
                        //金额优先
                        if (AllocatedAmount >= newMatchingFpModels.First().je - newMatchingFpModels.First().yzjs_amt)
                        {
                            // The amount rule wins first. If the amount covers je minus yzjs_amt,
                            // the line is flagged and its pp_flag is set to Report_Rule3.
                            FlagResults.Append(matchingDocumentBizLogic.UpdateFpPpflagDZ(newMatchingFpModels.First().fpcode_ID));
                            newMatchingFpModels.First().pp_flag = ((int)MappingTypeEnum.MatchingResultEnum.Report_Rule3).ToString();
                        }
                        else if (Tatolqnt >= newMatchingFpModels.First().qnt - newMatchingFpModels.First().yz_qnt)
                        {
                            // Fallback rule: a line the amount cannot cover is still flagged when
                            // the total quantity covers qnt minus yz_qnt.
                            FlagResults.Append(matchingDocumentBizLogic.UpdateFpPpflagDZ(newMatchingFpModels.First().fpcode_ID));
                            newMatchingFpModels.First().pp_flag = ((int)MappingTypeEnum.MatchingResultEnum.Report_Rule3).ToString();
                        }

                    }

                }
            }

            /// <summary>
            /// Holds a code pair for MatchesCode. The concatenated fp_dm plus fp_no is never null,
            /// so an empty code list matches nothing.
            /// </summary>
            private sealed class AllocationClosure
            {
                public object Marker;
                public PairHolder<IEnumerable<string>, decimal> CodeArgs;

                public bool MatchesCode(NewMatchingFpModel e)
                {
                    return (e.fp_dm + e.fp_no) == CodeArgs.GetFirst().FirstOrDefault();
                }
            }

            /// <summary>
            /// Holds MatchSingleInvoice's arguments so that MatchesInvoice can be passed to Where
            /// as a method group.
            /// </summary>
            private sealed class InvoiceFilterScope
            {
                public object Owner;
                public PairHolder<IEnumerable<string>, decimal> Args;

                public bool MatchesInvoice(Invoice e)
                {
                    return (e.fp_dm + e.fp_no) == Args.GetFirst().FirstOrDefault();
                }
            }

            /// <summary>
            /// Holds MatchImportDetails's record. GetValue supplies the invoice code and GetKey
            /// supplies the code-plus-spxh line key.
            /// </summary>
            private sealed class FpMatchScope
            {
                public object Owner;
                public KeyValueRecord<IEnumerable<string>, IEnumerable<string>, decimal, decimal, IEnumerable<string>> Args;

                public bool MatchesFpCode(NewMatchingFpModel e)
                {
                    return (e.fp_dm + e.fp_no) == Args.GetValue().FirstOrDefault();
                }

                public bool MatchesFpCodeWithAmount(NewMatchingFpModel e)
                {
                    return (e.fp_dm + e.fp_no + e.spxh) == Args.GetKey().FirstOrDefault() && e.qnt > 0;
                }
            }
        }

        /// <summary>
        /// Does the same code and line-key comparison as FpMatchScope, but takes its values from a
        /// KeyValuePair: Value is the invoice code and Key is the line key.
        /// </summary>
        private sealed class KeyValueMatchScope
        {
            public FpAllocator Parent;
            public KeyValuePair<string, string> Pair;

            public bool MatchesKeyValueValue(NewMatchingFpModel e)
            {
                return (e.fp_dm + e.fp_no) == Pair.Value;
            }

            public bool MatchesKeyAndAmount(NewMatchingFpModel e)
            {
                return (e.fp_dm + e.fp_no + e.spxh) == Pair.Key && e.qnt > 0;
            }
        }

        private sealed class DeclarationMatchScope
        {
            public FpAllocator Parent;
            public ExportDetails Export;

            public bool MatchesImportDeclaration(NewMatchingBgdModel e)
            {
                // Rebuilds a declaration key from bgd_no, the decrypted resource string and spxh
                // left-padded to two digits ("3" becomes "03"), then compares it with
                // Export.bgd_no.
                return e.bgd_no + CryptoHelper.DecryptResourceString(3660) + e.spxh.PadLeft(2, '0') == Export.bgd_no;
            }

            public bool MatchesExportDeclaration(CustomsDeclarationForExport e)
            {
                return e.bgd_no + CryptoHelper.DecryptResourceString(3660) + e.spxh.PadLeft(2, '0') == Export.bgd_no;
            }
        }

        private sealed partial class MatchingContext
        {
            /// <summary>
            /// Output and Total are held together with the owning view model.
            /// </summary>
            public StringBuilder Output;
            public decimal Total;
            public ManuallyConfigureTheFormViewModel Owner;
        }
        #endregion
    }
}
