/*
 * Handles grid clicks, refreshes the displayed rows after a query task finishes, and saves a query
 * module built from the selected entries. A left click walks up the visual tree from the clicked
 * element, and only a click inside a grid row that is not inside a checkbox calls
 * G0IMmCnZLD(true). When the query task ends, the selection is cleared, ShowCollection is emptied
 * on the UI dispatcher, and then QueryTable runs. SaveQueryModule sends the SelectedDC values as a
 * table to a save procedure. For some entity types it then runs a second SQL statement built from
 * the same values.
 */
using ElraDor.Interactivity;
using SyneTiaBizLogic;
using SyneTia.View;
using ElraDor.Helper;
using ElraDor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.WPFControl;
using System.Windows.Controls;
using CertificationEntities;
using ETRIMP_ControlLibrary;
using EvmeBex;
using WelveLio;
using ETRIMP_Common;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Text;
using System.Data.SqlClient;

namespace SyneTia.ViewModel
{
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// 点击checkbox事件
        /// </summary>
        /// <param name="e">参数</param>
        private void CheckClickCommand(ExCommandParameter e)
        {
            var m = (MouseButtonEventArgs)e.EventArgs;

            // Only left-button clicks are handled; any other button returns at once.
            if (m.ChangedButton != MouseButton.Left)
            {
                return;
            }

            var focusedEle = m.OriginalSource as DependencyObject;

            // The nearest CheckBox or DataGridRow above the clicked element decides the outcome;
            // reaching the root with neither does nothing.
            while (focusedEle != null)
            {
                if (focusedEle is CheckBox)
                {
                    // A click inside a checkbox is left to the checkbox, so no row action runs.
                    return;
                }
                else if (focusedEle is DataGridRow)
                {
                    G0IMmCnZLD(true);
                    return;
                }

                focusedEle = VisualTreeHelper.GetParent(focusedEle) as DependencyObject;
            }
        }

        /// <summary>
        /// 清空显示集合
        /// </summary>
        private void ResetShowCollection()
        {
            ShowCollection.Clear();
        }

        /// <summary>
        /// 开始查询结束
        /// </summary>
        /// <param name="e">参数</param>
        private void QueryTaskCompleted(Task e)
        {
            IsAllSelected = false;

            ClearSelection();

            // Invoke runs ClearShowCollection on the UI thread and waits for it, so the collection
            // is empty before QueryTable runs.
            Application.Current.Dispatcher.Invoke(new Action(ClearShowCollection), new object[0]);

            QueryTable();
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void SaveQueryModule()
        {
            var dt = CommonFunctions.ToDataTable(SelectedDC.Values.ToList());

            try
            {
                RemoveDataColumn(GetTableColumns(dt), LookupString(25934));

                if (dt == null)
                    return;

                if (dt.Rows.Count <= 0)
                    return;

                SetTableName(dt, GetTableNameFromEntity(AsEntity.GetType().Name, CommonEnum.XtHelperType.ST));

                // Stops if the save procedure returns false; the first selected value goes as its
                // second argument.
                if (new CertificationCollectingQuery().ExecuteProcedureSaveQueryModule(dt, SelectedDC.First().Value.ToString()) == false)
                    return;

                // Goes on only when resource 28142 contains the entity type name with resource
                // 2978 on both sides of it.
                if (!LookupString(28142).Contains(LookupString(2978) + AsEntity.GetType().Name + LookupString(2978)))
                    return;

                var list = SelectedDC.ToList();

                var sb = new StringBuilder();

                // For values A, B and C this builds "A_B_C_", and the next line drops the last
                // underscore to give "A_B_C".
                list.ForEach(e => sb.AppendFormat("{0}_", e.Value.ToString()));

                sb.Remove(sb.Length - 1, 1);

                var sql = (string)csQuery.GetSQL(true, sb.ToString());

                // An empty SQL string means there is nothing to run.
                if (sql.Length <= 0)
                    return;

                dataOperation.ExcuteProcedureNoResult(sql);
            }
            finally
            {
                // The finally block disposes the table on every return path, including the early
                // ones.
                if (dt != null)
                {
                    dt.Dispose();
                }
            }
        }

        /// <summary>
        /// 清空显示集合
        /// </summary>
        private void ClearShowCollection()
        {
            ShowCollection.Clear();
        }

        /// <summary>
        /// 读取资源字符串
        /// </summary>
        /// <param name="id">字符串编号</param>
        /// <returns>字符串</returns>
        internal static string LookupString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }
    }
}
