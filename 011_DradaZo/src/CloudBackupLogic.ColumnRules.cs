/*
 * Renames DataTable columns in place so their names fit another naming scheme. Most of the names
 * come from GetStringResource. GetColumnWtdb applies a fixed set of optional renames.
 * ApplyColumnDefaults renames a whole block of columns when one marker column is present.
 * ApplyNamedColumnRule and ApplyColumnValidation pick their renames by a rule key and mirror each
 * other: for each key, the second method turns the names the first one produced back into the
 * earlier names. No method returns a value; the table passed in is changed directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.CompilerServices;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        #region 方法1 备份文件
        /// <summary>
        /// 获取备份文件需要的字段
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetColumnWtdb(DataTable dt)
        {
            // Each of the four renames is tested on its own, so a table with only some of these
            // columns gets just those renamed, and a table with none of them is left as it was. A
            // rename still throws DuplicateNameException if the table already holds a column with
            // the new name.
            if (dt.Columns.Contains("WTR"))
            {
                dt.Columns["WTR"].ColumnName = "WTRXM";
            }
            if (dt.Columns.Contains("WTFS"))
            {
                dt.Columns["WTFS"].ColumnName = "WTFSBM";
            }
            if (dt.Columns.Contains("CPH"))
            {
                dt.Columns["CPH"].ColumnName = "WTJYMC";
            }
            if (dt.Columns.Contains("WTJYLX"))
            {
                dt.Columns["WTJYLX"].ColumnName = "WTJYLXBM";
            }
        }

        /// <summary>
        /// Only the first column name is tested. Once it is found, all 27 renames run, so every
        /// other source column must also exist: the Columns indexer returns null for an unknown
        /// name, and setting ColumnName on that throws. The renames happen in order, so an
        /// exception partway through leaves the earlier ones applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyColumnDefaults(DataTable table)
        {
            if (table.Columns.Contains(GetStringResource(261582)))
            {
                table.Columns[GetStringResource(261582)].ColumnName = GetStringResource(261612);
                table.Columns[GetStringResource(261632)].ColumnName = GetStringResource(261662);
                table.Columns[GetStringResource(261682)].ColumnName = GetStringResource(261708);
                table.Columns[GetStringResource(261732)].ColumnName = GetStringResource(261762);
                table.Columns[GetStringResource(261782)].ColumnName = GetStringResource(261812);
                table.Columns[GetStringResource(261832)].ColumnName = GetStringResource(261862);
                table.Columns[GetStringResource(261882)].ColumnName = GetStringResource(261910);
                table.Columns[GetStringResource(261932)].ColumnName = GetStringResource(261960);
                table.Columns[GetStringResource(261982)].ColumnName = GetStringResource(262012);
                table.Columns[GetStringResource(262032)].ColumnName = GetStringResource(262060);
                table.Columns[GetStringResource(262082)].ColumnName = GetStringResource(262118);
                table.Columns[GetStringResource(262142)].ColumnName = GetStringResource(262176);
                table.Columns[GetStringResource(262196)].ColumnName = GetStringResource(262226);
                table.Columns[GetStringResource(262244)].ColumnName = GetStringResource(262274);
                table.Columns[GetStringResource(262292)].ColumnName = GetStringResource(262322);
                table.Columns[GetStringResource(262342)].ColumnName = GetStringResource(262372);
                table.Columns[GetStringResource(262392)].ColumnName = GetStringResource(262420);
                table.Columns[GetStringResource(262442)].ColumnName = GetStringResource(262468);
                table.Columns[GetStringResource(262486)].ColumnName = GetStringResource(262512);
                table.Columns[GetStringResource(262530)].ColumnName = GetStringResource(262560);
                table.Columns[GetStringResource(262576)].ColumnName = GetStringResource(262602);
                table.Columns[GetStringResource(262618)].ColumnName = GetStringResource(262648);
                table.Columns[GetStringResource(262664)].ColumnName = GetStringResource(262692);
                table.Columns[GetStringResource(262714)].ColumnName = GetStringResource(262742);
                table.Columns[GetStringResource(262764)].ColumnName = GetStringResource(262794);
                table.Columns[GetStringResource(262810)].ColumnName = GetStringResource(262836);
                table.Columns[GetStringResource(262852)].ColumnName = GetStringResource(262878);
            }
        }

        /// <summary>
        /// The key is compared with ==, which is ordinal string equality, against one or two
        /// resource strings per branch. A key that matches no branch renames nothing but still
        /// reaches the column removal at the end. Inside a branch, the named source columns must
        /// exist, because the indexer gives null otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyNamedColumnRule(DataTable table, string ruleKey)
        {
            if (ruleKey == GetStringResource(262894) || ruleKey == GetStringResource(262924))
            {
                table.Columns[GetStringResource(262962)].ColumnName = GetStringResource(262988);
            }
            else if (ruleKey == GetStringResource(263006) || ruleKey == GetStringResource(263038))
            {
                table.Columns[GetStringResource(263078)].ColumnName = GetStringResource(263106);
            }
            else if (ruleKey == GetStringResource(263124) || ruleKey == GetStringResource(263160))
            {
                // This branch renames a different source column to the same target name as the
                // first branch, so tables handled under either key end up with that one column
                // name.
                table.Columns[GetStringResource(263202)].ColumnName = GetStringResource(262988);
            }
            else if (ruleKey == GetStringResource(263234) || ruleKey == GetStringResource(263264))
            {
                table.Columns[GetStringResource(263300)].ColumnName = GetStringResource(263326);
                table.Columns[GetStringResource(263342)].ColumnName = GetStringResource(263368);
            }
            else if (ruleKey == GetStringResource(263384))
            {
                table.Columns[GetStringResource(263414)].ColumnName = GetStringResource(263326);
                table.Columns[GetStringResource(263440)].ColumnName = GetStringResource(263368);
            }
            else if (ruleKey == GetStringResource(263466))
            {
                table.Columns[GetStringResource(263512)].ColumnName = GetStringResource(263106);
                table.Columns[GetStringResource(263300)].ColumnName = GetStringResource(263326);
            }
            else if (ruleKey == GetStringResource(122124))
            {
                table.Columns[GetStringResource(122266)].ColumnName = GetStringResource(263548);
            }

            // This runs for every key. Remove drops the column and its values from all rows.
            // AcceptChanges then commits all pending row edits and sets every row's state to
            // Unchanged, so change tracking afterwards no longer reports earlier additions, edits
            // or deletions.
            if (table.Columns.Contains(GetStringResource(263570)))
            {
                table.Columns.Remove(GetStringResource(263570));
                table.AcceptChanges();
            }
        }

        /// <summary>
        /// Undoes ApplyNamedColumnRule branch by branch: for the same key, each rename goes from
        /// that method's target name back to its source name. The column removed there is not
        /// restored here, and no AcceptChanges call is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyColumnValidation(DataTable table, string ruleKey)
        {
            if (ruleKey == GetStringResource(262894) || ruleKey == GetStringResource(262924))
            {
                table.Columns[GetStringResource(262988)].ColumnName = GetStringResource(262962);
            }
            else if (ruleKey == GetStringResource(263006) || ruleKey == GetStringResource(263038))
            {
                table.Columns[GetStringResource(263106)].ColumnName = GetStringResource(263078);
            }
            else if (ruleKey == GetStringResource(263124) || ruleKey == GetStringResource(263160))
            {
                // For this key, the target name shared with the first branch is renamed back to
                // this key's own source name, which matches the forward rename made for this key.
                table.Columns[GetStringResource(262988)].ColumnName = GetStringResource(263202);
            }
            else if (ruleKey == GetStringResource(263234) || ruleKey == GetStringResource(263264))
            {
                table.Columns[GetStringResource(263326)].ColumnName = GetStringResource(263300);
                table.Columns[GetStringResource(263368)].ColumnName = GetStringResource(263342);
            }
            else if (ruleKey == GetStringResource(263384))
            {
                table.Columns[GetStringResource(263326)].ColumnName = GetStringResource(263414);
                table.Columns[GetStringResource(263368)].ColumnName = GetStringResource(263440);
            }
            else if (ruleKey == GetStringResource(263466))
            {
                table.Columns[GetStringResource(263106)].ColumnName = GetStringResource(263512);
                table.Columns[GetStringResource(263326)].ColumnName = GetStringResource(263300);
            }
            else if (ruleKey == GetStringResource(122124))
            {
                table.Columns[GetStringResource(263548)].ColumnName = GetStringResource(122266);
            }
        }
        #endregion
    }
}
