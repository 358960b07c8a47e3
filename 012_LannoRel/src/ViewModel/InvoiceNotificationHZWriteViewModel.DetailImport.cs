/*
 * Builds invoice detail rows from the loaded declaration lines and invoice header, removes rows
 * again while recomputing the remaining quantity of their lines, and loads paged data behind a
 * wait indicator. Removal takes two passes: RecalcHzdQnt writes each affected line's remaining
 * quantity into openQuantityByLineKey, and RestoreDetailQnt copies those values onto the lines of
 * every remaining row. SelectCheckBox records ticks in SelectedDC, and GetData reapplies them
 * after each page load. The static helpers are casts, key extractors, pair builders and predicates
 * over rows, commodity codes and checked state.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using WelveLio;
using LannoRel.Model;
using SeldaLix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Entities.WM.RiskControlEntities;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using Entities.PlatFormEntities;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        private void ImportFpDetailMethod(object b)
        {
            try
            {
                bool importflag = false;
                object errmsg = null;
                // The first branch runs unless TomE68qJYY is set and no lines are loaded. If
                // TomE68qJYY is false and no lines are loaded, the user is asked to select a line
                // and nothing changes.
                if (!TomE68qJYY || DeclarationsHzdCollection.Count != 0)
                {
                    if (DeclarationsHzdCollection.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, Properties.Resources.OnlySelectOneLine);
                        return;
                    }
                    // If ImportFpDetailTempratytMethod returns true, the method stops here: no row
                    // is added, the selected row is not updated, and the flag stays as it is.
                    importflag = ImportFpDetailTempratytMethod(out errmsg);
                }
                if (importflag)
                {
                    return;
                }
                // With TomE68qJYY set, a new FpDetailInfo is appended; otherwise the selected row
                // is overwritten in place. If the flag is set and no lines are loaded, nothing is
                // added, but the flag, the re-query and the selection reset below still run.
                if (TomE68qJYY)
                {
                    if (DeclarationsHzdCollection.Count > 0)
                    {
                        FpDetailInfo item1 = new FpDetailInfo();
                        item1.fp_dm = DataEntity.fp_dm;
                        item1.fp_hm = DataEntity.fp_hm;
                        item1.kp_date = DataEntity.tzd_time;
                        // ToList gives the row its own list, so replacing
                        // DeclarationsHzdCollection later leaves the row's list intact, while the
                        // line objects themselves stay shared.
                        item1.glxxList = DeclarationsHzdCollection.ToList();
                        DeclarationsFpDetailCollection.Add(item1);
                    }
                }
                else
                {
                    SelectFpDetailItem.fp_dm = DataEntity.fp_dm;
                    SelectFpDetailItem.fp_hm = DataEntity.fp_hm;
                    SelectFpDetailItem.kp_date = DataEntity.tzd_time;
                    SelectFpDetailItem.glxxList = DeclarationsHzdCollection.ToList();
                }
                // After any import that gets this far the flag is set, so the next import appends
                // instead of overwriting, and SelectFpDetailItem is cleared after SelectDataAgian.
                TomE68qJYY = true;
                SelectDataAgian();
                SelectFpDetailItem = null;
            }
            catch (Exception ex)
            {
                ShowExceptionWPFMessageBoxHandler(ex, Properties.Resources.InvoiceCaption_1);
            }
        }

        private void ModifyInspectionMethod(object b)
        {
            try
            {
                // A null parameter casts to null and returns. A parameter of another type throws
                // InvalidCastException, which the catch reports in a message box.
                FpDetailInfo dataEntity = (FpDetailInfo)b;

                if (dataEntity == null)
                {
                    return;
                }
                // The row is removed before the recalculation so RecalcHzdQnt sums only the rows
                // still listed. RestoreDetailQnt then writes the stored totals onto the lines of
                // every remaining row.
                DeclarationsFpDetailCollection.Remove(dataEntity);
                dataEntity.glxxList.ForEach(RecalcHzdQnt);
                DeclarationsFpDetailCollection.ToList().ForEach(RestoreDetailQnt);

                // If rows remain, the first one becomes selected; if none remain, the line list
                // and both entities are replaced with fresh empty ones.
                if (DeclarationsFpDetailCollection != null && DeclarationsFpDetailCollection.Count > 0)
                {
                    SelectFpDetailItem = DeclarationsFpDetailCollection[0];
                }
                else
                {
                    DeclarationsHzdCollection = new ObservableCollection<kp_tzd_glxx>();
                    ErrorEntity = new AddedValueTaxInvoiceEntity();
                    DataEntity = new zzsfp();
                }
            }
            catch (Exception ex)
            {
                ShowExceptionWPFMessageBoxHandler(ex, Properties.Resources.ModifyInspectionCaption);
            }
        }

        /// <summary>
        /// Recomputes one declaration line's remaining quantity from the invoice rows still listed
        /// and stores it in openQuantityByLineKey under the line's key. Example: totalQnt 100 and ykQnt 30
        /// give 70.
        /// </summary>
        private void RecalcHzdQnt(kp_tzd_glxx item)
        {
            decimal ykQnt = 0;
            decimal totalQnt = 0;
            // SumHzdQnt receives both totals by ref and accumulates them over a snapshot of all
            // listed rows. With no rows left, both stay 0, so 0 is stored for the line.
            DeclarationsFpDetailCollection.ToList().ForEach(m => SumHzdQnt(m, item, ref totalQnt, ref ykQnt));
            decimal qnt = totalQnt - ykQnt;
            openQuantityByLineKey[item.GetKey()] = qnt;
        }

        private void RestoreDetailQnt(FpDetailInfo detail)
        {
            detail.glxxList.ForEach(RestoreGlxxQnt);
        }

        private void RestoreGlxxQnt(kp_tzd_glxx glxx)
        {
            if (openQuantityByLineKey.ContainsKey(glxx.GetKey()))
            {
                // Lines with no entry keep their current qnt. The decimal is stored as text
                // through ToString, which uses the current culture's number format.
                glxx.qnt = openQuantityByLineKey[glxx.GetKey()].ToString();
            }
        }

        private static string GetGlxxKey(object b)
        {
            return ((kp_tzd_glxx)b).GetKey();
        }

        /// <summary>
        /// 加载数据的GetData方法
        /// </summary>
        private void GetData()
        {
            try
            {
                // Waiting on the BeginInvoke operation ensures WaitImg is set before the query
                // starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                Thread.Sleep(80);
                int nMax = 0;
                var tempCollection = new ObservableCollection<ParentClass>();
                // The rows of page PageCurrent, with PageSize rows per page, come back together
                // with nMax through out; both are handed to LoadPageData on the UI thread.
                tempCollection = GetCollectionDataByIndex(InputCollection(), PageSize, PageCurrent, out nMax);
                Application.Current.Dispatcher.Invoke(new Action(() => LoadPageData(tempCollection, nMax)));

                // When SelectTag has this text, the lines of the first row on the page are queried
                // by its GetHZDSearchKey and all of them are selected. An empty page clears the
                // lines and deselects all.
                if (SelectTag.ToString() == "未选中航运单")
                {
                    if (tempCollection != null && tempCollection.Count > 0)
                    {
                        DeclarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>(_bizDataLogic.QueryData<kp_tzd_glxx>("", string.Format(ETRIMP_Common.CommonSqls.CreateInvoiceDataDetailsSearchSql, ((kp_tzd)tempCollection[0]).GetHZDSearchKey())));
                        IshzdAllSelected = true;
                        IfAllhzdSelectMethod(true);
                    }
                    else
                    {
                        DeclarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>();
                        IshzdAllSelected = false;
                        IfAllhzdSelectMethod(false);
                    }
                }

                // Every row whose key is in SelectedDC is ticked again, so ticks survive paging,
                // before the view and buttons are refreshed.
                List<ParentClass> parentClasses = DeclarationsCollection.ToList();
                if (SelectedDC.Count > 0)
                    foreach (ParentClass detailInfo in parentClasses)
                    {
                        if (!SelectedDC.Keys.Contains(detailInfo.GetKey())) continue;
                        detailInfo.IsChecked = true;
                    }
                ModifyViewData();
                SetBtnEnable();

                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
            catch (Exception e)
            {
                // The indicator is also hidden on failure, so the view doesn't stay in the waiting
                // state.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                ShowExceptionWPFMessageBoxHandler(e, Properties.Resources.InvoiceChaxun);
            }
        }

        private static string GetTrimmedBgdNo(object b)
        {
            return ((ckbgd)b).bgd_no.Trim();
        }

        private static string GetTrimmedText(object b)
        {
            // Convert.ToString returns an empty string for null, so a null value yields "" instead
            // of throwing.
            return Convert.ToString(b).Trim();
        }

        private static DocumentPair<ParentClass, AdjustmentCommodityCode> CreateAdjustmentPair(object b, object c)
        {
            return new DocumentPair<ParentClass, AdjustmentCommodityCode>((ParentClass)b, (AdjustmentCommodityCode)c);
        }

        private static bool IsSameBgdNo(DocumentPair<ParentClass, AdjustmentCommodityCode> b)
        {
            // The comparison is exact, with no trimming or case folding, unlike GetTrimmedBgdNo.
            return ((ckbgd)b.dt1).bgd_no == b.dt2.bgd_no;
        }

        private static DocumentCodePair<ParentClass, string> CreateAdjustmentCode(DocumentPair<ParentClass, AdjustmentCommodityCode> b)
        {
            return new DocumentCodePair<ParentClass, string>(b.dt1, b.dt2.tz_cmcode);
        }

        private static string GetBgdNo(object b)
        {
            return ((ckbgd)b).bgd_no;
        }

        private static string GetText(object b)
        {
            return Convert.ToString(b);
        }

        private static CommodityPair<ParentClass, CommodityCode> CreateCommodityPair(object b, object c)
        {
            return new CommodityPair<ParentClass, CommodityCode>((ParentClass)b, (CommodityCode)c);
        }

        private static bool IsCommodityCodeValid(CommodityPair<ParentClass, CommodityCode> b)
        {
            // A code counts only when bcflag isn't blank after trimming and the row's lj_date lies
            // between st_date and end_date with both ends included, so a lj_date equal to end_date
            // still passes.
            return b.cm.bcflag.Trim() != "" && ((ckbgd)b.dt).lj_date <= b.cm.end_date && ((ckbgd)b.dt).lj_date >= b.cm.st_date;
        }

        private static KeyedCommodity<string, CommodityCode> CreateBgdCommodity(CommodityPair<ParentClass, CommodityCode> b)
        {
            // The commodity code is keyed by the row's untrimmed bgd_no.
            return new KeyedCommodity<string, CommodityCode>(((ckbgd)b.dt).bgd_no, b.cm);
        }

        /// <summary>
        /// This predicate and the three below each return the negation of IsChecked, and each
        /// throws if the object isn't a ParentClass.
        /// </summary>
        private static bool IsUnchecked(object b)
        {
            return !((ParentClass)b).IsChecked;
        }

        private static bool IsNotChecked(object b)
        {
            return !((ParentClass)b).IsChecked;
        }

        private void SelectCheckBox(ExCommandParameter b)
        {
            DataTransferEventArgs args = b.EventArgs as DataTransferEventArgs;
            // Only a source whose runtime type is exactly CheckBox is handled; any other source
            // skips the bookkeeping, though the buttons are still refreshed.
            if (args.OriginalSource.GetType() == typeof(CheckBox))
            {
                ParentClass collDc = ((CheckBox)args.OriginalSource).DataContext as ParentClass;

                // SelectedDC mirrors the ticked rows by key: a tick adds the row only if it is
                // absent, and an untick removes it only if it is present, so repeated events
                // neither duplicate nor fail.
                if (collDc.IsChecked && !SelectedDC.ContainsKey(collDc.GetKey()))
                {
                    SelectedDC.Add(collDc.GetKey(), collDc);
                }
                else if (!collDc.IsChecked && SelectedDC.ContainsKey(collDc.GetKey()))
                {
                    SelectedDC.Remove(collDc.GetKey());
                }
            }
            SetBtnEnable();
        }

        private static bool ContainsFilterKey(Dictionary<string, string> b)
        {
            return b.ContainsKey(ReportFilter.FilterEn.Get(618));
        }

        private static bool FilterKeyMatches(Dictionary<string, string> b)
        {
            // The dictionary is indexed directly, which throws KeyNotFoundException when the key
            // is absent, so ContainsFilterKey has to hold first.
            return b[ReportFilter.FilterEn.Get(618)].Equals(ReportFilter.FilterEn.Get(640));
        }

        private static bool IsUncheckedItem(object b)
        {
            return !((ParentClass)b).IsChecked;
        }

        private static bool IsNotSelected(object b)
        {
            return !((ParentClass)b).IsChecked;
        }

        private void IfAllhzdSelect()
        {
            // Reapplies the current IshzdAllSelected value to the lines through
            // IfAllhzdSelectMethod.
            IfAllhzdSelectMethod(IshzdAllSelected);
        }
    }
}
