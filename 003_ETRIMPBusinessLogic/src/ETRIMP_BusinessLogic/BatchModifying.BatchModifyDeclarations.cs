/*
 * Reads declaration rows by period, copies the previous December's summary row into a new row for
 * the current period, and reads field mappings from ConfigFile/SbStandard.xml. BatchModifySBData
 * checks the prior-year December nsb_sb row first and calls UpdateSbDataWithNd only when that row
 * is absent or has just been reset. Each config reader loads the XML file on its own and returns
 * null when the file cannot be loaded. Errors while walking the XML are rethrown wrapped in a new
 * Exception. All database work goes through dataOperate's QueryData and ExecuteSql.
 */
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;

namespace ETRIMP_BusinessLogic
{
    public partial class BatchModifying
    {
        /// <summary>
        /// 根据申报年月获取申报数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet Get_nsbsb_sbym(string sb_ym)
        {
            // Single quotes are doubled so the value stays inside the quoted SQL literal, so O'x
            // becomes O''x; a null argument becomes an empty string.
            string sql = string.Format(@"select * from nsb_sb where sb_ym='{0}'", (sb_ym ?? string.Empty).Replace("'", "''"));
            return dataOperate.QueryData(sql);
        }

        /// <summary>
        /// 根据申报的ID获取明细数据
        /// </summary>
        /// <param name="nsb_ID"></param>
        /// <returns></returns>
        public IList<T> Get_nsbListData<T>(string nsb_ID)
        {
            // Uses the same quote doubling as above; dataOperate.QueryData<T> maps the returned
            // rows to T.
            string sql = "select * from nsb_sbcyjg where  nsb_ID='" + (nsb_ID ?? string.Empty).Replace("'", "''") + "'";
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 获取外商投资和海中申报数据
        /// </summary>
        /// <param name="m_sb_ym">申报年月</param>
        /// <returns></returns>
        public DataSet Get_tshzsb_sbym(string m_sb_ym)
        {
            // Runs the same query as Get_nsbsb_sbym, so both return the same rows for the same
            // period.
            string sql = string.Format(@"select * from nsb_sb where sb_ym='{0}'", (m_sb_ym ?? string.Empty).Replace("'", "''"));
            return dataOperate.QueryData(sql);
        }

        /// <summary>
        /// 遍历申报，进行批量修改
        /// </summary>
        /// <param name="sbym">申报年月 格式yyyyMM </param>
        private void BatchModifySBData(string sbym)
        {
            // sbym must have at least four leading year digits, because Substring(0, 4) below
            // throws on anything shorter; for "202401" the year part gives 2023 and dyear becomes
            // "202312".
            string QueryStr = null;
            // canRun stays false if sbym is before 200501 or if the December row already has a
            // non-empty cq, and then nothing is copied.
            bool canRun = false;//是否可以运行sql语句

            //1月的申报数据可以修改12月的重置状态和申报年度
            int yearMonth = (sbym.Substring(0, 4).ConvertTo<int>() - 1);
            //上一年的12月
            string dyear = yearMonth.ToString() + "12";

            //判断是否需要计算申报日期所属年月的上一年月
            if (sbym.ConvertTo<int>() >= 200501)
            {
                // This matches rows whose sb_ym equals dyear. For dyear "202312" only sb_ym
                // "202312" qualifies.
                QueryStr = "select * from nsb_sb where sb_ym ='" + dyear + "'";
                DataSet m_sbdatatbl = (DataSet)dataOperate.QueryData(QueryStr);
                try
                {
                    // A missing or empty result means no December declaration exists, so the copy
                    // is allowed at once in the else branch.
                    if (m_sbdatatbl != null && m_sbdatatbl.Tables.Count != 0 && m_sbdatatbl.Tables[0].Rows.Count != 0)
                    {
                        // Only the first returned row decides whether the reset and the copy
                        // happen.
                        DataRow row = m_sbdatatbl.Tables[0].Rows[0];
                        //判断是否已更新过
                        if (row["cq"].ToString() == "" && row["sb_ym"].ToString().ConvertTo<int>() >= dyear.ConvertTo<int>())
                        {
                            // The update hits every nsb_sb row for that period, clearing cq and
                            // setting cq_gj to '0'; when cq is already non-empty this branch is
                            // skipped and canRun stays false.
                            string updatesql = "update nsb_sb set cq = '', cq_gj = '0' where sb_ym = '" + row["sb_ym"].ToString() + "'";
                            dataOperate.ExecuteSql(updatesql);
                            canRun = true;
                        }
                    }
                    else
                    {
                        canRun = true;
                    }
                }
                finally
                {
                    // Disposing in finally releases the DataSet even when the update throws.
                    if (m_sbdatatbl != null)
                    {
                        m_sbdatatbl.Dispose();
                    }
                }
            }
            // Reached with canRun true either after the December reset or when no December
            // declaration was found.
            if (canRun)
            {
                //构建查询上年12月申报数据的sql语句
                string sqlSbds = "select * from SbdYjNsbSbds where ym='" + dyear + "'";
                // Reads the December summary row from SbdYjNsbSbds, whose ym column uses the same
                // yyyyMM form.
                DataSet sbdsData = (DataSet)dataOperate.QueryData(sqlSbds);
                try
                {
                    if (sbdsData != null && sbdsData.Tables.Count > 0 && sbdsData.Tables[0].Rows.Count > 0)
                    {
                        // The count returned by the insert is not used here, and nothing runs when
                        // the December summary table has no rows.
                        UpdateSbDataWithNd(sbdsData, sbym, dyear);
                    }
                }
                finally
                {
                    if (sbdsData != null)
                    {
                        sbdsData.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 根据上年12月的数据生成本期的申报数据
        /// </summary>
        /// <param name="sbdsData">上年12月的申报数据</param>
        /// <param name="sbym">申报年月</param>
        /// <param name="lastYm">上年12月</param>
        private int UpdateSbDataWithNd(DataSet sbdsData, string sbym, string lastYm)
        {
            // Only the first December row is copied; a DBNull column turns into an empty string,
            // and Convert.ToDecimal throws on that.
            DataRow row = sbdsData.Tables[0].Rows[0];
            decimal nd = Convert.ToDecimal(row["nd"].ToString());
            decimal sbds = Convert.ToDecimal(row["sbds"].ToString());
            decimal qcye = Convert.ToDecimal(row["qcye"].ToString());
            decimal qmye = Convert.ToDecimal(row["qmye"].ToString());
            decimal yjse = Convert.ToDecimal(row["yjse"].ToString());
            // ce is the balance change qmye minus qcye; with qcye 100 and qmye 150, ce is 50.
            decimal ce = 0 - qcye + qmye;
            // The December yjse is carried into the new row as sqyjse.
            decimal sqyjse = yjse;

            // Each call inserts a row with a fresh Guid ID, ym set to the current period and sym
            // set to the December period; the decimals go in as quoted text in current-culture
            // format.
            string insertsql = "insert into SbdYjNsbSbds(ID,ym,sym,nd,sbds,qcye,qmye,yjse,ce,sqyjse) values('"
                + Guid.NewGuid().ToString() + "','" + (sbym ?? string.Empty).Replace("'", "''") + "','" + (lastYm ?? string.Empty).Replace("'", "''") + "','" + nd + "','" + sbds + "','"
                + qcye + "','" + qmye + "','" + yjse + "','" + ce + "','" + sqyjse + "')";
            return dataOperate.ExecuteSql(insertsql);
        }
        # region  配置文件内容
        /// <summary>
        /// 从Xml映射文件中当前申报版本节点下读取实体及其字段的属性
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Dictionary<string, object>> LoadEntitiesDictionary()
        {

            // The outer key is each element name under the version node; the inner dictionary
            // holds that element's attributes plus one entry, under its own name, with the field
            // map keyed by modelValue.
            Dictionary<string, Dictionary<string, object>> EntityDictionary = new Dictionary<string, Dictionary<string, object>>();
            // The path is resolved against the application base directory, not the working
            // directory.
            string xmlPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "ConfigFile/SbStandard.xml");
            XmlDocument xmlDoc = new XmlDocument();

            XmlReaderSettings set = new XmlReaderSettings();
            set.IgnoreComments = true;//忽略掉配置文件里注释的节点
            XmlReader reader;

            // 装载Config文件
            try
            {
                reader = XmlReader.Create(xmlPath, set);  //过滤掉配置文件里注释的节点
                xmlDoc.Load(reader);
            }
            catch
            {
                // Any load failure, including a missing file or malformed XML, returns null
                // instead of throwing.
                return null;
            }

            try
            {
                // If no child is named after the current version type, root is null and the loop
                // below throws, and that exception is wrapped and rethrown.
                XmlElement root = xmlDoc.DocumentElement[GlobalSystemParam.CurrentSBVersionType.ToString()];

                foreach (XmlElement rootChildElement in root.ChildNodes)
                {
                    //实体对象属性集
                    Dictionary<string, object> entityDic = new Dictionary<string, object>();
                    //遍历并记录实体属性
                    foreach (XmlAttribute rootAttribute in rootChildElement.Attributes)
                        entityDic.Add(rootAttribute.Name, rootAttribute.Value);

                    //存放实体的属性对象文本框键值对
                    Dictionary<string, Dictionary<string, string>> EntityElementDictionary =
                       new Dictionary<string, Dictionary<string, string>>();
                    // Each child of an entity element is one field; its attributes become that
                    // field's dictionary.
                    foreach (XmlElement eee in rootChildElement)
                    {
                        Dictionary<string, string> elementDictionary = new Dictionary<string, string>();
                        foreach (XmlAttribute eeeAttribute in eee.Attributes)
                            elementDictionary.Add(eeeAttribute.Name, eeeAttribute.Value);

                        if (eee.SelectSingleNode("titleStandardScale") != null)
                        {
                            // The optional titleStandardScale child text is stored under that key;
                            // an attribute of the same name would make Add throw.
                            elementDictionary.Add("titleStandardScale", eee.SelectSingleNode("titleStandardScale").InnerText);
                        }

                        //添加实体字段的文本框控件
                        EntityElementDictionary.Add(elementDictionary["modelValue"], elementDictionary);
                    }
                    // A field with a duplicate modelValue, or an entity attribute matching the
                    // element name, makes Add throw before this point or here.
                    entityDic.Add(rootChildElement.Name, EntityElementDictionary);
                    EntityDictionary.Add(rootChildElement.Name, entityDic);
                }
                return EntityDictionary;
            }
            catch (Exception ex)
            {
                // The new exception's message is the full text of the original, including its
                // stack trace.
                throw new Exception(ex.ToString(), ex);
            }
        }


        /// <summary>
        /// 模型对象和模块视图 关系的实体KEY值对应的控件ID集合
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetMatchFiledDic()
        {
            // The result maps each Relative child's modelValue to a dictionary from field
            // modelValue to viewValue.
            Dictionary<string, Dictionary<string, string>> MatchFieldDic = new Dictionary<string, Dictionary<string, string>>();
            string xmlPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "ConfigFile/SbStandard.xml");
            XmlDocument xmlDoc = new XmlDocument();

            XmlReaderSettings set = new XmlReaderSettings();
            set.IgnoreComments = true;//忽略掉配置文件里注释的节点
            XmlReader reader;

            // 装载Config文件
            try
            {
                reader = XmlReader.Create(xmlPath, set);  //过滤掉配置文件里注释的节点
                xmlDoc.Load(reader);
            }
            catch
            {
                return null;
            }

            try
            {
                // A missing Relative node leaves root null, so the loop throws and the error is
                // rethrown wrapped.
                XmlElement root = xmlDoc.DocumentElement["Relative"];

                // A child without modelValue or viewValue throws a NullReferenceException, and a
                // repeated modelValue throws an ArgumentException; both are wrapped below.
                foreach (XmlElement rootChildElement in root.ChildNodes)
                {
                    //实体对象属性集  key：实体元素名
                    Dictionary<string, string> entityDic = new Dictionary<string, string>();

                    //实体元素添加（模块视图|实体元素）
                    foreach (XmlElement eee in rootChildElement.ChildNodes)
                        entityDic.Add(eee.Attributes["modelValue"].Value, eee.Attributes["viewValue"].Value);

                    //添加实体名字段
                    MatchFieldDic.Add(rootChildElement.Attributes["modelValue"].Value.ToString(), entityDic);
                }
                return MatchFieldDic;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }


        /// <summary>
        /// 加载配置文件ConfigFile/SbStandard.xml
        /// </summary>
        /// <param name="MatchFiled">模块视图和模型对象对应关系的字段</param>
        /// <returns></returns>
        private IList<string> LoadConfig(string MatchFiled)
        {
            // Collects the text nodes of every grandchild under the node named MatchFiled, in
            // document order.
            IList<string> comp = new List<string>();
            string xmlPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "ConfigFile/SbStandard.xml");
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings set = new XmlReaderSettings();
            set.IgnoreComments = true;//忽略掉配置文件里注释的节点
            XmlReader reader;

            // 装载Config文件
            try
            {
                reader = XmlReader.Create(xmlPath, set);  //过滤掉配置文件里注释的节点
                xmlDoc.Load(reader);
            }
            catch
            {
                return null;
            }

            try
            {
                XmlElement root = xmlDoc.DocumentElement[MatchFiled];
                if (root == null)
                {
                    // A missing node gives null, the same as a file that cannot be loaded, so
                    // callers cannot tell the two apart.
                    return null;
                }
                foreach (XmlElement comprooe in root.ChildNodes)
                {
                    // Each child node is cast to XmlText, so an element nested here throws an
                    // InvalidCastException, which is wrapped and rethrown.
                    foreach (XmlText result in comprooe)
                    {
                        comp.Add(result.InnerText);
                    }
                }
                return comp;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 获得模型对象和模块视图对应关系的字段
        /// </summary>
        /// <param name="EntityDictionary">Xml映射文件中EntityElement节点的Attributes属性的字典等</param>
        /// <param name="EntityName">Xml映射文件中EntityElement节点的Attributes 属性</param>
        /// <returns></returns>
        private Dictionary<string, Dictionary<string, string>> GetMatchField(Dictionary<string, Dictionary<string, object>> EntityDictionary, string EntityName)
        {
            // With a LoadEntitiesDictionary result, the only value of this type is the field map
            // stored under the entity's element name; null is returned if none exists.
            Dictionary<string, Dictionary<string, string>> MatchFieldDic = null;
            // An EntityName missing from the dictionary throws a KeyNotFoundException.
            foreach (string de in EntityDictionary[EntityName].Keys)
            {

                if (EntityDictionary[EntityName][de] is Dictionary<string, Dictionary<string, string>>)
                {
                    MatchFieldDic = EntityDictionary[EntityName][de] as Dictionary<string, Dictionary<string, string>>;
                }
            }
            return MatchFieldDic;
        }
        #endregion

        #region 加载字段表属性
        /// <summary>
        /// 获取Xml映射文件中Entity节点的属性及语言节点文本，
        /// 以modelValue为键的字典
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            Dictionary<string, Dictionary<string, string>> EntityDictionary = new Dictionary<string, Dictionary<string, string>>();
            // Unlike the readers above, this overload uses BaseDirectory and loads the file
            // without the comment-skipping reader settings.
            string xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigFile/SbStandard.xml");
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                xmlDoc.Load(xmlPath);
            }
            catch
            {
                return null;
            }
            try
            {
                XmlElement root = xmlDoc.DocumentElement;
                if (root != null)
                {
                    // Selects Entity elements directly under Entities whose modelKey equals
                    // entityName.
                    XmlNodeList nlist = root.SelectNodes(@"Entities/Entity[@modelKey='" + entityName + @"']");
                    if ("nsb_sb" == entityName)
                    {
                        // For nsb_sb the lookup moves under the child of Entities named after the
                        // current version type, replacing the first selection.
                        nlist = root.SelectNodes(@"Entities/" + GlobalSystemParam.CurrentSBVersionType.ToString() + @"/Entity[@modelKey='" + entityName + @"']");
                    }
                    if (nlist != null)
                    {
                        foreach (XmlElement rootChildElement in nlist)
                        {
                            Dictionary<string, string> attributeDic = rootChildElement.Attributes.Cast<XmlAttribute>().ToDictionary(attr => attr.Name, attr => attr.Value);
                            // The text of the language child is added under languageName; entities
                            // without that child simply lack the key.
                            if (rootChildElement.SelectSingleNode(languageName) != null)
                            {
                                XmlNode languageNode = rootChildElement.SelectSingleNode(languageName);
                                if (languageNode != null)
                                {
                                    attributeDic.Add(languageName, languageNode.InnerText);
                                }
                            }
                            // Entries are keyed by modelValue; a missing attribute or a repeated
                            // value throws, and the exception is wrapped and rethrown below.
                            EntityDictionary.Add(rootChildElement.Attributes["modelValue"].Value, attributeDic);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
            // When no Entity element matches, an empty dictionary is returned rather than null.
            return EntityDictionary;
        }
        #endregion
    }
}
