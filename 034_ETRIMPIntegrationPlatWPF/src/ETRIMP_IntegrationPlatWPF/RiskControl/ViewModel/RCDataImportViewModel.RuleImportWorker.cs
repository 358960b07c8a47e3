/*
 * Imports an Excel workbook into currentTableName on a BackgroundWorker thread. The first sheet is
 * folded into one column-to-value map per record, columns the table lacks are dropped, menu- or
 * entity-specific constants are stamped in, and each record is matched to existing rows through
 * the IN_DataQuerycols key columns. Matched records become UPDATEs when IsConver is set and count
 * as skipped otherwise. New records become INSERTs, with a fresh registration number when
 * regNumCol is set. Detail entities also get detail and YX statements. Everything then runs in one
 * batch unless ExceptionList holds errors, which are written to CSV instead.
 */
using Entity;
using ElraDor.Helper;
using WelveLio;
using DradaZo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel:ObservableObject
    {

        /// <summary>
        /// Runs off the UI thread, so every message box is marshalled to OwnerWindow.Dispatcher.
        /// </summary>
        private void BgExecutor_DoWork(object sender, DoWorkEventArgs e)
        {
                #region[获取导入的文件到数据集dataset]
                var intionsReaderHelper = new ExcelHelper(ExcelFilePath);

                DataSet resultSet;
                try
                {
                    // If the workbook cannot be read, the error text is shown and the method
                    // returns before anything is built or executed.
                    resultSet = (DataSet)intionsReaderHelper.ReadAllSheet("");
                }
                catch (Exception ex)
                {
                    OwnerWindow.Dispatcher.Invoke(new Action(() => MessageBox.Show(OwnerWindow, ex.Message)));
                    return;
                }

                #endregion
                try
                {
                    // Record key mapped to that record's column-to-value pairs;
                    // foreignKeyRelationship fills it.
                    Dictionary<string,Dictionary<string, string>> sheadetailDenExBefore = new Dictionary<string, Dictionary<string, string>>();
                    List<string> tableColNames = null;
                    // The target table's column names, used below to drop spreadsheet columns the
                    // table does not have.
                    tableColNames = IntegrationBiz.GetTableColNames(currentTableName);
                    InitImportState();
                    List<string> tempSqls = new List<string>();

                    #region[将同表同尾的行拼接]
                    // Import continues only when foreignKeyRelationship returns true. Otherwise
                    // the method ends without a message.
                    if (foreignKeyRelationship(resultSet.Tables[0], sheadetailDenExBefore))
                        #endregion 
                    {
                        // ImportDataCount is the number of grouped records, not the number of
                        // sheet rows.
                        ImportDataCount = sheadetailDenExBefore.Count;
                        // Extra columns are taken from the first record's keys only, so every
                        // record is expected to share that column set. If the map is empty, First
                        // throws and the outer catch shows DataImportFail.
                        List<string> extraCols = sheadetailDenExBefore.Values.First().Keys.Where(p => !tableColNames.Contains(p)).ToList();
                        //生成导入格式表           

                        foreach (var head in sheadetailDenExBefore.Values)
                        {
                            foreach (var sdbefore in extraCols)
                            {
                                // Looks up the key and removes it only if present, so a missing
                                // column is not an error.
                                var type = head.Keys.FirstOrDefault(p => p == sdbefore);
                                if (type != null)
                                {
                                    head.Remove(type);
                                }
                            }
                            foreach (var item in needRemoveColForZispTable)
                            {
                                var type = head.Keys.FirstOrDefault(p => p == item);
                                if (type != null)
                                {
                                    head.Remove(type);
                                }
                            }
                            // The menu is checked before the entity, so on the three rule menus
                            // the entity branches below never apply. SectionID gets the current
                            // time in DateTimeFormat.
                            if (MenuName == ConstIntegrationPlatform.SPRules 
                                || MenuName == ConstIntegrationPlatform.SpecialReportRules 
                                || MenuName == ConstIntegrationPlatform.IllegalRules)
                            {
                                head[SPSkjkc.SectionID.ToString()] = DateTime.Now.ToString(ConstIntegrationPlatform.DateTimeFormat);
                                head[SPSkjkc.Name.ToString()] = ConstIntegrationPlatform.RCDataImportName;
                                head[SPSkjkc.FormatID.ToString()] = ConstIntegrationPlatform.IP_RCData_Import;
                            }
                            else if (EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Details 
                                || EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_HeadDetails)
                            {
                                head[SPSkjkc.SectionID.ToString()] = DateTime.Now.ToString(ConstIntegrationPlatform.DateTimeFormat);
                                head[SPSkjkc.Name.ToString()] = ConstIntegrationPlatform.Zisp_ExceptionName;
                                head[SPSkjkc.FormatID.ToString()] = ConstIntegrationPlatform.IP_RCData_Import;
                            }
                            else if (EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Ex2)
                            {
                                head[SPSkjkc.SectionID.ToString()] = DateTime.Now.ToString(ConstIntegrationPlatform.DateTimeFormat);
                                head[SPSkjkc.FormatID.ToString()] = ConstIntegrationPlatform.IP_RCData_Import;
                            }
                            else if (EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Orders)
                            {
                                head[SPSkjkc.ImportTime.ToString()] = DateTime.Now.ToString(ConstIntegrationPlatform.DateTimeFormat);
                            }
                            else if (EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Receipts)
                            {
                                head[SPSkjkc.ImportTime.ToString()] = DateTime.Now.ToString(ConstIntegrationPlatform.DateTimeFormat);
                            }
                            else if (EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Exception)
                            {
                                head[SPSkjkc.ImportTime.ToString()] = DateTime.Now.ToString(ConstIntegrationPlatform.DateTimeFormat);
                            }
                            else if (ConstIntegrationPlatform.IP_RC_SP_HAD.Equals(EntiyName))
                            {
                                head[SPSkjkc.FormatID.ToString()] = ConstIntegrationPlatform.IP_RCData_Import;
                            }
                        }
                        // maxRegNum stays empty unless regNumCol is set. In that case it starts
                        // from the highest existing number under today's prefix.
                        string maxRegNum = string.Empty;
                        string datePrefix = DateTime.Now.ToString(ConstIntegrationPlatform.RegNumDateFormat);
                        if (!string.IsNullOrEmpty(regNumCol))
                        {
                            maxRegNum = GetMaxRegNum(datePrefix, regNumCol, currentTableName);
                        }

                        #region 报关明细WHERE条件，为“是”
                        DataTable dsData = new DataTable();
                        // The key columns are joined with commas, e.g. a and b give "a,b", and the
                        // existing rows are fetched by them.
                        if (IN_DataQuerycols != null && IN_DataQuerycols.Length > 0)
                        {
                            string incols = string.Empty;
                            for (var i = 0; i < IN_DataQuerycols.Length; i++)
                            {
                                if (i == 0)
                                {
                                    incols = IN_DataQuerycols[i];
                                }
                                else
                                {
                                    incols = incols + "," + IN_DataQuerycols[i];
                                }
                            }
                            dsData = IntegrationBiz.QueryTableWhereIn(currentTableName, incols, TableQueryCols);

                            if (MenuName == ConstIntegrationPlatform.SPRules || MenuName == ConstIntegrationPlatform.SpecialReportRules || MenuName == ConstIntegrationPlatform.IllegalRules)
                            {
                                // On the rule menus, only existing rows whose SPKind equals 1
                                // count as matches. Clone keeps the schema with no rows, because
                                // CopyToDataTable throws on an empty sequence.
                                List<DataRow> temp = dsData.AsEnumerable().Where(p => p.Field<int>(INT_RC_SP_HAD.SPKind.ToString()) == 1).ToList<DataRow>();
                                if (temp.Count() == 0)
                                {
                                    dsData = dsData.Clone();
                                }
                                else
                                {
                                    dsData = temp.CopyToDataTable();
                                }
                            }
                        }
                        #endregion

                        #region 是否数据库清洗

                        // With one key column, each record is left-joined to existing rows on that
                        // column. id holds the matched row's WhereIncol value, or null for a new
                        // record.
                        if (IN_DataQuerycols != null && IN_DataQuerycols.Length == 1)
                        {
                            string queryCol = IN_DataQuerycols[0];
                            var updateData = from upd in sheadetailDenExBefore.Values
                                             join del in dsData.AsEnumerable() on (object)upd[queryCol] equals del[queryCol] into j
                                             from j1 in j.DefaultIfEmpty()
                                             select new { id = j1 == null ? null : j1.Field<string>(WhereIncol), update = upd };
                            foreach (var item in updateData.DefaultIfEmpty())
                            {
                                bool isDetailEntity = EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Details
                                    || EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Ex2
                                    || EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_HeadDetails;
                                // A matched record is counted in SkipCount and left out unless
                                // IsConver is set. When it is set, detail entities outside SPRules
                                // get their old detail rows deleted and rebuilt before the record
                                // is updated.
                                if (!string.IsNullOrEmpty(item.id))
                                {
                                    if (!IsConver)
                                    {
                                        SkipCount++;
                                        continue;
                                    }
                                    if (isDetailEntity && MenuName != ConstIntegrationPlatform.SPRules)
                                    {
                                        tempSqls.Add(string.Concat(ConstIntegrationPlatform.YX_DeleteSql, item.id, ConstIntegrationPlatform.SingleQuote));
                                        // The detail lookups use the spreadsheet's WhereIncol
                                        // value, so they must run before the next step overwrites
                                        // it with the existing id. Single quotes are stripped from
                                        // detail names and values.
                                        string[] detailValues = DetailColValues[item.update[WhereIncol]];
                                        if (detailValues != null)
                                        {
                                            for (int i = 0; i < detailValues.Length; i++)
                                            {
                                                tempSqls.Add(string.Format(ConstIntegrationPlatform.YX_DetailSql, item.id,
                                                    DetailColNames[item.update[WhereIncol]][i].Replace(ConstIntegrationPlatform.SingleQuote, ""),
                                                    detailValues[i].Replace(ConstIntegrationPlatform.SingleQuote, "")));
                                            }
                                        }
                                    }
                                    item.update[WhereIncol] = item.id;
                                    tempSqls.Add(IntegrationBiz.UpdateSql(currentTableName, item.update, WhereIncol));
                                    continue;                                 
                                }
                                // A new record's detail rows are keyed by its own spreadsheet
                                // value instead of an existing id.
                                if (isDetailEntity && MenuName != ConstIntegrationPlatform.SPRules)
                                {
                                    string[] detailValues = DetailColValues[item.update[WhereIncol]];
                                    if (detailValues != null)
                                    {
                                        for (int i = 0; i < detailValues.Length; i++)
                                        {
                                            tempSqls.Add(string.Format(ConstIntegrationPlatform.YX_DetailSql, item.update[WhereIncol],
                                                DetailColNames[item.update[WhereIncol]][i].Replace(ConstIntegrationPlatform.SingleQuote, ""),
                                                detailValues[i].Replace(ConstIntegrationPlatform.SingleQuote, "")));
                                        }
                                    }
                                }
                                // Each insert feeds the previous result back into GetNextRegNum,
                                // so consecutive inserts get consecutive numbers under the same
                                // date prefix.
                                if (!string.IsNullOrEmpty(regNumCol))
                                {
                                    string nextRegNum = IntegrationBiz.GetNextRegNum(maxRegNum);
                                    item.update[regNumCol] = string.Format(ConstIntegrationPlatform.COL_LIKE, datePrefix, nextRegNum);
                                    maxRegNum = nextRegNum;
                                }
                                tempSqls.Add(IntegrationBiz.InsertSql(currentTableName, item.update));
                                // When IsConver is off, new detail records get their YX insert
                                // here. When it is on, the YX loop below handles every record
                                // instead, so each record gets YX SQL in only one place.
                                if (!IsConver && (EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Details
                                    || EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_HeadDetails))
                                {
                                    tempSqls.Add(IntegrationBiz.GetYXInsertSql(item.update, WhereIncol));
                                }
                            }
                        }
                        // With two key columns, the record's value in the first column is matched
                        // against existing rows' second column as a string. This path builds no
                        // detail statements.
                        if (IN_DataQuerycols != null && IN_DataQuerycols.Length == 2)
                        {
                            var updateData = 
                                   from upd in sheadetailDenExBefore.Values
                                   join del in dsData.AsEnumerable() on upd[IN_DataQuerycols[0]] equals del.Field<string>(IN_DataQuerycols[1]) into j
                                   from j1 in j.DefaultIfEmpty()
                                   select new { id = j1 == null ? null : j1.Field<string>(WhereIncol), update = upd };
                            foreach (var item in updateData.DefaultIfEmpty())
                            {
                                if (!string.IsNullOrEmpty(item.id))
                                {
                                    if (!IsConver)
                                    {
                                        SkipCount++;
                                        continue;
                                    }
                                    item.update[WhereIncol] = item.id;
                                    tempSqls.Add(IntegrationBiz.UpdateSql(currentTableName, item.update, WhereIncol));
                                    continue;                                   
                                }
                                if (!string.IsNullOrEmpty(regNumCol))
                                {
                                    string nextRegNum = IntegrationBiz.GetNextRegNum(maxRegNum);
                                    item.update[regNumCol] = string.Format(ConstIntegrationPlatform.COL_LIKE, datePrefix, nextRegNum);
                                    maxRegNum = nextRegNum;
                                }
                                tempSqls.Add(IntegrationBiz.InsertSql(currentTableName, item.update));
                            }
                        }

                        // With no key columns there is nothing to match, so every record is
                        // inserted.
                        if (IN_DataQuerycols == null || IN_DataQuerycols.Length == 0)
                        {
                            foreach (var item in sheadetailDenExBefore.Values)
                            {
                                if (!string.IsNullOrEmpty(regNumCol))
                                {
                                    string nextRegNum = IntegrationBiz.GetNextRegNum(maxRegNum);
                                    item[regNumCol] = string.Format(ConstIntegrationPlatform.COL_LIKE, datePrefix, nextRegNum);
                                    maxRegNum = nextRegNum;
                                }
                                tempSqls.Add(IntegrationBiz.InsertSql(currentTableName, item));
                            }
                        }
                        #endregion
                        // ErrorRuleCount counts the statements built so far, before the YX and
                        // miner statements are appended.
                        ErrorRuleCount = tempSqls.Count;
                        if (EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_Details || 
                                                      EntiyName == ConstIntegrationPlatform.IP_Zisp_SP_Formtat_HeadDetails)
                        {
                            // Only when IsConver is set, each record's YX row is inserted if
                            // DtGhsYx has no row with the same WhereIncol value and updated
                            // otherwise.
                            using (var itetails = sheadetailDenExBefore.Values.GetEnumerator())
                            {
                                while (itetails.MoveNext())
                                {
                                    var item = itetails.Current;
                                    if (!IsConver)
                                    {
                                        continue;
                                    }
                                    var temprows = from row in DtGhsYx.AsEnumerable()
                                                   where row.Field<string>(WhereIncol) == item[WhereIncol]
                                                   select row;
                                    if (temprows.Count() <= 0)
                                        tempSqls.Add(IntegrationBiz.GetYXInsertSql(item, WhereIncol));
                                    else
                                        tempSqls.Add(IntegrationBiz.GetYXUpdateSql(item, WhereIncol));
                                }                               
                            }
                            if (MenuName != ConstIntegrationPlatform.SPRules && MenuName != ConstIntegrationPlatform.SpecialReportRules && MenuName != ConstIntegrationPlatform.IllegalRules)
                            {
                                // Outside the three rule menus, one miner statement is added per
                                // MiningRuleForWCF entry. TassType's text is left-padded with
                                // zeros to two characters, so a text of 3 becomes 03, then
                                // TassValue is appended after R and the result is wrapped in
                                // double quotes.
                                MiningRuleForWCF.ForEach(p =>
                                {
                                    tempSqls.Add(Execute_Miner(string.Format(@"""R{0}""", p.TassType.ToString().PadLeft(2, '0') + p.TassValue), p.TASS_ID.ToString(), "0", p.GLimport));
                                });
                            }                            

                        }
                        // The batch runs only when ExceptionList is empty, and a false result
                        // shows DataImportFail. When errors exist they go to CSV and no statement
                        // is executed.
                        if (!ExceptionList.Any())
                        {
                            if (tempSqls.Count > 0)
                            {
                                bool isok = IntegrationBiz.UserDefineExecute(tempSqls);
                                if (!isok)
                                {
                                    OwnerWindow.Dispatcher.Invoke(new Action(() => MessageBox.Show(OwnerWindow, ConstIntegrationPlatform.DataImportFail)));
                                }
                            }
                        }
                        else
                        {
                            WriteExceptionDataInCsv(ExceptionList);
                            return;
                        }

                    }
                }
                catch (Exception)
                {
                    // Any other failure, such as a missing dictionary key, shows only the generic
                    // DataImportFail text.
                    OwnerWindow.Dispatcher.Invoke(new Action(() => MessageBox.Show(OwnerWindow, ConstIntegrationPlatform.DataImportFail)));
                }
                
        }
  


}
}
