using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace ElraDor.Model
{
    /// <summary>
    /// 操作Xml公共方法: an option model kept in its own file beside the program (CreatXmlFullPath, CreatModel).
    /// </summary>
    public partial class OptionXmlCommon
    {
        private string _modelXmlPath;

        /// <summary>
        /// The option file of that name in the program's folder.
        /// </summary>
        public static OptionXmlCommon CreatXmlFullPath(string fileName)
        {
            return new OptionXmlCommon { _modelXmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName) };
        }

        /// <summary>
        /// The model read from the file: each element under the root sets the writable property of its name.
        /// A missing file gives the model with its defaults.
        /// </summary>
        public T CreatModel<T>() where T : new()
        {
            T model = new T();
            if (string.IsNullOrEmpty(_modelXmlPath) || !File.Exists(_modelXmlPath))
                return model;
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(_modelXmlPath);
            foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
            {
                PropertyInfo property = typeof(T).GetProperty(node.Name);
                if (property == null || !property.CanWrite)
                    continue;
                Type type = property.PropertyType;
                object value = type.IsEnum ? Enum.Parse(type, node.InnerText) : Convert.ChangeType(node.InnerText, type);
                property.SetValue(model, value, null);
            }
            return model;
        }
    }
}
