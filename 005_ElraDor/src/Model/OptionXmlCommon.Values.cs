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
        public string GetOptionValue(string name)
        {
            return GetXmlValue("//" + name);
        }

        /// <summary>
        /// Content of the element at a dotted path of the configuration file ("DecSystem.Content.StartTime"
        /// is DecSystem/Content/StartTime); defaultValue when it is absent or empty.
        /// </summary>
        public string GetNodeContent(string path, string defaultValue)
        {
            string value = GetXmlValue("//" + path.Replace('.', '/'));
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>The element at the dotted path is absent or empty.</summary>
        public bool IsNullOrEmpty(string path)
        {
            return string.IsNullOrEmpty(GetNodeContent(path, string.Empty));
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

        /// <summary>
        /// Value of the element nodeName under the element parentNode of the configuration file
        /// (null when either is unnamed or absent).
        /// </summary>
        public string GetNodeValue(string parentNode, string nodeName)
        {
            if (string.IsNullOrEmpty(parentNode) || string.IsNullOrEmpty(nodeName))
            {
                return null;
            }
            return GetXmlValue("//" + parentNode + "/" + nodeName);
        }

        #region default configuration file, built in memory and saved once

        private XmlDocument _newDocument;

        public void CreateXmlDocument()
        {
            _newDocument = new XmlDocument();
        }

        public void AddDeclaration()
        {
            _newDocument.AppendChild(_newDocument.CreateXmlDeclaration("1.0", "utf-8", null));
        }

        public void AddRootNode()
        {
            _newDocument.AppendChild(_newDocument.CreateElement("GlobalData"));
        }

        /// <summary>
        /// Element nodeName with the value under parentNode (the root when unnamed); an unnamed
        /// element is not written.
        /// </summary>
        public void SetNodeValue(string parentNode, string nodeName, string value)
        {
            if (string.IsNullOrEmpty(nodeName))
            {
                return;
            }
            XmlNode parent = string.IsNullOrEmpty(parentNode) ? _newDocument.DocumentElement : _newDocument.DocumentElement.SelectSingleNode("//" + parentNode);
            if (parent == null)
            {
                parent = _newDocument.DocumentElement.AppendChild(_newDocument.CreateElement(parentNode));
            }
            XmlElement element = _newDocument.CreateElement(nodeName);
            element.InnerText = value;
            parent.AppendChild(element);
        }

        public void SetAttribute(string name, string value)
        {
            if (!string.IsNullOrEmpty(name))
            {
                _newDocument.DocumentElement.SetAttribute(name, value);
            }
        }

        public void AddGroupNodes()
        {
            _newDocument.DocumentElement.AppendChild(_newDocument.CreateElement("Group"));
        }

        public void AddDataNodes()
        {
            _newDocument.DocumentElement.AppendChild(_newDocument.CreateElement("Data"));
        }

        public void AddPathNodes()
        {
            _newDocument.DocumentElement.AppendChild(_newDocument.CreateElement("Path"));
        }

        /// <summary>
        /// Writes the built file only where no configuration file is yet: a default never replaces settings.
        /// </summary>
        public void Save()
        {
            string path = GetConfigXmlPath();
            if (!File.Exists(path))
            {
                _newDocument.Save(path);
            }
        }

        #endregion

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
