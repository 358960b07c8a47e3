#region CustomerNamespace
//1. 系统命名空间
using ElraDor.Interactivity;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using WelveLio;
using TalviFen;
using DalraRex.Model;
using ColumnTemp = Entities.ColumnTemp;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


#endregion


namespace DalraRex.ViewModel
{
    /// <summary>
    /// 物料核查
    /// </summary>
    public partial class PIMVerificationViewModel : ObservableObject
    {
        #region DataGridSBDoubleClickCommand

        /// <summary>
        /// Opens the dialog that adds or edits a feedback record. The record is the selected
        /// feedback row if there is one, otherwise the first value in FVhOpLlfZf. When neither
        /// exists it shows a prompt and returns without opening anything. isAdd is handed on to the
        /// editor control unchanged.
        /// </summary>
        private void ShowDbRatesFeedbackWindow(bool isAdd)
        {
            Entities.SC.PIMVerificationEntities.jlfk_info jlfk_Info = null;

            if (this.SelectItemFeedBack == null)
            {
                // With no selection and an empty dictionary there is no record to start from, so
                // the method stops after the prompt.
                if (FVhOpLlfZf.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "",
                      ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Prompt,
                      ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Information,
                      ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The dictionary's own enumeration order decides which entry is taken when nothing
                // is selected.
                var kp = FVhOpLlfZf.First();
                // The cast expects the stored value to be a jlfk_info; any other ParentClass
                // subtype throws InvalidCastException here.
                jlfk_Info = (Entities.SC.PIMVerificationEntities.jlfk_info)kp.Value;
            }
            else
            {
                jlfk_Info = (Entities.SC.PIMVerificationEntities.jlfk_info)SelectItemFeedBack;
            }
            // Runs the getSystemQuotaDef statement with the record's primary key. A positive count
            // blocks the dialog and shows a warning to update today's exchange rate before
            // registering the excess and final FPL parts.
            if (cHLOAgSETr.ExecuteNonQuery(TCQuery.BizLogicSQL.getSystemQuotaDef, jlfk_Info.GetPrimaryKeyValue(), true, "", "", "") > 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null,
                  "当天汇率还未更新，请先更新当天的汇率再登记FPL中超额部分和最终部分！",
                  ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Prompt,
                  ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning,
                  ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // The editor control gets its parent window and the original record before
            // InitControls runs, and IsAdd is set only after initialization.
            WPF_ModifyOrAddDbRatesFeedback win = new WPF_ModifyOrAddDbRatesFeedback();
            AddUpdateDbRatesFeedback addDbRates = new AddUpdateDbRatesFeedback();
            win.winShow.Content = addDbRates;
            // The window starts collapsed, and ShowDialog then blocks this method until the dialog
            // closes.
            win.Visibility = System.Windows.Visibility.Collapsed;
            // The owner is the first application window that is currently active, or null when
            // none is active.
            win.Owner = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault((p) => { return p.IsActive == true; });
            // WinState is Add whatever isAdd is, so the add/edit choice reaches the editor only
            // through addDbRates.IsAdd.
            win.WinState = ElraDor.ResourceDic.Windows.WinModificationState.Add;
            addDbRates.parent = win;
            addDbRates.SetOriginalValue(jlfk_Info);
            addDbRates.InitControls();
            addDbRates.IsAdd = isAdd;
            win.ShowDialog();
        }

        #endregion
        #region 刷新列表
        /// <summary>
        /// Pushes a saved entity back into the grid data for the active tab. For HXSB it replaces
        /// or appends the entity in DeclarationsCollection and may also add a column definition.
        /// For FPL it does the same in RealAllocationFeedBackCollection. Any other SelectTag value
        /// changes nothing.
        /// </summary>
        public void RefreshCollection(Entities.ParentClass dataEntity, string keyValue)
        {
            var entityType = dataEntity.GetType();
            dataEntity.GetPrimaryKeyValue();

            // SelectTag is compared with the enum member's name, so this branch runs only while
            // SelectTag holds the text HXSB.
            if (SelectTag.Equals(nameof(VerificationOperation.HXSB).ToString()))
            {
                AddOrReplaceEntity(dataEntity, keyValue, FVhOpLlfZf, DeclarationsCollection);
                // Both values are read by reflection and converted with ToString, so a missing
                // property or a null property value throws here.
                var sb_ym = entityType.GetProperty("").GetValue(dataEntity, null).ToString();
                var title = entityType.GetProperty("").GetValue(dataEntity, null).ToString();
                var typeName = entityType.Name;

                // The entity's runtime type name decides whether the new column goes to
                // ColumnsTab2Decalre or to ColumnsDecalre.
                if (typeName.Equals(""))
                {
                    // A column is added only when no existing column has this code, so refreshing
                    // the same entity again does not duplicate columns.
                    if (ColumnsTab2Decalre.Count(p => p.ColumnCode.Equals(sb_ym)) == 0)
                    {
                        var cd = new ColumnTemp();
                        cd.ColumnCode = sb_ym;
                        cd.ColumnName = title;
                        if (title.Equals(""))
                        {
                            cd.Width = "";
                        }
                        else
                        {
                            cd.Width = "";
                        }
                        ColumnsTab2Decalre.Add(cd);
                    }
                }
                else
                {
                    if (ColumnsDecalre.Count(p => p.ColumnCode.Equals(sb_ym)) == 0)
                    {
                        var cd = new ColumnTemp();
                        cd.ColumnCode = sb_ym;
                        cd.ColumnName = title;
                        if (title.Equals(""))
                        {
                            cd.Width = "";
                        }
                        else
                        {
                            cd.Width = "";
                        }
                        ColumnsDecalre.Add(cd);
                    }
                }
            }
            else if (SelectTag.Equals(nameof(VerificationOperation.FPL).ToString()))
            {
                // The FPL tab adds no columns; only the feedback collection and the dictionary are
                // updated.
                AddOrReplaceEntity(dataEntity, keyValue, FVhOpLlfZf, RealAllocationFeedBackCollection);
            }
        }
        #endregion

        #region 增加新拆分表
        /// <summary>
        /// Writes dataEntity into dataPar and showDic. A null or empty keyValue appends the object
        /// returned by CommonFunctions.GetCopyObject, selects it, raises NMax by one and clears
        /// IsAllSelected. Any other key picks a target record: the current selection, or the first
        /// dictionary value when nothing is selected. Every list item whose primary key matches
        /// that target is then replaced, and the dictionary entry for keyValue is updated.
        /// </summary>
        private void AddOrReplaceEntity(Entities.ParentClass dataEntity, string keyValue, Dictionary<string, Entities.ParentClass> showDic, System.Collections.ObjectModel.ObservableCollection<Entities.ParentClass> dataPar)
        {
            Entities.ParentClass pc = null;
            if (string.IsNullOrEmpty(keyValue))
            {
                // The object returned by GetCopyObject, not dataEntity itself, is what goes into
                // the list and becomes the selection.
                pc = CommonFunctions.GetCopyObject<Entities.ParentClass>(dataEntity);
                dataPar.Add(pc);
                if (SelectTag.Equals(nameof(VerificationOperation.HXSB).ToString()))
                {
                    SelectItem = pc;
                }
                else if (SelectTag.Equals(nameof(VerificationOperation.FPL).ToString()))
                {
                    SelectItemFeedBack = pc;
                }

                // NMax grows by one for each appended record; replacements leave it unchanged.
                NMax = NMax + 1;
                IsAllSelected = false;

            }
            else
            {
                var isJump = false;
                // When the active tab has no selection, the first dictionary value becomes the
                // record to replace. First() throws InvalidOperationException if showDic is empty.
                if ((SelectTag.Equals(nameof(VerificationOperation.HXSB).ToString()) && SelectItem == null) ||
                    (SelectTag.Equals(nameof(VerificationOperation.FPL).ToString()) && SelectItemFeedBack == null))
                {
                    pc = showDic.Values.First();
                    if (SelectTag.Equals(nameof(VerificationOperation.HXSB).ToString()))
                    {
                        // isJump is set here only if the selection already is this same record.
                        if (SelectItem == pc)
                        {
                            isJump = true;
                        }
                    }
                    else if (SelectTag.Equals(nameof(VerificationOperation.FPL).ToString()))
                    {
                        if (SelectItemFeedBack == pc)
                        {
                            isJump = true;
                        }
                    }
                }
                else
                {
                    // With a selection present, that selected record is the one replaced, and
                    // afterwards the selection always moves to dataEntity.
                    isJump = true;
                    if (SelectTag.Equals(nameof(VerificationOperation.HXSB).ToString()))
                    {
                       pc = SelectItem;
                    }
                    else if (SelectTag.Equals(nameof(VerificationOperation.FPL).ToString()))
                    {
                       pc = SelectItemFeedBack;
                    }
                }

                if (pc != null)
                {
                    var pck = pc.GetPrimaryKeyValue();
                    // Every position whose key equals pc's key is replaced, not only the first.
                    // For example, with pc's key A12 and list keys A12, B07, A12, positions 0 and
                    // 2 both become dataEntity.
                    for (var i = 0; i < dataPar.Count; i++)
                    {
                        if (dataPar[i].GetPrimaryKeyValue().Equals(pck))
                        {
                            dataPar[i] = dataEntity;
                        }
                    }

                    // The dictionary is changed only when keyValue is already a key, so no new
                    // entry is added. Only then is dataEntity marked Selected.
                    if (showDic.ContainsKey(keyValue))
                    {
                        showDic[keyValue] = dataEntity;
                        dataEntity.Selected = true;
                    }
                    // Moving the selection to dataEntity keeps it pointing at the object that now
                    // sits in the list after the replacement.
                    if (isJump)
                    {
                        if (SelectTag.Equals(nameof(VerificationOperation.HXSB).ToString()))
                        {
                            SelectItem = dataEntity;
                        }
                        else if (SelectTag.Equals(nameof(VerificationOperation.FPL).ToString()))
                        {
                            SelectItemFeedBack = dataEntity;
                        }
                    }
                }
            }
        }
        #endregion

        #region 单证无编号排序
        /// <summary>
        /// Renumbers rows of one table. It builds a name from AsEntity's runtime type name, and
        /// only when that name equals TCEntity.DbEntitySQL.jle_info does it query rows through
        /// sbNoSort with the selected column code. The rows are sorted, one update statement is
        /// built per row with a running number, and all statements go out in a single
        /// ExecuteNonQueryDataList call. It returns false only when an exception is caught and
        /// passed to ExceptionProcess.
        /// </summary>
        public bool SCNOSort()
        {
            try
            {
                var dzbcl = new DeclarationDataLogic();
                List<string> BC = new List<string>();
                var tvd_status = "1";
                var mvalue = "" + AsEntity.GetType().Name;
                // The sort expression applied to the DefaultView below is taken from tvd_status.
                var tableName = tvd_status;

                if (string.Equals(TCEntity.DbEntitySQL.jle_info, mvalue))
                {
                    using (var ds = cHLOAgSETr.GetQueryResult(string.Format(TCQuery.BizLogicSQL.sbNoSort, mvalue, ColumnsDecalreItem.ColumnCode)))
                    {
                        if (ds != null)
                        {
                            if (ds.Tables.Count > 0)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    // DefaultView.Sort orders the view, and ToTable copies the
                                    // rows in that order, so the loop numbers rows in sorted
                                    // order.
                                    ds.Tables[0].DefaultView.Sort = tableName;
                                    using (var dt = ds.Tables[0].DefaultView.ToTable())
                                    {
                                        if (dt.Rows.Count > 0)
                                        {
                                            var numbers = "1";
                                            foreach (DataRow dr in dt.Rows)
                                            {
                                                // Each number is computed from the previous one,
                                                // starting from the seed string, so numbers follow
                                                // one another along the sorted rows.
                                                numbers = cHLOAgSETr.GetPriceFloorAdjustNUM(numbers);
                                                // Each statement is built from mvalue, the new
                                                // number, the first column's name and the row's
                                                // value in that first column.
                                                BC.Add(dzbcl.GetUpdateSql(mvalue, numbers, dt.Columns[0].ColumnName, dr[0].ToString()));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // With no statements nothing is sent, and a name mismatch or an empty result still
                // returns true.
                if (BC.Count > 0)
                {
                    cHLOAgSETr.ExecuteNonQueryDataList(BC);
                }

                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.ExceptionProcess(ex, "单证无编号排序");
                return false;
            }
        }
        #endregion

        #region 刷新

        /// <summary>
        /// Always returns true, so the paging command is never disabled.
        /// </summary>
        private bool CanQueryData()
        {
            return true;
        }
        #endregion
        // 分页点击事件
        public RelayCommand PageCurrentChanged
        {
            // Each of these getters builds a new RelayCommand every time it is read; no command
            // instance is cached.
            get { return new RelayCommand(this.QueryData, this.CanQueryData); }
        }
        public ICommand BtnTradeFKReadCommand
        {
            get
            {
                // Passes the command parameter as an object to TradeImport.
                return new RelayCommand<object>(this.TradeImport);
            }
        }
        // 返回按钮
        public ICommand BtnBackCommand
        {
            get
            {
                return new RelayCommand(this.ChangeTagBack);
            }
        }
        // 下一步按钮
        public ICommand BtnNextCommand
        {
            get
            {
                return new RelayCommand(this.ChangeTag);
            }
        }
        public ICommand CheckTableCommand
        {
            get
            {
                // The bound RadioButton is passed to CheckRadioClick as the command parameter.
                return new RelayCommand<RadioButton>(this.CheckRadioClick);
            }
        }
        // 增加
        public ICommand BtnAddCommand
        {
            get
            {
                return new RelayCommand(this.AddOrUpdate);
            }
        }
        // 编辑
        public ICommand BtnModifyCommand
        {
            get
            {
                // The MetroWindow parameter is ignored; the command always calls
                // OpenModifyOrAddWindow with false.
                return new RelayCommand<MetroWindow>(c => this.OpenModifyOrAddWindow(false));
            }
        }
        // 删除
        public ICommand BtnDeleteCommand
        {
            get
            {
                // The MetroWindow parameter is passed on to DeleteCheckedRecords.
                return new RelayCommand<MetroWindow>(this.DeleteCheckedRecords);
            }
        }
        public ICommand BtnImportCommand
        {
            get
            {
                return new RelayCommand<object>(this.DataImports);
            }
        }
        // 导出当前界面
        public ICommand BtnExportCommand
        {
            get { return new RelayCommand(this.ExportReport); }
        }

        // 生成
        public ICommand BtnGenerateCommand
        {
            get { return new RelayCommand(this.GenerateDeclarationMethod); }
        }
        // 打印
        public ICommand BtnPrintCommand
        {
            get { return new RelayCommand(PrintDeclarationForm); }
        }
        // 价格调整
        public ICommand BtnAdjustCommand
        {
            get { return new RelayCommand(this.AdjustmentMethod); }
        }
        // 下载数据模板
        public ICommand BtnDownloadTemplateCommand
        {
            get { return new RelayCommand(this.ExportExcelTemplateMethod); }
        }
        // 底部单选框
        public RelayCommand IsBottomClickCommand
        {
            get { return new RelayCommand(this.RefreshDataMethod); }
        }

        // 底部单选框
        public RelayCommand IsBottomTab2ClickCommand
        {
            get { return new RelayCommand(this.RefreshDataTab2Method); }
        }
        // 全选
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(this.FormulateAllocationPlanMethod);
            }
        }
        // 选中列表数据
        public ICommand DataGridSBDoubleClickCommand
        {
            get
            {
                // Double-clicks on the declaration grid arrive as an ExCommandParameter and go to
                // ProcessCollectionMethod.
                return new RelayCommand<ExCommandParameter>(this.ProcessCollectionMethod);
            }
        }
        // 选中列表数据
        public ICommand DataGridFeedBackDoubleClickCommand
        {
            get
            {
                // The feedback grid has its own handler, ProcessCollectionTab2Method, with the
                // same parameter type.
                return new RelayCommand<ExCommandParameter>(this.ProcessCollectionTab2Method);
            }
        }

        #region 价格调整
        public ICommand TryCalculateCommand
        {
            get
            {
                // The calculation trial receives the MetroWindow that raised the command.
                return new RelayCommand<MetroWindow>(this.TryCalculateMethod);
            }
        }
        #endregion
        //统计
        public ICommand BtnTotalCommand
        {
            get
            {
                return new RelayCommand(PrintInventoryDetailsMethod);
            }
        }
        //搜索键
        public ICommand BtnSearchCommand
        {
            get { return new RelayCommand(this.QueryDataMethod); }
        }
        // 单证价格调整
        public ICommand BtnAdjustCommand2
        {
            get { return new RelayCommand(this.AdjustCollectDataMethod); }
        }
        // 无编号排序
        public RelayCommand BtnSb_noSortCommand
        {
            // The lambda discards SCNOSort's bool result, so the command itself reports nothing;
            // exceptions surface only through ExceptionProcess inside SCNOSort.
            get { return new RelayCommand(() => this.SCNOSort()); }
        }
        // 刷新按钮
        public RelayCommand BtnRefreshCommand
        {
            // Runs Refresh with no parameter and no can-execute check.
            get { return new RelayCommand(this.Refresh); }
        }
    }
}
