/*
 * Builds and runs the SQL behind the declaration pre-check for the base tables, chiefly
 * hwcksb_info, bgd_info and cl_info. Most methods put their parameters into SQL text and pass it
 * to the shared dataOperate field: QueryData for row lists, GetResultSingleRow or the
 * GetTableCountWhere and GetCountInSql helpers for single values, and InsertData for updates and
 * deletes. Other methods only return SQL text, sometimes with placeholders left open, for a caller
 * to fill, batch or run. Month filters on sb_ym link the hwcksb_info rows to the bgd_info
 * declarations through bgd_no.
 */
using ETRIMP_BusinessLogic;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using ETRIMP_Common;
using DetailEntities;
using System.Web;
using ThoughtWorks.QRCode.Codec;
using Entities;
using DetailEntities.SC;

namespace DradaZo
{
    /// <summary>
    /// 申报质量预检逻辑
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        #region 基表

        #region 通用细表查询方法
        /// <summary>
        /// 通用细表查询方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tabName"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public IList<T> QueryDetailsTable<T>(string tabName, string where = "")
        {
            // The statement depends on the table. Any table name other than the three handled
            // below leaves it empty before the filter step.
            string strSql = "";
            if (tabName == DBTableNames.hwcksb_info)
            {
                // hwcksb_info and dlzm_info start with no WHERE clause, so the caller's filter is
                // added by the generic step further down.
                strSql = string.Format(@"SELECT * FROM {0}", tabName);
            }
            else if (tabName == DBTableNames.dlzm_info)
            {
                strSql = string.Format(@"SELECT * FROM {0}", tabName);
            }
            else if (tabName == DBTableNames.ycj_inv_info)
            {
               
                // For ycj_inv_info the filter follows "where 1=1" directly, so a nonempty where
                // must begin with a connector such as "AND".
                if (GlobalSystemParam.UserRight == CommonEnum.UserRights.Admin)
                {
                    strSql = @"select * from " + tabName + " a where 1=1 " + where + "";
                }
                else
                {
                    strSql = @"select * from " + tabName + " a where 1=1 " + where + "";
                }
                
            }
            //所有表均拼接入查询条件
            if (!string.IsNullOrEmpty(where) && tabName != DBTableNames.ycj_inv_info)
            {
                strSql = strSql + " WHERE " + where + "";
            }
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 校对数据库模式
        /// <summary>
        /// 校对数据库模式
        /// </summary>
        /// <returns></returns>
        public bool Schema_Viewsc(string dbPath = "")
        {
            // Passes this instance's dataOperate and the optional path to the shared Schema_View
            // check, and returns its result as it is.
            return Schema_View(dataOperate,dbPath);
        }
        
         /// <summary>
        /// 校对数据库(本地数据)
        /// </summary>
        /// <returns></returns>
        public bool SchemaLocal_Viewsc(string dbPath = "")
        {
            // Same delegation as above, but to the local-data check SchemaLocal_View.
            return SchemaLocal_View(dataOperate, dbPath);
        }
        #endregion 校对数据库模式

        #region 取得表中总行数
        /// <summary>
        /// 取得表中总行数
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public int GetTableCountWhere(string tabName, string where = "")
        {
            // A blank or whitespace filter becomes "1=1", so the overload counts every row of the
            // table and never gets an empty condition.
            if (where.IsNullOrWhiteSpace())
            {
                where = "1=1";
            }

            return GetTableCountWhere(dataOperate, tabName, where);
        }
        #endregion

        #region 用于赋值申报年月表
        /// <summary>
        /// 用于赋值申报年月表
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public string SetSbBefore(string sb_ym)
        {
            // Only builds the statement and does not run it. The month text goes through
            // EscapeSqlText before it is put inside quotes.
            string sqlstr = "insert into Temp_Sbym select '" + EscapeSqlText(sb_ym) + "'";
            return sqlstr;
        }
        #endregion

        #region 申报后调用
        /// <summary>
        /// 申报后调用
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public void SetSbAfter(string sb_ym)
        {
            // Runs at once through InsertData, which this code also uses for UPDATE and DELETE.
            // This statement matches hwcksb_info on declare_no, while the other month-based
            // updates here match on bgd_no.
            string sqlstr = "UPDATE  bgd_info SET declare_state='已经报送海关'  WHERE declare_no in (SELECT DISTINCT declare_no FROM hwcksb_info  WHERE sb_ym='" + EscapeSqlText(sb_ym) + "')";
            dataOperate.InsertData(sqlstr);
        }
        #endregion

        #region 为删除表中数据做准备
        /// <summary>
        /// 为删除表中数据做准备
        /// </summary>
        /// <param name="bgd"></param>
        /// <returns></returns>
        public string CLearBgdSBZT(string bgd)
        {
            // The caller's SQL text comes first, followed by a reset of the declaration state and
            // the declarant fields. @declare_no is left open for the caller to bind.
            string sqlstr = bgd + @" UPDATE  bgd_info SET declare_state = '报关单录入中',sbr_zh='',sbr_rid='' WHERE declare_no=@declare_no";
            return sqlstr;
        }

        /// <summary>
        /// 为删除表中数据做准备【单一字段】
        /// </summary>
        /// <param name="dlzm"></param>
        /// <returns></returns>
        public string CLearBgdSBZT_Dlzm(string dlzm)
        {
            // Builds the same text as CLearBgdSBZT, starting with the caller's text instead.
            string sqlstr = dlzm + @" UPDATE  bgd_info SET declare_state = '报关单录入中',sbr_zh='',sbr_rid='' WHERE declare_no=@declare_no";
            return sqlstr;
        }

        /// <summary>
        /// 查询报关单等
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public IList<T> QueryBgd<T>(string sb_ym)
        {
            // Selects declarations that have goods rows in the given month. Rows whose sbzt is
            // GWSB are left out.
            string strSql = @"select * from bgd_info where declare_no in (select bgd_no from hwcksb_info where sb_ym='" + EscapeSqlText(sb_ym) + "' and sbzt!='GWSB')";
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 申报后根据表查询数据
        /// <summary>
        /// 申报后根据表查询数据
        /// </summary>
        /// <param name="sbym"></param>
        /// <returns></returns>
        public int SelectMdtTablesSumRows(string sbym)
        {
            // Counts the month's goods rows, excluding two groups. The first is rows whose
            // declaration's CHARGE_BASIS maps, through mdt_code_cfg, to one of four Select_Name
            // values. The second is rows already linked through bmbg_declare_info to an Invt_No in
            // MD_PLD_Body.
            string sBsql = @"select count(*) from hwcksb_info where sb_ym=@sb_ym and bgd_no not in(
                           SELECT declare_no FROM bgd_info WHERE CHARGE_BASIS in (SELECT Select_Type FROM mdt_code_cfg WHERE Select_Name='客邮清单' or Select_Name='境内销售' or Select_Name='境内监管仓出库' or Select_Name='机上免税')
                        ) and hwcksb_ID not in(
           SELECT hwcksb_ID FROM bmbg_declare_info WHERE declare_no in (SELECT Invt_No FROM MD_PLD_Body))";

            // @sb_ym is replaced textually with the quoted, escaped month instead of being bound.
            // A null result gives 0 below.
            object o = dataOperate.GetResultSingleRow(sBsql.Replace("@sb_ym", "'" + EscapeSqlText(sbym) + "'"));
            if (o != null)
            {
                return Convert.ToInt32(o.ToString());
            }
            return 0;
        }
        #endregion

        #region 申报后根据表查询数据
        /// <summary>
        /// 申报后根据表查询数据
        /// </summary>
        /// <param name="sbym"></param>
        /// <returns></returns>
        public int SelectLSlTablesSumRows(string sbym)
        {
            // Same count as SelectMdtTablesSumRows, except that only two Select_Name values are
            // excluded. Goods under the other two names stay in this count.
            string sBsql = @"SELECT count(*) FROM hwcksb_info WHERE sb_ym=@sb_ym and bgd_no not in (
                           SELECT declare_no FROM bgd_info WHERE CHARGE_BASIS in (SELECT Select_Type FROM mdt_code_cfg WHERE Select_Name='客邮清单' or Select_Name='境内监管仓出库' ) 
                   ) and hwcksb_ID not in (
                   SELECT hwcksb_ID FROM [bmbg_declare_info] WHERE declare_no in (SELECT Invt_No FROM MD_PLD_Body))";

            // A null result returns 0. Any other value is converted through its string form, so
            // text that is not a whole number makes Convert.ToInt32 throw.
            object o = dataOperate.GetResultSingleRow(sBsql.Replace("@sb_ym", "'" + EscapeSqlText(sbym) + "'"));
            if (o != null)
            {
                return Convert.ToInt32(o.ToString());
            }
            return 0;
        }
        #endregion

