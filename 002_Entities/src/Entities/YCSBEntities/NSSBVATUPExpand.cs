/*
 * Extends Expand with three strings, UUID, S_SBYM and E_SBYM, each mapped one-to-one onto its own
 * private field.
 */
namespace Entities.YCSBEntities
{
    /// <summary>
    /// 增值税上传JSON对象
    /// </summary>
    
    public class NSSBVATUPExpand : Expand
    {
        /// <summary>
        /// The private field names do not follow the property names: UUID uses _uploadPrimary,
        /// S_SBYM uses _uploadSecondary and E_SBYM uses _uploadTertiary.
        /// </summary>
        private string _uploadPrimary;

        private string _uploadSecondary;

        private string _uploadTertiary;

        /// <summary>
        /// 纳税识别号
        /// </summary>
        public string UUID
        {
            get
            {
                return _uploadPrimary;
            }
            set
            {
                _uploadPrimary = value;
            }
        }

        /// <summary>
        /// 税款所属期起
        /// </summary>
        public string S_SBYM
        {
            get
            {
                return _uploadSecondary;
            }
            set
            {
                _uploadSecondary = value;
            }
        }

        /// <summary>
        /// 税款所属期止
        /// </summary>
        public string E_SBYM
        {
            // E_SBYM is not compared with S_SBYM, so both strings are kept exactly as assigned,
            // whatever their order.
            get
            {
                return _uploadTertiary;
            }
            set
            {
                _uploadTertiary = value;
            }
        }
    }
}
