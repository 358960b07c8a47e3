using Entities.YCSBEntities;

namespace Entities.YCSBEntities
{
/// <summary>
/// 查询条件扩展
/// </summary>
public class QueryExpand : Expand
    {
/// <summary>
/// 申报ID
/// </summary>
        public string SB_ID { get; set; }
    }
}
