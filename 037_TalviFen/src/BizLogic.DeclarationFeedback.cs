/*
 * Builds one query for a declaration table, a feedback table and a month, then runs it and returns
 * the resulting DataSet. The query text is joined from fragments returned by GetString with
 * tabMean, col_sb_ym, sb_tab, fk_tab and sb_ym placed between them. A chain of comparisons between
 * sb_tab and further GetString values picks the form of the query. Some forms add segments to the
 * default text built first, one wraps around it, and most replace it completely. The finished text
 * goes to QueryDataSet together with dataOperate.
 */
using System.Linq;

using System.Data;





using ETRIMP_InterfaceClassLibraryLogic;
using System.Data.SqlClient;

namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// xb_fk only changes the outcome in two of the sb_tab branches below; in all other
        /// branches it has no effect.
        /// </summary>
        public DataSet Get_sbfk_ds(string sb_ym, string sb_tab, string fk_tab, string tabMean, string col_sb_ym, bool xb_fk = false)
        {
            //声明
            string sql = string.Concat(new string[]
            {
                GetString(119976), tabMean, GetString(119998), col_sb_ym, GetString(120706), sb_tab, GetString(2668), col_sb_ym,
                GetString(28154), sb_ym, GetString(40034), col_sb_ym, GetString(120852), col_sb_ym, GetString(120902), fk_tab,
                GetString(120932), tabMean, GetString(119998), col_sb_ym, GetString(120980), fk_tab, GetString(2668), col_sb_ym,
                GetString(120852), col_sb_ym, GetString(120902), sb_tab, GetString(5488)
            });

            // If sb_tab is null or matches none of the fragments, the default text built above is
            // the one that runs. The first matching comparison wins.
            if (sb_tab != null)
            {
                // This branch keeps the default text and appends to it rather than replacing it.
                if (sb_tab == GetString(8304))
                {
                    if (!xb_fk)
                    {
                        // This segment is appended only when xb_fk is false and uses sb_ym three
                        // times. When xb_fk is true, the branch adds only the segment that
                        // follows.
                        sql = string.Concat(new string[]
                        {
                            sql, GetString(121126), tabMean, GetString(121170), sb_tab, GetString(121356), sb_ym, GetString(121394),
                            fk_tab, GetString(120932), tabMean, GetString(121502), fk_tab, GetString(121718), sb_tab, GetString(121748),
                            sb_ym, GetString(121872), sb_ym, GetString(2750)
                        });
                    }
                    // This segment is appended in every case of this branch, after the optional
                    // segment above.
                    sql = string.Concat(new string[]
                    {
                        sql, GetString(121126), tabMean, GetString(121908), sb_tab, GetString(122094), sb_ym, GetString(121394),
                        fk_tab, GetString(89788)
                    });
                }
                else if (sb_tab == GetString(8122))
                {
                    // This branch replaces the default text and starts with fragment 116890, where
                    // most others start with fragment 119976.
                    sql = string.Concat(new string[]
                    {
                        GetString(116890), tabMean, GetString(122134), sb_tab, GetString(7846), sb_ym, GetString(122298), fk_tab,
                        GetString(120932), tabMean, GetString(122450), fk_tab, GetString(122614), sb_tab, GetString(122768)
                    });
                }
                else if (sb_tab == GetString(26834))
                {
                    // This replacement text contains no sb_ym or col_sb_ym, so the requested month
                    // has no effect on the query.
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(122776), sb_tab, GetString(122952), fk_tab, GetString(120932), tabMean,
                        GetString(123074), fk_tab, GetString(123250), sb_tab, GetString(89788)
                    });
                }
                else if (sb_tab == GetString(116052))
                {
                    // The two texts differ only in fragments 124028/124136 versus 123552/123880;
                    // xb_fk selects which pair is used.
                    if (xb_fk)
                    {
                        sql = string.Concat(new string[]
                        {
                            GetString(119976), tabMean, GetString(123370), sb_tab, GetString(7846), sb_ym, GetString(124028), fk_tab,
                            GetString(120932), tabMean, GetString(123698), fk_tab, GetString(124136), sb_tab, GetString(89788)
                        });
                    }
                    else
                    {
                        sql = string.Concat(new string[]
                        {
                            GetString(119976), tabMean, GetString(123370), sb_tab, GetString(7846), sb_ym, GetString(123552), fk_tab,
                            GetString(120932), tabMean, GetString(123698), fk_tab, GetString(123880), sb_tab, GetString(89788)
                        });
                    }
                }
                else if (sb_tab == GetString(115896) || sb_tab == GetString(29972) || sb_tab == GetString(116078) || sb_tab == GetString(6606))
                {
                    // Four different table names share this text. sb_ym is placed once beside
                    // fk_tab and once beside sb_tab.
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(124248), sb_tab, GetString(7846), sb_ym, GetString(124424), fk_tab,
                        GetString(120932), tabMean, GetString(124504), fk_tab, GetString(7846), sb_ym, GetString(124424), sb_tab,
                        GetString(89788)
                    });
                }
                else if (sb_tab == GetString(116152))
                {
                    // Substring throws if sb_ym has fewer than four characters, and int.Parse
                    // throws if those four characters are not digits.
                    string year = sb_ym.Substring(0, 4);
                    // The previous year is formatted as a plain integer without padding. For a
                    // year part Y, lastYear is Y-1.
                    string lastYear = (int.Parse(year) - 1).ToString();
                    // The text has four segments: fk_tab with lastYear, sb_tab with lastYear,
                    // fk_tab with year and sb_tab with year, all using sb_ym.
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(124248), sb_tab, GetString(7846), sb_ym, GetString(119904), lastYear,
                        GetString(124680), fk_tab, GetString(120932), tabMean, GetString(124504), fk_tab, GetString(7846), sb_ym,
                        GetString(119904), lastYear, GetString(124680), sb_tab, GetString(120932), tabMean, GetString(124248), sb_tab,
                        GetString(7846), sb_ym, GetString(119904), year, GetString(124680), fk_tab, GetString(120932), tabMean,
                        GetString(124504), fk_tab, GetString(7846), sb_ym, GetString(119904), year, GetString(124680), sb_tab,
                        GetString(89788)
                    });
                }
                else if (sb_tab == GetString(115920))
                {
                    // Neither sb_ym nor col_sb_ym appears in this text.
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(124248), sb_tab, GetString(124796), fk_tab, GetString(120932), tabMean,
                        GetString(124504), fk_tab, GetString(124796), sb_tab, GetString(89788)
                    });
                }
                else if (sb_tab == GetString(116174))
                {
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(122134), sb_tab, GetString(124878), fk_tab, GetString(117942), fk_tab,
                        GetString(124968), tabMean, GetString(122450), fk_tab, GetString(125014), sb_tab, GetString(5488)
                    });
                }
                else if (sb_tab == GetString(12802))
                {
                    string beginYm = string.Empty;
                    string endYm = string.Empty;
                    // Everything from index 4 onward is compared with fragment 125160; for a
                    // six-character sb_ym this is the last two characters.
                    if (sb_ym.Substring(4) == GetString(125160))
                    {
                        beginYm = sb_ym;
                        // When the tail matches, the range starts at sb_ym itself and ends at the
                        // next year followed by fragment 125168.
                        endYm = (int.Parse(sb_ym.Substring(0, 4)) + 1) + GetString(125168);
                    }
                    else
                    {
                        // Otherwise the range starts at the previous year followed by fragment
                        // 125160 and ends at the current year followed by fragment 125168. For a
                        // year part Y, the range runs from Y-1 to Y.
                        beginYm = (int.Parse(sb_ym.Substring(0, 4)) - 1) + GetString(125160);
                        endYm = sb_ym.Substring(0, 4) + GetString(125168);
                    }
                    // The default text from the start of the method is appended last, so its query
                    // still runs, after this new segment.
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(122134), sb_tab, GetString(125176), beginYm, GetString(125226), endYm,
                        GetString(125244), sb_ym, GetString(125316), sql
                    });
                }
                else if (sb_tab == GetString(8696) || sb_tab == GetString(116126))
                {
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(125346), sb_tab, GetString(125544), tabMean, GetString(125626), fk_tab,
                        GetString(125824)
                    });
                }
                else if (sb_tab == GetString(8948) || sb_tab == GetString(116100) || sb_tab == GetString(26912) || sb_tab == GetString(26860) || sb_tab == GetString(26886))
                {
                    // Five table names share this text; it uses no month value.
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(125346), sb_tab, GetString(125862), fk_tab, GetString(124968), tabMean,
                        GetString(125626), fk_tab, GetString(125956), sb_tab, GetString(5488)
                    });
                }
                else if (sb_tab == GetString(26956))
                {
                    sql = string.Concat(new string[]
                    {
                        GetString(119976), tabMean, GetString(126046), sb_tab, GetString(126232), fk_tab, GetString(124968), tabMean,
                        GetString(126354), fk_tab, GetString(126540), sb_tab, GetString(5488)
                    });
                }
            }

            // Whatever QueryDataSet returns for the final text is passed back unchanged.
            return QueryDataSet(dataOperate, sql);
        }
    }
}
