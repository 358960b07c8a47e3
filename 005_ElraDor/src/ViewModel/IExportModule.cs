/*
 * Contract for writing a DataTable to a file and for opening a spreadsheet file. The four
 * ExportFile overloads differ only in whether they also take a sheet name and ExportSettings, and
 * each returns a string.
 */
using System.Collections.Generic;
using System.Data;

namespace ElraDor.ViewModel
{
    public interface IExportModule
    {
        string ExportFile(string path, string sheetName, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml);

        string ExportFile(string path, string sheetName, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml, ExportSettings settings);

        string ExportFile(string path, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml, ExportSettings settings);

        string ExportFile(string path, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml);

        void OpenExcelFile(string path);
    }
}
