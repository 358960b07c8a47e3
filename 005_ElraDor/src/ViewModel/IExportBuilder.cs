/*
 * Fluent builder contract for an export. Every method returns an IExportBuilder, so calls can be
 * chained one after another.
 */
using System.Collections.Generic;
using System.Data;

namespace ElraDor.ViewModel
{
    public interface IExportBuilder
    {
        /// <summary>
        /// Each singular setter has a plural form that takes a sequence of property names, or of
        /// name pairs, for the same purpose.
        /// </summary>
        IExportBuilder SetMust(string propertyName);

        IExportBuilder SetMusts(IEnumerable<string> propertyNames);

        IExportBuilder SetOptional(string propertyName);

        IExportBuilder SetOptionals(IEnumerable<string> propertyNames);

        IExportBuilder SetComment(string propertyName, string comment);

        IExportBuilder SetComments(IEnumerable<KeyValuePair<string, string>> comments);

        /// <summary>
        /// Pairs a property name with a second, display name given in chineseName.
        /// </summary>
        IExportBuilder AttachProperty(string propertyName, string chineseName);

        IExportBuilder AttachProperties(IEnumerable<KeyValuePair<string, string>> properties);

        IExportBuilder SetIgnore(string propertyName);

        IExportBuilder SetIgnores(IEnumerable<string> propertyNames);

        /// <summary>
        /// Loads the source table. This overload also takes a list of column names; the next one
        /// takes only the table.
        /// </summary>
        IExportBuilder InitData(DataTable dtSource, IEnumerable<string> columnNames);

        IExportBuilder InitData(DataTable dtSource);
    }
}
