/*
 * Imports payment records from an Excel workbook on a background worker into SD_Paym_Main and
 * SD_Paym_Receipt. backgroundWorker_DoWork reads the file, then CheckFieldName checks the first
 * sheet against fieldInfos. It renames the columns and builds one value dictionary per row, keyed
 * by a fresh GUID. Each row is then matched by IdFieldName and AsgmtPnAmt against both tables to
 * decide whether it is inserted, skipped or used as an update. Every problem is appended to the
 * shared ErrorMessage builder, and any text already in it also stops validation.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using WelveLio;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        /// <summary>
        /// Both try blocks catch every exception, so failures surface only as text appended to
        /// ErrorMessage (plus an error box in the outer catch), never as a thrown exception.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            DataSet ds = null;

            if (canImport)
            {
                try
                {
                    this.CursorWait();
                    ExcelHelper excelHelper = new ExcelHelper(dataFile);
                    // Only Tables[0] is used below, so any other sheets in the workbook are
                    // ignored.
                    ds = excelHelper.ReadAll("");

                }
                catch (Exception ex)
                {
                    // Out-of-memory gets a fixed resource message instead of the exception text.
                    // In either case the method returns before any matching or writing.
                    if (ex is OutOfMemoryException)
                    {
                        ErrorMessage.AppendLine(ResourceHelper.GetString("CommonStringARISST"));
                    }
                    else
                    {
                        ErrorMessage.AppendLine(ex.Message);
                    }

                    return;
                }
            }
            try
            {

                if (canImport)
                {
                    Dictionary<string, Dictionary<string, string>> convertFields = new Dictionary<string, Dictionary<string, string>>();


                    // CheckFieldName both validates and fills convertFields; when it returns false
                    // nothing is written and its appended messages are the outcome.
                    if (CheckFieldName(ds.Tables[0], convertFields))
                    {
                        //从新增表中获取所查重字段信息
                        List<string> keyValues = convertFields.GroupBy(x => x.Key)
                                                              .Select(g => g.First().Value[IdFieldName])
                                                              .ToList();

                        // Because CheckFieldName gives every row a new GUID in IdFieldName,
                        // keyValues has one entry per row. Both tables are fetched once, so the
                        // per-row lookups below run in memory through DataTable.Select.
                        DataTable dt = RiskControlBizLogic.QueryTableWhereIn("SD_Paym_Main", IdFieldName, keyValues);
                        DataTable dt2 = RiskControlBizLogic.QueryTableWhereIn("SD_Paym_Receipt", IdFieldName, keyValues);

                        Dictionary<string, Dictionary<string, string>> updateFields = new Dictionary<string, Dictionary<string, string>>();
                        Dictionary<string, Dictionary<string, string>> theSameData = new Dictionary<string, Dictionary<string, string>>(); ;
                        List<string> theSameDataIds = new List<string>();

                        // matchRecords counts rows skipped as already present; totleRecords is the
                        // number of converted rows.
                        matchRecords = 0;
                        totleRecords = convertFields.Count();

                        //调整成与数据库一致的字段名,去除空字段
                        var data = RiskControlBizLogic.GetTableColNames("SD_Paym_Main");

                        // isConver is the inverse of IsConver. When IsConver is false, rows found
                        // in SD_Paym_Receipt are skipped and counted; otherwise they are queued as
                        // updates.
                        bool isConver = !IsConver;

                        foreach (var item in convertFields)
                        {
                            Dictionary<string, string>.KeyCollection keys = item.Value.Keys;

                            // The keys to drop are collected into a separate list first, because
                            // removing entries while enumerating the same dictionary's Keys would
                            // throw.
                            List<string> removeKey = (from key in keys
                                                      where !data.Contains(key)
                                                      select key).ToList<string>();

                            foreach (string key in removeKey)
                            {
                                item.Value.Remove(key);
                            }

                            // Single quotes are doubled because the values are embedded in a
                            // DataTable.Select expression, e.g. a'b becomes a''b. If AsgmtPnAmt is
                            // not among the row's keys, the indexer throws and the outer catch
                            // reports it.
                            string rowFilter = string.Format(" [{0}] = '{1}' and [AsgmtPnAmt] = '{2}' ", IdFieldName, item.Value[IdFieldName].Replace("'", "''"), item.Value["AsgmtPnAmt"].Replace("'", "''"));
                            DataRow[] rows = dt.Select(rowFilter);
                            DataRow[] rows2 = dt2.Select(rowFilter);


                            // Outcomes: no match in either table means insert. A match only in
                            // SD_Paym_Main records that row's DeclCnsctvNum for the Receipt delete
                            // and still inserts. Any match in SD_Paym_Receipt means skip or
                            // overwrite, depending on isConver.
                            if (rows.Length == 0 && rows2.Length == 0)
                            {
                                updateFields.Add(item.Key, item.Value);
                            }
                            else if (rows.Length != 0 && rows2.Length == 0)
                            {
                                theSameDataIds.Add(rows[0]["DeclCnsctvNum"].ToString());
                                updateFields.Add(item.Key, item.Value);
                            }
                            else if (isConver)//增量覆盖跳过，不处理
                            {
                                matchRecords++;
                            }
                            else//全量覆盖,相同数据重新赋值
                            {
                                // The update is keyed by the Receipt row's DeclCnsctvNum, and
                                // UpdtTm is removed so that column is left out of the update. Two
                                // input rows that resolve to the same DeclCnsctvNum make Add
                                // throw, which the outer catch reports.
                                item.Value["DeclCnsctvNum"] = rows2[0]["DeclCnsctvNum"].ToString();
                                item.Value.Remove("UpdtTm");
                                theSameData.Add(rows2[0]["DeclCnsctvNum"].ToString(), item.Value);
                            }

                        }

                        // If cancellation was requested during matching, nothing is written and no
                        // message is added.
                        if (!worker.CancellationPending)
                        {
                            List<string> exeSql = new List<string>();
                            bool result = true;

                            //删除相同
                            if (theSameDataIds.Count > 0)
                            {
                                // The Receipt deletes and the Main updates go out in a single
                                // UserDefineExecute call, and inserts run only if that call
                                // returns true.
                                exeSql.AddRange(RiskControlBizLogic.GetDelSql("SD_Paym_Receipt", "DeclCnsctvNum", theSameDataIds));
                            }
                            //修改相同数据
                            if (result && theSameData.Count() > 0)
                            {

                                foreach (KeyValuePair<string, Dictionary<string, string>> pair in theSameData)
                                {
                                    exeSql.Add(RiskControlBizLogic.UpdateSql("SD_Paym_Main", pair.Value, "DeclCnsctvNum"));
                                }
                            }

                            // This runs even when exeSql is empty; a false result stops the method
                            // before any insert.
                            result = RiskControlBizLogic.UserDefineExecute(exeSql);

                            if (!result)
                            {
                                ErrorMessage.AppendLine(ResourceHelper.GetString("CommonStringISNNMS"));
                                return;
                            }

                            if (updateFields.Count > 0)
                            {
                                // exeSql is reused for the insert batch, with one InsertSql
                                // statement per row kept for insertion.
                                exeSql.Clear();
                                foreach (var pair in updateFields)
                                {
                                    exeSql.Add(RiskControlBizLogic.InsertSql("SD_Paym_Main", pair.Value));
                                }

                                result = RiskControlBizLogic.UserDefineExecute(exeSql);
                                if (!result)
                                {
                                    ErrorMessage.AppendLine(ResourceHelper.GetString("CommonStringSFF"));
                                    return;
                                }
                                // Each inserted row adds one entry of the form 'id','amount'. It
                                // pairs the IdFieldName value held in strWhere with the row's
                                // AsgmtPnAmt value, both with quotes doubled, e.g. id abc and
                                // amount 100 give 'abc','100'.
                                List<string> exeSql2 = new List<string>();
                                foreach (var pair in updateFields.Values)
                                {
                                    string strWhere = "";
                                    foreach (var kvp in pair)
                                    {
                                        if (kvp.Key.Equals(IdFieldName))
                                        {
                                            strWhere = kvp.Value.ToString();
                                        }
                                        if (!kvp.Key.Equals("AsgmtPnAmt"))
                                        {
                                            continue;
                                        }
                                        exeSql2.Add("'" + strWhere.Replace("'", "''") + "','" + kvp.Value.ToString().Replace("'", "''") + "'");
                                    }
                                }
                                if (exeSql2.Count > 0)
                                {
                                    int count = 0;
                                    var glist = new List<string>();
                                    StringBuilder whereBuilder = new StringBuilder();
                                    // Each entry is appended with a leading comma, and the builder
                                    // is turned into delete statements every 5000 entries. For
                                    // 12,000 entries that happens at 5,000 and 10,000, and the
                                    // remaining 2,000 are handled after the loop.
                                    foreach (string where in exeSql2)
                                    {
                                        whereBuilder.AppendLine("," + where.ToString());
                                        count++;
                                        if (count % 5000 != 0)
                                        {
                                            continue;
                                        }
                                        if (whereBuilder.Length > 0)
                                        {
                                            // The statement shape depends on
                                            // GlobalSystemParam.CurrentSBVersionType; DF produces
                                            // one Receipt delete, any other type produces a
                                            // Receipt and a Main delete.
                                            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.DF)
                                            {
                                                glist.Add("delete from SD_Paym_Receipt  where DeclCnsctvNum in(select DeclCnsctvNum from dbo.SD_Paym_Main " + whereBuilder.Remove(whereBuilder.Length - 1, 1).ToString() + ")");
                                            }
                                            else
                                            {
                                                // Remove trims the builder's last character in
                                                // place, so the following Main statement is built
                                                // from the already-trimmed text.
                                                glist.Add("delete from SD_Paym_Receipt  where DeclCnsctvNum in(select DeclCnsctvNum from dbo.SD_Paym_Main t WHERE t.DeclCnsctvNum = SD_Paym_Receipt.DeclCnsctvNum" + whereBuilder.Remove(whereBuilder.Length - 1, 1).ToString() + ")");
                                                glist.Add("delete from SD_Paym_Main t WHERE t.DeclCnsctvNum = SD_Paym_Main.DeclCnsctvNum" + whereBuilder.ToString() + ")");
                                            }
                                        }
                                        // Clearing after each flush keeps every statement limited
                                        // to its own batch of entries.
                                        whereBuilder.Clear();
                                    }
                                    // Flushes the final partial batch; when the count is an exact
                                    // multiple of 5000 the builder is already empty and this is
                                    // skipped.
                                    if (whereBuilder.Length > 0)
                                    {
                                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.DF)
                                        {
                                            glist.Add("delete from SD_Paym_Receipt  where DeclCnsctvNum in(select DeclCnsctvNum from dbo.SD_Paym_Main " + whereBuilder.Remove(whereBuilder.Length - 1, 1).ToString() + ")");
                                        }
                                        else
                                        {
                                            glist.Add("delete from SD_Paym_Receipt  where DeclCnsctvNum in(select DeclCnsctvNum from dbo.SD_Paym_Main t WHERE t.DeclCnsctvNum = SD_Paym_Receipt.DeclCnsctvNum" + whereBuilder.Remove(whereBuilder.Length - 1, 1).ToString() + ")");
                                            glist.Add("delete from SD_Paym_Main t WHERE t.DeclCnsctvNum = SD_Paym_Main.DeclCnsctvNum" + whereBuilder.ToString() + ")");
                                        }
                                    }
                                    // All delete batches built above run together in one call,
                                    // after the inserts have succeeded.
                                    RiskControlBizLogic.UserDefineExecute(glist);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When import was not allowed, the generic no-record message is added only if
                    // no more specific message is already present.
                    if (ErrorMessage.Length < 1)
                    {
                        ErrorMessage.AppendLine(ResourceHelper.GetString("CommonInNotRecord"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during matching or writing adds a fixed message to ErrorMessage
                // and also shows an error box with the exception.
                ErrorMessage.AppendLine(ResourceHelper.GetString("CommonStringISNNMS"));
                CommonFunctions.ShowMessageBoxError(ex, ResourceHelper.GetString("CommonStringInformationRecordNE"));
            }
        }

        /// <summary>
        /// Fills inputFields with one dictionary per sheet row, keyed by a new GUID. Returns false
        /// whenever ErrorMessage holds text, including text present before the call; otherwise it
        /// returns the result of ValidateDate.
        /// </summary>
        private bool CheckFieldName(DataTable inputData, Dictionary<string, Dictionary<string, string>> inputFields)
        {
            BatchModifying batchModifying = new BatchModifying();
            // Values in these columns are stored uppercased and trimmed; other columns keep their
            // case.
            String[] umVerifieds = new string[] { "DIEClrnccExcptnCd", "DclrtnTm", "DIEDclrtnDcmrRcptEvtCd", "RvsngDclEmpNum", "RvsngDclTm", "RmrkTx" };
            string val = null;

            // If no rows remain after RemoveEmpty, the method stops at once with
            // RiskControl_InputData.
            CommonFunctions.RemoveEmpty(inputData);
            if (inputData.Rows.Count == 0)
            {
                ErrorMessage.AppendLine(ResourceHelper.GetString("RiskControl_InputData"));
                return false;
            }

            bool isErrorEditColumn = false;

            // A column counts as required when TMPLT_IS_NCS is not W and converts to a nonzero
            // number. Missing required columns are listed by FIELD_NM, except the two
            // declaration-number display names. Present columns are renamed to DSPLY_NM, which
            // later lookups into fieldInfos rely on.
            foreach (var col in fieldInfos.Values)
            {
                //当字段获取失败的情况下
                if (!col["TMPLT_IS_NCS"].ToUpper().Equals("W")
                    && CommonFunctions.ToDecimal(col["TMPLT_IS_NCS"]) != 0
                    && !inputData.Columns.Contains(col["FIELD_NM"]))
                {
                    if (!col["DSPLY_NM"].Equals(UltraScheduleManagement.Common.CommonConstant.FormCreateDclrtnNo)
                        && !col["DSPLY_NM"].Equals(UltraScheduleManagement.Common.CommonConstant.FormCreateDclrtnNo2)
                        )
                    {
                        // The heading is written once, before the first missing column and only
                        // while ErrorMessage is empty; isErrorEditColumn then adds the closing
                        // line after the loop.
                        if (ErrorMessage.Length == 0)
                        {
                            ErrorMessage.AppendLine(ResourceHelper.GetString("Line_InputField"));
                            isErrorEditColumn = true;
                        }
                        ErrorMessage.AppendLine(col["FIELD_NM"]);
                    }

                }
                else if (inputData.Columns.Contains(col["FIELD_NM"]))//导入数据Excel存在的字段可能并非数据库的字段，根据名称修改保证与字段一致
                {
                    inputData.Columns[col["FIELD_NM"]].ColumnName = col["DSPLY_NM"];
                }
            }

            if (isErrorEditColumn)
                ErrorMessage.AppendLine(ResourceHelper.GetString("Line_LackField"));
            if (ErrorMessage.Length > 0)
                return false;

            //找出重复的数据
            var duplicate = from order in inputData.AsEnumerable()
                            group order by new { id = order[IdFieldName] } into g
                            where g.Count() > 1
                            select g;

            // Duplicate IdFieldName values are reported once, but checking continues so that
            // row-level errors are also collected before the method returns false.
            if (duplicate.Count() > 0)
            {
                ErrorMessage.AppendLine(ResourceHelper.GetString("RiskControlDataDuplicate"));
            }
            // This fails only when both RcptTm and RecpTtlAmt are absent; either one alone is
            // enough.
            if (!inputData.Columns.Contains("RcptTm") && !inputData.Columns.Contains("RecpTtlAmt"))
            {
                ErrorMessage.AppendLine(ResourceHelper.GetString("TimeNotPaym"));
            }

            int lineNum = 2;
            foreach (DataRow row in inputData.Rows)
            {
                Dictionary<string, string> strColValue = new Dictionary<string, string>();

                foreach (DataColumn col in inputData.Columns)
                {
                    // Columns that fieldInfos does not describe are never copied into the row
                    // dictionary.
                    if (fieldInfos.ContainsKey(col.ColumnName))
                    {
                        var isVerified = fieldInfos[col.ColumnName]["IS_VERIFIED"];
                        // A column is checked unless IS_VERIFIED contains N; CheckInputData gets
                        // the uppercased value and fills val for the message. A failing value is
                        // reported with its row number and FIELD_NM and is left out of
                        // strColValue.
                        if (!isVerified.Contains("N")
                            && !batchModifying.CheckInputData(fieldInfos, col.ColumnName, row[col.ColumnName].ToString().ToUpper(), ref val, true))
                        {
                            ErrorMessage.AppendLine(string.Format(ResourceHelper.GetString("RiskControl_VERIFICATION2"), lineNum, fieldInfos[col.ColumnName]["FIELD_NM"], val));
                        }
                        else if (umVerifieds.Contains(col.ColumnName))
                        {
                            strColValue.Add(col.ColumnName, row[col.ColumnName].ToString().ToUpper().Trim());
                        }
                        else if (col.ColumnName == "EntryType")
                        {
                            // EntryType from the sheet is always replaced by the fixed
                            // TypeOfRiskControlHandw value, and it is added below when the sheet
                            // lacks it, so every row carries it.
                            strColValue.Add(col.ColumnName, UltraScheduleManagement.Common.CommonConstant.TypeOfRiskControlHandw);
                        }
                        else
                        {
                            strColValue.Add(col.ColumnName, row[col.ColumnName].ToString().Trim());
                        }
                    }

                }

                if (!strColValue.ContainsKey("EntryType"))
                {
                    strColValue.Add("EntryType", UltraScheduleManagement.Common.CommonConstant.TypeOfRiskControlHandw);
                }

                // The "N" format gives 32 hex digits without hyphens; the same value becomes the
                // inputFields key, so row keys never collide.
                strColValue.Add(this.IdFieldName, Guid.NewGuid().ToString("N"));

                inputFields.Add(strColValue[IdFieldName].ToString(), strColValue);

                lineNum++;
            }

            // Any row-level error stops here, before ValidateDate runs.
            if (ErrorMessage.Length > 0)
                return false;

            // ValidateDate sees the complete set of rows and may append more messages; its result
            // is returned as the method result.
            bool result2 = ValidateDate(ErrorMessage, inputFields);

            return result2;
        }
    }
}
