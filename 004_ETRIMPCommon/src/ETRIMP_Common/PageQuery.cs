/*
 * Builds SELECT statements for named query datasets and reads query text and settings from XML
 * resources. Those resources are embedded in a reference assembly in the application base
 * directory, chosen by GlobalSystemParam.CurrentSBVersionType as either the foreign-trade or the
 * manufacturing DLL. GetDS creates a DataSet type from that assembly by name. CreateSql walks that
 * DataSet's first table columns to build a select list over the alias acc_tmp, adds left joins for
 * columns in the compare-key map, then appends the form's stored fragment from GetFormSql. The
 * compare-key map is read from MBList.xml into a static field on first use and shared by every
 * instance, while every other lookup reloads its assembly and resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using System.IO;
using System.Xml;

namespace ETRIMP_Common
{
    public partial class PageQuery
    {
        /// <summary>
        /// Keyed by the tabName attribute of each MBList.xml entry and matched against column names
        /// in CreateSql; filled lazily by LoadCompareKeys and kept for the process, so all
        /// PageQuery instances share it.
        /// </summary>
        private static Dictionary<string, MBList> _dic_CompareKeys;//查询中比对列

        #region 构造SQL
        /// <summary>
        /// 组织查询SQL
        /// </summary>
        /// <param name="frmName">窗体名</param>
        /// <param name="dsName">数据集名</param>
        /// <param name="ds_info">返回数据集信息</param>
        /// <param name="sql">其它SQL</param>
        /// <returns></returns>
        public string CreateSql(string frmName, string dsName, ref DataSet ds_info, string sql = "")
        {
            // The resource is read only when SQL is first built; ReadCompareKeys returns null when
            // MBList.xml is absent, which leaves the field null for the next call as well.
            if (_dic_CompareKeys == null)
                LoadCompareKeys();

            // Column name to join description; the order of insertion becomes the order of the
            // left joins in the output.
            Dictionary<string, JoinFlag> dic = new Dictionary<string, JoinFlag>();
            // Alias counter: it is pre-incremented before each join alias is made, so every joined
            // table gets a distinct alias, while dotted-caption columns use whatever value it
            // holds at that moment.
            int num = 97;
            // The DataSet returned through ds_info also gives the caller the column layout; when
            // it cannot be created it is null and an empty string is returned.
            ds_info = GetDS(dsName);//获取数据集

            if (ds_info == null)
                return "";

            StringBuilder sqlBuilder = new StringBuilder("select ");

            foreach (DataColumn dc in ds_info.Tables[0].Columns)
            {
                // A caption with a dot marks a column read from a joined table, prefixed with the
                // alias made from the current counter: the latest join alias assigned so far, or
                // the starting value if none yet.
                if (dc.Caption.IndexOf(".") > -1)
                {
                    sqlBuilder.Append(CommonFunctions.NumToAscii(num)).Append(".").Append(dc.ColumnName).Append(",");
                }
                else
                {
                    // A base column whose name is a compare-key entry gets a join on that entry's
                    // table and key; the column itself is still selected from acc_tmp.
                    if (_dic_CompareKeys.ContainsKey(dc.ColumnName))
                    {
                        JoinFlag keyFlag = new JoinFlag(_dic_CompareKeys[dc.ColumnName].keyName, _dic_CompareKeys[dc.ColumnName].tabName, CommonFunctions.NumToAscii(++num));
                        dic.Add(dc.ColumnName, keyFlag);
                    }
                    sqlBuilder.Append("acc_tmp.").Append(dc.ColumnName).Append(",");
                }
            }

            // Drops the comma after the last column; with no columns it removes the space of
            // "select " instead.
            sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            // The first table's TableName is the source table, aliased acc_tmp so joins and stored
            // fragments can refer to it.
            sqlBuilder.Append(" from ").Append(ds_info.Tables[0].TableName).Append(" acc_tmp");

            if (dic.Count > 0)
            {
                foreach (JoinFlag j in dic.Values)
                {
                    // Each join matches acc_tmp.keyName to alias.keyName, so the key column needs
                    // the same name in both tables; keyName GUID, tabName T, alias X gives " left
                    // join T X on acc_tmp.GUID=X.GUID ".
                    sqlBuilder.Append(" left join ").Append(j.tabName).Append(" ").Append(j.alias)
                        .Append(" on ").Append("acc_tmp.").Append(j.keyName)
                        .Append("=").Append(j.alias).Append(".").Append(j.keyName)
                        .Append(" ");
                }
            }

            // The stored fragment for the form is used unless the caller passes sql, which
            // replaces it; either is appended with no separator, so it supplies its own where
            // clause or other text.
            string _srcSql = GetFormSql(frmName);
            if (sql != "")
                _srcSql = sql;

            if (_srcSql != "")
                sqlBuilder.Append(_srcSql);

            return sqlBuilder.ToString();
        }

        /// <summary>
        /// 重载（用于查询个例）
        /// </summary>
        /// <param name="dsName">数据集名</param>
        /// <returns></returns>
        public string CreateSql(string dsName)
        {
            // Yields an empty string when the dataset type cannot be created.
            DataSet ds = GetDS(dsName);
            string sqlstr = "";
            if (ds != null)
                sqlstr = CreateSql(ds);

            return sqlstr;
        }

        //通用
        public string CreateSql(DataSet ds)
        {
            // Same column walk and join building as the form overload, but the fragment is looked
            // up by the DataSet's own name, and ds has to be non-null.
            if (_dic_CompareKeys == null)
                LoadCompareKeys();

            Dictionary<string, JoinFlag> dic = new Dictionary<string, JoinFlag>();
            int num = 97;
            StringBuilder sqlBuilder = new StringBuilder("select ");

            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                if (dc.Caption.IndexOf(".") > -1)
                {
                    sqlBuilder.Append(CommonFunctions.NumToAscii(num)).Append(".").Append(dc.ColumnName).Append(",");
                }
                else
                {
                    if (_dic_CompareKeys.ContainsKey(dc.ColumnName))
                    {
                        JoinFlag keyFlag = new JoinFlag(_dic_CompareKeys[dc.ColumnName].keyName, _dic_CompareKeys[dc.ColumnName].tabName, CommonFunctions.NumToAscii(++num));
                        dic.Add(dc.ColumnName, keyFlag);
                    }
                    sqlBuilder.Append("acc_tmp.").Append(dc.ColumnName).Append(",");
                }
            }

            sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            sqlBuilder.Append(" from ").Append(ds.Tables[0].TableName).Append(" acc_tmp");

            if (dic.Count > 0)
            {
                foreach (JoinFlag j in dic.Values)
                {
                    sqlBuilder.Append(" left join ").Append(j.tabName).Append(" ").Append(j.alias)
                        .Append(" on ").Append("acc_tmp.").Append(j.keyName)
                        .Append("=").Append(j.alias).Append(".").Append(j.keyName)
                        .Append(" ");
                }
            }

            // DataSetName serves as the res_id key, so a stored fragment is found only when a
            // query entry carries that name.
            string _srcSql = GetFormSql(ds.DataSetName);
            if (_srcSql != "")
                sqlBuilder.Append(_srcSql);

            return sqlBuilder.ToString();
        }
        #endregion

        //查询中比对列
        private void LoadCompareKeys()
        {
            _dic_CompareKeys = ReadCompareKeys();
        }

        //获取比对列
        private Dictionary<string, MBList> ReadCompareKeys()
        {
            Dictionary<string, MBList> _returnDic = null;
            string dllType = string.Empty;
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
                dllType = ReferenceDefine.ReferencDLLTypeForeignTrade;
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
                dllType = ReferenceDefine.ReferencDLLTypeManufacturing;

            // Assembly.LoadFrom reads the DLL from the application base directory; a missing file
            // throws, and this method does not catch it.
            Assembly _assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllType + ".dll"));
            Stream _stream = _assembly.GetManifestResourceStream("ETRIMP_Common.SQL.MBList.xml");

            if (_stream != null)
            {
                XmlDocument _xmldoc = new XmlDocument();
                _xmldoc.Load(_stream);
                _returnDic = new Dictionary<string, MBList>();

                // The second top-level node of the document (index 1) is read as the list
                // container; each child needs tabName and keyName attributes, and a repeated
                // tabName makes Dictionary.Add throw.
                foreach (XmlNode n in _xmldoc.ChildNodes[1].ChildNodes)
                {
                    _returnDic.Add(n.Attributes["tabName"].Value, new MBList(n.Attributes["tabName"].Value, n.Attributes["keyName"].Value));
                }
            }

            return _returnDic;
        }

        //获取SQL语句
        private string GetFormSql(string _res_id)
        {
            string _type = string.Empty;
            Assembly _assembly;
            Stream _stream;
            XmlDocument _xmldoc;
            XmlNode _searchNode;
            string _returnValue = string.Empty;

            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
                _type = ReferenceDefine.ReferencDLLTypeForeignTrade;
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
                _type = ReferenceDefine.ReferencDLLTypeManufacturing;

            _assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _type + ".dll"));
            _stream = _assembly.GetManifestResourceStream("ETRIMP_Common.SQL.SqlInfoWM.new.xml");//窗体查询xml

            // A missing resource yields an empty string, so CreateSql then appends nothing after
            // the joins.
            if (_stream == null)
                return "";

            _xmldoc = new XmlDocument();
            _xmldoc.Load(_stream);
            // Picks the first query element under the root whose res_id equals the given name; its
            // source attribute holds the SQL text, and a missing node or attribute gives an empty
            // string.
            _searchNode = _xmldoc.DocumentElement.SelectSingleNode("query[@res_id='" + _res_id + "']");

            if (_searchNode != null && _searchNode.Attributes["source"] != null)
                _returnValue = _searchNode.Attributes["source"].Value;
            else
                _returnValue = "";

            return _returnValue;
        }

        //读sqlInfo的xml
        public string ReadSqlXml(string xmlName, string frmName)
        {
            string _type = string.Empty;
            Assembly _assembly;
            Stream _stream;
            XmlDocument _xmldoc;
            XmlNode _searchNode;
            string _returnValue = string.Empty;

            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
                _type = ReferenceDefine.ReferencDLLTypeForeignTrade;
            else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
                _type = ReferenceDefine.ReferencDLLTypeManufacturing;

            _assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _type + ".dll"));
            _stream = _assembly.GetManifestResourceStream("ETRIMP_Common.SQL.SqlInfoWM.new.xml");//窗体查询xml

            if (_stream != null)
            {
                _xmldoc = new XmlDocument();
                _xmldoc.Load(_stream);
                // Same lookup as GetFormSql, exposed publicly; PageQuery_c passes it both dataset
                // names and form names.
                _searchNode = _xmldoc.DocumentElement.SelectSingleNode("query[@res_id='" + frmName + "']");

                if (_searchNode != null && _searchNode.Attributes["source"] != null)
                {
                    _returnValue = _searchNode.Attributes["source"].Value;
                }
                else
                    _returnValue = "";
            }
            else
                _returnValue = "";

            return _returnValue;
        }

        //读获取数据集xml
        public DataSet GetDS(string DsName)
        {
            try
            {
                string _type = string.Empty;

                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
                    _type = ReferenceDefine.ReferencDLLTypeForeignTrade;
                else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
                    _type = ReferenceDefine.ReferencDLLTypeManufacturing;

                Assembly _assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _type + ".dll"));
                // Creates ETRIMP_Common.Query.<DsName> through its parameterless constructor;
                // CreateInstance returns null when no such type exists, and any load or cast
                // failure is caught so callers only ever see null.
                return (DataSet)_assembly.CreateInstance("ETRIMP_Common.Query." + DsName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        //查询种类详细设置（xtsz）
        public XmlDocument GetImportList()
        {
            XmlDocument _xml_doc = null;
            try
            {
                string _type = string.Empty;
                Stream _stream;

                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade)
                    _type = ReferenceDefine.ReferencDLLTypeForeignTrade;
                else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Manufacturing)
                    _type = ReferenceDefine.ReferencDLLTypeManufacturing;

                Assembly _assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _type + ".dll"));
                // Yields the parsed ImportList.xml, or null when the resource is absent or loading
                // throws.
                _stream = _assembly.GetManifestResourceStream("ETRIMP_Common.SQL.ImportList.xml");

                if (_stream != null)
                {
                    _xml_doc = new XmlDocument();
                    _xml_doc.Load(_stream);
                    return _xml_doc;
                }
                else
                    return null;

            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
