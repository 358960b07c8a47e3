/*
 * Startup and configuration helpers for a desktop declaration client. AppInit records the
 * application base path, chooses the declare-system type (JG or YB), loads system and
 * configuration info into the SysInformation singletons, and builds OSSParam.EntityXml from
 * several sections of Property.xml before storing the software version. The order in AppInit
 * matters: InitCPType must run before the first GetEntityProperty call, because a call with no
 * section name reads CurrentSBVersionType to pick its section. The other methods read or write
 * single values in Sysconfigs.xml under the base directory, or start and kill external processes.
 * Most of the Sysconfigs.xml helpers log failures through CommonFunctions.WriteExceptionLog and
 * return null, an empty string or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using ETRIMP_Common;
using static Entities.PlatFormEntities.SystemInfoEntities;
using EvmeBex;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    public class SysLogic
    {
        /// <summary>
        /// Shared by every caller of Sel_DataSet; all queries in this class go through this one
        /// instance.
        /// </summary>
        private static readonly DataOperate _dataOperate = new DataOperate();
        /// <summary>
        /// Used only by AppInit, for the final CmcodeVersionCheck.
        /// </summary>
        private static readonly PlatformProcessing _pp = new PlatformProcessing();

        /// <summary>
        /// 检查界面是否存在全局参数
        /// </summary>
        /// <param name="strs"></param>
        /// <returns></returns>
        public bool CheckGlobleParam(string[] strs)
        {
            // A null or empty array returns false before anything is stored globally.
            if (strs == null || strs.Length == 0)
                return false;

            // Arguments are stored globally before validation, so they stay set even when the
            // check below returns false.
            GlobalSystemParam.SetGlobalParams(strs);

            #region 使用业务规则中的系统信息类对象检查系统的输入参数信息

            // The validation result from SystemInfo is passed back unchanged.
            SystemInfo si = new SystemInfo();
            //此方法因为界面的运行方式进行特定的重载
            return si.CheckGlobleParamWpf(strs);
            #endregion
        }

        /// <summary>
        /// 平台初始化
        /// </summary>
        public static void AppInit()
        {
            //设置应用程序根路径到整个应用程序系统中（每个应用程序运行时需要重写此方法，
            //根据自己的需要标识根路径）
            OSSParam.AppBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            //初始化申报系统类型
            InitCPType();
            //w初始化系统平台信息到系统单例中
            InitSysInfo();
            //初始化系统平台配置信息到系统单例中
            InitCfgInfo();
            //获得标准化的底层的XML文件对应的实体的XML文件属性集合
            OSSParam.EntityXml = GetEntityProperty(AppDomain.CurrentDomain.BaseDirectory);

            //增加自主报关的属性数据
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> ycsbEntityXml = GetEntityProperty(AppDomain.CurrentDomain.BaseDirectory, "YCSB");
            // Merge rule: a storage key already present wins. A YCSB entry is added only when the
            // default section did not define that storage key, so the default section's map is
            // kept on a clash.
            foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, string>>> ky in ycsbEntityXml)
            {
                if (!OSSParam.EntityXml.Keys.Contains(ky.Key))
                    OSSParam.EntityXml.Add(ky.Key, ky.Value);
            }

            //增加保税仓库管理的属性数据
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> bswlEntityXml = GetEntityProperty(AppDomain.CurrentDomain.BaseDirectory, "BSWL");
            // BSWL is merged after YCSB, so on a duplicate storage key both the default section
            // and YCSB take precedence over BSWL.
            foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, string>>> ky in bswlEntityXml)
            {
                if (!OSSParam.EntityXml.Keys.Contains(ky.Key))
                    OSSParam.EntityXml.Add(ky.Key, ky.Value);
            }

            // OUTCUSTOMS is merged last and only fills storage keys that no earlier section
            // defined.
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> octrEntityXml = GetEntityProperty(AppDomain.CurrentDomain.BaseDirectory, "OUTCUSTOMS");
            foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, string>>> ky in octrEntityXml)
            {
                if (!OSSParam.EntityXml.Keys.Contains(ky.Key))
                    OSSParam.EntityXml.Add(ky.Key, ky.Value);
            }

            //设置应用程序版本到整个应用程序系统中
            OSSParam.CurrSysVersion = GetSoftwareVersion();
            // Runs after the version is stored, as the last step of startup.
            _pp.CmcodeVersionCheck();
        }

        /// <summary>
        /// 检索系统中存储的属性配置信息
        /// </summary>
        /// <returns></returns>
        public static DataSet Sel_DataSet(string tabName, string args = "")
        {
            // Builds the SQL by plain concatenation. For example, Sel_DataSet("T", "A=1") gives
            // "SELECT * FROM T where A=1", and a null or empty args gives "SELECT * FROM T".
            string selsql = "";

            if (args != null && args.Length > 0)
                selsql += " where " + args;
            selsql = "SELECT * FROM " + tabName + selsql;
            // Returns whatever DataOperate.Query returns for the built statement.
            return _dataOperate.Query(selsql);
        }

        /// <summary>
        /// 初始化申报系统类型
        /// </summary>
        public static void InitCPType()
        {
            // The call is made with an empty argument. "1" selects JG and "0" selects YB; any
            // other result leaves CurrentSBVersionType as it was.
            string ISPT = new IntelligentReportDataCheckLogic().IsManufacturingOrForeignTrade("");
            if (ISPT.Equals("1"))//加工贸易
            {
                ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.JG;
            }
            else if (ISPT.Equals("0"))//一般贸易
            {
                ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.YB;
            }

        }

        /// <summary>
        /// 初始化系统信息（手动配置）
        /// </summary>
        public static void InitSysInfo()
        {
            //系统配置信息参数
            PlatformProcessing.SetCommonSysinfo();
            // If SetCommonSysinfo left SysInfo null, Cpcode, Acc_no and Bkname are not set at all.
            if (SysInformation.SysInfo == null) return;
            //设置系统的企业编号，方便其它程序调用。
            GlobalSystemParam.Cpcode = SysInformation.SysInfo.Cpcode;
            // Reads the whole table, but only its first row is used.
            var dataSet = Sel_DataSet("TabOpcneDescriptionListBaseData");

            // An empty table resets the account and operator to empty strings instead of keeping
            // earlier values.
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                //设置账号
                SysInformation.SysInfo.Acc_no = dataSet.Tables[0].Rows[0]["ACC_NO"].ToString();
                //设置操作员
                SysInformation.SysInfo.Bkname = dataSet.Tables[0].Rows[0]["ENGLISH_NAME"].ToString();
            }
            else
            {
                //设置账号
                SysInformation.SysInfo.Acc_no = "";
                //设置操作员
                SysInformation.SysInfo.Bkname = "";
            }
        }

        /// <summary>
        /// 初始化配置信息
        /// </summary>
        public static void InitCfgInfo()
        {
            // Configuration is loaded only once. Later calls keep the existing SysCfgInfo even if
            // Sysconfigs.xml has changed.
            if (SysInformation.SysCfgInfo == null)
            {
                //系统配置信息参数
                PlatformProcessing.SetCommonSysCfgInfo();
            }
        }

        /************************************************************************/
        /* 功能：标准化的底层的XML文件对应的实体的XML文件属性解析并获得信息      */
        /************************************************************************/
        /// <summary>
        /// 合并指定路径下所有的Property.XML文件
        /// </summary>
        /// <param name="dir">XML文件的位置</param>
        /// <param name="rootNodeName">根节点名</param>
        /// <returns></returns>
        public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> GetEntityProperty(string dir, string rootNodeName = "")
        {
            // Outer key is an entity's storage attribute, middle key is a field name, and the
            // inner map holds that field's attributes plus its ORIGKEY text.
            var result = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            string path = dir + @"\Property.xml";
            XmlDocument xd = new XmlDocument();
            XmlReaderSettings settings;
            XmlReader reader;
            // Any failure to open or parse Property.xml makes the method return null rather than
            // throw.
            try
            {
                settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;
                reader = System.Xml.XmlReader.Create(path, settings);
                xd.Load(reader);
            }
            catch
            {
                return null;
            }
            try
            {
                GlobalSystemParam.CurrentSBVersionType.ToString();
                XmlElement root;
                // With no section name, the child named after the enum value is used, such as JG
                // or YB from ToString on CurrentSBVersionType.
                if (string.IsNullOrEmpty(rootNodeName))
                {
                    root = xd.DocumentElement[GlobalSystemParam.CurrentSBVersionType.ToString()];
                }
                else
                {
                    root = xd.DocumentElement[rootNodeName];
                }
                // Each child of the selected section is one entity. A missing section leaves root
                // null; the resulting NullReferenceException is wrapped and rethrown below.
                foreach (XmlElement element in root.ChildNodes)
                {
                    // Entities without a storage attribute fall under the empty-string key.
                    string storage = "";
                    //搜集属性
                    foreach (XmlAttribute attr in element.Attributes)
                    {
                        if ("storage".Equals(attr.Name))
                        {
                            storage = attr.Value;
                        }
                    }
                    // Each child element of an entity is one field. Its attributes are copied as
                    // they are, and the text of an ORIGKEY child, if present, is added under
                    // "ORIGKEY".
                    var dictionary = new Dictionary<string, Dictionary<string, string>>();
                    foreach (XmlElement e in element)
                    {
                        var ed = new Dictionary<string, string>();
                        foreach (XmlAttribute attr in e.Attributes)
                        {
                            ed.Add(attr.Name, attr.Value);
                        }
                        if (e.SelectSingleNode("ORIGKEY") != null)
                        {
                            ed.Add("ORIGKEY", e.SelectSingleNode("ORIGKEY").InnerText);
                        }
                        // A field without a "field" attribute throws KeyNotFoundException, and two
                        // fields with the same name throw ArgumentException. Both surface as the
                        // wrapped exception below.
                        dictionary.Add(ed["field"], ed);
                    }
                    //创建元素的属性HASH文件
                    if (!result.Keys.Contains(storage))
                        result.Add(storage, dictionary);
                }
                // When two entities share a storage value, only the first in document order is
                // kept. This includes entities that share the empty storage key.
                return result;
            }
            catch (Exception ex)
            {
                // The new exception's message is the full text of the original, and the original
                // is kept as the inner exception.
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// Treats two pairs as equal when their keys match, ignoring the values. A null key hashes
        /// to 0, so null keys are equal to each other.
        /// </summary>
        private class PairKeyComparer : IEqualityComparer<KeyValuePair<string, string>>
        {
            public bool Equals(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
            {
                return x.Key == y.Key;
            }

            public int GetHashCode(KeyValuePair<string, string> obj)
            {
                return obj.Key == null ? 0 : obj.Key.GetHashCode();
            }
        }

        /// <summary>
        /// 获得标准化的底层的XML文件对应的实体的XML文件属性解析并获得信息
        /// </summary>
        /// <param name="xmlelement"></param>
        /// <returns></returns>
        public static Dictionary<string, Dictionary<string, object>> GetEntityProperty1(string xmlelement)
        {
            // Keyed by entity element name. Each value holds the entity's own attributes plus one
            // extra entry, under the element's own name, holding the field map. For example, <Foo
            // storage="T"> with field "a" gives result["Foo"] = { storage: "T", Foo: { a: {...} }
            // }.
            var result = new Dictionary<string, Dictionary<string, object>>();
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\Property.xml";
            XmlDocument xd = new XmlDocument();
            XmlReaderSettings settings;
            XmlReader reader;
            try
            {
                settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;
                reader = System.Xml.XmlReader.Create(path, settings);
                xd.Load(reader);
            }
            catch
            {
                return null;
            }
            try
            {
                // The section is named by the argument, and the file is always read from the
                // application base directory.
                XmlElement root = xd.DocumentElement[xmlelement];
                foreach (XmlElement element in root.ChildNodes)
                {
                    //搜集属性
                    var attrdictionary = new Dictionary<string, object>();
                    foreach (XmlAttribute attr in element.Attributes)
                    {
                        attrdictionary.Add(attr.Name, attr.Value);
                    }
                    var dictionary = new Dictionary<string, Dictionary<string, string>>();
                    foreach (XmlElement e in element)
                    {
                        var ed = new Dictionary<string, string>();
                        foreach (XmlAttribute attr in e.Attributes)
                        {
                            ed.Add(attr.Name, attr.Value);
                        }
                        if (e.SelectSingleNode("ORIGKEY") != null)
                        {
                            ed.Add("ORIGKEY", e.SelectSingleNode("ORIGKEY").InnerText);
                        }
                        // A missing or duplicate "field" attribute throws here, the same as in
                        // GetEntityProperty.
                        dictionary.Add(ed["field"], ed);
                    }
                    // An entity that also has an attribute named like its element throws
                    // ArgumentException here.
                    attrdictionary.Add(element.Name, dictionary);
                    //创建元素的属性HASH文件
                    result.Add(element.Name, attrdictionary);
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 获取当前版本号
        /// </summary>
        /// <returns></returns>
        public static string GetSoftwareVersion()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + @"Sysconfigs.xml";
            try
            {
                XmlDocument xd = new XmlDocument();
                // With no resolver, external resources referenced by the file are not fetched
                // during loading.
                xd.XmlResolver = null;
                XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;
                XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                xd.Load(path);
                // The value comes from the "varible" attribute of the SoftwareVersion element. A
                // missing element or attribute is logged and gives null.
                string version = xd.DocumentElement.SelectSingleNode("SoftwareVersion").Attributes["varible"].InnerText;
                reader.Close();
                return version;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取版本信息失败");
                return null;
            }
        }

        /// <summary>
        /// 获取申报系统所在目录（SP.EIP.LocationInfo配置的内容）
        /// </summary>
        /// <returns></returns>
        public static string GetDeclaringSysPath()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + @"Sysconfigs.xml";
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;
                XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                xd.Load(path);
                // Reads the SP.EIP.LocationInfo attribute of the DeclaringSystem element; any
                // failure is logged and gives null.
                string value = xd.DocumentElement.SelectSingleNode("DeclaringSystem").Attributes["SP.EIP.LocationInfo"].InnerText;
                reader.Close();
                return value;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取申报系统所在目录失败");
                return null;
            }
        }

        /// <summary>
        /// 设置申报系统所在目录（SP.EIP.LocationInfo配置的内容）
        /// </summary>
        /// <returns></returns>
        public static bool SaveDeclaringSysPath(string path)
        {
            string configPath = AppDomain.CurrentDomain.BaseDirectory + @"Sysconfigs.xml";
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;
                XmlReader reader = System.Xml.XmlReader.Create(configPath, settings);
                xd.Load(configPath);
                // If the element or attribute is missing, the exception is thrown before Save, so
                // the file is not changed and false is returned.
                xd.DocumentElement.SelectSingleNode("DeclaringSystem").Attributes["SP.EIP.LocationInfo"].InnerText = path;
                reader.Close();
                // The whole document is written back, so the rest of Sysconfigs.xml is rewritten
                // along with the changed attribute.
                xd.Save(configPath);
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存申报系统所在目录失败");
                return false;
            }
        }

        /// <summary>
        /// 得到系统配置文件：Sysconfigs.xml中的配置信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetOption(string node, string key)
        {
            // Returned unchanged when the file has no root element or no child matches node.
            string result = string.Empty;
            var path = AppDomain.CurrentDomain.BaseDirectory + @"Sysconfigs.xml";
            try
            {
                var xd = new XmlDocument();
                xd.XmlResolver = null;
                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                using (var reader = XmlReader.Create(path, settings))
                {
                    xd.Load(path);
                    if (xd.DocumentElement != null)
                    {
                        // Every child of the root is checked. If several share the node name, the
                        // last match's value is the one returned.
                        foreach (XmlElement element in xd.DocumentElement.ChildNodes)
                        {
                            if (element.Name == node)
                            {
                                // A matched node without the key child throws. The catch then
                                // returns any value an earlier matching node already set, or the
                                // empty string.
                                result = element.SelectSingleNode(key).InnerText;
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取系配置文件信息项失败，node:" + node + "，key:" + key);
                return result;
            }
        }

        /// <summary>
        /// 设置是否允许客户根据账本数据查询进行原材料替换
        /// </summary>
        /// <param name="isMDT">是否允许客户根据账本数据查询进行原材料替换</param>
        /// <returns></returns>
        public static bool SaveYcsbFKValue(bool isMDT, string value)
        {
            var path = AppDomain.CurrentDomain.BaseDirectory + @"Sysconfigs.xml";
            try
            {
                string tag = "";
                // true writes AllowReplaceYcsbFK and false writes AllowReplaceFK. Both are looked
                // up as direct children of the root.
                if (isMDT)
                {
                    tag = "AllowReplaceYcsbFK";
                }
                else
                {
                    tag = "AllowReplaceFK";
                }
                var xd = new XmlDocument();
                xd.XmlResolver = null;
                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                var reader = XmlReader.Create(path, settings);
                xd.Load(path);

                // The value is stored as the element's text; a missing element makes the method
                // log and return false without saving.
                xd.DocumentElement.SelectSingleNode(tag).InnerText = value;
                reader.Close();
                xd.Save(path);
                return true;
            }
            catch (Exception ex)
            {
                // Logged with the same message as SaveDeclaringSysPath.
                CommonFunctions.WriteExceptionLog(ex, "保存申报系统所在目录失败");
                return false;
            }
        }

        /// <summary>
        /// 关闭进程
        /// </summary>
        /// <param name="ProcessName">进程名称</param>
        public static void CloseProcess(string ProcessName)
        {
            try
            {
                // A null or empty name does nothing.
                if (string.IsNullOrEmpty(ProcessName))
                    return;

                //取得所有进程组
                System.Diagnostics.Process[] list = System.Diagnostics.Process.GetProcesses();
                //循环遍历进程组
                foreach (System.Diagnostics.Process pro in list)
                {
                    //判断该进程是否进程名中是否有"ProcessName"这个字符串
                    if ((pro.ProcessName + ".exe").IndexOf(ProcessName) != -1)
                    {   //结束该进程
                        // Matching is a case-sensitive substring test against the process name
                        // with ".exe" appended. For example, "CboData" also matches a process
                        // named "CboDataSvc", and "SPequip.exe" matches "SPequip".
                        pro.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                // The first exception, such as a denied Kill, ends the loop, so later matching
                // processes are left running. The error is logged and not rethrown.
                CommonFunctions.WriteExceptionLog(ex, "终止进程出错");
            }
        }

        /// <summary>
        /// 启动执行文件
        /// </summary>
        /// <param name="path">执行文件</param>
        /// <param name="param">执行文件参数集合（按顺序排列）</param>
        /// <returns>执行成功返回true，否则返回False</returns>
        public static bool StartProcess(string path, object[] param)
        {
            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = path;
                // No shell and no window: path is started directly as an executable.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                string arguments = string.Empty;

                if (param != null && param.Length > 0)
                {
                    for (int i = 0; i < param.Length; i++)
                    {
                        // Each parameter's ToString is joined with a trailing space, so {"a", "b"}
                        // gives "a b ". A null element throws and leads to a logged false.
                        arguments += param[i].ToString() + " ";
                    }

                    // Only trailing semicolons are removed, so the space after the last parameter
                    // stays in the argument string.
                    arguments = arguments.TrimEnd(';');
                }

                // With no parameters, Arguments is left at its default.
                if (arguments != "")
                {
                    p.StartInfo.Arguments = arguments;
                }

                // A false result from Start is logged with an empty exception and reported as
                // failure.
                if (!p.Start())
                {
                    CommonFunctions.WriteExceptionLog(new Exception(), "无法执行文件，请确认文件名是否正确");
                    return false;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "无法执行文件，请确认文件名是否正确");
                return false;
            }

            // true means the process was launched, not that it ran or finished successfully.
            return true;
        }

        /// <summary>
        /// 得到分支系统→数据交互→远程电子申报→申报系统所在目录值（SP.EIP.LocationInfo）
        /// </summary>
        /// <returns></returns>
        public static string GetRemoteDeclarationPath()
        {
            // Same as GetDeclaringSysPath, but reads the RemoteDeclaration element's
            // SP.EIP.LocationInfo attribute.
            string path = AppDomain.CurrentDomain.BaseDirectory + @"Sysconfigs.xml";
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;
                XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                xd.Load(path);
                string value = xd.DocumentElement.SelectSingleNode("RemoteDeclaration").Attributes["SP.EIP.LocationInfo"].InnerText;
                reader.Close();
                return value;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取申报系统所在目录失败");
                return null;
            }
        }

        /// <summary>
        /// 关闭所有程序相关窗口
        /// </summary>
        public static void CloseAllProcess()
        {
            var str = "";//进程名称

            try
            {
                // The names are passed to CloseProcess, which matches by substring. Entries
                // without ".exe" therefore close any process whose name contains them.
                List<string> processNameList = new List<string>
                                                   {
                                                       "SPequip.exe",
                                                       "通关接口工具",
                                                       "CboImages",
                                                       "CboData",
                                                       "CboBaseInfo",
                                                       "CboDeclaration",
                                                       "linkeyey",
                                                       "报表打印组件",
                                                       "TDocDDRaar"
                                                   };

                // CloseProcess catches and logs its own errors, so one failing name does not stop
                // the remaining names in this loop.
                foreach (string processName in processNameList)
                {
                    str = processName;
                    CloseProcess(str);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "终止进程出错，进程名：");
                // Anything that does reach this catch is logged and then rethrown to the caller.
                throw;
            }
        }
    }
}
