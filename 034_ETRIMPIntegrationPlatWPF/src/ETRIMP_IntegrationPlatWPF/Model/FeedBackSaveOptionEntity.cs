using System.Collections.Generic;
namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 功能：外部数据下载界面反馈保存选项实体
    /// </summary>
    public class FeedBackSaveOptionEntity
    {
        /// <summary>
        /// Selected items, each wrapped as an IdEntity; may be null until assigned.
        /// </summary>
        public List<IdEntity> chooses { get; set; }

        /// <summary>
        /// 联络人电话
        /// </summary>
        public string ContactNum { get; set; }
        /// <summary>
        /// 联络方式
        /// </summary>
        public string ContactWay { get; set; }
        /// <summary>
        /// 申报单位代码
        /// </summary>
        public string Cpcode { get; set; }
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string NsrdjNo { get; set; }
        /// <summary>
        /// 社会统一信用代码
        /// </summary>
        public string ShxyNo { get; set; }
        public string TypeId { get; set; }
    }
    public class IdEntity
    {
        public int id { get; set; }
        /// <summary>
        /// There is no parameterless constructor, so every IdEntity gets its id when it is created.
        /// </summary>
        public IdEntity(int id)
        { this.id = id; }
    }
}
