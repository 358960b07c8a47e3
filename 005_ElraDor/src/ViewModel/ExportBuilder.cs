/*
 * Records per-sheet export settings into a shared ExportViewModelBase: required, optional and
 * ignored property names, per-property comments, extra properties with display names, and a
 * delegate that fills a DataTable. Each setter stores its entry under the sheet name given at
 * construction, creates that sheet's list or dictionary on first use, and returns the builder so
 * calls can be chained. The plural methods just loop over the singular ones, so they keep the same
 * duplicate rules. InitData copies nothing itself; it registers an action that copies rows later,
 * into a destination table supplied by whoever invokes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// Export建造器实现
    /// </summary>
    public class ExportBuilder : IExportBuilder
    {
        /// <summary>
        /// Shared model that every setter writes into; builders with different sheet names can
        /// share one model without touching each other's entries.
        /// </summary>
        private ExportViewModelBase exportViewModelBase;
        /// <summary>
        /// Key used for every dictionary entry this builder creates or updates.
        /// </summary>
        private string sheetName;

        /// <summary>
        /// Export建造器构造函数
        /// </summary>
        /// <param name="exportViewModelBase"></param>
        /// <param name="sheetName"></param>
        public ExportBuilder(ExportViewModelBase exportViewModelBase, string sheetName)
        {
            this.exportViewModelBase = exportViewModelBase;
            this.sheetName = sheetName;
        }

        /// <summary>
        /// 设置某个属性为必须项
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public IExportBuilder SetMust(string propertyName)
        {
            List<string> strs = null;

            // The sheet's list is created only on the first call; later calls for the same sheet
            // reuse it.
            if (!exportViewModelBase.MustProperties.ContainsKey(sheetName))
            {
                strs = new List<string>();
                exportViewModelBase.MustProperties.Add(sheetName, strs);
            }
            else
            {
                strs = exportViewModelBase.MustProperties[sheetName];
            }

            // Duplicate names are dropped, so calling SetMust("Id") twice leaves a single "Id"
            // entry.
            if (!strs.Contains(propertyName))
            {
                strs.Add(propertyName);
            }

            return this;
        }

        /// <summary>
        /// 设置某个属性为可选
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public IExportBuilder SetOptional(string propertyName)
        {
            List<string> strs = null;

            // Kept separately from the required list; nothing here stops one name from appearing
            // in both lists.
            if (!exportViewModelBase.OptionalProperties.ContainsKey(sheetName))
            {
                strs = new List<string>();
                exportViewModelBase.OptionalProperties.Add(sheetName, strs);
            }
            else
            {
                strs = exportViewModelBase.OptionalProperties[sheetName];
            }

            if (!strs.Contains(propertyName))
            {
                strs.Add(propertyName);
            }

            return this;
        }

        /// <summary>
        /// 设置某个属性的注释
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        public IExportBuilder SetComment(string propertyName, string comment)
        {
            Dictionary<string, string> dicComment = null;

            if (!exportViewModelBase.Comments.ContainsKey(sheetName))
            {
                dicComment = new Dictionary<string, string>();
                exportViewModelBase.Comments.Add(sheetName, dicComment);
            }
            else
            {
                dicComment = exportViewModelBase.Comments[sheetName];
            }

            // The first comment wins: after SetComment("Id", "a") and then SetComment("Id", "b"),
            // the stored comment is still "a".
            if (!dicComment.ContainsKey(propertyName))
            {
                dicComment.Add(propertyName, comment);
            }

            return this;
        }

        /// <summary>
        /// 添加一个属性
        /// </summary>
        /// <param name="propertyName">属性原名</param>
        /// <param name="chineseName">属性中文名</param>
        /// <returns></returns>
        public IExportBuilder AttachProperty(string propertyName, string chineseName)
        {
            Dictionary<string, string> dicAttachProperty = null;

            if (!exportViewModelBase.AttachProperties.ContainsKey(sheetName))
            {
                dicAttachProperty = new Dictionary<string, string>();
                exportViewModelBase.AttachProperties.Add(sheetName, dicAttachProperty);
            }
            else
            {
                dicAttachProperty = exportViewModelBase.AttachProperties[sheetName];
            }

            // As with comments, a second call for the same property leaves the first display name
            // in place.
            if (!dicAttachProperty.ContainsKey(propertyName))
            {
                dicAttachProperty.Add(propertyName, chineseName);
            }

            return this;
        }

        /// <summary>
        /// 将某个属性设置为忽略要导出的属性
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public IExportBuilder SetIgnore(string propertyName)
        {
            List<string> strs = null;

            // Same lazy-create and no-duplicate pattern as the required list.
            if (!exportViewModelBase.IgnoreProperties.ContainsKey(sheetName))
            {
                strs = new List<string>();
                exportViewModelBase.IgnoreProperties.Add(sheetName, strs);
            }
            else
            {
                strs = exportViewModelBase.IgnoreProperties[sheetName];
            }

            if (!strs.Contains(propertyName))
            {
                strs.Add(propertyName);
            }

            return this;
        }

        /// <summary>
        /// 初始化导出数据源
        /// </summary>
        /// <param name="dtSource">数据源</param>
        /// <returns></returns>
        /// <remarks>
        /// 使用dtSource.Column.Cast<DataColumn>()的方式获取字段，导出时按照该字段的顺序；<br />
        /// 列名同属性名。
        /// </remarks>
        public IExportBuilder InitData(DataTable dtSource)
        {
            // Exported columns follow the table's own column order, so a table with columns Id and
            // then Name exports Id before Name.
            return InitData(dtSource, dtSource.Columns.Cast<DataColumn>().Select(d => d.ColumnName));
        }
        /// <summary>
        /// 初始化导出数据源，指定列的顺序
        /// </summary>
        /// <param name="dtSource">数据源DataTable</param>
        /// <param name="columnNames">需要导出的列名称数组</param>
        /// <returns></returns>
        /// <remarks>
        /// 指定的列的顺序与列名称数组的顺序一致。列名同属性名。
        /// </remarks>
        public IExportBuilder InitData(DataTable dtSource, IEnumerable<string> columnNames)
        {
            // The closure keeps references to dtSource and columnNames, so rows are read when the
            // action runs, not now. A deferred sequence, such as the Select passed by the overload
            // above, is enumerated again for every row.
            Action<DataTable> action = (DataTable dst) =>
            {
                foreach (DataRow dr in dtSource.Rows)
                {
                    // The destination row is set by column name, so dst must already contain a
                    // column for each listed name; this action adds no columns.
                    DataRow newdr = dst.NewRow();
                    foreach (var item in columnNames)
                    {
                        // The check runs inside the row loop, so a bad name only throws when the
                        // source table has at least one row.
                        if (!dr.Table.Columns.Contains(item)) throw new Exception("列名不存在");
                        //对dr列类型为日期的列需要特殊处理，直接赋值会产生CastError
                        switch (dr.Table.Columns[item].DataType)
                        {
                            // A non-null DateTime is written as a formatted string, so the
                            // matching destination column must accept string values. A DBNull date
                            // skips this case and is copied unchanged by the default branch.
                            case var name when name == typeof(System.DateTime) && dr[item] != DBNull.Value:
                                //对时间列数据强制转换为"yyyy-MM-dd HH:mm:ss"的时间字符串
                                newdr[item] = ((System.DateTime)dr[item]).ToString("yyyy-MM-dd HH:mm:ss");
                                break;
                            default:
                                //原值赋值
                                newdr[item] = dr[item];
                                break;
                        }
                    }
                    // The row is added only after all listed columns are filled; a throw partway
                    // through a row leaves that row out.
                    dst.Rows.Add(newdr);
                }
            };

            //登记创建DataTable的委托
            if (exportViewModelBase.CreateData.ContainsKey(sheetName))
                this.exportViewModelBase.CreateData[this.sheetName] = action;
            else
                this.exportViewModelBase.CreateData.Add(this.sheetName, action);

            // Only the most recent InitData for a sheet is kept, because the registration above
            // overwrites an existing delegate instead of calling Add, which would throw on a
            // duplicate key.
            return this;
        }

        /// <summary>
        /// 设置多个属性为必须项
        /// </summary>
        /// <param name="propertyNames"></param>
        /// <returns></returns>
        public IExportBuilder SetMusts(IEnumerable<string> propertyNames)
        {
            // Each name goes through SetMust, so duplicates within the input or already stored are
            // skipped.
            foreach (string item in propertyNames)
            {
                this.SetMust(item);
            }
            return this;
        }

        /// <summary>
        /// 设置多个属性为可选
        /// </summary>
        /// <param name="propertyNames"></param>
        /// <returns></returns>
        public IExportBuilder SetOptionals(IEnumerable<string> propertyNames)
        {
            // Each name goes through SetOptional, so duplicates are filtered the same way.
            foreach (string item in propertyNames)
            {
                this.SetOptional(item);
            }
            return this;
        }

        /// <summary>
        /// 设置多个属性的注释
        /// </summary>
        /// <param name="comments"></param>
        /// <returns></returns>
        public IExportBuilder SetComments(IEnumerable<KeyValuePair<string, string>> comments)
        {
            // If the input holds the same key twice, the first comment is kept and the later one
            // is ignored.
            foreach (var item in comments)
            {
                this.SetComment(item.Key, item.Value);
            }
            return this;
        }

        /// <summary>
        /// 添加多个属性
        /// </summary>
        /// <param name="properties">属性集合</param>
        /// <returns></returns>
        public IExportBuilder AttachProperties(IEnumerable<KeyValuePair<string, string>> properties)
        {
            // Same first-wins rule as comments: a repeated property key keeps its first display
            // name.
            foreach (var item in properties)
            {
                this.AttachProperty(item.Key, item.Value);
            }
            return this;
        }

        /// <summary>
        /// 设置多个属性为忽略
        /// </summary>
        /// <param name="propertyNames"></param>
        /// <returns></returns>
        public IExportBuilder SetIgnores(IEnumerable<string> propertyNames)
        {
            // Each name goes through SetIgnore, so names already ignored are not added twice.
            foreach (var item in propertyNames)
            {
                this.SetIgnore(item);
            }
            return this;
        }
    }
}
