/*
 * Sends five kinds of request to a remote web service, one per method, and every method builds the
 * same JSON envelope. The methods differ in the transaction id they look up and the expand object
 * they carry, and the existence query also checks each table row first. Each method prepares the
 * SOAP header and fetches a transaction token. An empty token returns null, and a token containing
 * the LookupString(390) marker is parsed and returned as the reply without calling the service.
 * Otherwise the expand is stamped with ExpandKey and placed in a Head with serviceCode, the area
 * code, the token, a new GUID sequence and the current time. The Head is wrapped in ServiceBody
 * and ServiceEntity, serialized, sent through InvokeWebService, and the reply text is parsed into
 * a JObject.
 */
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using ETRIMP_Common;
using Newtonsoft.Json.Linq;
using System;

namespace CaldaNia
{
    public partial class YCSBWebService
    {
        /// <summary>
        /// 少数民族待遇数据上传
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        public JObject ZFJK_TSSB_DATA_UP(ZFJKTssbDataUploadExpand expand)
        {
            #region 接口调用公参
            String tran_Token;

            Head inHead = null;
            ServiceBody inBody = null;
            ServiceEntity inEntiy = null;
            string strInEntiy = null;
            string strOutEntiy = null;
            #endregion

            // Runs before GET_TRAN_TOKEN, and every method here keeps that order, so a new method
            // should prepare the header ahead of the token request too.
            InitSoapHeader();

            #region token校验
            //获取令牌
            tran_Token = GET_TRAN_TOKEN();
            // A null or empty token ends the call with null, so callers must handle a null JObject
            // as well as a parsed reply.
            if (String.IsNullOrEmpty(tran_Token))
            {
                return null;
            }
            // When the token text contains the LookupString(390) marker it is not used as a token.
            // The text itself is parsed as JSON and handed back to the caller in place of a
            // service response. The (JObject) cast throws InvalidCastException if that text parses
            // to some other JSON type, such as an array.
            if (ContainsText(tran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(tran_Token);
            }
            #endregion

            #region 获取数据
            // The expand is stamped with ExpandKey before SetHeadExpand attaches it further down,
            // so the code is in place by the time the envelope is serialized.
            SetExpandCpCode(expand, ExpandKey);

            inHead = new Head();
            SetHeadChannelId(inHead, serviceCode);
            // The transaction id chosen here, together with the expand type, is what sets this
            // request apart from the other four. The rest of the head is built the same way in
            // each of them.
            SetHeadTranId(inHead, LookupString(1708));
            SetHeadTranSwCode(inHead, GlobalSystemParam.TheAreaCode);
            SetHeadToken(inHead, tran_Token);
            // Each request gets a fresh GUID as its sequence. LookupString(352) must be a format
            // specifier that Guid.ToString accepts, or a FormatException is thrown before anything
            // is sent.
            SetHeadTranSeq(inHead, Guid.NewGuid().ToString((string)LookupString(352)));
            // GetCurrentTime() is formatted with the pattern from LookupString(358), and every
            // method uses the same pattern.
            SetHeadTranDate(inHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            // The status code and message, like the two paging fields below, are set explicitly to
            // empty strings rather than left at their defaults.
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(inHead, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(inHead, dataInfo);

            SetHeadExpand(inHead, expand);

            inBody = new ServiceBody();
            SetBodyHead(inBody, inHead);
            // The body is an empty Body, so all request data travels in the head, inside the
            // expand.
            SetServiceBodyBody(inBody, new Body());

            inEntiy = new ServiceEntity();
            SetServiceEntityService(inEntiy, inBody);
            #endregion

            // The (string) cast throws InvalidCastException if SerializeToJson returns a
            // non-string object, and a null result passes through as null.
            strInEntiy = (string)SerializeToJson(inEntiy);

            #region 业务逻辑处理
            // InvokeWebService sends the serialized envelope and returns the reply text that is
            // parsed on the next step.
            strOutEntiy = InvokeWebService(strInEntiy);
            #endregion

            // The reply is parsed into a JObject, and the cast throws if the service answers with
            // a JSON value that is not an object.
            return (JObject)ParseJsonObject(strOutEntiy);
        }

        /// <summary>
        /// 电子证明上传
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        public JObject DLZM_UP(DLZMUploadExpand expand)
        {
            #region 接口调用公参
            String tran_Token;

            Head inHead = null;
            ServiceBody inBody = null;
            ServiceEntity inEntiy = null;
            string strInEntiy = null;
            string strOutEntiy = null;
            #endregion

            InitSoapHeader();

            #region token校验
            //获取令牌
            tran_Token = GET_TRAN_TOKEN();
            if (String.IsNullOrEmpty(tran_Token))
            {
                // This early return happens before SetExpandCpCode, so on this path the caller's
                // DLZMUploadExpand is left untouched.
                return null;
            }
            if (ContainsText(tran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(tran_Token);
            }
            #endregion

            #region 获取数据
            SetExpandCpCode(expand, ExpandKey);

            inHead = new Head();
            SetHeadChannelId(inHead, serviceCode);
            // Apart from this transaction id and the DLZMUploadExpand parameter, the envelope
            // matches the one built in ZFJK_TSSB_DATA_UP step for step.
            SetHeadTranId(inHead, LookupString(1746));
            SetHeadTranSwCode(inHead, GlobalSystemParam.TheAreaCode);
            SetHeadToken(inHead, tran_Token);
            SetHeadTranSeq(inHead, Guid.NewGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(inHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(inHead, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(inHead, dataInfo);

            SetHeadExpand(inHead, expand);

            inBody = new ServiceBody();
            SetBodyHead(inBody, inHead);
            SetServiceBodyBody(inBody, new Body());

            inEntiy = new ServiceEntity();
            SetServiceEntityService(inEntiy, inBody);
            #endregion

            strInEntiy = (string)SerializeToJson(inEntiy);

            #region 业务逻辑处理
            strOutEntiy = InvokeWebService(strInEntiy);
            #endregion

            // The parsed reply is returned as is, and any status it carries is left for the caller
            // to inspect.
            return (JObject)ParseJsonObject(strOutEntiy);
        }

        /// <summary>
        /// 电子证明查询
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        public JObject DLZM_SEL(DLZMQueryExpand expand)
        {
            #region 接口调用公参
            String tran_Token;

            Head inHead = null;
            ServiceBody inBody = null;
            ServiceEntity inEntiy = null;
            string strInEntiy = null;
            string strOutEntiy = null;
            #endregion

            InitSoapHeader();

            #region token校验
            //获取令牌
            tran_Token = GET_TRAN_TOKEN();
            if (String.IsNullOrEmpty(tran_Token))
            {
                return null;
            }
            if (ContainsText(tran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(tran_Token);
            }
            #endregion

            #region 获取数据
            SetExpandCpCode(expand, ExpandKey);

            inHead = new Head();
            SetHeadChannelId(inHead, serviceCode);
            // DLZM_DOWN takes the same DLZMQueryExpand type, so the transaction id looked up here
            // is the only thing in the envelope that tells the two requests apart.
            SetHeadTranId(inHead, LookupString(1778));
            SetHeadTranSwCode(inHead, GlobalSystemParam.TheAreaCode);
            SetHeadToken(inHead, tran_Token);
            SetHeadTranSeq(inHead, Guid.NewGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(inHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(inHead, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(inHead, dataInfo);

            SetHeadExpand(inHead, expand);

            inBody = new ServiceBody();
            SetBodyHead(inBody, inHead);
            SetServiceBodyBody(inBody, new Body());

            inEntiy = new ServiceEntity();
            SetServiceEntityService(inEntiy, inBody);
            #endregion

            strInEntiy = (string)SerializeToJson(inEntiy);

            #region 业务逻辑处理
            strOutEntiy = InvokeWebService(strInEntiy);
            #endregion

            return (JObject)ParseJsonObject(strOutEntiy);
        }

        /// <summary>
        /// 下载电子证明附件
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        public JObject DLZM_DOWN(DLZMQueryExpand expand)
        {
            #region 接口调用公参
            String tran_Token;

            Head inHead = null;
            ServiceBody inBody = null;
            ServiceEntity inEntiy = null;
            string strInEntiy = null;
            string strOutEntiy = null;
            #endregion

            InitSoapHeader();

            #region token校验
            //获取令牌
            tran_Token = GET_TRAN_TOKEN();
            if (String.IsNullOrEmpty(tran_Token))
            {
                return null;
            }
            if (ContainsText(tran_Token, LookupString(390)))
            {
                // As in every method, the marker check sits between the empty-token check and the
                // envelope build. A marked token therefore never reaches InvokeWebService.
                return (JObject)ParseJsonObject(tran_Token);
            }
            #endregion

            #region 获取数据
            SetExpandCpCode(expand, ExpandKey);

            inHead = new Head();
            SetHeadChannelId(inHead, serviceCode);
            // The rest of this method repeats DLZM_SEL line for line, with only this lookup index
            // changed.
            SetHeadTranId(inHead, LookupString(1810));
            SetHeadTranSwCode(inHead, GlobalSystemParam.TheAreaCode);
            SetHeadToken(inHead, tran_Token);
            SetHeadTranSeq(inHead, Guid.NewGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(inHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(inHead, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(inHead, dataInfo);

            SetHeadExpand(inHead, expand);

            inBody = new ServiceBody();
            SetBodyHead(inBody, inHead);
            SetServiceBodyBody(inBody, new Body());

            inEntiy = new ServiceEntity();
            SetServiceEntityService(inEntiy, inBody);
            #endregion

            strInEntiy = (string)SerializeToJson(inEntiy);

            #region 业务逻辑处理
            strOutEntiy = InvokeWebService(strInEntiy);
            #endregion

            // The reply is returned without further processing, so whatever the JObject holds is
            // passed straight to the caller.
            return (JObject)ParseJsonObject(strOutEntiy);
        }

        /// <summary>
        /// 电子证明是否存在查询
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        public JObject DLZM_Exist_Query(DLZMExistExpand expand)
        {
            #region 接口调用公参
            String tran_Token;

            Head inHead = null;
            ServiceBody inBody = null;
            ServiceEntity inEntiy = null;
            string strInEntiy = null;
            string strOutEntiy = null;
            #endregion

            InitSoapHeader();

            #region token校验
            //获取令牌
            tran_Token = GET_TRAN_TOKEN();
            if (String.IsNullOrEmpty(tran_Token))
            {
                return null;
            }
            if (ContainsText(tran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(tran_Token);
            }
            #endregion

            #region 获取数据
            SetExpandCpCode(expand, ExpandKey);
            // CheckDlzmExist runs on each row of expand.TABLE after the code is stamped and before
            // the head is built, so every row has been through it by the time the expand is
            // attached. An empty TABLE skips the checks, and the request is still sent.
            expand.TABLE.ForEach(CheckDlzmExist);

            // From here on, the head is assembled exactly as in the other methods, using the same
            // status, paging and expand steps.
            inHead = new Head();
            SetHeadChannelId(inHead, serviceCode);
            SetHeadTranId(inHead, LookupString(1810));
            SetHeadTranSwCode(inHead, GlobalSystemParam.TheAreaCode);
            SetHeadToken(inHead, tran_Token);
            SetHeadTranSeq(inHead, Guid.NewGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(inHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(inHead, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(inHead, dataInfo);

            SetHeadExpand(inHead, expand);

            inBody = new ServiceBody();
            SetBodyHead(inBody, inHead);
            SetServiceBodyBody(inBody, new Body());

            inEntiy = new ServiceEntity();
            SetServiceEntityService(inEntiy, inBody);
            #endregion

            strInEntiy = (string)SerializeToJson(inEntiy);

            #region 业务逻辑处理
            strOutEntiy = InvokeWebService(strInEntiy);
            #endregion

            // The caller gets the parsed reply, the null from an empty token, or the parsed marked
            // token, the same three outcomes as the other methods.
            return (JObject)ParseJsonObject(strOutEntiy);
        }
    }
}
