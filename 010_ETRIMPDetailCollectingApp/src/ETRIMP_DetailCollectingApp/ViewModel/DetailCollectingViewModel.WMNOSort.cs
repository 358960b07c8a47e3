/*
 * Assigns sequential serial numbers to the detail rows that match the current collection item and
 * writes them back through batched SQL. The runtime type of AsEntity and IsDeclare choose the
 * serial column. A filter fragment is built from the escaped CodeValue and ReportMemberCode, and
 * _dataBizLogic loads the matching rows with it. Under the Auto_Continuous serial type, numbering
 * is handed to Order_sbno_ldlpno and the method returns early; otherwise each row gets an update
 * carrying a chained GetSerialString value. Statements collect in the shared _sqlStatements list
 * and run in one ExcuteSql call, and any exception is logged and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using DetailEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using TorvoNix;
using MahApps.Metro.Controls.Dialogs;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// Returns true once the statements have run, or when no rows needed numbering; it returns
        /// false only when an exception is caught and logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool WMNOSort()
        {
            var flag = false;
            try
            {
                // The list is a shared field, so it is cleared first; otherwise statements left
                // from an earlier call would be executed again.
                _sqlStatements.Clear();
                var errorMsg = "获取明细失败";
                var reportHeaderStr = string.Empty;
                var serialId = string.Empty;
                var serialNum = string.Empty;
                var headerType = AsEntity.GetType().Name;
                switch (headerType)
                {
                    case "zljsdMain":
                        if (IsDeclare)
                            serialId = "ldlpno";
                        else
                            serialId = "ldlcode";
                        serialNum = "ldlno";
                        break;
                    case "zljsdMain_fecshy":
                        if (IsDeclare)
                            serialId = "ldlpno_zl_fecshy";
                        else
                            serialId = "ldlcode_zl_fecshy";
                        serialNum = "zl_fecshy_xh";
                        break;
                    default:
                        // For any type not listed above, the serial column comes from this lookup;
                        // a result that is not a string leaves serialId null, which later takes
                        // the sb_no path.
                        serialId = Utils.GetPrintOrder("序列号字段", AsEntity.GetType().Name) as string;
                        break;
                }

                // Every fragment begins with "and" and ends with a space, and each value passes
                // through EscapeSqlValue before it is formatted in.
                if (!string.IsNullOrEmpty(serialId))
                {
                    if (IsDeclare)
                    {
                        // This is a substring test, so "ldlpno" uses the 8-character LDLCODE
                        // prefix, while a declare-mode "ldlpno_zl_fecshy" is not contained in
                        // "ldlpno" and gets the 12-character prefix.
                        if ("ldlpno".Contains(serialId))
                            reportHeaderStr = string.Format("and (ldtotalweight+ldtotalnumber) > 0 and SUBSTR(LDLCODE,1,8)+'{0}{1}' ", EscapeSqlValue(ImportanceCommanCollectionItem.CodeValue), EscapeSqlValue(ImportanceCommanCollectionItem.ReportMemberCode));
                        else
                            reportHeaderStr = string.Format("and (ldtotalweight+ldtotalnumber) > 0 and SUBSTR(LDLCODE,1,12)+'{0}{1}' ", EscapeSqlValue(ImportanceCommanCollectionItem.CodeValue), EscapeSqlValue(ImportanceCommanCollectionItem.ReportMemberCode));
                    }
                    else if (",ldlpno_zl_fecshy,".Contains("," + serialId + ","))
                    {
                        // The comma wrapping makes this an exact match; in non-declare mode the
                        // switch only yields ldlcode names, so only a name from the GetPrintOrder
                        // lookup can reach here.
                        reportHeaderStr = string.Format("and SUBSTR(LDLCODE_zl_fecshy,1,12)+'{0}{1}' ", EscapeSqlValue(ImportanceCommanCollectionItem.CodeValue), EscapeSqlValue(ImportanceCommanCollectionItem.ReportMemberCode));
                    }
                    else
                    {
                        // Covers the other non-declare serial columns, such as ldlcode and
                        // ldlcode_zl_fecshy.
                        reportHeaderStr = string.Format("and LDLCODE-LBOCODE+'{0}{1}' ", EscapeSqlValue(ImportanceCommanCollectionItem.CodeValue), EscapeSqlValue(ImportanceCommanCollectionItem.ReportMemberCode));
                    }
                }
                else
                {
                    // With no serial column, rows are matched on sb_no against CodeValue alone,
                    // and ReportMemberCode is not used.
                    reportHeaderStr = string.Format("and sb_no = '{0}' ", EscapeSqlValue(ImportanceCommanCollectionItem.CodeValue));
                }

                DataSet headerDS = null;
                // The serial type decides whether numbering is delegated (Auto_Continuous) and
                // whether the Auto_NoBtlFlag row filters apply below.
                var serialType = new OptionXmlCommon().XmlSerialType;
                if (!string.IsNullOrEmpty(serialId) && "ldlpno".Contains(serialId))
                {
                    // The match is a substring test against "ldlpno", not equality, so any
                    // non-empty serialId contained in that text takes this branch.
                    headerDS = (DataSet)_dataBizLogic.ReflectReturnValueByName(serialId, reportHeaderStr);
                    try
                    {
                        // Under Auto_Continuous the per-row numbering below is skipped; the method
                        // returns true here after the finally has disposed headerDS.
                        if (serialType == ETRIMP_Common.CommonEnum.SerialTypeEnum.Auto_Continuous.ToString())
                        {
                            // _sqlStatements was cleared at entry, so it holds only the statements
                            // built in this call.
                            _sqlStatements.AddRange(_dataBizLogic.Order_sbno_ldlpno(serialId, serialNum, headerDS));
                            if (_sqlStatements.Count > 0)
                            {
                                _dataBizLogic.ExcuteSql(_sqlStatements);
                            }
                            flag = true;
                            return flag;
                        }
                    }
                    finally
                    {
                        headerDS?.Dispose();
                    }
                }
                else if (!string.IsNullOrEmpty(serialId) && "ldlpno_zl_fecshy".Contains(serialId))
                {
                    // "ldlpno" was already caught above, so this takes names contained in
                    // "ldlpno_zl_fecshy" other than "ldlpno", and the loader gets the "_fecshy"
                    // suffix.
                    headerDS = (DataSet)_dataBizLogic.ReflectReturnValueByName(serialId, reportHeaderStr, "_fecshy");
                    try
                    {
                        if (serialType == ETRIMP_Common.CommonEnum.SerialTypeEnum.Auto_Continuous.ToString())
                        {
                            _sqlStatements.AddRange(_dataBizLogic.Order_sbno_ldlpno(serialId, serialNum, headerDS));
                            if (_sqlStatements.Count > 0)
                            {
                                _dataBizLogic.ExcuteSql(_sqlStatements);
                            }
                            flag = true;
                            return flag;
                        }
                    }
                    finally
                    {
                        headerDS?.Dispose();
                    }
                }
                else
                {
                    // Every other case, including a null or empty serialId, loads with an empty
                    // suffix.
                    headerDS = (DataSet)_dataBizLogic.ReflectReturnValueByName(serialId, reportHeaderStr, "");
                }

                // A null set, a set with no tables or an empty first table skips numbering, and
                // the method still returns true.
                if (headerDS != null && headerDS.Tables.Count > 0 && headerDS.Tables[0].Rows.Count > 0)
                {
                    // The condition reduces to this: take this branch unless the area code is
                    // 75723 and serialId is exactly "zljsdMain", a value that only the
                    // GetPrintOrder lookup can produce.
                    if ((ETRIMP_Common.GlobalSystemParam.TheAreaCode == "75723"
                        && serialId != "zljsdMain")
                        || ETRIMP_Common.GlobalSystemParam.TheAreaCode != "75723")
                    {
                        if (string.IsNullOrEmpty(serialId))
                        {
                            // Each filter names a single column as a boolean condition. The checks
                            // run in order, so ldlcode and ldlno get btljsfreeflag1 whatever the
                            // serial type.
                            headerDS.Tables[0].DefaultView.RowFilter = "btljsflag";
                        }
                        else if (serialId == "ldlcode" || serialId == "ldlno")
                        {
                            headerDS.Tables[0].DefaultView.RowFilter = "btljsfreeflag1";
                        }
                        else if (serialType == ETRIMP_Common.CommonEnum.SerialTypeEnum.Auto_NoBtlFlag.ToString() && serialId == "ldlpno")
                        {
                            headerDS.Tables[0].DefaultView.RowFilter = "btljsfreeflag";
                        }
                        else if (serialType == ETRIMP_Common.CommonEnum.SerialTypeEnum.Auto_NoBtlFlag.ToString() && serialId == "ldlpno_zl_fecshy")
                        {
                            headerDS.Tables[0].DefaultView.RowFilter = "flowidfreeflag";
                        }
                        else
                        {
                            // Any other combination, for example ldlcode_zl_fecshy, keeps every
                            // row.
                            headerDS.Tables[0].DefaultView.RowFilter = string.Empty;
                        }

                        var serialString = string.Empty;
                        // ToTable copies the filtered rows into a new table, which the finally
                        // below disposes.
                        var rows = headerDS.Tables[0].DefaultView.ToTable();
                        try
                        {
                            if (serialId == "ldlpno")
                            {
                                foreach (DataRow reportRow in rows.Rows)
                                {
                                    // GetSerialString is fed its own previous result, starting
                                    // from an empty string, so serials chain row by row: the
                                    // second row's value is derived from the first row's, and so
                                    // on.
                                    serialString = _dataBizLogic.GetSerialString(serialString);
                                    // Each update is keyed by the name of the first column and
                                    // this row's value in that column.
                                    _sqlStatements.Add(_dataBizLogic.UpdateCommonSqlText(
                                        serialId, serialString,
                                        headerDS.Tables[0].Columns[0].ColumnName, reportRow[0].ToString()));
                                    // The same serial is also written to zljsdMainxh, which gives
                                    // two statements per row.
                                    _sqlStatements.Add(_dataBizLogic.UpdateCommonSqlText(
                                        "zljsdMainxh", serialString,
                                        headerDS.Tables[0].Columns[0].ColumnName, reportRow[0].ToString()));
                                }
                            }
                            else if (serialId == "ldlpno_zl_fecshy")
                            {
                                foreach (DataRow reportRow in rows.Rows)
                                {
                                    serialString = _dataBizLogic.GetSerialString(serialString);
                                    _sqlStatements.Add(_dataBizLogic.UpdateCommonSqlText(
                                        serialId, serialString,
                                        headerDS.Tables[0].Columns[0].ColumnName, reportRow[0].ToString()));
                                    // As in the ldlpno branch, the serial is written a second
                                    // time, here to zljsdMain_fecshyxh.
                                    _sqlStatements.Add(_dataBizLogic.UpdateCommonSqlText(
                                        "zljsdMain_fecshyxh", serialString,
                                        headerDS.Tables[0].Columns[0].ColumnName, reportRow[0].ToString()));
                                }
                            }
                            else
                            {
                                foreach (DataRow reportRow in rows.Rows)
                                {
                                    serialString = _dataBizLogic.GetSerialString(serialString);
                                    _sqlStatements.Add(_dataBizLogic.UpdateCommonSqlText(
                                        serialId, serialString,
                                        headerDS.Tables[0].Columns[0].ColumnName, reportRow[0].ToString()));
                                }
                            }
                        }
                        finally
                        {
                            rows?.Dispose();
                        }
                    }
                    else
                    {
                        // One UpdateCommonSqlText(id) statement is built for each distinct,
                        // non-blank Id; for example, Ids A, A, blank, B produce two statements,
                        // for A and B.
                        var serialList = new List<string>();
                        foreach (DataRow reportRow in headerDS.Tables[0].Rows)
                        {
                            if (string.IsNullOrWhiteSpace(reportRow["Id"].ToString()))
                                continue;
                            if (serialList.Contains(reportRow["Id"].ToString()))
                                continue;
                            serialList.Add(reportRow["Id"].ToString());
                            _sqlStatements.Add(_dataBizLogic.UpdateCommonSqlText(reportRow["Id"].ToString()));
                        }
                        if (serialList.Count > 0)
                        {
                            // SelectMaxSb_no receives the statements built so far, and a non-blank
                            // result seeds the sb_no chain; a blank one leaves only the Id
                            // statements to run.
                            var sbNo = _dataBizLogic.SelectMaxSb_no(_sqlStatements);
                            if (!string.IsNullOrWhiteSpace(sbNo))
                            {
                                // Clearing the filter makes ToTable copy every row of the loaded
                                // table.
                                headerDS.Tables[0].DefaultView.RowFilter = string.Empty;
                                var rows = headerDS.Tables[0].DefaultView.ToTable();
                                try
                                {
                                    foreach (DataRow reportRow in rows.Rows)
                                    {
                                        // Rows whose Id was collected above are skipped, so with
                                        // Ids A, A, blank, B only the blank-Id row gets a new
                                        // sb_no from the chain.
                                        if (serialList.Contains(reportRow["Id"].ToString()))
                                            continue;
                                        sbNo = _dataBizLogic.GetSerialString(sbNo);
                                        _sqlStatements.Add(_dataBizLogic.UpdateSbNoSqlText(
                                            serialId, sbNo,
                                            headerDS.Tables[0].Columns[0].ColumnName, reportRow[0].ToString()));
                                    }
                                }
                                finally
                                {
                                    rows?.Dispose();
                                }
                            }
                        }
                    }
                }

                // Statements from the per-row branches are sent here in one batch; an empty list
                // sends nothing.
                if (_sqlStatements.Count > 0)
                {
                    _dataBizLogic.ExcuteSql(_sqlStatements);
                }

                flag = true;
            }
            catch (Exception ex)
            {
                // Any failure, including one from the loader or from ExcuteSql, is logged and
                // reported as false instead of propagating; statements built before the failure
                // stay in _sqlStatements until the next call clears them.
                ExceptionHandleHelper.logError(ex, "序列化明细");
                flag = false;
            }
            return flag;
        }

    }
}
