/*
 * Each public method here runs one three-step job against YCSBWebService and blocks the calling
 * thread until it finishes. First it submits a request (an UP call). Then it sleeps and polls with
 * a query (a SEL call) until the first "reture_db" record reports code 200 or 300. Last it
 * downloads the result (a DOWN call) and wraps the returned file name and attachment in an
 * FkResultEntity as the body of an InterfaceResultEntity. Every outcome is a string code: "400"
 * for a null response or an empty download list, the server RTN_CODE when a status is not "200",
 * "300" when the job reports 300, "201" when no file name comes back, and "0" when an exception is
 * caught. The methods share no fields; they meet only through the YCSBWebService.Instance
 * singleton and GlobalSystemParam.
 */
using System;
using System.Linq;
using ETRIMP_Common;
using Entities;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace CaldaNia
{
    /// <summary>
    /// Holds no state of its own, so an instance can be reused; each method builds its request
    /// objects fresh and returns a new InterfaceResultEntity.
    /// </summary>
    public class OnlineAsynDownloadProcessing
    {
        /// <summary>
        /// 下载预征缺失票号：【WS058】下载预征缺失发票号统一接口
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="sbym"></param>
        /// <returns></returns>
        public InterfaceResultEntity DownloadYzqFk(string cpcode, string sbym)
        {
            // Starts with code and msg unset; every early return below fills both before handing
            // this object back.
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            try
            {
                //【WS006】预征缺失上传申请
                TsfkUpExpand uploadExpand = new TsfkUpExpand();
                // The same cpcode goes into both CPCODE and FK_CPCODE, so the caller's company is
                // both sender and subject of the request.
                uploadExpand.CPCODE = cpcode;
                uploadExpand.FK_CPCODE = cpcode;
                uploadExpand.FK_SB_YM = sbym;
                // No batch number is sent; the period is identified only by sbym.
                uploadExpand.FK_SB_PC = "";
                // The service result is cast to JObject, so a response of another JToken type
                // throws InvalidCastException and ends in the catch block with code "0".
                JObject result = (JObject)YCSBWebService.Instance.TSFK_UP(uploadExpand);
                // A null response is taken as a transport failure and reported as "400" with
                // SEND_ERROR, without reading any status.
                if (result == null)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                // The payload under "d" is read through its text form and parsed again, so this
                // works whether "d" holds a JSON string or a nested object; if "d" is missing, the
                // indexer yields null and the ToString call throws into the catch block.
                JObject jobject = JObject.Parse(result["d"].ToString());
                JObject status = JObject.Parse(jobject["status"].ToString());
                // The status block is nested as d.status.info, and RtnStatusInfo supplies the
                // RTN_CODE and RTN_MSG pair that each later check reads.
                RtnStatusInfo entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                int qse = 200;//正常
                // The check is an ordinal string comparison against "200", so a code such as "
                // 200" or a null RTN_CODE counts as a failure; in that case the server's own code
                // and message are passed back unchanged.
                if (!qse.ToString().Equals(entity.RTN_CODE))//状态代码：200
                {
                    resultEntity.code = entity.RTN_CODE;
                    resultEntity.msg = entity.RTN_MSG;
                    return resultEntity;
                }
                bool flag = true;
                // The loop ends only when the first query record reports "200", or when a return
                // leaves the method: a null response, a non-200 status, a record code of "300", or
                // an exception. There is no count of attempts.
                while (flag)
                {
                    // The 20-second wait comes before every query, including the first. For
                    // example, a job whose record first shows "200" on the third query returns
                    // after about 60 seconds plus the time of four service calls.
                    Thread.Sleep(20000);
                    //【WS057】预征缺失发票回写查询
                    YzqFKQueryExpand yzqexpand = new YzqFKQueryExpand();
                    yzqexpand.CPCODE = cpcode;
                    yzqexpand.FK_CPCODE = cpcode;
                    // The query carries only the company code, so the server must match it to the
                    // request submitted above by company alone.
                    result = (JObject)YCSBWebService.Instance.TSFK_SEL(yzqexpand);
                    if (result == null)
                    {
                        resultEntity.code = 400.ToString();
                        resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                        return resultEntity;
                    }
                    // Each pass reuses jobject, status and entity, so after the loop entity holds
                    // the status of the last query.
                    jobject = JObject.Parse(result["d"].ToString());
                    status = JObject.Parse(jobject["status"].ToString());
                    entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                    if (!qse.ToString().Equals(entity.RTN_CODE))
                    {
                        resultEntity.code = entity.RTN_CODE;
                        resultEntity.msg = entity.RTN_MSG;
                        return resultEntity;
                    }
                    JObject data = JObject.Parse(jobject["data"].ToString());
                    // "reture_db" is the array key in every response of this service, and only its
                    // first element is ever read.
                    JArray array = JArray.Parse(data["reture_db"].ToString());
                    // An empty array, or a first record whose code is neither "300" nor "200",
                    // leaves flag true, so the method waits and queries again.
                    if (array.Count > 0)
                    {
                        jobject = JObject.Parse(array[0].ToString());
                        // A record code of "300" stops the job at once: the result code is "300",
                        // but the message comes from the query's status info, whose RTN_CODE has
                        // just passed as "200".
                        if ("300".Equals(jobject["code"].ToString()))
                        {
                            resultEntity.code = 300.ToString();
                            resultEntity.msg = entity.RTN_MSG;
                            return resultEntity;
                        }
                        // Only "200" in the record lets control go on to the download step.
                        if ("200".Equals(jobject["code"].ToString()))
                        {
                            flag = false;
                        }
                    }
                }
                //【WS058】下载预征缺失发票号统一接口
                YzqFKQueryExpand yzqexpanddown = new YzqFKQueryExpand();
                yzqexpanddown.CPCODE = cpcode;
                yzqexpanddown.FK_CPCODE = cpcode;
                // The download request is built the same way as the query, again with no period or
                // batch field.
                result = (JObject)YCSBWebService.Instance.TSFK_DOWN(yzqexpanddown);
                if (result == null)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(result["d"].ToString());
                status = JObject.Parse(jobject["status"].ToString());
                // Unlike the two earlier steps, the download status is not checked against "200";
                // its RTN_CODE and RTN_MSG are only copied into a successful result.
                entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                JObject downData = JObject.Parse(jobject["data"].ToString());
                // The record list is parsed before anything else is read, so a download response
                // without "data" or "reture_db" throws into the catch block instead of giving
                // "400".
                JArray array_fk = JArray.Parse(downData["reture_db"].ToString());
                // An answer that carries no records is reported with the same "400" and SEND_ERROR
                // as a failed call, so the caller cannot tell the two apart by code.
                if (array_fk.Count <= 0)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(array_fk[0].ToString());
                // The raw text is checked for "FkFileName" first because the JObject indexer
                // returns null for a missing key and the ToString call would throw; thanks to the
                // short circuit of &&, a present but empty name falls through to "201" as well.
                if (array_fk[0].ToString().Contains("FkFileName") && jobject["FkFileName"].ToString().Length > 0)
                {
                    FkResultEntity fkresult = new FkResultEntity();
                    fkresult.fileName = jobject["FkFileName"].ToString();
                    // FkFileAtt is read without a guard; if the record has a name but no
                    // attachment, the null ToString call throws and the method returns "0" from
                    // the catch block.
                    fkresult.Attachment = jobject["FkFileAtt"].ToString();
                    // On success the code is the download status code, normally "200", and body is
                    // the only place the file data is returned.
                    resultEntity.code = entity.RTN_CODE;
                    resultEntity.msg = entity.RTN_MSG;
                    resultEntity.body = fkresult;
                    return resultEntity;
                }
                // "201" with KQ_FK means the job finished and the download had records, but the
                // first one carried no file name.
                resultEntity.code = 201.ToString();
                resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.KQ_FK.ToString();
            }
            catch (Exception e)
            {
                // Every exception from parsing, casting, the service calls or Thread.Sleep ends
                // here: it is logged, then code becomes "0" and the message joins the ERROR name,
                // fixed text and e.Message.
                CommonFunctions.WriteExceptionLog(e, "预征缺失 服务驱动");
                resultEntity.code = 0.ToString();
                resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.ERROR.ToString() + "：预征缺失获取失败！" + e.Message;
            }
            return resultEntity;
        }

        /// <summary>
        /// 下载代征缺失：【WS060】下载代征缺失发票号统一接口
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="sbym"></param>
        /// <param name="dztype"></param>
        /// <returns></returns>
        public InterfaceResultEntity DownloadDZYzqFk(string cpcode, string sbym, string dztype)
        {
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            try
            {
                // Runs the same submit, poll and download sequence as DownloadYzqFk, through the
                // DZFK calls, and adds dztype to the request.
                DzfkUpExpand dzexpand = new DzfkUpExpand();
                dzexpand.CPCODE = cpcode;
                dzexpand.FK_CPCODE = cpcode;
                dzexpand.FK_SB_YM = sbym;
                // dztype is sent only with this first request; the later query and download
                // requests carry just the company code.
                dzexpand.DZTYPE = dztype;
                // The null check, the "200" status check and the unwrapping through d, status and
                // info that follow match the first method step for step.
                JObject result = (JObject)YCSBWebService.Instance.DZFK_UP(dzexpand);
                if (result == null)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                JObject jobject = JObject.Parse(result["d"].ToString());
                JObject status = JObject.Parse(jobject["status"].ToString());
                RtnStatusInfo entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                int qse = 200;//正常
                if (!qse.ToString().Equals(entity.RTN_CODE))//状态代码：200
                {
                    resultEntity.code = entity.RTN_CODE;
                    resultEntity.msg = entity.RTN_MSG;
                    return resultEntity;
                }
                bool flag = true;
                // Same polling rules as above: a 20-second wait before each query, "200" in the
                // first record to go on, "300" to stop, and anything else to wait again.
                while (flag)
                {
                    Thread.Sleep(20000);
                    //【WS059】代征缺失发票回写查询
                    YzqFKQueryExpand yzqexpand = new YzqFKQueryExpand();
                    yzqexpand.CPCODE = cpcode;
                    yzqexpand.FK_CPCODE = cpcode;
                    // The query reuses the YzqFKQueryExpand type, with only CPCODE and FK_CPCODE
                    // set.
                    result = (JObject)YCSBWebService.Instance.DZFK_SEL(yzqexpand);
                    if (result == null)
                    {
                        resultEntity.code = 400.ToString();
                        resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                        return resultEntity;
                    }
                    jobject = JObject.Parse(result["d"].ToString());
                    status = JObject.Parse(jobject["status"].ToString());
                    entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                    if (!qse.ToString().Equals(entity.RTN_CODE))
                    {
                        resultEntity.code = entity.RTN_CODE;
                        resultEntity.msg = entity.RTN_MSG;
                        return resultEntity;
                    }
                    JObject data = JObject.Parse(jobject["data"].ToString());
                    JArray array = JArray.Parse(data["reture_db"].ToString());
                    if (array.Count > 0)
                    {
                        jobject = JObject.Parse(array[0].ToString());
                        if ("300".Equals(jobject["code"].ToString()))
                        {
                            resultEntity.code = 300.ToString();
                            resultEntity.msg = entity.RTN_MSG;
                            return resultEntity;
                        }
                        if ("200".Equals(jobject["code"].ToString()))
                        {
                            flag = false;
                        }
                    }
                }
                //【WS060】下载代征缺失发票号统一接口
                YzqFKQueryExpand yzqexpand_down = new YzqFKQueryExpand();
                yzqexpand_down.CPCODE = cpcode;
                yzqexpand_down.FK_CPCODE = cpcode;
                // As in the first method, the download status is copied into the result rather
                // than checked, and an empty record list yields "400".
                result = (JObject)YCSBWebService.Instance.DZFK_DOWN(yzqexpand_down);
                if (result == null)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(result["d"].ToString());
                status = JObject.Parse(jobject["status"].ToString());
                entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                JObject downData = JObject.Parse(jobject["data"].ToString());
                JArray array_fk = JArray.Parse(downData["reture_db"].ToString());
                if (array_fk.Count <= 0)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(array_fk[0].ToString());
                // The same name guard applies: a missing or empty FkFileName gives "201", while a
                // missing FkFileAtt behind a non-empty name throws into the catch block.
                if (array_fk[0].ToString().Contains("FkFileName") && jobject["FkFileName"].ToString().Length > 0)
                {
                    FkResultEntity fkresult = new FkResultEntity();
                    fkresult.fileName = jobject["FkFileName"].ToString();
                    fkresult.Attachment = jobject["FkFileAtt"].ToString();
                    resultEntity.code = entity.RTN_CODE;
                    resultEntity.msg = entity.RTN_MSG;
                    resultEntity.body = fkresult;
                    return resultEntity;
                }
                resultEntity.code = 201.ToString();
                resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.KQ_FK.ToString();
            }
            catch (Exception e)
            {
                // The log text and error message are the same ones used by DownloadYzqFk, so
                // entries from the two methods share one label.
                CommonFunctions.WriteExceptionLog(e, "预征缺失 服务驱动");
                resultEntity.code = 0.ToString();
                resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.ERROR.ToString() + "：预征缺失获取失败！" + e.Message;
            }
            return resultEntity;
        }

        /// <summary>
        /// 下载对象取得方法：【WS026】自然人发票取得请求
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public InterfaceResultEntity DownloadFp(string cpcode, string startTime, string endTime)
        {
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            try
            {
                //自然人发票取得请求
                RZFPUploadExpand uploadExpand = new RZFPUploadExpand();
                uploadExpand.CPCODE = cpcode;
                uploadExpand.FK_CPCODE = cpcode;
                // The request is bounded by startTime and endTime, passed as strings with no
                // parsing or range check, so their format is left to the service.
                uploadExpand.FK_KP_DATE_B = startTime;
                uploadExpand.FK_KP_DATE_E = endTime;

                // From here on the three steps have the same shape as the methods above, using the
                // RZFP calls.
                JObject result = (JObject)YCSBWebService.Instance.RZFP_UP(uploadExpand);
                if (result == null)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                JObject jobject = JObject.Parse(result["d"].ToString());
                JObject status = JObject.Parse(jobject["status"].ToString());
                RtnStatusInfo entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                int qse = 200;//正常
                if (!qse.ToString().Equals(entity.RTN_CODE))
                {
                    resultEntity.code = entity.RTN_CODE;
                    resultEntity.msg = entity.RTN_MSG;
                    return resultEntity;
                }
                bool flag = true;
                while (flag)
                {
                    // Polling follows the same rules: a 20-second wait first, then continue only
                    // on "200" in the first record and stop on "300".
                    Thread.Sleep(20000);
                    //【WS027】自然人发票下载接收通知
                    RZFPQueryExpand fydqueryexpand = new RZFPQueryExpand();
                    fydqueryexpand.CPCODE = cpcode;
                    fydqueryexpand.FK_CPCODE = cpcode;
                    // The query again carries only the company code, with no date range.
                    result = (JObject)YCSBWebService.Instance.RZFP_SEL(fydqueryexpand);
                    if (result == null)
                    {
                        resultEntity.code = 400.ToString();
                        resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                        return resultEntity;
                    }
                    jobject = JObject.Parse(result["d"].ToString());
                    status = JObject.Parse(jobject["status"].ToString());
                    entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                    if (!qse.ToString().Equals(entity.RTN_CODE))
                    {
                        resultEntity.code = entity.RTN_CODE;
                        resultEntity.msg = entity.RTN_MSG;
                        return resultEntity;
                    }
                    JObject data = JObject.Parse(jobject["data"].ToString());
                    JArray array = JArray.Parse(data["reture_db"].ToString());
                    if (array.Count > 0)
                    {
                        jobject = JObject.Parse(array[0].ToString());
                        if ("300".Equals(jobject["code"].ToString()))
                        {
                            resultEntity.code = 300.ToString();
                            resultEntity.msg = entity.RTN_MSG;
                            return resultEntity;
                        }
                        if ("200".Equals(jobject["code"].ToString()))
                        {
                            flag = false;
                        }
                    }
                }

                //【WS028】自然人发票下载统一接口
                RZFPQueryExpand rzfpdown = new RZFPQueryExpand();
                rzfpdown.CPCODE = cpcode;
                rzfpdown.FK_CPCODE = cpcode;
                // The download request is a fresh RZFPQueryExpand with the same two company fields
                // as the query.
                result = (JObject)YCSBWebService.Instance.RZFP_DOWN(rzfpdown);
                if (result == null)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(result["d"].ToString());
                status = JObject.Parse(jobject["status"].ToString());
                entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                JObject downData = JObject.Parse(jobject["data"].ToString());
                JArray array_fk = JArray.Parse(downData["reture_db"].ToString());
                if (array_fk.Count <= 0)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(array_fk[0].ToString());
                // A file name and attachment are returned the same way as in the methods above,
                // with the download status code as the result code.
                if (array_fk[0].ToString().Contains("FkFileName") && jobject["FkFileName"].ToString().Length > 0)
                {
                    FkResultEntity fkresult = new FkResultEntity();
                    fkresult.fileName = jobject["FkFileName"].ToString();
                    fkresult.Attachment = jobject["FkFileAtt"].ToString();
                    resultEntity.code = entity.RTN_CODE;
                    resultEntity.msg = entity.RTN_MSG;
                    resultEntity.body = fkresult;
                    return resultEntity;
                }
                resultEntity.code = 201.ToString();
                resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.KQ_FK.ToString();
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "自然人发票请求 服务驱动");
                resultEntity.code = 0.ToString();
                // The message here holds only fixed text, without the ERROR prefix or e.Message,
                // so the cause is found only in the log written just above.
                resultEntity.msg = "：自然人发票请求失败！";
            }
            return resultEntity;
        }

        /// <summary>
        /// 下载对象取得方法：【WS054】打印数据取得请求
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="dlzmNo"></param>
        /// <returns></returns>
        public InterfaceResultEntity DownloadDLZM(string cpcode, string startTime, string endTime, string dlzmNo)
        {
            // The job id is kept outside the try block because the submit step issues it and both
            // the query and the download must send it back.
            string uuid = string.Empty;
            InterfaceResultEntity resultEntity = new InterfaceResultEntity();
            try
            {
                //发票打印数据取得请求
                DLZMUploadExpand uploadExpand = new DLZMUploadExpand();
                // The submit and download requests take the company code from
                // GlobalSystemParam.Cpcode, while the query uses the cpcode argument, so the
                // cpcode argument reaches only the query.
                uploadExpand.CPCODE = GlobalSystemParam.Cpcode;
                uploadExpand.START_LJ_DATE = startTime;
                uploadExpand.END_LJ_DATE = endTime;
                // dlzmNo and the two date bounds are sent only with this first request; later
                // steps refer to the job by its id alone.
                uploadExpand.DLZM_NO = dlzmNo;
                JObject result = (JObject)YCSBWebService.Instance.DLZM_UP(uploadExpand);
                if (result == null)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                JObject jobject = JObject.Parse(result["d"].ToString());
                JObject status = JObject.Parse(jobject["status"].ToString());
                RtnStatusInfo entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                int qse = 200;//正常
                if (!qse.ToString().Equals(entity.RTN_CODE))//状态代码：200
                {
                    resultEntity.code = entity.RTN_CODE;
                    resultEntity.msg = entity.RTN_MSG;
                    return resultEntity;
                }
                JObject upData = JObject.Parse(jobject["data"].ToString());
                JArray array = JArray.Parse(upData["reture_db"].ToString());
                // Unlike the other submit steps, this one reads records from the response, and an
                // empty list is reported as "400", because without a record there is no id to poll
                // with.
                if (array.Count <= 0)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(array[0].ToString());
                // UUID_DLZM is read from the first record; if it is missing, the null ToString
                // call throws and the method returns "0" from the catch block.
                uuid = jobject["UUID_DLZM"].ToString();
                bool flag = true;
                while (flag)
                {
                    Thread.Sleep(20000);

                    //发票打印查询接收通知
                    DLZMQueryExpand querydlzmexpand = new DLZMQueryExpand();
                    querydlzmexpand.CPCODE = cpcode;
                    // Passing the id lets the query name one job, not only the company as in the
                    // other methods.
                    querydlzmexpand.UUID = uuid;
                    result = (JObject)YCSBWebService.Instance.DLZM_SEL(querydlzmexpand);
                    if (result == null)
                    {
                        resultEntity.code = 400.ToString();
                        resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                        return resultEntity;
                    }
                    jobject = JObject.Parse(result["d"].ToString());
                    status = JObject.Parse(jobject["status"].ToString());
                    entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                    if (!qse.ToString().Equals(entity.RTN_CODE))
                    {
                        resultEntity.code = entity.RTN_CODE;
                        resultEntity.msg = entity.RTN_MSG;
                        return resultEntity;
                    }
                    JObject data = JObject.Parse(jobject["data"].ToString());
                    JArray array_sel = JArray.Parse(data["reture_db"].ToString());
                    // A first record code of "300" ends the method with "300"; "200" moves on to
                    // the download; an empty list or any other code means another 20-second wait.
                    if (array_sel.Count > 0)
                    {
                        jobject = JObject.Parse(array_sel[0].ToString());
                        if ("300".Equals(jobject["code"].ToString()))
                        {
                            resultEntity.code = 300.ToString();
                            resultEntity.msg = entity.RTN_MSG;
                            return resultEntity;
                        }
                        if ("200".Equals(jobject["code"].ToString()))
                        {
                            flag = false;
                        }
                    }
                }

                //发票打印结果下载请求
                DLZMQueryExpand querydlzmdown = new DLZMQueryExpand();
                // The download pairs the global company code with the same id the query used.
                querydlzmdown.CPCODE = GlobalSystemParam.Cpcode;
                querydlzmdown.UUID = uuid;
                // From here the handling matches the other methods: the status is copied, an empty
                // list gives "400", a file name gives a body, and no name gives "201".
                result = (JObject)YCSBWebService.Instance.DLZM_DOWN(querydlzmdown);
                if (result == null)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(result["d"].ToString());
                status = JObject.Parse(jobject["status"].ToString());
                entity = JsonConvert.DeserializeObject<RtnStatusInfo>(status["info"].ToString());
                JObject downData = JObject.Parse(jobject["data"].ToString());
                JArray array_fk = JArray.Parse(downData["reture_db"].ToString());
                if (array_fk.Count <= 0)
                {
                    resultEntity.code = 400.ToString();
                    resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.SEND_ERROR.ToString();
                    return resultEntity;
                }
                jobject = JObject.Parse(array_fk[0].ToString());
                if (array_fk[0].ToString().Contains("FkFileName") && jobject["FkFileName"].ToString().Length > 0)
                {
                    FkResultEntity fkresult = new FkResultEntity();
                    fkresult.fileName = jobject["FkFileName"].ToString();
                    fkresult.Attachment = jobject["FkFileAtt"].ToString();
                    resultEntity.code = entity.RTN_CODE;
                    resultEntity.msg = entity.RTN_MSG;
                    resultEntity.body = fkresult;
                    return resultEntity;
                }
                resultEntity.code = 201.ToString();
                resultEntity.msg = CommonEnum.InterfaceResultCodeEnum.KQ_FK.ToString();
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "打letter.印请求 服务驱动");
                resultEntity.code = 0.ToString();
                // As in DownloadFp, the caught exception's message is not added to the result;
                // only the log written above keeps it.
                resultEntity.msg = "：打letter.印请求失败！";
            }
            return resultEntity;
        }
    }
}
