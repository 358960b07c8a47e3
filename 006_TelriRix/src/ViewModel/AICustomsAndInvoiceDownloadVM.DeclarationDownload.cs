/*
 * Runs the declaration download for the AI customs and invoice screen and reports how it went.
 * DownloadCustomsAndInvoiceData first queries declarations for the Lj_Date_Start to Lj_Date_End
 * range and parses them into record dictionaries. It then finds repeated declaration/item pairs,
 * reads the matching rows, inserts every parsed record and flags the inserted ones. Along the way
 * it sets matchedCount and downloadCount and appends any failure text to downloadLog.
 * OnBgdDownloadCompleted reads downloadLog and both counters to choose the error or success view
 * and its message, so it relies on those fields having been set before it runs.
 * NormalizeDownloadTable turns a queried DataTable into GUID-keyed row dictionaries through the
 * column mappings and passes them to NormalizeDeclarationRows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Data;
using System.Collections;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using Entities.CustomsDeclaration;

using MiroMex;
using ETRIMP_BusinessLogic;
using Entities;

namespace TelriRix.ViewModel
{
    public partial class AICustomsAndInvoiceDownloadVM : ObservableObject
    {
        /// <summary>
        /// 报关单下载结果显示控制
        /// </summary>
        /// <param name="sender">默认参数</param>
        /// <param name="e">默认参数</param>
        private void OnBgdDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any text in downloadLog, whether a query error, an empty-result notice or an
            // exception message, switches the result view to the error state and shows the log
            // itself as the detail text.
            if (downloadLog.Length > 0)
            {
                SelectItemState = ItemState.Error;
                SelectedIndex = 1;
                ResultPic = Visibility.Collapsed;
                DownResult = Resources2.CryptoHelper.DecryptPayloadText(32258);
                DownInfo = downloadLog.ToString();
            }
            else
            {
                // An empty log counts as success; the detail message then depends on whether this
                // was a normal download.
                SelectItemState = ItemState.Complete;
                SelectedIndex = 1;
                ResultPic = Visibility.Visible;
                DownResult = Resources2.CryptoHelper.DecryptPayloadText(32270);
                if (IsNormalDownload)
                {
                    // When CheckBgd equals the resource text 32116, a fixed message is shown with
                    // no counts; otherwise the two counts are formatted into the message.
                    if (CheckBgd == Resources2.CryptoHelper.DecryptPayloadText(32116))
                    {
                        DownInfo = Resources2.CryptoHelper.DecryptPayloadText(32282);
                    }
                    else
                    {
                        // The first argument is matchedCount minus downloadCount and the second is
                        // downloadCount; for example, 10 matched and 3 downloaded gives 7 and 3.
                        DownInfo = string.Format(Resources2.CryptoHelper.DecryptPayloadText(32296), matchedCount - downloadCount, downloadCount);
                    }
                }
                else
                {
                    // The other mode reports the raw counts instead; for example, 10 matched and 3
                    // downloaded gives 10 and 3.
                    DownInfo = string.Format(Resources2.CryptoHelper.DecryptPayloadText(32348), matchedCount, downloadCount);
                }
            }
            // Both branches end by opening the first result flyout and closing the second.
            IsFlyDownloadResult1 = true;
            IsFlyDownloadResult2 = false;
        }

        /// <summary>
        /// 报关单下载(从符合条件的语句更新字段数据插入报关单中间表中)
        /// </summary>
        private void DownloadCustomsAndInvoiceData()
        {
            // Any exception below is logged and turned into a downloadLog entry, so the completion
            // handler shows the error view rather than the exception reaching the caller.
            try
            {
                #region 获取需下载DDHG的报关单

                Dictionary<string, object> dicbgddata = new Dictionary<string, object>();
                dicbgddata = customerDeclarationQuery.QueryWebBgdDataInfo(Lj_Date_Start, Lj_Date_End);

                // The query result signals failure by carrying the key from resource 11506; its
                // value goes into downloadLog and nothing is inserted.
                if (dicbgddata.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(11506)))
                {
                    downloadLog.Append(dicbgddata[Resources2.CryptoHelper.DecryptPayloadText(11506)].ToString());
                    return;
                }
                else
                {
                    // On success the declarations are read from the key from resource 11524 as a
                    // List<CustomsDeclarationForExport>; a different stored type makes the cast
                    // throw, and the catch turns that into a logged failure.
                    List<CustomsDeclarationForExport> llstcd_in = (List<CustomsDeclarationForExport>)dicbgddata[Resources2.CryptoHelper.DecryptPayloadText(11524)];
                    Dictionary<string, Dictionary<string, object>> dicddhgdatas = new Dictionary<string, Dictionary<string, object>>();
                    //解析xml，获取所有的报关单信息
                    wbsj_readxml(llstcd_in,dicddhgdatas);

                    // matchedCount starts as the number of declarations the query returned and is
                    // reduced below for repeated item numbers.
                    matchedCount = llstcd_in.Count();

                    #endregion

                    #region 下载报关单数据

                    // With no parsed records there is nothing to insert, so only a notice is
                    // appended to downloadLog, which makes the completion handler show the error
                    // view.
                    if (dicddhgdatas != null && dicddhgdatas.Count() > 0)
                    {
                        List<string> llstbgd = new List<string>(dicddhgdatas.Keys);

                        //构建要删除数据库对应报关单的拼接条件
                        //提取报关单号和商品序号
                        IEnumerable<Dictionary<string, object>> dics = dicddhgdatas.Values.AsEnumerable<Dictionary<string, object>>();

                        // Each parsed record is grouped by its declaration number and item number
                        // (keys from resources 11506 and 12154), so sqty counts how many records
                        // share one pair; ToString throws if a record lacks either key.
                        var ienumbgds = dics.GroupBy(p => new { bgd_no = p[Resources2.CryptoHelper.DecryptPayloadText(11506)].ToString(), spxh = p[Resources2.CryptoHelper.DecryptPayloadText(12154)].ToString() });

                        var anyexpgroup = ienumbgds.Select(group => new { bgd_no = group.Key.bgd_no,
                            spxh = group.Key.spxh, sqty = group.Count() });

                        //删除一个报关单中存在多个相同序号商品的数据
                        List<string> llstsplxbgddelete = new List<string>();
                        string deletesqlmidModifyConditionTempForSp = string.Empty;
                        // The five-slot array is reused on every pass: slot 0 carries the
                        // condition built so far, so each Concat appends prefix, declaration
                        // number, item number and suffix to the running string.
                        string[] strsForSps = new string[5];
                        foreach (var item in anyexpgroup)
                        {
                            strsForSps[0] = deletesqlmidModifyConditionTempForSp;
                            strsForSps[1] = Resources2.CryptoHelper.DecryptPayloadText(19204);
                            strsForSps[2] = item.bgd_no;
                            strsForSps[3] = item.spxh;
                            strsForSps[4] = Resources2.CryptoHelper.DecryptPayloadText(29470);

                            deletesqlmidModifyConditionTempForSp = string.Concat(strsForSps);

                            // A pair seen more than once is recorded a single time as declaration
                            // number followed by item number, whatever its sqty.
                            if (item.sqty > 1)
                            {
                                llstsplxbgddelete.Add(string.Concat(item.bgd_no, item.spxh));
                            }
                        }

                        // downloadCount is reset here and later set from the rows read back;
                        // matchedCount then drops by one per repeated pair, for example 10
                        // declarations with two repeated pairs leave 8.
                        downloadCount = 0;

                        //减去至少要执行一次的删除报关单条数
                        matchedCount = matchedCount - llstsplxbgddelete.Count();

                        if (deletesqlmidModifyConditionTempForSp != "")
                        {
                            // Drops the final character of the built condition; an empty string is
                            // skipped because Substring with a length of -1 would throw.
                            deletesqlmidModifyConditionTempForSp = deletesqlmidModifyConditionTempForSp.Substring(0, deletesqlmidModifyConditionTempForSp.Length - 1);
                        }

                        //报关单数量与循环到的数量不一致时，删除一个报关单中存在多个相同序号商品的数据
                        if (anyexpgroup.Count() != dicddhgdatas.Count())
                        {
                            // Repeated pairs are removed from llstbgd only when the group count
                            // differs from the record count, which happens exactly when at least
                            // one pair repeats.
                            llstsplxbgddelete.ForEach(item =>
                            {
                                llstbgd.Remove(item);
                            });
                        }

                        // GetBgdInfo runs with the condition built from every pair, and the
                        // returned DataSet is disposed when the using block ends.
                        using (DataSet dscd_in = (DataSet)GetBgdInfo(customerDeclarationQuery, deletesqlmidModifyConditionTempForSp))
                        {
                            if (dscd_in != null && dscd_in.Tables.Count != 0 && dscd_in.Tables[0].Rows.Count != 0)
                            {
                                string deletesqlmidModifyCondition = string.Empty;
                                List<string> llstconds = new List<string>();
                                foreach (DataRow bgdRow in dscd_in.Tables[0].Rows)
                                {
                                    // The item number is left-padded to two digits before it is
                                    // joined to the declaration number, so '5' becomes '05'.
                                    llstconds.Add(bgdRow[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString() + bgdRow[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString().PadLeft(2, '0'));

                                    deletesqlmidModifyCondition += string.Concat(Resources2.CryptoHelper.DecryptPayloadText(19204), bgdRow[Resources2.CryptoHelper.DecryptPayloadText(2542)], bgdRow[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString().PadLeft(2, '0'), Resources2.CryptoHelper.DecryptPayloadText(29470));
                                }

                                if (deletesqlmidModifyCondition != "")
                                {
                                    deletesqlmidModifyCondition = deletesqlmidModifyCondition.Substring(0, deletesqlmidModifyCondition.Length - 1);
                                }

                                // downloadCount becomes the number of rows GetBgdInfo found, which
                                // the completion handler subtracts from matchedCount.
                                downloadCount = downloadCount + dscd_in.Tables[0].Rows.Count;

                                llstconds.ForEach(item =>
                                {
                                    llstbgd.Add(item);
                                });
                            }
                        }

                        // All parsed records are inserted, not only the rows found above; the
                        // flags are updated only when the insert reports at least one affected
                        // row.
                        if (new DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess().InsertCKTSAI(dicddhgdatas) > 0)
                        {
                            customerDeclarationQuery.UpdateBgdFlag(dicddhgdatas);
                        }
                    }
                    else
                    {
                        downloadLog.Append(Resources2.CryptoHelper.DecryptPayloadText(32410));
                    }

                    #endregion
                }
            }
            catch(Exception e)
            {
                LogException(e, Resources2.CryptoHelper.DecryptPayloadText(32430));
                downloadLog.Append(Resources2.CryptoHelper.DecryptPayloadText(32442));
            }
        }

        /// <summary>
        /// 从DataTable构建格式化的Dictionary数据
        /// </summary>
        /// <param name="dtbgds">查询整理后的报关单DataTable数据</param>
        /// <param name="dddmdatas">排重后的报关单格式化数据</param>
        private bool NormalizeDownloadTable(DataTable dtbgds, Dictionary<string, Dictionary<string, object>> dddmdatas)
        {
            BatchModifying bmbj = new BatchModifying();

            // Values in these six mapped columns are upper-cased as well as trimmed when copied
            // into the row dictionaries.
            string[] cols = new string[] { Resources2.CryptoHelper.DecryptPayloadText(12154), Resources2.CryptoHelper.DecryptPayloadText(11574), Resources2.CryptoHelper.DecryptPayloadText(12200), Resources2.CryptoHelper.DecryptPayloadText(11654), Resources2.CryptoHelper.DecryptPayloadText(11682), Resources2.CryptoHelper.DecryptPayloadText(2896) };

            //移除所有都为空的列
            CommonFunctions.RemoveEmpty(dtbgds);
            // columnMappings is reloaded on every call; the row loop below keeps only the columns
            // whose current name is a key of it.
            columnMappings = new BatchModifying().LoadDataBgdColumns();

            #region 保存到Dictionary

            foreach (Dictionary<string, string> dicvdt in columnMappings.Values)
            {
                string column_dbname = Resources2.CryptoHelper.DecryptPayloadText(26724);
                // A mapping whose field 2666, formatted through resource 26792, appears in the
                // fixed text from resource 26724 has its source column (field 2640) dropped from
                // the table.
                if (column_dbname.Contains(string.Format(Resources2.CryptoHelper.DecryptPayloadText(26792), dicvdt[Resources2.CryptoHelper.DecryptPayloadText(2666)])))
                {
                    if (dtbgds.Columns.Contains(dicvdt[Resources2.CryptoHelper.DecryptPayloadText(2640)]))
                    {
                        dtbgds.Columns.Remove(dicvdt[Resources2.CryptoHelper.DecryptPayloadText(2640)]);
                    }
                }
                else
                {
                    string vaildstatement = dicvdt[Resources2.CryptoHelper.DecryptPayloadText(2868)];
                    // Otherwise the source column is renamed to the field 2666 name; because the
                    // last test already requires the column to exist, the rename happens for every
                    // present column whatever the validity field 2868 holds.
                    if (vaildstatement.ToUpper().Equals(Resources2.CryptoHelper.DecryptPayloadText(26806)) || CommonFunctions.ToDecimal(vaildstatement) == 0 || dtbgds.Columns.Contains(dicvdt[Resources2.CryptoHelper.DecryptPayloadText(2640)]))
                    {
                        if (dtbgds.Columns.Contains(dicvdt[Resources2.CryptoHelper.DecryptPayloadText(2640)]))
                        {
                            dtbgds.Columns[dicvdt[Resources2.CryptoHelper.DecryptPayloadText(2640)]].ColumnName = dicvdt[Resources2.CryptoHelper.DecryptPayloadText(2666)];
                        }
                    }
                }
            }

            // Each row becomes its own dictionary; DBNull values turn into empty strings through
            // ToString.
            foreach (DataRow bgdRow in dtbgds.Rows)
            {
                Dictionary<string, object> bgddic = new Dictionary<string, object>();

                foreach (DataColumn clo in dtbgds.Columns)
                {
                    if (columnMappings.ContainsKey(clo.ColumnName))
                    {
                        string reserve = columnMappings[clo.ColumnName][Resources2.CryptoHelper.DecryptPayloadText(19338)];
                        if (cols.Contains(clo.ColumnName))
                        {
                            bgddic.Add(clo.ColumnName, bgdRow[clo.ColumnName].ToString().ToUpper().Trim());
                        }
                        else
                        {
                            // Column 27010 always gets the fixed value from resource 32460 instead
                            // of the row's own value.
                            if (clo.ColumnName == Resources2.CryptoHelper.DecryptPayloadText(27010))
                            {
                                bgddic.Add(clo.ColumnName, Resources2.CryptoHelper.DecryptPayloadText(32460));
                            }
                            else
                            {
                                bgddic.Add(clo.ColumnName, bgdRow[clo.ColumnName].ToString().Trim());
                            }

                        }
                    }
                }

                // The key is added here when the table had no such column, so every record carries
                // key 27010.
                if (!bgddic.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(27010)))
                {
                    bgddic.Add(Resources2.CryptoHelper.DecryptPayloadText(27010), Resources2.CryptoHelper.DecryptPayloadText(32460));
                }
                // A new GUID, formatted per resource 17650, is stored under key 18924 and also
                // used as the outer key, so identical rows never collide.
                bgddic.Add(Resources2.CryptoHelper.DecryptPayloadText(18924), System.Guid.NewGuid().ToString(Resources2.CryptoHelper.DecryptPayloadText(17650)));
                dddmdatas.Add(bgddic[Resources2.CryptoHelper.DecryptPayloadText(18924)].ToString(), bgddic);
            }
            #endregion
            // Returns the result of NormalizeDeclarationRows on the filled dictionary.
            return NormalizeDeclarationRows(dddmdatas);
        }
    }
}
