/*
 * Reads option settings from the XML text held in PubModel.Xmlpath. Each public read method
 * reparses that text into the shared xmlDoc field and finds the named child of the root element.
 * It then returns either the names of that child's sub-elements or one reportfind per sub-element,
 * built from its attributes. Because every call reloads the document, results never depend on
 * earlier calls.
 */
using System.Collections.Generic;
using EvmeBex;
using System.Xml;

namespace ElraDor.Model
{
    /// <summary>
    /// Xml参数设置的通用方法
    /// </summary>
    public partial class OptionXmlCommon
    {
        //创建一个Xml文档
        XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
        /// <summary>
        /// 当前使用的Xml文档的名字
        /// </summary>
        private string _xmlDocName = "FJ_YCSB.xml.config";

        #region 公共方法=================================================================

        /// <summary>
        /// 获取某个元素下面的子元素列表
        /// </summary>
        /// <param name="nodeElementName">元素名</param>
        /// <returns></returns>
        public string[] GetMenuList(string nodeElementName)
        {

            // LoadXml parses its argument as XML markup, so PubModel.Xmlpath must hold the
            // document text itself. If the root has no child matching nodeElementName, the lookup
            // below yields null and reading ChildNodes throws.
            xmlDoc.LoadXml(PubModel.Xmlpath);
            //得到根节点
            XmlNode root = xmlDoc.DocumentElement;
            //获取指定子节点
            XmlNode node = root.SelectSingleNode(nodeElementName);
            //把子节点转换为XmlElement对象
            XmlElement element = (XmlElement)node;
            //返回指定的路径下所有子元素的集合
            XmlNodeList ChildNode = element.ChildNodes;

            //声明一个string数组用于存放子节点的名称
            string[] str = new string[ChildNode.Count];
            for (int i = 0; i < ChildNode.Count; i++)
            {
                // The cast requires every child to be an element; a comment or text child would
                // throw InvalidCastException.
                str[i] = ((XmlElement)ChildNode[i]).Name;
            }

            //返回子节点的名称集合
            return str;
        }

        /// <summary>
        /// 得到替换节点信息
        /// </summary>
        /// <param name="nodeElementName"></param>
        /// <returns></returns>
        public List<reportfind> GetReplaceMenuList(string nodeElementName)
        {
            List<reportfind> templist = new List<reportfind>();
            // Same load and lookup as GetMenuList, with the same rule that nodeElementName must
            // match a child of the root.
            xmlDoc.LoadXml(PubModel.Xmlpath);
            //得到根节点
            XmlNode root = xmlDoc.DocumentElement;
            //获取指定子节点
            XmlNode node = root.SelectSingleNode(nodeElementName);
            //把子节点转换为XmlElement对象
            XmlElement element = (XmlElement)node;
            //返回指定的路径下所有子元素的集合
            XmlNodeList ChildNode = element.ChildNodes;

            int count = 0;
            // Each child must be an element carrying all five attributes read below; a missing
            // attribute makes GetNamedItem return null, so reading .Value throws.
            foreach (XmlElement xe in ChildNode)
            {
                reportfind find = new reportfind();
                find.Fpdmcol = xe.Attributes.GetNamedItem("Fpdmcol").Value;
                find.Qshcol = xe.Attributes.GetNamedItem("Qshcol").Value;
                find.Zzshcol = xe.Attributes.GetNamedItem("Zzshcol").Value;
                // ID is the child's zero-based position as text, so the third child gets "2".
                find.ID = count + "";
                find.HYlx = xe.Attributes.GetNamedItem("HYlx").Value;
                find.SFCHGFP = xe.Attributes.GetNamedItem("SFCHGFP").Value;
                templist.Add(find);

                count++;
            }
            
            //返回子节点的名称集合
            return templist;
        }

        

        /// <summary>
        /// 向指定节点添加子节点
        /// </summary>
        /// <param name="strNodeName"></param>
        /// <returns></returns>       
        public void AddNodeToXml(Dictionary<string, string> dicAttrib, string strNodeName)
        {
        }

        #endregion
    }
}
