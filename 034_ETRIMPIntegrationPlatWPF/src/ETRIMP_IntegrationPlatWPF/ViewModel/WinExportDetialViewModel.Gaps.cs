// The export-detail dialog's view model (pieces MilaVik .ExportWorkers/.ExportImport/.DataImport and .InvoiceFieldAccessors here): what its pieces call and
// that stands nowhere, written from their callers. The constructor sets up what the pieces read before
// they assign it (column dictionary, pass columns, message builders, the import worker).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using WelveLio;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinExportDetialViewModel
    {
        /// <summary>export columns of the invoice module: field name -> caption (LoadExportData removes the ones it does not export)</summary>
        private Dictionary<string, string> fieldCaptions = new Dictionary<string, string>();
        /// <summary>a worker of the check-result query; LoadExportData stops instead of exporting while it runs</summary>
        private BackgroundWorker checkResultWorker = new BackgroundWorker();
        /// <summary>the import worker (made by WinImportDetialViewModel_Loaded)</summary>
        private BackgroundWorker importWorker;
        /// <summary>the import messages shown in the error flyout</summary>
        private StringBuilder importMessages = new StringBuilder();
        /// <summary>the rows read by the last import</summary>
        private DataTable importedRows;
        /// <summary>the last export failure text</summary>
        private string lastExportError;
        /// <summary>the missing column headers DataImport lists</summary>
        private StringBuilder columIsNullStr = new StringBuilder();

        public WinExportDetialViewModel()
        {
            cbgTableCHColoumDic = new Dictionary<string, string>();
            _importPassColumns = new List<string>();
            _strBuilder = new StringBuilder();
            WinCauseDescriptionList = new System.Collections.ObjectModel.ObservableCollection<Entities.InvoiceEntities.OutwardInvoice>();
            if (_dataCheckLogic == null)
            {
                _dataCheckLogic = new DradaZo.IntelligentReportDataCheckLogic();
            }
            WinImportDetialViewModel_Loaded();
        }

        /// <summary>Loads the export columns of a module: each field of its entity with its caption (列名).</summary>
        private void LoadExportColumns(string entityName)
        {
            fieldCaptions.Clear();
            Dictionary<string, Dictionary<string, string>> columns = new DradaZo.IntelligentBussinessInformationCheckScore().LoadEntitiesExportDictionary(entityName, "Property");
            if (columns == null)
            {
                return;
            }
            foreach (Dictionary<string, string> column in columns.Values)
            {
                string field, caption;
                if (column.TryGetValue("字段", out field) && column.TryGetValue("列名", out caption) && !fieldCaptions.ContainsKey(field))
                {
                    fieldCaptions.Add(field, caption);
                }
            }
        }

        /// <summary>The text DataExport returns when the export failed: the failure message.</summary>
        private string ExceptionExport()
        {
            return lastExportError;
        }

        /// <summary>The export worker's job: the export of LoadExportData.</summary>
        private void ExportData()
        {
            LoadExportData();
        }

        private void ShowMessageBox(Exception ex, string text)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, text);
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, text)));
        }

        private static class CommonMethods
        {
            internal static void ShowMessageBox(string text)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, text);
            }
        }

        private static class ExceptionManager
        {
            internal static void Cmanage(Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Empty);
            }
        }

        /// <summary>Where the Excel reading reports its messages (the import's message builder).</summary>
        private static class ExcelDataOperateStatus
        {
            internal static StringBuilder LogInfo;

            internal static void setLogInfo(StringBuilder logInfo)
            {
                LogInfo = logInfo;
            }
        }

        private static class Constant
        {
            /// <summary>the invoice module's entity (the rows the dialog imports are OutwardInvoice)</summary>
            internal const string MODULE_TYPE_INVOICE = "OutwardInvoice";
        }
    }

    internal static class WinExportDetialExcelExtensions
    {
        /// <summary>Reads the helper's Excel file (its path) into a DataSet.</summary>
        internal static DataSet GetDataSetFromExcel(this ExcelHelper helper, string excelType)
        {
            return helper.ExcelImport(excelType);
        }
    }
}
