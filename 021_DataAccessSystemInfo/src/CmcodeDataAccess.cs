/*
 * Thin wrapper over DataOperate: one method fetches a page of grouped rows of the caller's generic
 * type from a named table, and the other counts the rows matching a condition.
 */
using EvmeBex;
using System.Collections.Generic;
using Entities.PlatFormEntities;

namespace DataAccess_SystemInfo
{
    public class CmcodeDataAccess
    {

        /// <summary>
        /// 分页查询商品项
        /// </summary>
        public IList<CommodityCode> GetDataOnConditionGroupby<CommodityCode>(string tabName, string Condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {

            // The order array goes before the paging arguments here, unlike in this method's own
            // signature; recordOut is filled by the call.
            var list = new DataOperate().QueryAndPagingGroupBy<CommodityCode>(tabName, Condition, groupby,orderby, pageSize, currentIndex, out recordOut);
            return list;
        }


        public int QueryCnt(string tabName, string Condition)
        {
            var res = new DataOperate().GetDataAmount(tabName, Condition);
            return res;
        }

    }

}
