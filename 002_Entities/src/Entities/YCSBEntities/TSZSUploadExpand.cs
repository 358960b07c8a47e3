/*
 * Adds two strings to TSYSUploadExpand, so an instance also carries every inherited property and
 * fits wherever TSYSUploadExpand is expected.
 */
namespace Entities.YCSBEntities
{
    public class TSZSUploadExpand:TSYSUploadExpand
    {        
        /// <summary>
        /// 上报方式
        /// </summary>
        public string SB_MODE { get; set;}
        /// <summary>
        /// 社保表格编号
        /// </summary>
        public string YS_SB_ID { get; set; }

        public TSZSUploadExpand()
            : base()
        { }
    }
}
