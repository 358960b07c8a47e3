/*
 * Builds the search filters for the customer screen and runs the paged query that fills its list.
 * SetQueryDicCondition rebuilds QueryDic from the bound search fields. MenuTag decides which
 * fields are used and under which keys, and each `*` is then turned into `%`. QueryExecuteData
 * overrides the base view model's query hook. It picks the entity type and data source from the
 * runtime type name of AsEntity and passes the caller's condition, page size and page number to
 * _bizLogic, which also returns a count through displayCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DradaZo;
using Entities;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class CustomerViewModel : RCBaseViewModel
    {
        #region 查询条件
        private void SetQueryDicCondition()
        {
            // Clearing first keeps filters from an earlier search or another menu out of this one,
            // and stops Add from throwing on a key left over from the previous call.
            QueryDic.Clear();

            // A MenuTag that matches no case leaves QueryDic empty, so this method adds no filter
            // at all.
            switch (MenuTag)
            {
                // Spzt is stored under the key "ztgs", so dictionary keys do not always match the
                // property names.
                case "DK":
                case "TSGS":
                    if (!string.IsNullOrWhiteSpace(Name))
                        QueryDic.Add("dk_name", Name);
                    if (!string.IsNullOrWhiteSpace(Lxr))
                        QueryDic.Add("lxr", Lxr);
                    if (!string.IsNullOrWhiteSpace(Spzt))
                        QueryDic.Add("ztgs", Spzt);
                    break;
                // These tags share one filter set; Xydj is stored under the key "fb1".
                case "jdgs":
                case "GS":
                case "WZF":
                case "tag_5":
                case "tag_6":
                case "tag_7":
                case "tag_8":
                case "tag_9":
                    if (!string.IsNullOrWhiteSpace(Nsrdj_no))
                        QueryDic.Add("Nsrdj_no", Nsrdj_no);
                    if (!string.IsNullOrWhiteSpace(Name))
                        QueryDic.Add("dk_name", Name);
                    if (!string.IsNullOrWhiteSpace(Xydj))
                        QueryDic.Add("fb1", Xydj);

                    if (!string.IsNullOrWhiteSpace(Spzt))
                        QueryDic.Add("ztgs", Spzt);
                    if (!string.IsNullOrWhiteSpace(Shxy_no))
                        QueryDic.Add("shxy_no", Shxy_no);
                    break;
                // The hdgs menus put the name under "gh_name" instead of "dk_name".
                case "hdgs":
                    if (!string.IsNullOrWhiteSpace(Name))
                        QueryDic.Add("gh_name", Name);
                    if (!string.IsNullOrWhiteSpace(Nsrdj_no))
                        QueryDic.Add("Nsrdj_no", Nsrdj_no);
                    if (!string.IsNullOrWhiteSpace(Lxr))
                        QueryDic.Add("lxr", Lxr);
                    if (!string.IsNullOrWhiteSpace(Spzt))
                        QueryDic.Add("ztgs", Spzt);
                    break;
                case "jdgs_hmd":
                    if (!string.IsNullOrWhiteSpace(Name))
                        QueryDic.Add("dk_name", Name);
                    if (!string.IsNullOrWhiteSpace(Nsrdj_no))
                        QueryDic.Add("Nsrdj_no", Nsrdj_no);
                    break;
                case "hdgs_hmd":
                    if (!string.IsNullOrWhiteSpace(Name))
                        QueryDic.Add("gh_name", Name);
                    if (!string.IsNullOrWhiteSpace(Nsrdj_no))
                        QueryDic.Add("Nsrdj_no", Nsrdj_no);
                    break;
            }

            if (QueryDic != null && QueryDic.Count > 0)
            {
                // Copying the keys first lets each value be reassigned without enumerating the
                // live key collection; for example "ab*c" becomes "ab%c".
                List<string> queryKey = new List<string>(QueryDic.Keys);//遍历Dictionary 将*替换为%
                for (int i = 0; i < queryKey.Count; i++)
                {
                    QueryDic[queryKey[i]] = QueryDic[queryKey[i]].Replace(ETRIMP_Common.Constant.StringConstant.StarSign, ETRIMP_Common.Constant.StringConstant.PercentageSign);
                }
            }
        }
        #endregion

        #region 查询
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<ParentClass> data = new ObservableCollection<ParentClass>();
            // The branch comes from the class name of AsEntity, not MenuTag; only jdgs also checks
            // MenuTag. An unmatched name returns an empty collection with displayCount left at 0.
            switch (AsEntity.GetType().Name)
            {
                case "jdgs":
                    if ("TSGS".Equals(MenuTag))
                    { 
                        // Under the TSGS menu, jdgs rows are read from the "tsgs" source and
                        // grouped by "group_by_column".
                        data = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ghs>("tsgs", condition, null, pageSize, currentPage, out displayCount, new string[] { "group_by_column" }));
                        break;
                    }
                    else
                    { 
                        // Otherwise the source is "ke_hu_" plus the type name, e.g. "ke_hu_jdgs",
                        // with the same grouping.
                        data = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ghs>("ke_hu_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, new string[] { "group_by_column" }));
                        break;
                    }                    
                case "hdgs":
                    // This case and the other null-grouping cases below pass null as the group-by
                    // columns.
                    data = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<hdgs>("ke_hu_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    break;
                case "jdgs_hmd":
                    data = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ghs_hmd>("ke_hu_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    break;
                case "hdgs_hmd":
                    data = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<hdgs_hmd>("ke_hu_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    break;
                case "gou_jdgs":
                    // gou_jdgs maps rows to gou_ghs and groups by "gou_group_by_column".
                    data = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gou_ghs>("ke_hu_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, new string[] { "gou_group_by_column" }));
                    break;
                case "gou_jdgs_hmd":
                    data = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gou_ghs_hmd>("ke_hu_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
                    break;
                case "wtdb_info":
                    // wtdb_info is the one case whose source name is fixed ("peo_menc") rather
                    // than built from the type name.
                    IList<wtdb_info> list = _bizLogic.QueryAndPagingGroupBy<wtdb_info>("peo_menc", condition, null, pageSize, currentPage, out displayCount, null);
                    // Every row goes through bind before the collection is built, so the returned
                    // rows have already been through bind.
                    list.ToList().ForEach(i => { bind(i); });
                    data = new ObservableCollection<ParentClass>(list);
                    break;
            }
            return data;
        }
        #endregion
    }
}
