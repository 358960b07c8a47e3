/*
 * Drives the edit, delete, export and reset actions of the invoice-notification grid, branching on
 * MenuTag to choose which dialog, SQL and export layout apply. ShowUpdateView takes the record to
 * edit from SelectedDC or SelectItem and opens a modal editor whose ChangedDatasChanged event is
 * wired back to this view model. Deletion under "kpzdjs" builds DELETE statements per selected row
 * and runs them as one batch through _bizLogic, while other menus defer to the base class. Every
 * value spliced into hand-built SQL first passes through EscapeSqlValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using ElraDor.Model;
using ElraDor.ResourceDic.Windows;
using Entities;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        /// <summary>
        /// The first entry of SelectedDC wins over SelectItem, so with several rows checked only
        /// one is edited. The result is EditDataResult.Failed on every path. Changes made in the
        /// dialog come back through the OnChangedDatasChanged subscription made before ShowDialog
        /// blocks.
        /// </summary>
        protected override EditDataResult ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass DataValue = null;
            if (SelectedDC.Count > 0)
            {
                DataValue = SelectedDC.First().Value;
            }
            else
            {
                DataValue = SelectItem;
            }
            switch (MenuTag)
            {
                // Expects a kp_tzd row. IsModify is set after kpzdInitAdd and before InitData,
                // which is the only difference from the "kpzdsc" branch.
                case "kpzdcz":
                    ModifyOrAddInvoiceNotificationInfo czview = new ModifyOrAddInvoiceNotificationInfo();
                    czview.Visibility = System.Windows.Visibility.Collapsed;
                    czview.SaveButtonVisibility = System.Windows.Visibility.Visible;
                    czview.SetModificationState(WinModificationState.Unknown);
                    czview.Owner = parentWindow as Window;
                    ModifyOrAddInvoiceNotificationInfoVM czviewModel = (ModifyOrAddInvoiceNotificationInfoVM)czview.DataContext;
                    czviewModel.IsHaveSubItem = false;
                    czviewModel.kpzdInitAdd((kp_tzd)DataValue);
                    czviewModel.IsModify = true;
                    czviewModel.InitData();
                    czviewModel.SetView(czview);
                    czviewModel.ChangedDatasChanged += OnChangedDatasChanged;
                    czview.ShowDialog();
                    break;
                // Here the selected row is a kp_hzd, so the matching kp_tzd is looked up by
                // kp_hzd_no and only the first hit is loaded. If none is found, kpzdInitAdd is
                // skipped and the dialog opens without a loaded notification.
                case "kpzd":
                    ModifyOrAddInvoiceNotificationInfo view = new ModifyOrAddInvoiceNotificationInfo();
                    view.Visibility = System.Windows.Visibility.Collapsed;
                    view.SaveButtonVisibility = System.Windows.Visibility.Visible;
                    view.SetModificationState(WinModificationState.Unknown);
                    view.Owner = parentWindow as Window;
                    ModifyOrAddInvoiceNotificationInfoVM viewModel = (ModifyOrAddInvoiceNotificationInfoVM)view.DataContext;
                    viewModel.IsHaveSubItem = false;
                    // A null kp_hzd_no is escaped to null, and string concatenation turns it into
                    // empty text, giving WHERE kp_hzd_no = ''.
                    IList<kp_tzd> kp_tzdlist = _bizLogic.QueryData<kp_tzd>("WHERE kp_hzd_no = '" + EscapeSqlValue(((kp_hzd)DataValue).kp_hzd_no) + "'");
                    if (kp_tzdlist != null && kp_tzdlist.Count > 0)
                    {
                        viewModel.kpzdInitAdd(kp_tzdlist[0]);
                    }
                    viewModel.InitData();
                    viewModel.SetView(view);
                    viewModel.ChangedDatasChanged += OnChangedDatasChanged;
                    view.ShowDialog();
                    break;
                case "kpzdsc":
                    ModifyOrAddInvoiceNotificationInfo scview = new ModifyOrAddInvoiceNotificationInfo();
                    scview.Visibility = System.Windows.Visibility.Collapsed;
                    scview.SaveButtonVisibility = System.Windows.Visibility.Visible;
                    scview.SetModificationState(WinModificationState.Unknown);
                    scview.Owner = parentWindow as Window;
                    ModifyOrAddInvoiceNotificationInfoVM scviewModel = (ModifyOrAddInvoiceNotificationInfoVM)scview.DataContext;
                    scviewModel.IsHaveSubItem = false;
                    scviewModel.kpzdInitAdd((kp_tzd)DataValue);
                    scviewModel.InitData();
                    scviewModel.SetView(scview);
                    scviewModel.ChangedDatasChanged += OnChangedDatasChanged;
                    scview.ShowDialog();
                    break;
                // kpTzdState is set to edit before SCkpzdInitAdd runs. IsView is applied after
                // InitData, so read-only mode takes effect on data that is already loaded.
                case "kpzdjs":
                    ModifyOrAddSCInvoiceNotificationJS SCJSController = new ModifyOrAddSCInvoiceNotificationJS();
                    SCJSController.Visibility = System.Windows.Visibility.Collapsed;
                    SCJSController.SaveButtonVisibility = System.Windows.Visibility.Visible;
                    SCJSController.Owner = parentWindow as Window;
                    SCJSController.SaveAndAddButtonVisibility = System.Windows.Visibility.Collapsed;
                    SCJSController.SetModificationState(WinModificationState.Unknown);
                    ModifyOrAddSCInvoiceNotificationJSVM SCJSviewModel = (ModifyOrAddSCInvoiceNotificationJSVM)SCJSController.DataContext;
                    SCJSviewModel.IsHaveSubItem = false;
                    SCJSviewModel.kpTzdState = KpTzdJsState.edit;
                    SCJSviewModel.SCkpzdInitAdd((kp_tzd)DataValue);
                    SCJSviewModel.InitData();
                    SCJSviewModel.IsView = isView;
                    SCJSviewModel.SetView(SCJSController);
                    SCJSviewModel.ChangedDatasChanged += OnChangedDatasChanged;
                    SCJSController.ShowDialog();
                    break;
                // Expects a kp_hzd row. Unlike the other branches, SetView comes before
                // initialisation, and the editor is seeded with the linked kp_tzd_no rather than
                // the record itself.
                case "kpzddc":
                    ModifyOrAddSCInvoiceNotificationHZ HZController = new ModifyOrAddSCInvoiceNotificationHZ();
                    HZController.Visibility = System.Windows.Visibility.Collapsed;
                    HZController.SaveButtonVisibility = System.Windows.Visibility.Visible;
                    HZController.SetModificationState(WinModificationState.Unknown);
                    HZController.Owner = parentWindow as Window;
                    ModifyOrAddSCInvoiceNotificationHZVM HZViewModel = (ModifyOrAddSCInvoiceNotificationHZVM)HZController.DataContext;
                    HZViewModel.SetView(HZController);
                    HZViewModel.SCkpzdHZInitAdd(((kp_hzd)DataValue).kp_tzd_no);
                    // sdhz comes from the same record as kp_tzd_no above.
                    HZViewModel.EditDataSource.sdhz = ((kp_hzd)DataValue).sdhz;
                    HZViewModel.InitData();
                    HZViewModel.ChangedDatasChanged += OnChangedDatasChanged;
                    HZController.ShowDialog();
                    break;
                default:
                    break;
            }
            return EditDataResult.Failed;
        }
        /// <summary>
        /// Returns 1 when the batch succeeds and 0 when UserDefineExecute reports false. Other
        /// menus return whatever base.DeleteData yields.
        /// </summary>
        protected override int DeleteData()
        {
            int result;
            if (MenuTag == "kpzdjs")
            {
                // Each selected row adds two statements, the sc_kpzd_hz delete before the kp_tzd
                // delete, both keyed by kp_hzd_no. Two selected rows therefore give four
                // statements in one list. Rows sharing a kp_hzd_no repeat the same statements.
                List<string> list = new List<string>();
                using (Dictionary<string, ParentClass>.Enumerator enumerator = SelectedDC.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<string, ParentClass> keyValuePair = enumerator.Current;
                        list.Add(_bizLogic.GetDeleteSql("sc_kpzd_hz", "kp_hzd_no", "'" + EscapeSqlValue(((kp_tzd)keyValuePair.Value).kp_hzd_no) + "'"));
                        list.Add(_bizLogic.GetDeleteSql("kp_tzd", "kp_hzd_no", "'" + EscapeSqlValue(((kp_tzd)keyValuePair.Value).kp_hzd_no) + "'"));
                    }
                }
                // With nothing selected, an empty list is passed, and the outcome then depends on
                // UserDefineExecute alone.
                bool flag2 = _bizLogic.UserDefineExecute(list);
                if (flag2)
                {
                    result = 1;
                    return result;
                }
            }
            else
            {
                result = base.DeleteData();
                return result;
            }
            result = 0;
            return result;
        }
        /// <summary>
        /// Only "kpzdjs" reshapes the table. For any other MenuTag the incoming selectTable and the
        /// export view model are left as they are, and the dialog is simply shown.
        /// </summary>
        protected override void DataExport(RCDataExport wpfDataExport, DataTable selectTable)
        {
            if (MenuTag == "kpzdjs")
            {
                // Existing columns are removed so the export contains exactly these five, in this
                // order. Each is added with a header, a field name and -1.
                selectTable.Columns.Clear();
                AddVisibleColumn(selectTable, "statistics_way", "count_way", -1);
                AddVisibleColumn(selectTable, "statistics_unit_one", "count_unit_one", -1);
                AddVisibleColumn(selectTable, "statistics_unit_two", "count_unit_two", -1);
                AddVisibleColumn(selectTable, "合计数量(一)", "Quantity", -1);
                AddVisibleColumn(selectTable, "合计数量(二)", "second_quantity", -1);
                // Runs before WPF_DataExport, which receives EntityAttribute. Only the checked
                // rows in SelectedDC are exported, using the "kpzdjsTemplate" template.
                SetEntityAtributeMinlenth(AsEntity.GetType().Name, MenuTag);
                ((RCDataExportViewModel)wpfDataExport.DataContext).WPF_DataExport(new ObservableCollection<ParentClass>(SelectedDC.Values.ToList<ParentClass>()), selectTable, true, "kpzdjsTemplate", EntityAttribute);
            }
            ((Window)wpfDataExport).ShowDialog();
        }
        /// <summary>
        /// Text filters go back to empty strings, while date, selection and sdhz filters go back to
        /// null.
        /// </summary>
        protected override void Reset()
        {
            Name = "";
            kp_tzd_no = "";
            nsrdj_no = "";
            bgd_no = "";
            ck_ym = "";
            cmcode = "";
            fp_dm = "";
            fp_no = "";
            CmcodeSelectedItem = null;
            xmht_no = "";
            sdhz = null;
            Zzdj = null;
            Rzdj = null;
            kphzdrq = null;
            kp_hzd_no = "";
            xsht_no = "";
            kprq = null;
        }

        /// <summary>
        /// The database rows go first, and the number is then dropped from the YscKpData cache. If
        /// ExecuteSql throws, the cache entry stays.
        /// </summary>
        private void DeleteUploadedKpData(string kp_tzd_no)
        {
            string text = string.Concat(new string[]
            {
                "DELETE FROM sc_kpzd_hz WHERE kp_tzd_title = '",
                EscapeSqlValue(kp_tzd_no),
                "' OR kp_tzd_title = '",
                EscapeSqlValue(kp_tzd_no),
                "'"
            });
            _bizLogic.ExecuteSql(text);
            YscKpData.Remove(kp_tzd_no);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil. Null is returned unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
   }
}
