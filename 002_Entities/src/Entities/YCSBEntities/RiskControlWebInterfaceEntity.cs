/*
 * Request data for the risk-control interface: string fields and a TABLE list of RiskInfoQuery
 * rows, all publicly settable.
 */
using System.Collections.Generic;

namespace Entities.YCSBEntities
{
    /// <summary>
    /// 风控接口 请求数据实体
    /// </summary>
    public class RiskControlWebInterfaceEntity
    {
        public string method { get; set; }
        public string token { get; set; }
        public List<RiskInfoQuery> TABLE { get; set; }
    /// <summary>
    /// 业务类型 
    /// </summary>
        public string ywlx { get; set; }
        public string param { get; set; }
        /// <summary>
        /// Sets nothing, so TABLE stays null until a caller assigns a list.
        /// </summary>
        public RiskControlWebInterfaceEntity ()
        {

        }
    }
}
