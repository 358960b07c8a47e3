// Stand-in for Microsoft.Reporting.WinForms.ReportDataSource and ReportDataSourceCollection
// (Microsoft ReportViewer, not served here): a named data set (DataTable, list, ...) handed to a
// report.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public ReportDataSource(string name)
        {
            Name = name;
        }

        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
        /// <summary>The data source with this name (case-insensitive), or null.</summary>
        public ReportDataSource this[string name]
        {
            get
            {
                foreach (ReportDataSource source in this)
                {
                    if (string.Equals(source.Name, name, StringComparison.OrdinalIgnoreCase))
                        return source;
                }
                return null;
            }
        }
    }
}
