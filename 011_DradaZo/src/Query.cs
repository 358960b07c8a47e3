/*
 * Builds SQL SELECT text for report datasets and forms. The definitions come from resources in an
 * IntegrationPlatformInterface.dll, loaded from a subfolder chosen by
 * GlobalSystemParam.CurrentSBVersionType. GetSqlstr, GetSqlstrWM and GetSqlstrWMArg first look for
 * a stored statement in the sql.xml resource through ReadSqlXml, or return a statement assembled
 * in code. Otherwise they fall back to CreateSql, which turns the first table of a typed DataSet
 * made by GetDS into a SELECT with LEFT OUTER JOINs. The joins come from a column-to-table map
 * that GetMBList reads into a static dictionary. Extra text is then appended from GetTableSql and
 * from the suffix helpers, which look for marker strings inside the finished statement.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Data.SqlClient; 
using ETRIMP_Common;
using DradaZo;
using CryptoUtilities;
namespace DradaZo
{
    /// <summary>
    /// 执行SQL语句的查询对象
    /// </summary>
    public class Query
    {
        #region 字段

        /// <summary>
        /// Maps a column name to an MBList read from the MytableLink.xml resource. It is static, so
        /// the first CreateSql call loads it and every Query instance then shares it for the rest
        /// of the process. If that resource is missing, GetMBList returns null, the field stays
        /// null, and the next CreateSql call tries to load it again.
        /// </summary>
        private static Dictionary<string, MBList> m_dicMBList;

        #endregion

        #region 公有方法

        /// <summary>
        /// 自动创建SQL查询语句字符串（从一般数据集） 
        /// </summary>
        /// <param name="frmName"></param>
        /// <param name="dsName">报表名称</param>
        /// <returns>SQL语句</returns>
        public string CreateSql(string frmName, string dsName, ref DataSet ds_info, string sql = "")
        {
            // Loads the column map lazily, so a Query that never calls CreateSql never reads
            // MytableLink.xml.
            if (m_dicMBList == null)
            {
                InitData();
            }

            // Keyed by column name. Column names within one DataTable are unique, so the Add below
            // gets at most one entry per column.
            Dictionary<string, JoinFlag> joinTables = new Dictionary<string, JoinFlag>();
            //表和表join的列有重复
            //按现在规范应该不会出现改情况，但是算法未将这种情况考虑在内
            //暂且先用如下对策：join标识从a开始，发现这种情况标识增1。同时将标识加入join对象。
            int numberFlag = 97;

            // The dataset is handed back through ds_info even on success, so the caller can use
            // its columns. When GetDS fails, ds_info is set to null and the method returns an
            // empty string without building anything.
            ds_info = GetDS(dsName);
            if (ds_info == null)
            {
                return "";
            }

            //将全部字段读取并处理成报表对应的全部表关系
            StringBuilder builder = new StringBuilder("SELECT ");
            // Only Tables[0] is read, and each column contributes exactly one item to the select
            // list.
            foreach (DataColumn dc in ds_info.Tables[0].Columns)
            {
                // Columns whose Caption contains the DecryptString(123700) marker are qualified
                // with the alias from the current numberFlag. That alias belongs to the most
                // recently joined table, or comes from 97 if no join has been added yet. For
                // example, if a mapped column is followed by a marked column, both use the alias
                // built from 98.
                if (dc.Caption.IndexOf(CryptoHelpers.DecryptString(123700)) > -1)
                {
                    builder.Append(ETRIMP_Common.CommonFunctions.NumToAscii(numberFlag));
                    builder.Append(".");
                    builder.Append(dc.ColumnName);
                    builder.Append(",");
                    continue;
                }

                //列和对应的表名列表。
                if (m_dicMBList.ContainsKey(dc.ColumnName))
                {
                    // Incremented before the alias is built, so each joined table gets a fresh
                    // alias and no join ever uses the starting value 97. The first mapped column
                    // gets the alias from 98, the second from 99.
                    numberFlag++;
                    JoinFlag flag = new JoinFlag(m_dicMBList[dc.ColumnName].keyName, m_dicMBList[dc.ColumnName].tabName, ETRIMP_Common.CommonFunctions.NumToAscii(numberFlag));
                    joinTables.Add(dc.ColumnName, flag);
                }

                // Unmarked columns, including the ones that caused a join, get the same prefix
                // used on the left side of each ON clause below.
                builder.Append(CryptoHelpers.DecryptString(126440));
                builder.Append(dc.ColumnName);
                builder.Append(",");
            }
            // Drops the trailing comma. If the table has no columns, it removes the space after
            // SELECT instead.
            builder.Remove(builder.Length - 1, 1);

            builder.Append(" FROM ");
            builder.Append(ds_info.Tables[0].TableName);
            // Text from DecryptString(126450) follows the base table name, before any join.
            builder.Append(CryptoHelpers.DecryptString(126450));

            if (joinTables.Count != 0)
            {
                // Each join appends LEFT OUTER JOIN, the table, the alias, then ON, the prefix
                // plus key, "=", the alias, ".", key. With table T, alias from 98 and key K, that
                // is the join of T on prefix K equal to alias.K.
                foreach (JoinFlag flag in joinTables.Values)
                {
                    builder.Append(" LEFT OUTER JOIN ");
                    builder.Append(flag.tabName);
                    builder.Append(" ");
                    builder.Append(flag.alias);
                    builder.Append(" ON ");
                    builder.Append(CryptoHelpers.DecryptString(126440));
                    builder.Append(flag.keyName);
                    builder.Append("=");
                    builder.Append(flag.alias);
                    builder.Append(".");
                    builder.Append(flag.keyName);
                    builder.Append(" ");
                }
            }

            // The trailing text is looked up by frmName, not dsName. A non-empty sql argument
            // replaces it, but GetTableSql still loads the assembly and parses the XML first.
            string tableSql = GetTableSql(frmName);
            if (sql != "")
            {
                tableSql = sql;
            }
            if (tableSql != "")
            {
                builder.Append(tableSql);
            }

            return builder.ToString();

        }

        /// <summary>
        ///  自动创建SQL查询语句字符串（从数据集） 
        /// </summary>
        /// <param name="dsName">报表名称</param>
        /// <returns></returns>
        public string CreateSql(string dsName)
        {
            // A name with no matching dataset class gives an empty string, which callers treat as
            // "no statement".
            DataSet ds = GetDS(dsName);
            if(ds == null)
            {
                return "";
            }
            return CreateSql(ds);
        }

        /// <summary>
        /// 自动创建SQL查询语句字符串 （从指定的数据集数据源）
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public string CreateSql(DataSet ds)
        {
            // Same column and join algorithm as the overload above. It differs only in taking the
            // DataSet directly and looking up trailing text by DataSetName, with no override
            // parameter.
            if (m_dicMBList == null)
            {
                InitData();
            }

            Dictionary<string, JoinFlag> joinTables = new Dictionary<string, JoinFlag>();
            //表和表join的列有重复
            //按现在规范应该不会出现改情况，但是算法未将这种情况考虑在内
            //暂且先用如下对策：join标识从a开始，发现这种情况标识增1。同时将标识加入join对象。
            int numberFlag = 97;

            //将全部字段读取并处理成报表对应的全部表关系
            StringBuilder builder = new StringBuilder("SELECT ");
            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                if (dc.Caption.IndexOf(CryptoHelpers.DecryptString(123700)) > -1)
                {
                    builder.Append(ETRIMP_Common.CommonFunctions.NumToAscii(numberFlag));
                    builder.Append(".");
                    builder.Append(dc.ColumnName);
                    builder.Append(",");
                    continue;
                }

                //列和对应的表名列表。
                if (m_dicMBList.ContainsKey(dc.ColumnName))
                {
                    numberFlag++;
                    JoinFlag flag = new JoinFlag(m_dicMBList[dc.ColumnName].keyName, m_dicMBList[dc.ColumnName].tabName, ETRIMP_Common.CommonFunctions.NumToAscii(numberFlag));
                    joinTables.Add(dc.ColumnName, flag);
                }

                builder.Append(CryptoHelpers.DecryptString(126440));
                builder.Append(dc.ColumnName);
                builder.Append(",");
            }
            builder.Remove(builder.Length - 1, 1);

            builder.Append(" FROM ");
            builder.Append(ds.Tables[0].TableName);
            builder.Append(CryptoHelpers.DecryptString(126450));

            if (joinTables.Count != 0)
            {
                foreach (JoinFlag flag in joinTables.Values)
                {
                    builder.Append(" LEFT OUTER JOIN ");
                    builder.Append(flag.tabName);
                    builder.Append(" ");
                    builder.Append(flag.alias);
                    builder.Append(" ON ");
                    builder.Append(CryptoHelpers.DecryptString(126440));
                    builder.Append(flag.keyName);
                    builder.Append("=");
                    builder.Append(flag.alias);
                    builder.Append(".");
                    builder.Append(flag.keyName);
                    builder.Append(" ");
                }
            }

            // Keyed by the dataset's DataSetName, so the DataSet must carry the name used in
            // sql.xml.
            string sql = GetTableSql(ds.DataSetName);
            if (sql != "")
            {
                builder.Append(sql);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Replaces the shared static map for all instances.
        /// </summary>
        private void InitData()
        {
            m_dicMBList = GetMBList();
        }

        #endregion
        /// <summary>
        /// Returns the value of attribute DecryptString(126740) on the sql.xml node found for
        /// frmName. It returns an empty string when the resource, the node or the attribute is
        /// missing. GetSqlstr-style callers rely on that empty string to fall back to CreateSql.
        /// </summary>
        public string ReadSqlXml(string xmlName, string frmName)
        {
            #region version standard
            string dllName = string.Empty;

            // Version types other than NewRule and StandardRule leave the folder name empty, and
            // the path is combined with no subfolder.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NewRule)
            {
                dllName = "新规范版本";
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.StandardRule)
            {
                dllName = "标准版本";
            }
            Assembly ass = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName + @"\IntegrationPlatformInterface.dll"));
            #endregion


            Stream Stream = ass.GetManifestResourceStream("BELMETRA_IntegrationPlatformInterface.SppSystemFrmjZidDefine.sql.xml");
            if (Stream == null)
            {
                return "";
            }
            XmlDocument docfrms = new XmlDocument();
            // With no resolver, DTDs or external entities referenced by the resource are not
            // fetched while loading.
            docfrms.XmlResolver = null;
            docfrms.Load(Stream);

            // frmName is placed as-is between two fixed strings to form the XPath. GetTableSql
            // builds the same expression, so both read attributes of the same node.
            XmlNode root = docfrms.DocumentElement.SelectSingleNode(CryptoHelpers.DecryptString(126698) + frmName + CryptoHelpers.DecryptString(88754));

            // The attribute indexer returns null for a missing attribute, so both the node and the
            // attribute are checked before Value is read.
            if (root != null && root.Attributes[CryptoHelpers.DecryptString(126740)] != null)
            {

                return root.Attributes[CryptoHelpers.DecryptString(126740)].Value;
            }
            return "";
        }


        /// <summary>
        /// 从程序集中获取字段，以DataSet作为返回类型。
        /// </summary>
        /// <param name="DsName">所请求的Dataset名称</param>
        /// <returns>默认格式<see cref="DataSet"/></returns>
        public DataSet GetDS(string DsName)
        {
            // Any failure, such as a missing DLL, an unknown type or a failed cast, ends in null,
            // which the CreateSql overloads turn into an empty statement.
            try
            {

                #region version standard
                string dllName = string.Empty;

                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NewRule)
                {
                    dllName = "新规范版本";
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.StandardRule)
                {
                    dllName = "标准版本";
                }
                Assembly ass = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName + CryptoHelpers.DecryptString(126750)));

                #endregion

                // The full type name is a fixed namespace plus DsName, so DsName must match the
                // class name exactly. CreateInstance returns null when no such type exists.
                return (DataSet)ass.CreateInstance("BELMETRA_IntegrationPlatformInterface.DataSets." + DsName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 从字段中获取预定义XML。以XmlDocument类型返回。
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetImportList()
        {
            // Returns the parsed SysExportExcel.xml resource, or null when the resource is absent
            // or loading throws.
            XmlDocument docfrms = null;

            try
            {
           
                #region version standard
                string dllName = string.Empty;
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NewRule)
                {
                    dllName = "新规范版本";
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.StandardRule)
                {
                    dllName = "标准版本";
                }
                Assembly ass = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllName + @"\IntegrationPlatformInterface.dll"));
                #endregion
                Stream Stream = ass.GetManifestResourceStream("BELMETRA_IntegrationPlatformInterface.SysExportExcel.xml");
                if (Stream == null)
                {
                    return null;
                }
                docfrms = new XmlDocument();
                docfrms.XmlResolver = null;
                docfrms.Load(Stream);

                return docfrms;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 获取SQL语句
        /// </summary>
        /// <param name="dsName"></param>
        /// <param name="arg"></param>
        /// <param name="sb_ym"></param>
        /// 默认为1  表示需要加tooltip窗口
        /// <param name="have_tooltip"></param>
        /// <returns></returns>
        public string GetSqlstr(string dsName, string arg = "", string sb_ym = "", bool have_tooltip = true)
        {
            // Two names are redirected to a third before any branch, so they share its handling
            // from then on.
            if (dsName == CryptoHelpers.DecryptString(126886) || dsName == CryptoHelpers.DecryptString(126916))
            {
                dsName = CryptoHelpers.DecryptString(126942);
            }

            string resultSql = string.Empty;

            // These two names read a fixed sql.xml entry only when have_tooltip is false. With the
            // default true, they continue down the chain and usually reach the final else, which
            // looks up by dsName itself.
            if (dsName == CryptoHelpers.DecryptString(126968) && !have_tooltip)
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", CryptoHelpers.DecryptString(127000));
            }
            else if (dsName == CryptoHelpers.DecryptString(127018) && !have_tooltip)
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", CryptoHelpers.DecryptString(127044));
            }
            else if (dsName == CryptoHelpers.DecryptString(127062))
            {
                // A fixed statement. Unlike the assembled branches below, it does not return
                // early, so arg, the suffix and the StandardRule splice still apply to it.
                resultSql = CryptoHelpers.DecryptString(127084);
            }
            else if (dsName == CryptoHelpers.DecryptString(5412))
            {
                // The assembled statements return at once, so arg and GetSqlSuffix are never
                // applied to them. sb_ym is inserted raw between two fixed strings inside the
                // where clause.
                StringBuilder Final = new StringBuilder();
                Final.Append(CryptoHelpers.DecryptString(81410));
                Final.Append(CryptoHelpers.DecryptString(127662));
                Final.Append(CryptoHelpers.DecryptString(127768));
                Final.Append(CryptoHelpers.DecryptString(127876));
                Final.Append(CryptoHelpers.DecryptString(127994));
                Final.Append(CryptoHelpers.DecryptString(128148));
                Final.Append(CryptoHelpers.DecryptString(128264));
                Final.Append(CryptoHelpers.DecryptString(128394));
                Final.Append(CryptoHelpers.DecryptString(128510));
                Final.Append(CryptoHelpers.DecryptString(128626));
                Final.Append(CryptoHelpers.DecryptString(128728));
                Final.Append(CryptoHelpers.DecryptString(128838));
                Final.Append("where ");
                Final.Append(CryptoHelpers.DecryptString(128940) + sb_ym + CryptoHelpers.DecryptString(734));
                Final.Append(CryptoHelpers.DecryptString(129004));
                return Final.ToString();
            }
            else if (dsName == CryptoHelpers.DecryptString(129060))
            {
                StringBuilder Final = new StringBuilder();
                Final.Append(CryptoHelpers.DecryptString(81410));
                Final.Append(CryptoHelpers.DecryptString(129082));
                Final.Append(CryptoHelpers.DecryptString(129186));
                Final.Append(CryptoHelpers.DecryptString(129274));
                Final.Append(CryptoHelpers.DecryptString(129458));
                Final.Append(CryptoHelpers.DecryptString(129598));
                Final.Append(CryptoHelpers.DecryptString(129726));
                Final.Append(CryptoHelpers.DecryptString(129858));
                Final.Append(CryptoHelpers.DecryptString(129970));
                Final.Append(CryptoHelpers.DecryptString(130072));
                Final.Append(CryptoHelpers.DecryptString(130182));
                Final.Append("where ");
                Final.Append(CryptoHelpers.DecryptString(130298) + sb_ym + CryptoHelpers.DecryptString(734));
                Final.Append(CryptoHelpers.DecryptString(129004));
                return Final.ToString();
            }
            else if (dsName == CryptoHelpers.DecryptString(130360))
            {
                StringBuilder Final = new StringBuilder();
                Final.Append(CryptoHelpers.DecryptString(81410));
                Final.Append(CryptoHelpers.DecryptString(130382));
                Final.Append(CryptoHelpers.DecryptString(129186));
                Final.Append(CryptoHelpers.DecryptString(130486));
                Final.Append(CryptoHelpers.DecryptString(130622));
                Final.Append(CryptoHelpers.DecryptString(130752));
                Final.Append(CryptoHelpers.DecryptString(130884));
                Final.Append(CryptoHelpers.DecryptString(129970));
                Final.Append(CryptoHelpers.DecryptString(130072));
                Final.Append("where ");
                Final.Append(CryptoHelpers.DecryptString(130298) + sb_ym + CryptoHelpers.DecryptString(734));
                Final.Append(CryptoHelpers.DecryptString(129004));
                return Final.ToString();
            }
            else if (dsName == CryptoHelpers.DecryptString(14770))
            {
                StringBuilder Final = new StringBuilder();
                Final.Append(CryptoHelpers.DecryptString(81410));
                Final.Append(CryptoHelpers.DecryptString(131010));
                Final.Append(CryptoHelpers.DecryptString(131264));
                Final.Append(CryptoHelpers.DecryptString(131520));
                Final.Append(CryptoHelpers.DecryptString(131770));
                Final.Append(CryptoHelpers.DecryptString(132010));
                Final.Append(CryptoHelpers.DecryptString(128838));
                Final.Append("where ");
                // This branch wraps sb_ym with different strings and ends with a different closing
                // string than the three branches above.
                Final.Append(CryptoHelpers.DecryptString(59840) + sb_ym + CryptoHelpers.DecryptString(132264));
                Final.Append(CryptoHelpers.DecryptString(132308));
                return Final.ToString();
            }
            else
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", dsName);
            }

            // An empty result from ReadSqlXml, or from the fixed branches, falls back to building
            // the statement from the dataset's columns.
            if (resultSql == "")
            {
                resultSql = CreateSql(dsName);
            }

            // arg is appended unchanged. The suffix is worked out from resultSql as it was before
            // arg was added, so markers inside arg do not affect it.
            resultSql = resultSql + arg + GetSqlSuffix(resultSql);

            // Applies only to StandardRule and one dataset name. The result is the text before the
            // first "where", then " where ", sb_ym and DecryptString(734), then the original text
            // starting from that same "where".
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.StandardRule
                && dsName == CryptoHelpers.DecryptString(132374)
                && resultSql.Contains("where"))
            {
                string[] splitList = new string[5];
                splitList[0] = resultSql.Substring(0, resultSql.IndexOf("where"));
                splitList[1] = " where ";
                splitList[2] = sb_ym;
                splitList[3] = CryptoHelpers.DecryptString(734);
                splitList[4] = resultSql.Substring(resultSql.IndexOf("where"));
                resultSql = string.Concat(splitList);
            }

            return resultSql;
        }

        /// <summary>
        /// Returns text to append based on which marker strings the statement contains, or an empty
        /// string when none match.
        /// </summary>
        private string GetSqlSuffix(string sql)
        {
            string suffix = "";
            // The joining text depends on whether DecryptString(132432) already occurs in the
            // statement, so the suffix can fit a statement that already has that text.
            string connector = sql.IndexOf(CryptoHelpers.DecryptString(132432)) == -1 ? CryptoHelpers.DecryptString(132460) : CryptoHelpers.DecryptString(132452);

            // The outer checks form an else-if chain, so only the first marker found adds the
            // connector. The nested checks then add further text only within that branch.
            if (sql.IndexOf(CryptoHelpers.DecryptString(132410)) != -1)
            {
                suffix = suffix + connector + CryptoHelpers.DecryptString(132484);
                if (sql.IndexOf(CryptoHelpers.DecryptString(132516)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132534);
                }
            }
            else if (sql.IndexOf(CryptoHelpers.DecryptString(132554)) != -1)
            {
                suffix = suffix + connector + CryptoHelpers.DecryptString(132572);
                if (sql.IndexOf(CryptoHelpers.DecryptString(132516)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132534);
                }
                if (sql.IndexOf(CryptoHelpers.DecryptString(132600)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132620);
                }
                if (sql.IndexOf(CryptoHelpers.DecryptString(132642)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132662);
                }
            }
            else if (sql.IndexOf(CryptoHelpers.DecryptString(132684)) != -1)
            {
                suffix = suffix + connector + CryptoHelpers.DecryptString(132702);
                if (sql.IndexOf(CryptoHelpers.DecryptString(132516)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132534);
                }
            }
            else if (sql.IndexOf(CryptoHelpers.DecryptString(132732)) != -1)
            {
                suffix = suffix + connector + CryptoHelpers.DecryptString(132756);
            }

            return suffix;
        }

        /// <summary>
        /// 带有提示框的获取值
        /// </summary>
        /// <param name="frmName"></param>
        /// <param name="dsName"></param>
        /// <returns></returns>
        public string GetSqlstrWM(string frmName, string dsName, bool have_tooltip = true)
        {
            // Like GetSqlstr but keyed mainly by frmName, with no arg and no assembled statements.
            string resultSql = "";
            string tooltipWhere = "";

            // Only the first name differs from GetSqlstr. The second condition and both XML
            // entries are the same.
            if (dsName == CryptoHelpers.DecryptString(132792) && !have_tooltip)
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", CryptoHelpers.DecryptString(127000));
            }
            else if (dsName == CryptoHelpers.DecryptString(127018) && !have_tooltip)
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", CryptoHelpers.DecryptString(127044));
            }
            else
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", frmName);
            }

            if (resultSql == "")
            {
                DataSet result_ds = null;
                // The fallback passes frmName for the trailing text lookup and discards the
                // DataSet it returns.
                resultSql = CreateSql(frmName, dsName, ref result_ds, "");
            }

            // frmName is passed on so the form-specific clauses in GetSqlSuffixWM can apply.
            tooltipWhere = GetSqlSuffixWM(resultSql, frmName);

            // With an empty sWhere, GetSqlWhereWM returns resultSql unchanged, so the result is
            // the statement followed by the suffix.
            return GetSqlWhereWM("", resultSql) + tooltipWhere;
        }

        /// <summary>
        /// 限制条件
        /// </summary>
        /// <param name="sWhere">限制条件</param>
        /// <param name="strSql">SQL语句</param>
        /// <returns>最终sql</returns>
        public string GetSqlWhereWM(string sWhere, string strSql)
        {

            // Adds sWhere to strSql and returns strSql unchanged when sWhere is empty.
            string resultSql = "";
            resultSql = strSql;
            if (sWhere != "")
            {
                // The check is case-insensitive, so an existing "where" in any case makes the new
                // condition join with " and ".
                if (strSql.ToUpper().IndexOf("WHERE") != -1)
                {
                    sWhere = " and " + sWhere;
                }
                else
                {
                    sWhere = "where " + sWhere;
                }

                // The condition is placed before the position of DecryptString(133050) when that
                // marker exists. Otherwise it is appended at the end.
                int index = resultSql.IndexOf(CryptoHelpers.DecryptString(133050));
                if (index == -1)
                {
                    resultSql = strSql + sWhere;
                }
                else
                {
                    string tail = strSql.Substring(index);
                    // If the text from the marker onward contains any of these markers, including
                    // a WHERE in any case, the condition is appended at the end rather than
                    // inserted before the marker.
                    if (tail.IndexOf(CryptoHelpers.DecryptString(133064)) != -1
                        || tail.IndexOf(CryptoHelpers.DecryptString(133072)) != -1
                        || tail.ToUpper().IndexOf("WHERE") != -1
                        || tail.IndexOf(CryptoHelpers.DecryptString(133084)) != -1
                        || tail.ToUpper().IndexOf(CryptoHelpers.DecryptString(55476)) != -1
                        || tail.IndexOf(CryptoHelpers.DecryptString(59186)) != -1)
                    {
                        resultSql = strSql + sWhere;
                    }
                    else
                    {
                        // With strSql "SELECT a FROM t WHERE b=2 X..." where X is the marker and
                        // the tail holds none of the strings above, sWhere "c=3" gives "SELECT a
                        // FROM t WHERE b=2 and c=3 X...".
                        resultSql = strSql.Substring(0, index) + sWhere + " " + tail;
                    }
                }
            }
            return resultSql;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dsName"></param>
        /// <param name="arg"></param>
        /// 默认为1  表示带有tooltip
        /// <param name="have_tooltip"></param>
        /// <returns></returns>
        public string GetSqlstrWMArg(string dsName, string arg, bool have_tooltip = true)
        {
            // One name is redirected to another before any branch.
            if (dsName == CryptoHelpers.DecryptString(133094))
            {
                dsName = CryptoHelpers.DecryptString(133126);
            }

            string resultSql = string.Empty;

            if (dsName == CryptoHelpers.DecryptString(132792) && !have_tooltip)
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", CryptoHelpers.DecryptString(127000));
            }
            else if (dsName == CryptoHelpers.DecryptString(127018) && have_tooltip)
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", CryptoHelpers.DecryptString(127044));
            }
            else if (dsName == CryptoHelpers.DecryptString(129060) || dsName == CryptoHelpers.DecryptString(133148))
            {
                // Both names get the same assembled statement. arg goes right before the closing
                // string, and the method returns without a suffix.
                StringBuilder Final = new StringBuilder();
                Final.Append(CryptoHelpers.DecryptString(81410));
                Final.Append(CryptoHelpers.DecryptString(133180));
                Final.Append(CryptoHelpers.DecryptString(133300));
                Final.Append(CryptoHelpers.DecryptString(133388));
                Final.Append(CryptoHelpers.DecryptString(133548));
                Final.Append(CryptoHelpers.DecryptString(129598));
                Final.Append(CryptoHelpers.DecryptString(129726));
                Final.Append(CryptoHelpers.DecryptString(129858));
                Final.Append(CryptoHelpers.DecryptString(129970));
                Final.Append(CryptoHelpers.DecryptString(130072));
                Final.Append(CryptoHelpers.DecryptString(130182));
                Final.Append(arg);
                Final.Append(CryptoHelpers.DecryptString(129004));
                return Final.ToString();
            }
            else if (dsName == CryptoHelpers.DecryptString(130360) || dsName == CryptoHelpers.DecryptString(133668))
            {
                StringBuilder Final = new StringBuilder();
                Final.Append(CryptoHelpers.DecryptString(81410));
                Final.Append(CryptoHelpers.DecryptString(133700));
                Final.Append(CryptoHelpers.DecryptString(133300));
                Final.Append(CryptoHelpers.DecryptString(133820));
                Final.Append(CryptoHelpers.DecryptString(130622));
                Final.Append(CryptoHelpers.DecryptString(130752));
                Final.Append(CryptoHelpers.DecryptString(130884));
                Final.Append(CryptoHelpers.DecryptString(129970));
                Final.Append(CryptoHelpers.DecryptString(130072));
                Final.Append(arg);
                Final.Append(CryptoHelpers.DecryptString(129004));
                return Final.ToString();
            }
            else if (dsName == CryptoHelpers.DecryptString(133936))
            {
                // arg is placed before DecryptString(134588) as the closing string, rather than
                // the closing string used by the two branches above.
                StringBuilder Final = new StringBuilder();
                Final.Append(CryptoHelpers.DecryptString(81410));
                Final.Append(CryptoHelpers.DecryptString(133958));
                Final.Append(CryptoHelpers.DecryptString(134126));
                Final.Append(CryptoHelpers.DecryptString(134262));
                Final.Append(CryptoHelpers.DecryptString(134414));
                Final.Append(CryptoHelpers.DecryptString(134544));
                Final.Append(arg);
                Final.Append(CryptoHelpers.DecryptString(134588));
                return Final.ToString();
            }
            else
            {
                resultSql = ReadSqlXml("SppSystemFrmjZidDefine", dsName);
            }

            if (resultSql == "")
            {
                resultSql = CreateSql(dsName);
            }

            // Stored or generated statements get arg and then the GetSqlSuffixWM suffix. An empty
            // frmName skips the form-specific part only if it matches none of the compared names.
            return resultSql + arg + GetSqlSuffixWM(resultSql, "");
        }


        /// <summary>
        /// A variant of GetSqlSuffix with only two of its marker branches, each adding a different
        /// nested clause, plus clauses for particular form names.
        /// </summary>
        private string GetSqlSuffixWM(string sql, string frmName = "")
        {
            string suffix = "";
            string connector = sql.IndexOf(CryptoHelpers.DecryptString(132432)) == -1 ? CryptoHelpers.DecryptString(132460) : CryptoHelpers.DecryptString(132452);

            if (sql.IndexOf(CryptoHelpers.DecryptString(132554)) != -1)
            {
                suffix = suffix + connector + CryptoHelpers.DecryptString(132572);
                if (sql.IndexOf(CryptoHelpers.DecryptString(132818)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132840);
                }
                if (sql.IndexOf(CryptoHelpers.DecryptString(132516)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132534);
                }
            }
            else if (sql.IndexOf(CryptoHelpers.DecryptString(132684)) != -1)
            {
                suffix = suffix + connector + CryptoHelpers.DecryptString(132702);
                if (sql.IndexOf(CryptoHelpers.DecryptString(132818)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132840);
                }
                if (sql.IndexOf(CryptoHelpers.DecryptString(132516)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132534);
                }
            }

            // The form-specific checks are separate ifs, so they add to any text from the branches
            // above, each starting again with the connector.
            if (frmName == CryptoHelpers.DecryptString(132864) && sql.IndexOf(CryptoHelpers.DecryptString(132900)) != -1)
            {
                suffix = suffix + connector + CryptoHelpers.DecryptString(132900);
                if (sql.IndexOf(CryptoHelpers.DecryptString(132920)) != -1)
                {
                    suffix = suffix + CryptoHelpers.DecryptString(132936);
                }
            }

            // Applies only when frmName matches and both marker strings appear in the statement.
            if (frmName == CryptoHelpers.DecryptString(132958)
                && sql.IndexOf(CryptoHelpers.DecryptString(132980)) != -1
                && sql.IndexOf(CryptoHelpers.DecryptString(132998)) != -1)
            {
                suffix = suffix + connector + CryptoHelpers.DecryptString(133016);
            }

            return suffix;
        }

        /// <summary>
        /// 获得表列对应库中主键及所属主表的关系数据集合
        /// </summary>
        /// <returns></returns>

        private  Dictionary<string, MBList> GetMBList()
        {
            // Returns null when the MytableLink.xml resource is missing. CreateSql stores that
            // null in the static field.
            Dictionary<string, MBList> dicList = null;
            string resultContent = string.Empty;

            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NewRule)
            {
                resultContent = "新规范版本";
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.StandardRule)
            {
                resultContent = "标准版本";
            }

            Assembly ass = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, resultContent + @"\IntegrationPlatformInterface.dll"));
            Stream Stream = ass.GetManifestResourceStream("BELMETRA_IntegrationPlatformInterface.SppSystemFrmjZidDefine.MytableLink.xml");
            if (Stream != null)
            {
                XmlDocument docfrms = new XmlDocument();
                docfrms.XmlResolver = null;
                docfrms.Load(Stream);
                dicList = new Dictionary<string, MBList>();
                // Reads the children of the document's second top-level node, ChildNodes[1]. This
                // assumes exactly one node, such as an XML declaration, comes before the element
                // that holds the entries.
                foreach (XmlNode node in docfrms.ChildNodes[1].ChildNodes)
                {
                    // Keyed by the column attribute, with an MBList built from the column and
                    // tableName attributes. A repeated column throws from Dictionary.Add, and a
                    // missing attribute throws when Value is read.
                    dicList.Add(node.Attributes["column"].Value, new MBList(node.Attributes["column"].Value, node.Attributes["tableName"].Value));
                }
            }
            return dicList;
        }



        /// <summary>
        /// Returns attribute DecryptString(126726) from the same sql.xml node ReadSqlXml uses,
        /// where ReadSqlXml reads attribute DecryptString(126740). It returns an empty string when
        /// the resource, node or attribute is missing.
        /// </summary>
        private string GetTableSql(string tabName)
        {
            string folderName = string.Empty;
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NewRule)
            {
                folderName = "新规范版本";
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.StandardRule)
            {
                folderName = "标准版本";
            }
            
            Assembly ass = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folderName + @"\IntegrationPlatformInterface.dll"));            
            Stream stream = ass.GetManifestResourceStream("BELMETRA_IntegrationPlatformInterface.SppSystemFrmjZidDefine.sql.xml");
            
            if (stream != null)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(stream);
                // Uses the same XPath as ReadSqlXml, so tabName must match the name that
                // ReadSqlXml is given for the same entry.
                XmlNode node = doc.DocumentElement.SelectSingleNode(CryptoHelpers.DecryptString(126698) + tabName + CryptoHelpers.DecryptString(88754));
                if (node != null && node.Attributes[CryptoHelpers.DecryptString(126726)] != null)
                { 
                    return node.Attributes[CryptoHelpers.DecryptString(126726)].Value;
                }                
            }            
            return "";
        }

    }
}
