/*
 * Loads invoices for the manual matching form and maintains the declaration and invoice drop-down
 * filters. QueryData_FpNew runs its queries on the calling thread and hands each result to the UI
 * thread through synchronous Dispatcher.Invoke calls on small holder objects (FpCopyClosure,
 * FpGroupingState, InvoiceLoadContext) that carry the data. Which steps run depends on the global
 * declaration way, ZdpdVisibility and the CAGJCompanyUsing flag. The two Update*Filter methods
 * rebuild suggestion lists from typed text and open or close their drop-downs. ApplyBgdChangeText
 * applies the matching declarations once enough text has been entered.
 */
using ZalraRel;
using Entities.CustomsDeclaration;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 查询发票集合
        /// </summary>
        public void QueryData_FpNew()
        {
            // The closure holds the fetched invoices so that the UI-thread callbacks can copy
            // them, and Owner links it back to this view model.
            var copyClosure = new FpCopyClosure();
            copyClosure.Owner = this;

            //查询发票的集合
            copyClosure.SourceFpItems = matchingDocumentBizLogic.GetDataFpInfo<NewMatchingFpModel>();

            // For any declaration way other than 掌上通 the list is copied and the method returns, so
            // detail grouping, the CAGJ queries and SetFpOnline run only for 掌上通.
            if (ETRIMP_Common.GlobalSystemParam.DeclarationWays != ETRIMP_Common.CommonEnum.DeclarationWays.掌上通)
            {
                Application.Current.Dispatcher.Invoke(new Action(copyClosure.CopyToNew));
                return;
            }

            // Invoke is synchronous, so this copy finishes on the UI thread before the grouping
            // below starts changing SourceFpItems.
            Application.Current.Dispatcher.Invoke(new Action(copyClosure.CopyAllAndFiltered));

            if (ZdpdVisibility == Visibility.Visible)
            {
                var strGuid = new StringBuilder();

                //拼接发票代码和号码
                foreach (var item in copyClosure.SourceFpItems)
                {
                    // Each invoice's code-and-number key is formatted into one string, which then
                    // serves as the lookup list for the detail and CAGJ queries.
                    strGuid.AppendFormat(GetResourceString(13198), GetFpKey(item));
                }

                if (strGuid.Length > 0)
                {
                    // The detail query below calls strGuid.Remove(0, 1), which drops the first
                    // character of the builder itself, so the later CAGJ queries also see the
                    // shortened text.
                    var groupingState = new FpGroupingState();
                    groupingState.CopyHolder = copyClosure;
                    groupingState.VatByFpKey = new Dictionary<string, List<NewMatchingFpModel>>();

                    //查询发票明细并按发票分组
                    var dzItems = matchingDocumentBizLogic.GetDataFpInfo_Dz<NewMatchingFpModel>(strGuid.Remove(0, 1).ToString());
                    // Detail rows are bucketed under the same key as their invoice, so three rows
                    // sharing one key end up in a single list of three.
                    foreach (var item in dzItems)
                    {
                        var key = GetFpKey(item);
                        if (groupingState.VatByFpKey.Keys.Contains(key))
                        {
                            groupingState.VatByFpKey[key].Add(item);
                        }
                        else
                        {
                            groupingState.VatByFpKey.Add(key, new List<NewMatchingFpModel>() { item });
                        }
                    }

                    //没有明细的发票则删除
                    int iCountFp;
                    // The loop walks backwards so that RemoveAt does not shift entries it has not
                    // yet visited. Invoices with details get their list attached, and those
                    // without are dropped: with keys A, B and C and details only for A and C, A
                    // and C remain.
                    for (iCountFp = copyClosure.SourceFpItems.Count - 1; iCountFp >= 0; --iCountFp)
                    {
                        var key = GetFpKey(copyClosure.SourceFpItems[iCountFp]);
                        if (groupingState.VatByFpKey.Keys.Contains(key))
                        {
                            copyClosure.SourceFpItems[iCountFp].VatInvoiceDz = groupingState.VatByFpKey[key];
                        }
                        else
                        {
                            copyClosure.SourceFpItems.RemoveAt(iCountFp);
                        }
                    }

                    // The grouped details are applied before CopyToZdpd copies the pruned invoice
                    // list, and both steps run on the UI thread.
                    Application.Current.Dispatcher.Invoke(new Action(groupingState.ApplyGroupedInvoices));
                    Application.Current.Dispatcher.Invoke(new Action(copyClosure.CopyToZdpd));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(InitializeFpCollection));
                }

                //如果是重点企业 则查询发票信息和导入详细信息
                if (ETRIMP_Common.GlobalSystemParam.CAGJCompanyUsing && strGuid.Length > 0)
                {
                    // This block is reached only when at least one key was appended above.
                    var loadContext = new InvoiceLoadContext();
                    loadContext.Parent = copyClosure;
                    loadContext.XfsfpItems = matchingDocumentBizLogic.QueryData<InvoiceItem>(
                        GetResourceString(13914),
                        GetResourceString(13946) + strGuid.ToString() + GetResourceString(13986));

                    Application.Current.Dispatcher.Invoke(new Action(loadContext.CopyXfsfpItems));

                    //查询导入详细信息
                    var importDetailBll = matchingDocumentBizLogic.QueryDataList<ImportDetails>(string.Format(GetSumYtsDetailsSql(), strGuid.ToString()));

                    //历史记录表格数据
                    importDetails2 = new ObservableCollection<ImportDetails>(importDetailBll);
                }
            }

            // This is reached only on the 掌上通 path, whatever the value of ZdpdVisibility.
            SetFpOnline();
        }

        /// <summary>
        /// 发票代码与号码组成的键
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private string GetFpKey(NewMatchingFpModel model)
        {
            return (string)ConcatStrings(GetInvoiceFpDm(model), GetInvoiceFpNo(model));
        }

        /// <summary>
        /// 根据输入文本过滤报关单下拉菜单
        /// </summary>
        /// <param name="text"></param>
        private void UpdateBgdFilter(string text)
        {
            var filter = new BgdNoContainsFilter();
            filter.value = text;

            // When no combo box source is set, the method returns before touching any list.
            if (bgdComboBoxSource == null) return;

            bgdFilterItems.Clear();

            // Empty text lists every declaration's text with duplicates removed. Typed text keeps
            // only matching declarations, and when none match, FilterBgd keeps its previous value.
            if (string.IsNullOrEmpty(filter.value))
            {
                FilterBgd = new ObservableCollection<string>(
                    BgdCollectionNew.Select<NewMatchingBgdModel, string>(ConvertToText).Distinct().ToList());
            }
            else
            {
                var resultsBgd = BgdCollectionNew.Where(filter.MatchesBgdNo);
                if (resultsBgd.Any())
                {
                    FilterBgd = new ObservableCollection<string>(
                        resultsBgd.Select<NewMatchingBgdModel, string>(ConvertToLabel).Distinct().ToList());
                }
            }

            // The drop-down opens only if bgdFilterItems has entries after being cleared above.
            if (bgdFilterItems.Count > 0)
            {
                IsBottomListOpenBgd = true;
            }
            else
            {
                IsBottomListOpenBgd = false;
            }
        }

        /// <summary>
        /// 根据输入文本过滤发票下拉菜单
        /// </summary>
        /// <param name="text"></param>
        private void UpdateFpFilter(string text)
        {
            var filter = new FpNoContainsFilter();
            filter.value = text;

            if (fpComboBoxSource == null) return;

            companyCodes.Clear();

            // Empty text draws from newFpModels, while typed text filters FpCollectionNew. When
            // nothing matches, FilterFp keeps its previous value.
            if (string.IsNullOrEmpty(filter.value))
            {
                FilterFp = new ObservableCollection<string>(
                    newFpModels.Select<NewMatchingFpModel, string>(ConvertFpToText).Distinct().ToList());
            }
            else
            {
                var resultsFp = FpCollectionNew.Where(filter.MatchesFpNo);
                if (resultsFp.Any())
                {
                    FilterFp = new ObservableCollection<string>(
                        resultsFp.Select<NewMatchingFpModel, string>(ReadNamedFieldCopy).Distinct().ToList());
                }
            }

            // The open state follows companyCodes, which was cleared above.
            if (companyCodes.Count > 0)
            {
                IsBottomListOpenFp = true;
            }
            else
            {
                IsBottomListOpenFp = false;
            }
        }

        /// <summary>
        /// 手动修改的时候应用选择的报关单
        /// </summary>
        /// <param name="text"></param>
        private void ApplyBgdChangeText(string text)
        {
            // This counts bytes in the system default encoding, not characters. Eighteen ASCII
            // digits pass and seventeen return early, while a multibyte character counts as more
            // than one.
            if (Encoding.Default.GetByteCount(text) < 18) return;

            //取出结果集
            var resultsBgd = BgdCollectionNew.Where(MatchesFilterValue).OrderBy<NewMatchingBgdModel, string>(ReadObjectText);

            // Matches are ordered by ReadObjectText and applied one by one in that order. On
            // success the typed text is cleared; with no match the error text is set instead.
            if (resultsBgd.Any())
            {
                resultsBgd.ToList().ForEach(ApplyBgdModelValues);
                BgdChangeToTextNew = "";
            }
            else
            {
                BgdErrorText = GetResourceString(14018);
            }

            // The drop-down closes whether or not anything matched.
            IsBottomListOpenBgd = false;

            // The first row of CollectionNew is selected whenever it has any rows, even when
            // nothing matched.
            if (CollectionNew.Count > 0)
            {
                DgvSelectedItemBgd = CollectionNew.First();
            }
        }
    }
}
