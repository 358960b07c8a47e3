/*
 * Marks outbound detail rows in the wsbckmx and ysbckmx tables as covered by export declarations
 * whose declare date falls in a chosen range, plus further updates produced by UpdateBgdXXJC and
 * UpdateBgdCmcodeType. BGDCheck loads the declarations and has each helper build UPDATE statements
 * against them. It then runs them all in one ExcuteSql call and wraps the outcome in an
 * InterfaceResultEntity. UpdateBgdFlag gets candidate rows from GetWsbCkmxBgdId and
 * GetYsbCkmxBgdId, joins them to the declarations on EMSID, and writes Flag = 'BGD' in batches.
 * The two getters pick columns and filters by the global DeclarationWays and area settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using EvmeBex;
using Entities.CustomsDeclaration;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Entities;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        /// <summary>
        /// 海关业务年终报表后台涉及到取数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity BGDCheck(bool isWm, string startTime, string endTime, List<string> tsTdcode, bool isUpdateXxbqBgd)
        {
            // Only both values empty is rejected here. This check and the two date conversions
            // below sit outside the try, so they throw to the caller instead of returning a
            // failure result.
            if (string.IsNullOrEmpty(startTime) && string.IsNullOrEmpty(endTime))
            {
                throw new Exception("请选择时间再操作！");
            }

            // The time of day is later dropped by the yyyy-MM-dd format, so the range compares
            // whole days and both ends are inclusive.
            DateTime sTimeDate = Convert.ToDateTime(startTime);
            DateTime eTimeDate = Convert.ToDateTime(endTime);

            InterfaceResultEntity obj = new InterfaceResultEntity();
            try
            {
                // Only declarations with the fixed OriginalBillNo and BGD markers are loaded. The
                // range values are formatted into the text, not passed as parameters.
                string sql = @"select * from backdeclaration where OriginalBillNo ='Es'
                    and BGD='1' and convert (datetime,Declaredate) >= '{0}' and convert (datetime,Declaredate) <= '{1}'";
                IList<CustomsDeclarationForExport> bgd = dataOperate.QueryData<CustomsDeclarationForExport>(string.Format(sql,
                    sTimeDate.ToString("yyyy-MM-dd"), eTimeDate.ToString("yyyy-MM-dd")));
                // An empty range never reaches the helpers. The catch below turns it into a
                // failure result.
                if (bgd == null || bgd.Count <= 0)
                {
                    throw new Exception("对不起，分析选取范围内无报关单，操作失败");
                }

                // Statements are gathered in this order: flag updates, then the optional XXJC
                // updates, then the code-type updates. They all run in the single ExcuteSql call
                // below.
                List<string> sqlList = new List<string>();
                sqlList.AddRange(UpdateBgdFlag(bgd, isWm));
                // The XXJC step runs only under DirectXmh and only when the area code is not
                // HAIKOU.
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectXmh && GlobalSystemParam.TheAreaCode != CommonEnum.TheAreaCode.HAIKOU.ToString())
                {
                    sqlList.AddRange(UpdateBgdXXJC(bgd, isUpdateXxbqBgd));
                }
                sqlList.AddRange(UpdateBgdCmcodeType(bgd, tsTdcode));
                bool ExcuteResult = false;
                // With nothing to update, the check still counts as a success.
                if (sqlList.Count > 0)
                {
                    ExcuteResult = dataOperate.ExcuteSql(sqlList) > 0;
                }
                else
                {
                    ExcuteResult = true;
                }
                // A return of zero or less from ExcuteSql is treated as failure.
                if (!ExcuteResult)
                {
                    throw new Exception("异常，BGD动作处理标识失败！");
                }

                // Success is reported as code "200" and failure as code "0". In both cases the
                // body is null.
                obj.code = (200.ToString());
                obj.msg = (CommonEnum.InterfaceResultCodeEnum.SUCCESS).ToString();
                obj.body = null;
            }
            catch (Exception ex)
            {
                obj.code = (0).ToString();
                // The failure message is the FAILURE enum name, a colon, and the exception text.
                // Exceptions rethrown by UpdateBgdFlag end up here.
                obj.msg = ((CommonEnum.InterfaceResultCodeEnum.FAILURE).ToString() + ":" + ex.Message);
                obj.body = null;
            }
            return obj;
        }

        /// <summary>
        /// 根据出库明细表头的备案号 关联出 出库明细表身Bgdid中的报关单号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> UpdateBgdFlag(IList<CustomsDeclarationForExport> _dicDataIns, bool isWm)
        {
            try
            {
                // The inverse of isWm is passed as isSc to both getters, so isWm false selects
                // their isSc branches.
                bool isYs = !isWm;
                DataSet wsbCkDataSet = GetWsbCkmxBgdId(isYs);
                DataSet ysbCkDataSet = GetYsbCkmxBgdId(isYs);

                List<string> sqlList = new List<string>();
                StringBuilder sbin = new StringBuilder();
                // Ids go into an IN list, and Flag is set to DocCode. The getters select only rows
                // whose Flag is null, empty or '8', so flagged rows drop out of later runs.
                string updateWsbCkmxSql = "UPDATE wsbckmx SET Flag ='{0}' WHERE Id in ({1});";
                string updateYsbCkmxSql = "UPDATE ysbckmx SET Flag ='{0}' WHERE Id in ({1});";
                string DocCode = "BGD";
                // The counter is shared by both table blocks and is reset before the ysbckmx
                // block.
                int i = 0;
                // Using a null DataSet is allowed and skips disposal. A null result means the
                // getter failed and already logged the error.
                using (wsbCkDataSet)
                {
                    if (wsbCkDataSet != null && wsbCkDataSet.Tables.Count > 0)
                    {
                        // Only the ID and EMSID columns of the getters' results are read here. A
                        // declaration that matches several rows, or rows matched by several
                        // declarations, repeats ids in the list, and the UPDATE accepts the
                        // repeats.
                        var res = from o in _dicDataIns
                                  join c in wsbCkDataSet.Tables[0].AsEnumerable()
                                  on o.ckbgd_ID equals c.Field<string>("EMSID") into cc
                                  from c in cc
                                  where o.Ischeck == "未检查"//只要未核对的
                                  && !string.IsNullOrEmpty(c.Field<string>("EMSID"))//备案号不能为空
                                  select new { id = c.Field<string>("ID") };
                        if (res.Any())
                        {
                            foreach (var obj in res)
                            {
                                i++;
                                // Each id is quoted, with embedded single quotes doubled. A null
                                // id becomes an empty string. The leading comma is stripped when
                                // the batch is emitted.
                                sbin.Append(string.Format(",'{0}'", (obj.id ?? string.Empty).Replace("'", "''")));
                                // Each statement holds at most 5000 ids. For example, 12000
                                // matches emit statements at counts 5000 and 10000, and the
                                // remaining 2000 ids follow after the loop, giving three
                                // statements.
                                if (i % 5000 == 0)
                                {
                                    sqlList.Add(string.Format(updateWsbCkmxSql, DocCode, sbin.Remove(0, 1).ToString()));
                                    sbin.Clear();
                                }
                            }
                            // This flushes the last partial batch. When the count was an exact
                            // multiple of 5000, the builder is already empty and nothing is added.
                            if (sbin.Length > 0)
                            {
                                sqlList.Add(string.Format(updateWsbCkmxSql, DocCode, sbin.Remove(0, 1).ToString()));
                            }
                        }
                        // The rows are cleared before the using block disposes the set. The
                        // returned statements hold only ids copied out as strings.
                        wsbCkDataSet.Clear();
                    }
                }

                using (ysbCkDataSet)
                {
                    if (ysbCkDataSet != null && ysbCkDataSet.Tables.Count > 0)
                    {
                        // The counter and the builder are reset so that ysbckmx ids never mix into
                        // a wsbckmx statement.
                        i = 0;
                        sbin.Clear();
                        // This uses the same join and filters as the wsbckmx block above. Only the
                        // table and the UPDATE template differ.
                        var res = from o in _dicDataIns
                                  join c in ysbCkDataSet.Tables[0].AsEnumerable()
                                  on o.ckbgd_ID equals c.Field<string>("EMSID") into cc
                                  from c in cc
                                  where o.Ischeck == "未检查"//只要未核对的
                                  && !string.IsNullOrEmpty(c.Field<string>("EMSID"))//备案号不能为空
                                  select new { id = c.Field<string>("ID") };
                        if (res.Any())
                        {
                            foreach (var obj in res)
                            {
                                i++;
                                sbin.Append(string.Format(",'{0}'", (obj.id ?? string.Empty).Replace("'", "''")));
                                if (i % 5000 == 0)
                                {
                                    sqlList.Add(string.Format(updateYsbCkmxSql, DocCode, sbin.Remove(0, 1).ToString()));
                                    sbin.Clear();
                                }
                            }
                            if (sbin.Length > 0)
                            {
                                sqlList.Add(string.Format(updateYsbCkmxSql, DocCode, sbin.Remove(0, 1).ToString()));
                            }
                        }
                        ysbCkDataSet.Clear();
                    }
                }
                // The list may be empty when no unchecked declaration matches a row.
                return sqlList;
            }
            catch (Exception ex)
            {
                // The error is logged under its own tag and rethrown. BGDCheck then catches it and
                // reports a failure.
                CommonFunctions.WriteExceptionLog(ex, "BGDCheckUpdateBGDflag");
                throw ex;
            }
        }

        /// <summary>
        /// 城市补税查询后台出库信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet GetYsbCkmxBgdId(bool isSc)
        {
            try
            {
                // If DeclarationWays is neither DirectXmh nor DirectCopNo, the query text stays
                // empty.
                string sql = "";
                // isSc true selects rows whose PassId or TxPassId is 'Y'. isSc false selects rows
                // where both are null or empty.
                if (isSc)
                {
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectXmh)
                    {
                        // The ordering and limit fragments come from GetSpecialSQL and are
                        // appended after the LateFlag condition.
                        string SpecialSQLOrder = GetSpecialSQL(SpecialOption.TH), SpecialSQLLimit = GetSpecialSQL(SpecialOption.Limit, ConfigSpecialSQLs, false);
                        //审核状态:1已审核；0或空，未审核；
                        if (GlobalSystemParam.TheAreaCode == CommonEnum.TheAreaCode.LINGAO.ToString())
                        {
                            // Under LINGAO with this flag set to 1, the exception is caught below
                            // and logged, and null is returned. The caller then sees no ysbckmx
                            // rows instead of an error.
                            if (GlobalSystemParam.MxBgd_ShsthFlag == 1)
                            {
                                throw new Exception("市场采购无海关审核拆分，当前公司参数成品/辅料是否海关审核拆分设置为1，暂不支持生成报关单，请联系技术人员进行处理");
                            }
                        }
                        // When dwcode is null or empty, dwname takes its place under the dwcode
                        // alias.
                        sql = @"select ID, EMSID, bihao, gongsi, invtyno, invtyname, (case when dwcode IS NULL or dwcode = '' then dwname else dwcode end) as dwcode, 
                            dwname, taxrate, count, price, money, danjia, zhi from ysbckmx 
                            where (Flag is null or Flag = '' or Flag = '8') and (PassId = 'Y' or TxPassId = 'Y') and date <= CURRENT_DATE() and EMSID is not null 
                            and (LateFlag ='' or LateFlag is null)" + SpecialSQLOrder + SpecialSQLLimit + ";";
                    }
                    else if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectCopNo)
                    {
                        // DirectCopNo uses depno and depname, sums six rate columns into taxrate,
                        // and caps the result at 1000 rows with no ordering.
                        sql = @"select ID, EMSID, bihao, gongsi, invtyno, invtyname, (case when depno IS NULL or depno = '' then depname else depno end) as depno, 
                            depname, taxrate+irate+estax+istax+vatrate+artvat taxrate, count, price, money, danjia, zhi from ysbckmx 
                            where (Flag is null or Flag = '' or Flag = '8') and (PassId = 'Y' or TxPassId = 'Y') and date <= CURRENT_DATE() and EMSID is not null 
                            and (LateFlag ='' or LateFlag is null) limit 1000;";
                    }
                }
                else
                {
                    // The unapproved branch orders by date. Only its DirectCopNo query adds a
                    // 1000-row limit.
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectXmh)
                    {
                        sql = @"select ID, EMSID, bihao, gongsi, invtyno, invtyname, (case when dwcode IS NULL or dwcode = '' then dwname else dwcode end) as dwcode, 
                            dwname, taxrate, Count, price, money, danjia, zhi from ysbckmx 
                            where (Flag is null or Flag = '' or Flag = '8') and (PassId is null or PassId ='') and (TxPassId is null or TxPassId='') and date
                            <= CURRENT_DATE() and (LateFlag ='' or LateFlag is null) and EMSID is not null order by date;";
                    }
                    else if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectCopNo)
                    {
                        sql = @"select ID, EMSID, bihao, gongsi, invtyno, invtyname, (case when depno IS NULL or depno = '' then depname else depno end) as depno, 
                            depname, taxrate+irate+estax+istax+vatrate+artvat taxrate, Count, price, money, danjia, zhi from ysbckmx 
                            where (Flag is null or Flag = '' or Flag = '8') and (PassId is null or PassId ='') and (TxPassId is null or TxPassId='') and date
                            <= CURRENT_DATE() and (LateFlag ='' or LateFlag is null) and EMSID is not null order by date limit 1000;";
                    }
                }
                // Any failure, including the configuration exception above, is logged and turned
                // into a null return.
                return dataOperate.QueryData(sql);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "BGDCheckGetYsbCkmx");
                return null;
            }
        }

        /// <summary>
        /// 城市补税查询后台出库信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet GetWsbCkmxBgdId(bool isSc)
        {
            // The variable is declared outside the try, but it is only assigned and used inside
            // it.
            string sql = null;
            try
            {
                // Unlike the ysbckmx query, the isSc branch here does not filter on PassId or
                // TxPassId. Rows are restricted to EMSIDs whose first character is 'A'.
                if (isSc)
                {
                    DataSet dataSet = null;
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectXmh)
                    {
                        string SpecialSQLOrder = GetSpecialSQL(SpecialOption.TH), SpecialSQLLimit = GetSpecialSQL(SpecialOption.Limit, ConfigSpecialSQLs, false);
                        if (GlobalSystemParam.TheAreaCode == CommonEnum.TheAreaCode.LINGAO.ToString())
                        {
                            if (GlobalSystemParam.MxBgd_ShsthFlag == 1)
                            {
                                throw new Exception("市场采购无海关审核拆分，当前公司参数成品/辅料是否海关审核拆分设置为1，暂不支持生成报关单，请联系技术人员进行处理");
                            }
                        }
                        // This mirrors the ysbckmx DirectXmh query, including the LINGAO check
                        // above. Only the table and the EMSID prefix filter differ.
                        sql = @"select ID, EMSID, bihao, gongsi, Invtyno, Invtyname, (case when dwcode IS NULL or dwcode = '' then dwname else dwcode end) as dwcode, 
                            dwname, taxrate, Count, price, money, danjia, zhi from wsbckmx 
                            where (Flag is null or Flag = '' or Flag = '8') and date <= CURRENT_DATE() and SUBSTR(EMSID,1,1) = 'A' 
                            and (LateFlag ='' or LateFlag is null)" + SpecialSQLOrder + SpecialSQLLimit + ";";
                    }
                    else if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectCopNo)
                    {
                        // ckbianhao and gongsiname are aliased to bihao and gongsi, so the columns
                        // carry the same names as in the other queries.
                        sql = @"select ID, EMSID, ckbianhao bihao, gongsiname gongsi, InvtyNo, InvtyName, (case when depno IS NULL or depno = '' then depname else depno end) as depno, 
                            depName, taxrate+irate+estax+istax+vatrate+artvat taxrate, Count, price, money, danjia, zhi from wsbckmx 
                            where (Flag is null or Flag = '' or Flag = '8') and date <= CURRENT_DATE() and SUBSTR(EMSID,1,1) = 'A' 
                            and (LateFlag ='' or LateFlag is null) limit 1000;";
                    }
                    dataSet = dataOperate.QueryData(sql);
                    return dataSet;
                }
                else
                {
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectXmh)
                    {
                        // Here PassId and TxPassId must be SQL null. An empty string does not
                        // pass, unlike the ysbckmx query, which also accepts empty strings.
                        sql = @"select ID, EMSID, bihao, gongsi, Invtyno, Invtyname, (case when dwcode IS NULL or dwcode = '' then dwname else dwcode end) as dwcode, 
                            dwname, taxrate, Count, price, money, danjia, zhi from wsbckmx 
                            where (Flag is null or Flag = '' or Flag = '8') and Passid is null and TxPassId is null and date 
                            <= CURRENT_DATE() and (LateFlag ='' or LateFlag is null) and SUBSTR(EMSID,1,1) = 'A' order by date;";
                    }
                    else if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.DirectCopNo)
                    {
                        sql = @"select ID, EMSID, ckbianhao bihao, gongsiname gongsi, InvtyNo, InvtyName, (case when depno IS NULL or depno = '' then depname else depno end) as depno, 
                            depName, taxrate+irate+estax+istax+vatrate+artvat taxrate, Count, price, money, danjia, zhi from wsbckmx 
                            where (Flag is null or Flag = '' or Flag = '8') and Passid is null and TxPassId is null and date 
                            <= CURRENT_DATE() and (LateFlag ='' or LateFlag is null) and SUBSTR(EMSID,1,1) = 'A' order by date limit 1000;";
                    }
                    return dataOperate.QueryData(sql);
                }
            }
            catch (Exception ex)
            {
                // The error is logged under its own tag, and null is returned. UpdateBgdFlag then
                // skips the wsbckmx block.
                CommonFunctions.WriteExceptionLog(ex, "BGDCheckGetWsbCkmx");
                return null;
            }
        }
    }
}
