/*
 * Represents one notice as five text properties, from id to date, with no logic beyond storing
 * each value.
 */
namespace Entities.PlatFormEntities
{
    /// <summary>
    /// One notice shown to the user.
    /// </summary>
    public class NoticeEntity
    {
        private string noticeId;

        public string NoticeId
        {
            get { return noticeId; }
            set { noticeId = value; }
        }
        private string noticeTitle;

        public string NoticeTitle
        {
            get { return noticeTitle; }
            set { noticeTitle = value; }
        }
        private string noticeText;

        public string NoticeText
        {
            get { return noticeText; }
            set { noticeText = value; }
        }
        /// <summary>
        /// Read state is text, not a bool, so callers must agree on its values.
        /// </summary>
        private string isRead;

        public string IsRead
        {
            get { return isRead; }
            set { isRead = value; }
        }
        /// <summary>
        /// The date is not parsed here; any ordering by time needs the caller to convert it first.
        /// </summary>
        private string noticeDate;

        public string NoticeDate
        {
            get { return noticeDate; }
            set { noticeDate = value; }
        }
    }
}
