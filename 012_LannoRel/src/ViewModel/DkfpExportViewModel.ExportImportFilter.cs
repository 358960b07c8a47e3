/*
 * Runs the export, import, filter and detail commands of this view model. Each command opens a
 * modal window owned by the currently active window. Export builds a DataTable whose columns come
 * from field definitions with a matching jizlx value, collects the invoice rows under every
 * selected entry, and passes both to the export window's ExportViewModel. After a dialog closes,
 * the grid is reloaded with QueryData(false) and the check boxes are cleared. Any exception is
 * logged under the method's name and is not rethrown.
 */
using ETRIMP_Common;

using ElraDor.Helper;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using LannoRel.Model;

using SeldaLix;
using Entities.InvoiceEntities;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

using System.Windows.Input;
using ElraDor.Interactivity;


namespace LannoRel.ViewModel
{
    /// <summary>
    /// 删除重复导出
    /// </summary>
    public partial class DkfpExportViewModel : ObservableObject
    {
        #region 导出
        private void ExportExecute()
        {
            try
            {
                // Export needs at least one selected entry. A null or empty SelectedDC shows a
                // prompt and stops.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择导出记录！");
                    return;
                }
                WPF_Export staget = new WPF_Export();
                // FirstOrDefault yields null when no window is active, so the dialog then opens
                // without an owner.
                staget.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(z => z.IsActive == true);

                Dictionary<string, string> dicField = new Dictionary<string, string>();

                string fieldCode;

                // IsPtFp chooses the field-code constant here. The same flag later decides which
                // model type the SelectedDC values are cast to, so both choices follow one
                // setting.
                fieldCode = GuidanceOfInvoiceViewModel.instance.IsPtFp ? Constants.FieldsCodeVoicePT : Constants.FieldsCodeVoiceZzFp;


                Dictionary<string, Dictionary<string, string>> dicExports =
                    new InvoiceBizLogic().LoadEntitiesDictionary(fieldCode, "fldName");


                if (dicExports != null)
                {
                    // A definition is kept only if it has a jizlx key whose text equals the enum
                    // member's integer value. Definitions without the key are skipped instead of
                    // throwing.
                    var filter = dicExports.Values.Where(b => b.ContainsKey("jizlx")).Where(b =>
                        b["jizlx"].Equals(((int)TheJizlx.可用作重复报销按计入列导出).ToString()));
                    foreach (var item in filter)
                    {
                        // Dictionary.Add throws on a repeated fldcode. The exception goes to the
                        // catch block, and the export is abandoned.
                        dicField.Add(item["fldcode"], item["fldName"]);
                    }
                }

                DataTable detTable = new DataTable();

                foreach (var item in dicField)
                {
                    DataColumn myDataColumn = new DataColumn();
                    // The column name is the field code and the caption is the display name.
                    // Columns keep the enumeration order of the filtered definitions.
                    myDataColumn.ColumnName = item.Key;
                    myDataColumn.Caption = item.Value;
                    detTable.Columns.Add(myDataColumn);
                }

                #region 重复报销的主信息数据

                List<Selected> checkList = new List<Selected>();
                //列表区
                if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    // The cast in the foreach throws InvalidCastException if a value is not this
                    // model type.
                    foreach (GuidanceInvoiceCkbgdFpModel model in this.SelectedDC.Values)
                    {
                        model.GuidanceInvoiceList.ForEach(b => checkList.Add(b));
                    }
                }
                else
                {
                    foreach (GuindanceInvoiceCkbgdFpZzModel model in this.SelectedDC.Values)
                    {
                        // This branch adds each item's ckbgd_fpzz, while the other branch adds the
                        // list items themselves. For example, two selected entries holding 3 and 2
                        // rows give 5 items in checkList, but TitleCount shows the entry count, 2.
                        checkList.AddRange(model.GuidanceZzInvoiceList.Select(b => b.ckbgd_fpzz));
                    }
                }
                #endregion


                ((ExportViewModel)staget.DataContext).Init(TheCurrentEntityType.自制发票);
                ((ExportViewModel)staget.DataContext).CkbgdFpCollection = checkList;
                ((ExportViewModel)staget.DataContext).TitleCount = "导出数量：" + SelectedDC.Count;
                ((ExportViewModel)staget.DataContext).SetExportColumn(detTable);
                ((ExportViewModel)staget.DataContext).Owner = staget;

                // ShowDialog blocks until the window closes. Unlike import, the refresh below runs
                // whatever the dialog returns.
                staget.ShowDialog();
                QueryData(false);

                ClearCheckBox();
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "DkfpExportViewModel.ExportExecute");
            }
        }
        #endregion

        #region 导入

        private void ImportExecute()
        {
            try
            {
                WPF_Import staget = new WPF_Import();
                staget.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(z => z.IsActive == true);

                ((ImportViewModel)staget.DataContext)._condition.Clear();
                ((ImportViewModel)staget.DataContext)._importPassColumns.Clear();
                ((ImportViewModel)staget.DataContext)._theCurrentEntityType = TheCurrentEntityType.自制发票;
                ((ImportViewModel)staget.DataContext).DeleteAllData();
                ((ImportViewModel)staget.DataContext).tabName = "删除重复导出";

                var dialog = staget.ShowDialog();
                // ShowDialog returns a nullable bool. Cancelling or closing the window leaves it
                // false or null, so the reload is skipped.
                if (dialog == null || dialog != true)
                {
                    return;
                }

                QueryData(false);

                ClearCheckBox();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DkfpExportViewModel.ImportExecute");
            }
        }



        #region 筛选
        private void FilterExecute(ExCommandParameter parameter)
        {
            try
            {

                // When QueryBgdNo is empty, the command does nothing.
                if (!string.IsNullOrEmpty(QueryBgdNo))
                {
                    _queryBgdItemClickWPF.Content = string.Format("重复报销单：{0}", QueryBgdNo);

                    // The same item object is reused, and its Content was just updated in place.
                    // Contains stops it from being added to the list a second time.
                    if (!ListBoxItems.Contains(_queryBgdItemClickWPF))
                    {
                        ListBoxItems.Add(_queryBgdItemClickWPF);
                    }

                    // The clear-filter control is shown only while ListBoxItems has at least one
                    // entry.
                    this.EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                    ClearCheckBox();

                    #region 更新一下查询
                    this.QueryData(false);
                    // The search text is cleared only after QueryData has run.
                    QueryBgdNo = "";
                    #endregion
                }

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DkfpExportViewModel.FilterExecute");
            }
        }
        #endregion
        #endregion

        #region 重复报销单
        private void DetailExecute()
        {
            try
            {

                // A null SelectedDC and an empty one get the same prompt and return early.
                if (SelectedDC == null)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择需要查看的重复报销单");
                    return;
                }
                else if (SelectedDC.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择需要查看的重复报销单");
                    return;
                }
                else
                {
                    // The whole SelectedDC dictionary is handed to ShowLoad, not just one entry.
                    WPF_ZdkpCustomRemark staget = new WPF_ZdkpCustomRemark();
                    staget.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
                    ((WPF_ZdkpCustomRemarkViewModel)staget.DataContext).ShowLoad(SelectedDC);
                    staget.ShowDialog();
                    QueryData(false);
                    ClearCheckBox();
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "DkfpExportViewModel.DetailExecute");
            }
        }
        #endregion
    }
}
