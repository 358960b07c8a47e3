/*
 * Holds ZSSB_TYPE, two paging values and a mail-date range as strings over the Expand base, each
 * property backed by one private field.
 */
namespace Entities.YCSBEntities
{
    public class ZSSBQueryExpand : Expand
    {
        #region Model
        private string _zssb_type;
        private string _page_per_num;
        private string _page_next_num;
        private string _start_maildate;
        private string _end_maildate;
        public string ZSSB_TYPE
        {
            set { _zssb_type = value; }
            get { return _zssb_type; }
        }
        /// <summary>
        /// Paging values stay as text, so any numeric use needs parsing by the reader.
        /// </summary>
        public string PAGE_PER_NUM
        {
            set { _page_per_num = value; }
            get { return _page_per_num; }
        }
        public string PAGE_NEXT_NUM
        {
            set { _page_next_num = value; }
            get { return _page_next_num; }
        }
        /// <summary>
        /// Nothing here orders START_MAILDATE before END_MAILDATE or requires either to be set.
        /// </summary>
        public string START_MAILDATE
        {
            set { _start_maildate = value; }
            get { return _start_maildate; }
        }
        public string END_MAILDATE
        {
            set { _end_maildate = value; }
            get { return _end_maildate; }
        }


        #endregion Model
    }
}
