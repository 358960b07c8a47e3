/*
 * Provides client-side helpers for host identity, login, settings and entity metadata. It builds a
 * host registration id, with fallbacks from MAC address to CPU id to gateway IP. It calls a remote
 * web interface for user login and user registration, sending JSON with a key derived from the
 * method name. It writes a setting to the global config XML, or to the exe's appSettings when the
 * XML has no such entry. It cuts down the global function-module switches and function list by
 * role, declaration type and version. It reads column metadata from Entities.Column.xml into
 * nested dictionaries, which GetEntityColums then picks apart.
 */
using System.Net.NetworkInformation;
using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using ETRIMP_Common;
using Newtonsoft.Json;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Data;
using EvmeBex;
using System.IO;
using DetailEntities;
using System.Xml;
using System.Configuration;
using DataAccess_SystemInfo;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDLServerRegistID()
        {
            string registID = string.Empty;
            string ipList = string.Empty;

            try
            {
                // The MAC address is the first choice. When it works, ipList stays empty and the
                // full value is returned unchanged.
                registID = CommonFunctions.ReplaceXmlStr(CommonFunctions.GetLocalMacAddress());
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取本机MAC地址出错！");

                try
                {
                    // When the MAC lookup fails, the CPU id is used. If that also fails, the
                    // default gateway IP is used, and a failure of that last call is not caught
                    // here.
                    registID = CommonFunctions.ReplaceXmlStr(CommonFunctions.GetCPUId());
                    ipList = "CPUId=";
                }
                catch (Exception ex2)
                {
                    CommonFunctions.WriteExceptionLog(ex2, "获取本机CPUId出错！");

                    registID = CommonFunctions.ReplaceXmlStr(CommonFunctions.GetDefaultGateWayIP());
                    ipList = "IPAdress=";
                }
            }

            if (string.IsNullOrEmpty(ipList))
            {
                registID = CommonFunctions.ReplaceXmlStr(registID);
                return registID;
            }

            registID = CommonFunctions.ReplaceXmlStr(registID);
            // For a fallback source, only the last two characters are kept, followed by the source
            // label. For example, "ABCD1234" from the CPU becomes "34|CPUId=".
            if (registID.Length >= 2)
            {
                registID = string.Concat(registID.Substring(registID.Length - 2, 2), "|", ipList);
            }
            return registID;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDUserLogin(string username, string pwd)
        {
            Dictionary<string, object> resultDic = new Dictionary<string, object>();
            try
            {
                InterfaceClassLibrary interfaceLibrary = new InterfaceClassLibrary();
                SDWebInterfaceEntity condition = new SDWebInterfaceEntity();
                condition.ywlx = "user";
                condition.method = "validate";
                // The key is the method name encoded with SDWebInterfaceKey. The encoded text may
                // contain %2b and %2f, which are turned back into + and / before sending.
                condition.key = CommonFunctions.EncodeCBCstr(condition.method, GlobalSystemParam.SDWebInterfaceKey);
                //对加密串去重加密会出现 %2b %2f 对这个需要进行还原
                condition.key = condition.key.Replace("%2b", "+");
                condition.key = condition.key.Replace("%2f", "/");
                // For a declaring-unit login, the taxpayer registration number (NsrdjNo) is
                // reloaded from the options XML before it is put into the request.
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.申报单位登录)
                {
                    GlobalSystemParam.NsrdjNo = new OptionXMLManager().GetDLClientNsrdj_no();
                }
                // The password is sent only as the hash returned by StringToMD5Hash, never as
                // plain text.
                user_info paramEntity = new user_info { User_LogName = username, User_Pwd = CommonFunctions.StringToMD5Hash(pwd, 0), XTTS_SD_ID = GlobalSystemParam.NsrdjNo };
                condition.param = JsonConvert.SerializeObject(paramEntity);

                String requestContent = JsonConvert.SerializeObject(condition);

                String resultJson = interfaceLibrary.SDWebInerfaceOperate(requestContent);

                if (!string.IsNullOrEmpty(resultJson))
                {
                    SDWebInterfaceReturnEntity returnEntity = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(resultJson);
                    // If the response deserializes to null, the dictionary is returned empty.
                    // Callers must allow for neither "user" nor "errorInfo" being present.
                    if (returnEntity != null)
                    {
                        // On code "200", msg holds the user as JSON, stored under "user".
                        // Otherwise the returned code, not the message, goes under "errorInfo".
                        if (returnEntity.code == "200")
                        {
                            user_info userEntity = JsonConvert.DeserializeObject<user_info>(returnEntity.msg);
                            resultDic["user"] = userEntity;
                        }
                        else
                        { 
                            resultDic["errorInfo"] = returnEntity.code;
                        }
                    }
                }
                else
                {
                    resultDic["errorInfo"] = "网络异常";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SDUserLogin()执行异常！");
                resultDic["errorInfo"] = "网络异常";
            }
            return resultDic;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDEditUserInfo(List<user_info> list)
        {
            Dictionary<string, object> resultDic = new Dictionary<string, object>();
            try
            {
                InterfaceClassLibrary interfaceLibrary = new InterfaceClassLibrary();
                SDWebInterfaceEntity condition = new SDWebInterfaceEntity();
                condition.ywlx = "user";
                condition.method = "registerUser";
                condition.key = CommonFunctions.EncodeCBCstr(condition.method, GlobalSystemParam.SDWebInterfaceKey);
                //对加密串去重加密会出现 %2b %2f 对这个需要进行还原
                condition.key = condition.key.Replace("%2b", "+");
                condition.key = condition.key.Replace("%2f", "/");
                // The whole list is sent as the parameter of the registerUser method, using the
                // same key scheme as login.
                condition.param = JsonConvert.SerializeObject(list);

                String requestContent = JsonConvert.SerializeObject(condition);

                String resultJson = interfaceLibrary.SDWebInerfaceOperate(requestContent);

                if (!string.IsNullOrEmpty(resultJson))
                {
                    SDWebInterfaceReturnEntity returnEntity = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(resultJson);
                    if (returnEntity != null)
                    {
                        if (returnEntity.code == "200")
                        {
                            // Unlike login, "user" here holds the raw msg string, and on failure
                            // "errorInfo" holds msg rather than the code.
                            resultDic["user"] = returnEntity.msg;
                        }
                        else
                        {
                            resultDic["errorInfo"] = returnEntity.msg;
                        }
                    }
                }
                else
                {
                    resultDic["errorInfo"] = "网络异常";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SDEditUserInfo()执行异常！");
                resultDic["errorInfo"] = "网络异常";
            }
            return resultDic;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateConfig(string Key, string Xvalue)
        {
            XmlDocument doc_config;
            XmlNode node;
            Configuration config;
            XmlElement ele_config;

            doc_config = new XmlDocument();
            doc_config.Load(CommonFunctions.GetXMLRootPath(XMLPath.GlobalConfig));
            // Looks for the GlobalConfig element whose FieldName attribute equals Key. Key is
            // placed directly inside the XPath quotes.
            node = doc_config.SelectSingleNode("/GlobalConfigData/GlobalConfig" + "[@FieldName='" + Key + "']");

            if (node != null)
            {
                ele_config = (XmlElement)node;
                ele_config.SetAttribute("value", Xvalue);
                doc_config.Save(CommonFunctions.GetXMLRootPath(XMLPath.GlobalConfig));
                ConfigurationManager.RefreshSection(Key);
            }
            else
            {
                // When the XML has no such entry, the value goes to the exe's appSettings.
                // Removing the key before adding it lets an existing value be replaced instead of
                // duplicated.
                config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings.Remove(Key);
                config.AppSettings.Settings.Add(Key, Xvalue);
                config.Save();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRoleFunction(string role)
        {
            // The settings are copied first so the loop can write to
            // FrameworkInfomation.FunctionModuleSettings. Changing a Dictionary while enumerating
            // it throws.
            Dictionary<FunctionModule, bool> FunctionDic = new Dictionary<FunctionModule, bool>();
            foreach (var item in FrameworkInfomation.FunctionModuleSettings)
            {
                FunctionDic.Add(item.Key, item.Value);
            }
            foreach (KeyValuePair<FunctionModule, bool> module in FunctionDic)
            {
                // An enabled options panel (选项面板) is never switched off by role.
                if (module.Key == FunctionModule.选项面板 && module.Value)
                {
                    continue;
                }

                // Roles are matched by substring against enum names. A role string containing 总经理
                // keeps 统计分析, whatever else it holds.
                if (role.Contains(FunctionModule.总经理.ToString()))
                {
                    //总经理角色统计分析可用
                    if (module.Key == FunctionModule.统计分析)
                    {
                        continue;
                    }
                }

                // Modules not named in the role are switched off. This method never switches a
                // module on.
                if (!role.Contains(module.Key.ToString()))
                {
                    FrameworkInfomation.FunctionModuleSettings[module.Key] = false;
                }
                else
                {
                    continue;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, List<string>> GetDepartList()
        {
            string type = "";
            string port = "";
            // 商品金额申报 maps to the 商品价值申报 entries, and every other declaration type maps to 自用物资申报.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.商品金额申报)
            {
                type = CommonEnum.DeclareSystemType.商品价值申报.ToString();
            }
            else
            {
                type = CommonEnum.DeclareSystemType.自用物资申报.ToString();
            }

            // For versions other than these two, port stays empty. Since Contains("") is true,
            // entries for every port then pass.
            if (GlobalSystemParam.versionType == CommonEnum.XtVersionType.备案专用版)
            {
                port = CommonEnum.XtImpOrExp.进口.ToString();
            }
            else if (GlobalSystemParam.versionType == CommonEnum.XtVersionType.标准版)
            {
                port = CommonEnum.XtImpOrExp.出口.ToString();
            }

            Dictionary<string, List<string>> newDictionary = new Dictionary<string, List<string>>();

            foreach (var item in GlobalSystemParam.FunctionMoudleList)
            {
                // Under 自用物资申报, 电子数据复核修改 is shown only to customs-side (海关端) users.
                if (type == CommonEnum.DeclareSystemType.自用物资申报.ToString() && GlobalSystemParam.UserRight != CommonEnum.UserRights.海关端 && item.Key == "电子数据复核修改")
                {
                    continue;
                }
                // Value[0] holds the declaration type, or "通用" for all types. Value[1] holds the
                // ports an entry applies to.
                if (item.Value[0] == type || item.Value[0] == "通用")
                {
                    if (item.Value[1].Contains(port))
                    {
                        newDictionary.Add(item.Key, item.Value);
                    }
                }
            }
            return newDictionary;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, Dictionary<string, object>> GetEntityProperty(string rootName)
        {
            var body = new Dictionary<string, Dictionary<string, object>>();
            var refFilePath = AppDomain.CurrentDomain.BaseDirectory + "Entities.Column.xml";
            var root = new XmlDocument();
            var setting = new XmlReaderSettings { IgnoreComments = true };

            try
            {
                var reader = XmlReader.Create(refFilePath, setting);
                root.Load(reader);
            }
            catch
            {
                // A missing or unreadable metadata file yields null. Errors after loading are
                // rethrown at the end.
                return null;
            }
            try
            {
                // If rootName is not a child of the document element, documentElement is null and
                // the loop throws. That error is rethrown wrapped.
                var documentElement = root.DocumentElement[rootName];

                foreach (XmlElement parentElement in documentElement.ChildNodes)
                {
                    var bentity = new Dictionary<string, object>();
                    foreach (XmlAttribute attribute in parentElement.Attributes)
                    {

                        bentity.Add(attribute.Name, attribute.Value);
                    }

                    var detail = new Dictionary<string, Dictionary<string, string>>();

                    foreach (XmlElement element in parentElement)
                    {
                        var properties = new Dictionary<string, string>();
                        foreach (XmlAttribute attribute in element.Attributes)
                        {
                            properties.Add(attribute.Name, attribute.Value);
                        }
                        // A LimitLength child element is stored as one more property beside the
                        // element's attributes.
                        if (element.SelectSingleNode("LimitLength") != null)
                        {
                            properties.Add("LimitLength", element.SelectSingleNode("LimitLength").InnerText);//是否包含长度属性
                        }
                        detail.Add(properties["FieldName"], properties);
                    }
                    // Besides its own attributes, each entity dictionary holds one extra entry,
                    // named after the element, whose value is the field map keyed by FieldName.
                    // GetEntityColums relies on this.
                    bentity.Add(parentElement.Name, detail);
                    body.Add(parentElement.Name, bentity);
                }
                return body;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName, string rootNodeName)
        {
            var result = new Dictionary<string, Dictionary<string, string>>();
            var refFilePath = AppDomain.CurrentDomain.BaseDirectory + "Entities.Column.xml";
            var root = new XmlDocument();

            try
            {
                root.Load(refFilePath);
            }
            catch
            {
                return null;
            }

            try
            {
                var documentElement = root.DocumentElement;
                if (documentElement != null)
                {
                    // Selects each BodyData node under the given root and entity. Every node
                    // becomes one attribute dictionary.
                    var xnList = documentElement.SelectNodes("/EntityProperty/" + rootNodeName + "/" + entityName + "/BodyData");
                    if (xnList != null)
                    {
                        foreach (XmlElement xe in xnList)
                        {
                            var attributes = xe.Attributes.Cast<XmlAttribute>().ToDictionary(m => m.Name, m => m.Value);

                            // no language asked (the department dialog passes ""): an empty XPath would throw
                            if (!string.IsNullOrEmpty(languageName) && xe.SelectSingleNode(languageName) != null)
                            {
                                XmlNode xmlNode = xe.SelectSingleNode(languageName);
                                if (xmlNode != null)
                                {
                                    attributes.Add(languageName, xmlNode.InnerText);
                                }
                            }
                            // Entries are keyed by the FieldName attribute. A duplicate or missing
                            // FieldName throws, which is logged, and the entries collected up to
                            // then are returned.
                            result.Add(xe.Attributes["FieldName"].Value, attributes);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "加载配置表异常！");
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute, string entityName)
        {
            Dictionary<string, Dictionary<string, string>> detailTypeDictionary = null;
            // Attribute values are strings, so the cast gives null for them. Only the nested field
            // map added by GetEntityProperty matches. A missing entityName throws
            // KeyNotFoundException, and with no match the result is null.
            foreach (string key in entityAttribute[entityName].Keys)
            {
                Dictionary<string, Dictionary<string, string>> dir = entityAttribute[entityName][key] as Dictionary<string, Dictionary<string, string>>;
                if (dir != null)
                {
                    detailTypeDictionary = dir;
                }
            }
            return detailTypeDictionary;
        }
    }
}
