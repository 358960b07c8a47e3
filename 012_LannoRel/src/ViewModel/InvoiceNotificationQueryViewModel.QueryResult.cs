/*
 * Helpers for the invoice notice query view model: one joins the distinct contract numbers of the
 * rows matching a notice into that notice's xmht_no field, one shows a lower-right error popup
 * about the selection count, and the others end the wait indicator, optionally clearing checkboxes
 * and re-querying, or load query results into the bound collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.ObjectModel;
using Entities;
using Entities.WM.RiskControlEntities;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票申请查询模块视图模式类
    /// </summary>
    public partial class InvoiceNotificationQueryViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 合并通知单对应的购销合同号
        /// </summary>
        /// <param name="list">通知单集合</param>
        /// <param name="p">当前通知单</param>
        private void UpdateKPData(IList<kp_tzd> list, ParentClass p)
        {
            // Rows match when their kp_tzd_id equals p's primary key as strings; p itself must be
            // a kp_tzd for the final cast.
            IEnumerable<kp_tzd> matched = list.Where(b =>
                (string)b.kp_tzd_id == (string)p.GetPrimaryKeyValue());

            // Grouping keeps each distinct gxht_no once, in first-seen order.
            var collect = matched.ToList().GroupBy(b => b.gxht_no);
            string gxht_no = string.Empty;
            if (collect != null && collect.Count() > 0)
            {
                collect.ToList().ForEach(b =>
                {
                    // For keys "A" and "B" this builds "A||B||", and TrimEnd then leaves "A||B";
                    // no match leaves an empty string.
                    gxht_no = gxht_no + b.Key + "||";
                });
            }
            ((kp_tzd)p).xmht_no = gxht_no.TrimEnd(new char[] { '|' });
        }


        /// <summary>
        /// 显示已选取数据条数的提示
        /// </summary>
        private void ShowSelectedCountMessage()
        {
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            LowerRightMsgViewModel model = new LowerRightMsgViewModel();
            model.Text = "";
            model.Title = "操作提示";
            model.ShowState = ShowState.Error;
            model.IsEnableClick = false;
            // The message reports the current SelectedDC count.
            model.ExplainText = "该查询已选取 " + SelectedDC.Count + " 条数据,请至少选取一条数据!";
            win.DataContext = model;
            win.Show();
        }

        /// <summary>
        /// 操作完成后刷新列表
        /// </summary>
        private void RefreshAfterOperation()
        {
            WaitImg = false;
            // Checkboxes are cleared before QueryData so the refreshed list starts with nothing
            // selected.
            ClearCheckBox();
            QueryData();
        }

        /// <summary>
        /// 结束等待状态
        /// </summary>
        private void StopWaiting()
        {
            WaitImg = false;
        }

        /// <summary>
        /// 显示查询结果
        /// </summary>
        /// <param name="tempCollection">查询结果</param>
        /// <param name="nMax">数据总数</param>
        private void ShowQueryResult(ObservableCollection<ParentClass> tempCollection, int nMax)
        {
            // The bound collection takes the new rows, the first becomes selected when any exist,
            // and NMax takes the total count.
            DataGridQuickUpdate.CopyCollection(DeclarationsCollection, tempCollection);
            if (DeclarationsCollection.Count > 0)
            {
                SelectItem = DeclarationsCollection.First();
            }
            NMax = nMax;
        }

    }
}
