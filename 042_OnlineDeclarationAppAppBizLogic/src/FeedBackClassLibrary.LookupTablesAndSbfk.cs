/*
 * Builds a query text from fixed fragments fetched through LookupText and the caller's table
 * names, label and sb_ym, runs it with QueryData against dataOperate, and returns the result cast
 * to DataSet. A default query is built first. It is used when sb_tab is null or isn't one of 22
 * recognised table texts. Recognised texts are mapped to a case number through a dictionary held
 * in LookupTables, which is filled on first need and then shared by every later call. Each case
 * replaces the default text, except case 0, which appends to it, and case 11, which wraps it.
 */
using System.Data;
using System.Runtime.CompilerServices;

/// <summary>
/// Holds state that is static, so it is shared by every FeedBackClassLibrary instance instead of
/// belonging to one object.
/// </summary>
public class LookupTables
{
	/// <summary>
	/// Stays null until Get_sbfk_ds first runs with a non-null sb_tab, and is reused after that;
	/// because the setter is public, any map assigned from outside is the one the switch dispatches
	/// on.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, int> TextIndexMap { get; set; }
}

namespace OnlineDeclarationAppAppBizLogic
{
	public partial class FeedBackClassLibrary
	{
		/// <summary>
		/// Keeps the JIT from inlining this method into its callers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataSet Get_sbfk_ds(string sb_ym, string sb_tab, string fk_tab, string tabMean, string col_sb_ym, bool xb_fk = false)
		{
			// The default query uses every parameter except xb_fk; it is built before any
			// branching so both fallbacks, case 0 and case 11 can reuse it.
			string temp = string.Concat(new string[]
			{
				(string)LookupText(32356), tabMean, (string)LookupText(32378), col_sb_ym, (string)LookupText(33454), sb_tab,
				(string)LookupText(2062), col_sb_ym, (string)LookupText(28028), sb_ym, (string)LookupText(33600), col_sb_ym,
				(string)LookupText(33616), col_sb_ym, (string)LookupText(33666), fk_tab, (string)LookupText(33696), tabMean,
				(string)LookupText(32378), col_sb_ym, (string)LookupText(33744), fk_tab, (string)LookupText(2062), col_sb_ym,
				(string)LookupText(33616), col_sb_ym, (string)LookupText(33666), sb_tab, (string)LookupText(29442)
			});

			// Returning here before TryGetValue matters, because a null dictionary key would throw
			// ArgumentNullException.
			if (sb_tab == null)
			{
				return (DataSet)QueryData(dataOperate, temp);
			}

			// The map is built once; its capacity of 22 equals the number of entries added below.
			if (LookupTables.TextIndexMap == null)
			{
				// Keys come from LookupText, and Add throws ArgumentException on a repeated key,
				// so these 22 texts must all differ.
				System.Collections.Generic.Dictionary<string, int> map = new System.Collections.Generic.Dictionary<string, int>(22);
				map.Add((string)LookupText(26872), 0);
				map.Add((string)LookupText(26756), 1);
				map.Add((string)LookupText(33890), 2);
				map.Add((string)LookupText(27080), 3);
				map.Add((string)LookupText(26814), 4);
				map.Add((string)LookupText(26974), 5);
				map.Add((string)LookupText(27106), 6);
				map.Add((string)LookupText(27128), 7);
				map.Add((string)LookupText(27380), 8);
				map.Add((string)LookupText(26838), 9);
				map.Add((string)LookupText(27402), 10);
				map.Add((string)LookupText(33916), 11);
				map.Add((string)LookupText(27154), 12);
				map.Add((string)LookupText(27232), 13);
				map.Add((string)LookupText(27180), 14);
				map.Add((string)LookupText(27206), 15);
				map.Add((string)LookupText(27258), 16);
				map.Add((string)LookupText(27302), 17);
				map.Add((string)LookupText(27328), 18);
				map.Add((string)LookupText(27354), 19);
				map.Add((string)LookupText(27428), 20);
				map.Add((string)LookupText(27036), 21);
				LookupTables.TextIndexMap = map;
			}

			int index;
			// Matching is exact, using the dictionary's default ordinal comparer; any text not
			// present falls back to the default query.
			if (!LookupTables.TextIndexMap.TryGetValue(sb_tab, out index))
			{
				return (DataSet)QueryData(dataOperate, temp);
			}

			// This map yields 0 to 21 only; an index outside that range, possible only with a map
			// assigned from outside, matches no case and leaves the default text in temp.
			switch (index)
			{
				case 0:
					{
						// With xb_fk false, two segments are appended to the default; with it
						// true, only the second.
						if (!xb_fk)
						{
							temp = string.Concat(new string[]
							{
								temp, (string)LookupText(33942), tabMean, (string)LookupText(33986), sb_tab,
								(string)LookupText(34172), sb_ym, (string)LookupText(34210), fk_tab, (string)LookupText(33696),
								tabMean, (string)LookupText(34318), fk_tab, (string)LookupText(34534), sb_tab,
								(string)LookupText(34564), sb_ym, (string)LookupText(34688), sb_ym, (string)LookupText(33248)
							});
						}
						temp = string.Concat(new string[]
						{
							temp, (string)LookupText(33942), tabMean, (string)LookupText(34724), sb_tab,
							(string)LookupText(34910), sb_ym, (string)LookupText(34210), fk_tab, (string)LookupText(31584)
						});
						break;
					}
				// From here on every case except 11 discards the default text and builds a new
				// query.
				case 1:
					{
						string[] array1 = new string[]
						{
							(string)LookupText(28488), tabMean, (string)LookupText(34950), sb_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(35114), fk_tab, (string)LookupText(33696), tabMean,
							(string)LookupText(35266), fk_tab, (string)LookupText(35430), sb_tab, (string)LookupText(35584)
						};
						temp = string.Concat(array1);
						break;
					}
				case 2:
					{
						string[] array2 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(35592), sb_tab, (string)LookupText(35768),
							fk_tab, (string)LookupText(33696), tabMean, (string)LookupText(35890), fk_tab,
							(string)LookupText(36066), sb_tab, (string)LookupText(31584)
						};
						temp = string.Concat(array2);
						break;
					}
				case 3:
					{
						// xb_fk swaps the fragment after sb_ym and the one after the second
						// sb_tab, leaving the rest of the shape unchanged.
						string[] array3 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(36186), sb_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(xb_fk ? 36844 : 36368), fk_tab, (string)LookupText(33696), tabMean,
							(string)LookupText(36514), fk_tab, (string)LookupText(xb_fk ? 36952 : 36696), sb_tab, (string)LookupText(31584)
						};
						temp = string.Concat(array3);
						break;
					}
				// Four table texts share one shape, in which both sb_tab and fk_tab are filtered
				// by sb_ym.
				case 4:
				case 5:
				case 6:
				case 7:
					{
						string[] array4 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(37064), sb_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(37240), fk_tab, (string)LookupText(33696), tabMean,
							(string)LookupText(37320), fk_tab, (string)LookupText(24346), sb_ym, (string)LookupText(37240),
							sb_tab, (string)LookupText(31584)
						};
						temp = string.Concat(array4);
						break;
					}
				case 8:
					{
						// Joins four parts, two using the first four characters of sb_ym minus one
						// and two using those characters as they are; for "123456", ToInt("1234")
						// - 1 gives 1233 and the prefix stays "1234". sb_ym needs at least four
						// characters or Substring throws ArgumentOutOfRangeException.
						string[] array8 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(37064), sb_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(32182), (ToInt(sb_ym.Substring(0, 4)) - 1).ToString(), (string)LookupText(37496), fk_tab,
							(string)LookupText(33696), tabMean, (string)LookupText(37320), fk_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(32182), (ToInt(sb_ym.Substring(0, 4)) - 1).ToString(), (string)LookupText(37496), sb_tab,
							(string)LookupText(33696), tabMean, (string)LookupText(37064), sb_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(32182), sb_ym.Substring(0, 4), (string)LookupText(37496), fk_tab,
							(string)LookupText(33696), tabMean, (string)LookupText(37320), fk_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(32182), sb_ym.Substring(0, 4), (string)LookupText(37496), sb_tab,
							(string)LookupText(31584)
						};
						temp = string.Concat(array8);
						break;
					}
				// Uses neither sb_ym nor col_sb_ym, only the two table names and tabMean.
				case 9:
					{
						string[] array9 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(37064), sb_tab, (string)LookupText(37612),
							fk_tab, (string)LookupText(33696), tabMean, (string)LookupText(37320), fk_tab,
							(string)LookupText(37612), sb_tab, (string)LookupText(31584)
						};
						temp = string.Concat(array9);
						break;
					}
				case 10:
					{
						string[] array10 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(34950), sb_tab, (string)LookupText(37694),
							fk_tab, (string)LookupText(29650), fk_tab, (string)LookupText(37888), tabMean,
							(string)LookupText(35266), fk_tab, (string)LookupText(37934), sb_tab, (string)LookupText(29442)
						};
						temp = string.Concat(array10);
						break;
					}
				case 11:
					{
						// fromYm and toYm bound a range around sb_ym, chosen by its characters
						// after the fourth.
						string fromYm = string.Empty;
						string toYm = string.Empty;
						// For "123456" whose suffix "56" doesn't match, fromYm becomes "1233"
						// followed by the LookupText(38184) text, and toYm becomes "1234" followed
						// by the LookupText(38192) text; on a match, fromYm is sb_ym itself and
						// toYm uses prefix plus one.
						if (sb_ym.Substring(4) == (string)LookupText(38184))
						{
							fromYm = sb_ym;
							toYm = string.Concat(ToInt(sb_ym.Substring(0, 4)) + 1, LookupText(38192));
						}
						else
						{
							fromYm = string.Concat(ToInt(sb_ym.Substring(0, 4)) - 1, LookupText(38184));
							toYm = sb_ym.Substring(0, 4) + (string)LookupText(38192);
						}
						// The default query text ends this array, so case 11 output contains it
						// after the range part.
						string[] array11 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(34950), sb_tab, (string)LookupText(38200),
							fromYm, (string)LookupText(38250), toYm, (string)LookupText(38268), sb_ym,
							(string)LookupText(38340), temp
						};
						temp = string.Concat(array11);
						break;
					}
				// Cases 12 and 13 use only tabMean, sb_tab and fk_tab, not sb_ym.
				case 12:
				case 13:
					{
						string[] array12 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(38370), sb_tab, (string)LookupText(38568),
							tabMean, (string)LookupText(38650), fk_tab, (string)LookupText(38848)
						};
						temp = string.Concat(array12);
						break;
					}
				// These five table texts share one shape that also ignores sb_ym.
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
					{
						string[] array14 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(38370), sb_tab, (string)LookupText(38886),
							fk_tab, (string)LookupText(37888), tabMean, (string)LookupText(38650), fk_tab,
							(string)LookupText(38980), sb_tab, (string)LookupText(29442)
						};
						temp = string.Concat(array14);
						break;
					}
				case 19:
					{
						string[] array19 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(39070), sb_tab, (string)LookupText(39256),
							fk_tab, (string)LookupText(37888), tabMean, (string)LookupText(39378), fk_tab,
							(string)LookupText(39564), sb_tab, (string)LookupText(29442)
						};
						temp = string.Concat(array19);
						break;
					}
				case 20:
					{
						string[] array20 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(34950), sb_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(39682), fk_tab, (string)LookupText(33696), tabMean,
							(string)LookupText(35266), fk_tab, (string)LookupText(39818), sb_tab, (string)LookupText(29442)
						};
						temp = string.Concat(array20);
						break;
					}
				case 21:
					{
						string[] array21 = new string[]
						{
							(string)LookupText(32356), tabMean, (string)LookupText(37064), sb_tab, (string)LookupText(24346),
							sb_ym, (string)LookupText(39956), fk_tab, (string)LookupText(33696), tabMean,
							(string)LookupText(37320), fk_tab, (string)LookupText(40120), sb_tab, (string)LookupText(29442)
						};
						temp = string.Concat(array21);
						break;
					}
			}

			// Every path ends at this same call; the cast throws InvalidCastException if QueryData
			// returns a non-DataSet, while null passes through as null.
			return (DataSet)QueryData(dataOperate, temp);
		}
	}
}
