namespace Entities
{
    /// <summary>
    /// 税盾公共字段，请求实体类
    /// </summary>
   public class SDWebInterfaceEntity
    {

        /// <summary>
        /// 业务类型
        /// </summary>
        public string ywlx { get; set; }

        /// <summary>
        /// 调用方法
        /// </summary>
        public string method { get; set; }

        /// <summary>
        /// Json格式的入参key=value格式；key...
        /// </summary>
        public string param { get; set; }
        /// <summary>
        /// 授权key
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// The explicit public parameterless constructor keeps default construction available, for
        /// serializers and object initializers, even if other constructors are added later.
        /// </summary>
        public SDWebInterfaceEntity()
        {
        }
    }
}
