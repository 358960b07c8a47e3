// WPFDownLoad (029's collection screen exports "by name" through it) stands nowhere in the repository: written
// from that caller. The rows the given screen shows (its ShowCollection) are written as a tab-separated text file
// named after the export, in the suite's export folder.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic.Net
{
    public static class WPFDownLoad
    {
        public static Task DownLoadDataByName_WPFAsync(object source, string name, Action completed)
        {
            return Task.Factory.StartNew(() =>
            {
                PropertyInfo rowsProperty = source == null ? null : source.GetType().GetProperty("ShowCollection");
                IEnumerable rows = rowsProperty == null ? null : rowsProperty.GetValue(source, null) as IEnumerable;
                if (rows != null)
                {
                    StringBuilder text = new StringBuilder();
                    PropertyInfo[] columns = null;
                    foreach (object row in rows)
                    {
                        if (columns == null)
                        {
                            columns = row.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
                            text.AppendLine(string.Join("\t", columns.Select(p => p.Name)));
                        }
                        text.AppendLine(string.Join("\t", columns.Select(p => Convert.ToString(p.GetValue(row, null)))));
                    }
                    string folder = new CommonXmlManager().GetExportPath();
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folder, name + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt"), text.ToString(), Encoding.UTF8);
                }
                if (completed != null)
                    completed();
            });
        }
    }
}
