/*
 * Sets up an import view model, lets the user pick one Excel file, and runs the import on a
 * background worker. The constructor sets the starting state: a hidden progress bar, a collapsed
 * error panel, an empty error buffer and risk list, and ten required template column headers.
 * dataimport starts the shared worker, whose completion handler either shows the collected errors
 * or reports row counts in a lower-right popup and sets ThisWindow's DialogResult to true.
 */
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DradaZo;
using Entities;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.ComponentModel;
using Microsoft.Win32;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel : ElraDor.Helper.ObservableObject
    {
        public RCDataImportViewModel()
        {
            UpperFileds = new string[]{
               "物料编码"
            };
            _riskControlBiz = new RiskControlBizLogic();
            _progressBarVisibility = Visibility.Hidden;
            _templateColumns = new List<string>();
            _importErrors = new StringBuilder();
            _importErrowVisibility = Visibility.Collapsed;
            _riskInfoList = new List<RiskInfo>();
            _templateColumns.Add("*物料编码");
            _templateColumns.Add("*批次号");
            _templateColumns.Add("*港口");
            _templateColumns.Add("*日期");
            _templateColumns.Add("*数量");
            _templateColumns.Add("*成交方式");
            _templateColumns.Add("*合同号");
            _templateColumns.Add("*客户");
            _templateColumns.Add("*供货商");
            _templateColumns.Add("*贸易类型");
        }
        private void OpenFileDialog()
        {
            ErrowText = "";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Excel|*.xls;*.xlsx";
            openFileDialog.Multiselect = false;
            // FilePath is cleared before the dialog opens, so cancelling leaves it empty rather
            // than keeping an earlier choice.
            FilePath = "";
            bool? isOpen = openFileDialog.ShowDialog();
            if (isOpen == true)
            {
                FilePath = openFileDialog.FileName;
            }
        }
        private void ImportWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A set DoWorkStop ends the run silently: the Dt properties stay as they are, no
            // message appears and the window stays open. The flag is reset so the next run
            // completes normally.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            // These are nulled on every completion that was not stopped, whether or not errors
            // were found.
            DtCjfs = null;
            Dtfkfs = null;
            DtGbcode = null;
            DtGhs = null;
            DtGhsYx = null;
            DtGouGhs = null;
            DtGouGxHt = null;
            DtGxht = null;
            DtHdgs = null;
            DtHdxy = null;
            DtKhh = null;
            DtWs = null;
            DtGwGhs = null;
            Dtxmht = null;
            Dtysfs = null;
            DtYsxy = null;
            ProgressBarVisibility = Visibility.Hidden;
            // Collected errors take precedence over counts. The window stays open with the error
            // text visible, and no popup is shown.
            if (_importErrors.Length > 0)
            {
                ErrowText = _importErrors.ToString();
                ImportErrowVisibility = Visibility.Visible;
                return;
            }
            // When some rows failed, _importedRowCount is taken as the total row count, so success is
            // total minus failures, e.g. 120 rows with 5 failed reads as 115 succeeded and 5
            // failed.
            if (_failedRowCount > 0)
            {
                ImportDataRowsMsg = string.Format("共导入成功{0}条数据;失败{1}条数据", _importedRowCount - _failedRowCount, _failedRowCount);
            }
            else
            {
                ImportDataRowsMsg = string.Format("共导入成功{0}条数据", _importedRowCount);
            }
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            ((LowerRightMsgViewModel)win.DataContext).FormTitle = "批量处理完成.";
            ((LowerRightMsgViewModel)win.DataContext).FormTips = "导入成功.";
            ((LowerRightMsgViewModel)win.DataContext).FormMsg = ImportDataRowsMsg;
            ((LowerRightMsgViewModel)win.DataContext).SetCloseTips(false);
            win.Show();
            ThisWindow.DialogResult = new bool?(true);
        }
        private void dataimport()
        {
            // The worker is created once and reused, so its handlers are attached only once.
            // RunWorkerAsync throws InvalidOperationException if a run is still busy.
            if (_importWorker == null)
            {
                _importWorker = new BackgroundWorker();
                _importWorker.WorkerReportsProgress = true;
                _importWorker.WorkerSupportsCancellation = true;
                _importWorker.DoWork += dataimport_DoWork;
                _importWorker.RunWorkerCompleted += ImportWorker_RunWorkerCompleted;
            }
            // Clearing the buffer here stops errors from an earlier run from being reported for
            // this one.
            _importErrors.Clear();
            ErrowText = string.Empty;
            ImportErrowVisibility = Visibility.Collapsed;
            _importWorker.RunWorkerAsync();
        }
    }
}
