/*
 * Holds three strings, taxNo, area and password, each a plain get/set over a private field, with
 * nothing checked or transformed.
 */
namespace Entities.YCSBEntities
{
    public class SKPInfo
    {
        private string _taxNo;

        private string _area;

        /// <summary>
        /// password is stored as an ordinary string, and the getter returns it exactly as set. No
        /// masking or hashing happens in this class.
        /// </summary>
        private string _password;

        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string taxNo
        {
            get
            {
                return _taxNo;
            }
            set
            {
                _taxNo = value;
            }
        }

        /// <summary>
        /// 区域分域代码
        /// </summary>
        public string area
        {
            get
            {
                return _area;
            }
            set
            {
                _area = value;
            }
        }


        /// <summary>
        /// 税控盘口令
        /// </summary>
        public string password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }
    }
}
