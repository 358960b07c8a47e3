/*
 * Builds and runs the SQL used to restore backed-up tables: it counts rows in an imported or local
 * store, clears the local backup tables, and assembles a per-table restore script.
 * Pj_RestoreData_sql_fg joins the caller's field list into paired column and value lists and
 * adjusts them per table and flag. It then builds a main statement, adds table-specific extra
 * statements, and wraps the result between the prefix from ATT_RestoreData_sql and the suffix from
 * DET_RestoreData_sql. ClearnMxForPrimaryKey reuses the same quoted-path prefix and suffix around
 * fragments chosen by which table keys a dictionary holds. The count methods never throw and
 * report 0 on any failure.
 */
#pragma warning disable IDE1006

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CryptoUtilities;
using ETRIMP_Common;
using EvmeBex;

namespace DradaZo;

/// <summary>
/// 雲端備份業務邏輯層
/// </summary>
public partial class CloudBackupLogic
{
    /// <summary>
    /// 取得相关存储库的数据数量
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="dbName">数据库名称</param>
    /// <param name="tabName">表名称</param>
    /// <returns>存相关存储库的数据数量</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetTabCount(string path, string dbName, string tabName)
    {
        // TNCount ends as the parsed scalar, or 0 when the query returns null or anything throws,
        // such as a bad path, a missing table or a non-numeric value; callers cannot tell an empty
        // table from a failed query.
        int TNCount;
        try
        {
            object obj = null;
            if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.RestoreData)
            {
                // The count query is resource text formatted with tabName and run against database
                // dbName under path.
                obj = dataOperate.ExecuteScalar(path, dbName, FormatMessage(GetStringResource(301624), tabName));
            }
            else
            {
                obj = dataOperate.ExecuteScalar(path, dbName, FormatMessage(GetStringResource(301624), tabName));
            }
            if (obj != null)
            {
                // Going through ToString lets a scalar of any numeric type parse, so a long 12
                // gives 12; a value outside int range throws and the catch turns it into 0.
                TNCount = Convert.ToInt32(obj.ToString());
            }
            else
            {
                TNCount = 0;
            }
        }
        catch (Exception)
        {
            TNCount = 0;
        }
        return TNCount;
    }


    /// <summary>
    /// 取得相应本地存储库的数据总数
    /// </summary>
    /// <returns>取得相应本地存储库的数据总数</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetLocalTabCount(string tabName)
    {
        // Same null and exception handling as GetTabCount, so 0 stands for both no rows and an
        // error.
        int TNCount;
        try
        {
            // Only the count query is passed here, with no path, so the query runs against the local
            // store rather than an imported file.
            object obj = dataOperate.ExecuteScalar(FormatMessage(GetStringResource(301624), tabName));
            if (obj != null)
            {
                // A scalar that is not numeric text throws here and is reported as 0 by the catch
                // below.
                TNCount = Convert.ToInt32(obj.ToString());
            }
            else
            {
                TNCount = 0;
            }
        }
        catch (Exception)
        {
            TNCount = 0;
        }
        return TNCount;
    }

    /// <summary>
    /// 清除本地数据
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClearData()
    {
        // The backup table list is turned into strings by ConvertAll and run in one
        // ExecuteUserDefined call; the intermediate list only gathers them into an array.
        List<string> TNStrList = new List<string>();
        var listTable = GetBackupTables();
        TNStrList.AddRange(ConvertAll(listTable));
        ExecuteUserDefined(TNStrList.ToArray());
    }

    /// <summary>
    /// 還原數據
    /// </summary>
    /// <param name="tabname"></param>
    /// <param name="primaryKey"></param>
    /// <param name="tablefield"></param>
    /// <param name="flag"></param>
    /// <param name="importPath"></param>
    /// <param name="isClearData"></param>
    /// <param name="NeedUpd"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string Pj_RestoreData_sql_fg(string tabname, string primaryKey, List<string> tablefield, string flag, string importPath, bool isClearData, bool NeedUpd = false)
    {
        // TNPresql holds the main statement, TNpredet the target column list, TNPreval the source
        // value list, and TNDetInsertCondition an optional tail that is added after every other
        // statement.
        string TNPresql = "";
        string TNpredet = "";
        string TNPreval = "";
        string TNDetInsertCondition = string.Empty;

        // Fields are joined with a separator, and the first is taken as is so there is no leading
        // separator; fields A, B, C give A, separator, B, separator, C, and an empty list leaves
        // both lists empty.
        foreach (string v in tablefield)
        {
            if (TNPreval == "")
            {
                TNPreval = v;
                continue;
            }

            TNPreval = TNPreval + CryptoHelpers.DecryptString(55544) + v;
        }

        // The column list starts as a copy of the value list; most later additions go to both so
        // each column keeps a matching value in the same position.
        TNpredet = TNPreval;
        // This column/value pair is added only for one flag value and only when the field list
        // does not already contain it, so the column is never listed twice.
        if (flag == CryptoHelpers.DecryptString(123924) && !tablefield.Contains(CryptoHelpers.DecryptString(123924)))
        {
            TNpredet += CryptoHelpers.DecryptString(301678);
            TNPreval += CryptoHelpers.DecryptString(301698);
        }

        // For one table, when a given field is absent, a piece is removed from both lists and a
        // replacement pair is appended, which keeps the two lists the same length.
        if (tabname == CryptoHelpers.DecryptString(43058) && !tablefield.Contains(CryptoHelpers.DecryptString(275192)))
        {
            TNpredet = TNpredet.Replace(CryptoHelpers.DecryptString(301790), string.Empty);
            TNpredet += CryptoHelpers.DecryptString(301804);
            TNPreval = TNPreval.Replace(CryptoHelpers.DecryptString(301790), string.Empty);
            TNPreval += CryptoHelpers.DecryptString(301832);
        }

        // A second flag value adds another pair and also sets TNDetInsertCondition, which is added
        // to the very end of TNPresql.
        if (flag == CryptoHelpers.DecryptString(301872) && !tablefield.Contains(CryptoHelpers.DecryptString(301872)))
        {
            TNpredet += CryptoHelpers.DecryptString(301890);
            TNPreval += CryptoHelpers.DecryptString(301910);
            TNDetInsertCondition = CryptoHelpers.DecryptString(301942);
        }

        // Default main statement, built from the table name and primaryKey, each used twice; the
        // table checks below may replace it.
        TNPresql = string.Concat(CryptoHelpers.DecryptString(276856), tabname, CryptoHelpers.DecryptString(97958), primaryKey,
            CryptoHelpers.DecryptString(302430), primaryKey, CryptoHelpers.DecryptString(302458), tabname, CryptoHelpers.DecryptString(181798));

        if (CryptoHelpers.DecryptString(275160).Equals(tabname))
        {
            TNPresql = string.Concat(CryptoHelpers.DecryptString(276856), tabname, CryptoHelpers.DecryptString(97958), primaryKey,
                CryptoHelpers.DecryptString(302430), primaryKey, CryptoHelpers.DecryptString(302458), tabname, CryptoHelpers.DecryptString(302488));
        }

        // For this table the caller's primaryKey is overwritten before the statement is rebuilt,
        // so the passed key is not used for it.
        if (CryptoHelpers.DecryptString(259800).Equals(tabname))
        {
            primaryKey = CryptoHelpers.DecryptString(302530);
            TNPresql = string.Concat(CryptoHelpers.DecryptString(276856), tabname, CryptoHelpers.DecryptString(97958), primaryKey,
                CryptoHelpers.DecryptString(302430), primaryKey, CryptoHelpers.DecryptString(302458), tabname, CryptoHelpers.DecryptString(181798));
        }

        // For this table the statement starts from a different prefix, and a complete insert from
        // renamed columns is added here; the if/else chain below then appends its own insert as
        // well.
        if (CryptoHelpers.DecryptString(277384).Equals(tabname))
        {
            TNPresql = string.Concat(CryptoHelpers.DecryptString(302616), primaryKey, CryptoHelpers.DecryptString(302718), tabname, CryptoHelpers.DecryptString(181798));
            // These replacements rename entries only in the column list, not in the value list, so
            // target names differ from source names while positions stay matched.
            TNpredet = TNpredet.Replace(CryptoHelpers.DecryptString(302748), CryptoHelpers.DecryptString(302766));
            TNpredet = TNpredet.Replace(CryptoHelpers.DecryptString(72492), CryptoHelpers.DecryptString(261152));
            TNpredet = TNpredet.Replace(CryptoHelpers.DecryptString(49276), CryptoHelpers.DecryptString(261200));
            TNpredet = TNpredet.Replace(CryptoHelpers.DecryptString(300962), CryptoHelpers.DecryptString(300982));
            // Unlike the renames above, this removal is applied to both lists, as is the appended
            // pair, so their lengths stay equal.
            TNpredet = TNpredet.Replace(CryptoHelpers.DecryptString(302784), string.Empty);
            TNpredet += CryptoHelpers.DecryptString(302806);
            TNPreval = TNPreval.Replace(CryptoHelpers.DecryptString(302784), string.Empty);
            TNPreval += CryptoHelpers.DecryptString(302822);
            TNPresql = string.Concat(TNPresql, CryptoHelpers.DecryptString(302834), TNpredet, CryptoHelpers.DecryptString(302886), TNPreval,
                CryptoHelpers.DecryptString(302458), tabname, CryptoHelpers.DecryptString(157674));
        }

        // Exactly one of these three branches appends the insert built from TNpredet and TNPreval;
        // they differ only in what follows the table name.
        if (CryptoHelpers.DecryptString(302908).Equals(tabname))
        {
            TNPresql = string.Concat(TNPresql, CryptoHelpers.DecryptString(98974), tabname, CryptoHelpers.DecryptString(123332), TNpredet,
                CryptoHelpers.DecryptString(302886), TNPreval, CryptoHelpers.DecryptString(302458), tabname,
                CryptoHelpers.DecryptString(302938), tabname, CryptoHelpers.DecryptString(31164));
        }
        else if (CryptoHelpers.DecryptString(275160).Equals(tabname))
        {
            TNPresql = string.Concat(TNPresql, CryptoHelpers.DecryptString(98974), tabname, CryptoHelpers.DecryptString(123332), TNpredet,
                CryptoHelpers.DecryptString(302886), TNPreval, CryptoHelpers.DecryptString(302458), tabname, CryptoHelpers.DecryptString(303024));
        }
        else
        {
            TNPresql = string.Concat(TNPresql, CryptoHelpers.DecryptString(98974), tabname, CryptoHelpers.DecryptString(123332), TNpredet,
                CryptoHelpers.DecryptString(302886), TNPreval, CryptoHelpers.DecryptString(302458), tabname, CryptoHelpers.DecryptString(157674));
        }

        // Extra statements for a pair of tables, skipped when the column list already contains a
        // given token.
        if ((CryptoHelpers.DecryptString(59606).Equals(tabname) || CryptoHelpers.DecryptString(148002).Equals(tabname))
            && !TNpredet.Contains(CryptoHelpers.DecryptString(125144)))
        {
            TNPresql = TNPresql + CryptoHelpers.DecryptString(67402) + tabname + CryptoHelpers.DecryptString(282566);
            TNPresql += CryptoHelpers.DecryptString(282710);
            TNPresql += CryptoHelpers.DecryptString(282850);
            TNPresql += CryptoHelpers.DecryptString(283120);
            TNPresql += CryptoHelpers.DecryptString(283304);
            TNPresql += CryptoHelpers.DecryptString(283436);
        }

        // Same pattern for another pair of tables: one extra statement unless the column list
        // already has the checked token.
        if ((CryptoHelpers.DecryptString(50858).Equals(tabname) || CryptoHelpers.DecryptString(283582).Equals(tabname))
            && !TNpredet.Contains(CryptoHelpers.DecryptString(68590)))
        {
            TNPresql = TNPresql + CryptoHelpers.DecryptString(67402) + tabname + CryptoHelpers.DecryptString(283604);
        }

        // This pair gets three extra statements, the first joined with one connector and the next
        // two with another.
        if ((CryptoHelpers.DecryptString(45050).Equals(tabname) || CryptoHelpers.DecryptString(148136).Equals(tabname))
            && !TNpredet.Contains(CryptoHelpers.DecryptString(268020)))
        {
            TNPresql = TNPresql + CryptoHelpers.DecryptString(67402) + tabname + CryptoHelpers.DecryptString(283748);
            TNPresql = TNPresql + CryptoHelpers.DecryptString(43384) + tabname + CryptoHelpers.DecryptString(284210);
            TNPresql = TNPresql + CryptoHelpers.DecryptString(43384) + tabname + CryptoHelpers.DecryptString(285824);
        }

        // This group depends on NeedUpd instead of the column list; NeedUpd defaults to false, so
        // only callers passing true get these five statements.
        if ((CryptoHelpers.DecryptString(43058).Equals(tabname) || CryptoHelpers.DecryptString(148158).Equals(tabname)) && NeedUpd)
        {
            TNPresql = TNPresql + CryptoHelpers.DecryptString(67402) + tabname + CryptoHelpers.DecryptString(303062);
            TNPresql = TNPresql + CryptoHelpers.DecryptString(43384) + tabname + CryptoHelpers.DecryptString(304072);
            TNPresql = TNPresql + CryptoHelpers.DecryptString(43384) + tabname + CryptoHelpers.DecryptString(305844);
            TNPresql = TNPresql + CryptoHelpers.DecryptString(43384) + tabname + CryptoHelpers.DecryptString(306034);
            TNPresql = TNPresql + CryptoHelpers.DecryptString(43384) + tabname + CryptoHelpers.DecryptString(307806);
        }

        if ((CryptoHelpers.DecryptString(166362).Equals(tabname) || CryptoHelpers.DecryptString(148422).Equals(tabname))
            && !TNpredet.Contains(CryptoHelpers.DecryptString(166798)))
        {
            TNPresql = TNPresql + CryptoHelpers.DecryptString(67402) + tabname + CryptoHelpers.DecryptString(283674);
        }

        // These two single-table additions have no column check and are added whenever the table
        // name matches.
        if (CryptoHelpers.DecryptString(261276).Equals(tabname))
        {
            TNPresql += CryptoHelpers.DecryptString(285928);
        }

        if (CryptoHelpers.DecryptString(24824).Equals(tabname))
        {
            TNPresql += CryptoHelpers.DecryptString(289466);
        }

        // Five table names share one extra statement, added unless the column list already has the
        // checked token.
        if ((CryptoHelpers.DecryptString(266418).Equals(tabname) || CryptoHelpers.DecryptString(68162).Equals(tabname)
            || CryptoHelpers.DecryptString(135114).Equals(tabname) || CryptoHelpers.DecryptString(266370).Equals(tabname)
            || CryptoHelpers.DecryptString(266392).Equals(tabname))
            && !TNpredet.Contains(CryptoHelpers.DecryptString(300156)))
        {
            TNPresql = TNPresql + CryptoHelpers.DecryptString(67402) + tabname + CryptoHelpers.DecryptString(300176);
        }

        // Added last so it follows every table-specific statement above.
        if (TNDetInsertCondition != "")
        {
            TNPresql += TNDetInsertCondition;
        }

        // The format string takes three slots in order: the import prefix, the main statement and
        // the fixed suffix.
        string TNmsg = string.Format(CryptoHelpers.DecryptString(307996), ATT_RestoreData_sql(importPath, tabname, isClearData), TNPresql, DET_RestoreData_sql());
        return TNmsg;
    }

    /// <summary>
    /// 附件表的特殊插入處理
    /// </summary>
    /// <param name="importPath"></param>
    /// <param name="tabName"></param>
    /// <param name="isClearData"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ATT_RestoreData_sql(string importPath, string tabName, bool isClearData)
    {
        // A null importPath becomes empty, and single quotes are doubled so the path can sit
        // inside a SQL string literal; for example, C:\it's becomes C:\it''s.
        string sqlStr = (string)ConcatThreeStrings(GetStringResource(268042), (importPath ?? string.Empty).Replace("'", "''"), GetStringResource(308018));
        return sqlStr;
    }

    /// <summary>
    /// 更新數據明細
    /// </summary>
    /// <param name="importPath"></param>
    /// <param name="listDataTable"></param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClearnMxForPrimaryKey(string importPath, Dictionary<string, string> listDataTable)
    {
        // Same quoting as ATT_RestoreData_sql, built from the same ids through
        // CryptoHelpers.DecryptString instead of GetStringResource.
        string sqlStr = CryptoHelpers.DecryptString(268042) + (importPath ?? string.Empty).Replace("'", "''") + CryptoHelpers.DecryptString(308018);
        string primaryKeyIn = string.Empty;

        // Five groups each test three dictionary keys, and the values are never read; each group
        // that matches appends its three fragments, so several groups can add to the same string.
        if (listDataTable.ContainsKey(CryptoHelpers.DecryptString(266418)) || listDataTable.ContainsKey(CryptoHelpers.DecryptString(68162))
            || listDataTable.ContainsKey(CryptoHelpers.DecryptString(135114)))
        {
            primaryKeyIn += CryptoHelpers.DecryptString(308046);
            primaryKeyIn += CryptoHelpers.DecryptString(308410);
            primaryKeyIn += CryptoHelpers.DecryptString(308770);
        }

        if (listDataTable.ContainsKey(CryptoHelpers.DecryptString(44476)) || listDataTable.ContainsKey(CryptoHelpers.DecryptString(44454))
            || listDataTable.ContainsKey(CryptoHelpers.DecryptString(50096)))
        {
            primaryKeyIn += CryptoHelpers.DecryptString(309132);
            primaryKeyIn += CryptoHelpers.DecryptString(309496);
            primaryKeyIn += CryptoHelpers.DecryptString(309856);
        }

        if (listDataTable.ContainsKey(CryptoHelpers.DecryptString(44524)) || listDataTable.ContainsKey(CryptoHelpers.DecryptString(44502))
            || listDataTable.ContainsKey(CryptoHelpers.DecryptString(50072)))
        {
            primaryKeyIn += CryptoHelpers.DecryptString(310218);
            primaryKeyIn += CryptoHelpers.DecryptString(310582);
            primaryKeyIn += CryptoHelpers.DecryptString(310942);
        }

        if (listDataTable.ContainsKey(CryptoHelpers.DecryptString(50494)) || listDataTable.ContainsKey(CryptoHelpers.DecryptString(49756))
            || listDataTable.ContainsKey(CryptoHelpers.DecryptString(50120)))
        {
            primaryKeyIn += CryptoHelpers.DecryptString(311304);
            primaryKeyIn += CryptoHelpers.DecryptString(311668);
            primaryKeyIn += CryptoHelpers.DecryptString(312028);
        }

        if (listDataTable.ContainsKey(CryptoHelpers.DecryptString(59554)) || listDataTable.ContainsKey(CryptoHelpers.DecryptString(49820))
            || listDataTable.ContainsKey(CryptoHelpers.DecryptString(50144)))
        {
            primaryKeyIn += CryptoHelpers.DecryptString(312390);
            primaryKeyIn += CryptoHelpers.DecryptString(312754);
            primaryKeyIn += CryptoHelpers.DecryptString(313114);
        }

        // Nothing runs when no group matched; the ExecuteScalar result is discarded, so the call
        // only executes the statement.
        if (!string.IsNullOrEmpty(primaryKeyIn))
        {
            dataOperate.ExecuteScalar(string.Format(CryptoHelpers.DecryptString(313476), sqlStr, primaryKeyIn, DET_RestoreData_sql()));
        }
    }

    /// <summary>
    /// 还原主表明细数据
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string DET_RestoreData_sql()
    {
        // A fixed resource string that Pj_RestoreData_sql_fg and ClearnMxForPrimaryKey both use as
        // the last part of their scripts.
        return GetStringResource(313502);
    }
}
