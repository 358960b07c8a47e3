// Written for the build: the doubtful-point feedback rows that 034's audit-feedback page (AuditingFeedbackViewModel.QueryAndModify
// QueryDataByMethod) hands to the doubt-handling window; no file holds this overload.
using System.Collections.Generic;
using System.Linq;
using DetailEntities.SC;

namespace ETRIMP_BusinessLogic
{
    public static partial class SimplifyMergeTax
    {
        /// <summary>the audit feedback rows that carry a doubtful-point code (ydcode)</summary>
        public static List<shyd_fk> FeedBackYwlxYY()
        {
            return dataOperate.QueryData<shyd_fk>("select * from shyd_fk where ydcode is not null and ydcode <> ''").ToList();
        }
    }
}
