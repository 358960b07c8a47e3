namespace Entities.YCSBEntities
{
    /// <summary>
    /// 风控接口
    /// </summary>
    public class RiskControlWebEntity
    {
        /// <summary>
        /// Lighter request than RiskControlWebInterfaceEntity, carrying only method, business type
        /// and param, with no token or table.
        /// </summary>
        public string method { get; set; }
        /// <summary>
        /// 业务类型
        /// </summary>
        public string ywlx { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public string param { get; set; }
        public RiskControlWebEntity ()
        {

        }
    }
}
