/*
 * Wraps three calls on the YCSBWebService singleton: NSSBVAT_UP sends a start and end period and
 * yields a UUID, and NSSBVAT_CX and NSSBVAT_XZ each take a UUID to query or download results. Each
 * call unwraps the same JSON envelope, with response holding returnData and returnStateInfo, and
 * the returnCode text deserialized into RtnStatusInfo. Data is read only when RTN_CODE is "Y".
 * Failures and exceptions are logged and turned into an empty uuid or an RTN_MSG dictionary entry,
 * so nothing is thrown to the caller. The small static helpers below cast loose objects to
 * DataRow, DateTime or string.
 */
using System.Data;
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using EvmeBex;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using System.Runtime.CompilerServices;
using static ETRIMP_Common.CommonFunctions;
using ETRIMP_Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CaldaNia;


namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IntelligentReportDataCheckLogic()
        {
        }
        #endregion




        #region 智能报表---数据核查
        /// <summary>
        /// 替换字符串方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Replace(string SqlStr)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b. A null argument throws NullReferenceException.
            return SqlStr.Replace("'", "''");
        }


        /// <summary>
        /// 进项免抵退办理接口--企业申报
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NSSBVAT_UP(string s_sbym, string e_sbym, out string uuid)
        {
            try
            {
                // Set first so the out value is already "" when RTN_DATA is missing or is an empty
                // array, paths where it is never reassigned.
                uuid = "";
                Entities.YCSBEntities.NSSBVATUPExpand nssbvatupExpand;
                nssbvatupExpand = new Entities.YCSBEntities.NSSBVATUPExpand();
                nssbvatupExpand.UUID = "";
                // Uses the session's YCPCPCODE when it is non-empty and falls back to CPCODE,
                // whereas the query and download calls take GlobalSystemParam.Cpcode instead.
                nssbvatupExpand.CPCODE = !string.IsNullOrEmpty(ETRIMP_Common.SysInformation.SysInfo.CurrentLoginSession.YCPCPCODE)
                    ? ETRIMP_Common.SysInformation.SysInfo.CurrentLoginSession.YCPCPCODE
                    : ETRIMP_Common.SysInformation.SysInfo.CurrentLoginSession.CPCODE;
                nssbvatupExpand.E_SBYM = e_sbym;
                nssbvatupExpand.S_SBYM = s_sbym;
                JObject res = YCSBWebService.Instance.NSSBVAT_UP(nssbvatupExpand);
                if (null != res)
                {
                    // Each level is re-parsed from its string form, and a missing key makes the
                    // indexer return null so ToString throws; that exception lands in the catch
                    // below.
                    JObject response = JObject.Parse(res["response"].ToString());
                    JObject returnData = JObject.Parse(response["returnData"].ToString());
                    JObject returnStateInfo = JObject.Parse(response["returnStateInfo"].ToString());
                    // The returnCode value is itself JSON for the status object, and only RTN_CODE
                    // "Y" counts as success.
                    Entities.EVBEVELEntities.RtnStatusInfo nssbvatInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>(returnStateInfo["returnCode"].ToString());
                    if (nssbvatInfo.RTN_CODE == "Y")
                    {
                        if (returnData["RTN_DATA"] != null)
                        {
                            JArray rtnDatas = JArray.Parse(returnData["RTN_DATA"].ToString());
                            if (rtnDatas.Count > 0)
                            {
                                // Only the first element of RTN_DATA is used, and any further
                                // entries are ignored.
                                JObject jsonRes = JObject.Parse(rtnDatas[0].ToString());
                                uuid = jsonRes["UUID"].ToString();
                            }
                        }
                    }
                    else
                    {
                        uuid = "";
                    }
                }
                else
                {
                    uuid = "";
                }
            }
            catch (Exception ex)
            {
                // Logs and swallows every failure, including parse errors, so callers must treat
                // an empty uuid as failure rather than expect an exception.
                WriteExceptionLog(ex, "上传进项免抵退数据异常");
                uuid = "";
            }
        }

        /// <summary>
        /// 进项免抵退办理接口--省级税务机关查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> NSSBVAT_CX(string uuid)
        {
            // Callers tell outcomes apart by key: RTN_MSG marks failure, RTN_DATA marks success,
            // and a success whose returnData lacks RTN_DATA returns an empty dictionary.
            Dictionary<string, string> dicrstrun = new Dictionary<string, string>();
            try
            {
                Entities.YCSBEntities.NSSBVATExpand nssbvatExpand = new Entities.YCSBEntities.NSSBVATExpand();
                nssbvatExpand.CPCODE = GlobalSystemParam.Cpcode;
                nssbvatExpand.UUID = uuid;
                JObject res = YCSBWebService.Instance.NSSBVAT_CX(nssbvatExpand);
                if (null != res)
                {
                    JObject response = JObject.Parse(res["response"].ToString());
                    JObject returnDatas = JObject.Parse(response["returnData"].ToString());
                    JObject returnStateInfo = JObject.Parse(response["returnStateInfo"].ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo nssbvatInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>(returnStateInfo["returnCode"].ToString());

                    if (nssbvatInfo.RTN_CODE == "Y")
                    {
                        if (returnDatas["RTN_DATA"] != null)
                        {
                            JArray rtnmessages = JArray.Parse(returnDatas["RTN_DATA"].ToString());
                            if (rtnmessages.Count > 0)
                            {
                                JObject rtnmessage = JObject.Parse(rtnmessages[0].ToString());
                                // Keyed by the UUID the service returns, e.g. a first element
                                // {"UUID":"u1","returnData":"x"} stores dicrstrun["u1"] = "x".
                                dicrstrun[rtnmessage["UUID"].ToString()] = rtnmessage["returnData"].ToString();
                            }
                            // Stored as raw JSON text even when the array is empty, so "[]" can
                            // appear here with no UUID entry beside it.
                            dicrstrun["RTN_DATA"] = returnDatas["RTN_DATA"].ToString();
                        }
                    }
                    else
                    {
                        // A null RTN_MSG throws on Length, so the catch then sets the generic
                        // exception message instead.
                        dicrstrun["RTN_MSG"] = nssbvatInfo.RTN_MSG.Length == 0 ? "调用省级税务机关失败" : nssbvatInfo.RTN_MSG;
                    }
                }
                else
                {
                    // A null reply from the service is reported with its own message, separate
                    // from a "not Y" status.
                    dicrstrun["RTN_MSG"] = "调用云申报备案失败";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "进项免抵退办理接口查询出现异常");
                dicrstrun["RTN_MSG"] = "进项免抵退办理接口查询出现异常";
            }
            return dicrstrun;
        }


        /// <summary>
        /// 进项免抵退办理接口--省级税务机关下载
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> NSSBVAT_XZ(string uuid)
        {
            Dictionary<string, string> dicrstrun = new Dictionary<string, string>();
            try
            {
                Entities.YCSBEntities.NSSBVATExpand nssbvatExpand = new Entities.YCSBEntities.NSSBVATExpand();
                nssbvatExpand.CPCODE = GlobalSystemParam.Cpcode;
                nssbvatExpand.UUID = uuid;
                JObject res = YCSBWebService.Instance.NSSBVAT_XZ(nssbvatExpand);
                if (null != res)
                {
                    JObject response = JObject.Parse(res["response"].ToString());
                    JObject returnDatas = JObject.Parse(response["returnData"].ToString());
                    JObject returnStateInfo = JObject.Parse(response["returnStateInfo"].ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo nssbvatInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>(returnStateInfo["returnCode"].ToString());

                    if (nssbvatInfo.RTN_CODE == "Y")
                    {
                        if (returnDatas["RTN_DATA"] != null)
                        {
                            // Unlike the query call, the download keeps RTN_DATA as unparsed text
                            // and adds no per-UUID entry.
                            dicrstrun["RTN_DATA"] = returnDatas["RTN_DATA"].ToString();
                        }
                    }
                    else
                    {
                        dicrstrun["RTN_MSG"] = nssbvatInfo.RTN_MSG.Length == 0 ? "调用省级税务机关失败" : nssbvatInfo.RTN_MSG;
                    }
                }
                else
                {
                    dicrstrun["RTN_MSG"] = "调用云申报备案失败";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "进项免抵退办理接口下载出现异常");
                dicrstrun["RTN_MSG"] = "进项免抵退办理接口下载出现异常";
            }
            return dicrstrun;
        }

        /// <summary>
        /// Throws InvalidCastException if c is not a DataRow, and DBNull in the first column yields
        /// "".
        /// </summary>
        private static string GetFirstFieldText(object c)
        {
            return ((DataRow)c)[0].ToString();
        }

        private static DateTime ConvertToDate(object c)
        {
            // A null input gives DateTime.MinValue, and a string is parsed with the current
            // culture, so the same text can convert differently on another locale.
            return Convert.ToDateTime(c);
        }

        private static DateTime ParseDateValue(object c)
        {
            // Same conversion as ConvertToDate, with the same null and culture behaviour.
            return Convert.ToDateTime(c);
        }

        private static DateTime CastToDateTime(object c)
        {
            // Same conversion as ConvertToDate.
            return Convert.ToDateTime(c);
        }

        private static DateTime ReadDateTime(object c)
        {
            // Same conversion as ConvertToDate.
            return Convert.ToDateTime(c);
        }

        private static string ReadRowString(object c)
        {
            // Field<string> returns null for DBNull and throws if the row has no DECL_PORT column.
            return ((DataRow)c).Field<string>("DECL_PORT");
        }

        private static string ReadRowText(object c)
        {
            // Reads the same DECL_PORT column as ReadRowString, with the same null and
            // missing-column behaviour.
            return ((DataRow)c).Field<string>("DECL_PORT");
        }

        private static bool IsEmptyValue(object c)
        {
            // True for null, DBNull and "", because Convert.ToString maps the first two to "".
            return string.IsNullOrEmpty(Convert.ToString(c));
        }

        private static bool IsBlankValue(object c)
        {
            // True when the value converts to non-empty text, the exact negation of IsEmptyValue.
            return !String.IsNullOrEmpty(Convert.ToString(Convert.ToString(c)));
        }

        private static string GetCodeExemptText(object c)
        {
            // Converts the result of AsCodeExempt to text.
            return Convert.ToString(AsCodeExempt(c));
        }

        private static string ToTextValue(object c)
        {
            // Same conversion as GetCodeExemptText.
            return Convert.ToString(AsCodeExempt(c));
        }

        private static MatchedPair<string, string> CreateInvoiceKeyPair(object c, object e)
        {
            // The pair takes the invoice number from the second argument (inv_no) and tssb_ID from
            // the first, so the argument order is reversed relative to the pair's order. Either
            // cast throws InvalidCastException on the wrong type.
            return new MatchedPair<string, string>(((CustomsDeclarationForExport)e).inv_no, ((DetailEntities.WM.ExportDetailDeclarationEntity)c).tssb_ID);
        }
    }
    #endregion
}
