/*
 * Keeps the left-side column checklist (ColumnsDecalre) in step with the SelectedDCLeftShow
 * collection, exposes the toolbar and grid commands, and checks for duplicate rows before a record
 * is saved. Entries in SelectedDCLeftShow are keyed by column name, "_" and column number, so "A"
 * and "3" give "A_3". Select-all sets IsSelected on every item, rebuilds the collection, and runs
 * begin/end (or abort) hooks on the UI dispatcher around that work. The duplicate checks choose a
 * table from the declaration system type and EntityName, then ask _dataBizLogic.Get_tab_count for
 * rows that match a WHERE text built here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using TorvoNix;
using Entities;
using EvmeBex;
using MahApps.Metro.Controls;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{

    /// <summary>
    /// 应税服务ViewModel
    /// </summary>
    public partial class TaxableServicesViewModel : ObservableObject
    {
        #region 全选左侧

        /// <summary>
        /// 当前的方法是否是全选还是全不选
        /// </summary>
        public void IfAllSelectMethodLeftShow(bool IsAllSelectedLeftShow)
        {
            try
            {
                // Queues the begin hook on the UI dispatcher and waits for it to finish, so it has
                // run before any item is changed.
                Application.Current.Dispatcher.BeginInvoke(new Action(BeginSelectAllLeftShow)).Wait();
                Thread.Sleep(80);
                // ToList makes a List so that ForEach can push the one flag value onto every
                // column item.
                var temp = ColumnsDecalre.ToList();
                Action<ColumnTemp> action = (x) =>
                    {
                        x.IsSelected = IsAllSelectedLeftShow;
                    };
                temp.ForEach(action);

                // Selecting all rebuilds the collection from scratch with every item, including
                // items whose name and number are both empty; SelectedDCLeftShowCollection skips
                // such items.
                if (IsAllSelectedLeftShow)
                {
                    this.SelectedDCLeftShow.Clear();
                    foreach (var item in ColumnsDecalre)
                    {
                        this.SelectedDCLeftShow.Add(item.ColumnName + "_" + item.ColumnInt, item);
                    }
                }
                else
                {
                    this.SelectedDCLeftShow.Clear();
                }
                // The end hook runs only after both the items and the collection have been
                // updated.
                Application.Current.Dispatcher.Invoke(new Action(EndSelectAllLeftShow));
            }
            catch (Exception e)
            {
                // On any failure the abort hook runs in place of the end hook, and the exception
                // goes to ExceptionHelper.Check.
                Application.Current.Dispatcher.Invoke(new Action(AbortSelectAllLeftShow));
                ExceptionHelper.Check(e);
            }

        }

        /// <summary>
        /// 根据左侧栏目的选中状态设置是否全选
        /// </summary>
        private void RefreshIsAllSelectedLeftShow()
        {
            // Both filter delegates are created on first use and kept in fields for later calls.
            if (leftShowSelectAllFilter == null)
            {
                leftShowSelectAllFilter = new Func<ColumnTemp, bool>(LeftShowSelectAllFilter);
            }
            // Sets all-selected only when no item passes LeftShowSelectAllFilter and the list is
            // not empty, so an empty list never counts as all selected.
            if (ColumnsDecalre.Count(leftShowSelectAllFilter) == 0 && ColumnsDecalre.Count > 0)
            {
                IsAllSelectedLeftShow = true;
                return;
            }

            if (leftShowUnselectFilter == null)
            {
                leftShowUnselectFilter = new Func<ColumnTemp, bool>(LeftShowUnselectFilter);
            }
            // If neither test matches, as with an empty list, IsAllSelectedLeftShow keeps its
            // previous value.
            if (ColumnsDecalre.Count(leftShowUnselectFilter) > 0)
            {
                IsAllSelectedLeftShow = false;
            }
        }

        /// <summary>
        /// 获取需要到导出模板的表
        /// </summary>
        public DataSet Get_kyqshjlb_mb()
        {
            // Builds a new DataSet on each call, with eight fixed template rows named 模板一 to 模板八
            // and flags "01" to "08".
            DataSet DS = new DataSet();
            DataTable KYQSHJLMBTable = new DataTable();
            KYQSHJLMBTable.Columns.Add("ID", typeof(string));
            // ID is the primary key, so every row needs a distinct ID; each row gets a fresh GUID,
            // which means the IDs differ on every call.
            KYQSHJLMBTable.PrimaryKey = new DataColumn[] { KYQSHJLMBTable.Columns["ID"] };
            KYQSHJLMBTable.Columns.Add("MB", typeof(string));
            KYQSHJLMBTable.Columns["MB"].Caption = "模板名称";
            KYQSHJLMBTable.Columns.Add("YSBJ", typeof(string));
            KYQSHJLMBTable.Columns["YSBJ"].Caption = "模板标识";

            KYQSHJLMBTable.Rows.Add(Guid.NewGuid().ToString("D"), "模板一", "01");
            KYQSHJLMBTable.Rows.Add(Guid.NewGuid().ToString("D"), "模板二", "02");
            KYQSHJLMBTable.Rows.Add(Guid.NewGuid().ToString("D"), "模板三", "03");
            KYQSHJLMBTable.Rows.Add(Guid.NewGuid().ToString("D"), "模板四", "04");
            KYQSHJLMBTable.Rows.Add(Guid.NewGuid().ToString("D"), "模板五", "05");
            KYQSHJLMBTable.Rows.Add(Guid.NewGuid().ToString("D"), "模板六", "06");
            KYQSHJLMBTable.Rows.Add(Guid.NewGuid().ToString("D"), "模板七", "07");
            KYQSHJLMBTable.Rows.Add(Guid.NewGuid().ToString("D"), "模板八", "08");

            DS.Tables.Add(KYQSHJLMBTable);
            // The table is renamed only after it has been added, so callers find it as Tables[0]
            // named KYQSHJLMB.
            DS.Tables[0].TableName = "KYQSHJLMB";

            return DS;
        }

        #endregion

        #region 全选右侧

        /// <summary>
        /// 全选右侧数据
        /// </summary>
        public void SelectedDCLeftShowCollection()
        {
            try
            {
                if (this.ColumnsDecalre.Count > 0)
                {
                    foreach (ColumnTemp item in this.ColumnsDecalre)
                    {
                        string key = item.ColumnName + "_" + item.ColumnInt;
                        bool isContained = this.SelectedDCLeftShow.Keys.Contains(key);
                        // An item counts as empty only when both name and number are empty
                        // strings; such items are never added and are removed if already present.
                        bool isEmptyItem = item.ColumnName == "" && item.ColumnInt == "";

                        // Not present and selected gives Add; present and selected replaces the
                        // entry; present but unselected or empty gives Remove; not present and
                        // unselected changes nothing.
                        if (!isContained)
                        {
                            if (item.IsSelected && !isEmptyItem)
                            {
                                SelectedDCLeftShow.Add(key, item);
                            }
                        }
                        else if (item.IsSelected && !isEmptyItem)
                        {
                            SelectedDCLeftShow[key] = item;
                        }
                        else
                        {
                            this.SelectedDCLeftShow.Remove(key);
                        }
                    }
                }
            }
            catch
            {
            }

        }

        #endregion

        #region 命令

        #region 刷新
        /// <summary>
        /// 刷新
        /// </summary>
        public RelayCommand BtnRefreshCommand
        {
            // Each read of a command property builds a new RelayCommand bound to its handler; none
            // is cached.
            get { return new RelayCommand(Refresh); }
        }

        #endregion

        #region 新增

        /// <summary>
        /// 新增按钮
        /// </summary>
        public RelayCommand BtnAddCommand
        {
            get { return new RelayCommand(Add); }
        }

        #endregion

        #region 修改

        /// <summary>
        /// 修改按钮
        /// </summary>
        public RelayCommand BtnModifyCommand
        {
            get { return new RelayCommand(Modify); }
        }

        /// <summary>
        /// 记录修改前检查数据是否已存在
        /// </summary>
        /// <param name="e"></param>
        /// <returns>不存在重复数据时返回true</returns>
        private bool RecordModify(DetailEntities.Selected e)
        {
            // Standard systems check only XJ in KYQSHJLB_MB; other systems check XJ together with
            // XH in a table chosen from EntityName.
            if (GlobalSystemParam.CurrentSBVersionType ==
                CommonEnum.DeclareSystemType.Standard)
            {
                // Xj is read by reflection from the entity's runtime type, so the entity must have
                // an Xj property, or GetProperty returns null and the call throws.
                if (this._dataBizLogic.Get_tab_count("KYQSHJLB_MB",
                        "XJ = '" + EscapeSqlValue(e.GetType().GetProperty("Xj").GetValue(e, null)) + "'") > 0)
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "该明细数据已存在！", ETRIMP_MessageBoxCaption.Prompt,
                        ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }
            }
            else
            {
                string TableName;
                // The table name comes from EntityName: "kyqshjlb_mb" gives MLJ_A105010,
                // "kyqshjlb_mb2" gives MLJ_A105020, and anything else is appended, e.g. "030"
                // gives MLJ_A105030.
                if (EntityName == "kyqshjlb_mb")
                {
                    TableName = "MLJ_A105010";
                }
                else if (EntityName == "kyqshjlb_mb2")
                {
                    TableName = "MLJ_A105020";
                }
                else
                {
                    TableName = "MLJ_A105" + EntityName;
                }
                // With Xj "1" and Xh "2", the condition is XJ = '1' AND XH = '2'.
                if (this._dataBizLogic.Get_tab_count(TableName,
                        string.Format("XJ = '{0}' AND XH = '{1}'",
                            EscapeSqlValue(e.GetType().GetProperty("Xj").GetValue(e, null)),
                            EscapeSqlValue(e.GetType().GetProperty("Xh").GetValue(e, null)))) > 0)
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "该序号数据已存在！", ETRIMP_MessageBoxCaption.Prompt,
                        ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }
            }
            // True means no matching row was found, so the change may go ahead.
            return true;
        }

        /// <summary>
        /// 是否存在重复数据
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        private bool ExistRepData(List<ColumnTemp> temp)
        {
            bool e;

            if (GlobalSystemParam.CurrentSBVersionType ==
                CommonEnum.DeclareSystemType.Standard)
            {
                // For columns C1 and C2 this builds " OR C1 = 1 OR C2 = 1"; Remove(0, 1) drops the
                // leading space, and the "1 = 0" prefix lets the chain start with OR: "1 = 0 OR C1
                // = 1 OR C2 = 1".
                StringBuilder str1 = new StringBuilder();
                foreach (ColumnTemp x in temp)
                {
                    str1.Append(string.Format(" OR {0} = 1", x.ColumnDate));
                }

                // An empty column list skips the query and reports no duplicates.
                if ((str1.Length > 0)
                    && this._dataBizLogic.Get_tab_count("KYQSHJLB_MB",
                            string.Format("1 = 0 {0}", str1.Remove(0, 1).ToString())) > 0)
                {
                    e = true;
                }
                else
                {
                    e = false;
                }
            }
            else
            {
                string TableName;
                if (EntityName == "kyqshjlb_mb")
                {
                    TableName = "MLJ_A105010";
                }
                else if (EntityName == "kyqshjlb_mb2")
                {
                    TableName = "MLJ_A105020";
                }
                else
                {
                    TableName = "MLJ_A105" + EntityName;
                }
                StringBuilder str2 = new StringBuilder();
                foreach (ColumnTemp x in temp)
                {
                    // Each item adds "(column = 'value') OR" using ColumnDate as the column and
                    // ColumnInt as the quoted value.
                    str2.Append(string.Format("({0} = '{1}') OR", x.ColumnDate,
                        EscapeSqlValue(x.ColumnInt)));
                }

                // Removing the last two characters drops the final OR, so two items give "((C1 =
                // 'a') OR(C2 = 'b') )". With an empty list, Remove gets start index -2 and throws
                // ArgumentOutOfRangeException.
                if (this._dataBizLogic.Get_tab_count(TableName,
                        string.Format("({0})", str2.Remove(str2.Length - 2, 2))) > 0)
                {
                    e = true;
                }
                else
                {
                    e = false;
                }
            }
            return e;
        }

        /// <summary>
        /// 转义SQL条件中的字符串值
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b; Convert.ToString turns null into an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        #endregion

        #region 删除

        /// <summary>
        /// 删除按钮
        /// </summary>
        public RelayCommand BtnDeleteCommand
        {
            get { return new RelayCommand(Delete); }
        }

        #endregion

        #region 导入

        /// <summary>
        /// 导入按钮
        /// </summary>
        public RelayCommand BtnImportCommand
        {
            get { return new RelayCommand(Import); }
        }

        #endregion

        #region 导出

        /// <summary>
        /// 导出按钮
        /// </summary>
        public RelayCommand BtnExportCommand
        {
            get { return new RelayCommand(Export); }
        }

        #endregion

        #region 是否选中底部列表命令

        /// <summary>
        /// 是否选中底部列表命令
        /// </summary>
        public RelayCommand IsBottomClickCommand
        {
            get { return new RelayCommand(IsBottomClick); }
        }
        #endregion

        #region 选择底部单选按钮命令

        /// <summary>
        /// 选择底部单选按钮命令
        /// </summary>
        public RelayCommand<RadioButton> CheckTableCommand
        {
            // This command passes the clicked RadioButton to CheckTableChecked as its parameter.
            get { return new RelayCommand<RadioButton>(CheckTableChecked); }
        }
        #endregion

        #region DataGrid命令

        #region  填报表
        /// <summary>
        /// 填报表
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedBgd
        {
            // The grid's source-updated event reaches UpdateSourceTrigger wrapped in an
            // ExCommandParameter.
            get { return new RelayCommand<ExCommandParameter>(UpdateSourceTrigger); }
        }
        #endregion

        #region 双击事件命令
        /// <summary>
        /// 双击事件命令
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridSBDoubleClickCommand
        {
            // Double-clicks on the declaration grid are routed to call with the event wrapped in
            // an ExCommandParameter.
            get { return new RelayCommand<ExCommandParameter>(call); }
        }
        #endregion
        #endregion

        #endregion
    }
}
