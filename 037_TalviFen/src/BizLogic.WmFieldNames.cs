/*
 * Builds dictionaries that translate header field names between their plain form and a scrambled
 * form, picking the scheme from GlobalSystemParam.DeclareFeldVerwirrung. Under version1 each name
 * is paired with a positional code, a prefix plus its 1-based index in a fixed list. Under
 * version2 the names keep their text, except that hawb pairs with the literal WEIbIllI in the
 * header dictionary. Any other setting yields an empty dictionary, so lookups pass names through
 * unchanged. The isFk flag picks the direction: true maps code to plain name, false maps plain
 * name to code. ChangeWMColumnName and ReturnFieldWM look a name up in the chosen dictionary and
 * fall back to the name itself, while the push-log dictionaries are built once into class members
 * and reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;//命名空间

using ETRIMP_Common;//为了使用全局变量

namespace TalviFen
{
    /// <summary>
    /// 在本项目的B/S应用业务逻辑类
    /// </summary>
    public partial class BizLogic
    {
        /// <summary>
        /// 作用：返回表头字段字典
        /// </summary>
        public Dictionary<string, string> ReturnHzFieldDic(bool isFk)
        {
            // temp receives the mapping and is what callers get; heList and the two other
            // dictionaries here are locals created empty on every call, so each call builds a
            // fresh mapping.
            Dictionary<string, string> temp = new Dictionary<string, string>();
            Dictionary<string, string> fkFieldDic = new Dictionary<string, string>();
            Dictionary<string, string> sbFieldDic = new Dictionary<string, string>();
            List<string> heList = new List<string>();
            // Order matters: a name's 1-based position becomes its version1 code, so inserting a
            // name shifts the code of every later one. The list holds 90 names, from hawb (a1) to
            // zd90 (a90).
            if (heList.Count == 0)
            {
                heList.Add("hawb");
                heList.Add("zdscbj");
                heList.Add("shbgly");
                heList.Add("xyhtlx");
                heList.Add("sbrq");
                heList.Add("tybs");
                heList.Add("xgbs");
                heList.Add("qrh");
                heList.Add("baoguanjifc");
                heList.Add("tuozjfcywqk");
                heList.Add("zongjifc");
                heList.Add("jinjifc");
                heList.Add("tgjfcqk");
                heList.Add("changjifc");
                heList.Add("fasheng1");
                heList.Add("tsltzdysbj");
                heList.Add("tsjjfcjz");
                heList.Add("acode");
                heList.Add("codycfanwei");
                heList.Add("jifcsfsyccq");
                heList.Add("yssqbj");
                heList.Add("ccqxzq");
                heList.Add("nbnz");
                heList.Add("nbdz");
                heList.Add("zztybm");
                heList.Add("wzdz");
                heList.Add("gd");
                heList.Add("kcbq");
                heList.Add("fz");
                heList.Add("dw");
                heList.Add("bgod");
                heList.Add("zzlxrq");
                heList.Add("zzlxfs");
                heList.Add("zzly");
                heList.Add("cnzq");
                heList.Add("scbmmc");
                heList.Add("kzjgqrqk");
                heList.Add("tlcnbs");
                heList.Add("cnzycpscxkz");
                heList.Add("zwxxq");
                heList.Add("zwxxz");
                heList.Add("zwxxh");
                heList.Add("shch");
                heList.Add("bzsm");
                heList.Add("hdbjts");
                heList.Add("jydw");
                heList.Add("jydz");
                heList.Add("xgzy");
                heList.Add("yqbsqk");
                heList.Add("zzhmdbj");
                heList.Add("zywmc");
                heList.Add("zywlx");
                heList.Add("fslh");
                heList.Add("ysjhzxdgybj");
                heList.Add("dgkwfwzsbj");
                heList.Add("ysqdkwxhdys");
                heList.Add("ysqdkwsfzfxhdys");
                heList.Add("zd58");
                heList.Add("zd59");
                heList.Add("zd60");
                heList.Add("zd61");
                heList.Add("zd62");
                heList.Add("zd63");
                heList.Add("zd64");
                heList.Add("zd65");
                heList.Add("zd66");
                heList.Add("zd67");
                heList.Add("zd68");
                heList.Add("zd69");
                heList.Add("zd70");
                heList.Add("zd71");
                heList.Add("zd72");
                heList.Add("zd73");
                heList.Add("zd74");
                heList.Add("zd75");
                heList.Add("zd76");
                heList.Add("zd77");
                heList.Add("zd78");
                heList.Add("zd79");
                heList.Add("zd80");
                heList.Add("zd81");
                heList.Add("zd82");
                heList.Add("zd83");
                heList.Add("zd84");
                heList.Add("zd85");
                heList.Add("zd86");
                heList.Add("zd87");
                heList.Add("zd88");
                heList.Add("zd89");
                heList.Add("zd90");
            }
            // version1 pairs each name with "a" plus its position: at i = 0, isFk gives "a1" ->
            // "hawb", otherwise "hawb" -> "a1". Dictionary.Add throws if the list ever holds the
            // same name twice.
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.version1)
            {
                for (int i = 0; i < heList.Count; i++)
                {
                    if (isFk)
                    {
                        if (fkFieldDic.Count > 0)
                            return fkFieldDic;
                        else
                            temp.Add("a" + (i + 1), heList[i]);
                    }
                    else
                    {
                        if (sbFieldDic.Count > 0)
                            return sbFieldDic;
                        else
                            temp.Add(heList[i], "a" + (i + 1));
                    }
                }
            }
            // version2 maps each name to itself except hawb, which pairs with WEIbIllI as key when
            // isFk and as value otherwise. The two version checks are separate ifs, so with any
            // other setting neither runs and the result is empty.
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.version2)
            {//排除部分字段的大小写变换（土耳其项目排除了部分字段）
                // Names in this array go through ToLower; the listed names are already lower case,
                // so tybs still maps to tybs.
                string[] filterField = {
                                            "tybs", "dgkwfwzsbj", "ccqxzq", "nbnz", "nbdz", "zes"//原因如下，在k3方容错判断中进行了判断，不能扰乱
                                        };
                for (int i = 0; i < heList.Count; i++)
                {
                    if (isFk)
                    {
                        if (fkFieldDic.Count > 0)
                            return fkFieldDic;
                        else
                        {
                            // LINQ Contains on the array compares whole names with the default,
                            // case-sensitive string comparison.
                            if (filterField.Contains(heList[i]))
                                temp.Add(heList[i].ToLower(), heList[i]);
                            else if ("hawb".Equals(heList[i]))
                                temp.Add("WEIbIllI", "hawb");
                            else
                                temp.Add(heList[i], heList[i]);
                        }
                    }
                    else
                    {
                        if (sbFieldDic.Count > 0)
                            return sbFieldDic;
                        else
                        {
                            if (filterField.Contains(heList[i]))
                                temp.Add(heList[i], heList[i].ToLower());
                            else if ("hawb".Equals(heList[i]))
                                temp.Add("hawb", "WEIbIllI");
                            else
                                temp.Add(heList[i], heList[i]);
                        }
                    }
                }
            }
            if (isFk)
                fkFieldDic = temp;
            else
                sbFieldDic = temp;
            return temp;
        }
        /// <summary>
        /// 作用：返回转换后的字段名
        /// </summary>
        public string ChangeWMColumnName(string nodeName, string tableName)
        {
            // Only columns of ihc_bg_c_detail are translated, and only when scrambling is on (any
            // setting other than 变换0). The lookup uses the push-log dictionary in the isFk
            // direction, so under version1 a coded name such as ihc_hz3 comes back as qrh; names
            // without an entry, and columns of every other table, return unchanged.
            if ("ihc_bg_c_detail".Equals(tableName) && GlobalSystemParam.DeclareFeldVerwirrung != CommonEnum.FeldVerwirrungVersion.变换0)
                return ReturnFieldWM(nodeName, true, "ihc_hz");
            else
                return nodeName;
        }

        /// <summary>
        /// 作用：返回字段字典中对应的字段名
        /// </summary>
        public string ReturnFieldWM(string key, bool isFk, string tableName)
        {
            Dictionary<string, string> temp = new Dictionary<string, string>();
            // The table name selects the dictionary: ihc_hz uses the push-log mapping, an empty
            // string uses ReturnHzFieldDicWM, and any other name, null included, leaves temp empty
            // so the key comes back as given.
            switch (tableName)
            {
                case "ihc_hz":
                    temp = ReturnTsjhFieldDicWM(isFk);
                    break;
                case "":
                    temp = ReturnHzFieldDicWM(isFk);
                    break;
                default:
                    break;
            }

            // A key missing from the dictionary falls back to itself, so unknown names never fail;
            // a null key makes ContainsKey throw ArgumentNullException.
            if (temp.ContainsKey(key))
                return temp[key];
            else
                return key;
        }
        /// <summary>
        /// 作用：返回推送日志表头字段字典
        /// </summary>
        public Dictionary<string, string> ReturnTsjhFieldDicWM(bool isFk)
        {
            // Unlike ReturnHzFieldDic, the name list and both cached dictionaries here are class
            // members rather than locals, so they persist between calls on the same BizLogic
            // instance.
            Dictionary<string, string> temp = new Dictionary<string, string>();
            // The 35 names are loaded only while the list is empty, so later calls reuse it;
            // version1 codes follow this order, id becoming ihc_hz1 and fslh ihc_hz35.
            if (jhOldField.Count == 0)
            {
                jhOldField.Add("id");
                jhOldField.Add("hawb");
                jhOldField.Add("qrh");
                jhOldField.Add("acode");
                jhOldField.Add("tybs");
                jhOldField.Add("sbrq");
                jhOldField.Add("xhtg");
                jhOldField.Add("shbgly");
                jhOldField.Add("shbgsj");
                jhOldField.Add("shbglykgbj");
                jhOldField.Add("ccqxzq");
                jhOldField.Add("nbnz");
                jhOldField.Add("nbdz");
                jhOldField.Add("zztybm");
                jhOldField.Add("wzdz");
                jhOldField.Add("gd");
                jhOldField.Add("kcbq");
                jhOldField.Add("fz");
                jhOldField.Add("dw");
                jhOldField.Add("bgod");
                jhOldField.Add("zzlxrq");
                jhOldField.Add("zzlxfs");
                jhOldField.Add("zzly");
                jhOldField.Add("cnzq");
                jhOldField.Add("cnzycpscxkz");
                jhOldField.Add("zwxxq");
                jhOldField.Add("zwxxz");
                jhOldField.Add("zwxxh");
                jhOldField.Add("yqbsqk");
                jhOldField.Add("zzhmdbj");
                jhOldField.Add("jydw");
                jhOldField.Add("jydz");
                jhOldField.Add("zywmc");
                jhOldField.Add("zywlx");
                jhOldField.Add("fslh");
            }

            // version1 pairs each name with ihc_hz plus its position: qrh, third in the list, maps
            // to ihc_hz3 when isFk is false, and ihc_hz3 maps to qrh when it is true.
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.version1)
            {
                for (int i = 0; i < jhOldField.Count; i++)
                {
                    if (isFk)
                    {
                        // The cache is checked on the first pass of the loop, so once a dictionary
                        // for this direction is stored it is returned before anything is added to
                        // temp. The cache is kept per direction, not per version, so a dictionary
                        // built under one setting is still returned after the setting changes.
                        if (jhFkFieldDic.Count > 0)
                            return jhFkFieldDic;
                        else
                            temp.Add("ihc_hz" + (i + 1), jhOldField[i]);
                    }
                    else
                    {
                        if (jhSbFieldDic.Count > 0)
                            return jhSbFieldDic;
                        else
                            temp.Add(jhOldField[i], "ihc_hz" + (i + 1));
                    }
                }
            }
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.version2)
            {
                // These names go through ToLower, but all are already lower case, so under
                // version2 every name, id included, maps to itself in both directions.
                string[] filterField = {
                                            "id", "shbgly", "kcbq", "zzly"
                                        };
                for (int i = 0; i < jhOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (jhFkFieldDic.Count > 0)
                            return jhFkFieldDic;
                        else
                        {
                            if (filterField.Contains(jhOldField[i]))
                                temp.Add(jhOldField[i].ToLower(), jhOldField[i]);
                            else
                                temp.Add(jhOldField[i], jhOldField[i]);
                        }
                    }
                    else
                    {
                        if (jhSbFieldDic.Count > 0)
                            return jhSbFieldDic;
                        else
                        {
                            if (filterField.Contains(jhOldField[i]))
                                temp.Add(jhOldField[i], jhOldField[i].ToLower());
                            else
                                temp.Add(jhOldField[i], jhOldField[i]);
                        }
                    }
                }
            }
            // The result is cached even when temp is empty (a setting other than version1 or
            // version2); an empty cache has Count 0, so the next call builds it again.
            if (isFk)
                jhFkFieldDic = temp;
            else
                jhSbFieldDic = temp;
            return temp;
        }
    }
}
