/*
 * Builds the WHERE text for the data-grid queries from view state (the declare-system version, the
 * isPoup mode, the runtime type name of AsEntity, noCols and the selected importance period),
 * launches an external calculation program, and exports substandard (不达标) records through a
 * FetchFiling dialog. The three InputCollection overloads follow the same protocol: clear
 * conditionValues, append resource fragments while routing each runtime value through
 * ConditionValue, then return what ConditionValues makes of the finished text. The clear must come
 * before any ConditionValue call, because values left from a previous build would otherwise be
 * gathered with the new ones. Fragments are joined by checking strWhere.Length, so each piece adds
 * an "and" connector only when something precedes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using WelveLio;
using DetailEntities;
using DetailEntities.WM;
using Entities;
using System.Text;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_InterfaceClassLibraryLogic;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 数据管理视图模型类
    /// </summary>
    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region [ 公共方法 ]

        /// <summary>
        /// 根据按钮状态生成查询条件
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            // Built up from resource fragments; its Length is the only signal used below to decide
            // whether a connector or a "first" variant of a format is needed.
            var strWhere = new StringBuilder();
            conditionValues.Clear(); // the values of the condition's ? marks, gathered as it is built
            // The runtime type name, not a declared type, is what the TableStructureConsts lists
            // and table-name comparisons below match against.
            var typeName = AsEntity.GetType().Name;

            // For every version other than the SC edition (报关), the isPoup mode picks one of two period
            // filters, but only for types outside the matching long-effect or short-effect list.
            // The extra condition is added only in non-popup mode.
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.报关)
            {
                // Worked case: in popup mode a type listed in 类型库长效药针 gets neither period filter,
                // because the else-if only runs when isPoup is false.
                if (isPoup == true && !TableStructureConsts.类型库长效药针.Contains(typeName))
                {
                    strWhere.Append(Properties.Resources.filter_delete_dataTime);
                }
                else if (isPoup == false && !TableStructureConsts.类型库短效药针.Contains(typeName))
                {
                    strWhere.Append(Properties.Resources.filter_delete_dataPeriod);
                }

                // Unlike the period filters, this one can follow earlier text, so it is joined
                // with an "and" when the builder is not empty.
                if (isPoup == false && TableStructureConsts.类型库附加过滤.Contains(typeName))
                {
                    if (strWhere.Length != 0)
                        strWhere.Append(Properties.Resources.logic_sentence_and);
                    strWhere.Append(Properties.Resources.filter_appendCondition);
                }
            }

            // A non-empty noCols takes the column-filter path; otherwise the condition is built
            // from the selected importance period.
            if (noCols.Count > 0)
            {
                // Only the SC edition (报关) builds the date list from ColumnsDecalre, opening with
                // the "and" variant when a condition already exists.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.报关 && ColumnsDecalre.Count > 0)
                {
                    if (strWhere.Length > 0)
                        strWhere.AppendFormat(Properties.Resources.filter_timeList_andBegin);
                    else
                        strWhere.AppendFormat(Properties.Resources.filter_timeList_begin);

                    foreach (var column in ColumnsDecalre)
                    {
                        // Each column date is registered through ConditionValue, and its result is
                        // placed into the per-entry format.
                        strWhere.AppendFormat(Properties.Resources.filter_timeList_content, ConditionValue(column.ColumnDate));
                    }
                    // Drops the one trailing character the loop leaves after the last entry before
                    // the list is closed.
                    strWhere.Remove(strWhere.Length - 1, 1);
                    strWhere.Append(Properties.Resources.filter_decalation_lastContent);
                }

                if (IsKssbFlag && !string.IsNullOrEmpty(KssbWhere))
                {
                    // noCols is a field, so clearing it here also makes the column filter just
                    // below work from an empty list and sends later calls down the
                    // importance-period path until noCols is filled again.
                    noCols.Clear();
                    // The prefix argument is the "and" prefix only when earlier text exists;
                    // KssbWhere is inserted as given, and numberValue goes through ConditionValue.
                    strWhere.AppendFormat(Properties.Resources.filter_noShowData,
                        strWhere.Length > 0 ? Properties.Resources.logic_sentence_andPrefix : "", KssbWhere, ConditionValue(numberValue));
                }

                // The returned filter text is inserted below as it is, without ConditionValue.
                var filterStr = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(noCols, DeclarationColumns, new[]
                    {
                        TableStructureConsts.DataKind
                    }, null);

                // Only the DataKindTable type has this fragment swapped, and only when the
                // generated filter contains it.
                if (typeName == TableStructureConsts.DataKindTable && filterStr.Contains(Properties.Resources.filter_replace_old))
                {
                    filterStr = filterStr.Replace(Properties.Resources.filter_replace_old, Properties.Resources.filter_replace_new);
                }

                // When the builder already has text, the connector format is used; otherwise the
                // "first" format; an empty filterStr adds nothing in either case.
                if (strWhere.Length > 0)
                {
                    if (filterStr.Length > 0)
                        strWhere.AppendFormat(Properties.Resources.filter_dataStringFilter, filterStr);
                }
                else if (filterStr.Length > 0)
                {
                    strWhere.AppendFormat(Properties.Resources.filter_dataStringFirst, filterStr);
                }
            }
            else
            {
                if (importanceCommontEntity != null)
                {
                    if (strWhere.Length != 0)
                        strWhere.Append(Properties.Resources.logic_sentence_and);
                    // The importance date goes through ConditionValue before being put into the
                    // date format.
                    strWhere.Append(string.Format(Properties.Resources.filter_importance_date, ConditionValue(importanceCommontEntity.ColumnDate)));

                    // The integer part of the period is added only for DeclareIntTable under
                    // versions other than the SC edition (报关), and only when ColumnInt is set.
                    if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.报关
                        && typeName.Equals(TableStructureConsts.DeclareIntTable)
                        && !string.IsNullOrEmpty(importanceCommontEntity.ColumnInt))
                    {
                        strWhere.Append(string.Format(Properties.Resources.filter_importance_int, ConditionValue(importanceCommontEntity.ColumnInt)));
                    }
                }
                else
                {
                    if (strWhere.Length != 0)
                        strWhere.Append(Properties.Resources.logic_sentence_and);
                    // With no importance period selected, a fixed fragment takes the place of the
                    // date condition.
                    strWhere.Append(Properties.Resources.filter_importance_none);
                }

                // Non-popup mode also adds filter_not_decalation, as in the date-range overload.
                if (isPoup == false)
                {
                    if (strWhere.Length != 0)
                        strWhere.Append(Properties.Resources.logic_sentence_and);
                    strWhere.Append(Properties.Resources.filter_not_decalation);
                }
            }

            // DataKindTable always gets the data-kind filter, whichever branch ran above, choosing
            // the connector or "first" format by builder length.
            if (typeName == TableStructureConsts.DataKindTable)
            {
                if (strWhere.Length > 0)
                    strWhere.AppendFormat(Properties.Resources.filter_dataStringFilter, Properties.Resources.filter_delete_dataKind);
                else
                    strWhere.AppendFormat(Properties.Resources.filter_delete_dataKindFirst, Properties.Resources.filter_delete_dataKind);
            }

            // All four conditions must hold; ImportanceCommanCollectionItem and
            // importanceCommontEntity are checked separately, but only importanceCommontEntity's
            // ColumnDate is used.
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.报关
                && TableStructureConsts.类型库重要普查品.Contains(typeName)
                && ImportanceCommanCollectionItem != null
                && importanceCommontEntity != null)
            {
                // isPoup picks the high or low fragment, and ColumnDate is inserted twice between
                // the fixed fragments.
                strWhere.Append((isPoup ? Properties.Resources.filter_version2014_high : Properties.Resources.filter_version2014_low)
                    + importanceCommontEntity.ColumnDate + Properties.Resources.filter_version2014_middle
                    + importanceCommontEntity.ColumnDate + Properties.Resources.filter_endLink);
            }

            // The caller gets ConditionValues' result, not the raw builder text.
            return ConditionValues(strWhere.ToString());
        }
        /// <summary>
        /// 根据报批列表生成查询条件
        /// </summary>
        /// <returns></returns>
        public string InputCollection(string dateBegin, string dateEnd, List<ColumnTemp> listColumnTemp)
        {
            var strWhere = new StringBuilder();
            conditionValues.Clear(); // the values of the condition's ? marks, gathered as it is built

            // Because this fragment always comes first, strWhere is never empty afterwards, so the
            // Length checks further down always add the connector.
            strWhere.Append(Properties.Resources.filter_haulIrrelevant);

            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.报关) // 规范一版
            {
                // Same period choice as the parameterless overload, but with the filter_shortTerm
                // / filter_longTerm fragments.
                if (isPoup == true && !TableStructureConsts.类型库长效药针.Contains(AsEntity.GetType().Name))
                {
                    strWhere.Append(Properties.Resources.filter_shortTerm);
                }
                else if (isPoup == false && !TableStructureConsts.类型库短效药针.Contains(AsEntity.GetType().Name))
                {
                    strWhere.Append(Properties.Resources.filter_longTerm);
                }
            }

            // A non-null list takes priority; dateBegin and dateEnd are then ignored.
            if (listColumnTemp != null)
            {
                if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.报关) // 规范一版
                {
                    strWhere.Append(Properties.Resources.filter_declaration);
                    foreach (var column in listColumnTemp)
                    {
                        // Non-SC versions match each entry on both ColumnDate and ColumnInt, each
                        // registered through ConditionValue in that order.
                        strWhere.AppendFormat(Properties.Resources.filter_decalation_content, ConditionValue(column.ColumnDate), ConditionValue(column.ColumnInt));
                    }
                    // Removes the two-character separator the per-entry format leaves after the
                    // last entry.
                    strWhere.Remove(strWhere.Length - 2, 2);
                    strWhere.Append(Properties.Resources.filter_decalation_lastContent);
                }
                else
                {
                    strWhere.Append(Properties.Resources.filter_declaration);
                    foreach (var column in listColumnTemp)
                    {
                        // The SC edition matches on ColumnDate only.
                        strWhere.AppendFormat(Properties.Resources.filter_decalation_middleContent, ConditionValue(column.ColumnDate));
                    }
                    strWhere.Remove(strWhere.Length - 2, 2);
                    strWhere.Append(Properties.Resources.filter_decalation_lastContent);
                }
            }
            else
            {
                // Only a four-character value is extended with a start suffix; longer values pass
                // through unchanged.
                if (dateBegin.Length == 4)
                {
                    // 如果是年报批的话，则取全年数据  #1279
                    dateBegin += Properties.Resources.filter_select_startTime;
                }
                if (dateEnd.Length == 4)
                {
                    // 如果是年报批的话，则取全年数据  #1279
                    dateEnd += Properties.Resources.filter_select_endTime;
                }

                if (strWhere.Length != 0) strWhere.Append(Properties.Resources.logic_sentence_and);
                // Begin and end are registered in that order, matching their order in the range
                // format.
                strWhere.Append(string.Format(Properties.Resources.filter_sorted_time, ConditionValue(dateBegin), ConditionValue(dateEnd)));

                if (isPoup == false)
                {
                    if (strWhere.Length != 0) strWhere.Append(Properties.Resources.logic_sentence_and);
                    strWhere.Append(Properties.Resources.filter_not_decalation);
                }
            }
            return ConditionValues(strWhere.ToString());
        }


        /// <summary>
        /// 根据报批列表生成查询条件
        /// </summary>
        /// <returns></returns>
        public string InputCollection(List<ColumnTemp> listColumnTemp)
        {
            // Unlike the date-range overload, listColumnTemp is used without a null check and no
            // date-range fallback exists.
            var strWhere = new StringBuilder();
            conditionValues.Clear(); // the values of the condition's ? marks, gathered as it is built
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.报关) // 规范一版
            {

                if (isPoup == true && !TableStructureConsts.类型库长效药针.Contains(AsEntity.GetType().Name))
                {
                    strWhere.Append(Properties.Resources.filter_delete_dataTime);
                }
                else if (isPoup == false && !TableStructureConsts.类型库短效药针.Contains(AsEntity.GetType().Name))
                {
                    strWhere.Append(Properties.Resources.filter_delete_dataPeriod);
                }
                // Each entry pairs ColumnDate and ColumnInt, as in the date-range overload's
                // non-SC branch.
                strWhere.Append(Properties.Resources.filter_declaration);
                foreach (var column in listColumnTemp)
                {
                    strWhere.AppendFormat(Properties.Resources.filter_decalation_content, ConditionValue(column.ColumnDate), ConditionValue(column.ColumnInt));

                }
                // Strips the two trailing separator characters after the last pair.
                strWhere.Remove(strWhere.Length - 2, 2);
                strWhere.Append(Properties.Resources.filter_decalation_lastContent);
            }
            else
            {
                // The SC edition starts with a different opening fragment and skips the period
                // filters.
                strWhere.Append(Properties.Resources.filter_decalation_lastContentFormal);
                foreach (var column in listColumnTemp)
                {
                    strWhere.AppendFormat(Properties.Resources.filter_decalation_middleContent, ConditionValue(column.ColumnDate));
                }
                strWhere.Remove(strWhere.Length - 2, 2);
                strWhere.Append(Properties.Resources.filter_decalation_lastContent);

            }




            return ConditionValues(strWhere.ToString());
        }

        /// <summary>
        /// 打开单案测算
        /// </summary>
        public void OpenApplication(string appName)
        {
            // Any failure to start appName is logged and shown in an error box and not rethrown,
            // so the caller sees a normal return.
            try
            {
                Process.Start(appName);
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(ex, appName + "单案测算程序启动失败!");
                ETRIMP_MessageBoxWPF.Show(null, Properties.Resources.錯誤_單案測算程序啟動失敗, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.YesNo);
            }
        }

        /// <summary>
        /// 存档不达标excel
        /// </summary>
        public void SaveBadzDataExcel()
        {
            try
            {
                // Stays empty only until one of the branches below replaces it; with no selected
                // period the method returns first.
                var badz = new ObservableCollection<Selected>();
                // With no selected importance period, the method returns before any query is run
                // or any dialog is built. The SC edition (报关) queries by date only, while other versions also
                // pass ColumnInt.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.报关)
                {
                    if (ImportanceCommanCollectionItem != null)
                    {
                        // The SC edition loads hwck_ba records by date alone.
                        badz = new ObservableCollection<Selected>(dataBizLogic.GetSChwckbaData<DetailEntities.SC.hwck_ba>(
                                ImportanceCommanCollectionItem.ColumnDate));
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (ImportanceCommanCollectionItem != null)
                    {
                        // Other versions load ckba_info records by date and ColumnInt.
                        badz = new ObservableCollection<Selected>(dataBizLogic.GetWMhwckbaData<ckba_info>(
                                ImportanceCommanCollectionItem.ColumnDate, ImportanceCommanCollectionItem.ColumnInt));
                    }
                    else
                    {
                        return;
                    }
                }
                // Maps column name to caption for displayed columns; a duplicate name makes Add
                // throw, which ends in the outer catch.
                var dataTemp1 = new Dictionary<string, string>();
                var entityColumns = systemConfigBizLogic.GetEntityColums(dicValueClassDataGrid, AsEntity.GetType().Name);
                if (entityColumns != null)
                {
                    // Keeps only entries whose IsDisplay value is present and true.
                    foreach (var item in entityColumns.Values.Where(d => d["IsDisplay"] != null).Where(d => true == GetPropertyValue<bool>(d, "IsDisplay")))
                    {
                        dataTemp1.Add(item[Properties.Resources.entity_columnName].ToString(), item[Properties.Resources.entity_columnCaption].ToString());
                    }
                }

                // Carries only the column layout and captions; no rows are added here.
                var dt = new DataTable();
                foreach (var item in dataTemp1)
                {
                    dt.Columns.Add(new DataColumn { ColumnName = item.Key, Caption = item.Value });
                }

                // The owner is the first open DetailCollecting window, or null if none is open.
                var ff = new FetchFiling
                {
                    Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(mWin => mWin is DetailCollecting)
                };


                //业务逻辑给出的每张表对应的excel信息
                if (ImportanceCommanCollectionItem != null)//#208
                {
                    ((FetchRecordViewModel)ff.DataContext).FetchRecordData(badz, dt, TableName, ImportanceCommanCollectionItem.ColumnDate);
                    // ShowDialog blocks until the dialog closes; its view model has just been
                    // given the records, the column layout, TableName and the period date.
                    ff.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the queries, column setup or dialog is passed to WriteLog,
                // and the method then returns normally.
                WriteLog(ex);
            }
        }

        #endregion
    }
}
