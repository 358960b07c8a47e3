/*
 * Builds dictionaries that translate between field names and the column names used when
 * DeclareFeldVerwirrung is V1 or V2, and applies them to incoming node names. Under V1 each name
 * in a fixed ordered list maps to a positional code such as Hz_F1 or TSJH_F1. Under V2 most names
 * map to themselves, a few listed names map to their lowercase form, and in the hz list bandi
 * pairs with s1_6. The isFk flag picks the direction: true keys the dictionary by the column name,
 * false keys it by the field name. ChangeWMColumnName sends tsjh node names through ReturnFieldWM,
 * which picks a dictionary by table name and falls back to the given key, while the tsjh list and
 * its finished dictionaries are kept in members of the class and reused across calls.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CaldaNia;

namespace OnlineDeclarationAppAppBizLogic
{
    /// <summary>
    /// 定义一个类FeedBackClassLibrary
    /// </summary>
    public partial class FeedBackClassLibrary
    {
        #region 增加混淆
        /// <summary>
        /// Builds the hz mapping from the 90 names in hzOldField. With isFk true the result is
        /// keyed by the column name and gives back the field name; with isFk false it is the
        /// reverse. If DeclareFeldVerwirrung is neither V1 nor V2, no entries are added and an
        /// empty dictionary is returned. A new dictionary is built on each call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, string> ReturnHzFieldDic(bool isFk)
        {
            Dictionary<string, string> retHZDit = new Dictionary<string, string>();
            Dictionary<string, string> tempSBDic = new Dictionary<string, string>();
            Dictionary<string, string> tempFKDic = new Dictionary<string, string>();
            // The order of these entries fixes the V1 codes: the entry at index i becomes
            // Hz_F(i+1), so inserting, removing or reordering an entry renumbers every later code.
            List<string> hzOldField = new List<string>();
            if (hzOldField.Count == 0)
            {
                hzOldField.Add(LookupText(79474));
                hzOldField.Add(LookupText(42542));
                hzOldField.Add(LookupText(79494));
                hzOldField.Add(LookupText(79514));
                hzOldField.Add(LookupText(42776));
                hzOldField.Add(LookupText(79534));
                hzOldField.Add(LookupText(79556));
                hzOldField.Add(LookupText(79576));
                hzOldField.Add(LookupText(79598));
                hzOldField.Add(LookupText(79618));
                hzOldField.Add(LookupText(79650));
                hzOldField.Add(LookupText(3870));
                hzOldField.Add(LookupText(79668));
                hzOldField.Add(LookupText(43132));
                hzOldField.Add(LookupText(79688));
                hzOldField.Add(LookupText(79708));
                hzOldField.Add(LookupText(79720));
                hzOldField.Add(LookupText(79736));
                hzOldField.Add(LookupText(79748));
                hzOldField.Add(LookupText(79764));
                hzOldField.Add(LookupText(79780));
                hzOldField.Add(LookupText(79794));
                hzOldField.Add(LookupText(79814));
                hzOldField.Add(LookupText(43246));
                hzOldField.Add(LookupText(79834));
                hzOldField.Add(LookupText(79858));
                hzOldField.Add(LookupText(79880));
                hzOldField.Add(LookupText(79920));
                hzOldField.Add(LookupText(79954));
                hzOldField.Add(LookupText(79976));
                hzOldField.Add(LookupText(79996));
                hzOldField.Add(LookupText(80018));
                hzOldField.Add(LookupText(80040));
                hzOldField.Add(LookupText(80056));
                hzOldField.Add(LookupText(80076));
                hzOldField.Add(LookupText(80092));
                hzOldField.Add(LookupText(80112));
                hzOldField.Add(LookupText(80126));
                hzOldField.Add(LookupText(80142));
                hzOldField.Add(LookupText(80166));
                hzOldField.Add(LookupText(80182));
                hzOldField.Add(LookupText(80206));
                hzOldField.Add(LookupText(80230));
                hzOldField.Add(LookupText(43000));
                hzOldField.Add(LookupText(80244));
                hzOldField.Add(LookupText(80262));
                hzOldField.Add(LookupText(80280));
                hzOldField.Add(LookupText(43156));
                hzOldField.Add(LookupText(80300));
                hzOldField.Add(LookupText(80316));
                hzOldField.Add(LookupText(80332));
                hzOldField.Add(LookupText(80346));
                hzOldField.Add(LookupText(80364));
                hzOldField.Add(LookupText(80382));
                hzOldField.Add(LookupText(80402));
                hzOldField.Add(LookupText(80426));
                hzOldField.Add(LookupText(80450));
                hzOldField.Add(LookupText(80474));
                hzOldField.Add(LookupText(80498));
                hzOldField.Add(LookupText(80518));
                hzOldField.Add(LookupText(80544));
                hzOldField.Add(LookupText(80570));
                hzOldField.Add(LookupText(80594));
                // This is index 63, so under V1 it becomes Hz_F64; under V2 it is the one hz entry
                // renamed to s1_6 instead of being kept as is.
                hzOldField.Add("bandi");
                hzOldField.Add(LookupText(80644));
                hzOldField.Add(LookupText(80668));
                hzOldField.Add(LookupText(80698));
                hzOldField.Add(LookupText(80728));
                hzOldField.Add(LookupText(80752));
                hzOldField.Add(LookupText(80776));
                hzOldField.Add(LookupText(80800));
                hzOldField.Add(LookupText(80824));
                hzOldField.Add(LookupText(80848));
                hzOldField.Add(LookupText(80866));
                hzOldField.Add(LookupText(80888));
                hzOldField.Add(LookupText(80910));
                hzOldField.Add(LookupText(80938));
                hzOldField.Add(LookupText(80962));
                hzOldField.Add(LookupText(80984));
                hzOldField.Add(LookupText(81012));
                hzOldField.Add(LookupText(81030));
                hzOldField.Add(LookupText(81052));
                hzOldField.Add(LookupText(81074));
                hzOldField.Add(LookupText(81102));
                hzOldField.Add(LookupText(81122));
                hzOldField.Add(LookupText(81140));
                hzOldField.Add(LookupText(81164));
                hzOldField.Add(LookupText(81184));
                hzOldField.Add(LookupText(81208));
                hzOldField.Add(LookupText(81224));
            }

            // V1 uses positional codes. For example, with isFk true, i = 0 adds Hz_F1 mapping to
            // the first entry and i = 89 adds Hz_F90 mapping to the last. With isFk false the
            // field names are the keys, so two entries yielding the same text would make Add throw
            // ArgumentException.
            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.V1)
            {
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (tempFKDic.Count > 0)
                        {
                            return tempFKDic;
                        }

                        retHZDit.Add("Hz_F" + (i + 1), hzOldField[i]);
                    }
                    else
                    {
                        if (tempSBDic.Count > 0)
                        {
                            return tempSBDic;
                        }

                        retHZDit.Add(hzOldField[i], "Hz_F" + (i + 1));
                    }
                }

            }
            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.V2)
            {
                // Names listed here keep their letters but change case: under V2 their column form
                // is the ToLower of the name, while every other name except bandi stays identical
                // on both sides.
                string[] isBoxItem = { LookupText(79736), LookupText(80040), LookupText(80056), LookupText(80230), LookupText(80300), LookupText(80316) };
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (tempFKDic.Count > 0)
                        {
                            return tempFKDic;
                        }
                        if (isBoxItem.Contains(hzOldField[i]))
                        {
                            // In the isFk true direction the lowercase text is the key, so a
                            // lookup with the lowercase column name returns the original spelling.
                            retHZDit.Add(hzOldField[i].ToLower(), hzOldField[i]);
                        }
                        else if ("bandi".Equals(hzOldField[i]))// 审核替代处理
                        {
                            retHZDit.Add("s1_6", "bandi");
                        }
                        else
                        {
                            retHZDit.Add(hzOldField[i], hzOldField[i]);
                        }
                    }
                    else
                    {
                        if (tempSBDic.Count > 0)
                        {
                            return tempSBDic;
                        }
                        if (isBoxItem.Contains(hzOldField[i]))
                        {
                            // In the isFk false direction the pair is reversed: the original name
                            // is the key and the lowercase form is the value.
                            retHZDit.Add(hzOldField[i], hzOldField[i].ToLower());
                        }
                        else if ("bandi".Equals(hzOldField[i]))// 审核替代处理
                        {
                            retHZDit.Add("bandi", "s1_6");
                        }
                        else
                        {
                            retHZDit.Add(hzOldField[i], hzOldField[i]);
                        }
                    }
                }
            }
            if (isFk)
            {
                tempFKDic = retHZDit;
            }
            else
            {
                tempSBDic = retHZDit;
            }
            return retHZDit;
        }

        /// <summary>
        /// 解密字段
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ChangeWMColumnName(string nodeName, string tableName)
        {
            // Node names for xlk_glzcy are returned before any other test, so this table is never
            // translated.
            if ("xlk_glzcy".Equals(tableName))
            {
                return nodeName;
            }
            // Only tsjh is translated, and only when the setting is not V0. The lookup uses the
            // isFk true dictionary, so under V1 a node named TSJH_F3 becomes the third entry of
            // jhOldField, and a name with no entry comes back unchanged. The table argument
            // becomes TSJH_F because that is the case label ReturnFieldWM matches.
            if (tableName == "tsjh" && ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung != CommonEnum.FeldVerwirrungVersion.V0)
            {
                return ReturnFieldWM(nodeName, true, "TSJH_F");
            }
            return nodeName;
        }
        /// <summary>
        /// </summary>
        /// <param name="key">健对应的值</param>
        /// <param name="isFk">是否反馈字典</param>
        /// <param name="tableName">表名</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ReturnFieldWM(string key, bool isFk, string tableName)
        {
            Dictionary<string, string> fieldDic = null;
            // Table names are matched exactly and case-sensitively. Any name other than hz or
            // TSJH_F gets an empty dictionary, which makes the method return the key unchanged.
            switch (tableName)
            {
                case "hz":
                    fieldDic = ReturnHzFieldDicWM(isFk);
                    break;
                case "TSJH_F":
                    fieldDic = ReturnTsjhFieldDicWM(isFk);
                    break;
                default:
                    fieldDic = new Dictionary<string, string>();
                    break;
            }

            // Keys without an entry fall through to the key itself, so callers can pass any name
            // without checking first. A null key would make ContainsKey throw
            // ArgumentNullException.
            if (fieldDic.ContainsKey(key))
            {
                return fieldDic[key];
            }
            else
            {
                return key;
            }
        }

        /// <summary>
        /// Uses the same scheme as the hz mapping, over the 35 names in jhOldField with TSJH_F
        /// codes and no bandi case. Here the name list and the finished dictionaries live in
        /// members of the class. The list is filled only while it is empty, and a non-empty
        /// jhFkFieldDic or jhSbFieldDic is returned as is, so each direction is normally built
        /// once. A caller that changes the returned dictionary changes what later calls receive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, string> ReturnTsjhFieldDicWM(bool isFk)
        {
            Dictionary<string, string> retTsjhDit = new Dictionary<string, string>();
            // The fill order is also the V1 numbering, so the entry at index i is TSJH_F(i+1); the
            // check keeps repeated calls from appending the names again.
            if (jhOldField.Count == 0)
            {
                jhOldField.Add(LookupText(81324));
                jhOldField.Add(LookupText(81340));
                jhOldField.Add(LookupText(81350));
                jhOldField.Add(LookupText(81362));
                jhOldField.Add(LookupText(81378));
                jhOldField.Add(LookupText(81398));
                jhOldField.Add(LookupText(81410));
                jhOldField.Add(LookupText(80230));
                jhOldField.Add(LookupText(81426));
                jhOldField.Add(LookupText(81434));
                jhOldField.Add(LookupText(81442));
                jhOldField.Add(LookupText(81458));
                jhOldField.Add(LookupText(80166));
                jhOldField.Add(LookupText(81470));
                jhOldField.Add(LookupText(79736));
                jhOldField.Add(LookupText(81478));
                jhOldField.Add(LookupText(81492));
                jhOldField.Add(LookupText(80126));
                jhOldField.Add(LookupText(81504));
                jhOldField.Add(LookupText(43246));
                jhOldField.Add(LookupText(81514));
                jhOldField.Add(LookupText(81530));
                jhOldField.Add(LookupText(81546));
                jhOldField.Add(LookupText(81564));
                jhOldField.Add(LookupText(81576));
                jhOldField.Add(LookupText(81592));
                jhOldField.Add(LookupText(3870));
                jhOldField.Add(LookupText(81602));
                jhOldField.Add(LookupText(81618));
                jhOldField.Add(LookupText(81634));
                jhOldField.Add(LookupText(81650));
                jhOldField.Add(LookupText(26662));
                jhOldField.Add(LookupText(81666));
                jhOldField.Add(LookupText(81682));
                jhOldField.Add(LookupText(81698));
            }
            // For example, i = 7 adds TSJH_F8 for the eighth name. The cache test sits inside the
            // loop, so a filled cache is returned on i = 0 before anything is added to retTsjhDit.
            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.V1)
            {
                for (int i = 0; i < jhOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (jhFkFieldDic.Count > 0)
                        {
                            return jhFkFieldDic;
                        }
                        retTsjhDit.Add("TSJH_F" + (i + 1), jhOldField[i]);
                    }
                    else
                    {
                        if (jhSbFieldDic.Count > 0)
                        {
                            return jhSbFieldDic;
                        }
                        retTsjhDit.Add(jhOldField[i], "TSJH_F" + (i + 1));
                    }

                }
            }

            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.V2)
            {
                // Under V2 these four names map to their lowercase form; all other tsjh names map
                // to themselves.
                string[] isBoxItem = { LookupText(81324), LookupText(80230), LookupText(81492), LookupText(81546) };
                for (int i = 0; i < jhOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (jhFkFieldDic.Count > 0)
                        {
                            return jhFkFieldDic;
                        }
                        if (isBoxItem.Contains(jhOldField[i]))
                        {
                            retTsjhDit.Add(jhOldField[i].ToLower(), jhOldField[i]);
                        }
                        else
                        {
                            retTsjhDit.Add(jhOldField[i], jhOldField[i]);
                        }
                    }
                    else
                    {
                        if (jhSbFieldDic.Count > 0)
                        {
                            return jhSbFieldDic;
                        }
                        if (isBoxItem.Contains(jhOldField[i]))
                        {
                            // In the isFk false direction the original spelling is the key. If
                            // ToLower of a listed name equals another list entry, the isFk true
                            // branch above would make Add throw ArgumentException on the duplicate
                            // key.
                            retTsjhDit.Add(jhOldField[i], jhOldField[i].ToLower());
                        }
                        else
                        {
                            retTsjhDit.Add(jhOldField[i], jhOldField[i]);
                        }
                    }
                }
            }

            // Stores the result as the cache for this direction. If the setting is neither V1 nor
            // V2, the stored dictionary is empty. The Count > 0 tests treat an empty dictionary as
            // not cached, so the next call builds it again.
            if (isFk)
            {
                jhFkFieldDic = retTsjhDit;
            }
            else
            {
                jhSbFieldDic = retTsjhDit;
            }
            return retTsjhDit;
        }
        #endregion
    }
}
