/*
 * Builds and caches field-name maps for two table payloads, processing receipts and processing
 * plans, and uses them to translate a single field name. Each map builder fills its shared list of
 * names once. On the first call for a direction it builds a dictionary and stores it in a field,
 * which later calls return directly. The isFk flag picks the direction: true keys the map by the
 * transformed name and yields the original, false does the reverse. ReturnField picks a map by
 * table name, while EditColumnName and ChangeText rewrite names or text without any cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using Entities;
using CaldaNia;
using Newtonsoft.Json;
using DDIT.OnlineDeclare;

namespace TalviFen
{
    /// <summary>
    /// 字段混淆方法
    /// </summary>
    public partial class BizLogic
    {
        /// <summary>
        /// 获取回执混淆字段字典
        /// </summary>
        public Dictionary<string, string> ReturnHzFieldDicWM(bool isFk)
        {
            // The result is built fresh here and becomes the cache only at the end. If the version
            // setting matches neither V1 nor V2, the loops add nothing and an empty map is cached;
            // because the cache checks test Count > 0, each later call then rebuilds it.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The list is shared state filled only on the first call. Its order fixes the V1
            // codes, so inserting a name shifts every later code, and adding a name twice makes
            // dic.Add throw ArgumentException.
            if (hzOldField.Count == 0)
            {
                hzOldField.Add("gddm");
                hzOldField.Add("gdmxxh");
                hzOldField.Add("ysdm");
                hzOldField.Add("jgmxxh");
                hzOldField.Add("ypzh");
                hzOldField.Add("jgdm");
                hzOldField.Add("jgmc");
                hzOldField.Add("year");
                hzOldField.Add("jhzh");
                hzOldField.Add("spmc");
                hzOldField.Add("ypzwmc");
                hzOldField.Add("clgg");
                hzOldField.Add("spdl");
                hzOldField.Add("wzfw");
                hzOldField.Add("jgrq");
                hzOldField.Add("gcms");
                hzOldField.Add("tpsl");
                hzOldField.Add("ddbh");
                hzOldField.Add("gbbz");
                hzOldField.Add("gbrq");
                hzOldField.Add("scsl");
                hzOldField.Add("jgdw");
                hzOldField.Add("jgsl");
                hzOldField.Add("softct");
                hzOldField.Add("extuf1");
                hzOldField.Add("extuf2");
                hzOldField.Add("skph");
                hzOldField.Add("sksl");
                hzOldField.Add("hzfid");
                hzOldField.Add("DECLAREDMSG");
                hzOldField.Add("enableflag");
                hzOldField.Add("loadtime");
                hzOldField.Add("loccode");
                hzOldField.Add("loccname");
                hzOldField.Add("zddm");
                hzOldField.Add("zdsl");
                hzOldField.Add("slml");
                hzOldField.Add("zdmc");

            }
            // V1 replaces each name with "F" plus its one-based position: "gddm" is F1, "jgdm" is
            // F6 and the last name, "zdmc", is F38. With isFk the pairs are reversed, so F38 maps
            // back to "zdmc".
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.V1)
            {
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        // The cache test sits inside the loop, so a populated cache is returned on
                        // the first pass before any entry is added to dic.
                        if (hzFkFieldDic.Count > 0)
                        {
                            return hzFkFieldDic;
                        }
                        dic.Add("F" + (i + 1), hzOldField[i]);
                    }
                    else
                    {
                        if (hzSbFieldDic.Count > 0)
                        {
                            return hzSbFieldDic;
                        }
                        dic.Add(hzOldField[i], "F" + (i + 1));
                    }

                }
            }
            // Every name in downperLower is already lowercase, so in V2 each entry, including
            // "DECLAREDMSG", maps a name to itself in both directions.
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.V2)
            {
                string[] downperLower = new string[] { "gddm", "gdmxxh", "ysdm", "year", "jhzh" };
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (hzFkFieldDic.Count > 0)
                        {
                            return hzFkFieldDic;
                        }
                        if (downperLower.Contains(hzOldField[i]))
                        {
                            dic.Add(hzOldField[i].ToLower(), hzOldField[i]);
                        }
                        else
                        {
                            dic.Add(hzOldField[i], hzOldField[i]);
                        }

                    }
                    else
                    {
                        if (hzSbFieldDic.Count > 0)
                        {
                            return hzSbFieldDic;
                        }
                        if (downperLower.Contains(hzOldField[i]))
                        {
                            dic.Add(hzOldField[i], hzOldField[i].ToLower());
                        }
                        else
                        {
                            dic.Add(hzOldField[i], hzOldField[i]);
                        }
                    }
                }
            }
            // Storing dic makes this same dictionary object the value returned by every later call
            // for this direction, so a caller that changes the returned dictionary changes the
            // cache.
            if (isFk)
            {
                hzFkFieldDic = dic;
            }
            else
            {
                hzSbFieldDic = dic;
            }
            return dic;
        }
        /// <summary>
        /// 混淆字段
        /// </summary>
        public string ReturnField(string key, bool isFk, string tableName)
        {
            // An unmatched table name leaves dic empty, so the key comes back unchanged; a null
            // key makes ContainsKey throw ArgumentNullException.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            switch (tableName)
            {
                case "etp_gc_jg_wuliao"://推送加工回执
                    dic = ReturnHzFieldDic(isFk);
                    break;
                case "etp_gc_jhwl"://推送加工计划
                    dic = ReturnTsjhFieldDic(isFk);
                    break;
            }
            // Lookup is exact and case-sensitive: for the plan table with isFk false,
            // "productStandard" is found in the map, while "productstandard" is not and is
            // returned as given.
            if (dic.ContainsKey(key))
            {
                return dic[key];
            }
            return key;
        }
        /// <summary>
        /// 推送加工计划混淆字段 所有字段（随文档有所调整 注意更新）
        /// </summary>
        public Dictionary<string, string> ReturnTsjhFieldDic(bool isFk)
        {
            // Unlike the receipt map there is no version check. Names in downperLower go through
            // ToLower, the rest map to themselves, and with isFk the key and value swap.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Same once-only fill as the receipt list: 34 names, none repeated, so the Add calls
            // in the loop below cannot collide.
            if (jhOldField.Count == 0)
            {
                jhOldField.Add("gddm");
                jhOldField.Add("version");
                jhOldField.Add("ysdm");
                jhOldField.Add("jgdm");
                jhOldField.Add("jgmc");
                jhOldField.Add("year");
                jhOldField.Add("jhzh");
                jhOldField.Add("spmc");
                jhOldField.Add("ypzwmc");
                jhOldField.Add("cpmicode");
                jhOldField.Add("ypzh");
                jhOldField.Add("spdl");
                jhOldField.Add("wzfw");
                jhOldField.Add("ksrq");
                jhOldField.Add("gcms");
                jhOldField.Add("jhsl");
                jhOldField.Add("jgsl");
                jhOldField.Add("softct");
                jhOldField.Add("extuf1");
                jhOldField.Add("extuf2");
                jhOldField.Add("extuf3");
                jhOldField.Add("extuf4");
                jhOldField.Add("clgg");
                jhOldField.Add("extuf5");
                jhOldField.Add("extuf6");
                jhOldField.Add("gdfid");
                jhOldField.Add("enableflag");
                jhOldField.Add("loadtime");
                jhOldField.Add("loccode");
                jhOldField.Add("loccname");
                jhOldField.Add("beforehz");
                jhOldField.Add("zwybm");
                jhOldField.Add("sjbm");
                jhOldField.Add("productStandard");
            }
            string[] downperLower = new string[] { "gddm", "ysdm", "yearid", "jhzh" };
            for (int i = 0; i < jhOldField.Count; i++)
            {
                if (isFk)
                {
                    // As in the receipt map, a non-empty cache for the requested direction is
                    // returned before this call builds anything.
                    if (jhFkFieldDic.Count > 0)
                    {
                        return jhFkFieldDic;
                    }
                    if (downperLower.Contains(jhOldField[i]))
                    {
                        dic.Add(jhOldField[i].ToLower(), jhOldField[i]);
                    }
                    else
                    {
                        dic.Add(jhOldField[i], jhOldField[i]);
                    }

                }
                else
                {
                    if (jhSbFieldDic.Count > 0)
                    {
                        return jhSbFieldDic;
                    }
                    if (downperLower.Contains(jhOldField[i]))
                    {
                        dic.Add(jhOldField[i], jhOldField[i].ToLower());
                    }
                    else
                    {
                        dic.Add(jhOldField[i], jhOldField[i]);
                    }
                }
            }
            // Each direction has its own cache, so a call with isFk true never returns the map
            // built for false.
            if (isFk)
            {
                jhFkFieldDic = dic;
            }
            else
            {
                jhSbFieldDic = dic;
            }
            return dic;
        }
        /// <summary>
        /// 报文中所有字母前面 变为 小写
        /// 适用于 “scalefactor”等特殊字段处理
        /// </summary>
        /// <param name="strOld"></param>
        /// <returns></returns>
        public string ChangeText(string strOld)
        {
            // Scans the original string but edits a copy. Every occurrence of each uppercase ASCII
            // letter (codes 65 to 90) is replaced by "<" and its lowercase form, so "ScaleFactor"
            // becomes "<scale<factor".
            string strNew = strOld;
            for (int i = 0; i < strOld.Length; i++)
            {
                // A letter seen again later finds no uppercase copy left in strNew, so repeats do
                // nothing. Letters outside A to Z, including non-ASCII capitals, stay as they are;
                // an empty string returns empty and null throws at strOld.Length.
                if (strOld[i] >= 65 && strOld[i] <= 90)
                {
                    strNew = strNew.Replace(strOld[i].ToString(), "<" + strOld[i].ToString().ToLower());
                }
            }
            return strNew;
        }
        /// <summary>
        /// Renames a node name for one of three tables, comparing case-insensitively through
        /// ToUpper; names with no rule, and any table not listed, come back unchanged.
        /// </summary>
        public string EditColumnName(string nodeName, string m_table_name)
        {
            //推送加回执
            if (m_table_name == "etp_gc_jg_wuliao")
            {
                //未收到部分字段加工成果应用编码、加工成果产品名称ID（三级分类编码）、加工成果产品名称、审核标志、审核时间、创建人ID、创建人
                if (nodeName.ToUpper() == "CPMICODE" || nodeName.ToUpper() == "YPZWMC" || nodeName.ToUpper() == "SHBZ" || nodeName.ToUpper() == "SHSJ" || nodeName.ToUpper() == "CJRID" || nodeName.ToUpper() == "CJR")
                {
                    // Every other branch returns a non-empty name, so "" is the one result that
                    // marks these six receipt names as having no column.
                    return "";
                }
                if (nodeName.ToUpper() == "PRODUCTSTANDARD")
                {
                    return "clgg";
                }
                if (nodeName.ToUpper() == "JGDM")
                {
                    return "gsjgbm";
                }
                if (nodeName.ToUpper() == "CLSPXH")
                {
                    return "spbm";
                }
                //加工回执中GSJGBM取值 为加工机构，不是厂商gsmc
                if (nodeName.ToUpper() == "JGMC")
                {
                    // For the receipt table "JGMC" in any letter case becomes "gsmc", just as
                    // "JGDM" becomes "gsjgbm" above; both are plain lowercase returns, independent
                    // of the input's case.
                    return "gsmc";
                }
            }
            if (m_table_name == "etp_gc_jhwl")//推送加工计划
            {
                #region 增加加工计划解密字段
                if (nodeName.ToUpper() == "CPMICODE")
                {
                    return "appcode";
                }
                if (nodeName.ToUpper() == "YPZWMC")
                {
                    return "productName";

                }
                if (nodeName.ToUpper() == "SPBM")
                {
                    return "productId";
                }
                if (nodeName.ToUpper() == "JGDM")
                {
                    // The result is always upper-case "JGDM", so "jgdm" or "Jgdm" from the caller
                    // comes back upper-cased, unlike the receipt table, where the same name
                    // becomes "gsjgbm".
                    return "JGDM";
                }
                if (nodeName.ToUpper() == "CLGG")
                {
                    return "productStandard";
                }
                if (nodeName.ToUpper() == "SPMC")
                {
                    return "videoName";
                }
                #endregion
            }
            // Only "BUSINESSSCOPE", in any letter case, is renamed for this table, to the
            // mixed-case "JYFWmc".
            if (m_table_name == "etp_sphzzh_backup")
            {
                if (nodeName.ToUpper() == "BUSINESSSCOPE")
                {
                    return "JYFWmc";
                }
            }

            // A null nodeName reaches here unchanged only when the table matches none of the
            // three; for a matching table the first ToUpper call throws NullReferenceException.
            return nodeName;
        }
    }
}
