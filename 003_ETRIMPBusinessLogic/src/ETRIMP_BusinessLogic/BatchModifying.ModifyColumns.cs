using System;
using System.Collections.Generic;
using System.Data;
using Entities;
namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Helpers of ModifyData (BatchModifying.ModifyData.cs): the set clauses of the update and the field
    /// settings they are checked against.
    /// </summary>
    public partial class BatchModifying
    {
        /// <summary>
        /// 修改的列: the set clauses ("column='value'") the update of the entity's table touches.
        /// </summary>
        private List<string> ModifyColumns(string entityName, string column, string value, string tableName)
        {
            return new List<string> { QuoteColumnName(column) + "='" + (value ?? string.Empty).Replace("'", "''") + "'" };
        }

        /// <summary>
        /// Field settings of the entity (keyed by modelValue) from the entity dictionary of
        /// ConfigFile/SbStandard.xml, loaded on first use; empty when the file, the filing version's
        /// section or the entity is absent.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> GetDataForModifyColumns(Dictionary<string, Dictionary<string, object>> entityDictionary, string entityName)
        {
            if (entityDictionary == null)
            {
                try
                {
                    entityDictionary = entitiesDictionary = LoadEntitiesDictionary();
                }
                catch (Exception)
                {
                    // the shipped file (006's) has no filing-version sections, which LoadEntitiesDictionary walks
                    entityDictionary = null;
                }
            }
            if (entityDictionary == null || !entityDictionary.ContainsKey(entityName))
            {
                return new Dictionary<string, Dictionary<string, string>>();
            }
            return GetMatchField(entityDictionary, entityName) ?? new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Options row of the report query definition; its report_query_sql column tells whether
        /// a change spans two tables. filter and orderBy are appended when given.
        /// </summary>
        private DataTable DataMutilOption(string reportId, string filter, string orderBy)
        {
            string sql = "select * from report_query where report_id='" + reportId.Replace("'", "''") + "'";
            if (!string.IsNullOrEmpty(filter))
            {
                sql += " and " + filter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " order by " + orderBy;
            }
            DataSet ds = dataOperate.QueryData(sql);
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>
        /// Whether the column is a date field of the selected entity's type.
        /// </summary>
        private bool isDateTime(string column, string entityName)
        {
            if (modifiedEntityType == null || modifiedEntityType.Name != entityName)
            {
                return false;
            }
            System.Reflection.PropertyInfo property = modifiedEntityType.GetProperty(column);
            if (property == null)
            {
                return false;
            }
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            return type == typeof(DateTime);
        }

        /// <summary>
        /// Set clauses of a date column in the declaration table: only when the table (its
        /// structure in tableStruct) holds the column, with the value as a date.
        /// </summary>
        private List<string> DeclareModifyColumns(string tableName, string column, string value, string entityName, object item,
            Dictionary<string, Dictionary<string, string>> dicAllEntity, bool isMutilOptr, DataTable tableStruct, bool isDeclare)
        {
            if (tableStruct != null && !tableStruct.Columns.Contains(column))
            {
                return new List<string>();
            }
            return ModifyColumns(entityName, column, value, tableName);
        }
    }
}
