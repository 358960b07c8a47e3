// Small members of the foreign-trade service module that its pieces call and that stand nowhere:
// exception and log helpers under the names the pieces use, the page-entity enum, the declaration
// window's set-up and its preparation step, the upload log's first date choice. Written from
// their callers.
using System;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    internal static class ExceptionManager
    {
        internal static void Manage(Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Empty);
        }

        internal static void Manage(Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    internal enum LogFile
    {
        Error
    }

    /// <summary>实体名 of the module's pages (the column settings are read under these names)</summary>
    internal enum Model_Enum
    {
        DDTS
    }

    public partial class FTCSViewModel
    {
        /// <summary>
        /// 当前选中的选项卡的序号: the window's tab index handed to both lists, whose add/modify dialogs open
        /// only on their own tab (CustomerInfoViewModel on tab 1, DBTSViewModel on tab 2)
        /// </summary>
        public int TabControlSelectedIndex
        {
            get { return CustomerViewModel == null ? 0 : CustomerViewModel.TabControlSelectedIndex; }
            set
            {
                if (CustomerViewModel != null) CustomerViewModel.TabControlSelectedIndex = value;
                if (DBTSViewModel != null) DBTSViewModel.TabControlSelectedIndex = value;
                RaisePropertyChanged("TabControlSelectedIndex");
            }
        }
    }

    public partial class FTCSDataDeclareViewModel
    {
        /// <summary>the window opens with no result panel shown</summary>
        private static void InitializationWindow(FTCSDataDeclareViewModel vm)
        {
            vm.FlyPanelSuccessIsOpen = false;
            vm.FlyPanelDeclareIsOpen = false;
            vm.ZxsbVisibility = Visibility.Collapsed;
            vm.YcsbVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 准备申报: whether the package is encrypted and with which password. No encryption step is
        /// named for this declaration, so the package is made unencrypted (false, no password).
        /// </summary>
        private void PrepareDeclareData(ref bool addCrypt, ref string caPwd)
        {
            addCrypt = false;
            caPwd = string.Empty;
        }
    }

    public partial class UpdownLoadLogViewModel
    {
        /// <summary>the history tab starts at today's entries</summary>
        private void InitialDate()
        {
            _ListBoxStateItemIndexDate = 0;
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel.LogManager
{
    internal static class LogManager
    {
        internal static void WriteLog(LogFile file, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(message), file.ToString());
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>
    /// 模板参数: the print template's fields (rows of v_template) as report parameters, named by
    /// column; a name already given keeps its first value.
    /// </summary>
    internal class TemplateParameterHelper
    {
        public void AddTemplateParameters(System.Collections.Generic.List<Microsoft.Reporting.WinForms.ReportParameter> parameters, System.Data.DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0)
                return;
            System.Data.DataTable table = ds.Tables[0];
            foreach (System.Data.DataRow row in table.Rows)
            {
                foreach (System.Data.DataColumn column in table.Columns)
                {
                    if (parameters.Exists(p => p.Name == column.ColumnName))
                        continue;
                    parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter(column.ColumnName, System.Convert.ToString(row[column])));
                }
            }
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class CreateRecordViewModel
    {
        /// <summary>
        /// 发送邮件: the customers' record mails in batches (SendMail) off the UI thread; a run already
        /// going ignores further clicks (SendMail clears the flag).
        /// </summary>
        private void BtnSendEmail(System.Windows.Window wnd)
        {
            try
            {
                tWindow = wnd;
                if (isRecordSelect)
                    return;
                isRecordSelect = true;
                System.Threading.Tasks.Task.Factory.StartNew(() => SendMail());
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "BtnSendEmail");
            }
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    internal static class AdvancedFilterViewModelExtensions
    {
        /// <summary>the dialog shows the chips the page handed it (its ListBoxItems setter tells no one)</summary>
        public static void RefreshListBoxItems(this ElraDor.ViewModel.AdvancedFilterViewModel vm)
        {
            vm.RaisePropertyChanged("ListBoxItems");
        }
    }
}
