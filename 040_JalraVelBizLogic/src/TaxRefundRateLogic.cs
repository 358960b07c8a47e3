/*
 * Reads EntityAttribute.xml from the application base directory in three shapes: per-entity column
 * settings, the whole SETTING tree, and text lists under a named node. It also queries the
 * COMMODITYCODE, CODETYPE and HeadForJian data through one DataOperate instance created in the
 * constructor, and copies entity lists into a DataTable by reflection. The XML readers return null
 * when the file cannot be loaded. Other XML failures are rethrown wrapped in a plain Exception.
 * GetEntityColums is meant to receive the dictionary built by the parameterless GetEntityProperty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Data;

using EvmeBex;
using Entities;

namespace JalraVelBizLogic
{
   /// <summary>
   /// Holds no state except the data-layer object. Every XML method re-reads the file on each call.
   /// </summary>
   public class TaxRefundRateLogic
    {
        //定义一个对数据层的引用
        private DataOperate dataOpertae;
        
        /// <summary>
        /// 加载配置文件中实体XML，并按实体名，属性名，属性值组成 **的字典，如：
        /// 实体列中通用设置列出实体的列含义
        /// 
        /// Item{key的组成规则：实体xml中的属性:Value规则为 三级嵌套的字典（foreach返回的不是泛型，而是非泛型IDictionaryEnumerator，）：
        /// |  |   |第二层字典key为 属性名（如：NAME）
        /// |  |   |第二层字典Value为 对应的属性值
        /// |  |Item{key的组成规则：如:Entity属性中 关键字PROPERTY，属性名为:NAME  ，属性值为：实体名
        /// For example:
        /// |  |  90108: 第一层字典key为 实体名 
        /// |  |  {EName=COMMONQUERY, Type=COMMONQUERY, SystemVersionType=90108}第一层字典Value有三个属性，按 属性名,属性值这样的结构组成，列出实体的所属模块的版本 
        /// |  |-------------------------
        /// |  | Item{key为 实体名+PROPERTY+属性名组合的字符串}  第一层字典Vale为 实体属性名的值
        /// +--+--------------------------
        /// 
        /// </summary>
        /// <param name="entityName">实体名对象</param>
        /// <param name="languageName">多国语言选择</param>
        /// <returns>返回值为实体及实体属性字段信息</returns>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName,string languageName)
        {
            //创建返回的实体属性字段信息集合
            Dictionary<string, Dictionary<string, string>> entityAttributeDic
                               = new Dictionary<string, Dictionary<string, string>>();

            //根据项目实际情况可修改XMl文件路径
            string filePath = AppDomain.CurrentDomain.BaseDirectory + @"\EntityAttribute.xml";

            //加载配置了相应实体对象列的XML
            XmlDocument document = new XmlDocument();

            // A file that is missing or malformed yields null. An empty dictionary instead means
            // the file loaded but no PROPERTY matched.
            try
            {

                //加载EntityAttribute.xml
                document.Load(filePath);
            }
            catch
            {
                return null;
            }
            
            try
            {

                //创建XML文档对象
                XmlElement doucmentElement = document.DocumentElement;

                // The XPath matches the current version and entityName as literal attribute text.
                if (doucmentElement != null)
                {
                    //根据查询条件配置，筛选返回符合条件的实体列
                    XmlNodeList nodelist = doucmentElement.SelectNodes(@"SETTING/ENTITY[@SystemVersionType='" + ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString()
                        + "']/PROPERTY[@EName='" + entityName + "']");

                    // Each matched PROPERTY becomes one entry. Its attributes are copied name to
                    // value, plus the text of a child element named languageName when one exists.
                    if (nodelist != null)
                    {
                        //遍历每个PROPERTY节点
                        foreach (XmlElement xmlElment in nodelist)
                        {
                            //获取PROPERTY节点的属性集合
                            Dictionary<string, string> valueNameAndValueDic
                                    = xmlElment.Attributes.Cast<XmlAttribute>().ToDictionary(o => o.Name, o => o.Value);

                            //获取PROPERTY节点的字符串值节点集合，
                            if (xmlElment.SelectSingleNode(languageName) != null)
                            {
                                // languageName is used as an XPath, so the first matching child's
                                // text is stored under the key languageName. If the element also
                                // has an attribute with that exact name, Add throws, and the
                                // exception is wrapped below.
                                XmlNode zt = xmlElment.SelectSingleNode(languageName);
                                //把节点信息添加到字典中
                                if (zt != null)
                                {
                                    // The entry is keyed by the element's EColumns attribute. A
                                    // missing EColumns or two PROPERTY elements with the same
                                    // EColumns throws, ending the whole load.
                                    valueNameAndValueDic.Add(languageName, zt.InnerText);
                                }
                            }

                            //把属性集合添加到字典中
                            entityAttributeDic.Add(xmlElment.Attributes["EColumns"].Value, valueNameAndValueDic);
                        }

                    }
                }
            }
            catch(Exception error)
            {
                // The new exception's message is the full ToString of the original, which is also
                // kept as the inner exception.
                throw new Exception(error.ToString(), error);
            }
            //返回实体属性字段信息集合
            return entityAttributeDic;
        }

        #region 加载配置文件下的实体属性，并以键值对形式返回
        /// <summary>
        /// 加载配置文件下的实体属性，并以键值对形式返回，
        /// 形式如：.**.***.***.***.***.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, object>> GetEntityProperty()
        {
            //把返回的字典集合 Z
            Dictionary<string, Dictionary<string, object>> z = new Dictionary<string, Dictionary<string, object>>();
            //获取文件路径 X
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\EntityAttribute.xml";

            //加载xml文件 X
            XmlDocument XmlDocument = new XmlDocument();

            // Comments are dropped because the loop below casts every child of SETTING to
            // XmlElement. A comment node there would throw InvalidCastException.
            XmlReaderSettings settings = new XmlReaderSettings();

            settings.IgnoreComments = true;//忽略文档里面的注释 X
            try
            {
                XmlReader reader = XmlReader.Create(path, settings);
                XmlDocument.Load(reader);//通过指定路径加载xml文件 X
            }
            catch
            {
                // As in LoadEntitiesDictionary, a load failure gives null rather than an
                // exception.
                return null;
            }
            // DocumentElement["SETTING"] is the first child element named SETTING. If there is
            // none, reading its Attributes throws a NullReferenceException, which is wrapped
            // below.
            try
            {
                //获取文档对象 X
                XmlElement docuElement = XmlDocument.DocumentElement["SETTING"];
                //返回到字典
                Dictionary<string, object> k = new Dictionary<string, object>();
                //获取属性
                foreach (XmlAttribute temp in docuElement.Attributes)
                {
                    // SETTING's own attributes go into k as string values.
                    k.Add(temp.Name, temp.Value);//加入集合 X
                }
                
                //泛型字典 T
                Dictionary<string, Dictionary<string, string>> p = new Dictionary<string, Dictionary<string, string>>();


                // Each child element of SETTING becomes a string dictionary of its attributes.
                // When a ZH child element exists, its text is added under the key "ZH".
                foreach (XmlElement col in docuElement)
                {

                    Dictionary<string, string> tt = new Dictionary<string, string>();
                    foreach (XmlAttribute tempcol in col.Attributes)
                    {
                        tt.Add(tempcol.Name, tempcol.Value);
                    }
                    ///根据ZH、EN界面显示的使用不同列显示
                    if (col.SelectSingleNode("ZH") != null)
                    { tt.Add("ZH", col.SelectSingleNode("ZH").InnerText); }
                    // Children are keyed by their EColumns value. A duplicate or missing EColumns
                    // throws.
                    p.Add(tt["EColumns"], tt);
                }

                // The result nests as z["SETTING"] = k, where k holds SETTING's attributes plus
                // k["SETTING"] = p, the map of EColumns to column settings. An attribute on
                // SETTING that is itself named SETTING would make this Add throw.
                k.Add(docuElement.Name, p);

                //加入集合
                z.Add("SETTING", k);
                return z;
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString(), e);
            }
        }
        #endregion

        #region 加载配置文件下的实体属性，并以键值对形式返回
        /// <summary>
        /// Returns the last value in entityAttribute[entityName] that is a nested string
        /// dictionary, or null when none is. For output from GetEntityProperty() with entityName
        /// "SETTING", the attribute strings are skipped and p is returned. An entityName not in the
        /// dictionary throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute, string entityName)
        {
            //根据参数，获取相应的值 存入temp
            Dictionary<string, Dictionary<string, string>> temp = null;
            foreach (string str in entityAttribute[entityName].Keys)
            {
                // The as cast turns the string attribute values into null, so only the nested
                // dictionary is kept.
                Dictionary<string, Dictionary<string, string>> entityAttr = entityAttribute[entityName][str] as Dictionary<string, Dictionary<string, string>>;
                if (entityAttr != null)
                {
                    //把值存入返回的值temp
                    temp = entityAttr;
                }
            }
            //返回返回的值
            return temp;
        }
        #endregion

        /// <summary>
        /// 根据节点名称，返回该节点下各子节点的文本值List。
        /// </summary>
        /// <param name="str">节点名称</param>
        /// <returns></returns>
        public IList<string> GetEntityProperty(string str)
        {
            //存储值
            IList<string> l = new List<string>();
            //读取文件路径
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\EntityAttribute.xml";
            //实例化xml文件
            XmlDocument XmlDocument = new XmlDocument();
            ///忽略文档里面的注释
            XmlReaderSettings settings = new XmlReaderSettings();
            // Comments are dropped because every child node of the named node is cast to
            // XmlElement in the loop.
            settings.IgnoreComments = true;

            try
            {
                //指定路径加载xml文件
                XmlReader reader = XmlReader.Create(path, settings);
                XmlDocument.Load(reader);
            }
            catch
            {
                return null;
            }
            try
            {
                //获取文档基节点
                XmlElement docuElement = XmlDocument.DocumentElement[str];
                // Null here means the root has no child element named str, the same value returned
                // when the file fails to load.
                if (docuElement == null)
                {
                    return null;
                }

                // Each child element must contain only text nodes, because every node inside it is
                // cast to XmlText. For example, <X><A>a</A><B>b</B></X> with str "X" gives
                // ["a","b"]. A nested element would throw and be wrapped.
                foreach (XmlElement col in docuElement.ChildNodes)
                {
                    foreach (XmlText text in col)
                    {
                        l.Add(text.InnerText);
                    }
                }

                return l;

            }
            catch (Exception e)
            {
                throw new Exception(e.ToString(), e);
            }
        }

        #region 查询commoditycode表，根据条件返回询列表
        /// <summary>
        /// 查询返回商品编码集合
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="groupby">分组条件</param>
        /// <param name="pageSize">每页显示条数</param>
        /// <param name="currentIndex">当前第几页</param>
        /// <param name="recordOut">返回查询出来数据总条数</param>
        /// <returns>返回商品编码集合</returns>
        public IList<Entities.CommodityCode> QueryCmcodeInfo(string condition, string groupby, int pageSize, int currentIndex, out int recordOut,string[] orderby)
        {
            // Filtering, grouping, ordering and paging are all passed through to
            // DataOperate.QueryAndPagingGroupBy for COMMODITYCODE. The total matching count comes
            // back through recordOut.
            int record = 0;

            IList<Entities.CommodityCode> cmcodeList = dataOpertae.QueryAndPagingGroupBy<Entities.CommodityCode>(@"COMMODITYCODE", condition, groupby, orderby, pageSize, currentIndex, out record);

            recordOut = record;
            return cmcodeList;
        }
        #endregion

        #region 查询COMMODITYCODE表得到商品编码表的版本
        /// <summary>
        /// 查询COMMODITYCODE表得到商品编码表的版本
        /// </summary>
        /// <returns>商品编码表的版本</returns>
        public string QueryCmcodeVersion()
        {

            string sqlVersion = "SeLeCt max(VERSION) as VERSION FrOM COMMODITYCODE";
            // MAX without GROUP BY returns one row even when the table is empty, and its NULL
            // becomes "" through DBNull.ToString. A null result therefore comes only from a null
            // DataSet or a result with no rows.
            DataSet _ds = dataOpertae.Query(sqlVersion);

            if (_ds != null)
            {
                // Only the first table of the DataSet is read.
                if (_ds.Tables[0].Rows.Count > 0)
                {

                    return _ds.Tables[0].Rows[0]["VERSION"].ToString();
                }
            }

            return null;

        }
        #endregion

        #region 查询COMMODITYCODE表，得到有多少条符合查询条件的数据
        /// <summary>
        /// 查询COMMODITYCODE表，得到有多少条符合查询条件的数据
        /// </summary>
        /// <param name="condition">符合条件的数据数量</param>
        /// <returns></returns>
        public int QueryCmcodeCnt(string condition)
        {
            // The row count for the condition is computed by DataOperate.GetDataAmount.
            return dataOpertae.GetDataAmount("COMMODITYCODE", condition);
        }
        #endregion

        #region 获取产品类型
        /// <summary>
        /// 获取产品类型,isPath为1时判断取成品编号还是料件编号
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string IsManufacturingOrForeignTrade(string path="")
        {
            // A non-empty path looks up a CODETYPE name through a parameter table: SYS_PARAM when
            // GlobalSystemParam.isY is set, aa_param otherwise. An empty path reads HTYPEITEM from
            // HeadForJian instead.
            object htypeitem = null;
            string sql = "";
            if (!string.IsNullOrEmpty(path))
            {
                if (ETRIMP_Common.GlobalSystemParam.isY)
                {
                    // Only the exact value "1" selects the first parameter, with fallback '0'. Any
                    // other non-empty path selects the second, with fallback '1'.
                    if(path =="1")
                     sql = "select PT,PNAME from CODETYPE where PT=isnull((select Top 1 value from SYS_PARAM where PARAM_NAME ='成品编号') , '0') ";
                    else
                    {
                     sql = "select PT,PNAME from CODETYPE where PT=isnull((select Top 1 value from SYS_PARAM where PARAM_NAME ='料件编号') , '1') ";

                    }
                }
                else
                {
                    if(path =="1")
                        sql = "select PT,PNAME from CODETYPE where PT=isnull((select Top 1 value from aa_param where param_id ='成品编号'), '0') ";
                    else
                        sql = "select PT,PNAME from CODETYPE where PT=isnull((select Top 1 value from aa_param where param_id ='料件编号'), '1') ";
                }
                // isnull means a missing parameter row still queries CODETYPE, using PT '0' or
                // '1'. The PNAME column is read through DataScalar_L against
                // GlobalSystemParam.LocalBaseName.
                htypeitem = dataOpertae.DataScalar_L(sql, ETRIMP_Common.GlobalSystemParam.LocalBaseName, "PNAME");
                  
            }
            else
            {
                sql = "select HTYPEITEM from HeadForJian";
                htypeitem = dataOpertae.GetDataScalar(sql);
            }

            // The item maps to "2" when its text equals the literal below, to "3" for any other
            // non-empty text, and to "" when it is null or empty.
            if (htypeitem != null)
            {
                if (htypeitem.ToString().Length > 0)
                {
                    if (htypeitem.ToString().Equals("手册"))
                    {
                        return "2";
                    }
                    else
                    {
                        return "3";
                    }
                }
            }
            return "";

        }

        #endregion

        #region  查询时转换成DataTable
        /// <summary>
        /// 查询时转换成DataTable
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="list">实体是List集合</param>
        /// <param name="designateTable">loadEntitiesDictionary方法得到Dictionary集合</param>
        /// <returns>返回查询的数据集</returns>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            // An empty list returns the table unchanged. Otherwise the properties of the first
            // element's runtime type are used for every row.
            if (list.Count > 0)
            {
                PropertyInfo[] propertyInformations = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow row = designateTable.NewRow();
                    foreach (PropertyInfo info in propertyInformations)
                    {
                        //如果数据集存在该属性
                        if (designateTable.Columns.Contains(info.Name))
                        {
                            // Only properties whose type name is exactly DateTime are written as
                            // "yyyy-MM-dd" strings. A nullable DateTime reports the name
                            // Nullable`1 and is copied as is.
                            if (info.PropertyType.Name == "DateTime")
                            {
                                DateTime dt = Convert.ToDateTime(info.GetValue(list[i], null));
                                row[info.Name] = dt.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                object obj = info.GetValue(list[i], null);
                                // Properties without a matching column are skipped. Table columns
                                // without a matching property stay at their defaults.
                                row[info.Name] = obj;
                            }
                        }
                    }
                    // Rows are appended to the caller's table, which is also the returned object.
                    designateTable.Rows.Add(row);
                }
            }
            return designateTable;
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public TaxRefundRateLogic()
        {
            // The only DataOperate instance, used by the query methods. The XML methods do not
            // touch it.
            dataOpertae = new DataOperate();
        }
        #endregion
    }
}
