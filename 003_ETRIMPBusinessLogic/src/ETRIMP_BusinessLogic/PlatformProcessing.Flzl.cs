// PlatformProcessing.QuryFlzlData, which 005's AttachedInformationViewModel calls, stands nowhere in the repository:
// written from that caller over flzl_info.
using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// 附列资料 of a declaration: the records of the 受理资料 code and the declaration (period, batch, id; empty arguments
        /// match any). The view's mode (index) selects nothing more here.
        /// </summary>
        public List<flzl_info> QuryFlzlData(int index, string slzlCode, string sb_ym, string sb_pc, string sb_id)
        {
            List<Tuple<string, QueryCondition, object>> condition = new List<Tuple<string, QueryCondition, object>>();
            if (!string.IsNullOrEmpty(slzlCode)) condition.Add(Tuple.Create("slzl_code", QueryCondition.等于, (object)slzlCode));
            if (!string.IsNullOrEmpty(sb_ym)) condition.Add(Tuple.Create("sb_ym", QueryCondition.等于, (object)sb_ym));
            if (!string.IsNullOrEmpty(sb_pc)) condition.Add(Tuple.Create("sb_pc", QueryCondition.等于, (object)sb_pc));
            if (!string.IsNullOrEmpty(sb_id)) condition.Add(Tuple.Create("sb_id", QueryCondition.等于, (object)sb_id));
            return new DataOperate().Query<flzl_info>("flzl_info", condition.ToArray()).ToList();
        }
    }
}
