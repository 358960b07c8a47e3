/*
 * Exports a DataTable through WelveLio.ExcelHelper's DataInvoiceOutput and opens a file through a
 * second helper instance. Every ExportFile overload funnels into the five-argument one, taking the
 * sheet name from dt.TableName when none is given and using the shared ExportSettings.None when
 * settings are missing.
 */
using System.Collections.Generic;
using System.Data;


namespace ElraDor.ViewModel
{
    /// <summary>
    /// 用于表格模板下载
    /// </summary>
    public class DownloadTempalteModule : IExportModule
    {
        public string ExportFile(string path, string sheetName, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml)
        {
            return ExportFile(path, sheetName, dt, entityXml, ExportSettings.None);
        }
        public string ExportFile(string path, string sheetName, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml, ExportSettings settings)
        {
            WelveLio.ExcelHelper eh = new WelveLio.ExcelHelper(path);

            // A null settings becomes the shared empty instance, so reading its properties below
            // cannot hit a null settings object.
            settings = settings ?? ExportSettings.None;

            return eh.DataInvoiceOutput(dt, sheetName, true, entityXml, settings.OptionalProperties, settings.MustProperties, settings.Comments);

        }
        public string ExportFile(string path, DataTable dt, Dictionary<string, Dictionary<string, string>> entityXml, ExportSettings settings)
        {
            // dt.TableName is read before any export, so a null dt throws here.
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
}
