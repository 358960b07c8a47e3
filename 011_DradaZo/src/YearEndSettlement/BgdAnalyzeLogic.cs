// Written for the build: the two names the year-end online download (OnlineDownloadLogic.BGDDownload)
// calls and no file of the first commit declares.
// - Const.RESULT_CODE_SUCCESS: the success code of an interface result ("1", as YearEndSettleMiddleLogic
//   tests rtnEntity.code == "1"; failures carry 0).
// - BgdAnalyzeLogic.BgdAnalyze: stores the customs declarations a month's download handed over
//   (BgdDownloadHelper: request key -> decrypted JSON holding "baseEntityName"). The JSON's shape is
//   shown nowhere, so each entry is stored plainly: its baseEntityName names the local table, its
//   scalar properties are the row's columns. An entry without baseEntityName, unreadable, or whose
//   insert writes nothing counts as skipped.
using System;
using System.Collections.Generic;
using Entities;
using EvmeBex;
using ETRIMP_Common;
using Newtonsoft.Json.Linq;

namespace DradaZo.YearEndSettlement
{
    public static class Const
    {
        public const int RESULT_CODE_SUCCESS = 1;
    }

    public class BgdAnalyzeLogic
    {
        private readonly DataOperate dataOperate = new DataOperate();

        public InterfaceResultEntity BgdAnalyze(DateTime startTime, DateTime endTime, Dictionary<string, string> bgdDic)
        {
            InterfaceResultEntity result = new InterfaceResultEntity();
            int addCount = 0;
            int skipCount = 0;
            if (bgdDic != null)
            {
                foreach (KeyValuePair<string, string> entry in bgdDic)
                {
                    if (StoreDeclaration(entry.Value))
                    {
                        addCount++;
                    }
                    else
                    {
                        skipCount++;
                    }
                }
            }
            DownloadCountEntity count = new DownloadCountEntity();
            count.addCount = addCount.ToString();
            count.skipCount = skipCount.ToString();
            result.code = Const.RESULT_CODE_SUCCESS.ToString();
            result.msg = CommonEnum.InterfaceResultCodeEnum.Normal.ToString();
            result.body = count;
            return result;
        }

        private bool StoreDeclaration(string json)
        {
            if (string.IsNullOrEmpty(json) || !json.Contains("baseEntityName"))
            {
                return false;
            }
            try
            {
                JObject jo = JObject.Parse(json);
                string table = (string)jo["baseEntityName"];
                if (string.IsNullOrEmpty(table))
                {
                    return false;
                }
                Dictionary<string, object> row = new Dictionary<string, object>();
                foreach (JProperty p in jo.Properties())
                {
                    if (p.Name != "baseEntityName" && p.Value is JValue)
                    {
                        row[p.Name] = ((JValue)p.Value).Value;
                    }
                }
                return dataOperate.Insert(table, row) > 0;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "BGD解析");
                return false;
            }
        }
    }
}
