/*
 * Opens the modal dialogs of the detail-collecting screen: export, download template, subtotal,
 * and three applications through OpenApplication. It also handles the column-checkbox and
 * table-radio events. Before ShowDialog blocks, each dialog gets its state from this view model,
 * such as the selected columns in SelectedDC, the chosen period item and the declare flag. Export,
 * download-template and subtotal dialogs are owned by the first open DetailCollecting window.
 * Column checkbox events keep SelectedDC in step with each Selected item's IsSelected flag.
 * Clicking the columns area or switching tables clears checkbox state before data is reloaded or
 * the table is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElraDor.ResourceDic.Helper;
using System.Data;
using System.Windows.Data;
using ElraDor.Helper;
using ETRIMP_Common;
using Entities;
using ETRIMP_ControlLibrary;
using DetailEntities;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        private void ShowExport()
        {
            EtrimpInit Vwq;
            string importanceNoticeCode;
            Dictionary<string, string> columnNames;
            Dictionary<string, Dictionary<string, string>> EntityTableCol;
            DataTable dt;
            string customsImportanceCodeValue;
            bool isEntInner;
            Export export;

            SelectedCustomsCollection();
            columnNames = new Dictionary<string, string>();
            // The code starts as the runtime type name of AsEntity. Under the 淘帐 system type, a
            // SameText match swaps it for another code. That code then drives the column,
            // must-field and comment lookups below, while the auto-calculation lookup still uses
            // the unswapped type name.
            importanceNoticeCode = (string)TypeNameOf(AsEntity.GetType());
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.淘帐
                && SameText(HiddenString(4212), importanceNoticeCode))
            {
                importanceNoticeCode = HiddenString(4464);
            }
            EntityTableCol = bizXmlLogic.GetEntityColums(tableFieldMap, importanceNoticeCode);
            if (EntityTableCol != null)
            {
                // Only entries that have a DB_COLNAME key equal to "left" become columns, with
                // COL_VALUE as the key and COL_TYPE as the value.
                foreach (Dictionary<string, string> item in EntityTableCol.Values.Where(m => m.ContainsKey("DB_COLNAME")).Where(m => m["DB_COLNAME"].Equals("left")))
                {
                    // Dictionary.Add throws ArgumentException if two qualifying entries share the
                    // same COL_VALUE.
                    columnNames.Add(item["COL_VALUE"].ToString(), item["COL_TYPE"].ToString());
                }
            }
            #region  查询数据
            // The table gets one column per collected entry and no rows. The column name comes
            // from COL_VALUE and the caption from COL_TYPE; with no qualifying entries it has no
            // columns.
            dt = new DataTable();

            foreach (KeyValuePair<string, string> item in columnNames)
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = item.Key;
                dc.Caption = item.Value;
                dt.Columns.Add(dc);
            }
            #endregion

            // Stays an empty string when no period item is selected on the right.
            customsImportanceCodeValue = "";
            if (_importanceCommanCollectionItem != null)
            {
                customsImportanceCodeValue = (string)GetPeriodDate(_importanceCommanCollectionItem);
            }
            isEntInner = true;
            // Export treats the data as inner only while the merge button has nonzero width; a
            // zero-width DataGridLength sets it to false.
            if (BtnDataMergeWidth == new DataGridLength(0))
            {
                isEntInner = false;
            }

            // SelectedDC is null-conditional, so a null map passes null to EtrimpInit, whereas
            // SelectedDCLeftShow is dereferenced directly.
            Vwq = new EtrimpInit(
                TableName,
                dt,
                SelectedDC?.Values.ToList(),
                _isDeclare,
                customsImportanceCodeValue,
                EntityAttribute,
                instance.GetAutoCalculationField((string)TypeNameOf(AsEntity.GetType())),
                instance.GetMustField(importanceNoticeCode),
                instance.GetDicComment(importanceNoticeCode),
                SelectedDCLeftShow.Values.ToList(),
                isEntInner
                , importanceNoticeCode);

            export = new Export();
            SetWindowDataContext(export, Vwq);
            // FirstOrDefault leaves Owner null when no DetailCollecting window is open.
            export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting);
            export.ShowDialog();
        }

        private void OpenFirstApplication()
        {
            string importanceNoticeCode = HiddenString(18528);
            OpenApplication(importanceNoticeCode);
        }

        private void OpenSecondApplication()
        {
            OpenApplication(HiddenString(18588));
        }

        private void OpenThirdApplication()
        {
            OpenApplication(HiddenString(18650));
        }

        private void ColumnsAreaClick(ExCommandParameter e)
        {
            // Clicks on a CheckBox or on any element inside one return early, so toggling a column
            // box does not also clear the selection and requery.
            DependencyObject source = GetElementUnderMouse() as DependencyObject;
            if (!(source is CheckBox))
            {
                source = ControlHelper.GetParentObject<CheckBox>(source);
            }
            if (source != null)
            {
                return;
            }
            // 1.右侧无选择 不可操作
            if (ImportanceCommanCollectionItem == null)
            {
                return;
            }

            // 清空选择
            ClearCheckBox();
            // 清空DeclarationsCollection
            DeclarationsCollection.Clear();
            // Runs only after the checks are cleared and DeclarationsCollection is emptied, so the
            // query starts from an empty result list.
            QueryData();
        }

        private void TableRadioChecked(RadioButton e)
        {
            bool IsAccountBooksInterface;
            ClearCheckBox();
            // Defaults to true. It turns false only under 淘帐, and only when a purchase or export
            // declaration entity is paired with its matching button tag.
            IsAccountBooksInterface = true;
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.淘帐)
            {
                if ((AsEntity is DetailEntities.WM.PurchaseDetailDeclarationEntity
                        && TextEquals(GetButtonTag(e).ToString(), HiddenString(1850)))
                    || (AsEntity is DetailEntities.WM.ExportDetailDeclarationEntity
                        && TextEquals(GetButtonTag(e).ToString(), HiddenString(1912))))
                {
                    IsAccountBooksInterface = false;
                }
            }
            SetAccountBooksInterface(IsAccountBooksInterface);
            // The account-books flag and TableName are both set before ShowTable is called with
            // the button's tag.
            TableName = GetButtonContent(e).ToString();
            ShowTable(GetButtonTag(e).ToString());
        }

        /// <summary>
        /// 已选列集合CheckBox，按勾选状态增删SelectedDC集合对应项
        /// </summary>
        /// <param name="e"></param>
        private void SelectedColumnChecked(ExCommandParameter e)
        {
            DetailEntities.Selected se;
            System.Windows.Data.DataTransferEventArgs args = e.EventArgs as System.Windows.Data.DataTransferEventArgs;
            if (args.Source.GetType() == typeof(CheckBox))
            {
                // 获取已选的Selected
                se = ((CheckBox)args.Source).DataContext as DetailEntities.Selected;
                if (se.IsSelected)
                {
                    // The ContainsKey guards make repeated checked or unchecked events harmless:
                    // adding an existing key or removing a missing one does nothing.
                    if (!SelectedDC.ContainsKey(se.ColumnCode))
                        SelectedDC.Add(se.ColumnCode, se);
                }
                else
                {
                    // 删除已选的Selected
                    if (SelectedDC.ContainsKey(se.ColumnCode))
                        SelectedDC.Remove(se.ColumnCode);
                }
            }
            // Called even when the event source is not a CheckBox, so the select-all box is
            // refreshed on every transfer event.
            UpdateSelectAllBox();
        }

        private void ApplySelectAll()
        {
            // Passes the result of AsyncBaceWork together with a callback. The callback reads
            // IsAllSelected when it runs, not when the command fires.
            DataAsyncBaceWork(AsyncBaceWork(), () => { IfAllSelectMethod(IsAllSelected); });
        }

        private void ShowDownloadTemplate()
        {
            DownloadTemplate downloadTemplate;
            string entityName;
            // SelectTag chooses whose entity name the template dialog checks: the main entity, the
            // taxable-services view model or the DBTS view model. Any other tag passes an empty
            // string.
            if (SelectTag.Equals(HiddenString(4146)))
            {
                entityName = (string)TypeNameOf(_asEntity.GetType());
            }
            else if (SelectTag.Equals(HiddenString(6388)))
            {
                entityName = (string)GetTaxableEntityName(this.TaxableServicesViewModel);
            }
            else if (SelectTag.Equals(HiddenString(5170)))
            {
                entityName = (string)GetDbtsEntityName(this.DBTSViewModel);
            }
            else
            {
                entityName = string.Empty;
            }
            downloadTemplate = new DownloadTemplate();
            downloadTemplate.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting);
            ((DownloadTemplateViewModel)downloadTemplate.DataContext).SetCheckEntityName(entityName);
            downloadTemplate.ShowDialog();
        }

        private void ShowSubtotal()
        {
            Subtotal SubtotalUI;
            SubtotalViewModel svm;
            SubtotalUI = new Subtotal();
            SubtotalUI.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting);
            svm = (SubtotalViewModel)SubtotalUI.DataContext;
            SetSubtotalIsDeclare(svm, IsDeclare);
            // Period and batch are set only when a period item is selected; otherwise the subtotal
            // view model keeps whatever values it starts with.
            if (ImportanceCommanCollectionItem != null)
            {
                SetSubtotalPeriod(svm, GetPeriodDate(ImportanceCommanCollectionItem));
                SetSubtotalBatch(svm, GetPeriodColumnInt(ImportanceCommanCollectionItem));
            }
            // Filter input is passed only while the filter area is shown.
            // the filter items' texts again, as QueryData takes them (the grid's query empties them when the number's filter applies)
            if (EmptyFilterVisibility == Visibility.Visible) { FilterTexts = _listBoxItems.Select(GetShowText).ToList(); SetSubtotalFilter(svm, InputCollection()); }
            svm.ColumnsDecalre = ColumnsDecalre;
            SetSubtotalTableName(svm, TypeNameOf(_asEntity.GetType()));
            // InitialSubtotal runs after every setter above, so it sees the declare flag, period,
            // filter, columns and table name before the dialog is shown.
            InitialSubtotal(svm);
            SubtotalUI.ShowDialog();
        }
        //  excel文件导出

        private void SaveBadDataExcelSafely()
        {
            // Any exception from SaveBadzDataExcel goes to ReportException instead of propagating
            // to the command that invoked this method.
            try
            { SaveBadzDataExcel(); }
            catch (Exception msg)
            { ReportException(msg); }
        }


    }

}
