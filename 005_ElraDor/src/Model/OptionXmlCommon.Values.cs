using System.IO;
using System.Xml;

namespace ElraDor.Model
{
    /// <summary>
    /// Option values read and written by name, as the login and main window ask for them: single
    /// values are elements of the configuration file (read by element name), keyed flags are
    /// Key/KeyValue elements of the style file that CreateNode/UpdateNode keep.
    /// </summary>
    public partial class OptionXmlCommon
    {
        public string GetValue(string name)
        {
            return GetOptionValue(name);
        }

        public string GetOptionValue(string name)
        {
            return GetXmlValue("//" + name);
        }

        /// <summary>
        /// The taxpayer number the options hold (the node CommonBase.dgOptionFileNsrdjNo).
        /// </summary>
        public string GetNsrdjNo()
        {
            return GetDLClientNsrdj_no();
        }

        /// <summary>
        /// A keyed prompt shows until NextMonthShow stores "0" for it.
        /// </summary>
        public bool IsNextMonthShow(string nodeName, string keyName)
        {
            return ReadKeyValue(nodeName, keyName) != "0";
        }

        public void NextMonthShow(string nodeName, string keyName, string value)
        {
            WriteValue(nodeName, keyName, value);
        }

        public bool ReadBoolValue(string nodeName, string keyName)
        {
            bool.TryParse(ReadKeyValue(nodeName, keyName), out bool result);
            return result;
        }

        public void WriteValue(string nodeName, string keyName, string value)
        {
            CreateNode(nodeName, keyName, value);
            UpdateNode(nodeName, keyName, value);
        }

        private string ReadKeyValue(string nodeName, string keyName)
        {
            string path = _dataOperate.GetPath();
            if (!File.Exists(path))
            {
                return null;
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(path);
            XmlElement element = (XmlElement)xdoc.SelectSingleNode("//" + nodeName + "[@Key='" + keyName + "']");
            return element == null ? null : element.GetAttribute("KeyValue");
        }
    }
}
