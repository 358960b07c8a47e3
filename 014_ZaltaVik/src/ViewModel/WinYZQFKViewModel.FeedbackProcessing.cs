/*
 * Builds a feedback batch for a given cp code by loading many query results, wrapping each in a
 * Declare and turning the rows into feedback lines. First it reads a hand-pass switch and number
 * from ETR_YZQ, then loads one DataSet per query text and drops any Declare whose first condition
 * does not match that switch. Chk_fk fills an error buffer and a hand-pass buffer; a non-empty
 * error buffer ends the run, and a run with no rows ends unless the switch equals a set value. The
 * remaining Declares are shown one by one on the dispatcher thread, and each adds lines to a list
 * that goes to Zs_dyfk_cl with the feedback number. The three closure objects carry the cp code,
 * the hand-pass number and the current Declare into the callbacks that run through
 * Application.Current.Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;


namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// Runs the whole feedback pass for m_cpcode: gather data, validate, notify the UI, emit
        /// feedback lines and optionally run one update statement. Any exception is passed to
        /// MessageBlackBox.Admittance and the method returns normally, so callers get no failure
        /// signal. NoInlining keeps the JIT from inlining this method into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public void fkxx_cl(string m_cpcode)
        {
            // cpScope carries the cp code and this view model into callbacks that are built from
            // closure methods and invoked later on the dispatcher.
            CpCodeClosure cpScope = new CpCodeClosure();
            cpScope.CpCode = m_cpcode;
            cpScope.Owner = this;
            try
            {
                // handScope links back to cpScope and holds the hand-pass number and the error
                // buffer, so OnCheckFailed and OnFeedbackDone can read them.
                HandPassClosure handScope = new HandPassClosure();
                handScope.Outer = cpScope;
                // ok starts true and is cleared only by the HANDCC/HANDTC length check below; the
                // rest of the method branches on it repeatedly.
                bool ok = true;
                handScope.HandPassNo = string.Empty;
                string swiths = string.Empty;
                bool needUpdate = false;
                // Only the first row of the result is read, even if several rows have
                // OperationPassFlag='1'. If the query returns nothing or a column is missing,
                // swiths and HandPassNo stay empty. The using block disposes this DataSet once
                // both values are copied out.
                using (DataSet dshandnum = (DataSet)pubDataAccess.GetDataSet("SELECT M7_handpass_No1, handpass_no1 FROM ETR_YZQ WHERE OperationPassFlag='1'", ""))
                {
                    if (dshandnum != null && dshandnum.Tables.Count != 0 && dshandnum.Tables[0].Rows.Count != 0)
                    {
                        DataTable handTable = dshandnum.Tables[0];
                        if (handTable.Columns.Contains("M7_handpass_No1"))
                        {
                            swiths = handTable.Rows[0]["M7_handpass_No1"].ToString();
                        }
                        if (handTable.Columns.Contains("handpass_no1"))
                        {
                            handScope.HandPassNo = handTable.Rows[0]["handpass_no1"].ToString();
                        }
                    }
                }

                // Under either hand-pass switch, the number needs at least 6 characters. For
                // example, "12345" has length 5, so ok becomes false, and an empty number also
                // fails.
                if (swiths == "HANDCC" || swiths == "HANDTC")
                {
                    if (handScope.HandPassNo.Length < 6)
                    {
                        ok = false;
                    }
                }

                // Each query text comes from GetText with a numeric key, and the same key's text
                // is passed as the first argument of the matching Declare below. All queries run
                // one after another on the calling thread before any Declare is built.
                DataSet ds1600 = (DataSet)pubDataAccess.GetDataSet(GetText(1600), "");
                DataSet ds1622 = (DataSet)pubDataAccess.GetDataSet(GetText(1622), "");
                DataSet ds1644 = (DataSet)pubDataAccess.GetDataSet(GetText(1644), "");
                DataSet ds1688 = (DataSet)pubDataAccess.GetDataSet(GetText(1688), "");
                DataSet ds1710 = (DataSet)pubDataAccess.GetDataSet(GetText(1710), "");
                DataSet ds1732 = (DataSet)pubDataAccess.GetDataSet(GetText(1732), "");
                DataSet ds1754 = (DataSet)pubDataAccess.GetDataSet(GetText(1754), "");
                DataSet ds1794 = (DataSet)pubDataAccess.GetDataSet(GetText(1794), "");
                DataSet ds1816 = (DataSet)pubDataAccess.GetDataSet(GetText(1816), "");
                DataSet ds1838 = (DataSet)pubDataAccess.GetDataSet(GetText(1838), "");
                DataSet ds1860 = (DataSet)pubDataAccess.GetDataSet(GetText(1860), "");
                DataSet ds1882 = (DataSet)pubDataAccess.GetDataSet(GetText(1882), "");
                DataSet ds1904 = (DataSet)pubDataAccess.GetDataSet(GetText(1904), "");
                DataSet ds1930 = (DataSet)pubDataAccess.GetDataSet(GetText(1930), "");
                DataSet ds1952 = (DataSet)pubDataAccess.GetDataSet(GetText(1952), "");
                DataSet ds1974 = (DataSet)pubDataAccess.GetDataSet(GetText(1974), "");
                DataSet ds1998 = (DataSet)pubDataAccess.GetDataSet(GetText(1998), "");
                DataSet ds2022 = (DataSet)pubDataAccess.GetDataSet(GetText(2022), "");
                DataSet ds2044 = (DataSet)pubDataAccess.GetDataSet(GetText(2044), "");
                DataSet ds2114 = (DataSet)pubDataAccess.GetDataSet(GetText(2114), "");
                DataSet ds2136 = (DataSet)pubDataAccess.GetDataSet(GetText(2136), "");
                DataSet ds2158 = (DataSet)pubDataAccess.GetDataSet(GetText(2158), "");
                DataSet ds2180 = (DataSet)pubDataAccess.GetDataSet(GetText(2180), "");
                DataSet ds2202 = (DataSet)pubDataAccess.GetDataSet(GetText(2202), "");
                DataSet ds2224 = (DataSet)pubDataAccess.GetDataSet(GetText(2224), "");
                DataSet ds2246 = (DataSet)pubDataAccess.GetDataSet(GetText(2246), "");
                DataSet ds2294 = (DataSet)pubDataAccess.GetDataSet(GetText(2294), "");
                DataSet ds2316 = (DataSet)pubDataAccess.GetDataSet(GetText(2316), "");
                DataSet ds2338 = (DataSet)pubDataAccess.GetDataSet(GetText(2338), "");
                DataSet ds2360 = (DataSet)pubDataAccess.GetDataSet(GetText(2360), "");
                DataSet ds2382 = (DataSet)pubDataAccess.GetDataSet(GetText(2382), "");
                DataSet ds2404 = (DataSet)pubDataAccess.GetDataSet(GetText(2404), "");
                DataSet ds2426 = (DataSet)pubDataAccess.GetDataSet(GetText(2426), "");
                DataSet ds2448 = (DataSet)pubDataAccess.GetDataSet(GetText(2448), "");
                DataSet ds2470 = (DataSet)pubDataAccess.GetDataSet(GetText(2470), "");
                DataSet ds2492 = (DataSet)pubDataAccess.GetDataSet(GetText(2492), "");
                DataSet ds2514 = (DataSet)pubDataAccess.GetDataSet(GetText(2514), "");
                DataSet ds2536 = (DataSet)pubDataAccess.GetDataSet(GetText(2536), "");
                DataSet ds2558 = (DataSet)pubDataAccess.GetDataSet(GetText(2558), "");
                DataSet ds2580 = (DataSet)pubDataAccess.GetDataSet(GetText(2580), "");
                DataSet ds2602 = (DataSet)pubDataAccess.GetDataSet(GetText(2602), "");
                DataSet ds2624 = (DataSet)pubDataAccess.GetDataSet(GetText(2624), "");
                DataSet ds2646 = (DataSet)pubDataAccess.GetDataSet(GetText(2646), "");
                DataSet ds2668 = (DataSet)pubDataAccess.GetDataSet(GetText(2668), "");
                DataSet ds2688 = (DataSet)pubDataAccess.GetDataSet(GetText(2688), "");
                DataSet ds2710 = (DataSet)pubDataAccess.GetDataSet(GetText(2710), "");
                DataSet ds2736 = (DataSet)pubDataAccess.GetDataSet(GetText(2736), "");
                DataSet ds2758 = (DataSet)pubDataAccess.GetDataSet(GetText(2758), "");
                DataSet ds2828 = (DataSet)pubDataAccess.GetDataSet(GetText(2828), "");
                DataSet ds2888 = (DataSet)pubDataAccess.GetDataSet(GetText(2888), "");
                DataSet ds2944 = (DataSet)pubDataAccess.GetDataSet(GetText(2944), "");
                DataSet ds2966 = (DataSet)pubDataAccess.GetDataSet(GetText(2966), "");
                DataSet ds2988 = (DataSet)pubDataAccess.GetDataSet(GetText(2988), "");
                DataSet ds3010 = (DataSet)pubDataAccess.GetDataSet(GetText(3010), "");
                DataSet ds3032 = (DataSet)pubDataAccess.GetDataSet(GetText(3032), "");
                DataSet ds3054 = (DataSet)pubDataAccess.GetDataSet(GetText(3054), "");
                DataSet ds3076 = (DataSet)pubDataAccess.GetDataSet(GetText(3076), "");
                DataSet ds3098 = (DataSet)pubDataAccess.GetDataSet(GetText(3098), "");
                DataSet ds3142 = (DataSet)pubDataAccess.GetDataSet(GetText(3142), "");

                // One DeclareType instance is shared by every Declare built below.
                DeclareType dsformat = new DeclareType();

                // Each Declare gets its key's text, two more looked-up texts, its DataSet, the
                // shared format, a three-string array and BagType.ROW. Several arrays reuse the
                // same first string (for example the text for 27608). Construction order here does
                // not matter, because the list below sets the processing order.
                Declare d1600 = new Declare(GetText(1600), GetText(3570), GetText(27122), ds1600, dsformat, new string[3] { GetText(27148), GetText(27166), GetText(3644) }, BagType.ROW);
                Declare d1622 = new Declare(GetText(1622), GetText(3662), GetText(27188), ds1622, dsformat, new string[3] { GetText(27210), GetText(27222), GetText(3736) }, BagType.ROW);
                Declare d1644 = new Declare(GetText(1644), GetText(3754), GetText(27244), ds1644, dsformat, new string[3] { GetText(27268), GetText(27280), GetText(3826) }, BagType.ROW);
                Declare d1710 = new Declare(GetText(1710), GetText(4012), GetText(4056), ds1710, dsformat, new string[3] { GetText(27210), GetText(27302), GetText(4082) }, BagType.ROW);
                Declare d1754 = new Declare(GetText(1754), GetText(4190), GetText(27324), ds1754, dsformat, new string[3] { GetText(27342), GetText(27354), GetText(4292) }, BagType.ROW);
                Declare d1688 = new Declare(GetText(1688), GetText(3930), GetText(3972), ds1688, dsformat, new string[3] { GetText(27368), GetText(27380), GetText(3994) }, BagType.ROW);
                Declare d1794 = new Declare(GetText(1794), GetText(4312), GetText(27402), ds1794, dsformat, new string[3] { GetText(27424), GetText(27436), GetText(4382) }, BagType.ROW);
                Declare d1732 = new Declare(GetText(1732), GetText(4100), GetText(27458), ds1732, dsformat, new string[3] { GetText(27482), GetText(27494), GetText(4172) }, BagType.ROW);
                Declare d1816 = new Declare(GetText(1816), GetText(4400), GetText(4430), ds1816, dsformat, new string[3] { GetText(27516), GetText(27540), GetText(3464) }, BagType.ROW);
                Declare d1838 = new Declare(GetText(1838), GetText(4452), GetText(4496), ds1838, dsformat, new string[3] { GetText(27566), GetText(27578), GetText(4518) }, BagType.ROW);
                Declare d1860 = new Declare(GetText(1860), GetText(4540), GetText(4584), ds1860, dsformat, new string[3] { GetText(27608), GetText(27626), GetText(4608) }, BagType.ROW);
                Declare d1882 = new Declare(GetText(1882), GetText(4626), GetText(4670), ds1882, dsformat, new string[3] { GetText(27608), GetText(27648), GetText(4694) }, BagType.ROW);
                Declare d1904 = new Declare(GetText(1904), GetText(4712), GetText(4756), ds1904, dsformat, new string[3] { GetText(27608), GetText(27670), GetText(4780) }, BagType.ROW);
                Declare d1930 = new Declare(GetText(1930), GetText(4802), GetText(4846), ds1930, dsformat, new string[3] { GetText(27608), GetText(27696), GetText(4870) }, BagType.ROW);
                Declare d1952 = new Declare(GetText(1952), GetText(4888), GetText(4932), ds1952, dsformat, new string[3] { GetText(27608), GetText(27718), GetText(4956) }, BagType.ROW);
                Declare d1974 = new Declare(GetText(1974), GetText(4974), GetText(5022), ds1974, dsformat, new string[3] { GetText(27740), GetText(27758), GetText(5046) }, BagType.ROW);
                Declare d1998 = new Declare(GetText(1998), GetText(5066), GetText(5114), ds1998, dsformat, new string[3] { GetText(27740), GetText(27782), GetText(5138) }, BagType.ROW);
                Declare d2022 = new Declare(GetText(2022), GetText(5158), GetText(5202), ds2022, dsformat, new string[3] { GetText(27806), GetText(27818), GetText(5314) }, BagType.ROW);
                Declare d2044 = new Declare(GetText(2044), GetText(5246), GetText(27840), ds2044, dsformat, new string[3] { GetText(27866), GetText(27884), GetText(5228) }, BagType.ROW);
                Declare d2114 = new Declare(GetText(2114), GetText(5528), GetText(5572), ds2114, dsformat, new string[3] { GetText(27906), GetText(27924), GetText(5592) }, BagType.ROW);
                Declare d2136 = new Declare(GetText(2136), GetText(5610), GetText(5654), ds2136, dsformat, new string[3] { GetText(27946), GetText(27958), GetText(5674) }, BagType.ROW);
                Declare d2158 = new Declare(GetText(2158), GetText(5692), GetText(27980), ds2158, dsformat, new string[3] { GetText(28000), GetText(28018), GetText(5758) }, BagType.ROW);
                Declare d2180 = new Declare(GetText(2180), GetText(5776), GetText(5820), ds2180, dsformat, new string[3] { GetText(28040), GetText(28070), GetText(5840) }, BagType.ROW);
                Declare d2202 = new Declare(GetText(2202), GetText(5858), GetText(28092), ds2202, dsformat, new string[3] { GetText(28000), GetText(28112), GetText(5924) }, BagType.ROW);
                Declare d2224 = new Declare(GetText(2224), GetText(5942), GetText(5986), ds2224, dsformat, new string[3] { GetText(28000), GetText(28134), GetText(6022) }, BagType.ROW);
                Declare d2246 = new Declare(GetText(2246), GetText(6040), GetText(6084), ds2246, dsformat, new string[3] { GetText(28156), GetText(28180), GetText(6102) }, BagType.ROW);
                Declare d2294 = new Declare(GetText(2294), GetText(6164), GetText(6208), ds2294, dsformat, new string[3] { GetText(27566), GetText(28202), GetText(6230) }, BagType.ROW);
                Declare d2316 = new Declare(GetText(2316), GetText(6164), GetText(6292), ds2316, dsformat, new string[3] { GetText(27566), GetText(28232), GetText(6314) }, BagType.ROW);
                Declare d2338 = new Declare(GetText(2338), GetText(6336), GetText(6380), ds2338, dsformat, new string[3] { GetText(27566), GetText(28262), GetText(6402) }, BagType.ROW);
                Declare d2360 = new Declare(GetText(2360), GetText(6424), GetText(6468), ds2360, dsformat, new string[3] { GetText(27566), GetText(28288), GetText(28314) }, BagType.ROW);
                Declare d2382 = new Declare(GetText(2382), GetText(6512), GetText(6552), ds2382, dsformat, new string[3] { GetText(27608), GetText(28336), GetText(6574) }, BagType.ROW);
                Declare d2404 = new Declare(GetText(2404), GetText(6596), GetText(6636), ds2404, dsformat, new string[3] { GetText(27608), GetText(28362), GetText(6660) }, BagType.ROW);
                Declare d2426 = new Declare(GetText(2426), GetText(6682), GetText(6722), ds2426, dsformat, new string[3] { GetText(27608), GetText(28388), GetText(6748) }, BagType.ROW);
                Declare d2448 = new Declare(GetText(2448), GetText(6770), GetText(6814), ds2448, dsformat, new string[3] { GetText(27608), GetText(28414), GetText(6836) }, BagType.ROW);
                Declare d2470 = new Declare(GetText(2470), GetText(6854), GetText(6898), ds2470, dsformat, new string[3] { GetText(27608), GetText(28440), GetText(6920) }, BagType.ROW);
                Declare d2492 = new Declare(GetText(2492), GetText(6938), GetText(28466), ds2492, dsformat, new string[3] { GetText(27608), GetText(28502), GetText(7004) }, BagType.ROW);
                Declare d2514 = new Declare(GetText(2514), GetText(7022), GetText(28524), ds2514, dsformat, new string[3] { GetText(27608), GetText(28556), GetText(7084) }, BagType.ROW);
                Declare d2536 = new Declare(GetText(2536), GetText(7102), GetText(7146), ds2536, dsformat, new string[3] { GetText(27608), GetText(28578), GetText(7168) }, BagType.ROW);
                Declare d2558 = new Declare(GetText(2558), GetText(7186), GetText(7230), ds2558, dsformat, new string[3] { GetText(27608), GetText(28604), GetText(7252) }, BagType.ROW);
                Declare d2580 = new Declare(GetText(2580), GetText(7270), GetText(7310), ds2580, dsformat, new string[3] { GetText(27608), GetText(28630), GetText(7332) }, BagType.ROW);
                Declare d2602 = new Declare(GetText(2602), GetText(7350), GetText(28652), ds2602, dsformat, new string[3] { GetText(28674), GetText(28698), GetText(7412) }, BagType.ROW);
                Declare d2624 = new Declare(GetText(2624), GetText(7436), GetText(28726), ds2624, dsformat, new string[3] { GetText(28748), GetText(28772), GetText(7498) }, BagType.ROW);
                Declare d2646 = new Declare(GetText(2646), GetText(7520), GetText(28798), ds2646, dsformat, new string[3] { GetText(28820), GetText(28844), GetText(7582) }, BagType.ROW);
                Declare d3142 = new Declare(GetText(3142), GetText(7606), GetText(7658), ds3142, dsformat, new string[3] { GetText(28868), GetText(28882), GetText(7694) }, BagType.ROW);
                Declare d2668 = new Declare(GetText(2668), GetText(7716), GetText(7756), ds2668, dsformat, new string[3] { GetText(27516), GetText(28908), GetText(7776) }, BagType.ROW);
                Declare d2688 = new Declare(GetText(2688), GetText(7796), GetText(28926), ds2688, dsformat, new string[3] { GetText(27608), GetText(28946), GetText(7862) }, BagType.ROW);
                Declare d2710 = new Declare(GetText(2710), GetText(7882), GetText(28964), ds2710, dsformat, new string[3] { GetText(27608), GetText(28984), GetText(7948) }, BagType.ROW);
                Declare d2736 = new Declare(GetText(2736), GetText(7972), GetText(29006), ds2736, dsformat, new string[3] { GetText(27516), GetText(29026), GetText(8036) }, BagType.ROW);
                Declare d2758 = new Declare(GetText(2758), GetText(8058), GetText(8098), ds2758, dsformat, new string[3] { GetText(27608), GetText(29044), GetText(8120) }, BagType.ROW);
                Declare d3076 = new Declare(GetText(3076), GetText(9006), GetText(9050), ds3076, dsformat, new string[3] { GetText(29068), GetText(29086), GetText(9074) }, BagType.ROW);
                Declare d2828 = new Declare(GetText(2828), GetText(8300), GetText(8354), ds2828, dsformat, new string[3] { GetText(29110), GetText(29128), GetText(8378) }, BagType.ROW);
                Declare d2888 = new Declare(GetText(2888), GetText(8400), GetText(8450), ds2888, dsformat, new string[3] { GetText(29154), GetText(29172), GetText(8474) }, BagType.ROW);
                Declare d2944 = new Declare(GetText(2944), GetText(8496), GetText(8540), ds2944, dsformat, new string[3] { GetText(29198), GetText(29216), GetText(8736) }, BagType.ROW);
                Declare d2966 = new Declare(GetText(2966), GetText(8578), GetText(8622), ds2966, dsformat, new string[3] { GetText(29228), GetText(29246), GetText(8642) }, BagType.ROW);
                Declare d2988 = new Declare(GetText(2988), GetText(8664), GetText(8708), ds2988, dsformat, new string[3] { GetText(29262), GetText(29280), GetText(8736) }, BagType.ROW);
                Declare d3010 = new Declare(GetText(3010), GetText(8754), GetText(8798), ds3010, dsformat, new string[3] { GetText(29294), GetText(29312), GetText(8820) }, BagType.ROW);
                Declare d3032 = new Declare(GetText(3032), GetText(8838), GetText(8882), ds3032, dsformat, new string[3] { GetText(29324), GetText(29342), GetText(8902) }, BagType.ROW);
                Declare d3054 = new Declare(GetText(3054), GetText(8920), GetText(8964), ds3054, dsformat, new string[3] { GetText(29364), GetText(29382), GetText(8986) }, BagType.ROW);
                Declare d3098 = new Declare(GetText(3098), GetText(9094), GetText(9138), ds3098, dsformat, new string[3] { GetText(29406), GetText(29424), GetText(9166) }, BagType.ROW);

                // List order is the order in which items are shown and feedback lines are
                // appended. It differs from construction order: d1688 comes before d1622, d2448
                // comes after d2558, and d3142 comes after d2646.
                List<Declare> listdec = new List<Declare>()
                {
                    d1600,
                    d1688,
                    d1622,
                    d1710,
                    d1644,
                    d1732,
                    d1754,
                    d1794,
                    d1816,
                    d1838,
                    d1860,
                    d1882,
                    d1904,
                    d1930,
                    d1952,
                    d1974,
                    d1998,
                    d2022,
                    d2044,
                    d2114,
                    d2136,
                    d2158,
                    d2180,
                    d2202,
                    d2224,
                    d2246,
                    d2294,
                    d2316,
                    d2338,
                    d2360,
                    d2382,
                    d2404,
                    d2426,
                    d2470,
                    d2492,
                    d2514,
                    d2536,
                    d2558,
                    d2448,
                    d2580,
                    d2602,
                    d2624,
                    d2646,
                    d3142,
                    d2668,
                    d2688,
                    d2710,
                    d2736,
                    d2758,
                    d3076,
                    d2828,
                    d2888,
                    d2944,
                    d2966,
                    d2988,
                    d3010,
                    d3032,
                    d3054,
                    d3098
                };

                // The loop walks a ToArray snapshot so that listdec.Remove can run inside it;
                // removing from the list while enumerating the list itself would throw
                // InvalidOperationException.
                foreach (Declare d in listdec.ToArray())
                {
                    // A Declare is removed only if it has conditions, swiths is non-empty, and
                    // Conditions[0] lacks swiths wrapped on both sides by the text for key 12660.
                    // For example, with swiths "HANDCC", only Declares whose first condition
                    // contains that wrapped token survive. With an empty swiths, nothing is
                    // removed.
                    if (d.Conditions != null && d.Conditions.Length != 0 && swiths.Length > 0 && !d.Conditions[0].ToString().Contains(GetText(12660) + swiths + GetText(12660)))
                    {
                        listdec.Remove(d);
                    }
                }

                // counts starts empty and is passed to Chk_fk with the other buffers.
                Dictionary<string, int> counts = new Dictionary<string, int>();
                // The builder starts as a copy of the current hand-pass number, so Chk_fk can
                // build on it without changing HandPassNo directly.
                StringBuilder handPassBuilder = new StringBuilder(handScope.HandPassNo);
                handScope.Errors = new StringBuilder();
                // The list, the StringBuilders and the dictionary go in as references that Chk_fk
                // can change. ok is boxed into the array, so the local ok keeps its value whatever
                // Chk_fk does to that element.
                Chk_fk(new object[5] { listdec, handPassBuilder, ok, handScope.Errors, counts });

                // Any text in the error buffer stops the run before a feedback number is made or
                // any feedback line is built.
                if (handScope.Errors.ToString() != "")
                {
                    // Dispatcher.Invoke runs OnCheckFailed on the application's dispatcher thread
                    // and blocks until it returns.
                    Application.Current.Dispatcher.Invoke(new Action(handScope.OnCheckFailed), new object[0]);
                    return;
                }
                // When ok holds and the number is not exactly 6 characters, the builder content
                // replaces it. For example, an empty HandPassNo becomes whatever Chk_fk left in
                // the builder.
                if (ok && handScope.HandPassNo.Length != 6)
                {
                    handScope.HandPassNo = handPassBuilder.ToString();
                }

                // row totals Count across the Declares that survived filtering. Three Declares
                // with counts 0, 2 and 5 give 7.
                int row = 0;
                foreach (Declare d in listdec)
                {
                    row += d.Count;
                }

                // An empty result ends the run with OnNoGoods, except when swiths equals the text
                // for key 29448. In that case the method goes on with zero rows.
                if (row == 0 && swiths != GetText(29448))
                {
                    Application.Current.Dispatcher.Invoke(new Action(OnNoGoods), new object[0]);
                    return;
                }

                // The hand-pass number doubles as the feedback number. A new one comes from
                // yzqLogic.CreateFeedbackNo only when it is empty.
                string overage = handScope.HandPassNo;
                if (overage.Length == 0)
                {
                    overage = (string)yzqLogic.CreateFeedbackNo();
                }

                List<string> feedbacks = new List<string>();
                // OnBeginFeedback runs once on the dispatcher before any item is shown.
                Application.Current.Dispatcher.Invoke(new Action(OnBeginFeedback), new object[0]);

                // One delegate bound to itemScope.OnItem is created lazily and reused. Because
                // itemScope.Item is reassigned before each synchronous Invoke, every call sees the
                // Declare for the current pass.
                Action itemAction = null;
                DeclareClosure itemScope = new DeclareClosure();
                itemScope.Parent = handScope;
                itemScope.Outer = cpScope;
                string header;
                foreach (Declare d in listdec)
                {
                    itemScope.Item = d;
                    // Only Declares with rows are passed to OnItem. Empty ones still go through
                    // the checks below.
                    if (d.Count > 0)
                    {
                        if (itemAction == null)
                        {
                            itemAction = new Action(itemScope.OnItem);
                        }
                        Application.Current.Dispatcher.Invoke(itemAction, new object[0]);
                    }

                    // The Declare whose TableName equals the text for key 2316 may be shown, but
                    // it never adds feedback lines.
                    if (d.TableName == GetText(2316))
                    {
                        continue;
                    }
                    // When ok holds, empty Declares are skipped. When ok is false, every remaining
                    // Declare gets a line from Fk_cl_year, even with Count 0.
                    if (ok && d.Count <= 0)
                    {
                        continue;
                    }

                    // The header is built before the first feedback line and added only if it is
                    // non-empty. If it comes back empty, the list stays empty and the header is
                    // requested again for the next Declare.
                    if (feedbacks.Count == 0)
                    {
                        header = (string)yzqLogic.BuildFeedbackHeader();
                        if (header.Length > 0)
                        {
                            feedbacks.Add(header);
                        }
                    }

                    // The column set of the first table decides which column name Fk_cl_year
                    // receives and whether an item line is added.
                    DataColumnCollection columns = d.DataSet.Tables[0].Columns;
                    // Fk_cl_year gets the column named by the text for key 24518 when the table
                    // has it, otherwise the one named by key 13264. It also gets the feedback
                    // number and the ok flag.
                    feedbacks.Add(Fk_cl_year(d.DisplayName, d.TableName, overage, columns.Contains(GetText(24518)) ? GetText(24518) : GetText(13264), ok));

                    // An item line from BuildFeedbackItem is added only when ok holds, the Declare
                    // has rows, its DisplayName differs from the text for key 5246, and its table
                    // has the column for key 13264.
                    if (ok && d.Count > 0 && d.DisplayName != GetText(5246) && columns.Contains(GetText(13264)))
                    {
                        feedbacks.Add((string)yzqLogic.BuildFeedbackItem(d.DisplayName, handScope.HandPassNo));
                    }

                    // Meeting the Declare whose DisplayName equals the text for key 7796 marks the
                    // run for the update statement after the loop, whatever its row count.
                    if (d.DisplayName == GetText(7796))
                    {
                        needUpdate = true;
                    }
                }

                // OnFeedbackDone runs on the dispatcher before the collected lines go to
                // Zs_dyfk_cl together with ok, the feedback number and the hand-pass number.
                Application.Current.Dispatcher.Invoke(new Action(handScope.OnFeedbackDone), new object[0]);
                Zs_dyfk_cl(new object[5] { ok, overage, handScope.HandPassNo, feedbacks, null });

                // The update runs only when the hand-pass number is longer than 4 characters and
                // the 7796 Declare was met. Both the SQL built by UpdateTshzFkData and its
                // execution use that same number.
                if (handScope.HandPassNo.Length > 4)
                {
                    if (needUpdate)
                    {
                        yzqLogic.ExecuteSql(UpdateTshzFkData(handScope.HandPassNo).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes to
                // MessageBlackBox.Admittance. Any UI callbacks already invoked before the failure
                // are not undone.
                MessageBlackBox.Admittance(ex.ToString());
            }
        }
    }
}
