/*
 * Validates and normalises records in place, where each record is a dictionary from column key to
 * value. Each problem adds a line to a caller-supplied StringBuilder, and each validator returns
 * true only when that builder is empty afterwards. Both validators first wait for the shared
 * codesLoaded flag. They then add every column from columnDefinitions to each record, reformat
 * date-like columns, check values and copy lookup results from code tables into the record. The
 * lookups go through FindCmCodeRow, FindTdCodeRow and FindBiCodeRow, which query the cmcode,
 * tdcode and bicode tables via SelectRows and keep each answer, misses included, in instance
 * dictionaries shared across calls.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace TelriRix.ViewModel
{
    using System.Text;

    public partial class ReadInViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 验证进口数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateRecords(System.Text.StringBuilder errorLog, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>> records)
        {
            // Every record is changed in place, so callers see normalised dates and copied lookup
            // values even when false is returned. Lines are only ever appended to errorLog, never
            // cleared, so any text already in errorLog on entry also makes the result false.
            try
            {
                int row;
                // Row numbers in messages start at 2 and rise by one per record, in the
                // dictionary's enumeration order; for example, the third record is reported as row
                // 4.
                row = 2;
                
                bool r;
                System.DateTime gDateTime;
                // Blocks the calling thread, polling every 500 ms, until codesLoaded is true. The
                // lookups below read the code tables, and this loop has no other exit.
                for (
                ; (this.codesLoaded == false)
                ; 
                )
                {
                    System.Threading.Thread.Sleep(500);
                }
                foreach (Dictionary<string, object> rowItem in records.Values)
                {
                    // Each column definition is a string map whose value under
                    // DecryptPayloadText(2666) is a record key. Adding absent keys as empty
                    // strings lets every defined column be indexed below without a missing-key
                    // exception.
                    foreach (System.Collections.Generic.Dictionary<string, string> m in this.columnDefinitions.Values)
                    {
                        if ((rowItem.ContainsKey(m[Resources2.CryptoHelper.DecryptPayloadText(2666)]) == false))
                        {
                            rowItem.Add(m[Resources2.CryptoHelper.DecryptPayloadText(2666)], string.Empty);
                        }
                        // A column counts as a date when its definition value under
                        // DecryptPayloadText(19338), upper-cased, contains text 27342. A non-empty
                        // value that DateTime.TryParse accepts is rewritten with format 2058, an
                        // unparseable one is left unchanged, and an empty one is replaced with
                        // text 2558.
                        if (m[Resources2.CryptoHelper.DecryptPayloadText(19338)].ToUpper().Contains(Resources2.CryptoHelper.DecryptPayloadText(27342)))
                        {
                            if ((string.IsNullOrEmpty(rowItem[m[Resources2.CryptoHelper.DecryptPayloadText(2666)]].ToString()) == false))
                            {
                                r = System.DateTime.TryParse(rowItem[m[Resources2.CryptoHelper.DecryptPayloadText(2666)]].ToString(), out gDateTime);
                                if (r)
                                {
                                    rowItem[m[Resources2.CryptoHelper.DecryptPayloadText(2666)]] = gDateTime.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                                }
                            }
                            else
                            {
                                rowItem[m[Resources2.CryptoHelper.DecryptPayloadText(2666)]] = Resources2.CryptoHelper.DecryptPayloadText(2558);
                            }
                        }
                    }
                    // Lengths 8 through 12 inclusive pass. A 7-character value logs message 27362
                    // with the row, 8 and 12 pass, and 13 fails. An empty value skips the check.
                    if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString()) == false))
                    {
                        if (((rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString().Length < 8) 
                                    || (rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString().Length > 12)))
                        {
                            errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27362), row));
                        }
                    }

                    System.Data.DataRow gRow;
                    // The cm lookup runs even for an empty code. A found row fills column 11724
                    // and column 11740 only where they are still blank, so values already in the
                    // record are kept.
                    gRow = this.FindCmCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString());
                    if ((gRow != null))
                    {
                        if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11724)].ToString()) == true))
                        {
                            rowItem[Resources2.CryptoHelper.DecryptPayloadText(11724)] = gRow[Resources2.CryptoHelper.DecryptPayloadText(11724)].ToString();
                        }
                        if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11740)].ToString()) == true))
                        {
                            rowItem[Resources2.CryptoHelper.DecryptPayloadText(11740)] = gRow[Resources2.CryptoHelper.DecryptPayloadText(11740)].ToString();
                        }
                    }

                    // The td lookup is skipped for a blank value. A non-blank code with no
                    // matching row logs message 27402; otherwise column 3342 is copied from the
                    // matched row.
                    if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12042)].ToString()) == false))
                    {
                        System.Data.DataRow xRequirements;
                        xRequirements = this.FindTdCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12042)].ToString());
                        if ((xRequirements == null))
                        {
                            errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27402), row));
                        }
                        else
                        {
                            rowItem[Resources2.CryptoHelper.DecryptPayloadText(3342)] = xRequirements[Resources2.CryptoHelper.DecryptPayloadText(3342)].ToString();
                        }
                    }

                    System.Data.DataRow xBarCode;
                    // Unlike the td check, an empty value here is not skipped: any value with no
                    // bicode match logs message 27438. A match copies column 27478 into the
                    // record.
                    xBarCode = this.FindBiCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11654)].ToString());
                    if ((xBarCode == null))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27438), row));
                    }
                    else
                    {
                        rowItem[Resources2.CryptoHelper.DecryptPayloadText(27478)] = xBarCode[Resources2.CryptoHelper.DecryptPayloadText(27478)].ToString();
                    }
                    row = (row + 1);
                }
                // Success is judged only by whether errorLog is empty, not by a local error count.
                if ((errorLog.Length > 0))
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // An exception, such as indexing a fixed column that the record lacks, is logged
                // and reported as one generic line with no row number. Records processed before
                // the failure stay modified.
                CommonFunctions.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(27494));
                errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(19602)));
                return false;
            }
        }
        
        /// <summary>
        /// 验证出口数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateDetailRecords(System.Text.StringBuilder errorLog, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>> records)
        {
            // Same contract as ValidateRecords: records are modified in place, each problem
            // appends a line to errorLog, and the result is true only when errorLog ends up empty.
            try
            {
                int row;
                row = 2;
                
                string[] TransTypes;
                // These are the allowed values for three coded columns. Each list starts with
                // string.Empty, so a blank value passes. TransTypes accepts one more text, 4828,
                // than ENavmod and SpecialMode, which hold the same three entries.
                TransTypes = new string[] {
                        string.Empty,
                        Resources2.CryptoHelper.DecryptPayloadText(2890),
                        Resources2.CryptoHelper.DecryptPayloadText(4828),
                        Resources2.CryptoHelper.DecryptPayloadText(27514)};
                
                string[] ENavmod;
                ENavmod = new string[] {
                        string.Empty,
                        Resources2.CryptoHelper.DecryptPayloadText(2890),
                        Resources2.CryptoHelper.DecryptPayloadText(27514)};
                
                string[] SpecialMode;
                SpecialMode = new string[] {
                        string.Empty,
                        Resources2.CryptoHelper.DecryptPayloadText(2890),
                        Resources2.CryptoHelper.DecryptPayloadText(27514)};
                
                bool r;
                System.DateTime gDateTime;
                for (
                ; (this.codesLoaded == false)
                ; 
                )
                {
                    // Polls every 500 ms until codesLoaded is true, before any table lookup runs.
                    System.Threading.Thread.Sleep(500);
                }
                foreach (Dictionary<string, object> rowItem in records.Values)
                {
                    // The padding and date-normalising pass runs before any check, so every
                    // defined column can be indexed by the checks below.
                    foreach (System.Collections.Generic.Dictionary<string, string> m in this.columnDefinitions.Values)
                    {
                        if ((rowItem.ContainsKey(m[Resources2.CryptoHelper.DecryptPayloadText(2666)]) == false))
                        {
                            rowItem.Add(m[Resources2.CryptoHelper.DecryptPayloadText(2666)], string.Empty);
                        }
                        if (m[Resources2.CryptoHelper.DecryptPayloadText(19338)].ToUpper().Contains(Resources2.CryptoHelper.DecryptPayloadText(27342)))
                        {
                            if ((string.IsNullOrEmpty(rowItem[m[Resources2.CryptoHelper.DecryptPayloadText(2666)]].ToString()) == false))
                            {
                                r = System.DateTime.TryParse(rowItem[m[Resources2.CryptoHelper.DecryptPayloadText(2666)]].ToString(), out gDateTime);
                                if (r)
                                {
                                    rowItem[m[Resources2.CryptoHelper.DecryptPayloadText(2666)]] = gDateTime.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                                }
                            }
                            else
                            {
                                rowItem[m[Resources2.CryptoHelper.DecryptPayloadText(2666)]] = Resources2.CryptoHelper.DecryptPayloadText(2558);
                            }
                        }
                    }
                    // Left-pads column 2916 to two characters with '0' before comparing, so "5"
                    // becomes "05" and an empty value becomes "00"; longer values are not
                    // truncated. A padded value equal to text 2278 or text 16004 logs message
                    // 27520.
                    rowItem[Resources2.CryptoHelper.DecryptPayloadText(2916)] = rowItem[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString().PadLeft(2, '0');
                    if (
                    rowItem[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString().Equals(Resources2.CryptoHelper.DecryptPayloadText(2278))
                                || rowItem[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString().Equals(Resources2.CryptoHelper.DecryptPayloadText(16004)))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27520), row));
                    }
                    // At least one of columns 11708 and 26818 must be non-empty. The cross-fill
                    // below can only copy a code when one of the two is present.
                    if (((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString()) == true) 
                                && (string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(26818)].ToString()) == true)))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27550), row));
                    }
                    // Column 27598 receives the same object as column 11870, but only when 11870
                    // exists; otherwise 27598 keeps whatever the record held.
                    if (rowItem.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(11870)))
                    {
                        rowItem[Resources2.CryptoHelper.DecryptPayloadText(27598)] = rowItem[Resources2.CryptoHelper.DecryptPayloadText(11870)];
                    }
                    // Membership uses exact, case-sensitive string comparison through
                    // Enumerable.Contains on the value's ToString text.
                    if ((Enumerable.Contains(TransTypes, rowItem[Resources2.CryptoHelper.DecryptPayloadText(27616)].ToString()) == false))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27634), row));
                    }
                    if ((Enumerable.Contains(ENavmod, rowItem[Resources2.CryptoHelper.DecryptPayloadText(27664)].ToString()) == false))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27682), row));
                    }
                    if ((Enumerable.Contains(SpecialMode, rowItem[Resources2.CryptoHelper.DecryptPayloadText(27712)].ToString()) == false))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27730), row));
                    }
                    // object.Equals on the stored value matches when it is a string equal to text
                    // 4828. For that trans type, column 27760 converted with
                    // CommonFunctions.ToDecimal must be above zero; for example, 0 or -1 logs
                    // message 27776.
                    if ((rowItem[Resources2.CryptoHelper.DecryptPayloadText(27616)].Equals(Resources2.CryptoHelper.DecryptPayloadText(4828))) && (ETRIMP_Common.CommonFunctions.ToDecimal(rowItem[Resources2.CryptoHelper.DecryptPayloadText(27760)].ToString()) <= new decimal(0)))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27776), row));
                    }
                    // Both code columns follow the same 8-to-12-character rule. The checks run on
                    // the values as given, before the cross-fill below.
                    if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(26818)].ToString()) == false))
                    {
                        if (((rowItem[Resources2.CryptoHelper.DecryptPayloadText(26818)].ToString().Length < 8) 
                                    || (rowItem[Resources2.CryptoHelper.DecryptPayloadText(26818)].ToString().Length > 12)))
                        {
                            errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27820), row));
                        }
                    }
                    if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString()) == false))
                    {
                        if (((rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString().Length < 8) 
                                    || (rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString().Length > 12)))
                        {
                            errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27362), row));
                        }
                    }
                    // Cross-fill: a blank 11708 takes the 26818 value, then a blank 26818 takes
                    // the 11708 value, so both hold the same code when only one was supplied. For
                    // example, 11708 empty and 26818 "12345678" leaves both "12345678".
                    if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString()) == true))
                    {
                        rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)] = rowItem[Resources2.CryptoHelper.DecryptPayloadText(26818)];
                    }
                    if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(26818)].ToString()) == true))
                    {
                        rowItem[Resources2.CryptoHelper.DecryptPayloadText(26818)] = rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)];
                    }

                    System.Data.DataRow gRow;
                    // Unlike ValidateRecords, a match here always overwrites column 11724. It also
                    // writes the row's 11740 value into column 27114, whatever the record held.
                    gRow = this.FindCmCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString());
                    if ((gRow != null))
                    {
                        rowItem[Resources2.CryptoHelper.DecryptPayloadText(11724)] = gRow[Resources2.CryptoHelper.DecryptPayloadText(11724)].ToString();
                        rowItem[Resources2.CryptoHelper.DecryptPayloadText(27114)] = gRow[Resources2.CryptoHelper.DecryptPayloadText(11740)].ToString();
                    }

                    System.Data.DataRow oRow;
                    // A second cm lookup by the 26818 code fills column 27030 only when that
                    // column is still blank.
                    oRow = this.FindCmCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(26818)].ToString());
                    if (((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(27030)].ToString()) == true) 
                                && (oRow != null)))
                    {
                        rowItem[Resources2.CryptoHelper.DecryptPayloadText(27030)] = oRow[Resources2.CryptoHelper.DecryptPayloadText(11724)].ToString();
                    }
                    
                    System.Data.DataRow xRequirements;
                    // Same td rule as in ValidateRecords: skipped when blank, message 27402 on no
                    // match, otherwise column 3342 is copied.
                    if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12042)].ToString()) == false))
                    {
                        xRequirements = this.FindTdCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12042)].ToString());
                        if ((xRequirements == null))
                        {
                            errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27402), row));
                        }
                        else
                        {
                            rowItem[Resources2.CryptoHelper.DecryptPayloadText(3342)] = xRequirements[Resources2.CryptoHelper.DecryptPayloadText(3342)].ToString();
                        }
                    }

                    System.Data.DataRow fBarCode;
                    // Column 11682 must match a bicode row even when empty. Columns 12154, 11574
                    // and 12200 below log an error only when non-empty, though their lookups run
                    // either way and cache the result.
                    fBarCode = this.FindBiCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11682)].ToString());
                    if ((fBarCode == null))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27438), row));
                    }

                    System.Data.DataRow zBarCode;
                    zBarCode = this.FindBiCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12154)].ToString());
                    if (((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12154)].ToString()) == false) 
                                && (zBarCode == null)))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27864), row));
                    }

                    System.Data.DataRow xGoodsType;
                    xGoodsType = this.FindBiCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11574)].ToString());
                    if (((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(11574)].ToString()) == false) 
                                && (xGoodsType == null)))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27900), row));
                    }

                    System.Data.DataRow eGoodsType;
                    eGoodsType = this.FindBiCodeRow(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12200)].ToString());
                    if (((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12200)].ToString()) == false) 
                                && (eGoodsType == null)))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(27940), row));
                    }
                    // These four columns are overwritten unconditionally with fixed values,
                    // discarding anything read in for them.
                    rowItem[Resources2.CryptoHelper.DecryptPayloadText(27980)] = string.Empty;
                    rowItem[Resources2.CryptoHelper.DecryptPayloadText(26162)] = string.Empty;
                    rowItem[Resources2.CryptoHelper.DecryptPayloadText(24124)] = Resources2.CryptoHelper.DecryptPayloadText(17650);
                    rowItem[Resources2.CryptoHelper.DecryptPayloadText(16258)] = Resources2.CryptoHelper.DecryptPayloadText(17650);
                    // Column 27998 defaults to text 28016 only when it is blank.
                    if ((string.IsNullOrEmpty(rowItem[Resources2.CryptoHelper.DecryptPayloadText(27998)].ToString()) == true))
                    {
                        rowItem[Resources2.CryptoHelper.DecryptPayloadText(27998)] = Resources2.CryptoHelper.DecryptPayloadText(28016);
                    }
                    // Columns 12138 and 28062 must convert to a non-zero decimal. Unlike the 27760
                    // check, negative values pass here.
                    if ((ETRIMP_Common.CommonFunctions.ToDecimal(rowItem[Resources2.CryptoHelper.DecryptPayloadText(12138)].ToString()) == new decimal(0)))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(28026), row));
                    }
                    if ((ETRIMP_Common.CommonFunctions.ToDecimal(rowItem[Resources2.CryptoHelper.DecryptPayloadText(28062)].ToString()) == new decimal(0)))
                    {
                        errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(28078), row));
                    }
                    row = (row + 1);
                }
                if ((errorLog.Length > 0))
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                // Same handling as ValidateRecords, with the same log context text 27494 and the
                // same generic message without a row number.
                CommonFunctions.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(27494));
                errorLog.AppendLine(string.Format(Resources2.CryptoHelper.DecryptPayloadText(19602)));
                return false;
            }
        }
        
        /// <summary>
        /// 获取海关商品编码行
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Data.DataRow FindCmCodeRow(string code)
        {
            // Results are kept per code in cmCodeCache, including null for a miss, so a code that
            // matched nothing is not queried again. The cache lives on the instance, so results
            // persist across validation calls.
            System.Data.DataRow[] dataRows;
            if ((this.cmCodeCache.ContainsKey(code) == false))
            {
                // Queries cmcode through SelectRows with a filter built from LookupText(28118) and
                // the code, plus a second LookupText(28146) argument. Only the first returned row
                // is kept, so when several rows match, the order SelectRows returns decides which
                // one is used.
                dataRows = ((System.Data.DataRow[])(SelectRows(this.cmcode, FormatWithArg(LookupText(28118), code), LookupText(28146))));
                if ((dataRows.Length > 0))
                {
                    this.cmCodeCache[code] = dataRows[0];
                }
                else
                {
                    this.cmCodeCache[code] = null;
                }
            }
            // The key is always present here, because the branch above adds it on a cache miss.
            return this.cmCodeCache[code];
        }
        
        /// <summary>
        /// 获取检验检疫编码行
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Data.DataRow FindTdCodeRow(string code)
        {
            // Same caching scheme as FindCmCodeRow, against tdcode and kept in DedPartDt.
            // SelectRows receives only the filter built from LookupText(28176) and the code.
            System.Data.DataRow[] dataRows;
            if ((this.DedPartDt.ContainsKey(code) == false))
            {
                dataRows = ((System.Data.DataRow[])(SelectRows(this.tdcode, FormatWithArg(LookupText(28176), code))));
                if ((dataRows.Length > 0))
                {
                    this.DedPartDt[code] = dataRows[0];
                }
                else
                {
                    this.DedPartDt[code] = null;
                }
            }
            return this.DedPartDt[code];
        }
        
        /// <summary>
        /// 获取 bicode 编码行
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Data.DataRow FindBiCodeRow(string code)
        {
            // Same caching scheme against bicode, kept in biCodeCache. ValidateDetailRecords calls
            // this for four columns per record, empty values included, so codes repeated across
            // rows are served from the cache.
            System.Data.DataRow[] dataRows;
            if ((this.biCodeCache.ContainsKey(code) == false))
            {
                dataRows = ((System.Data.DataRow[])(SelectRows(this.bicode, FormatWithArg(LookupText(28204), code))));
                if ((dataRows.Length > 0))
                {
                    this.biCodeCache[code] = dataRows[0];
                }
                else
                {
                    this.biCodeCache[code] = null;
                }
            }
            return this.biCodeCache[code];
        }
    }
}
