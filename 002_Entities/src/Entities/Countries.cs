/*
 * Holds one country record in six string properties, each reading and writing its own private
 * field with no checks or defaults.
 */
namespace Entities
{
    public class Countries
    {
        private string _gbcodeId;
        private string _gbcode;
        private string _name;
        private string _ename;
        private string _flag;
        private string _eportName;
        /// <summary>
        /// Unset fields stay null, since no constructor assigns them.
        /// </summary>
        public string gbcode_ID { get => _gbcodeId; set => _gbcodeId = value; }
        public string gbcode { get => _gbcode; set => _gbcode = value; }
        public string name { get => _name; set => _name = value; }
        public string ename { get => _ename; set => _ename = value; }
        public string flag { get => _flag; set => _flag = value; }
        public string eportName { get => _eportName; set => _eportName = value; }
    }
}
