/*
 * Holds one trade-mode master record as a ParentClass subclass, with plain get/set properties over
 * private fields and no logic of its own.
 */
namespace Entities
{
    public class TradeMode : ParentClass
    {
        private string _tdcode_ID;
        /// <summary>
        /// tdcode_ID is the only member here tagged with the Property attribute and the "Key"
        /// argument; the other properties carry no attribute.
        /// </summary>
        [Property("Key")]
        public string tdcode_ID
        {
            get { return _tdcode_ID; }
            set { _tdcode_ID = value; }
        }
        private string _tdcode;
        public string tdcode
        {
            get { return _tdcode; }
            set { _tdcode = value; }
        }
        private string _tdname;
        public string tdname
        {
            get { return _tdname; }
            set { _tdname = value; }
        }
        private string _fullname;
        public string fullname
        {
            get { return _fullname; }
            set { _fullname = value; }
        }
        /// <summary>
        /// ts_flag is an int while jhd_flag is a bool, so they default to 0 and false respectively.
        /// </summary>
        private int _ts_flag;
        public int ts_flag
        {
            get { return _ts_flag; }
            set { _ts_flag = value; }
        }
        private bool _jhd_flag;
        public bool jhd_flag
        {
            get { return _jhd_flag; }
            set { _jhd_flag = value; }
        }
        private string _eportfullName;
        public string eportfullName
        {
            get { return _eportfullName; }
            set { _eportfullName = value; }
        }
    }
}
