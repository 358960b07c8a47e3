/*
 * Tracks which left-hand rows the user has checked, keyed by bill number and company number, and
 * keeps the select-all flag in step with them. It also checks whether the chosen rows already
 * exist in the database, and drives printing and deletion of the selected declarations.
 * SelectedDCLeftShow holds the checked rows and supplies the bill numbers that deletion uses. The
 * _sqlStatements list is shared across calls, so each delete path clears it before building a
 * batch for _dataBizLogic.
 */
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Threading;
    using DetailEntities;
    using Entities;
    using ETRIMP_Common;
    using ETRIMP_BusinessLogic;
    using ElraDor.Helper;
    using TorvoNix;
    using ElraDor.WPFWindow;
    using static ETRIMP_Common.CommonEnum;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;
    using System.Xml.Serialization;
    using Microsoft.Reporting.WinForms;

    public partial class DetailCollectingViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 单元格绑定数据
        /// </summary>
        public void SelectedDCLeftShowCollection()
        {
            bool flag = false;
            try
            {
                if (this.ColumnsDecalre.Count > 0)
                {
                    foreach (ColumnTemp ct in ColumnsDecalre)
                    {
                        // The key joins the two identifiers with "&". For example, BillNoStr "A1"
                        // and ByCompanyNo "C2" give "A1&C2".
                        string key = ct.BillNoStr + "&" + ct.ByCompanyNo;
                        flag = SelectedDCLeftShow.Keys.Contains(key);
                        // If the key is already stored, the entry is replaced with the current row
                        // while it stays checked and has an identifier. Otherwise the entry is
                        // removed, so unchecking a row drops it.
                        if (flag)
                        {
                            if (ct.IsChecked && (ct.BillNoStr != "" || ct.ByCompanyNo != ""))
                            {
                                SelectedDCLeftShow[key] = ct;
                            }
                            else
                            {
                                SelectedDCLeftShow.Remove(key);
                            }
                        }
                        else if (ct.IsChecked && (ct.BillNoStr != "" || ct.ByCompanyNo != ""))
                        {
                            // A new key is added only for a checked row with at least one
                            // non-empty identifier. A row with both fields empty, whose key would
                            // be "&", is never stored.
                            SelectedDCLeftShow.Add(key, ct);
                        }
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// 左边时间分割
        /// </summary>
        /// <param name="ll">时间集合</param>
        /// <returns></returns>
        private bool CheckLeftCloum(List<ColumnTemp> ll)
        {
            bool flag = false;
            StringBuilder sb;
            string tableName;
            // In EMS mode, one count query with an IN list covers every row. For dates d1 and d2,
            // the builder holds ",'d1','d2'", and Remove(0,1) strips the leading comma.
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.Ems)
            {
                sb = new StringBuilder();
                foreach (ColumnTemp item in ll)
                {
                    sb.Append(string.Format(",'{0}'", EscapeSqlValue(item.ColumnDate)));
                }
                // The length check skips the query for an empty list, so the method returns false.
                if (sb.Length > 0 && _dataBizLogic.Get_tab_count(Lookups.TableName.TabHGTEEMS, string.Format("idd in ({0})", sb.Remove(0, 1).ToString())) > 0)
                {
                    flag = true;
                }
            }
            else
            {
                // The table is chosen from the runtime type name of AsEntity. If neither name
                // matches, tableName stays empty and is still passed to Get_tab_count.
                tableName = string.Empty;
                if (AsEntity != null && AsEntity.GetType().Name == Lookups.TableViewModel.TabHGTEI)
                {
                    tableName = Lookups.TableName.TabHGTEI;
                }
                else if (AsEntity != null && AsEntity.GetType().Name == Lookups.TableViewModel.TabHGTCS)
                {
                    tableName = Lookups.TableName.TabHGTCS;
                }

                // Each row is queried by bill number and ie_flag, and the loop stops at the first
                // row that has a match.
                foreach (ColumnTemp item in ll)
                {
                    if (_dataBizLogic.Get_tab_count(tableName, string.Format("billno='{0}' and ie_flag='{1}'", EscapeSqlValue(item.ColumnDate), EscapeSqlValue(item.ColumnInt))) > 0)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// SQL 字符串值中的单引号转义
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            // Doubling each single quote lets the value sit inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 判断是否全部选中
        /// </summary>
        private void SelectAll()
        {
            // The flag becomes true only when the collection is non-empty and every row is
            // checked. For an empty collection, neither branch runs and the flag keeps its value.
            if (this.ColumnsDecalre.Count(e => !e.IsChecked) == 0 && this.ColumnsDecalre.Count > 0)
            {
                this.IsAllSelectedLeftShow = true;
                return;
            }
            if (this.ColumnsDecalre.Count(e => !e.IsChecked) > 0)
            {
                this.IsAllSelectedLeftShow = false;
            }
        }

        /// <summary>
        /// 打印报关单
        /// </summary>
        private void IsPrintReport()
        {
            bool? flag = null;
            // This call runs first so that the emptiness check below sees SelectedDC as it stands
            // after the call.
            SelectedCustomsCollection();
            if (this.SelectedDC == null || this.SelectedDC.Count() == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请先选择要打印的报关单"
                    , ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示框, ETRIMP_MessageBoxIcon.Information,
                    ETRIMP_MessageBoxButtons.OK);
                return;
            }
            string meesage = "打印";
            // With three declarations selected, the prompt reads 打印3份报关单 followed by tduYZQcmIU.
            meesage = meesage + this.SelectedDC.Count() + "份报关单" + tduYZQcmIU;

            //检查首单是否加工贸易
            if (!CheckProcessingTrade(SelectedDC.Values.First()))
            {
                return;
            }

            flag = ETRIMP_MessageBoxWPF.Show(null, meesage, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示框, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OKCancel);
            // The result is nullable, and only an explicit true goes on to print.
            if (flag == true)
            {
                this.WaitImg = true;
                // WaitImg is set before PrintCustDoc runs synchronously on the current thread's
                // dispatcher.
                Dispatcher.CurrentDispatcher.Invoke(new Action(PrintCustDoc));
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteCheckDC()
        {
            try
            {
                // The shared list is cleared first. Invoke is synchronous, so the list is read
                // only after CollectDeleteScripts has returned on the UI dispatcher.
                _sqlStatements.Clear();
                Application.Current.Dispatcher.Invoke(new Action(CollectDeleteScripts));

                if (_sqlStatements != null && _sqlStatements.Count != 0)
                {
                    _dataBizLogic.DeleteDataListEntityName(_sqlStatements);
                }
            }
            catch (Exception ex)
            {
                // The error is logged, then wrapped and rethrown, so callers must handle the
                // exception.
                LogHelper.WriteErrorLog(ex, "DetailCollectingViewModel");
                throw new Exception("执行打印报关单任务异常", ex);
            }
        }

        /// <summary>
        /// 删除左边选择的数据
        /// </summary>
        private void DeleteCheckDCLeftShow()
        {
            try
            {
                _sqlStatements.Clear();
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, ColumnTemp> item in SelectedDCLeftShow)
                {
                    sb.Append(",'" + EscapeSqlValue(item.Value.BillNoStr) + "'");
                }

                // Trimming the commas turns ",'X','Y'" into "'X','Y'". An empty selection yields
                // an empty string, but all three scripts are still built from it.
                string eastbillStrs = sb.ToString().Trim(new char[] { ',' });
                // The three delete scripts share the same bill-number list and are sent together
                // as one batch.
                _sqlStatements.Add(_dataBizLogic.GetSqlScriptForDelete(eastbillStrs));
                _sqlStatements.Add(_dataBizLogic.GetSqlScriptForDeleteApply(eastbillStrs));
                _sqlStatements.Add(_dataBizLogic.GetSqlScriptForDelete4Invent(eastbillStrs));

                if (_sqlStatements != null && _sqlStatements.Count != 0)
                {
                    _dataBizLogic.DeleteDataListEntityName(_sqlStatements);
                }
            }
            catch (Exception ex)
            {
                // As in DeleteCheckDC, the failure is logged and rethrown wrapped in a new
                // exception.
                LogHelper.WriteErrorLog(ex, "DetailCollectingViewModel");
                throw new Exception("执行打印报关单任务异常", ex);
            }
        }

        #endregion

    }
}
