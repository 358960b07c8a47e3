/*
 * Supplies the auditing feedback view model with an account check and helpers that rename message
 * nodes and fields. LoginSysinf runs the device authorisation check and builds the login XML,
 * turning each failure into a message box and a false result. ChangeColumnName, ChangeWMColumnName
 * and EditColumnName rename node names for the declaration table and the agent credential table.
 * ReturnField looks names up in per-table dictionaries that ReturnTsjhFieldDic and
 * ReturnHzFieldDic build once and cache in class fields, one cache for each isFk value. ChangeText
 * puts a '#' in front of each capital letter.
 */
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using CylaVio;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        #region 账号验证
        /// <summary>
        /// Returns true only when the authorisation check passes and building the login XML throws
        /// nothing; every failure shows a message box before returning false, and shxy_no defaults
        /// to an empty string.
        /// </summary>
        public bool LoginSysinf(string cpcode, string nsrdj_no, string shxy_no = "")
        {
            try
            {
                //先验证授权
                APILogicCode result;
                // ValidatinnEquipment reports its outcome through the out parameter: issucess
                // decides whether to continue, and errInfo is the text the user is shown.
                PublicClass.ValidatinnEquipment(cpcode, out result);
                if (!result.issucess)
                {
                    ETRIMP_MessageBoxWPF.Show(null, result.errInfo);
                    return false;
                }
                // From here on, the client id held in PublicClass.tkclientid replaces the cpcode
                // the caller passed, so the login XML carries that id.
                cpcode = PublicClass.tkclientid;
                //账号验证
                string newLoginfile = APIXmlHelper.CreateLoginXml(nsrdj_no, shxy_no, cpcode);

            }
            catch (UnauthorizedAccessException)
            {
                // Access-denied errors get their own message; this specific catch has to stay
                // above the general Exception catch, which C# requires.
                ETRIMP_MessageBoxWPF.Show(null, "无文件访问权限！");
                return false;
            }
            catch (Exception)
            {
                // Any other exception, including one thrown by the authorisation call itself, ends
                // in a generic file-operation message and false, and the exception detail is not
                // shown.
                ETRIMP_MessageBoxWPF.Show(null, " 文件操作失败！");
                return false;
            }
            return true;
        }

        #endregion

        #region 读写rpt.ini文件
        public string SysinfFileURL
        {
            get
            {
                // Only the Windows folder path is returned; no file name such as rpt.ini is
                // appended here.
                return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            }
        }
        #endregion
        #region 修改列名公共方法，调用该方法可以将申报表报文节点转换为易电子名称规范，若关闭验证码直接返回原列名
        //注意委托书数据表目前不加验证码
        public string ChangeColumnName(string nodeName, string tableName)
        {

            //判断是否是申报报文的节点，//若是委托书直接返回原列名
            if ("C_IN_DECLARATION".StringEqual(tableName) &&
                    GlobalSystemParam.DeclareFeldVerwirrung != CommonEnum.FeldVerwirrungVersion.b2库)//未选择字段混淆，直接返回原字段名
            {
                // Reached only for the declaration table when the field-confusion setting is
                // anything other than b2库; the node name is then translated through columnNameMap
                // with true as the second argument.
                return columnNameMap.GetColNameToEtaxName(nodeName, true);
            }
            // Every other table, including the agent credential table, and the declaration table
            // under b2库, keeps its node name unchanged.
            return nodeName;
        }
        #endregion

        #region 修改委托书名称公共方法
        public string ChangeWMColumnName(string nodeName, string tableName)
        {

            //判断是否是委托书报文的节点
            if ("C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(tableName) &&
                    GlobalSystemParam.DeclareFeldVerwirrung != CommonEnum.FeldVerwirrungVersion.b2库)
            {
                // Same gate as ChangeColumnName, but for the agent credential table, using the
                // credential-specific lookup with the fixed code "01"; in every other case the
                // node name is returned unchanged.
                return columnNameMap.GetColNameToWmsqEtaxName(nodeName, true, "01");
            }
            return nodeName;
        }
        #endregion
        #region 返回字段名称
        /// <summary>
        /// 返回字段名称
        /// </summary>
        public string ReturnField(string key, bool isFk, string tableName)
        {

            // Starts empty, so a table name other than MEND_FILE or FAILURE_NOTICE leaves nothing
            // to look up and the key is returned as given.
            Dictionary<string, string> FieldDic = new Dictionary<string, string>();
            switch (tableName)
            {
                case "MEND_FILE":
                    // Both builders return their cached dictionary for the chosen isFk after the
                    // first call, so repeated lookups rebuild nothing.
                    FieldDic = ReturnHzFieldDic(isFk);
                    break;
                case "FAILURE_NOTICE":
                    FieldDic = ReturnTsjhFieldDic(isFk);
                    break;
            }
            // Lookup uses the default string comparer, so it is exact and case-sensitive:
            // ReturnField("bszl_dm", true, "FAILURE_NOTICE") finds the entry, while "BSZL_DM" is
            // not found and comes back unchanged.
            if (FieldDic.ContainsKey(key))
            {
                return FieldDic[key];
            }
            else
            {
                return key;
            }
        }
        #endregion
        #region  返回投食警合用字段集合
        /// <summary>
        /// 返回投食警合用字段集合
        /// </summary>
        /// <param name="isFk">true 表示返回的key 没有大写，false表示返回的key中有 大写</param>
        /// <returns></returns>
        public Dictionary<string, string> ReturnTsjhFieldDic(bool isFk)
        {
            // Built fresh on every call but discarded when a cache for the requested isFk already
            // exists.
            Dictionary<string, string> FieldDic = new Dictionary<string, string>();
            // jhOldField is a class field filled only when it is empty; its 35 names must stay
            // distinct, because Dictionary.Add below throws on a duplicate key.
            if (jhOldField.Count == 0)
            {
                jhOldField.Add("bszl_dm");
                jhOldField.Add("tsjh_no");
                jhOldField.Add("tsjh_dl");
                jhOldField.Add("tsjh_zl");
                jhOldField.Add("tsjh_zl_name");
                jhOldField.Add("tsjh_nr");
                jhOldField.Add("bljg");
                jhOldField.Add("sjly_dm");
                jhOldField.Add("bljg_miaoshu");
                jhOldField.Add("bltz");
                jhOldField.Add("botongyy");
                jhOldField.Add("botongyj");
                jhOldField.Add("eappcont");
                jhOldField.Add("zsfs_name");
                jhOldField.Add("sl");
                jhOldField.Add("appzh");
                jhOldField.Add("zsfs_dm");
                jhOldField.Add("bandename");
                jhOldField.Add("zlbjbcont1");
                jhOldField.Add("belg_zgswj");
                jhOldField.Add("zlbjcont");
                jhOldField.Add("ysbupdatecont1");
                jhOldField.Add("belg_nsrid");
                jhOldField.Add("ssqx");
                jhOldField.Add("sbrq");
                jhOldField.Add("lrr_dm");
                jhOldField.Add("version");
                jhOldField.Add("lrr_name");
                jhOldField.Add("swjgzzjgdm");
                jhOldField.Add("swjgzzjgmc");
                jhOldField.Add("sz_dm");
                jhOldField.Add("sz_name");
                jhOldField.Add("wjbs");
                jhOldField.Add("tsjh_version");
                jhOldField.Add("ban_zh_no");

            }
            // Only these four names get the ToLower treatment: lowercased in the key when isFk is
            // true and in the value when it is false. As listed they are already lowercase, so the
            // current maps pair every name with itself.
            string[] tsjhTzFkFieldArr = { "bszl_dm", "sjly_dm", "zsfs_dm", "belg_nsrid" };
            for (int i = 0; i < jhOldField.Count; i++)
            {
                //当判断的是关联表时，部分字段tolower
                if (isFk)
                {
                    // The cache check sits inside the loop, so once a cache exists the method
                    // returns on the first pass; jhOldField is never empty here, so the check
                    // always runs.
                    if (jhFkFieldDic.Count > 0)
                    {
                        return jhFkFieldDic;
                    }
                    if (tsjhTzFkFieldArr.Contains(jhOldField[i]))
                    {
                        FieldDic.Add(jhOldField[i].ToLower(), jhOldField[i]);
                    }
                    else
                    {
                        FieldDic.Add(jhOldField[i], jhOldField[i]);
                    }
                }
                //当判断的是国税时，部分字段tolower
                else
                {
                    if (jhSbFieldDic.Count > 0)
                    {
                        return jhSbFieldDic;
                    }
                    if (tsjhTzFkFieldArr.Contains(jhOldField[i]))
                    {
                        FieldDic.Add(jhOldField[i], jhOldField[i].ToLower());
                    }
                    else
                    {
                        FieldDic.Add(jhOldField[i], jhOldField[i]);
                    }
                }
            }
            // The finished map becomes the cache for this isFk value, and callers receive that
            // same instance, so any change they make to it is seen by every later call.
            if (isFk)
            {
                jhFkFieldDic = FieldDic;
            }
            else
            {
                jhSbFieldDic = FieldDic;
            }
            return FieldDic;
        }
        #endregion

        #region  返回回执用字段集合
        /// <summary>
        /// 返回回执用字段集合
        /// </summary>
        /// <param name="isFk">true 表示返回的key 没有大写，false表示返回的key中有 大写</param>
        /// <returns></returns>
        public Dictionary<string, string> ReturnHzFieldDic(bool isFk)
        {
            Dictionary<string, string> FieldDic = new Dictionary<string, string>();
            // Filled once into the hzOldField class field, as in ReturnTsjhFieldDic; every name,
            // including hz_field_01 to hz_field_28, must stay distinct for Dictionary.Add.
            if (hzOldField.Count == 0)
            {
                hzOldField.Add("hzd_no");
                hzOldField.Add("zh_no");
                hzOldField.Add("bljg_dm");//v3.4新增字段
                hzOldField.Add("ssqx_dm");//v3.4新增字段
                hzOldField.Add("gdslx_dm");//v3.4新增字段
                hzOldField.Add("hz_rq");//v3.4新增字段
                hzOldField.Add("sbqsrq");
                hzOldField.Add("sbjzrq");
                hzOldField.Add("yxqq_q");
                hzOldField.Add("yxqq_z");
                hzOldField.Add("xgyy_dm");
                hzOldField.Add("slr_dm");
                hzOldField.Add("slr_name");
                hzOldField.Add("sdr_dm");
                hzOldField.Add("sdr_name");
                hzOldField.Add("xjazs");
                hzOldField.Add("sjly_dm");
                hzOldField.Add("belg_zgswj_name");
                hzOldField.Add("belg_zgswry_name");
                hzOldField.Add("zc_zh_no");
                hzOldField.Add("zsfs_name");
                hzOldField.Add("vectorfleid");
                hzOldField.Add("sl");
                hzOldField.Add("zsfs_dm");
                hzOldField.Add("create_time");
                hzOldField.Add("create_user_dm");
                hzOldField.Add("update_time");
                hzOldField.Add("update_user_dm");
                hzOldField.Add("delete_flag");
                hzOldField.Add("belg_zgswj");
                hzOldField.Add("ext_info");
                hzOldField.Add("temp");
                hzOldField.Add("pzzlnr");
                hzOldField.Add("bszl_zwmc");
                hzOldField.Add("ban_version");
                hzOldField.Add("create_user_name");
                hzOldField.Add("create_xh");
                hzOldField.Add("update_xh");
                hzOldField.Add("create_date");
                hzOldField.Add("update_date");
                hzOldField.Add("lzrq");
                hzOldField.Add("bszl_yzmc");
                hzOldField.Add("bljgms");
                hzOldField.Add("sjlx");
                hzOldField.Add("version");
                hzOldField.Add("bsqx_dm");
                hzOldField.Add("gdslx");
                hzOldField.Add("hz_field_01");
                hzOldField.Add("hz_field_02");
                hzOldField.Add("hz_field_03");
                hzOldField.Add("hz_field_04");
                hzOldField.Add("hz_field_05");
                hzOldField.Add("hz_field_06");
                hzOldField.Add("hz_field_07");
                hzOldField.Add("hz_field_08");
                hzOldField.Add("hz_field_09");
                hzOldField.Add("hz_field_10");
                hzOldField.Add("hz_field_11");
                hzOldField.Add("hz_field_12");
                hzOldField.Add("hz_field_13");
                hzOldField.Add("hz_field_14");
                hzOldField.Add("hz_field_15");
                hzOldField.Add("hz_field_16");
                hzOldField.Add("hz_field_17");
                hzOldField.Add("hz_field_18");
                hzOldField.Add("hz_field_19");
                hzOldField.Add("hz_field_20");
                hzOldField.Add("hz_field_21");
                hzOldField.Add("hz_field_22");
                hzOldField.Add("hz_field_23");
                hzOldField.Add("hz_field_24");
                hzOldField.Add("hz_field_25");
                hzOldField.Add("hz_field_26");
                hzOldField.Add("hz_field_27");
                hzOldField.Add("hz_field_28");
                hzOldField.Add("ban_zh_no");

            }
            // These five names get the lowercase handling: the key is lowercased when isFk is true
            // and the value when it is false. As listed they are already lowercase, so each maps
            // to itself.
            string[] hzTzFkFieldArr = { "hzd_no", "zh_no", "bljg_dm", "sdr_dm", "sdr_name" };
            for (int i = 0; i < hzOldField.Count; i++)
            {
                //当判断的是关联表时，部分字段tolower
                if (isFk)
                {
                    // Once built, the isFk cache is returned on the first loop pass; the non-isFk
                    // cache below is checked the same way.
                    if (hzFkFieldDic.Count > 0)
                    {
                        return hzFkFieldDic;

                    }
                    if (hzTzFkFieldArr.Contains(hzOldField[i]))
                    {
                        FieldDic.Add(hzOldField[i].ToLower(), hzOldField[i]);
                    }
                    else
                    {
                        FieldDic.Add(hzOldField[i], hzOldField[i]);
                    }
                }
                //当判断的是国税时，部分字段tolower
                else
                {
                    if (hzSbFieldDic.Count > 0)
                    {
                        return hzSbFieldDic;

                    }
                    if (hzTzFkFieldArr.Contains(hzOldField[i]))
                    {
                        FieldDic.Add(hzOldField[i], hzOldField[i].ToLower());
                    }
                    else
                    {
                        FieldDic.Add(hzOldField[i], hzOldField[i]);
                    }
                }
            }
            // Caches the result per isFk, in fields separate from the ReturnTsjhFieldDic caches.
            if (isFk)
            {
                hzFkFieldDic = FieldDic;
            }
            else
            {
                hzSbFieldDic = FieldDic;
            }
            return FieldDic;
        }
        #endregion


        #region 校正字符串
        public string ChangeText(string strOld)
        {
            // Starts as the input string; a null strOld throws at strOld.Length, and an empty one
            // is returned as is.
            string str_new = strOld;
            for (int i = 0; i < strOld.Length; i++)
            {
                // 0x41 to 0x5A are the ASCII capitals A to Z, so lowercase letters, digits, '#'
                // and non-ASCII letters such as full-width capitals are left alone.
                if (strOld[i] < 0x41 || strOld[i] > 0x5A)
                {
                    continue;
                }
                // Replace works on the whole string, so each distinct capital is replaced only at
                // its first occurrence in strOld, and "AA" comes out as "#A#A". The loop scans
                // strOld, not str_new, so the '#' characters added here are never treated as
                // capitals themselves.
                if (strOld.IndexOf(strOld[i]) < i)
                {
                    continue;
                }
                // Example: for "aBcB", at i=1 'B' is seen for the first time and both B's become
                // "#B", giving "a#Bc#B"; at i=3 IndexOf returns 1, so the second B is skipped.
                str_new = str_new.Replace(strOld[i].ToString(), "#" + strOld[i].ToString());
            }
            return str_new;
        }
        #endregion
        #region 修改列名公共方法
        public string EditColumnName(string nodeName, string m_table_name)
        {
            // The declaration table has its own rename list and returns inside this block, so none
            // of the general rules below, such as the create_use_name rename, apply to it.
            if ("C_IN_DECLARATION".StringEqual(m_table_name))
            {
                if (nodeName.StringEqual("sbr_ssr_dm"))
                {
                    return "sbr_dm";
                }
                if (nodeName.StringEqual("sbr_ssr_name"))
                {
                    return "sbr_name";
                }
                if (nodeName.StringEqual("sbr_ssr_bs"))
                {
                    return "sbr_bs";
                }
                if (nodeName.StringEqual("jbr_name"))
                {
                    return "jbr_zjzl_dm";
                }
                if (nodeName.StringEqual("jbr_sfzjhm"))
                {
                    return "jbr_zjhm";
                }
                if (nodeName.StringEqual("jbr_zjlx_dm"))
                {
                    return "jbr_zjzl_dm";
                }
                if (nodeName.StringEqual("dcjy_name"))
                {
                    return "dcjyr_name";
                }
                if (nodeName.StringEqual("slhmc"))
                {
                    return "slh";
                }
                if (nodeName.StringEqual("bg_1"))
                {
                    return "bqbh_no";
                }
                if (nodeName.StringEqual("kfsystem_version"))
                {
                    return "kfxt_version_num";
                }
                // Declaration-table names not listed above pass through unchanged.
                return nodeName;
            }


            //通用节点需要特殊考虑
            if (nodeName.StringEqual("bszl_dm") && "C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(m_table_name))
            {
                // For the agent credential table, shared node names take a credential-specific
                // form: bszl_dm and bszl_zwmc get a wm_ prefix, and zh_no becomes wmsq_zh_no.
                return "wm_bszl_dm";
            }
            if (nodeName.StringEqual("bszl_zwmc") && "C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(m_table_name))
            {
                return "wm_bszl_zwmc";
            }
            if (nodeName.StringEqual("zh_no") && "C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(m_table_name))
            {
                return "wmsq_zh_no";
            }
            if ((nodeName.StringEqual("create_user_name") || nodeName.StringEqual("create_time") ||
                nodeName.StringEqual("create_use_name") || nodeName.StringEqual("create_user_dm"))
                && "C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(m_table_name))
            {
                // This check comes before the general create_use_name rule further down, so on the
                // credential table create_use_name becomes wm_create_use_name, not
                // wm_create_user_name.
                return "wm_" + nodeName;
            }
            if (nodeName.StringEqual("create_date") && "C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(m_table_name))
            {
                // create_date on the credential table maps to wm_create_time, the same target that
                // create_time reaches in the check above.
                return "wm_create_time";
            }

            if (nodeName.StringEqual("jbr_sfzjhm"))
            {
                // From here the renames apply to any table other than the declaration table,
                // except the create_xh, update_date and update_xh checks, which again require the
                // credential table.
                return "jbr_zjhm";
            }
            if (nodeName.StringEqual("dcjy_name"))
            {
                return "dcjyr_name";
            }
            if (nodeName.StringEqual("create_use_name"))
            {
                return "create_user_name";
            }
            if (nodeName.StringEqual("create_xh") && "C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(m_table_name))
            {
                return "wm_create_xh";
            }
            if (nodeName.StringEqual("update_date") && "C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(m_table_name))
            {
                return "wm_update_date";
            }
            if (nodeName.StringEqual("update_xh") && "C_IN_ORG_AGENT_CREDENTIAL_1".StringEqual(m_table_name))
            {
                return "wm_update_xh";
            }
            if (nodeName.StringEqual("kfsystem_version"))
            {
                return "kfxt_version_num";
            }
            // Names that match no rule are returned unchanged.
            return nodeName;
        }
        #endregion
    }

}
