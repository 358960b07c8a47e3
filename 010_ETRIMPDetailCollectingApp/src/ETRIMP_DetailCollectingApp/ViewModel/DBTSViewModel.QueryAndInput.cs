/*
 * Builds SQL where-conditions from the screen state, runs paged, grouped queries for the selected
 * record type, and tracks which rows the user has checked. QueryData copies the list box texts
 * into filterTexts, and InputCollection reads that list, so QueryData has to run first.
 * checkedRows, keyed by uuid, holds selections across pages: SelectedCustomsCollection merges the
 * current page into it, and IfAllSelectMethod rebuilds it from a query. UI work such as suspending
 * and restoring scroll handling runs on the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Threading;
using System.Runtime.CompilerServices;

using TorvoNix;

using System.Windows;
using ETRIMP_DetailCollectingApp;
using Entities;
using ETRIMP_Common;
using System.Data.OleDb;
using ElraDor.WPFControl;
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 保税核注清单查询及统计筛选画面视图ViewModel类
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        #region 类方法

        /// <summary>
        /// Does nothing when EntityName is null. Otherwise it copies every list box item's text
        /// into filterTexts, which InputCollection turns into a where clause. It then runs
        /// RestoreScrollChangedAfterQuery synchronously on the UI dispatcher, and shows any
        /// exception in a message box instead of letting it escape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueryData()
        {
            try
            {

                if (null == EntityName)
                {
                    return;
                }

                Action callback = null;

                //初始化页面
                filterTexts = (from c in _listBoxItems select c.ListBoxItemText).ToList();
                if (callback == null)
                {
                    callback = new Action(RestoreScrollChangedAfterQuery);
                }

                System.Windows.Application.Current.Dispatcher.Invoke(callback);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "异常");
            }
        }

        /// <summary>
        /// 获取选中的集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectedCustomsCollection()
        {
            // Merges the current page into checkedRows by uuid, so selections made on other pages
            // survive. Checked rows are added or replace the entry with the same uuid, and
            // unchecked rows are removed. Example: page rows A (checked) and B (unchecked) with
            // checkedRows holding B and C gives A and C.
            if (DeclarationsCollection.Count > 0)
            {
                foreach (var row in DeclarationsCollection)
                {
                    //选中的先添加,未选中的去掉
                    if (row.select)
                    {
                        //判断记录是否已存在
                        if (checkedRows.Keys.Contains(row.uuid))
                        {
                            checkedRows[row.uuid] = row;
                        }
                        else
                        {
                            checkedRows.Add(row.uuid, row);
                        }
                    }
                    else
                    {
                        checkedRows.Remove(row.uuid);
                    }
                }
            }
        }

        /// <summary>
        /// 全部选中或全部取消
        /// </summary>
        /// <param name="bl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IfAllSelectMethod(bool bl)
        {
            // Selects or clears every row. It first suspends scroll-change handling, then sets the
            // flag on the loaded rows, then rebuilds checkedRows. It restores scroll handling on
            // the success path and on the error path alike.
            Action beforeAction = null;
            Action<DetailEntities.Selected> selectAction = null;
            Action afterAction = null, errorAction = null;

            try
            {
                if (beforeAction == null)
                {
                    beforeAction = new Action(SuspendScrollChanged);
                }
                // Wait blocks until the UI thread has actually run SuspendScrollChanged, so scroll
                // handling is off before any row flag changes.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(beforeAction, new object[0]).Wait();
                Thread.Sleep(80);

                List<DetailEntities.Selected> lstData = DeclarationsCollection.ToList();

                if (selectAction == null)
                {
                    selectAction = (DetailEntities.Selected obj) =>
                    {
                        obj.select = bl;
                    };
                }

                // lstData is a new list holding the same row objects, so setting select here
                // changes the rows bound to DeclarationsCollection.
                lstData.ForEach(selectAction);

                ObservableCollection<DetailEntities.Selected> observableCollection = new ObservableCollection<DetailEntities.Selected>();

                // When selecting, checkedRows is filled from a fresh query rather than from the
                // visible page. That covers every record matching the current conditions, up to
                // NMax, on page 1.
                if (bl)
                {
                    checkedRows.Clear();
                    int o;
                    // Only the bonded system type runs the query. For any other type
                    // observableCollection stays empty, so select-all leaves checkedRows empty.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.保税系统)
                    {
                        observableCollection = QueryExecute_WM(InputCollection(), NMax, 1, out o);
                    }

                    foreach (var item in observableCollection)
                    {
                        checkedRows.Add(item.uuid, item);
                    }
                }
                else
                {
                    checkedRows.Clear();
                }

                if (afterAction == null)
                {
                    afterAction = new Action(RestoreScrollChangedAfterSelect);
                }
                System.Windows.Application.Current.Dispatcher.Invoke(afterAction, new object[0]);
            }
            catch (Exception e)
            {
                // Scroll handling is restored on the UI thread before the exception is shown, so a
                // failure does not leave it suspended.
                if (errorAction == null)
                {
                    errorAction = new Action(RestoreScrollChangedAfterError);
                }
                System.Windows.Application.Current.Dispatcher.Invoke(errorAction, new object[0]);

                ShowException(e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableCollection<DetailEntities.Selected> QueryExecute_WM(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // Chooses the entity type and the two extra grouping arguments from EntityName. The
            // paging call fills displayCount. A name that matches no branch returns an empty
            // collection with displayCount 0.
            displayCount = 0;
            ObservableCollection<DetailEntities.Selected> lstSelected = new ObservableCollection<DetailEntities.Selected>();
            //查询方法
            if (this.EntityName == "dbts_info")
            {
                lstSelected = new ObservableCollection<DetailEntities.Selected>(BxXF1raFo2.QueryAndPagingGroupBy<DetailEntities.WM.dbts_info>(this.EntityName, condition, null, pageSize, currentPage, out displayCount, "intotalgrossweight", "onwardslist"));
            }
            else if (this.EntityName == "cmdy_info")
            {
                lstSelected = new ObservableCollection<DetailEntities.Selected>(BxXF1raFo2.QueryAndPagingGroupBy<DetailEntities.WM.cmdy_info>(this.EntityName, condition, null, pageSize, currentPage, out displayCount, "gwsreviewnumber", "productlist"));

            }
            else if (this.EntityName == "cksh_info")
            {
                lstSelected = new ObservableCollection<DetailEntities.Selected>(BxXF1raFo2.QueryAndPagingGroupBy<DetailEntities.WM.cksh_info>(this.EntityName, condition, null, pageSize, currentPage, out displayCount, "judgement", "viewdata"));


            }
            else if (this.EntityName == "bnsh_info")
            {
                // bnsh_info is copied into a List before being wrapped; the resulting collection
                // holds the same rows as the direct form above.
                List<DetailEntities.WM.bnsh_info> lstData = new List<DetailEntities.WM.bnsh_info>(BxXF1raFo2.QueryAndPagingGroupBy<DetailEntities.WM.bnsh_info>(this.EntityName, condition, null, pageSize, currentPage, out displayCount, "judgement", "viewdata"));
                lstSelected = new ObservableCollection<DetailEntities.Selected>(lstData);

            }
            else if (this.EntityName == "ytsk_fk")
            {
                // This record type is queried with the same condition as the other types.
                List<DetailEntities.WM.ytsk_fk> lstData = new List<DetailEntities.WM.ytsk_fk>(BxXF1raFo2.QueryAndPagingGroupBy<DetailEntities.WM.ytsk_fk>(this.EntityName, condition, null, pageSize, currentPage, out displayCount, null));
                lstSelected = new ObservableCollection<DetailEntities.Selected>(lstData);

            }
            else if (this.EntityName == "shyd_fk")
            {
                // shyd_fk is read with the SC entity type, while every other branch uses a WM
                // type.
                List<DetailEntities.SC.shyd_fk> lstData = new List<DetailEntities.SC.shyd_fk>(BxXF1raFo2.QueryAndPagingGroupBy<DetailEntities.SC.shyd_fk>(this.EntityName, condition, null, pageSize, currentPage, out displayCount, null));
                lstSelected = new ObservableCollection<DetailEntities.Selected>(lstData);

            }
            return lstSelected;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string InputCollection()
        {
            // Builds the where clause for the main query. Example: not declaring, EntityName
            // cmdy_info, no filters and no time range gives "1=1 and whethershelve <> 'true' and
            // (taxstatus ...) and declacompletetime is not null and msgtype is not null".
            StringBuilder strBuilder = new StringBuilder();

            string str = null;          //命中条件

            //判断是申报统计界面进入，则添加相应的条件
            if (DetailCollectingViewModel.instance.IsDeclare)
            {
                // Membership is tested as a substring of a comma-joined name list. In declare
                // mode, ytsk_fk and shyd_fk therefore start with an empty builder.
                if (!"ytsk_fk,shyd_fk".Contains(this.EntityName))
                {
                    strBuilder.Append("(msgtype<>'SBHZ')");
                }
            }
            else
            {
                // "1=1" lets every later condition be appended with a leading " and ".
                strBuilder.Append("1=1");

                if (!"dbts_info,cmdy_info,cksh_info,bnsh_info".Contains(this.EntityName))
                {
                    strBuilder.Append(" and msgtype is not null ");
                }
                if ("cmdy_info".Contains(this.EntityName))
                {
                    strBuilder.Append(" and whethershelve <> 'true' and (taxstatus is null or taxstatus not in ('cancel','importtax','cancelimporttax'))");
                }
            }

            // When filter texts exist, only they are added; the time-range and msgtype conditions
            // in the else branch are skipped.
            if (filterTexts.Count > 0)
            {
                str = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(filterTexts, this.DeclarationColumns, new string[] { "CUSTOMS_CODE" }, null);
                // An empty builder means declare mode for ytsk_fk or shyd_fk. The filter is then
                // wrapped in parentheses without a leading "and".
                if (strBuilder.Length > 0)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        strBuilder.AppendFormat(" and ({0})", str);
                    }
                }
                else if (!string.IsNullOrEmpty(str))
                {
                    strBuilder.AppendFormat("({0})", str);
                }
            }
            else
            {
                if (this.completionTimeRange != null)
                {
                    if (strBuilder.Length != 0)
                    {
                        strBuilder.Append(" and ");
                    }
                    // The lower bound is appended from DateTimePart as is. The upper bound is
                    // added only for the bonded system when FormatDateString returns text.
                    strBuilder.Append("declacompletetime >= " + this.completionTimeRange.DateTimePart());

                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.保税系统 && !string.IsNullOrEmpty(this.completionTimeRange.FormatDateString()))
                    {
                        strBuilder.Append(" and declacompletetime <= " + this.completionTimeRange.FormatDateString());
                    }
                }
                else
                {
                    if (strBuilder.Length != 0)
                    {
                        strBuilder.Append(" and ");
                    }
                    strBuilder.Append("declacompletetime is not null");
                }

                // This check reads the view model's own IsDeclare, while the check at the top
                // reads the one on DetailCollectingViewModel.instance.
                if (!this.IsDeclare)
                {
                    if (strBuilder.Length != 0)
                    {
                        strBuilder.Append(" and ");
                    }
                    strBuilder.Append("msgtype is not null");
                }
            }
            return strBuilder.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string InputCollection(string dateBegin, string dateEnd, List<ColumnTemp> listColumnTemp)
        {
            // Builds the where clause for statistics. It uses either per-column date windows from
            // listColumnTemp or one begin/end range, and always starts with "1=1".
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("1=1");

            //判断是申报统计界面进入，则添加相应的条件
            if (DetailCollectingViewModel.instance.IsDeclare)
            {
                strBuilder.Append(" and msgtype<>'SBHZ' ");
            }
            else
            {
                if (!"dbts_info,cmdy_info,cksh_info,bnsh_info".Contains(this.EntityName))
                {
                    strBuilder.Append(" and msgtype is not null ");
                }
                if ("cmdy_info".Contains(this.EntityName))
                {
                    strBuilder.Append(" and whethershelve <> 'true' and (taxstatus is null or taxstatus not in ('cancel','importtax','cancelimporttax'))");
                }
            }

            if (listColumnTemp != null)
            {
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.保税系统)
                {
                    // Each column adds one OR-ed window. Removing the last two characters drops
                    // the trailing "OR" before the closing parenthesis.
                    strBuilder.Append(" AND (");
                    foreach (ColumnTemp temp in listColumnTemp)
                    {
                        // The upper bound is the SQL concatenation of the two quoted values. With
                        // ColumnDate 2014 and ColumnInt 12 the clause is
                        // (declacompletetime>='2014' and declacompletetime<='2014' +'12') OR.
                        strBuilder.AppendFormat("(declacompletetime>='{0}' and declacompletetime<='{0}' +'{1}') OR", temp.ColumnDate, temp.ColumnInt);
                    }
                    strBuilder.Remove(strBuilder.Length - 2, 2);
                    strBuilder.Append(")");
                }
                else
                {
                    strBuilder.Append(" AND (");
                    foreach (ColumnTemp temp in listColumnTemp)
                    {
                        //当出现年+前台显示某月的情况是，显示当年(前台显示：201407， colum值：2014)整年的,不做月份检索
                        strBuilder.AppendFormat("(declacompletetime>='{0}01' and declacompletetime<='{0}12') OR", temp.ColumnDate);
                    }
                    strBuilder.Remove(strBuilder.Length - 2, 2);
                    strBuilder.Append(")");
                }
            }
            else
            {
                // A four-character year is widened to whole months: begin 2014 becomes 201401 and
                // end 2015 becomes 201512. Six-character values pass unchanged.
                if (dateBegin.Length == 4)
                {
                    dateBegin += "01";
                }
                if (dateEnd.Length == 4)
                {
                    dateEnd += "12";
                }
                if (strBuilder.Length != 0)
                {
                    strBuilder.Append(" and ");
                }
                // Single quotes in the dates are doubled, so the values stay inside their SQL
                // string literals.
                strBuilder.Append(string.Format("declacompletetime>='{0}' and declacompletetime<='{1}'", dateBegin.Replace("'", "''"), dateEnd.Replace("'", "''")));

                // Unlike the column branch, this branch also requires msgtype when not declaring.
                // It reads IsDeclare from DetailCollectingViewModel.instance, like the check at
                // the top.
                if (!DetailCollectingViewModel.instance.IsDeclare)
                {
                    if (strBuilder.Length != 0)
                    {
                        strBuilder.Append(" and ");
                    }
                    strBuilder.Append("msgtype is not null");
                }
            }
            return strBuilder.ToString();
        }
        #endregion
    }
}
