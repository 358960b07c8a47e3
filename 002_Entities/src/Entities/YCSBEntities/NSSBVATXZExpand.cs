/*
 * Holds four strings, ATTACHMENT, FILENAME, TRAN_START_DATE and TRAN_END_DATE. Unlike its
 * neighbouring classes, it does not derive from Expand, so it carries only these four values.
 */
namespace Entities.YCSBEntities
{
    /// <summary>
    /// 增值税纳税申报下载Json对象
    /// </summary>
    
    public class NSSBVATXZExpand
    {
        /// <summary>
        /// Whatever text is assigned to ATTACHMENT is returned unchanged, with no decoding or
        /// length check.
        /// </summary>
        private string _attachment;

        private string _fileName;

        /// <summary>
        /// Both transfer dates are plain strings, with no parsing, format check or start-before-end
        /// check.
        /// </summary>
        private string _tranStartDate;

        private string _tranEndDate;

        public string ATTACHMENT
        {
            get
            {
                return _attachment;
            }
            set
            {
                _attachment = value;
            }
        }


        public string FILENAME
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        public string TRAN_START_DATE
        {
            get
            {
                return _tranStartDate;
            }
            set
            {
                _tranStartDate = value;
            }
        }


        public string TRAN_END_DATE
        {
            get
            {
                return _tranEndDate;
            }
            set
            {
                _tranEndDate = value;
            }
        }
    }
}
