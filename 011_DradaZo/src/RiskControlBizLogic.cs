/*
 * Business-logic facade for risk-control data that sends most database work to one shared
 * DataOperate instance. Its queries are assembled by string concatenation, and the private
 * EscapeSqlValue doubles single quotes in values before they are placed inside quoted SQL
 * literals. A second group of methods reads config\attributesforbiu.xml under the application base
 * directory and turns entity and column definitions into nested dictionaries. GetEntityColums
 * works on the exact shape that GetEntityProperty returns, so those two must be used together.
 * Several Get…Sql methods only return SQL text; the caller runs it through ExecuteSql or
 * UserDefineExecute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Xml;
using System.Data;
using System.IO;
using ElraDor;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DradaZo
{
    public partial class RiskControlBizLogic
    {

        #region 私有变量

        /// <summary>
        /// Every query, insert and update below goes through this one instance, so all of them
        /// share whatever connection handling DataOperate provides.
        /// </summary>
        private readonly DataOperate dataOperate = new DataOperate();

        private readonly InterfaceClassLibrary interfaceClassLibrary = new InterfaceClassLibrary();

        private CloudBackupLogic _cloudBackup;
        /// <summary>
        /// Created on first access and then reused; no lock guards the creation.
        /// </summary>
        private CloudBackupLogic cloudBackup { get { return _cloudBackup ?? (_cloudBackup = new CloudBackupLogic()); } }
        #endregion


        /// <summary>
        /// 通过泛型集合，将指定数据表转换为实体集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public IList<T> DataTableToList<T>(DataTable dt)
        {
            return dataOperate.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 读取builder\config文件定义的参数
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, object>> GetEntityProperty()
        {
            //读取文件存储路径
            string File = AppDomain.CurrentDomain.BaseDirectory + "config\\attributesforbiu.xml";
            XmlDocument doc = new XmlDocument();
            XmlReader sr;
            try
            {
                // Comments are skipped because the loops below cast every child node to
                // XmlElement, and a comment node would fail that cast.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                sr = XmlReader.Create(File, settings);
                doc.Load(sr);
            }
            catch
            {
                // A missing or unreadable file returns null rather than throwing, so callers must
                // check for null; errors in the file's structure are thrown further down instead.
                return null;
            }
            try
            {
                // Result shape: one entry per child element of EntityAttribute, keyed by the
                // element name. Each entry holds that element's attributes as strings, plus one
                // extra entry under the element's own name that holds its column dictionary.
                Dictionary<string, Dictionary<string, object>> DicAttributs = new Dictionary<string, Dictionary<string, object>>();

                //获取文档的根节点
                XmlElement Att = doc.DocumentElement["EntityAttribute"];
                foreach (XmlElement x in Att.ChildNodes)
                {
                    Dictionary<string, object> childDefault = new Dictionary<string, object>();
                    foreach (XmlAttribute attr in x.Attributes)
                    {
                        childDefault.Add(attr.Name, attr.Value);
                    }
                    Dictionary<string, Dictionary<string, string>> EntityDefault = new Dictionary<string, Dictionary<string, string>>();
                    // Each child element of an entity is one column definition, stored by its Name
                    // attribute together with its other attributes and an optional DefaultValue
                    // text.
                    foreach (XmlElement m in x)
                    {
                        Dictionary<string, string> valueDic = new Dictionary<string, string>();
                        foreach (XmlAttribute att in m.Attributes)
                        {
                            valueDic.Add(att.Name, att.Value);
                        }
                        if (m.SelectSingleNode("DefaultValue") != null)
                        {
                            valueDic.Add("DefaultValue", m.SelectSingleNode("DefaultValue").InnerText);
                        }
                        // A column without a Name attribute throws KeyNotFoundException, and two
                        // columns with the same Name throw ArgumentException; both are wrapped by
                        // the catch below.
                        EntityDefault.Add(valueDic["Name"], valueDic);
                    }
                    // This is added under the element's own name, so it throws if the element also
                    // has an attribute with that name.
                    childDefault.Add(x.Name, EntityDefault);
                    DicAttributs.Add(x.Name, childDefault);
                }
                return DicAttributs;
            }
            catch (Exception e)
            {
                // Any parse failure is rethrown with the full original text as the message and the
                // original exception kept as InnerException.
                throw new Exception(e.ToString(), e);
            }
        }

        /// <summary>
        /// 根据属性名称获取实体中的属性列表
        /// </summary>
        /// <param name="entityAttribute"></param>
        /// <param name="entityName"></param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute, string entityName)
        {
            Dictionary<string, Dictionary<string, string>> dicColums = null;

            // Throws KeyNotFoundException if entityName is absent. Apart from the column
            // dictionary, every value here is a string attribute, so only the nested entry added
            // by GetEntityProperty passes the cast; if none passes, null is returned.
            foreach (var key in entityAttribute[entityName].Keys)
            {
                Dictionary<string, Dictionary<string, string>> tempDic = entityAttribute[entityName][key] as Dictionary<string, Dictionary<string, string>>;
                if (tempDic != null)
                {
                    dicColums = tempDic;
                }

            }
            return dicColums;
        }
        /// <summary>
        /// 读取builder\config文件定义的参数
        /// </summary>
        /// <param name="entityName">实体名称</param>
        /// <param name="languageName">语言名</param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            Dictionary<string, Dictionary<string, string>> dicColumns = new Dictionary<string, Dictionary<string, string>>();
            //读取文件存储路径
            string file = AppDomain.CurrentDomain.BaseDirectory + "config\\attributesforbiu.xml";
            XmlDocument doc = new XmlDocument();//创建XmlDocument类生成xml节点以及文档注释
            // With no resolver, the load does not fetch external DTDs or entities that the file
            // refers to.
            doc.XmlResolver = null;
            try
            {
                doc.Load(file);
            }
            catch
            {
                // As in GetEntityProperty, a load failure gives null while later structural errors
                // throw.
                return null;
            }
            try
            {
                //获取Document对象(此为文档树的根节点)
                XmlElement root = doc.DocumentElement;
                if (root != null)
                {
                    //获取文档的根节点
                    XmlNodeList childNodes = root.SelectNodes("EntityAttribute/" + entityName + "/Column");
                    if (childNodes != null)
                    {
                        foreach (XmlElement comboxNode in childNodes)
                        {
                            Dictionary<string, string> dic = comboxNode.Attributes.Cast<XmlAttribute>().ToDictionary(x => x.Name, x => x.Value);
                            // The language text is optional: for example, with languageName "CN" a
                            // Column holding a CN child element gains a "CN" entry, and a Column
                            // without one keeps only its attributes.
                            if (comboxNode.SelectSingleNode(languageName) != null)
                            {
                                XmlNode tempNode = comboxNode.SelectSingleNode(languageName);
                                if (tempNode != null)
                                {
                                    dic.Add(languageName, tempNode.InnerText);
                                }
                            }
                            // Keyed by the Name attribute; a missing Name throws
                            // NullReferenceException and a duplicate Name throws
                            // ArgumentException, and both are wrapped below.
                            dicColumns.Add(comboxNode.Attributes["Name"].Value, dic);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString(), e);
            }
            return dicColumns;
        }

        /// <summary>
        /// 从builder\config\attributesforbiu.xml中读取指定列的value集合
        /// </summary>
        /// <param name="entityName">表名【对应的实体名】</param>
        /// <param name="languageName">语言名【对应列的描述】</param>
        /// <param name="entiyName">实体名称</param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName, out string entiyName)
        {
            // The out value is set first, so it stays empty when the file cannot be loaded and
            // null is returned.
            entiyName = string.Empty;
            Dictionary<string, Dictionary<string, string>> dicColumns = new Dictionary<string, Dictionary<string, string>>();
            //读取文件存储路径
            string file = AppDomain.CurrentDomain.BaseDirectory + "config\\attributesforbiu.xml";
            XmlDocument doc = new XmlDocument();//创建XmlDocument类生成xml节点以及文档注释
            doc.XmlResolver = null;
            try
            {
                doc.Load(file);
            }
            catch
            {
                return null;
            }
            try
            {
                //获取Document对象(此为文档树的根节点)
                XmlElement root = doc.DocumentElement;
                if (root != null)
                {
                    //获取文档的根节点
                    XmlNode parentNodes = root.SelectSingleNode("EntityAttribute/" + entityName);
                    // If the entity element is absent, parentNodes is null and this line throws;
                    // the error is wrapped by the catch below. The element must also carry an
                    // Entity attribute.
                    entiyName = parentNodes.Attributes["Entity"].Value.ToString();
                    // Unlike the first overload, every child element is taken as a column, not
                    // only those named Column.
                    XmlNodeList childNodes = parentNodes.ChildNodes;
                    if (childNodes != null)
                    {
                        foreach (XmlElement comboxNode in childNodes)
                        {
                            Dictionary<string, string> dic = comboxNode.Attributes.Cast<XmlAttribute>().ToDictionary(x => x.Name, x => x.Value);

                            if (comboxNode.SelectSingleNode(languageName) != null)
                            {
                                XmlNode tempNode = comboxNode.SelectSingleNode(languageName);
                                if (tempNode != null)
                                {
                                    dic.Add(languageName, tempNode.InnerText);
                                }
                            }
                            dicColumns.Add(comboxNode.Attributes["Name"].Value, dic);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString(), e);
            }
            return dicColumns;
        }

        /// <summary>
        /// Thin wrapper that only reorders the arguments for DataOperate; the orderby params array
        /// is passed to it in fourth position.
        /// </summary>
        public IList<T> QueryAndPagingGroupBy<T>(string tablename, string condition, string groupby, int pageSize, int currentIndex, out int recordOut, params string[] orderby)
        {

            return dataOperate.QueryAndPagingGroupBy<T>(tablename, condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        public IList<T> QueryEntityByColum<T>(string tableName, string column, string colValue)
        {
            // Only the value is escaped and quoted; column is inserted as given, so it must be a
            // real column name.
            return dataOperate.QueryEntityList<T>(tableName, string.Format("{0}='{1}'", column, EscapeSqlValue(colValue)));
        }

        public IList<T> QueryData<T>(string sqlStr)
        {
            return dataOperate.QueryData<T>(sqlStr);
        }
        public DataSet QueryTable(string sql)
        {
            return dataOperate.QueryTable(sql);
        }
        public object GetSclareData(string sql)
        {
            return dataOperate.GetSclareData(sql);
        }

        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="condition">查询条件集合</param>
        /// <returns></returns>
        public IList<T> QueryAllData<T>(List<string> condition, string tabName)
        {
            string strSql = "";
            StringBuilder strBuilder = new StringBuilder();
            string strWhere = "";
            if (condition != null && condition.Count > 0)
            {
                foreach (string con in condition)
                {
                    // Each condition becomes a quoted, escaped item followed by a comma: ["a","b"]
                    // gives " 'a', 'b',".
                    strBuilder.Append(string.Format(" '{0}',", EscapeSqlValue(con)));
                }
            }
            if (strBuilder.Length > 0)
            {
                // Removes the one trailing comma, so the example above becomes " 'a', 'b'".
                strWhere = strBuilder.Remove(strBuilder.Length - 1, 1).ToString();
            }

            // tabName only chooses which risk table is read; any other name leaves strSql empty
            // and passes that empty string to QueryData.
            if (tabName == "Pub_Xtdyb_DataInfo")
            {
                strSql = " SELECT * FROM t_risk_khtzd AS c " + strWhere + ")";
            }

            if(tabName=="T_Pub_Dwxxb_HttzdInfo")
            {
                strSql = " SELECT * FROM t_risk_ljxmttzd AS c " + strWhere + ")";
            }

            return dataOperate.QueryData<T>(strSql);
        }

        public IList<T> QueryDataByWhereIn<T>(string tableName, string fieldID, List<string> ListID)
        {
            string strSql = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            // Builds the same comma-separated list of quoted, escaped IDs as the Ghs queries
            // below. An empty list leaves an empty IN () clause.
            for (int i = 0; i < ListID.Count; i++)
            {
                strBuilder.AppendFormat(" '{0}',", EscapeSqlValue(ListID[i]));
            }
            // tableName and fieldID are concatenated as given; only the ID values are escaped.
            strSql = "SELECT * FROM " + tableName + " where " + fieldID + " IN (" + strBuilder.ToString().TrimEnd(',') + ")";
            return dataOperate.QueryData<T>(strSql);
        }

        public DataTable QueryGxHtAmt(List<string> listHtNo)
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (string htNo in listHtNo)
            {
                // Each contract number is formatted by DataOperate rather than by EscapeSqlValue.
                strBuilder.AppendFormat("{0},", dataOperate.FormatFieldContent(htNo));
            }
            string strSql = string.Format("SELECT sum(htAmt) FROM t_pub_xmhtb where htNo in ({0})", strBuilder.ToString().TrimEnd(','));
            // Returns the first result table, which holds a single row with the summed htAmt. That
            // value is DBNull when no contract matches.
            return dataOperate.Query(strSql).Tables[0];
        }

        public IList<T> QueryGhsDataByTzdIdList<T>(List<string> ListID)
        {
            string resSql = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                strBuilder.AppendFormat(" '{0}',", EscapeSqlValue(ListID[i]));
            }
            // The left join keeps every requested application row. Contact columns come only from
            // a matching T_XMGK_JBXXB record with Sfhx=1 and are null otherwise; Remark is exposed
            // as tyghs_bz.
            resSql = string.Format(@"
SELECT A.*,B.LinkMan,B.LinkTel,B.LinkTel,B.Remark as 'tyghs_bz' from T_RISK_GhsTzdSQB AS A left JOIN 
 (SELECT LinkMan,LinkTel,Phone,LinkMail,Remark,FZDW,RowGUID FROM T_XMGK_JBXXB WHERE Sfhx=1) B 
ON A.FZRGGuid=B.RowGUID where A.RowGuid IN ( {0})", strBuilder.ToString().TrimEnd(','));
            return dataOperate.QueryData<T>(resSql);
        }

        public IList<T> QuerySCGhsDataByTzdIdList<T>(List<string> ListID)
        {
            string resSql = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                strBuilder.AppendFormat(" '{0}',", EscapeSqlValue(ListID[i]));
            }
            // Same query as QueryGhsDataByTzdIdList, but read from the _SC table.
            resSql = string.Format(@"
SELECT A.*,B.LinkMan,B.LinkTel,B.LinkTel,B.Remark as 'tyghs_bz' from T_RISK_GhsTzdSQB_SC AS A left JOIN 
 (SELECT LinkMan,LinkTel,Phone,LinkMail,Remark,FZDW,RowGUID FROM T_XMGK_JBXXB WHERE Sfhx=1) B 
ON A.FZRGGuid=B.RowGUID where A.RowGuid IN ( {0})", strBuilder.ToString().TrimEnd(','));
            return dataOperate.QueryData<T>(resSql);
        }


        public IList<T> QueryCpxxDataByHzdIdListSC<T>(List<string> ListID)
        {
            string resSql = string.Empty;
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                strBuilder.AppendFormat(" '{0}',", EscapeSqlValue(ListID[i]));
            }
            // The source depends on the running system type: the declare-center build reads every
            // column of the table, and other builds read a fixed column list from the view.
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.DeclareCenter)
            {
                resSql = string.Format(@"Select * from T_RISK_SCJD_YJXDB WHere rowguid in( {0})", strBuilder.ToString().TrimEnd(','));
            }
            else
            {
                resSql = string.Format(@"Select RowGUID,SBSL,htqdrq,Wxtsrq,Fzjgqk,SBKL,JD_NUM,GCLCSL,WHFF,JHSJ,ZBRWSM,ZBFS,Lxbgtjwjs,RecordTime,InfoSource,LJGCDJLX,Remark,
ProjectGUID,XMXDGUID,XdxmID,XMBH,Xdyy,Ghswj,Xdml,Jsnr,Gcsz,Xdzj,Je,Lxbgtjwjs,Beizhu,JSDW_GUID,SGDW_GUID,JLDW_GUID,BG_TYPE 
From View_RISK_CPXXHB WHere RowGUID in( {0})", strBuilder.ToString().TrimEnd(','));
            }
            return dataOperate.QueryData<T>(resSql);
        }

        /// <summary>
        /// Same as QueryGxHtAmt, but it matches contracts by rowguid instead of by htNo.
        /// </summary>
        public DataTable QueryCkshXmHtAmt(List<string> listHtId)
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (string htId in listHtId)
            {
                strBuilder.AppendFormat("{0},", dataOperate.FormatFieldContent(htId));
            }
            string strSql = string.Format("SELECT sum(htAmt) FROM t_pub_xmhtb where rowguid in ({0})", strBuilder.ToString().TrimEnd(','));
            return dataOperate.Query(strSql).Tables[0];
        }

        /// <summary>
        /// 获取数据库字段
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>字段名列表</returns>
        public List<string> GetTableColNames(string tableName)
        {
            return dataOperate.GetTableColNames(tableName);
        }

        public bool UserDefineExecute(List<string> list)
        {
            return dataOperate.UserDefineExecute(list);
        }

        /// <summary>
        /// 单条数据更新
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecuteSql(string sql)
        {
            return dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// 数据插入
        /// </summary>
        /// <param name="dicData">待插入的键/值对</param>
        /// <param name="tableName">表名</param>
        /// <returns>受影响的行数</returns>
        public int InsertData(Dictionary<string, object> dicData, string tableName)
        {
            return dataOperate.Insert(tableName, dicData);
        }


        /// <summary>
        /// 数据插入
        /// </summary>
        /// <param name="dicData">待插入的键/值对</param>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public string GetInsSql(Dictionary<string, object> dicData, string tableName)
        {
            return dataOperate.GetInsSql(tableName, dicData);
        }



        /// <summary>
        /// 数据批量插入
        /// </summary>
        /// <param name="dicData">待插入的键/值对</param>
        /// <param name="tableName">表名</param>
        /// <returns>受影响的行数</returns>
        public int InsertData(Dictionary<string, Dictionary<string, object>> dicData, string tableName)
        {
            int count = 0;
            // Each row is inserted by its own Insert call and the affected counts are summed; the
            // outer keys are ignored. For example, three single-row inserts return 3.
            foreach (Dictionary<string, object> dic in dicData.Values)
            {
                count += dataOperate.Insert(tableName, dic);
            }
            return count;
        }

         /// <summary>
        /// 数据更新
        /// </summary>
        /// <param name="dicData">待更新的键/值对</param>
        /// <param name="tableName">表名</param>
        /// <param name="keyName">主键名称</param>
        /// <returns>受影响的行数</returns>
        public bool UpdateData(Dictionary<string, object> dicData, string tableName, string keyName)
        {
            return dataOperate.Update(dicData, tableName, keyName);
        }


        /// <summary>
        /// 数据更新--生成更新的SQL，非执行
        /// </summary>
        /// <param name="dicData">待更新的键/值对</param>
        /// <param name="tableName">表名</param>
        /// <param name="keyName">主键名称</param>
        public string GetUpdSql(Dictionary<string, object> dicData, string tableName, string keyName)
        {
            return dataOperate.GetUpdSql(dicData, tableName, keyName);
        }

        /// <summary>
        /// 根据Entity获取Insert的Sql
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public string GetKhhInsertSql(Customer entity)
        {
            // Builds the SQL text only and does not run it. The value list below must keep the
            // same order as this column list.
            string insertSql = @"insert into T_RISK_KHH(
                                        hdxy_id,
                                        username,
                                        fddbr,
                                        dfzj1lx,
                                        dfzj1zl,
                                        dfzj2lx,
                                        dfzj2zl,
                                        jbrxm,
                                        jbrgzdw,
                                        jbrzw,
                                        jbrdh,
                                        jbryddh,
                                        jbrcz,
                                        jbrdzyx,
                                        jbrqq,
                                        jbrwx) values(";
            // Every field is quoted as a string. A null field escapes to null, and string
            // concatenation turns that into an empty '' literal.
            insertSql += "'" + EscapeSqlValue(entity.hdxy_id) + "',";
            insertSql += "'" + EscapeSqlValue(entity.username) + "',";
            insertSql += "'" + EscapeSqlValue(entity.fddbr) + "',";
            insertSql += "'" + EscapeSqlValue(entity.dfzj1lx) + "',";
            insertSql += "'" + EscapeSqlValue(entity.dfzj1zl) + "',";
            insertSql += "'" + EscapeSqlValue(entity.dfzj2lx) + "',";
            insertSql += "'" + EscapeSqlValue(entity.dfzj2zl) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbrxm) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbrgzdw) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbrzw) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbrdh) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbryddh) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbrcz) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbrdzyx) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbrqq) + "',";
            insertSql += "'" + EscapeSqlValue(entity.jbrwx) + "')";
            return insertSql;
        }

        /// <summary>
        /// 根据合同协议书的Id获取客户端
        /// </summary>
        /// <param name="hdxy_id"></param>
        /// <returns></returns>
        public string GetKhhByHdxy(string hdxy_id)
        {
            // Returns the SELECT text, not its result.
            string str = "select * from t_risk_khh where hdxy_id ='" + EscapeSqlValue(hdxy_id) + "'";
            return str;
        }

        /// <summary>
        /// 根据In条件拼接Delete语句
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="column"></param>
        /// <param name="inCondition"></param>
        /// <returns></returns>
        public string GetDeleteByColumnInSql(string tabName, string column, string inCondition)
        {
            // inCondition is used verbatim, so the caller must pass an already quoted list such as
            // "'a','b'"; table and column names are also not escaped.
            return "DELETE FROM " + tabName + " WHERE " + column + " IN (" + inCondition + ")";
        }

        /// <summary>
        /// 获取合同项目的累计审核款
        /// </summary>
        /// <param name="ht_id"></param>
        /// <returns></returns>
        public decimal GetSumShAmt(string ht_id, string thisId)
        {
            string strSql = "SELECT SUM(ZB_SHJE) AS ljshje FROM t_risk_ljxmttzd WHERE ht_id='" + EscapeSqlValue(ht_id) + "' ";
            if (!string.IsNullOrEmpty(thisId))
            {
                // When given, thisId leaves out the record currently being edited. For example,
                // rows of 100 and 50 where the 50 row has guid thisId give 100.
                strSql += " and guid<>'" + EscapeSqlValue(thisId) + "'";
            }
            object ljshje = dataOperate.GetSclareData(strSql);
            // SUM over no rows returns DBNull, which maps to 0 here instead of failing in the
            // conversion.
            return ljshje == null || ljshje == DBNull.Value ? 0m : Convert.ToDecimal(ljshje.ToString());
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(object value)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil inside a quoted literal. A null
            // input returns null.
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
