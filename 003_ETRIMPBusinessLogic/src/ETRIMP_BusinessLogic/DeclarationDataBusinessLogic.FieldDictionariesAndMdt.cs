/*
 * Supplies helpers for the declaration business logic: converting underscore column names to camel
 * case, building a two-way field-name dictionary, reading monthly amounts and zero-rate records,
 * and running the MDT declaration. The dictionary's content depends on the global
 * GlobalSystemParam.DeclareFeldVerwirrung setting, and its direction on the isFk flag. Queries
 * embed their string arguments through EscapeSqlValue and run through declarationDataOperate.
 * Declaration_MDT first stores the month, batch, encryption flag and password in shared instance
 * members; later steps such as IsHaveZeroRaxRate read SbYm and SbPc from there, so those members
 * must be set before such calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using System.Data;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 过滤对应的字段名称
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string editTxt(string columnName)
        {
            // Each pass removes the first underscore and upper-cases the character after it, then
            // recurses until no underscore is left; for example "sb_mx_ym" becomes "sbMx_ym" and
            // then "sbMxYm". A null name throws, and a name ending in "_" indexes past the end and
            // throws.
            if (columnName.Contains('_'))
            {
                // Replace swaps every occurrence of that two-character pair, not just the first,
                // so "a_b_b" becomes "aBB" in one pass; a doubled underscore "a__b" first
                // collapses to "a_b" and then to "aB".
                columnName = columnName.Replace("_" + columnName[columnName.IndexOf('_') + 1].ToString(), columnName[columnName.IndexOf('_') + 1].ToString().ToUpper());
                return editTxt(columnName);//递归查询
            }
            else
            {
                return columnName;
            }
        }

        /// <summary>
        /// Returns a new dictionary of 88 entries under Version1 or Version2, and an empty one for
        /// any other setting. Under Version1 with isFk true, keys are "FW" plus the 1-based list
        /// position and values are the names ("FW1" to "ZDH"); with isFk false the pairs are
        /// reversed ("ZDH" to "FW1").
        /// </summary>
        public Dictionary<string, string> ReturnHzFieldDic(bool isFk)//向头中插入的内容
        {
            Dictionary<string, string> Fk = new Dictionary<string, string>(); ;
            Dictionary<string, string> CkXmlPath = new Dictionary<string, string>(); ;
            Dictionary<string, string> Yf = new Dictionary<string, string>(); ;
            // The list order fixes the FW numbers, so inserting or moving a name renumbers every
            // later entry; for example "SIGN_TIME" sits at index 42 and maps to "FW43". Names must
            // stay unique because Dictionary.Add throws on a duplicate key.
            List<string> ltFeldVerwirrung = new List<string>();
            if (ltFeldVerwirrung.Count == 0)
            {
                ltFeldVerwirrung.Add("ZDH");
                ltFeldVerwirrung.Add("XTCBH");
                ltFeldVerwirrung.Add("SXID");
                ltFeldVerwirrung.Add("QY_AJH");
                ltFeldVerwirrung.Add("BGDH");
                ltFeldVerwirrung.Add("XGCXH");
                ltFeldVerwirrung.Add("HAWB");
                ltFeldVerwirrung.Add("FH");
                ltFeldVerwirrung.Add("ZXH");
                ltFeldVerwirrung.Add("HH");
                ltFeldVerwirrung.Add("CKL");
                ltFeldVerwirrung.Add("CK_GNT_TYPE");
                ltFeldVerwirrung.Add("CK_HTBH");
                ltFeldVerwirrung.Add("CKSL");
                ltFeldVerwirrung.Add("CKZSDWDM");
                ltFeldVerwirrung.Add("KDDXM");
                ltFeldVerwirrung.Add("XGQDBH");
                ltFeldVerwirrung.Add("SSS_LS");
                ltFeldVerwirrung.Add("CYSL");
                ltFeldVerwirrung.Add("GB_NO");
                ltFeldVerwirrung.Add("RYDJDH");
                ltFeldVerwirrung.Add("YRSDGSH");
                ltFeldVerwirrung.Add("YYZZHYBM");
                ltFeldVerwirrung.Add("QLYZZYBM");
                ltFeldVerwirrung.Add("GSJXKZHM");
                ltFeldVerwirrung.Add("FDDBRXM");
                ltFeldVerwirrung.Add("YRSJGDM");
                ltFeldVerwirrung.Add("YRSDSXSDM");
                ltFeldVerwirrung.Add("QSGJDQDM");
                ltFeldVerwirrung.Add("SFSMDYNC");
                ltFeldVerwirrung.Add("JHKCSWDJZSBH");
                ltFeldVerwirrung.Add("SFGBWDYJYQ");
                ltFeldVerwirrung.Add("YSS_LS");
                ltFeldVerwirrung.Add("YLDBCKZFS");
                ltFeldVerwirrung.Add("HHXSFZLX");
                ltFeldVerwirrung.Add("FIELD_36");
                ltFeldVerwirrung.Add("FIELD_37");
                ltFeldVerwirrung.Add("FIELD_38");
                ltFeldVerwirrung.Add("FIELD_39");
                ltFeldVerwirrung.Add("FIELD_40");
                ltFeldVerwirrung.Add("FIELD_41");
                ltFeldVerwirrung.Add("FIELD_42");
                ltFeldVerwirrung.Add("SIGN_TIME");
                ltFeldVerwirrung.Add("FIELD_44");
                ltFeldVerwirrung.Add("FIELD_45");
                ltFeldVerwirrung.Add("FIELD_46");
                ltFeldVerwirrung.Add("FIELD_47");
                ltFeldVerwirrung.Add("SKZT");
                ltFeldVerwirrung.Add("JMM_LZ");
                ltFeldVerwirrung.Add("FIELD_50");
                ltFeldVerwirrung.Add("FIELD_51");
                ltFeldVerwirrung.Add("FIELD_52");
                ltFeldVerwirrung.Add("FIELD_53");
                ltFeldVerwirrung.Add("FIELD_54");
                ltFeldVerwirrung.Add("FIELD_55");
                ltFeldVerwirrung.Add("FIELD_56");
                ltFeldVerwirrung.Add("FIELD_57");
                ltFeldVerwirrung.Add("FIELD_58");
                ltFeldVerwirrung.Add("FIELD_59");
                ltFeldVerwirrung.Add("FIELD_60");
                ltFeldVerwirrung.Add("FIELD_61");
                ltFeldVerwirrung.Add("FIELD_62");
                ltFeldVerwirrung.Add("SJ_LZ");
                ltFeldVerwirrung.Add("FIELD_64");
                ltFeldVerwirrung.Add("FIELD_65");
                ltFeldVerwirrung.Add("FIELD_66");
                ltFeldVerwirrung.Add("FIELD_67");
                ltFeldVerwirrung.Add("FIELD_68");
                ltFeldVerwirrung.Add("FIELD_69");
                ltFeldVerwirrung.Add("FIELD_70");
                ltFeldVerwirrung.Add("FIELD_71");
                ltFeldVerwirrung.Add("FIELD_72");
                ltFeldVerwirrung.Add("FIELD_73");
                ltFeldVerwirrung.Add("FIELD_74");
                ltFeldVerwirrung.Add("FIELD_75");
                ltFeldVerwirrung.Add("FIELD_76");
                ltFeldVerwirrung.Add("FIELD_77");
                ltFeldVerwirrung.Add("FIELD_78");
                ltFeldVerwirrung.Add("FIELD_79");
                ltFeldVerwirrung.Add("FIELD_80");
                ltFeldVerwirrung.Add("FIELD_81");
                ltFeldVerwirrung.Add("FIELD_82");
                ltFeldVerwirrung.Add("FIELD_83");
                ltFeldVerwirrung.Add("FIELD_84");
                ltFeldVerwirrung.Add("FIELD_85");
                ltFeldVerwirrung.Add("FIELD_86");
                ltFeldVerwirrung.Add("FIELD_87");
                ltFeldVerwirrung.Add("FIELD_88");
            }
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.Version1)
            {
                for (int i = 0; i < ltFeldVerwirrung.Count; i++)
                {
                    if (isFk)
                    {
                        if (CkXmlPath.Count > 0)
                        {
                            return CkXmlPath;
                        }
                        Fk.Add("FW" + (i + 1), ltFeldVerwirrung[i]);

                    }
                    else
                    {
                        if (Yf.Count > 0)
                        {
                            return Yf;
                        }
                        Fk.Add(ltFeldVerwirrung[i], "FW" + (i + 1));
                    }
                }
            }

            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion.Version2)
            {
                // Under Version2 these six names map to their lower-case form, "SJ_LZ" maps to
                // "SJ_Lz", and every other name maps to itself.
                string[] strUppercase = new string[] { "SSS_LS", "YSS_LS", "YLDBCKZFS", "SIGN_TIME", "SKZT", "JMM_LZ" };
                for (int i = 0; i < ltFeldVerwirrung.Count; i++)
                {
                    if (isFk)
                    {
                        if (CkXmlPath.Count > 0)
                        {
                            return CkXmlPath;
                        }

                        // With isFk true the altered form is the key, for example "skzt" to
                        // "SKZT", so a lookup turns the altered name back into the list name.
                        if (strUppercase.Contains(ltFeldVerwirrung[i]))
                        {
                            Fk.Add(ltFeldVerwirrung[i].ToLower(), ltFeldVerwirrung[i]);
                        }
                        else if ("SJ_LZ".Equals(ltFeldVerwirrung[i]))
                        {
                            Fk.Add("SJ_Lz", "SJ_LZ");

                        }
                        else
                        {
                            Fk.Add(ltFeldVerwirrung[i], ltFeldVerwirrung[i]);
                        }
                    }
                    else
                    {
                        if (Yf.Count > 0)
                        {
                            return Yf;
                        }

                        // With isFk false the list name is the key, for example "SKZT" to "skzt",
                        // the reverse of the isFk branch.
                        if (strUppercase.Contains(ltFeldVerwirrung[i]))
                        {
                            Fk.Add(ltFeldVerwirrung[i], ltFeldVerwirrung[i].ToLower());
                        }
                        else if ("SJ_LZ".Equals(ltFeldVerwirrung[i]))
                        {
                            Fk.Add("SJ_LZ", "SJ_Lz");

                        }
                        else
                        {
                            Fk.Add(ltFeldVerwirrung[i], ltFeldVerwirrung[i]);
                        }
                    }


                }

            }


            if (isFk)
            {
                CkXmlPath = Fk;
            }
            else
            {
                Yf = Fk;

            }
            return Fk;
        }

        /// <summary>
        /// 获取某个申报月份的总额
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <returns></returns>
        public string GetUsdAmt(string sb_ym)
        {
            // The month is quoted as a string literal after escaping, and only the first column of
            // the first returned row is used.
            string sql = " select usd_amt from sb_mx_xz_weekDeclare where sb_ym = '" + EscapeSqlValue(sb_ym) + "'";
            DataSet dt = declarationDataOperate.QueryData(sql);
            decimal msg = 0;
            string value = string.Empty;
            // This test reads Tables[0] whenever the DataSet is not null, so a result with no
            // tables would throw here.
            if (dt != null && dt.Tables[0].Rows.Count > 0)
            {
                value = dt.Tables[0].Rows[0][0].ToString();
            }
            // No rows, or a database null (whose ToString is empty), leaves msg at zero, and the
            // method then returns "0.00".
            if ("" != value)
            {
                // Rounds half away from zero to two places, so 12.345 becomes 12.35 and -12.345
                // becomes -12.35. Text that is not numeric makes Convert.ToDecimal throw.
                msg = Math.Round(Convert.ToDecimal(value), 2, MidpointRounding.AwayFromZero);
            }
            return msg.ToString("0.00");

        }

        /// <summary>
        /// 判断当前路径是否存在
        /// </summary>
        /// <returns></returns>
        public bool CheckPath()
        {
            // Returns true unconditionally without looking at any path.
            return true;
        }

        /// <summary>
        /// 是否有0税率数据
        /// </summary>
        /// <returns></returns>
        public bool IsHaveZeroRaxRate()
        {
            // Uses the SbYm and SbPc instance members rather than parameters, so Declaration_MDT
            // or other setup must have set them first. Only rows with msg_type '302' are counted.
            string sql = "select count(1) from sb_mx_bas_declareZero where sb_ym = '" + EscapeSqlValue(SbYm) + "' and sb_pc ='" + EscapeSqlValue(SbPc) + "' and msg_type = '302'";
            // The count is read with ExecuteScalar and parsed from its text.
            return (Convert.ToInt32(declarationDataOperate.ExecuteScalar(sql).ToString()) > 0);
        }


        /// <summary>
        /// 查询成功的“0税率”数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet SelectTtshz(string sb_ym)
        {
            DataSet ttshz = new DataSet();
            // Unlike IsHaveZeroRaxRate, the batch is fixed at '01' here and only the month is
            // supplied by the caller.
            string sql = "select * from sb_mx_bas_declareZero where sb_ym = '" + EscapeSqlValue(sb_ym) + "' and sb_pc = '01' and msg_type = '302'";
            // The empty DataSet created above is replaced by whatever QueryData returns.
            ttshz = declarationDataOperate.QueryData(sql);
            return ttshz;

        }

        /// <summary>
        /// Returns the array produced by SC_TssbInfoNewWM, or null if any step throws, so callers
        /// must check for null.
        /// </summary>
        public object[] Declaration_MDT(string sb_ym, string sb_pc, string path, bool isAddCrypt, string caPwd)
        {
            try
            {
                // These members are shared state that later steps and helpers such as
                // IsHaveZeroRaxRate read, so they are assigned before any of the calls below.
                SbYm = sb_ym;
                SbPc = sb_pc;
                AddCrypt = isAddCrypt;
                CaPwd = caPwd;
                SbType = CommonEnum.SbType.MDT;
                bool isExist = false;
                // Cleared so that a value left over from an earlier run is not passed to
                // SC_TssbInfoNewWM.
                YSB_DZYSB = "";
                // Runs first because it yields the declaration list and sets isExist through the
                // ref argument, and both are passed on to SC_TssbInfoNewWM.
                var declareList = GetTableSbDeclareWM(sb_ym, sb_pc, ref isExist);
                SetDataDealWithWM(sb_ym, sb_pc);
                // Runs with an empty string and an empty string array for its last arguments,
                // after SetDataDealWithWM has run for the same month and batch.
                object[] result = SC_TssbInfoNewWM(sb_ym, sb_pc, path, declareList, isExist, "", YSB_DZYSB, new string[0]);
                // Runs only after the result has been built; if an earlier step throws, control
                // jumps to the catch and this call is skipped.
                DelSbData();
                return result;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a null result is the only signal of
                // failure.
                CommonFunctions.WriteExceptionLog(ex, "");
                return null;
            }
        }
    }
}
