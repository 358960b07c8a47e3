/*
 * Builds the selection checkbox columns for two data grids, sets which of two record types
 * (jlba_info or jlbg_info) is active, composes the where clause and runs paged queries for it, and
 * merges edited records back into the grid collections. InitTabTableBusiness sets AsEntity, and
 * its runtime type name then chooses the branch taken in InputCollection and ToQuery. Refresh
 * resets the checkboxes and then runs LoadPageData twice: first blocking on the UI dispatcher,
 * then on a background task if AsEntity is set. RefreshCollection and generatedCollection use
 * SelectTag to choose between the FPLBA and FPLBG collections and selections.
 */
using ElraDor.Helper;
using ElraDor.ResourceDic.DataGridColumns;
using ETRIMP_Common;
using DalraRex.Model; using TalviFen;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Data;
using Entities;
using Entities.SC.PIMVerificationEntities;
using System.Windows;
using System.Windows.Controls;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 加工贸易料件监管平台
    /// </summary>
    public partial class JhfplViewModel : ObservableObject
    {
        /// <summary>
        /// 构建DataGrid所需要的列集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderingDataGridColumns()
        {
            DefinedDataGridCheckBoxColumn column;
            // The collection is created only when null, and each call appends one more column, so
            // calling this twice leaves two checkbox columns.
            if (GridColumnsCollection == null)
            {
                GridColumnsCollection = new ObservableCollection<DataGridColumn>();
            }
            column = new DefinedDataGridCheckBoxColumn();
            // column, definedDataGridCheckBoxColumn and definedDataGridCheckBoxColumn2 all refer
            // to the same object, so every setting below lands on the single column that is added
            // at the end.
            DefinedDataGridCheckBoxColumn definedDataGridCheckBoxColumn = column;
            Binding binding = new Binding("IsAllSelected");
            // Setting Source to this view model makes the header read IsAllSelected from here, not
            // from the header's own data context.
            binding.Source = this;
            definedDataGridCheckBoxColumn.Header = binding;
            column = definedDataGridCheckBoxColumn;
            DefinedDataGridCheckBoxColumn definedDataGridCheckBoxColumn2 = column;
            Binding binding2 = new Binding("Selected");
            binding2.Mode = BindingMode.TwoWay;
            // PropertyChanged pushes each tick into the row's Selected at once instead of waiting
            // for focus to leave the cell; ValidatesOnExceptions turns an exception from that
            // setter into a validation error on the cell.
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.ValidatesOnExceptions = true;
            definedDataGridCheckBoxColumn2.Binding = binding2;
            // CheckAll is handed to the column as its command, which pairs it with the
            // IsAllSelected header binding above.
            column.Command = CheckAll;
            GridColumnsCollection.Add(column);
        }

        /// <summary>
        /// 构建DataGrid所需要的列集合（第二个表格）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderingDataGridColumnsBg()
        {
            DefinedDataGridCheckBoxColumn column;
            // Same layout as the first grid's column, but the header binds IsAllSelectbg and the
            // command is CheckAllbg.
            if (GridColumnsCollection2 == null)
            {
                GridColumnsCollection2 = new ObservableCollection<DataGridColumn>();
            }
            column = new DefinedDataGridCheckBoxColumn();
            DefinedDataGridCheckBoxColumn definedDataGridCheckBoxColumn = column;
            Binding binding = new Binding("IsAllSelectbg");
            binding.Source = this;
            definedDataGridCheckBoxColumn.Header = binding;
            column = definedDataGridCheckBoxColumn;
            DefinedDataGridCheckBoxColumn definedDataGridCheckBoxColumn2 = column;
            Binding binding2 = new Binding("Selected");
            binding2.Mode = BindingMode.TwoWay;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.ValidatesOnExceptions = true;
            definedDataGridCheckBoxColumn2.Binding = binding2;
            column.Command = CheckAllbg;
            GridColumnsCollection2.Add(column);
        }

        #region dictionary

        /// <summary>
        /// 初始化dictionary
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitDictionary(string TableName = "jlba_info")
        {
            // Clearing an existing dictionary keeps the same instance, so anything already holding
            // it sees it emptied rather than replaced.
            if (P30Ycm4otK == null)
            {
                P30Ycm4otK = new Dictionary<string, string>();
            }
            else
            {
                P30Ycm4otK.Clear();
            }

            // Each value returned by GetEntityColums is looked up by string keys; only entries
            // whose "PimCy" value equals the exact string "True" are copied into
            // DeclarationColumns, keyed by "targetname" with the "FieldChColumn" value. A value of
            // "true" in lower case does not match.
            dJ6YxDKMiI = z0cY2cJeFL.GetEntityColums(rftYsVIbCL, TableName);
            
            foreach (var item in dJ6YxDKMiI.Keys)
            {
                if (dJ6YxDKMiI[item]["PimCy"].Equals("True"))
                    DeclarationColumns.Add(dJ6YxDKMiI[item]["targetname"].ToString(), dJ6YxDKMiI[item]["FieldChColumn"]);
            }
        }
        #endregion

        /// <summary>
        /// 设置当前选项卡
        /// </summary>
        /// <param name="asEntity"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitTabTableBusiness(string asEntity)
        {
            // Only these two names are recognised; any other name leaves AsEntity as it was.
            switch (asEntity)
            {
                case "jlba_info":
                    AsEntity = new Entities.SC.PIMVerificationEntities.jlba_info();
                    break;
                case "jlbg_info":
                    AsEntity = new Entities.SC.PIMVerificationEntities.jlbg_info();
                    break;
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetTableData()
        {
            try
            {
                // Dispatcher.Invoke runs LoadPageData synchronously on the UI thread and blocks
                // the caller until it finishes; an exception thrown inside is passed back through
                // Invoke and logged here instead of being rethrown.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(LoadPageData), new object[0]);
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex);
            }
        }

        /// <summary>
        /// 查询当前信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueryData()
        {
            // With no entity type chosen yet there is nothing to query, so the call does nothing.
            if (AsEntity == null)
                return;

            // The task is not stored or awaited, so the method returns at once and any exception
            // from LoadPageData stays inside that task.
            Task.Factory.StartNew(new Action(LoadPageData));
        }

        /// <summary>
        /// 查询表
        /// </summary>
        /// <param name="SqlWhereStr"></param>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="TableCount"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ObservableCollection<ParentClass> ToQuery(string SqlWhereStr, int skip, int take, out int TableCount)
        {
            // TableCount is set first because an out parameter must be assigned; a type name
            // matching neither case returns an empty collection with a count of 0.
            TableCount = 0;
            ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();

            // AsEntity must already be set, since GetType on null throws.
            switch (AsEntity.GetType().Name)
            {
                //料件分析（进口）
                case "jlba_info":
                    // The query name is "Sel_" plus the type name, for example "Sel_jlba_info";
                    // this branch passes DeclarationSorting as its only sort entry, while the
                    // jlbg_info branch passes null.
                    tempCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.SC.PIMVerificationEntities.jlba_info>("Sel_" + AsEntity.GetType().Name, SqlWhereStr, null, skip, take, out TableCount, new[] { DeclarationSorting }));
                    break;
                //料件分析（出口）
                case "jlbg_info":
                    tempCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.SC.PIMVerificationEntities.jlbg_info>("Sel_" + AsEntity.GetType().Name, SqlWhereStr, null, skip, take, out TableCount, null));
                    break;
            }

            return tempCollection;
        }

        /// <summary>
        /// dtbegindate和dtenddate设置为空值问题
        /// </summary>
        /// <param name="Name"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ModifyDateTimeToNull(string Name)
        {
            switch (Name)
            {
                case "jlba_info":
                    break;
            }
        }

        /// <summary>
        /// 获取输入集合
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string InputCollection()
        {
            // DeclarationSorting is reset on every call, and ToQuery passes that value for
            // jlba_info.
            DeclarationSorting = "";
            StringBuilder data = new StringBuilder();
            // Because the null check comes first, AsEntity is read only when that item list is
            // set. A type name can match only one branch, so the result is either "" or " where "
            // followed by the WhereCase output for that tab's list.
            if (ColumnsDecalreItem != null && AsEntity.GetType().Name.Equals("jlba_info"))
            {
                data.Append(" where " + WhereCase(ColumnsDecalreItem));
            }
            if (ColumnsTab2DecalreItem != null && AsEntity.GetType().Name == "jlbg_info")
            {
                data.Append(" where " + WhereCase(ColumnsTab2DecalreItem));
            }
            return data.ToString();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Refresh()
        {
            // Checkbox state is cleared and all rows are deselected before reloading, so ticks
            // don't carry over to the new data.
            ClearCheckBox();
            IfAllSelectMethod(false);
            // Both calls run LoadPageData: GetTableData blocks on the UI thread, then QueryData
            // starts it again in the background if AsEntity is set.
            GetTableData();
            QueryData();
        }

        /// <summary>
        /// 更新集合
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="keyValue"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshCollection(ParentClass dataEntity, string keyValue)
        {
            try
            {
                // For FPLBA the declaration grid is updated; any other SelectTag value updates the
                // feedback grid. In both cases selectedRows is the dictionary of ticked rows.
                Type type = dataEntity.GetType();
                string name = "";

                //数据更新
                if (SelectTag.Equals(FplType.FPLBA.ToString()))
                    generatedCollection(dataEntity, keyValue, selectedRows, DeclarationsCollection);
                else
                    generatedCollection(dataEntity, keyValue, selectedRows, RealAllocationFeedBackCollection);

                // Reflection needs sb_ym and bzcl_id on the entity's type; a missing property or
                // null value throws and is logged below, after the grid update above has already
                // happened.
                string sb_ym = type.GetProperty("sb_ym").GetValue(dataEntity, null).ToString();
                name = type.GetProperty("bzcl_id").GetValue(dataEntity, null).ToString();

                ColumnTemp col;
                //料件分析（出口）
                if ("jlbg_info".Equals(type.Name))
                {
                    // A column entry is added only for an sb_ym not yet listed. ColumnState is "1"
                    // when bzcl_id is empty and "0" otherwise: for example, a record with a new
                    // sb_ym and an empty bzcl_id adds an entry with state "1".
                    if (ColumnsTab2Decalre.Where(a => a.ColumnCode == sb_ym).Count() == 0)
                    {
                        col = new ColumnTemp();
                        col.ColumnCode = sb_ym;
                        col.ColumnName = name;
                        if ("".Equals(name))
                        {
                            col.ColumnState = "1";
                        }
                        else
                        {
                            col.ColumnState = "0";
                        }
                        ColumnsTab2Decalre.Add(col);
                    }
                }
                //料件分析（进口）
                else
                {
                    // Any type other than jlbg_info, including jlba_info, goes into
                    // ColumnsDecalre.
                    if (ColumnsDecalre.Where(a => a.ColumnCode == sb_ym).Count() == 0)
                    {
                        col = new ColumnTemp();
                        col.ColumnCode = sb_ym;
                        col.ColumnName = name;
                        if ("".Equals(name))
                        {
                            col.ColumnState = "1";
                        }
                        else
                        {
                            col.ColumnState = "0";
                        }
                        ColumnsDecalre.Add(col);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller sees no failure.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex);
            }

        }
        /// <summary>
        /// 集合操作
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="keyValue"></param>
        /// <param name="dicColection"></param>
        /// <param name="observableCollection"></param>
        #region 数据集合操作
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void generatedCollection(ParentClass dataEntity, string keyValue, Dictionary<string, ParentClass> dicColection, ObservableCollection<ParentClass> observableCollection)
        {
            try
            {
                // keyValue为空就代表是增加一条记录
                ParentClass selectItem_temp = null;

                // An empty or null keyValue means a new record: the object from GetCopyObject is
                // appended, becomes the active grid's selection, NMax grows by one and the
                // select-all flag is cleared.
                if (String.IsNullOrEmpty(keyValue))
                {
                    selectItem_temp = ETRIMP_Common.CommonFunctions.GetCopyObject<ParentClass>(dataEntity);
                    observableCollection.Add(selectItem_temp);

                    // 选中Grid的当前行
                    if (SelectTag.Equals(FplType.FPLBA.ToString()))
                        SelectItem = selectItem_temp;
                    else if (SelectTag.Equals(FplType.FPLBG.ToString()))
                        SelectItemFeedBack = selectItem_temp;

                    NMax += 1;
                    IsAllSelected = false;
                }
                else
                {
                    // 表示是否选中行为字典中第一行
                    bool isSelectItemIsFirstDic = false;

                    // 从独立字典中获取第一行的数值
                    if (dicColection.Any())
                    {
                        // The record to replace is the first value the dictionary enumerates; it
                        // counts as "first" only if it is also the active grid's current
                        // selection.
                        selectItem_temp = dicColection.Values.First();
                        if (SelectTag.Equals(FplType.FPLBA.ToString()))
                        {
                            if (SelectItem == selectItem_temp)
                            { isSelectItemIsFirstDic = true; }
                        }
                        else if (SelectTag.Equals(FplType.FPLBG.ToString()) && SelectItemFeedBack == selectItem_temp)
                        { isSelectItemIsFirstDic = true; }
                    }
                    // 如果独立字典为空那么默认第一行的数值是当前所选记录
                    else
                    {
                        // With no ticked rows, the current selection is the record to replace, and
                        // the selection will move to the new entity.
                        isSelectItemIsFirstDic = true;
                        if (SelectTag.Equals(FplType.FPLBA.ToString()))
                            selectItem_temp = SelectItem;
                        else if (SelectTag.Equals(FplType.FPLBG.ToString()))
                            selectItem_temp = SelectItemFeedBack;
                    }

                    if (selectItem_temp != null)
                    {
                        // The old record's primary key finds the grid rows to replace; the loop
                        // checks every row, so each row with that key is set to dataEntity.
                        string selectItem_PRI_value = selectItem_temp.GetPrimaryKeyValue(); // 获取旧的组件主键值

                        // 更新Grid中选中的数据
                        if (SelectTag.Equals(FplType.FPLBA.ToString()))
                        {
                            for (int i = 0; i < DeclarationsCollection.Count; i++)
                            {
                                if (DeclarationsCollection[i].GetPrimaryKeyValue().Equals(selectItem_PRI_value))
                                {
                                    DeclarationsCollection[i] = dataEntity;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < RealAllocationFeedBackCollection.Count; i++)
                            {
                                if (RealAllocationFeedBackCollection[i].GetPrimaryKeyValue().Equals(selectItem_PRI_value))
                                {
                                    RealAllocationFeedBackCollection[i] = dataEntity;
                                }
                            }
                        }

                        //用新的dataEntity来更新字典中的数据
                        if (dicColection.ContainsKey(keyValue))
                        {
                            dicColection[keyValue] = dataEntity;
                            dataEntity.Selected = true;
                        }

                        // 更新当前选中的记录
                        if (isSelectItemIsFirstDic)
                        {
                            if (SelectTag.Equals(FplType.FPLBA.ToString()))
                                SelectItem = dataEntity;
                            else if (SelectTag.Equals(FplType.FPLBG.ToString()))
                                SelectItemFeedBack = dataEntity;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the merge where it occurs; changes made before it stay, and
                // the error is only logged.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex);
            }

        }
        #endregion
    }

}
