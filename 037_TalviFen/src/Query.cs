/*
 * Builds SQL SELECT text for named data sets. It reads table-join mappings, per-form query text
 * and DataSet types from an assembly chosen by the current declare-system type. Ready-made
 * statements come from the embedded SQL.xml, looked up by "class" key. When none exists, CreateSql
 * reflects the DataSet, selects each column of its first table under alias "a", and LEFT JOINs the
 * tables that TableJoin.xml lists for matching column names. The GetSqlstr family picks
 * hard-coded, configured or generated SQL, then appends the caller's condition text and an ORDER
 * BY built from substring checks for known table names. The join map is static: it is loaded on
 * the first CreateSql call and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Data;
using ETRIMP_Common;

namespace TalviFen
{
    /// <summary>
    /// Query
    /// </summary>
    public class Query
    {
        #region 根据XML中的表名和DataSet中的列名自动创建SQL

        /// <summary>
        /// Maps a column name to its join target, keyed by each entry's colname attribute from
        /// TableJoin.xml. It is static, so one load serves every Query instance, and it stays null
        /// until the first CreateSql call loads it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, MBList> mblist;


        /// <summary>
        /// 建立连接查询SQL语句
        /// </summary>
        /// <param name="frmName">窗口名</param>
        /// <param name="dsName">DataSet名称</param>
        /// <param name="ds_info">DataSet</param>
        /// <returns>SQL SELECT语句</returns>
        public string CreateSql(string frmName, string dsName, ref DataSet ds_info, string sql = "")
        {
            // Lazy load of the shared join map. If the resource stream is missing, the loader
            // returns null, so this check runs again on the next call.
            if (mblist == null)
            {
                LoadJoinList();
            }

            // Join targets for this one statement, keyed by column name. A DataTable never holds
            // two columns with the same name, so Add cannot meet a duplicate here.
            System.Collections.Generic.Dictionary<string, JoinFlag> joinlist = new System.Collections.Generic.Dictionary<string, JoinFlag>();
            // Alias counter. It starts at 97 and is pre-incremented before each join, so every
            // joined table gets an alias from NumToAscii of a distinct value above the start,
            // while the base table is always aliased "a".
            int join_flag = 97;

            string tmp_str = string.Empty;

            #region 重新获取一次数据集，保证这个数据集中有字段

            // Overwrites whatever the caller passed in, so the ref argument comes back as the
            // DataSet built from dsName (or null), and the column list below always reflects that
            // type's schema.
            ds_info = GetDS(dsName);

            #endregion

            if (ds_info == null)
            {
                // No DataSet could be built for dsName, so no SQL is produced; callers get an
                // empty string instead of an exception.
                return "";
            }

            // The statement is assembled in two parts: the select list here and the FROM/JOIN/tail
            // part in sbSQL_f, concatenated only at the return.
            StringBuilder sbSQL_t = new StringBuilder("SELECT ");
            StringBuilder sbSQL_f = new StringBuilder("");

            #region 添加字段名

            // Only the DataSet's first table is used; a DataSet with no tables throws here.
            foreach (DataColumn dc in ds_info.Tables[0].Columns)
            {
                // A caption containing "_JoinSplit_" marks a column of a joined table. It is
                // qualified with the alias of the latest join created so far (or the counter's
                // starting value if there is none yet) instead of "a", so column order decides
                // which join it attaches to.
                if (dc.Caption.IndexOf("_JoinSplit_") > -1)
                {
                    sbSQL_t.Append(ETRIMP_Common.CommonFunctions.NumToAscii(join_flag) + "." + dc.ColumnName.ToString() + ",");
                    continue;
                }

                // A column found in the join map adds one LEFT JOIN, and the column itself is
                // still selected from the base table below.
                if (mblist.ContainsKey(dc.ColumnName.ToString()))
                {
                    // Example: the first mapped column takes ++join_flag = 98 and the second takes
                    // 99, so their joins get the aliases NumToAscii(98) and NumToAscii(99).
                    joinlist.Add(dc.ColumnName.ToString(), new JoinFlag(mblist[dc.ColumnName.ToString()].keyName, mblist[dc.ColumnName.ToString()].tabName, ETRIMP_Common.CommonFunctions.NumToAscii(++join_flag)));
                }

                sbSQL_t.Append("a." + dc.ColumnName.ToString() + ",");
            }
            // Drops the comma after the last column; this relies on at least one column having
            // been appended.
            sbSQL_t.Remove(sbSQL_t.Length - 1, 1);

            #endregion

            #region 添加表名

            // The base table is the first table's name with alias "a", which the select list and
            // every ON clause refer to.
            sbSQL_f.Append(" FROM " + ds_info.Tables[0].TableName + " a ");

            if (joinlist.Count != 0)
            {
                System.Collections.Generic.Dictionary<string, JoinFlag>.ValueCollection joins = joinlist.Values;
                // Each join produces "LEFT JOIN <tabName> <alias> ON a.<keyName> =
                // <alias>.<keyName> ", so the key column must have the same name in both tables.
                foreach (JoinFlag jf in joins)
                {
                    sbSQL_f.Append("LEFT JOIN ");
                    sbSQL_f.Append(jf.tabName);
                    sbSQL_f.Append(" ");
                    sbSQL_f.Append(jf.alias);
                    sbSQL_f.Append(" ON ");
                    sbSQL_f.Append("a.");
                    sbSQL_f.Append(jf.keyName);
                    sbSQL_f.Append(" = ");
                    sbSQL_f.Append(jf.alias);
                    sbSQL_f.Append(".");
                    sbSQL_f.Append(jf.keyName);
                    sbSQL_f.Append(" ");
                }
            }

            // Tail text comes from the sBtext2 attribute of the SQL.xml item whose class equals
            // frmName; it is empty when there is none.
            tmp_str = ReadClassSqlXml(frmName);

            #endregion

            // A non-empty sql argument replaces the configured tail entirely instead of adding to
            // it.
            if (sql != "")
            {
                tmp_str = sql;
            }

            if (tmp_str != "")
            {
                // The tail follows directly after the trailing space of the last JOIN (or of the
                // base alias), so it should begin with its own clause keyword.
                sbSQL_f.Append(tmp_str);
            }

            return sbSQL_t.ToString() + sbSQL_f.ToString();
        }

        /// <summary>
        /// 建立连接查询SQL语句
        /// </summary>
        /// <param name="dsName">DataSet名称</param>
        /// <returns>SQL SELECT语句</returns>
        public string CreateSql(string dsName)
        {
            //建立DataSet
            System.Data.DataSet ds = GetDS(dsName);

            //判断DataSet
            if (ds == null)
            {
                // Guards the DataSet overload below, which does not check for null itself.
                return "";
            }

            return CreateSql(ds);
        }

        /// <summary>
        /// Same generation as the form overload, but it works on a DataSet the caller already has.
        /// Its tail text comes from the SQL.xml item keyed by the DataSet's DataSetName, and there
        /// is no override.
        /// </summary>
        public string CreateSql(System.Data.DataSet ds)
        {
            if (mblist == null)
            {
                LoadJoinList();
            }

            System.Collections.Generic.Dictionary<string, JoinFlag> joinlist = new System.Collections.Generic.Dictionary<string, JoinFlag>();
            int join_flag = 97;

            StringBuilder sbSQL_t = new StringBuilder("SELECT ");
            StringBuilder sbSQL_f = new StringBuilder("");

            string tmp_str = string.Empty;

            #region 添加字段名

            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                if (dc.Caption.IndexOf("_JoinSplit_") > -1)
                {
                    sbSQL_t.Append(ETRIMP_Common.CommonFunctions.NumToAscii(join_flag) + "." + dc.ColumnName.ToString() + ",");
                    continue;
                }

                if (mblist.ContainsKey(dc.ColumnName.ToString()))
                {
                    joinlist.Add(dc.ColumnName.ToString(), new JoinFlag(mblist[dc.ColumnName.ToString()].keyName, mblist[dc.ColumnName.ToString()].tabName, ETRIMP_Common.CommonFunctions.NumToAscii(++join_flag)));
                }

                sbSQL_t.Append("a." + dc.ColumnName.ToString() + ",");
            }
            sbSQL_t.Remove(sbSQL_t.Length - 1, 1);

            #endregion

            #region 添加表名

            sbSQL_f.Append(" FROM " + ds.Tables[0].TableName + " a ");

            if (joinlist.Count != 0)
            {
                System.Collections.Generic.Dictionary<string, JoinFlag>.ValueCollection joins = joinlist.Values;
                foreach (JoinFlag jf in joins)
                {
                    sbSQL_f.Append("LEFT JOIN ");
                    sbSQL_f.Append(jf.tabName);
                    sbSQL_f.Append(" ");
                    sbSQL_f.Append(jf.alias);
                    sbSQL_f.Append(" ON ");
                    sbSQL_f.Append("a.");
                    sbSQL_f.Append(jf.keyName);
                    sbSQL_f.Append(" = ");
                    sbSQL_f.Append(jf.alias);
                    sbSQL_f.Append(".");
                    sbSQL_f.Append(jf.keyName);
                    sbSQL_f.Append(" ");
                }
            }

            // The key is ds.DataSetName, not a form name, so a DataSet whose name has no SQL.xml
            // item gets no tail.
            tmp_str = ReadClassSqlXml(ds.DataSetName);

            #endregion

            if (tmp_str != "")
            {
                sbSQL_f.Append(tmp_str);
            }

            return sbSQL_t.ToString() + sbSQL_f.ToString();
        }

        #endregion

        #region DataSet预处理

        /// <summary>
        /// 载入Join表名
        /// </summary>
        private void LoadJoinList()
        {
            // Stores the result in the static field, so the XML is read once per process unless
            // the resource was absent.
            mblist = ReadTableJoinXml();
        }

        /// <summary>
        /// 读取配置XML
        /// </summary>
        /// <returns></returns>
        private System.Collections.Generic.Dictionary<string, MBList> ReadTableJoinXml()
        {
            // Starts as null so that a missing resource is reported as null, not as an empty map.
            System.Collections.Generic.Dictionary<string, MBList> list = null;

            string dllName = String.Empty;

            // The assembly holding the XML resources is chosen by the current system type, and the
            // same two-way choice recurs in every loader below. Any other type leaves the name
            // empty, so the path becomes just ".dll" under the base directory.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_PAGE)
            {
                dllName = @"ETRIMP_ProcessinginSBBusinessLogic";
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_CHECK_PAGE)
            {
                dllName = @"ETRIMP_ProcessingCheckSBAppBizLogic";
            }

            // LoadFrom is not wrapped here, so a missing or unloadable assembly throws out through
            // CreateSql.
            Assembly asm = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName + @".dll"));
            Stream stream = asm.GetManifestResourceStream(@"TalviFen.SQLXML.TableJoin.xml");
            if (stream != null)
            {
                XmlDocument doc = new XmlDocument();
                // Clearing the resolver stops XmlDocument from fetching external DTDs or entities
                // while it loads the embedded resource.
                doc.XmlResolver = null;
                doc.Load(stream);
                list = new System.Collections.Generic.Dictionary<string, MBList>();
                // Reads the document's second top-level node, which assumes one node (such as the
                // XML declaration) comes before the root. Each child must carry colname and
                // tablename attributes; otherwise .Value on the missing attribute throws
                // NullReferenceException.
                foreach (XmlNode item in doc.ChildNodes[1].ChildNodes)
                {
                    // Keyed by colname, so a colname repeated in the XML makes Add throw
                    // ArgumentException.
                    list.Add(item.Attributes["colname"].Value, new MBList(item.Attributes["colname"].Value, item.Attributes["tablename"].Value));
                }
            }

            // Null when the resource is absent, which leaves the shared map unloaded.
            return list;
        }

        /// <summary>
        /// 根据窗口名找对应的SQLXML文件的内容
        /// </summary>
        /// <param name="className">特定字符串</param>
        /// <returns></returns>
        private string ReadClassSqlXml(string className)
        {
            string dllName = string.Empty;
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_PAGE)
            {
                dllName = @"ETRIMP_ProcessinginSBBusinessLogic";
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_CHECK_PAGE)
            {
                dllName = @"ETRIMP_ProcessingCheckSBAppBizLogic";
            }

            Assembly asm = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName + @".dll"));
            Stream stream = asm.GetManifestResourceStream(@"TalviFen.SQLXML.SQL.xml");
            if (stream != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(stream);
                // The class name sits inside single quotes in the XPath, so it must not contain
                // one. Only direct "item" children of the root are searched, and the first match
                // wins.
                XmlNode node = doc.DocumentElement.SelectSingleNode("item[@class='" + className + "']");
                if (node != null && node.Attributes["sBtext2"] != null)
                {
                    // sBtext2 is the tail appended after the generated FROM/JOIN part, unlike
                    // sBtext, which GetSqlstr uses as the whole statement body.
                    return node.Attributes["sBtext2"].Value;
                }
            }

            // An empty string covers a missing resource, a missing item and an item without
            // sBtext2 alike.
            return "";
        }

        #endregion

        #region  加载XML文件

        /// <summary>
        /// 根据XML文件名和窗口名，读取该XML文件中对应窗口名的节点的文本值。
        /// </summary>
        /// <param name="xmlName">XML文件名</param>
        /// <param name="frmName">窗口名</param>
        public string ReadSqlXml(string xmlName, string frmName)
        {
            
            string dllName = string.Empty;
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_PAGE)
            {
                dllName = @"ETRIMP_ProcessinginSBBusinessLogic";
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_CHECK_PAGE)
            {
                dllName = @"ETRIMP_ProcessingCheckSBAppBizLogic";
            }

            Assembly asm = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName + @".dll"));
            Stream stream = asm.GetManifestResourceStream(@"TalviFen.SQLXML.SQL.xml");
            if (stream != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(stream);
                // Same lookup as ReadClassSqlXml, but it returns the sBtext attribute, which
                // GetSqlstr and the WM methods use as the full statement before appending
                // conditions and ordering.
                XmlNode node = doc.DocumentElement.SelectSingleNode("item[@class='" + frmName + "']");
                if (node != null && node.Attributes["sBtext"] != null)
                {
                    return node.Attributes["sBtext"].Value;
                }
            }

            // An empty result tells callers to fall back to CreateSql.
            return "";
        }

        /// <summary>
        /// 根据DataSet名字创建DataSet
        /// </summary>
        /// <param name="DsName">DataSet名称</param>
        /// <returns>DataSet</returns>
        public DataSet GetDS(string DsName)
        {
            try
            {
                string DsName_head = string.Empty;
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_PAGE)
                {
                    DsName_head = @"ETRIMP_ProcessinginSBBusinessLogic";
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_CHECK_PAGE)
                {
                    DsName_head = @"ETRIMP_ProcessingCheckSBAppBizLogic";
                }

                Assembly asm = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DsName_head + @".dll"));

                // The type name is DsName prefixed with a dot. CreateInstance returns null when no
                // such type exists, and a type that is not a DataSet makes the cast throw; the
                // catch below turns that, and any load failure, into null.
                DataSet ds = (DataSet)asm.CreateInstance("." + DsName);

                return ds;
            }
            catch (Exception)
            {
                // Every failure collapses to null, which callers treat as "no SQL".
                return null;
            }
        }

        /// <summary>
        /// 获取请求导入结构XML
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetImportList()
        {
            try
            {
                string dllName = string.Empty;
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_PAGE)
                {
                    dllName = @"ETRIMP_ProcessinginSBBusinessLogic";
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SHEN_BAO_CHECK_PAGE)
                {
                    dllName = @"ETRIMP_ProcessingCheckSBAppBizLogic";
                }

                Assembly asm = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName + @".dll"));
                // Returns the embedded Windows.xml whole, loaded fresh on each call.
                Stream stream = asm.GetManifestResourceStream(@"TalviFen.Windows.xml");
                if (stream != null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(stream);

                    return doc;
                }

                return null;
            }
            catch (Exception)
            {
                // Null for a missing resource and for any load or parse error alike.
                return null;
            }
        }

        #endregion

        /// <summary>
        /// 取得SQL语句
        /// </summary>
        /// <param name="dsName">DataSet名</param>
        /// <param name="arg">查询参数</param>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="have_tooltip">是否需要菜单</param>
        /// <returns></returns>
        public string GetSqlstr(string dsName, string arg = "", string sb_ym = "", bool have_tooltip = true)
        {
            string str_sql = string.Empty;

            #region 取得SQL语句

            // The two have_tooltip=false cases read fixed SQL.xml keys instead of dsName. With
            // have_tooltip true, those names fall through to the dsName lookup at the end.
            if (dsName == "A6999GasAbate" && !have_tooltip)
            {
                str_sql = ReadSqlXml("SQL.xml", "ETRIMP_AccessDataApp.ETRIMP_AccessData");
            }
            else if (dsName == "A6999GasAbate2" && !have_tooltip)
            {
                str_sql = ReadSqlXml("SQL.xml", "ETRIMP_AccessDataApp.ETRIMP_AccessData.GasManageWindow2");
            }
            else if (dsName == "A6999GasAbate3")
            {
                // This fixed text ends without ORDER BY, so GetOrderBy later adds " ORDER BY
                // TPS_DAI2_SAMPLING.S_SAMPLE_CODE DESC" after arg.
                str_sql = "SELECT TPS_DAI2_SAMPLING.*,TZ_YJ_GAS_MANAGE.* FROM TPS_DAI2_SAMPLING,TZ_YJ_GAS_MANAGE WHERE TZ_YJ_GAS_MANAGE.N_DAI2_SAMPLING = TPS_DAI2_SAMPLING.N_DAI2_SAMPLING";
            }
            else if (dsName == "FindHwPhIndex")
            {
                //润滑油
                StringBuilder sbSQL = new StringBuilder();
                // This branch and the next two return a complete statement at once, already
                // filtered by sb_ym and ordered, so arg and GetOrderBy are never applied to them.
                sbSQL.Append("SELECT ");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_CODE,");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_NAME,");
                sbSQL.Append("TZ_EJ_COUNT.*,");
                sbSQL.Append("TZ_EJ_WAIGUANPH.*,");
                sbSQL.Append("TZ_EJ_HYANZHI.*");
                sbSQL.Append(" FROM TPS_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_COUNT ON TZ_EJ_COUNT.N_DAI2_SAMPLING=TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_WAIGUANPH ON TZ_EJ_WAIGUANPH.N_DAI2_SAMPLING=TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_HYANZHI ON TZ_EJ_HYANZHI.N_DAI2_SAMPLING=TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_XINAN ON TZ_EJ_XINAN.N_DAI2_SAMPLING=TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_SULIANHD ON TZ_EJ_SULIANHD.N_DAI2_SAMPLING = TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" WHERE ");
                // sb_ym goes in as a string literal with its quotes doubled by QuoteLiteral; null
                // becomes the empty literal ''.
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SB_YM = '" + QuoteLiteral(sb_ym) + "'");
                sbSQL.Append(" ORDER BY TPS_DAI2_SAMPLING.S_SAMPLE_CODE DESC");
                return sbSQL.ToString();
            }
            else if (dsName == "FindIcf02")
            {
                //油中颗粒度总表3Y_IPQ2220增强型LED
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append("SELECT ");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_CODE,");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_NAME,");
                sbSQL.Append("TZ_EJ_ICFCOUNT.*,");
                sbSQL.Append("TZ_EJ_ICFLIST.*");
                sbSQL.Append(" FROM TPS_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_ICFCOUNT ON TZ_EJ_ICFCOUNT.N_DAI2_SAMPLING = TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_ICFLIST ON TZ_EJ_ICFLIST.N_EJ_ICFCOUNT = TZ_EJ_ICFCOUNT.N_EJ_ICFCOUNT");
                sbSQL.Append(" LEFT JOIN TPS_YA01_PUB_CODE");
                sbSQL.Append(" ON TPS_YA01_PUB_CODE.N_YJ = TPS_DAI2_SAMPLING.N_YJ");
                sbSQL.Append(" AND TPS_YA01_PUB_CODE.S_TYPE = 'ICF'");
                sbSQL.Append(" WHERE ");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_YM = '" + QuoteLiteral(sb_ym) + "'");
                sbSQL.Append(" ORDER BY TPS_DAI2_SAMPLING.S_SAMPLE_CODE DESC");
                return sbSQL.ToString();
            }
            else if (dsName == "FindIcfoXL")
            {
                //油中颗粒度采集报表XL-1自动颗粒计数器法
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append("SELECT ");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_CODE,");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_NAME,");
                sbSQL.Append("TPS_YA01_PUB_CODE.S_NAME,");
                sbSQL.Append("TZ_EJ_ICFXL_REPORT.*");
                sbSQL.Append(" FROM TPS_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_ICFXL_REPORT ON TZ_EJ_ICFXL_REPORT.N_DAI2_SAMPLING = TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TPS_YA01_PUB_CODE");
                sbSQL.Append(" ON TPS_YA01_PUB_CODE.N_YJ = TPS_DAI2_SAMPLING.N_YJ");
                sbSQL.Append(" WHERE ");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_YM = '" + QuoteLiteral(sb_ym) + "'");
                sbSQL.Append(" ORDER BY TPS_DAI2_SAMPLING.S_SAMPLE_CODE DESC");
                return sbSQL.ToString();
            }
            else
            {
                // Any other name is looked up as an SQL.xml class key.
                str_sql = ReadSqlXml("SQL.xml", dsName);
            }

            #endregion

            if (str_sql == "")
            {
                // With no configured statement, one is generated from the DataSet type of the same
                // name; the result can still be empty.
                str_sql = CreateSql(dsName);
            }

            // arg sits between the body and the ordering, so it should be a condition fragment
            // with its own leading space. The ordering is derived from the body alone, not from
            // arg.
            return str_sql + arg + GetOrderBy(str_sql);
        }

        /// <summary>
        /// 将值转为SQL字符串常量内容（单引号加倍）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteLiteral(string value)
        {
            // Example: "a'b" becomes "a''b", so the value cannot close the quoted literal early.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 取得排序的条件
        /// </summary>
        /// <param name="str_sql"></param>
        /// <returns></returns>
        private string GetOrderBy(string str_sql)
        {
            string sBSQL = "";
            // Branches are tried in order and only the first table name found counts. Matching is
            // a case-sensitive substring test on the body, so a longer name that contains one of
            // these also matches.
            if (str_sql.IndexOf("TPS_DAI2_SAMPLING") != -1)
            {
                // Starts a new ORDER BY if the body has none; otherwise it extends the existing
                // one with a comma.
                sBSQL += (str_sql.IndexOf("ORDER BY") == -1 ? " ORDER BY " : ",") + " TPS_DAI2_SAMPLING.S_SAMPLE_CODE DESC";
                if (str_sql.IndexOf("N_REPORT_NO") != -1)
                {
                    sBSQL += ", N_REPORT_NO DESC";
                }
            }
            else if (str_sql.IndexOf("TPS_SL_SAMPLING_BAN") != -1)
            {
                // Example: a body that mentions TPS_SL_SAMPLING_BAN and N_REPORT_NO, with no ORDER
                // BY, gets " ORDER BY  TPS_SL_SAMPLING_BAN.S_SAMPLE_CODE DESC, N_REPORT_NO DESC".
                sBSQL += (str_sql.IndexOf("ORDER BY") == -1 ? " ORDER BY " : ",") + " TPS_SL_SAMPLING_BAN.S_SAMPLE_CODE DESC";
                if (str_sql.IndexOf("N_REPORT_NO") != -1)
                {
                    sBSQL += ", N_REPORT_NO DESC";
                }
                if (str_sql.IndexOf("N_PERIOD") != -1)
                {
                    sBSQL += ", TPS_SL_SAMPLING_BAN.N_PERIOD DESC";
                }
                if (str_sql.IndexOf("S_SAMPLE_NAME") != -1)
                {
                    sBSQL += ", TPS_SL_SAMPLING_BAN.S_SAMPLE_NAME";
                }
            }
            else if (str_sql.IndexOf("TPS_YA01_SAMPLING") != -1)
            {
                sBSQL += (str_sql.IndexOf("ORDER BY") == -1 ? " ORDER BY " : ",") + " TPS_YA01_SAMPLING.S_SAMPLING DESC";
                if (str_sql.IndexOf("N_REPORT_NO") != -1)
                {
                    sBSQL += ", N_REPORT_NO DESC";
                }
            }
            else if (str_sql.IndexOf("ETRIMP_AccessData5") != -1)
            {
                sBSQL += (str_sql.IndexOf("ORDER BY") == -1 ? " ORDER BY " : ",") + " ETRIMP_AccessData5.N_REPORT_NO DESC";
            }

            // Empty when none of the known table names appears, so the body keeps whatever order
            // it already has.
            return sBSQL;
        }

        /// <summary>
        /// 得到WM的SQL语句
        /// </summary>
        /// <returns></returns>
        public string GetSqlstrWM(string frmName, string dsName, bool have_tooltip = true)
        {
            string strBody = "";
            string sWhere = "";
            string sOrder = "";
            System.Data.DataSet ds_temp = null;

            // The have_tooltip=false cases use fixed SQL.xml keys; every other case looks up the
            // form name, not dsName.
            if (dsName == "FindWaterWm" && !have_tooltip)
            {
                strBody = ReadSqlXml("SQL.xml", "ETRIMP_AccessDataApp.ETRIMP_AccessData");
            }
            else if (dsName == "A6999GasAbate2" && !have_tooltip)
            {
                strBody = ReadSqlXml("SQL.xml", "ETRIMP_AccessDataApp.ETRIMP_AccessData.GasManageWindow2");
            }
            else
            {
                strBody = ReadSqlXml("SQL.xml", frmName);
            }

            if (strBody == "")
            {
                // The fallback generation gets frmName for the tail lookup, and ds_temp receives
                // the DataSet that was built.
                strBody = CreateSql(frmName, dsName, ref ds_temp, "");
            }

            sOrder = GetOrderByWM(strBody, frmName);

            // sWhere is still empty here, so GetSqlWhereWM returns the body unchanged and the
            // result is the body plus ordering.
            return GetSqlWhereWM(sWhere, strBody) + sOrder;
        }

        /// <summary>
        /// 取得WM排序的条件
        /// </summary>
        /// <param name="sqlstr"></param>
        /// <returns></returns>
        private string GetOrderByWM(string sqlstr, string LoadType = "")
        {
            string sBSQL = "";
            // Same shape as GetOrderBy but with sCOMMENTMX tie-breaks. TPS_DAI2_SAMPLING and
            // ETRIMP_AccessData5 have no table branch here.
            if (sqlstr.IndexOf("TPS_SL_SAMPLING_BAN") != -1)
            {
                sBSQL += (sqlstr.IndexOf("ORDER BY") == -1 ? " ORDER BY " : ",") + " TPS_SL_SAMPLING_BAN.S_SAMPLE_CODE DESC";
                if (sqlstr.IndexOf("sCOMMENTMX") != -1)
                {
                    sBSQL += ", ETRIMP_AccessData3.sCOMMENTMX";
                }
                if (sqlstr.IndexOf("N_REPORT_NO") != -1)
                {
                    sBSQL += ", N_REPORT_NO DESC";
                }
            }
            else if (sqlstr.IndexOf("TPS_YA01_SAMPLING") != -1)
            {
                sBSQL += (sqlstr.IndexOf("ORDER BY") == -1 ? " ORDER BY " : ",") + " TPS_YA01_SAMPLING.S_SAMPLING DESC";
                if (sqlstr.IndexOf("sCOMMENTMX") != -1)
                {
                    sBSQL += ", ETRIMP_AccessData3.sCOMMENTMX";
                }
                if (sqlstr.IndexOf("N_REPORT_NO") != -1)
                {
                    sBSQL += ", N_REPORT_NO DESC";
                }
            }

            // The two LoadType checks run after the table branch and independently of it. They
            // fire only when the caller passes that exact form name and the body contains the
            // listed text.
            if (LoadType == "LoadTRIicf" && sqlstr.IndexOf("ETRIMP_AccessData.sCOMMENTMXSint") != -1)
            {
                sBSQL += (sqlstr.IndexOf("ORDER BY") == -1 ? " ORDER BY " : ",") + "ETRIMP_AccessData.sCOMMENTMXSint";
                if (sqlstr.IndexOf("ng.S_BANCI DESC") != -1)
                {
                    sBSQL += ", TPS_DAI2_SAMPLING.NND DESC,ng.S_DESIGNATION";
                }
            }

            if (LoadType == "LoadTRIicfTotal" && sqlstr.IndexOf("ETRIMP_AccessData5") != -1 && sqlstr.IndexOf("d.sNAMEIu DESC") != -1)
            {
                sBSQL += (sqlstr.IndexOf("ORDER BY") == -1 ? " ORDER BY " : ",") + " ETRIMP_AccessData.sBASEOILCODE DESC";
            }

            return sBSQL;
        }

        /// <summary>
        /// 在SQL语句中加入查询条件
        /// </summary>
        /// <param name="sWhere">查询条件</param>
        /// <param name="strSql">SQL语句</param>
        /// <returns></returns>
        public string GetSqlWhereWM(string sWhere, string strSql)
        {
            string sSQL = strSql;

            // An empty condition leaves the statement untouched.
            if (sWhere == "")
            {
                return sSQL;
            }

            // A case-insensitive test anywhere in the text decides between opening a WHERE and
            // extending one with AND.
            if (strSql.ToUpper().IndexOf("WHERE") == -1)
            {
                sWhere = " WHERE " + sWhere;
            }
            else
            {
                sWhere = " AND " + sWhere;
            }

            // The search for "ORDER BY" is case-sensitive and takes the first occurrence.
            int pos = sSQL.IndexOf("ORDER BY");
            if (pos != -1)
            {
                string sTail = strSql.Substring(pos);
                // The condition goes before ORDER BY only when the text from there on looks like a
                // plain trailing ORDER BY: no brackets, UNION, WHERE, SELECT or quote. Any of
                // those would suggest the ORDER BY sits in a subquery or is followed by more
                // statement.
                if (sTail.IndexOf(")") == -1 && sTail.IndexOf("UNION") == -1 && sTail.ToUpper().IndexOf("WHERE") == -1
                    && sTail.IndexOf("(") == -1 && sTail.ToUpper().IndexOf("SELECT") == -1 && sTail.IndexOf("'") == -1)
                {
                    // Example: "SELECT * FROM T ORDER BY T.A" with "T.B=1" gives "SELECT * FROM T
                    // WHERE T.B=1 ORDER BY T.A".
                    sSQL = strSql.Substring(0, pos) + sWhere + " " + strSql.Substring(pos);
                    return sSQL;
                }
            }

            // In every other case, the condition is simply appended at the end.
            sSQL = strSql + sWhere;
            return sSQL;
        }

        /// <summary>
        /// 取得SQL语句(台账显示SQL语句)
        /// </summary>
        /// <param name="dsName"></param>
        /// <param name="arg"></param>
        /// <param name="have_tooltip"></param>
        /// <returns></returns>
        public string GetSqlstrWMArg(string dsName, string arg, bool have_tooltip = true)
        {
            string str_sql = string.Empty;

            #region 获取进行共同查询的SQL语句

            // Same key choice as GetSqlstr for the have_tooltip=false cases and the SQL.xml
            // fallback. However, the FindIcf02 and FindIcfoXL statements here take no sb_ym filter
            // and also select N_DAI2_SAMPLING.
            if (dsName == "FindWaterWm" && !have_tooltip)
            {
                str_sql = ReadSqlXml("SQL.xml", "ETRIMP_AccessDataApp.ETRIMP_AccessData");
            }
            else if (dsName == "A6999GasAbate2" && !have_tooltip)
            {
                str_sql = ReadSqlXml("SQL.xml", "ETRIMP_AccessDataApp.ETRIMP_AccessData.GasManageWindow2");
            }
            else if (dsName == "FindIcf02")
            {
                //油中颗粒度总表3Y_IPQ2220增强型LED
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append("SELECT ");
                sbSQL.Append("TPS_DAI2_SAMPLING.N_DAI2_SAMPLING,");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_CODE,");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_NAME,");
                sbSQL.Append("TZ_EJ_ICFCOUNT.*,TZ_EJ_ICFLIST.*");
                sbSQL.Append(" FROM TPS_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_ICFCOUNT ON TZ_EJ_ICFCOUNT.N_DAI2_SAMPLING = TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_ICFLIST ON TZ_EJ_ICFLIST.N_EJ_ICFCOUNT = TZ_EJ_ICFCOUNT.N_EJ_ICFCOUNT");
                sbSQL.Append(" LEFT JOIN TPS_YA01_PUB_CODE");
                sbSQL.Append(" ON TPS_YA01_PUB_CODE.N_YJ = TPS_DAI2_SAMPLING.N_YJ");
                sbSQL.Append(" AND TPS_YA01_PUB_CODE.S_TYPE = 'ICF'");
                // arg supplies the whole filter and is inserted before the fixed ORDER BY; the
                // statement then returns at once, without GetOrderByWM.
                sbSQL.Append(arg);
                sbSQL.Append(" ORDER BY TPS_DAI2_SAMPLING.S_SAMPLE_CODE DESC");
                return sbSQL.ToString();
            }
            else if (dsName == "FindIcfoXL")
            {
                //油中颗粒度采集报表XL-1自动颗粒计数器法
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append("SELECT ");
                sbSQL.Append("TPS_DAI2_SAMPLING.N_DAI2_SAMPLING,");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_CODE,");
                sbSQL.Append("TPS_DAI2_SAMPLING.S_SAMPLE_NAME,");
                sbSQL.Append("TZ_EJ_ICFXL_REPORT.*");
                sbSQL.Append(" FROM TPS_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TZ_EJ_ICFXL_REPORT ON TZ_EJ_ICFXL_REPORT.N_DAI2_SAMPLING = TPS_DAI2_SAMPLING.N_DAI2_SAMPLING");
                sbSQL.Append(" LEFT JOIN TPS_YA01_PUB_CODE");
                sbSQL.Append(" ON TPS_YA01_PUB_CODE.N_YJ = TPS_DAI2_SAMPLING.N_YJ");
                sbSQL.Append(arg);
                sbSQL.Append(" ORDER BY TPS_DAI2_SAMPLING.S_SAMPLE_CODE DESC");
                return sbSQL.ToString();
            }
            else
            {
                str_sql = ReadSqlXml("SQL.xml", dsName);
            }

            #endregion

            if (str_sql == "")
            {
                str_sql = CreateSql(dsName);
            }

            // Ordering uses GetOrderByWM with an empty LoadType, so only its table branches can
            // apply.
            return str_sql + arg + GetOrderByWM(str_sql, "");
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Query()
        {
        }
    }
}
