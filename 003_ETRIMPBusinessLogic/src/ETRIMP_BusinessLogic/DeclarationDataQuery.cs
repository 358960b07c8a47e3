/*
 * Builds SQL query text for declaration screens and detail lookups from configuration kept in
 * version-specific assemblies in the application base directory. Each reader picks a file-name
 * prefix from GlobalSystemParam.CurrentSBVersionType and loads the assembly. It then either
 * creates a typed DataSet by name (GetDS) or parses an embedded XML resource. CreateSql turns a
 * DataSet's first table into columns, joins and a where clause. The GetSqlstr family prefers a
 * stored or fixed statement, falls back to CreateSql, and appends conditions found by scanning the
 * statement text. The only state shared between calls is the static MBDic join mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using System.Reflection;
using System.IO;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 查询条件处理
    /// </summary>
    public class DeclarationDataQuery
    {
        // 模糊控件对应表名
        private static Dictionary<string, MBList> MBDic;

        /// <summary>
        /// 创建屏幕的查询Sql
        /// </summary>
        /// <param name="frmName">报文编号</param>
        /// <param name="dsName">数据集名称</param>
        /// <param name="ds_info">报文对象</param>
        /// <param name="sql">自定义Sql</param>
        /// <returns>Sql文字列</returns>
        public string CreateSql(string frmName, string dsName, ref DataSet ds_info, string sql = "")
        {
            // This body is the same as CreateSql(DataSet) apart from where the DataSet comes from,
            // the key used for the where clause and the custom sql override, so a change to the
            // column or join layout must be made in both.
            Dictionary<string, JoinFlag> joinDic;
            int i;
            StringBuilder sb;
            JoinFlag jf;
            string tableWhere;

            // MBDic is static and shared by every instance, so the join mapping is read once per
            // process; if ReadModify_new found no resource it stays null and is read again on the
            // next call.
            if (MBDic == null)
            {
                this.ReadModify();
            }

            joinDic = new Dictionary<string, JoinFlag>();
            // Counter for table aliases: caption-marked columns use its current value, and each
            // joined column pre-increments it first, so the first join gets NumToAscii(98), the
            // second NumToAscii(99), and so on.
            i = 97;

            // The ref argument is always overwritten here, so whatever the caller passed in is
            // discarded and the caller gets back the DataSet instance used to build the statement,
            // or null.
            ds_info = GetDS(dsName);

            // With no DataSet for dsName the result is an empty string, which callers such as
            // GetSqlstrWM receive as the final SQL base.
            if (ds_info == null)
                return "";

            sb = new StringBuilder(ETRIMP_BusinessLogic.msg16272);

            foreach (DataColumn dc in ds_info.Tables[0].Columns)
            {
                // A column whose Caption contains the msg1122 marker is written with the current
                // alias in front and skips the join lookup; after a join has raised i, a later
                // marked column takes that join's alias rather than the starting one.
                if (dc.Caption.IndexOf(ETRIMP_BusinessLogic.msg1122) > -1)
                {
                    sb.Append(ETRIMP_Common.CommonFunctions.NumToAscii(i));
                    sb.Append(ETRIMP_BusinessLogic.msg16290);
                    sb.Append(dc.ColumnName);
                    sb.Append(ETRIMP_BusinessLogic.msg1128);
                    continue;
                }

                // Only columns named in the MBDic mapping get a join; column names are unique
                // within a DataTable, so Add never sees a duplicate key here.
                if (MBDic.ContainsKey(dc.ColumnName))
                {
                    //联接表定义
                    jf = new JoinFlag(MBDic[dc.ColumnName].keyName, MBDic[dc.ColumnName].tabName, ETRIMP_Common.CommonFunctions.NumToAscii(++i));
                    joinDic.Add(dc.ColumnName, jf);
                }

                sb.Append(ETRIMP_BusinessLogic.msg16296);
                sb.Append(dc.ColumnName);
                sb.Append(ETRIMP_BusinessLogic.msg1128);
            }

            // Drops the final character, which after the loop is the tail of the separator written
            // after the last column; this relies on the table having at least one column.
            sb.Remove(sb.Length - 1, 1);

            sb.Append(ETRIMP_BusinessLogic.msg428);
            // Only Tables[0] is used: its TableName becomes the source table and its columns the
            // select list, so any further tables in the DataSet are ignored.
            sb.Append(ds_info.Tables[0].TableName);
            sb.Append(ETRIMP_BusinessLogic.msg16306);

            //联接表
            foreach (JoinFlag jfTemp in joinDic.Values)
            {
                // Each join clause names the mapped table, gives it the alias assigned in the
                // column loop and matches the key column on the main side to the same key on the
                // aliased side.
                sb.Append(ETRIMP_BusinessLogic.msg16316);
                sb.Append(jfTemp.tabName);
                sb.Append(ETRIMP_BusinessLogic.msg15570);
                sb.Append(jfTemp.alias);
                sb.Append(ETRIMP_BusinessLogic.msg16342);
                sb.Append(ETRIMP_BusinessLogic.msg16296);
                sb.Append(jfTemp.keyName);
                sb.Append(ETRIMP_BusinessLogic.msg16354);
                sb.Append(jfTemp.alias);
                sb.Append(ETRIMP_BusinessLogic.msg16290);
                sb.Append(jfTemp.keyName);
                sb.Append(ETRIMP_BusinessLogic.msg15570);
            }

            // The where clause is looked up by screen number (frmName), not by dataset name, from
            // the per-screen XML resource.
            tableWhere = this.ReadSqlWhere(frmName);

            //如果有自定义sql，则使用自定义sql
            if (sql != "")
            {
                // A non-empty custom sql replaces the XML where clause entirely rather than being
                // combined with it.
                tableWhere = sql;
            }

            if (tableWhere != "")
            {
                // The where text is appended directly after the joins, so it must carry its own
                // leading keyword or spacing.
                sb.Append(tableWhere);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 创建屏幕的查询Sql
        /// </summary>
        /// <param name="dsName">数据集名称</param>
        /// <returns>Sql文字列</returns>
        public string CreateSql(string dsName)
        {
            // GetDS returns null both when the type is missing and when loading fails, and both
            // cases give an empty string here.
            DataSet ds = GetDS(dsName);
            if (ds == null)
                return "";
            else
                return CreateSql(ds);
        }

        /// <summary>
        /// 创建屏幕的查询Sql
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <returns>Sql文字列</returns>
        public string CreateSql(DataSet ds)
        {
            Dictionary<string, JoinFlag> joinDic;
            int i;
            StringBuilder sb;
            JoinFlag jf;
            string tableWhere;

            // Same lazy load of the shared join mapping as in the other overload.
            if (MBDic == null)
            {
                this.ReadModify();
            }

            joinDic = new Dictionary<string, JoinFlag>();
            // Same alias numbering as the other overload: 97 for marked columns until the first
            // join, then 98, 99 and onward per joined column.
            i = 97;

            sb = new StringBuilder(ETRIMP_BusinessLogic.msg16272);

            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                // Columns with the caption marker take the current alias and no join, as in the
                // other overload.
                if (dc.Caption.IndexOf(ETRIMP_BusinessLogic.msg1122) > -1)
                {
                    sb.Append(ETRIMP_Common.CommonFunctions.NumToAscii(i));
                    sb.Append(ETRIMP_BusinessLogic.msg16290);
                    sb.Append(dc.ColumnName);
                    sb.Append(ETRIMP_BusinessLogic.msg1128);
                    continue;
                }

                // A join is added only for columns found in the mapping, one per column name.
                if (MBDic.ContainsKey(dc.ColumnName))
                {
                    //联接表定义
                    jf = new JoinFlag(MBDic[dc.ColumnName].keyName, MBDic[dc.ColumnName].tabName, ETRIMP_Common.CommonFunctions.NumToAscii(++i));
                    joinDic.Add(dc.ColumnName, jf);
                }

                sb.Append(ETRIMP_BusinessLogic.msg16296);
                sb.Append(dc.ColumnName);
                sb.Append(ETRIMP_BusinessLogic.msg1128);
            }

            // Removes the trailing separator left by the last column, assuming at least one column
            // was written.
            sb.Remove(sb.Length - 1, 1);

            sb.Append(ETRIMP_BusinessLogic.msg428);
            sb.Append(ds.Tables[0].TableName);
            // The main table name is followed by the same constant as in the other overload, after
            // which the join clauses are appended.
            sb.Append(ETRIMP_BusinessLogic.msg16306);

            //联接表
            foreach (JoinFlag jfTemp in joinDic.Values)
            {
                sb.Append(ETRIMP_BusinessLogic.msg16316);
                sb.Append(jfTemp.tabName);
                sb.Append(ETRIMP_BusinessLogic.msg15570);
                sb.Append(jfTemp.alias);
                sb.Append(ETRIMP_BusinessLogic.msg16342);
                sb.Append(ETRIMP_BusinessLogic.msg16296);
                sb.Append(jfTemp.keyName);
                sb.Append(ETRIMP_BusinessLogic.msg16354);
                sb.Append(jfTemp.alias);
                sb.Append(ETRIMP_BusinessLogic.msg16290);
                sb.Append(jfTemp.keyName);
                sb.Append(ETRIMP_BusinessLogic.msg15570);
            }

            // Unlike the other overload, the where clause is keyed by the DataSet's DataSetName,
            // so that name must match a screen entry in the XML for a condition to be added.
            tableWhere = this.ReadSqlWhere(ds.DataSetName);

            if (tableWhere != "")
            {
                sb.Append(tableWhere);
            }

            return sb.ToString();
        }

        /// <summary>
        /// 读取模糊查询框配置表
        /// </summary>
        private void ReadModify()
        {
            // Assigns the shared static mapping; callers check it for null before calling, so it
            // is normally read only once.
            MBDic = ReadModify_new();
        }

        /// <summary>
        /// 读取模糊查询框配置表
        /// </summary>
        /// <returns>表名和关联键之间的映射表</returns>
        private Dictionary<string, MBList> ReadModify_new()
        {
            Dictionary<string, MBList> m_dic_mapping = null;
            string sbVersionNumber = string.Empty;
            // The prefix selects which version's assembly is loaded; for any other system type it
            // stays empty and only the suffix constant forms the file name.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.STand2017)
            {
                sbVersionNumber = ETRIMP_BusinessLogic.msg16360;
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NoT24)
            {
                sbVersionNumber = ETRIMP_BusinessLogic.msg16368;
            }

            // 从DLL中读取对应关系选择字段
            Assembly asm = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sbVersionNumber + ETRIMP_BusinessLogic.msg16376));
            Stream stm = asm.GetManifestResourceStream(ETRIMP_BusinessLogic.msg16408);

            // A missing resource returns null instead of an empty dictionary.
            if (stm != null)
            {
                // 取对应关系
                XmlDocument doc = new XmlDocument();
                // With no resolver the document loads without fetching any external resource the
                // XML refers to.
                doc.XmlResolver = null;
                doc.Load(stm);
                m_dic_mapping = new Dictionary<string, MBList>();
                // Reads the children of the document's second top-level node (index 1), so the
                // resource is expected to have one node, such as a declaration, before its root
                // element.
                foreach (XmlNode node in doc.ChildNodes[1].ChildNodes)
                {
                    // Each entry is keyed by the msg16478 attribute, which is also passed as the
                    // MBList's first value; a repeated key makes Add throw and stops the load.
                    m_dic_mapping.Add(node.Attributes[ETRIMP_BusinessLogic.msg16478].Value,
                        new MBList(node.Attributes[ETRIMP_BusinessLogic.msg16478].Value, node.Attributes[ETRIMP_BusinessLogic.msg16496].Value));
                }
            }
            return m_dic_mapping;
        }

        /// <summary>
        /// 读取XML中屏幕对应的查询条件
        /// </summary>
        /// <param name="frmName">报文编号</param>
        /// <returns>查询条件</returns>
        private string ReadSqlWhere(string frmName)
        {
            string sbVersionNumber = string.Empty;
            XmlDocument doc;

            // Same version prefix selection as the other resource readers; each call loads the
            // assembly and parses the XML again, with no caching.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.STand2017)
            {
                sbVersionNumber = ETRIMP_BusinessLogic.msg16360;
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NoT24)
            {
                sbVersionNumber = ETRIMP_BusinessLogic.msg16368;
            }

            Assembly asm = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sbVersionNumber + ETRIMP_BusinessLogic.msg16376));
            Stream stm = asm.GetManifestResourceStream(ETRIMP_BusinessLogic.msg16514);
            // No resource means no where clause, and CreateSql then ends at the join list.
            if (stm == null)
                return "";

            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stm);

            // The XPath is built by placing the screen number between two fixed parts, so it
            // selects the entry for that screen.
            XmlNode sqlwhere = doc.DocumentElement.SelectSingleNode(ETRIMP_BusinessLogic.msg16578 + frmName + ETRIMP_BusinessLogic.msg16606);
            // A missing node and a node without the where attribute are treated alike and both
            // give an empty string.
            if (sqlwhere == null || sqlwhere.Attributes[ETRIMP_BusinessLogic.msg16614] == null)
            {
                return "";
            }

            return sqlwhere.Attributes[ETRIMP_BusinessLogic.msg16614].Value;
        }

        /// <summary>
        /// 读取XML查询条件
        /// </summary>
        /// <param name="xmlName">XML名称</param>
        /// <param name="frmName">报文编号</param>
        /// <returns>模糊查询框对应的Sql Table名</returns>
        public string ReadSqlXml(string xmlName, string frmName)
        {
            string sbVersionNumber = string.Empty;

            XmlDocument doc;

            // Reads the same resource as ReadSqlWhere but a different attribute, the stored full
            // statement for the screen; the xmlName argument plays no part in the lookup.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.STand2017)
            {
                sbVersionNumber = ETRIMP_BusinessLogic.msg16360;
            }
            else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NoT24)
            {
                sbVersionNumber = ETRIMP_BusinessLogic.msg16368;
            }

            Assembly asm = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sbVersionNumber + ETRIMP_BusinessLogic.msg16376));
            Stream stm = asm.GetManifestResourceStream(ETRIMP_BusinessLogic.msg16514);
            if (stm == null)
                return "";

            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stm);

            XmlNode sqlwhere = doc.DocumentElement.SelectSingleNode(ETRIMP_BusinessLogic.msg16578 + frmName + ETRIMP_BusinessLogic.msg16606);
            // An empty result tells callers such as GetSqlstr to fall back to CreateSql.
            if (sqlwhere != null && sqlwhere.Attributes[ETRIMP_BusinessLogic.msg16628] != null)
            {
                return sqlwhere.Attributes[ETRIMP_BusinessLogic.msg16628].Value;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 读取数据集
        /// </summary>
        /// <param name="DsName">数据集名称</param>
        /// <returns>数据集</returns>
        public DataSet GetDS(string DsName)
        {
            try
            {
                string sbVersionNumber = string.Empty;
                // The DataSet types live in a different assembly from the XML resources, named
                // with the same prefix but the msg16638 suffix.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.STand2017)
                {
                    sbVersionNumber = ETRIMP_BusinessLogic.msg16360;
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NoT24)
                {
                    sbVersionNumber = ETRIMP_BusinessLogic.msg16368;
                }

                var asm = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sbVersionNumber + ETRIMP_BusinessLogic.msg16638));

                // The type name is a fixed namespace part followed by DsName; CreateInstance gives
                // null for a missing type, and a type that is not a DataSet throws on the cast,
                // which the catch turns into null.
                var dt = (DataSet)asm.CreateInstance(ETRIMP_BusinessLogic.msg16672 + DsName);

                return dt;
            }
            catch (System.Exception)
            {
                // Every failure, including a missing assembly file, becomes null, so callers
                // cannot tell a bad name from a missing file.
                return null;
            }
        }

        /// <summary>
        /// 导入信息查询用读取数据集
        /// </summary>
        /// <returns>数据集</returns>
        public XmlDocument GetImportList()
        {
            try
            {
                string sbVersionNumber = string.Empty;
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.STand2017)
                {
                    sbVersionNumber = ETRIMP_BusinessLogic.msg16360;
                }
                else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NoT24)
                {
                    sbVersionNumber = ETRIMP_BusinessLogic.msg16368;
                }

                Assembly asm = Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sbVersionNumber + ETRIMP_BusinessLogic.msg16376));
                // The import list comes from its own resource in the same assembly used for the
                // mapping and screen XML.
                Stream stm = asm.GetManifestResourceStream(ETRIMP_BusinessLogic.msg16700);

                if (stm != null)
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(stm);
                    // The parsed document is returned as it is; callers walk it themselves.
                    return doc;
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 创建屏幕的明细条件
        /// </summary>
        /// <param name="dsName">数据集名称</param>
        /// <param name="arg">检索条件</param>
        /// <param name="sb_ym">报文编号</param>
        /// <param name="have_tooltip">是否有提示</param>
        /// <returns>Sql文字列</returns>
        public string GetSqlstr(string dsName, string arg = "", string sb_ym = "", bool have_tooltip = true)
        {
            string strRet;
            StringBuilder sb;
            string[] strSql;

            // These two dataset names are treated as aliases of a third before any branch is
            // chosen.
            if (dsName == ETRIMP_BusinessLogic.msg16774 || dsName == ETRIMP_BusinessLogic.msg16804)
            {
                dsName = ETRIMP_BusinessLogic.msg16830;
            }

            strRet = string.Empty;

            // The first two branches apply only when have_tooltip is false; otherwise those
            // dataset names fall through to the general XML lookup by dataset name.
            if (dsName == ETRIMP_BusinessLogic.msg16856 && !have_tooltip)
            {
                strRet = ReadSqlXml(ETRIMP_BusinessLogic.msg16874, ETRIMP_BusinessLogic.msg16888);
            }
            else if (dsName == ETRIMP_BusinessLogic.msg16906 && !have_tooltip)
            {
                strRet = ReadSqlXml(ETRIMP_BusinessLogic.msg16874, ETRIMP_BusinessLogic.msg16932);
            }
            else if (dsName == ETRIMP_BusinessLogic.msg12526)
            {
                // This dataset uses a fixed statement, and still receives arg and the extra
                // conditions below.
                strRet = ETRIMP_BusinessLogic.msg16950;
            }
            else if (dsName == ETRIMP_BusinessLogic.msg17528)
            {
                // The fixed statements here and in the next branches return immediately, so arg,
                // GetExtraCondition and the NoT24 splice are never applied to them; sb_ym is
                // inserted between two fixed parts.
                sb = new StringBuilder();
                sb.Append(ETRIMP_BusinessLogic.msg17550);
                sb.Append(ETRIMP_BusinessLogic.msg17570);
                sb.Append(ETRIMP_BusinessLogic.msg17676);
                sb.Append(ETRIMP_BusinessLogic.msg17784);
                sb.Append(ETRIMP_BusinessLogic.msg17902);
                sb.Append(ETRIMP_BusinessLogic.msg18056);
                sb.Append(ETRIMP_BusinessLogic.msg18172);
                sb.Append(ETRIMP_BusinessLogic.msg18302);
                sb.Append(ETRIMP_BusinessLogic.msg18418);
                sb.Append(ETRIMP_BusinessLogic.msg18534);
                sb.Append(ETRIMP_BusinessLogic.msg18636);
                sb.Append(ETRIMP_BusinessLogic.msg18746);
                sb.Append(ETRIMP_BusinessLogic.msg18848);
                sb.Append(ETRIMP_BusinessLogic.msg18866 + sb_ym + ETRIMP_BusinessLogic.msg648);
                sb.Append(ETRIMP_BusinessLogic.msg18930);

                return sb.ToString();
            }
            else if (dsName == ETRIMP_BusinessLogic.msg18986)
            {
                // Same pattern with a different fixed statement; sb_ym is again placed between
                // fixed parts near the end.
                sb = new StringBuilder();
                sb.Append(ETRIMP_BusinessLogic.msg17550);
                sb.Append(ETRIMP_BusinessLogic.msg19008);
                sb.Append(ETRIMP_BusinessLogic.msg19112);
                sb.Append(ETRIMP_BusinessLogic.msg19200);
                sb.Append(ETRIMP_BusinessLogic.msg19384);
                sb.Append(ETRIMP_BusinessLogic.msg19524);
                sb.Append(ETRIMP_BusinessLogic.msg19652);
                sb.Append(ETRIMP_BusinessLogic.msg19784);
                sb.Append(ETRIMP_BusinessLogic.msg19896);
                sb.Append(ETRIMP_BusinessLogic.msg19998);
                sb.Append(ETRIMP_BusinessLogic.msg20108);
                sb.Append(ETRIMP_BusinessLogic.msg18848);
                sb.Append(ETRIMP_BusinessLogic.msg20224 + sb_ym + ETRIMP_BusinessLogic.msg648);
                sb.Append(ETRIMP_BusinessLogic.msg18930);

                return sb.ToString();
            }
            else if (dsName == ETRIMP_BusinessLogic.msg20286)
            {
                // Shares several fixed parts with the previous branch but differs in its leading
                // and joining fragments.
                sb = new StringBuilder();
                sb.Append(ETRIMP_BusinessLogic.msg17550);
                sb.Append(ETRIMP_BusinessLogic.msg20308);
                sb.Append(ETRIMP_BusinessLogic.msg19112);
                sb.Append(ETRIMP_BusinessLogic.msg20412);
                sb.Append(ETRIMP_BusinessLogic.msg20548);
                sb.Append(ETRIMP_BusinessLogic.msg20678);
                sb.Append(ETRIMP_BusinessLogic.msg20810);
                sb.Append(ETRIMP_BusinessLogic.msg19896);
                sb.Append(ETRIMP_BusinessLogic.msg19998);
                sb.Append(ETRIMP_BusinessLogic.msg18848);
                sb.Append(ETRIMP_BusinessLogic.msg20224 + sb_ym + ETRIMP_BusinessLogic.msg648);
                sb.Append(ETRIMP_BusinessLogic.msg18930);

                return sb.ToString();
            }
            else if (dsName == ETRIMP_BusinessLogic.msg20936)
            {
                // This statement closes with its own parts around sb_ym and its own ending
                // constant, unlike the three before it.
                sb = new StringBuilder();
                sb.Append(ETRIMP_BusinessLogic.msg17550);
                sb.Append(ETRIMP_BusinessLogic.msg20954);
                sb.Append(ETRIMP_BusinessLogic.msg21208);
                sb.Append(ETRIMP_BusinessLogic.msg21464);
                sb.Append(ETRIMP_BusinessLogic.msg21714);
                sb.Append(ETRIMP_BusinessLogic.msg21954);
                sb.Append(ETRIMP_BusinessLogic.msg22060);
                sb.Append(ETRIMP_BusinessLogic.msg18534);
                sb.Append(ETRIMP_BusinessLogic.msg22100);
                sb.Append(ETRIMP_BusinessLogic.msg18746);
                sb.Append(ETRIMP_BusinessLogic.msg18848);
                sb.Append(ETRIMP_BusinessLogic.msg22208 + sb_ym + ETRIMP_BusinessLogic.msg22232);
                sb.Append(ETRIMP_BusinessLogic.msg22276);

                return sb.ToString();
            }
            else
            {
                // Every other dataset name is looked up as a stored statement in the XML resource
                // by its own name.
                strRet = ReadSqlXml(ETRIMP_BusinessLogic.msg16874, dsName);
            }

            if (strRet == "")
            {
                // When no stored statement exists, the statement is generated from the typed
                // DataSet of the same name.
                strRet = CreateSql(dsName);
            }

            // The extra conditions are chosen by scanning only the base statement, not arg, yet
            // are appended after arg.
            strRet = strRet + arg + GetExtraCondition(strRet);

            // Only for the NoT24 system and this dataset, and only when the marker text is present
            // anywhere in the result, including text that came in through arg.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.NoT24
                && dsName == ETRIMP_BusinessLogic.msg22342
                && strRet.Contains(ETRIMP_BusinessLogic.msg22364))
            {
                // 将构成SQL的的块组合起来
                strSql = new string[5];
                // Splits at the first occurrence of the marker and inserts a fixed part, sb_ym and
                // a closing part in front of it; for example base text "P" + marker + "Q" becomes
                // "P" + msg22378 + sb_ym + msg648 + marker + "Q".
                strSql[0] = strRet.Substring(0, strRet.IndexOf(ETRIMP_BusinessLogic.msg22364));
                strSql[1] = ETRIMP_BusinessLogic.msg22378;
                strSql[2] = sb_ym;
                strSql[3] = ETRIMP_BusinessLogic.msg648;
                strSql[4] = strRet.Substring(strRet.IndexOf(ETRIMP_BusinessLogic.msg22364));
                strRet = string.Concat(strSql);
            }

            return strRet;
        }

        /// <summary>
        /// 根据查询语句追加条件
        /// </summary>
        /// <param name="c">查询语句</param>
        /// <returns>追加的条件</returns>
        private string GetExtraCondition(string c)
        {
            string g;

            // Starts empty, so a statement that matches none of the four markers gets no extra
            // condition.
            g = "";

            // Only the first matching marker, tested in this order, decides the added clause;
            // later markers are ignored once one matches.
            if (c.IndexOf(ETRIMP_BusinessLogic.msg22410) != -1)
            {
                // The connective is msg22460 when the statement lacks msg22432 and msg22452 when
                // it has it, so the added clause joins correctly to what precedes it.
                g = g + (c.IndexOf(ETRIMP_BusinessLogic.msg22432) == -1 ? ETRIMP_BusinessLogic.msg22460 : ETRIMP_BusinessLogic.msg22452) + ETRIMP_BusinessLogic.msg22484;
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22516) != -1)
                {
                    // This clause is added only when the msg22516 text also appears in the
                    // statement.
                    g = g + ETRIMP_BusinessLogic.msg22534;
                }
            }
            else if (c.IndexOf(ETRIMP_BusinessLogic.msg22554) != -1)
            {
                // This marker can add up to three more clauses, each tested independently against
                // the same statement.
                g = g + (c.IndexOf(ETRIMP_BusinessLogic.msg22432) == -1 ? ETRIMP_BusinessLogic.msg22460 : ETRIMP_BusinessLogic.msg22452) + ETRIMP_BusinessLogic.msg22572;
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22516) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22534;
                }
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22600) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22620;
                }
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22642) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22662;
                }
            }
            else if (c.IndexOf(ETRIMP_BusinessLogic.msg22684) != -1)
            {
                // Same connective choice followed by this marker's own clause.
                g = g + (c.IndexOf(ETRIMP_BusinessLogic.msg22432) == -1 ? ETRIMP_BusinessLogic.msg22460 : ETRIMP_BusinessLogic.msg22452) + ETRIMP_BusinessLogic.msg22702;
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22516) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22534;
                }
            }
            else if (c.IndexOf(ETRIMP_BusinessLogic.msg22732) != -1)
            {
                // The last marker adds a single clause and no optional extras.
                g = g + (c.IndexOf(ETRIMP_BusinessLogic.msg22432) == -1 ? ETRIMP_BusinessLogic.msg22460 : ETRIMP_BusinessLogic.msg22452) + ETRIMP_BusinessLogic.msg22756;
            }

            return g;
        }

        /// <summary>
        /// 读取明细查询条件
        /// </summary>
        /// <param name="c">查询语句</param>
        /// <param name="d">报文编号</param>
        /// <returns>追加的条件</returns>
        private string GetDetailCondition(string c, string d = "")
        {
            // Every check scans the statement c, never the conditions already collected in g, so
            // the connective choice stays the same for each block.
            string g = "";

            // Only one of these two marker branches can apply; both may add the msg22840 and
            // msg22534 clauses when their own texts are present.
            if (c.IndexOf(ETRIMP_BusinessLogic.msg22554) != -1)
            {
                g = g + (c.IndexOf(ETRIMP_BusinessLogic.msg22432) == -1 ? ETRIMP_BusinessLogic.msg22460 : ETRIMP_BusinessLogic.msg22452) + ETRIMP_BusinessLogic.msg22572;
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22818) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22840;
                }
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22516) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22534;
                }
            }
            else if (c.IndexOf(ETRIMP_BusinessLogic.msg22684) != -1)
            {
                g = g + (c.IndexOf(ETRIMP_BusinessLogic.msg22432) == -1 ? ETRIMP_BusinessLogic.msg22460 : ETRIMP_BusinessLogic.msg22452) + ETRIMP_BusinessLogic.msg22702;
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22818) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22840;
                }
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22516) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22534;
                }
            }

            // The two d-dependent blocks run independently of the branches above, so a statement
            // can collect clauses from both parts.
            if (d == ETRIMP_BusinessLogic.msg22864 && c.IndexOf(ETRIMP_BusinessLogic.msg22900) != -1)
            {
                g = g + (c.IndexOf(ETRIMP_BusinessLogic.msg22432) == -1 ? ETRIMP_BusinessLogic.msg22460 : ETRIMP_BusinessLogic.msg22452) + ETRIMP_BusinessLogic.msg22900;
                if (c.IndexOf(ETRIMP_BusinessLogic.msg22920) != -1)
                {
                    g = g + ETRIMP_BusinessLogic.msg22936;
                }
            }

            // This block needs the screen number to match and both texts to be present in the
            // statement.
            if (d == ETRIMP_BusinessLogic.msg22958
                && c.IndexOf(ETRIMP_BusinessLogic.msg22980) != -1
                && c.IndexOf(ETRIMP_BusinessLogic.msg22998) != -1)
            {
                g = g + (c.IndexOf(ETRIMP_BusinessLogic.msg22432) == -1 ? ETRIMP_BusinessLogic.msg22460 : ETRIMP_BusinessLogic.msg22452) + ETRIMP_BusinessLogic.msg23016;
            }

            return g;
        }

        /// <summary>
        /// 读取明细查询条件
        /// </summary>
        /// <param name="frmName"></param>
        /// <param name="dsName"></param>
        /// <param name="have_tooltip"></param>
        /// <returns></returns>
        public string GetSqlstrWM(string frmName, string dsName, bool have_tooltip = true)
        {
            string strRet = "";
            string strRet1 = "";
            DataSet ds_info;

            // The stored statement is looked up by screen number (frmName) unless the tooltip-less
            // special cases apply.
            if (dsName == ETRIMP_BusinessLogic.msg22792 && !have_tooltip)
            {
                strRet = this.ReadSqlXml(ETRIMP_BusinessLogic.msg16874, ETRIMP_BusinessLogic.msg16888);
            }
            else if (dsName == ETRIMP_BusinessLogic.msg16906 && !have_tooltip)
            {
                strRet = this.ReadSqlXml(ETRIMP_BusinessLogic.msg16874, ETRIMP_BusinessLogic.msg16932);
            }
            else
            {
                strRet = this.ReadSqlXml(ETRIMP_BusinessLogic.msg16874, frmName);
            }

            if (strRet == "")
            {
                // The DataSet returned through ref is not used here; only the generated text is
                // kept.
                ds_info = null;
                strRet = this.CreateSql(frmName, dsName, ref ds_info, "");
            }

            strRet1 = GetDetailCondition(strRet, frmName);

            // GetSqlWhereWM returns the statement unchanged when given an empty condition, so the
            // result is the base statement plus the detail conditions chosen for frmName.
            return GetSqlWhereWM("", strRet) + strRet1;
        }

        /// <summary>
        /// 在Sql中追加检索条件
        /// </summary>
        /// <param name="sWhere"></param>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public string GetSqlWhereWM(string sWhere, string strSql)
        {
            string strRet;
            int pos;
            string tail;

            strRet = strSql;

            // An empty condition leaves the statement as it is, which GetSqlstrWM relies on.
            if (sWhere == "")
            {
                return strRet;
            }

            // The prefix put before the new condition depends on whether the statement already
            // contains msg23050 in upper case.
            if (strSql.ToUpper().IndexOf(ETRIMP_BusinessLogic.msg23050) != -1)
            {
                sWhere = ETRIMP_BusinessLogic.msg23064 + sWhere;
            }
            else
            {
                sWhere = ETRIMP_BusinessLogic.msg18848 + sWhere;
            }

            // The condition is inserted before the first msg23078 in the statement; with none, it
            // is simply appended.
            pos = strRet.IndexOf(ETRIMP_BusinessLogic.msg23078);
            if (pos == -1)
            {
                return strSql + sWhere;
            }

            tail = strSql.Substring(pos);
            // If the text from that point on contains any of these markers the condition goes at
            // the very end; otherwise it is placed before the marker with a separator, for example
            // "A" + marker + "B" becomes "A" + condition + msg15570 + marker + "B".
            if (tail.IndexOf(ETRIMP_BusinessLogic.msg23092) != -1
                || tail.IndexOf(ETRIMP_BusinessLogic.msg23100) != -1
                || tail.ToUpper().IndexOf(ETRIMP_BusinessLogic.msg23050) != -1
                || tail.IndexOf(ETRIMP_BusinessLogic.msg23112) != -1
                || tail.ToUpper().IndexOf(ETRIMP_BusinessLogic.msg23122) != -1
                || tail.IndexOf(ETRIMP_BusinessLogic.msg714) != -1)
            {
                strRet = strSql + sWhere;
            }
            else
            {
                strRet = strSql.Substring(0, pos) + sWhere + ETRIMP_BusinessLogic.msg15570 + tail;
            }

            return strRet;
        }

        /// <summary>
        /// 读取明细查询条件
        /// </summary>
        /// <param name="dsName"></param>
        /// <param name="arg"></param>
        /// <param name="have_tooltip"></param>
        /// <returns></returns>
        public string GetSqlstrWMArg(string dsName, string arg, bool have_tooltip = true)
        {
            string strRet = "";
            StringBuilder sb = null;

            // One dataset name is treated as an alias of another before the branches run.
            if (dsName == ETRIMP_BusinessLogic.msg23134)
            {
                dsName = ETRIMP_BusinessLogic.msg23166;
            }

            strRet = string.Empty;

            if (dsName == ETRIMP_BusinessLogic.msg22792 && !have_tooltip)
            {
                strRet = this.ReadSqlXml(ETRIMP_BusinessLogic.msg16874, ETRIMP_BusinessLogic.msg16888);
            }
            else if (dsName == ETRIMP_BusinessLogic.msg16906 && !have_tooltip)
            {
                strRet = this.ReadSqlXml(ETRIMP_BusinessLogic.msg16874, ETRIMP_BusinessLogic.msg16932);
            }
            else if (dsName == ETRIMP_BusinessLogic.msg18986 || dsName == ETRIMP_BusinessLogic.msg23188)
            {
                sb = new StringBuilder();
                sb.Append(ETRIMP_BusinessLogic.msg17550);
                sb.Append(ETRIMP_BusinessLogic.msg23220);
                sb.Append(ETRIMP_BusinessLogic.msg23340);
                sb.Append(ETRIMP_BusinessLogic.msg23428);
                sb.Append(ETRIMP_BusinessLogic.msg23588);
                sb.Append(ETRIMP_BusinessLogic.msg19524);
                sb.Append(ETRIMP_BusinessLogic.msg19652);
                sb.Append(ETRIMP_BusinessLogic.msg19784);
                sb.Append(ETRIMP_BusinessLogic.msg19896);
                sb.Append(ETRIMP_BusinessLogic.msg19998);
                sb.Append(ETRIMP_BusinessLogic.msg20108);
                sb.Append(arg);
                sb.Append(ETRIMP_BusinessLogic.msg18930);

                return sb.ToString();
            }
            else if (dsName == ETRIMP_BusinessLogic.msg20286 || dsName == ETRIMP_BusinessLogic.msg23708)
            {
                sb = new StringBuilder();
                sb.Append(ETRIMP_BusinessLogic.msg17550);
                sb.Append(ETRIMP_BusinessLogic.msg23740);
                sb.Append(ETRIMP_BusinessLogic.msg23340);
                sb.Append(ETRIMP_BusinessLogic.msg23860);
                sb.Append(ETRIMP_BusinessLogic.msg20548);
                sb.Append(ETRIMP_BusinessLogic.msg20678);
                sb.Append(ETRIMP_BusinessLogic.msg20810);
                sb.Append(ETRIMP_BusinessLogic.msg19896);
                sb.Append(ETRIMP_BusinessLogic.msg19998);
                sb.Append(arg);
                sb.Append(ETRIMP_BusinessLogic.msg18930);

                return sb.ToString();
            }
            else if (dsName == ETRIMP_BusinessLogic.msg23976)
            {
                sb = new StringBuilder();
                sb.Append(ETRIMP_BusinessLogic.msg17550);
                sb.Append(ETRIMP_BusinessLogic.msg23998);
                sb.Append(ETRIMP_BusinessLogic.msg24166);
                sb.Append(ETRIMP_BusinessLogic.msg24302);
                sb.Append(ETRIMP_BusinessLogic.msg24454);
                sb.Append(ETRIMP_BusinessLogic.msg24584);
                sb.Append(arg);
                sb.Append(ETRIMP_BusinessLogic.msg24628);

                return sb.ToString();
            }
            else
            {
                // Other names are looked up in the XML resource by dataset name.
                strRet = this.ReadSqlXml(ETRIMP_BusinessLogic.msg16874, dsName);
            }

            if (strRet == "")
            {
                strRet = this.CreateSql(dsName);
            }

            // Detail conditions are chosen from the base statement only, with an empty screen
            // number, and are appended after arg.
            return strRet + arg + GetDetailCondition(strRet, "");
        }
    }
}
