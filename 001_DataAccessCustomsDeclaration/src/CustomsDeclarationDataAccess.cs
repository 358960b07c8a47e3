/*
 * Counts, deletes and lists customs-declaration rows through the shared dataOperate helper. The
 * count and delete methods splice caller values into SQL filter text after EscapeSqlValue doubles
 * their single quotes. DelBgdByNo instead passes its value as a typed equality condition.
 * Overloads that take spxh narrow the same filter to one item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using System.Runtime.CompilerServices;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetBgdNo()
        {
            // Fetches only the path column of every row from the source named by
            // LookupConstant(0), which is the same source DelBgdByNo deletes from.
            IList<CustomsDeclarationForExport> ylist = dataOperate.Query<CustomsDeclarationForExport>((string)LookupConstant(0), new string[] { "path" });
            // The separator both opens the result and follows each path, so paths A and B give
            // separator, A, separator, B, separator; with no rows the result is the separator
            // alone.
            string str = (string)LookupConstant(44);
            foreach (CustomsDeclarationForExport item in ylist)
            {
                str += item.path + (string)LookupConstant(44);
            }
            return str;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetBgdNoInt(string bgd_no)
        {
            // Returns how many mh_bgd rows have this bgd_no; zero means no such declaration exists
            // there.
            return dataOperate.GetDataAmount("mh_bgd", "bgd_no='" + EscapeSqlValue(bgd_no) + "'");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetBgdNoInfoInt(string bgd_no)
        {
            // Same count as GetBgdNoInt, but against mh_bgd_dr.
            return dataOperate.GetDataAmount("mh_bgd_dr", "bgd_no='" + EscapeSqlValue(bgd_no) + "'");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DeleteBgdDrTable(string bgd_no)
        {
            return dataOperate.UserDefinedExecute((string)LookupConstant(140) + EscapeSqlValue(bgd_no) + "'");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DeleteBgdDrTable(string bgd_no, string spxh)
        {
            // Adds an Item_No match to the single-argument delete, so only one item of the
            // declaration is removed.
            return dataOperate.UserDefinedExecute((string)LookupConstant(140) + EscapeSqlValue(bgd_no) + "' and Item_No='" + EscapeSqlValue(spxh) + "'");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetBgdNoInt(string bgd_no, string spxh)
        {
            return dataOperate.GetDataAmount("mh_bgd", "bgd_no='" + EscapeSqlValue(bgd_no) + "' and gds_no='" + EscapeSqlValue(spxh) + "'");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetBgdNoInfoInt(string bgd_no, string spxh)
        {
            return dataOperate.GetDataAmount("mh_bgd_dr", "bgd_no='" + EscapeSqlValue(bgd_no) + "' and gds_no='" + EscapeSqlValue(spxh) + "'");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DelBgdByNo(string bgd)
        {
            // Builds a single equality condition on path, which the delete call receives as an
            // array.
            var list = new List<Tuple<string, QueryCondition, object>>();
            list.Add(new Tuple<string, QueryCondition, object>("path", QueryCondition.Equal, bgd));
            return dataOperate.Delete((string)LookupConstant(0), list.ToArray());
        }
        private static string EscapeSqlValue(string value)
        {
            // Doubling quotes keeps a value such as it's inside its SQL literal as it''s; null is
            // returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
