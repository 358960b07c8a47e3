/*
 * Defines an attribute carrying one string, set by its constructor, as Property("Key") marks a
 * record's key member.
 */
namespace Entities
{
    /// <summary>
    /// Property 属性
    /// </summary>
    public class Property : System.Attribute
    {
        private string _value = null;

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public Property(string Value)
        {
            this.Value = Value;
        }
    }
}
