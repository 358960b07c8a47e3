using System.Collections.Generic;
using System.IO;
using System.Xml;
using ETRIMP_Common;

namespace ElraDor.Model
{
    /// <summary>
    /// The configuration file paths the pieces of OptionXmlCommon read and write.
    /// </summary>
    public partial class OptionXmlCommon
    {
        /// <summary>
        /// 选项配置文件（Option.xml，根节点 ETRIMP）
        /// </summary>
        public string GetServerXmlPath()
        {
            return GlobalSystemParam.OptionXmlFileName;
        }

        /// <summary>
        /// 配置文件（Config.xml，根节点 Info）
        /// </summary>
        public string GetConfigXmlPath()
        {
            return CommonFunctions.FilePathMapping("Config.xml");
        }

        /// <summary>
        /// 选项配置文件路径
        /// </summary>
        private string doc_path
        {
            get { return GetServerXmlPath(); }
        }

        /// <summary>
        /// 选项配置文件是否已存在
        /// </summary>
        private bool IsCreatedOptions(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// 保存汇率列表：币种列表文件 /Currencys 下各节点依次写入列表的各项
        /// </summary>
        public void SaveRateList(List<string> rateList)
        {
            string path = CommonFunctions.FilePathMapping(CommonBase.dgOptionFile);
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlNodeList nodes = doc.SelectSingleNode("/Currencys").ChildNodes;
            for (int i = 0; i < nodes.Count && i < rateList.Count; i++)
            {
                nodes[i].InnerText = rateList[i];
            }
            doc.Save(path);
        }

        /// <summary>
        /// 保存默认汇率（同 SaveRateList）
        /// </summary>
        public void SaveRateXml(List<string> defaultRates)
        {
            SaveRateList(defaultRates);
        }

        /// <summary>
        /// 将选项配置文件中该路径的节点值设为 value（节点不存在时抛出）
        /// </summary>
        public void SaveSpecificEleValueByNodePath(string nodePath, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(GetServerXmlPath());
            doc.SelectSingleNode(nodePath).InnerText = value;
            doc.Save(GetServerXmlPath());
        }

        /// <summary>
        /// 将选项配置文件中该名称的节点值设为 value; an unnamed node (a hidden name read as "") is not written, as in SetNodeValue
        /// </summary>
        public void SaveXml(string nodeName, string value)
        {
            if (string.IsNullOrEmpty(nodeName)) return;
            SaveSpecificEleValueByNodePath("//" + nodeName, value);
        }

        /// <summary>
        /// 关闭读取器并置空（释放文件，以便随后写回）
        /// </summary>
        private static void MyReader(ref XmlReader reader)
        {
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }
    }

    /// <summary>
    /// 币种列表文件（根节点 Currencys，随程序发布）的名称与节点
    /// </summary>
    public static class CommonBase
    {
        /// <summary>
        /// 设置文件名（程序目录下）
        /// </summary>
        public const string dgOptionFile = "dgOption.xml";

        /// <summary>
        /// 纳税人识别号节点（根节点 Currencys 的属性，其子节点是 GetAllCurrencyList 读的币种）
        /// </summary>
        public const string dgOptionFileNsrdjNo = "Currencys/@NsrdjNo";

        /// <summary>
        /// 异常日志的标记
        /// </summary>
        public const string AppLogFile = "AppLog";
    }

    /// <summary>
    /// 公共数据：动态菜单的 XML 文本
    /// </summary>
    public static class PubModel
    {
        /// <summary>
        /// 动态菜单 XML 文本（根节点 Root），由程序启动时设置
        /// </summary>
        public static string Xmlpath { get; set; }
    }

    internal static class OptionStringExtensions
    {
        /// <summary>
        /// "true"（不区分大小写）或 "1" 为 true，其余为 false
        /// </summary>
        public static bool ToBool(this string value)
        {
            return value != null && (value.Trim() == "1" || value.Trim().Equals("true", System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// "True"/"False"（不区分大小写）；其他文本抛出 FormatException（Convert.ToBoolean）
        /// </summary>
        public static bool ConvertToBoolean(this string value)
        {
            return System.Convert.ToBoolean(value);
        }

        /// <summary>
        /// "True"/"False"（不区分大小写）；其他文本为 false（bool.TryParse）
        /// </summary>
        public static bool ToBoolTryParse(this string value)
        {
            bool result;
            bool.TryParse(value, out result);
            return result;
        }
    }
}
