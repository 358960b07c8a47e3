/*
 * Loads per-entity attribute dictionaries from an XML file beside the executable, reads one column
 * from a local table, and fills process-wide settings held in GlobalSystemParam and
 * SysInformation. CheckGlobleParam stores an argument array in the globals, InitSysInfo copies
 * host, port and code values from a local parameter table, and InitYcsbYzInfo sets the area code
 * and declaration mode from a platform query. The XPath in LoadEntitiesDictionary is built from
 * GlobalSystemParam.CurrentSBVersionType, so that value must be set before it is called. Errors in
 * InitYcsbYzInfo go to a handler instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EvmeBex;
using ETRIMP_BusinessLogic;
using static Entities.PlatFormEntities.SystemInfoEntities;
using Entities.YCSBEntities;

using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using ETRIMP_Common;

using ETRIMP_InterfaceClassLibraryLogic;
using WelveLio;
using Newtonsoft.Json.Linq;
using CaldaNia;
using DetailEntities;
using System.Resources;


using static ETRIMP_Common.CommonEnum;
using System.Security.Cryptography;

namespace OnlineDeclarationAppAppBizLogic
{
    /// <summary>
    /// 申报进度逻辑方法
    /// </summary>
    public partial class DeclarationProgressBizLogic
    {
        private DataOperate dataOperate = new DataOperate();
        readonly OssHelper ossHelper = null;
        private DataOperationFunctions dataOperationFunctions = new DataOperationFunctions();
        private readonly InterfaceClassLibrary interfaceClassLibrary;
        public readonly PlatformProcessing _platformProcessing;
        private FlzlLogic flzlLogic = new FlzlLogic();
        /// <summary>
        /// 返回保税文件名
        /// </summary>
        public string Error_File_Name_WM;
        /// <summary>
        /// 返回商检文件名
        /// </summary>
        public string Error_File_Name_SC;
        [MethodImpl(MethodImplOptions.NoInlining)]

        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            // Outer key is each matched element's EntityName attribute; the inner dictionary maps
            // that element's attribute names to values, plus the language text when present.
            var dd = new Dictionary<string, Dictionary<string, string>>();
            var fileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EntitiesXMLFile.xml");
            var doc = new XmlDocument();

            try
            {
                doc.Load(fileName);
            }
            catch
            {
                // A missing or unreadable file yields null rather than an exception, so callers
                // must check for null; an empty dictionary instead means the file loaded but
                // nothing matched.
                return null;
            }

            try
            {
                // 得到根节点
                var xRoot = doc.DocumentElement;

                if (xRoot != null)
                {
                    // The descendant axis matches entityName elements at any depth under any
                    // element named after the version type, e.g. version "A" and entity "B" give
                    // "//A//B".
                    var ff = xRoot.SelectNodes("//" + GlobalSystemParam.CurrentSBVersionType + "//" + entityName + "");

                    //  取根节点下的子节点 
                    if (ff != null)
                        foreach (XmlElement xe in ff)

                        {
                            // 得到节点的所有属性集合
                            var dic = xe.Attributes.Cast<XmlAttribute>().ToDictionary(c => c.Name, c => c.Value);
                            if (xe.SelectSingleNode(languageName) != null)
                            {
                                var tn = xe.SelectSingleNode(languageName);
                                // The text is stored under the languageName key itself; if an
                                // attribute already has that name, Add throws and the catch below
                                // wraps it.
                                if (tn != null) dic.Add(languageName, tn.InnerText);
                            }

                            // A matched element without an EntityName attribute, or two elements
                            // with the same EntityName, makes this line throw, aborting the whole
                            // load.
                            dd.Add(xe.Attributes["EntityName"].Value, dic);
                        }
                }
            }
            catch (Exception ex)
            {
                // The new message is the full ToString of the original, stack trace included, and
                // the original is kept as the inner exception.
                throw new Exception(ex.ToString(), ex);
            }
            return dd;
        }
        /// <summary>
        /// 获取是否加工贸易
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string IsManufacturingOrForeignTrade(String path = "")
        {
            object isGainsMonetize;
            string sqlText;

            sqlText = @" SELECT CBTY FROM ZSYDB.YCSB_SQDCBEntity
                                     WHERE BGDH=:pBGDH";
            // An empty path runs the query on the default connection; otherwise the path and
            // LocalBaseName pick the database.
            if (string.IsNullOrEmpty(path))
            {
                isGainsMonetize = dataOperate.ExecuteScalar(sqlText);
            }
            else
            {

                isGainsMonetize = dataOperate.ExecuteScalar(path, GlobalSystemParam.LocalBaseName, sqlText);

            }
            if (isGainsMonetize == null)
                return "";
            // Only the exact, case-sensitive value "E01" is passed through; null, empty or any
            // other value becomes an empty string, so callers see just two outcomes.
            if (string.IsNullOrEmpty(isGainsMonetize.ToString()))
            {
                return "";


            }
            else if (isGainsMonetize.ToString().Equals("E01"))
            {

                return "E01";

            }
            return "";
        }

        //检查全局参数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckGlobleParam(string[] strs)
        {
            SystemInfo sysInfo;
            // A null or empty array returns false without touching the globals; otherwise the
            // globals are set before validation, so they stay set even when the check returns
            // false.
            if (strs == null || strs.Length <= 0)
            {
                return false;
            }
            GlobalSystemParam.SetGlobalParams(strs);

            sysInfo = new SystemInfo();
            return sysInfo.CheckGlobleParamWpf(strs);
        }
        /// <summary>
        /// 初始化系统信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitSysInfo()
        {
            string sqlText;
            DataSet dset;

            sqlText = @"select * from ZSYDB.TB_LOCALPARAM where PARAMPROPERTY='CP'";
            dset = (DataSet)dataOperate.ExecuteDataSet(sqlText);

            var sysInfos = new SystemInfoEntity();
            // With no 'CP' row an empty SystemInfoEntity is still published and Cpcode keeps its
            // earlier value; when several rows match, only the first is read.
            if (dset.Tables[0].Rows.Count <= 0)
            {
                SysInformation.SysInfo = sysInfos;
                return;
            }

            sysInfos.HostIP = (((DataRow)dset.Tables[0].Rows[0])["HOSTIP"]).ToString();
            sysInfos.HostPort = (((DataRow)dset.Tables[0].Rows[0])["PARAMVALUE"]).ToString();
            GlobalSystemParam.Cpcode = (((DataRow)dset.Tables[0].Rows[0])["RESERVED1"]).ToString();
            SysInformation.SysInfo = sysInfos;
        }
        /// <summary>
        /// 初始化易储申报数据资料
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitYcsbYzInfo()
        {
            string sqlText;
            try
            {
                var pubInterfaceMethod = new PlatformProcessing();
                var interfaceclasslibrary = new InterfaceClassLibrary();
                sqlText = pubInterfaceMethod.GetPlatFormBusinessSql();
                // The platform SQL takes precedence; the AmbientEnvirManageUnit option node is
                // read only when it is null or empty.
                if (string.IsNullOrEmpty(sqlText))
                {
                    var optionXMLManager = new OptionXMLManager();
                    sqlText = (string)optionXMLManager.FindNodeInnerText("AmbientEnvirManageUnit");
                }
                YcsbYZInfo ycsbYZInfo = (YcsbYZInfo)interfaceclasslibrary.GetYCSBXX(sqlText);
                if (ycsbYZInfo != null)
                {
                    GlobalSystemParam.TheAreaCode = ycsbYZInfo.GATACCTNO;
                    //如果是苏州
                    if (ycsbYZInfo.GATACCTNO.Equals("01"))
                    {
                        GlobalSystemParam.DeclareFeldVerwirrung = FeldVerwirrungVersion.苏州;
                    }
                    if (ycsbYZInfo.HXLB.Equals("02"))
                    {
                        GlobalSystemParam.DeclarationWays = DeclarationWays.商检;
                    }
                }
                // Test mode overrides whatever the query produced, including when it returned
                // nothing.
                if (GlobalSystemParam.IsYCSBTest)
                {
                    GlobalSystemParam.DeclarationWays = DeclarationWays.商检;
                    GlobalSystemParam.TheAreaCode = "GZHXF000058";
                }
            }
            catch (Exception ex)
            {

                // Nothing is rethrown, so the method returns normally with the globals possibly
                // only partly updated.
                HandlerErrorInfo.HandleException(ex, "InitYcsbYzInfo");
            }
        }
    }
}
