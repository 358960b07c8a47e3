namespace EvmeBex
{
    /// <summary>
    /// Single option values stored as GlobalData/&lt;name&gt; elements of option.xml: read by
    /// element name, written in place (the element is created under GlobalData when missing).
    /// </summary>
    public partial class OptionXMLManager
    {
        public string GetValue(string name)
        {
            return FindNodeInnerText(name);
        }

        public string GetOptionValue(string name)
        {
            return FindNodeInnerText(name);
        }

        public bool SetOptionValue(string name, string value)
        {
            return SaveXmlElementValue("GlobalData/" + name, value);
        }

        public bool WriteOptionValue(string name, string value)
        {
            return SetOptionValue(name, value);
        }

        public bool Add(string name, string value)
        {
            return SetOptionValue(name, value);
        }

        public string XmlGetValue(string name)
        {
            return FindNodeInnerText(name);
        }

        public bool XmlSetValue(string name, string value)
        {
            return SetOptionValue(name, value);
        }

        public bool XmlUpdateValue(string name, string value)
        {
            return SetOptionValue(name, value);
        }

        public bool SetValue(string name, string value)
        {
            return SetOptionValue(name, value);
        }
    }
}
