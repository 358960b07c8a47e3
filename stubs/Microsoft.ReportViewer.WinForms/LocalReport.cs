// Stand-in for Microsoft.Reporting.WinForms.LocalReport (Microsoft ReportViewer, not served here).
// It really holds the report definition (file, embedded resource or stream), the data sources and
// the parameters, and reads from the RDLC definition its data set names and page settings. The
// RDLC renderer is not rebuilt: Render throws a NotSupportedException saying that rendering is not
// available, and makes up no pages.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public sealed class LocalReport : IDisposable
    {
        private readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();
        private readonly Dictionary<string, ReportParameter> parameters = new Dictionary<string, ReportParameter>(StringComparer.OrdinalIgnoreCase);
        private string reportPath;
        private string reportEmbeddedResource;
        private Assembly resourceAssembly;
        private string loadedDefinition;

        public ReportDataSourceCollection DataSources
        {
            get { return dataSources; }
        }

        /// <summary>Path of the .rdlc file; setting it drops a definition loaded from a stream.</summary>
        public string ReportPath
        {
            get { return reportPath; }
            set
            {
                reportPath = value;
                reportEmbeddedResource = null;
                loadedDefinition = null;
            }
        }

        /// <summary>
        /// Manifest resource name of the .rdlc inside the assembly that sets it.
        /// </summary>
        public string ReportEmbeddedResource
        {
            get { return reportEmbeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                reportEmbeddedResource = value;
                resourceAssembly = Assembly.GetCallingAssembly();
                reportPath = null;
                loadedDefinition = null;
            }
        }

        public void LoadReportDefinition(Stream report)
        {
            if (report == null)
                throw new ArgumentNullException("report");
            using (var reader = new StreamReader(report))
            {
                LoadReportDefinition(reader);
            }
        }

        public void LoadReportDefinition(TextReader report)
        {
            if (report == null)
                throw new ArgumentNullException("report");
            loadedDefinition = report.ReadToEnd();
            reportPath = null;
            reportEmbeddedResource = null;
        }

        public void SetParameters(ReportParameter parameter)
        {
            SetParameters(new[] { parameter });
        }

        /// <summary>Keeps the parameters by name; a later value for a name replaces the earlier one.</summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            foreach (ReportParameter parameter in parameters)
            {
                if (parameter == null || string.IsNullOrEmpty(parameter.Name))
                    throw new ArgumentException("A report parameter has no name.", "parameters");
                this.parameters[parameter.Name] = parameter;
            }
        }

        /// <summary>Names of the data sets that the report definition declares.</summary>
        public IList<string> GetDataSourceNames()
        {
            XDocument definition = ReadDefinition();
            return definition.Descendants()
                .Where(e => e.Name.LocalName == "DataSet")
                .Select(e => (string)e.Attribute("Name"))
                .Where(n => !string.IsNullOrEmpty(n))
                .ToList();
        }

        /// <summary>Page size, margins and orientation declared by the report definition.</summary>
        public ReportPageSettings GetDefaultPageSettings()
        {
            XDocument definition = ReadDefinition();
            XElement page = definition.Root.Elements().FirstOrDefault(e => e.Name.LocalName == "Page")
                ?? definition.Descendants().FirstOrDefault(e => e.Name.LocalName == "Page")
                ?? definition.Root;
            int width = ReadSize(page, "PageWidth", 850);
            int height = ReadSize(page, "PageHeight", 1100);
            var margins = new Margins(ReadSize(page, "LeftMargin", 0), ReadSize(page, "RightMargin", 0),
                ReadSize(page, "TopMargin", 0), ReadSize(page, "BottomMargin", 0));
            bool isLandscape = width > height;
            var paperSize = isLandscape ? new PaperSize("Custom", height, width) : new PaperSize("Custom", width, height);
            return new ReportPageSettings(paperSize, margins, isLandscape);
        }

        /// <summary>Processing is done at render time; there is nothing cached to refresh.</summary>
        public void Refresh()
        {
        }

        /// <summary>No sandbox application domain is created, so there is none to release.</summary>
        public void ReleaseSandboxAppDomain()
        {
        }

        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            throw RenderingNotAvailable(format);
        }

        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            throw RenderingNotAvailable(format);
        }

        public void Dispose()
        {
            dataSources.Clear();
            parameters.Clear();
        }

        private NotSupportedException RenderingNotAvailable(string format)
        {
            string source = reportPath ?? reportEmbeddedResource ?? (loadedDefinition != null ? "(definition loaded from a stream)" : "(no report definition)");
            return new NotSupportedException("Report rendering is not available: this build has no RDLC renderer (Microsoft.Reporting.WinForms stand-in), so the report "
                + source + " cannot be rendered as " + format + ".");
        }

        private XDocument ReadDefinition()
        {
            if (loadedDefinition != null)
                return XDocument.Parse(loadedDefinition);
            if (!string.IsNullOrEmpty(reportPath))
                return XDocument.Load(reportPath);
            if (!string.IsNullOrEmpty(reportEmbeddedResource))
            {
                Stream stream = resourceAssembly == null ? null : resourceAssembly.GetManifestResourceStream(reportEmbeddedResource);
                if (stream == null)
                    throw new InvalidOperationException("The report definition resource '" + reportEmbeddedResource + "' was not found.");
                using (stream)
                {
                    return XDocument.Load(stream);
                }
            }
            throw new InvalidOperationException("The report definition has not been specified.");
        }

        /// <summary>An RDL size ("21cm", "8.5in", "210mm", "72pt") in hundredths of an inch.</summary>
        private static int ReadSize(XElement parent, string name, int defaultValue)
        {
            XElement element = parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            if (element == null)
                return defaultValue;
            string text = element.Value.Trim().ToLowerInvariant();
            string[] units = { "in", "cm", "mm", "pt", "pc" };
            double[] perInch = { 1, 2.54, 25.4, 72, 6 };
            for (int i = 0; i < units.Length; i++)
            {
                double number;
                if (text.EndsWith(units[i]) && double.TryParse(text.Substring(0, text.Length - units[i].Length), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    return (int)Math.Round(number / perInch[i] * 100);
            }
            return defaultValue;
        }
    }
}
