/*
 * Holds one notice as five string properties for id, title, text, read state and date, each a
 * direct get and set over a private field with no validation or conversion.
 */
namespace Entities.PlatFormEntities
{
    public class NoticeEntity
    {
        private string noticeId, noticetitle, notictext;
        private string isread,noticedate;
        /// <summary>
        /// Starts every field as an empty string, so a new notice reads "" rather than null from
        /// each property until a caller assigns something else, null included.
        /// </summary>
        public NoticeEntity()
        {
            noticeId = "";
            noticetitle = "";
            notictext = "";
            isread = "";
            noticedate = "";
        }
        public string NoticeId
        {
            get { return noticeId; }
            set { noticeId = value; }
        }
        public string NoticeTitle
        {
            get { return noticetitle; }
            set { noticetitle = value; }
        }
        public string NoticeText
        {
            get { return notictext; }
            set { notictext = value; }
        }
        public string IsRead
        {
            get { return isread; }
            set { isread = value; }
        }
        public string NoticeDate
        {
            get { return noticedate; }
            set { noticedate = value; }
        }
    }
}
