// SelRCBackSorting is named by FeedBackClassLibrary.Pragma_cache_size (获得分表名) but stands nowhere in the
// repository; written from that caller: the feedback tables may be split over schemas sharding_01,
// sharding_02 ... of the cb_commondb database, and the caller prefixes the highest one.
using System;
using System.Data;
using EvmeBex;

namespace OnlineDeclarationAppAppBizLogic
{
    internal static class SelRCBackSorting
    {
        /// <summary>
        /// The highest N among the cb_commondb schemas named sharding_0N; 0 when there is none or the
        /// database (SQLite, MySQL) has no such schemas.
        /// </summary>
        internal static int selIndexOfMax()
        {
            DataOperate dataOperate = new DataOperate();
            if (dataOperate.DataBaseType != DataOperate.DataBaseTypeEnum.SqlServer)
            {
                return 0;
            }
            int max = 0;
            DataSet ds = dataOperate.Query("select name from cb_commondb.sys.schemas where name like 'sharding[_]0%'");
            if (ds == null || ds.Tables.Count == 0)
            {
                return 0;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int n;
                if (int.TryParse(dr["name"].ToString().Substring("sharding_0".Length), out n) && n > max)
                {
                    max = n;
                }
            }
            return max;
        }
    }
}
