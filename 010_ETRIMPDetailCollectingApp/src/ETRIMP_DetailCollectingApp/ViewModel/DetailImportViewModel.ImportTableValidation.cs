/*
 * Validates a spreadsheet-style DataTable against the field definitions and converts each accepted
 * row into a dictionary, adding it to importRows. It first matches the table's columns to the
 * importable fields, then normalises and checks every cell row by row. Errors are written to the
 * shared StringBuilder EJs8aifyMi, and any text in it makes the method return false. It finishes
 * with KKBg6n88rp over the collected rows.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    internal partial class DetailImportViewModel : ObservableObject
    {
        private bool ValidateImportTable(DataTable table, Dictionary<string, Dictionary<string, object>> importRows)
        {
            // J6l8ijJpMu is created on first use and kept for later calls.
            if (this.J6l8ijJpMu == null) this.J6l8ijJpMu = new ETRIMP_BusinessLogic.BatchModifying();

            string closeYear = (string)this.wMx8sGpWID;

            // Fields listed here are dropped from the table below instead of being required.
            this.z6qjDLyyiR = WelsaBexApp.ViewModel.DetailCollectingViewModel.instance.IsNotImportField(this.SelectedEntityName);

            if (table.Rows.Count == 0)
            {
                ((StringBuilder)this.EJs8aifyMi).AppendLine("데이터가 없습니다.");
                return false;
            }

            foreach (Dictionary<string, string> field in this.ALF8QFEZti.Values)
            {
                // Only fields marked IMPT_YN "y" (any case) take part, and STC_COL_ID "k" is
                // excluded.
                if (field["IMPT_YN"].ToLower().Equals("y") && !field["STC_COL_ID"].Equals("k"))
                {
                    if (this.z6qjDLyyiR.Contains(field["STC_COL_ID"]))
                    {
                        if (table.Columns.Contains(field["ENTY_COL_NM"])) table.Columns.Remove(field["ENTY_COL_NM"]);
                    }
                    else if (!table.Columns.Contains(field["ENTY_COL_NM"]))
                    {
                        // The mismatch heading is written once, then each missing column name goes
                        // on its own line.
                        if (((StringBuilder)this.EJs8aifyMi).Length == 0)
                        {
                            ((StringBuilder)this.EJs8aifyMi).AppendLine("양식이 일치하지 않습니다.");
                        }
                        ((StringBuilder)this.EJs8aifyMi).AppendLine(field["ENTY_COL_NM"]);
                    }
                    else
                    {
                        // Renaming display names to STC_COL_ID lets the per-cell lookups in
                        // KWYgmoxqtv() match by column ID.
                        table.Columns[field["ENTY_COL_NM"]].ColumnName = field["STC_COL_ID"];
                    }
                }
            }

            // Row checks are skipped when the column layout already failed.
            if (((StringBuilder)this.EJs8aifyMi).Length > 0) return false;

            // 데이터 유효성 check
            var sb = 1;
            string checkTip = null;
            foreach (DataRow row in table.Rows)
            {
                sb++;
                var dic = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                {
                    // Every cell is trimmed in place, including columns that have no metadata.
                    row[column.ColumnName]
                        = row[column.ColumnName]
                                .ToString().Trim();

                    // Columns without an entry in KWYgmoxqtv() are neither checked nor copied into
                    // the row dictionary.
                    if (this.KWYgmoxqtv().ContainsKey(column.ColumnName))
                    {
                        var dataType = this.KWYgmoxqtv()[column.ColumnName]["CDV_SBL_TPEENM"];

                        if (!string.IsNullOrEmpty(row[column.ColumnName].ToString()))
                        {
                            // For example "12" becomes "0012". Blank codes are not padded.
                            if (column.ColumnName == "HJTG_CD") row[column.ColumnName] = row[column.ColumnName].ToString().PadLeft(4, '0');
                            if (column.ColumnName == "JIJI_NO_CD") row[column.ColumnName] = row[column.ColumnName].ToString().PadLeft(2, '0');
                        }

                        if (!dic.Keys.Contains(column.ColumnName))
                        {
                            // Values in columns listed in gol8vJaHUl are stored in upper case.
                            if (((IEnumerable<string>)this.gol8vJaHUl).Contains(column.ColumnName))
                            {
                                dic.Add(column.ColumnName, row[column.ColumnName].ToString().ToUpper());
                            }
                            else
                            {
                                dic.Add(column.ColumnName, row[column.ColumnName].ToString());
                            }
                        }

                        if (this.KWYgmoxqtv()[column.ColumnName]["CDV_SBL_TPEENM"].ToUpper().Contains("DATE") && !string.IsNullOrEmpty(dic[column.ColumnName].ToString()))
                        {
                            DateTime date;
                            // A value that parses is rewritten as yyyyMMdd digits. One that does
                            // not is left as typed, for CheckInputData to judge.
                            bool ValidDate = DateTime.TryParse(dic[column.ColumnName].ToString(), out date);
                            if (ValidDate)
                            {
                                dic[column.ColumnName] = date.ToString("yyyyMMdd");
                            }
                        }

                        var hodongNaeyuk = "P_HODG_MYONG_NA, TRN_ATERI, TRN_NA, TRN_NAENG, JGYO_NA, GYO_JNG_NA,";

                        // The trailing comma in the search keeps "TRN_NA" from matching inside
                        // "TRN_NAENG".
                        bool skipCheck = ((string)this.Tst81DN8tG).Equals("dj108p2")
                            && hodongNaeyuk.Contains(string.Format("{0},", column.ColumnName))
                            && string.IsNullOrWhiteSpace(dic[column.ColumnName].ToString());

                        // The check is skipped for HJTG_CD, for [FIXSTR] types, and for blank
                        // values in columns listed in QMw8BAlFuY.
                        if (!skipCheck && !column.ColumnName.Equals("HJTG_CD") && !dataType.Contains("[FIXSTR]") && (!((IEnumerable<string>)this.QMw8BAlFuY).Contains(column.ColumnName) || !string.IsNullOrWhiteSpace(dic[column.ColumnName].ToString())))
                        {
                            if (!((ETRIMP_BusinessLogic.BatchModifying)this.J6l8ijJpMu).CheckInputData(this.KWYgmoxqtv(), column.ColumnName, dic[column.ColumnName].ToString(), ref checkTip, true, closeYear))
                            {
                                ((StringBuilder)this.EJs8aifyMi).AppendLine(string.Format("[{0}]행의 [{1}] {2}", sb, this.KWYgmoxqtv()[column.ColumnName]["ENTY_COL_NM"], checkTip));
                                // On failure the rest of this column's handling is skipped, so a
                                // blank date keeps no default. The row is still added below.
                                continue;
                            }
                        }

                        if (string.IsNullOrEmpty(dic[column.ColumnName].ToString()) && this.KWYgmoxqtv()[column.ColumnName]["CDV_SBL_TPEENM"].ToUpper().Contains("DATE"))
                        {
                            // Blank date cells default to 19000101.
                            dic[column.ColumnName] = "19000101";
                        }
                    }
                }

                // Each row gets a new 32-hex-digit GUID under the key column, which also serves as
                // its key in importRows.
                dic.Add((string)this.NSC8PedPNw, Guid.NewGuid().ToString("N"));

                importRows.Add(dic[(string)this.NSC8PedPNw].ToString(), dic);
            }

            if (((StringBuilder)this.EJs8aifyMi).Length > 0) return false;

            // The final check must both leave no messages and return true.
            bool see = this.KKBg6n88rp((StringBuilder)this.EJs8aifyMi, importRows);

            if (((StringBuilder)this.EJs8aifyMi).Length > 0) return false;
            if (!see) return false;

            return true;
        }
    }
}
