/*
 * Keeps the grid's checked rows in SelectedDC, keyed by primary key text, and builds on that set
 * to open edit and view dialogs, delete rows, export and import. It also runs an attachment
 * download on a background task while a one-second timer clears the busy flag. Most edit, export
 * and reset members are virtual hooks whose bodies here return Failed, null or true, or do
 * nothing. Each action refreshes or checks the selection before it opens a dialog or calls the
 * business logic.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    #region 基本VM
    public partial class RCBaseViewModel : ObservableObject
    {
        /// <summary>
        /// 将checkbox为选中状态的数据选出到selectedItem中
        /// </summary>
        public void SelectedCustomsCollection()
        {

            // Any exception is logged and swallowed, so SelectedDC keeps whatever changes were
            // made before the failure.
            try
            {
                // Entries in SelectedDC whose keys are not in the current collection are never
                // touched, so those checks stay selected.
                if (DeclarationsCollection.Count > 0)
                {
                    bool isexit;
                    foreach (Entities.ParentClass item in DeclarationsCollection)
                    {
                        if (item.Selected)
                        {
                            // A checked item whose key text, say "17", is already present replaces
                            // the stored object; an unchecked item has its key removed.
                            if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue().ToString()))
                            {
                                isexit = true;
                            }
                            else
                            {
                                isexit = false;
                            }
                            if (isexit)
                            {
                                //覆盖原值
                                SelectedDC[item.GetPrimaryKeyValue().ToString()] = item;
                            }
                            else
                            {
                                //新增
                                SelectedDC.Add(item.GetPrimaryKeyValue().ToString(), item);
                            }

                        }
                        else
                        {
                            //取消当前项
                            SelectedDC.Remove(item.GetPrimaryKeyValue().ToString());
                        }
                    }


                }


            }
            catch (Exception ex)
            {

                // The log entry carries the exception plus a fixed message for the base edit
                // screen.
                ETRIMP_IntegrationPlatWPF.Common.ExceptionHandel.WriteToLog(ex, "基础编辑界面获取checkbox数据异常");

            }



        }
        #endregion

        #region 附件下载实现
        protected void DownloadFj()
        {
            // The hook runs first so an override can set FjName and DownloadFjType; they are then
            // copied into locals, so the task is unaffected by later changes.
            SetFjDownloadParam();
            string fjname = FjName;
            DradaZo.FjType fjType = DownloadFjType;

            // The busy flag on the shared instance is raised before the timer starts so the
            // indicator shows at once.
            RiskControlViewModel.Instence.FJDownloadLoading = true;

            // The timer is created once and reused, and Elapsed is attached only on creation, so
            // restarting it never adds a second handler.
            if (fjDownloadShowLogTimer != null)
            {
                fjDownloadShowLogTimer.Start();
            }
            else
            {
                // With a 1000 ms interval and AutoReset true it fires every second until the
                // handler stops it.
                fjDownloadShowLogTimer = new Timer(1000);
                fjDownloadShowLogTimer.Elapsed += FjDownloadShowLogTimer_Elapsed;
                fjDownloadShowLogTimer.AutoReset = true;
                fjDownloadShowLogTimer.Enabled = true;
            }

            // The download runs on a task, off the UI thread, with this view model passed along.
            Task.Factory.StartNew(() =>
            {
                RiskControlViewModel.Instence.DownLoadFj(fjname, fjType, this);

            });

        }
        /// <summary>
        /// DownloadFj()附件参数设置使用
        /// </summary>
        protected virtual void SetFjDownloadParam()
        {

        }

        private void FjDownloadShowLogTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Counts down once per second from the value x holds; when it reaches zero
            // the timer stops, the counter is reset to 2 and the busy indicator is cleared. With
            // the counter at 2, the indicator stays up about two seconds after the timer starts,
            // whether or not the download task has finished.
            x--;
            if (x == 0)
            {
                fjDownloadShowLogTimer.Stop();
                x = 2;
                RiskControlViewModel.Instence.FJDownloadLoading = false;
            }
        }
        #endregion
        #region 基础接口实现
        /// <summary>
        /// By default nothing is added and the result is Failed.
        /// </summary>
        protected virtual ElraDor.Model.EditDataResult ShowAddView(object parentWindow)
        {
            return ElraDor.Model.EditDataResult.Failed;
        }


        /// <summary>
        /// Opens the project-contract link dialog of a list that has one (the record documents);
        /// the base list has none and returns no dialog result.
        /// </summary>
        protected virtual bool? GlXmht(object parentWindow)
        {
            return null;
        }

        /// <summary>
        /// A double-click opens the update form in view mode.
        /// </summary>
        protected virtual void DoubleClickOpenChildForm(object parentWindow)
        {
            OpenUpdateForm(parentWindow, true);
        }

        protected virtual void OpenUpdateForm(object parentWindow, bool isView)
        {
            // An action needs either a current row or at least one checked entry; otherwise a
            // message is shown and nothing opens.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "没有选择一条数据");
                return;
            }
            var result = ElraDor.Model.EditDataResult.Failed;
            // Without AsEntity the dialog is skipped and the result stays Failed.
            if (AsEntity != null)
            {
                result = ShowUpdateView(parentWindow, isView);
            }
            // Checkboxes are cleared only when the dialog reports Succeed.
            if (result == ElraDor.Model.EditDataResult.Succeed)
            {
                ClearCheckBox();
            }


        }
        /// <summary>
        /// The default returns Failed, so the base form never clears checkboxes.
        /// </summary>
        protected virtual ElraDor.Model.EditDataResult ShowUpdateView(object parentWindow, bool isView)
        {
            return ElraDor.Model.EditDataResult.Failed;

        }
        protected virtual int DeleteData()
        {
            StringBuilder ids = new StringBuilder();
            ids.Append(string.Concat("", AsEntity.GetType().Name, "", SelectedDC.FirstOrDefault().Value.GetPrimaryKeyName(), ""));
            foreach (KeyValuePair<string, Entities.ParentClass> item in SelectedDC)
            {
                ids.Append(string.Concat("", item.Key, ""));
            }
            ids.Remove(ids.Length - 1, 1);
            ids.Append("");
            // The delete uses the entity type name, the key name of the first checked entry and
            // every checked key. SelectedDC must be non-empty: on an empty set FirstOrDefault
            // yields a null Value and the call throws.
            return _bizLogic.DeleteData(AsEntity.GetType().Name, SelectedDC.FirstOrDefault().Value.GetPrimaryKeyName(), SelectedDC.Keys.ToList());
        }

        #region 导出
        /// <summary>
        /// 导出模块基本方法
        /// </summary>
        /// <param name="wpfDataExport"></param>
        /// <param name="selectTable"></param>
        protected virtual void DataExport(RCDataExport wpfDataExport, DataTable selectTable)
        {

        }
        /// <summary>
        /// 通用导出模块
        /// </summary>
        protected virtual void CommonExport(object thisWindow)
        {
            // Refreshing the selection first lets the export hook see the current checks.
            SelectedCustomsCollection();
            Dictionary<string, string> dicMapping = new Dictionary<string, string>();
            if (EntityAttribute != null)
            {
                //处理下拉SelectedValuePath
                IEnumerable<Dictionary<string, string>> dicPathMappers = EntityAttribute.Values.Where(a => a.ContainsKey("SelectedValuePath")).Where(a => a["IsHiddenColumn"] == "0");
                foreach (Dictionary<string, string> pathMapper in dicPathMappers)
                {
                    dicMapping.Add(pathMapper["SelectedValuePath"].ToString(), pathMapper["MappingColumnName"].ToString());

                }
            }
            RCDataExport rCDataExport = new RCDataExport();
            rCDataExport.Owner = thisWindow as Window;
            DataTable selectTable = new DataTable();
            // Each remaining DeclarationColumns pair becomes a column, key as ColumnName and value
            // as Caption, except three fixed keys. The table gets no rows here.
            foreach (var item in DeclarationColumns)
            {
                if (item.Key == "nteB2QH4Tts") continue;
                if (item.Key == "dLpDAxznwm8") continue;
                if (item.Key == "wy7YJ1ouZN")
                {
                    continue;
                }
                else
                {
                    selectTable.Columns.Add(new DataColumn() { ColumnName = item.Key, Caption = item.Value });
                }




            }
            // The base hook does nothing, so filling and showing the export is left to overrides.
            DataExport(rCDataExport, selectTable);


        }
        /// <summary>
        /// 导出该表格需要显示的列。
        /// </summary>
        protected void AddVisibleColumn(DataTable dt, string keyName, string caption = null, int index = -1)
        {
            // Without a caption the MappingColumnName of that attribute is used, which throws if
            // keyName has no entry.
            if (caption == null)
            {
                caption = this.EntityAttribute[keyName]["MappingColumnName"];
            }


            DataColumn column = new DataColumn();
            column.ColumnName = keyName;
            column.Caption = caption;

            // With index -1 the column is appended; otherwise it is added and then moved. For
            // example, with columns A,B, index 0 for C gives C,A,B. An index beyond the column
            // count throws.
            if (index != -1)
            {
                dt.Columns.Add(column);
                column.SetOrdinal(index);
            }
            else
            {
                dt.Columns.Add(column);
            }



        }
        protected void RemoveVisibleColumn(DataTable dt, string keyName)
        {

            // Removing a name the table does not contain throws ArgumentException.
            dt.Columns.Remove(keyName);

        }
        #endregion
        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="parentWindow"></param>
        protected void ImportData(object parentWindow)
        {
            RCDataImport importWindow = new RCDataImport();
            // The view model is set up in order, menu tag, then import type from the entity type
            // name, then window, before the blocking ShowDialog.
            RCDataImportViewModel vm = importWindow.DataContext as RCDataImportViewModel;
            //设置父窗体
            importWindow.Owner = parentWindow as Window;
            vm.Init(MenuTag);
            vm.SelectImportType(AsEntity.GetType().Name);
            vm.SetWindow(importWindow);

            var result = importWindow.ShowDialog();


            //如果导入成功，则查询
            if (result.HasValue && result.Value)
            {
                ClearCheckBox();
                // The grid collection is emptied before QueryData reloads it.
                DeclarationsCollection.Clear();

                QueryData();

            }

        }

        /// <summary>
        /// 修改数据
        /// </summary>
        private void UpdateData(object parentWindow, bool isView)
        {
            ElraDor.Model.EditDataResult res = null;
            // Unlike OpenUpdateForm, this path also refuses more than one checked entry.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "没有选择一条数据");
                return;
            }
            if (SelectedDC.Count > 1)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "没有勾选选项");
                return;
            }
            if (this.AsEntity != null)
            {
                res = (ElraDor.Model.EditDataResult)ShowUpdateView(parentWindow, isView);
            }


            // Only a Succeed result is passed on to UpdateEditData.
            if (res == ElraDor.Model.EditDataResult.Succeed)
            {
                UpdateEditData(res);
            }
        }



        /// <summary>
        /// 重置
        /// </summary>
        protected virtual void Reset()
        {


        }
        #endregion
        #region 修改发送服务器
        /// <summary>
        /// By default the handler reports true.
        /// </summary>
        protected virtual System.Nullable<bool> FindDataHandler(object parentWindow)

        {
            return true;
        }

        #endregion


        #region DataGrid集合操作
        /// <summary>
        /// 集合被修改后更新编辑数据。
        /// </summary>
        protected void OnChangedDatasChanged(object sender, CollectionChangedEventArgs e)
        {
            // The event's entity and edit action are wrapped in an EditDataResult with true as its
            // third argument, then passed to UpdateEditData.
            UpdateEditData(new ElraDor.Model.EditDataResult(e.Entity, e.EditAction, true));
        }
        #endregion
    }
}
