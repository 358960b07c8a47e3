/*
 * Bundles string properties for an upload on top of Expand; it adds no behaviour, and the
 * constructor only runs the base constructor.
 */
namespace Entities.YCSBEntities
{
    public class TSYSUploadExpand : Expand
    {
        /// <summary>
        /// 社保月度
        /// </summary>
        public string SB_YM { get; set; }
        /// <summary>
        /// 社保批次
        /// </summary>
        public string SB_PC { get; set; }
        /// <summary>
        /// 附件
        /// </summary>
        public string ATTA { get; set; }

        public TSYSUploadExpand()
            : base()
        { }
        /// <summary>
        /// These four Di properties have no initializer, so each stays null until a caller assigns
        /// it.
        /// </summary>
        public string DiBusinessId { get; set; }
        public string DiDocumentType { get; set; }
        public string DiFileContent { get; set; }
        public string DiProcessType { get; set; }
    }
}
