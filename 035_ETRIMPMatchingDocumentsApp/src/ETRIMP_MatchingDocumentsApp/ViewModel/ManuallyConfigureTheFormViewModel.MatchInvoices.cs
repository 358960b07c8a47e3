/*
 * Holds the matching helpers nested in the manual matching view model.
 * MatchingContext.MatchInvoices flags an invoice as matched when the available amount covers what
 * is still open on it. The small scope classes carry captured values into predicates that compare
 * by document key, year, dpcode, enterprise end date or date range. FlyoutResetState closes every
 * flyout and, if asked, clears the loaded data before calling SetCommon.
 */
using DetailEntities.WM;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;
using Formatting;
using PairHolders;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手工匹配单证的视图模型
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class MatchingContext
        {
            public void MatchInvoices(PairHolder<IEnumerable<string>, decimal> e)
            {
                // The available amount is the incoming amount plus whatever GetYzjsAmt_WZF returns
                // for the first key. For example, 100 plus 20 gives a Total of 120.
                Total = e.Second + matchingDocumentBizLogic.GetYzjsAmt_WZF(e.GetFirst().FirstOrDefault());
                // An invoice's key is its code and number joined together, and only the first key
                // in e is looked up.
                IEnumerable<NewMatchingFpModel> matches = Owner.newFpModels.Where(x => x.fp_dm + x.fp_no == e.GetFirst().FirstOrDefault());
                // The invoice is matched only when Total covers its open amount, je minus
                // yzjs_amt. For example, 150 minus 40 leaves 110, which is no more than 120, so it
                // matches.
                if (matches.Any() && Total >= matches.First().je - matches.First().yzjs_amt)
                {
                    Output.Append(matchingDocumentBizLogic.UpdateFpPpflag(matches.First().fpcode_ID));
                    Owner.fpMatchList.Add(matches.First());
                }
            }
        }

        private sealed class BgdMatchScope
        {
            public MatchingContext parentContext;
            public dbts_info bgdRecord;

            public bool MatchesBgdKey(NewMatchingBgdModel e)
            {
                // The key is built as bgd_no, then the decrypted resource string, then spxh
                // left-padded with '0' to two characters. For example, spxh "3" becomes "03".
                return e.bgd_no + CryptoHelper.DecryptResourceString(3660) + e.spxh.PadLeft(2, '0') == bgdRecord.bgd_no;
            }
        }

        private sealed class FlyoutResetState
        {
            public ManuallyConfigureTheFormViewModel owner;
            public bool clearData;

            /// <summary>
            /// The flyouts and detail lists are always reset, whatever the value of clearData.
            /// </summary>
            public void RunStateMachine()
            {
                owner.IsOpenFlyoutsPp = false;
                owner.IsOpenFlyoutsSubmit = false;
                owner.IsOpenFlyoutsSubmitNew = false;
                owner.IsOpenFlyoutsSubmitWzf = false;
                owner.IsOpenFlyoutsSubmitNewZdpdOnlyOne = false;
                owner.ExportDetailss.Clear();
                owner.ImportDetailss.Clear();
                owner.ImportDetailssWzf.Clear();

                if (clearData)
                {
                    // ToList takes a snapshot, and every code in it is deselected before the
                    // selection itself is set to null.
                    owner.BusinessTypeCodes.ToList().ForEach(DeselectBusinessTypeCode);
                    owner.BusinessTypeCodesSelected = null;
                    owner.BgdCollection.Clear();
                    owner.FpCollection.Clear();

                    // Import details or the automatic entity type clear the new collection and
                    // reset the calculation text to the same resource string used as the key
                    // separator in MatchesBgdKey. Otherwise the modify, full bgd and invoices2
                    // collections are cleared.
                    if (owner.HasImportDetails || MatchingDocumentsViewModel.instance.TheCurrentEntityType == TheCurrentEntityType.自动配单)
                    {
                        owner.CollectionNew.Clear();
                        owner.BgdQntCalculation = CryptoHelper.DecryptResourceString(3660);
                    }
                    else
                    {
                        owner.MatchingModifyModels.Clear();
                        owner.BgdAllCollection.Clear();
                        owner.invoices2.Clear();
                    }

                    owner.Refresh();
                }

                // SetCommon runs in both cases, after any clearing and Refresh.
                owner.SetCommon();
            }

            private static void DeselectBusinessTypeCode(BusinessTypeCode code)
            {
                code.Selected = false;
            }
        }

        private sealed class FilterContext
        {
            public string yearText;
            public ManuallyConfigureTheFormViewModel owner;

            public bool MatchesYear(MatchingModifyModel e)
            {
                // Returns true when the model's LjDate year differs from yearText.
                return e.LjDate.Year.ToString() != yearText;
            }
        }

        private sealed class DpCodeFilterScope
        {
            public FilterContext yearFilter;
            public string dpcode;

            public bool MatchesDpCode(dpcode_info e)
            {
                return e.dpcode == dpcode;
            }
        }

        private sealed class EnterpriseFilterScope
        {
            public FilterContext yearFilter;
            public string endYearText;

            public bool MatchesEndYear(EnterpriseKZEntity e)
            {
                // end_date is converted and then formatted with a decrypted format string before
                // being compared as text.
                return CommonFunctions.ToDateTime(e.end_date).ToString(CryptoHelper.DecryptResourceString(3058)) == endYearText;
            }
        }

        private sealed class DateRangeFilterScope
        {
            public EnterpriseFilterScope enterpriseFilter;
            public FilterContext yearFilter;
            public DateTime startDate;
            public DateTime endDate;

            public bool IsWithinDateRange(MatchingModifyModel e)
            {
                // Both ends of the range are inclusive.
                return e.LjDate >= startDate && e.LjDate <= endDate;
            }
        }

        private sealed partial class MatchingModelScope
        {
            public MatchingModifyModel matchingModel;
            public ManuallyConfigureTheFormViewModel owner;
        }
    }
}
