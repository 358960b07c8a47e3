/*
 * Loads the contract record documents for the current search and reshapes them for display. The
 * search conditions come from the common conditions, two text boxes and the user's position code.
 * A background task fetches a DataSet and drops its empty tables. For each table it then loads a
 * per-table column dictionary and uses it to set captions, format dates, move flagged columns to
 * the front and strip unwanted columns. Finally it hands the DataSet to ShowRecordDocuments on the
 * UI thread.
 */
using ETRIMP_Common;
using Entities;
using ETRIMP_IntegrationPlatWPF;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        private static string GetString(int id)
        {
            // Every string comparison and key in LoadData goes through this lookup, so each
            // comparison checks against whatever the resource table returns for that id.
            return StringResources.HiddenStrings.Get(id);
        }

        private void LoadData()
        {
            // Conditions are read here, before the task starts, because WPF text boxes may only be
            // touched on their dispatcher thread; the indexer assignments overwrite any same-named
            // common conditions.
            Dictionary<string, string> cndDic = GetCommonSearchCnd();
            cndDic["102579"] = Cnd_HTBM.Text.Trim();
            cndDic["101625"] = Cnd_WSBH.Text.Trim();
            cndDic["POSITION_CODE"] = mCurrentUserInfo.Jsdm;
            // Declared outside the lambda so the final dispatcher call can pass it on; it stays
            // null if the fetch throws.
            DataSet ds = null;

            // Fetching and reshaping run on a thread-pool task, so LoadData returns at once and
            // the UI is updated later.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Shared by ref across every table's dictionary load and never reset, so a message
                // set while loading one table stays set for all later tables.
                string errorMsg = null;
                try
                {
                    ds = _bizLogic.GetContractRecordDocumentExportDs(cndDic);
                    var ls = new List<string>();

                    // Walks backwards so RemoveAt does not shift tables not yet visited; with
                    // tables 0 to 2 where 0 and 2 are empty, removing 2 first leaves 0 at index 0.
                    for (int i = ds.Tables.Count - 1; i >= 0; i--)
                    {
                        if (ds.Tables[i].Rows.Count == 0)
                            ds.Tables.RemoveAt(i);
                    }

                    foreach (DataTable dataTable in ds.Tables)
                    {
                        // Returns column name to attribute dictionary for this table; attribute
                        // 36660 supplies the caption below.
                        var paraDic = _bizLogic.LoadEntitiesDictionary(dataTable.TableName, GetString(36660), ref errorMsg);
                        // One removal list is reused for every table, so it must be emptied per
                        // table.
                        ls.Clear();

                        // Next front ordinal; columns flagged 37264 == 37252 are moved to 0, 1, 2…
                        // in dictionary enumeration order.
                        int count = 0;
                        foreach (var pair in paraDic)
                        {
                            if (dataTable.Columns.Contains(pair.Key))
                            {
                                if (dataTable.Columns[pair.Key].DataType == typeof(DateTime))
                                    FormatDateColumn(dataTable, pair.Key);

                                dataTable.Columns[pair.Key].Caption = pair.Value[GetString(36660)];

                                if (pair.Value[GetString(37264)] == GetString(37252))
                                {
                                    dataTable.Columns[pair.Key].SetOrdinal(count);
                                    count++;
                                }
                            }

                            // Flagged entries are never removal candidates, whether or not the
                            // column exists in this table.
                            if (pair.Value[GetString(37264)] == GetString(37252))
                                continue;

                            // Exemption list chosen by table name; entries named here survive even
                            // though unflagged, and unlisted tables get an empty list, so all
                            // their unflagged dictionary columns are removed.
                            string[] keptKeys;
                            if (dataTable.TableName == GetString(79380))
                            {
                                keptKeys = new string[]
                                {
                                    GetString(82788), GetString(72578), GetString(82802), GetString(82810),
                                    GetString(82818), GetString(82826), GetString(20420)
                                };
                            }
                            else if (dataTable.TableName == GetString(50086))
                            {
                                // For this table the exemptions also depend on the current
                                // selection's string form.
                                if (SelectItem.ToString() == GetString(5310))
                                {
                                    keptKeys = new string[] { GetString(36816), GetString(50182) };
                                }
                                else
                                {
                                    keptKeys = new string[]
                                    {
                                        GetString(83124), GetString(84692), GetString(50116),
                                        GetString(50182), GetString(83182), GetString(83194)
                                    };
                                }
                            }
                            else if (dataTable.TableName == GetString(79390))
                            {
                                keptKeys = new string[]
                                {
                                    GetString(82834), GetString(82848), GetString(72578),
                                    GetString(31600), GetString(82818), GetString(82810)
                                };
                            }
                            else if (dataTable.TableName == GetString(79400))
                            {
                                keptKeys = new string[] { GetString(83612), GetString(83330), GetString(83422) };
                            }
                            else if (dataTable.TableName == GetString(79416))
                            {
                                keptKeys = new string[]
                                {
                                    GetString(83330), GetString(83342), GetString(83352), GetString(83370),
                                    GetString(83380), GetString(83394), GetString(83408), GetString(83422),
                                    GetString(83434), GetString(83454), GetString(83464)
                                };
                            }
                            else if (dataTable.TableName == GetString(79428))
                            {
                                keptKeys = new string[]
                                {
                                    GetString(83472), GetString(83330), GetString(83342), GetString(83422),
                                    GetString(83370), GetString(83394), GetString(83512), GetString(83558),
                                    GetString(83574)
                                };
                            }
                            else if (dataTable.TableName == GetString(79440))
                            {
                                keptKeys = new string[]
                                {
                                    GetString(83472), GetString(83482), GetString(83394), GetString(83496),
                                    GetString(83512), GetString(83524), GetString(83544), GetString(31610)
                                };
                            }
                            else if (dataTable.TableName == GetString(79452))
                            {
                                keptKeys = new string[]
                                {
                                    GetString(83590), GetString(83602), GetString(83422),
                                    GetString(83330), GetString(83394)
                                };
                            }
                            else if (dataTable.TableName == GetString(43018))
                            {
                                keptKeys = new string[]
                                {
                                    GetString(41422), GetString(30912), GetString(83234),
                                    GetString(83250), GetString(33614), GetString(83124)
                                };
                            }
                            else
                            {
                                keptKeys = new string[0];
                            }

                            if (keptKeys.Contains(pair.Key))
                                continue;

                            // Only columns that actually exist are queued for removal.
                            if (dataTable.Columns.Contains(pair.Key))
                                ls.Add(pair.Key);
                        }

                        // Renaming happens after the dictionary loop, so the name comparisons
                        // above still see the original table name.
                        if (dataTable.TableName == GetString(50086))
                        {
                            if (SelectItem.ToString() == GetString(2580))
                            {
                                dataTable.TableName = GetString(270284);
                                // These extra names are removed only if present, since the removal
                                // loop skips missing columns.
                                ls.AddRange(new string[]
                                {
                                    GetString(83142),
                                    GetString(83206),
                                    GetString(83218),
                                    GetString(83164),
                                    GetString(83154)
                                });
                            }
                            else
                            {
                                dataTable.TableName = GetString(270296);
                                // These two columns must exist; otherwise the indexer yields null,
                                // and the exception ends processing of this and all remaining
                                // tables through the catch below.
                                dataTable.Columns[GetString(50126)].Caption = GetString(50134);
                                dataTable.Columns[GetString(50182)].Caption = GetString(83110);
                                ls.AddRange(new string[]
                                {
                                    GetString(50146),
                                    GetString(83134),
                                    GetString(50164),
                                    GetString(31610),
                                    GetString(83124),
                                    GetString(50116)
                                });
                            }
                        }
                        else if (!string.IsNullOrEmpty(errorMsg))
                        {
                            // For other tables a pending load error replaces the table name;
                            // because errorMsg persists, every later table receives the same text.
                            dataTable.TableName = errorMsg;
                        }

                        // Columns the dictionary does not describe at all are also dropped.
                        foreach (DataColumn dataColumn in dataTable.Columns)
                        {
                            if (!paraDic.Keys.Contains(dataColumn.ColumnName))
                            {
                                ls.Add(dataColumn.ColumnName);
                            }
                        }
                        // Removal is deferred until the column enumeration is finished, because
                        // changing a collection during foreach throws; duplicate or absent names
                        // are skipped.
                        foreach (string item in ls)
                        {
                            if (!dataTable.Columns.Contains(item))
                            {
                                continue;
                            }
                            dataTable.Columns.Remove(item);
                        }
                        // Row flags are set on the already reshaped table.
                        SetTableRowFlag(dataTable);
                    }
                }
                catch (Exception ex)
                {
                    // Logs and stops; tables not yet processed remain in ds unchanged.
                    WriteErrorLog(ex, GetString(270308));
                }

                // Always runs, even after an exception, so ShowRecordDocuments may receive null or
                // a partly reshaped DataSet; Invoke blocks the task until the UI thread has
                // handled it.
                Application.Current.Dispatcher.Invoke(new Action(() => ShowRecordDocuments(ds)), new object[0]);
            });
        }
    }
}
