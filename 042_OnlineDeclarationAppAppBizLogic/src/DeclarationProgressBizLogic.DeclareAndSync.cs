/*
 * Uploads a declaration file to a web service and, when the reply reports success, records the
 * returned message ID in the local database and copies the file into a dated backup folder. The
 * upload reply is nested JSON: each level is read as a string and parsed again before the status
 * and result are checked. Other members send a finish notice, turn a JSON receipt list into
 * entities, export selected rows to Excel under a dated folder, and run SQL that only the NJCK_调试版
 * build type uses. Every public method catches its own exceptions, logs them and returns false,
 * null or a fail marker instead of throwing.
 */
using Entities.EVBEVELEntities;
using DetailEntities.SC;
using Entities.YCSBEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using CaldaNia;
using DeclareSystemType = ETRIMP_Common.CommonEnum.DeclareSystemType;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>
        /// Sends the whole file as Base64 and returns true only if the service code is "200", the
        /// "kzf" array has at least one entry and the SQL reports zero or more affected rows. A
        /// non-200 code logs the service message, or "upload failed" when it is empty, and returns
        /// false. An empty "kzf" array also returns false, with no database write and no backup. A
        /// missing JSON key throws, and the catch block logs it and returns false.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool DeclareData(WebCommQueryRetEntity entity, String filePath)
        {
            bool ret = false;
            JObject o;
            JObject act;
            JObject actExtends;
            JObject res;
            JArray kz;
            RtnStatusInfo statusInfo;
            TSYSUploadExpand uploadExpand;

            try
            {
                byte[] fileBuffer = File.ReadAllBytes(filePath);

                uploadExpand = new TSYSUploadExpand();
                uploadExpand.DiProcessType = GlobalSystemParam.Cpcode;
                uploadExpand.DiBusinessId = entity.ywId;
                uploadExpand.DiDocumentType = entity.ywType;
                uploadExpand.DiFileContent = Convert.ToBase64String(fileBuffer);
                String result;

                o = (JObject)YCSBWebService.Instance.SingleBusinessUpload(uploadExpand);

                if (o != null)
                {
                    act = JObject.Parse(o["act"].ToString());
                    actExtends = JObject.Parse(act["ActExtends"].ToString());
                    statusInfo = JsonConvert.DeserializeObject<RtnStatusInfo>(actExtends["rtnStatus"].ToString());
                    if (!string.Equals(statusInfo.code, "200"))
                    {
                        string message = String.IsNullOrEmpty(statusInfo.msg) ? "upload failed" : statusInfo.msg;
                        CommonFunctions.WriteLog("DeclareData: " + message);
                    }
                    else
                    {
                        res = JObject.Parse(act["res"].ToString());
                        kz = JArray.Parse(res["kzf"].ToString());
                        if (kz.Count > 0)
                        {
                            JObject kzz = JObject.Parse(kz[0].ToString());
                            // Only the first "kzf" entry's applyMessageID is stored, and any
                            // further entries are ignored.
                            result = kzz["applyMessageID"].ToString();

                            // Both statements go to the database in a single command (one
                            // transaction, their values as parameters), and its result becomes the
                            // return value.
                            List<String> sqlList = new List<String>();
                            // Both SQL builders get this same list, so it is shared by the two
                            // statements and must be filled in the order they are added to
                            // sqlList.
                            List<string> values = new List<string>();
                            sqlList.Add(YCSBBusinessWebService.Instance.InsertYSB_YCLSHByPC(result, entity.pc, values));

                            // The second statement depends on the build type: every type except
                            // NJCK_调试版 records the business ID and type, while NJCK_调试版 uses the
                            // finish SQL keyed by ywId.
                            if (GlobalSystemParam.CurrentSBVersionType != DeclareSystemType.NJCK_调试版)
                            {
                                sqlList.Add(YCSBBusinessWebService.Instance.InsertYBDataLSHByPC(entity.ywId, entity.ywType, values));
                            }
                            else
                            {
                                sqlList.Add(GetStartupMethodWebSingedFinishSql(entity.ywId, values));
                            }

                            ret = dataOperate.SqlExecuteNonQuery(string.Join(";", sqlList), values.ToArray()) >= 0;
                            // The backup runs whenever the SQL call returns without throwing, even
                            // if ret is false.
                            BackupSourceFile(filePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AppDeclareSingleSheetToServiceNew");
            }
            return ret;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void BackupSourceFile(String o)
        {
            try
            {
                string name = new CommonXmlManager().GetDataExportDirectory();

                DateTime yeasterday = DateTime.Now;
                string dateName = yeasterday.ToString("yyyyMMdd");
                string fileName = Path.GetFileNameWithoutExtension(o);
                String path = Path.Combine(name, dateName, fileName);

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                File.Copy(o, Path.Combine(path, Path.GetFileName(o)), true);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "StartupMethodWebSingedFinish");
            }
        }

        
        /// <summary>
        /// 一次性通知回执单完结
        /// </summary>
        /// <param name="queryRetEntity"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public Dictionary<String, Object> NoticeWebSingedFinish(WebCommQueryRetEntity queryRetEntity)
        {
            Dictionary<String, Object> result = new Dictionary<string, object>();
            try
            {
                WebCommQueryEntity queryEntity = new WebCommQueryEntity
                {
                    qyId = GlobalSystemParam.XTTSAISettings.qyId,
                    yhId = GlobalSystemParam.XTTSAISettings.yhId,
                    ywId= queryRetEntity.ywId
                };

                // If this call throws, result is still the empty dictionary made above, so the
                // caller gets only State = "fail".
                result = _platformProcessing.XtaiInstantMessaging("singerFinish", queryEntity);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "NoticeWebSingedFinish");
                result["State"] = "fail";
            }
            return result;
        }

        /// <summary>
        /// 将JSON数据反序列为回执信息列表对象
        /// </summary>
        /// <param name="json">Json数据</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<WebCommQueryRetEntity> GetWebCommQueryRetEntityList(string json)
        {
            try
            {
                // Json.NET returns null for the literal "null", and the catch returns null for
                // malformed JSON, so callers must check for null.
                return JsonConvert.DeserializeObject<List<WebCommQueryRetEntity>>(json);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetWebCommQueryRetEntityList");
                return null;
            }
        }

        /// <summary>
        /// 导出报关单至特定文件夹
        /// </summary>
        /// <param name="selectForExports"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetExportYDPath(List<shyd_fk> selectForExports, DataTable tempTable)
        {
            try
            {
                // This may be "" when no export directory is configured, or null after an error,
                // and that value goes straight to ExcelHelper.
                var path = GetDataExportPath();

                // Builds the export table on a new instance, not on this one, so any state on this
                // instance is not used for the conversion.
                DataTable dt = new DeclarationProgressBizLogic().ToDesignateTable(selectForExports, tempTable);

                ExcelHelper excelHelper = new ExcelHelper(path);
                return excelHelper.DataOutput(dt, "GetExportYDPath", true);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetExportYDPath");
                return null;
            }
        }

        /// <summary>
        /// 获取数据成果输出目录
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string GetDataExportPath()
        {
            try
            {
                // The return value has three meanings: "" when no directory is configured, null on
                // an exception, and otherwise today's folder, created if it is missing.
                var desktop = new CommonXmlManager().GetDataExportDirectory();

                string exportPath;

                if (String.IsNullOrEmpty(desktop))
                {
                    return "";
                }

                string dateFolder = "\\" + DateTime.Now.ToString("yyyyMMdd");
                // A configured path that already ends in today's \yyyyMMdd is returned as it is,
                // and its existence is not checked.
                if (desktop.EndsWith(dateFolder))
                {
                    return desktop;
                }

                // Both branches give the same result whether or not the path has a trailing
                // backslash: D:\out and D:\out\ both become D:\out\<yyyyMMdd>.
                if (desktop.EndsWith("\\"))
                {
                    exportPath = desktop + DateTime.Now.ToString("yyyyMMdd");
                }
                else
                {
                    exportPath = desktop + dateFolder;
                }

                if (!Directory.Exists(exportPath))
                {
                    DirectoryInfo startupFolder = new DirectoryInfo(exportPath);
                    startupFolder.Create();
                }

                return exportPath;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetDataExportPath");
                return null;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool IsFirstReadYD(string sbym, string pc = "")
        {
            try
            {
                bool result = false;
                // Builds other than NJCK_调试版 always return false. The NJCK_调试版 build returns true
                // only when SBYDSJ has no row for sbym.
                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.NJCK_调试版)
                {
                    // Single quotes are doubled so that sbym is embedded as a SQL string literal,
                    // and a null sbym is treated as an empty string.
                    var sql = "Select Count(1) from SBYDSJ where sbym = '" + (sbym ?? "").Replace("'", "''") + "'";
                    var count = dataOperationFunctions.GetDataResultInt("shyd_fk", sql);
                    if (count == 0)
                    {
                        result = true;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "IsFirstReadYD");
                return false;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool SyncYDInfo()
        {
            try
            {
                bool result = false;
                // Only the NJCK_调试版 build touches the database here, and every other build returns
                // false.
                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.NJCK_调试版)
                {
                    result = dataOperationFunctions.ExecuteSqlBool(SyncYDSql());
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SyncYDInfo");
                return false;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool UpdSbtzzt(string key)
        {
            try
            {
                // Success means zero or more affected rows, so an update that matches no row still
                // returns true.
                return dataOperate.SqlExecuteNonQuery(UpdSbtzztSql, new[] { key }) >= 0;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "UpdSbtzzt");
                return false;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool UpdYcshlshShzt(string key, string value)
        {
            try
            {
                // The parameters are passed in the order value, key, which must match the
                // placeholder order in UpdYcshlshShztSql.
                return dataOperate.SqlExecuteNonQuery(UpdYcshlshShztSql, new[] { value, key }) >= 0;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "UpdYcshlshShzt");
                return false;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<shyd_fk> GetSyncYDBySbym(string sbym, string pc = "")
        {
            try
            {
                // Filters shyd_fk on column da with the sbym value. Other builds return null, the
                // same value as on an error, so a null result does not tell the two cases apart.
                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.NJCK_调试版)
                {
                    var sql = "Select * From shyd_fk Where da = '" + (sbym ?? "").Replace("'", "''") + "'";
                    return dataOperationFunctions.QueryData<shyd_fk>("shyd_fk", sql);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetSyncYDBySbym");
                return null;
            }
        }
    }
}
