/*
 * Holds one code-table record as plain string properties, each reading and writing its own private
 * field with no validation, conversion or change notification. CodeId carries the Property("Key")
 * attribute.
 */
namespace Entities.CodeTable
{
    public class GhqyCode:ParentClass
    {
        private string codeId;

        /// <summary>
        /// The Property("Key") attribute marks CodeId as the key member. The setter still accepts
        /// null, empty or duplicate values.
        /// </summary>
        [Property("Key")]
        public string CodeId
        {
            get { return codeId; }
            set { codeId = value; }
        }

        private string taxpayerNumber;

        public string TaxpayerNumber
        {
            get { return taxpayerNumber; }
            set { taxpayerNumber = value; }
        }

        private string productName;

        public string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }

        private string codeType;

        public string CodeType
        {
            get { return codeType; }
            set { codeType = value; }
        }

        private string isLocal;

        /// <summary>
        /// The public name islocal differs in case from its field isLocal, so code that matches
        /// members by name will see islocal.
        /// </summary>
        public string islocal
        {
            get { return isLocal; }
            set { isLocal = value; }
        }

        private string addUserId;

        public string AddUserID
        {
            get { return addUserId; }
            set { addUserId = value; }
        }

        /// <summary>
        /// AddTime and UpdateTime are strings, so whatever text is assigned is stored as is, with
        /// no parsing or date-format check.
        /// </summary>
        private string addTime;

        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; }
        }

        private string updateUserId;

        public string UpdateUserID
        {
            get { return updateUserId; }
            set { updateUserId = value; }
        }

        private string updateTime;

        public string UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }

    }
}
