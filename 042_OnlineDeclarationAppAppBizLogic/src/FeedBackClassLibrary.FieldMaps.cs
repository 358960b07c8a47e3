/*
 * Builds and caches dictionaries that map field names between declaration data and feedback data,
 * and turns technical column names back into display names. ReturnHzFieldDicWM and
 * ReturnTsjhFieldDic each fill a shared name list once, then build one dictionary per direction
 * and keep it in a class field that later calls return. With isFk true the keys are feedback-side
 * names and the values are declaration-side names; with false the direction is reversed.
 * ReturnField looks one key up in the dictionary chosen by table name and falls back to the key
 * itself. ChangeText and EditColumnName are standalone string helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        #region 填报终端反馈
        #region 汇总字段混淆
        /// <summary>
        /// 返回汇总字段对应的字典(是否反馈，是返回fk,否返回sb)
        /// </summary>
        /// <param name="isFk">是否反馈</param>
        public Dictionary<string, string> ReturnHzFieldDicWM(bool isFk)
        {
            var retureFieldDic = new Dictionary<string, string>();
            // The list is filled only when it is empty. In WM mode each entry's position fixes its
            // F_ number, so inserting or reordering entries changes every later mapping.
            if (hzOldField.Count == 0)
            {
                hzOldField.Add("结算模式");
                hzOldField.Add("事务所名称");
                hzOldField.Add("外审单位名称");
                hzOldField.Add("F_4");
                hzOldField.Add("F_5");
                hzOldField.Add("F_6");
                hzOldField.Add("F_7");
                hzOldField.Add("F_8");
                hzOldField.Add("F_9");
                hzOldField.Add("房地产开发企业营业执照号码");
                hzOldField.Add("F_11");
                hzOldField.Add("F_12");
                hzOldField.Add("F_13");
                hzOldField.Add("房地产开发企业资质等级");
                hzOldField.Add("F_15");
                hzOldField.Add("F_16");
                hzOldField.Add("企业单位名称");
                hzOldField.Add("F_18");
                hzOldField.Add("F_19");
                hzOldField.Add("审计起始期间开始时间");
                hzOldField.Add("审计起始期间截至时间");
                hzOldField.Add("企业预计投入资金");
                hzOldField.Add("土地费用");
                hzOldField.Add("企业预计销售收入");
                hzOldField.Add("F_25");
                hzOldField.Add("F_26");
                hzOldField.Add("F_27");
                hzOldField.Add("F_28");
                hzOldField.Add("F_29");
                hzOldField.Add("项目负责人");
                hzOldField.Add("F_31");
                hzOldField.Add("F_32");
                hzOldField.Add("F_33");
                hzOldField.Add("财务负责人");
                hzOldField.Add("F_35");
                hzOldField.Add("企业负责人");
                hzOldField.Add("F_37");
                hzOldField.Add("F_38");
                hzOldField.Add("F_39");
                hzOldField.Add("F_40");
                hzOldField.Add("F_41");
                hzOldField.Add("F_42");
                hzOldField.Add("F_43");
                hzOldField.Add("F_44");
                hzOldField.Add("送审部门");
                hzOldField.Add("F_46");
                hzOldField.Add("F_47");
                hzOldField.Add("F_48");
                hzOldField.Add("F_49");
                hzOldField.Add("F_50");
                hzOldField.Add("F_51");
                hzOldField.Add("F_52");
                hzOldField.Add("F_53");
                hzOldField.Add("F_54");
                hzOldField.Add("F_55");
                hzOldField.Add("F_56");
                hzOldField.Add("F_57");
                hzOldField.Add("F_58");
                hzOldField.Add("F_59");
                hzOldField.Add("F_60");
                hzOldField.Add("F_61");
                hzOldField.Add("F_62");
                hzOldField.Add("F_63");
                hzOldField.Add("F_64");
                hzOldField.Add("F_65");
                hzOldField.Add("F_66");
                hzOldField.Add("F_67");
                hzOldField.Add("F_68");
                hzOldField.Add("F_69");
                hzOldField.Add("F_70");
                hzOldField.Add("F_71");
                hzOldField.Add("F_72");
                hzOldField.Add("F_73");
                hzOldField.Add("F_74");
                hzOldField.Add("F_75");
                hzOldField.Add("全审项目总数");
            }
            // WM mode names each field by its position. For example, index 0 "结算模式" becomes "F_1",
            // and index 3 "F_4" becomes "F_4", so placeholder entries map to themselves because
            // each already sits at its own position.
            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == ETRIMP_Common.CommonEnum.FeldVerwirrungVersion.WM)
            {
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        // The cache check runs on the first pass, so a map that is already built
                        // is returned before anything is added. A cached map that is empty does
                        // not count as built, so it is rebuilt on every call.
                        if (HzFkFieldMap.Count > 0)
                        {
                            return HzFkFieldMap;
                        }
                        // Dictionary.Add throws on a duplicate key. The keys F_1 to F_76 are
                        // unique because they come from the loop index.
                        retureFieldDic.Add("F_" + (i + 1), hzOldField[i]);
                    }
                    else
                    {
                        if (HzSbFieldMap.Count > 0)
                        {
                            return HzSbFieldMap;
                        }
                        // Here the list entries themselves are the keys, so a repeated entry in
                        // hzOldField would make Add throw.
                        retureFieldDic.Add(hzOldField[i], "F_" + (i + 1));
                    }
                }
            }
            // In TWM mode names keep their spelling, except that names in changeToLower take their
            // lower-case form on the feedback side.
            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == ETRIMP_Common.CommonEnum.FeldVerwirrungVersion.TWM)
            {
                // ToLower leaves Chinese characters unchanged, so of these five only "F_15" gets a
                // different form, "f_15"; the other four map to themselves.
                string[] changeToLower = new string[] { "结算模式", "事务所名称", "外审单位名称", "房地产开发企业资质等级", "F_15" };
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (HzFkFieldMap.Count > 0)
                        {
                            return HzFkFieldMap;
                        }
                        if (changeToLower.Contains(hzOldField[i]))
                        {
                            retureFieldDic.Add(hzOldField[i].ToLower(), hzOldField[i]); 
                        }
                        else
                        {
                            retureFieldDic.Add(hzOldField[i], hzOldField[i]);
                        }
                    }
                    else
                    {
                        if (HzSbFieldMap.Count > 0)
                        {
                            return HzSbFieldMap;
                        }
                        if (changeToLower.Contains(hzOldField[i]))
                        {
                            retureFieldDic.Add(hzOldField[i], hzOldField[i].ToLower());
                        }
                        else
                        {
                            retureFieldDic.Add(hzOldField[i], hzOldField[i]);
                        }
                       
                    }
                }
            }
            // The result is stored even when neither mode matched and it is empty. Because the
            // Count > 0 checks then fail, the next call builds it again.
            if (isFk)
            {
                HzFkFieldMap = retureFieldDic;
            }
            else
            {
                HzSbFieldMap = retureFieldDic;
            }
            return retureFieldDic;
        }
        /// <summary>
        /// 获取字段
        /// </summary>
        public string ReturnField(string key,bool isFk,string tableName)
        {
            Dictionary<string, string> retureFieldDic;
            // The table name must match exactly. Any other table gets an empty dictionary, so the
            // key comes back unchanged.
            if (tableName == "项目申报反馈数据")
            {
                // Project feedback data uses the special-plan map, and summary feedback data uses
                // ReturnHzFieldDic.
                retureFieldDic = ReturnTsjhFieldDic(isFk);
            }
            else if (tableName == "汇总申报反馈数据")
            {
                retureFieldDic = ReturnHzFieldDic(isFk);
            }
            else
            {
                retureFieldDic = new Dictionary<string, string>();
            }
            // The lookup is case-sensitive. In the feedback direction of the special-plan map the
            // key is "f_1", so "F_1" is not found and is returned as given.
            if (retureFieldDic.ContainsKey(key))
            {
                return retureFieldDic[key];
            }
            return key;
        }
        #endregion
        #region 返回特殊计划反馈字段字段
        /// <summary>
        /// 返回特殊计划字段对应的字典(是否反馈，是返回fk,否返回sb)
        /// </summary>
        /// <param name="isFk">是否反馈</param>
        public Dictionary<string, string> ReturnTsjhFieldDic(bool isFk)
        {
            var retureFieldDic = new Dictionary<string, string>();
            // Filled once, as with hzOldField. There is no mode switch here: the mapping is always
            // the keep-spelling form with selected names lower-cased.
            if (jhOldField.Count == 0)
            {
                jhOldField.Add("F_1");
                jhOldField.Add("F_2");
                jhOldField.Add("项目编号");
                jhOldField.Add("F_4");
                jhOldField.Add("F_5");
                jhOldField.Add("F_6");
                jhOldField.Add("F_7");
                jhOldField.Add("企业单位名称");
                jhOldField.Add("F_9");
                jhOldField.Add("所在区县");
                jhOldField.Add("项目地址");
                jhOldField.Add("F_12");
                jhOldField.Add("F_13");
                jhOldField.Add("审计起始期间截至时间");
                jhOldField.Add("土地费用");
                jhOldField.Add("F_16");
                jhOldField.Add("企业预计销售收入");
                jhOldField.Add("F_18");
                jhOldField.Add("F_19");
                jhOldField.Add("项目负责人");
                jhOldField.Add("F_21");
                jhOldField.Add("F_22");
                jhOldField.Add("F_23");
                jhOldField.Add("F_24");
                jhOldField.Add("项目类型");
                jhOldField.Add("F_26");
                jhOldField.Add("送审部门");
                jhOldField.Add("F_28");
                jhOldField.Add("F_29");
                jhOldField.Add("F_30");
                jhOldField.Add("F_31");
                jhOldField.Add("F_32");
                jhOldField.Add("F_33");
                jhOldField.Add("F_34");
                jhOldField.Add("全审项目总数");
            }
            // Only "F_1" and "F_23" actually change, to "f_1" and "f_23". The two Chinese names
            // map to themselves.
            string[] changeToLower = new string[] { "F_1", "企业单位名称", "企业预计销售收入", "F_23" };
            for (int i = 0; i < jhOldField.Count; i++)
            {
                if (isFk)
                {
                    // A map that is already cached is returned on the first pass, so the loop
                    // builds a map only when none is cached.
                    if (jhFkFieldDic.Count > 0)
                    {
                        return jhFkFieldDic;
                    }
                    if (changeToLower.Contains(jhOldField[i]))
                    {
                        // Feedback direction: the lowered name is the key and the original is the
                        // value, for example "f_1" maps to "F_1".
                        retureFieldDic.Add(jhOldField[i].ToLower(), jhOldField[i]);
                    }
                    else
                    {
                        retureFieldDic.Add(jhOldField[i], jhOldField[i]);
                    }
                }
                else
                {
                    if (jhSbFieldDic.Count > 0)
                    {
                        return jhSbFieldDic;
                    }
                    if (changeToLower.Contains(jhOldField[i]))
                    {
                        // Declaration direction reverses this, so "F_1" maps to "f_1".
                        retureFieldDic.Add(jhOldField[i], jhOldField[i].ToLower());
                    }
                    else
                    {
                        retureFieldDic.Add(jhOldField[i], jhOldField[i]);
                    }
                 
                }
            }
            // The map is kept per direction, so the feedback map and the declaration map are built
            // and cached separately.
            if (isFk)
            {
                jhFkFieldDic = retureFieldDic;
            }
            else
            {
                jhSbFieldDic = retureFieldDic;
            }
            return retureFieldDic;
        }
        #endregion
        #region 字段转义
        /// <summary>
        /// 大写字母转为下划线加小写字母
        /// </summary>
        /// <param name="strOld">原字符串</param>
        public string ChangeText(string strOld)
        {
            // A null input throws at strOld.Length; an empty input is returned as is.
            var strNew = strOld;
            int n = 0;
            // The scan walks the original string, so replacements that lengthen strNew do not
            // shift the positions being checked. For example, "CreateTime" becomes "_create_time",
            // and a leading capital gives a leading underscore.
            while (n < strOld.Length)
            {

                // Only ASCII A–Z count as upper case. Digits, underscores and non-Latin characters
                // are left alone.
                if (strOld[n] >= 'A' && strOld[n] <= 'Z')
                {
                    // Replace changes every occurrence of that letter at once. A later repeat of
                    // the same capital in strOld finds nothing left to replace in strNew.
                    strNew = strNew.Replace(strOld[n].ToString(), "_" + (strOld[n]).ToString().ToLower());
                }
                n++;
            }
            return strNew;
        }
        /// <summary>
        /// 转回成原语言
        /// </summary>
        /// <param name="nodeName">列名</param>
        /// <param name="m_table_name">表名</param>
        public string EditColumnName(string nodeName, string m_table_name)
        {
            // Wrapping both the list and the name in commas makes this an exact match against each
            // list item. A name that is only part of an item, such as "分析状态", is not matched.
            if (nodeName == "ST_BASE_FILENAME" && ",违规专业相关分析状态,审减率与占比分析状态,".Contains("," + m_table_name + ","))
            {
                return "附件名称";
            }
            if (nodeName == "CREATE_PERSON" && (m_table_name == "辅助科" || m_table_name == "辅助科申报状态"))
            {
                return "创建人";
            }
            if (m_table_name == "汇总申报反馈数据" && nodeName == "UPDATE_PERSON")
            {
                return "更新人";
            }
            if (m_table_name == "审减率与占比分析状态" && nodeName == "UPDATE_TIME")
            {
                return "更新时间";
            }
            // This rule applies to every table.
            if (nodeName == "F_BUSINESS_TABLE_ID")
            {
                return "业务表ID";
            }
            // Under this table, CREATE_TIME and CREATE_PERSON_VERIFY get their own display names.
            // Other columns fall through to the default.
            if (m_table_name == "违规专业相关分析状态")
            {
                if (nodeName == "CREATE_TIME")
                {
                    return "时间";
                }
                if (nodeName == "CREATE_PERSON_VERIFY")
                {
                    return "送审部门";
                }
            }
            // Any column no rule covers is returned unchanged.
            return nodeName;
        }
        #endregion
        #endregion
    }
}
