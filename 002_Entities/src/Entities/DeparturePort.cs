/*
 * Holds one entry/exit port record as five independent string properties, each a plain get/set
 * over its own private field with no checks, so any value, including null, is stored and returned
 * as given.
 */
namespace Entities
{
    public class DeparturePort
    {
        private string _kacode_ID;
        private string _kacode;
        private string _kaname;
        private string _name;
        private string _code;
        /// <summary>
        /// 进出仓口ID
        /// </summary>
        public string kacode_ID
        {
            set { _kacode_ID = value; }
            get { return _kacode_ID; }
        }
        /// <summary>
        /// 进出仓口编号
        /// </summary>
        public string kacode
        {
            set { _kacode = value; }
            get { return _kacode; }
        }
        /// <summary>
        /// 进出仓口名称
        /// </summary>
        public string kaname
        {
            set { _kaname = value; }
            get { return _kaname; }
        }
        /// <summary>
        /// 进出仓口名称
        /// </summary>
        public string name
        {
            // Backed by _name, separate from _kaname, so setting name leaves kaname unchanged and
            // the reverse.
            set { _name = value; }
            get { return _name; }
        }
        /// <summary>
        /// 简码
        /// </summary>
        public string code
        {
            set { _code = value; }
            get { return _code; }
        }
    }
}
