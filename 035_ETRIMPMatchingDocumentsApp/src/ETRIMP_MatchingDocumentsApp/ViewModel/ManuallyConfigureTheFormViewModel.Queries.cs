/*
 * Loads pages of export customs declarations and invoices for the manual form screen and publishes
 * them to bound collections. Before each page query, the set of kept items is brought in line with
 * the current selection over the previously loaded items. Kept items are shown first, followed by
 * new query results. The bound collections are assigned through the WPF dispatcher. This lets the
 * queries run off the UI thread, and displayCount is read only after that synchronous assignment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using System.Collections.ObjectModel;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ZalraRel;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region 方法
        /// <summary>
        /// 后台重新加载付汇数据
        /// </summary>
        private void InvokeOnUiThreadSafely()
        {
            // The catch handles only a failure to schedule the task. If scheduling fails, the wait
            // flag is cleared on the UI thread, so the screen is not left waiting for a reload
            // that never started.
            try
            {
                Task.Factory.StartNew(new Action(ReloadFpData));
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(ClearImgWaitFlagOnSync), new object[0]);
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 查询所有报关单
        /// </summary>
        public void QueryData_Bgd(string condition, int pageSize, int currentPage, out int displayCount)
        {
            if (this.exportDeclarations != null && this.exportDeclarations.Count > 0)
            {
                foreach (var item in this.exportDeclarations)
                {
                    // Items are matched by ckbgd_ID rather than by reference, so the same
                    // declaration loaded again in a new page object still counts as already kept.
                    int count = this.BgdAllCollection.Count(p => p.ckbgd_ID == item.ckbgd_ID);
                    if (count > 0 && !IsExportSelected(item))
                    {
                        // Only the first match is removed. This relies on BgdAllCollection holding
                        // at most one entry per ID, which the add branch keeps by adding only when
                        // the count is zero.
                        this.BgdAllCollection.Remove(this.BgdAllCollection.Where(p => p.ckbgd_ID == item.ckbgd_ID).ToList().First());
                    }
                    else if (count == 0 && IsExportSelected(item))
                    {
                        this.BgdAllCollection.Add(item);
                    }
                }
            }
            // Merge step. For example, if the kept IDs are {1,2}, the previous page held {1,2,3},
            // and the query returns {2,4,5}, the result is {1,2,4,5} and displayCount becomes 4.
            var selectedItems = new ObservableCollection<CustomsDeclarationForExport>();
            var queryResults = new ObservableCollection<CustomsDeclarationForExport>(
                matchingDocumentBizLogic.GetDataOnConditionGroupby<CustomsDeclarationForExport>(
                   LoadSortingLabel(), condition, null, pageSize, currentPage, out displayCount, new[] { DeclarationSortingBgd }));
            if (this.BgdAllCollection.Count > 0)
            {
                foreach (var item in this.BgdAllCollection)
                {
                    selectedItems.Add(item);
                }
                // A result is appended only when exportDeclarations is non-null. If that field is
                // null while items are kept, the list shows only the kept items.
                foreach (var item in queryResults)
                {
                    if (this.exportDeclarations != null
                        && this.exportDeclarations.Count(p => p.ckbgd_ID == item.ckbgd_ID) == 0
                        && selectedItems.Count(p => p.ckbgd_ID == item.ckbgd_ID) == 0)
                    {
                        selectedItems.Add(item);
                    }
                }
                // Dispatcher.Invoke blocks until the property is set on the UI thread. That is why
                // the next line can read the new count.
                Application.Current.Dispatcher.Invoke(new Action(() => BgdCollection = selectedItems), new object[0]);
                // When items are kept, this overrides the count returned by the query with the
                // size of the merged list.
                displayCount = BgdCollection.Count;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() => BgdCollection = queryResults), new object[0]);
            }
            // Selecting all is reset because the list contents have just been replaced.
            this.bgdInitialized = true;
            this.IsAllSelectedBgd = false;
        }

        /// <summary>
        /// 根据用户有指向性的过滤条件查询报关单
        /// </summary>
        public IList<CustomsDeclarationForExport> QueryDataBgdFilter(string type, string value)
        {
            return matchingDocumentBizLogic.QuertDateFilter<CustomsDeclarationForExport>(type, value);
        }

        /// <summary>
        /// 根据用户有指向性的过滤条件查询付汇
        /// </summary>
        public IList<Invoice> QueryDataFpFilter(string type, string value)
        {
            return matchingDocumentBizLogic.QuertDateFilter<Invoice>(type, value);
        }

        /// <summary>
        /// 查询付汇
        /// </summary>
        public void QueryData_Fp(string condition, int pageSize, int currentPage, out int displayCount)
        {
            if (this.invoices != null && this.invoices.Count > 0)
            {
                foreach (var item in this.invoices)
                {
                    // This is the same reconciliation as for declarations, applied to invoices. It
                    // is keyed by ID, uses invoices2 as the kept set, and uses IsInvoiceSelected2
                    // as the selection test.
                    int count = this.invoices2.Count(p => p.ID == item.ID);
                    if (count > 0 && !IsInvoiceSelected2(item))
                    {
                        this.invoices2.Remove(this.invoices2.Where(p => p.ID == item.ID).ToList().First());
                    }
                    else if (count == 0 && IsInvoiceSelected2(item))
                    {
                        this.invoices2.Add(item);
                    }
                }
            }
            var selectedItems = new ObservableCollection<Invoice>();
            var queryResults = new ObservableCollection<Invoice>(
                matchingDocumentBizLogic.GetDataOnConditionGroupby<Invoice>(
                   GetDisplayText(), condition, null, pageSize, currentPage, out displayCount, new[] { DeclarationSortingFp }));
            if (this.invoices2.Count > 0)
            {
                foreach (var item in this.invoices2)
                {
                    selectedItems.Add(item);
                }
                foreach (var item in queryResults)
                {
                    if (this.invoices != null
                        && this.invoices.Count(p => p.ID == item.ID) == 0
                        && selectedItems.Count(p => p.ID == item.ID) == 0)
                    {
                        selectedItems.Add(item);
                    }
                }
                // This waits for the UI thread, so FpCollection already holds the merged list when
                // it is counted on the next line.
                Application.Current.Dispatcher.Invoke(new Action(() => FpCollection = selectedItems), new object[0]);
                displayCount = FpCollection.Count;
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() => FpCollection = queryResults), new object[0]);
            }
            this.fpInitialized = true;
            this.IsAllSelectedFp = false;
        }

        /// <summary>
        /// 查询所有报关单
        /// </summary>
        public void QueryAll_Bgd(string condition, int pageSize, int currentPage,out int displayCount)
        {
            // This replaces AllSelectedCollectionBgd with one page of results using the same
            // label, sort and paging as QueryData_Bgd. It does no merging with kept items and does
            // not go through the dispatcher.
            AllSelectedCollectionBgd = new ObservableCollection<CustomsDeclarationForExport>(
                matchingDocumentBizLogic.GetDataOnConditionGroupby<CustomsDeclarationForExport>(
                LoadSortingLabel(), condition, null, pageSize, currentPage, out displayCount, new[] { DeclarationSortingBgd }));
        }

        /// <summary>
        /// 查询所有付汇单据
        /// </summary>
        public void QueryAll_Fp(string condition, int pageSize, int currentPage,out int displayCount)
        {
            // This mirrors QueryAll_Bgd for invoices. It overwrites AllSelectedCollectionFp with
            // the requested page only.
            AllSelectedCollectionFp = new ObservableCollection<Invoice>(
                matchingDocumentBizLogic.GetDataOnConditionGroupby<Invoice>(
                GetDisplayText(), condition, null, pageSize, currentPage, out displayCount, new[] { DeclarationSortingFp }));
        }
        #endregion
    }
}
