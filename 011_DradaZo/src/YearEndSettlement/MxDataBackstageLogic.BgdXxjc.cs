/*
 * Builds SQL UPDATE statements for export customs declarations from the status a remote
 * declaration-exists query reports for each declaration number. UpdateBgdXXJC sends the numbers to
 * BgdExistQuery in chunks and sorts each returned status with GetXXJCFlag and a separate 103/104
 * check. The Get...Sql builders then turn each group into a statement on the export head table's
 * XSDZT/SBZT columns or the info table's SBZT column, and QuoteBgdNo escapes every number before
 * it enters an IN list. The statements are only returned, never executed here.
 */
using Entities;
using Entities.CustomsDeclaration;
using Entities.YCSBEntities;
using ETRIMP_Common;
using EvmeBex;
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic    
    {
        // 20170918 报关单数据报文上传游标库第二个报文 更新表体的报关单（报税总表）的表头状态字段

        /// <summary>
        /// 20170918
        /// 更新表头状态SQL
        /// </summary>
        /// <returns></returns>
        public List<string> UpdateBgdXXJC(IList<CustomsDeclarationForExport> _dicDataIns, bool isUpdateXxbqBgd)
        {
            try
            {
                List<string> sqlList = new List<string>();
                // A working copy of the numbers, which the chunk loop consumes from the front.
                List<string> bgdNos = new List<string>();
                _dicDataIns.ToList().ForEach(x => bgdNos.Add(x.bgd_no));
                // These two lists are declared outside the loop, so they keep growing through
                // every chunk and the final batch. The per-chunk lists (setXxbqBgdSql,
                // updateDeclareStatus) start empty on each pass.
                string bgdnoForYS = string.Empty;
                string bgdnoForHDX = string.Empty;//海关系统
                // Only runs while more than the maximum remain. With a maximum of 50 and 120
                // numbers, two chunks of 50 are taken and 20 are left for the final batch. With
                // exactly 100, one chunk is taken and 50 are left.
                while (bgdNos.Count > GlobalSystemParam.BgdInfoDetectMaxCount)
                {
                    List<string> range = bgdNos.GetRange(0, GlobalSystemParam.BgdInfoDetectMaxCount);
                    Dictionary<string, string> dicStatus = BgdExistQuery(range);
                    // A failed query for any chunk aborts the whole call, so the caller gets no
                    // statements at all.
                    if (dicStatus.ContainsKey("Error"))
                    {
                        throw new Exception(dicStatus["Error"]);
                    }
                    // Record holds the JSON array of number/status pairs that BgdExistQuery copied
                    // from the reply.
                    List<BgdExistCheckEntity> data = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BgdExistCheckEntity>>(dicStatus["Record"]);
                    var setXxbqBgdSql = new StringBuilder();
                    // Status 220 goes to the XSDZT=1 list, 101 and 102 to the XSDZT=3 list. Every
                    // other status goes to the reset list, which is only used when isUpdateXxbqBgd is true.
                    data.ForEach(x =>
                    {
                        // A null flag, meaning any status other than 220, 101 or 102, falls to the
                        // default branch.
                        switch (GetXXJCFlag(x.RTN_STATUS))
                        {
                            case "1"://已申报
                                bgdnoForYS += QuoteBgdNo(x.BGD_NO) + ",";
                                break;
                            case "3"://暂存待补录, 暂存经补录
                                bgdnoForHDX += QuoteBgdNo(x.BGD_NO) + ",";
                                break;
                            default:
                                // Statuses 103 and 104 also land here, so those numbers can end up
                                // in both the SBZT update and the reset statement.
                                setXxbqBgdSql.Append(QuoteBgdNo(x.BGD_NO) + ",");
                                break;
                        }
                    });
                    if (!string.IsNullOrEmpty(bgdnoForYS))
                    {
                        sqlList.Add(GetUpdateXXJCSql(bgdnoForYS.TrimEnd(','), "1"));
                    }
                    if (!string.IsNullOrEmpty(bgdnoForHDX))
                    {
                        sqlList.Add(GetUpdateXXJCSql(bgdnoForHDX.TrimEnd(','), "3"));
                    }
                    var updateDeclareStatus = string.Empty;
                    // A second pass over the same reply picks 103/104. These are updated in the
                    // info table, not the head table.
                    data.ForEach(x =>
                    {
                        switch (x.RTN_STATUS)
                        {
                            case "103"://暂存待申报
                            case "104":
                                updateDeclareStatus += QuoteBgdNo(x.BGD_NO) + ",";
                                break;
                            default:
                                break;
                        }
                    });
                    if (!string.IsNullOrEmpty(updateDeclareStatus))
                    {
                        sqlList.Add(GetUpdateSbztSql(updateDeclareStatus.TrimEnd(',')));
                    }
                    // The reset statement sets XSDZT = 3 and SBZT = 0 on the head table, and only
                    // for numbers whose status got no flag.
                    if (isUpdateXxbqBgd && !string.IsNullOrEmpty(setXxbqBgdSql.ToString()))
                    {
                        sqlList.Add(GetSetUpdateSbztSql(setXxbqBgdSql.ToString().TrimEnd(','), "3"));
                    }    
                    // The chunk is removed only after its statements are built, so the next pass
                    // starts on the next unsent numbers.
                    bgdNos.RemoveRange(0, GlobalSystemParam.BgdInfoDetectMaxCount);
                }


                // The loop leaves a trailing comma. Trimming it lets the final pass add a
                // separator only when the list is non-empty: "'A','B'," becomes "'A','B'", and
                // adding C gives "'A','B','C'".
                bgdnoForYS = bgdnoForYS.TrimEnd(',');
                bgdnoForHDX = bgdnoForHDX.TrimEnd(',');
                // The final batch is the whole list when it never exceeded the maximum, or the
                // 1-to-maximum remainder otherwise. Empty input still sends a query, with an empty
                // number list.
                Dictionary<string, string> dicStatus2 = BgdExistQuery(bgdNos);
                if (dicStatus2.ContainsKey("Error"))
                {
                    throw new Exception(dicStatus2["Error"]);
                }
                List<BgdExistCheckEntity> data2 = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BgdExistCheckEntity>>(dicStatus2["Record"]);

                var setXxbqBgdSql2 = new StringBuilder();
                // Same sorting as the chunk loop, but the comma is written before each number
                // instead of after it.
                data2.ForEach(x =>
                {
                    switch (GetXXJCFlag(x.RTN_STATUS))
                    {
                        case "1"://已申报
                            if (!string.IsNullOrEmpty(bgdnoForYS))
                            {
                                bgdnoForYS += ",";
                            }
                            bgdnoForYS += QuoteBgdNo(x.BGD_NO);
                            break;
                        case "3"://暂存待补录, 暂存经补录
                            if (!string.IsNullOrEmpty(bgdnoForHDX))
                            {
                                bgdnoForHDX += ",";
                            }
                            bgdnoForHDX += QuoteBgdNo(x.BGD_NO);
                            break;
                        default:
                            setXxbqBgdSql2.Append(QuoteBgdNo(x.BGD_NO) + ",");
                            break;
                    }
                });
                if (!string.IsNullOrEmpty(bgdnoForYS))
                {
                    sqlList.Add(GetUpdateXXJCSql(bgdnoForYS.TrimEnd(','), "1"));
                }
                if (!string.IsNullOrEmpty(bgdnoForHDX))
                {
                    sqlList.Add(GetUpdateXXJCSql(bgdnoForHDX.TrimEnd(','), "3"));
                }
                var updateDeclareStatus2 = string.Empty;
                data2.ForEach(x =>
                {
                    switch (x.RTN_STATUS)
                    {
                        case "103"://暂存待申报
                        case "104":
                            updateDeclareStatus2 += QuoteBgdNo(x.BGD_NO) + ",";
                            break;
                        default:
                            break;
                    }
                });
                if (!string.IsNullOrEmpty(updateDeclareStatus2))
                {
                    sqlList.Add(GetUpdateSbztSql(updateDeclareStatus2.TrimEnd(',')));
                }
                // Same reset rule as in the loop, applied to the final batch's unflagged numbers.
                if (isUpdateXxbqBgd && !string.IsNullOrEmpty(setXxbqBgdSql2.ToString()))
                {
                    sqlList.Add(GetSetUpdateSbztSql(setXxbqBgdSql2.ToString().TrimEnd(','), "3"));
                }

                // Per chunk and then for the final batch, statements come in this order: XSDZT =
                // 1, XSDZT = 3, info SBZT, reset.
                return sqlList;
            }
            catch (Exception ex)
            {
                // The exception is logged under the method name and then thrown again to the
                // caller.
                CommonFunctions.WriteExceptionLog(ex, "UpdateBgdXXJC");
                throw ex;
            }
        }

        /// <summary>
        /// The XSDZT flag of a declaration-exists status, as the last pass of UpdateBgdXXJC sets it (006's
        /// information check and data check mark their declarations by it): 220 已申报 -> "1",
        /// 101 暂存待补录 / 102 暂存经补录 -> "3", any other status -> null (not marked).
        /// </summary>
        public static string GetXXJCFlag(string rtnStatus)
        {
            // The flags are strings because GetUpdateXXJCSql concatenates them directly after
            // "XSDZT = ".
            switch (rtnStatus)
            {
                case "220":
                    return "1";
                case "101":
                case "102":
                    return "3";
                default:
                    return null;
            }
        }

        /// <summary>
        /// 20170918
        /// 查询报关备案状态
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Dictionary<string, string> BgdExistQuery(List<string> list)
        {
            //2）传入参数
            BgdExistExpand bgdExpand = new BgdExistExpand();
            // All numbers go into one request table entry with XH "1"; any chunking is the
            // caller's job.
            var requesttables = new List<BgdExist>();
            List<BgdNo> bgdnos = new List<BgdNo>();
            list.ForEach(x => bgdnos.Add(new BgdNo { BGD_NO = x }));
            requesttables.Add(new BgdExist() { XH = "1", BGD_NOS = bgdnos });
            bgdExpand.TABLE = requesttables;
            Dictionary<string, string> dicRtn = new Dictionary<string, string>();
            //3）调用接口获取结果
            try
            {
                JObject responseTable = CaldaNia.YCSBWebService.Instance.BGD_Exist_Query(bgdExpand);
                if (responseTable != null)
                {
                    //3.1）处理结果
                    JObject responseTableHead = JObject.Parse(responseTable["ECIQExporttp"].ToString());
                    JObject responseData = JObject.Parse(responseTableHead["RspData"].ToString());
                    JObject rtnStatus = JObject.Parse(responseTableHead["RspInfo"].ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>(rtnStatus["RTN_STATUS"].ToString());
                    //3.1.2）处理状态
                    if (rtnStatusInfo.RTN_CODE == "0000")//受理成功
                    {
                        // A successful reply without Record leaves the dictionary empty, with
                        // neither Record nor Error.
                        if (responseData["Record"] != null)
                            dicRtn["Record"] = responseData["Record"].ToString();
                    }
                    else
                    {
                        CommonFunctions.WriterTestLog("调用查询报关备案状态错误: " + rtnStatusInfo.RTN_MSG);
                        // Messages containing either configured marker are reported as a
                        // connection failure instead of showing the raw text.
                        if (rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                        {
                            dicRtn["Error"] = "接口服务器连接失败";
                        }
                        else
                        {
                            // "ECIP_" is removed before "ECIP" so the underscore goes too:
                            // "ECIP_X1 err" becomes "X1 err". In the reverse order, "_X1 err"
                            // would remain.
                            var rtnText = rtnStatusInfo.RTN_MSG.Replace("ECIP_", "");
                            rtnText = rtnText.Replace("ECIP", "");
                            dicRtn["Error"] = "调用查询报关备案状态错误: " + rtnText;
                        }
                    }
                }
                else
                {
                    // A null reply gets the same connection-failure text as the configured
                    // markers.
                    dicRtn["Error"] = "接口服务器连接失败";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "BgdExistQuery");
                dicRtn["Error"] = "接口调用失败!";
            }
            // Holds Record on success, Error on any failure, or nothing when success carried no
            // Record.
            return dicRtn;
        }

        /// <summary>
        /// 20171027
        /// 生成更新报关单表头XSDZT状态的SQL
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <param name="xxjcFlag"></param>
        /// <returns></returns>
        public string GetUpdateXXJCSql(string bgdNo, string xxjcFlag)
        {
            // bgdNo must already be a comma-joined list of quoted literals. For example,
            // ("'A1','B2'", "1") gives "UPDATE dbo.T_DATA_CUSTOMSDECLARATION_EXPORT_HEAD SET
            // XSDZT = 1 WHERE BGD_NO in ('A1','B2')".
            var strSql = new string[5];
            strSql[0] = "UPDATE dbo.T_DATA_CUSTOMSDECLARATION_EXPORT_HEAD ";
            strSql[1] = "SET  XSDZT = " + xxjcFlag;
            strSql[2] = " WHERE BGD_NO in (";
            strSql[3] = bgdNo;
            strSql[4] = ")";
            return string.Concat(strSql);
        }
        /// <summary>
        /// 20171027
        /// 生成更新报关单表头XSDZT状态并重置SBZT的SQL
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <param name="xxjcFlag"></param>
        /// <returns></returns>
        public string GetSetUpdateSbztSql(string bgdNo, string xxjcFlag)
        {
            var strSql = new string[5];
            strSql[0] = "UPDATE dbo.T_DATA_CUSTOMSDECLARATION_EXPORT_HEAD ";
            // Same statement as GetUpdateXXJCSql, plus SBZT reset to 0 on the same rows.
            strSql[1] = "SET  XSDZT = " + xxjcFlag + " ,SBZT = 0";
            strSql[2] = " WHERE BGD_NO in (";
            strSql[3] = bgdNo;
            strSql[4] = ")";
            return string.Concat(strSql);
        }
        /// <summary>
        /// 20171027
        /// 生成更新报关单申报状态的SQL
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public string GetUpdateSbztSql(string bgdNo)
        {
            var sql = new StringBuilder();
            sql.Append("UPDATE dbo.T_DATA_CUSTOMSDECLARATION_INFO ");
            sql.Append("SET SBZT=");
            // Keeps only certain bits of SBZT. For SBZT = 3, 3 & 18 = 2, so it becomes 2. For SBZT
            // = 5, 5 & 18 = 0 and 5 & 6 = 4, so it becomes 4. For SBZT = 1, both masks give 0, so
            // it becomes 16.
            sql.Append("case when (SBZT & 18)>0 then (SBZT & 18) when (SBZT & 6)>0 then (SBZT & 6) else 16 end");
            // YCXX_CODE and YCXX_DESC are cleared to empty strings on the same rows.
            sql.Append(" ,YCXX_CODE = " + "''");
            sql.Append(" ,YCXX_DESC = " + "''");
            sql.AppendFormat("WHERE BGD_NO in ({0})", bgdNo);
            return sql.ToString();
        }

        /// <summary>
        /// 将报关单号转为SQL字符串字面量
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        private static string QuoteBgdNo(string bgdNo)
        {
            // Wraps the number in single quotes and doubles any quote inside it, so O'B becomes
            // 'O''B'. Null becomes '', which matches no ordinary number.
            return "'" + (bgdNo ?? string.Empty).Replace("'", "''") + "'";
        }
    }
}
