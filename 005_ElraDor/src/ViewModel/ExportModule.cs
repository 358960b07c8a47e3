/*
 * Exports a DataTable through WelveLio.ExcelHelper's DataOutput and defines ExportSettings, the
 * options object that both export modules pass on. Each ExportFile overload ends in the
 * five-argument one, which defaults the name to dt.TableName and the settings to
 * ExportSettings.None; only OptionalProperties, MustProperties and Comments are forwarded to the
 * helper.
 */
using System.Collections.Generic;
using System.Data;


namespace ElraDor.ViewModel
{
    /// <summary>
    /// 用于表格数据导出
    /// </summary>
    public class ExportModule : IExportModule
    {

        public string ExportFile(string path, string sheetName, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml)
        {
            return ExportFile(path, sheetName, dt, entityXml, ExportSettings.None);
        }
        public string ExportFile(string path, string fileName, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml, ExportSettings settings)
        {
            WelveLio.ExcelHelper eh = new WelveLio.ExcelHelper(path);

            // Null settings fall back to the shared empty instance before its properties are read.
            settings = settings ?? ExportSettings.None;

            return eh.DataOutput(dt, fileName, true, entityXml, settings.OptionalProperties, settings.MustProperties, settings.Comments);

        }
        public string ExportFile(string path, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml, ExportSettings settings)
        {
            return ExportFile(path, dt.TableName, dt, entityXml, settings);
        }
        public string ExportFile(string path, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml)
        {
            return ExportFile(path, dt.TableName, dt, entityXml, ExportSettings.None);
        }

        public void OpenExcelFile(string path)
        {
            WelveLio.ExcelHelper eh = new WelveLio.ExcelHelper();
            eh.OpenExcelFiles(path);
        }
    }
    /// <summary>
    /// Options for an export; the constructor gives every collection an empty value, so a fresh
    /// instance carries empty collections rather than nulls.
    /// </summary>
    public class ExportSettings
    {
        public List<string> IgnoreProperties { get; set; }
        public Dictionary<string, string> AttachProperties { get; set; }
        public Dictionary<string, string> Comments { get; set; }
        public List<string> MustProperties { get; set; }
        public List<string> OptionalProperties { get; set; }
        public ExportSettings()
        {
            AttachProperties = new Dictionary<string, string>();
            OptionalProperties = new List<string>();
            Comments = new Dictionary<string, string>();
            IgnoreProperties = new List<string>();
            MustProperties = new List<string>();
        }
        /// <summary>
        /// One instance is shared by all callers that pass no settings, so adding to its lists
        /// changes the defaults for every later export in the process.
        /// </summary>
        public static ExportSettings None;
        static ExportSettings()
        {
            None = new ExportSettings();
        }
    }
}
