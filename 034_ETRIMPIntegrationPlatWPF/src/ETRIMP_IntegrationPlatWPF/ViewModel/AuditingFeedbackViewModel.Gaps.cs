// Written for the build: what the audit-feedback page's pieces use and no file declares - the obfuscated backing
// fields, closure classes, predicates and handlers (typed and written from their uses), the page's logic object
// (LICSzjNSqt: 011's IntelligentBussinessInformationCheckScore, which holds the feedback reads), and the command
// handlers of the MilaVik piece .TableUpdate, each pointed at the piece method that does the job under another name.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Input;
using DetailEntities.SC;
using DradaZo;
using ElraDor.Interactivity;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel
    {
        // backing fields of the properties of piece .cs
        private Visibility ysydfkTableVisibility;
        private Visibility bgdVisibility;
        private Visibility qksmPageVisibility;
        private Visibility qksmCommandVisibility;
        private Visibility bJVisibily;
        private string zhsnssbTableText;
        private string queryBgdNo;
        private string qksmText;
        private bool isSecuessReadInFlyoutPanel;
        private bool isZsFeedBackOpenFlyoutPanel;
        private bool isAllSelected;
        private bool waitImg;
        private Dictionary<string, shyd_fk> selectedDC = new Dictionary<string, shyd_fk>();
        private int tabSelectedIndex;

        /// <summary>true under the Note declaration system (ReadAuditDataList sets it)</summary>
        private bool isNoteDeclarationSystem;
        /// <summary>the header of the feedback column: 报告编号 or 审核意见 (ReadAuditDataList sets it)</summary>
        private string mKeAryuRDc;
        /// <summary>the feedback reads and writes</summary>
        private readonly IntelligentBussinessInformationCheckScore LICSzjNSqt = new IntelligentBussinessInformationCheckScore();
        /// <summary>the whole feedback list last read, which the query filters</summary>
        private ObservableCollection<shyd_fk> allFeedbackList;
        /// <summary>the declared export documents the Shanghai pre-audit feedback is matched against</summary>
        private ObservableCollection<DetailEntities.WM.ExportDetailDeclarationEntity> declaredExportDetails = new ObservableCollection<DetailEntities.WM.ExportDetailDeclarationEntity>();

        private void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>getSbzt / the import's status read: keeps the number of feedback rows already read in ytskCount</summary>
        private void error(DataSet ds)
        {
            ytskCount = (ds != null && ds.Tables.Count > 0) ? ds.Tables[0].Rows.Count : 0;
        }

        private void Call_ReadSCAuditingFeedbacK()
        {
            QueryFeedbackData();
        }

        private void Call_ReadWMAuditingFeedbacK()
        {
            ReadHiTaxfk();
        }

        private void Call_ReadAuditFeedBackQksm()
        {
            ReadShydfk();
        }

        /// <summary>after an import of explanation files (.fjqk): reads the explanations again</summary>
        private void lousadodata()
        {
            ReadAuditFeedBackQksm();
        }

        /// <summary>LoadData: reads the feedback list</summary>
        private void NB0qJQLov6()
        {
            ReadAuditDataList();
        }

        /// <summary>after the import window closes: reads the feedback list again</summary>
        private void ObjMethodB03()
        {
            ReadAuditDataList();
        }

        /// <summary>the export of ExportFeedBackData</summary>
        private void FTMSY3CDVD()
        {
            ExportFeedBack(this);
        }

        /// <summary>ProgressBarHide: the busy indicator goes off with the bar</summary>
        private void HideWaitImg()
        {
            WaitImg = false;
        }

        /// <summary>DataGridDeclaration_SourceUpdatedBgd: a tick changed, so the selection and the select-all state follow</summary>
        private void M59SWYq7MR(ExCommandParameter para)
        {
            SelectedCollection();
            JudgeAllSelectedState();
        }

        private void RefreshSelectedState()
        {
            JudgeAllSelectedState();
        }

        private void BindFeedbackList(List<shyd_fk> feedbackItems)
        {
            shfkList = new ObservableCollection<shyd_fk>(feedbackItems);
            FeedBackDataSelectItem = shfkList.Count > 0 ? shfkList[0] : null;
        }

        // JudgeAllSelectedState: the rows not ticked
        private static bool wuWSxBealq(shyd_fk b) { return !b.IsSelected; }
        private static bool bKaSH1ZuSl(shyd_fk b) { return !b.IsSelected; }
        private static bool eroSCGbltN(shyd_fk b) { return !b.IsSelected; }
        private static bool xL2SwpTr0T(shyd_fk b) { return !b.IsSelected; }

        private void App_Dispatcher(Action action, Window window = null)
        {
            Application.Current.Dispatcher.Invoke(action);
        }

        // the commands of MilaVik piece .TableUpdate
        private void InputPwd() { UpdateFeedbackInformation(); }
        private void Browse_Click() { ReadInAuditingFeedbackDirectory(); }
        private void btnVerifyDirectory_Click(Window w) { ReadInAuditingFeedbackFile(w); }
        private void SelectionChanged(ExCommandParameter para) { FeedbackSelectionChanged(para); }
        private void SuccessFlyoutPanel_OnClick(Window w) { IsOpenSuccessFlyoutPanel = false; ReadInAndRefresh(w); }
        private void ZsSuccessFlyoutPanel_OnClick(Window w) { IsZsFeedBackOpenFlyoutPanel = false; ReadInAndRefresh(w); }
        private void CancelFlyoutPanel(Window w) { CloseImportWindow(w); }
        private void CancelFlyoutPanel_2(Window w) { CloseWhenIdle(w); }
        private void CancelQksmFlyoutPanel_2(Window w) { InitFeedBackPage(w); }
        private void FinishFlyoutpanel(Window w) { ImportFeedBack(w); }
        private void ReadIN() { ShowReadInWindow(); }
        private void PrintCommandReport(Window w) { PrintIntegration(IntegrationPlatViewModel.instance); }
        private void datadownload(Window w) { ExportFeedBackData(w); }
        private void btnQksmQuery_Click() { ShowQksmPage(); }
        private void btnBgdQuery_Click_click() { FilterFeedBackList(); }
        /// <summary>提交: .WindowActions's SaveSelectedQksmReason (every ticked row needs its FkResId), then InsertQksmData</summary>
        private void btnQksmVerifyDirectory_Click() { SaveSelectedQksmReason(); }
        private void btnQksmVerifyDirectory2_Click() { SaveQksmReason(); }
        private void CheckAllClick() { IfAllSelectMethod(IsAllSelected); }
        private void YDCLCOMMAND(Window w) { QueryDataByMethod(); }
        /// <summary>Confirm: the unpacked feedback is read in</summary>
        private void ImportExcelFile() { ReadAuditDataList(); }

        /// <summary>IfAllSelectMethod's closure: ticks or clears every row</summary>
        private sealed class SelectAllClosure
        {
            public bool isSelected;
            public void YM0qB6qU5lw(shyd_fk b) { b.IsSelected = isSelected; }
            public void qSRqBq4Bc7P(shyd_fk b) { b.IsSelected = isSelected; }
        }

        /// <summary>QueryFeedbackData's closure: the list read on the worker thread is shown on the UI thread</summary>
        private sealed class ShowFeedbackListClosure
        {
            public AuditingFeedbackViewModel viewModel;
            public ObservableCollection<shyd_fk> feedbackList;
            public void ShowFeedbackList() { viewModel.shfkList = feedbackList; }
        }

        /// <summary>CmdModify (修复): the select-all flag and the rows it ticks or clears</summary>
        private bool g_isSelectedAll;
        private List<DetailEntities.Selected> g_SelectPlatCnfgs = new List<DetailEntities.Selected>();

        /// <summary>CmdModify can run when there are rows to set</summary>
        private bool CanGetNext(object parameter)
        {
            return g_SelectPlatCnfgs.Count > 0;
        }

        /// <summary>a command with an execute action and a can-execute test (CmdModify)</summary>
        private sealed class ButtonCommand<T> : ICommand
        {
            private readonly Action<T> execute;
            private readonly Func<T, bool> canExecute;
            public ButtonCommand(Action<T> execute, Func<T, bool> canExecute)
            {
                this.execute = execute;
                this.canExecute = canExecute;
            }
            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }
            public bool CanExecute(object parameter) { return canExecute == null || canExecute((T)parameter); }
            public void Execute(object parameter) { execute((T)parameter); }
        }

        private static class Methods
        {
            public static void SleepTime(int milliseconds) { System.Threading.Thread.Sleep(milliseconds); }
            public static void ReportErrorMessage(Exception e, string message) { CommonFunctions.WriteExceptionLog(e, message); }
        }

        private static class Log
        {
            public static void WriteLog(Exception e, string message) { CommonFunctions.WriteExceptionLog(e, message); }
        }

        private sealed class WriteLog
        {
            public static readonly WriteLog Instance = new WriteLog();
            public void Write(string message, string where) { CommonFunctions.WriteExceptionLog(new Exception(message), where); }
        }

        private static class DispatcherHelper
        {
            public static void CheckBeginInvokeOnUI(Action action)
            {
                if (Application.Current.Dispatcher.CheckAccess()) action();
                else Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        private static class ApplicationCommon
        {
            public static class MyFilePath
            {
                public static string ZipRelativePath { get { return GlobalSystemParam.SetupDirectory; } }
            }
        }
    }
}
