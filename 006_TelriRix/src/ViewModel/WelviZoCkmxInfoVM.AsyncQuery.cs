/*
 * Runs a select-all or clear-all over export declarations. It sets every loaded row's Selected
 * flag to IsPending. When IsPending is true, it rebuilds the selection map from a full query;
 * otherwise it empties the map. It then refreshes the summary. A busy indicator is raised on the
 * UI thread before the work and lowered on both the success and failure paths. RestoreCollection
 * replaces the displayed rows with a given collection after dropping the current selected item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Threading;
using ElraDor;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using ElraDor.ViewModel;
using TelriRix.Model;
using MiroMex;
using Resources2;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 导出申报-核注清单信息
    /// </summary>
    public partial class WelviZoCkmxInfoVM : ScreenViewModel
    {
        /// <summary>
        /// 查询多个备案清单申报头
        /// </summary>
        public void QueryManyCustomsDeclarationsAsync(string Filter, bool IsPending)
        {
            // Waiting on the dispatcher operation ensures the busy flag is set before the blocking
            // query starts; the thread then pauses 80 ms.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.WaitImg = true;
            })).Wait();
            Thread.Sleep(80);

            try
            {
                //首先清空当前审批单集合及选择清单集合（确保在不清空查询条件的情况下，重新查询时首先清空原有的内容）
                List<CustomsDeclarationForExport> CustomsDeclarations = this.CustomsDeclarationsCollection.ToList();
                CustomsDeclarations.ForEach(e => e.Selected = IsPending);//将集合中全部项的选中状态置为与全选标志一致

                ObservableCollection<CustomsDeclarationForExport> queryResult = new ObservableCollection<CustomsDeclarationForExport>();
                if (IsPending)
                {
                    this.SelectedDC.Clear();

                    // The selection covers every matching row, not only the rows loaded on screen:
                    // the query asks for up to NMax rows from page 1, and the total count is
                    // ignored.
                    queryResult = QueryAll(Filter, NMax, 1, out int totalCount);
                    foreach (CustomsDeclarationForExport e in queryResult)
                    {
                        // Product queries key the selection by bgd_no; every other mode keys it by
                        // ckbgd_ID.
                        if (this.CargoOrProduct != Inquire.Product) this.SelectedDC.Add(e.ckbgd_ID, e);
                        else this.SelectedDC.Add(e.bgd_no, e);
                    }
                }
                else
                {
                    this.SelectedDC.Clear();
                }

                // The summary is recomputed from the stored sWhere, not from the Filter argument.
                this.UpdateSummary(this.sWhere);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.WaitImg = false;
                }));
                // Exceptions are logged and not rethrown, so the caller never sees the failure.
                CommonFunctions.WriteExceptionLog(ex, ResourceStrings.CryptoHelper.DecryptPayloadText(60918));
            }
        }

        /// <summary>
        /// 用指定集合刷新当前申报集合
        /// </summary>
        private void RestoreCollection(ObservableCollection<CustomsDeclarationForExport> SourceCollection)
        {
            // The selected item is cleared before the copy so that no replaced row stays selected.
            this.CustomsDeclarationsSelectedItem = null;
            DataGridQuickUpdate.CopyCollection<CustomsDeclarationForExport>(this.CustomsDeclarationsCollection, SourceCollection);
        }
    }
}
