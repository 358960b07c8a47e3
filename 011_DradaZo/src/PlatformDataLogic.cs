/*
 * Gives forms one facade over three back ends: the PluginConfig.xml file beside the executable,
 * the local database reached through a shared DataOperate instance, and a remote platform reached
 * through InterfaceClassLibrary.SDWebInerfaceOperate. The XML readers turn entity and column
 * descriptions into nested dictionaries, and GetEntityProperty's output feeds GetEntityColums.
 * Most database members forward to DataOperate. The few that write SQL text themselves pass string
 * values through EscapeSql before quoting them. Every remote call builds an SDWebInterfaceEntity,
 * serializes it to JSON and sends it, then reports success under the key "data" or failure under
 * "ERR". CheckPort runs netstat and reports failure through GlobalSystemParam.ErrServersMessage
 * rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data;
using System.Diagnostics;
using System.Xml;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DradaZo
{
    public partial class PlatformDataLogic
    {
        #region 成员变量
        /// <summary>
        /// Shared by most database members. SetVersionData and FirstUpdateIntegrationSysinfo build
        /// their own DataOperate instead, so their queries do not go through this instance.
        /// </summary>
        private DataOperate objDataOperate = new DataOperate();
        /// <summary>
        /// Transport for every SD method: each call hands it one JSON string and gets back the raw
        /// response text, which the callers treat as a failure when it is null or empty.
        /// </summary>
        private readonly ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary sdWebInterface = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary();
        #endregion

        /// <summary>
        /// 加载PlugInConfig.xml文件信息
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, Dictionary<string, object>> GetEntityProperty()
        {
            // Result shape: entity element name → (every attribute of that element as a string,
            // plus one extra entry keyed by the element name again, whose value is the column map
            // Column_Name → column attributes). For example, <Emp Class_Name="E"><Col
            // Column_Name="id"/></Emp> becomes {Emp: {Class_Name: "E", Emp: {id: {Column_Name:
            // "id"}}}}.
            Dictionary<string, Dictionary<string, object>> retFlag =
                new Dictionary<string, Dictionary<string, object>>();
            // BaseDirectory is concatenated with no separator, so this relies on it already ending
            // with one.
            string XmlPath = AppDomain.CurrentDomain.BaseDirectory +
                             "PluginConfig.xml";
            XmlDocument objXmlDocument = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            // Comments must be dropped because the loops below cast every child node to
            // XmlElement. A comment node would fail that cast and end the parse in the catch with
            // null.
            settings.IgnoreComments = true; // 忽略xml注释;
            XmlReader reader;
            try
            {
                // Any failure while opening or parsing the file returns null without logging.
                // Failures in the second try block are logged.
                reader = XmlReader.Create(XmlPath, settings);
                objXmlDocument.Load(reader);
            }
            catch
            {
                return null;
            }
            try
            {
                #region 实体列表
                // Entities are read from the Entities child of the root element. If that child is
                // missing, theDocument is null, the foreach throws, and the method logs and
                // returns null.
                XmlElement theDocument = objXmlDocument.DocumentElement["Entities"];
                foreach (XmlElement xmlNode in theDocument.ChildNodes)
                {
                    Dictionary<string, object> entityAttribute =
                        new Dictionary<string, object>();
                    foreach (XmlAttribute objXmlAttribute in xmlNode.Attributes)
                    {
                        // XML forbids duplicate attribute names on one element, so these Adds
                        // cannot collide with each other.
                        entityAttribute.Add(objXmlAttribute.Name, objXmlAttribute.Value);
                    }
                    Dictionary<string, Dictionary<string, string>> entityColumn =
                        new Dictionary<string, Dictionary<string, string>>();
                    #region 获取实体属性
                    // Enumerates the entity element's child nodes; each one describes a single
                    // column.
                    foreach (XmlElement xmlChildNode in xmlNode)
                    {
                        Dictionary<string, string> colDescription =
                                new Dictionary<string, string>();
                        foreach (XmlAttribute objXmlAttribute in xmlChildNode.Attributes)
                        {
                            colDescription.Add(objXmlAttribute.Name, objXmlAttribute.Value);
                        }
                        // A SYSTYPE_NAME child element is copied by its inner text. If the column
                        // also has an attribute of that name, Add throws and the whole result
                        // becomes null.
                        if (xmlChildNode.SelectSingleNode("SYSTYPE_NAME") != null)
                        {
                            colDescription.Add("SYSTYPE_NAME", xmlChildNode.SelectSingleNode("SYSTYPE_NAME").InnerText);
                        }
                        // Every column needs a Column_Name attribute that is unique within its
                        // entity. A missing one throws KeyNotFoundException and a repeated one
                        // throws ArgumentException; both end in the catch with null.
                        entityColumn.Add(colDescription["Column_Name"], colDescription);
                    }

                    #endregion
                    // The column map is stored under the element's own name, next to the
                    // attributes. GetEntityColums finds it by its type, not by this key. An entity
                    // attribute named the same as the element would make this Add throw.
                    entityAttribute.Add(xmlNode.Name, entityColumn);
                    // Two entity elements with the same name throw here, so entity element names
                    // must be unique.
                    retFlag.Add(xmlNode.Name, entityAttribute);
                }
                #endregion
                return retFlag;
            }
            catch (Exception ex)
            {
                // Any structural problem is logged and reported as null, never as a partly filled
                // dictionary, so callers must check for null.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "PlatformDataLogic.GetEntityProperty");
                return null;
            }
        }

        /// <summary>
        /// 获取实体属性
        /// </summary>
        /// <param name="entityAttribute"></param>
        /// <param name="entityName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(
            Dictionary<string, Dictionary<string, object>> entityAttribute, string entityName)
        {
            // Scans the entity's entries and keeps the one whose value is a column map. Attribute
            // values are strings, so the as-cast gives null for them. When nothing matches, null
            // is returned; if several matched, the last in enumeration order would win.
            Dictionary<string, Dictionary<string, string>> entityColums = null;
            // An entityName missing from the dictionary throws KeyNotFoundException here, and
            // nothing in this method catches it. The dictionary is expected to come from
            // GetEntityProperty.
            foreach (string key in entityAttribute[entityName].Keys)
            {
                Dictionary<string, Dictionary<string, string>> obj =
                    entityAttribute[entityName][key] as Dictionary<string, Dictionary<string, string>>;
                if (obj != null)
                {
                    entityColums = obj;
                }
            }
            return entityColums;
        }

        /// <summary>
        /// 获取实体中文列名称
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName
            , string languageName)
        {
            // Maps each Column_Name to that column's attributes, plus the text of a child selected
            // by languageName when one exists. The file is read again on every call; nothing is
            // cached.
            Dictionary<string, Dictionary<string, string>> retFlag =
                new Dictionary<string, Dictionary<string, string>>();
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + "PluginConfig.xml";
            XmlDocument objXmlDocument = new XmlDocument();
            // With no resolver set, loading does not fetch external resources such as DTDs.
            objXmlDocument.XmlResolver = null;

            try
            {
                // A missing or malformed file returns null. Failures after loading are logged and
                // return whatever was gathered, so null means the file itself could not be read.
                objXmlDocument.Load(xmlPath);
            }
            catch
            {
                return null;
            }
            try
            {
                // Load already rejects a document with no root element, so this check only guards
                // the XPath call below.
                XmlElement theDocument = objXmlDocument.DocumentElement;
                if (theDocument != null)
                {
                    // Looks for Entity elements directly under the root whose Class_Name equals
                    // entityName, then for their Column children. The path differs from
                    // GetEntityProperty, which reads from an Entities child. With no match the
                    // list is empty and so is the result. A name containing a single quote breaks
                    // the expression, which ends in the catch.
                    XmlNodeList xnl = theDocument.SelectNodes("Entity[@Class_Name='" + entityName + "']/Column");
                    if (xnl != null)
                    {
                        foreach (XmlElement xmlNode in xnl)
                        {
                            // Cast is needed because XmlAttributeCollection is non-generic.
                            // ToDictionary then keys by attribute name, which XML keeps unique
                            // within an element.
                            IEnumerable<XmlAttribute> s = Enumerable.Cast<XmlAttribute>(xmlNode.Attributes);
                            Dictionary<string, string> dicDescription =
                                s.ToDictionary(c => c.Name, c => c.Value);

                            // languageName is evaluated as an XPath relative to the column, and
                            // the selected node's text is stored under that same key. If the
                            // column also has an attribute with that name, Add throws and the loop
                            // stops in the catch.
                            if (xmlNode.SelectSingleNode(languageName) != null)
                            {
                                XmlNode languageNameNode = xmlNode.SelectSingleNode(languageName);
                                if (languageNameNode != null)
                                    dicDescription.Add(languageName, languageNameNode.InnerText);
                            }
                            // A column without Column_Name throws NullReferenceException, and a
                            // repeated one throws ArgumentException. Either way the catch logs the
                            // error and the columns added so far are returned.
                            retFlag.Add(xmlNode.Attributes["Column_Name"].Value, dicDescription);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "PlatformDataLogic.LoadEntitiesDictionary");
            }
            // Returned even after an error, possibly holding only the columns read before it.
            return retFlag;
        }
        /// <summary>
        /// 获取实体中文列名称
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName
            , string languageName, out string entiyName)
        {
            // Starts empty so the out value is defined even when the file loads but the entity is
            // missing.
            entiyName = string.Empty;
            Dictionary<string, Dictionary<string, string>> retFlag =
                new Dictionary<string, Dictionary<string, string>>();
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + "PluginConfig.xml";
            XmlDocument objXmlDocument = new XmlDocument();
            objXmlDocument.XmlResolver = null;

            try
            {
                objXmlDocument.Load(xmlPath);
            }
            catch
            {
                return null;
            }
            try
            {
                XmlElement theDocument = objXmlDocument.DocumentElement;
                if (theDocument != null)
                {
                    // SelectSingleNode returns the first matching entity or null. With null, the
                    // next line throws, the catch logs it, and the caller gets an empty dictionary
                    // with entiyName still empty. A matching entity without a Table_Name attribute
                    // fails the same way.
                    XmlNode eighty =
                        theDocument.SelectSingleNode("Entity[@Class_Name='" + entityName + "']");
                    entiyName = eighty.Attributes["Table_Name"].Value.ToString();
                    // Unlike the other overload, this reads every child node, not only Column
                    // elements, and comments were not stripped at load. Any child that is not an
                    // element fails the XmlElement cast and ends the loop in the catch, keeping
                    // the columns read so far.
                    XmlNodeList xnl = eighty.ChildNodes;
                    if (xnl != null)
                    {
                        foreach (XmlElement xmlNode in xnl)
                        {
                            IEnumerable<XmlAttribute> s = Enumerable.Cast<XmlAttribute>(xmlNode.Attributes);
                            Dictionary<string, string> dicDescription =
                                s.ToDictionary(c => c.Name, c => c.Value);

                            if (xmlNode.SelectSingleNode(languageName) != null)
                            {
                                XmlNode languageNameNode = xmlNode.SelectSingleNode(languageName);
                                if (languageNameNode != null)
                                    dicDescription.Add(languageName, languageNameNode.InnerText);
                            }
                            // Every child element must carry a unique Column_Name, or the catch
                            // ends the loop early.
                            retFlag.Add(xmlNode.Attributes["Column_Name"].Value, dicDescription);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "PlatformDataLogic.LoadEntitiesDictionary");
            }
            return retFlag;
        }


        #region 通用操作
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value can sit inside a '...' SQL literal: it's
            // becomes it''s. A null value passes through as null, which string.Format and
            // concatenation render as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取表列名
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetTableColNames(string tableName)
        {
            // Forwards unchanged. QueryEntityByColum uses the same DataOperate call to validate
            // column names.
            return objDataOperate.GetTableColNames(tableName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryEntityByColum<T>(string tableName, string column, string colValue)
        {
            // The column name goes into the SQL text unquoted, so it is accepted only if it
            // matches one of the table's own column names, ignoring case. A null list or an
            // unknown name throws ArgumentException, with paramName column, before any query runs.
            List<string> colNames = objDataOperate.GetTableColNames(tableName);
            if (colNames == null || !colNames.Contains(column, StringComparer.OrdinalIgnoreCase))
                throw new ArgumentException("列名无效: " + column, "column");
            // Example: column User_Name and value a'b produce the condition where
            // User_Name='a''b'. A null colValue produces where User_Name=''. The condition is
            // passed to QueryEntityList together with the table name.
            return objDataOperate.QueryEntityList<T>(tableName, string.Format("where {0}='{1}'", column, EscapeSql(colValue)));
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int InsertData(Dictionary<string,object> dicData, string tableName)
        {
            // Parameters arrive as (data, table), but DataOperate.Insert takes (table, data). The
            // returned int is passed back unchanged.
            return objDataOperate.Insert(tableName, dicData);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateData(Dictionary<string, object> dicData, string tableName, string keyName)
        {
            // keyName is forwarded along with the data and the table name. The bool comes straight
            // from DataOperate.Update.
            return objDataOperate.Update(dicData, tableName, keyName);
        }
         /// <summary>
        /// 数据查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryData<T>(string sqlStr)
        {
            // sqlStr is forwarded verbatim, so callers must build and escape their own SQL.
            return objDataOperate.QueryData<T>(sqlStr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteSql(string sql)
        {
            // ToString on a string returns the same text. A null sql throws NullReferenceException
            // here, before DataOperate is reached.
            return objDataOperate.ExecuteSql(sql.ToString());
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="condition"></param>
        /// <param name="groupby"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentIndex"></param>
        /// <param name="recordOut"></param>
        /// <param name="orderby"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPagingGroupBy<T>(string tablename, string condition, string groupby,
            int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            // Same values in a different order: orderby moves ahead of pageSize and currentIndex.
            // recordOut holds whatever DataOperate assigns to it.
            return objDataOperate.QueryAndPagingGroupBy<T>(tablename, condition, groupby, orderby,
                pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 添加注册信息
        /// </summary>
        /// <param name="regCode"></param>
        /// <param name="regTime"></param>
        /// <param name="userCount"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddReg_Info(string regCode, string regTime, int userCount)
        {
            // Holds the reformatted date for cz_date. It stays empty unless regTime has exactly
            // eight characters.
            string sqlStr = "";
            #region 使用时间处理
            // An eight-character regTime in yyyyMMdd form is split and rejoined as yyyy-MM-dd,
            // which Convert.ToDateTime can parse below. Only the length is checked, not whether
            // the characters are digits, so callers must pass an eight-character date.
            if (regTime.Length == 8)
            {
                string[] dates = new string[5];
                // Substring(0,4) gives the year, (4,2) the month and (6,2) the day. The hyphen
                // slots sit between them in the five-part array that Concat joins.
                dates[0] = regTime.Substring(0, 4);
                dates[1] = "-";
                dates[2] = regTime.Substring(4, 2);
                dates[3] = "-";
                dates[4] = regTime.Substring(6, 2);
                sqlStr = string.Concat(dates);
            }
            #endregion
            StringBuilder sbSql = new StringBuilder();
            // Six columns are listed, and the two Append calls below supply the six values in the
            // same order.
            sbSql.Append("insert into i_reg_info(");
            sbSql.Append("reg_id,reg_code,reg_time,reg_usercount,");
            sbSql.Append("reg_sycount,cz_date) values(");
            // reg_id is a new GUID in hyphenated D form (36 characters), so every call inserts a
            // new row. reg_time keeps the raw regTime, not the hyphenated text. userCount is
            // written as quoted text into both reg_usercount and reg_sycount, so the two start out
            // equal.
            sbSql.Append("'" + Guid.NewGuid().ToString("D") + "','" + EscapeSql(regCode) + "','" + EscapeSql(regTime) + "','" + userCount + "',");
            // cz_date comes from sqlStr, parsed and reformatted as yyyy-MM-dd, so the only text it
            // can hold is digits and hyphens.
            sbSql.Append("'" + userCount + "','" + Convert.ToDateTime(sqlStr).ToString("yyyy-MM-dd") + "')");

            // Success means at least one affected row. Nothing here catches exceptions, so
            // database errors reach the caller.
            if (objDataOperate.ExecuteSql(sbSql.ToString()) > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取机器信息
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet GetReg_Info()
        {
            // Returns every row of i_reg_info. The cast throws InvalidCastException if QueryData
            // returns anything other than a DataSet.
            DataSet datasetIntegration = (DataSet)objDataOperate.QueryData("select * from i_reg_info");
            return datasetIntegration;
        }

        /// <summary>
        /// DL系统服务登录
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet GetDLServerLogin(string name, string pwd)
        {
            DataSet datasetIntegration;
            string sqlStr;
            // The password is hashed before the comparison, so yhda_mis_mm is matched against the
            // stored hash, never the plain text. The hash is placed inside an N'' Unicode literal.
            pwd = ETRIMP_Common.CommonFunctions.StringToMD5Hash(pwd); //加密
            string[] strArray = new string[5];
            // Matches rows whose phone column equals name and whose yhda_state is 0. An empty
            // DataSet means no active row matched both the phone and the hash.
            strArray[0] = "Select * from dl_yhda where yhda_lxr_sj_phone='";
            strArray[1] = EscapeSql(name);
            strArray[2] = "' and yhda_state=0 and yhda_mis_mm=N'";
            strArray[3] = pwd;
            strArray[4] = "'";
            sqlStr = string.Concat(strArray);
            // The cast throws InvalidCastException if QueryData returns another type.
            datasetIntegration = (DataSet)objDataOperate.QueryData(sqlStr);
            return datasetIntegration;
        }

        /// <summary>
        /// 执行Sql（通过用户）
        /// </summary>
        /// <param name="username"></param>
        /// <param name="methodName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CommonMethod(string username,string methodName, string systype = "", object[] pams = null)
        {
            // systype and pams default to an empty string and null. DeleteDLDBFile calls the same
            // DataOperate method directly.
            objDataOperate.CommonMethod(username, methodName, systype, pams);
        }
        /// <summary>
        /// 执行sql语句，返回首行首列
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Object GetExecuteScalar(string sql)
        {
            // Returns the first column of the first row as DataOperate gives it. The type is
            // object, so callers cast it.
            return objDataOperate.ExecuteScalar(sql);
           
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet cpcode_nsrdj_no_fv(string cpcode, string nsrlb_no)
        {
            String sql;
            string[] sqlParts = new string[5];
            // Selects active (yhda_state=0) rows where yhda_cpbm equals cpcode and
            // yhda_lxr_sj_phone equals nsrlb_no. Both values are escaped before quoting.
            sqlParts[0] = "Select * FROM dl_yhda WHERE yhda_cpbm='";
            sqlParts[1] = EscapeSql(cpcode);
            sqlParts[2] = "' and yhda_state=0 and yhda_lxr_sj_phone='";
            sqlParts[3] = EscapeSql(nsrlb_no);
            sqlParts[4] = "'";
            sql = string.Concat(sqlParts);
            return (DataSet)objDataOperate.QueryData(sql);
        }


        /// <summary>
        /// 复制数据库文件至服务目录下
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CopyDLDBFile(int qylx, string cpcode, string nsrdj_no)
        {
            // All three values pass straight through, and the bool is DataOperate's own result.
            return objDataOperate.CopyDLDBFile(qylx, cpcode, nsrdj_no);
        }


        /// <summary>
        /// 删除服务目录下的数据库文件
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeleteDLDBFile(string cpcode, string nsrdj_no) 
        {
            // The deletion is delegated: CommonMethod runs under the current login user's ID with
            // a fixed method name and one argument, cpcode and nsrdj_no joined with no separator
            // (A1 and B2 become A1B2). GlobalSystemParam.LoginUser must be set, or this line
            // throws.
            objDataOperate.CommonMethod(ETRIMP_Common.GlobalSystemParam.LoginUser.User_ID, "删除切换服务时数据库", "", new object[] { (cpcode + nsrdj_no) });
            // Always returns true; failures show up only as exceptions from the call above.
            return true;
        }


        /// <summary>
        /// 进行初次更新集成系统里的基本信息
        /// </summary>
        /// <param name="cpcode">产品编码</param>
        /// <param name="cpname">产品名称</param>
        /// <param name="nsrNo"></param>
        /// <param name="shxyNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool FirstUpdateIntegrationSysinfo(string cpcode, string cpname, string nsrNo, string shxyNo)
        {
            DataOperate objDataOperates;
            // A separate DataOperate is built here instead of using the shared field. Both come
            // from the parameterless constructor.
            objDataOperates = new DataOperate();
            // where 1=1 applies no filter, so every row of i_sys_info receives the same four
            // values.
            string sql = "update i_sys_info set sys_cpcode = '{0}',sys_cpname='{1}',sys_nsr_no='{2}',sys_shxy_no = '{3}' where 1=1";
            sql = string.Format(sql, EscapeSql(cpcode), EscapeSql(cpname), EscapeSql(nsrNo), EscapeSql(shxyNo));
            // Returns true when at least one row changed, so an empty table gives false.
            if (objDataOperates.ExecuteSql(sql) > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 设置数据库版本
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet SetVersionData(string path) 
        {
            // This local shadows the field and is built from path, so yc_version is read through
            // it and not through the shared instance.
            DataOperate objDataOperate = new DataOperate(path);
            // Uses Query, not QueryData. The cast throws InvalidCastException if the result is not
            // a DataSet.
            DataSet rtDataSet=(DataSet)objDataOperate.Query("select * from yc_version");
            return rtDataSet;
        
        }
        #endregion

        #region 服务端处理
        /// <summary>
        /// 检查服务端口是否被占用
        /// </summary>
        ///<param name="port">端口号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckPort(string port)
        {
            // Returns true only when port is non-empty, at most five characters, no greater than
            // 65535, and matched by no LISTENING line in the netstat output. Every false result
            // also sets GlobalSystemParam.ErrServersMessage, which callers read for the reason. A
            // true result leaves that message untouched.
            Process newProcess;
            StreamReader reader;
            string res = "";
            string[] strShowArray;
            bool bol = true;
            try
            {
                if (!string.IsNullOrEmpty(port))
                {
                    #region  验证当前端口号是否在范围内
                    // Length is tested first, so a six-digit string fails without being parsed.
                    // 70000 passes the length test but exceeds 65535. A non-numeric string makes
                    // Convert.ToInt32 throw, and the catch turns that into false with its own
                    // message.
                    if (port.Length > 5 || Convert.ToInt32(port) > 65535)
                    {
                        bol = false;
                        ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "端口号超出范围";
                    }
                    #endregion
                    else
                    {
                        #region  操作程序
                        // A new process is started for every check; nothing is reused between
                        // calls.
                        newProcess = new Process();
                        // netstat -ano runs through cmd /c, which exits when netstat finishes. The
                        // output stream then reaches its end, so the reading loop below
                        // terminates.
                        newProcess.StartInfo = new ProcessStartInfo("CMD.exe", "/c Netstat -ano");
                        // 不显示命令窗口
                        newProcess.StartInfo.CreateNoWindow = true;
                        // 不使用系统外壳程序启动命令行应用程序
                        newProcess.StartInfo.UseShellExecute = false;
                        // 隐藏命令窗口
                        newProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        // 把外部程序输出写到流中
                        newProcess.StartInfo.RedirectStandardOutput = true;
                        // Redirecting standard output requires UseShellExecute to be false, as set
                        // above; otherwise Start throws.
                        newProcess.Start();

                        // 输出的结果
                        reader = newProcess.StandardOutput;

                        while (!reader.EndOfStream)
                        {
                            #region  循环读取
                            // Each line is upper-cased so LISTENING matches whatever case netstat
                            // prints.
                            res = reader.ReadLine().ToUpper();
                            // A line counts as occupied when it contains LISTENING and the text
                            // 0.0: followed by the port, both past its first character. For
                            // example, a wildcard local binding ending in 0.0:8080 matches port
                            // 8080.
                            if (res.IndexOf("LISTENING") > 0 && res.IndexOf("0.0:" + port) > 0)
                            {
                                bol = false;
                                strShowArray = new string[5];
                                strShowArray[0] = "端口号【";
                                strShowArray[1] = port;
                                strShowArray[2] = "】已经被";
                                strShowArray[3] = ETRIMP_Common.GlobalSystemParam.SysName;
                                strShowArray[4] = "占用";
                                ETRIMP_Common.GlobalSystemParam.ErrServersMessage = string.Concat(strShowArray);
                                // The first match is enough, so the rest of the output is not
                                // read.
                                break;
                            }
                            #endregion
                        }
                        // Releases the output stream and the process handle once reading stops.
                        reader.Close();
                        newProcess.Close();
                        #endregion
                    }
                }
                else
                {
                    #region 端口号为空直接提示
                    bol = false;
                    // Null and empty ports fail without starting netstat.
                    ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "访问端口不能为空";
                    #endregion
                }
            }
            catch (Exception ex)
            {
                bol = false;
                // The exception message is included in the text shown to the user.
                ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "检查端口【" + port + "】时出现异常【" + ex.Message;
            }

            return bol;
        }


        /// <summary>
        /// 创建khda.dll文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void create_khdaFile()
        {
            // A new UpdateServersOperate is created on each call, so this class keeps no state for
            // it.
            var objSerOp = new UpdateServersOperate();
            objSerOp.create_khdaFile();
        }

        /// <summary>
        /// 读取khda.dll加密数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadKhdaData()
        {
            var objSerOp = new UpdateServersOperate();
            // Called with true and an empty string. The object result is cast to string, which
            // throws InvalidCastException for any other type.
            return (string)objSerOp.khdaFile_readORwrite(true, "");
        }

        /// <summary>
        /// 删除6个月前的通知
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Del_notes_info()
        {
            string agoDT = "";
            //当前时间6个月前的时间年-月-日
            DateTime NowDT = DateTime.Now.AddMonths(-6);
            // Six months before now, formatted as yyyy-MM-dd to match the notes_date text.
            // AddMonths clamps the day, so starting from the 31st the result falls on the last day
            // of the shorter month.
            agoDT = NowDT.ToString("yyyy-MM-dd");
            if (!string.IsNullOrEmpty(agoDT))
            {
                // Matches notes_date by equality with that one formatted day, so each call removes
                // only notes dated exactly that day. The text holds only digits and hyphens, so no
                // escaping is needed.
                string del_sql = "Delete from dl_notes_info where notes_date='" + agoDT + "'";
                // The affected-row count is discarded, and errors are not caught here.
                this.objDataOperate.ExecuteSql(del_sql);
            }
        }
        #endregion
        /// <summary>
        /// 获取ETR系统基本配置信息
        /// </summary>
        /// <param name="user_name"></param>
        /// <param name="type">类型  1;获取需绑定登陆页面名字</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetSetUpInfo(string user_name, string type)
        {
            // Forwards unchanged; the array comes straight from DataOperate.GetSetUpInfo.
            return this.objDataOperate.GetSetUpInfo(user_name, type);
        }

        /// <summary>
        /// 获取客户端包目录数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetAllKhdaData()
        {
            // Returns the names, not full paths, of the immediate subfolders of Version under the
            // base directory. Files and deeper folders are ignored, and a missing Version folder
            // gives an empty list rather than null.
            List<string> rtFlag=new List<string>();
            string strKHDAGlobalPath = AppDomain.CurrentDomain.BaseDirectory + @"Version";
            if (Directory.Exists(strKHDAGlobalPath))
            {
                DirectoryInfo theFolder = new DirectoryInfo(strKHDAGlobalPath);
                // GetDirectories does not guarantee any order, so callers should not assume the
                // list is sorted.
                foreach (DirectoryInfo NextFolder in theFolder.GetDirectories())
                {
                    // Only the folder name is stored, so callers must rebuild the path under
                    // Version if they need it.
                    rtFlag.Add(NextFolder.Name);
                }
            }
            return rtFlag;
        }

        #region SD Interface Functions
        /// <summary>
        /// SD平台统一用户登录
        /// </summary>
        /// <param name="username"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDUserLogin(string username, string pwd)
        {
            // On success, data holds the returned user_info; otherwise ERR is set. If the response
            // deserializes to null, neither key is set and the dictionary comes back empty.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                // ywlx is the same for every SD method here, and method selects the remote
                // operation.
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "getUserInfoByUserNamePwd";
                // EncodeCBCstr takes the method name and the shared interface key, so the key
                // depends on method and must be computed after method is set.
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                // '+' and '/' are replaced with '-' and '_', so the key sent carries neither
                // character.
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                // In ModeLogin status, NsrdjNo is refreshed from OptionXmlCommon first, because
                // XTTS_SD_ID below copies it. In any other status, the current value is sent.
                if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus ==ETRIMP_Common.CommonEnum.LoginStatus.ModeLogin)
                    ETRIMP_Common.GlobalSystemParam.NsrdjNo = new ElraDor.Model.OptionXmlCommon().GetDLClientNsrdj_no();
                // The password is sent as its StringToMD5Hash, the same form GetDLServerLogin
                // compares against the local database.
                Entities.user_info requestUser = new Entities.user_info()
                 {
                     User_LogName=username,
                     User_Pwd =ETRIMP_Common.CommonFunctions.StringToMD5Hash(pwd),
                     XTTS_SD_ID =ETRIMP_Common.GlobalSystemParam.NsrdjNo
                 };
                // param is serialized on its own and then embedded as a string, so the request
                // body is JSON that contains a JSON string, not a nested object.
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(requestUser);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                // A null or empty response is reported with the fixed remote-access message.
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    // A response whose JSON is the literal null deserializes to null and leaves
                    // retFlag empty.
                    if (interfaceReturn != null)
                    {
                        // Code "1" means success. msg then holds the user as JSON text and is
                        // deserialized a second time.
                        if (interfaceReturn.code == "1")
                        {
                            Entities.user_info returnUser = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.user_info>(interfaceReturn.msg);
                            retFlag["data"] = returnUser;
                        }
                        else
                        {
                            // Unlike the other SD methods, ERR here carries the response code
                            // rather than msg.
                            retFlag["ERR"] = interfaceReturn.code;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                // Exceptions from key encoding, sending or either deserialization all end here
                // with the same text as an empty response. Callers cannot tell these cases apart
                // by the message; only the log separates them.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDClickTheLogin");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }

        /// <summary>
        /// SD平台批量新增和更新用户信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDAddUserInfo(List<Entities.user_info> list)
        {

            // Sends the whole list in one request. On code "1", data holds msg as raw text;
            // otherwise ERR holds msg, which SDAddSaUser searches for the already-exists phrase.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "addUpdUserInfos";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                // The list is serialized as a JSON array, with each user_info carrying whatever
                // fields the caller filled.
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDAddUserInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }

        /// <summary>
        /// 统一平台批量查找用户信息
        /// </summary>
        /// <param name="requestParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDQueryUserInfo(Entities.SDQueryRequestEntity requestParam)
        {
            // The query entity itself is sent as param. On success, data holds a List<user_info>
            // deserialized from msg; any other code puts msg in ERR.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity paramRequest = new Entities.SDWebInterfaceEntity();
                paramRequest.ywlx = "ETRUserLogin";
                paramRequest.method = "batchSelectUserInfos";
                paramRequest.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (paramRequest.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                paramRequest.key = paramRequest.key.Replace("+", "-");
                paramRequest.key = paramRequest.key.Replace("/", "_");
                paramRequest.param = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(paramRequest);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            // msg must be a JSON array here. An object or invalid text throws, and
                            // the catch reports the generic message.
                            List<Entities.user_info> returnUser = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Entities.user_info>>(interfaceReturn.msg);
                            retFlag["data"] = returnUser;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDQueryUserInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }

        /// <summary>
        /// SD平台批量删除用户信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDDeleteUserInfo(List<Entities.user_info> list)
        {
            // Same request and result shape as SDAddUserInfo, but with method deleteUserInfos.
            // data holds msg as text, not a parsed list.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "deleteUserInfos";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDDeleteUserInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }

        /// <summary>
        /// SD平台批量修改用户信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDEditUserInfo(List<Entities.user_info> list)
        {
            // Same pattern with method editUserInfos; data holds msg as text.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "editUserInfos";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDDeleteUserInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }

        /// <summary>
        /// SD平台批量客户端查询查找
        /// </summary>
        /// <param name="requestParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDQueryKhdaInfo(Entities.SDQueryRequestEntity requestParam)
        {
            // On success, data is a List<khda_info> parsed from msg. Any other code puts the fixed
            // prefix followed by msg into ERR.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity paramRequest = new Entities.SDWebInterfaceEntity();
                paramRequest.ywlx = "ETRUserLogin";
                paramRequest.method = "getClientDownloadInfos";
                paramRequest.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (paramRequest.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                paramRequest.key = paramRequest.key.Replace("+", "-");
                paramRequest.key = paramRequest.key.Replace("/", "_");
                paramRequest.param = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(paramRequest);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            // msg that is not a JSON array of client records throws here and ends
                            // in the catch.
                            List<Entities.khda_info> returnUser = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Entities.khda_info>>(interfaceReturn.msg);
                            retFlag["data"] = returnUser;
                        }
                        else
                        {
                            retFlag["ERR"] = "远程访问失败！错误信息：" + interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDQueryKhdaInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }

        /// <summary>
        /// SD平台批量修改用户密码
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDUpdUserPwd(List<Entities.user_info> list)
        {
            // Same pattern with method batchUpdateUserPwd. Callers fill User_Pwd with the hash
            // themselves, as SDAddSaUser does.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "batchUpdateUserPwd";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDEditUserInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }


        /// <summary>
        /// SD平台批量添加客户端下载信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDAddKhdaInfo(List<Entities.khda_info> list)
        {
            // Same pattern with batchAddClientDownloadInfo; this overload serializes typed
            // khda_info objects.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "batchAddClientDownloadInfo";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDAddKhdaInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }


        /// <summary>
        /// SD平台批量添加客户端下载信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDAddKhdaInfo(List<Dictionary<string, object>> list)
        {
            // Shares its method name with the typed overload. Each dictionary becomes a JSON
            // object whose property names are its keys, so the caller chooses the field names
            // sent.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "batchAddClientDownloadInfo";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDAddKhdaInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }



        /// <summary>
        /// SD平台批量修改客户端下载信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDEditKhdaInfo(List<Entities.khda_info> list)
        {
            // Same pattern with batchEditClientDownloadInfo; this overload sends typed khda_info
            // objects.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "batchEditClientDownloadInfo";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDEditKhdaInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }


        /// <summary>
        /// SD平台批量修改客户端下载信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDEditKhdaInfo(List<Dictionary<string, object>> list)
        {
            // Dictionary form of the edit call; each dictionary's keys become the JSON property
            // names sent.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "batchEditClientDownloadInfo";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDEditKhdaInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }


        /// <summary>
        /// SD平台批量删除客户端下载信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDDeleteKhdaInfo(List<Entities.khda_info> list)
        {
            // Same pattern with batchDeleteClientDownloadInfo; this overload sends typed khda_info
            // objects.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "batchDeleteClientDownloadInfo";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDDeleteKhdaInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }

        /// <summary>
        /// SD平台批量删除客户端下载信息
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDDeleteKhdaInfo(List<Dictionary<string, object>> list)
        {
            // Dictionary form of the delete call; each dictionary's keys become the JSON property
            // names sent.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            try
            {
                Entities.SDWebInterfaceEntity requestParam = new Entities.SDWebInterfaceEntity();
                requestParam.ywlx = "ETRUserLogin";
                requestParam.method = "batchDeleteClientDownloadInfo";
                requestParam.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (requestParam.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                requestParam.key = requestParam.key.Replace("+", "-");
                requestParam.key = requestParam.key.Replace("/", "_");
                requestParam.param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(requestParam);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            retFlag["data"] = interfaceReturn.msg;
                        }
                        else
                        {
                            retFlag["ERR"] = interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDDeleteKhdaInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }


        /// <summary>
        /// SD平台ETR系统客户端查看可下载客户端包信息
        /// </summary>
        /// <param name="username"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> SDClientQueryKhdaInfo(string username, string pwd)
        {
            // On success, data is a List<khda_info>; otherwise ERR is set, using the same prefixed
            // text as SDQueryKhdaInfo for non-success codes.
            Dictionary<string, object> retFlag = new Dictionary<string, object>();

            // Built before the try, so an exception while building this object is not caught here.
            // NsrdjNo is used as currently set, without the ModeLogin refresh that SDUserLogin
            // performs.
            Entities.user_info requestUser = new Entities.user_info()
            {
                XTTS_SD_ID = ETRIMP_Common.GlobalSystemParam.NsrdjNo,
                User_LogName = username,
                User_Pwd = ETRIMP_Common.CommonFunctions.StringToMD5Hash(pwd)
            };
            try
            {
                Entities.SDWebInterfaceEntity paramRequest = new Entities.SDWebInterfaceEntity();
                paramRequest.ywlx = "ETRUserLogin";
                paramRequest.method = "ETRClientSelectKhdaInfo";
                paramRequest.key = ETRIMP_Common.CommonFunctions.EncodeCBCstr
                    (paramRequest.method, ETRIMP_Common.GlobalSystemParam.SDWebInterfaceKey);
                // param carries the SD ID, login name and hashed password set above.
                paramRequest.param = Newtonsoft.Json.JsonConvert.SerializeObject(requestUser);
                string paramData = Newtonsoft.Json.JsonConvert.SerializeObject(paramRequest);
                string strInterface = sdWebInterface.SDWebInerfaceOperate(paramData);
                if (!string.IsNullOrEmpty(strInterface))
                {
                    Entities.SDWebInterfaceReturnEntity interfaceReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strInterface);
                    if (interfaceReturn != null)
                    {
                        if (interfaceReturn.code == "1")
                        {
                            List<Entities.khda_info> returnUser = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Entities.khda_info>>(interfaceReturn.msg);
                            retFlag["data"] = returnUser;
                        }
                        else
                        {
                            retFlag["ERR"] = "远程访问失败！错误信息：" + interfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SDClientQueryKhdaInfo");
                retFlag["ERR"] = "远程访问失败！请检查端口是否关闭或其他远程访问问题";
            }
            return retFlag;
        }

        /// <summary>
        /// 统一平台添加邮件用户
        /// </summary>
        /// <param name="username">用户账号</param>
        /// <param name="password">用户密码</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SDAddSaUser(string username, string password)
        {
            // Adds a user; if the platform answers that the user already exists, updates that
            // user's password instead. The method returns true only when one of those steps
            // returned data.
            bool IsSuccess = false;
            try
            {
                Entities.user_info user = new Entities.user_info();
                user.XTTS_SD_ID = ETRIMP_Common.GlobalSystemParam.NsrdjNo;
                // UserRoleMB must hold at least one role. An empty list throws, and the catch
                // turns that into false.
                user.Role_ID = ETRIMP_Common.GlobalSystemParam.UserRoleMB[0].Role_ID;
                #region 批量新增修改  
                List<Entities.user_info> list = new List<Entities.user_info>();
                // Each call creates a new User_ID and sends fixed User_Code and User_Name values
                // along with the login name and hashed password.
                user.User_ID = Guid.NewGuid().ToString("D");
                user.User_Code = "EmailCode";
                user.User_LogName = username;
                user.User_Name = "EmailName";
                user.User_Pwd = ETRIMP_Common.CommonFunctions.StringToMD5Hash(password);
                list.Add(user);
                // Trace: a new login returns data, so the method returns true. A taken login
                // returns ERR whose msg contains 已存在, which leads to the update branch. An empty
                // response gives the fixed remote-access ERR, which lacks that text, so the result
                // is false.
                var result = SDAddUserInfo(list);
                if (result.ContainsKey("data"))
                {
                    IsSuccess = true;
                }
                else if (result.ContainsKey("ERR"))
                {
                    // A null msg stored under ERR makes ToString throw, and the catch turns that
                    // into false.
                    if (result["ERR"].ToString().Contains("已存在"))
                    {
                        #region 修改
                        // The update sends no User_ID, only the SD ID, login name, hashed password
                        // and role.
                        List<Entities.user_info> listUpd = new List<Entities.user_info>();
                        Entities.user_info userUpd = new Entities.user_info();
                        userUpd.XTTS_SD_ID = ETRIMP_Common.GlobalSystemParam.NsrdjNo;
                        userUpd.User_LogName = username;
                        userUpd.User_Pwd = ETRIMP_Common.CommonFunctions.StringToMD5Hash(password);
                        userUpd.Role_ID = ETRIMP_Common.GlobalSystemParam.UserRoleMB[0].Role_ID;
                        listUpd.Add(userUpd);
                        // Only data from the password update counts as success. Its ERR is not
                        // inspected, so a failed update returns false.
                        var resultUpd = SDUpdUserPwd(listUpd);
                        if (resultUpd.ContainsKey("data"))
                            IsSuccess = true;
                        #endregion
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from the role lookup or either remote step is logged and yields
                // false.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "PlatformDataLogic.SDAddSaUser");
                IsSuccess = false;
            }
            return IsSuccess;
        }

        #endregion

    }
}
