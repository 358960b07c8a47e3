/*
 * Copies the first row of a DataTable into a new T by matching column names exactly to public
 * properties; a null or empty table yields a fresh T with default values, and extra rows are
 * ignored.
 */
using System;
using System.Data;

namespace Entities
{
    /// <summary>
    /// 数据表行到实体的转换
    /// </summary>
    public static class EntityConvert
    {
        /// <summary>
        /// 取表的第一行填入 T 的同名属性;表无行时返回未填值的 T
        /// </summary>
        public static T ToEntity<T>(DataTable table) where T : new()
        {
            T entity = new T();
            if (table == null || table.Rows.Count == 0)
                return entity;
            DataRow row = table.Rows[0];
            foreach (DataColumn column in table.Columns)
            {
                var property = typeof(T).GetProperty(column.ColumnName);
                if (property == null || !property.CanWrite || row[column] == DBNull.Value)
                    continue;
                // Nullable is unwrapped because Convert.ChangeType cannot target it; a DateTime?
                // kpdate receives a DateTime.
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(entity, Convert.ChangeType(row[column], type), null);
            }
            return entity;
        }
    }
}
