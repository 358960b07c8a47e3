/*
 * Builds and runs database queries for a main table and its relation table, with the SQL text for
 * each case assembled from fragments that Text fetches by numeric id. Get_ds_relation checks its
 * string inputs with IsSafeSqlToken, maps the main table name to a kind through the lazily built
 * relationKinds map, and concatenates a query shape for that kind before running it through
 * dataOperate. UpdateMsYsbno fills the ms_ysbno temporary table in a single call. The two control
 * methods return fixed key-to-column-name maps.
 */
using DDIT.OnlineDeclare;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Data;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        /// <summary>
        /// Maps main-table names to a query kind from 0 to 11. It is static, so it is shared by
        /// every instance, and it stays null until GetRelationKinds first runs.
        /// </summary>
        private static Dictionary<string, int> relationKinds;

        /// <summary>
        /// Returns null when any of the four string arguments fails IsSafeSqlToken or when the kind
        /// is 4, and otherwise returns the DataSet from running the assembled SQL. Every branch
        /// begins with the same maintab and relationtab prefix and differs only in its suffix.
        /// </summary>
        public DataSet Get_ds_relation( string maintab, string relationtab, string sb_ym, string col_sb_ym, bool fkNew = false)
        {
            if (!IsSafeSqlToken(maintab) || !IsSafeSqlToken(relationtab) || !IsSafeSqlToken(sb_ym) || !IsSafeSqlToken(col_sb_ym))
            {
                return null;
            }

            string sql = string.Empty;
            int kind;
            // A null maintab passes IsSafeSqlToken because empty input returns true, so it is
            // caught here. Both a null name and an unknown name fall through to the default branch
            // as kind -1.
            if (maintab == null || !GetRelationKinds().TryGetValue(maintab, out kind))
            {
                kind = -1;
            }

            switch (kind)
            {
                case 0:
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(40308);
                    break;
                case 1:
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(40468);
                    break;
                case 2:
                    // Only kind 2 reads fkNew, which picks one of two suffixes.
                    if (fkNew)
                    {
                        sql = Text(31746) + maintab + Text(31784) + relationtab + Text(40796);
                    }
                    else
                    {
                        sql = Text(31746) + maintab + Text(31784) + relationtab + Text(40638);
                    }
                    break;
                case 3:
                    // Kind 3 places sb_ym once inside the suffix.
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(40900) + sb_ym + Text(40988);
                    break;
                case 4:
                    return null;
                case 5:
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(41030);
                    break;
                case 6:
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(41096);
                    break;
                case 7:
                    // Kind 7 repeats the prefix twice, once with the first four characters of
                    // sb_ym and once with that number minus one. For example, "202403" yields 2024
                    // and 2023. If sb_ym is null or shorter than four characters, Substring
                    // throws, and if those characters are not digits, Convert.ToInt32 throws.
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(41208) + sb_ym + Text(41348) + sb_ym.Substring(0, 4) + Text(41388)
                        + maintab + Text(31784) + relationtab + Text(41208) + sb_ym + Text(41348) + (Convert.ToInt32(sb_ym.Substring(0, 4)) - 1) + Text(2194);
                    break;
                case 8:
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(41452);
                    break;
                case 9:
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(41514);
                    break;
                case 10:
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(41808);
                    break;
                case 11:
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(41954);
                    break;
                default:
                    // The default branch is the only one that uses col_sb_ym, which appears twice.
                    sql = Text(31746) + maintab + Text(31784) + relationtab + Text(42100) + col_sb_ym + Text(42130) + col_sb_ym + Text(42142);
                    break;
            }
            return dataOperate.ExecuteDataSet(sql);
        }

        /// <summary>
        /// Builds the map on first call and returns the cached instance after that. The collection
        /// initializer calls Add, so if two ids produced the same text it would throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<string, int> GetRelationKinds()
        {
            if (relationKinds == null)
            {
                relationKinds = new Dictionary<string, int>(40)
                {
                    { Text(26756), 0 },
                    { Text(40286), 0 },
                    { Text(33890), 1 },
                    { Text(8158), 1 },
                    { Text(27080), 2 },
                    { Text(8180), 2 },
                    { Text(26814), 3 },
                    { Text(8224), 3 },
                    { Text(26974), 3 },
                    { Text(8244), 3 },
                    { Text(27106), 3 },
                    { Text(8314), 3 },
                    { Text(8552), 3 },
                    { Text(27128), 3 },
                    { Text(27154), 4 },
                    { Text(27232), 4 },
                    { Text(8358), 4 },
                    { Text(8424), 4 },
                    { Text(27180), 5 },
                    { Text(27206), 5 },
                    { Text(27258), 5 },
                    { Text(27302), 5 },
                    { Text(27328), 5 },
                    { Text(8380), 5 },
                    { Text(8402), 5 },
                    { Text(8446), 5 },
                    { Text(8486), 5 },
                    { Text(8508), 5 },
                    { Text(27354), 6 },
                    { Text(8600), 6 },
                    { Text(27380), 7 },
                    { Text(8266), 7 },
                    { Text(26838), 8 },
                    { Text(8292), 8 },
                    { Text(27402), 9 },
                    { Text(8202), 9 },
                    { Text(27428), 10 },
                    { Text(8648), 10 },
                    { Text(8574), 11 },
                    { Text(27036), 11 }
                };
            }
            return relationKinds;
        }

        private string Text(int id)
        {
            // Every SQL fragment and map key in this class comes through this method.
            return LookupText(id);
        }

        /// <summary>
        /// Returns true for null or empty input. Otherwise it rejects any value containing "--",
        /// and it accepts a value only if every character is a letter, a digit, or one of _ . - $
        /// #. A single '-' is allowed, but two in a row are not.
        /// </summary>
        private static bool IsSafeSqlToken(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }
            if (value.Contains("--"))
            {
                return false;
            }
            foreach (char c in value)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '.' && c != '-' && c != '$' && c != '#')
                {
                    return false;
                }
            }
            return true;
        }

        public void UpdateMsYsbno()
        {
            // Sent as one statement batch. It creates the session temporary table if it is missing
            // and empties it, so repeated calls do not pile up rows. It then copies each matching
            // ysbno from df101, for one fixed bndh_rq value, together with its rownum.
            string str = $@"create global temporary table if not exists ms_ysbno
                            (
                                ysbno  varchar2(256),
                                rownum_ varchar2(256)
                            )on commit preserve rows;
                             truncate table ms_ysbno;
                             insert into ms_ysbno
                             select * from (
                            select ysbno,rownum rownum_ from df101 where bndh_rq =to_date('25010601','yyyymmdd')
                             )
                             ";
            dataOperate.ExecuteNonQuery(str);
        }

        /// <summary>
        /// Returns a new dictionary on every call, so callers can change it without affecting other
        /// callers. Each key maps to its own name in lowercase, except ZT, which maps to nylx.
        /// </summary>
        public Dictionary<string, string> GetNsbControl()
        {
            return new Dictionary<string, string>()
            {
                ["TSHZHSB"]="tshzhsb",
                ["DZYH"]="dzyh",
                ["ZT"]="nylx",
                ["YHKH"]="yhkh",
                ["YHKHLX"]="yhkhlx",
                ["KHYH"]="khyh",
                ["YHZH"]="yhzh",
                ["YYYH"]="yyyh",
                ["YYZH"]="yyzh",
                ["YHZM"]="yhzm",
                ["YHZHXM"]="yhzhxm",
                ["SFZJLXDM"]="sfzjlxdm",
                ["SFZJHM"]="sfzjhm",
                ["GRBH"]="grbh",
                ["XM"]= "xm"
            };
        }
        /// <summary>
        /// Also returns a new dictionary on every call, with 11 entries. Each key maps to its
        /// lowercase form.
        /// </summary>
        public Dictionary<string, string> GetTshzSjzControl()
        {
            return new Dictionary<string, string>()
            {
                ["TSHZHSB"] ="tshzhsb",
                ["SMSZ"] ="smsz",
                ["LXDH"] ="lxdh",
                ["BBSMBH"] ="bbsmbh",
                ["DZYH"] ="dzyh",
                ["YHKH"] ="yhkh",
                ["YHKHLX"] ="yhkhlx",
                ["KHYH"] ="khyh",
                ["YHZH"] ="yhzh",
                ["YYYH"] ="yyyh",
                ["YYZH"] ="yyzh"
            };
        }
    }
}
