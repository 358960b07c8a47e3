/*
 * Imports an Excel sheet into an overdue table in the background. The DoWork handler reads the
 * file at FileSource into a DataSet and turns its first table into per-row column-to-value
 * dictionaries through InitDicExcelRow. It then drops headers that are not columns of m_tableName
 * and builds insert, update or delete statements according to RmtEvtDetailType. The statements run
 * as one batch through OverdueDataBiz unless CancellExeImp has been set by then. Results reach the
 * caller only through shared state: m_sbErrorMsg for failures, ExecOperaInfo for a cancel,
 * RepeatedDataCount for skipped duplicates, and m_existTotals.
 */
using Entities;
using DradaZo;
using ElraDor.Helper;
using WelveLio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueImportViewModel : ObservableObject
    {
        /// <summary>
        ///  异步执行Excel数据到数据集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AsyncExecExcelToDataSet(object sender, DoWorkEventArgs e)
        {
            ExcelHelper excelHelper = null;
            // When FileSource is empty the helper stays null, so the read below throws. The catch
            // then records the exception text and nothing is imported.
            if (!string.IsNullOrEmpty(FileSource))
            {
                excelHelper = new ExcelHelper(FileSource);
            }

            StringBuilder strSql = new StringBuilder();

            System.Data.DataSet ds;
            try
            {
                // The progress maximum is set and any earlier cancel message is cleared before the
                // file is read, because ExecOperaInfo is only set again on cancel.
                ChangeProgressBarMaximum(PrgVal);
                ExecOperaInfo = null;
                ds = (System.Data.DataSet)excelHelper.ExecuteDataset("");
            }
            catch (Exception ex)
            {
                // A read failure stores the full exception text in m_sbErrorMsg and ends the work
                // before any statement is built.
                m_sbErrorMsg.Append(ex.ToString());
                return;
            }

            try
            {
                Dictionary<string, Dictionary<string, string>> dicExcelRow = new Dictionary<string, Dictionary<string, string>>();
                // These are the real column names of the target table; Excel headers outside this
                // list are removed from every row below.
                List<string> colNames = OverdueDataBiz.GetTableColNames(m_tableName);
                int totals = ds.Tables[0].Rows.Count;
                List<string> lstSQL = new List<string>();       //定义返回值SQL语句列表
                EntityXml = OSSParam.EntityXml[m_tableName];

                // All remaining work runs only when InitDicExcelRow reports success. Each value in
                // dicExcelRow maps a header to its cell text for one row.
                if (InitDicExcelRow(ds.Tables[0], dicExcelRow))
                {
                    // The header set is taken from the first row only, so every row is treated as
                    // having the same headers. Example: headers ZIF_BM, NAME and X, where the
                    // table has no column X, put X into lstIncorrectColName.
                    Dictionary<string, string>.KeyCollection keys = dicExcelRow.First().Value.Keys;
                    List<string> lstIncorrectColName = keys.Where(x => !colNames.Contains(x)).ToList();
                    // The count of existing records is taken before any statement is built or run.
                    m_existTotals = GetExistTotals(dicExcelRow);

                    if (RmtEvtDetailType == RmtEvtDetailTypeEnum.NOBEARING)
                    {
                        // NOBEARING matches rows on ZIF_BM. The distinct codes are looked up in
                        // one query, then each Excel row is left-joined to the database rows with
                        // the same code.
                        var listZifBm = dicExcelRow.Select(x => x.Value).GroupBy(z => z["ZIF_BM"]).Select(y => y.Key).ToList();
                        string sqlWhere = "ZIF_BM";
                        DataTable dt = OverdueDataBiz.QueryWhereIn(m_tableName, sqlWhere, listZifBm);
                        var v = from kv in dicExcelRow.Values
                                join r in dt.AsEnumerable()
                                  on (string)kv["ZIF_BM"] equals (string)r["ZIF_BM"] into tmpResult
                                from t in tmpResult.DefaultIfEmpty()
                                select new { kv, t };

                        // For each Excel row, no match produces an insert. A match with IsConver
                        // set copies sqlKeyField from the database row and produces an update by
                        // that key. A match without IsConver only adds 1 to RepeatedDataCount.
                        // When a code matches several database rows, the Excel row is handled once
                        // per match.
                        foreach (var item in v)
                        {
                            foreach (var incorrectTitle in lstIncorrectColName)
                            {
                                item.kv.Remove(incorrectTitle);
                            }

                            if (item.t == null)
                            {
                                lstSQL.Add(OverdueDataBiz.InsertSql(m_tableName, item.kv));
                            }
                            else if (IsConver)
                            {
                                item.kv[sqlKeyField] = item.t[sqlKeyField].ToString();
                                lstSQL.Add(OverdueDataBiz.UpdateSql(item.kv, m_tableName, sqlKeyField));
                            }
                            else  //非覆盖重复数据记录
                            {
                                RepeatedDataCount++;
                            }
                        }
                    }
                    else if (RmtEvtDetailType == RmtEvtDetailTypeEnum.TREATE)
                    {
                        // TREATE follows the same insert, update or count-as-repeated rule as
                        // NOBEARING, but matches rows on ZIF_FZR_SFZH.
                        var listZifBm = dicExcelRow.Select(x => x.Value).GroupBy(z => z["ZIF_FZR_SFZH"]).Select(y => y.Key).ToList();
                        string sqlWhere = "ZIF_FZR_SFZH";
                        DataTable dt = OverdueDataBiz.QueryWhereIn(m_tableName, sqlWhere, listZifBm);
                        var v = from kv in dicExcelRow.Values
                                join r in dt.AsEnumerable()
                                  on kv["ZIF_FZR_SFZH"] equals r["ZIF_FZR_SFZH"] into tmpResult
                                from t in tmpResult.DefaultIfEmpty()
                                select new { kv, t };

                        foreach (var item in v)
                        {
                            foreach (var incorrectTitle in lstIncorrectColName)
                            {
                                item.kv.Remove(incorrectTitle);
                            }

                            if (item.t == null)
                            {
                                lstSQL.Add(OverdueDataBiz.InsertSql(m_tableName, item.kv));
                            }
                            else if (IsConver)
                            {
                                item.kv[sqlKeyField] = item.t[sqlKeyField].ToString();
                                lstSQL.Add(OverdueDataBiz.UpdateSql(item.kv, m_tableName, sqlKeyField));
                            }
                            else  //非覆盖重复数据记录
                            {
                                RepeatedDataCount++;
                            }
                        }

                    }
                    else if (RmtEvtDetailType == RmtEvtDetailTypeEnum.ZIFTAIZHANG)
                    {
                        // ZIFTAIZHANG does no lookup: every row is inserted, with EXT_STATE set to
                        // the enum name whether or not the sheet had that column.
                        foreach (var dicTableColValue in dicExcelRow.Values)
                        {
                            dicTableColValue["EXT_STATE"] = RmtEvtDetailTypeEnum.ZIFTAIZHANG.ToString();
                            foreach (var incorrectTitle in lstIncorrectColName)
                            {
                                dicTableColValue.Remove(incorrectTitle);
                            }
                            lstSQL.Add(OverdueDataBiz.InsertSql(m_tableName, dicTableColValue));
                        }
                    }
                    else if (RmtEvtDetailType == RmtEvtDetailTypeEnum.TAIZHANGLIST || RmtEvtDetailType == RmtEvtDetailTypeEnum.NOBEARINGLIST)
                    {
                        // For the two list types, the optional delete statement is added to lstSQL
                        // ahead of the inserts. Every row is then inserted without any lookup.
                        if (IsDataImportDelete)
                        {
                            #region 删除同一 户号-户名-用户地址 逾期数据
                            StringBuilder strWhere = new StringBuilder("");
                            List<string> listLK86_YHBH;
                            if (RmtEvtDetailType == RmtEvtDetailTypeEnum.TAIZHANGLIST)
                            {
                                listLK86_YHBH = dicExcelRow.GroupBy(x => x.Value["LK86_YHBH"]).Select(y => y.Key).ToList();
                            }
                            else
                            {
                                listLK86_YHBH = dicExcelRow.GroupBy(x => x.Value["ZIF_BM"]).Select(y => y.Key).ToList();
                            }

                            // The distinct keys become a quoted, comma-separated list with single
                            // quotes doubled and null treated as empty. Example: 001 and O'B give
                            // '001','O''B'.
                            if (listLK86_YHBH.Count > 0)
                            {
                                StringBuilderHelper.StringBuilderAppend(strWhere);
                                foreach (string strLK86_YHBH in listLK86_YHBH)
                                {
                                    strWhere.Append(string.Format("{0}'{1}',", "", (strLK86_YHBH ?? "").Replace("'", "''")));
                                }
                                strWhere.Remove(strWhere.Length - 1, 1);
                            }

                            // The delete is added only when at least one key was found.
                            // TAIZHANGLIST uses the LK86_YHBH-based statement, and NOBEARINGLIST
                            // uses the ZIF_BM-based one.
                            if (strWhere.Length > 0)
                            {
                                if (RmtEvtDetailType == RmtEvtDetailTypeEnum.TAIZHANGLIST)
                                {
                                    lstSQL.Add(OverdueDataBiz.GetDel_YHYhsm_SQL(m_tableName, strWhere.ToString()));
                                }
                                else
                                {
                                    lstSQL.Add(OverdueDataBiz.GetDel_ZIFYhBnNb_SQL(m_tableName, strWhere.ToString()));
                                }
                            }
                            #endregion
                        }

                        foreach (var dicTableColValue in dicExcelRow.Values)
                        {
                            foreach (var incorrectTitle in lstIncorrectColName)
                            {
                                dicTableColValue.Remove(incorrectTitle);
                            }
                            lstSQL.Add(OverdueDataBiz.InsertSql(m_tableName, dicTableColValue));
                        }
                    }
                    else if (RmtEvtDetailType == RmtEvtDetailTypeEnum.QIQIAOBUTIE || RmtEvtDetailType == RmtEvtDetailTypeEnum.XINDIANBUTIE)
                    {
                        // For these two subsidy types, a ZIF_BM match is always updated regardless
                        // of IsConver, and RepeatedDataCount is never raised.
                        var listZifBm = dicExcelRow.Select(x => x.Value).GroupBy(z => z["ZIF_BM"]).Select(y => y.Key).ToList();
                        string sqlWhere = "ZIF_BM";
                        DataTable dt = OverdueDataBiz.QueryWhereIn(m_tableName, sqlWhere, listZifBm);
                        var v = from kv in dicExcelRow.Values
                                join r in dt.AsEnumerable()
                                  on kv["ZIF_BM"] equals r["ZIF_BM"] into tmpResult
                                from t in tmpResult.DefaultIfEmpty()
                                select new { kv, t };

                        foreach (var item in v)
                        {
                            foreach (var incorrectTitle in lstIncorrectColName)
                            {
                                item.kv.Remove(incorrectTitle);
                            }

                            if (item.t == null)
                            {
                                lstSQL.Add(OverdueDataBiz.InsertSql(m_tableName, item.kv));
                            }
                            else
                            {
                                item.kv[sqlKeyField] = item.t[sqlKeyField].ToString();
                                lstSQL.Add(OverdueDataBiz.UpdateSql(item.kv, m_tableName, sqlKeyField));
                            }

                        }
                    }
                    else if (RmtEvtDetailType == RmtEvtDetailTypeEnum.ALLOVERDUELIST)
                    {
                        // ALLOVERDUELIST applies the IsConver rule of NOBEARING, matching rows on
                        // LK86_YHBH.
                        var listZifBm = dicExcelRow.Select(x => x.Value).GroupBy(z => z["LK86_YHBH"]).Select(y => y.Key).ToList();
                        string sqlWhere = "LK86_YHBH";
                        DataTable dt = OverdueDataBiz.QueryWhereIn(m_tableName, sqlWhere, listZifBm);
                        var v = from kv in dicExcelRow.Values
                                join r in dt.AsEnumerable()
                                  on kv["LK86_YHBH"] equals r["LK86_YHBH"] into tmpResult
                                from t in tmpResult.DefaultIfEmpty()
                                select new { kv, t };

                        foreach (var item in v)
                        {
                            foreach (var incorrectTitle in lstIncorrectColName)
                            {
                                item.kv.Remove(incorrectTitle);
                            }

                            if (item.t == null)
                            {
                                lstSQL.Add(OverdueDataBiz.InsertSql(m_tableName, item.kv));
                            }
                            else if (IsConver)
                            {
                                item.kv[sqlKeyField] = item.t[sqlKeyField].ToString();
                                lstSQL.Add(OverdueDataBiz.UpdateSql(item.kv, m_tableName, sqlKeyField));
                            }
                            else  //非覆盖重复数据记录
                            {
                                RepeatedDataCount++;
                            }

                        }
                    }

                    // The cancel flag is checked only after every statement has been built. A
                    // cancel therefore skips the database work but not the parsing, and it reports
                    // through ExecOperaInfo.
                    if (!CancellExeImp)
                    {
                        if (lstSQL.Count > 0)      //需要批量执行SQL
                        {
                            // An empty statement list runs nothing and reports no error. A batch
                            // result of 0 is treated as failure.
                            int iResult = OverdueDataBiz.ExecuteNonQueryDataList(lstSQL);

                            if (iResult == 0)
                            {
                                m_sbErrorMsg.Append(Overdu_OperaFail);
                            }
                        }
                    }
                    else
                    {
                        ExecOperaInfo = Overdu_OperaCance;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Database-stage errors are logged with their details, but only the generic
                // failure text goes into m_sbErrorMsg, unlike the read stage above.
                LogHelper.Error(ex, Overdu_DbOperaFail);
                m_sbErrorMsg.Append(Overdu_OperaFail);
            }
        }
    }
}
