/*
 * Holds one domestic source record as three string properties over private fields, with no
 * validation; unset values remain null.
 */
namespace Entities
{
    public class DomesticSources
    {
        private string _code;
        private string _name;
        private string _eportName;
        public string code { get => _code; set => _code = value; }
        public string name { get => _name; set => _name = value; }
        public string eportName { get => _eportName; set => _eportName = value; }
    }
}
