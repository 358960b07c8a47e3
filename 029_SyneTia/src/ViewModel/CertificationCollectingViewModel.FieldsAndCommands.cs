/*
 * Supplies per-entity column rules and the WPF commands the view binds to for this view model. The
 * four rule methods take an entity name string and return a new list or dictionary on every call.
 * Callers can change the result without affecting later calls. Each command property builds a new
 * RelayCommand on every get, so repeated binding reads yield distinct command objects. The three
 * dialog commands open a modal window, and only a true dialog result copies the dialog view
 * model's AsEntity back into this one and refreshes state.
 */
using ElraDor.LogTools;
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.WPFControl;
using CertificationEntities;
using System.Data;
using System.IO.Compression;

namespace SyneTia.ViewModel
{
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        #region 静态数据
        /// <summary>
        /// 获取“非必输字段”
        /// </summary>
        public List<string> GetNotMustFields(string entityName)
        {
            // Matching is exact and case-sensitive. Each head/body pair shares one list, and any
            // other name, including null, falls to the default list, which also contains STATUS.
            switch (entityName)
            {
                case "WaybillHead":
                case "WaybillBody":
                    return new List<string>() { "CERTIFICATION_ID", "UPDATE_TIME", "UPDATE_BY", "CUSTOMS_CODE" };
                case "Invoice":
                case "InvoiceBody":
                    // The invoice list leaves out UPDATE_BY and adds REGISTER_NO and STATUS, so it
                    // is the only case with five names that differ from the default.
                    return new List<string>() { "CERTIFICATION_ID", "UPDATE_TIME", "CUSTOMS_CODE", "REGISTER_NO", "STATUS" };
                // Bill of lading entities get the same four names as the waybill case.
                case "BillOfLadingHead":
                case "BillOfLadingBody":
                    return new List<string>() { "CERTIFICATION_ID", "UPDATE_TIME", "UPDATE_BY", "CUSTOMS_CODE" };
                default:
                    return new List<string>() { "CERTIFICATION_ID", "UPDATE_TIME", "UPDATE_BY", "CUSTOMS_CODE", "STATUS" };
            }
        }
        /// <summary>
        /// 获取“必输数据集合”
        /// </summary>
        public List<string> GetMustFields(string entityName)
        {
            // Only the two waybill entities require ID. Every other name gets an empty list rather
            // than null, so callers can iterate without a null check.
            switch (entityName)
            {
                case "WaybillHead":
                case "WaybillBody":
                    return new List<string>() { "ID" };
                default:
                    return new List<string>() { };
            }
        }
        /// <summary>
        /// 获取字段注释
        /// </summary>
        public Dictionary<string, string> GetDicComment(string entityName)
        {
            switch (entityName)
            {
                case "WaybillHead":
                case "WaybillBody":
                    // HANDLER_STATUS maps to itself. Other entities get an empty dictionary.
                    return new Dictionary<string, string>() { { "HANDLER_STATUS","HANDLER_STATUS" } };
                default:
                    return new Dictionary<string, string>() { };
            }
        }
        /// <summary>
        /// 获取“不导入字段”
        /// </summary>
        public List<string> GetNotImportFields(string entityName)
        {
            // entityName is not read, so every entity gets these same five excluded columns.
            List<string> listFields = new List<string>() { "CERTIFICATION_ID", "CIQ_CODE","NATIONALITY","CREATE_TIME","CREATE_BY"};
            return listFields;
        }
        #endregion
        #region 命令
       
