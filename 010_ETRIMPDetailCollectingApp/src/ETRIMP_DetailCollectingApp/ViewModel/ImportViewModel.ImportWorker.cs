/*
 * Runs an Excel import on a background worker: worker_DoWork loads the chosen workbook into a
 * DataSet and hands one entity to a separate DBTS importer. For every other entity it validates
 * the first sheet and writes it to the database. CheckDataTable renames mapped columns to their
 * display names, then trims, pads, uppercases and normalizes the dates in each cell, checks types
 * and rules, and builds one dictionary per row keyed by a new GUID. Both methods report problems
 * only through the shared importMessages builder, and CheckDataTable treats any text there as
 * failure. LoadEntityFields must run before keyFieldName is taken and before CheckDataTable reads
 * entityFields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp;
using TorvoNix;
using WelveLio;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        #region Method
        /// <summary>
        /// 导入线程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            ExcelHelper helper = new ExcelHelper(chosenFilePath);//实例化导入类
            DataBizLogic _dataBizLogic = new DataBizLogic();
            DataSet dataSet;

            // Reading the workbook has its own try, so a load failure leaves only its message in
            // importMessages and ends the worker before any database work. Out-of-memory gets its
            // own user-facing text.
            try
            {
                dataSet = helper.ExcelToDataSet("");
            }
            catch (OutOfMemoryException)
            {
                importMessages.Append("没有足够的内存将导出的数据写为 Excel 格式,请关闭暂用内存的Excel、Word等程序!");
                return;//抛出异常之后,后续步骤无法运行.所以直接按异常返回
            }
            catch (Exception ex)
            {
                importMessages.Append(ex.Message);//返回异常信息
                return;//抛出异常之后,后续步骤无法运行.所以直接按异常返回
            }

            // Everything after loading shares one catch. Any exception goes to the exception
            // manager and the user sees only a generic failure message.
            try
            {
                //dbts文件单独处理
                if (SelectedEntityName == "DBTS涉案物品处理情况登记表")
                {
                    // The DBTS view model is created once and reused on later imports. It gets the
                    // same message builder and worker so its errors surface like the normal path,
                    // which is then skipped entirely.
                    if (importDbtsViewModel == null)
                    {
                        importDbtsViewModel = new ImportDBTSViewModel(this);
                    }
                    importDbtsViewModel.ImportDBTSData(dataSet, importMessages, backgroundWorker);
                    return;
                }

                // Only the first sheet is imported and other tables are ignored. A workbook with
                // no tables throws here and ends in the generic catch.
                DataTable table1 = dataSet.Tables[0];

                //清理空行
                EliminateNullRow(table1);

                // Holds the distinct enterprise-type values joined with "--". It stays empty when
                // the sheet has no such column, and then the optional delete step later does not
                // run.
                StringBuilder updateInvalidFiledValue = new StringBuilder();
                //处理7.2版本无此字段值
                bool isSevenTwo = (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SBMigration);

                // For the enterprise entity the type values can block the whole import. If
                // ImportDataDeleteFlag reports a count above zero, nothing is validated or written
                // and the error flyout opens.
                if (importEntityName == HYRS_ENTERPRISEINFO)
                {
                    string sheetName = string.Empty;
                    if (table1.Columns.Contains(HYRS_ENTERPRISEINFO_ENTYPE))
                    {
                        sheetName = HYRS_ENTERPRISEINFO_ENTYPE;
                    }
                    else if (table1.Columns.Contains(CYRS_ENTERPRISEINFO_ENTYPE))
                    {
                        sheetName = CYRS_ENTERPRISEINFO_ENTYPE;
                    }

                    if (!string.IsNullOrWhiteSpace(sheetName) && dataSet.Tables.Count > 0)
                    {
                        List<string> invalidValues;
                        // The source column depends on migration mode. Outside it, the detected
                        // type column is used. In migration mode a big-type or small-type column
                        // is preferred when present, falling back to the detected column.
                        if (!isSevenTwo)
                        {
                            invalidValues = (from row in table1.AsEnumerable()
                                             select row[sheetName].ToString().Trim()).Distinct().ToList();
                        }
                        else if (table1.Columns.Contains(BIG_ENTPRISEINFO_TYPE))
                        {
                            invalidValues = (from row in table1.AsEnumerable()
                                             select row[BIG_ENTPRISEINFO_TYPE].ToString().Trim()).Distinct().ToList();
                        }
                        else if (table1.Columns.Contains(SMALLRSENTERPRISEINFO_SITYPE))
                        {
                            invalidValues = (from row in table1.AsEnumerable()
                                             select row[SMALLRSENTERPRISEINFO_SITYPE].ToString().Trim()).Distinct().ToList();
                        }
                        else
                        {
                            invalidValues = (from row in table1.AsEnumerable()
                                             select row[sheetName].ToString().Trim()).Distinct().ToList();
                        }

                        // With rows A, A, B the distinct list is A, B. A blank cell adds an empty
                        // entry, so values A and blank join to "--A--" and are passed on as "A--".
                        if (invalidValues.Count > 0)
                        {
                            updateInvalidFiledValue.Clear();
                            foreach (string v in invalidValues)
                                updateInvalidFiledValue.Append("--" + v);
                            // Each value was appended as "--" plus the value, so this drops only
                            // the leading separator; for values "A","B" the text "--A--B" becomes
                            // "A--B". An empty distinct list never reaches here because of the
                            // count check above.
                            updateInvalidFiledValue.Remove(0, 2);

                            // The joined text goes to ImportDataDeleteFlag together with the
                            // migration flag, and the message shown depends on that same flag.
                            if (_dataBizLogic.ImportDataDeleteFlag(isSevenTwo, updateInvalidFiledValue.ToString()) > 0)
                            {
                                if (isSevenTwo)
                                {
                                    importMessages.AppendLine(INVALIDVALUE_MESSAGE_SBMIGRATION);
                                }
                                else
                                {
                                    importMessages.AppendLine(INVALIDVALUE_MESSAGE);
                                }
                                FlyImportErrowIsOpen = true;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Other entities collect the same type values, but without the migration-mode
                    // alternatives and without a blocking check. Here the text only feeds the
                    // optional delete step.
                    string sheetName = string.Empty;
                    if (table1.Columns.Contains(HYRS_ENTERPRISEINFO_ENTYPE))
                    {
                        sheetName = HYRS_ENTERPRISEINFO_ENTYPE;
                    }
                    else if (table1.Columns.Contains(CYRS_ENTERPRISEINFO_ENTYPE))
                    {
                        sheetName = CYRS_ENTERPRISEINFO_ENTYPE;
                    }

                    if (!string.IsNullOrWhiteSpace(sheetName) && dataSet.Tables.Count > 0)
                    {
                        List<string> invalidValues = (from row in table1.AsEnumerable()
                                                      select row[sheetName].ToString().Trim()).Distinct().ToList();
                        if (invalidValues.Count > 0)
                        {
                            foreach (string v in invalidValues)
                                updateInvalidFiledValue.Append("--" + v);
                            // Same trimming as the enterprise branch: the leading separator of the
                            // joined "--value" text is removed, so every value stays whole.
                            updateInvalidFiledValue.Remove(0, 2);
                        }
                    }
                }

                // LoadEntityFields fills entityFields, and the key of its first entry becomes the
                // primary-key name that CheckDataTable fills with a GUID on every row. First
                // throws on an empty field set, which lands in the generic catch.
                LoadEntityFields(importEntityName);

                keyFieldName = entityFields.First().Key;

                Dictionary<string, Dictionary<string, object>> dicDataAdd = new Dictionary<string, Dictionary<string, object>>();
                // Column names of the selected table; row values under any other key are dropped
                // before the SQL is built.
                var allFieldNames = _dataBizLogic.GetTableColNames(_selectedTableName);

                //自动计算列不允许导入
                nonImportFields = DetailCollectingViewModel.instance.GetAutoCalculationField(SelectedEntityName);
                // When department numbering is on and the entity is in the comma-separated
                // _entitesInSbcm list, the type column is taken back out of this set. It then goes
                // through CheckInputData like any ordinary field.
                if (GlobalSystemParam.IsStartDepartNumber && _entitesInSbcm.Split(',').Contains(SelectedEntityName) && nonImportFields.Contains("类型"))
                {
                    nonImportFields.Remove("类型");
                }

                // isSbcmcode is refreshed only for the two recovery-unit entities; other imports
                // keep whatever value it already holds.
                if (importEntityName == Cyrs_RecoveryUnitInfo || importEntityName == Hyrs_RecoveryUnitInfo)
                {
                    isSbcmcode = detailCollectionBizLogic.GetIsSbcmcode();
                }

                // On failure CheckDataTable has already written its reasons to importMessages, so
                // the worker returns without touching the database.
                if (!CheckDataTable(table1, dicDataAdd))
                {
                    return;
                }
                // One entry per validated row, each under its own GUID key.
                _dataCount = dicDataAdd.Count();//获取导入数据总数.
                ResetRunCounts(importEntityName);

                // All statements are collected first and then run together by ExcuteSql in list
                // order: default-flag and delete statements first, then one insert per row.
                List<string> sqlStrings = new List<string>();
                string tableName = _selectedTableName;
                // Outside declare mode two entities write into dismantle tables instead of the
                // selected table. The same tableName is used for the delete and the insert
                // statements.
                if (!IsDeclare)
                {
                    if (importEntityName == Hyrs_RecoveryUnitInfo)
                    {
                        tableName = ETRIMP_DetailCollectingApp.ViewModel.ViewModel.Hyrs_Dismantle;
                    }
                    else if (importEntityName == Cyrs_CPSIn)
                    {
                        tableName = ETRIMP_DetailCollectingApp.ViewModel.ViewModel.Cyrs_Dismantle;
                    }
                }

                #region 数据导入
                // The delete step runs only when the user asked for it and type values were found.
                // ImportDataDefalutFlag appends its own statements to sqlStrings before the delete
                // statement is added.
                if (IsDataImportDelete && updateInvalidFiledValue.Length > 0)
                {
                    detailCollectionBizLogic.ImportDataDefalutFlag(tableName, updateInvalidFiledValue.ToString(), sqlStrings);
                    sqlStrings.Add(_dataBizLogic.GetImportDeleteSql(isSevenTwo, tableName, updateInvalidFiledValue.ToString()));
                }

                foreach (var entityValues in dicDataAdd.Values)
                {
                    //将表中不存在的列的值从字典中去掉,以免添加数据时出现错误
                    var notIncludeColumns = entityValues.Keys.Where(m => !allFieldNames.Contains(m)).ToList();
                    foreach (var columnName in notIncludeColumns)
                    {
                        entityValues.Remove(columnName);
                    }
                    // For DBTS imports with us4So2CBAB false, the three label entities get a fixed
                    // value in the label-name field, overwriting any imported cell.
                    if (IsDBTS && !us4So2CBAB)
                    {
                        if (SelectedEntityName == LEBEL_TABLE_NAME || SelectedEntityName == LEBEL_TABLE_NAME_KN || SelectedEntityName == LEBEL_TABLE_NAME_LS)
                        {
                            entityValues[HYRS_CPSINFO_BLEBELNAME] = HYRS_CPSINFO_BLEBELNAME_VALUE;
                        }
                    }
                    sqlStrings.Add(_dataBizLogic.InsertSql(tableName, entityValues));
                }

                // Cancellation is checked only once, after all SQL has been built; if it was
                // requested, nothing is executed.
                if (!backgroundWorker.CancellationPending)
                {
                    if (sqlStrings.Count > 0)
                    {
                        // _importRowCount takes whatever ExcuteSql returns for the whole batch.
                        _importRowCount = _dataBizLogic.ExcuteSql(sqlStrings);
                    }

                    // These follow-up procedures run for their two entities even when sqlStrings
                    // is empty, because only ExcuteSql is guarded by the count.
                    if (importEntityName == HYRS_SUNATURERECORD)
                    {
                        _dataBizLogic.ExecDeclearSP();
                    }
                    else if (importEntityName == HYRS_ENTERPRISEINFO)
                    {
                        _dataBizLogic.ExecHyrsRecoverInfo();
                    }
                }
                else
                {
                    backgroundWorker.CancelAsync();
                    return;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ViewModelBase._exceptionManager.Process(ex, "导入数据出现错误！");
                importMessages.Append("由于未知错误数据导入失败!");
            }
        }

        /// <summary>
        /// 校验导入的数据库相关信息
        /// </summary>
        /// <param name="dt">导入数据集</param>
        /// <param name="entityValuesDic">实体及实体对应字段值</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private bool CheckDataTable(DataTable dt, Dictionary<string, Dictionary<string, object>> entityValuesDic)
        {
            string tableName = _selectedTableName;
            // Display names in this list lose their sheet column, but only for fields that are
            // also read-only. It is separate from nonImportFields, which only skips
            // CheckInputData.
            notImportFields = DetailCollectingViewModel.instance.IsNotImportField(SelectedEntityName);
            #region 1.字段合理性验证,同时字段复制
            if (dt.Rows.Count == 0)
            {
                importMessages.AppendLine("导入的数据明细为空!");
                return false;
            }
            // Only fields whose IsReadOnly text is "true" (any case) are mapped, apart from the
            // excluded display name. Each must exist as a column named AttrName, which is renamed
            // to AttrCHName so that all later lookups use display names.
            foreach (var item in entityFields.Values)
            {
                if (item["IsReadOnly"].ToLower().Equals("true") && !item["AttrCHName"].Equals(EXCLUDED_ATTRCHNAME))
                {
                    #region 对于去除的字段
                    // For the deal-record table these two fields are skipped here because every
                    // row gets a fixed empty value for them after the row loop.
                    if (tableName == HYRS_SINARECORD_DEALRECORD)
                    {
                        if (item["AttrCHName"].Equals(HYRS_ENTERPRISEINFO_ENTYPE2) ||
                           item["AttrCHName"].Equals(HYRS_MARKMAINPLACE_PLACEKIND))
                            continue;
                    }
                    #endregion
                    #region 不允许导入的字段
                    // Non-importable fields lose their column when it is present and are never
                    // reported as missing.
                    if (notImportFields.Contains(item["AttrCHName"]))
                    {
                        if (dt.Columns.Contains(item["AttrName"]))
                            dt.Columns.Remove(item["AttrName"]);
                    }
                    else
                    #endregion
                    {
                        if (!dt.Columns.Contains(item["AttrName"]))
                        {
                            // The heading is added only while the builder is empty, so it appears
                            // once, above the list of missing names.
                            if (importMessages.Length == 0) importMessages.AppendLine("导入的表中缺少以下字段:");
                            importMessages.AppendLine(item["AttrName"]);
                        }
                        else if (dt.Columns.Contains(item["AttrName"]))
                        {
                            dt.Columns[item["AttrName"]].ColumnName = item["AttrCHName"];
                        }
                    }
                }
            }
            dt.AcceptChanges();

            // Any missing column stops validation before rows are read, so all missing names are
            // reported together.
            if (importMessages.Length > 0)
                return false;

            // The length is changed in the inner dictionary held by entityFields, so the new value
            // stays after this import.
            if (importEntityName.Equals(Cyrs_CPSIn))
                entityFields[HYRS_SINARECORD_UID]["MaxLength"] = CODE_EXECLMAXLENGTH2;
            #endregion

            #region 2.数据类型、长度验证
            // rowIndex starts at 1 and is raised before use, so the first data row is reported as
            // row 2.
            int rowIndex = 1;
            string sb1 = null;
            string attrType;
            DateTime dt1;
            bool ss;
            string checkMessage;
            Dictionary<string, object> tempDictionary;

            foreach (DataRow r in dt.Rows)
            {
                ++rowIndex;

                tempDictionary = new Dictionary<string, object>();

                foreach (DataColumn col in dt.Columns)
                {
                    // Each cell is trimmed and written back into the row, so later reads of r,
                    // including the code-column test, see the trimmed text.
                    r[col.ColumnName] = r[col.ColumnName].ToString().Trim();//所有列去除前后空格

                    // The type columns are handled only when department numbering is on and the
                    // entity is in _entitesInSbcm. Otherwise they are left out of the row
                    // dictionary and never inserted.
                    if (col.ColumnName.Equals("类型") || col.ColumnName.Equals(DEPARTNUMBER_TYPE_COLUMN))
                    {
                        if (!GlobalSystemParam.IsStartDepartNumber)
                            continue;
                        if (!_entitesInSbcm.Split(',').Contains(SelectedEntityName))
                            continue;
                    }

                    // Columns without an EntityAttribute entry are trimmed but otherwise ignored,
                    // so they are not inserted.
                    if (EntityAttribute.ContainsKey(col.ColumnName))
                    {
                        attrType = EntityAttribute[col.ColumnName]["AttrType"];

                        if (!string.IsNullOrEmpty(r[col.ColumnName].ToString()))
                        {
                            // Non-empty codes are left-padded with zeros: "7" becomes "0007" here
                            // and "07" for the sequence-number and type columns, while longer
                            // values stay unchanged.
                            if (col.ColumnName == HYRS_ENTERPRISEINFO_APCODE)
                            {
                                r[col.ColumnName] = r[col.ColumnName].ToString().PadLeft(4, '0');
                            }

                            if (col.ColumnName == HYRS_SINARECORD_SINUMBER)
                            {
                                r[col.ColumnName] = r[col.ColumnName].ToString().PadLeft(2, '0');
                            }

                            if (GlobalSystemParam.IsStartDepartNumber)
                            {
                                if (_entitesInSbcm.Split(',').Contains(SelectedEntityName) && col.ColumnName == "类型")
                                {
                                    r[col.ColumnName] = r[col.ColumnName].ToString().PadLeft(2, '0');
                                }
                            }
                        }

                        // The first value seen for a column name is kept, and it is uppercased
                        // only for fields in upperCaseFields.
                        if (!tempDictionary.Keys.Contains(col.ColumnName))
                        {
                            if (upperCaseFields.Contains(col.ColumnName))
                            {
                                tempDictionary.Add(col.ColumnName, r[col.ColumnName].ToString().ToUpper());
                            }
                            else
                            {
                                tempDictionary.Add(col.ColumnName, r[col.ColumnName].ToString());
                            }
                        }

                        // Dates that parse under the current culture are rewritten as "yyyy-MM-dd
                        // HH:mm:ss"; text that does not parse is kept as typed and left to
                        // CheckInputData.
                        if (EntityAttribute[col.ColumnName]["AttrType"].ToUpper().Contains("DATETIME") && !string.IsNullOrEmpty(tempDictionary[col.ColumnName].ToString()))  //修改日期类型并处理
                        {
                            ss = DateTime.TryParse(tempDictionary[col.ColumnName].ToString(), out dt1);

                            if (ss)
                            {
                                tempDictionary[col.ColumnName] = dt1.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                        }

                        // General type and length checking is skipped for the area-code column,
                        // for types containing NOCHECK_ATTRTYPE and for auto-calculated fields. A
                        // failure records the row number, field name and reason.
                        if (!col.ColumnName.Equals(HYRS_ENTERPRISEINFO_APCODE) &&
                            !attrType.Contains(NOCHECK_ATTRTYPE) &&
                            !nonImportFields.Contains(col.ColumnName) &&
                            !batchModifying.CheckInputData(EntityAttribute, col.ColumnName, tempDictionary[col.ColumnName].ToString(), out sb1, true, tableName))
                        {
                            importMessages.AppendLine(String.Format("第{0}行,{1}校验失败,{2}", rowIndex, EntityAttribute[col.ColumnName]["AttrName"], sb1));
                        }
                        else
                        {
                            // ValidateRowField is skipped only for the Cyrs_CPSIn check column in
                            // rows whose code starts with CYRS_CPSIN_CODEPREFIX (compared in
                            // uppercase). Codes shorter than two characters are always validated.
                            if (!SelectedEntityName.Equals(Cyrs_CPSIn) ||
                                !col.ColumnName.Equals(CYRS_CPSIN_CHECKCOLUMN) ||
                                r[CYRS_CPSIN_CODECOLUMN].ToString().Trim().Length < 2 ||
                                !r[CYRS_CPSIN_CODECOLUMN].ToString().Substring(0, 2).ToUpper().Equals(CYRS_CPSIN_CODEPREFIX))
                            {
                                if (!ValidateRowField(SelectedEntityName, col.ColumnName, r[col.ColumnName], out checkMessage))
                                {
                                    importMessages.AppendLine(String.Format("第{0}行,{1}校验失败,{2}", rowIndex, EntityAttribute[col.ColumnName]["AttrName"], checkMessage));
                                }
                            }

                            // An empty date value is replaced by EMPTY_FIELD_VALUE, so the insert
                            // gets that value instead of an empty string.
                            if (string.IsNullOrEmpty(tempDictionary[col.ColumnName].ToString()) && EntityAttribute[col.ColumnName]["AttrType"].ToUpper().Contains("DATETIME"))
                            {
                                tempDictionary[col.ColumnName] = EMPTY_FIELD_VALUE;
                            }
                        }
                    }
                }

                // These are the two fields skipped during column mapping; they get
                // EMPTY_FIELD_VALUE on every row.
                if (tableName == HYRS_SINARECORD_DEALRECORD)
                {
                    tempDictionary.Add(HYRS_ENTERPRISEINFO_ENTYPE2, EMPTY_FIELD_VALUE);
                    tempDictionary.Add(HYRS_MARKMAINPLACE_PLACEKIND, EMPTY_FIELD_VALUE);
                }

                // The GUID fills the key field and also keys entityValuesDic, so identical sheet
                // rows never collide here; duplicates are left to CheckRowsUnique.
                tempDictionary.Add(keyFieldName, Guid.NewGuid().ToString(GUID_FORMAT));//字段主键值以GUID格式生成
                entityValuesDic.Add(tempDictionary[keyFieldName].ToString(), tempDictionary);
            }

            // Row errors are gathered across all rows before failing, so the user sees every
            // failing cell at once.
            if (importMessages.Length > 0)
                return false;
            #endregion

            #region 3.验证数据唯一性
            bool isc;
            // The import fails if CheckRowsUnique returns false or if it leaves any text in
            // importMessages.
            isc = CheckRowsUnique(importMessages, entityValuesDic);
            if (importMessages.Length > 0 || !isc)
            {
                return false;
            }
            return true;
            #endregion
        }
        #endregion
    }
}
