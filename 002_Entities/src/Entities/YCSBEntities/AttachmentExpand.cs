
/*
 * Carries an attachment, a file name and a selected start and end time as four strings. Each one
 * sits in a private backing field with no checks or change notification.
 */
namespace Entities.YCSBEntities
{
    public class AttachmentExpand
    {
        /// <summary>
        /// 附件
        /// </summary>
        private string _ATTACHMENT;
        /// <summary>
        /// 文件名字
        /// </summary>
        private string _FILENAME;
        /// <summary>
        /// 选择开始时间
        /// </summary>
        private string _TRAN_START_DATE;
        /// <summary>
        /// 选择结束时间
        /// </summary>
        private string _TRAN_END_DATE;        

        #region 模型属性
        /// <summary>
        /// 附件
        /// </summary>
        public string ATTACHMENT
        {
            get { return _ATTACHMENT; }
            set { _ATTACHMENT = value; }
        }
        /// <summary>
        /// 文件名字
        /// </summary>
        public string FILENAME
        {
            get { return _FILENAME; }
            set { _FILENAME = value; }
        }
        /// <summary>
        /// 选择开始时间
        /// </summary>
        public string TRAN_START_DATE
        {
            // The start time is kept as text, so nothing here parses it or checks that it comes
            // before the end time.
            get { return _TRAN_START_DATE; }
            set { _TRAN_START_DATE = value; }
        }
        /// <summary>
        /// 选择结束时间
        /// </summary>
        public string TRAN_END_DATE
        {
            get { return _TRAN_END_DATE; }
            // As with the start time, any string, empty or null, is stored unchanged.
            set { _TRAN_END_DATE = value; }
        }

        #endregion
    }
}
