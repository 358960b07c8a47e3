/*
 * Parses a comma-separated selector string to switch which table, column set or grid header the
 * view model shows, and builds the DataGrid columns for a declaration entity. SetTabIndexAndTable
 * dispatches on the first element (IncomeTax, Petroleum or DBTSGridHeaderColumn). When the third
 * element marks declared data, it adds removable filter items to ListBoxItems. GetTableFields
 * loads entity metadata into tableFieldMap, and InputProvinceCity passes that map to
 * GetEntityColums, keeping only decimal fields in DeclarationColumns. BuildGridColumns then turns
 * each DeclarationColumns entry into a text column placed after a checkbox selection column, so it
 * reflects whatever InputProvinceCity last filled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using DetailEntities;
using ETRIMP_Common;
using ElraDor.WPFControl;
using ElraDor.Helper;
using TorvoNix;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using ElraDor.ResourceDic.DataGridColumns;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// Element 0 is the tag, element 1 the table name, and element 2 the declared marker.
        /// Elements 3 to 6 drive the filter items. For example, "IncomeTax,T1,已x,2,a,b" makes
        /// CheckTable "T1" and adds filter items "a" and "b".
        /// </summary>
        public void SetTabIndexAndTable(string tabAndForm)
        {
            // Holds the table or header value from before this call, so each branch can redraw
            // only when the value actually changes.
            string checktable = string.Empty;
            ListBoxItemClickWPF listBoxItemClickWPF1;
            ListBoxItemClickWPF listBoxItemClickWPF2;
            ListBoxItemClickWPF listBoxItemClickWPF3;
            ListBoxItemClickWPF listBoxItemClickWPF4;

            try
            {
                //分割筛选条件
                string[] e = tabAndForm.Split(',');

                SelectTag.ToString();
                checktable = string.Empty;

                // Forces declared mode before any tag is parsed. ReloadDeclaredLists runs only on the call
                // that turns the flag on.
                if (!IsDeclare)
                {
                    IsDeclare = true;
                    ReloadDeclaredLists();
                }

                // Split never returns an empty array, so e[0] always exists here. A selector
                // without a comma only sets CheckTable and leaves SelectTag as it was. A null
                // argument fails before this point and is handled by the catch.
                if (e.Length <= 1)
                {
                    CheckTable = e[0];
                    return;
                }

                SelectTag = e[0];

                if (SelectTag.Equals("IncomeTax"))
                {
                    // The previous CheckTable is saved so the non-declared branch below calls
                    // ShowTable only when the table differs.
                    checktable = CheckTable;
                    CheckTable = e[1];
                    // The lookup throws KeyNotFoundException for a table name missing from
                    // tableNameMap. That exception is caught below.
                    TableName = tableNameMap[CheckTable];

                    // The declared path reads e[3] and e[4], then e[5] or e[6]. A shorter selector
                    // throws IndexOutOfRangeException into the catch, and any items already added
                    // stay in ListBoxItems.
                    if (e.Count() > 2 && e[2].Contains("已"))  //区分是已申报还是未申报
                    {
                        IsDeclare = true;
                        IsKssbFlag = true;
                        KssbWhere = string.Empty;
                        ClearCheckBox();
                        SetAccountBooksInterface(true);

                        listBoxItemClickWPF1 = new ListBoxItemClickWPF();
                        listBoxItemClickWPF1.ShowText = e[4];
                        listBoxItemClickWPF1.RemoveClick += OnRemoveItemClick;
                        ListBoxItems.Add(listBoxItemClickWPF1);

                        // When element 3 contains "2", e[5] becomes a second filter item.
                        // Otherwise KssbWhere is taken from the format call and no second item is
                        // added.
                        if (e[3].Contains("2"))
                        {
                            listBoxItemClickWPF2 = new ListBoxItemClickWPF();
                            listBoxItemClickWPF2.ShowText = e[5];
                            listBoxItemClickWPF2.RemoveClick += OnRemoveItemClick;
                            ListBoxItems.Add(listBoxItemClickWPF2);
                        }
                        else
                        {
                            KssbWhere = string.Format("IsKeSuoType==1", e[6].Replace('=', ','));
                        }

                        // The filter area stays visible while ListBoxItems holds at least one
                        // entry, including entries left from earlier calls.
                        EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                        ShowTable(CheckTable);
                    }
                    else if (checktable != CheckTable)
                    {
                        ClearCheckBox();
                        SetAccountBooksInterface(true);
                        ShowTable(CheckTable);
                    }
                }
                else if (SelectTag.Equals("Petroleum"))
                {
                    // ProduceIndustryColumns is read before TableName is assigned. The
                    // non-declared branch then refreshes ProduceIndustryColumnsDict only if the
                    // columns value no longer matches this snapshot.
                    checktable = TaxableServicesViewModel.ProduceIndustryColumns;
                    TaxableServicesViewModel.TableName = e[1];

                    if (e.Count() > 2 && e[2].Contains("已"))  //区分是已申报还是未申报
                    {
                        IsDeclare = true;
                        IsKssbFlag = true;
                        KssbWhere = string.Empty;

                        listBoxItemClickWPF3 = new ListBoxItemClickWPF();
                        listBoxItemClickWPF3.ShowText = e[4];
                        listBoxItemClickWPF3.RemoveClick += OnRemoveItemClick;
                        ListBoxItems.Add(listBoxItemClickWPF3);

                        if (e[3].Contains("2"))
                        {
                            listBoxItemClickWPF4 = new ListBoxItemClickWPF();
                            listBoxItemClickWPF4.ShowText = e[5];
                            listBoxItemClickWPF4.RemoveClick += OnRemoveItemClick;
                            ListBoxItems.Add(listBoxItemClickWPF4);
                        }
                        else
                        {
                            KssbWhere = string.Format("IsKeSuoType==1", e[6].Replace('=', ','));
                        }

                        EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                        // The flag and filter were computed on this view model, so they are copied
                        // to the child view model that owns the petroleum table.
                        TaxableServicesViewModel.IsKssbFlag = IsKssbFlag;
                        TaxableServicesViewModel.KssbWhere = KssbWhere;//筛选条件
                        this.TaxableServicesViewModel.ProduceIndustryColumnsDict = this.TaxableServicesViewModel.ProduceIndustryColumns;
                    }
                    else if (TaxableServicesViewModel.ProduceIndustryColumns != checktable)
                    {
                        this.TaxableServicesViewModel.ProduceIndustryColumnsDict = this.TaxableServicesViewModel.ProduceIndustryColumns;
                    }
                }
                else if (SelectTag.Equals("DBTSGridHeaderColumn"))
                {
                    // The header name is read before and after loading the grid for e[1].
                    // SelectedTableObject is updated only when loading changed the header.
                    checktable = DBTSViewModel.GetDBTSHeaderName();
                    DBTSViewModel.OnLoadJobFilesGridCommand(e[1]);
                    if (DBTSViewModel.GetDBTSHeaderName() != checktable)
                    {
                        DBTSViewModel.SelectedTableObject = DBTSViewModel.GetDBTSHeaderName();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is shown through ShowError, tagged with this method's name, and
                // then swallowed. Properties assigned before the failure keep their new values.
                ex.ShowError("SetTabIndexAndTable");
            }

        }

        /// <summary>
        /// 获取表的结构信息
        /// </summary>
        /// <returns></returns>
        private bool GetTableFields()
        {
            tableFieldMap = bizXmlLogic.GetEntityProperty();
            // A missing entity description returns false. Callers should not build columns from
            // tableFieldMap then.
            if (tableFieldMap == null)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 动态根据实体来构建列名和属性名，包含表名
        /// </summary>
        /// <param name="e"></param>
        private void InputProvinceCity(string e = "ExportDetailDeclarationEntity")
        {
            // Null starts a new dictionary, and an existing one is cleared, so each call begins
            // with no entries in declarationColumns.
            if (declarationColumns == null)
            {
                declarationColumns = new Dictionary<string, string>();
            }

            if (declarationColumns != null)
            {
                declarationColumns.Clear();
            }

            // Under the GST declare system only, InitialHeavilyOilEntity is read through the
            // InputInitialHeavilyOilEntity description instead. Every other entity name is used
            // unchanged.
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.GSTVersion)
            {
                if (e == "InitialHeavilyOilEntity")
                {
                    e = "InputInitialHeavilyOilEntity";
                }
            }

            _entityColumns = bizXmlLogic.GetEntityColums(tableFieldMap, e);

            foreach (string field in _entityColumns.Keys)
            {
                // This is an exact, case-sensitive match on the metadata string, so a field is
                // kept only when IsDecimal is "True". Its DisplayName becomes the column header,
                // keyed by the field name.
                if (_entityColumns[field]["IsDecimal"] == "True")
                {
                    DeclarationColumns.Add(field, _entityColumns[field]["DisplayName"].ToString());
                }
            }
        }

        /// <summary>
        /// 为DataGrid 添加选择列
        /// </summary>
        private void AddCheckBoxColumn()
        {
            // Each cell binds two-way to the row's IsSelected and writes back on every click. The
            // header binds to this view model's IsCheckAll, so one check-all state covers all
            // rows.
            DefinedDataGridCheckBoxColumn checkBoxColumn = new DefinedDataGridCheckBoxColumn();

            Binding binding = new Binding("IsSelected");
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.NotifyOnSourceUpdated = true;
            checkBoxColumn.Binding = binding;

            Binding checkAllBinding = new Binding("IsCheckAll");
            checkAllBinding.Source = this;
            checkBoxColumn.HeaderBinding = checkAllBinding;

            checkBoxColumn.Header = CheckAll;

            GridColumnsCollection.Add(checkBoxColumn);
        }

        /// <summary>
        /// 为DataGrid 添加模版列
        /// </summary>
        private void BuildGridColumns()
        {
            DataGridTemplateColumn templateColumn;
            DataTemplate gridCellItemTemplate;
            FrameworkElementFactory factoryText;

            if (DeclarationsCollection != null)
            {
                DeclarationsCollection.Clear();
            }
            // Rows and columns are both cleared before rebuilding, so the checkbox column always
            // comes first and old columns never mix with new ones.
            GridColumnsCollection.Clear();

            AddCheckBoxColumn();

            foreach (var field in DeclarationColumns)
            {
                factoryText = new FrameworkElementFactory(typeof(TextBlock));
                // The text is trimmed with an ellipsis, and each cell binds to the row property
                // named by the dictionary key.
                factoryText.SetBinding(TextBlock.TextProperty, new Binding(field.Key));
                factoryText.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);

                gridCellItemTemplate = new DataTemplate();

                // Only the two display names 销售额 and 消费税额 get two-decimal formatting, replacing
                // the plain binding set above. A value of 1234.5 then shows as 1,234.50, using the
                // current culture's separators.
                if (field.Value.ToString().Equals("销售额") || field.Value.ToString().Equals("消费税额"))
                {
                    Binding formatBinding = new Binding(field.Key);
                    formatBinding.StringFormat = "{0:N2}";
                    factoryText.SetBinding(TextBlock.TextProperty, formatBinding);
                }

                gridCellItemTemplate.VisualTree = factoryText;
                // The template is sealed once its visual tree is set and before the column uses
                // it.
                gridCellItemTemplate.Seal();

                templateColumn = new DataGridTemplateColumn();
                templateColumn.Header = field.Value;
                templateColumn.CellTemplate = gridCellItemTemplate;
                // Sorting uses the underlying property named by the key, not the formatted text
                // shown in the cell.
                templateColumn.SortMemberPath = field.Key;
                GridColumnsCollection.Add(templateColumn);
            }
        }
    }
}
