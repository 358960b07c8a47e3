/*
 * Holds four string values for an enterprise in private fields, each exposed through one public
 * property that reads and writes its field directly with no checks, so null or empty values are
 * stored and returned as given.
 */
namespace Entities.PlatFormEntities
{
    public partial class EnterpriceEntity
    {
        private string enterpriceName;
        private string creditCode;
        private string taxpayerIdentityNumber;
        private string customsCode;

        public string cpname
        {
            get
            {
                return this.enterpriceName;
            }
            set
            {
                this.enterpriceName = value;
            }
        }

        /// <summary>
        /// Backed by customsCode, the same field that the property's value goes into and comes
        /// from.
        /// </summary>
        public string cpcode
        {
            get
            {
                return this.customsCode;
            }
            set
            {
                this.customsCode = value;
            }
        }

        public string shxy_no
        {
            get
            {
                return this.creditCode;
            }
            set
            {
                this.creditCode = value;
            }
        }

        /// <summary>
        /// Backed by taxpayerIdentityNumber, with no format checks.
        /// </summary>
        public string nsrdj_no
        {
            get
            {
                return this.taxpayerIdentityNumber;
            }
            set
            {
                this.taxpayerIdentityNumber = value;
            }
        }
    }
}
