/*
 * Copies a ghs item's id, area code, bljd and three flags into a GhsRecord and delegates to that
 * overload, so both record types share one update path.
 */
using Entities.WM.RiskControlEntities;

namespace DradaZo
{
    public partial class WZFBizLogic
    {
        /// <summary>
        /// 更新办理结点，供货商记录为 ghs（风控信息检测）：与 GhsRecord 的写法相同，取其编号、地区与三个标志
        /// </summary>
        public string GetUpdBljdSql(ghs item)
        {
            return GetUpdBljdSql(new GhsRecord
            {
                ghs_id = item.ghs_id,
                areacode = item.areacode,
                bljd = item.bljd,
                tmsba_flag = item.tmsba_flag,
                wtdb_flag = item.wtdb_flag,
                zfdb_flag = item.zfdb_flag
            });
        }
    }
}
