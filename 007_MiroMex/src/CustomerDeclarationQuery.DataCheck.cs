using System.Collections.Generic;

namespace MiroMex
{
    /// <summary>
    /// Queries of 006's data check (declared nowhere), written after the class's own
    /// (SelectCkbgdDataNotFop, QueryData).
    /// </summary>
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// 清单明细：the export declaration lines of the given customs numbers; bgdnos is the quoted,
        /// escaped list the caller formats (',' separated).
        /// </summary>
        public IList<T> SelectCkbgdListAll<T>(string bgdnos)
        {
            return dataOperate.QueryData<T>("select * from t_ckbgd_info where bgd_no in (" + bgdnos + ")");
        }
    }
}
