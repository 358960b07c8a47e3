// Members of DeclarationProgressBizLogic that 014's doubtful-point screen (DoubtfulPointInfoViewModel,
// field progressBizLogic: report printing and the after-query count) calls but that stand nowhere in the
// repository, written from those calls. Tables/columns from shyd_fk, xxqr_jcfk and ycsblshInfo.
using System;
using System.Collections.Generic;
using EvmeBex;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>打印失败时返回的信息 (Print hands it back instead of the report path)</summary>
        public string queryErrorMsg = string.Empty;

        /// <summary>报关单号 of the doubtful-point records (shyd_fk) for the report's BGDNO, "" when none.</summary>
        public string GetBgdno()
        {
            object value = dataOperate.QueryValue("select 报关单号 from shyd_fk where 报关单号 is not null and 报关单号 <> ''");
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        /// <summary>信息标签确认 (xxqr_jcfk) has records: the report then prints the 情况说明 text.</summary>
        public bool IsCodeinput()
        {
            IList<DetailEntities.SC.xxbq_fk> list = GetXxbqFkInfo();
            return list != null && list.Count > 0;
        }

        /// <summary>查询后: the number of handled doubtful points goes to bktgYdCount of the declaration (ycsblshInfo.ycsblsh_ID).</summary>
        public void QueryAfter(string count, string ycsblshId)
        {
            var data = new Dictionary<string, object> { { "bktgYdCount", count } };
            dataOperate.Update("ycsblshInfo", data, new Tuple<string, QueryCondition, object>("ycsblsh_ID", QueryCondition.等于, ycsblshId ?? string.Empty));
        }
    }
}
