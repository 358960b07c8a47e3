/*
 * Enriches the rows in DeclarationsCollection according to SelectTag, runs grid queries and
 * rebuilds the grid's columns for an invoice-notification view. For "kp", rows are ckbgd and are
 * joined to adjustment commodity codes, then to commodity records fetched with a quoted IN list.
 * For "kp_query" and "kp_zx", rows are kp_tzd and get a deadline computed from their notification
 * date. BuildDataGridColumns resets the selection, loads DeclarationColumns for the current
 * entity's table, then has GetRelationColumns rebuild GridColumnsCollection from them.
 * IsAllSelected and SelectedDC hold the selection state, and ClearCheckBox resets both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using ElraDor.Helper;
using System.Windows.Data;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor;
using ElraDor.WPFControl;
using SeldaLix;
using Entities.MatchingDocuments;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationGhsViewModel : ObservableObject
    {
        /// <summary>
        /// 异常结果开票，预开票也调用到
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ModifyViewData()
        {
            // Holds each row's kptzdrq, so that its Max and Min give the date range passed to the
            // commodity query.
            List<DateTime> AllDateTimeList = new List<DateTime>();
            // Builds a comma-separated list of quoted values, for example keys A and B plus code X
            // give "'A','B','X',", and the trailing comma is cut off by Substring before use.
            StringBuilder codeBuilder = new StringBuilder();
            //修改查询后返回的List集合

            if (SelectTag.ToString() == "kp")
            {
                foreach (var declaration in DeclarationsCollection)
                {
                    // Each key goes through SqlQuote because it is embedded between single quotes
                    // in a SQL fragment.
                    codeBuilder.AppendFormat("'{0}',", SqlQuote(((ckbgd)declaration).YWXH));
                    AllDateTimeList.Add(((ckbgd)declaration).kptzdrq);
                }
                // Max and Min throw on an empty list. This guard also ensures codeBuilder holds at
                // least one entry, so Length - 1 is not negative in the Substring call.
                if (AllDateTimeList.Count > 0)
                {
                    //业务类型查询需要区分是正进口还是正出口，去数据库查12、11分类对应哪些ywlx
                    IList<AdjustmentCommodityCode> rzkpList = _bizDataLogic.GetTableInfo<AdjustmentCommodityCode>("where adjType='1002'");
                    // This is an inner join from YWLX to CustomItem that leaves out rows whose
                    // kptzdzt is "6" or "7". A row matching several adjustment entries yields one
                    // result per match.
                    var result = from kp in DeclarationsCollection.ToList()
                            join rzkp in rzkpList on ((ckbgd)kp).YWLX equals rzkp.CustomItem
                            where ((ckbgd)kp).kptzdzt != "6" && ((ckbgd)kp).kptzdzt != "7"
                            select new
                            {
                                dt1 = kp,
                                tz_cmcode = rzkp.CommodityCode
                            };
                    foreach (var item in result)
                    {
                        // Empty codes are neither written onto the row nor added to the IN list.
                        if (string.IsNullOrEmpty(item.tz_cmcode))
                        {
                            continue;
                        }
                        ((ckbgd)item.dt1).tz_cmcode = item.tz_cmcode;
                        codeBuilder.AppendFormat("'{0}',", SqlQuote(item.tz_cmcode));
                    }
                    //查询
                    IList<CommodityCode> cmdyInfo = _bizDataLogic.GetTableCmdyInfo<CommodityCode>(
                        "and dpy.ywlx IN('1002')", AllDateTimeList.Max().ToString("d"), AllDateTimeList.Min().ToString("d"),
                        codeBuilder.ToString().Substring(0, codeBuilder.Length - 1));

                    //修改办理结果表商品香农code
                    var tempResult = (from x in DeclarationsCollection.ToList()
                                      join bllx in cmdyInfo on ((ckbgd)x).YWXH equals bllx.YWXH
                                      where bllx.xhsp_code != null
                                      select new
                                      {
                                          // Pairs each row key with a commodity record whose
                                          // xhsp_code is set. ToList evaluates the join once for
                                          // the nested loop below.
                                          bgd = ((ckbgd)x).YWXH,
                                          cm = bllx
                                      }).ToList();
                    // Copies the code and the trimmed name onto each row with a matching YWXH. If
                    // several records match one row, the last one in tempResult wins.
                    foreach (var declaration in DeclarationsCollection)
                    {
                        foreach (var cmdy in tempResult)
                        {
                            if (((ckbgd)declaration).YWXH != cmdy.bgd)
                            {
                                continue;
                            }
                            ((ckbgd)declaration).xhsp_code = cmdy.cm.xhsp_code;
                            ((ckbgd)declaration).xhsp_name = cmdy.cm.xhsp_name.Trim();
                        }
                    }
                }
            }
            //修改reportpoint后查询
            else if (SelectTag.ToString() == "kp_query")
            {
                foreach (var item in DeclarationsCollection)
                {
                    // In this branch every row is cast to kp_tzd, and a row of another type makes
                    // the cast throw.
                    kp_tzd notification = (kp_tzd)item;
                    if (notification.kptzlx != "kprw_yctz")
                    {
                        continue;
                    }
                    // Rows without a notification date get neither a deadline nor a status.
                    if (notification.kptzdrq == null)
                    {
                        continue;
                    }
                    //计划开票期限
                    DateTime deadline = notification.kptzdrq.Value.AddDays(ETRIMP_Common.GlobalSystemParam.KpRevortDeadLine);
                    notification.hzjz_date = deadline;
                    // The comparison uses the current local time including the time of day, so a
                    // deadline earlier today already counts as "expired".
                    if (deadline < DateTime.Now)
                    {
                        notification.hzjz_zt = "expired";
                    }
                    else
                    {
                        notification.hzjz_zt = "unexpired";
                    }
                }
            }
            //据上次发票调整
            else if (SelectTag.ToString() == "kp_zx")
            {
                foreach (var item in DeclarationsCollection)
                {
                    kp_tzd notification = (kp_tzd)item;
                    // Uses the same filter as "kp_query", but only the deadline is set here and no
                    // status is assigned.
                    if (notification.kptzlx != "kprw_yctz" || notification.kptzdrq == null)
                    {
                        continue;
                    }
                    //计划开票期限
                    notification.hzjz_date = notification.kptzdrq.Value.AddDays(ETRIMP_Common.GlobalSystemParam.KpRevortDeadLine);
                }

                // Selects the first row after loading. An empty collection clears the selection
                // instead.
                if (DeclarationsCollection != null && DeclarationsCollection.Count > 0)
                {
                    SelectItem = DeclarationsCollection[0];
                }
                else
                {
                    SelectItem = null;
                    return;
                }
            }
        }

        private static string SqlQuote(string value)
        {
            // Null passes through unchanged, and each single quote is doubled, so O'Neil becomes
            // O''Neil.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// gridList查询事件
        /// </summary>
        /// <param name="bl"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueryDataCreateInvoiceAndWriteHZD(bool bl)
        {
            // Without an entity, no query runs at all.
            if (AsEntity == null) return;

            // QueryData runs first, and automatic invoicing follows only when bl is true and
            // SelectTag is "hz".
            Action obj2 = () =>
            {
                QueryData();
                //自动开票
                if (bl)
                {
                    if (SelectTag.ToString() == "hz")
                    {
                        AutoBuildCreateInvoice();
                    }
                }
            };
            // Runs on a thread-pool task, so this method returns before the query finishes and the
            // caller gets no handle to await or observe errors.
            Task.Factory.StartNew(obj2);
        }

        /// <summary>
        /// 删除过滤条件后事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="listBoxItemClickWPF"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                // A sender that is not a Button throws here, and the exception is caught and
                // logged below.
                Button button = (Button)sender;
                ListBoxItems.Remove(listBoxItemClickWPF);
                button.Focus();
                // The empty-filter control stays visible while filter items remain and is hidden
                // once the last one is removed.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // Selections are reset before re-querying, because the rows they refer to will be
                // replaced.
                ClearCheckBox();
                //执行查询语句
                QueryData();
            }
            catch (Exception ex)
            {
                // Any failure during removal or the query is logged and not rethrown.
                ex.ErrorLog("未找到查询标签，方法7");
            }
        }

        /// <summary>
        /// 按照dataGrid/Type生成相应的实体列[DataGrid/Columns属性start]
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildDataGridColumns()
        {
            try
            {
                // Returns inside the try, so without an entity neither the selection nor the
                // columns are touched.
                if (AsEntity == null) return;
                ClearCheckBox();

                // The column set depends on the table name mapped from the entity's runtime type.
                LoadDeclarationColumns(_bizDataLogic.GetTableName(AsEntity.GetType()));

                //根据实体特征生成相应的列属性
                GetRelationColumns();
            }
            catch (Exception ex)
            {
                ex.ErrorLog("初始化动态列属性");
            }
        }


        /// <summary>
        /// 类的相应属性生成DataGrid的列
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetRelationColumns()
        {
            //重复添加会在绑定表格出错
            GridColumnsCollection.Clear();
            //每次重新生成时使用
            ClearDynamicColumn();
            DataGridColumn column = null;
            DataGridTextColumn textColumn = null;

            // Each entry's Key becomes the binding path on the row and its Value becomes the
            // header text.
            foreach (var item in DeclarationColumns)
            {
                textColumn = new DataGridTextColumn();
                var columnentity = textColumn;

                columnentity.Header = item.Value;
                textColumn.Binding = new Binding(item.Key);
                //启用 DataGrid 列控制
                columnentity.SetValue(EnabledDataGridColumnBehavior.EnableDataGridColumnControlProperty, true);
                column = columnentity;

                // The "d" short-date format is chosen by matching the header text, so only headers
                // with exactly these two values are formatted as dates.
                if (column.Header.ToString() == "DATE_HEADER_1" || column.Header.ToString() == "DATE_HEADER_2")
                {
                    //日期列格式
                    textColumn.Binding.StringFormat = "d";
                }
                GridColumnsCollection.Add(column);
            }
        }

        /// <summary>
        /// 清空选中状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new empty dictionary replaces the old one instead of clearing it in place.
            SelectedDC = new Dictionary<string, Entities.ParentClass>();
        }

        /// <summary>
        /// IsChecked:全选
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IsCheckedChanged()
        {
            // Sets IsAllSelected to true when the collection is non-empty and every row is
            // checked, and to false when any row is unchecked. An empty collection leaves
            // IsAllSelected unchanged.
            if (DeclarationsCollection.Count(x => !x.IsChecked) == 0 && DeclarationsCollection.Count > 0)
                IsAllSelected = true;
            else if (DeclarationsCollection.Count(x => !x.IsChecked) > 0)
                IsAllSelected = false;
        }
    }
}