        /// <summary>
        /// 查询
        /// </summary>
        public ICommand QueryBusinessForms
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        WPF_BusinessForms businessFormsDialog = new WPF_BusinessForms();
                        // The owner is whichever application window is active. If none is active,
                        // FirstOrDefault yields null and the dialog opens without an owner.
                        businessFormsDialog.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(win => win.IsActive);
                        ((BusinessFormsViewModel)businessFormsDialog.DataContext).BusinessForm = businessFormsDialog;
                        // ShowDialog blocks until the dialog closes and returns a nullable bool.
                        var dialogResult = businessFormsDialog.ShowDialog();
                        // Only an explicit true result changes state. Cancel or close leaves the
                        // filter list, the selections and AsEntity unchanged.
                        if (dialogResult.HasValue && dialogResult.Value)
                        {
                            // After Clear, the list ends up holding Wi9GXPDL1m with its Name set
                            // to "PART".
                            ListBoxItems.Clear();
                            Wi9GXPDL1m.Name = "PART";
                            if (!ListBoxItems.Contains(Wi9GXPDL1m))
                            {
                                ListBoxItems.Add(Wi9GXPDL1m);
                            }
                            ListBoxStateItemIndex = 1;
                            // The item was just added, so Any() is true here and the empty-filter
                            // control is made visible.
                            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                            // Replacing SelectedDC with an empty dictionary drops any selection
                            // left from the previous query.
                            SelectedDC = new Dictionary<string, IDataInfo>();
                            // AsEntity is read from the dialog's view model after it has closed,
                            // so it reflects what the user chose there.
                            AsEntity = ((BusinessFormsViewModel)businessFormsDialog.DataContext).AsEntity;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is rethrown, not logged. The new message carries the full
                        // ToString text, including the stack trace, and the original is kept as
                        // the inner exception.
                        throw new Exception(ex.ToString(), ex);
                    }
                }, () => true);
            }
        }

        /// <summary>
        /// 模板下载
        /// </summary>
        public ICommand DownLoadTemplateCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        // The dialog's result is ignored. It only needs the current table name,
                        // which the next line assigns to CbxDbfcodeValue before ShowDialog.
                        WPF_DownloadTemplate downloadTemplateReportOne = new WPF_DownloadTemplate();
                        downloadTemplateReportOne.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(win => win.IsActive); ((DownloadTemplateViewModel)downloadTemplateReportOne.DataContext).CbxDbfcodeValue = this.TableNmaeText;
                        downloadTemplateReportOne.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.ToString(), ex);
                    }
                }, () => true);
            }
        }
        /// <summary>
        /// 翻页
        /// </summary>
        public ICommand PageCurrentChanged
        {
            get
            {
                // Paging reruns QueryTable with no argument, so the query reads its paging state
                // from the view model.
                return new RelayCommand(QueryTable);
            }
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        public ICommand ImportDataCommand
        {
            get
            {
                // The command parameter e becomes the dialog owner, unlike the query and template
                // commands, which look up the active window.
                return new RelayCommand<Window>((e) =>
                {
                    try
                    {
                        // Before the dialog is shown, its view model gets the table name, then
                        // ComboxCollectionItemNameFirst is called, then it receives a reference to
                        // the dialog window, in that order.
                        WPF_DataImport businessFormsDatagirDialog = new WPF_DataImport();
                        businessFormsDatagirDialog.Owner = e;
                        ((DataImportViewModel)businessFormsDatagirDialog.DataContext).ComboxCollectionItemName = this.TableNmaeText;
                        ((DataImportViewModel)businessFormsDatagirDialog.DataContext).ComboxCollectionItemNameFirst();
                        ((DataImportViewModel)businessFormsDatagirDialog.DataContext).DataImportForm = businessFormsDatagirDialog;
                        var importDialog = businessFormsDatagirDialog.ShowDialog();
                        // A true result copies AsEntity back, clears the select-all flag and then
                        // reloads the grid through QueryTable, so the refreshed rows start
                        // unselected.
                        if (importDialog.HasValue && importDialog.Value)
                        {
                            AsEntity = ((DataImportViewModel)businessFormsDatagirDialog.DataContext).AsEntity;
                            IsAllSelected = false;
                            QueryTable();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged under the "ImportDataCommand" tag and swallowed,
                        // so a failed import leaves the view open, unlike the query and template
                        // commands, which rethrow.
                        LogHelper.WriteLog(ex, "ImportDataCommand");
                    }
                });
            }
        }
        /// <summary>
        /// 数据导出
        /// </summary>
        public ICommand DataExportCommand
        {
            get
            {
                // DataExport receives the Window passed as the command parameter.
                return new RelayCommand<Window>(DataExport);
            }
        }

        /// <summary>
        /// 导出结果统计
        /// </summary>
        public ICommand DataPrintCommand
        {
            get
            {
                // OnPrintClick takes no parameter.
                return new RelayCommand(OnPrintClick);
            }
        }
        /// <summary>
        /// 报错数据
        /// </summary>
        public ICommand DataBatchCommand
        {
            get
            {
                // BatchEdit is wrapped with a CanExecute that always returns true.
                return new RelayCommand(BatchEdit, () => true);
            }
        }
        /// <summary>
        /// 数据删除
        /// </summary>
        public ICommand DataDeleteCommand
        {
            get
            {
                // DeleteSelected also has an always-true CanExecute.
                return new RelayCommand(DeleteSelected, () => true);
            }
        }
        /// <summary>
        /// 数据编辑
        /// </summary>
        public ICommand SourceUpdatedCommand
        {
            get
            {
                // Modify runs when the bound edit command fires, with an always-true CanExecute.
                return new RelayCommand(Modify, () => true);
            }
        }
        /// <summary>
        /// 字段排序
        /// </summary>
        public ICommand SortingCommand
        {
            get
            {
                // OnSorting receives the grid's DataGridSortingEventArgs as its parameter.
                return new RelayCommand<DataGridSortingEventArgs>(OnSorting);
            }
        }
        /// <summary>
        /// 查询条件
        /// </summary>
        public ICommand QueryConditionCommand
        {
            get
            {
                // AddFilterItem receives the clicked TextBlock as its parameter.
                return new RelayCommand<TextBlock>(AddFilterItem);
            }
        }
        /// <summary>
        /// 查询条件双击按钮
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get
            {
                // OnLeftItemsClicked receives an ExCommandParameter from the interactivity
                // binding.
                return new RelayCommand<ExCommandParameter>(OnLeftItemsClicked);
            }
        }

        /// <summary>
        /// 比对单据
        /// </summary>
        public ICommand MatchingDocumentCommand
        {
            get
            {
                // OnMatchingDocument takes no parameter.
                return new RelayCommand(OnMatchingDocument);
            }
        }
        /// <summary>
        /// 一键筛选
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get
            {
                // OnClearCmd runs on the mouse-down binding for the empty-filter control.
                return new RelayCommand(OnClearCmd);
            }
        }
        /// <summary>
        /// 查看导入回执
        /// </summary>
        public ICommand ReadinFeedbackCommand
        {
            get
            {
                // OnReadInClick takes no parameter.
                return new RelayCommand(OnReadInClick);
            }
        }
        /// <summary>
        /// 列表的Item被选择时触发
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                // OnSelectionChange receives the selection event wrapped in an ExCommandParameter.
                return new RelayCommand<ExCommandParameter>(OnSelectionChange);
            }
        }
        /// <summary>
        /// 从ZIP读入数据按钮
        /// </summary>
        public ICommand ReadInZipDataCommand
        {
            get
            {
                // OnInputClick runs for the ZIP read-in button.
                return new RelayCommand(OnInputClick);
            }
        }
        /// <summary>
        /// 可编辑数据表格源更新时
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedBgd
        {
            get
            {
                // This property is typed as RelayCommand<ExCommandParameter> rather than ICommand,
                // and OnCheckChanged handles the grid's source-updated event.
                return new RelayCommand<ExCommandParameter>(OnCheckChanged);
            }
        }
        /// <summary>
        /// 数据撤销导入按钮
        /// </summary>
        public ICommand DataRepealCommand
        {
            get
            {
                // OnRevocationClick takes no parameter.
                return new RelayCommand(OnRevocationClick);
            }
        }
        /// <summary>
        /// 导出按钮
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                // ExportData takes no parameter, while the other export commands take a Window.
                return new RelayCommand(ExportData);
            }
        }
        /// <summary>
        /// 申报财务
        /// </summary>
        public ICommand DataDeclarationCommand
        {
            get
            {
                // QueryDeclarations receives the Window passed as the command parameter.
                return new RelayCommand<Window>(QueryDeclarations);
            }
        }
        /// <summary>
        /// 高级筛选
        /// </summary>
        public ICommand AdvancedFilterCommand
        {
            get
            {
                // ShowAdvancedFilter takes no parameter.
                return new RelayCommand(ShowAdvancedFilter);
            }
        }
        /// <summary>
        /// 选项
        /// </summary>
        public RelayCommand BtnOption_OnClick
        {
            get
            {
                // OnOption runs for the option button, and the property is exposed as a concrete
                // RelayCommand.
                return new RelayCommand(OnOption);
            }
        }
        /// <summary>
        /// 海关查询
        /// </summary>
        public ICommand CustomsCommand
        {
            get
            {
                // OnCustoms takes no parameter.
                return new RelayCommand(OnCustoms);
            }
        }
        /// <summary>
        /// 关区数据申报按钮
        /// </summary>
        public ICommand CustomsDeclarationImportCommand
        {
            get
            {
                // ImportCustomDeclaration takes no parameter.
                return new RelayCommand(ImportCustomDeclaration);
            }
        }
        /// <summary>
        /// 全选按钮
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                // AllSelectChanged runs for the select-all control, and the property is exposed as
                // a concrete RelayCommand.
                return new RelayCommand(AllSelectChanged);
            }
        }
        /// <summary>
        /// 导出按钮
        /// </summary>
        public ICommand BtnExport
        {
            get
            {
                // ExportToXml receives the Window passed as the command parameter.
                return new RelayCommand<Window>(ExportToXml);
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        public ICommand BtnPrint
        {
            get
            {
                // Print also receives a Window parameter.
                return new RelayCommand<Window>(Print);
            }
        }
        /// <summary>
        /// 优化商品序号
        /// </summary>
        public ICommand RearrangementOfItemNoCommand
        {
            get
            {
                // RearrangeItemNo takes no parameter.
                return new RelayCommand(RearrangeItemNo);
            }
        }
        /// <summary>
        /// 添加提运单表体
        /// </summary>
        public ICommand BtnAddCommand
        {
            get
            {
                // OpenCertificationBody takes no parameter.
                return new RelayCommand(OpenCertificationBody);
            }
        }
        /// <summary>
        /// 右侧表单双击
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridSBDoubleClickCommand
        {
            get
            {
                // CheckClickCommand receives the double-click event wrapped in an
                // ExCommandParameter.
                return new RelayCommand<ExCommandParameter>(CheckClickCommand);
            }
        }
        #endregion
    }
}
