using System;
using System.Collections.Generic;
using Entities.YCSBEntities;
using ETRIMP_Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ETRIMP_BusinessLogic
{
    /// <summary>the reply of the XTAi detail download (006's data check reads resultList as JSON lines)</summary>
    public class DQReturnEntity
    {
        public object resultList { get; set; }
    }

    /// <summary>
    /// The XTAi detail download of 006's data check and its debug switch, written from their callers after
    /// XtaiDownLoadMXToJaldaza (PlatformProcessing.CmcodeLibraryAndCaCheck).
    /// </summary>
    public partial class PlatformProcessing
    {
        /// <summary>set by the data check when the template columns are shown</summary>
        public static bool IsDebugMode { get; private set; }

        public void DebugMode(bool on)
        {
            IsDebugMode = on;
        }

        /// <summary>
        /// downloads the customs detail lines of the enterprise through the XTAi interface: "DataTable" holds a
        /// DQReturnEntity on success, "ResultMsg" the message otherwise
        /// </summary>
        public Dictionary<string, object> XtaiDownLoadMXToDQ()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            try
            {
                JaldazaMxConfirmInputEntity input = new JaldazaMxConfirmInputEntity();
                input.qyId = GlobalSystemParam.XTTSAISettings.qyId;
                input.yhId = GlobalSystemParam.XTTSAISettings.yhId;
                input.xxly = "2";
                input.ywType = "ZJIN";
                JObject reply = JALDAZAInterface.Instance.InterfaceOperate(JaldazaTranEvent.MxConfirm, input);
                JaldazaStatusEntity status = JsonConvert.DeserializeObject<JaldazaStatusEntity>(reply["status"].ToString());
                if (status.code == "300")
                    result["DataTable"] = JsonConvert.DeserializeObject<DQReturnEntity>(reply["data"].ToString());
                else
                    result["ResultMsg"] = status.message;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "XtaiDownLoadMXToDQ");
                result["ResultMsg"] = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 电子底单上传/海关申报返回 (014's list, Cmd_GDQuery): sends the order WDDID through the XTAi message
        /// interface under the upload type (changluSp / MDTQuery); "result" holds the reply data on success,
        /// "ResultMsg" the message otherwise.
        /// </summary>
        public Dictionary<string, object> DQUploadSbData(string wddid, string uploadType)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            Dictionary<string, object> reply = XtaiInstantMessaging(uploadType, new
            {
                qyId = GlobalSystemParam.XTTSAISettings.qyId,
                yhId = GlobalSystemParam.XTTSAISettings.yhId,
                wddid = wddid
            });
            if (reply.ContainsKey(CommonConstParam.resultKey_Succ))
                result["result"] = reply.ContainsKey(CommonConstParam.resultKey_Data) ? reply[CommonConstParam.resultKey_Data] : reply[CommonConstParam.resultKey_Succ];
            else
                foreach (KeyValuePair<string, object> item in reply)
                    result[item.Key] = item.Value;
            if (!result.ContainsKey("result") && !result.ContainsKey("ResultMsg"))
                result["ResultMsg"] = string.Empty;
            return result;
        }
    }
}
