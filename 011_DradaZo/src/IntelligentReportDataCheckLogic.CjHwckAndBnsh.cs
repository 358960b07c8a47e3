/*
 * Builds a negative (reversing) hwcksb record for one tgbs_info return in a declaration month,
 * counts manually added records, and runs batch updates over cmdy, hwcksb, nsb and dwcklist for
 * that month. SelectCjHwck returns early if a matching record already exists. Otherwise it loads a
 * template row by bgd number and takes the next sequence number from the month's current maximum.
 * It then scales and negates the template's amounts, rewrites its two code lists, flattens it with
 * ToDictionary, drops keys that are not hwcksb columns, and inserts it. Every method goes through
 * the shared dataOperate instance with SQL built by string formatting or concatenation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Reflection;
using DetailEntities.SC;
using CertificationEntities.SC;
using CryptoUtilities;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 查询抽检数据
        /// </summary>
        /// <param name="sb_ym">申报月</param>
        /// <param name="cjCount">抽检数据生成数</param>
        /// <returns>抽检数据生成数</returns>
        public int SelectCjHwck(tgbs_info tgbsInfo, string sb_ym, int cjCount)
        {
            // The existence query combines the month, the bgd number and the th quantity from
            // tgbsInfo.
            var strHwck = string.Format(CryptoHelpers.DecryptString(380472), sb_ym, GetBgdNo(tgbsInfo), GetThQuantity(tgbsInfo));
            var listHwck = dataOperate.QueryData<hwcksb_info>(strHwck);
            if (listHwck.Any())
            {
                // Any match adds exactly one to the count, however many rows came back, and
                // nothing is inserted.
                cjCount++;
                return cjCount;
            }

            // Rows found by bgd number alone; the first one becomes the template for the new
            // record.
            string strCmdy = string.Format(CryptoHelpers.DecryptString(380688), GetBgdNo(tgbsInfo));
            var listCmdy = dataOperate.QueryData<hwcksb_info>(strCmdy);
            // The month's current maximum number is padded to four digits, so "37" becomes "0037";
            // when the month has no rows, a fixed starting value from CryptoHelpers.DecryptString
            // is used instead.
            string strMaxNo = string.Concat(CryptoHelpers.DecryptString(380890), sb_ym, CryptoHelpers.DecryptString(1654));
            var listMaxNo = dataOperate.QueryData<hwcksb_info>(strMaxNo);
            string lastNo = listMaxNo.Any() ? GetSbNo(listMaxNo.First()).PadLeft(4, '0') : CryptoHelpers.DecryptString(74998);
            // With no template row, the count is returned unchanged and nothing is written.
            if (!listCmdy.Any())
            {
                return cjCount;
            }

            // The rate is the share of the template quantity that the return covers. A template
            // quantity of zero gives a rate of 1, which keeps the division below from dividing by
            // zero.
            decimal rate = 0;
            if (GetQuantity(listCmdy.First()) == 0)
            {
                rate = 1;
            }
            else
            {
                rate = GetThQuantity(tgbsInfo) / GetQuantity(listCmdy.First());
            }

            // The template object itself is changed and inserted as a new row under a fresh Guid
            // id and the number after lastNo.
            var item = listCmdy.First();
            SetHwcksbId(item, Guid.NewGuid().ToString(CryptoHelpers.DecryptString(28594)));
            SetSbYm(item, sb_ym);
            SetSbNo(item, Calculation_sbno(lastNo));
            // Each amount is scaled, rounded to two places with halves away from zero, then
            // negated; with rate 0.5 and 10.05 this gives 5.025, then 5.03, then -5.03.
            SetYbAmount(item, -Math.Round(rate * GetYbAmount(item), 2, MidpointRounding.AwayFromZero));
            // The quantity becomes minus the returned quantity, except that a zero template
            // quantity stays zero.
            SetQuantity(item, GetQuantity(item) == 0 ? 0 : -GetThQuantity(tgbsInfo));
            SetRmbAmount(item, -Math.Round(rate * GetRmbAmount(item), 2, MidpointRounding.AwayFromZero));
            SetUsdAmount(item, -Math.Round(rate * GetUsdAmount(item), 2, MidpointRounding.AwayFromZero));
            SetZtsce(item, -Math.Round(rate * GetZtsce(item), 2, MidpointRounding.AwayFromZero));
            SetOtherAmount(item, -Math.Round(rate * GetOtherAmount(item), 2, MidpointRounding.AwayFromZero));
            SetTextField1(item, "");
            SetTextField2(item, "");
            SetTextField3(item, "");
            SetTextField4(item, "");
            SetTextField5(item, "");
            SetTextField6(item, "");
            SetTextField7(item, "");
            SetTextField8(item, "");

            // Entry 2 and empty entries are dropped, each kept entry gets a trailing comma, and a
            // fixed suffix is appended; "A,B,C,,D" becomes "A,B,D," plus the suffix.
            string[] cm_cd = GetPrimaryCodes(item).Split(',');
            if (cm_cd.Length > 0)
            {
                string strHwcksbKey = string.Empty;
                for (int i = 0; i < cm_cd.Length; i++)
                {
                    if (i == 2 || cm_cd[i] == "")
                    {
                        continue;
                    }
                    strHwcksbKey = strHwcksbKey + cm_cd[i] + ",";
                }
                strHwcksbKey = string.Concat(strHwcksbKey, CryptoHelpers.DecryptString(381014));
                SetPrimaryCodes(item, strHwcksbKey);
            }

            // Same rewrite as the primary codes, with its own suffix.
            string[] jybgbh = GetSecondaryCodes(item).Split(',');
            if (jybgbh.Length > 0)
            {
                string sbNo = string.Empty;
                for (int i = 0; i < jybgbh.Length; i++)
                {
                    if (i == 2 || jybgbh[i] == "")
                    {
                        continue;
                    }
                    sbNo = sbNo + jybgbh[i] + ",";
                }
                sbNo = string.Concat(sbNo, CryptoHelpers.DecryptString(381026));
                SetSecondaryCodes(item, sbNo);
            }

            // Properties with no matching hwcksb column are removed so that the insert names only
            // real columns; Insert's return value is added to the count.
            var dict = ToDictionary(item);
            List<string> keysToRemove = dict.Keys.Except(dataOperate.GetTableColNames("hwcksb")).ToList();
            foreach (string key in keysToRemove)
            {
                dict.Remove(key);
            }
            cjCount += dataOperate.Insert("hwcksb", dict);

            return cjCount;
        }

        /// <summary>
        /// 手动补录数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="cjCount"></param>
        /// <returns></returns>
        public int SelectCjHwck_ManualAdd(string sb_ym, int cjCount)
        {
            // The incoming cjCount is overwritten with the month's row count, not added to.
            string str = string.Format(CryptoHelpers.DecryptString(381038), sb_ym);
            var list = dataOperate.QueryData<hwcksb_info>(str);
            cjCount = list.Count();
            return cjCount;
        }

        /// <summary>
        /// 把任意对象转换成字典
        /// </summary>
        /// <param name="o">要转换的对象</param>
        /// <returns>存储类型和属性值得键值对</returns>
        public Dictionary<string, object> ToDictionary(object o)
        {
            //创建一个字典
            Dictionary<string, object> dict = new Dictionary<string, object>();
            //获取对象的类型信息
            Type type = o.GetType();
            //屌用type的GetProperties()方法获取对象的属性集合
            PropertyInfo[] propertyInfos = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            //遍历集合，提出有效属性，添加到之前定义的字典里
            foreach (PropertyInfo p in propertyInfos)
            {
                // Only public instance properties with a public getter are read; write-only
                // properties are skipped, and each value is taken at call time through the getter.
                MethodInfo mGet = p.GetGetMethod();
                if (mGet != null && mGet.IsPublic)
                {
                    dict.Add(p.Name, mGet.Invoke(o, new object[] { }));
                }
            }

            return dict;
        }

        public int SelectCmdyCount(string sb_ym, string tableName)
        {
            // Counts the cmdy rows for the month; tableName only goes to QueryData and does not
            // change the SQL.
            string sql = string.Format("SELECT * FROM cmdy WHERE year_month='{0}'", EscapeSqlValue(sb_ym));
            return dataOperate.QueryData(tableName, sql).Rows.Count;
        }

        public int SecectSbymData(string sb_ym, string tabName)
        {
            // Runs the same cmdy month query as SelectCmdyCount.
            string sql = string.Format("SELECT * FROM cmdy WHERE year_month='{0}'", EscapeSqlValue(sb_ym));
            return dataOperate.QueryData(tabName, sql).Rows.Count;
        }

        public void UpdateshBnshDataIsEmpty(string sb_ym)
        {
            // The month is placed twice between fixed fragments to form one update statement.
            var strHwck = string.Concat(CryptoHelpers.DecryptString(381214), sb_ym, CryptoHelpers.DecryptString(381316), sb_ym, CryptoHelpers.DecryptString(26024));
            dataOperate.Update(strHwck);
        }

        public void UpdateshBnshWMDataIsEmpty(string sb_ym)
        {
            // Same shape as UpdateshBnshDataIsEmpty, built from different fixed fragments.
            var strHwck = string.Concat(CryptoHelpers.DecryptString(381420), sb_ym, CryptoHelpers.DecryptString(381544), sb_ym, CryptoHelpers.DecryptString(26024));
            dataOperate.Update(strHwck);
        }

        public void UpdateSbymCkshBnshData(string sb_ym)
        {
            // Stamps shbnsh with the month on dwcklist rows of that month whose wmsb_sfwhj is '0'
            // and sfczjcfw_wmsb is '2'.
            var strHwck = string.Format(" UPDATE dwcklist SET shbnsh = '{0}' WHERE wmsb_sfwhj = '0' AND sfczjcfw_wmsb = '2' AND year_month='{0}'", EscapeSqlValue(sb_ym), sb_ym);
            dataOperate.Update(strHwck);

        }
        public IList<T> QueryCmdyListSC<T>(string sb_ym)
        {
            // Returns cmdy rows whose shz_sb_ym matches and whose product_type_code starts with
            // JJS17.
            var sql = string.Format("select * from cmdy where shz_sb_ym = '{0}' and product_type_code like 'JJS17%'", EscapeSqlValue(sb_ym));
          var _result = dataOperate.QueryData<T>(sql);
            return _result;
        }

        /// <summary>
        /// 更新抽检数据
        /// </summary>
        /// <param name="sb_ym">申报月</param>
        /// <param name="is_cksh">抽检送货的标志位</param>
        /// <returns>行数</returns>
        public int UpdateDataInHwck(string sb_ym, bool is_cksh)
        {
            // The batch always has a first and a last statement, with two more between them only
            // when is_cksh is true; the result is whatever Update reports for the whole batch.
            var sql = new StringBuilder();
            sql.Append(string.Format(CryptoHelpers.DecryptString(383236), sb_ym));
            if (is_cksh)
            {
                sql.Append(string.Format(CryptoHelpers.DecryptString(384522), sb_ym));

                sql.Append(string.Format(CryptoHelpers.DecryptString(385256), sb_ym));
            }
            sql.Append(string.Format(CryptoHelpers.DecryptString(385990), sb_ym));

            return dataOperate.Update(sql.ToString());
        }

        /// <summary>
        /// 修改产品抽检信息中检抽样编号
        /// </summary>
        /// <param name="bgd_no">检验报告编号</param>
        /// <param name="sb_ym">申报月</param>
        /// <returns>修改的行数</returns>
        public int UpdateCmdyData(string bgd_no, string sb_ym)
        {
            var sql = new StringBuilder();

            // Both statements fill cjbm from the first hwcksb SBNO whose JYBGBH and CM_CD match
            // the cmdy row, limited to the month, the given bgd_no and rows whose cjbm is null.
            // The first covers dataresource other than '1' and the second covers '1'. When no
            // hwcksb row matches, the subquery yields null and cjbm stays null.
            sql.Append(string.Format(@"update model_340500x_nj_v3.cmdy set cjbm =
 (select SBNO from model_340500x_nj_v3.hwcksb where hwcksb.JYBGBH = cmdy.bgd_no and cmdy.CM_CD = hwcksb.CM_CD limit 1)
 where year_month = '{0}' and 
      bgd_no = '{1}' and cjbm is null and case when dataresource <> '1' then (cjbm is null or cjbm = '') else 1 =
1 end;

update model_340500x_nj_v3.cmdy set cjbm =
 (select SBNO from model_340500x_nj_v3.hwcksb where hwcksb.JYBGBH = cmdy.bgd_no and cmdy.CM_CD = hwcksb.CM_CD limit 1)
 where year_month = '{0}' and 
      bgd_no = '{1}' and cjbm is null and case when dataresource = '1' then (cjbm is null or cjbm = '') else 1 =
1 end ", EscapeSqlValue(sb_ym), EscapeSqlValue(bgd_no)));

            return dataOperate.Update(sql.ToString());
        }

        /// <summary>
        /// 更新非抽检数据的部分
        /// </summary>
        /// <param name="sb_ym">申报月</param>
        /// <param name="is_cksh">抽检送货的标志位</param>
        /// <returns>受影响数据的行数</returns>
        public int UpdateDataNotInHwck(string sb_ym, bool is_cksh)
        {
            // Two statements always run, and two more are appended when is_cksh is true, all sent
            // as one batch.
            var sql = new StringBuilder();
            sql.Append(string.Format(CryptoHelpers.DecryptString(388386), sb_ym));
            sql.Append(string.Format(CryptoHelpers.DecryptString(389748), sb_ym));

            if (is_cksh)
            {
                sql.Append(string.Format(CryptoHelpers.DecryptString(391110), sb_ym));

                sql.Append(string.Format(CryptoHelpers.DecryptString(391828), sb_ym));
            }

            return dataOperate.Update(sql.ToString());
        }

        public int SelectNsbCount(string sb_ym)
        {
            // Counts nsb rows whose shz_no equals the month.
            var sql = string.Format("SELECT * FROM nsb WHERE shz_no='{0}'", sb_ym);
            return dataOperate.QueryData("nsb", sql).Rows.Count;
        }
    }
}
