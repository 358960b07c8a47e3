/*
 * Partial view-model code that turns entity metadata into read-only DataGrid columns and prepares
 * the loaded rows for display. LoadEntityProperty fetches the table description, and
 * LoadEntityColumns uses it to fill _entityColumns for one table with binding-path to header
 * pairs. CreateGridColumns then rebuilds ShowGridColumn from EntityColumns, and AddTemplateColumn
 * can append a column parsed from XAML. ModifyDateTimeToNull cleans the rows in ShowCollection in
 * place, and Query rebuilds the filter list from ListBoxItems before handing off to QueryTable.
 */
using ElraDor.LogTools;
using CertificationEntities;
using CertificationEntities.SC;
using CertificationEntities.WM;
using SyneTiaBizLogic;
using ElraDor.WPFControl;

using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using System.Windows;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using DetailEntities;
using System.Text;
using System;
using System.Windows.Data;
using System.Windows.Markup;
using ETRIMP_Common;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 证明数据采集ViewModel
    /// </summary>
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 将无效日期置空并转换状态值
        /// </summary>
        /// <param name="Name">表名</param>
        public void ModifyDateTimeToNull(string Name)
        {
            // Any exception, including an InvalidCastException when a row is not of the type
            // expected for Name, is only logged. The rows after the failing one are left
            // unchanged.
            try
            {
                // Name chooses the concrete row type. A name that matches no branch leaves
                // ShowCollection untouched.
                if (Name == "")
                {
                    foreach (IDataInfo item in ShowCollection)
                    {
                        tgbs_info info = (tgbs_info)item;
                        if (info.rk_date.HasValue)
                        {
                            // The date is formatted and compared with two fixed texts. A match
                            // means a placeholder date, which is cleared to null so the grid shows
                            // an empty cell.
                            DateTime date = Convert.ToDateTime(info.rk_date);
                            string dateText = date.ToString("");
                            if (dateText == "" || dateText == "")
                            {
                                info.rk_date = null;
                            }
                        }
                        // The else-if chain rewrites state at most once per row, so a value
                        // produced by one branch is never remapped by a later branch in the same
                        // pass.
                        if (info.state == "")
                        {
                            info.state = "";
                        }
                        else if (info.state == "")
                        {
                            info.state = "";
                        }
                        else if (info.state == "")
                        {
                            info.state = "";
                        }
                    }
                }
                else if (Name == "")
                {
                    foreach (IDataInfo item in ShowCollection)
                    {
                        ReturnShipmentBackTaxesCertificateEntity entity = (ReturnShipmentBackTaxesCertificateEntity)item;
                        if (entity.rk_date.HasValue)
                        {
                            DateTime date = Convert.ToDateTime(entity.rk_date);
                            string dateText = date.ToString("");
                            if (dateText == "" || dateText == "")
                            {
                                entity.rk_date = null;
                            }
                        }
                        if (entity.state == "")
                        {
                            entity.state = "";
                        }
                        else if (entity.state == "")
                        {
                            entity.state = "";
                        }
                        else if (entity.state == "")
                        {
                            entity.state = "";
                        }
                    }
                }
                else if (Name == "")
                {
                    // This table's rows have only the kpdate check and no state mapping.
                    foreach (IDataInfo item in ShowCollection)
                    {
                        ExportGoodsToDomesticSalesCertificateEntity entity = (ExportGoodsToDomesticSalesCertificateEntity)item;
                        if (entity.kpdate.HasValue)
                        {
                            DateTime date = Convert.ToDateTime(entity.kpdate);
                            string dateText = date.ToString("");
                            if (dateText == "" || dateText == "")
                            {
                                entity.kpdate = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "");
            }
        }

        /// <summary>
        /// 根据实体属性生成数据GRID数据列
        /// </summary>
        private void CreateGridColumns()
        {
            // The loop counts down to index 1, so the column at index 0 survives a rebuild while
            // every generated column is removed. Removing from the end keeps the remaining indexes
            // valid.
            if (ShowGridColumn.Count != 0)
            {
                for (int i = ShowGridColumn.Count - 1; i > 0; i--)
                {
                    ShowGridColumn.RemoveAt(i);
                }
            }
            // Each entry becomes a read-only text column. The key is the binding path and the
            // value is the header.
            foreach (KeyValuePair<string, string> column in EntityColumns)
            {
                DataGridTextColumn textColumn = new DataGridTextColumn();
                textColumn.Header = column.Value;
                textColumn.Binding = new Binding(column.Key);
                textColumn.IsReadOnly = true;
                DataGridColumn gridColumn = textColumn;
                // The decision is made by header text, so renaming a header in the metadata
                // changes which columns get the StringFormat.
                if (gridColumn.Header.ToString().Contains(""))
                {
                    textColumn.Binding.StringFormat = "";
                }
                ShowGridColumn.Add(gridColumn);
            }
        }

        /// <summary>
        /// 获取申请月份集合
        /// </summary>
        public void GetMonthValue()
        {
            // The existing collection is cleared rather than replaced, so a binding that holds
            // _monthes sees the new items.
            if (_monthes == null)
            {
                _monthes = new ObservableCollection<string>();
            }
            else
            {
                _monthes.Clear();
            }
            int month = DateTime.Now.Month;
            // The list runs from the current month down to 0 inclusive. For example, in March
            // (month 3) it yields four entries: a fixed label for 3, then "2" and "1" with the
            // suffix appended, then a fixed label for 0.
            for (int i = month; i >= 0; i--)
            {
                if (i == month)
                {
                    _monthes.Add("");
                }
                else if (i == 0)
                {
                    _monthes.Add("");
                }
                else
                {
                    _monthes.Add(i + "");
                }
            }
        }

        /// <summary>
        /// 移除列表框子项
        /// </summary>
        private void RemoveListBoxItem(object sender, EventArgs e, ListBoxItemClickWPF item)
        {
            try
            {
                Button button = (Button)sender;
                ListBoxItems.Remove(item);
                // A Tag matching the fixed text marks the removed item as the state filter, so the
                // state selection index is reset to -1.
                if (button.Tag != null && button.Tag.ToString() == "")
                {
                    ListBoxStateItemIndex = -1;
                }
                // The empty-filter control is shown only while at least one filter item remains.
                // The query is then re-run with the reduced filter set.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                Query();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// 添加模板列
        /// </summary>
        private void AddTemplateColumn()
        {
            StringBuilder xaml = new StringBuilder();
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            xaml.Append("");
            // XamlReader.Parse throws on malformed XAML, and the cast throws if the root element
            // is not a DataGridTemplateColumn. Neither is caught here.
            DataGridTemplateColumn templateColumn = (DataGridTemplateColumn)XamlReader.Parse(xaml.ToString());
            ShowGridColumn.Add(templateColumn);
        }

        /// <summary>
        /// 清空选中项
        /// </summary>
        private void ClearSelection()
        {
            IsAllSelected = false;
            // A new dictionary is assigned rather than the old one cleared, so any holder of the
            // previous instance keeps its contents.
            SelectedDC = new Dictionary<string, IDataInfo>();
        }

        /// <summary>
        /// 加载实体Table文件集合
        /// </summary>
        private bool LoadEntityProperty()
        {
            // A null result from the business logic is reported as false. The caller decides
            // whether to continue.
            _entityXml = new CertificationCollectingBizLogic().GetEntityProperty();
            if (_entityXml == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 加载实体属性集合
        /// </summary>
        /// <param name="tableName">表名</param>
        private void LoadEntityColumns(string tableName)
        {
            if (_entityColumns != null)
            {
                _entityColumns.Clear();
            }
            else
            {
                _entityColumns = new Dictionary<string, string>();
            }
            // This uses the _entityXml loaded by LoadEntityProperty.
            _entityAttribute = new CertificationCollectingBizLogic().GetEntityColums(_entityXml, tableName);
            foreach (string key in _entityAttribute.Keys)
            {
                // Only attributes whose flag matches the fixed text become columns. Dictionary.Add
                // throws if two attributes map to the same key.
                if (_entityAttribute[key][""] == "")
                {
                    _entityColumns.Add(_entityAttribute[key][""].ToString(), _entityAttribute[key][""]);
                }
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void Query()
        {
            try
            {
                // The filter texts are taken from the current list-box items before QueryTable
                // runs, so removing an item and then calling Query filters without it. Exceptions
                // from either step are logged and not rethrown.
                TDRGSoaTiC = _ListBoxItems.Select<ListBoxItemClickWPF, string>(GetItemText).ToList();
                QueryTable();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        #endregion
    }
}
