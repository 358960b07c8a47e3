/*
 * Renumbers the rows of the current entity's table and writes the new serial numbers back as one
 * batch of SQL statements. It also merges an edited record back into the declaration grid and adds
 * declaration-period columns as records arrive. SCNOSort queries through _dataBizLogic and sorts
 * the rows in a DataView. It collects one statement per row in the shared _sqlStatements list and
 * then executes them together. RefreshCollection either appends a copy of a new record or replaces
 * the rows sharing the selected item's key, and in both cases then hands the record to
 * SetColumnsDecalre. FillDataGridState resets selection and reloads this view model and its
 * TaxableServicesViewModel and DBTSViewModel children after the declare state changes, while the
 * remaining properties wrap handler methods in RelayCommand objects for binding.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using TorvoNix;
using WelveLio;
using DetailEntities;
using Entities;
using EvmeBex;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {

        /// <summary>
        /// 初始化服务序号查询
        /// </summary>
        /// <returns></returns>
        public bool SCNOSort()
        {
            try
            {
                // _sqlStatements is shared state, so it is emptied first; otherwise statements
                // left from an earlier run would be executed again with this batch.
                _sqlStatements.Clear();
                var tableName = CommonConst.TableName_SC_SCNO;
                var where = string.Empty;
                // The table name is built from the runtime type of AsEntity, so the table that is
                // queried and updated follows whichever entity is currently loaded.
                var eName = CommonConst.EntityTablePrefix + AsEntity.GetType().Name;
                var tableNameNew = tableName;
                var orderBy = string.Empty;
                var periodValues = new System.Collections.Generic.List<string>(); // the period's values, parameters of its condition
                where = string.Format(CommonConst.SCNOQueryWhere, ImportanceCommanCollectionItem.ToFilterString(periodValues));
                // Only this table takes its sort order from an option setting; every other table
                // sorts by a column chosen from what the result set contains.
                if (eName == CommonConst.TableName_SC_SBNO)
                {
                    OptionXmlCommon col = new OptionXmlCommon();
                    ETRIMP_Common.CommonEnum.SCSerialNumber col1;
                    // If the stored option text does not parse, TryParse leaves col1 at the enum's
                    // default value. A value that matches none of the cases leaves orderBy empty,
                    // and then the view keeps the query's row order.
                    Enum.TryParse(col.GetValue(CommonConst.QueryX_SC_SBNO_0OR1OR2OR3), out col1);
                    switch (col1)
                    {
                        case ETRIMP_Common.CommonEnum.SCSerialNumber.不拆分:
                            orderBy = CommonConst.TableName_SC_SCNO;
                            break;
                        case ETRIMP_Common.CommonEnum.SCSerialNumber.只按申报年月:
                            orderBy = CommonConst.TableNameNew_1;
                            break;
                        case ETRIMP_Common.CommonEnum.SCSerialNumber.只按数据序号:
                            orderBy = CommonConst.TableNameNew_2;
                            break;
                        case ETRIMP_Common.CommonEnum.SCSerialNumber.申报年月加数据序号:
                            orderBy = CommonConst.TableNameNew_3;
                            break;
                    }

                    using (DataSet dsSCSBNO = _dataBizLogic.GetTableInfoByAnyWhere(eName, where, "", periodValues.ToArray()))
                    {
                        // A missing or empty result adds no statements, so nothing is executed and
                        // the method still returns true.
                        if (dsSCSBNO != null && dsSCSBNO.Tables.Count > 0 && dsSCSBNO.Tables[0].Rows.Count > 0)
                        {
                            if (dsSCSBNO.Tables[0].Columns.Contains(CommonConst.TableName_SC))
                            {
                                // When the result has the TableName_SC column, its ordering prefix
                                // goes in front of the chosen order, so rows are sorted by that
                                // column first and by the chosen key second.
                                orderBy = CommonConst.TableNameNew_Where + orderBy;
                            }
                            dsSCSBNO.Tables[0].DefaultView.Sort = orderBy;
                            // ToTable copies the rows in the view's sorted order, and that order
                            // is the order in which the new serial numbers are handed out.
                            using (DataTable sbnoTable = dsSCSBNO.Tables[0].DefaultView.ToTable())
                            {
                                var serialNo = CommonConst.TableNameNew_0;
                                foreach (DataRow rowSBNO in sbnoTable.Rows)
                                {
                                    // Numbers are chained: each call gets the successor of the
                                    // previous result, starting from TableNameNew_0, so three rows
                                    // make three chained calls. Each statement targets its row by
                                    // the value of the first column, so that column must identify
                                    // the row.
                                    serialNo = _dataBizLogic.GetNextSerialNo(serialNo);
                                    _sqlStatements.Add(_dataBizLogic.GetSqlStatementForDeclaration(eName, serialNo, sbnoTable.Columns[0].ColumnName, rowSBNO.ItemArray[0].ToString()));
                                }
                            }
                        }
                    }
                }
                else
                {
                    using (DataSet dsSC = _dataBizLogic.GetTableInfoByAnyWhere(eName, where, "", periodValues.ToArray()))
                    {
                        if (dsSC != null && dsSC.Tables.Count > 0 && dsSC.Tables[0].Rows.Count > 0)
                        {
                            // For the SC_SBNO entity, the default sort column is replaced by the
                            // declaration year-month field.
                            if (eName == EntityTableNames.SC_SBNO)
                            {
                                tableNameNew = CommonConst.F_SBYM;
                            }
                            else
                            {
                                // The default sort column is TableName_SC_SCNO. It is dropped when
                                // the result has no such column, because sorting a DataView by a
                                // column it lacks throws.
                                if (!dsSC.Tables[0].Columns.Contains(tableNameNew))
                                {
                                    tableNameNew = "";
                                }
                            }
                            if (dsSC.Tables[0].Columns.Contains(CommonConst.TableName_SC))
                            {
                                // When the TableName_SC column is present, its order comes first
                                // and any other column follows after the separator. With no other
                                // column, the sort is that order alone.
                                tableNameNew = CommonConst.TableNameNew_SCOrder + (tableNameNew.Length > 0 ? CommonConst.SortSeparator + tableNameNew : "");
                            }
                            // An empty sort string is not applied, so the rows keep the order the
                            // query returned.
                            if (tableNameNew.Trim().Length > 0)
                            {
                                dsSC.Tables[0].DefaultView.Sort = tableNameNew;
                            }
                            using (DataTable sbnoTable = dsSC.Tables[0].DefaultView.ToTable())
                            {
                                var serialNo = CommonConst.TableNameNew_0;
                                foreach (DataRow rowSBNO in sbnoTable.Rows)
                                {
                                    serialNo = _dataBizLogic.GetNextSerialNo(serialNo);
                                    _sqlStatements.Add(_dataBizLogic.GetSqlStatementForDeclaration(eName, serialNo, sbnoTable.Columns[0].ColumnName, rowSBNO.ItemArray[0].ToString()));
                                }
                            }
                        }
                    }
                }
                // All collected statements go to ExcuteSql in one call, only after every row has
                // been numbered.
                if(_sqlStatements.Count>0)
                _dataBizLogic.ExcuteSql(_sqlStatements);
                return true;
            }
            catch (Exception exp)
            {
                // Any failure in the query, the sort or the update is logged and reported to the
                // caller as false instead of being thrown.
                CommonFunctions.WriteExceptionLog(exp, CommonConst.ExceptionMessageKindUserField);
                return false;
            }
        }

        /// <summary>
        /// 多选框选择后刷新DataGrid
        /// </summary>
        public void RefreshCollection(Selected dataEntity, string keyValue)
        {
            // The key is set first, because both the copy appended below and the key comparison
            // against existing rows depend on it.
            dataEntity.SetKey();

            Selected sel = null;
            var goToUpDataSource = false;

            // An empty keyValue means the record is not yet in the grid. A copy is appended and
            // selected, NMax goes up by one and select-all is cleared. The method then ends after
            // updating the period columns.
            if (string.IsNullOrEmpty(keyValue))
            {
                sel = CommonFunctions.GetCopyObject(dataEntity);
                DeclarationsCollection.Add(sel);
                SelectItem = sel;
                NMax++;
                IsAllSelected = false;
                SetColumnsDecalre(dataEntity, ColumnsDecalre);
                return;
            }

            // With no checked rows, the current SelectItem is the row to replace and the selection
            // moves to the new record. Otherwise the first checked row is replaced, and the
            // selection moves only if that row was the selected one.
            if (!Enumerable.Any(instance.SelectedDC))
            {
                goToUpDataSource = true;
                sel = SelectItem;
            }
            else
            {
                //向上取一条记录
                var item = Enumerable.First(SelectedDC.Values);
                sel = item;
                //排序发生变化则上向移动一条
                if (SelectItem == sel)
                {
                    goToUpDataSource = true;
                }
            }

            if (sel != null)
            {
                var selKey = sel.GetKey();

                for (var i = 0; i < DeclarationsCollection.Count; i++)
                {
                    // Every row with the same key is replaced, not only the first, so duplicate
                    // rows in the grid all show the new record.
                    if (DeclarationsCollection[i].GetKey() != selKey) continue;
                    DeclarationsCollection[i] = dataEntity;
                }

                //选中集合
                if (SelectedDC.ContainsKey(keyValue))
                {
                    // The checked-rows map is updated only when it already holds this key, so an
                    // unchecked record does not become checked. The replacement is flagged as
                    // selected to keep its checkbox in step.
                    SelectedDC[keyValue] = dataEntity;
                    dataEntity.IsSelected = true;
                }

                if (goToUpDataSource)
                {
                    SelectItem = dataEntity;
                }
            }

            // The columns are updated even when no row was found to replace.
            SetColumnsDecalre(dataEntity, ColumnsDecalre);
        }

        /// <summary>
        /// 初始化申报期数据
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="columnsDecalre"></param>
        public void SetColumnsDecalre(Selected dataEntity, ObservableCollection<ColumnTemp> columnsDecalre)
        {
            // Adds one column for each distinct declaration year-month of records whose table
            // appears in a pipe-delimited list picked by SelectTag and the system type. A tag that
            // matches no branch leaves the list empty, so nothing is added.
            try
            {
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.在线申报)
                {
                    //在线申报按申报期声明时展示
                    var currentCarryyover = string.Empty;
                    if (SelectTag.Equals(CommonConst.Tag_SoftFilingLedger))
                    {
                        currentCarryyover =CommonConst.SoftFilingLedgerCarryyover;
                    }
                    else if (SelectTag.Equals(CommonConst.Tag_SoftFilingCredential))
                    {
                        currentCarryyover = CommonConst.SoftFilingCredentialCarryyover;
                    }
                    else if (SelectTag.Equals(EntityTableNames.SoftFilingAnnualProofSetEntity))
                    {
                        currentCarryyover = CommonConst.SoftFilingAnnualProofSetEntityCarryover;

                    }
                    var entityType = dataEntity.GetType();
                    var eName = GetEntityTableName(entityType.Name);
                    // Names are matched with a pipe on each side, so a table name that is only
                    // part of another listed name does not match.
                    if (currentCarryyover.Contains(string.Format("|{0}|", eName)))
                    {

                        // The properties are read by reflection. An entity that lacks them throws,
                        // and the exception is caught and logged below.
                        var sb_ym = entityType.GetProperty(CommonConst.F_SBYM).GetValue(dataEntity, null).ToString();
                        var sb_pc = entityType.GetProperty(CommonConst.F_SBPC).GetValue(dataEntity, null).ToString();
                        // A year-month that is already shown is not added again.
                        if (columnsDecalre.Count(o => o.ColumnDate == sb_ym) < 1)
                        {
                            var colTemp = new ColumnTemp();
                            colTemp.ColumnDate = sb_ym;
                            colTemp.ColumnInt = sb_pc;
                            var indesr = columnsDecalre.Count();

                            // When a column dated AC_YMNo_PC is present, the new column goes one
                            // place before the end; with three columns it is inserted at index 2.
                            // Otherwise it is appended.
                            if (columnsDecalre.Count(o => o.ColumnDate == CommonConst.AC_YMNo_PC) > 0)
                            {
                                indesr = indesr > 0 ? indesr - 1 : 0;
                            }
                            if (!_isDeclare)
                            {
                                // The declare status is looked up only when not in declare mode.
                                colTemp.ColumnState = _dataBizLogic.GetDeclareStatus(sb_ym, sb_pc);
                            }
                            columnsDecalre.Insert(indesr, colTemp);
                        }
                    }
                }
                else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.纳税大厅申报 && _isDeclare)
                {
                    //总局申报按申报年月展示
                    var currentCarryyover = string.Empty;
                    if (SelectTag.Equals(CommonConst.Tag_SoftFilingLedger))
                    {
                        currentCarryyover = CommonConst.noSoftFilingLedgerCarryyover;
                    }
                    else if (SelectTag.Equals(EntityTableNames.SoftFilingAnnualProofSetEntity))
                    {
                        currentCarryyover = CommonConst.noSoftFilingAnnualProofSetEntityCarryyover;
                    }
                    var entityType = dataEntity.GetType();
                    var eName = GetEntityTableName(entityType.Name);
                    if (currentCarryyover.Contains(string.Format("|{0}|", eName)))
                    {

                        var sb_ym = entityType.GetProperty(CommonConst.F_SBYM).GetValue(dataEntity, null).ToString();
                        if (columnsDecalre.Count(o => o.ColumnDate == sb_ym) < 1)
                        {
                            var colTemp = new ColumnTemp();
                            colTemp.ColumnDate = sb_ym;
                            var indesr = columnsDecalre.Count();
                            // In this mode the new column always goes before the last one. With
                            // four columns it lands at index 3, and with none it lands at index 0.
                            columnsDecalre.Insert(indesr > 0 ? indesr - 1 : 0, colTemp);
                        }
                    }

                }
            }
            catch (Exception exp)
            {
                // Exceptions are logged and swallowed, so callers carry on with whatever columns
                // were added before the failure.
                CommonFunctions.WriteExceptionLog(exp, CommonConst.ExceptionMessageKindCollectEntity);
            }

        }

        /// <summary>
        /// Re-applies the declare state after it changes. LastState records it, left-side
        /// selections are cleared, the grid reloads, and the child view models are cleared and
        /// switched to the same state.
        /// </summary>
        private void FillDataGridState()
        {
            try
            {
                LastState = IsDeclare;
                IsAllSelectedLeftShow = false;
                SelectedDCLeftShow.Clear();
                LoadGridData(true);
                ClearCheckBox();
                GetDacalreList(IsDeclare);
                TaxableServicesViewModel.ClearCheckBox();
                TaxableServicesViewModel.GriViewState(IsDeclare);
                // The DBTS view model is reset only when its part is shown. Its progress bar is
                // hidden in declare mode and visible otherwise.
                if (!GlobalSystemParam.IsDBTSHidden())
                {
                    DBTSViewModel.IsAllSelectedLeftShow = false;
                    DBTSViewModel.SelectedDCLeftShow.Clear();
                    DBTSViewModel.ClearCheckBox();
                    DBTSViewModel.DeclareViewState(IsDeclare);
                    if (IsDeclare)
                    {
                        DBTSViewModel.GridDataProgressBar = Visibility.Collapsed;
                    }
                    else
                    {
                        DBTSViewModel.GridDataProgressBar = Visibility.Visible;
                    }
                }
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.在线申报)
                {
                    // The export button shows only in the online system, outside declare mode,
                    // when export is enabled and the open table is the income-situation table.
                    if (!_isDeclare && IsDetailGhqyExport && CommonConst.FilePath_IncomeSituationTable == TableName)
                    {
                        BtnGhqyExporteVisibility = Visibility.Visible;
                    }
                    else
                    {
                        BtnGhqyExporteVisibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception exp)
            {
                CommonFunctions.WriteExceptionLog(exp, CommonConst.ExceptionMessageKindUserOperHandler);
            }
        }

        #region  辅助方法
       
        /// <summary>
        /// 获取实体的表名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetEntityTableName(string name)
        {
            var tableName = string.Empty;
            try
            {
                // If the lookup throws, the given name itself is used as the table name.
                tableName = XtHelperCommon.GetTwobeType<Type>(name, CommonEnum.XtHelperType.特色类型);
            }
            catch
            {
                tableName = name;
            }

            return tableName;
        }

        private bool CanQueryData()
        {
            // This check always returns true, so the page-change command can run at any time.
            return true;
        }
        #endregion

        public RelayCommand SearchItemSelectionChangedCommand
        {
            // Each read of these properties builds a new RelayCommand around its handler, so no
            // command instance is kept between reads.
            get { return new RelayCommand(SearchItemSelectionChanged); }
        }

        public RelayCommand IsDeclareCommand
        {
            get { return new RelayCommand(IsDeclareChanged); }
        }

        public RelayCommand BtnRefreshCommand
        {
            get { return new RelayCommand(BtnRefresh); }
        }

        public RelayCommand PageCurrentChanged
        {
            // This is the only command here that has a can-execute check.
            get { return new RelayCommand(QueryData, CanQueryData); }
        }

        public RelayCommand BtnModifyCommand
        {
            get { return new RelayCommand(BtnModify); }
        }

        public RelayCommand<ExCommandParameter> DataGridSBDoubleClickCommand
        {
            // The double-click handler receives an ExCommandParameter from the binding; the
            // bottom-click command below is built the same way.
            get { return new RelayCommand<ExCommandParameter>(DataGridSBDoubleClick); }
        }

        public RelayCommand BtnDeleteCommand
        {
            get { return new RelayCommand(BtnDelete); }
        }

        public RelayCommand BtnImportCommand
        {
            get { return new RelayCommand(BtnImport); }
        }

        public RelayCommand BtnExportCommand
        {
            get { return new RelayCommand(BtnExport); }
        }

        public RelayCommand BtnOption_OnClick
        {
            get { return new RelayCommand(BtnOption); }
        }

        public RelayCommand MatchingDocumentCommand
        {
            get { return new RelayCommand(OpenFirstApplication); }
        }

        public RelayCommand CustomsDeclarationCommand
        {
            get { return new RelayCommand(OpenSecondApplication); }
        }

        public RelayCommand InvoiceCommand
        {
            get { return new RelayCommand(OpenThirdApplication); }
        }

        public RelayCommand<ExCommandParameter> IsBottomClickCommand
        {
            get { return new RelayCommand<ExCommandParameter>(IsBottomClick); }
        }
    }
}
