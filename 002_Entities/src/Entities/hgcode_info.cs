/*
 * Holds one record of code, name, flag, and add/update user and time values as a ParentClass
 * subclass, with plain get/set properties over private fields and no logic.
 */
namespace Entities
{
    public class hgcode_info : ParentClass
    {
        private string _hgcode_ID;
        /// <summary>
        /// hgcode_ID is the only member here tagged with the Property attribute and the "Key"
        /// argument.
        /// </summary>
        [Property("Key")]
        public string hgcode_ID
        {
            get { return _hgcode_ID; }
            set { _hgcode_ID = value; }
        }
        private string _hgcode;
        public string hgcode
        {
            get { return _hgcode; }
            set { _hgcode = value; }
        }
        private string _hgname;
        public string hgname
        {
            get { return _hgname; }
            set { _hgname = value; }
        }
        /// <summary>
        /// hgDm is stored separately from hgcode, and nothing links or checks the two.
        /// </summary>
        private string _hgDm;
        public string hgDm
        {
            get { return _hgDm; }
            set { _hgDm = value; }
        }
        private string _flag;
        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
        private string _AddUserID;
        public string AddUserID
        {
            get { return _AddUserID; }
            set { _AddUserID = value; }
        }
        /// <summary>
        /// AddTime and UpdateTime are strings, not DateTime, so any text is accepted and no parsing
        /// or ordering check happens here.
        /// </summary>
        private string _AddTime;
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }
        private string _UpdateUserID;
        public string UpdateUserID
        {
            get { return _UpdateUserID; }
            set { _UpdateUserID = value; }
        }
        private string _UpdateTime;
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }
    }
}
