// Stand-in for Microsoft.Reporting.WinForms.ReportParameter (Microsoft ReportViewer, not served
// here): a named report parameter with its values, as the callers build it.
using System.Collections.Specialized;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportParameter
    {
        private readonly StringCollection values = new StringCollection();

        public ReportParameter()
        {
            Visible = true;
        }

        public ReportParameter(string name)
            : this()
        {
            Name = name;
        }

        public ReportParameter(string name, string value)
            : this(name)
        {
            values.Add(value);
        }

        public ReportParameter(string name, string value, bool visible)
            : this(name, value)
        {
            Visible = visible;
        }

        public ReportParameter(string name, string[] values)
            : this(name)
        {
            if (values != null)
                this.values.AddRange(values);
        }

        public ReportParameter(string name, string[] values, bool visible)
            : this(name, values)
        {
            Visible = visible;
        }

        public string Name { get; set; }

        public StringCollection Values
        {
            get { return values; }
        }

        public bool Visible { get; set; }
    }
}
