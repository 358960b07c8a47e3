/*
 * Builds a declaration package from temporary rows. Declare_ZGRD stores its arguments in instance
 * state, numbers the rows of each table, produces the package through SC_TssbInfoNewWM, and then
 * deletes the temporary rows. SQL text comes from templates cached in
 * SystemCodeCachingLogic.CpinfoInfoTableItem: each is looked up by name, has trailing whitespace
 * trimmed, and is filled by string.Format, with text values passed through QuoteSqlText. The state
 * must be set first because later steps read it: Calculation_sbno_ZGRD reads Sq_Date, and the code
 * updates read SbType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using CaldaNia;
namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        #region 基本的CRUD操作

        #region 修改申报表/基础表标识
        /// <summary>
        /// 修改申报表/基础表标识
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="colName">标识列名</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns></returns>
        public string XxsbDeclareUpd_Sbflag(string tabName, string sb_ym, string colName = "flag", string sb_pc = "")
        {
            // Placeholders {0} to {6} get the cached SSBM, the table name, the cached JGBM, the
            // column name, "0", the month and the cached SHXYDM. Slot 7 stays null unless sb_pc is
            // given; then a condition on sb_pc is appended and its quotes are doubled, so "A'B"
            // becomes "A''B".
            string strUpdateSbflag;
            string[] paraValuestr = new string[8];
            paraValuestr[0] = ETRIMP_CacheLogic.SystemCodeCachingLogic.SSBM;
            paraValuestr[1] = tabName;
            paraValuestr[2] = ETRIMP_CacheLogic.SystemCodeCachingLogic.JGBM;
            paraValuestr[3] = colName;
            paraValuestr[4] = "0";
            paraValuestr[5] = sb_ym;
            paraValuestr[6] = ETRIMP_CacheLogic.SystemCodeCachingLogic.SHXYDM;

            strUpdateSbflag = ETRIMP_CacheLogic.SystemCodeCachingLogic.CpinfoInfoTableItem["UPDATE_SBFLAG_BY_SSBM_TABNAME_SBYM"].ToString().TrimEnd();
            if (!string.IsNullOrEmpty(sb_pc))
            {
                strUpdateSbflag += "and sb_pc='{7}'";
                paraValuestr[7] = sb_pc.Replace("'", "''");
            }
            strUpdateSbflag = string.Format(strUpdateSbflag, paraValuestr);
            return strUpdateSbflag;
        }
        #endregion 修改申报表/基础表标识

        #region 初始化单位扣除信息SQL
        /// <summary>
        /// 初始化单位扣除信息
        /// </summary>
        /// <param name="tabname"></param>
        /// <param name="sb_no"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string Calculation_sbno(string tabname, string sb_no, string key, string value)
        {
            // Fills the template with the table name, the number, the key column and the
            // quote-doubled key value.
            string sql_Jbxsbb2 = string.Format(
                    ETRIMP_CacheLogic.SystemCodeCachingLogic.CpinfoInfoTableItem["CALCULATION_SBNO"].ToString().TrimEnd(),
                new object[]{
                    tabname, 
                    sb_no,
                    key,QuoteSqlText(value)});
            return sql_Jbxsbb2;
        }
        #endregion 初始化单位扣除信息SQL
        #endregion

        #region 社保采集及生成申报表数据
        /// <summary>
        /// 社保采集及生成申报表数据
        /// </summary>
        /// <param name="listDec">本次申报的list</param>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sp_date">申报表截至日期</param>
        /// <param name="ywlc">业务流程</param>
        /// <param name="path">上报包地址</param>
        /// <param name="isAddCrypt">是否加签</param>
        /// <param name="caPwd">CA密码</param>
        /// <param name="primaryKey">主键</param>
        /// <param name="primaryKeyList">主键集合</param>
        /// <returns></returns>
        public object[] Declare_ZGRD(CommonEnum.SbType _sbType, List<Declare> listDec, string sb_ym, string sp_date, string ywlc,
            string path, bool isAddCrypt, string caPwd, string primaryKey, List<string> primaryKeyList, bool isHaveUp, string isHaveMsg)
        {
            // Any exception is logged and the method returns null, so callers must treat null as
            // failure.
            try
            {
                IsHaveUpLoad = isHaveUp;
                IsHaveUpLoadMsg = isHaveMsg;
                AddCrypt = isAddCrypt;
                CaPassword = caPwd;
                SbType = _sbType;
                Sq_Date = sp_date;
                DeclarePeriod = sb_ym;
                // dataOperate is created only when none exists yet, and it is then kept for later
                // calls.
                if (dataOperate == null)
                {
                    dataOperate = new DataOperate();
                }
                // Keys are joined with commas by giving each a leading comma and then removing the
                // first one: ["a", "b"] gives ",a,b" and then "a,b". The keys go unquoted into an
                // IN list in SetDataDealWith_ZGRD, so they must already be valid SQL values.
                System.Text.StringBuilder _keySbr = new System.Text.StringBuilder();
                if (primaryKeyList != null)
                {
                    primaryKeyList.ForEach(x => _keySbr.Append("," + x.ToString() + ""));
                }

                if (_keySbr.Length > 0)
                {
                    _keySbr.Remove(0, 1);
                }
                ThePrimaryKeyString = _keySbr.ToString();
                SetDataDealWith_ZGRD(listDec, primaryKey, _keySbr.ToString());

                List<DeclareWM> decWM = new List<DeclareWM>();
                foreach (Declare d in listDec)
                {

                    // PT_ZGRD is the default; only three SbType values map to their own bag type.
                    ETRIMP_BusinessLogic.BagTypeWM t = ETRIMP_BusinessLogic.BagTypeWM.PT_ZGRD;
                    switch (SbType)
                    {
                        case CommonEnum.SbType.WM_LW:
                            t = ETRIMP_BusinessLogic.BagTypeWM.WM_LW;
                            break;
                        case CommonEnum.SbType.WM_CJS:
                            t = ETRIMP_BusinessLogic.BagTypeWM.WM_CJS;
                            break;
                        case CommonEnum.SbType.BZ_LW:
                            t = ETRIMP_BusinessLogic.BagTypeWM.BZ_LW;
                            break;
                    }

                    decWM.Add(new DeclareWM(d.DbfName, d.TabName, d.TabMean, d.Ds, d.Type, true, d.FrmName, t));
                }
                DeclarationMode = "0";
                object[] para1 = SC_TssbInfoNewWM(sb_ym, "", path, decWM, false, "0", SbType.ToString());

                // Runs only if every step above succeeded; if any step throws, the catch returns
                // null and the temporary rows stay.
                DelSbData_ZGRD(primaryKey, _keySbr.ToString(), listDec);//删除扣缴申报临时数据
                return para1;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "社保采集及生成申报表数据");
                return null;
            }
        }
        #endregion 社保采集及生成申报表数据

        #region 初始化单位数据的处理
        /// <summary>
        /// 初始化单位数据的处理
        /// </summary>
        /// <param name="listDec">申报到的数据集ID</param>
        /// <param name="_primaryKey">原始表的主键</param>
        public void SetDataDealWith_ZGRD(List<Declare> listDec, string _primaryKey, string _primaryKeySbr)
        {
            // Handles each table except SB_SGJDQZSR_ZGRD. Rows whose key is in the list and whose
            // number column is empty get sequential numbers, which are written through update
            // statements run by ExecuteNonQuery. Afterwards the ewm code is computed once and
            // stored in two places. Errors are logged and rethrown, so Declare_ZGRD's handler sees
            // them too.
            try
            {
                List<string> strSqlList = new List<string>();
                var sqlStrNum = 0;
                StringBuilder strbSql = new StringBuilder();
                foreach (var dec in listDec)
                {
                    if (dec.TabName != "SB_SGJDQZSR_ZGRD")
                    {
                        strbSql = new StringBuilder();
                        sqlStrNum = 0;
                        // Numbering restarts from "JS" for every table, and each number is derived
                        // from the one before it, so rows are numbered in the order the query
                        // returns them.
                        string tmpSb_no = "JS";

                        // Placeholders: {0} is the key column, {1} the table, {2} the IN condition
                        // on the key list, and {3} the number column.
                        DataSet Dset = dataOperate.QueryData(
                            string.Format("select {0},RowOrder_Sbr from {1} where isnull({3},'')='' and  {2}", _primaryKey,
                                dec.TabName,
                                string.Format(" {0} in ({1}) ", _primaryKey, _primaryKeySbr),
                                SerialDicCodeValue.Declare_sbno)); //从数据中获取主键列表
                        try
                        {
                            // A null or table-less result ends the whole method, so later tables
                            // and the ewm updates are not processed.
                            if (Dset == null || Dset.Tables.Count <= 0)
                            {
                                return;
                            }
                            foreach (DataRow Dr in Dset.Tables[0].Rows)
                            {
                                if (dec.TabName == "YIL_Health_InurePlace")
                                {
                                    // Rows of YIL_Health_InurePlace get their next number from
                                    // Calculation_sbno_Large; all other tables use
                                    // Calculation_sbno.
                                    tmpSb_no = CommonFunctions.Calculation_sbno_Large(tmpSb_no);
                                }
                                else
                                {
                                    tmpSb_no = CommonFunctions.Calculation_sbno(tmpSb_no);
                                }

                                Dr[SerialDicCodeValue.Declare_sbno] = tmpSb_no;
                                // Column 0 is the key column selected first, so each statement
                                // targets one row by its key value.
                                strbSql.Append(Calculation_sbno_ZGRD(dec.TabName, tmpSb_no, Dset.Tables[0].Columns[0].ColumnName, Dr[Dset.Tables[0].Columns[0].ColumnName].ToString()));
                                sqlStrNum++;


                                // Statements are grouped 50 to a string: 120 rows give two strings
                                // of 50 inside the loop, and the last 20 are flushed after it.
                                if (sqlStrNum >= 50)
                                {
                                    if (strbSql.Length > 0)
                                    {
                                        strSqlList.Add(strbSql.ToString());
                                    }

                                    sqlStrNum = 0;
                                    strbSql.Clear();
                                }

                            }
                        }
                        finally
                        {
                            // The DataSet is disposed even when numbering throws.
                            if (Dset != null)
                            {
                                Dset.Dispose();
                            }
                        }
                        if (strbSql.Length > 0)
                        {
                            strSqlList.Add(strbSql.ToString());
                        }

                        if (strSqlList.Count != 0)
                        {
                            dataOperate.ExecuteNonQuery(strSqlList.ToArray());
                        }
                    }
                }

                // SbType, set by Declare_ZGRD, is passed along with the code.
                string ewm = ReturnEwmcode(CpinfoFlag());
                UpdEwmcode(SbType.ToString(),ewm);
                UpdSysinfEwmcode(ewm);
            }
            catch (Exception ex)
            {

                CommonFunctions.WriteExceptionLog(ex, "初始化单位数据的处理");
                throw;
            }
        }
        #endregion 初始化单位数据的处理

        #region 给单位数据编码的时候
        /// <summary>
        /// 给单位数据编码的时候
        /// </summary>
        /// <param name="tabname"></param>
        /// <param name="sb_no"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string Calculation_sbno_ZGRD(string tabname, string sb_no, string key, string value)
        {
            // Works like Calculation_sbno but adds a fifth value, the quote-doubled Sq_Date, so
            // Sq_Date must be set before this is called.
            string sql_Jbxsbb2 = string.Format(
                    ETRIMP_CacheLogic.SystemCodeCachingLogic.CpinfoInfoTableItem["CALCULATION_SBNO_ZGRD"].ToString().TrimEnd(),
                new object[]{
                    tabname, 
                    sb_no,
                    key,QuoteSqlText(value),QuoteSqlText(Sq_Date)});
            return sql_Jbxsbb2;
        }

        private static string QuoteSqlText(string text)
        {
            // null stays null; otherwise each single quote is doubled, so "it's" becomes "it''s".
            return text == null ? null : text.Replace("'", "''");
        }
        #endregion 给单位数据编码的时候

        #region 删除扣缴申报临时数据
        /// <summary>
        /// 删除扣缴申报临时数据
        /// </summary>
        /// <param name="id">主键</param>
        /// <param name="idStr">编号</param>
        public void DelSbData_ZGRD(string id, string idStr, List<Declare> lisDec)
        {
            // Fills one template per table except SB_SGJDQZSR_ZGRD with the table, the key column
            // and the key list. All are joined into one string for a single ExecuteSql call, which
            // receives an empty string when every table is skipped.
            StringBuilder _strb = new StringBuilder();
            foreach (Declare dec in lisDec)
            {
                if (dec.TabName != "SB_SGJDQZSR_ZGRD")
                {
                    _strb.AppendFormat(ETRIMP_CacheLogic.SystemCodeCachingLogic.CpinfoInfoTableItem["DELSBDATA_SGGSB_ZGRD"].ToString().TrimEnd(), dec.TabName, id, idStr);
                }
            }
            dataOperate.ExecuteSql(_strb.ToString());
        }
        #endregion 删除扣缴申报临时数据
    }
}
