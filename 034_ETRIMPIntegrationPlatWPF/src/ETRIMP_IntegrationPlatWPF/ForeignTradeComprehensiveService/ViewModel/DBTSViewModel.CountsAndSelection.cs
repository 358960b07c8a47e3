/*
 * Keeps four company counters current, copies source rows into a staging table in batches, and
 * tracks checkbox selection state. GetDataSumCount reloads all counters from a query, and
 * GetDataSumCountAdd bumps them for one new record without querying. GetDataFromWtdbAndRdxxToZfdb
 * reads source rows and the rows already stored, and stops if DoesTheFieldExist reports a value
 * clash in any of three fields. Otherwise it builds one insert per source row with sequential wtid
 * values and runs them together. On the UI dispatcher it then refreshes the counts and repeats, or
 * calls NoDataToTransfer.
 */
#region
using Entities.WM.WZFEntities;
using ElraDor.WPFWindow;
using DradaZo;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using Entities.WM;
using DDIT.OnlineDeclare;
using System.Windows;
using Newtonsoft.Json;
using System.Windows.Media.Animation;
#endregion
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 获取三类数据的总数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetDataSumCount()
        {
            DataSet ds = null;
            ds = (DataSet)_bizLogic.ExcuteSql("");
            // The counts come from the first row only, read in column order: total, Ysb, Wsb, then
            // Ktq.
            if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                // A DBNull cell's ToString gives an empty string, so both null and empty cells
                // become 0 instead of reaching VToInt.
                ShowSumCompanyCount = ds.Tables[0].Rows[0][0].ToString() == "" ? 0 : GeneralMethod.VToInt(ds.Tables[0].Rows[0][0].ToString());
                ShowYsbCompanyCount = ds.Tables[0].Rows[0][1].ToString() == "" ? 0 : GeneralMethod.VToInt(ds.Tables[0].Rows[0][1].ToString());
                ShowWsbCompanyCount = ds.Tables[0].Rows[0][2].ToString() == "" ? 0 : GeneralMethod.VToInt(ds.Tables[0].Rows[0][2].ToString());
                ShowKtqCompanyCount = ds.Tables[0].Rows[0][3].ToString() == "" ? 0 : GeneralMethod.VToInt(ds.Tables[0].Rows[0][3].ToString());
            }
            else
            {
                // Resetting here keeps earlier totals from lingering when the query returns
                // nothing.
                ShowSumCompanyCount = 0;
                ShowYsbCompanyCount = 0;
                ShowWsbCompanyCount = 0;
                ShowKtqCompanyCount = 0;
            }
        }

        /// <summary>
        /// 获取三类数据的总数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetDataSumCountAdd(wtdb_info info)
        {
            // Only the total and one of Wsb or Ysb change here, and Ktq is never touched.
            ShowSumCompanyCount += 1;
            // This is an exact string match. Any other text, including an empty ydsj, is counted
            // as Ysb.
            if (info.ydsj == "1900-01-01")
            {
                ShowWsbCompanyCount += 1;
            }
            else
            {
                ShowYsbCompanyCount += 1;
            }
        }

        /// <summary>
        /// 从委托书和入库单取数据到中间库
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetDataFromWtdbAndRdxxToZfdb()
        {
            string sqlWtdbAndRdxx = "";
            Dictionary<string, string> SqlPatameters = null;
            List<string> SqlList = new List<string>();
            DataSet wtdbAndRdxxds = null;
            DataTable dt = null;
            wtdbAndRdxxds = (DataSet)_bizLogic.ExcuteSql(sqlWtdbAndRdxx);
            if (wtdbAndRdxxds != null && wtdbAndRdxxds.Tables[0].Rows != null && wtdbAndRdxxds.Tables[0].Rows.Count > 0)
            {
                string wtid = "";
                // These are the rows already in the target table. They supply the highest wtid and
                // the values checked for conflicts.
                dt = ((DataSet)_bizLogic.ExcuteSql("")).Tables[0];
                try
                {
                    // Max compares the raw objects. On an empty table it yields null, so numbering
                    // starts from an empty wtid.
                    object wtidObj = dt.AsEnumerable().Max(row => row["wtid"]);
                    if (wtidObj != null && wtidObj.ToString() != "")
                    {
                        wtid = wtidObj.ToString();
                    }
                    else
                    {
                        wtid = "";
                    }
                    // A conflict returns straight out of the method. The finally block still
                    // disposes dt, but neither dispatcher call below runs, so the counts are not
                    // refreshed and NoDataToTransfer is not shown.
                    if (!DoesTheFieldExist(Parameter.WTDB_Ycgs, wtdbAndRdxxds.Tables[0], dt) ||
                        !DoesTheFieldExist(Parameter.WTDB_Jkgs, wtdbAndRdxxds.Tables[0], dt) ||
                        !DoesTheFieldExist(Parameter.WTDB_Jyqx, wtdbAndRdxxds.Tables[0], dt))
                    {
                        return;
                    }
                    foreach (DataRow dr in wtdbAndRdxxds.Tables[0].Rows)
                    {
                        // Each row takes the id after the previous one, so ids follow the source
                        // row order, starting after the largest existing wtid.
                        wtid = wtid.NextId();
                        SqlPatameters = new Dictionary<string, string>();
                        // A non-blank GoodsModel replaces the product-name column, but it is still
                        // stored under the WTDB_Spmc key.
                        if ((dr["GoodsModel"] == null) || string.IsNullOrWhiteSpace(dr["GoodsModel"].ToString()))
                        {
                            SqlPatameters.Add(Parameter.WTDB_Spmc, dr[Parameter.WTDB_Spmc].ToString());
                        }
                        else
                        {
                            SqlPatameters.Add(Parameter.WTDB_Spmc, dr["GoodsModel"].ToString());
                        }
                        SqlPatameters.Add(Parameter.WTDB_Ycgs, dr[Parameter.WTDB_Ycgs].ToString());
                        SqlPatameters.Add(Parameter.WTDB_Jkgs, dr[Parameter.WTDB_Jkgs].ToString());
                        SqlPatameters.Add("CompanyCode", dr["CompanyCode"].ToString());
                        SqlPatameters.Add(Parameter.WTDB_Jyqx, dr[Parameter.WTDB_Jyqx].ToString());
                        SqlPatameters.Add("CustomsDistrictCode", dr["CustomsDistrictCode"].ToString());
                        SqlPatameters.Add("ydsj", dr["ydsj"].ToString());
                        //ETID主键
                        SqlPatameters.Add("ETID", GenerateKeyID.GetKeyID.ToString("N"));
                        SqlPatameters.Add("DeclareState", "0");
                        SqlPatameters.Add("wtid", wtid);
                        // Only SQL text is gathered here. Nothing is written until all rows have
                        // been turned into statements.
                        SqlList.Add(_bizLogic.InsertSql(Parameter.ZFDBTS_Table, SqlPatameters));
                    }
                }
                finally
                {
                    if (dt != null) { dt.Dispose(); }
                }
            }
            if (SqlList.Count > 0)
            {
                // All inserts go through one call, and i is the count it returns.
                int i = _bizLogic.ExcuteSql(SqlList);
                if (i > 0)
                {
                    Action FinishUpdateAction = () =>
                    {
                        GetDataSumCount();
                        // A result of exactly 50 is treated as a full batch, so the method runs
                        // again for more rows. For example, 50 leads to another pass, while 37
                        // stops after the counts are refreshed.
                        if (i == 50)
                        {
                            GetDataFromWtdbAndRdxxToZfdb();
                        }
                    };
                    // BeginInvoke queues the work on the UI thread, so the counter properties and
                    // any repeated pass run there.
                    Application.Current.Dispatcher.BeginInvoke(FinishUpdateAction);
                    return;
                }
            }
            // This point is reached when the source query returned no rows or the batch affected
            // nothing.
            Action NoDataAction = NoDataToTransfer;
            Application.Current.Dispatcher.BeginInvoke(NoDataAction);
        }

        /// <summary>
        /// 判断该字段的值是否与中间库已有数据冲突，无冲突返回true
        /// </summary>
        /// <param name="item">字段名</param>
        /// <param name="wtdbInfomation">委托书数据</param>
        /// <param name="casetolistDataTable">中间库数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DoesTheFieldExist(string item, DataTable wtdbInfomation, DataTable casetolistDataTable)
        {
            #region 字段有效性验证
            {
                // The stored values are not de-duplicated, so a value repeated inside the target
                // table alone is also reported.
                List<string> Information = casetolistDataTable.AsEnumerable().Where(y => y[item] != null && !(y[item] is DBNull)).Select(y => y[item].ToString()).ToList();

                // The source values are grouped first, so repeats within the source alone cause no
                // conflict. For example, source {A,B} with stored {B,C} merges to A,B,B,C and
                // reports B.
                List<string> strArray = wtdbInfomation.AsEnumerable().Where(row => row[item] != null && !(row[item] is DBNull)).GroupBy(row => row[item].ToString()).Select(g => g.Key).ToList();
                strArray.AddRange(Information);

                List<string> stringList = strArray.GroupBy(str => str).Where(c => c.Count() > 1).Select(grpkey => grpkey.Key).Where(tt => tt != null).ToList();

                if (stringList.Count() > 0)
                {
                    StringBuilder stringBuilder = new StringBuilder();

                    // The field's display name comes from _entityColumns using the field name as key,
                    // so every field checked here needs an entry there.
                    stringBuilder.Append("字段冲突！" + _entityColumns[item][Parameter.COMPANY_ConstName]);
                    // The clashing values are appended right after the field's display name with
                    // no separator.
                    foreach (string str in stringList)
                    {
                        stringBuilder.Append(str);
                    }
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, stringBuilder.ToString(), ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

            }
            #endregion
            return true;
        }
         
        /// <summary>
        /// 清空选择
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A fresh dictionary replaces the old one rather than clearing it in place.
            SelectedDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// 判断是否选中全选框
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void JudgeIsAllSelected()
        {
            // When the collection is empty neither branch matches, so IsAllSelected keeps its
            // previous value.
            if (DeclarationsCollection.Count > 0 && DeclarationsCollection.Count(k => k.IsChecked == false) == 0)
            {
                IsAllSelected = true;
            }
            else if (DeclarationsCollection.Count(k => k.IsChecked == false) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 确定商品全选是否开启
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IfAllSelectMethod(bool bl)
        {

            // The selection is computed on the calling thread. Only the property assignments are
            // marshalled to the UI thread, and Invoke waits for them.
            var selectedCollection = SelectAllByCondition(InputCollection());
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                SelectedDC = selectedCollection;
                // IsAllSelected takes the caller's flag whatever SelectAllByCondition returned.
                IsAllSelected = bl;
            }));

        }
    }
}
