/*
 * Queries the ETAX interface for declaration feedback and for filed-declaration records, mapping
 * the local business type code onto an ETAX query type first. ReadTaxFk calls FkInquriy and, on a
 * "200" reply, passes the returned pdf416MessageBody bytes to SetFkEntityData, which saves them to
 * a timestamped file in the feedback directory and returns its path. IsSbDataAccept runs
 * TaxInquery, then lists records for the current period with up to two filter strings, takes the
 * sbxh of the first entry whose zsxm matches, and stores it through Insert_ycsbfk_ZSSB. Failures
 * are reported through errMsg, and exceptions are logged with PrintExceptionLogForET17002.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Newtonsoft.Json;
using ETRIMP_Common;
using ETRIMP_Common.Log4Net;
using ETRIMP_BusinessLogic;
using EvmeBex;
using DDIT.OnlineDeclare;
using System.IO;
using DDIT.OnlineDeclare.Entities.ETAX;
using Newtonsoft.Json.Linq;
using CaldaNia;
using Entities.YCSBEntities;

using DetailEntities;

namespace OnlineDeclarationAppAppBizLogic
{
    /// <summary>
    /// 读取申报进度
    /// </summary>
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>
        /// 读取反馈信息
        /// </summary>
        /// <param name="yscbh">原始凭证编号</param>
        /// <param name="sbbh">业务类型</param>
        /// <param name="errMsg">错误信息</param>
        /// <returns></returns>
        private string ReadTaxFk(string yscbh, string sbbh, out string errMsg)
        {
            // Return values differ by outcome: the file path on success, an empty string with
            // errMsg set when the reply code is not "200", and null when an exception is thrown.
            errMsg = string.Empty;
            try
            {
                string result = string.Empty;
                //调用ETAX接口
                var et = CreateEtaxInterface();
                // YBNsrsbztbcx is the default, so an sbbh outside the three handled codes is still
                // queried with this type, but djlx then stays empty in the file name.
                var ywlx = ETaxYwlx.YBNsrsbztbcx;
                var djlx = "";
                if ("YCSB011".Equals(sbbh))
                {
                    ywlx = ETaxYwlx.YBNsrsbztbcx;
                }
                else if ("YCSB013".Equals(sbbh))
                {
                    ywlx = ETaxYwlx.CWZWBBCX;
                }
                else if (sbbh == CommonEnum.YcsbYwlxEnum.附加税.ToString())
                {
                    ywlx = ETaxYwlx.SMRXX;
                }

                int code = 200;

                var e = et.FkInquriy(yscbh, ywlx);
                // The numeric code is compared as text with msgCode, so the reply code must be
                // exactly "200".
                if (code.ToString() == e.msgCode)
                {
                    if ("YCSB011".Equals(sbbh))
                    {
                        djlx = GlobalSystemParam.Cpcode + StringResources.StringTable.GetString(93358);
                    }
                    else if ("YCSB013".Equals(sbbh))
                    {
                        djlx = GlobalSystemParam.Cpcode + StringResources.StringTable.GetString(93374);
                    }
                    else if (sbbh == CommonEnum.YcsbYwlxEnum.附加税.ToString())
                    {
                        djlx = GlobalSystemParam.Cpcode + StringResources.StringTable.GetString(93394);
                    }
                    // The result is whatever SetFkEntityData returns, which is an empty string if
                    // writing the file failed.
                    result = SetFkEntityData(e.pdf416MessageBody, djlx);
                }
                else
                {
                    // The error text has the form "msgCode:msgInfo", and result stays empty.
                    errMsg = e.msgCode + ":" + e.msgInfo;
                }
                return result;
            }
            catch (Exception ex)
            {
                PrintExceptionLogForET17002(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Writes the byte array to a new file and returns that file's path.
        /// </summary>
        private string SetFkEntityData(Byte[] bytes, string djlx)
        {
            string result = null;

            // The name is the directory, "ETaxFK-", djlx, "_", a string-table text, and a
            // timestamp formatted as yyyy-MM-dd_HHmmss, followed by a trailing "_" and no
            // extension; two calls with the same djlx in the same second produce the same path.
            string path = GetFKDirectory() + "ETaxFK-" + djlx + "_" + StringResources.StringTable.GetString(82930) + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + "_";

            try
            {
                // When bytes is null, nothing is written, but the path is still returned below.
                if (bytes != null)
                {
                    using (MemoryStream stream = new MemoryStream(bytes))
                    {
                        // FileMode.Create replaces any existing file with the same name.
                        using (FileStream ff = new FileStream(path, FileMode.Create))
                        {
                            stream.CopyTo(ff);
                        }
                    }
                }

                result = path;
            }
            catch (Exception ex)
            {
                PrintExceptionLogForET17002(ex, StringResources.StringTable.GetString(85020));
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// 报文明细
        /// </summary>
        /// <param name="zsxm"></param>
        /// <param name="yscbh"></param>
        /// <param name="ywlx"></param>
        /// <param name="errMsg"></param>
        /// <param name="sbxh"></param>
        /// <returns></returns>
        private bool IsSbDataAccept(string zsxm, string yscbh, string ywlx, out string errMsg, out string sbxh)
        {
            errMsg = string.Empty;
            sbxh = "";

            try
            {
                //调用ETAX接口
                var et = CreateEtaxInterface();
                // For a ywlx outside the three handled codes, this default is queried and ywlx is
                // stored unchanged; for the handled codes, ywlx is rewritten to the matching 包采
                // value before the insert.
                var ywlxOfEtax = ETaxYwlx.用于申报的完税费证明;
                //补充采集
                if ("YCSB011".Equals(ywlx))
                {
                    ywlxOfEtax = ETaxYwlx.用于申报的完税费证明;
                    ywlx = CommonEnum.YcsbYwlxEnum.增值税包采.ToString();
                }
                else if ("YCSB013".Equals(ywlx))
                {
                    ywlxOfEtax = ETaxYwlx.车船税完税费证明;
                    ywlx = CommonEnum.YcsbYwlxEnum.车船税包采.ToString();
                }
                else if (ywlx == CommonEnum.YcsbYwlxEnum.附加税.ToString())
                {
                    ywlxOfEtax = ETaxYwlx.附加税完税费证明;
                    ywlx = CommonEnum.YcsbYwlxEnum.附加税包采.ToString();
                }

                //code 200：成功
                var taxResult = et.TaxInquery("", zsxm, ywlxOfEtax);
                if ("200".Equals(taxResult.msgCode))
                {
                    // The same current-date string serves as both the start and the end of the
                    // queried period.
                    string ssq = DateTime.Now.ToString(StringResources.StringTable.GetString(3726));
                    // If the reply is not an ETaxZSSBListResultEntity, the cast throws, and the
                    // catch below returns false.
                    ETaxZSSBListResultEntity listResult = (ETaxZSSBListResultEntity)et.GetTaxData(ssq, ssq, ywlxOfEtax, StringResources.StringTable.GetString(6194), "");
                    bool found = false;
                    if ("200".Equals(listResult.msgCode))
                    {
                        // The first entry whose zsxm equals the argument exactly, compared
                        // case-sensitively, wins, and later duplicates are ignored.
                        foreach (ETaxZSSBResultEntity item in listResult.ysbList)
                        {
                            if (string.Equals(item.zsxm, zsxm))
                            {
                                sbxh = item.sbxh;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            // The feedback row is inserted before returning true; if ExecSql
                            // throws, the method returns false while sbxh still holds the matched
                            // value.
                            dataOperate.ExecSql(Insert_ycsbfk_ZSSB(sbxh, yscbh, ywlx, zsxm));
                            return true;
                        }
                        // A second list with a different filter string is fetched only when the
                        // first list had no match.
                        listResult = (ETaxZSSBListResultEntity)et.GetTaxData(ssq, ssq, ywlxOfEtax, StringResources.StringTable.GetString(84620), "");
                        if ("200".Equals(listResult.msgCode))
                        {
                            foreach (ETaxZSSBResultEntity item in listResult.ysbList)
                            {
                                if (string.Equals(item.zsxm, zsxm))
                                {
                                    sbxh = item.sbxh;
                                    found = true;
                                    break;
                                }
                            }
                            // If this list also has no match, control falls through to return
                            // false with errMsg left empty.
                            if (found)
                            {
                                dataOperate.ExecSql(Insert_ycsbfk_ZSSB(sbxh, yscbh, ywlx, zsxm));
                                return true;
                            }
                        }
                        else
                        {
                            errMsg = listResult.msgCode + ":" + listResult.msgInfo;
                        }
                    }
                    else
                    {
                        errMsg = listResult.msgCode + ":" + listResult.msgInfo;
                    }
                }
                else
                {
                    // msgInfo is logged for every non-"200" reply before errMsg is built.
                    SLogHelper.Info(taxResult.msgInfo);
                    // Codes 1003, 1002 and 1004 each select their own string-table template with
                    // msgInfo as the argument; any other code passes msgInfo through unchanged.
                    if ("1003".Equals(taxResult.msgCode))
                    {
                        errMsg = string.Format(StringResources.StringTable.GetString(93418), taxResult.msgInfo);
                    }
                    else if ("1002".Equals(taxResult.msgCode))
                    {
                        errMsg = string.Format(StringResources.StringTable.GetString(93484), taxResult.msgInfo);
                    }
                    else if ("1004".Equals(taxResult.msgCode))
                    {
                        errMsg = string.Format(StringResources.StringTable.GetString(93550), taxResult.msgInfo);
                    }
                    else
                    {
                        errMsg = taxResult.msgInfo;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // After an exception, errMsg keeps whatever was set before the throw, often empty,
                // so callers only see false.
                PrintExceptionLogForET17002(ex, "");
                return false;
            }
        }
    }
}
