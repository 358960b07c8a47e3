/*
 * Loads a page of export customs declaration records into CustomsDeclarationsCollection, puts the
 * stored selection back onto the new page, and keeps the select-all flag and a quantity summary in
 * step. A refresh sets the page to 1, empties SelectedDC, builds the condition string with
 * InputCollection and starts StartQuery on a task. ExecuteQueryInBackground shows a wait image,
 * runs the page query, stores the record count in NMax and hides the wait image. SelectedDC
 * outlives page changes and is keyed by bgd_no in Product mode and by ckbgd_ID otherwise.
 * GetCheckData hands its values to a data-check dialog and refreshes once the dialog closes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.ViewModel;
using MahApps.Metro.Controls;

using Entities.CustomsDeclaration;
using MiroMex;
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using TelriRix.Model;


namespace TelriRix.ViewModel
{
    /// <summary>
    /// 出口查询条件选择
    /// </summary>
    public partial class WelviZoCkmxInfoVM: ScreenViewModel
    {
        /// <summary>
        /// 统计（全部数量[成交数量]/总数量[成交数量]）
        /// </summary>
        private void UpdateSummary(string intCondition)
        {
            // Any exception while summing, such as a decimal overflow, is logged and the summary
            // shows zeros instead of passing the error on.
            try
            {
                // totalAmount counts a null dclTradeTotal as 0, so rows with 5, null and 3 give 8,
                // while num adds jz only over rows where it is set.
                decimal num = 0;
                // When the collection is null, ShowDataCurrentNum keeps its previous text.
                if (CustomsDeclarationsCollection != null)
                {
                    //总数量
                    totalAmount = CustomsDeclarationsCollection.Sum(a => a.dclTradeTotal ?? 0);
                    //已选数量
                    num = CustomsDeclarationsCollection
                        .Where(a => a.jz != null)
                        .Sum(a => a.jz);
                    ShowDataCurrentNum = "全部数量：" + num + " / 总数量[成交数量]：" + (totalAmount);
                }
            }
            catch(Exception er)
            {
                LogException(er, "@CargoOrProduct:算总额失败！");
                ShowDataCurrentNum = "全部数量：" + 0 + " / 总数量[成交数量]：" +0 ;
            }
        }


        /// <summary>
        /// 查询清单实体方法
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="displayCount">返回查询记录个数</param>
        /// <param name="currentPage">开始页</param>
        /// <param name="pageSize">显示数量</param>
        public void QueryCustomsDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            //调用查询方法
            ObservableCollection<CustomsDeclarationForExport> queryResult =
                new ObservableCollection<CustomsDeclarationForExport>(new CustomerDeclarationQuery().GetBgdDataOnCondition(condition,
                    (CargoOrProduct == Inquire.Product ? "B" : null), pageSize, currentPage, out displayCount,
                    new string[] { DeclarationSorting }, Resources2.CryptoHelper.DecryptPayloadText(52170)));

            //遍历查询结果
            foreach (var items in queryResult)
            {
                //如果发送日期小于1900
                if (items.sb_date.Year < 1900)
                {
                    // Dates before 1900 are raised to 1899/12/30, so a row holding
                    // DateTime.MinValue (0001/01/01) displays 1899/12/30.
                    items.sb_date = Convert.ToDateTime("1899/12/30");
                }
            }
            // Invoke blocks until the UI thread has assigned the collection, so the lines below
            // read the new page and not the old one.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CustomsDeclarationsCollection = queryResult;
            }));

            List<CustomsDeclarationForExport> BgdOk = CustomsDeclarationsCollection.ToList();

            // Selected rows from earlier pages are marked again when they show up here; the
            // continue stops Product rows from also being matched by ckbgd_ID.
            if (SelectedDC.Count > 0)
            {
                foreach (CustomsDeclarationForExport list in BgdOk)
                {
                    if (CargoOrProduct == Inquire.Product)
                    {
                        if (SelectedDC.Keys.Contains(list.bgd_no))
                        {
                            SetDeclarationSelected(list, true);
                        }
                        continue;
                    }
                    if (SelectedDC.Keys.Contains(list.ckbgd_ID))
                    {
                        SetDeclarationSelected(list, true);
                    }
                }
            }
            // Runs after the selection is restored, so the select-all flag and the summary reflect
            // the marked rows.
            UpdateSelectionState();
        }

        /// <summary>
        /// Makes the same call as QueryCustomsDeclarationExecute, but it leaves the collection, the
        /// selection and the summary untouched.
        /// </summary>
        public ObservableCollection<CustomsDeclarationForExport> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
        {
            return new ObservableCollection<CustomsDeclarationForExport>(new CustomerDeclarationQuery().GetBgdDataOnCondition(condition,
                    (CargoOrProduct == Inquire.Product ? "B" : null), pageSize, currentPage, out displayCount,
                    new string[] { DeclarationSorting }, Resources2.CryptoHelper.DecryptPayloadText(52170)));
        }
        
        /// <summary>
        /// excel表头对应数据库字段
        /// </summary>
        private void LoadEntityLookup()
        {
            // Maps each BatchModifyingFields value to its ColumnName, keeping only entries that
            // pass both filters; a repeated field name makes Dictionary.Add throw.
            var hash = new BatchModifying().LoadEntitiesDictionary("ENT21", "ColumnName");
            // An existing dictionary is cleared and refilled rather than replaced, so any code
            // holding the same reference sees the new contents.
            if (customsDeclarationColumns != null)
                customsDeclarationColumns.Clear();
            else
                customsDeclarationColumns = new Dictionary<string, string>();
            if (hash != null)
            {
                foreach(var dic in hash.Values.Where(ContainsHeaderKey).Where(IsHeaderValueSet))
                {
                    customsDeclarationColumns.Add(
                        dic["BatchModifyingFields"],
                        dic["ColumnName"]);
                }
            }
        }
        
        /// <summary>
        /// 全选调用部分
        /// </summary>
        public void GetCheckData(bool isDataCheck)
        {
            //传入的数据
            IList<CustomsDeclarationForExport> list = null;

            //如果没有选中任何项
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                //提示内容
                ETRIMP_MessageBoxWPF.Show(null, "请确认转入数据！",
                    ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                // With nothing selected, the dialog does not open and no refresh happens.
                return;
            }

            list = SelectedDC.Values.ToList();

            var wpf = new WPF_DataCheck();
            // The owner is the window that is active right now, or null if none is.
            wpf.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window.IsActive);

            if (CargoOrProduct == Inquire.Product)
            {
                // In Product mode, the check section's visibility follows GetCjType over the
                // selected rows' text and the dialog receives rowsSum. In any other mode it
                // depends on the rows' dclIsCheck values and the dialog receives the selection
                // count.
                if (customerDeclarationQuery.GetCjType(list.Select(ToText).ToList()))
                {
                    SetCheckVisibility((DataCheckVM)wpf.DataContext, Visibility.Visible);
                }
                else
                {
                    SetCheckVisibility((DataCheckVM)wpf.DataContext, Visibility.Collapsed);
                }

                //数据检查
                ((DataCheckVM)wpf.DataContext).WPF_DataCheck(list, CargoOrProduct, isDataCheck, rowsSum);
            }
            else
            {
                // The section is visible when at least one selected row's dclIsCheck converts to
                // true.
                if (list.Count(w => Convert.ToBoolean(w.dclIsCheck)) > 0)
                {
                    SetCheckVisibility((DataCheckVM)wpf.DataContext, Visibility.Visible);
                }
                else
                {
                    SetCheckVisibility((DataCheckVM)wpf.DataContext, Visibility.Collapsed);
                }

                //数据检查
                ((DataCheckVM)wpf.DataContext).WPF_DataCheck(list, CargoOrProduct, isDataCheck, SelectedDC.Values.Count);
            }
            // ShowDialog blocks, so the refresh below runs only after the dialog closes.
            wpf.ShowDialog();

            //回调刷新
            f_Refresh();
        }

        public void f_Refresh()
        {
            // The page and the selection are reset before the query, so the reload starts on page
            // 1 with no rows marked again.
            PageCurrent = 1;
            IsAllSelected = false;
            ClearSelection();
            CargoOrProductQuery();
        }

        /// <summary>
        ///  根据所选组合输入条件
        /// </summary>
        public void CargoOrProductQuery()
        {
            try
            {
                //根据所选组合Sql条件语句
                sWhere = InputCollection();
                // The try covers only building the condition and starting the task; an exception
                // thrown inside the task is not caught here.
                Task.Factory.StartNew(new Action(StartQuery));
            }
            catch (Exception er)
            {
                Console.WriteLine(er);
            }
        }



        public string sWhere{ get=> selectedQueryKey; set=> selectedQueryKey=value;}


        /// <summary>
        /// 后台执行查询
        /// </summary>
        private void ExecuteQueryInBackground()
        {
            int displayCount;
            try
            {
                // Waiting on the operation makes sure the wait image is showing before the query
                // starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImage)).Wait();
                Thread.Sleep(80);
                //执行查询
                QueryCustomsDeclarationExecute(sWhere, PageSize, PageCurrent, out displayCount);
                // After a successful query in Product mode, IsEnabledCargo is set, and in Cargo
                // mode IsEnabledProduct is set.
                if (CargoOrProduct == Inquire.Product)
                    IsEnabledCargo = true;
                else if (CargoOrProduct == Inquire.Cargo)
                    IsEnabledProduct = true;
                // displayCount from the query becomes NMax.
                NMax = displayCount;
                Application.Current.Dispatcher.Invoke(new Action(HideWaitImage));
                IsFirstLoadData = false;
            }
            catch (Exception er)
            {
                // On failure, the wait image is cleared rather than hidden, and NMax and
                // IsFirstLoadData keep their old values.
                Application.Current.Dispatcher.Invoke(new Action(ClearWaitImage));
                LogException(er, "料件产品库数据查询失败！");
            }
        }

        /// <summary>
        /// 根据当前页数据设置全选状态并统计
        /// </summary>
        private void UpdateSelectionState()
        {
            // Sets the flag to true only when the page has rows and none of them match IsNotNull,
            // and to false when some row matches IsNotNullValue; otherwise the flag stays as it
            // was, including when the page is empty.
            if (CustomsDeclarationsCollection.Count(IsNotNull) == 0
                && CustomsDeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (CustomsDeclarationsCollection.Count(IsNotNullValue) > 0)
            {
                IsAllSelected = false;
            }
            UpdateSummary(sWhere);
        }

        private void ClearSelection()
        {
            IsAllSelected = false;
            // Assigns a new dictionary instead of clearing the current one, so code holding the
            // old instance keeps its entries.
            SelectedDC = new Dictionary<string, CustomsDeclarationForExport>();
        }

        /// <summary>
        /// NoInlining keeps this method as a separate call, and it always returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AlwaysAllow()
        {
            return true;
        }
    }
}
