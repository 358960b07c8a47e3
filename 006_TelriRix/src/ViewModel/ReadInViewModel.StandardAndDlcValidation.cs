/*
 * Validates rows imported from a sheet into a DataTable and turns each row into a dictionary
 * record, stored in o under a fresh GUID key. Both methods share the same steps. They remove empty
 * content, map sheet headers (CustomFeild) onto field names using columnDefinitions, and report
 * required headers that are missing. Then they check for duplicate rows, run per-cell checks
 * through BatchModifying.CheckInputData and decimal parsing, and normalise values. Errors build up
 * in the shared errorLog, and a non-empty log makes a method return false. A final record pass
 * runs only when the log stays empty.
 */
using ElraDor.Helper;
using Resources2;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TelriRix.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        /// <summary>
        /// Standard import path. It returns false on an empty table, on header errors or on any row
        /// error; otherwise it returns ValidateDetailRecords' result. Every row is still added to o
        /// during the row pass, even when that row logged errors.
        /// </summary>
        private bool ValidateStandardRows(DataTable e, Dictionary<string, Dictionary<string, object>> o)
        {
            #region 定义变量

            // A fresh BatchModifying instance, used here only for CheckInputData.
            ETRIMP_BusinessLogic.BatchModifying batchModifyingBusinessLogic = new ETRIMP_BusinessLogic.BatchModifying();
            // Filled as CheckInputData's out parameter and inserted into that cell's error line.
            string message = "";
            // Set only when the first missing header opens the log, so the closing text after the
            // missing-header list is appended once.
            bool hasMissingColumns = false;
            // Values of these fields are stored uppercased and trimmed; other columns are trimmed
            // but keep their case.
            string[] tranNumberColumns = { "ycj_no",//预申报编号
                                     "pre_no",//备案序号
                                     "pre_e_no",//料件备案号
                                     "class_no",//归类编号
                                     "hs_spec_elements",//归类要素
                                     "modify_mark_s"//修改标记
            };
            #endregion

            // The row-count test and the row numbering below both work on the table as RemoveEmpty
            // leaves it.
            ETRIMP_Common.CommonFunctions.RemoveEmpty(e);
            if (e.Rows.Count == 0)
            {
                // An empty table logs one message and returns false with o untouched.
                this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(19264));
                return false;
            }

            //验证导入数据中属性是否正确
            foreach (var item in this.columnDefinitions.Values)
            {
                // Membership is tested as "|name|," inside a delimited list string, so a name
                // matches only as a whole entry. Listed fields have their column dropped from the
                // table, so they never reach a record.
                if (CryptoHelper.DecryptPayloadText(26724).Contains(string.Format("|{0}|,", item[CryptoHelper.DecryptPayloadText(2666)])))
                {
                    // Sheet columns are matched by the header text stored in CustomFeild.
                    if (e.Columns.Contains(item["CustomFeild"]))
                    {
                        e.Columns.Remove(item["CustomFeild"]);
                    }
                }
                else if (!item["limit_standard"].ToUpper().Equals("X") && ETRIMP_Common.CommonFunctions.ToDecimal(item["limit_standard"]) != 0 && !e.Columns.Contains(item["CustomFeild"]))
                {
                    // A definition is required when limit_standard is neither "X" nor zero, e.g.
                    // "1"; "0" or "X" makes it optional. Missing required headers are reported,
                    // except for these two fields, which are checked later as a pair.
                    if (!item[CryptoHelper.DecryptPayloadText(2666)].Equals(CryptoHelper.DecryptPayloadText(11708)) && !item[CryptoHelper.DecryptPayloadText(2666)].Equals("S_QST"))
                    {
                        // The heading goes in only if the log is still empty, before the first
                        // missing header.
                        if (this.errorLog.Length == 0)
                        {
                            this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(19312));
                            hasMissingColumns = true;
                        }
                        // Each missing header is listed on its own line by its sheet text.
                        this.errorLog.AppendLine(item["CustomFeild"]);
                    }
                }
                else if (e.Columns.Contains(item["CustomFeild"]))
                {
                    // Renaming to the field name lets the row pass look the column up in
                    // columnDefinitions. Columns matching no definition keep their header and are
                    // skipped there unless that header is itself a key.
                    e.Columns[item["CustomFeild"]].ColumnName = item[CryptoHelper.DecryptPayloadText(2666)];
                }
            }

            if (hasMissingColumns)
            {
                this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(26838));
            }
            // Header errors stop here before any row is read. Any text already in errorLog at
            // entry also ends the method here.
            if (this.errorLog.Length > 0)
            {
                return false;
            }

            //正确性验证
            var dataRows = e.AsEnumerable()
                            .GroupBy(CreateCodeDescriptionPair)
                            .Where(HasMultipleRows);

            // Rows are grouped by CreateCodeDescriptionPair, and groups passing HasMultipleRows
            // count as duplicates. One message is logged, and validation goes on so row errors are
            // collected too.
            if (dataRows.Count() > 0)
            {
                this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(26870));
            }

            // After renaming, the table must hold at least one of these two field columns.
            if (!e.Columns.Contains(CryptoHelper.DecryptPayloadText(11708)) && !e.Columns.Contains("S_QST"))
            {
                this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(26906));
            }

            #region 验证数据与插入数据

            // The row number put into each message starts at 2 for the first data row and rises by
            // one per row.
            int index = 2;
            foreach (DataRow row in e.Rows)
            {
                Dictionary<string, object> newObject = new Dictionary<string, object>();
                foreach (DataColumn item in e.Columns)
                {
                    // Only columns whose name is a definition key become record fields.
                    if (this.columnDefinitions.ContainsKey(item.ColumnName))
                    {
                        string fieldType = this.columnDefinitions[item.ColumnName][CryptoHelper.DecryptPayloadText(19338)];
                        // CheckInputData runs on the uppercased value only for columns outside the
                        // decimal list whose fieldType lacks the "|d|" marker.
                        if (!CryptoHelper.DecryptPayloadText(26968).Contains(string.Format("|{0}|,", item.ColumnName))
                            && !fieldType.Contains("|d|")
                            && !batchModifyingBusinessLogic.CheckInputData(this.columnDefinitions, item.ColumnName, row[item.ColumnName].ToString().ToUpper(), out message, true, ""))
                        {
                            // A failing cell is logged with row number, header and message, and is
                            // left out of the record.
                            errorLog.AppendLine(string.Format(CryptoHelper.DecryptPayloadText(19360), index, this.columnDefinitions[item.ColumnName]["CustomFeild"], message));
                        }
                        else
                        {
                            decimal deresult;
                            // Blank values pass, and non-blank ones must parse with
                            // decimal.TryParse under the current culture: "12.5" passes, "12a" is
                            // logged. The value is still stored either way.
                            if (CryptoHelper.DecryptPayloadText(26968).Contains(string.Format("|{0}|,", item.ColumnName))
                                && !string.IsNullOrWhiteSpace(row[item.ColumnName].ToString())
                                && !decimal.TryParse(row[item.ColumnName].ToString(), out deresult))
                            {
                                errorLog.AppendLine(string.Format(CryptoHelper.DecryptPayloadText(19360), index, this.columnDefinitions[item.ColumnName]["CustomFeild"], CryptoHelper.DecryptPayloadText(26992)));
                            }

                            if (tranNumberColumns.Contains(item.ColumnName))
                            {
                                // E.g. " ab12 " is stored as "AB12".
                                newObject.Add(item.ColumnName, row[item.ColumnName].ToString().ToUpper().Trim());
                            }
                            else if (item.ColumnName == CryptoHelper.DecryptPayloadText(27010))
                            {
                                // This column's sheet content is ignored and replaced with a fixed
                                // value.
                                newObject.Add(item.ColumnName, CryptoHelper.DecryptPayloadText(27022));
                            }
                            else
                            {
                                newObject.Add(item.ColumnName, row[item.ColumnName].ToString().Trim());
                            }
                        }
                    }
                }
                // Gives the record that field with the same fixed value even when the sheet had no
                // such column.
                if (!newObject.ContainsKey(CryptoHelper.DecryptPayloadText(27010)))
                {
                    newObject.Add(CryptoHelper.DecryptPayloadText(27010), CryptoHelper.DecryptPayloadText(27022));
                }

                // Only under this global flag is an extra field derived. Branches are tried in
                // order: a substring in S_QST, then an exact ACT_CODE or ACT_CODE_RE value, else a
                // default.
                if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing)
                {
                    // "S_QST", "ACT_CODE" and "ACT_CODE_RE" count as not matching when the record
                    // lacks them, so such a record takes the last branch.
                    if (newObject.ContainsKey("S_QST") && newObject["S_QST"].ToString().Contains(CryptoHelper.DecryptPayloadText(27050)))
                    {
                        newObject.Add(CryptoHelper.DecryptPayloadText(27062), CryptoHelper.DecryptPayloadText(27084));
                    }
                    else if ((newObject.ContainsKey("ACT_CODE") && newObject["ACT_CODE"].ToString() == CryptoHelper.DecryptPayloadText(27108))
                        || (newObject.ContainsKey("ACT_CODE_RE") && newObject["ACT_CODE_RE"].ToString() == CryptoHelper.DecryptPayloadText(27108)))
                    {
                        newObject.Add(CryptoHelper.DecryptPayloadText(27062), CryptoHelper.DecryptPayloadText(17634));
                    }
                    else
                    {
                        newObject.Add(CryptoHelper.DecryptPayloadText(27062), CryptoHelper.DecryptPayloadText(17656));
                    }
                }
                // Each record gets a fresh GUID under recordIdKey and is stored in o under that
                // same key, so duplicate source rows never collide as dictionary keys; duplicate
                // detection must rely on the grouping checks instead.
                newObject.Add(recordIdKey, Guid.NewGuid().ToString("N"));
                // Every row is stored, errors or not, so o is already filled when the method
                // returns false.
                o.Add(newObject[recordIdKey].ToString(), newObject);
                index++;
            }

            //错误消息
            if (errorLog.Length > 0)
            {
                // Duplicate, column-pair and cell errors all end up here and return false.
                return false;
            }
            else
            {
                // The record-level pass gets the shared errorLog and every record, and its result
                // becomes this method's result.
                return ValidateDetailRecords(errorLog, o);
            }

            #endregion
        }

        /// <summary>
        /// DLC import path. It differs from the standard one as follows: the header checks can be
        /// narrowed by HasSelectTagMatch, and duplicates are keyed by CreateSingleKey and listed by
        /// ycj_no. It has no check on the two-field pair and no derived field, and it fixes the
        /// values of two more columns.
        /// </summary>
        private bool ValidateDlcRows(DataTable e, Dictionary<string, Dictionary<string, object>> o)
        {
            #region 定义变量

            ETRIMP_BusinessLogic.BatchModifying batchModifyingBusinessLogic = new ETRIMP_BusinessLogic.BatchModifying();
            string message = "";
            bool hasMissingColumns = false;
            string[] tranNumberColumns = { "ycj_no",//预申报编号
                                     "pre_no",//备案序号
                                     "pre_e_no",//料件备案号
                                     "class_no",//归类编号
                                     "hs_spec_elements",//归类要素
                                     "modify_mark_s"//修改标记
            };
            #endregion

            ETRIMP_Common.CommonFunctions.RemoveEmpty(e);
            if (e.Rows.Count == 0)
            {
                this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(19264));
                return false;
            }

            //验证导入数据中属性是否正确
            foreach (var item in this.columnDefinitions.Values)
            {
                if (CryptoHelper.DecryptPayloadText(26724).Contains(string.Format("|{0}|,", item[CryptoHelper.DecryptPayloadText(2666)])))
                {
                    if (e.Columns.Contains(item["CustomFeild"]))
                    {
                        e.Columns.Remove(item["CustomFeild"]);
                    }
                }
                else if (!HasSelectTagMatch || item[CryptoHelper.DecryptPayloadText(2928)].ToLower().Equals(CryptoHelper.DecryptPayloadText(2950)))
                {
                    // With HasSelectTagMatch false, every definition not dropped is checked as in
                    // the standard path. With it true, only definitions whose lowercased attribute
                    // equals the selected value are checked or renamed; the rest are neither
                    // reported nor renamed.
                    if (!item["limit_standard"].ToUpper().Equals("X") && ETRIMP_Common.CommonFunctions.ToDecimal(item["limit_standard"]) != 0 && !e.Columns.Contains(item["CustomFeild"]))
                    {
                        if (!item[CryptoHelper.DecryptPayloadText(2666)].Equals(CryptoHelper.DecryptPayloadText(11708)) && !item[CryptoHelper.DecryptPayloadText(2666)].Equals("S_QST"))
                        {
                            if (this.errorLog.Length == 0)
                            {
                                this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(19312));
                                hasMissingColumns = true;
                            }
                            this.errorLog.AppendLine(item["CustomFeild"]);
                        }
                    }
                    else if (e.Columns.Contains(item["CustomFeild"]))
                    {
                        e.Columns[item["CustomFeild"]].ColumnName = item[CryptoHelper.DecryptPayloadText(2666)];
                    }
                }
            }

            if (hasMissingColumns)
            {
                this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(26838));
            }
            if (this.errorLog.Length > 0)
            {
                return false;
            }

            //正确性验证
            var dataRows = e.AsEnumerable()
                            .GroupBy(CreateSingleKey)
                            .Where(HasMultipleRowsByKey);

            if (dataRows.Count() > 0)
            {
                // One heading, then one line per duplicated group showing its ycj_no key value.
                this.errorLog.AppendLine(CryptoHelper.DecryptPayloadText(27132));
                foreach (var group in dataRows)
                {
                    this.errorLog.AppendLine(string.Format(CryptoHelper.DecryptPayloadText(27158), group.Key.ycj_no));
                }
            }

            #region 验证数据与插入数据

            int index = 2;
            foreach (DataRow row in e.Rows)
            {
                Dictionary<string, object> newObject = new Dictionary<string, object>();
                foreach (DataColumn item in e.Columns)
                {
                    if (this.columnDefinitions.ContainsKey(item.ColumnName))
                    {
                        string fieldType = this.columnDefinitions[item.ColumnName][CryptoHelper.DecryptPayloadText(19338)];
                        // Columns named in this list, or whose fieldType has "|d|", skip
                        // CheckInputData.
                        if (!CryptoHelper.DecryptPayloadText(27188).Contains(string.Format("|{0}|,", item.ColumnName))
                            && !fieldType.Contains("|d|")
                            && !batchModifyingBusinessLogic.CheckInputData(this.columnDefinitions, item.ColumnName, row[item.ColumnName].ToString().ToUpper(), out message, true, ""))
                        {
                            errorLog.AppendLine(string.Format(CryptoHelper.DecryptPayloadText(19360), index, this.columnDefinitions[item.ColumnName]["CustomFeild"], message));
                        }
                        else
                        {
                            decimal deresult;
                            if (CryptoHelper.DecryptPayloadText(26968).Contains(string.Format("|{0}|,", item.ColumnName))
                                && !string.IsNullOrWhiteSpace(row[item.ColumnName].ToString())
                                && !decimal.TryParse(row[item.ColumnName].ToString(), out deresult))
                            {
                                errorLog.AppendLine(string.Format(CryptoHelper.DecryptPayloadText(19360), index, this.columnDefinitions[item.ColumnName]["CustomFeild"], CryptoHelper.DecryptPayloadText(26992)));
                            }

                            if (tranNumberColumns.Contains(item.ColumnName))
                            {
                                newObject.Add(item.ColumnName, row[item.ColumnName].ToString().ToUpper().Trim());
                            }
                            else if (item.ColumnName == CryptoHelper.DecryptPayloadText(27010))
                            {
                                // This and the next two columns get fixed values whatever the
                                // sheet holds. These fields are not added when their column is
                                // absent.
                                newObject.Add(item.ColumnName, CryptoHelper.DecryptPayloadText(27022));
                            }
                            else if (item.ColumnName == CryptoHelper.DecryptPayloadText(27268))
                            {
                                newObject.Add(item.ColumnName, CryptoHelper.DecryptPayloadText(27294));
                            }
                            else if (item.ColumnName == CryptoHelper.DecryptPayloadText(27304))
                            {
                                newObject.Add(item.ColumnName, CryptoHelper.DecryptPayloadText(27332));
                            }
                            else
                            {
                                newObject.Add(item.ColumnName, row[item.ColumnName].ToString().Trim());
                            }
                        }
                    }
                }

                // Records are keyed by a new GUID as in the standard path, so duplicates never
                // clash in o.
                newObject.Add(recordIdKey, Guid.NewGuid().ToString("N"));
                o.Add(newObject[recordIdKey].ToString(), newObject);
                index++;
            }

            //错误消息
            if (errorLog.Length > 0)
            {
                return false;
            }
            else
            {
                // ValidateRecords gets the shared errorLog and the filled records; anything it
                // appends stays in errorLog for the caller.
                ValidateRecords(errorLog, o);
                return true;
            }

            #endregion
        }
    }
}
