// Members of the doubtful-point screen that its pieces call but that stand nowhere in the repository,
// written from their callers: the obfuscated fields (declared here, typed as their uses need), the
// command handlers of DoubtfulPointInfoViewModel.cs (joined to the pieces that do the work under
// other names) and the small helpers the pieces call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DetailEntities.SC;
using DetailEntities.WM;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using OnlineDeclarationAppAppBizLogic;
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel
    {
        /// <summary>疑点数据的逻辑 (created in the static constructor, .ListQuery)</summary>
        private static IntelligentBussinessInformationCheckScore informationCheckScore;
        /// <summary>报文规范逻辑 (created in the static constructor, .ListQuery)</summary>
        private static IntelligentReportDataCheckLogic reportDataCheckLogic;
        /// <summary>审核反馈成果 (property Ds)</summary>
        private DataSet _ds;
        /// <summary>省市名称 (CITYNO -> PROVINCENAME)</summary>
        private Dictionary<string, string> provinceNamesByCity;
        /// <summary>全部审核反馈 (the list the query box filters)</summary>
        private ObservableCollection<shyd_fk> allAuditFeedback;
        /// <summary>预申报出口明细 (备案号 check of area 632601)</summary>
        private ObservableCollection<ExportDetailDeclarationEntity> preDeclaredExportDetails;

        /// <summary>打印/查询后 logic (report codes, after-query count)</summary>
        private DeclarationProgressBizLogic progressBizLogic
        {
            get { return _progressBizLogic; }
        }

        /// <summary>打开: the doubtful-point list is read in the background (QueryDataList reports through the dispatcher);
        /// the query box then filters that list.</summary>
        private void InitializeData()
        {
            Task.Factory.StartNew(() =>
            {
                QueryDataList();
                allAuditFeedback = shfkList;
            });
        }

        /// <summary>疑点处理: the screen's feedback records go to the doubt-handling dialog (ShowDoubtHandling, .DoubtHandlingAndMessages), which nothing opened.</summary>
        public System.Windows.Input.ICommand DoubtHandlingCommand
        {
            get { return new ElraDor.Helper.RelayCommand(() => ShowDoubtHandling(shfkList.ToList())); }
        }

        /// <summary>预览文本失去焦点: the edited text goes to the chosen record's 备注.</summary>
        private void TextLostFocus()
        {
            if (FeedBackDataSelectItem != null)
                ChecboxAllChecked();
        }

        private void SelectionChanged(ExCommandParameter e)
        {
            OnSelectionChanged(e);
        }

        private void ExportReport(Window window)
        {
            WPF_DataExport(window);
        }

        private void PrintReport(Window window)
        {
            WPF_OnReport(window);
        }

        private void QueryBgd()
        {
            WPF_WPF_OnQuery_btnClick();
        }

        private void AddQksm()
        {
            InsertQksmData();
        }

        /// <summary>导出列: column name -> caption of the feedback record (shyd_fk), from the entity dictionary.</summary>
        private void InitFKColumns()
        {
            FKColumns = new Dictionary<string, string>();
            Dictionary<string, Dictionary<string, string>> fields = _progressBizLogic.LoadEntitiesDictionary("shyd_fk", "CHS");
            if (fields == null)
                return;
            foreach (KeyValuePair<string, Dictionary<string, string>> field in fields)
            {
                FKColumns[field.Key] = field.Value != null && field.Value.ContainsKey("CHS") ? field.Value["CHS"] : field.Key;
            }
        }

        /// <summary>审核反馈行号</summary>
        private void SetFeedBackInfo(shyd_fk item, int num)
        {
            item.XH = num;
            item.RowNum = num;
        }

        /// <summary>列名换成中文: a column whose caption differs from its name takes the caption.</summary>
        private void ChangeNameToChinese(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                if (!string.IsNullOrEmpty(column.Caption) && column.Caption != column.ColumnName && !table.Columns.Contains(column.Caption))
                    column.ColumnName = column.Caption;
            }
        }

        private void ShowException(Exception e)
        {
            CommonFunctions.WriteExceptionLog(e, "DoubtfulPointInfoViewModel");
            ETRIMP_MessageBoxWPF.Show(null, e.Message, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>全选: every record of the current tab takes the header box's state, and the selection follows.</summary>
        private void IfAllSelectYGM()
        {
            IEnumerable<shyd_fk> items = TabSelectedIndex == 2 ? ColumnsQksmDataqk2 : ColumnsQksmData;
            foreach (shyd_fk item in items)
                item.IsSelect = IsAllSelected;
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>勾选后: the header box follows the records' boxes.</summary>
        private void UpdateHeaderCheckBox()
        {
            IfAllSelectQksm();
        }
    }
}
