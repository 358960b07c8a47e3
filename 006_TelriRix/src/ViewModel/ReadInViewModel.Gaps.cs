using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using DataRowNamespace;
using ETRIMP_Common;
using P = DataRowNamespace.RowPair<System.Data.DataRow, System.Data.DataRow>;
using G1 = DataRowNamespace.RowGroupJoin<DataRowNamespace.RowPair<System.Data.DataRow, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>;
using R1 = DataRowNamespace.GroupedRow<DataRowNamespace.RowGroupJoin<DataRowNamespace.RowPair<System.Data.DataRow, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>;
using G2 = DataRowNamespace.GroupedRowSet<DataRowNamespace.GroupedRow<DataRowNamespace.RowGroupJoin<DataRowNamespace.RowPair<System.Data.DataRow, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>;
using R2 = DataRowNamespace.JoinedRow<DataRowNamespace.GroupedRowSet<DataRowNamespace.GroupedRow<DataRowNamespace.RowGroupJoin<DataRowNamespace.RowPair<System.Data.DataRow, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>;
using G3 = DataRowNamespace.JoinedRowGroup<DataRowNamespace.JoinedRow<DataRowNamespace.GroupedRowSet<DataRowNamespace.GroupedRow<DataRowNamespace.RowGroupJoin<DataRowNamespace.RowPair<System.Data.DataRow, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>;
using W = DataRowNamespace.DeepKeyedUnitType<DataRowNamespace.JoinedRowGroup<DataRowNamespace.JoinedRow<DataRowNamespace.GroupedRowSet<DataRowNamespace.GroupedRow<DataRowNamespace.RowGroupJoin<DataRowNamespace.RowPair<System.Data.DataRow, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>, System.Collections.Generic.IEnumerable<System.Data.DataRow>>, System.Data.DataRow>;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Members the read-in calls and that stand nowhere, written from their uses: the hidden-string
    /// lookups, the cached delegates of the customs-message import (wbsj_readxml) and the three
    /// helpers of its last join step.
    /// </summary>
    public partial class ReadInViewModel
    {
        /// <summary>Key under which each read-in record carries its fresh id (the holiday import sets "VerifyRule").</summary>
        private string recordIdKey = "ID";

        /// <summary>The holiday-verify import (its column definitions and table are "HolidayVerify").</summary>
        private bool HasSelectTagMatch
        {
            get { return SelectTag != null && SelectTag.ToString() == "HolidayVerify"; }
        }

        private Action<Window> closeWindowAction;

        private static Func<DataRow, DataRow, P> joinRowPairs;
        private static Func<P, string> joinedPairKey;
        private static Func<DataRow, string> rowKeyText;
        private static Func<P, IEnumerable<DataRow>, G1> groupJoinRows;
        private static Func<G1, IEnumerable<DataRow>> groupRowsSelect;
        private static Func<G1, DataRow, R1> groupJoinResult;
        private static Func<R1, string> groupedRowKey;
        private static Func<DataRow, string> joinCodeText;
        private static Func<R1, IEnumerable<DataRow>, G2> joinedRowsSelector;
        private static Func<G2, IEnumerable<DataRow>> groupedRowsMapper;
        private static Func<G2, DataRow, R2> groupRowSelect;
        private static Func<R2, string> groupKeyText;
        private static Func<DataRow, string> rowCodeText;
        private static Func<R2, IEnumerable<DataRow>, G3> groupWithRows;
        private static Func<G3, IEnumerable<DataRow>> groupRowsProjection;
        private static Func<G3, DataRow, W> groupWithRowsPair;
        private static Func<W, bool> groupHasMatch;
        private static Func<W, DeclarationRecord> declarationSummarizer;

        internal static object LookupText(int id)
        {
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        internal static object LookupString(int id)
        {
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        internal static object SelectRows(object table, object filter)
        {
            return ((DataTable)table).Select((string)filter);
        }

        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static object GetTables(object dataSet)
        {
            return ((DataSet)dataSet).Tables;
        }

        internal static string FormatWithArg(object format, object arg)
        {
            return string.Format((string)format, arg);
        }

        internal static object FormatWithArgs(object format, object arg1, object arg2)
        {
            return string.Format((string)format, arg1, arg2);
        }

        internal static bool StringEquals(object first, object second)
        {
            return string.Equals((string)first, (string)second);
        }

        internal static bool EndsWithString(object text, object suffix)
        {
            return ((string)text).EndsWith((string)suffix);
        }

        private static W WrapRow(G3 group, DataRow codeRow)
        {
            return new W(group, codeRow);
        }

        /// <summary>
        /// Keeps the rows the last code join matched: the left outer join yields a null code row for an
        /// unmatched key, so a row is kept when its code row stands and its padded code is the key.
        /// </summary>
        private static bool AreCodesEqual(W row)
        {
            return row.GetSecond() != null && GetPaddedNestedCode(row.GetSecond()) == GetNestedJoinedField(row.GetFirst().GetJoinedRow());
        }

        /// <summary>
        /// One declaration item of the customs message: each field is read from the item row's column of
        /// the same name, else from the head row's (no other mapping shows in the code).
        /// </summary>
        private static DeclarationRecord BuildRecord(W row)
        {
            P pair = row.GetFirst().GetJoinedRow().GetRowSet().GetRow().GetJoin().GetPair();
            DataRow head = pair.GetFirst();
            DataRow item = pair.GetSecond();
            Func<string, string> read = name =>
                item != null && item.Table.Columns.Contains(name) ? item[name].ToString()
                : head != null && head.Table.Columns.Contains(name) ? head[name].ToString() : string.Empty;
            return new DeclarationRecord
            {
                bgd_no = read("bgd_no"), hgdjc_no = read("hgdjc_no"), hxd_no = read("hxd_no"), lj_date = read("lj_date"),
                ht_no = read("ht_no"), cj_type = read("cj_type"), yf = read("yf"), yf_type = read("yf_type"), yf_bz = read("yf_bz"),
                bf = read("bf"), bf_type = read("bf_type"), bf_bz = read("bf_bz"), zf = read("zf"), zf_type = read("zf_type"), zf_bz = read("zf_bz"),
                tdcode = read("tdcode"), spxh = read("spxh"), cmcode = read("cmcode"), cm_name = read("cm_name"), yb_bz = read("yb_bz"),
                yb_amt = read("yb_amt"), fd_unit = read("fd_unit"), fd_qnt = read("fd_qnt"), no2_fd_unit = read("no2_fd_unit"),
                no2_fd_qnt = read("no2_fd_qnt"), cj_unit = read("cj_unit"), cj_qnt = read("cj_qnt"), traf_name = read("traf_name")
            };
        }

        /// <summary>A declaration item of the customs message, as wbsj_readxml stores it.</summary>
        private sealed class DeclarationRecord
        {
            public string bgd_no, hgdjc_no, hxd_no, lj_date, ht_no, cj_type, yf, yf_type, yf_bz, bf, bf_type, bf_bz, zf, zf_type, zf_bz,
                tdcode, spxh, cmcode, cm_name, yb_bz, yb_amt, fd_unit, fd_qnt, no2_fd_unit, no2_fd_qnt, cj_unit, cj_qnt, traf_name;
        }
    }
}

namespace TelriRix
{
    /// <summary>Exception log the read-in writes to (Log.WriteLog(exception, text)).</summary>
    internal static class Log
    {
        /// <summary>Index file of the customs message downloads (CustomsDeclarationDLVM.SaveDownloadLog).</summary>
        internal static string XmlPath
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DownloadLog.xml"); }
        }

        internal static void WriteLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
