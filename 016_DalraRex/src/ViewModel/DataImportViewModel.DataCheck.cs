/*
 * Checks an imported DataTable against the field definitions in entitiesDictionary and, if it
 * passes, fills p_dictData with one field dictionary per row. Required input columns are checked
 * for presence first, and each one found has its header renamed to its DATANAME. Each row's values
 * are then normalized (uppercased for columns in ilovBS6D3n, dates reformatted) and validated
 * through BatchModifying.CheckInputData. All messages go into the shared ErrorBuilder, and the
 * method returns false whenever it holds text at either checkpoint.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DalraRex.ViewModel
{
    public partial class DataImportViewModel : ElraDor.Helper.ObservableObject
    {
        #region 方法
        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="p_dt"></param>
        /// <param name="p_dictData"></param>
        /// <returns></returns>
        private bool JugmentData(DataTable p_dt, Dictionary<string, Dictionary<string, string>> p_dictData)
        {
            // Filled as the out message of CheckInputData for each checked cell and only read when
            // that check fails.
            string iErrMsg = null;
            try
            {

                BatchModifying objBatchModifying = new BatchModifying();
                CommonFunctions.RemoveEmpty(p_dt);

                #region 验证数据填写的完整性

                // An empty table is reported with one message and stops before any column checks.
                if (p_dt.Rows.Count == 0)
                {
                    ErrorBuilder.AppendLine(Resources.CannotFindRecord);
                    return false;
                }

                foreach (Dictionary<string, string> dictFiledInfo in entitiesDictionary.Values)
                {
                    // A field counts as required only when its INPUTYPE is "input" in any letter
                    // case and its DATANAME is not AUTO, UNIQUE or UNIQUETEMP.
                    if (dictFiledInfo["INPUTYPE"].ToLower().Equals("input") && !dictFiledInfo["DATANAME"].Equals("AUTO") && !dictFiledInfo["DATANAME"].Equals("UNIQUE") && !dictFiledInfo["DATANAME"].Equals("UNIQUETEMP"))
                    {
                        // For UM_PACKAGE, SERIALNUMBER_STATUS is exempt from the presence check
                        // and is never renamed here, although the status mapping below reads a
                        // column by that name.
                        if (!"UM_PACKAGE".Equals(SelectedEntityName) || !dictFiledInfo["DATANAME"].Equals("SERIALNUMBER_STATUS"))
                        {
                            if (!p_dt.Columns.Contains(dictFiledInfo["FIELDDISPLAYTEXT"]))
                            {
                                // The heading is written only when ErrorBuilder is still empty, so
                                // text left from earlier calls suppresses it.
                                if (ErrorBuilder.Length < 1)
                                {
                                    ErrorBuilder.AppendLine("You did not import data for the following columns. Confirm all the following columns have been imported.");
                                }
                                ErrorBuilder.AppendLine(dictFiledInfo["FIELDDISPLAYTEXT"]);
                            }
                            else
                            {
                                // Renaming the header to its DATANAME lets the row checks below
                                // look up entitiesDictionary by column name. Columns that were not renamed
                                // are skipped there unless their header already equals a key.
                                p_dt.Columns[dictFiledInfo["FIELDDISPLAYTEXT"]].ColumnName = dictFiledInfo["DATANAME"];
                            }
                        }
                    }
                }
                // Every missing column is listed before this return, not just the first one.
                if (ErrorBuilder.Length > 0) return false;
                #endregion

                // Starts at 1 and is incremented before each row, so the first data row is
                // reported as Row 2.
                int iRowNum = 1;
                
                if ("UM_PACKAGE".Equals(SelectedEntityName)) {
                    foreach (DataRow row in p_dt.Rows) {
                        // Only these two exact texts are mapped, to "1" and "100". Any other value
                        // is left unchanged.
                        if ("正常".Equals(row["SERIALNUMBER_STATUS"].ToString())) {
                            row["SERIALNUMBER_STATUS"] = "1";
                        } else if ("取消/废弃".Equals(row["SERIALNUMBER_STATUS"].ToString())) {
                            row["SERIALNUMBER_STATUS"] = "100";
                        }
                    }
                }

                foreach (DataRow dr in p_dt.Rows)
                {
                    iRowNum++; Dictionary<string, string> dictFields = new Dictionary<string, string>();
                    foreach (DataColumn dc in p_dt.Columns)
                    {
                        // Columns with no matching entitiesDictionary key are ignored, as are
                        // those for which IsContainsEntity returns true.
                        if (IsContainsEntity(ImportTableName, dc.ColumnName) || !entitiesDictionary.ContainsKey(dc.ColumnName)) continue;

                        #region 验证数据
                        string errInfo = entitiesDictionary[dc.ColumnName]["FIELDTYPE"];
                        if (!dictFields.Keys.Contains(dc.ColumnName))
                        {
                            if (ilovBS6D3n.Contains(dc.ColumnName))
                            {
                                dictFields.Add(dc.ColumnName, dr[dc.ColumnName].ToString().ToUpper());
                            }
                            else
                            {
                                dictFields.Add(dc.ColumnName, dr[dc.ColumnName].ToString());
                            }
                        }

                        // A date value that parses is rewritten as yyyy/MM/dd, dropping any time
                        // part. An unparsable value stays as typed, for CheckInputData to judge.
                        if (entitiesDictionary[dc.ColumnName]["FIELDTYPE"].ToUpper().Contains("DATE") && !string.IsNullOrEmpty(dictFields[dc.ColumnName].ToString()))
                        {
                            DateTime fieldTime;
                            bool timeConvert = DateTime.TryParse(dictFields[dc.ColumnName].ToString(), out fieldTime);
                            if (timeConvert)
                            {
                                dictFields[dc.ColumnName] = fieldTime.ToString("yyyy/MM/dd");
                            }
                        }

                        // FILE-type fields and fields in autoCalculationFields skip validation. A
                        // failure produces a line such as "Row 2, Column Name :message".
                        if (!errInfo.Contains("FILE") && !autoCalculationFields.Contains(dc.ColumnName) && !objBatchModifying.CheckInputData(entitiesDictionary, dc.ColumnName, dictFields[dc.ColumnName].ToString(), out iErrMsg, true, ImportTableName))
                        {
                            ErrorBuilder.AppendLine(string.Format("Row {0}, Column {1} :{2}", iRowNum, entitiesDictionary[dc.ColumnName]["FIELDDISPLAYTEXT"], iErrMsg));
                        }
                        else if (string.IsNullOrEmpty(dictFields[dc.ColumnName].ToString()) && entitiesDictionary[dc.ColumnName]["FIELDTYPE"].ToUpper().Contains("DATE"))
                        {
                            dictFields[dc.ColumnName] = "NULL";
                        }
                        #endregion

                    }

                    // Each row gets a new GUID. It is both the key in p_dictData and the value
                    // stored under ImportTableKeyName.
                    string iGuid = Guid.NewGuid().ToString();
                    // Dictionary.Add throws if a column already produced this key, and the catch
                    // below turns that into a false result.
                    dictFields.Add(ImportTableKeyName, iGuid);
                    p_dictData.Add(iGuid, dictFields);
                }
                // Logging happens before the error check, so rows are written even when the import
                // is about to be rejected.
                WriteLogFiles(ErrorBuilder, p_dictData);
                if (ErrorBuilder.Length > 0) return false;
            }
            catch (Exception ex)
            {
                // Uses Append, not AppendLine, so this message runs directly on from any text
                // already present.
                ErrorBuilder.Append("Something went wrong while checkingdata,please contact with R&D.");
                CommonFunctions.WriteExceptionLog(ex, "Exceptiontype:In JugmentData function exception occurs while checking data of excel,please notice...");
                return false;
            }
            return true;
        }
        #endregion
    }
}
