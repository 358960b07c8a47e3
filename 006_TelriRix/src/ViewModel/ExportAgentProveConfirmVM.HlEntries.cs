/*
 * Fills exchange-rate values for the HL entries, saves them as a batch of SQL statements, and
 * checks the declarations' commodity codes in chunks before moving on to the type check.
 * ProcessHlEntries works out a lookup key for each entry, loads that key's table only when the key
 * changes, and applies a rate when a matching column is found. InsertHLData turns each entry into
 * one query and runs them together. CheckCmcodeFirst drives the SelectedIndex and SelectItemState
 * steps, then either advances to CheckCmcodeType or opens the result flyout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using MiroMex;
using TelriRix.Model;

using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM:ObservableObject
    {
        #region Dll判断是否联网
        /// <summary>
        /// 是否联网
        /// </summary>
        /// <returns></returns>
        private static bool IsInternetConnected()
        {
            return InternetGetConnectedState(0, 0);
        }
        #endregion

        #region 方法

        /// <summary>
        /// Does nothing without a connection. Any exception, such as an EYMYPYFWUJ shorter than six
        /// characters or one with a non-numeric year, is logged and ends processing for all
        /// remaining entries.
        /// </summary>
        private void ProcessHlEntries()
        {
            try
            {
                // Holds the key of the last loaded table, so consecutive entries that build the
                // same key skip a reload.
                string lastBicode = "";
                // 联网获取数据
                if (!IsInternetConnected()) return;

                // One holder is reused for every entry; its Model is swapped each pass, and the
                // load and apply helpers read it through that shared reference.
                EntityHolder entityHolder = new EntityHolder();
                foreach (HLModelEntity hlModel in hlComboBoxItems)
                {
                    entityHolder.Model = hlModel;

                    BicodeHolder bicodeHolder = new BicodeHolder();
                    bicodeHolder.Bicode = "";
                    if ((string)GetResourceString(16004) == filterPeriod)
                    {
                        bicodeHolder.Bicode = (string)platformProcessing.GetExchangeInfo(hlModel.EYMYPYFWUJ);
                    }
                    else
                    {
                        bicodeHolder.Bicode = string.Format((string)GetResourceString(16012),
                            hlModel.EYMYPYFWUJ.Substring(0, 4), hlModel.EYMYPYFWUJ.Substring(4, 2), filterPeriod);
                    }

                    // When the filter differs from resource 15910, entries before 2016 get their
                    // key rebuilt with resource 15910 in the period slot. For example, an
                    // EYMYPYFWUJ starting "201503" gives year 2015, so the filter period is not
                    // used.
                    if ((string)GetResourceString(15910) != filterPeriod)
                    {
                        int year = Convert.ToInt32(hlModel.EYMYPYFWUJ.Substring(0, 4));
                        if (year < 2016)
                        {
                            bicodeHolder.Bicode = string.Format((string)GetResourceString(16012),
                                hlModel.EYMYPYFWUJ.Substring(0, 4), hlModel.EYMYPYFWUJ.Substring(4, 2),
                                (string)GetResourceString(15910));
                        }
                    }

                    if (lastBicode != bicodeHolder.Bicode)
                    {
                        BicodeLoadScope loadScope = new BicodeLoadScope();
                        loadScope.BicodeHolder = bicodeHolder;
                        loadScope.ModelHolder = entityHolder;
                        loadScope.ViewModel = this;
                        loadScope.RateHelper = new ExchangeRateHelperLogic();
                        // The wait blocks until the load has finished, so declarationTable is only
                        // inspected after it completes.
                        Task.Factory.StartNew(new Action(loadScope.LoadBicodeTable)).Wait();
                        lastBicode = bicodeHolder.Bicode;
                    }

                    if (declarationTable == null) continue;
                    if (declarationTable.Rows.Count == 0) continue;

                    DeclarationLoopState loopState = new DeclarationLoopState();
                    loopState.BicodeHolder = bicodeHolder;
                    loopState.ModelHolder = entityHolder;
                    loopState.ViewModel = this;
                    // Column 0 is skipped. Each name is mapped through four resource pairs before
                    // comparing, and the loop stops at the first column that matches EKXWASDPNQ.
                    for (loopState.ColumnIndex = 1; loopState.ColumnIndex < declarationTable.Columns.Count; loopState.ColumnIndex++)
                    {
                        string columnName = declarationTable.Columns[loopState.ColumnIndex].ColumnName;
                        if (columnName == (string)GetResourceString(16038))
                            columnName = (string)GetResourceString(16046);
                        if (columnName == (string)GetResourceString(16056))
                            columnName = (string)GetResourceString(16064);
                        if (columnName == (string)GetResourceString(16072))
                            columnName = (string)GetResourceString(16080);
                        if (columnName == (string)GetResourceString(16092))
                            columnName = (string)GetResourceString(16100);

                        if (columnName == hlModel.EKXWASDPNQ)
                        {
                            if (hlModel.FHOBBDBWAVE == 0)
                            {
                                // Runs on the UI dispatcher, and only while the entry's value is
                                // still 0, so a value that is already set is kept.
                                Application.Current.Dispatcher.Invoke(new Action(loopState.ApplyRate));
                            }
                            break;
                        }
                    }

                    // Fallback for entries of one resource-defined kind that are still 0 after the
                    // column search: the value is parsed as a decimal from resource 16124.
                    if (hlModel.EKXWASDPNQ == (string)GetResourceString(16114) && hlModel.FHOBBDBWAVE == 0)
                    {
                        hlModel.FHOBBDBWAVE = Convert.ToDecimal((string)GetResourceString(16124));
                    }
                }
            }
            catch (Exception ex)
            {
                ex.WriteToErrorLog((string)GetResourceString(16134));
            }
        }

        /// <summary>
        /// Returns 0 on success or when there are no entries (nothing is executed), and returns -1
        /// if the batch fails or any exception occurs.
        /// </summary>
        public int InsertHLData()
        {
            try
            {
                List<string> sqlHl = new List<string>();
                
                foreach (HLModelEntity hlModel in this.hlComboBoxItems)
                {
                    sqlHl.Add(this.customerDeclarationQuery.CUSTOMSDECALRATIONHL_Query(hlModel.TIZASDSGSYDISDU, hlModel.EKXWASDPNQ,
                                                                    hlModel.EYMYPYFWUJ, hlModel.FHOBBDBWAVE));
                }

                if (sqlHl.Count > 0 )
                {
                    if (!this.customerDeclarationQuery.UserDefineExecute(sqlHl))
                    {
                        return -1;
                    }
                }

                return 0;
            }
            catch (Exception)
            {
                return -1;

            }
        }

        /// <summary>
        /// Step 1 of the check. Commodity codes are gathered into quoted, comma-separated chunks,
        /// and each chunk is checked over the full date range.
        /// </summary>
        public void CheckCmcodeFirst()
        {
            Action actSuce=null;

            #region 1.进行检查商品编码
            this.SelectedIndex = 1;
            SelectItemState = ItemState.Loading;
            deal_hl(this._customsDeclarationCopy);
            this.IsHaveHlCheck = false;
            #endregion

            #region 导入检查商品编码
            var idss = new List<string>();
            var sb = new StringBuilder();
            var cmDatetime = new List<DateTime>();
            var l = 0;
            foreach (var declarationCopy in this._customsDeclarationCopy)
            {
                // A null code becomes empty, and single quotes are doubled so each code is a valid
                // SQL literal. For example, O'K is written as 'O''K',
                sb.Append(string.Concat("'", (declarationCopy.cmcode ?? string.Empty).Replace("'", "''"), "',"));
                l++;
                cmDatetime.Add(declarationCopy.lj_date);
                // Starts a new chunk every 5000 codes. For example, 12000 declarations give chunks
                // of 5000, 5000 and 2000, the last one added below.
                if (l % 5000 != 0) continue;
                idss.Add(sb.ToString());
                sb.Clear();
            }
            if (sb.Length > 0)
            {
                idss.Add(sb.ToString());
                sb.Clear();
            }
            #endregion

            #region 2.进行检查商品编码的状态项
            foreach (var kjdlInfo in idss)
            {
                // The trailing comma is removed. Max and Min cover every declaration, not just
                // this chunk. With no declarations idss is empty, so Max and Min are never called
                // on an empty list.
                CheckCmcode(kjdlInfo.Remove(kjdlInfo.Length - 1, 1).ToString(), cmDatetime.Max().ToString("yyyy-MM-dd"), cmDatetime.Min().ToString("yyyy-MM-dd"));
            }

            // A total of zero across the three result collections means step 1 passed, so the
            // process goes straight to step 2.
            if (CollectionsKzm_Cmcode.Count + collectionsSubCmcode.Count + cmdyCmcodeItems.Count == 0)
            {
                SelectItemState = ItemState.Successful;
                SelectedIndex = 2;
                SelectItemState = ItemState.Loading;
                CheckCmcodeType();
                return;
            }
            #endregion

            #region 3.显示检查结果
            // Otherwise the process stops here: the flyout is opened, and SelectTabColumn runs on
            // the UI thread to show the results.
            SelectItemState = ItemState.Clear;
            this.IsOpen_FlyCommodityCode = true;

            actSuce = SelectTabColumn;
            Application.Current.Dispatcher.Invoke(actSuce);
            #endregion
        }

        #endregion
    }
}
