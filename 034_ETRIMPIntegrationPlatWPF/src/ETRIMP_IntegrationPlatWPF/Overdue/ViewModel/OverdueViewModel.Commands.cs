// The toolbar command handlers the overdue page's M piece binds (export, print, feedback, declare,
// import, cancel, template) and the members its declaration piece .DeclarationQuery and ShowProcessingMessage
// use; none stands in any piece. Written from their callers and the page's other steps.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Entities;
using Entities.PlatFormEntities;
using DradaZo;
using ETRIMP_BusinessLogic;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
        /// <summary>申报中: set while a declaration runs, cleared when its window has been shown</summary>
        private bool _isDeclaring;

        /// <summary>state of ShowProcessingMessage: the window shown on the UI thread</summary>
        private sealed class DeclareWindowDialog
        {
            public WinDeclare mSLqjcqi8Po;

            public void JaaqjpNwtUs()
            {
                mSLqjcqi8Po.Owner = Application.Current.MainWindow;
                mSLqjcqi8Po.ShowDialog();
            }
        }

        #region 申报（.DeclarationQuery DeclarationThread 所用）
        /// <summary>
        /// the declaration type .DeclarationQuery switches on (WLSB ... HXSB): no file of the first commit sets it, and none of those types
        /// is a business type of this page, so it stays unset and .DeclarationQuery shows its window with no package generated
        /// </summary>
        private string SbTypeCode { get; set; }

        /// <summary>the declared batch (its period sb_ym)</summary>
        private WuXXInfoEntity CurrentInfo
        {
            get { return WuxxInfoLeftSelectItem; }
        }

        /// <summary>the declaration folder OtherDeclare writes to: this page chooses none</summary>
        private string SvpUser = string.Empty;

        private readonly DeclarationDataLogic declaDataLogic = new DeclarationDataLogic();

        /// <summary>a declaration is running (the page's guard)</summary>
        private bool IsDeclaring
        {
            get { return _isDeclaring; }
            set { _isDeclaring = value; }
        }

        /// <summary>the declaration window on the UI thread; the guard is cleared when it closes</summary>
        private void ShowDeclareWindow(WinDeclare declareWin)
        {
            ShowProcessingMessage(declareWin);
        }

        /// <summary>after a declaration: the page shows no other declaration state (the lists are read again by ThreadQuery)</summary>
        private void UpdateUIInfo()
        {
        }
        #endregion

        #region 命令处理
        /// <summary>导出: the ticked records of the current table, columns as its settings mark for export</summary>
        private void ExportSelected()
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                DataTable dtSource = new DataTable();
                if (_columnSettings != null)
                {
                    foreach (KeyValuePair<string, Dictionary<string, string>> item in _columnSettings)
                    {
                        string title;
                        item.Value.TryGetValue("COLUMN_TITLE", out title);
                        DataColumn column = new DataColumn(item.Key);
                        column.Caption = string.IsNullOrEmpty(title) ? item.Key : title;
                        dtSource.Columns.Add(column);
                    }
                }
                WinDataExport winDataExport = new WinDataExport() { DataContext = new DataExportVM() };
                winDataExport.Owner = Application.Current.MainWindow;
                ((DataExportVM)winDataExport.DataContext).WPF_DataExport(_businessType, SelectedDC.Values.ToList(), dtSource, _columnSettings, null);
                winDataExport.ShowDialog();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>打印: the right list on the current table's report</summary>
        private void PrintRightList()
        {
            try
            {
                if (WuxxInfoRightList == null || WuxxInfoRightList.Count == 0)
                {
                    IsShowMessageText = true;
                    ETRIMP_MessageBoxWPF.Show(null, "没有可处理的数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                ETRIMP_ControlLibrary.Frm_PrintDialog printDialog = new ETRIMP_ControlLibrary.Frm_PrintDialog();
                printDialog.PrintReport<ParentClass>(_tableName, WuxxInfoRightList.ToList(), _tableName, new List<Microsoft.Reporting.WinForms.ReportParameter>(), ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString());
                printDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>反馈信息: the feedback read-in dialog over the audit-feedback page</summary>
        private void ShowFeedbackReadIn()
        {
            ReadIn feedback = new ReadIn();
            feedback.Owner = Application.Current.MainWindow;
            feedback.DataContext = AuditingFeedbackViewModel.instance;
            AuditingFeedbackViewModel.instance.FilePath = "";
            feedback.ShowDialog();
        }

        /// <summary>申报: the CA password is checked, then the chosen batch is declared off the UI thread</summary>
        private void StartDeclaration(MetroWindow win)
        {
            try
            {
                if (_isDeclaring)
                {
                    ETRIMP_MessageBoxWPF.Show(win, "正在申报，请稍候！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (WuxxInfoLeftSelectItem == null)
                {
                    ETRIMP_MessageBoxWPF.Show(win, "没有可处理的数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                string checkCaMsg = ShowCaPasswordDialog();
                if (!string.IsNullOrEmpty(checkCaMsg))
                {
                    if (checkCaMsg != "取消")
                        ETRIMP_MessageBoxWPF.Show(win, checkCaMsg, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // the chosen batch is declared by piece .DeclarationQuery (011 DeclarationDataLogic.OtherDeclare), with the CA password
                // as the declaration page takes it
                _isDeclaring = true;
                string caPassword = new CryptFileAndEncodeSbFile().BizCheckCaPwd();
                DeclarationThread(WuxxInfoLeftSelectItem.sb_pc, !string.IsNullOrEmpty(caPassword), caPassword);
            }
            catch (Exception ex)
            {
                _isDeclaring = false;
                HandleException(ex);
            }
        }

        /// <summary>导入: the import window for the current type; a successful import reads the lists again</summary>
        private void ShowImportWindow()
        {
            WinDataImport win = new WinDataImport();
            OverdueImportViewModel import = win.DataContext as OverdueImportViewModel;
            if (import == null)
            {
                import = new OverdueImportViewModel();
                win.DataContext = import;
            }
            import.ThisWindow = win;
            import.CurrentTag = _businessType;
            win.Owner = Application.Current.MainWindow;
            if (win.ShowDialog() == true)
            {
                ThreadQuery();
            }
        }

        /// <summary>取消: the ticked rows are released</summary>
        private void CancelSelection()
        {
            foreach (ParentClass item in SelectedDC.Values.ToList())
            {
                item.Selected = false;
            }
            SelectedDC.Clear();
            IsAllSelected = false;
        }

        /// <summary>
        /// 类型切换: the overdue window's paired type buttons hand the type key whose list
        /// UpdateGridDataByThread shows ("全部" is resolved there by IsCheckedCksh2, "已做布控" by IsCheckedScnl)
        /// </summary>
        public ICommand UpdateGridDataCommand
        {
            get { return new RelayCommand<object>(UpdateGridDataByType); }
        }

        private void UpdateGridDataByType(object type)
        {
            try
            {
                if (type != null)
                    UpdateGridDataByThread(type);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>下载导入模板</summary>
        private void ExecuteOpenDownloadTemplate(object obj)
        {
            OpenDownloadTemplate(obj);
        }
        #endregion
    }
}
