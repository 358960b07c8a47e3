/*
 * Implements the batch-modify, import, export and delete commands of the taxable-services filing
 * view model. Each command first refreshes the current selection with SelectedCustomsCollection or
 * SelectedDCLeftShowCollection, and that refresh must run before the selection fields are read.
 * Modify, import and export each build a data-context object for a modal dialog owned by the first
 * open DetailCollecting window. Modify, import and delete then reload the list with
 * GetDacalreList(IsDeclare), while export only shows its dialog. Deletion runs the data-layer call
 * on a background task and sends the reload and any error message back to the UI thread through
 * the dispatcher.
 */
using Entities;
#region using引用
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using TorvoNix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static ETRIMP_Common.CommonEnum;
using DetailEntities;
#endregion
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 现代服务业出口劳务税务备案
    /// </summary>
    public partial class TaxableServicesViewModel : ObservableObject
    {
        /// <summary>
        /// 批量修改
        /// </summary>
        private void BatchModify()
        {
            bool? dResult = false;

            SelectedCustomsCollection();
            // With zero or one selected row, or no selection at all, the single-row editor is used
            // instead, so the batch dialog only opens for two or more rows.
            if (null == _SelectedDCRightModify || _SelectedDCRightModify.Count <= 1)
            {
                SingleModify(false);
                return;
            }
            if (_SelectedDCRightModify != null && _SelectedDCRightModify.Count != 0)
            {
                // The selected rows, the declare flag, the visible declare columns and the export
                // template code derived from EntityName become the Modify dialog's data context.
                SDeclarationsMissData sModifyDatas =
                    new SDeclarationsMissData(_SelectedDCRightModify.Values.ToList(), IsDeclare,
                        _ShowDeclareColumns,EntityName.ToTemplateCode(XtHelperType.Export),ConfigType.AddCopy);
                Modify modify = new Modify();
                modify.DataContext = sModifyDatas;
                // The dialog is owned by the first open DetailCollecting (main) window; if none is open the owner
                // stays null.
                modify.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting);
                dResult = modify.ShowDialog();
            }
            else
            {
                ETRIMP_MessageBoxWPF.Show(null,
                                          "没有备案数据。");
                return;
            }
            //取消时不重新加载备案数据
            if (dResult == false)
            {
                return;
            }
            else
            {
                // ShowDialog returns a nullable bool, so only an explicit false skips the reload;
                // a true or null result reloads the list and then clears the check boxes.
                GetDacalreList(IsDeclare);
                ClearCheckBox();
            }
        }
        /// <summary>
        /// 导入备案表数据
        /// </summary>
        private void Import()
        {
            bool? dResult;
            Import import = new Import();
            ImportBack import_back = new ImportBack();
            // IsDeclare is copied onto the import context so the dialog works on the same declared
            // or undeclared list; EntityName is set before ShowDialog runs.
            import_back.IsDeclare = IsDeclare;
            import.DataContext = import_back;
            Window mainWindow = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting);
            import.Owner = mainWindow;
            import_back.EntityName = EntityName;
            dResult = import.ShowDialog();
            if (dResult == true)
            {
                ClearCheckBox();
                // The reload is queued on the dispatcher rather than run inline, so it runs later
                // on the UI thread, after the check boxes are already cleared.
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    GetDacalreList(IsDeclare);
                }));
            }
        }
        /// <summary>
        /// 导出
        /// </summary>
        private void Export()
        {
            DataTable dt = new DataTable();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string str = "";

            // This refreshes _SelectedDCRightModify; if it ends up null, the export context
            // receives null instead of a row list.
            SelectedCustomsCollection();
            Dictionary<string, Dictionary<string, string>> columns = DetailCollectionBLL.GetEntityColums(DataDic, TCode);
            if (columns != null)
            {
                // Only column definitions whose IsExport entry equals "1" are exported;
                // Dictionary.Add throws if two such definitions share the same Name.
                foreach (var dicitem in columns.Values.Where(d => d.ContainsKey("IsExport")).Where(d => d["IsExport"].Equals("1")))
                {
                    dic.Add(dicitem["Name"].ToString(), dicitem["Comment"].ToString());
                }
            }
            dt = new DataTable();
            // Each exported field becomes a column named by its field name with its comment as
            // caption, in the dictionary's order; the table only carries the column layout and
            // holds no rows.
            foreach (var item in dic)
            {
                DataColumn dtc = new DataColumn();
                dtc.ColumnName = item.Key;
                dtc.Caption = item.Value;
                dt.Columns.Add(dtc);
            }
            str = "";
            // ModifyColumn is optional; when none is chosen, an empty column name is passed on.
            if (ModifyColumn != null)
            {
                str = ModifyColumn.ColumnName;
            }

            // Auto-calculated, required and comment field sets are fetched from the shared
            // DetailCollectingViewModel instance for the same TCode used to read the columns.
            EtrimpInit eTrimpInit = new EtrimpInit(TableName, dt, _SelectedDCRightModify == null ? null : _SelectedDCRightModify.Values.ToList(), IsDeclare, str, EntityAttribute, DetailCollectingViewModel.instance.GetAutoCalculationField(TCode), DetailCollectingViewModel.instance.GetMustField(TCode), DetailCollectingViewModel.instance.GetDicComment(TCode), SelectedDCLeftShow.Values.ToList(), false, EntityName);
            Export export = new Export();
            export.DataContext = eTrimpInit;
            export.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(e => e is DetailCollecting);
            export.ShowDialog();
        }
        /// <summary>
        /// 删除备案信息表
        /// </summary>
        private void DeleteDC()
        {
            string str;
            SelectedDCLeftShowCollection();
            if (SelectedDCLeftShow != null && SelectedDCLeftShow.Count > 0)
            {
                //右侧加载的备案信息表字段集合
                List<ColumnTemp> _SelectedDCRightModifyList = SelectedDCLeftShow.Select(dic => dic.Value).ToList();

                // An undeclared list containing declared data is refused before any confirmation
                // prompt is shown.
                if (!IsDeclare && HasDeclaredData(_SelectedDCRightModifyList))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "所选备案信息表不能删除");
                    return;
                }

                // The short prompt is used for any non-default declare system type, and the longer
                // one only for the enum's default value.
                if (GlobalSystemParam.CurrentSBVersionType != default(DeclareSystemType))
                {
                    str = "确认删除吗?";
                }
                else
                {
                    str = "确认删除所选备案信息表吗？";
                }
                if (ETRIMP_MessageBoxWPF.Show(null,
                                              str,
                                              ETRIMP_MessageBoxCaption.Question,
                                              ETRIMP_MessageBoxIcon.Warning,
                                              ETRIMP_MessageBoxButtons.OKCancel) == true)
                {
                    WaitImg = true;
                    // Deletion runs off the UI thread with the wait indicator on. An exception
                    // turns the indicator off and shows its message on the UI thread, and on both
                    // success and failure a list reload is queued afterward.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            DetailCollectionBLL.DeletedDCDetailData(TableName, _SelectedDCRightModifyList);
                        }
                        catch (Exception ex)
                        {
                            App.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                WaitImg = false;
                                ETRIMP_MessageBoxWPF.Show(null, ex.Message);
                            }));
                        }
                        //删除后,重新加载备案表
                        App.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            GetDacalreList(IsDeclare);
                        }));
                    });
                }
            }
            else
            {
                // With nothing chosen on the left, the right-side filing rows are the deletion
                // target instead.
                SelectedCustomsCollection();
                if (_SelectedDCRightModify == null || _SelectedDCRightModify.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null,
                                              "没有备案数据。");
                    return;
                }
                // CanDeleteData checks only the first selected row; if it refuses, the method
                // returns without prompting.
                if (!CanDeleteData(_SelectedDCRightModify.Values.First()))
                {
                    return;
                }

                // For example, three selected rows give the prompt 确认删除3张备案表数据吗？.
                str = "确认删除" + _SelectedDCRightModify.Count + "张备案表数据吗？";
                if (ETRIMP_MessageBoxWPF.Show(null,
                                              str,
                                              ETRIMP_MessageBoxCaption.Question,
                                              ETRIMP_MessageBoxIcon.Information,
                                              ETRIMP_MessageBoxButtons.OKCancel) == true)
                {
                    WaitImg = true;
                    // DeleteData and ClearCheckBox run on the worker task. Only emptying
                    // DeclarationsCollection and the reload go to the UI thread, and the
                    // collection is cleared first so the reload starts from an empty list.
                    Task.Factory.StartNew(() =>
                    {
                        DeleteData();
                        ClearCheckBox();
                        App.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DeclarationsCollection.Clear();
                            GetDacalreList(IsDeclare);
                        }));
                    });
                }
            }
        }
    }
}
