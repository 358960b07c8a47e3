using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Reflection;

namespace ElraDor.Model
{
    public partial class OptionXmlCommon
    {

        /// <summary>
        /// 获取菜单下载报错时,是否允许覆盖下一个菜单下载
        /// </summary>
        /// <returns></returns>
        public bool GetDataDownCover()
        {
            string strPath;
#if DEBUG
            strPath = System.Environment.CurrentDirectory + @"\common\ProgramConfig.xml";
#else
            strPath = System.Environment.CurrentDirectory + @"\common\ProgramConfig.xml";
#endif
            try
            {
                XmlDocument xd = new XmlDocument();
                XmlReaderSettings rs = new XmlReaderSettings();
                rs.IgnoreComments = true;
                using (XmlReader xr = XmlReader.Create(strPath, rs))
                {
                    xd.Load(xr);
                    string value = xd.SelectSingleNode("/Info/DataDownCover").InnerText;
                    bool rtValue = false;
                    if(bool.TryParse(value,out rtValue))
                        return rtValue;
                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
                return false;
            }

            return false;
        }

        /// <summary>
        /// 根据美元找到对应的bi码和bi名
        /// </summary>
        /// <param name="codeStr"></param>
        /// <returns></returns>
        public List<string> GetBinameByCode(string codeStr)
        {
            List<string> list = new List<string>();
            try
            {
                XmlDocument xd = new XmlDocument();
                XmlReaderSettings rs = new XmlReaderSettings();
                rs.IgnoreComments = true;
                using (XmlReader xr = XmlReader.Create(GetConfigXmlPath(), rs))
                {
                    xd.Load(xr);
                    var node = xd.SelectSingleNode("/Info/Currency");
                    if (node != null)
                    {
                        XmlNodeList nodelist = node.ChildNodes;
                        foreach (XmlElement el in nodelist.Cast<XmlElement>().Where(el => el.GetAttribute("code").Equals(codeStr)))
                        {
                            list.Add(el.GetAttribute("type"));
                            list.Add(el.GetAttribute("code"));
                            list.Add(el.GetAttribute("name"));
                            xr.Close();
                            return list;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }
        /// <summary>
        /// 返回bi码和bi名
        /// </summary>
        /// <param name="currencyStr"></param>
        /// <returns></returns>
        public List<string> GetBicodeAndBiname(string currencyStr)
        {
            List<string> list = new List<string>();
            try
            {
                XmlDocument xd = new XmlDocument();
                XmlReaderSettings rs = new XmlReaderSettings();
                rs.IgnoreComments = true;
                using (XmlReader xr = XmlReader.Create(GetConfigXmlPath(), rs))
                {
                    xd.Load(xr);
                    var node = xd.SelectSingleNode("/Info/Currency");
                    if (node != null)
                    {
                        XmlNodeList nodelist = node.ChildNodes;
                        foreach (XmlNode nd in nodelist)
                        {
                            XmlElement el = (XmlElement)nd;
                            if (el.GetAttribute("code").Equals(currencyStr))
                            {
                                list.Add(el.GetAttribute("type"));
                                list.Add(el.GetAttribute("bi"));
                                list.Add(el.GetAttribute("name"));
                                list.Add(el.GetAttribute("code"));
                                xr.Close();
                                return list;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }
        /// <summary>
        /// 读取个性化菜单下载数据版本号
        /// </summary>
        /// <returns></returns>
        public List<string> GetVersionData()
        {
            List<string> list = new List<string>();
            try
            {
                XmlDocument xd = new XmlDocument();
                XmlReaderSettings rs = new XmlReaderSettings();
                rs.IgnoreComments = true;
                using (XmlReader xr = XmlReader.Create(GetConfigXmlPath(), rs))
                {
                    xd.Load(xr);
                    var node = xd.SelectSingleNode("/Root/DynamicMenue/Menue");
                    if (node != null)
                    {
                        XmlElement el = (XmlElement)node;

                        list.Add(el.GetAttribute("Version"));
                        list.Add(el.GetAttribute("menu"));
                        list.Add(el.GetAttribute("report"));

                        xr.Close();
                        return list;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
            }

            return null;

        }
        /// <summary>
        /// 设置个性化菜单下载数据版本号
        /// </summary>
        /// <param name="list"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool SetVersionData(List<string> list, string name)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                XmlReaderSettings rs = new XmlReaderSettings();
                rs.IgnoreComments = true;
                XmlReader xr = XmlReader.Create(GetConfigXmlPath(), rs);

                xd.Load(xr);
                if (xd.DocumentElement != null) foreach (XmlElement xn in xd.DocumentElement.ChildNodes)
                    {
                        if (xn.Name == name)
                        {
                            xn.SelectSingleNode("DynamicMenue").Attributes["Version"].Value = list[0];
                            xn.SelectSingleNode("DynamicMenue").Attributes["menu"].Value = list[1];
                            xn.SelectSingleNode("DynamicMenue").Attributes["report"].Value = list[2];
                            xr.Close();
                            xd.Save(GetConfigXmlPath());
                            return true;
                        }
                    }

                return false;
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 修改数据版本号
        /// </summary>
        /// <param name="version"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool SetXmlCmVersion(string version, string name)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                #region 版本信息
                XmlReaderSettings rs = new XmlReaderSettings();
                rs.IgnoreComments = true;
                XmlReader xr = XmlReader.Create(GetConfigXmlPath(), rs);

                xd.Load(xr);
                #endregion

                //读取配置文件
                if (xd.DocumentElement != null)
                {
                    foreach (XmlElement xn in xd.DocumentElement.ChildNodes)
                    {
                        //当前版本号
                        if (xn.Name == name)//获取节点
                        {
                            xn.SelectSingleNode("DynamicMenue").Attributes["report"].Value = version;
                            xr.Close();
                            //保存Xml文件
                            xd.Save(GetConfigXmlPath());
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 是否配置节点的正文
        /// </summary>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        public bool IsSelectNode(string nodePath)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlReaderSettings xset = new XmlReaderSettings();
                xset.IgnoreComments = true;
                using (XmlReader xr = XmlReader.Create(this.GetConfigXmlPath(), xset))
                {
                    while (xr.Read())
                    {
                        if (xr.Name == nodePath && xr.NodeType == XmlNodeType.Element)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return false;
        }

        public string GetXmlValue(string nodePath, string attribute = null)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlReader xr = null;
                XmlReaderSettings xset = new XmlReaderSettings();
                xset.IgnoreComments = true;
                XmlNode xn;

                xr = XmlReader.Create(this.GetConfigXmlPath(), xset);

                xmlDoc.Load(xr);
                xn = xmlDoc.SelectSingleNode(nodePath);

                string value;
                if (xn == null)
                    value = null;
                else if (!string.IsNullOrEmpty(attribute))
                    value = xn.Attributes[attribute].InnerText;
                else
                    value = xn.InnerText;

                if (xr != null)
                    xr.Close();

                return value;
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        public bool GetAllNodeChilders(XmlNodeList lst, string nodePath)
        {
            if (lst != null && lst.Count != 0)
            {
                foreach (XmlNode xn in lst)
                {
                    if (xn == null)
                        continue;

                    if (xn.Name == nodePath && xn.NodeType == XmlNodeType.Element)
                    {
                        return true;
                    }

                    if (xn.HasChildNodes)
                    {
                        if (GetAllNodeChilders(xn.ChildNodes, nodePath))
                            return true;
                    }
                }
            }
            return false;
        }

        public string GetNodeValue(string nodePath)
        {
            string value = "";
            try
            {
                XmlDocument xd = new XmlDocument();
                XmlReaderSettings rs = new XmlReaderSettings();
                rs.IgnoreComments = true;
                using (XmlReader xr = XmlReader.Create(GetConfigXmlPath(), rs))
                {
                    xd.Load(xr);

                    value = xd.SelectSingleNode(nodePath).InnerText;
                }
                return value;
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        public bool IsNodeNotExist(string nodeName, string key)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                XmlNode node;

                if (!System.IO.File.Exists(GetConfigXmlPath()))
                {
                    XmlDocument newDoc = new XmlDocument();
                    XmlElement root = newDoc.CreateElement("Table");
                    newDoc.AppendChild(root);
                    newDoc.Save(GetConfigXmlPath());
                }

                xd.Load(GetConfigXmlPath());

                node = xd.SelectSingleNode(@"//Table/" + nodeName + @"[NAME='" + key + @"']");
                if (node == null)
                    return true;
                return false;
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }
    }
}