        #region 预检表取得总行数
        /// <summary>
        /// 预检表取得总行数
        /// </summary>
        /// <param name="sbym"></param>
        /// <returns></returns>
        public int SelectHwckRows(string sbym)
        {
            // Counts all hwcksb_info rows for the month, whatever their sbzt.
            return GetTableCountWhere(dataOperate, DBTableNames.hwcksb_info, "sb_ym='" + EscapeSqlText(sbym) + "'");
        }
        #endregion

        #region 取得货物砍数据
        /// <summary>
        /// 取得货物砍数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IList<T> QueryHwcksbPreInspection<T>()
        {
            // Returns every goods row with no filter.
            string strSql = string.Format(@"select * from hwcksb_info where 1=1");
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 取得报文单列表数据
        /// <summary>
        /// 取得报文单列表数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sbym"></param>
        /// <returns></returns>
        public IList<T> QueryDeclareData<T>(string sbym)
        {
            // Builds the same selection as QueryBgd, through string.Format instead of
            // concatenation.
            string strSql = string.Format(@"select * from bgd_info where declare_no in
(select bgd_no from hwcksb_info where sb_ym='{0}' and sbzt!='GWSB')", EscapeSqlText(sbym));
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 更新单证状态和申报状态
        /// <summary>
        /// 更新单证状态和申报状态
        /// </summary>
        /// <param name="sbym"></param>
        public void UpdateXxbqByBgdno(string sbym)
        {
            // Marks every declaration that has goods rows in the month as sent to customs.
            // DISTINCT only shortens the subquery list and does not change which rows are updated.
            string sql = "UPDATE  bgd_info SET  declare_state='已经报送海关' WHERE declare_no in (SELECT DISTINCT bgd_no FROM hwcksb_info WHERE sb_ym=@sb_ym)";
            dataOperate.InsertData(sql.Replace("@sb_ym", "'" + EscapeSqlText(sbym) + "'"));
        }

        /// <summary>
        /// 更新单证状态和申报状态
        /// </summary>
        /// <param name="sbym"></param>
        public void UpdateXxbqByBgdnoSbym(string sbym)
        {
            // Builds and runs the same statement as UpdateXxbqByBgdno.
            string sql = "UPDATE  bgd_info SET  declare_state='已经报送海关' WHERE declare_no in (SELECT distinct bgd_no FROM hwcksb_info  WHERE sb_ym=@sb_ym)";
            dataOperate.InsertData(sql.Replace("@sb_ym", "'" + EscapeSqlText(sbym) + "'"));
        }

        /// <summary>
        /// 更新单证状态和申报状态
        /// </summary>
        /// <param name="sbym"></param>
        public void UpdateXxbqBgdno(string sbym)
        {
            // The argument is put inside "in (...)" as given, with no quoting or escaping. The
            // caller must pass a ready list such as "'a','b'" to cover several months.
            string sql = "UPDATE  bgd_info SET declare_state='已经报送海关' WHERE declare_no in (SELECT distinct bgd_no FROM hwcksb_info WHERE sb_ym in (@sb_ym))";
            dataOperate.InsertData(sql.Replace("@sb_ym", sbym));
        }

        public void DeleteHwcksbData(string sbym)
        {
            // Removes all goods rows for the month. T-SQL accepts DELETE without FROM.
            string sqlstr = " DELETE hwcksb_info WHERE sb_ym='" + EscapeSqlText(sbym) + "' ";
            dataOperate.InsertData(sqlstr);
        }
        #endregion

        #region 免征免税退汇单未申报状态
        /// <summary>
        /// 免征免税退汇单未申报状态
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>

        public IList<T> NoTaxRefundIsNotDeclaredState<T>()
        {
            // Lists export declarations that are still being entered and whose CHARGE_BASIS is one
            // of the four listed codes.
            string strSql = @"SELECT * FROM bgd_info WHERE CHARGE_BASIS IN ('0503','0502','0507','0504') AND 
declare_state='报关单录入中' AND declare_type='出口'";
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 获取发票号为空数量
        /// <summary>
        /// 获取发票号为空数量
        /// </summary>
        /// <returns></returns>
        public int GetBgdInvNoEmptyCount()
        {
            // Empty strings and NULLs are both counted, because comparing NULL with '' is never
            // true in SQL.
            string sql = @"SELECT COUNT(*) FROM bgd_info WHERE inv_no='' OR  inv_no is null";
            return GetCountInSql(dataOperate, sql);
        }
        #endregion

        #region 查询报关单中表体未关联的数量
        /// <summary>
        /// 查询报关单中表体未关联的数量
        /// </summary>
        /// <returns></returns>
        public int SelectBbgDbfcodeNull()
        {
            // Counts cl_info rows whose dbf_code is missing, either NULL or empty.
            return GetTableCountWhere(dataOperate, DBTableNames.cl_info, @"dbf_code is null or dbf_code=''");
        }
        #endregion

        #region 取得报关单数量（真实数量）
        /// <summary>
        /// 取得报关单数量（真实数量）
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int SelectHwckQqxxbqCount(string sb_ym)
        {
            // The parentheses make the month filter apply to both sbzt codes. Without them it
            // would apply only to the second code.
            return GetTableCountWhere(dataOperate, "hwcksb_info", "(sbzt = 'QQXXBQGN' OR sbzt= 'QQXXBQBSYH') AND sb_ym = '" + EscapeSqlText(sb_ym) + "'");
        }
        #endregion

        #region 查询表申报状态
        /// <summary>
        /// 查询表申报状态
        /// </summary>
        /// <returns></returns>
        public int SelectBbgSbzt()
        {
            // AND binds tighter than OR, so the GWQX condition applies only to the last code. The
            // result is a count of rows whose sbzt is any of the three QQXXBQ codes.
            return GetTableCountWhere(dataOperate, DBTableNames.cl_info, @" sbzt='QQXXBQGN' OR sbzt='QQXXBQTXL' OR sbzt='QQXXBQBSYH' AND sbzt !='GWQX'");
        }
        #endregion

        #region 查询表申报状态是否存在FHGN的期望限制
        /// <summary>
        /// 查询表申报状态是否存在FHGN的期望限制
        /// </summary>
        /// <returns></returns>
        public int SelectBbgFlag()
        {
            // Counts cl_info rows whose dbf_flag is FHGN.
            return GetTableCountWhere(dataOperate, DBTableNames.cl_info, @"dbf_flag='FHGN'");
        }
        #endregion

        #region 查询报关单列表的数据
        /// <summary>
        /// 查询报关单列表的数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bgd"></param>
        /// <param name="isBgdDefaultOrderBy">是否是默认排序</param>
        /// <returns></returns>
        public IList<T> SelectCkbgdList<T>(string bgd, bool isBgdDefaultOrderBy)
        {
            // Matches one declaration number exactly, after escaping.
            string strSql = string.Format(@"select * from bgd_info where declare_no = '{0}' ", EscapeSqlText(bgd));
            // When the flag is set, results are sorted by sgd_no, voyage_code, stockroom_ID and
            // bill_no. Otherwise the database's own order is kept.
            if (isBgdDefaultOrderBy)
            {
                strSql = strSql + " order by sgd_no,voyage_code,stockroom_ID,bill_no";
            }
            return dataOperate.QueryData<T>(strSql);
        }

        public IList<T> SelectCkbgdListAll<T>(string bgd)
        {
            // bgd is put after "in" as given, so it must be a full parenthesised list such as
            // "('a','b')".
            string strSql = string.Format(@"select * from bgd_info where declare_no in {0} ", bgd);
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 表中直接数据
        /// <summary>
        /// 表中直接数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tab"></param>
        /// <param name="sWhere"></param>
        /// <returns></returns>
        public IList<T> SelectTableList<T>(string tab, string sWhere = "")
        {
            // Both the table name and the condition are added as given. An empty condition returns
            // the whole table.
            string strSql = @"select * from " + tab;
            if (!string.IsNullOrEmpty(sWhere))
            {
                strSql = strSql + " where " + sWhere;
            }
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 通过表的通关口岸、申报地海关、进境地海关、出境地海关、进出口岸和起运国组合关键字查找该所有组合的监管编码/海关监管条件/检验检验类别、完税价格、申报单价、海关计量单位、法定计量单位组合在申报日期内，中间可能存在的变更
        /// <summary>
        /// 通过表的通关口岸、申报地海关、进境地海关、出境地海关、进出口岸和起运国组合关键字查找该所有组合的监管编码/海关监管条件/检验检验类别、完税价格、申报单价、海关计量单位、法定计量单位组合在申报日期内，中间可能存在的变更
        /// 如果校验不过需要，可以扩充高频常用贸易方式的范围！
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ljdateMAX">最大日期</param>
        /// <param name="ljdateMin">最小日期</param>
        /// <returns></returns>
        public IList<T> GetTableCmcodeInfo<T>(string ljdateMAX, string ljdateMin)
        {
            // Keeps codes whose validity period overlaps the range: a row valid from t317_dat to
            // t318_dat is kept when it starts no later than the maximum and ends no earlier than
            // the minimum. Dates are compared as the text passed in. Trim_Type 0604 is left out.
            string strSql = @"SELECT  * FROM cmcode_info WHERE t317_dat <= '"
                          + EscapeSqlText(ljdateMAX) + "' AND t318_dat >= '" + EscapeSqlText(ljdateMin) + "' AND Trim_Type!='0604'";
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 判断输入的申报条件中，存不存在1604变更（根据商品编码，申报地海关，每次申报前检测）
        /// <summary>
        /// 判断输入的申报条件中，存不存在1604变更（根据商品编码，申报地海关，每次申报前检测）
        /// </summary>
        /// <returns></returns>
        public bool SelectSbCmcode()
        {
            bool res = false;
            // Reads sfz_y from the first row the query returns. No row, or a null result, leaves
            // the answer false.
            object sfz_y = dataOperate.GetResultSingleRow(@" SELECT sfz_y FROM bgbm_info ");
            if (sfz_y != null)
            {
                // bool.TryParse accepts only "True" or "False" in any case, trimmed. Anything
                // else, such as "1", sets res to false.
                bool.TryParse(sfz_y.ToString(), out res);
            }
            return res;
        }
        #endregion 

        #region  接口调用-生成报关单逻辑-每个申报点H2K传输
        /// <summary>
        /// 接口调用-生成报关单逻辑-每个申报点H2K传输
        /// </summary>
        /// <param name="bgd"></param>
        /// <param name="ckbgd_ID"></param>
        /// <param name="sbym"></param>
        /// <param name="sqlList"></param>
        /// <param name="hwck">货物存的数据</param>
        /// <returns></returns>
        public bool GetBGD(string bgd, string ckbgd_ID, string sbym, StringBuilder sqlList, List<DetailEntities.SC.hwcksb_info> hwck)//每次生成一票报关单
        {
            bool b = false;
            // Returns true when at least one goods row in the list has declare_no equal to bgd.
            // The other parameters are not read.
            int i = hwck.Count(p => p.declare_no == bgd);
            if (i > 0)
            {
                b = true;
                List<DetailEntities.SC.hwcksb_info> d_hwck_list = hwck.Where(p => p.declare_no == bgd).ToList();//取得某单证的货物列表
                if (d_hwck_list.Count > 0)
                {
                    d_hwck_list.ForEach(delegate (DetailEntities.SC.hwcksb_info d_hwck)
                    {
                    });
                }
            }
            return b;
        }
        /// <summary>
        /// 更新报关单发票号
        /// </summary>
        /// <returns></returns>
        public string UpdateBgdnoSbzt()
        {
            // @bgd_no is left open for the caller to bind.
            return "UPDATE  bgd_info SET  declare_state='已经报送海关' where  declare_no =@bgd_no";
        }
        public string UpdateBgdnoSbzt(string bgdNo)
        {
            // The declaration number fills {0} through the FormatString extension.
            return "UPDATE  bgd_info SET  declare_state='已经报送海关' where  declare_no ='{0}'".FormatString(bgdNo);
        }

        /// <summary>
        /// 海关上传成功
        /// </summary>
        /// <returns></returns>
        public string UpdateBgdFlagY()
        {
            // Template with {0} for the declaration number and {1} for the declarant account, left
            // for the caller to fill. sbr_rid is looked up in user_info by that same account.
            return "UPDATE  bgd_info SET  declare_flag='Y',declare_state = '海关接受申报',sbr_zh='{1}',sbr_rid =(select dec_emp from user_info Where ymw_usr='{1}') Where declare_no='{0}'" ;
        }
        public string UpdateBgdFlagY(string bgdNo, string sbrZh)
        {
            // Fills the same template directly. {1} appears twice, so the account is written to
            // sbr_zh and also used for the user_info lookup.
            return "UPDATE  bgd_info SET  declare_flag='Y',declare_state = '海关接受申报',sbr_zh='{1}',sbr_rid =(select dec_emp from user_info Where ymw_usr='{1}') Where declare_no='{0}'".FormatString(bgdNo, sbrZh);
        }
        /// <summary>
        /// 生成报关单号
        /// </summary>
        /// <param name="sb_no"></param>
        /// <returns></returns>
        public string Calculation_sbno(string sb_no)// 生成报关单号
        {
            // The input's length sets the output width. Null input throws here and empty input
            // throws at sb_no[0]. The one value checked on the next line returns an empty string.
            int i_n = sb_no.Length;//申报点起始报关单号长度
            if (sb_no == "1Z0000001") return "";

            // Plain numbers are incremented and zero-padded back to the same width. For example,
            // "0099" gives 100 and then "0100". "9999" gives 10000, which is too wide, so "1000"
            // is returned. Values beyond the Int32 range make Convert.ToInt32 throw.
            if (char.IsDigit(sb_no[0]))//纯数字单号
            {
                int ymw_no = Convert.ToInt32(sb_no) + 1; //获取下一单号
                if (ymw_no.ToString().Length <= i_n)
                    return ymw_no.ToString().PadLeft(i_n, '0');
                else
                    return "1".PadRight(i_n, '0');
            }

            // A leading letter is treated as a prefix. A one-character letter moves to the next
            // character, for example 'A' gives "B", while 'Z' gives "000001".
            char c_k = sb_no[0];//按首位计算
            if (i_n == 1)
            {
                if (c_k == 'Z')
                    return "000001";
                c_k++;
                return c_k.ToString();
            }

            // The rest of the number is worked out recursively. For example, "A009" gives "010"
            // for the rest, which fits, so the result is "A010". "A999" gives "100" for the rest,
            // so the result is "A100".
            string s_maxsbno = sb_no.Substring(1);//去掉 申报点前缀
            string s_n = Calculation_sbno(s_maxsbno);
            if (s_n.Length <= s_maxsbno.Length)
                return c_k + s_n.PadLeft(i_n - 1, '0');

            // Reached when the recursive result is longer than the rest. For example, "AZ" gives
            // "000001" for the rest, so the prefix moves to 'B' and its first character is
            // dropped, giving "B00001". With a 'Z' prefix, "000001" is returned padded with zeros
            // to at least one more than the input length.
            if (c_k == 'Z')
                return "000001".PadRight(i_n + 1, '0');
            c_k++;
            return c_k + s_n.Substring(1);
        }
        #endregion

        #region 取得申报成功后的H2K数据
        /// <summary>
        /// 取得申报成功后的H2K数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet SelectHwcksbList(string sb_ym)
        {
            // Returns the month's goods rows as a DataSet, not as typed entities.
            string sql = string.Format(@"select * from hwcksb_info where sb_ym='{0}'", EscapeSqlText(sb_ym));
            return dataOperate.QueryData(sql);
        }
        /// <summary>
        /// 取得申报成功后的H2K数据总数量
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int SelectHwcksbListCount(string sb_ym)
        {
            // Uses the same month filter as SelectHwcksbList, so the count matches the rows it
            // returns.
            return GetTableCountWhere(dataOperate, DBTableNames.hwcksb_info, string.Format(@"sb_ym='{0}'", EscapeSqlText(sb_ym)));
        }
        #endregion

        #region 查询所有申报年月
        /// <summary>
        /// 查询所有申报年月
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IList<T> QueryMaxSbym<T>()
        {
            // Lists every distinct month, newest first by text order. The first row is the largest
            // sb_ym.
            string strSql = @"select distinct sb_ym from hwcksb_info order by sb_ym desc ";
            return dataOperate.QueryData<T>(strSql);
        }
        #endregion

        #region 取得表用于获得最大的报关单号
        /// <summary>
        /// 取得表用于获得最大的报关单号
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public string Get_maxsbno(string tablename, string where)
        {
            // tablename is used as the column expression selected from bgd_info. where follows
            // "1=1" after a space, so it must begin with a connector or clause such as "AND" or
            // "ORDER BY".
            string strSql = @"select " + tablename + " from bgd_info where 1=1";
            if (!string.IsNullOrEmpty(where))
            {
                strSql = strSql + " " + where;
            }
            // Only the first value returned is used. Null and blank values both become an empty
            // string.
            object o = dataOperate.GetResultSingleRow(strSql);
            if (o == null)
            {
                return "";
            }

            if (o.ToString().IsNullOrWhiteSpace())
            {
                return "";
            }
            else
            {
                return o.ToString();
            }
            
        }
        #endregion

        #region 查询报关单列表中的报关单号
        /// <summary>
        /// 查询报关单列表中的报关单号
        /// </summary>
        /// <param name="_bgdNoCondition"></param>
        /// <returns></returns>
        public List<string> QueryHwckBgd(string _bgdNoCondition)
        {
            List<string> list_tem = new List<string>();
            try
            {
                // _bgdNoCondition goes inside "not in(...)" as given. brandbgd_no IN('') limits
                // the result to rows whose brandbgd_no is an empty string.
                using (DataSet d = dataOperate.QueryData(string.Format(@"SELECT DISTINCT bgd_no FROM hwcksb_info WHERE bgd_no not in({0}) AND brandbgd_no IN('')", _bgdNoCondition)))
                {
                    if (d != null && d.Tables.Count > 0 && d.Tables[0].Rows.Count > 0)
                    {
                        // Field<string> turns DBNull into null, so the list can hold null entries.
                        list_tem = d.Tables[0].AsEnumerable().Select(p => p.Field<string>("bgd_no")).ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any error while querying is swallowed, and the list built so far is returned. On
            // failure that is an empty list.
            return list_tem;
        }
        #endregion

        #region 更新发票号部分
        public string UpdateHwckInvNO(string inv_no, string hwcksb_ID)
        {
            // T-SQL UPDATE…FROM with a join: for the given goods row, copies the invoice date and
            // number from its declaration, but only when that declaration's inv_no equals the
            // given number.
            return string.Format(@"UPDATE s SET s.kprq=b.inv_dat,s.kph_no=b.inv_no FROM hwcksb_info s JOIN bgd_info b
                                                    ON s.bgd_no=b.declare_no WHERE b.inv_no='{0}' and s.hwcksb_ID = '{1}'", EscapeSqlText(inv_no), EscapeSqlText(hwcksb_ID));
        }
        public string UpdateHwckInvNOKpdate(string kprq, string hwcksb_ID)
        {
            // Sets the invoice date to the given value and still copies the invoice number from
            // the joined declaration. A goods row with no matching declaration is not updated.
            return string.Format(@"UPDATE s SET s.kprq='{0}',s.kph_no=b.inv_no FROM hwcksb_info s JOIN bgd_info b
                                                    ON s.bgd_no=b.declare_no WHERE s.hwcksb_ID = '{1}'", EscapeSqlText(kprq), EscapeSqlText(hwcksb_ID));
        }
        public string UpdateBgdInvNO(string inv_no, string ckbgd_ID)
        {
            // ckbgd_ID is compared with declare_no.
            return string.Format("UPDATE  bgd_info SET  inv_no ='{0}'  WHERE  declare_no= '{1}'", EscapeSqlText(inv_no), EscapeSqlText(ckbgd_ID));
        }
        public string UpdateDlzmNoInvNO(string inv_no, string dlzm_no)
        {
            // LIKE '%…%' matches on substrings, so every goods row whose dlzm_no contains the text
            // is updated. For example, "12" also matches "A123".
            return string.Format("UPDATE  hwcksb_info SET  inv_no ='{0}'  WHERE  dlzm_no like '%{1}%'", EscapeSqlText(inv_no), EscapeSqlText(dlzm_no));
        }
        /// <summary>
        /// 更新货物表发票
        /// </summary>
        /// <param name="inv_no"></param>
        /// <param name="bgd_no"></param>
        /// <returns></returns>
        public string UpdateHwcksbInvNO_BgdNo(string inv_no, string bgd_no, string sb_ym)
        {
            // {0} appears twice, so the same invoice number is written to both inv_no and kph_no,
            // limited to one declaration within one month.
            return string.Format(@"UPDATE hwcksb_info SET inv_no ='{0}', kph_no='{0}'  WHERE bgd_no= '{1}'  AND sb_ym='{2}' ", EscapeSqlText(inv_no), EscapeSqlText(bgd_no), EscapeSqlText(sb_ym));
        }
        /// <summary>
        /// 更新货物表发票
        /// </summary>
        /// <param name="inv_no"></param>
        /// <param name="ycj_no"></param>
        /// <returns></returns>
        public string UpdateHwcksbInvNO_DlzmNo(string inv_no, string ycj_no, string sb_ym)
        {
            // Uses the same substring match on dlzm_no as UpdateDlzmNoInvNO, limited to the month.
            // ycj_no supplies the text to match.
            return string.Format(@"UPDATE hwcksb_info SET inv_no ='{0}', kph_no='{0}'  WHERE dlzm_no like '%{1}%' AND  sb_ym='{2}' ", EscapeSqlText(inv_no), EscapeSqlText(ycj_no), EscapeSqlText(sb_ym));
        }
        #endregion

        #region 获取发票数量
        /// <summary>
        /// 获取发票数量
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int SelectHwckXxbqCount(string sb_ym)
        {
            // Rows whose sbzt is NULL also fail the != test and are not counted. Only rows whose
            // inv_no appears in bgd_info are counted.
            string where = string.Format(@"sb_ym = '{0}' AND sbzt != 'QQXXBQGN' and inv_no in(select distinct inv_no from bgd_info)", EscapeSqlText(sb_ym));
            return GetTableCountWhere(dataOperate, DBTableNames.hwcksb_info, where);
        }
        #endregion

        #region 转义SQL文本
        #endregion

        #endregion

    }

}
