/*
 * Writes the rows imported into dt to table tabName and then links them to related customs and
 * invoice data. For invoice types, one query loads the existing rows whose first condition column
 * falls between dt's minimum and maximum of that column. Each row then becomes a dictionary with a
 * new Guid key and is queued for insert, for delete-and-insert or update when _isDelData is set,
 * or is skipped and counted in _jumpLine. If the background worker _bgw has not been cancelled,
 * the deletes, inserts and updates run and _num gathers their counts. Export invoices then get
 * INV_NO from the declaration tables, and bonded invoices have related rows flagged, amounts
 * refreshed and an import record written.
 */
using SeldaLix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using System.Linq;
using System.Text;
using System.Windows;

using ElraDor.Helper;
using EvmeBex;
using Entities.InvoiceEntities;

using System.Windows.Controls;
using Newtonsoft.Json;
using System.Windows.Documents;
using ExchangeRateEntities;
using ETRIMP_Common;
namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票导入页面视图模型
    /// </summary>
    public partial class InvoiceImportViewModel : ObservableObject
    {

        /// <summary>
        /// 进行数据库操作
        /// </summary>
        private void DataToSql()
        {
            // updateField names the column that Create_fpTmport_UpdSql uses when a bonded invoice
            // row is overwritten.
            string updateField = string.Empty;
            try
            {
                var excelDic = new Dictionary<string, Dictionary<string, object>>();

                var deleteKeys = new List<string>();
                var fpUpdateSql = new List<string>();
                DataTable tableData = null;
                string cmdText = string.Empty;
                // Goods and customer rows skip this lookup and are always inserted. Example: if
                // dt's key column holds A003, A001 and A007, existing rows from A001 through A007
                // are loaded, compared by the column's type.
                if (_theCurrentEntityType != TheCurrentEntityType.商品信息 && _theCurrentEntityType != TheCurrentEntityType.客户信息)
                {
                    string estabid = dt.Compute("MIN(" + _condition.First().Key + ")", null).ToString();
                    string customid = dt.Compute("MAX(" + _condition.First().Key + ")", null).ToString();
                    var qc = new List<Tuple<string, QueryCondition, object>>();
                    qc.Add(new Tuple<string, QueryCondition, object>(_condition.First().Key, QueryCondition.Condition_GreaterEqual, estabid));
                    qc.Add(new Tuple<string, QueryCondition, object>(_condition.First().Key, QueryCondition.Condition_LessEqual, customid));
                    tableData = _theInvoiceDataLogic.Query(tabName, qc.ToArray());
                    // cmdText keeps the key column name that the per-row Select below matches on.
                    cmdText = _condition.First().Key;
                }
                foreach (DataRow dr in dt.Rows)
                {
                    var dc = new Dictionary<string, object>();
                    // Each branch sets the field keys to the primary-key column name and adds a
                    // new Guid under it; for any type not listed, keys keeps its previous value
                    // and no id is added.
                    if (_theCurrentEntityType == TheCurrentEntityType.出口发票)
                    {
                        keys = "ch_id";
                        dc.Add("ch_id", Guid.NewGuid());
                    }
                    else if (_theCurrentEntityType == TheCurrentEntityType.消费税票)
                    {
                        keys = "ch_id";
                        dc.Add("ch_id", Guid.NewGuid());
                    }
                    else if (_theCurrentEntityType == TheCurrentEntityType.保税内销发票)
                    {
                        keys = "ch_id";
                        dc.Add("ch_id", Guid.NewGuid());
                        dc.Add("ydine_flg", "2");
                        // zhengshu collects the tax_fpdm plus tax_fphm value of every bonded row,
                        // with each part trimmed.
                        zhengshu.Add(dr["tax_fpdm"].ToString().Trim() + dr["tax_fphm"].ToString().Trim());//征税发票代码号码key
                    }
                    else if (_theCurrentEntityType == TheCurrentEntityType.商品信息)
                    {
                        keys = "commodity_id";
                        dc.Add("commodity_id", Guid.NewGuid());
                    }
                    else if (_theCurrentEntityType == TheCurrentEntityType.客户信息)
                    {
                        keys = "customer_id";
                        dc.Add("customer_id", Guid.NewGuid());
                    }
                    // Columns in _importPassColumns are not copied; a column that has the same
                    // name as the key would make Dictionary.Add throw.
                    foreach (DataColumn dl in dt.Columns)
                    {
                        string excelKey = dl.ColumnName;
                        if (!_importPassColumns.Contains(excelKey))
                        {
                            dc.Add(excelKey, dr[dl]);
                        }
                    }
                    // Goods and customer rows are inserted without any duplicate check.
                    if (_theCurrentEntityType == TheCurrentEntityType.商品信息 || _theCurrentEntityType == TheCurrentEntityType.客户信息)
                    {
                        excelDic.Add(dc[keys].ToString(), dc);
                    }
                    else if (_theCurrentEntityType != TheCurrentEntityType.保税内销发票)
                    {
                        // Single quotes are doubled for the DataTable.Select filter; for example
                        // the value O'Neil becomes 'O''Neil'.
                        var rows = tableData.Select(string.Format("{0}='{1}'", cmdText, dr[cmdText].ToString().Replace("'", "''")));
                        if (rows.Count() > 0)
                        {
                            // When overwriting, the existing row's key is queued for deletion and
                            // the new row is inserted under its new Guid; otherwise the row is
                            // only counted in _jumpLine.
                            if (_isDelData)//覆盖
                            {
                                deleteKeys.Add(rows.First()[keys].ToString());
                                excelDic.Add(dc[keys].ToString(), dc);
                            }
                            else
                            {
                                _jumpLine++;
                            }
                        }
                        else
                        {
                            excelDic.Add(dc[keys].ToString(), dc);
                        }
                    }
                    else
                    {
                        // Bonded invoices match on two columns, the first condition's key and its
                        // value; when overwritten, the existing row is updated by SQL rather than
                        // deleted and inserted again.
                        var rows = tableData.Select(string.Format("{0}='{1}' and {2}='{3}'", _condition.First().Key, dr[_condition.First().Key].ToString().Replace("'", "''"), _condition.First().Value, dr[_condition.First().Value].ToString().Replace("'", "''")));
                        if (rows.Count() > 0)
                        {//覆盖
                            if (_isDelData)
                            {
                                // The later checks win: tax_fpdm if present, otherwise lzhs_fphm,
                                // otherwise lzhs_fpdm; with none of them, updateField stays empty.
                                if (dt.Columns.Contains("lzhs_fpdm"))
                                {
                                    updateField = "lzhs_fpdm";
                                }
                                if (dt.Columns.Contains("lzhs_fphm"))
                                {
                                    updateField = "lzhs_fphm";
                                }
                                if (dt.Columns.Contains("tax_fpdm"))
                                {
                                    updateField = "tax_fpdm";
                                }
                                fpUpdateSql.Add(_theInvoiceDataLogic.Create_fpTmport_UpdSql(dr, updateField));
                            }
                            else
                            {
                                _jumpLine++;
                            }
                        }
                        else
                        {
                            excelDic.Add(dc[keys].ToString(), dc);
                        }
                    }
                }
                // Cancellation is only checked after all rows are processed; if it is set, nothing
                // is written and the worker is disposed.
                if (!_bgw.CancellationPending)
                {
                    ImportIsHaving = true;
                    if (deleteKeys.Count > 0)
                    {
                        // Deletion runs before insertion, so an overwritten row is removed before
                        // its replacement is written.
                        _theInvoiceDataLogic.DeleteData(tabName, deleteKeys);
                    }
                    //写入数据到数据库
                    if (excelDic.Count > 0)
                    {
                        // _num adds up the counts returned by InsertData and UpdateFpcodeData, and
                        // it decides below whether the export linking runs.
                        _num += _theInvoiceDataLogic.InsertData(excelDic, tabName);

                    }
                    //导入发票数据，改变数据库中数据信息
                    if (fpUpdateSql.Count > 0)
                    {
                        _num += _theInvoiceDataLogic.UpdateFpcodeData(fpUpdateSql);
                    }

                    //导入完毕后，对数据库中数据进行处理
                    //上传出口发票
                    if (_num > 0 && _theCurrentEntityType == TheCurrentEntityType.出口发票)
                    {
                        // Grouping by the fourteen BGD columns handles each distinct declaration
                        // combination once, and firstRows keeps the first row of every group;
                        // bgdList is built from only the first five values, joined with "/".
                        var drs = dt.AsEnumerable().GroupBy(p => new
                        {
                            bgd1 = p.Field<string>(BGD1),
                            bgd2 = p.Field<string>(BGD2),
                            bgd3 = p.Field<string>(BGD3),
                            bgd4 = p.Field<string>(BGD4),
                            bgd5 = p.Field<string>(BGD5),
                            bgd6 = p.Field<string>(BGD6),
                            bgd7 = p.Field<string>(BGD7),
                            bgd8 = p.Field<string>(BGD8),
                            bgd9 = p.Field<string>(BGD9),
                            bgd10 = p.Field<string>(BGD10),
                            bgd11 = p.Field<string>(BGD11),
                            bgd12 = p.Field<string>(BGD12),
                            bgd13 = p.Field<string>(BGD13),
                            bgd14 = p.Field<string>(BGD14),

                        });
                        var bgdList = drs.Select(row => row.First().Field<string>(BGD1) + "/" + row.First().Field<string>(BGD2) + "/" + row.First().Field<string>(BGD3) + "/" + row.First().Field<string>(BGD4) + "/" + row.First().Field<string>(BGD5)).ToList();
                        var firstRows = drs.Select(row => row.First()).CopyToDataTable();

                        List<string> updateSql = null;
                        #region 出口发票上传报关单出口销售核注清单信息
                        var dtbgd = _theInvoiceDataLogic.GetckbgdByBgd(bgdList);
                        try
                        {
                            if (dtbgd.Rows.Count > 0)
                            {
                                // The join key is all fourteen BGD values joined with "/", with
                                // nulls as empty. Example: BGD1 "X" with the other thirteen null
                                // gives "X" followed by thirteen slashes, which must equal
                                // BGDTYPE.
                                var joinTable = from tab in dtbgd.AsEnumerable()
                                                join table1 in firstRows.AsEnumerable() on new
                                                {//报关单类型
                                                    bgd = tab.Field<string>(BGDTYPE)
                                                }
                                               equals new
                                               {
                                                   bgd = (table1.IsNull(BGD1) ? "" : table1.Field<string>(BGD1)) + "/" +
                                                                       (table1.IsNull(BGD2) ? "" : table1.Field<string>(BGD2)) + "/" +
                                                                       (table1.IsNull(BGD3) ? "" : table1.Field<string>(BGD3)) + "/" +
                                                                       (table1.IsNull(BGD4) ? "" : table1.Field<string>(BGD4)) + "/" +
                                                                       (table1.IsNull(BGD5) ? "" : table1.Field<string>(BGD5)) + "/" +
                                                                       (table1.IsNull(BGD6) ? "" : table1.Field<string>(BGD6)) + "/" +
                                                                       (table1.IsNull(BGD7) ? "" : table1.Field<string>(BGD7)) + "/" +
                                                                       (table1.IsNull(BGD8) ? "" : table1.Field<string>(BGD8)) + "/" +
                                                                       (table1.IsNull(BGD9) ? "" : table1.Field<string>(BGD9)) + "/" +
                                                                       (table1.IsNull(BGD10) ? "" : table1.Field<string>(BGD10)) + "/" +
                                                                       (table1.IsNull(BGD11) ? "" : table1.Field<string>(BGD11)) + "/" +
                                                                       (table1.IsNull(BGD12) ? "" : table1.Field<string>(BGD12)) + "/" +
                                                                       (table1.IsNull(BGD13) ? "" : table1.Field<string>(BGD13)) + "/" +
                                                                       (table1.IsNull(BGD14) ? "" : table1.Field<string>(BGD14))
                                               }
                                               select new { invNo = tab["INV_NO"], dr = table1 };
                                // The join query is deferred and runs again when GetUpdateInvNoSql
                                // is called, but it yields the same firstRows DataRow objects,
                                // which already hold the INV_NO set here.
                                foreach (var item in joinTable)
                                {
                                    item.dr["INV_NO"] = item.invNo;
                                }

                                updateSql = _theInvoiceDataLogic.GetUpdateInvNoSql(joinTable.Select(p => p.dr).ToList(), ExportInvoiceField.bgdyUid, "invtente_list");
                            }


                        }
                        finally
                        {
                            // The finally block disposes the lookup table even if building the SQL
                            // throws.
                            if (dtbgd != null)
                            {
                                dtbgd.Dispose();
                            }
                        }
                        #endregion
                        List<string> updateSqlByMc = null;
                        #region 出口发票上传出口报关单海关数据
                        // The second lookup matches the BGDNO column against the same
                        // fourteen-part key.
                        var dtbgdMc = _theInvoiceDataLogic.GetCkSbByBgd(bgdList);
                        try
                        {
                            if (dtbgdMc.Rows.Count > 0)
                            {
                                var joinTable = from tab in dtbgdMc.AsEnumerable()
                                                join table1 in firstRows.AsEnumerable() on tab.Field<string>(BGDNO)
                                               equals (table1.IsNull(BGD1) ? "" : table1.Field<string>(BGD1)) + "/" +
                                                   (table1.IsNull(BGD2) ? "" : table1.Field<string>(BGD2)) + "/" +
                                                   (table1.IsNull(BGD3) ? "" : table1.Field<string>(BGD3)) + "/" +
                                                   (table1.IsNull(BGD4) ? "" : table1.Field<string>(BGD4)) + "/" +
                                                   (table1.IsNull(BGD5) ? "" : table1.Field<string>(BGD5)) + "/" +
                                                   (table1.IsNull(BGD6) ? "" : table1.Field<string>(BGD6)) + "/" +
                                                   (table1.IsNull(BGD7) ? "" : table1.Field<string>(BGD7)) + "/" +
                                                   (table1.IsNull(BGD8) ? "" : table1.Field<string>(BGD8)) + "/" +
                                                   (table1.IsNull(BGD9) ? "" : table1.Field<string>(BGD9)) + "/" +
                                                   (table1.IsNull(BGD10) ? "" : table1.Field<string>(BGD10)) + "/" +
                                                   (table1.IsNull(BGD11) ? "" : table1.Field<string>(BGD11)) + "/" +
                                                   (table1.IsNull(BGD12) ? "" : table1.Field<string>(BGD12)) + "/" +
                                                   (table1.IsNull(BGD13) ? "" : table1.Field<string>(BGD13)) + "/" +
                                                   (table1.IsNull(BGD14) ? "" : table1.Field<string>(BGD14))
                                                select new { invNo = tab["INV_NO"], dr = table1 };
                                foreach (var item in joinTable)
                                {
                                    item.dr["INV_NO"] = item.invNo;

                                }

                                // Under the Ninety declare system, rows with a null
                                // IS_DISASSEMBLING_INVENTORY target dec_gnbsinvtentel_list and the
                                // others target dec_gnbmanlinvente_list, both paired with
                                // dec_gnbsinvtentel, and the two results are merged into one list.
                                if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.Ninety)
                                {
                                    var hzshoplist = joinTable.Where(p => p.dr.IsNull(IS_DISASSEMBLING_INVENTORY));

                                    var manualbgdList = hzshoplist.Select(p => p.dr).ToList();
                                    if (manualbgdList != null && manualbgdList.Count() > 0)
                                    {
                                        updateSqlByMc = _theInvoiceDataLogic.GetUpdateInvNoSql(manualbgdList, "dec_gnbsinvtentel_list", "dec_gnbsinvtentel");
                                    }

                                    var hzshoplistNull = joinTable.Where(p => !p.dr.IsNull(IS_DISASSEMBLING_INVENTORY));

                                    var bmbgdList = hzshoplistNull.Select(p => p.dr).ToList();
                                    if (bmbgdList != null && bmbgdList.Count() > 0)
                                    {
                                        var updateBmByMcSql = _theInvoiceDataLogic.GetUpdateInvNoSql(bmbgdList, "dec_gnbmanlinvente_list", "dec_gnbsinvtentel");
                                        if (updateSqlByMc != null)
                                        {
                                            updateSqlByMc.AddRange(updateBmByMcSql);
                                        }
                                        else
                                        {
                                            updateSqlByMc = updateBmByMcSql;
                                        }

                                    }
                                }
                                else
                                {
                                    // Under other declare systems, all matched rows update
                                    // dec_gnbgd_list keyed by billUid.
                                    updateSqlByMc = _theInvoiceDataLogic.GetUpdateInvNoSql(joinTable.Select(p => p.dr).ToList(), ExportInvoiceField.billUid, "dec_gnbgd_list");
                                }
                            }


                        }
                        finally
                        {
                            if (dtbgdMc != null)
                            {
                                dtbgdMc.Dispose();
                            }
                        }

                        #endregion

                        // Both update lists run in a single ExcuteSql call, with the invtente_list
                        // updates first.
                        var cmdList = new List<string>();
                        if (updateSql != null && updateSql.Count > 0)
                        {
                            cmdList.AddRange(updateSql);
                        }
                        if (updateSqlByMc != null && updateSqlByMc.Count > 0)
                        {
                            cmdList.AddRange(updateSqlByMc);
                        }
                        if (cmdList.Count != 0)
                        {
                            _theInvoiceDataLogic.ExcuteSql(cmdList);
                        }
                    }

                    #region 保税发票需要关联对应海关发票数据
                    // Only rows in excelDic, meaning those newly inserted, feed this step;
                    // overwritten bonded rows went through fpUpdateSql and are not included.
                    if (_theCurrentEntityType == TheCurrentEntityType.保税内销发票)
                    {
                        try
                        {
                            var uptJchd = new List<string>();
                            foreach (var item in excelDic.Values)
                            {
                                string tmpCode = "";
                                // tmpCode holds the FPHM value seen earlier among this row's
                                // entries and is appended after the FPCODE value; it is empty if
                                // FPHM has not been reached yet.
                                foreach (var itemDic in item)
                                {
                                    if (itemDic.Key == FPCODE)
                                    {
                                        uptJchd.Add(itemDic.Value.ToString() + tmpCode);
                                    }
                                    if (itemDic.Key == FPHM)
                                    {
                                        tmpCode = itemDic.Value.ToString();
                                    }
                                }
                            }
                            if (uptJchd.Count > 0)
                            {
                                uptJchd.Distinct();
                                var sql = new List<string>();
                                var sbFpcodeHM = new StringBuilder();
                                foreach (var item in uptJchd)
                                {
                                    // This builds a quoted, comma-separated list with quotes
                                    // doubled, for example 'A1','B2', with a trailing comma.
                                    sbFpcodeHM.Append(string.Format("'{0}',", item.Replace("'", "''")));
                                }

                                if (sbFpcodeHM.Length > 0)
                                {
                                    // StringBuilder.Remove changes the builder itself, so the
                                    // trailing comma is also gone when sbFpcodeHM.ToString() is
                                    // used in the next two queries.
                                    var goodslist =
                                    _theInvoiceDataLogic.GetTableDataOfTsjh(sbFpcodeHM.Remove(sbFpcodeHM.Length - 1, 1).ToString());
                                    var dtInvoiceInfo =
                                        _theInvoiceDataLogic.GetTableDataOfFpcode(sbFpcodeHM.ToString());
                                    if (goodslist != null && goodslist.Rows.Count > 0)
                                    {
                                        // Goods rows are paired with invoice-info rows on code
                                        // plus number, pairs with an empty ZYFP_CODE are left out,
                                        // and each combined value is kept once.
                                        var joinTable = (from tab in goodslist.AsEnumerable()
                                                         join table1 in dtInvoiceInfo.AsEnumerable()
                                                         on tab.Field<string>(FPCODE) + tab.Field<string>(FPHM)
                                                        equals table1.Field<string>(ZYFP_CODE) + table1.Field<string>(ZYFP_NO)
                                                         where !string.IsNullOrEmpty(table1.Field<string>(ZYFP_CODE))
                                                         select new { zyfp_no = table1.Field<string>(ZYFP_CODE) + table1.Field<string>(ZYFP_NO) }).Distinct().ToList();
                                        var sbZyfpCodeNo = new StringBuilder();
                                        if (joinTable != null)
                                        {
                                            foreach (var item in joinTable)
                                            {
                                                sbZyfpCodeNo.Append(string.Format("'{0}',", item.zyfp_no.ToString().Replace("'", "''")));
                                            }

                                            if (sbZyfpCodeNo.Length > 0)
                                            {
                                                // Matching rows in t_import_Zhbsfp get YDINE_FLG
                                                // '2', matched on the SQL concatenation
                                                // FPCODE||FPHM.
                                                sql.Add("update t_import_Zhbsfp set " + YDINE_FLG + "='" + 2 + "' where " + FPCODE + "||" + FPHM + " in(" + sbZyfpCodeNo.Remove(sbZyfpCodeNo.Length - 1, 1).ToString() + ") ");
                                            }
                                        }
                                    }
                                    //更新商品金额
                                    var goodsAmtDt =
                                    _theInvoiceDataLogic.SelectFpcodeData(string.Format(_theInvoiceDataLogic.GetAmtOfLsData(), sbFpcodeHM.ToString()));
                                    // The amount query comes from the GetAmtOfLsData template
                                    // filled with the quoted list; each result row sets LS_AMT
                                    // where TSJH equals its ch_id, and a non-numeric ls_amt makes
                                    // Convert.ToDecimal throw into the catch below.
                                    if (goodsAmtDt != null && goodsAmtDt.Rows.Count > 0)
                                    {
                                        foreach (DataRow row in goodsAmtDt.Rows)
                                        {
                                            sql.Add("update t_import_JDS_Saletax set " + LS_AMT + "='" + Convert.ToDecimal(row["ls_amt"].ToString()) + "' where " + TSJH + "='" + row["ch_id"].ToString().Replace("'", "''") + "'");
                                        }
                                    }
                                }
                                if (sql.Count > 0)
                                {
                                    _theInvoiceDataLogic.UpdateFpcodeData(sql);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any error in this linking step is shown in a message box on the UI
                            // thread, and the import record below is still written.
                            Action act = delegate { MessageBox.Show(e.ToString()); };
                            Application.Current.Dispatcher.Invoke(act);
                        }

                        //写导入履历数据
                        var lirlModel = new t_fpcz_record();
                        lirlModel.fp_type = 0;
                        lirlModel.sjly_flg = 0;
                        lirlModel.flg = 2;
                        // The recorded count includes the skipped rows; for example, 8 rows
                        // written and 2 skipped give 10.
                        lirlModel.num = _num + _jumpLine;
                        _theInvoiceDataLogic.InsertfpczRecordSql(lirlModel);
                    }

                    #endregion

                    // dt is only disposed on this non-cancelled path.
                    dt.Dispose();
                    ImportIsHaving = false;
                }
                else//线程取消
                {
                    _bgw.Dispose();
                    return;
                }
            }
            catch (Exception errror)
            {
                CommonFunctions.WriteExceptionLog(errror, "导入线程异常");
                // A separator is added only when importFailRows already has text, for example "row
                // 3" becomes "row 3\r\n线程异常".
                if (importFailRows.Length > 0)
                {
                    importFailRows.Append("\r\n");
                }
                importFailRows.Append("线程异常");
            }
            finally
            {
                // ImportIsHaving is cleared on every exit, including cancellation and exceptions.
                ImportIsHaving = false;
            }
        }
    }
}
