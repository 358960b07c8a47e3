/*
 * Assigns declaration numbers (sbno) to source rows and builds the SQL that writes them.
 * AssociationNoOrderBy picks a starting number from lx and the period. It reads four source tables
 * and a list of declaration keys. For each key, AppendSqlForRows adds one update per matching row,
 * and the number advances after each key. All statements run together in one batch.
 * OrderSbnoLdlpno and Order_sbno_ldlpno renumber rows that share a group key: the counter restarts
 * for each group, and the statements go into a caller-supplied list instead of being executed
 * here. Update_Order_sbno assembles each of those update statements. DeclarationWM passes an
 * export request to declarationDataLogic according to the configured enterprise export type.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CryptoUtilities;
using Entities;
using ETRIMP_Common;
using EvmeBex;

#endregion

namespace DradaZo
{

    public partial class IntelligentReportDataCheckLogic
    {
        #region 2.8	校验2源数据表是否与界面一致     整编渝北

        /// <summary>
        ///     更新源数据表中的申报表编号 sbno
        /// </summary>
        /// <returns></returns>
        public int AssociationNoOrderBy(string sb_ym, string sb_pc, int lx, string dp, string tdcodeTag,
                                        string customText)
        {
            var sqlList = new List<string>();
            string prefix = string.Empty;
            long No = 0;

            // Each lx case builds the first number from a different mix of the period, the batch
            // (sb_pc), dp, customText and resource text. Convert.ToInt64 throws if the result is
            // not all digits or does not fit in a long. An lx value with no case leaves No at 0.
            switch (lx)
            {
                case 1:
                    // Substring(2, 4) needs sb_ym to be at least 6 characters. For example,
                    // "202403" gives "2403", and with sb_pc "1" the prefix is "24031".
                    prefix = string.Concat(sb_ym.Substring(2, 4), sb_pc);
                    No = Convert.ToInt64(GetResourceString(87672));
                    break;
                case 5:
                    No = Convert.ToInt64(string.Format(GetResourceString(55334), customText));
                    break;
                case 2:
                    No = Convert.ToInt64(string.Format(GetResourceString(640422), sb_ym.Substring(2, 4),
                        GetResourceString(640440)));
                    break;
                case 3:
                    // Takes the second character of the normalized sb_pc, so sb_pc needs at least
                    // two characters after NormalizeText.
                    No = Convert.ToInt64(string.Concat(sb_ym.Substring(2, 4),
                        ((string)NormalizeText(sb_pc)).Substring(1, 1), dp, GetResourceString(640454)));
                    break;
                case 6:
                    // dp is left-padded to two digits, so "3" becomes "03".
                    No = Convert.ToInt64(string.Concat(sb_ym.Substring(2, 4), dp.PadLeft(2, '0'),
                        GetResourceString(87672)));
                    break;
                case 4:
                    No = Convert.ToInt64(string.Format(GetResourceString(640464), tdcodeTag,
                        sb_ym.Substring(2, 4), GetResourceString(640454), GetResourceString(24292)));
                    break;
                case 0:
                    No = Convert.ToInt64(string.Concat(sb_ym, GetResourceString(87672)));
                    break;
            }

            string[] paramArr = new string[5];
            paramArr[0] = GetResourceString(640492);
            paramArr[1] = sb_ym;
            paramArr[2] = GetResourceString(431270);
            paramArr[3] = sb_pc;
            paramArr[4] = GetResourceString(26024);
            // The five pieces form a format string that mixes in sb_ym and sb_pc. The three
            // queries below fill its placeholders with different resource pairs.
            string sqlFormat = string.Concat(paramArr);

            DataTable dt_1 = dataOperate.Query(string.Format(sqlFormat, GetResourceString(44476),
                GetResourceString(640562))).Tables[0];
            DataTable dt_2 = dataOperate.Query(string.Format(sqlFormat, GetResourceString(44524),
                GetResourceString(640596))).Tables[0];
            DataTable dt_3 = dataOperate.Query(string.Format(sqlFormat, GetResourceString(49970),
                GetResourceString(640630))).Tables[0];
            // The fourth query is filtered by sb_ym only, not by sb_pc.
            DataTable dt_4 = dataOperate.Query(string.Format(
                string.Concat(GetResourceString(640492), sb_ym, GetResourceString(26024)),
                GetResourceString(49602), GetResourceString(640664))).Tables[0];

            string[] queryParts = new string[5];
            queryParts[0] = GetResourceString(640698);
            queryParts[1] = sb_ym;
            queryParts[2] = GetResourceString(640898);
            queryParts[3] = sb_pc;
            queryParts[4] = GetResourceString(182550);
            string[] queryArgs = new string[1];
            queryArgs[0] = GetResourceString(640952);
            // The declaration keys set the numbering order. Each key receives one number, which
            // every row matching that key in all four tables shares.
            IList<ColumnTemp> declaretionTables =
                dataOperate.Query<ColumnTemp>(string.Concat(queryParts), queryArgs);

            if (declaretionTables != null)
            {
                foreach (ColumnTemp declaretionTable in declaretionTables)
                {
                    string columnValue = (string)ReadColumnValue(declaretionTable);
                    switch (lx)
                    {
                        case 5:
                            AppendSqlForRows(columnValue,
                                string.Format(GetResourceString(55334), No.ToString()),
                                dt_1, dt_2, dt_3, dt_4, ref sqlList);
                            break;
                        case 4:
                            // Needs No to have at least 10 digits. When its 9th and 10th digits
                            // equal the resource value, No is bumped once before use, so that
                            // number is skipped.
                            if (No.ToString().Substring(8, 2) == GetResourceString(641050))
                            {
                                No++;
                            }
                            AppendSqlForRows(columnValue,
                                string.Format(GetResourceString(641058), tdcodeTag, No.ToString()),
                                dt_1, dt_2, dt_3, dt_4, ref sqlList);
                            break;
                        case 1:
                            // The counter is zero-padded to four digits after the prefix. For
                            // example, prefix "24031" with No = 7 gives "240310007".
                            AppendSqlForRows(columnValue, string.Concat(prefix, No.ToString().PadLeft(4, '0')),
                                dt_1, dt_2, dt_3, dt_4, ref sqlList);
                            break;
                        case 2:
                            AppendSqlForRows(columnValue,
                                string.Format(GetResourceString(641038), No.ToString()),
                                dt_1, dt_2, dt_3, dt_4, ref sqlList);
                            break;
                        default:
                            AppendSqlForRows(columnValue, No.ToString(), dt_1, dt_2, dt_3, dt_4, ref sqlList);
                            break;
                    }
                    // Increments once per declaration key, not once per row, so all rows of one
                    // key share a number and the next key gets the next one.
                    No++;
                }
            }

            int count = 0;
            if (sqlList.Count > 0)
            {
                // Returns 0 without calling the database when no statements were built.
                count = dataOperate.ExcuteSql(sqlList);
            }

            // The DataTables are disposed only on this normal path, after the batch has run.
            dt_1.Dispose();
            dt_2.Dispose();
            dt_3.Dispose();
            dt_4.Dispose();
            return count;
        }

        /// <summary>
        /// Filters each table with the same filter format filled with columnValue. For every
        /// matching row, it adds an update that writes sbno, keyed by the row's first column. It
        /// adds all statements for the first table, then the second, third and fourth. Each
        /// table-name argument uses the same resource key that named that table in the caller's
        /// queries.
        /// </summary>
        private void AppendSqlForRows(string columnValue, string sbno, DataTable firstTable, DataTable secondTable,
                                      DataTable thirdTable, DataTable fourthTable, ref List<string> sqlList)
        {
            string filter = GetResourceString(641074);
            DataRow[] firstRows = firstTable.Select(string.Format(filter, columnValue));
            DataRow[] secondRows = secondTable.Select(string.Format(filter, columnValue));
            DataRow[] thirdRows = thirdTable.Select(string.Format(filter, columnValue));
            DataRow[] fourthRows = fourthTable.Select(string.Format(filter, columnValue));

            foreach (DataRow row in firstRows)
            {
                sqlList.Add(string.Format(GetResourceString(641108), GetResourceString(44476), sbno,
                    GetResourceString(621678), row[0].ToString()));
            }
            foreach (DataRow row in secondRows)
            {
                sqlList.Add(string.Format(GetResourceString(641108), GetResourceString(44524), sbno,
                    GetResourceString(641308), row[0].ToString()));
            }
            foreach (DataRow row in thirdRows)
            {
                sqlList.Add(string.Format(GetResourceString(641108), GetResourceString(49970), sbno,
                    GetResourceString(641326), row[0].ToString()));
            }
            foreach (DataRow row in fourthRows)
            {
                sqlList.Add(string.Format(GetResourceString(641108), GetResourceString(49602), sbno,
                    GetResourceString(641344), row[0].ToString()));
            }
        }

        /// <summary>
        /// Queries two tables always and two more only when isHaveZeroRate is true. Each non-empty
        /// result is passed to Order_sbno_ldlpno, which appends updates to sqlList. Nothing runs
        /// here; the caller must execute sqlList. Any exception is logged and swallowed, so sqlList
        /// may be only partly filled.
        /// </summary>
        public void OrderSbnoLdlpno(string sb_ym, string sb_pc,bool isHaveZeroRate,List<string> sqlList)
        {
            try
            {
                string[] formatParts = new string[5];
                formatParts[0] = CryptoHelpers.DecryptString(641362);
                formatParts[1] = sb_ym;
                formatParts[2] = CryptoHelpers.DecryptString(431270);
                formatParts[3] = sb_pc;
                formatParts[4] = CryptoHelpers.DecryptString(26024);
                // The same format string is reused for every table below, with a different pair of
                // decrypted values in its placeholders.
                string sqlformat = string.Concat(formatParts);

                DataSet ds =
                    dataOperate.Query(string.Format(sqlformat, CryptoHelpers.DecryptString(640562),
                        CryptoHelpers.DecryptString(44476)));
                try
                {
                    // An empty or null result adds no statements for that table.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null &&
                        ds.Tables[0].Rows.Count > 0)
                    {
                        Order_sbno_ldlpno(CryptoHelpers.DecryptString(44476), CryptoHelpers.DecryptString(621678),
                            ds, sqlList);
                    }
                }
                finally
                {
                    if (ds != null)
                    {
                        ds.Dispose();
                    }
                }

                DataSet dsSecond =
                    dataOperate.Query(string.Format(sqlformat, CryptoHelpers.DecryptString(640596),
                        CryptoHelpers.DecryptString(44524)));
                try
                {
                    if (dsSecond != null && dsSecond.Tables.Count > 0 && dsSecond.Tables[0] != null &&
                        dsSecond.Tables[0].Rows.Count > 0)
                    {
                        Order_sbno_ldlpno(CryptoHelpers.DecryptString(44524), CryptoHelpers.DecryptString(641308),
                            dsSecond, sqlList);
                    }
                }
                finally
                {
                    if (dsSecond != null)
                    {
                        dsSecond.Dispose();
                    }
                }

                // The last two tables are renumbered only when the caller says zero-rate data is
                // present.
                if (isHaveZeroRate)
                {
                    DataSet dshyd = dataOperate.Query(string.Format(sqlformat,
                        CryptoHelpers.DecryptString(641432), CryptoHelpers.DecryptString(50494)));
                    try
                    {
                        if (dshyd != null && dshyd.Tables.Count > 0 && dshyd.Tables[0] != null &&
                            dshyd.Tables[0].Rows.Count > 0)
                        {
                            Order_sbno_ldlpno(CryptoHelpers.DecryptString(50494), CryptoHelpers.DecryptString(641466),
                                dshyd, sqlList);
                        }
                    }
                    finally
                    {
                        if (dshyd != null)
                        {
                            dshyd.Dispose();
                        }
                    }
                    DataSet dshyce = dataOperate.Query(string.Format(sqlformat,
                        CryptoHelpers.DecryptString(641484), CryptoHelpers.DecryptString(59554)));
                    try
                    {
                        if (dshyce != null && dshyce.Tables.Count > 0 &&
                            dshyce.Tables[0] != null &&
                            dshyce.Tables[0].Rows.Count > 0)
                        {
                            Order_sbno_ldlpno(CryptoHelpers.DecryptString(59554), CryptoHelpers.DecryptString(641518),
                                dshyce, sqlList);
                        }
                    }
                    finally
                    {
                        if (dshyce != null)
                        {
                            dshyce.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(641536));
            }
        }

        /// <summary>
        /// 取出一年中重复的sb_no 更改
        /// </summary>
        /// <returns></returns>
        public void Order_sbno_ldlpno(string tabName, string keyName, DataSet ds, List<string> sqlList)
        {
            // Groups the rows by the key ReadFieldText reads. Within each group, the counter
            // restarts from a decrypted seed, and Calculation_sbno advances it before each row.
            // Rows in one group therefore get consecutive numbers, and each group starts over.
            // Exceptions are logged and swallowed, leaving any statements already added in
            // sqlList.
            try
            {
                // Captured once, so every statement from this call carries the same timestamp.
                var now = DateTime.Now.ToString(CryptoHelpers.DecryptString(641548));
                var dtGW = ds.Tables[0].AsEnumerable()
                    .GroupBy<DataRow, string>(ReadFieldText)
                    .Select<IGrouping<string, DataRow>, ValueBox<IGrouping<string, DataRow>>>(WrapGrouping);
                foreach (var tem in dtGW)
                {
                    // Reset for each group; this restart is what renumbers each group from the
                    // beginning.
                    var a = CryptoHelpers.DecryptString(74998);
                    foreach (DataRow dr in tem.GetValue())
                    {
                        // The first row of a group already gets the advanced value, not the raw
                        // seed.
                        a = Calculation_sbno(a);
                       sqlList.Add( Update_Order_sbno(tabName, a, keyName
                            , dr[keyName].ToString(), now));
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(641536));
            }
        }

        #region

        /// <summary>
        /// Concatenates fixed resource text around the table name, sb_no, the timestamp, the key
        /// column and the key value to form one update statement. The values are inserted exactly
        /// as given, so callers supply already-formatted text.
        /// </summary>
        public static string Update_Order_sbno(string tablename, string sb_no, string idName, string idValue, string sdt)
        {
            string[] values = new string[11];
            values[0] = GetResourceString(43384);
            values[1] = tablename;
            values[2] = GetResourceString(641590);
            values[3] = sb_no;
            values[4] = GetResourceString(641622);
            values[5] = sdt;
            values[6] = GetResourceString(170890);
            values[7] = idName;
            values[8] = GetResourceString(146290);
            values[9] = idValue;
            values[10] = GetResourceString(26024);
            string sql = string.Concat(values);
            return sql;
        }

        #endregion

        public object[] DeclarationWM(string sb_ym, string sb_pc, string path, bool isAddCrypt, string caPwd,
                                      bool isHaveUp, string isHaveUpLoadMsg)
        {
            // Only the two listed export types produce a result.
            switch (GlobalSystemParam.TheEnterpriseExportType)
            {
                case CommonEnum.EnterpriseExportType.A_INFORMATION_TECHNOLOGY_CO_LTD_EXPORT:
                    return (object[]) declarationDataLogic.ExportInformationTechnologyDeclaration(sb_ym, sb_pc, path,
                        isAddCrypt, caPwd,
                        isHaveUp,
                        isHaveUpLoadMsg);
                case CommonEnum.EnterpriseExportType.A_TECHNOLOGY_CO_LTD_EXPORT:
                    return (object[]) declarationDataLogic.ExportTechnologyDeclaration(sb_ym, sb_pc, path, isAddCrypt,
                        caPwd,
                        isHaveUp,
                        isHaveUpLoadMsg);
                // Any other export type returns null, so callers must check for null before using
                // the array.
                default:
                    return null;
            }
        }


        /// <summary>
        /// Runs one fixed query from a resource string, without parameters.
        /// </summary>
        public DataSet GetCrypt_wzhqy()
        {
            return dataOperate.Query(GetResourceString(641654));
        }

        #endregion
    }
}
