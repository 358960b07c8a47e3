/*
 * Builds the list screen's query filter, opens the single-record edit dialog, deletes records, and
 * sets button and search-field choices from the current EntityName. InputCollection returns a
 * condition fragment that the caller must complete and bind @MessageType for. ModifyOrAddMethod
 * picks a record, from the checked items or the single selection, and opens one modal dialog
 * chosen by EntityName. DeleteData deletes the selection and then updates cached and displayed
 * state. SetButtonVisibility and CreateQueryCollectionSource both branch on the same EntityName
 * literals, so a new entity name has to be added to each.
 */
using Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using ETRIMP_InterfaceClassLibraryLogic;
using EvmeBex;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using WelveLio;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using DetailEntities;
using DetailEntities.WM;
using ETRIMP_BusinessLogic;
using ElraDor;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 获得报检数据
        /// </summary>
        /// <param name="listColumnTemp"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string InputCollection(List<ColumnTemp> listColumnTemp)
        {
            // The MessageType clause always comes first, so every later clause can start with
            // "and" and the result never begins with a bare "and".
            StringBuilder sb = new StringBuilder();
            sb.Append($@" T.MessageType=@MessageType ");
            // In declare mode only the BIZ_STS_CD filter applies; otherwise the two entity lists
            // decide, and listColumnTemp plays no part in the result.
            if (DetailCollectingViewModel.instance.IsDeclare)
            {
                sb.Append($@" and T.BIZ_STS_CD!=-1  ");
            }
            else
            {
                // Both non-declare clauses can apply together: an entity absent from the first
                // list but present in the second gives " T.MessageType=@MessageType and
                // {DATASTATUSENTRY} and T.EntryId is null ".
                if (!EntityNameComparedItem.Contains(EntityName))
                {
                    sb.Append($@"  and {Common.Constants.DATASTATUSENTRY}  ");
                }
                if (EntityNameComparedItemTwo.Contains(EntityName))
                {
                    sb.Append($@"  and T.EntryId is  null ");
                }
            }
            // The fragment has no WHERE keyword and starts with a space, so the caller must place
            // it after its own WHERE.
            return sb.ToString();
        }
        /// <summary>
        /// 重置单号查询并刷新筛选条件的显示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnVisibility()
        {
            // The bill-number text is cleared before ListBoxItemClick runs, so the refresh uses
            // only the remaining filter items.
            QueryBgdNo = "";
            ListBoxItemClick(ListBoxItems);
            // Hidden keeps the layout space of the empty-filter control, whereas Collapsed would
            // shift the surrounding layout.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
        }
        /// <summary>
        /// 删除
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteData()
        {
            try
            {
                // Order matters: the records are deleted first, then the detail-object cache is
                // cleared, then the bound rows are removed on the UI thread, and only then are the
                // entity-name records deleted for a non-empty selection.
                DeleteDataListCollection(SelectItems);
                dictDetailViewObject.Clear();
                // Dispatcher.Invoke is synchronous, so the rows are gone from the UI before the
                // method continues.
                Application.Current.Dispatcher.Invoke(new Action(RemoveDeletedItems));
                if (SelectItems != null && SelectItems.Count != 0)
                {
                    BusinessHelper.DeleteDataListEntityName(SelectItems);
                }
            }
            catch (Exception ex)
            {
                UploadError(ex, $@" DeleteData ");
                // The error is logged and then rethrown with the original as the inner exception,
                // so the caller can still tell that the delete failed.
                throw new Exception("删除出错!", ex);
            }
        }
        /// <summary>
        /// 单表下注：主表新增和修改
        /// </summary>
        /// <param name="isModify">true修改false新增</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ModifyOrAddMethod(bool isModify)
        {
            try
            {
                // With no loaded rows, both add and modify return without any message.
                if (DeclarationsCollection == null || DeclarationsCollection.Count == 0)
                {
                    return;
                }
                ModifyOrAddWaitDealDeclaretDetail _ModifyOrAddWaitDealDeclaretDetail = null;
                AddUpdateDBTSViewModel _AddUpdateDBTSViewModel = null;
                ModifyOrAddWMCmCdAdjust _ModifyOrAddWMCmCdAdjust = null;
                AddUpdCmdyInfoViewModel _AddUpdCmdyInfoViewModel = null;
                ModifyOrAddWMExportForeignExchange _ModifyOrAddWMExportForeignExchange = null;
                AddUpdCkshInfoViewModel _AddUpdCkshInfoViewModel = null;
                ModifyOrAddWMCantExchange _ModifyOrAddWMCantExchange = null;
                AddUpdBnshInfoViewModel _AddUpdBnshInfoViewModel = null;
                Selected selected = null;
                // With neither a selection nor checked items, add mode tells the user to pick a
                // record, while modify mode returns silently.
                if (SelectItem == null && SelectDataCommonList.Count == 0)
                {
                    if (!isModify)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请先选择一条记录!", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                    return;
                }
                // Add mode prefers the first checked entry's Value; modify mode always uses
                // SelectItem, which can be null when only checkboxes are ticked.
                if (!isModify && SelectDataCommonList.Any())
                {
                    var key = SelectDataCommonList.First();
                    selected = key.Value;
                }
                else
                {
                    selected = SelectItem;
                }
                // CheckSelectedData receives whichever record was chosen above and decides whether
                // any dialog opens.
                if (!CheckSelectedData(selected))
                {
                    return;
                }
                // Each branch creates a dialog, hides "continue add", shows save, puts it in read
                // state, and gives its DataContext view model the record. The cast through object
                // throws InvalidCastException if the row type does not match EntityName, and the
                // catch below handles it.
                if (EntityName == $@"DECL_DBTS_INFO")  //当前实体为单表报关单
                {
                    _ModifyOrAddWaitDealDeclaretDetail = new ModifyOrAddWaitDealDeclaretDetail();
                    _ModifyOrAddWaitDealDeclaretDetail.ContinueAddVisibility = Visibility.Collapsed;
                    _ModifyOrAddWaitDealDeclaretDetail.SaveVisibility = Visibility.Visible;
                    _AddUpdateDBTSViewModel = (AddUpdateDBTSViewModel)_ModifyOrAddWaitDealDeclaretDetail.DataContext;
                    SetWindowState(_ModifyOrAddWaitDealDeclaretDetail, WinModificationState.read);
                    _AddUpdateDBTSViewModel.CurrentInfo = ((dbts_info)(object)selected).Clone();
                    _AddUpdateDBTSViewModel.IsDeclare = IsDeclare;
                    // Here InitData runs before CurrentWindow and IsModify are set. The other
                    // branches set CurrentWindow and IsDBTS first, so InitData cannot depend on
                    // those values in this branch.
                    _AddUpdateDBTSViewModel.InitData();
                    _AddUpdateDBTSViewModel.CurrentWindow = _ModifyOrAddWaitDealDeclaretDetail;
                    _AddUpdateDBTSViewModel.IsModify = isModify;
                    // The owner is the first open window accepted by
                    // MetroCommon.IsContainsThisWindow, or null if none matches. ShowDialog blocks
                    // until the dialog closes.
                    _ModifyOrAddWaitDealDeclaretDetail.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(MetroCommon.IsContainsThisWindow);
                    _ModifyOrAddWaitDealDeclaretDetail.ShowDialog();
                }
                // These are separate ifs rather than else-ifs, but the literals differ, so at most
                // one dialog opens per call.
                if (EntityName == $@"WM_CM_CD_ADJUST_INFO")
                {
                    _ModifyOrAddWMCmCdAdjust = new ModifyOrAddWMCmCdAdjust();
                    _ModifyOrAddWMCmCdAdjust.ContinueAddVisibility = Visibility.Collapsed;
                    _ModifyOrAddWMCmCdAdjust.SaveVisibility = Visibility.Visible;
                    _AddUpdCmdyInfoViewModel = (AddUpdCmdyInfoViewModel)_ModifyOrAddWMCmCdAdjust.DataContext;
                    SetWindowState(_ModifyOrAddWMCmCdAdjust, WinModificationState.read);
                    _AddUpdCmdyInfoViewModel.CurrentWindow = _ModifyOrAddWMCmCdAdjust;
                    _AddUpdCmdyInfoViewModel.IsDBTS = true;
                    _AddUpdCmdyInfoViewModel.IsDeclare = IsDeclare;
                    _AddUpdCmdyInfoViewModel.CurrentInfo = ((cmdy_info)(object)selected).Clone();
                    _AddUpdCmdyInfoViewModel.InitData();
                    _AddUpdCmdyInfoViewModel.IsModify = isModify;
                    _ModifyOrAddWMCmCdAdjust.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(MetroCommon.IsContainsThisWindow);
                    _ModifyOrAddWMCmCdAdjust.ShowDialog();
                }
                if (EntityName == $@"WM_EXPT_FXCHG_INFO")
                {
                    _ModifyOrAddWMExportForeignExchange = new ModifyOrAddWMExportForeignExchange();
                    // Unlike the other branches, the read state is set here before the button
                    // visibilities.
                    SetWindowState(_ModifyOrAddWMExportForeignExchange, WinModificationState.read);
                    _ModifyOrAddWMExportForeignExchange.ContinueAddVisibility = Visibility.Collapsed;
                    _ModifyOrAddWMExportForeignExchange.SaveVisibility = Visibility.Visible;
                    _AddUpdCkshInfoViewModel = (AddUpdCkshInfoViewModel)_ModifyOrAddWMExportForeignExchange.DataContext;
                    _AddUpdCkshInfoViewModel.CurrentWindow = _ModifyOrAddWMExportForeignExchange;
                    _AddUpdCkshInfoViewModel.IsDBTS = true;
                    _AddUpdCkshInfoViewModel.IsDeclare = IsDeclare;
                    _AddUpdCkshInfoViewModel.CurrentInfo = ((cksh_info)(object)selected).Clone();
                    _AddUpdCkshInfoViewModel.InitData();
                    _AddUpdCkshInfoViewModel.IsModify = isModify;
                    _ModifyOrAddWMExportForeignExchange.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(MetroCommon.IsContainsThisWindow);
                    _ModifyOrAddWMExportForeignExchange.ShowDialog();
                }
                if (EntityName == $@"WM_IN_FXCHG_INFO")
                {
                    _ModifyOrAddWMCantExchange = new ModifyOrAddWMCantExchange();
                    _ModifyOrAddWMCantExchange.ContinueAddVisibility = Visibility.Collapsed;
                    _ModifyOrAddWMCantExchange.SaveVisibility = Visibility.Visible;
                    _AddUpdBnshInfoViewModel = (AddUpdBnshInfoViewModel)_ModifyOrAddWMCantExchange.DataContext;
                    SetWindowState(_ModifyOrAddWMCantExchange, WinModificationState.read);
                    _AddUpdBnshInfoViewModel.CurrentWindow = _ModifyOrAddWMCantExchange;
                    _AddUpdBnshInfoViewModel.IsDBTS = true;
                    _AddUpdBnshInfoViewModel.IsDeclare = IsDeclare;
                    _AddUpdBnshInfoViewModel.CurrentInfo = ((bnsh_info)(object)selected).Clone();
                    _AddUpdBnshInfoViewModel.InitData();
                    _AddUpdBnshInfoViewModel.IsModify = isModify;
                    _ModifyOrAddWMCantExchange.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(MetroCommon.IsContainsThisWindow);
                    _ModifyOrAddWMCantExchange.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Unlike DeleteData, failures here are only logged and never reach the caller.
                UploadError(ex, $@" 单表下注：主表新增和修改 ");
            }
        }
        /// <summary>
        /// 根据实体控制按钮的显示和隐藏
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetButtonVisibility()
        {
            // Every flag is first reset to its default so that hiding done for a previous entity
            // does not carry over when EntityName changes.
            BtnDelVisbility = Visibility.Visible;
            DataImportVisibility = Visibility.Visible;
            BtnInsertVisibility = Visibility.Visible;
            BtnModifyVisibility = Visibility.Visible;
            BtnNOSortVisibility = Visibility.Visible;
            BtnSumVisbility = Visibility.Visible;
            // A width of 0 hides the merge button's column; only DECL_DBTS_INFO widens it to 35.
            BtnDataMergeWidth = new GridLength(0);
            BtnCancelSbVisibility = Visibility.Collapsed;
            if (EntityName == @"WM_CM_CD_ADJUST_INFO")
            {
                BtnSumVisbility = Visibility.Collapsed;
            }
            // For example, DECL_DBTS_INFO outside declare mode gets merge width 35, a visible
            // WuMessage, and a visible cancel button.
            if (EntityName == @"DECL_DBTS_INFO")
            {
                BtnDataMergeWidth = new GridLength(35);
                WuMessageVisibility = Visibility.Visible;
                if (!IsDeclare)
                {
                    BtnCancelSbVisibility = Visibility.Visible;
                }
            }
            else
            {
                WuMessageVisibility = Visibility.Collapsed;
            }
            // READONLY_INFO hides the editing and import buttons but leaves the sum button
            // visible.
            if (EntityName == @"READONLY_INFO")
            {
                BtnDelVisbility = Visibility.Collapsed;
                DataImportVisibility = Visibility.Collapsed;
                BtnInsertVisibility = Visibility.Collapsed;
                BtnModifyVisibility = Visibility.Collapsed;
                BtnNOSortVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 条件变化数据源变化
        /// </summary>
        /// <param name="entityName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateQueryCollectionSource(string entityName)
        {
            // Every case adds at least one entry, so SearchItemDataSouce[0] below always exists
            // after the clear.
            SearchItemDataSouce.Clear();
            switch (entityName)
            {
                case @"DECL_DBTS_INFO":
                    // Each search option is the KEYWORD value stored under the attribute's name in
                    // EntityAttribute.
                    SearchItemDataSouce.Add(EntityAttribute[nameof(Attribute.DECL_SEQ_NO)][nameof(Attribute.KEYWORD)]);
                    SearchItemDataSouce.Add(EntityAttribute[nameof(Attribute.CODETS)][nameof(Attribute.KEYWORD)]);
                    break;
                case @"WM_CM_CD_ADJUST_INFO":
                    SearchItemDataSouce.Add(EntityAttribute[nameof(Attribute.CODETS)][nameof(Attribute.KEYWORD)]);
                    SearchItemDataSouce.Add(EntityAttribute[nameof(Attribute.CM_CD_ADJUST_SEQ_NO)][nameof(Attribute.KEYWORD)]);
                    break;
                case @"WM_EXPT_FXCHG_INFO":
                // Both foreign-exchange entities share the single CODETS search field.
                case @"WM_IN_FXCHG_INFO":
                    SearchItemDataSouce.Add(EntityAttribute[nameof(Attribute.CODETS)][nameof(Attribute.KEYWORD)]);
                    break;
                default:
                    // An unrecognised entity still gets one empty option, so SearchItem is set to
                    // an empty string instead of failing.
                    SearchItemDataSouce.Add("");
                    break;
            }
            SearchItem = SearchItemDataSouce[0];
        }
        /// <summary>
        /// 删除筛选条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteClick(object sender, EventArgs e, ListBoxItemClickWPF ListBoxItemClickWPF)
        {
            try
            {
                // A sender that is not a Button throws, which the catch below only logs.
                Button deletebutton = (Button)sender;
                ListBoxItems.Remove(ListBoxItemClickWPF);
                // Moving focus to the delete button keeps the keyboard focus from being left on
                // the removed filter item.
                deletebutton.Focus();
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // The checkboxes are cleared before QueryData reloads the rows with the remaining
                // filters, because checked rows from the old result would no longer be valid.
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                UploadError(ex);
            }
        }
    }
}
