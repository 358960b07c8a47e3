/*
 * Builds the filter text and runs the paged queries for the record document view.
 * SearchUiCondition turns the Name and Xy_no inputs into column-keyed entries in the shared
 * QueryDic, choosing column names by MenuTag, and doubles single quotes in the values.
 * GetDataSouceCondition refreshes QueryDic first, then calls InputCollection, and, when a contract
 * is selected, appends a contract clause under each entity tag. QueryExecuteData picks the entity
 * type from the runtime type name of AsEntity and sends the condition to the paged group-by query.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using CylaVio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WelveLio;
using DetailEntities;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        #region 从界面UI获取查询条件
        /// <summary>
        /// 从界面UI获取查询条件
        /// </summary>
        private void SearchUiCondition()
        {
            // Clearing first means filters from an earlier tab or search never carry over; without
            // it, a second Add with the same key would throw.
            QueryDic.Clear();
            // Each tab maps the same two inputs to its own columns, and empty inputs add nothing.
            // For example, Name goes to sumname under "ckfp" but to xy_name under "zxd", while
            // Xy_no goes to ht_no under "zhd". An unknown tag leaves QueryDic empty.
            switch (MenuTag)
            {
                case "ckfp":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("sumname", this.Name);
                    }

                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("xy_no", this.Xy_no);
                    }
                    break;
                case "zxd":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("xy_name", this.Name);
                    }

                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("xy_no", this.Xy_no);
                    }
                    break;
                case "zhd":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("xy_name", Name);
                    }
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("ht_no", Xy_no);
                    }
                    break;
                // These five tags share one mapping, which matches the "zhd" case.
                case "gnysdz":
                case "hytd":
                case "hkyd":
                case "tlyd":
                case "yzsj":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("xy_name", Name);
                    }
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("ht_no", Xy_no);
                    }
                    break;
                // Under this tag, Name filters on sjfadw_name.
                case "ckbgd":
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("xy_no", this.Xy_no);
                    }

                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("sjfadw_name", this.Name);
                    }
                    break;
                case "zzsfp":
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("xy_no", this.Xy_no);
                    }

                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("sumname", this.Name);
                    }
                    break;
                default:
                    break;
            }

            //转义查询条件中的单引号
            if (QueryDic != null && QueryDic.Count > 0)
            {
                // The keys are copied into a list so values can be reassigned by index.
                List<string> keys = new List<string>(QueryDic.Keys);
                for (int i = 0; i < QueryDic.Count; i++)
                {
                    // Doubling quotes keeps a value inside its SQL string literal, so "O'Brien"
                    // becomes "O''Brien".
                    QueryDic[keys[i]] = QueryDic[keys[i]].Replace("'", "''");
                }
            }
        }
        #endregion


        #region 获取数据查询条件
        /// <summary>
        /// 获取数据查询条件
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetDataSouceCondition()
        {
            //从界面UI获取查询条件
            SearchUiCondition();

            // When no contract is selected, this dictionary is returned empty.
            Dictionary<string, string> conditions = new Dictionary<string, string>();
            // SearchUiCondition has just refilled QueryDic when InputCollection is called.
            string condition = InputCollection();
            //如果项目合同选定的不为空
            if (XmhtSelectItem != null)
            {
                //风险辨识
                string mainCondition = condition + "and xy_no='" + EscapeSqlValue(XmhtSelectItem.xmht_no) + "'";
                // Tags "zxd" and "ckfp" share one clause. With xmht_no "A'1" the text appended to
                // condition is "and xy_no='A''1'".
                conditions.Add("zxd", mainCondition);
                conditions.Add("ckfp", mainCondition);

                //风险评估自行开发预警
                string riskAssessCondition = condition + "and ht_no='" + EscapeSqlValue(XmhtSelectItem.xmht_no) + "'";
                // Tags "zzsfp" and "ckbgd" filter on ht_no with the same contract number.
                conditions.Add("zzsfp", riskAssessCondition);
                conditions.Add("ckbgd", riskAssessCondition);

                //针对合同的外部监督检查
                string waibuXJC = condition + "and subpcode='" + EscapeSqlValue(XmhtSelectItem.xmht_id) + "'";
               
                // This clause filters subpcode by xmht_id, not by the contract number.
                conditions.Add("nsb_info", waibuXJC);
            }
            return conditions;
        }

        /// <summary>
        /// Converts any value to text and doubles its single quotes. A null value gives an empty
        /// string, so the clause compares against ''.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            return value == null ? string.Empty : Convert.ToString(value).Replace("'", "''");
        }
        #endregion

        #region 重写数据查询方法


        /// <summary>
        /// Returns one page of the entity type that matches AsEntity, and reports a count through
        /// displayCount.
        /// </summary>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The out parameter needs a value on every path, and the default case never sets it,
            // so an unknown type returns an empty collection with a count of 0.
            displayCount = 0;

            // 查询数据集合
            ObservableCollection<ParentClass> source = new ObservableCollection<ParentClass>();
            // The case labels match the keys used in GetDataSouceCondition, because the tag is the
            // entity class name.
            switch (AsEntity.GetType().Name)
            {
                // 信用等级
                case "ckfp":
                    // The first argument changes from case to case: a column name here and in the
                    // ckbgd, zzsfp and nsb_info cases, and "IntePlat." plus the type name in the
                    // others.
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ckfp>("xy_no", condition, null, pageSize, currentPage, out displayCount, null));
                    break;
                case "zxd":
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<zxd>("IntePlat." + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    // IndexTemp is set to "X" for zxd, zhd, gnysdz and tlyd, and to an empty
                    // string for hytd, hkyd and yzsj. The ckfp, ckbgd, zzsfp and nsb_info cases
                    // leave it unchanged.
                    source.ToList().ForEach(p => p.IndexTemp = "X");
                    break;
                case "zhd":
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<zhd>("IntePlat." + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    source.ToList().ForEach(p => p.IndexTemp = "X");
                    break;
                case "gnysdz":
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gnysdz>("IntePlat." + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    source.ToList().ForEach(p => p.IndexTemp = "X");
                    break;
                case "hytd":
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<hytd>("IntePlat." + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    // This tag gets an empty IndexTemp, unlike "gnysdz" before it.
                    source.ToList().ForEach(p => p.IndexTemp = "");
                    break;
                case "hkyd":
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<hkyd>("IntePlat." + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    source.ToList().ForEach(p => p.IndexTemp = "");
                    break;
                case "tlyd":
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<tlyd>("IntePlat." + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    source.ToList().ForEach(p => p.IndexTemp = "X");
                    break;
                case "yzsj":
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<yzsj>("IntePlat." + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    source.ToList().ForEach(p => p.IndexTemp = "");
                    break;
                case "ckbgd":
                    // These rows are passed sjfadw_code, the code column that goes with the
                    // sjfadw_name filter used for this tag.
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ckbgd>("sjfadw_code", condition, null, pageSize, currentPage, out displayCount, null));
                    break;
                //文件服务造假组织单位考核   
                case "zzsfp":
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<zzsfp>("xy_no", condition, null, pageSize, currentPage, out displayCount, null));
                    break;
                //内审
                case "nsb_info":
                    // The nsb_info condition is built only in GetDataSouceCondition, since
                    // SearchUiCondition has no case for this tag.
                    source = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<nsb_info>("subpcode", condition, null, pageSize, currentPage, out displayCount, null));
                    break;
                default:
                    break;
            }

            // When no case matches, the empty collection created above is returned.
            return source;
        }
        #endregion

    }
}
