using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CertificationEntities;
using ElraDor.Helper;
using ElraDor.LogTools;
using ElraDor.WPFWindow;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// Members the collection view model's pieces call but no piece declares, written from their callers.
    /// </summary>
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        /// <summary>全选/全不选: every shown row ticked or unticked, the selection following</summary>
        private void IfAllSelectMethod(bool isAllSelected)
        {
            foreach (IDataInfo item in ShowCollection)
            {
                item.Selected = isAllSelected;
            }
            SelectedCustomsCollection();
        }

        /// <summary>审核反馈导出的列: column name -> caption of the feedback record (dzydfk_info)</summary>
        private void InitFKColumns()
        {
            FKColumns = new Dictionary<string, string>();
            Dictionary<string, Dictionary<string, string>> fields = new SyneTiaBizLogic.CertificationCollectingBizLogic().LoadEntitiesDictionary("dzydfk_info", "CHS");
            if (fields == null)
                return;
            foreach (KeyValuePair<string, Dictionary<string, string>> field in fields)
            {
                FKColumns[field.Key] = field.Value.ContainsKey("FieldChsName") ? field.Value["FieldChsName"] : field.Key;
            }
        }

        /// <summary>打印前: no upload running (GlobalSystemParam.IsAutoUpload)</summary>
        private bool CheckCanPrint()
        {
            return !ETRIMP_Common.GlobalSystemParam.IsAutoUpload;
        }

        /// <summary>反馈读入完成后: the screen's feedback panel shown with the records read</summary>
        public void FlowViewShow()
        {
            ReadInVisibily = Visibility.Visible;
            ReadAuditDataList();
        }

        /// <summary>错误处理: logged, then shown</summary>
        private void DoError(Exception ex, string source)
        {
            LogHelper.ErrorLog(ex, source);
            ETRIMP_MessageBoxWPF.Show(null, ex.Message);
        }

        /// <summary>比对单据: the matching-documents program's window (ETRIMP_MatchingDocumentsApp), through AppWindowLogic</summary>
        private void OnMatchingDocument()
        {
            try
            {
                OpenApplicationWindow("ETRIMP_MatchingDocumentsApp.exe", null);
            }
            catch (Exception ex)
            {
                DoError(ex, "ViewModel.CertificationCollectingViewModel.OnMatchingDocument");
            }
        }

        /// <summary>选项</summary>
        private void OnOption()
        {
            new WPF_Options().ShowDialog();
        }

        /// <summary>set while AddCertification runs: Modify then opens its dialog on no record</summary>
        private bool _addNew;

        /// <summary>添加: the chosen certificate type's edit dialog (Modify's), with no record, whatever is selected</summary>
        private void AddCertification()
        {
            _addNew = true;
            try
            {
                Modify();
            }
            finally
            {
                _addNew = false;
            }
        }

        /// <summary>海关查询: the customs-declaration import screen in the shell</summary>
        private void OnCustoms()
        {
            OpenApplication("CustomsDeclarationImport", null);
        }
    }
}
