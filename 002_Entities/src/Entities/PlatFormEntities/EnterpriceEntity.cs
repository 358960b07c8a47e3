/*
 * Holds an enterprise's name, code, credit code and taxpayer registration number as settable
 * strings, each property reading and writing its own backing field with no checks.
 */
namespace Entities.PlatFormEntities
{
    /// <summary>
    ///企业实体
    /// </summary>
    public class EnterpriceEntity
    {
        /// <summary>
        /// Only calls the object base constructor, so every field stays null until a caller assigns
        /// it.
        /// </summary>
        public EnterpriceEntity()
            : base()
        {
        }

        private string _cpname;
        /// <summary>
        ///企业名称
        /// </summary>
        public string cpname
        {
            get { return _cpname; }
            set
            {
                // Stores the value as given, including null, empty or untrimmed strings.
                _cpname = value;
            }
        }

        private string _cpcode;
        /// <summary>
        ///企业代码
        /// </summary>
        public string cpcode
        {
            get { return _cpcode; }
            set
            {
                _cpcode = value;
            }
        }

        /// <summary>
        /// This field backs the CreditCode property despite its different name.
        /// </summary>
        private string _shxy_no;
        /// <summary>
        ///统一社会信用代码
        /// </summary>
        public string CreditCode
        {
            get { return _shxy_no; }
            set
            {
                _shxy_no = value;
            }
        }

        /// <summary>
        /// This field backs the TaxRegistrationNo property.
        /// </summary>
        private string _nsrdj_no;
        /// <summary>
        ///纳税人登记号
        /// </summary>
        public string TaxRegistrationNo
        {
            get { return _nsrdj_no; }
            set
            {
                _nsrdj_no = value;
            }
        }
    }
}
