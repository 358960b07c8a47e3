/*
 * Builds and runs a relation query for a main table and a related table, picking the query tail
 * from a table of names mapped to codes that is built once and then reused. It also offers a fixed
 * update command and two fixed name-mapping dictionaries. Get_ds_relation first forms a shared
 * join prefix from maintab and relationtab, then fills LookupTables.HeaderCodes on first use and
 * reuses it on later calls. Codes come in pairs or larger groups that share one tail. A null
 * maintab, or one with no code, falls through to a default tail built from col_sb_ym. All query
 * text is handed to dataOperate to run.
 */
using System.Data;
using EvmeBex;
using System.Collections.Generic;
using CryptoUtilities;
namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// Returns the DataSet from dataOperate.Query, or returns null without querying when
        /// maintab maps to codes 14 to 17. sb_ym is used only by codes 6 to 13 and 30 to 31,
        /// col_sb_ym only by the default tail, and fkNew only by codes 4 and 5.
        /// </summary>
        public DataSet Get_ds_relation(string maintab, string relationtab, string sb_ym, string col_sb_ym, bool fkNew = false)
        {
            string sql = null;
            // This is built before the null check, and string concatenation treats a null maintab
            // or relationtab as empty, so this line never throws. Every branch below starts from
            // this prefix.
            string joinSql = CryptoHelpers.DecryptString(170500) + maintab + CryptoHelpers.DecryptString(170538) + relationtab;
            // The guard keeps a null key away from TryGetValue, which would throw
            // ArgumentNullException. A null maintab goes straight to the default tail.
            if (maintab != null)
            {
                // The table is built only when LookupTables.HeaderCodes is still null and is
                // stored there afterwards, so later calls skip the forty lookups. Codes run 0 to
                // 39 and are read only by the switch below.
                if (LookupTables.HeaderCodes == null)
                {
                    // The capacity of 40 equals the number of entries added, so the dictionary
                    // never grows while it is filled. Dictionary.Add throws ArgumentException on a
                    // repeated key, so all forty texts must differ.
                    Dictionary<string, int> tableCodes = new Dictionary<string, int>(40);
                    tableCodes.Add(CryptoHelpers.DecryptString(50322), 0);
                    tableCodes.Add(CryptoHelpers.DecryptString(178538), 1);
                    tableCodes.Add(CryptoHelpers.DecryptString(43032), 2);
                    tableCodes.Add(CryptoHelpers.DecryptString(147958), 3);
                    tableCodes.Add(CryptoHelpers.DecryptString(135514), 4);
                    tableCodes.Add(CryptoHelpers.DecryptString(147980), 5);
                    tableCodes.Add(CryptoHelpers.DecryptString(135024), 6);
                    tableCodes.Add(CryptoHelpers.DecryptString(148024), 7);
                    tableCodes.Add(CryptoHelpers.DecryptString(24824), 8);
                    tableCodes.Add(CryptoHelpers.DecryptString(148044), 9);
                    tableCodes.Add(CryptoHelpers.DecryptString(24994), 10);
                    tableCodes.Add(CryptoHelpers.DecryptString(148114), 11);
                    tableCodes.Add(CryptoHelpers.DecryptString(148352), 12);
                    tableCodes.Add(CryptoHelpers.DecryptString(166336), 13);
                    tableCodes.Add(CryptoHelpers.DecryptString(43058), 14);
                    tableCodes.Add(CryptoHelpers.DecryptString(76290), 15);
                    tableCodes.Add(CryptoHelpers.DecryptString(148158), 16);
                    tableCodes.Add(CryptoHelpers.DecryptString(148224), 17);
                    tableCodes.Add(CryptoHelpers.DecryptString(76180), 18);
                    tableCodes.Add(CryptoHelpers.DecryptString(76638), 19);
                    tableCodes.Add(CryptoHelpers.DecryptString(43136), 20);
                    tableCodes.Add(CryptoHelpers.DecryptString(43084), 21);
                    tableCodes.Add(CryptoHelpers.DecryptString(43110), 22);
                    tableCodes.Add(CryptoHelpers.DecryptString(148180), 23);
                    tableCodes.Add(CryptoHelpers.DecryptString(148202), 24);
                    tableCodes.Add(CryptoHelpers.DecryptString(148246), 25);
                    tableCodes.Add(CryptoHelpers.DecryptString(148286), 26);
                    tableCodes.Add(CryptoHelpers.DecryptString(148308), 27);
                    tableCodes.Add(CryptoHelpers.DecryptString(43180), 28);
                    tableCodes.Add(CryptoHelpers.DecryptString(148400), 29);
                    tableCodes.Add(CryptoHelpers.DecryptString(24912), 30);
                    tableCodes.Add(CryptoHelpers.DecryptString(148066), 31);
                    tableCodes.Add(CryptoHelpers.DecryptString(166190), 32);
                    tableCodes.Add(CryptoHelpers.DecryptString(148092), 33);
                    tableCodes.Add(CryptoHelpers.DecryptString(59606), 34);
                    tableCodes.Add(CryptoHelpers.DecryptString(148002), 35);
                    tableCodes.Add(CryptoHelpers.DecryptString(166362), 36);
                    tableCodes.Add(CryptoHelpers.DecryptString(148422), 37);
                    tableCodes.Add(CryptoHelpers.DecryptString(148374), 38);
                    tableCodes.Add(CryptoHelpers.DecryptString(59632), 39);
                    LookupTables.HeaderCodes = tableCodes;
                }
                int maintabID;
                // A maintab that is not in the table leaves sql null, which selects the default
                // tail further down.
                if (LookupTables.HeaderCodes.TryGetValue(maintab, out maintabID))
                {
                    switch (maintabID)
                    {
                        case 0:
                        case 1:
                            sql = joinSql + CryptoHelpers.DecryptString(178560);
                            break;
                        case 2:
                        case 3:
                            sql = joinSql + CryptoHelpers.DecryptString(178720);
                            break;
                        case 4:
                        case 5:
                            // Only codes 4 and 5 look at fkNew; it picks one of two fixed tails,
                            // and every other code ignores it.
                            if (fkNew)
                            {
                                sql = joinSql + CryptoHelpers.DecryptString(179048);
                            }
                            else
                            {
                                sql = joinSql + CryptoHelpers.DecryptString(178890);
                            }
                            break;
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                            // sb_ym is placed as-is between two fixed pieces, with no checks. A
                            // null sb_ym becomes empty text here instead of throwing.
                            sql = joinSql + CryptoHelpers.DecryptString(179152) + sb_ym + CryptoHelpers.DecryptString(179240);
                            break;
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                            // No query runs for these codes, so callers must be ready for a null
                            // DataSet.
                            return null;
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                            sql = joinSql + CryptoHelpers.DecryptString(179282);
                            break;
                        case 28:
                        case 29:
                            sql = joinSql + CryptoHelpers.DecryptString(179348);
                            break;
                        case 30:
                        case 31:
                            // The join prefix appears twice here, and each half carries sb_ym. The
                            // halves differ only in the year: the first uses sb_ym's first four
                            // characters verbatim, and the second uses ParseCommonInt of them
                            // minus one. For example, "1234…" gives "1234" and then "1233", if
                            // ParseCommonInt returns 1234. A null sb_ym, or one shorter than four
                            // characters, makes Substring throw before any query runs.
                            sql = joinSql + CryptoHelpers.DecryptString(179460) + sb_ym + CryptoHelpers.DecryptString(179600) + sb_ym.Substring(0, 4)
                                + CryptoHelpers.DecryptString(179640) + maintab + CryptoHelpers.DecryptString(170538) + relationtab
                                + CryptoHelpers.DecryptString(179460) + sb_ym + CryptoHelpers.DecryptString(179600)
                                + (ParseCommonInt(sb_ym.Substring(0, 4)) - 1).ToString() + CryptoHelpers.DecryptString(1654);
                            break;
                        case 32:
                        case 33:
                            sql = joinSql + CryptoHelpers.DecryptString(179704);
                            break;
                        case 34:
                        case 35:
                            sql = joinSql + CryptoHelpers.DecryptString(179766);
                            break;
                        case 36:
                        case 37:
                            sql = joinSql + CryptoHelpers.DecryptString(180060);
                            break;
                        case 38:
                        case 39:
                            sql = joinSql + CryptoHelpers.DecryptString(180206);
                            break;
                    }
                }
            }
            // This is reached when maintab is null, is not in the table, or maps to a code whose
            // branch set sql. Codes 14 to 17 have already returned.
            if (sql == null)
            {
                // col_sb_ym is inserted twice between three fixed pieces; sb_ym and fkNew play no
                // part in this tail.
                sql = joinSql + CryptoHelpers.DecryptString(180352) + col_sb_ym + CryptoHelpers.DecryptString(180382) + col_sb_ym + CryptoHelpers.DecryptString(180394);
            }
            // The result of dataOperate.Query is returned unchanged, with no handling added here.
            return dataOperate.Query(sql);
        }
        /// <summary>
        /// Takes no input and sends the same fixed command on every call. Anything
        /// dataOperate.Execute returns is discarded.
        /// </summary>
        public void ExecuteUpdate()
        {
            string sql = CryptoHelpers.DecryptString(180444);
            dataOperate.Execute(sql);
        }
        /// <summary>
        /// Builds a new dictionary on each call, so callers may change it without affecting later
        /// calls. It holds fifteen pairs, and the last key maps to itself. Add throws
        /// ArgumentException if two keys come out the same.
        /// </summary>
        public Dictionary<string, string> GetNsbControl()
        {
            Dictionary<string, string> controlNameList = new Dictionary<string, string>();
            controlNameList.Add(CryptoHelpers.DecryptString(180664), CryptoHelpers.DecryptString(290));
            controlNameList.Add(CryptoHelpers.DecryptString(180676), CryptoHelpers.DecryptString(49276));
            controlNameList.Add(CryptoHelpers.DecryptString(180706), CryptoHelpers.DecryptString(180738));
            controlNameList.Add(CryptoHelpers.DecryptString(180762), CryptoHelpers.DecryptString(47202));
            controlNameList.Add(CryptoHelpers.DecryptString(180776), CryptoHelpers.DecryptString(180808));
            controlNameList.Add(CryptoHelpers.DecryptString(180820), CryptoHelpers.DecryptString(180852));
            controlNameList.Add(CryptoHelpers.DecryptString(180864), CryptoHelpers.DecryptString(180896));
            controlNameList.Add(CryptoHelpers.DecryptString(180912), CryptoHelpers.DecryptString(180944));
            controlNameList.Add(CryptoHelpers.DecryptString(180960), CryptoHelpers.DecryptString(47260));
            controlNameList.Add(CryptoHelpers.DecryptString(180992), CryptoHelpers.DecryptString(181024));
            controlNameList.Add(CryptoHelpers.DecryptString(181036), CryptoHelpers.DecryptString(181068));
            controlNameList.Add(CryptoHelpers.DecryptString(181082), CryptoHelpers.DecryptString(181114));
            controlNameList.Add(CryptoHelpers.DecryptString(181128), CryptoHelpers.DecryptString(181160));
            controlNameList.Add(CryptoHelpers.DecryptString(181172), CryptoHelpers.DecryptString(48004));
            controlNameList.Add(CryptoHelpers.DecryptString(181204), CryptoHelpers.DecryptString(181204));
            return controlNameList;
        }
        /// <summary>
        /// Like GetNsbControl, this builds a fresh eleven-pair dictionary on each call. Several
        /// keys map to themselves, and the first value is the same text used as the first value in
        /// GetNsbControl.
        /// </summary>
        public Dictionary<string, string> GetTshzSjzControl()
        {
            Dictionary<string, string> tshzSjzNameList = new Dictionary<string, string>();
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(181228), CryptoHelpers.DecryptString(290));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(181240), CryptoHelpers.DecryptString(181252));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(48004), CryptoHelpers.DecryptString(48004));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(181266), CryptoHelpers.DecryptString(47260));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(181280), CryptoHelpers.DecryptString(49294));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(47438), CryptoHelpers.DecryptString(47438));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(48076), CryptoHelpers.DecryptString(48076));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(181296), CryptoHelpers.DecryptString(181296));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(181314), CryptoHelpers.DecryptString(181314));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(181338), CryptoHelpers.DecryptString(181338));
            tshzSjzNameList.Add(CryptoHelpers.DecryptString(181358), CryptoHelpers.DecryptString(47582));
            return tshzSjzNameList;
        }
    }
}
