using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DalraRex.ViewModel
{
    public partial class DownloadTemplateViewModel
    {
        /// <summary>Offers one more template: the table's columns (caption as header) under the sheet name, the
        /// calculated fields optional, with the comments given; it becomes the chosen table.</summary>
        public void DownloadTemplate(DataTable table, bool isWait, string sheetName, Dictionary<string, Dictionary<string, string>> entityXml,
            List<string> notMustFields, Dictionary<string, string> comments = null)
        {
            var builder = CreateBuilder(sheetName, sheetName)
                .AttachProperties(table.Columns.Cast<DataColumn>().Select(c => new KeyValuePair<string, string>(c.ColumnName, c.Caption)));
            if (notMustFields != null) builder.SetOptionals(notMustFields);
            if (comments != null) builder.SetComments(comments);
            SelectTable(sheetName);
        }
    }
}
