/*
 * Pages export customs declarations into the grid and keeps the screen's selection summary
 * current. QueryCustomsDeclarationExecute fetches a page through CustomerDeclarationQuery, repairs
 * unusable dates, swaps the rows in on the UI thread, then re-ticks rows already held in
 * SelectedDC. UpdateShowDataCurrentNum rebuilds the status text from SelectedDC and the database
 * totals, and stores rowsSum, which GetCheckData later passes to the data-check dialog. SelectedDC
 * is keyed by bgd_no in Product mode and by ckbgd_ID in Cargo mode, so every method branches on
 * CargoOrProduct and the keys must match the current mode.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
using ETRIMP_ControlLibrary;
using Entities;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using System.Collections.ObjectModel;
using TelriRix.Model;
using MiroMex;
using ElraDor.ViewModel;
using MahApps.Metro.Controls;
using ElraDor.WPFWindow;

namespace TelriRix.ViewModel
{
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {

        #region 工程经常用到的SQL
        
        /// <summary>
        /// 统计选中报关单的数量和金额并更新显示
        /// </summary>
        /// <param name="condition">附加的查询条件</param>
        private void UpdateShowDataCurrentNum(string condition)
        {
            // Any failure from the queries or from formatting is logged, and the status line is
            // replaced by a fixed message for the current mode.
            try
            {
                string bgdWhere = string.Empty;
                decimal selectedSum = 0;
                // rowsSum is reset first, so Cargo mode or an empty selection leaves it at 0 for
                // GetCheckData.
                rowsSum = 0;
                // The total covers every row: the where text is empty, and the table text is the
                // same one the page queries pass to GetBgdDataOnCondition.
                totalAmount = SumUsdAmountByQuery(customerDeclarationQuery, string.Empty, Resources2.CryptoHelper.DecryptPayloadText(24834));
                // The buffer collects the selected keys through its Append methods, one builder
                // per mode.
                ExportBuffer buffer = new ExportBuffer();

                //判断是 按照 合同条目 还是 产品条目
                switch (cargoOrProduct)
                {
                    // In Product mode the selection is resolved by declaration number and then
                    // totalled by database queries.
                    case Model.Inquire.Product:
                        buffer.bgdNoBuilder = new StringBuilder();
                        // Each selected declaration is appended through buffer.AppendBgdNo, in the
                        // dictionary's enumeration order.
                        SelectedDC.Values.ToList().ForEach(buffer.AppendBgdNo);
                        // With nothing selected no query runs, so selectedSum and rowsSum stay 0
                        // in the status text.
                        if (buffer.bgdNoBuilder.Length > 0)
                        {
                            // Removes the last character of the built list before it goes into the
                            // condition.
                            buffer.bgdNoBuilder.Remove(buffer.bgdNoBuilder.Length - 1, 1);
                            bgdWhere = string.Format(Resources2.CryptoHelper.DecryptPayloadText(2440), buffer.bgdNoBuilder);
                            if (!string.IsNullOrEmpty(condition))
                            {
                                // The caller's extra condition is joined on only when it is
                                // non-empty, so an empty condition leaves the number filter alone.
                                bgdWhere = bgdWhere + Resources2.CryptoHelper.DecryptPayloadText(2352) + condition;
                            }
                            // Unlike the total above, this sum passes an empty table name.
                            selectedSum = SumUsdAmountByQuery(customerDeclarationQuery, bgdWhere, "");
                            // rowsSum counts the matching rows, which can exceed the number of
                            // selected declarations; Product mode hands this count to the data
                            // check.
                            rowsSum = CountRowsByQuery(customerDeclarationQuery, bgdWhere);
                        }
                        // Four placeholders are filled: selected count, matched row count,
                        // selected amount and overall total.
                        ShowDataCurrentNum = string.Format(Resources2.CryptoHelper.DecryptPayloadText(24864), SelectedDC.Values.Count, rowsSum, selectedSum, totalAmount);
                        break;
                    case Model.Inquire.Cargo:
                        buffer.ckbgdIdBuilder = new StringBuilder();
                        SelectedDC.Values.ToList().ForEach(buffer.AppendCkbgdId);
                        if (buffer.ckbgdIdBuilder.Length > 0)
                        {
                            buffer.ckbgdIdBuilder.Remove(buffer.ckbgdIdBuilder.Length - 1, 1);
                        }
                        // The list is formatted into the condition even when it is empty.
                        bgdWhere = string.Format(Resources2.CryptoHelper.DecryptPayloadText(24984), buffer.ckbgdIdBuilder);
                        // Cargo mode sums amounts in memory from the selected objects through
                        // AsDecimal, rather than querying the database.
                        selectedSum = SelectedDC.Values.Sum(new Func<CustomsDeclarationForExport, decimal>(AsDecimal));
                        // Three placeholders here: selected count, selected amount and overall
                        // total; there is no row count in this mode.
                        ShowDataCurrentNum = string.Format(Resources2.CryptoHelper.DecryptPayloadText(25026), SelectedDC.Values.Count, selectedSum, totalAmount);
                        break;
                }

            }
            catch (Exception ex)
            {
                LogException(ex, Resources2.CryptoHelper.DecryptPayloadText(25136));
                // The fallback text depends on the mode, matching the two status layouts built
                // above.
                if (cargoOrProduct == Model.Inquire.Product)
                {
                    ShowDataCurrentNum = Resources2.CryptoHelper.DecryptPayloadText(25148);
                }
                else
                {
                    ShowDataCurrentNum = Resources2.CryptoHelper.DecryptPayloadText(25256);
                }
            }
        }
        #endregion

        #region 查询报关单方法

        /// <summary>
        /// 查询报关单方法
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页显示记录条数</param>
        /// <param name="currentPage">当前页数</param>
        /// <param name="displayCount">检索出来的数据总数</param>
        public void QueryCustomsDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // loadState carries this view model and the fetched rows into RestoreCollection, which
            // runs on the UI thread below.
            ConstantBoolHelpers loadState = new ConstantBoolHelpers();
            loadState.viewModel = this;
            CustomerDeclarationQuery cdQuery = new CustomerDeclarationQuery();
            // The related-goods parameter is sent only in Product mode; Cargo mode passes null.
            string pIntnlRelaGoods = (CargoOrProduct == Model.Inquire.Product ? CommonSearchCodition.IntnlRelaGoods_Product : null);
            // Sorting uses the single column currently held in DeclarationSorting.
            string[] sortCondition= new string[]{DeclarationSorting};
            // displayCount is set by the query itself, so the pager's total comes from the
            // database, not from the page size.
            loadState.snapshot = new ObservableCollection<CustomsDeclarationForExport>(
            cdQuery.GetBgdDataOnCondition(condition, pIntnlRelaGoods, pageSize, currentPage, out displayCount, sortCondition, Resources2.CryptoHelper.DecryptPayloadText(24834)));

            foreach (CustomsDeclarationForExport item in loadState.snapshot)
            {
                // An unset sb_date, such as DateTime.MinValue with year 1, fails this test and is
                // replaced.
                if (GetSbDate(item).Year < 1900)
                {
                    // DateTime.Parse uses the current culture and throws FormatException if the
                    // text does not parse.
                    SetSbDate(item, DateTime.Parse(Resources2.CryptoHelper.DecryptPayloadText(2558)));
                }
            }
            // Dispatcher.Invoke is synchronous, so the method waits for RestoreCollection on the
            // UI thread before reading CustomsDeclarationsCollection.
            Application.Current.Dispatcher.Invoke(new Action(loadState.RestoreCollection), new object[0]);

            // Works on a list copy of the current collection, so setting flags never changes the
            // collection while it is being enumerated.
            List<CustomsDeclarationForExport> currentList = CustomsDeclarationsCollection.ToList();
            // With an empty selection, no row is ticked.
            if (SelectedDC.Any())
            {
                foreach (CustomsDeclarationForExport item in currentList)
                {
                    if (CargoOrProduct == Model.Inquire.Product)
                    {
                        // Product mode matches rows on bgd_no, the same key
                        // UpdateShowDataCurrentNum reads from SelectedDC.
                        if (SelectedDC.Keys.Contains((string)GetBgdNo(item)))
                        {
                            // Flags are only ever set to true here; a row that is absent from
                            // SelectedDC keeps whatever flag it had.
                            item.Selected = true;
                        }
                    }
                    else if (SelectedDC.Keys.Contains((string)GetCkbgdId(item)))
                    {
                        item.Selected = true;
                    }
                }
            }
            // Runs after the flags are set, so it sees the restored selection.
            UpdateSelection();
        }
        /// <summary>
        /// 手动查询
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        /// <returns></returns>
        public ObservableCollection<CustomsDeclarationForExport> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // Same page query as QueryCustomsDeclarationExecute, but it returns the rows without
            // fixing dates, touching the bound collection or restoring selection.
            CustomerDeclarationQuery cdQuery = new CustomerDeclarationQuery();
            // Product mode draws its parameter from Constant.PARAMETER rather than
            // CommonSearchCodition.
            string pIntnlRelaGoods = (CargoOrProduct == Model.Inquire.Product ? Constant.PARAMETER.Query_PIntnlRelaGoods_Product : null);
            string[] sortCondition = new string[] { DeclarationSorting };
            return new ObservableCollection<CustomsDeclarationForExport>(cdQuery.GetBgdDataOnCondition(condition, pIntnlRelaGoods, pageSize, currentPage, out displayCount, sortCondition, Resources2.CryptoHelper.DecryptPayloadText(24834)));
        }
        #endregion

        #region 方法
        /// <summary>
        /// 从数据库中加载常用编码到字典中
        /// </summary>
        private void LoadEntityDictionaries()
        {
            // Loads the customs code entries, each inner dictionary holding a KEY and a VALUE
            // column.
            Dictionary<string, Dictionary<string, string>> dict =
                (new BatchModifying()).LoadEntitiesDictionary(Constant.ConstParameter.VwConst_BaseCode_TopThree_Three, Constant.ConstParameter.const_TopThree);
            // The existing map is reused and cleared, so repeated calls do not keep old codes;
            // without the clear, Add would throw on keys loaded earlier.
            if (customsColumnMap == null)
            {
                customsColumnMap = new Dictionary<string, string>();
            }
            else
            {
                customsColumnMap.Clear();
            }
            // A null result leaves the map empty instead of failing.
            if (dict != null)
            {
                foreach (Dictionary<string, string> row in dict.Values.Where(HasRecordKey).Where(IsRecordFlagSet))
                {
                    // In BeiAn declaration mode, the entry whose key equals
                    // const_Array_String_ZERO is left out.
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.BeiAn
                        && row[Constant.ListItemConstant.KEY].ToString() == Constant.ConstParameter.const_Array_String_ZERO)
                    {
                        continue;
                    }
                    if (row[Constant.ListItemConstant.KEY] == Resources2.CryptoHelper.DecryptPayloadText(11916))
                    {
                        continue;
                    }
                    // Add throws ArgumentException if two rows carry the same key.
                    customsColumnMap.Add(row[Constant.ListItemConstant.KEY], row[Constant.ListItemConstant.VALUE]);
                }
            }

            // The cargo map follows the same clear-or-create rule, filled from the import/export
            // code view.
            if (cargoColumnMap == null)
            {
                cargoColumnMap = new Dictionary<string, string>();
            }
            else
            {
                cargoColumnMap.Clear();
            }
            Dictionary<string, Dictionary<string, string>> allPortLoad =
                (new BatchModifying()).LoadEntitiesDictionary(Constant.ConstParameter.const_V_SQ_Jym_ImportOrExort_code
                , Constant.ConstParameter.const_TopThree);
            if (allPortLoad != null)
            {
                foreach (Dictionary<string, string> row in allPortLoad.Values.Where(HasRecordKeyEntry).Where(IsRecordFlagEntry))
                {
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.BeiAn
                        && row[Constant.ListItemConstant.KEY].ToString() == Constant.ConstParameter.const_Array_String_ZERO)
                    {
                        continue;
                    }
                    if (row[Constant.ListItemConstant.KEY] == Resources2.CryptoHelper.DecryptPayloadText(11916))
                    {
                        continue;
                    }
                    // Same skip rules as the customs map; a duplicate key throws here as well.
                    cargoColumnMap.Add(row[Constant.ListItemConstant.KEY], row[Constant.ListItemConstant.VALUE]);
                }
            }

        }

        public void GetCheckData(bool isDataCheck)
        {
            WPF_DataCheck window = null;
            IList<CustomsDeclarationForExport> _cList = null;

            // An empty or null selection shows a tip and returns before any window is built.
            if (SelectedDC != null && SelectedDC.Count() > 0)
            {
                _cList = SelectedDC.Values.ToList();
                window = new WPF_DataCheck();
            }
            else
            {
                ETRIMP_MessageBoxWPF.Show(null, Resources2.CryptoHelper.DecryptPayloadText(25412), ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // The owner is the first window matching IsCustomsWindow2, or null if none matches.
            window.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(IsCustomsWindow2);
            DataCheckVM checkVM = (DataCheckVM)(window.DataContext);

            if (CargoOrProduct == Model.Inquire.Product)
            {
                // Product mode asks the database, by the selected bgd_no values, whether the
                // re-check panel should show.
                if (customerDeclarationQuery.GetCjType((from item in _cList
                                                        select item.bgd_no).ToList()))
                {
                    SetCheckVisibility(checkVM, System.Windows.Visibility.Visible);
                }
                else
                {
                    SetCheckVisibility(checkVM, System.Windows.Visibility.Collapsed);
                }
                // Product mode passes rowsSum, which is only as current as the last
                // UpdateShowDataCurrentNum call.
                checkVM.WPF_DataCheck(_cList, CargoOrProduct, isDataCheck, rowsSum);
            }
            else
            {
                // Cargo mode decides the panel in memory by counting selected rows that pass
                // IsMatchingRowType.
                if (_cList.Count(IsMatchingRowType) > 0)
                {
                    SetCheckVisibility(checkVM, System.Windows.Visibility.Visible);
                }
                else
                {
                    SetCheckVisibility(checkVM, System.Windows.Visibility.Collapsed);
                }
                // Cargo mode passes the selected count instead of rowsSum.
                checkVM.WPF_DataCheck(_cList, CargoOrProduct, isDataCheck, SelectedDC.Values.Count());
            }

            // ShowDialog blocks until the check window closes; only then does f_Refresh reload the
            // screen.
            window.ShowDialog();
            f_Refresh();
        }
        #endregion
    }
}
