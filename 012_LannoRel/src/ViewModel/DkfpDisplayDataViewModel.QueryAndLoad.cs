/*
 * Loads one page of invoice rows for a display grid, using either a declaration mode or an fpzz
 * mode depending on whether GuidanceOfInvoiceViewModel.instance is set. QueryData and
 * IfAllSelectMethod build the filter condition on the calling thread, then run LoadData on a
 * background task. LoadData shows the wait image and picks a loader. Each loader queries one page,
 * stores the total count in NMax, groups the rows and adds them to the grid through
 * RefreshGridViewInfinite. Afterwards it re-marks rows whose keys are still in SelectedDC, and
 * IfChecked updates IsAllSelected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ElraDor.Helper;
using LannoRel.Model;
using SeldaLix;
using Entities;
using ETRIMP_Common;
using ElraDor.WPFControl;
using System.Threading;
using System.Threading.Tasks;
using ETRIMP_BusinessLogic;
using Entities.InvoiceEntities;
using Entities.PlatFormEntities;
using CylaVio;
using WelveLio;
using System.Data.OleDb;
using EvmeBex;

namespace LannoRel.ViewModel
{
    public partial class DkfpDisplayDataViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 设置查询条件
        /// </summary>
        public void SetQueryFilter()
        {
            try
            {
                // The list is rebuilt on each call, so options from the other mode never carry
                // over.
                ComboBoxFilterCollections = new ObservableCollection<ColumnTemp>();
                ComboBoxFilterCollections.Add(new ColumnTemp { Columnname = "全部", ColumnnameEn = "ALL" });
                if (GuidanceOfInvoiceViewModel.instance != null)
                {
                    ComboBoxFilterCollections.Add(new ColumnTemp { Columnname = "开票人Username", ColumnnameEn = "TRIMP_UserName" });
                    ComboBoxFilterCollections.Add(new ColumnTemp { Columnname = "开票日期", ColumnnameEn = "IssueDate" });
                }
                else
                {
                    ComboBoxFilterCollections.Add(new ColumnTemp { Columnname = "客户姓名CustomerName", ColumnnameEn = "CustomerName" });

                    // Outside declaration mode, the first period-style quick-query item
                    // (IssueDate, InvYear or InvPeriod) is removed and the quick-query index is
                    // reset to -1. The first Period3 item is then removed separately, so each call
                    // removes at most one of each kind.
                    IEnumerable<ListBoxItemClickWPF> Ifexit = ListBoxItems.Where(a => a.Param1 == "IssueDate" || a.Param1 == "InvYear" || a.Param1 == "InvPeriod");
                    if (Ifexit.Any())
                    {
                        ListBoxItems.Remove(Ifexit.First());
                        ListBoxZtcxItemIndex = -1;
                    }

                    Ifexit = ListBoxItems.Where(a => a.Param1 == "Period3");
                    if (Ifexit.Any())
                    {
                        ListBoxItems.Remove(Ifexit.First());
                    }
                }

                // "ALL" is always the first entry, so the filter defaults to no column.
                ComBoxFilterText = ComboBoxFilterCollections.First();
            }
            catch (Exception ex)
            {
                LoggerHelper.GetLog().Error("查询首页数据，在设置查询条件出错", ex);
            }
        }

        public void IfAllSelectMethod(bool bl)
        {
            if (bl)
            {
                // The condition is captured before the task starts, so the background load uses
                // the filter as it stood at the time of the click.
                var condition = InputCollection();
                // Wait blocks until the wait image has been shown on the UI thread, and only then
                // does loading begin.
                Application.Current.Dispatcher.BeginInvoke(new Action(CallShowWaitImg)).Wait();
                Thread.Sleep(80);
                Task.Factory.StartNew(() =>
                {
                    LoadData(condition);
                });
            }
            else
            {
                SelectedDC.Clear();
            }

            // This runs right after the task starts, so it marks the rows currently shown, not the
            // reloaded ones.
            CollectionsDkfp.ToList().ForEach(f =>
            {
                f.IsSelected = bl;
            });
        }

        public void ClearCheckBox()
        {
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, Selected>(); 
        }

        private void IfChecked()
        {
            // If every row is selected and there is at least one row, IsAllSelected is set to
            // true. If any row is unselected, it is set to false. If the grid is empty,
            // IsAllSelected is left unchanged.
            if (CollectionsDkfp.Count(m => !m.IsSelected) == 0 && CollectionsDkfp.Count > 0)
            {
                IsAllSelected = true;
                return;
            }

            if (CollectionsDkfp.Count(m => !m.IsSelected) > 0)
            {
                IsAllSelected = false;
                return;
            }
        }

        public void QueryData()
        {
            // This catch covers only building the condition and starting the task. Errors inside
            // LoadData are logged there.
            try
            {
                var condition = InputCollection();
                Task.Factory.StartNew(() =>
                {
                    LoadData(condition);
                });
            }
            catch (Exception ex)
            {
                LoggerHelper.GetLog().Error(ex);
            }
        }

        private void LoadData(string condition, bool flag = false)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(CallShowWaitImgAgain)).Wait();
                if (GuidanceOfInvoiceViewModel.instance != null)
                {
                    LoadDeclarationData(condition);
                }
                else
                {
                    LoadFpzzData(condition);
                }
            }
            catch (Exception ex)
            {
                // If loading fails, the wait image is hidden here so it does not stay on screen.
                LoggerHelper.GetLog().Error("查询首界面开票数据", ex);
                Application.Current.Dispatcher.Invoke(new Action(CallHideWaitImg));
            }
        }

        private void LoadDeclarationData(string condition)
        {
            int ntotal;
            Application.Current.Dispatcher.Invoke(new Action(CallMergeDkfpRows));
            Thread.Sleep(80);

            // PageSize and PageCurrent select the page, and ntotal returns the total row count
            // used for paging.
            var result = QueryDeclarationExecute(condition, PageSize, PageCurrent, out ntotal);
            NMax = ntotal;

            // Rows that share a zzfpdm are passed together to RefreshGridViewInfinite as one
            // group.
            var group = result.GroupBy(g => g.zzfpdm).ToList();

            using (DataTable dtSys = _invoiceDataLogic.SelectKhInfo<fkdw_fp>() as DataTable)
            {
                List<fkdw_fp> khInfoCollection = _invoiceDataLogic.SelectKhInfo<fkdw_fp>() as List<fkdw_fp>;
                group.ForEach(item => RefreshGridViewInfinite(item, dtSys, khInfoCollection));
            }

            Application.Current.Dispatcher.Invoke(new Action(CallSelectFirstItem));

            #region 恢复已选择的数据
            // The selection key joins code, number and fpzz_hm with dashes, for example "A-7-3".
            // The dictionary entry is replaced with the new row object, so later reads see the
            // reloaded instance.
            if (SelectedDC.Count > 0)
            {
                foreach (Selected s in CollectionsDkfp)
                {
                    // The cast requires that every row in this mode is a
                    // GuidanceInvoiceCkbgdFpModel.
                    GuidanceInvoiceCkbgdFpModel model = (GuidanceInvoiceCkbgdFpModel)s;
                    if (SelectedDC.Keys.Contains(model.InvoiceCode + "-" + model.InvoiceNo + "-" + model.Fpzz_hm))
                    {
                        model.IsSelected = true;
                        SelectedDC[model.InvoiceCode + "-" + model.InvoiceNo + "-" + model.Fpzz_hm] = model;
                    }
                }
            }
            #endregion
            IfChecked();
        }

        private void LoadFpzzData(string condition)
        {
            int ntotal;
            Application.Current.Dispatcher.Invoke(new Action(CallMergeDkfpRowsAgain));
            Thread.Sleep(80);

            var result = QueryDeclarationExecuteFpzz(condition, PageSize, PageCurrent, out ntotal);
            NMax = ntotal;

            // Grouping is by the pair of fpzz_dm and mw, so rows that share an fpzz_dm but differ
            // in mw become separate groups.
            var group = result.GroupBy(g => new { g.fpzz_dm, g.mw }).ToList();

            using (DataTable dtSys = _invoiceDataLogic.SelectKhInfo<fkdw_fp>() as DataTable)
            {
                // Only the first row of the table is passed on, so the table must hold at least
                // one row.
                DataRow drSys = dtSys.Rows[0];
                _invoiceDataLogic.SelectKhInfo<fkdw_fp>();
                group.ForEach(item => RefreshGridViewInfinite(item, drSys));
            }

            Application.Current.Dispatcher.Invoke(new Action(CallSelectFirstItemAgain));

            if (SelectedDC.Count > 0)
            {
                foreach (Selected s in CollectionsDkfp)
                {
                    GuindanceInvoiceCkbgdFpZzModel model = (GuindanceInvoiceCkbgdFpZzModel)s;
                    // In this mode the key is just fpzz_dm and fpzz_hm joined by a dash.
                    if (SelectedDC.Keys.Contains(model.fpzz_dm + "-" + model.fpzz_hm))
                    {
                        model.IsSelected = true;
                        SelectedDC[model.fpzz_dm + "-" + model.fpzz_hm] = model;
                    }
                }
            }
            IfChecked();
        }
        #endregion
    }
}
