/*
 * Small helpers that read a backup source through EvmeBex.VFPDBHelper, opened on the dbName path,
 * and pass lists of statements to dataOperate. QueryCount and BuildDelimitedValues build their SQL
 * by formatting names straight into the text.
 */
using System;
using System.Data;
using System.Linq;
using EvmeBex;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        private int QueryCount(string tableName, string dbName)
        {
            VFPDBHelper ehelper;
            string sql;
            ehelper = new VFPDBHelper(dbName);
            // COUNT on a column counts only non-null values. The result is the number of rows with
            // reportYear set for YCSB_Assessment, and with REC_ID set for any other table.
            if ("YCSB_Assessment".Equals(tableName))
            {
                sql = string.Format("SELECT COUNT({1}) as recordCount FROM {0}", tableName, "reportYear");
            }
            else
            {
                sql = string.Format("SELECT COUNT({1}) as recordCount FROM {0}", tableName, "REC_ID");
            }
            return Convert.ToInt32(ehelper.ExecuteScalar(sql, new object[0]).ToString());
        }

        private string BuildDelimitedValues(string columnName, string tableName, string dbName)
        {
            string queryRecords = string.Empty;
            EvmeBex.VFPDBHelper remoteDBHelper = new EvmeBex.VFPDBHelper(dbName);
            string[] querry_split = new string[5] {
                "SELECT ",
                columnName,
                " as result,REC_ID as REC_ID FROM ",
                tableName,
                " "
            };
            string sql = string.Concat(querry_split);
            DataSet qds = remoteDBHelper.ExecuteUserDefinedQueryString(sql, tableName, new object[0]);
            // Each row's first column, the aliased result, is quoted and followed by a comma, and
            // the last comma is cut off, so values a and b give 'a','b'. A null DataSet or no rows
            // gives an empty string.
            if (qds != null && qds.Tables.Count > 0 && qds.Tables[0].Rows.Count > 0)
            {
                for (int recordCount = 0; recordCount < qds.Tables[0].Rows.Count; recordCount++)
                {
                    queryRecords = queryRecords + "\'" + qds.Tables[0].Rows[recordCount][0].ToString() + "\',";
                }
                queryRecords = queryRecords.Substring(0, queryRecords.Length - 1);
            }
            return queryRecords;
        }

        private bool ExecuteUserDefined(string[] sqlArray)
        {
            // The whole list goes to dataOperate.UserDefineExecute in one call, and its bool is
            // returned unchanged.
            return dataOperate.UserDefineExecute(sqlArray.ToList());
        }
    }
}
