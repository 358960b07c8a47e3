/*
 * Handles the feedback workflow for the current company. It sends a feedback request, polls its
 * status, downloads the resulting PDF, and reads and writes rows of the local YZQ_RECORD table.
 * Each remote operation branches on GlobalSystemParam.IsETaxDeclare: the ETax path uses an
 * ETaxPlatformInterface built by GetPlatInterFace, and the other path calls YCSBInterfaceLogic and
 * walks its nested JSON reply. DownLoad_FK calls QueryStatus first and downloads only when the
 * status key is "A". It then writes the file under BaseDirectory\files through DownLoadFKEtax or
 * DownLoadFK, and both of these clear that folder before writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ETRIMP_Common;
using DDIT.OnlineDeclare;
using ElraDor.CEF;
using DDIT.OnlineDeclare.Entities.ETAX;
using ElraDor;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Threading;
using Entities.YCSBEntities;
using EvmeBex;
using Entities.EVBEVELEntities;
using YCSBInterfaceLogic = OnlineDeclarationAppAppBizLogic.YCSBInterfaceLogic;

namespace TalviFen
{
    /// <summary>
    /// 一主强非业务层逻辑
    /// </summary>
   public  class YZQFeedbackLogic
    {
       /// <summary>
       /// Database helper shared by QueryLatestYzqRecord, InsertRecord and UpdateRecord; it is
       /// created once in the constructor.
       /// </summary>
       private DataOperate db = null;
       /// <summary>
       /// Supplies ETaxInterface_URL, which GetPlatInterFace reads each time it builds an ETax
       /// interface object.
       /// </summary>
       private readonly ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary mInterfaceClassLibrary = null;

       public YZQFeedbackLogic()
       {
           db = new DataOperate();
           mInterfaceClassLibrary = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary();
       }

       #region Private 
       /// <summary>
       /// 获取ETax调用对象
       /// </summary>
       /// <returns></returns>
       private ETaxPlatformInterface GetPlatInterFace()
       {
           // Company identity is copied from SysInformation.SysInfo on every call, so each remote
           // call uses the values current at that moment; sfzddl is always sent empty.
           CompanyInfo com = new CompanyInfo();
           com.cpcode = SysInformation.SysInfo.Cpcode;
           com.nsrdj = SysInformation.SysInfo.Nsrdj_no;
           com.shxy_no = SysInformation.SysInfo.Shxy_no;
           com.cpname = SysInformation.SysInfo.Cpname;
           com.uuid = SysInformation.SysInfo.uuid;
           com.sfzddl = "";

           // The fourth argument is true only when CurrentSBVersionType is jsp_Factory; the area
           // code comes from GlobalSystemParam.TheAreaCode.
           ETaxPlatformInterface eplatInterFace = new ETaxPlatformInterface(mInterfaceClassLibrary.ETaxInterface_URL, com, GlobalSystemParam.TheAreaCode, GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.jsp_Factory, "");
           // CEFManger.Instance.Login is subscribed to onGetLoginDic before the object is
           // returned, so every caller receives an already-wired instance.
           eplatInterFace.onGetLoginDic += new ETaxPlatformInterface.GetLoginDic(CEFManger.Instance.Login);
           return eplatInterFace;
       }

       /// <summary>
       /// 转义SQL字符串值中的单引号
       /// </summary>
       /// <param name="value"></param>
       /// <returns></returns>
       private static string SqlValue(string value)
       {
           // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
           // O'Neil becomes O''Neil; null stays null, and string concatenation then renders it as
           // an empty literal ''.
           return value == null ? null : value.Replace("'", "''");
       }

       /// <summary>
       /// 判断文件路径是否位于指定目录内
       /// </summary>
       /// <param name="folder"></param>
       /// <param name="filePath"></param>
       /// <returns></returns>
       private static bool IsInFolder(string folder, string filePath)
       {
           // Exactly one trailing separator is kept, so C:\app\files does not falsely match
           // C:\app\files2\x.pdf; GetFullPath resolves ".." segments, so a path that climbs out of
           // the folder fails the prefix test.
           string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
           string fullPath = Path.GetFullPath(filePath);
           // Comparison ignores case.
           return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
       }
       #endregion
       /// <summary>
       /// 查询最新的一条记录
       /// </summary>
       /// <returns></returns>
       public YZQRecordInfo QueryLatestYzqRecord()
       {
           // Which row counts as latest depends on QUERY_YZQ_FK; this method only takes the first
           // row returned, or null when there are none.
           string selsql = ETRIMP_Common.TCSQL.QUERY_YZQ_FK;
           return db.QueryData<YZQRecordInfo>(selsql).ToList().FirstOrDefault();
       }

       /// <summary>
       /// 向本地表YZQ_RECORD中插入反馈数据
       /// </summary>
       /// <returns></returns>
       public bool InsertRecord(YZQRecordInfo entity)
       {
           // Values are keyed by column name and passed with INSERT_RECORD to db.Insert; the
           // method returns true only when more than zero rows are reported.
           Dictionary<string, object> dic = new Dictionary<string, object>();
           dic.Add("YZQFK_RECORD_ID", entity.yzqfk_record_ID);
           dic.Add("YWLX", entity.ywlx);
           dic.Add("SB_YM", entity.sb_ym);
           dic.Add("FILENAME", entity.filename);
           dic.Add("FKZT", entity.fkzt);
           dic.Add("FKXX", entity.fkxx);
           dic.Add("TABTYPE", entity.tabType);  
           dic.Add("flag", entity.flag);
           return db.Insert(ETRIMP_Common.TCSQL.INSERT_RECORD, dic) > 0;
       }

       /// <summary>
       /// 更新本地表YZQ_RECORD中的状态数据
       /// </summary>
       /// <returns></returns>
       public bool UpdateRecord(YZQRecordInfo entity)
       {
           // Updates flag, FKZT, FKXX and FILENAME for the row whose YZQFK_RECORD_ID matches;
           // every value goes through SqlValue, and the method returns false when no row matches.
           string sql = "UPDATE YZQ_RECORD SET " + "flag='" + SqlValue(entity.flag) + "',FKZT='" + SqlValue(entity.fkzt) +
               "',FKXX='" + SqlValue(entity.fkxx) + "',FILENAME ='" + SqlValue(entity.filename) + "' WHERE " + "YZQFK_RECORD_ID ='" + SqlValue(entity.yzqfk_record_ID) + "'";
           return db.ExecuteSql(sql) > 0;
       }

       /// <summary>
       /// 发送反馈
       /// </summary>
       /// <param name="sbym"></param>
       public string SendFKUp(string sbym)
       {
           // Used only by the YCSB branch.
           string cpCode = GlobalSystemParam.Cpcode;
           string result = "";

           try
           {
               if (GlobalSystemParam.IsETaxDeclare)
               {

                   ETaxResultEntity eresult = null;
                   ETaxPlatformInterface platIf = GetPlatInterFace();
                   // Sends the declaration month sbym with business type FK and dispatch type
                   // TEMP_SEND.
                   eresult = platIf.FK_UP(sbym, ETaxYwlx.FK, ETaxYcsbDzType.TEMP_SEND);
                   
                   // Only S0001 and E0007 produce a message; any other code leaves result empty,
                   // and the YCSB branch never sets it.
                   if (eresult.CODE == "S0001")
                   {
                       result = ETRIMP_Common.CommonFunctions.GetEtaMsg(eresult.CODE, eresult.MSG);
                   }
                   else
                   {
                       if (eresult.CODE == "E0007")//E0007YCSB重复报送
                       {
                           result = ETRIMP_Common.CommonFunctions.GetEtaMsg(eresult.CODE, eresult.MSG);
                       }
                   }
               }
               else
               {
                   YCSBInterfaceLogic.JLJGFK_UP(cpCode, sbym);
               }
           }
           catch (Exception ex)
           {
               // Exceptions are logged and swallowed, so callers get "" on failure, the same as
               // for an unrecognised code.
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "YZQFeedbackLogic");
           }

           return result;
       }

       /// <summary>
       /// 查询状态
       /// </summary>
       /// <returns></returns>
       public Dictionary<string, string> QueryStatus()
       {
           JObject jsonResult = null;
           // On success the dictionary holds a single entry whose key is the status flag;
           // DownLoad_FK reads only that first entry.
           Dictionary<string, string> RtnDic = new Dictionary<string, string>();
           string cpcode = GlobalSystemParam.Cpcode;
           try
           {
               if (GlobalSystemParam.IsETaxDeclare)
               {
                   ETaxFkStatuseEntity eresult = null;
                   ETaxPlatformInterface platIf = GetPlatInterFace();
                   eresult = platIf.FK_SEL(ETaxYwlx.FK);
                   if (eresult != null)
                   {
                       if (eresult.CODE == "S0001")
                       {
                           // For flag "A" the value is the feedback file name, which DownLoad_FK
                           // later uses as the PDF name; other flags carry the feedback message
                           // instead.
                           if (eresult.fk_flag == "A")
                           {
                               RtnDic.Add(eresult.fk_flag, eresult.filename);
                           }
                           else
                           {
                               RtnDic.Add(eresult.fk_flag, eresult.fk_msg);
                           }
                           return RtnDic;
                       }
                       else if (eresult.CODE == "E0003")
                       {
                           ETRIMP_Common.CommonFunctions.WriterTestLog("Ycsb log:E0003" + eresult.MSG);
                           // Messages containing YcsbError1 or YcsbError2 map to the fixed
                           // ErrorMsgE02 under key "N"; otherwise either casing of the E0003
                           // prefix is stripped and the remainder is appended to ErrorMsgE02.
                           if (eresult.MSG.Contains(GlobalSystemParam.YcsbError1) || eresult.MSG.Contains(GlobalSystemParam.YcsbError2))
                           {
                               RtnDic.Add("N", GlobalSystemParam.ErrorMsgE02);
                           }
                           else
                           {
                               string stmp = eresult.MSG.Replace("ETAX接口服务状态：E0003-", "");
                               stmp = stmp.Replace("ETax接口服务状态：E0003-", "");
                               RtnDic.Add("N", GlobalSystemParam.ErrorMsgE02 + "(" + stmp);
                           }
                           return RtnDic;
                       }
                       else
                       {
                           // Any other code is thrown, then caught below and replaced by the
                           // generic exception.
                           throw new Exception(ETRIMP_Common.CommonFunctions.GetEtaMsg(eresult.CODE, eresult.MSG));
                       }

                   }
                   else
                   {
                       throw new Exception(GlobalSystemParam.ErrorMsgE01); ;
                   }
               }

               // The YCSB reply nests its data as result → status → status (an RtnStatusInfo) and
               // result → data → fkData (an array); each level is re-parsed from its string form.
               jsonResult = YCSBInterfaceLogic.JLJGFK_SEL(cpcode);
               if (jsonResult != null)
               {
                   JObject jo = JObject.Parse(jsonResult["result"].ToString());
                   JObject lj = JObject.Parse(jo["status"].ToString());
                   RtnStatusInfo rtnEntity = 
                       JsonConvert.DeserializeObject<RtnStatusInfo>(lj["status"].ToString());
                   if (rtnEntity.RTN_CODE == "S0001")
                   {
                       JObject job = JObject.Parse(jo["data"].ToString());
                       JArray jay = JArray.Parse(job["fkData"].ToString());
                       // S0001 with an empty fkData array returns nothing here and falls through
                       // to the final return null.
                       if (jay.Count > 0)
                       {
                           jo = JObject.Parse(jay[0].ToString());
                           // On the YCSB path the value is the fkxx text, not a file name.
                           RtnDic.Add(jo["flag"].ToString(),jo["fkxx"].ToString());
                           return RtnDic;
                       }
                   }
                   else if (rtnEntity.RTN_CODE == "E0003")
                   {
                       ETRIMP_Common.CommonFunctions.WriterTestLog("Ycsb log:E0003" + rtnEntity.RTN_MSG);
                       if (rtnEntity.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnEntity.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                       {
                           RtnDic.Add("N", GlobalSystemParam.ErrorMsgE02);
                       }
                       else
                       {
                           string stmp = rtnEntity.RTN_MSG.Replace("ETAX接口服务状态：E0003-", "");
                           stmp = stmp.Replace("ETax接口服务状态：E0003-", "");
                           RtnDic.Add("N", GlobalSystemParam.ErrorMsgE02 + stmp);
                       }
                       return RtnDic;
                   }
                   else
                   {
                       throw new Exception(GlobalSystemParam.ErrorMsgE02);
                   }
               }
               else
               {
                   throw new Exception("Exception occured in Platform when communication between NDS and YCSB!");
               }
           }
           catch (Exception ex)
           {
               // Every failure, including the exceptions thrown above, is logged and rethrown as
               // one generic exception, so callers cannot tell the causes apart by message.
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "YZQFeedbackLogic");
               throw new Exception("Exception occured in Platform when communication between NDS and YCSB!");
           }

           // Reached only when YCSB reports S0001 with an empty fkData array.
           return  null;
       }

       /// <summary>
       /// 下载反馈
       /// </summary>
       /// <returns></returns>
       public string DownLoad_FK(out string fkxx,out string zt,out string downloadFileName)
       {
           // Stays null when no status is available or the feedback is not ready.
           string result = null;
           string cpCode = GlobalSystemParam.Cpcode;
           ETaxFkResultEntity eresult = null;
           JObject jsonResult = null;
           string fileName = string.Empty, path = string.Empty;
           // The out parameters are assigned before the try block, so they hold defined values on
           // every exit path.
           fkxx = string.Empty;       //反馈信息
           zt = string.Empty;             //反馈状态：
           downloadFileName = string.Empty;   //下载文件名

           try
           {
               // Exceptions from QueryStatus land in the catch below and are rethrown generically.
               Dictionary<string, string> dic = QueryStatus();
               if (dic == null || dic.Count <= 0)
               {
                   return result;
               }

               KeyValuePair<string, string> rtnfklx = dic.First();
               // Any key other than "A", such as "F" or "N", copies the flag into zt and the
               // message into fkxx, then returns null without downloading.
               if (rtnfklx.Key != "A")      //A-成功；F-失败
               {
                   fkxx = rtnfklx.Value;     //反馈信息
                   zt = rtnfklx.Key;
                   return result;
               }

               string stmp = string.Empty;
               if (GlobalSystemParam.IsETaxDeclare)  //调用电子税务局（ETAX）接口
               {
                   ETaxPlatformInterface platIf = GetPlatInterFace();
                   eresult = (ETaxFkResultEntity)platIf.FK_DOWN(ETaxYwlx.FK);
                   if (eresult != null)
                   {
                       if (eresult.CODE == "S0001")
                       {
                           // rtnfklx.Value is the file name returned by FK_SEL, so the saved PDF
                           // is named after it.
                           result = DownLoadFKEtax(eresult.fileContent, rtnfklx.Value);
                       }
                       else
                       {
                           throw new Exception(ETRIMP_Common.CommonFunctions.GetEtaMsg(eresult.CODE, eresult.MSG));
                       }
                   }
                   else
                   {
                       throw new Exception(GlobalSystemParam.ErrorMsgE01); ;
                   }
                   return result;
               }

               // The YCSB download reply uses the same nested result/status/data layout as in
               // QueryStatus.
               jsonResult = YCSBInterfaceLogic.JLJGFK_DOWN(cpCode);
               if (jsonResult == null)
               {
                   throw new Exception("Exception occured in Platform when communication between NDS and YCSB!");
               }

               JObject jo = JObject.Parse(jsonResult["result"].ToString());
               JObject lj = JObject.Parse(jo["status"].ToString());
               RtnStatusInfo rtnEntity =
                   JsonConvert.DeserializeObject<RtnStatusInfo>(lj["status"].ToString());
               if (rtnEntity.RTN_CODE == "S0001")
               {
                   JObject job = JObject.Parse(jo["data"].ToString());
                   JArray jay = JArray.Parse(job["fkData"].ToString());
                   if (jay.Count > 0)
                   {
                       jo = JObject.Parse(jay[0].ToString());
                       // fileName and path are set only when a non-empty filename is present;
                       // DownLoadFK later decodes path as Base64 file content.
                       if (jo["filename"].ToString().Length > 0)
                       {
                           fileName = jo["filename"].ToString();
                           path = jo["path"].ToString();
                           downloadFileName = fileName;
                       }
                   }
               }
               else
               {
                   // A non-success status fills fkxx but leaves path empty, so the check below
                   // overwrites fkxx and throws.
                   ETRIMP_Common.CommonFunctions.WriterTestLog("Ycsb log:E0003" + rtnEntity.RTN_MSG);
                   if (rtnEntity.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnEntity.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                   {
                       fkxx = GlobalSystemParam.ErrorMsgE02;
                   }
                   else
                   {
                       fkxx = rtnEntity.RTN_MSG.Replace("ETAX接口服务状态：E0003-", "");
                       fkxx = fkxx.Replace("ETax接口服务状态：E0003-", "");
                       fkxx = GlobalSystemParam.ErrorMsgE02 + "(" + stmp;
                   }
               }

               // An empty path covers several cases: failed status, empty fkData, or an empty
               // filename.
               if (string.IsNullOrEmpty(path))
               {
                   fkxx = "反馈信息有误请后续重试。";
                   throw new Exception("反馈信息有误请后续重试。");
               }
               result = DownLoadFK(path, fileName);
           }
           catch (Exception ex)
           {
               // The logged exception is rethrown as the generic message, so callers see the same
               // text whatever step failed.
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "YZQFeedbackLogic");
               throw new Exception("Exception occured in Platform when communication between NDS and YCSB!");
           }

           return result;
       }

       /// <summary>
       /// 下载反馈信息（ETAXE）
       /// </summary>
       /// <param name="bytes"></param>
       /// <param name="filename"></param>
       /// <returns></returns>
       public string DownLoadFKEtax(byte[] bytes, string filename)
       {
           // Both download methods share BaseDirectory\files and delete it recursively first, so
           // only the newest feedback PDF remains there.
           string filepath = AppDomain.CurrentDomain.BaseDirectory + "files";
           string resStr = string.Empty;

           if (System.IO.Directory.Exists(filepath) == true)
           {
               System.IO.Directory.Delete(filepath, true);
           }
           Thread.Sleep(500);

           // E.g. filename A1 gives BaseDirectory\files\A1.pdf.
           resStr = AppDomain.CurrentDomain.BaseDirectory + "files\\" + filename + ".pdf";

           try
           {
               // A name such as ..\x resolves to BaseDirectory\x.pdf and is rejected; the
               // resulting IOException is caught below, and an empty string is returned.
               if (!IsInFolder(filepath, resStr))
               {
                   throw new IOException("Invalid feedback file name: " + filename);
               }
               // With null bytes no file is written, but the path is still returned.
               if (bytes != null)
               {
                   if (!Directory.Exists(filepath))
                   {
                       Directory.CreateDirectory(filepath);
                   }

                   using (MemoryStream ms = new MemoryStream(bytes))
                   {
                       // The folder was just deleted, so OpenOrCreate always creates a fresh file
                       // and no old bytes remain after the written content.
                       using (FileStream fs = new FileStream(resStr, FileMode.OpenOrCreate))
                       {
                           ms.WriteTo(fs);
                       }
                   }
               }

               return resStr;
           }
           catch (Exception ex)
           {
               // I/O errors are logged and reported as an empty string instead of an exception;
               // DownLoad_FK returns that value unchanged.
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "YZQFeedbackLogic");
               return string.Empty;
           }
       }

       /// <summary>
       /// 下载反馈消息
       /// </summary>
       /// <param name="fkxxstr"></param>
       /// <param name="filename"></param>
       /// <returns></returns>
       public string DownLoadFK(string fkxxstr, string filename)
       {
           string result = string.Empty;
           string filepath = AppDomain.CurrentDomain.BaseDirectory + "files";

           if (System.IO.Directory.Exists(filepath) == true)
           {
               System.IO.Directory.Delete(filepath, true);
           }
           Thread.Sleep(500);
           // Same naming and folder rules as DownLoadFKEtax; only the source of the bytes differs.
           result = AppDomain.CurrentDomain.BaseDirectory + "files\\" + filename + ".pdf";
           try
           {
               if (!IsInFolder(filepath, result))
               {
                   throw new IOException("Invalid feedback file name: " + filename);
               }
               // fkxxstr is the Base64 text taken from the YCSB path field; invalid Base64 throws
               // FormatException, which the catch turns into an empty result.
               byte[] bytes = Convert.FromBase64String(fkxxstr);
               if (bytes != null)
               {
                   if (!Directory.Exists(filepath))
                   {
                       Directory.CreateDirectory(filepath);
                   }

                   using (MemoryStream ms = new MemoryStream(bytes))
                   {
                       using (FileStream fs = new FileStream(result, FileMode.OpenOrCreate))
                       {
                           ms.WriteTo(fs);
                       }
                   }
               }
               return result;
           }
           catch (Exception ex)
           {
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "YZQFeedbackLogic");
               return string.Empty;
           }
       }
    }
}
