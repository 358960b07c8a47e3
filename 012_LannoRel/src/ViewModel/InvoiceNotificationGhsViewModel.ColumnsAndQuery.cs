/*
 * Sets up and queries a paged data grid whose record type is chosen by the string value of
 * SelectTag. SetEntityPropertySource must run before CreateGridColums, because the metadata it
 * loads into entityProperty is what CreateGridColums passes on to fetch the column definitions.
 * Those definitions fill DeclarationColumns, which maps display names to column names and which
 * InputCollection later uses to turn the filter chip texts into a SQL condition. QueryData copies
 * the chip texts into FilterValues and then calls LoadPageData on a background task, and the paged
 * overload reads a view whose name is built from AsEntity's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SeldaLix;
using System.Windows.Controls;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;
using System.Windows.Data;
using ElraDor.WPFControl;
using LannoRel;
using Entities;
using ElraDor.Helper;
using System.Windows;
using ExchangeRateEntities;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using WelveLio;
using Entities.PlatFormEntities;
using Newtonsoft.Json;
using HtmlAgilityPack;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls;
using ElraDor.ResourceDic.DataGridColumns;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationGhsViewModel : ObservableObject
    {
        /// <summary>
        /// 选择表格
        /// </summary>
        private void InitAsEntity()
        {
        
            //风控工作通知书
            if (SelectTag.ToString().Equals("ghs"))
            {
                // Each branch compares the string form of SelectTag; if no tag matches, AsEntity
                // keeps whatever value it already had, and QueryData returns early while it is
                // null.
                AsEntity = new ghs();
            }
            //风控核实单
            else if (SelectTag.ToString().Equals("kp_hzd"))
            {
                AsEntity = new kp_hzd();
            }
            //风控用户进出口核查单
            else if (SelectTag.ToString().Equals("ckbgd"))
            {
                AsEntity = new ckbgd();
            }
            //风控谈话记录
            else if (SelectTag.ToString().Equals("kp_thjl"))
            {
                AsEntity = new kp_tzd();
            }
            //风控特殊事项登记备案表
            else if (SelectTag.ToString().Equals("kp_tzd"))
            {
                AsEntity = new kp_tzd();
            }


        }
        /// <summary>
        /// 设置属性类扩展信息
        /// </summary>
        /// <returns></returns>
        private bool SetEntityPropertySource()
        {
            // The result is kept in a field so that CreateGridColums can pass it to
            // GetEntityColums; the false return lets callers stop before that step.
            entityProperty = _bizLogic.GetEntityProperty("xe_entity_extension");
            if (entityProperty == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 初始化gridview标题栏
        /// </summary>
        private void InitGridColumnsCollection()
        {
            //复选框列
            DefinedDataGridCheckBoxColumn checkBoxCol = new DefinedDataGridCheckBoxColumn();
            // The header is bound to CheckAll, and IsReadOnly is false so the boxes can be ticked
            // in the grid.
            checkBoxCol.Header = CheckAll;
            checkBoxCol.IsReadOnly = false;

            Binding accFreeTmpBinding = new Binding("IsSelected");
            accFreeTmpBinding.Mode = BindingMode.TwoWay;
            accFreeTmpBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            accFreeTmpBinding.NotifyOnValidationError = true;

            checkBoxCol.Binding = accFreeTmpBinding;


            Binding IsJoinTmpBinding = new Binding("IsSelected");
            IsJoinTmpBinding.Mode = BindingMode.TwoWay;
            // With the PropertyChanged trigger, ticking a box writes the row's IsSelected at once
            // instead of waiting for the cell to lose focus.
            IsJoinTmpBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            IsJoinTmpBinding.NotifyOnValidationError = true;
            checkBoxCol.Binding = IsJoinTmpBinding;
            // Each call adds another checkbox column to GridColumnsCollection, so this should run
            // once per grid.
            GridColumnsCollection.Add(checkBoxCol);

        }
        /// <summary>
        /// 生成数据表格的
        /// </summary>
        /// <param name="reportSource"></param>
        private void CreateGridColums(string reportSource = "ghs")
        {
            entityColumns = _bizLogic.GetEntityColums(entityProperty, reportSource, true);
            if (entityColumns == null)
            {
                // A null definition set returns before dynamicColumns or DeclarationColumns is
                // touched.
                return;
            }
            if (dynamicColumns == null)
            {
                dynamicColumns = new Dictionary<string, string>();
            }
            else
            {
                dynamicColumns.Clear();
            }
    

            foreach (string colName in entityColumns.Keys)
            {
                // Definitions whose col_source is "E" are skipped; any other row adds its
                // extended_column_name as the key and its col_name as the value, e.g. a row with
                // "Amount" and "je" adds "Amount" → "je".
                if (entityColumns[colName]["col_source"].Equals("E"))
                {
                    continue;
                }

                DeclarationColumns.Add(entityColumns[colName]["extended_column_name"].ToString(), entityColumns[colName]["col_name"]);
            }
        }
        /// <summary>
        /// 初始化实体类
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="value"></param>
        private void UpdateRepeatDictionary(string colName, string value)
        {
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void QueryData()
        {
            if (AsEntity == null)
            {
                return;
            }
            //选择字段
            FilterValues = FilterChips.Select(m => m.ItemText).ToList();
            Action ChangeQuery = () =>
            {
                LoadPageData();
            };
            // The load runs on a thread-pool task, so QueryData returns before any data has
            // arrived.
            Task.Factory.StartNew(ChangeQuery);
        }
        /// <summary>
        /// 查询账簿的
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        /// <returns></returns>
        private ObservableCollection<ParentClass> QueryData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
             // The view name is "total_view" followed by AsEntity's runtime type name, e.g.
             // "total_viewkp_hzd" when AsEntity is a kp_hzd, while the generic argument stays ghs;
             // displayCount is overwritten by the out value of the call.
             ObservableCollection <ParentClass>queryItems=new ObservableCollection<ParentClass>(_bizDataLogic.GetBgdDataOnConditionGroupby<ghs>("total_view" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
            return queryItems;
        }
       /// <summary>
       /// 风控核实单查询方法
       /// </summary>
       /// <param name="condition"></param>
       /// <param name="pageSize"></param>
       /// <param name="currentPage"></param>
       /// <param name="displayCount"></param>
       /// <returns></returns>
        public ObservableCollection<kp_tzd_glxx> QueryhzdExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<kp_tzd_glxx> kp_hzd_clythzItems = new ObservableCollection<kp_tzd_glxx>();
            // Only the "kp_tzd" tag loads detail rows; every other tag returns an empty collection
            // with displayCount left at 0.
            var selectmode = SelectTag.ToString();
            switch (selectmode)
            {
                //查询风控特殊事项登记备案表 子表信息
                case "kp_tzd":
                    // SelectItem is cast to kp_tzd, so a selected row of any other type throws
                    // here; its kp_tzd_id is formatted into CreateInvoiceDataDetailsSearchSql.
                    kp_hzd_clythzItems = new ObservableCollection<kp_tzd_glxx>(_bizDataLogic.QueryData<kp_tzd_glxx>("", string.Format(CommonSqls.CreateInvoiceDataDetailsSearchSql, ((kp_tzd)SelectItem).kp_tzd_id)));
                    break;                
                default:
                    break;
            }
            return kp_hzd_clythzItems;
          
        }
        /// <summary>
        /// 文本框输入合同运输的
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            StringBuilder strSqlCondition = new StringBuilder();
            string strDtaWhere = ""; //文本框输入的字段 条件

            strSqlCondition.Append("");
            // The where fragment is built from the FilterValues snapshot and the
            // DeclarationColumns map filled by CreateGridColums.
            strDtaWhere = AdvancedFilter.GetStrWhereByShowTextAndCols(FilterValues, DeclarationColumns, null);
            // A fragment of length 0 or 1 is dropped, so an empty result from the filter helper
            // yields an empty condition string.
            if (strDtaWhere.Length > 1)
            {
                strSqlCondition.Append( $"{strDtaWhere}");
            }
            return strSqlCondition.ToString();
        }
    }
}
