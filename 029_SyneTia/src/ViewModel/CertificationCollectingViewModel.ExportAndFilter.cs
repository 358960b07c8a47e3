/*
 * Drives three modal dialogs from the collecting screen: data export, declaration query and
 * advanced filter, plus a shortcut that opens the certification body application. Export and query
 * both read the current selection in SelectedDC and the runtime type of AsEntity, then push them
 * into the dialog's view model before showing it. After the query dialog closes, the selection is
 * cleared and the table is reloaded. After the filter dialog is accepted, the field-based filter
 * items are replaced and Query runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Data.OleDb;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using System.Windows.Input;
using Window = System.Windows.Window;
using MahApps.Metro;
using ElraDor.Helper;
using ElraDor.ViewModel;
using CertificationEntities;
using SyneTiaBizLogic;

namespace SyneTia.ViewModel
{
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        private void ExportData()
        {
            // Called before the check below reads SelectedDC.
            SelectedCustomsCollection();

            if (SelectedDC == null || SelectedDC.Count <= 0) 
            {
                // Returns before any export window or column table is built.
                ETRIMP_MessageBoxWPF.Show(null, "请你选择要导出的数据！");
                return;
            }
            WPF_DataExport advancedFilter = new WPF_DataExport();

            //设置Wiindow为弹窗模式
            advancedFilter.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(d => d is WPFWindow_Main);

            Dictionary<string, string> dicFilter = new Dictionary<string, string>();
            // The lookup is keyed by the entity's runtime type name; a null result leaves
            // dicFilter empty, so the table gets no columns and EntityXml receives null.
            var filterResult = new CertificationCollectingBizLogic().LoadEntitiesDictionary(AsEntity.GetType().Name, "");
            if (filterResult != null)
            {
                // The first Where drops entries without an "IsExport" key, so the indexer in the
                // second cannot throw; the match is case-sensitive, so "True" is excluded.
                foreach (Dictionary<string, string> field in filterResult.Values.Where(d => d.ContainsKey("IsExport")).Where(d => d["IsExport"].Equals("true")))
                {
                    // Dictionary.Add throws ArgumentException if two exported entries share the
                    // same FieldName.
                    dicFilter.Add(field["FieldName"], field[""]);
                }
            }
            // Builds an empty, rowless table whose column names are the field names and whose
            // captions are the dictionary values, in the dictionary's enumeration order.
            DataTable dt = new DataTable();
            foreach (KeyValuePair<string, string> kvp in dicFilter)
            {
                DataColumn column = new DataColumn();
                column.ColumnName = kvp.Key;
                column.Caption = kvp.Value;
                dt.Columns.Add(column);
            }

            DataExportViewModel.instance.TipsText = "您当前选中了" + SelectedDC.Count();
            // DataExportViewModel.instance is a shared static instance, so every value is set
            // before ShowDialog, which blocks until the window closes.
            DataExportViewModel.instance.SelectedCustomsDeclarationsCollection = new ObservableCollection<IDataInfo>(SelectedDC.Values.ToList());
            DataExportViewModel.instance.TempTable = dt;
            DataExportViewModel.instance.EntityXml = filterResult;

            DataExportViewModel.instance.NotMustFields = GetNotMustFields(AsEntity.GetType().Name);
            DataExportViewModel.instance.MustFields = GetMustFields(AsEntity.GetType().Name);
            DataExportViewModel.instance.DicComment = GetDicComment(AsEntity.GetType().Name);

            advancedFilter.ShowDialog();
        }

        //查询
        private void QueryDeclarations(Window owner)
        {
            WPF_DataDeclaration QueryWindow = new WPF_DataDeclaration();
            QueryWindow.Owner = owner;
            // The window is already constructed at this point, so a null AsEntity leaves it
            // created but never shown.
            if (AsEntity == null)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请设置过滤框，然后再查询");
                return;
            }
            ((DataDeclarationViewModel)QueryWindow.DataContext).ViewTypeName = AsEntity.GetType().Name;
            // the declaration run reads the chosen certificate type's table and filters the selection on its key column
            ETRIMP_Common.GlobalSystemParam.YcsbTabName = XtHelper.GetXtName(AsEntity.GetType().Name, ETRIMP_Common.CommonEnum.XtHelperType.WMCertification);
            ((DataDeclarationViewModel)QueryWindow.DataContext).PrimaryKeyName = ((IDataInfo)AsEntity).GetPrimaryKeyName();

            // With nothing selected, the ID list is empty and both the title and name query flags
            // are off.
            if (SelectedDC.Count <= 0)
            {
                ((DataDeclarationViewModel)QueryWindow.DataContext).IsQueryTitle = false;
                ((DataDeclarationViewModel)QueryWindow.DataContext).SelectDataIds = new List<string>();
                ((DataDeclarationViewModel)QueryWindow.DataContext).IsQueryName = false;
            }
            else
            {
                ((DataDeclarationViewModel)QueryWindow.DataContext).IsQueryTitle = true;
                ((DataDeclarationViewModel)QueryWindow.DataContext).SelectDataIds = SelectedDC.Select(d => d.Key).ToList();
                ((DataDeclarationViewModel)QueryWindow.DataContext).SelectedDataInfo = SelectedDC.First().Value;

                // Wrapping the type name in commas makes this a whole-entry test:
                // "CertificationBody" matches, but a fragment such as "Body" would not.
                if (",CertificationBody,".Contains("," + AsEntity.GetType().Name + ","))
                {
                    ((DataDeclarationViewModel)QueryWindow.DataContext).IsQueryName = false;
                }
                else
                {
                    // Name querying is turned on only when the records hold more than one distinct
                    // GD_OBTEVO value.
                    bool IsMultDec = _selectedDC.Select(d => d.Value.GetValue("GD_OBTEVO")).Distinct().Count() > 1;
                    ((DataDeclarationViewModel)QueryWindow.DataContext).IsQueryName = IsMultDec;

                    // The declaration number comes from the first selected record only, even when
                    // several distinct values turned IsQueryName on above.
                    string declarationNo = SelectedDC.First().Value.GetValue("GD_OBTEVO");
                    ((DataDeclarationViewModel)QueryWindow.DataContext).DeclarationNo = declarationNo;
                    ((DataDeclarationViewModel)QueryWindow.DataContext).QueryKeyword = declarationNo;
                }
            }
            ((DataDeclarationViewModel)QueryWindow.DataContext).IsFromCollecting = true;

            // ShowDialog blocks; afterwards the selection is cleared and the table reloaded,
            // whatever result the dialog returned.
            QueryWindow.ShowDialog();
            ClearSelection();
            QueryTable();
        }

        private void ShowAdvancedFilter()
        {
            WPF_AdvancedFilter filterWindow = new WPF_AdvancedFilter();
            // FirstOrDefault yields a null owner if no WPFWindow_Main is open.
            filterWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(d => d is WPFWindow_Main);
            ((AdvancedFilterViewModel)filterWindow.DataContext).DicFilter = _entityColumns;

            if (ListBoxItems != null && ListBoxItems.Count > 0)
            {
                ObservableCollection<ListBoxItemClickWPF> filterItems = new ObservableCollection<ListBoxItemClickWPF>();
                foreach (ListBoxItemClickWPF item in ListBoxItems)
                {
                    // Items with an empty FieldName are not passed to the dialog and stay on
                    // screen untouched.
                    if (string.IsNullOrEmpty(item.FieldName))
                        continue;
                    filterItems.Add(item);
                }
                ((AdvancedFilterViewModel)filterWindow.DataContext).ListBoxItems = filterItems;
                ((AdvancedFilterViewModel)filterWindow.DataContext).InitFilterItems();
            }

            // Only an explicit true counts; false or null leave ListBoxItems unchanged.
            bool? result = filterWindow.ShowDialog();
            if (result == true)
            {
                ObservableCollection<ListBoxItemClickWPF> newItems = ((AdvancedFilterViewModel)filterWindow.DataContext).ListBoxItems;
                // Walking backwards keeps RemoveAt from shifting indexes not yet visited; for
                // example, [A, blank, B] becomes [blank], and the dialog's items are then
                // appended.
                for (int i = ListBoxItems.Count - 1; i >= 0; i--)
                {
                    if (!string.IsNullOrEmpty(ListBoxItems[i].FieldName))
                        ListBoxItems.RemoveAt(i);
                }
                foreach (ListBoxItemClickWPF item in newItems)
                {
                    // Hooks each returned item's remove action back to this view model before it
                    // is shown.
                    item.RemoveClick += RemoveListBoxItem;
                    ListBoxItems.Add(item);
                }
                // Visible whenever any item remains, including items with an empty FieldName that
                // were kept above.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                Query();
            }
            if (result == true)
            {
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
            }
        }

        private void OpenCertificationBody()
        {
            // The '#'-separated descriptor is passed unchanged to OpenApplication with a null
            // second argument.
            string clickItem = "CertificationBody#区域型#通关单表体#Certification";
            OpenApplication(clickItem, null);
        }

    }
}
