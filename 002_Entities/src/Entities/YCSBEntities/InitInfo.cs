/*
 * Carries five string settings, taxNo, authTaxNo, encKey, accToken and appKey, each a plain
 * get/set over its own private field.
 */
namespace Entities.YCSBEntities
{
    public class InitInfo
    {
       
        private string _taxNo;

        private string _authTaxNo;

        /// <summary>
        /// encKey, accToken and appKey are held as ordinary strings and returned unchanged. Nothing
        /// here checks, formats or expires them.
        /// </summary>
        private string _encKey;

        private string _accToken;

        private string _appKey;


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
        /// authTaxNo is kept apart from taxNo. The class never compares the two or copies one into
        /// the other.
        /// </summary>
        public string authTaxNo
        {
            get
            {
                return _authTaxNo;
            }
            set
            {
                _authTaxNo = value;
            }
        }

        public string encKey
        {
            get
            {
                return _encKey;
            }
            set
            {
                _encKey = value;
            }
        }

        public string accToken
        {
            get
            {
                return _accToken;
            }
            set
            {
                _accToken = value;
            }
        }

        public string appKey
        {
            get
            {
                return _appKey;
            }
            set
            {
                _appKey = value;
            }
        }
    }
}
