/*
 * Builds a SQL query from literal fragments joined with the caller's table names, period value and
 * column name, runs it through ExecuteQuery on dataOperate, and returns the result as a DataSet. A
 * default query is assembled first. If sb_tab matches one of 22 keys in the
 * LookupTables.GroupCodes dictionary, the matching branch either extends that default or replaces
 * it with its own text. The dictionary is filled on the first call with a non-null sb_tab and
 * reused by later calls. A null or unmatched sb_tab leaves the default query unchanged, and every
 * path ends at the single ExecuteQuery call.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace DradaZo {
    /// <summary>
    /// 实体规则验证评分模块处理逻辑类
    /// </summary>
    public partial class IntelligentBussinessInformationCheckScore {
        /// <summary>
		/// 获取社保返回信息
		/// </summary>
		/// <param name="sb_tab">上表名</param>
		/// <param name="fk_tab">下表名</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DataSet Get_sbfk_ds(System.String sb_ym, System.String sb_tab, System.String fk_tab, System.String tabMean, System.String col_sb_ym, System.Boolean xb_fk = false)
		{
			// Default query: LookupLiteral fragments are joined in order with tabMean, col_sb_ym,
			// sb_tab, sb_ym and fk_tab, so both table names and the period column appear in it. It
			// runs as-is when no group matches. Groups 0 and 11 build on it, and every other group
			// overwrites it.
			String sql = (string)ConcatStringArray(new string[] {
				(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(171072), col_sb_ym,
				(string)LookupLiteral(171702), sb_tab, (string)LookupLiteral(30636), col_sb_ym,
				(string)LookupLiteral(44396), sb_ym, (string)LookupLiteral(171848), col_sb_ym,
				(string)LookupLiteral(171864), col_sb_ym, (string)LookupLiteral(171914), fk_tab,
				(string)LookupLiteral(171944), tabMean, (string)LookupLiteral(171072), col_sb_ym,
				(string)LookupLiteral(171992), fk_tab, (string)LookupLiteral(30636), col_sb_ym,
				(string)LookupLiteral(171864), col_sb_ym, (string)LookupLiteral(171914), sb_tab,
				(string)LookupLiteral(59186)
			});

			// A null sb_tab skips the group lookup entirely. Without this check,
			// Dictionary.TryGetValue would throw ArgumentNullException on a null key.
			if (sb_tab != null) {
				// The table is built only when GroupCodes is still null, so later calls skip
				// straight to the lookup.
				if (LookupTables.GroupCodes == null) {
					// The capacity of 22 equals the number of entries added below, so filling the
					// table never forces a resize.
					Dictionary<string, int> groupCodes = new Dictionary<string, int>(22);
					// Keys must be distinct, because Dictionary.Add throws ArgumentException on a
					// duplicate. That exception would end this call before GroupCodes is assigned.
					groupCodes.Add((string)LookupLiteral(24370), 0);
					groupCodes.Add((string)LookupLiteral(50322), 1);
					groupCodes.Add((string)LookupLiteral(43032), 2);
					groupCodes.Add((string)LookupLiteral(135514), 3);
					groupCodes.Add((string)LookupLiteral(135024), 4);
					groupCodes.Add((string)LookupLiteral(24824), 5);
					groupCodes.Add((string)LookupLiteral(24994), 6);
					groupCodes.Add((string)LookupLiteral(166336), 7);
					groupCodes.Add((string)LookupLiteral(24912), 8);
					groupCodes.Add((string)LookupLiteral(166190), 9);
					groupCodes.Add((string)LookupLiteral(59606), 10);
					groupCodes.Add((string)LookupLiteral(28318), 11);
					groupCodes.Add((string)LookupLiteral(43058), 12);
					groupCodes.Add((string)LookupLiteral(76290), 13);
					groupCodes.Add((string)LookupLiteral(76180), 14);
					groupCodes.Add((string)LookupLiteral(76638), 15);
					groupCodes.Add((string)LookupLiteral(43136), 16);
					groupCodes.Add((string)LookupLiteral(43084), 17);
					groupCodes.Add((string)LookupLiteral(43110), 18);
					groupCodes.Add((string)LookupLiteral(43180), 19);
					groupCodes.Add((string)LookupLiteral(166362), 20);
					groupCodes.Add((string)LookupLiteral(59632), 21);
					// Assigned only after every Add has succeeded, so a partly filled table is
					// never stored.
					LookupTables.GroupCodes = groupCodes;
				}

				int group;
				// The group number selects the query shape. Several keys share one branch through
				// stacked case labels (4–7, 12–13, 14–18).
				if (LookupTables.GroupCodes.TryGetValue(sb_tab, out group)) {
					switch (group) {
						case 0: {
								// Group 0 keeps the default query and appends to it rather than
								// replacing it.
								String innerSql = sql;
								// When xb_fk is false, an extra segment is appended that uses
								// sb_tab, fk_tab and sb_ym three times. When it is true, innerSql
								// stays equal to the default query.
								if (!xb_fk)
									innerSql = (string)ConcatStringArray(new string[] {
										sql, (string)LookupLiteral(172138), tabMean, (string)LookupLiteral(172182),
										sb_tab, (string)LookupLiteral(172368), sb_ym, (string)LookupLiteral(172406),
										fk_tab, (string)LookupLiteral(171944), tabMean, (string)LookupLiteral(172514),
										fk_tab, (string)LookupLiteral(172730), sb_tab, (string)LookupLiteral(172760),
										sb_ym, (string)LookupLiteral(172884), sb_ym, (string)LookupLiteral(734)
									});
								// This closing segment is appended whatever xb_fk is, so group 0
								// always ends with sb_tab, sb_ym and fk_tab once more.
								sql = (string)ConcatStringArray(new string[] {
									innerSql, (string)LookupLiteral(172138), tabMean, (string)LookupLiteral(172920),
									sb_tab, (string)LookupLiteral(173106), sb_ym, (string)LookupLiteral(172406),
									fk_tab, (string)LookupLiteral(170306)
								});
							}
							break;
						case 1:
							// Group 1 discards the default query. This text uses sb_ym once and
							// never uses col_sb_ym.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(167304), tabMean, (string)LookupLiteral(173146), sb_tab,
								(string)LookupLiteral(27168), sb_ym, (string)LookupLiteral(173310), fk_tab,
								(string)LookupLiteral(171944), tabMean, (string)LookupLiteral(173462), fk_tab,
								(string)LookupLiteral(173626), sb_tab, (string)LookupLiteral(173780)
							});
							break;
						case 2:
							// Group 2 never uses sb_ym, so its result does not depend on the
							// period passed in.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(173788), sb_tab,
								(string)LookupLiteral(173964), fk_tab, (string)LookupLiteral(171944), tabMean,
								(string)LookupLiteral(174086), fk_tab, (string)LookupLiteral(174262), sb_tab,
								(string)LookupLiteral(170306)
							});
							break;
						case 3:
							// Both variants use the same fragments except the ones after sb_ym and
							// after the second sb_tab, and xb_fk chooses between them.
							if (!xb_fk)
								sql = (string)ConcatStringArray(new string[] {
									(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(174382), sb_tab,
									(string)LookupLiteral(27168), sb_ym, (string)LookupLiteral(174564), fk_tab,
									(string)LookupLiteral(171944), tabMean, (string)LookupLiteral(174710), fk_tab,
									(string)LookupLiteral(174892), sb_tab, (string)LookupLiteral(170306)
								});
							else
								sql = (string)ConcatStringArray(new string[] {
									(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(174382), sb_tab,
									(string)LookupLiteral(27168), sb_ym, (string)LookupLiteral(175040), fk_tab,
									(string)LookupLiteral(171944), tabMean, (string)LookupLiteral(174710), fk_tab,
									(string)LookupLiteral(175148), sb_tab, (string)LookupLiteral(170306)
								});
							break;
						case 4:
						case 5:
						case 6:
						case 7:
							// Groups 4 to 7 share this one query, which inserts sb_ym twice: once
							// for sb_tab and once for fk_tab.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(175260), sb_tab,
								(string)LookupLiteral(27168), sb_ym, (string)LookupLiteral(175436), fk_tab,
								(string)LookupLiteral(171944), tabMean, (string)LookupLiteral(175516), fk_tab,
								(string)LookupLiteral(27168), sb_ym, (string)LookupLiteral(175436), sb_tab,
								(string)LookupLiteral(170306)
							});
							break;
						case 8:
							// Group 8 repeats its pattern for two years: the year before sb_ym and
							// the year of sb_ym. For example, if GetSubstring(sb_ym, 0, 4) yields
							// "2024", ParseCommonInt gives 2024, so 2023 goes into the first two
							// parts and "2024" into the last two.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(175260), sb_tab,
								(string)LookupLiteral(27168), sb_ym, (string)LookupLiteral(135392),
								(ParseCommonInt(GetSubstring(sb_ym, 0, 4)) - 1).ToString(),
								(string)LookupLiteral(175692), fk_tab, (string)LookupLiteral(171944), tabMean,
								(string)LookupLiteral(175516), fk_tab, (string)LookupLiteral(27168), sb_ym,
								(string)LookupLiteral(135392),
								(ParseCommonInt(GetSubstring(sb_ym, 0, 4)) - 1).ToString(),
								(string)LookupLiteral(175692), sb_tab, (string)LookupLiteral(171944), tabMean,
								(string)LookupLiteral(175260), sb_tab, (string)LookupLiteral(27168), sb_ym,
								(string)LookupLiteral(135392), (string)GetSubstring(sb_ym, 0, 4),
								(string)LookupLiteral(175692), fk_tab, (string)LookupLiteral(171944), tabMean,
								(string)LookupLiteral(175516), fk_tab, (string)LookupLiteral(27168), sb_ym,
								(string)LookupLiteral(135392), (string)GetSubstring(sb_ym, 0, 4),
								(string)LookupLiteral(175692), sb_tab, (string)LookupLiteral(170306)
							});
							break;
						case 9:
							// Group 9 uses neither sb_ym nor col_sb_ym, only the two table names
							// and tabMean.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(175260), sb_tab,
								(string)LookupLiteral(175808), fk_tab, (string)LookupLiteral(171944), tabMean,
								(string)LookupLiteral(175516), fk_tab, (string)LookupLiteral(175808), sb_tab,
								(string)LookupLiteral(170306)
							});
							break;
						case 10:
							// Group 10 also ignores the period. Its text places fk_tab twice in a
							// row before tabMean.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(173146), sb_tab,
								(string)LookupLiteral(175890), fk_tab, (string)LookupLiteral(168408), fk_tab,
								(string)LookupLiteral(176084), tabMean, (string)LookupLiteral(173462), fk_tab,
								(string)LookupLiteral(176130), sb_tab, (string)LookupLiteral(59186)
							});
							break;
						case 11: {
								String fromYm;
								String toYm;
								// sb_ym.Substring(4) takes everything after the fourth character,
								// and it throws ArgumentOutOfRangeException if sb_ym is shorter
								// than four characters. When that suffix equals the literal, the
								// range runs from sb_ym to the next year. Otherwise it runs from
								// the previous year to the current year.
								if (AreStringsEqual(sb_ym.Substring(4), LookupLiteral(78722))) {
									fromYm = sb_ym;
									// string.Concat turns the incremented year into decimal text.
									// For example, a year of 2024 makes toYm "2025" followed by
									// the literal.
									toYm = string.Concat(ParseCommonInt(GetSubstring(sb_ym, 0, 4)) + 1, LookupLiteral(176380));
								}
								else {
									// Here the range starts one year back. For a year of 2024,
									// fromYm becomes "2023" followed by the same literal that the
									// matched branch compared against.
									fromYm = string.Concat(ParseCommonInt(GetSubstring(sb_ym, 0, 4)) - 1, LookupLiteral(78722));
									toYm = (string)ConcatTwoStrings(GetSubstring(sb_ym, 0, 4), LookupLiteral(176380));
								}
								// The range filter and sb_ym come first, and the default query
								// built above is appended at the end, so group 11 wraps it instead
								// of replacing it.
								sql = (string)ConcatStringArray(new string[] {
									(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(173146), sb_tab,
									(string)LookupLiteral(176388), fromYm, (string)LookupLiteral(176438), toYm,
									(string)LookupLiteral(176456), sb_ym, (string)LookupLiteral(176528), sql
								});
							}
							break;
						case 12:
						case 13:
							// Groups 12 and 13 do not use sb_ym, and their text repeats tabMean
							// between the two tables.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(176558), sb_tab,
								(string)LookupLiteral(176756), tabMean, (string)LookupLiteral(176838), fk_tab,
								(string)LookupLiteral(177036)
							});
							break;
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
							// Groups 14 to 18 share this period-free query, which joins sb_tab,
							// fk_tab and tabMean.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(176558), sb_tab,
								(string)LookupLiteral(177074), fk_tab, (string)LookupLiteral(176084), tabMean,
								(string)LookupLiteral(176838), fk_tab, (string)LookupLiteral(177168), sb_tab,
								(string)LookupLiteral(59186)
							});
							break;
						case 19:
							// Group 19 has the same shape as groups 14 to 18 but uses its own
							// fragments.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(177258), sb_tab,
								(string)LookupLiteral(177444), fk_tab, (string)LookupLiteral(176084), tabMean,
								(string)LookupLiteral(177566), fk_tab, (string)LookupLiteral(177752), sb_tab,
								(string)LookupLiteral(59186)
							});
							break;
						case 20:
							// Group 20 filters sb_tab by sb_ym and ends with the same closing
							// fragment as the default query.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(173146), sb_tab,
								(string)LookupLiteral(27168), sb_ym, (string)LookupLiteral(177870), fk_tab,
								(string)LookupLiteral(171944), tabMean, (string)LookupLiteral(173462), fk_tab,
								(string)LookupLiteral(178006), sb_tab, (string)LookupLiteral(59186)
							});
							break;
						case 21:
							// Group 21 inserts sb_ym once, next to sb_tab, in its own fragments.
							sql = (string)ConcatStringArray(new string[] {
								(string)LookupLiteral(171050), tabMean, (string)LookupLiteral(175260), sb_tab,
								(string)LookupLiteral(27168), sb_ym, (string)LookupLiteral(178144), fk_tab,
								(string)LookupLiteral(171944), tabMean, (string)LookupLiteral(175516), fk_tab,
								(string)LookupLiteral(178340), sb_tab, (string)LookupLiteral(59186)
							});
							break;
						// Reached only if GroupCodes holds a value outside 0–21. sql then keeps
						// the default query.
						default: break;
					}
				}
			}
			// Runs whichever text sql holds by now, through the shared dataOperate field, and
			// casts the result to DataSet.
			return (DataSet)ExecuteQuery(dataOperate, sql);
        }
	}
}
