/*
 * Wraps the data calls and text formatting used by the backup logic. ExecuteCommand,
 * GetDataCount_L and QueryDataSet pass SQL to dataOperate, and
 * GlobalSystemParam.CurrentLoginStatus decides whether the extra parameters go along. GetDataSet
 * builds an empty DataSet whose single table takes its columns from OSSParam.EntityXml, and
 * ParseColumnType turns the stored type names into CLR types. FormatRowValues turns one DataRow
 * into a delimited list of literal values. It filters columns by mode and passes each string
 * through EscapeQuotes, or through EscapeSqlText when the string is long.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Linq.Expressions;

using EvmeBex;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Windows;
using Microsoft.Win32;
using static ETRIMP_Common.CommonEnum;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        #region 公共
        /// <summary>
        /// 执行数据库命令
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="dbName"></param>
        /// <param name="strSql">sql</param>
        /// <param name="pam"></param>
        /// <returns></returns>
        private int ExecuteCommand(string dbPath, string dbName, string strSql, params object[] pam)
        {
            // In a local login the pam values are not passed on and only the SQL text reaches
            // dataOperate.ExecuteNonQuery. The other login states pass pam along with it.
            if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Local)
            {
                return dataOperate.ExecuteNonQuery(dbPath, dbName, strSql);
            }
            return dataOperate.ExecuteNonQuery(dbPath, dbName, strSql, pam);
        }

        /// <summary>
        /// 获取数据库记录
        /// </summary>
        /// <param name="sqlStr">sql</param>
        /// <returns></returns>
        public int GetDataCount_L(string dbPath, string dbName, string sqlStr)
        {
            object oReturnObj = null;
            // Both login states make the same ExecuteScalar call with the same arguments.
            if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Local)
            {
                oReturnObj = dataOperate.ExecuteScalar(dbPath, dbName, sqlStr);
            }
            else
            {
                oReturnObj = dataOperate.ExecuteScalar(dbPath, dbName, sqlStr);
            }
            // A null scalar counts as zero. Any other result is converted through its text form,
            // so a long 12 becomes "12" and then 12. A DBNull result has empty text, and
            // Convert.ToInt32 rejects that with a FormatException.
            if (oReturnObj == null) return 0;
            return Convert.ToInt32(oReturnObj.ToString());
        }

        /// <summary>
        /// 获取数据库表数据集合
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="dbName"></param>
        /// <param name="strSql"></param>
        /// <param name="tabName"></param>
        /// <param name="pam"></param>
        /// <returns></returns>
        private DataSet QueryDataSet(string dbPath, string dbName, string strSql, string tabName = "", params object[] pam)
        {
            // As in ExecuteCommand, pam only reaches dataOperate outside a local login. tabName is
            // passed in both cases.
            if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.Local)
            {
                return dataOperate.GetDataSet(dbPath, dbName, strSql, tabName);
            }
            else
            {
                return dataOperate.GetDataSet(dbPath, dbName, strSql, tabName, pam);
            }
        }

        /// <summary>
        /// 获取表数据结构
        /// </summary>
        public DataSet GetDataSet(string tabName)
        {
            DataSet tempDataSet = new DataSet();
            // The table is named with tabName as passed in, before the remapping below. The result
            // therefore keeps the caller's name even when its columns come from another entry.
            DataTable tempDataTable = new DataTable(tabName);
            Dictionary<string, string> tempPropertys = null;
            DataColumn tempColumn = null;

            // Each block maps a group of alternative names onto one shared key, which is used only
            // to look up fields in OSSParam.EntityXml. The blocks run one after another, so a name
            // changed by one block is still tested by the blocks after it.
            if (tabName == GetStringResource(44454)
                || tabName == GetStringResource(50096)
                || tabName == GetStringResource(251460)
                || tabName == GetStringResource(266246))
                tabName = GetStringResource(44476);

            if (tabName == GetStringResource(44502)
                || tabName == GetStringResource(50072)
                || tabName == GetStringResource(266272)
                || tabName == GetStringResource(266296))
                tabName = GetStringResource(44524);

            if (tabName == GetStringResource(49756)
                || tabName == GetStringResource(50120)
                || tabName == GetStringResource(266322))
                tabName = GetStringResource(50494);

            if (tabName == GetStringResource(49820)
                || tabName == GetStringResource(50144)
                || tabName == GetStringResource(266346))
                tabName = GetStringResource(59554);

            if (tabName == GetStringResource(68162)
                || tabName == GetStringResource(135114)
                || tabName == GetStringResource(266370)
                || tabName == GetStringResource(266392))
                tabName = GetStringResource(266418);

            try
            {
                // Columns are added in the key order of the EntityXml entry. A missing entry or a
                // missing property key throws, and the catch returns null, so callers get null
                // rather than a partial schema.
                foreach (string fieldName in OSSParam.EntityXml[tabName].Keys)
                {
                    tempPropertys = OSSParam.EntityXml[tabName][fieldName];
                    tempColumn = new DataColumn();
                    // Type text that ParseColumnType does not recognise becomes string, and that
                    // column then takes the length branch below.
                    tempColumn.DataType = ParseColumnType(tempPropertys[GetStringResource(243930)].ToString());
                    tempColumn.ColumnName = tempPropertys[GetStringResource(266444)].ToString();

                    string tempLength = tempPropertys[GetStringResource(244920)].ToString();
                    if (tempColumn.DataType == typeof(string))
                    {
                        // String columns get MaxLength -1, which DataColumn treats as no limit,
                        // when the length is empty or matches the resource text after lowering.
                        // Otherwise the length must parse as an integer: "50" gives MaxLength 50,
                        // and non-numeric text throws into the catch.
                        if (string.IsNullOrEmpty(tempLength) || GetStringResource(231988) == tempLength.ToLower())
                            tempColumn.MaxLength = -1;
                        else
                            tempColumn.MaxLength = Convert.ToInt32(tempLength);
                    }
                    else if (tempColumn.DataType == typeof(decimal) || tempColumn.DataType == typeof(int))
                    {
                        // Numeric columns keep their length only in the Caption, between two
                        // resource strings. For other types the length is ignored.
                        tempColumn.Caption = GetStringResource(123332) + tempLength + GetStringResource(59186);
                    }

                    tempDataTable.Columns.Add(tempColumn);
                }
                tempDataSet.Tables.Add(tempDataTable);
                return tempDataSet;
            }
            catch (Exception ex)
            {
                LogHelper.Export(ex, "CloudBackupLogic获取数据结构失败");
                return null;
            }
        }

        /// <summary>
        /// 字符串转类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private Type ParseColumnType(string str)
        {
            // Matching is exact and case sensitive, and string is the default. "Int" and an empty
            // value therefore both give typeof(string).
            Type returnType = typeof(string);
            switch (str)
            {
                case "int":
                    returnType = typeof(int);
                    break;
                case "decimal":
                    returnType = typeof(decimal);
                    break;
                case "bool":
                    returnType = typeof(bool);
                    break;
                case "datetime":
                    returnType = typeof(DateTime);
                    break;
                case "byte[]":
                    returnType = typeof(byte[]);
                    break;
                default:
                    break;
            }
            return returnType;
        }
        #endregion

        #region TransaXml
        /// <summary>
        /// 获取集合内容
        /// </summary>
        /// <returns></returns>
        private string FormatRowValues(DataRow dr, string WeaveTypeEnum, string ProcedureTypeEnum = "")
        {
            string strValues = "";
            DataTable dt = dr.Table;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn column = dt.Columns[i];
                string columnName = column.ColumnName;
                // Columns whose names are longer than ten characters never produce a value.
                if (columnName.Length > 10)
                    continue;

                // The mode filter applies to every column when ProcedureTypeEnum is empty. For the
                // one procedure type tested here it skips index 0, so the first column always
                // passes. Any other procedure type turns the filter off.
                if (ProcedureTypeEnum == "" || (ProcedureTypeEnum == GetStringResource(125934) && i > 0))
                {
                    // Every branch drops names that contain the same resource marker, except for
                    // the one column name that branch keeps, and every branch drops the fixed
                    // column name. The branch is chosen by WeaveTypeEnum and then by table name,
                    // and the last branch keeps no marked names.
                    if (WeaveTypeEnum == GetStringResource(266210))
                    {
                        if (columnName.IndexOf(GetStringResource(125890)) > -1 && columnName != GetStringResource(125972))
                            continue;
                        if (columnName == GetStringResource(125916))
                            continue;
                    }
                    else if (GetStringResource(125990).Contains(WeaveTypeEnum))
                    {
                        if (columnName.IndexOf(GetStringResource(125890)) > -1 && columnName != GetStringResource(126108))
                            continue;
                        if (columnName == GetStringResource(125916))
                            continue;
                    }
                    else if (GetStringResource(126126) == dt.TableName)
                    {
                        if (columnName.IndexOf(GetStringResource(125890)) > -1 && columnName != GetStringResource(126158))
                            continue;
                        if (columnName == GetStringResource(125916))
                            continue;
                    }
                    else
                    {
                        if (columnName.IndexOf(GetStringResource(125890)) > -1)
                            continue;
                        if (columnName == GetStringResource(125916))
                            continue;
                    }
                }

                // Columns whose Caption contains this marker are dropped whatever the mode.
                if (column.Caption.IndexOf(GetStringResource(123694)) >= 0)
                    continue;

                // The separator goes before every value except the first, so the list has no
                // leading or trailing separator.
                if (strValues != "")
                    strValues += GetStringResource(55544);

                if (column.DataType == typeof(string))
                {
                    // The length test counts bytes in Encoding.Default, not characters. With a
                    // multi-byte code page, shorter text can therefore reach EscapeSqlText. For
                    // example, 100 single-byte characters count as 100 bytes and are wrapped
                    // directly, while 300 go through EscapeSqlText.
                    int byteCount = Encoding.Default.GetByteCount(dr[i].ToString());
                    if (byteCount < 254)
                        strValues = strValues + GetStringResource(1654) + EscapeQuotes(dr[i].ToString()) + GetStringResource(1654);
                    else
                        strValues = strValues + EscapeSqlText(dr[i].ToString());

                    // This replacement runs on all the text built so far, not only on the current
                    // value. Earlier values are rewritten again each time a later string column is
                    // added.
                    if (strValues.Contains(GetStringResource(266152)) || strValues.Contains(GetStringResource(70454)))
                        strValues = strValues.Replace(GetStringResource(266152), GetStringResource(266158))
                            .Replace(GetStringResource(70454), GetStringResource(266184));
                }
                else if (column.DataType == typeof(int) || column.DataType == typeof(long) || column.DataType == typeof(decimal))
                {
                    // Numbers are written without quotes. A null value has empty text and is
                    // written as the placeholder resource string.
                    if (dr[i].ToString() != "")
                        strValues += dr[i].ToString();
                    else
                        strValues += GetStringResource(29904);
                }
                else if (column.DataType == typeof(DateTime))
                {
                    string dateText = dr[i].ToString().Trim();
                    // An empty date, or the resource sentinel text, is replaced by a fixed
                    // resource date. Both paths use the same format string and the same prefix and
                    // suffix. Text that Convert.ToDateTime cannot parse throws out of the method.
                    if (dateText == "" || dateText == GetStringResource(123792))
                        strValues = strValues + GetStringResource(266232)
                            + Convert.ToDateTime(GetStringResource(46790)).ToString(GetStringResource(220458))
                            + GetStringResource(266240);
                    else
                        strValues = strValues + GetStringResource(266232)
                            + Convert.ToDateTime(dr[i].ToString()).ToString(GetStringResource(220458))
                            + GetStringResource(266240);
                }
                else if (column.DataType == typeof(bool))
                {
                    // Booleans are written as 1 or 0 through Convert.ToInt32, and null as the
                    // placeholder.
                    strValues += dr.IsNull(i) ? GetStringResource(29904) : Convert.ToInt32(dr[i]).ToString();
                }
                else
                {
                    // Other types are written with ToString and no quoting.
                    strValues += dr.IsNull(i) ? GetStringResource(29904) : dr[i].ToString();
                }
            }
            return strValues;
        }
        #endregion

        /// <summary>
        /// Returns a run of single-quoted pieces with inner quotes doubled. FormatRowValues uses it
        /// for string values of 254 bytes or more.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string EscapeSqlText(string text)
        {
            StringBuilder builder = new StringBuilder();
            string result = "";
            int chunkCount = 0;
            int chunkLength = 120;
            if (text.Length >= chunkLength)
            {
                // The text is cut into quoted 120-character pieces. For example, 250 characters
                // give 2 full pieces plus a 10-character remainder, which makes three quoted
                // parts.
                chunkCount = text.Length / chunkLength;
                // Each pass quotes the first 120 characters and then removes them, so text always
                // holds only the part not yet written.
                for (int i = 0; i < chunkCount; i++)
                {
                    builder.Append(@"'" + EscapeQuotes(text.Substring(0, chunkLength)) + @"'");
                    text = text.Remove(0, chunkLength);
                }
            }
            if (text.Length > 0)
            {
                // EscapeQuotes doubles each single quote, so a remainder without quotes is
                // unchanged either way.
                if (text.Contains('\''))
                {
                    text = EscapeQuotes(text);
                }
                builder.Append("'" + text + "'");
            }
            result = builder.ToString();
            // Every "+" is removed first, and then each "---" becomes "+". A trailing "+" is
            // trimmed from the result.
            if (result.Contains(@"+") || result.Contains(@"---"))
            {
                result = result.Replace(@"+", @"").Replace(@"---", @"+");
            }
            return result.TrimEnd('+');
        }

        /// <summary>
        /// Doubles each single quote, so it's becomes it''s. This is the only escaping the builders
        /// here apply to quoted text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string EscapeQuotes(string text) { return text.Replace("'", "''"); }
    }
}
