// The taxable-services (应税服务) tab's command targets that TaxableServicesViewModel.LeftShowAndCommands names
// and that stand nowhere, written from its command names and the tab's own pieces: refresh, add/modify
// and double-click (the opener of TaxableServicesViewModel.DetailModifyOrAddHandler, which decides add or modify by the
// ticked/chosen row), delete, next page, row tick, table choice; the left-list filters and select-all
// hooks. Modify, Delete, Import and Export run TaxableServicesViewModel.BatchModifyImportExport's BatchModify, DeleteDC, Import and
// Export (their dialogs' view models stand in Gaps/TaxableServicesDialogs.Filing.Gaps.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DetailEntities;
using ElraDor.Interactivity;
using Entities;
using ETRIMP_Common;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class TaxableServicesViewModel
    {
        /// <summary>左侧全选/全不选的过滤 (cached delegates of RefreshIsAllSelectedLeftShow)</summary>
        private Func<ColumnTemp, bool> leftShowSelectAllFilter;
        private Func<ColumnTemp, bool> leftShowUnselectFilter;

        /// <summary>a period row not ticked (none such: all selected)</summary>
        private static bool LeftShowSelectAllFilter(ColumnTemp item)
        {
            return !item.IsSelected;
        }

        /// <summary>a period row not ticked (one such: not all selected)</summary>
        private static bool LeftShowUnselectFilter(ColumnTemp item)
        {
            return !item.IsSelected;
        }

        /// <summary>全选左侧开始/结束/中止: the wait shade while the period list is ticked</summary>
        private void BeginSelectAllLeftShow()
        {
            WaitImg = true;
        }

        private void EndSelectAllLeftShow()
        {
            WaitImg = false;
            RefreshIsAllSelectedLeftShow();
        }

        private void AbortSelectAllLeftShow()
        {
            WaitImg = false;
        }

        /// <summary>刷新</summary>
        private void Refresh()
        {
            GetDacalreList(IsDeclare);
            QueryData();
        }

        /// <summary>新增: the opener decides add or modify by the chosen row (none: a new row)</summary>
        private void Add()
        {
            DetailModifyOrAddHandler();
        }

        /// <summary>修改: .BatchModifyImportExport BatchModify (several ticked rows: the batch modify window; one or none: the opener)</summary>
        private void Modify()
        {
            BatchModify();
        }

        /// <summary>双击: the double-clicked row is the chosen one</summary>
        private void call(ExCommandParameter e)
        {
            DetailModifyOrAddHandler();
        }

        /// <summary>填报表: a row's tick changed, the selection map follows</summary>
        private void UpdateSourceTrigger(ExCommandParameter e)
        {
            SelectedCustomsCollection();
        }

        /// <summary>选择底部单选按钮: the radio's Tag names the entity ("SC.gjys_sb" …) the tab lists</summary>
        private void CheckTableChecked(RadioButton e)
        {
            if (e == null || e.Tag == null)
                return;
            CheckTable = Convert.ToString(e.Tag);
            TableName = Convert.ToString(e.Content);
            EntityName = CheckTable;
        }

        /// <summary>滚到底: the next page while there is one</summary>
        private void IsBottomClick()
        {
            if (PageSize > 0 && PageCurrent * PageSize < NMax)
            {
                PageCurrent++;
                QueryData();
            }
        }

        /// <summary>the table of the tab's entity ("SC.gjys_sb" -> gjys_sb)</summary>
        private string EntityTable()
        {
            return string.IsNullOrEmpty(EntityName) ? string.Empty : EntityName.Substring(EntityName.LastIndexOf('.') + 1);
        }

        /// <summary>删除: .BatchModifyImportExport DeleteDC (the ticked periods' rows, else the ticked rows, after a confirmation)</summary>
        private void Delete()
        {
            DeleteDC();
        }
    }

    /// <summary>
    /// 异常处理: the tab's exceptions go to the exception log.
    /// </summary>
    internal static class ExceptionHelper
    {
        internal static void Check(Exception e)
        {
            CommonFunctions.WriteExceptionLog(e, "TaxableServicesViewModel");
        }
    }
}
