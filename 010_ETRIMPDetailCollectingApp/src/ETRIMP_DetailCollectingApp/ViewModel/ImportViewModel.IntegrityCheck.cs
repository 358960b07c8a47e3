/*
 * Validates a batch of imported rows before they are written to the database, and collects every
 * problem into a StringBuilder supplied by the caller instead of stopping at the first one.
 * IntegrityCheck waits for the import to be ready and resolves the field-match dictionary for the
 * selected table. For declaration entities it loads the stored declaration rows once into the
 * shared dtDeclareForms table. It then walks each row, runs checks chosen by SelectedEntityName,
 * and fills derived values such as tax item code, rate and TaxID into the row in place.
 * CheckTaxpayerDeclared confirms that a taxpayer and year pair exists in stored data and caches
 * its queries in dicRegisterTables or dtDeclareForms. EscapeFilterValue quotes values for
 * DataTable.Select filters.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using TorvoNix;
using CylaVio;
using System.Data.SqlClient;
using System.Windows.Controls;
using System.Text;
using System.Text.RegularExpressions;
using WelveLio;

namespace ETRIMP_DetailCollectingApp.ViewModel {
    public partial class ImportViewModel: ObservableObject {

        
        /// <summary>
        /// Returns true only when no error text was collected and any period warnings were accepted
        /// in a dialog; otherwise it returns false with the reasons appended to
        /// strSetsExceptionMsg. Rows in dicDataForImportToDB are changed in place: quarters are
        /// padded, tax item codes may be cut to eight characters, and msg, TaxID, TaxRateItem and
        /// TaxPeriodBegin may be filled. The caller therefore receives normalized data. The method
        /// blocks its thread while isImportReady is false, and it shows its dialogs through the
        /// application dispatcher.
        /// </summary>
        private bool IntegrityCheck(StringBuilder strSetsExceptionMsg, Dictionary<string, Dictionary<string, object>> dicDataForImportToDB) {
            // Receives the per-column message from dataInputChecker by ref when the generic row
            // check fails.
            string strCheckMsg = null;
            // Both caches are recreated on every call, so rows looked up during an earlier import
            // are discarded before this batch is checked.
            dicTaxItemRowCache = new Dictionary<string, DataRow>();
            dicRateRowCache = new Dictionary<string, DataRow>();
            // Period warnings are kept apart from errors. They fail the check only if the user
            // declines the confirmation shown at the end.
            StringBuilder sbPeriodWarningMsg = new StringBuilder();

            try {
                // Polls every 500 ms until isImportReady turns true. There is no timeout, so the
                // loop waits as long as the flag stays false.
                while (!isImportReady) {
                    System.Threading.Thread.Sleep(500);
                }

                // The match-field dictionary is loaded lazily on first use and then kept for later
                // calls.
                if (dicMatchFiledDic == null) {
                    dicMatchFiledDic = new BatchModifying().GetMatchFiledDic();
                }

                // dicMatchFiled is set to null when the selected table has no entry, so code that
                // reads it must allow for null.
                if (dicMatchFiledDic.Keys.Contains(_selectedTableName)) {
                    dicMatchFiled = dicMatchFiledDic[_selectedTableName];
                } else {
                    dicMatchFiled = null;
                }

                // Filled only in the EntDeclareForms branch, which is also the only per-row branch
                // that reads it.
                Dictionary<string, DataRow[]> dicdtDeclareFormDic = null;
                // validIDs and strValidIDs are likewise set only for EntDeclareForms. They serve
                // the TaxID check for rows whose declaration has no stored form.
                decimal[] validIDs = null;
                string strValidIDs = string.Empty;

                #region 根据SelectedEntityName调用不同的表单处理方法
                // The batch-level preparation differs by entity. Form imports build a map of
                // stored forms per declaration, detail imports verify that each row's declaration
                // exists, and all other entities skip straight to the per-row loop.
                if (SelectedEntityName.Equals("EntDeclareForms")) {
                    // Collects the distinct declaration numbers in the batch. For example, rows
                    // with DeclareNo A, A, B give the list A, B, which keeps the database query to
                    // one entry per declaration.
                    List<string> dataNameGroupItem_DeclareNos = dicDataForImportToDB.Values.GroupBy(p => p["DeclareNo"]).Select(p => p.Key.ToString()).ToList();

                    //获取所有税目
                    DataTable dtTax = dataBizLogic.SelectFromTableName("PAR_Tax", "", "");
                    // Keeps the TaxID of each tax whose taxTypeName appears in validTaxTypeNames.
                    validIDs = dtTax.AsEnumerable().Where(p => validTaxTypeNames.Contains(p.Field<string>("taxTypeName"))).Select(p => p.Field<decimal>("TaxID")).ToArray();
                    // Builds the comma-joined list used in the invalid-TaxID message. For example,
                    // IDs 101 and 102 become "101,102" once the trailing comma is trimmed; an
                    // empty ID array gives an empty string.
                    StringBuilder sbValidIDs = new StringBuilder();
                    foreach (decimal taxID in validIDs) {
                        sbValidIDs.AppendFormat("{0},",taxID);
                    }
                    strValidIDs = sbValidIDs.ToString().TrimEnd(',');

                    // IsDeclare chooses the enterprise form table merged with its item table.
                    // Otherwise only the other-declaration table is read. All three queries select
                    // the same five columns.
                    if (IsDeclare) {
                        dtDeclareForms = dataBizLogic.SelectGroupTableByNoList("EntDeclareFormsEntity", dataNameGroupItem_DeclareNos, "DeclareNo", new string[] { "DeclareNo", keyTaxItemCode, "EndDate", keyTaxpayerCode, "ReportType" });
                        DataTable dtEntDeclareFormsSBItem = dataBizLogic.SelectGroupTableByNoList("EntDeclareFormsSBItemEntity", dataNameGroupItem_DeclareNos, "DeclareNo", new string[] { "DeclareNo", keyTaxItemCode, "EndDate", keyTaxpayerCode, "ReportType" });
                        // Merge appends the item-table rows into dtDeclareForms, so later filters
                        // search forms and items together.
                        dtDeclareForms.Merge(dtEntDeclareFormsSBItem);

                    } else {
                        dtDeclareForms = dataBizLogic.SelectGroupTableByNoList("OthDeclareFormsEntity", dataNameGroupItem_DeclareNos, "DeclareNo", new string[] { "DeclareNo", keyTaxItemCode, "EndDate", keyTaxpayerCode, "ReportType" });
                    }
                    // Groups the stored rows by DeclareNo and keeps an entry only for batch
                    // declaration numbers that have at least one stored row. The group join
                    // followed by "from form in items" produces nothing for an unmatched number.
                    // Keys come from a distinct list, so ToDictionary receives no duplicates.
                    dicdtDeclareFormDic = (from s in dataNameGroupItem_DeclareNos
                                           join g in dtDeclareForms.AsEnumerable().GroupBy(p => p.Field<string>("DeclareNo")) on s equals g.Key into items
                                           from form in items
                                           select new KeyValuePair<string, DataRow[]>(form.Key, form.ToArray())).ToDictionary(p => p.Key, p => p.Value);
                    // When any declaration maps to null, the user is asked whether to continue.
                    // Declining lists each such DeclareNo as an error and ends the check at once,
                    // before any per-row validation.
                    if (dicdtDeclareFormDic.Where(p=>p.Value == null).Count() > 0 ) {
                        AlertWindow window = null;
                        // Dispatcher.Invoke runs the dialog on the UI thread and waits for it to
                        // close, so window is assigned before YesNoResult is read below.
                        Application.Current.Dispatcher.Invoke(new Action(() => {
                            window = new AlertWindow(AlertWindowType.YesNoNotSElet);
                            window.tbkInfo.Text = "当前导入数据中采集表的部分申报将被视为中间表申报，中间表表单需要进行数据库转录表名维护操作，才能进行查看与统计。";
                            window.Owner = Application.Current.MainWindow;
                            window.ShowDialog();
                        }));
                        // A null result, meaning the dialog was closed without a choice, is
                        // treated the same as No.
                        if (window.YesNoResult == null || (bool)!window.YesNoResult) {
                            StringBuilder sbDicDTNull = new StringBuilder();
                            sbDicDTNull.AppendLine("全量删除申报表体时报错，清空以下税种表记录失败：");
                            foreach (KeyValuePair<string, DataRow[]> varKeyValuePair in dicdtDeclareFormDic) {
                                if (varKeyValuePair.Value == null) {
                                    sbDicDTNull.AppendFormat("税款所属期止不在维护的转录表区间：{0}\r\n", varKeyValuePair.Key);
                                }
                            }
                            strSetsExceptionMsg.AppendLine(string.Format(sbDicDTNull.ToString()));
                            return false;
                        }
                    }

                } else if (SelectedEntityName.Equals(declareDetailEntityName)) {
                    // Same distinct DeclareNo list as in the form branch, used here to fetch only
                    // the stored declarations this batch refers to.
                    List<string> dataNameGroupItem_DeclareNos = dicDataForImportToDB.Values.GroupBy(p => p["DeclareNo"]).Select(p => p.Key.ToString()).ToList();

                    // dtDeclareForms is a field, so a table already loaded by an earlier call or
                    // by CheckTaxpayerDeclared is reused as is, and no new query is made.
                    if (dtDeclareForms == null) {
                        string[] selectColumns = new string[] { "DeclareNo", "ReportYear", "ReportQuarter" };
                        DataTable dtEntDeclareForms = dataBizLogic.SelectGroupTableByNoList("EntDeclareFormsEntity", dataNameGroupItem_DeclareNos, "DeclareNo", selectColumns);
                        DataTable dtEntDeclareFormsSBItem = dataBizLogic.SelectGroupTableByNoList("EntDeclareFormsSBItemEntity", dataNameGroupItem_DeclareNos, "DeclareNo", selectColumns);
                        dtEntDeclareForms.Merge(dtEntDeclareFormsSBItem);
                        // The msg column records where a stored row came from. Enterprise form and
                        // item rows get an empty string, and other-declaration rows get the "企业表体"
                        // marker. Both sets then end up in one table.
                        dtEntDeclareForms.Columns.Add("msg",typeof(string));
                        foreach (DataRow dr in dtEntDeclareForms.Rows) {
                            dr["msg"] = string.Empty;
                        }
                        dtDeclareForms = dataBizLogic.SelectGroupTableByNoList("OthDeclareFormsEntity", dataNameGroupItem_DeclareNos, "DeclareNo", selectColumns);
                        dtDeclareForms.Columns.Add("msg",typeof(string));
                        foreach (DataRow dr in dtDeclareForms.Rows) {
                            dr["msg"] = "企业表体";
                        }
                        dtDeclareForms.Merge(dtEntDeclareForms);
                    }

                    // Left-joins each import row to stored rows on DeclareNo, ReportYear and
                    // ReportQuarter, with the import quarter padded to two digits (for example "3"
                    // becomes "03"). ReportYear and ReportQuarter are compared as objects, so they
                    // match only when the boxed values have the same type and value. Rows with no
                    // match come out once with Row null. A row matching several stored rows comes
                    // out once per match.
                    var joinedItems = from d in dicDataForImportToDB.Values
                                      join r in dtDeclareForms.AsEnumerable()
                                      on new { DeclareNo = d["DeclareNo"].ToString(), ReportYear = d["ReportYear"], ReportQuarter = (object)d["ReportQuarter"].ToString().PadLeft(2, '0') }
                                      equals new { DeclareNo = r.Field<string>("DeclareNo"), ReportYear = r["ReportYear"], ReportQuarter = r["ReportQuarter"] } into items
                                      from r in items.DefaultIfEmpty()
                                      select new { Data = d, Row = r };

                    // Both lists are de-duplicated, so a declaration spread over several import
                    // rows is reported once.
                    List<string> missingDeclares = new List<string>();
                    List<string> otherKindDeclares = new List<string>();
                    foreach (var item in joinedItems) {
                        if (item.Row == null) {
                            string strMissingDeclare = string.Format(message_DeclareDimensionFormat, item.Data["ReportYear"], item.Data["ReportQuarter"], item.Data["DeclareNo"]);
                            if (!missingDeclares.Contains(strMissingDeclare)) {
                                missingDeclares.Add(strMissingDeclare);
                            }
                        } else if (IsDeclare == item.Row["msg"].Equals("企业表体")) {
                            string strOtherKindDeclare = string.Format(message_DeclareDimensionFormat, item.Data["ReportYear"], item.Data["ReportQuarter"], item.Data["DeclareNo"]);
                            if (!otherKindDeclares.Contains(strOtherKindDeclare)) {
                                otherKindDeclares.Add(strOtherKindDeclare);
                            }
                            item.Data["msg"] = item.Row["msg"];
                        } else if (!IsDeclare) {
                            item.Data["msg"] = "企业表体";
                        } else {
                            item.Data["msg"] = "";
                        }
                    }

                    // Missing declarations are errors. The kind-mismatch question is asked only
                    // when no declaration is missing.
                    if (missingDeclares.Count != 0) {
                        strSetsExceptionMsg.AppendLine("以下申报未找到从表记录,无法全量删除,建议剔除重录!");
                        foreach (string strMissingDeclare in missingDeclares) {
                            strSetsExceptionMsg.AppendLine(strMissingDeclare);
                        }
                    } else {
                        // strDeclareKind names the mode currently selected, and it is inserted
                        // into both the confirmation and the mismatch text.
                        string strDeclareKind = !IsDeclare ? message_OthDeclareKind : message_EntDeclareKind;
                        if (otherKindDeclares.Count != 0) {
                            AlertWindow window = null;
                            Application.Current.Dispatcher.Invoke(new Action(() => {
                                window = new AlertWindow(AlertWindowType.YesNoNotSElet);
                                window.tbkInfo.Text = string.Format(message_DeclareKindConfirm, strDeclareKind);
                                window.Owner = Application.Current.MainWindow;
                                window.ShowDialog();
                            }));
                            // Declining adds the mismatched declarations as errors but does not
                            // return. The per-row checks still run, and the final error-length
                            // test makes the result false.
                            if (window.YesNoResult == null || (bool)!window.YesNoResult) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_DeclareKindMismatch, strDeclareKind));
                                foreach (string strOtherKindDeclare in otherKindDeclares) {
                                    strSetsExceptionMsg.AppendLine(strOtherKindDeclare);
                                }
                            }
                        }
                    }
                }
                #endregion 根据SelectedEntityName调用不同的表单处理方法

                // In the study version (TZ), msg defaulting and the period-versus-year check are
                // skipped, and CheckTaxpayerDeclared checks the register table instead of
                // declaration tables.
                bool isStudyVersion = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.TZ;
                DataRow drTaxItem = null;
                CjclEnum collectType = CjclEnum.无;
                // Holds eight-character tax item codes that the fallback lookup in the
                // EntDeclareFormsYFB branch has already confirmed. A later row that carries one of
                // these codes skips both lookups.
                List<string> taxID506 = new List<string>();
                string strmessageIVDataCheckError;
                // Row number used in every message. The first row is reported as 2, the next as 3,
                // and so on, and it is incremented once at the end of each pass.
                int nRowNumber = 2;

                // Rows are visited in the dictionary's enumeration order, which is also the order
                // of the reported row numbers.
                foreach (Dictionary<string, object> strstDataToImport in dicDataForImportToDB.Values) {
                    // Reset for each row so that a tax item or collection type from the previous
                    // row cannot reach CheckInputData for this one.
                    drTaxItem = null;
                    collectType = CjclEnum.无;

                    if (!isStudyVersion) {
                        // Outside the study version, entities not in the header or body name lists
                        // get a default msg that depends on isDeclareHeader.
                        if (isDeclareHeader && !declareHeaderEntityNames.Contains(SelectedEntityName)) {
                            strstDataToImport["msg"] = "";
                        } else if (!isDeclareHeader && !declareBodyEntityNames.Contains(SelectedEntityName)) {
                            strstDataToImport["msg"] = "企业表体";
                        }
                    }

                    //序号检查

                    if (strstDataToImport.Keys.Contains("DeclareOrder")&& !string.IsNullOrWhiteSpace(strstDataToImport["DeclareOrder"].ToString())) {
                        // A non-blank DeclareOrder fails when it has more than four characters
                        // (for example "12345") or contains a non-digit (for example "12a"). A
                        // blank value is not checked.
                        if (strstDataToImport["DeclareOrder"].ToString().Length > 4) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_SerialCheck, nRowNumber));
                        } else if (!Regex.IsMatch(strstDataToImport["DeclareOrder"].ToString(), @"^[0-9]*$")) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_SerialCheck2, nRowNumber));
                        }
                    }


                    // EntCode must be all ASCII digits. The pattern also matches an empty string,
                    // so an empty EntCode passes.
                    if (strstDataToImport.Keys.Contains("EntCode")&& !Regex.IsMatch(strstDataToImport["EntCode"].ToString(), @"^[0-9]*$")) {
                        strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_EntCodeCheck, nRowNumber));
                    }

                    

                    // Pads the quarter to two digits in the row itself (for example 4 becomes
                    // "04") before the later checks and the database write.
                    if (strstDataToImport.Keys.Contains("ReportQuarter"))
                        strstDataToImport["ReportQuarter"] = strstDataToImport["ReportQuarter"].ToString().PadLeft(2, '0');

                    // Compares EndDate as "yyyyMM" text with ReportYear as strings. For example,
                    // EndDate 2023-05-31 gives "202305", which is greater than a ReportYear of
                    // "202304", so the row is flagged. The order is chronological only when
                    // ReportYear is also six digits in yyyyMM form.
                    if (!isStudyVersion && !SelectedEntityName.Equals(periodRangeEntityName)) {
                        if (strstDataToImport.ContainsKey("EndDate") && strstDataToImport.ContainsKey("ReportYear")) {
                            DateTime endDate = CommonFunctions.ToDateTime(strstDataToImport["EndDate"].ToString());
                            if (endDate.ToString("yyyyMM").CompareTo(strstDataToImport["ReportYear"].ToString()) > 0) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodExceedTaxYear, nRowNumber));
                            }
                        }
                    }
                    


                    // Picks the period field for the year and month range test further down:
                    // ReportYear when present, otherwise TaxPeriodEnd.
                    string increasePropKey = string.Empty;
                    if (strstDataToImport.Keys.Contains("ReportYear")) {
                        increasePropKey = "ReportYear";
                    } else if (strstDataToImport.Keys.Contains("TaxPeriodEnd")) {
                        increasePropKey = "TaxPeriodEnd";
                    }

                    // Any character that char.IsNumber rejects produces one message, and the loop
                    // breaks so a code with several letters is reported once.
                    if (strstDataToImport.Keys.Contains(keyTaxpayerCode)) {
                        string strTaxpayerCode = strstDataToImport[keyTaxpayerCode].ToString();
                        foreach (char codeChar in strTaxpayerCode) {
                            if (!char.IsNumber(codeChar)) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxpayerCode]["DisplayName"], message_TaxpayerCodeNotNumber));
                                break;
                            }
                        }
                        // A code and a ReportType that are both empty are reported as a missing
                        // taxpayer code.
                        if (strstDataToImport.Keys.Contains("ReportType") && strstDataToImport[keyTaxpayerCode].ToString().Length == 0 && strstDataToImport["ReportType"].ToString().Length == 0) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxpayerCode]["DisplayName"], message_TaxpayerCodeEmpty));
                        }
                        // The length rules apply only when ReportType is absent or empty. Length
                        // is counted in Encoding.Default bytes. At exactly 21 bytes, the character
                        // at index 18 must equal taxpayerCodeCheckChar and characters 19–20 must
                        // not equal taxpayerCodeInvalidSuffix. Fewer than 21 bytes is a length
                        // error, and more is not flagged here.
                        if (!strstDataToImport.Keys.Contains("ReportType") || strstDataToImport["ReportType"].ToString().Length == 0) {
                            if (Encoding.Default.GetByteCount(strstDataToImport[keyTaxpayerCode].ToString()) == 21) {
                                if (strstDataToImport[keyTaxpayerCode].ToString().Substring(18, 1) != taxpayerCodeCheckChar) {
                                    strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxpayerCode]["DisplayName"], message_TaxpayerCodeCheckCharError));
                                }
                                if (strstDataToImport[keyTaxpayerCode].ToString().Substring(19, 2) == taxpayerCodeInvalidSuffix) {
                                    strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxpayerCode]["DisplayName"], message_TaxpayerCodeSuffixError));
                                }
                            }
                            if (Encoding.Default.GetByteCount(strstDataToImport[keyTaxpayerCode].ToString()) < 21) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxpayerCode]["DisplayName"], message_TaxpayerCodeLengthError));
                            }
                        }
                    }

                    // The value is read as yyyyMM. The first four characters are the year and must
                    // lie between 2001 and 2999; the rest is the month and must be 1–12. For
                    // example, "202313" passes the year test and fails the month test. A non-empty
                    // value shorter than four characters makes Substring throw, and the outer
                    // catch turns that into the generic failure.
                    if (!string.IsNullOrEmpty(strstDataToImport[increasePropKey].ToString())) {

                        int nDeclareQ = CommonFunctions.ToInt(strstDataToImport[increasePropKey].ToString().Substring(0,4));
                        int nDataQ = CommonFunctions.ToInt(strstDataToImport[increasePropKey].ToString().Substring(4));
                        if (nDeclareQ <= 2000 || nDeclareQ >= 3000) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[increasePropKey]["DisplayName"], "的数据格式不正确"));
                        }
                        if (nDataQ < 1 || nDataQ > 12) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[increasePropKey]["DisplayName"], "的数据格式不正确"));
                        }
                    }

                    // For EntDeclareFormsYFB, a failed period check only adds a warning. The tax
                    // item code must resolve, either as given or after being cut from ten
                    // characters to eight.
                    if (SelectedEntityName.Equals("EntDeclareFormsYFB")) {
                        string testTaxPeriodBegin = string.Empty;
                        // Goes to the warning list, so the user can still accept these rows at the
                        // end.
                        if (!batchModifyingPage.CheckYBRZXGMNSRRD(CommonFunctions.ToDateTime(strstDataToImport["EndDate"].ToString()), dateTimeSYzyTax)) {
                            sbPeriodWarningMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute["EndDate"]["DisplayName"], message_IntergrityCheck_TaxPeriodCheck));
                        }

                        // Codes already confirmed in eight-character form are kept to their first
                        // eight characters without another lookup.
                        if (taxID506.Contains(strstDataToImport[keyTaxItemCode].ToString().Trim())) {
                            strstDataToImport[keyTaxItemCode] = strstDataToImport[keyTaxItemCode].ToString().Substring(0, 8);
                        } else if (!CheckAlreayHaveTaxID(strstDataToImport, out drTaxItem, out testTaxPeriodBegin, strstDataToImport["EndDate"].ToString(), strstDataToImport[keyTaxpayerCode].ToString(), strstDataToImport["ReportType"].ToString())) {
                            // Fallback for a ten-character code: the row keeps the first eight
                            // characters. When that shorter code resolves, it is remembered in
                            // taxID506 for later rows.
                            if (strstDataToImport[keyTaxItemCode].ToString().Trim().Length == 10) {
                                strstDataToImport[keyTaxItemCode] = strstDataToImport[keyTaxItemCode].ToString().Substring(0, 8);
                                if (!CheckAlreayHaveTaxID(strstDataToImport, out drTaxItem, strstDataToImport["EndDate"].ToString())) {
                                    strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[testTaxPeriodBegin]["DisplayName"], message_IntergrityCheck_TaxIDErrorInOriginalData));
                                } else {
                                    taxID506.Add(strstDataToImport[keyTaxItemCode].ToString().Trim());
                                }
                            } else {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[testTaxPeriodBegin]["DisplayName"], message_IntergrityCheck_TaxIDErrorInOriginalData));
                            }
                        }
                        // Errors from CheckTaxItemData are reported under the SkssJsrq display
                        // name.
                        if (!CheckTaxItemData(strstDataToImport, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute["SkssJsrq"]["DisplayName"], strmessageIVDataCheckError));
                        }
                        // The department number is validated only when department numbering is
                        // switched on in GlobalSystemParam.
                        if (GlobalSystemParam.IsStartDepartNumber && !CheckDepartNumber(strstDataToImport, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyDepartNumber]["DisplayName"], strmessageIVDataCheckError));
                        }
                    }

                    if (SelectedEntityName.Equals("EntDeclareForms")) {
                        // CalculationType must be one of two fixed identifiers. With the second
                        // identifier TaxBasisAmount must be above zero; with the first it must not
                        // be negative.
                        if (!strstDataToImport["CalculationType"].Equals("98CE926A-0435-6551-7275-AF7E935605E9") && !strstDataToImport["CalculationType"].Equals("98E033D5-01F0-8BDF-2257-764CBB59DA1B")) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute["CalculationType"]["DisplayName"], message_CalculationTypeError));
                        } else {
                            if (strstDataToImport["CalculationType"].Equals("98E033D5-01F0-8BDF-2257-764CBB59DA1B") && CommonFunctions.ToDecimal(strstDataToImport["TaxBasisAmount"].ToString()) <= 0m) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute["TaxBasisAmount"]["DisplayName"], message_TaxBasisAmountNotPositive));
                            }
                            if (strstDataToImport["CalculationType"].Equals("98CE926A-0435-6551-7275-AF7E935605E9") && CommonFunctions.ToDecimal(strstDataToImport["TaxBasisAmount"].ToString()) < 0m) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute["TaxBasisAmount"]["DisplayName"], message_TaxBasisAmountNegative));
                            }
                        }
                        // The account number must be at least 15 bytes in Encoding.Default.
                        if (Encoding.Default.GetByteCount(strstDataToImport[keyAccountNo].ToString()) < 15) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyAccountNo]["DisplayName"], message_AccountNoLengthError));
                        }
                        if (GlobalSystemParam.IsStartDepartNumber && !CheckDepartNumber(strstDataToImport, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyDepartNumber]["DisplayName"], strmessageIVDataCheckError));
                        }

                        // Set by the CheckAlreayHaveTaxID overload with an out key. It names the
                        // attribute whose display name the tax-item error shows.
                        string strTaxItemKey = string.Empty;
                        // A declare number that had no stored form is absent from the dictionary
                        // and is handled by the else branch below.
                        if (dicdtDeclareFormDic.ContainsKey(strstDataToImport["DeclareNo"].ToString()) && dicdtDeclareFormDic[strstDataToImport["DeclareNo"].ToString()] != null) {
                            // Finds the stored rows for this declaration and tax item code, with
                            // both values escaped for the filter expression. When none match and
                            // the code has ten characters, the row is cut to eight characters and
                            // the search is repeated. The shortened code stays in the row.
                            DataRow[] drDeclareForms = dtDeclareForms.Select(string.Format(filterDeclareNoTaxItem, EscapeFilterValue(strstDataToImport["DeclareNo"]), EscapeFilterValue(strstDataToImport[keyTaxItemCode])));
                            if (drDeclareForms.Count() < 1 && strstDataToImport[keyTaxItemCode].ToString().Trim().Length == 10) {
                                strstDataToImport[keyTaxItemCode] = strstDataToImport[keyTaxItemCode].ToString().Substring(0, 8);
                                drDeclareForms = dtDeclareForms.Select(string.Format(filterDeclareNoTaxItem, EscapeFilterValue(strstDataToImport["DeclareNo"]), EscapeFilterValue(strstDataToImport[keyTaxItemCode])));
                            }
                            if (drDeclareForms.Count() < 1) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxItemCode]["DisplayName"], message_TaxItemNotInDeclare));
                            } else {
                                DataRow drDeclareForm = drDeclareForms.FirstOrDefault();
                                DataRow drBestTaxItem = null;
                                // With several matching stored rows, each pass runs the tax item
                                // lookup. The row whose taxItemIdColumn has the lowest decimal
                                // value wins; for example, IDs 30 then 12 keep 12. drDeclareForm
                                // changes only when a later pass lowers that minimum.
                                if (drDeclareForms.Count() > 1) {
                                    foreach (DataRow drCandidate in drDeclareForms) {
                                        if (!CheckAlreayHaveTaxID(strstDataToImport, out drTaxItem, out strTaxItemKey, drDeclareForm["EndDate"].ToString(), drDeclareForm[keyTaxpayerCode].ToString(), drDeclareForm["ReportType"].ToString()) && strstDataToImport[keyTaxItemCode].ToString().Trim().Length == 10) {
                                            strstDataToImport[keyTaxItemCode] = strstDataToImport[keyTaxItemCode].ToString().Substring(0, 8);
                                            CheckAlreayHaveTaxID(strstDataToImport, out drTaxItem, drDeclareForm["EndDate"].ToString());
                                        }
                                        if (drTaxItem != null) {
                                            if (drBestTaxItem == null) {
                                                drBestTaxItem = drTaxItem;
                                            } else if (CommonFunctions.ToDecimal(drTaxItem[taxItemIdColumn].ToString()) < CommonFunctions.ToDecimal(drBestTaxItem[taxItemIdColumn].ToString())) {
                                                drBestTaxItem = drTaxItem;
                                                drDeclareForm = drCandidate;
                                            }
                                        }
                                    }
                                    // drTaxItem stays null when no pass produced a tax item row,
                                    // which leads to the error branch below.
                                    drTaxItem = drBestTaxItem;
                                } else if (!CheckAlreayHaveTaxID(strstDataToImport, out drTaxItem, out strTaxItemKey, drDeclareForm["EndDate"].ToString(), drDeclareForm[keyTaxpayerCode].ToString(), drDeclareForm["ReportType"].ToString()) && strstDataToImport[keyTaxItemCode].ToString().Trim().Length == 10) {
                                    strstDataToImport[keyTaxItemCode] = strstDataToImport[keyTaxItemCode].ToString().Substring(0, 8);
                                    CheckAlreayHaveTaxID(strstDataToImport, out drTaxItem, drDeclareForm["EndDate"].ToString());
                                }

                                // currentTaxItemCode holds the code after any shortening and is
                                // passed to Get_tz_slWM.
                                currentTaxItemCode = strstDataToImport[keyTaxItemCode].ToString();
                                if (drTaxItem != null) {
                                    // With the first identifier, the tax item's own calculation
                                    // type must agree and TaxRateItem must be present. The rate is
                                    // then compared with the quantity-price column first and the
                                    // value-price column second, and the first equal column sets
                                    // collectType. For example, a rate of 5 with a quantity price
                                    // of 5 gives 从量定价. In both cases TaxID is set to the rate
                                    // value.
                                    if (strstDataToImport["CalculationType"].ToString().Equals("98CE926A-0435-6551-7275-AF7E935605E9")) {
                                        if (!drTaxItem[taxItemCalculationTypeColumn].Equals("98CE926A-0435-6551-7275-AF7E935605E9")) {
                                            strSetsExceptionMsg.AppendLine(string.Format(message_RowCheckFormat, nRowNumber, message_TaxItemCalculationTypeMismatch));
                                        } else if (string.IsNullOrEmpty(strstDataToImport["TaxRateItem"].ToString())) {
                                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute["TaxRateItem"]["DisplayName"], message_TaxRateItemEmpty));
                                        } else {
                                            // An empty item name is filled from the source item
                                            // name before the rate is matched.
                                            if (string.IsNullOrEmpty(strstDataToImport[keyItemName].ToString())) {
                                                strstDataToImport[keyItemName] = strstDataToImport[keyItemSourceName].ToString();
                                            }
                                            if (CommonFunctions.ToDecimal(strstDataToImport["TaxRateItem"].ToString()) == CommonFunctions.ToDecimal(drTaxItem[quantityPriceColumn].ToString())) {
                                                collectType = CjclEnum.从量定价;
                                                strstDataToImport["TaxID"] = CommonFunctions.ToDecimal(strstDataToImport["TaxRateItem"].ToString());
                                            } else if (CommonFunctions.ToDecimal(strstDataToImport["TaxRateItem"].ToString()) == CommonFunctions.ToDecimal(drTaxItem[valuePriceColumn].ToString())) {
                                                collectType = CjclEnum.从价定额;
                                                strstDataToImport["TaxID"] = CommonFunctions.ToDecimal(strstDataToImport["TaxRateItem"].ToString());
                                            } else {
                                                strSetsExceptionMsg.AppendLine(string.Format(message_RowCheckFormat, nRowNumber, message_TaxRateItemMismatch));
                                            }
                                        }
                                    } else if (strstDataToImport["CalculationType"].ToString().Equals("98E033D5-01F0-8BDF-2257-764CBB59DA1B")) {
                                        // With the second identifier, values come from the
                                        // Get_tz_slWM lookup when it returns entries. Otherwise
                                        // they come from the tax item row.
                                        string strWMCode = strstDataToImport[keyWMCode].ToString();
                                        Dictionary<string, string> dicMatchItemtb_slWM = SimplifyMergeTax.Get_tz_slWM(wmQueryType, strstDataToImport[keyTaxItemCode].ToString(), currentTaxItemCode, strstDataToImport["DeclareNo"].ToString(), drTaxItem[taxItemRateColumn].ToString(), drTaxItem[taxItemIdColumn].ToString(), strWMCode, drDeclareForm["EndDate"].ToString(), wmQueryFlag, "", 0m, strstDataToImport[keyItemSourceName].ToString());
                                        if (dicMatchItemtb_slWM != null && dicMatchItemtb_slWM.Count > 0) {
                                            // Both conditions must hold, so only an empty value is
                                            // filled and a value entered in the file is kept.
                                            // Lookup values may be comma-separated lists, and only
                                            // the first is used; for example, "0.03,0.05" gives
                                            // 0.03.
                                            if (string.IsNullOrEmpty(strstDataToImport["TaxRateItem"].ToString()) && CommonFunctions.ToDecimal(strstDataToImport["TaxRateItem"].ToString()) == 0.0m) {
                                                strstDataToImport["TaxRateItem"] = CommonFunctions.ToDecimal(dicMatchItemtb_slWM["TaxRateItem"].Split(',')[0]);
                                            }
                                            if (string.IsNullOrEmpty(strstDataToImport["TaxID"].ToString()) && CommonFunctions.ToDecimal(strstDataToImport["TaxID"].ToString()) == 0.0m) {
                                                strstDataToImport["TaxID"] = CommonFunctions.ToDecimal(dicMatchItemtb_slWM["TaxID"].Split(',')[0]);
                                            }
                                        } else {
                                            // With no lookup result, the rate and TaxID come
                                            // straight from the tax item row, again only when the
                                            // row left them empty.
                                            if (string.IsNullOrEmpty(strstDataToImport["TaxRateItem"].ToString()) && CommonFunctions.ToDecimal(strstDataToImport["TaxRateItem"].ToString()) == 0.0m) {
                                                strstDataToImport["TaxRateItem"] = drTaxItem[taxItemRateColumn];
                                            }
                                            if (string.IsNullOrEmpty(strstDataToImport["TaxID"].ToString()) && CommonFunctions.ToDecimal(strstDataToImport["TaxID"].ToString()) == 0.0m) {
                                                strstDataToImport["TaxID"] = drTaxItem[taxItemIdColumn];
                                            }
                                        }
                                    }
                                } else {
                                    strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[strTaxItemKey]["DisplayName"], message_IntergrityCheck_TaxIDErrorInOriginalData));
                                }
                            }
                        } else {
                            // Rows whose declaration had no stored form get field checks instead.
                            // With the second identifier, TaxRateItem is required and TaxID must
                            // appear in validIDs. SinglePayment and TaxName must not be blank.
                            if (strstDataToImport["CalculationType"].Equals("98E033D5-01F0-8BDF-2257-764CBB59DA1B") && string.IsNullOrWhiteSpace(strstDataToImport["TaxRateItem"].ToString())) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxRateItemError, nRowNumber, EntityAttribute["TaxRateItem"]["DisplayName"]));
                            }
                            if (strstDataToImport["CalculationType"].Equals("98E033D5-01F0-8BDF-2257-764CBB59DA1B") && !validIDs.Contains(CommonFunctions.ToDecimal(strstDataToImport["TaxID"].ToString()))) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_TaxIDNotValid, nRowNumber, EntityAttribute["TaxID"]["DisplayName"], strValidIDs));
                            }
                            if (string.IsNullOrWhiteSpace(strstDataToImport["SinglePayment"].ToString())) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_FieldEmpty, nRowNumber, EntityAttribute["SinglePayment"]["DisplayName"]));
                            }
                            if (string.IsNullOrWhiteSpace(strstDataToImport["TaxName"].ToString())) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_FieldEmpty, nRowNumber, EntityAttribute["TaxName"]["DisplayName"]));
                            }
                        }
                    }

                    // Register rows must belong to a declared or registered taxpayer. Their
                    // primary, secondary and extra codes must also exist in the code tables.
                    if (SelectedEntityName.Equals(registerEntityName)) {
                        CheckTaxpayerDeclared(strSetsExceptionMsg, dicDataForImportToDB, strstDataToImport, isStudyVersion, nRowNumber);
                        if (!CheckCodeInTable(codeTableName, new string[] { primaryCodeColumn }, keyPrimaryCode, strstDataToImport[keyPrimaryCode].ToString(), strstDataToImport, true, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyPrimaryCode]["DisplayName"], strmessageIVDataCheckError));
                        }
                        if (!CheckCodeInTable(codeTableName, new string[] { secondaryCodeColumn }, keySecondaryCode, strstDataToImport[keySecondaryCode].ToString(), strstDataToImport, true, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keySecondaryCode]["DisplayName"], strmessageIVDataCheckError));
                        }
                        if (!CheckCodeInTable(extraCodeTableName, new string[] { extraCodeNameColumn, extraCodeValueColumn }, keyExtraCode, strstDataToImport[keyExtraCode].ToString(), strstDataToImport, true, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyExtraCode]["DisplayName"], strmessageIVDataCheckError));
                        }
                    }

                    if (SelectedEntityName.Equals("EntDeclareFormsSBItem")) {
                        // As in the YFB branch, a failed period check only adds a warning.
                        if (!batchModifyingPage.CheckYBRZXGMNSRRD(CommonFunctions.ToDateTime(strstDataToImport["EndDate"].ToString()), dateTimeSYzyTax)) {
                            sbPeriodWarningMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute["EndDate"]["DisplayName"], message_IntergrityCheck_TaxPeriodCheck));
                        }

                        if (string.IsNullOrWhiteSpace(strstDataToImport["TaxPeriodBegin"].ToString())) { 
                            // A blank TaxPeriodBegin is set to the last day of the ReportYear
                            // month. For example, "202302" parses to 2023-02-01, and adding one
                            // month then subtracting a day gives 2023-02-28. The value stored is a
                            // DateTime. ReportYear in any format other than yyyyMM makes
                            // ParseExact throw, which the outer catch reports.
                            strstDataToImport["TaxPeriodBegin"] = DateTime.ParseExact(strstDataToImport["ReportYear"].ToString(), "yyyyMM", null).AddMonths(1).AddDays(-1);
                        }

                        // The belong year must equal the report year or the year before. For
                        // example, ReportYear "202401" accepts 2024 and 2023 and rejects 2022.
                        int nReportYear = CommonFunctions.ToInt(strstDataToImport["ReportYear"].ToString().Substring(0, 4));
                        int nBelongYear = CommonFunctions.ToInt(strstDataToImport[keyBelongYear].ToString());
                        if (nBelongYear != nReportYear && nBelongYear != nReportYear - 1) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyBelongYear]["DisplayName"], message_BelongYearError));
                        }

                        string strTaxItemKey = string.Empty;
                        // Same lookup as elsewhere: first with the full code, then, for a
                        // ten-character code, with its first eight characters. The shortened code
                        // stays in the row.
                        if (!CheckAlreayHaveTaxID(strstDataToImport, out drTaxItem, out strTaxItemKey, strstDataToImport["EndDate"].ToString(), strstDataToImport[keyTaxpayerCode].ToString(), strstDataToImport["ReportType"].ToString())) {
                            if (strstDataToImport[keyTaxItemCode].ToString().Trim().Length == 10) {
                                strstDataToImport[keyTaxItemCode] = strstDataToImport[keyTaxItemCode].ToString().Substring(0, 8);
                                if (!CheckAlreayHaveTaxID(strstDataToImport, out drTaxItem, strstDataToImport["EndDate"].ToString())) {
                                    strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[strTaxItemKey]["DisplayName"], message_TaxItemNotFound));
                                }
                            } else {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[strTaxItemKey]["DisplayName"], message_TaxItemNotFound));
                            }
                        }

                        // Levy rate and TaxID are filled only when empty. They come from the
                        // Get_tz_slSC result when it has entries, otherwise from the tax item row.
                        // Unlike the WM path, lookup values are stored unsplit.
                        if (drTaxItem != null) {
                            Dictionary<string, string> dicMatchItemtb_slSC = SimplifyMergeTax.Get_tz_slSC(strstDataToImport[keyTaxItemCode].ToString(), drTaxItem[taxItemRateColumn].ToString(), drTaxItem[taxItemIdColumn].ToString(), strstDataToImport["EndDate"].ToString());
                            if (dicMatchItemtb_slSC!=null&& dicMatchItemtb_slSC.Count > 0) {
                                if (string.IsNullOrEmpty(strstDataToImport[keyLevyRate].ToString()) && CommonFunctions.ToDecimal(strstDataToImport[keyLevyRate].ToString())==0.0m) { 
                                    strstDataToImport[keyLevyRate] = dicMatchItemtb_slSC["TaxRateItem"];
                                }
                                if (string.IsNullOrEmpty(strstDataToImport["TaxID"].ToString()) && CommonFunctions.ToDecimal(strstDataToImport["TaxID"].ToString())==0.0m) {
                                    strstDataToImport["TaxID"] = dicMatchItemtb_slSC["TaxID"];
                                }
                            } else {
                                if (string.IsNullOrEmpty(strstDataToImport[keyLevyRate].ToString()) && CommonFunctions.ToDecimal(strstDataToImport[keyLevyRate].ToString()) == 0.0m) {
                                    strstDataToImport[keyLevyRate] = drTaxItem[taxItemRateColumn];
                                }
                                if (string.IsNullOrEmpty(strstDataToImport["TaxID"].ToString()) && CommonFunctions.ToDecimal(strstDataToImport["TaxID"].ToString()) == 0.0m) {
                                    strstDataToImport["TaxID"] = drTaxItem[taxItemIdColumn];
                                }
                            }
                        }

                        if (!CheckTaxItemData(strstDataToImport, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute["SkssJsrq"]["DisplayName"], strmessageIVDataCheckError));
                        }

                        // The fixed code in SkssJsrq and the amount pattern must go together. The
                        // pattern is NSAmount at most zero with the adjust amount below zero.
                        // Trace: NSAmount 0, adjust -5, no code gives the first error. NSAmount
                        // 100 with the code gives the second error. NSAmount 0, adjust -5 with the
                        // code passes.
                        if (CommonFunctions.ToDecimal(strstDataToImport["NSAmount"].ToString())<=0 && CommonFunctions.ToDecimal(strstDataToImport[keyAdjustAmount].ToString())< 0 && !strstDataToImport["SkssJsrq"].ToString().ToUpper().Contains("199051010000001555")) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_NSAmountError, nRowNumber));
                        } else if (!(CommonFunctions.ToDecimal(strstDataToImport["NSAmount"].ToString())<=0 && CommonFunctions.ToDecimal(strstDataToImport[keyAdjustAmount].ToString())<0)) {
                            if (strstDataToImport["SkssJsrq"].ToString().ToUpper().Contains("199051010000001555")) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_NSAmountError2, nRowNumber));
                            }
                        }

                        if (!CheckCodeInTable(codeTableName, new string[] { primaryCodeColumn }, keyPrimaryCode, strstDataToImport[keyPrimaryCode].ToString(), strstDataToImport, true, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyPrimaryCode]["DisplayName"], strmessageIVDataCheckError));
                        }
                    }

                    // Period-range rows need a valid range from EndDate to keyEndDateTo.
                    // FixTaxItemCode then normalizes the tax item code in the row.
                    if (SelectedEntityName.Equals(periodRangeEntityName)) {
                        if (!CheckDateRange(strstDataToImport, "EndDate", keyEndDateTo)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyEndDateTo]["DisplayName"], message_DateRangeError));
                        }
                        FixTaxItemCode(strstDataToImport, keyTaxItemCode);
                    }

                    if (SelectedEntityName.Equals("OthDeclareFormsSBItem")) {
                        string identityKey = string.Empty;
                        // The identity field is ReportType when filled, otherwise the taxpayer
                        // code. The register table is queried once per identity field for all
                        // batch values and cached in dicRegisterTables, and later rows only filter
                        // that cached table.
                        if (strstDataToImport["ReportType"].ToString().Length > 0) {
                            identityKey = "ReportType";
                        } else if (strstDataToImport[keyTaxpayerCode].ToString().Length > 0) {
                            identityKey = keyTaxpayerCode;
                        }
                        if (!dicRegisterTables.ContainsKey(identityKey)) {
                            List<string> identityValues = dicDataForImportToDB.Values.GroupBy(p => p[identityKey]).Select(p => p.Key.ToString()).ToList();
                            dicRegisterTables[identityKey] = dataBizLogic.SelectGroupTableByNoList(registerTableName, identityValues, identityKey, new string[] { identityKey, "ReportYear" });
                        }
                        if (!string.IsNullOrEmpty(identityKey)) {
                            if (dicRegisterTables[identityKey].AsEnumerable().Where(p => p[identityKey].ToString().Equals(strstDataToImport[identityKey].ToString())).Count() < 1) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[identityKey]["DisplayName"], message_TaxpayerNotRegisteredByIdentity));
                            }
                        }
                    }

                    // Register-detail rows need a declared or registered taxpayer and valid
                    // secondary, detail and primary codes.
                    if (SelectedEntityName.Equals(registerDetailEntityName)) {
                        CheckTaxpayerDeclared(strSetsExceptionMsg, dicDataForImportToDB, strstDataToImport, isStudyVersion, nRowNumber);
                        if (!CheckCodeInTable(codeTableName, new string[] { secondaryCodeColumn }, keySecondaryCode, strstDataToImport[keySecondaryCode].ToString(), strstDataToImport, true, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keySecondaryCode]["DisplayName"], strmessageIVDataCheckError));
                        }
                        if (!CheckCodeInTable(detailCodeTableName, new string[] { detailCodeColumn }, keyDetailCode, strstDataToImport[keyDetailCode].ToString(), strstDataToImport, true, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyDetailCode]["DisplayName"], strmessageIVDataCheckError));
                        }
                        if (!CheckCodeInTable(codeTableName, new string[] { primaryCodeColumn }, keyPrimaryCode, strstDataToImport[keyPrimaryCode].ToString(), strstDataToImport, true, out strmessageIVDataCheckError)) {
                            strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyPrimaryCode]["DisplayName"], strmessageIVDataCheckError));
                        }
                    }

                    // The generic input check runs only while no error has been collected for the
                    // whole batch, because strSetsExceptionMsg is shared across rows. After the
                    // first error, later rows skip it. When it fails, each column in
                    // checkColumnNames is checked on its own so the message can name the failing
                    // field.
                    if (strSetsExceptionMsg.Length == 0 && !CheckInputData(_selectedTableName, strstDataToImport, collectType)) {

                        strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck, nRowNumber));
                        foreach (string strColumn in checkColumnNames) {
                            if (strstDataToImport.ContainsKey(strColumn) && !dataInputChecker.CheckInputData(EntityAttribute, strColumn, strstDataToImport[strColumn].ToString(), ref strCheckMsg, true, _selectedTableName)) {
                                strSetsExceptionMsg.AppendLine(string.Format(message_FieldIntergrityCheck, nRowNumber,EntityAttribute[strColumn]["DisplayName"], strCheckMsg));
                            }
                        }
                    }

                    // ZSAmount of 10000 or more is rejected for OthDeclareFormsSBItem; 9999.99
                    // passes.
                    if (SelectedEntityName.Equals("OthDeclareFormsSBItem") && CommonFunctions.ToDecimal(strstDataToImport["ZSAmount"].ToString()) >= 10000) {
                        strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_OthDeclareFormsSBItemCheck, nRowNumber));
                    }

                    nRowNumber += 1;
                    
                }

                // Any error fails the check before warnings are shown, so the user is asked about
                // period warnings only when the batch is otherwise clean.
                if (strSetsExceptionMsg.Length > 0) {
                    return false;
                }

                if (sbPeriodWarningMsg.Length > 0) {
                    AlertWindow window = null;
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        window = new AlertWindow(AlertWindowType.YesNoNotSElet);
                        window.tbkInfo.Text = message_PeriodWarningConfirm;
                        window.Owner = Application.Current.MainWindow;
                        window.ShowDialog();
                    }));
                    // Declining turns the collected warnings into error text, so the caller can
                    // show why the import stopped.
                    if (window.YesNoResult == null || (bool)!window.YesNoResult) {
                        strSetsExceptionMsg.Append(sbPeriodWarningMsg);
                        return false;
                    }
                }

                return true;

            } catch(Exception ex) {
                // Any exception is logged and reported with a generic message. Text collected
                // before the exception stays in the builder.
                CommonFunctions.WriteExceptionLog(ex, message_RoutingChecking);
                strSetsExceptionMsg.AppendLine(message_RoutingCheckingFailed);
                return false;
            }
        }

        /// <summary>
        /// Adds an error when no stored row has this row's taxpayer code and ReportYear. The source
        /// table is the register table in the study version, otherwise the declaration tables. Each
        /// source is queried once for all distinct taxpayer codes in the batch and then reused for
        /// every row.
        /// </summary>
        private void CheckTaxpayerDeclared(StringBuilder strSetsExceptionMsg, Dictionary<string, Dictionary<string, object>> dicDataForImportToDB, Dictionary<string, object> strstDataToImport, bool isStudyVersion, int nRowNumber) {
            if (isStudyVersion) {
                // The register table is cached under the taxpayer-code key. Later calls for the
                // same batch, and for later batches in the same instance, filter the cached table
                // instead of querying again.
                if (!dicRegisterTables.ContainsKey(keyTaxpayerCode)) {
                    List<string> taxpayerCodes = dicDataForImportToDB.Values.GroupBy(p => p[keyTaxpayerCode]).Select(p => p.Key.ToString()).ToList();
                    dicRegisterTables[keyTaxpayerCode] = dataBizLogic.SelectGroupTableByNoList(registerTableName, taxpayerCodes, keyTaxpayerCode, new string[] { keyTaxpayerCode, "ReportYear" });
                }
                if (dicRegisterTables[keyTaxpayerCode].Select(string.Format(filterTaxpayerCodeYear, EscapeFilterValue(strstDataToImport[keyTaxpayerCode]), EscapeFilterValue(strstDataToImport["ReportYear"]))).Length == 0) {
                    strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxpayerCode]["DisplayName"], message_TaxpayerNotRegistered));
                }
            } else {
                // dtDeclareForms is loaded here only when still null. If IntegrityCheck or an
                // earlier call has filled it, that table is filtered as it is. IsDBTS swaps in the
                // dbts table names.
                if (dtDeclareForms == null) {
                    List<string> taxpayerCodes = dicDataForImportToDB.Values.GroupBy(p => p[keyTaxpayerCode]).Select(p => p.Key.ToString()).ToList();
                    if (IsDeclare) {
                        string strDeclareTable = "EntDeclareFormsEntity";
                        string strDeclareItemTable = "EntDeclareFormsSBItemEntity";
                        if (IsDBTS) {
                            strDeclareTable = dbtsEntDeclareTableName;
                            strDeclareItemTable = dbtsEntDeclareItemTableName;
                        }
                        dtDeclareForms = dataBizLogic.SelectGroupTableByNoList(strDeclareTable, taxpayerCodes, keyTaxpayerCode, new string[] { keyTaxpayerCode, "ReportYear" });
                        DataTable dtDeclareItems = dataBizLogic.SelectGroupTableByNoList(strDeclareItemTable, taxpayerCodes, keyTaxpayerCode, new string[] { keyTaxpayerCode, "ReportYear" });
                        dtDeclareForms.Merge(dtDeclareItems);
                    } else {
                        string strDeclareTable = "OthDeclareFormsEntity";
                        if (IsDBTS) {
                            strDeclareTable = dbtsOthDeclareTableName;
                        }
                        dtDeclareForms = dataBizLogic.SelectGroupTableByNoList(strDeclareTable, taxpayerCodes, keyTaxpayerCode, new string[] { keyTaxpayerCode, "ReportYear" });
                    }
                }
                // The same taxpayer-and-year filter is used in both modes. Only the message
                // differs, so that IsDBTS users are told the declaration is missing from the dbts
                // tables.
                if (dtDeclareForms.Select(string.Format(filterTaxpayerCodeYear, EscapeFilterValue(strstDataToImport[keyTaxpayerCode]), EscapeFilterValue(strstDataToImport["ReportYear"]))).Length == 0) {
                    if (IsDBTS) {
                        strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxpayerCode]["DisplayName"], message_TaxpayerNotInDbtsDeclare));
                    } else {
                        strSetsExceptionMsg.AppendLine(string.Format(message_IntergrityCheck_TaxPeriodCheck3, nRowNumber, EntityAttribute[keyTaxpayerCode]["DisplayName"], message_TaxpayerNotRegistered));
                    }
                }
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted literal of a DataTable.Select
        /// filter; for example, ab'c becomes ab''c. Null becomes an empty string.
        /// </summary>
        private static string EscapeFilterValue(object value) {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }


    }
}
