namespace Entities
{
    /// <summary>
    /// 税盾公共字段，返回实体类
    /// </summary>
   public class SDWebInterfaceReturnEntity
    {
        /// <summary>
        ///  
        ///       0 ：成功
        ///       1 ：对入参进行操作，可能原因是入参错误，该方法没有授权等
        ///       2 ：该服务器出问题，必须寻求技术支持
        ///       3 ：未连接税盾服务器
        ///       4 :  发票认证时用到接口返回码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 解释差错原因
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 返回的数据，JSon格式；key=value格式；key=value
        /// </summary>
        public string Body { get; set; }

       /// <summary>
       /// Keeping a public parameterless constructor lets a reply be created empty and then filled
       /// from the service response.
       /// </summary>
       public SDWebInterfaceReturnEntity()
       {
       }
    }
}
