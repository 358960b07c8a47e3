/*
 * Updates the records named by CustomsDeclaration.JKTS, matching each one on DitID equal to its
 * BGD_ID and BGD_HBZT values joined as text. Each overload returns what dataOperate.Update
 * returns, and the batch overload adds these results together across all records.
 */
using System;
using System.Collections.Generic;
using EvmeBex;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {
        /// <summary>
        /// 修改报关单表体对应金额
        /// </summary>
        public int UpdateJKTS(Dictionary<string, Dictionary<string, object>> dicBgdSQL)
        {
            int result = 0;
            var sqlWhere = new List<Tuple<string, QueryCondition, object>>();
            // Only the inner dictionaries are used; the outer keys play no part in the update.
            foreach (Dictionary<string, object> values in dicBgdSQL.Values)
            {
                // The condition list is reused, so it is cleared on each pass; otherwise earlier
                // records' conditions would pile up.
                sqlWhere.Clear();
                // Both keys must be present, or indexing throws; for example, BGD_ID "123" and
                // BGD_HBZT "1" match DitID "1231".
                sqlWhere.Add(new Tuple<string, QueryCondition, object>(GetName(() => DataTableEditInfo.DitID), QueryCondition.等于, values["BGD_ID"].ToString() + values["BGD_HBZT"].ToString()));
                result += dataOperate.Update(GetName(() => CustomsDeclaration.JKTS), values, sqlWhere.ToArray());
            }
            return result;
        }
        public int UpdateJKTS(Dictionary<string, object> dicBgdSQL)
        {
            var sqlWhere = new List<Tuple<string, QueryCondition, object>>();
            sqlWhere.Add(new Tuple<string, QueryCondition, object>(GetName(() => DataTableEditInfo.DitID), QueryCondition.等于, dicBgdSQL["BGD_ID"].ToString() + dicBgdSQL["BGD_HBZT"].ToString()));
            return dataOperate.Update(GetName(() => CustomsDeclaration.JKTS), dicBgdSQL, sqlWhere.ToArray());
        }
    }
}
