/*
 * Builds SQL text that resets review and button flags, moves declaration periods and records
 * approval history. Each statement is made from fixed fragments returned by LookupText, with table
 * names and period values placed between them. Upd_sh_flag_dz, Upd_sh_flag_zgrd, Upd_sh_flag and
 * Upd_lj_tshz_fbfk only return the joined text and leave running it to the caller. The other
 * methods send their statement straight to dataOperate.ExecuteSql. Arguments are inserted exactly
 * as given, so callers must pass table names and periods already in the form the fragments expect.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        #region 审核状态更改为未审核
        /// <summary>
        /// 所有表被退回时更改单位审核标志
        /// </summary>
        /// <param name="tabName">所要更新的表名</param>
        /// <param name="sb_ym">申报期</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Upd_sh_flag_dz(string tabName, string sb_ym)
        {
            string sqlStr = string.Empty;

            // The five slots alternate fixed fragment and argument (fragment, tabName, fragment,
            // sb_ym, fragment), and the order of the array is the order of the final text.
            string[] t = new string[5];

            t[0] = LookupText(4844);
            t[1] = tabName;
            t[2] = LookupText(43258);
            t[3] = sb_ym;
            t[4] = LookupText(10730);

            sqlStr = string.Concat(t);

            return sqlStr;
        }
        #endregion

        #region 主页面按钮状态更新
        /// <summary>
        /// 单位确认时所有表更改财务主页中主页面按钮状态
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="sb_ym">申报期 年-月</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Upd_sh_flag_zgrd(string tabName,string fkName,string sb_ym)
        { 
            string sqlStr = string.Empty;

            // Same five-slot pattern as Upd_sh_flag_dz, with different fragments and fkName in the
            // fourth slot.
            string[] t = new string[5];

            t[0] = LookupText(4844);
            t[1] = tabName;
            t[2] = LookupText(43448);
            t[3] = fkName;
            t[4] = LookupText(43690);

            sqlStr = string.Concat(t);

            return sqlStr;
        }

        /// <summary>
        /// 已审核时所有表更改财务主页中主页面按钮状态
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="sb_ym">申报期 年-月</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Upd_sh_flag(string tabName, string sb_ym)
        {
            string sqlStr = string.Empty;

            // A table listed in the LookupText(43700) text gets an empty string instead of a
            // statement. Wrapping tabName in the separator on both sides means only a whole
            // delimited entry matches, so a name that is just part of a longer listed name does
            // not count.
            string separator = LookupText(4018);
            if (LookupText(43700).Contains(separator + tabName + separator))
            {
                return "";
            }

            string[] t = new string[5];

            t[0] = LookupText(4844);
            t[1] = tabName;
            t[2] = LookupText(43916);
            t[3] = sb_ym;
            t[4] = LookupText(10730);

            sqlStr = string.Concat(t);

            // For the one table equal to LookupText(25936), which is the same text CreateSwitchKey
            // maps to case 15, the statement built above is thrown away and rebuilt with
            // LookupText(44106) as the middle fragment.
            if (tabName == LookupText(25936))
            {
                string[] t2 = new string[5];

                t2[0] = LookupText(4844);
                t2[1] = tabName;
                t2[2] = LookupText(44106);
                t2[3] = sb_ym;
                t2[4] = LookupText(10730);

                sqlStr = string.Concat(t2);
            }

            return sqlStr;
        }


        #endregion

        #region 上月申报时修改申报期月
        /// <summary>
        /// 申报期为上月 修改申报期月
        /// </summary>
        /// <param name="sb_ym">单位申报期间 年-月</param>
        /// <param name="sbtab">表名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_sbMdts_ym(string sb_ym, string sbtab)
        {
            string tSql = string.Empty;

            string[] str = new string[6];

            // tSql is still empty here, so str[0] adds nothing and the statement begins with
            // LookupText(44272).
            str[0] = tSql;
            str[1] = LookupText(44272);
            str[2] = sbtab;
            str[3] = LookupText(44292);
            str[4] = sb_ym;
            str[5] = LookupText(44462);

            tSql = String.Concat(str);

            dataOperate.ExecuteSql(tSql);
        }
        #endregion


        #region 根据【申报期间】修改【灾民互助金填报】表中的【灾民互助金核定月数】字段值
        /// <summary>
        /// 根据【申报期间】修改【灾民互助金填报】表中的【灾民互助金核定月数】字段值
        /// </summary>
        /// <param name="sb_ym">单位申报期间 year_month</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_mdts_ym_hw(string sb_ym)
        {
            string tSql = string.Empty;

            // The whole statement comes from two lookup fragments joined in this order.
            tSql = LookupText(44472);
            tSql += LookupText(44950);

            dataOperate.ExecuteSql(tSql);
        }
        #endregion


        #region 更新党员报批反馈表 是否受处分字段
        /// <summary>
        /// 更新党员报批反馈表 是否受处分字段
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_scdj_by_hxfk()
        {
            StringBuilder strBuffer = new StringBuilder();
            // Both lookup fragments are appended in order to one buffer and run as a single
            // statement text.
            AppendText(strBuffer, LookupText(45404));
            AppendText(strBuffer, LookupText(45590));

            dataOperate.ExecuteSql(strBuffer.ToString());
        }
        #endregion



        #region 更新历史审批记录表
        /// <summary>
        /// 更新历史报送数据时 更新申报历史审批记录表
        /// </summary>
        /// <param name="tabName">报送修改表名</param>
        /// <param name="sb_ym">申报期间</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_hzInfo_Old(string tabName, string sb_ym = "")
        {
            string tSql = string.Empty;
            string ymCondition = string.Empty;

            // Only an exact empty string leaves out the period condition. A null sb_ym is not
            // equal to "", so it takes this branch and concatenates as nothing, leaving
            // LookupText(24346) and LookupText(2194) next to each other.
            if (sb_ym != "")
            {
                ymCondition = LookupText(24346) + sb_ym + LookupText(2194);
            }

            string[] str = new string[5];

            str[0] = LookupText(4844);
            str[1] = tabName;
            str[2] = LookupText(46574);
            // ymCondition sits between the fixed middle and closing fragments, so when it is empty
            // the text runs straight from LookupText(46574) to LookupText(46996).
            str[3] = ymCondition;
            str[4] = LookupText(46996);

            tSql = String.Concat(str);

            dataOperate.ExecuteSql(tSql);
        }
        #endregion

        #region 链接填报上报反馈表
        /// <summary>
        /// 链接填报上报反馈表
        /// </summary>
        /// <param name="sb_ym">申报期间年-月</param>
        /// <param name="ss_year">申报期间年</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Upd_lj_tshz_fbfk(string sb_ym, string ss_year,string keyValue,string keyName = "tshzfb_fk_ID",string tabName = "t_tshz_fbfk")
        {
            // Each year slot takes the first four characters of sb_ym through Convert.ToInt32, so
            // "2016-12" gives "2016". A period shorter than four characters throws
            // ArgumentOutOfRangeException, and a non-numeric prefix throws FormatException.
            string tSql = string.Empty;

            // The array holds two parallel sections that repeat the same fragments around tabName,
            // ss_year, sb_ym and the year. The first section ends at LookupText(5174) and the
            // second at LookupText(5390), and they are followed by the keyName/keyValue filter and
            // the closing LookupText(2194).
            String[] sbHZInfoArr = new String[]{
                LookupText(4844), tabName,
                LookupText(4862), tabName,
                LookupText(47006), ss_year,
                LookupText(47042), tabName,
                LookupText(5110), sb_ym,
                LookupText(5142),
                Convert.ToInt32(sb_ym.Substring(0, 4)).ToString(),//年
                LookupText(5174), tabName,
                LookupText(47006), ss_year,
                LookupText(47042), tabName,
                LookupText(5110), sb_ym,
                LookupText(5142),
                Convert.ToInt32(sb_ym.Substring(0, 4)).ToString(),//年
                LookupText(5390), keyName,
                LookupText(5462), keyValue,
                LookupText(2194)
            };

            tSql = String.Concat(sbHZInfoArr);

            return tSql;
        }
        #endregion

        /// <summary>
        /// Builds three statements of the same shape, each starting with LookupText(4844) and sbtab
        /// and ending with LookupText(47620). They use sbtab five times, sqtab twice and sb_ym
        /// twice, differ only in three fragments each, and are joined in a fixed order and run as
        /// one text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Upd_dz_no(string sb_ym, string sbtab, string sqtab)
        {
            string tSql = string.Empty;

            String[] firstArr = new String[]{
                LookupText(4844), sbtab,
                LookupText(47120), sqtab,
                LookupText(47292), sbtab,
                LookupText(47324), sbtab,
                LookupText(47364), sb_ym,
                LookupText(47434), sbtab,
                LookupText(47456), sbtab,
                LookupText(47478), sqtab,
                LookupText(47558), sb_ym,
                LookupText(47620)
            };

            tSql = String.Concat(firstArr);

            // The first statement is carried in as the leading element, so the second is appended
            // after it instead of replacing it.
            String[] secondArr = new String[]{
                tSql,
                LookupText(4844), sbtab,
                LookupText(47632), sqtab,
                LookupText(47292), sbtab,
                LookupText(47324), sbtab,
                LookupText(47804), sb_ym,
                LookupText(47434), sbtab,
                LookupText(47456), sbtab,
                LookupText(47478), sqtab,
                LookupText(47874), sb_ym,
                LookupText(47620)
            };

            tSql = String.Concat(secondArr);

            // Same carry-forward for the third statement, so the text sent to ExecuteSql holds all
            // three in order.
            String[] thirdArr = new String[]{
                tSql,
                LookupText(4844), sbtab,
                LookupText(47936), sqtab,
                LookupText(47292), sbtab,
                LookupText(47324), sbtab,
                LookupText(48112), sb_ym,
                LookupText(47434), sbtab,
                LookupText(47456), sbtab,
                LookupText(47478), sqtab,
                LookupText(48184), sb_ym,
                LookupText(47620)
            };

            tSql = String.Concat(thirdArr);

            dataOperate.ExecuteSql(tSql);
        }
    }
}
