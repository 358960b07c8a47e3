/*
 * Manages the feedback workflow for a declaration type. It stores and updates rows in
 * YCSB_YZQ_RECORD, starts a feedback request, polls its status and saves the returned file under a
 * feedback folder. Every remote step branches on GlobalSystemParam.IsETaxDeclare: when it is set,
 * a newly built ETaxPlatformInterface is used; otherwise the static YCSBInterfaceLogic calls are
 * keyed by the company code. DownLoad_FK calls QueryStatus first and fetches content only when the
 * status key is "SUCC". It then writes the content through DownLoadFK or DownLoadFKEtax, which put
 * the file in the folder from GetFKDirectory and reject names that resolve outside it. Exceptions
 * inside QueryStatus and DownLoad_FK are logged and rethrown, while SendFKUp and the two file
 * writers log them and return an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using Newtonsoft.Json.Linq;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using Newtonsoft.Json;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using System.IO;

namespace OnlineDeclarationAppAppBizLogic
{
   /// <summary>
   /// Each instance creates its own database helper and interface library in the constructor near
   /// the end, so the query, insert and update methods need a constructed instance.
   /// </summary>
   public  class YZQFeedbackLogic
    {
       /// <summary>
       /// 根据TabType查询最后一条记录
       /// </summary>
       /// <param name="thisYzqfkType"></param>
       /// <returns></returns>
       public YZQRecordInfo QueryLatestYzqRecord(string thisYzqfkType)
       {
           // Escapes the type into the quoted literal, loads every matching row into a list and
           // returns the first one the database yields, or null when no row matches.
           return (from record in dataOperate.Query<YZQRecordInfo>(string.Format("Select * from YCSB_YZQ_RECORD t where t.TabType='{0}' ", EscapeSql(thisYzqfkType))).ToList()
                   select record).FirstOrDefault();
       }

       /// <summary>
       /// 新增记录
       /// </summary>
       /// <param name="entity"></param>
       /// <returns></returns>
       public bool InsertRecord(YZQRecordInfo entity)
       {
           // The keys are the column names of YCSB_YZQ_RECORD, so a renamed column must be renamed
           // here too; the values are handed to the Insert helper as they are on the entity.
           Dictionary<string, object> uParams = new Dictionary<string, object>();
           uParams.Add("yzqfk_record_ID", entity.yzqfk_record_ID);
           uParams.Add("ywlx", entity.ywlx);
           uParams.Add("sb_ym", entity.sb_ym);
           uParams.Add("flag", entity.flag);
           uParams.Add("filename", entity.filename);
           uParams.Add("fkzt", entity.fkzt);
           uParams.Add("fkxx", entity.fkxx);
           uParams.Add("TabType", entity.tabType);
           // True only when the helper reports at least one inserted row.
           return this.dataOperate.Insert("YCSB_YZQ_RECORD", uParams) > 0;
       }

       /// <summary>
       /// 修改记录
       /// </summary>
       /// <param name="entity"></param>
       /// <returns></returns>
       public bool UpdateRecord(YZQRecordInfo entity)
       {
           string sqlstr = null;
           string[] sqls;
           // Each value is escaped before it goes between the quote fragments; string.Concat turns
           // a null element into an empty string, so a null field gives the empty literal '' in
           // the statement.
           sqls = new string[] {
              "update YCSB_YZQ_RECORD t set t.flag='",
               EscapeSql(entity.flag),
               "',t.fkzt='",
               EscapeSql(entity.fkzt),
               "',t.fkxx='",
               EscapeSql(entity.fkxx),
               "',t.filename='",
               EscapeSql(entity.filename),
               "' where t.yzqfk_record_ID='",
               EscapeSql(entity.yzqfk_record_ID),
               "'"
                };
           sqlstr = string.Concat(sqls);
           // True when at least one row with the given ID was changed; an unknown ID gives false.
           return this.dataOperate.ExecuteSql(sqlstr) > 0;
       }

       /// <summary>
       /// Doubles every single quote so the value stays inside its quoted SQL literal, e.g. ab'c
       /// becomes ab''c; null passes through as null.
       /// </summary>
       private static string EscapeSql(string value)
       {
           return value == null ? null : value.Replace("'", "''");
       }

       public string SendFKUp(string thisYzqfkTypeEnum,string sbym,string dzType)
       {
           // The result stays empty unless the ETax platform answers with code "0000" or "-7777".
           // In local-service mode, and after any exception (which is logged and swallowed), the
           // method returns an empty string.
           string rtn = "";
           string cpcode = GlobalSystemParam.Cpcode;
           try
           {

               // The mode flag is read on every call, so the same instance follows whichever mode
               // is current.
               if (GlobalSystemParam.IsETaxDeclare)
               {
                   DDIT.OnlineDeclare.Entities.ETAX.ETaxResultEntity res=null;
                   DDIT.OnlineDeclare.ETaxPlatformInterface etInter = getEtaxInter();
                   // Each type maps to its own platform business type; TSFK and WZFTSFK always
                   // send PTYHTX as the sub-type, while DZFK converts dzType through GetType.
                   if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.TSFK))
                   {
                        res = (DDIT.OnlineDeclare.Entities.ETAX.ETaxResultEntity)etInter.FK_UP(sbym,
                        DDIT.OnlineDeclare.ETaxYwlx.YCSB_YZQ,
                        DDIT.OnlineDeclare.ETaxYcsbDzType.PTYHTX);
                   }
                   else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.DZFK))
                   {
                       res = (DDIT.OnlineDeclare.Entities.ETAX.ETaxResultEntity)etInter.FK_UP(sbym, 
                           DDIT.OnlineDeclare.ETaxYwlx.YCSB_YZQDZF, this.GetType(dzType)); 
                   }
                   else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.WZFTSFK))
                   {
                       res = (DDIT.OnlineDeclare.Entities.ETAX.ETaxResultEntity)etInter.FK_UP(sbym,
                        DDIT.OnlineDeclare.ETaxYwlx.YCSB_WZFTSYZQ,
                        DDIT.OnlineDeclare.ETaxYcsbDzType.PTYHTX);
                   }
                   
                   // Only these two codes produce a message through GetEtaMsg; any other code
                   // leaves rtn empty.
                   if (res.CODE == "0000" || res.CODE == "-7777")
                   {
                       rtn = ETRIMP_Common.CommonFunctions.GetEtaMsg(res.CODE, res.MSG);
                   }
               }
               else
               {
                   // In local-service mode the calls pass the company code and month, and whatever
                   // they return is discarded.
                   if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.TSFK))
                   {
                       YCSBInterfaceLogic.TSFK_UP(cpcode, sbym);
                   }
                   else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.DZFK))
                   {
                       YCSBInterfaceLogic.DZFK_UP(cpcode, sbym,dzType);
                   }
                   else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.WZFTSFK))
                   {
                       YCSBInterfaceLogic.WZFTSFK_UP(cpcode, sbym);
                   }
               }
              
           }
           catch (Exception ee)
           {
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ee, "FrmYCSBUDYZQHZ_Load");
           }

           return rtn;
       }

       #region 新方法

       /// <summary>
       /// 转换状态码
       /// </summary>
       /// <param name="type"></param>
       /// <returns></returns>
       public DDIT.OnlineDeclare.ETaxYcsbDzType GetType(string type)
       {
           // Maps the codes "1" to "8" onto platform sub-types, e.g. "3" gives POBXDZ and "8"
           // gives WZFTSFK. Null, empty or any other code falls through the switch and keeps the
           // PTYHTX default. The name overloads object.GetType with a string parameter, so
           // this.GetType(dzType) in SendFKUp selects this method.
           DDIT.OnlineDeclare.ETaxYcsbDzType result = DDIT.OnlineDeclare.ETaxYcsbDzType.PTYHTX;//普通优化体现
           switch (type)
           {
               case "1": //普通优化体现
                   result = DDIT.OnlineDeclare.ETaxYcsbDzType.PTYHTX;
                   break;
               case "2":
                   result = DDIT.OnlineDeclare.ETaxYcsbDzType.POBXDC;
                   break;
               case "3":
                   result = DDIT.OnlineDeclare.ETaxYcsbDzType.POBXDZ;
                   break;
               case "4":
                   result = DDIT.OnlineDeclare.ETaxYcsbDzType.NHKMGL;
                   break;
               case "5":
                   result = DDIT.OnlineDeclare.ETaxYcsbDzType.NEWFKTYPE;
                   break;
               case "6":
                   result = DDIT.OnlineDeclare.ETaxYcsbDzType.ZMXG;//增量修改
                   break;
               case "7":
                   result = DDIT.OnlineDeclare.ETaxYcsbDzType.EWDC;//烟附调查
                   break;
               case "8":
                   result = DDIT.OnlineDeclare.ETaxYcsbDzType.WZFTSFK;
                   break;
           }
           return result;
       }

       /// <summary>
       /// 查询反馈状态
       /// </summary>
       /// <param name="thisYzqfkTypeEnum"></param>
       /// <returns></returns>
       public Dictionary<string, string> QueryStatus(string thisYzqfkTypeEnum)
       {
           // The dictionary carries a single entry: either the status flag mapped to a file name
           // or message, or the key ERROR mapped to a readable message.
           Dictionary<string, string> dic = new Dictionary<string, string>();
           try
           {

               if (GlobalSystemParam.IsETaxDeclare)
               {
                   DDIT.OnlineDeclare.Entities.ETAX.ETaxFkStatuseEntity rtnSt = null;
                   DDIT.OnlineDeclare.ETaxPlatformInterface etInter = getEtaxInter();
                   // The same three-way type choice as in SendFKUp picks the business type to
                   // poll; a type that matches none leaves rtnSt null and ends in the ErrorMsgE01
                   // exception.
                   if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.TSFK))
                   {
                       rtnSt = etInter.FK_SEL(DDIT.OnlineDeclare.ETaxYwlx.YCSB_YZQ);
                   }
                   else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.DZFK))
                   {
                       rtnSt = etInter.FK_SEL(DDIT.OnlineDeclare.ETaxYwlx.YCSB_YZQDZF);
                   }
                   else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.WZFTSFK))
                   {
                       rtnSt = etInter.FK_SEL(DDIT.OnlineDeclare.ETaxYwlx.YCSB_WZFTSYZQ);
                   }

                   if (rtnSt != null)
                   {
                       if (rtnSt.CODE == "0000")
                       {
                           // On SUCC the file name is returned, and DownLoad_FK reuses it as the
                           // name of the saved file; any other flag carries the platform's message
                           // instead.
                           if (rtnSt.fk_flag == "SUCC")
                               dic.Add(rtnSt.fk_flag, rtnSt.filename);
                           else
                               dic.Add(rtnSt.fk_flag, rtnSt.fk_msg);
                           return dic;
                       }
                       else if (rtnSt.CODE == "-7777")
                       {
                           ETRIMP_Common.CommonFunctions.WriterTestLog("ETaxResultEntity.MSG:" + rtnSt.MSG);
                           // A message containing either configured service error text becomes the
                           // fixed ErrorMsgE02 text; any other message has its JSON wrapper
                           // stripped and is appended after ErrorMsgE02.
                           if (rtnSt.MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) || rtnSt.MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))
                           {
                               dic.Add("ERROR", ETRIMP_Common.GlobalSystemParam.ErrorMsgE02);
                           }
                           else
                           {
                               // Strips the wrapper by plain replacement:
                               // {"rtn_code":"-1","rtn_msg":"abc"} becomes abc, and a message
                               // without the prefix only loses any "} pairs.
                               string brrArray = rtnSt.MSG.Replace("{\"rtn_code\":\"-1\",\"rtn_msg\":\"", "");
                               brrArray = brrArray.Replace("\"}", "");
                               dic.Add("ERROR", ETRIMP_Common.GlobalSystemParam.ErrorMsgE02 + ";" + brrArray);
                           }
                           return dic;
                       }
                       else
                       {
                           // Any other code becomes an exception, and the catch below decides
                           // whether its text reaches the caller.
                           throw new Exception(ETRIMP_Common.CommonFunctions.GetEtaMsg(rtnSt.CODE, rtnSt.MSG));
                       }
                   }
                   else
                   {
                       throw new Exception(ETRIMP_Common.GlobalSystemParam.ErrorMsgE01);
                   }
               }
               else
               {
                   #region 税易采服务

                   JObject yejson = null;

                   String cpcode = GlobalSystemParam.Cpcode;
                   if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.TSFK))
                   {
                       yejson = YCSBInterfaceLogic.TSFK_SEL(cpcode);
                   }
                   else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.DZFK))
                   {
                       yejson = YCSBInterfaceLogic.DZFK_SEL(cpcode);
                   }
                   else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.WZFTSFK))
                   {
                       yejson = YCSBInterfaceLogic.WZFTSFK_SEL(cpcode);
                   }

                   if (yejson != null)
                   {
                       // The local service nests JSON strings: RtnDate holds Result and Dataset,
                       // Result holds RtnStatus, and Dataset.Rowset is an array whose first row
                       // holds fk_flag and filename.
                       JObject xmlresult = JObject.Parse(yejson["RtnDate"].ToString());
                       JObject Result = JObject.Parse(xmlresult["Result"].ToString());
                       RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<RtnStatusInfo>(Result["RtnStatus"].ToString());
                       if (rtnStatusInfo.RTN_CODE == "0000")
                       {
                           JObject dataset = JObject.Parse(xmlresult["Dataset"].ToString());
                           JArray dicJs = JArray.Parse(dataset["Rowset"].ToString());
                           // An empty Rowset adds nothing and falls through to the final return
                           // null.
                           if (dicJs.Count > 0)
                           {
                               xmlresult = JObject.Parse(dicJs[0].ToString());
                               dic.Add(xmlresult["fk_flag"].ToString(), xmlresult["filename"].ToString());
                               return dic;
                           }

                       }
                       else if (rtnStatusInfo.RTN_CODE == "-7777")
                       {
                           ETRIMP_Common.CommonFunctions.WriterTestLog("ETaxResultEntity.MSG:" + rtnStatusInfo.RTN_MSG);
                           if (rtnStatusInfo.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))
                           {
                               // Unlike the ETax branch, these messages are fixed text rather than
                               // GlobalSystemParam values.
                               dic.Add("ERROR", "税易采服务异常：请核实‘税易采’服务是否开启！");
                           }
                           else
                           {
                               string brrArray = rtnStatusInfo.RTN_MSG.Replace("{\"rtn_code\":\"-1\",\"rtn_msg\":\"", "");
                               brrArray = brrArray.Replace("\"}", "");
                               dic.Add("ERROR", "税易采服务返回异常：" + brrArray);
                           }
                           return dic;
                       }
                       else
                       {
                           throw new Exception("税易采服务异常：请核实‘税易采’服务是否开启！");
                       }
                   }
                   else
                   {
                       throw new Exception("税易采服务连接异常");
                   }

                   #endregion

               }
           }
           catch (Exception ee)
           {
               // Every exception is logged here, including those thrown on purpose above. In ETax
               // mode, one whose message still contains the JSON error prefix or ErrorMsgE05 is
               // rethrown as is. Every other case is replaced by the generic connection-error
               // exception, and its original text does not reach the caller.
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ee, "FrmYCSBUDYZQHZ_Load");
               if (GlobalSystemParam.IsETaxDeclare)
               {
                   if (ee.Message.Contains("{\"rtn_code\":\"-1\",\"rtn_msg\":\"") || ee.Message.Contains(ETRIMP_Common.GlobalSystemParam.ErrorMsgE05))
                   {
                       throw ee;
                   }
               }
               throw new Exception("税易采服务连接异常");
           }
           // Reached only when the local service answers "0000" with an empty Rowset.
           return null;
       }

       /// <summary>
       /// 查询反馈信息
       /// </summary>
       /// <param name="downloadFileName"></param>
       /// <returns></returns>
       public string DownLoad_FK(string thisYzqfkTypeEnum, out string fkxx, out string zt, out string downloadFileName)
       {
           // Returns the saved file path when the status is SUCC; otherwise it returns null and
           // reports the status through zt and fkxx. The out values start as empty strings and
           // keep that value on every path that does not set them.
           string backPath = string.Empty, cpcode = GlobalSystemParam.Cpcode, filename = string.Empty;
           zt = string.Empty;
           fkxx = string.Empty;
           downloadFileName = string.Empty;
           JObject js = null;
           try
           {
               Dictionary<string, string> fkzt = QueryStatus(thisYzqfkTypeEnum);
               // The status call comes first: its single key decides whether anything is
               // downloaded, and in ETax mode its value supplies the file name.
               if (fkzt != null && fkzt.Count > 0 && fkzt.First().Key == "SUCC")
               {
                   if (GlobalSystemParam.IsETaxDeclare)
                   {
                       DDIT.OnlineDeclare.Entities.ETAX.ETaxFkResultEntity rtnSt = null;
                       DDIT.OnlineDeclare.ETaxPlatformInterface etInter = getEtaxInter();
                       if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.TSFK))
                       {
                           rtnSt = (DDIT.OnlineDeclare.Entities.ETAX.ETaxFkResultEntity)etInter.FK_DOWN(DDIT.OnlineDeclare.ETaxYwlx.YCSB_YZQ);
                       }
                       else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.DZFK))
                       {
                           rtnSt = (DDIT.OnlineDeclare.Entities.ETAX.ETaxFkResultEntity)etInter.FK_DOWN(DDIT.OnlineDeclare.ETaxYwlx.YCSB_YZQDZF);
                       }
                       else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.WZFTSFK))
                       {
                           rtnSt = (DDIT.OnlineDeclare.Entities.ETAX.ETaxFkResultEntity)etInter.FK_DOWN(DDIT.OnlineDeclare.ETaxYwlx.YCSB_WZFTSYZQ);
                       }
                       if (rtnSt != null)
                       {
                           if (rtnSt.CODE == "0000")
                           {
                               // The platform hands back raw bytes, so the Base64 step of the
                               // local branch is skipped; a failed write returns an empty path
                               // instead of throwing.
                               backPath = DownLoadFKEtax(rtnSt.fileContent, fkzt.First().Value);
                           }
                           else
                           {
                               throw new Exception(ETRIMP_Common.CommonFunctions.GetEtaMsg(rtnSt.CODE, rtnSt.MSG));
                           }

                       }
                       else
                       {
                           throw new Exception(ETRIMP_Common.GlobalSystemParam.ErrorMsgE01);
                       }
                   }
                   else
                   {
                       #region 税易采服务

                       String result = "";
                       if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.TSFK))
                       {
                           js = YCSBInterfaceLogic.TSFK_DOWN(cpcode);
                       }
                       else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.DZFK))
                       {
                           js = YCSBInterfaceLogic.DZFK_DOWN(cpcode);
                       }
                       else if (thisYzqfkTypeEnum == Convert.ToString(ETRIMP_Common.CommonEnum.YZQFKTypeEnum.WZFTSFK))
                       {
                           js = YCSBInterfaceLogic.WZFTSFK_DOWN(cpcode);
                       }

                       if (js != null)
                       {
                           // Same nesting as in QueryStatus, but the first row here also carries
                           // the Base64 file content in fk.
                           JObject xmlresult = JObject.Parse(js[("RtnDate")].ToString());
                           JObject Result = JObject.Parse(xmlresult[("Result")].ToString());
                           RtnStatusInfo resultInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<RtnStatusInfo>(Result[("RtnStatus")].ToString());
                           if (resultInfo.RTN_CODE == "0000")
                           {
                               JObject dataset = JObject.Parse(xmlresult[("Dataset")].ToString());
                               JArray dicJs = JArray.Parse(dataset[("Rowset")].ToString());
                               if (dicJs.Count > 0)
                               {
                                   xmlresult = JObject.Parse(dicJs[0].ToString());
                                   // A row with an empty filename leaves result empty, which leads
                                   // to the missing-file exception below.
                                   if (xmlresult[("filename")].ToString().Length > 0)
                                   {
                                       filename = (xmlresult[("filename")].ToString());
                                       result = xmlresult[("fk")].ToString();
                                       downloadFileName = filename;
                                   }
                               }
                           }
                           else
                           {
                               ETRIMP_Common.CommonFunctions.WriterTestLog("ETaxResultEntity.MSG:" + resultInfo.RTN_MSG);
                               if (resultInfo.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) || resultInfo.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))
                               {
                                   fkxx = "税易采服务异常：请核实‘税易采’服务是否开启！";
                               }
                               else
                               {
                                   string brrArray = resultInfo.RTN_MSG.Replace("{\"rtn_code\":\"-1\",\"rtn_msg\":\"", "");
                                   brrArray = brrArray.Replace("\"}", "");
                                   fkxx = ("税易采服务返回异常：" + brrArray);
                               }
                               // fkxx is set before the throw, and as an out parameter it has
                               // already reached the caller's variable even though the catch
                               // replaces the exception.
                               throw new Exception(fkxx);
                           }
                       }
                       else
                       {
                           throw new Exception("税易采服务连接异常");
                       }
                       if (!string.IsNullOrEmpty(result))
                       {
                           backPath = DownLoadFK(result, filename);
                       }
                       else
                       {
                           // Set before the throw for the same reason, so the caller can still
                           // read the no-feedback text.
                           fkxx = "无反馈信息";
                           throw new Exception("未获取到反馈信息文件");
                       }

                       #endregion

                   }
               }
               else
               {
                   // Any non-SUCC status, including the ERROR entry built by QueryStatus, goes
                   // back with its key in zt and its text in fkxx; a null or empty status leaves
                   // both empty.
                   if (fkzt != null && fkzt.Count > 0)
                   {
                       fkxx = fkzt.First().Value;
                       zt = fkzt.First().Key;
                   }
                   backPath = null;
               }

           }
           catch (Exception ee)
           {
               // Same rethrow rule as in QueryStatus, so in local-service mode every failure,
               // including those carrying the fkxx texts above, reaches the caller as the generic
               // connection error.
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ee, "FrmYCSBUDYZQHZ_Load");
               if (GlobalSystemParam.IsETaxDeclare)
               {
                   if (ee.Message.Contains("{\"rtn_code\":\"-1\",\"rtn_msg\":\"") || ee.Message.Contains(ETRIMP_Common.GlobalSystemParam.ErrorMsgE05))
                   {
                       throw ee;
                   }
               }
               throw new Exception("税易采服务连接异常");
              
           }
           return backPath;
       }

       //下载反馈信息
       public string DownLoadFK(string fkxxstr, string filename)
       {
           string path = "";
           // GetFKDirectory may create the folder as it resolves it.
           string directory = GetFKDirectory();
           // Only the ".pdf" part of the name is replaced: "abc.pdf" becomes "abc反馈信息" plus
           // today's date as yyyyMMdd plus ".pdf". A name without ".pdf" stays unchanged, and a
           // null name throws here, before the try.
           path = directory + "\\" + filename.Replace(".pdf", "反馈信息" + DateTime.Now.ToString("yyyyMMdd") + ".pdf");
           try
           {
               // The path check runs before decoding, so a name that resolves outside the folder
               // never gets a file written.
               EnsureInDirectory(directory, path);
               // Invalid Base64 throws a FormatException, which the catch turns into an empty
               // return.
               byte[] reportBytesaa = Convert.FromBase64String(fkxxstr);
               if (reportBytesaa != null)
               {
                   // FileMode.Create overwrites a file of the same name, so a second download on
                   // the same day with the same name replaces the first.
                   using (MemoryStream ms = new MemoryStream(reportBytesaa))
                       using (FileStream fs = new FileStream(path, FileMode.Create))
                           ms.WriteTo(fs);
               }

               // A successful call returns a non-empty path, so an empty string from the catch is
               // what marks failure.
               return path;
           }
           catch (Exception ex)
           {
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "DownLoadFK");
               return string.Empty;
           }
       }
       //下载反馈信息etax
       public string DownLoadFKEtax(byte[] bytes, string filename)
       {
           string path = "";
           string directory = GetFKDirectory();
           path = directory + "\\" + filename.Replace(".pdf", "反馈信息" + DateTime.Now.ToString("yyyyMMdd") + ".pdf");
           try
           {
               EnsureInDirectory(directory, path);
               // A null byte array skips the write, and the computed path is still returned.
               if (bytes != null)
               {
                   using (MemoryStream ms = new MemoryStream(bytes))
                       using (FileStream fs = new FileStream(path, FileMode.Create))
                           ms.WriteTo(fs);
               }

               return path;
           }
           catch (Exception ex)
           {
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "DownLoadFK");
               return string.Empty;
           }
       }

       private static void EnsureInDirectory(string directory, string path)
       {
           // The separator is appended before resolving so the prefix test matches only entries
           // inside the folder: a sibling such as YCSBYZQFK2 fails, and a name like ..\x.pdf
           // resolves above the folder and is rejected.
           string baseDir = Path.GetFullPath(directory + "\\");
           if (!Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
           {
               // The calling writer catches this IOException and then returns an empty string.
               throw new IOException("反馈文件名无效：" + path);
           }
       }

       /// <summary>
       /// 获取反馈文件下载路径
       /// </summary>
       /// <returns></returns>
       public string GetFKDirectory()
       {
           string directoryPath = "";
           try
           {
               // An unset export path falls back to the application directory; null on error.
               string outPutPath = new ETRIMP_Common.CommonXmlManager().GetExportPath();
               if (string.IsNullOrEmpty(outPutPath))
               {
                   outPutPath = System.AppDomain.CurrentDomain.BaseDirectory;
               }
               // An export path that already ends in \YCSBYZQFK is used as is and is not created
               // here. Otherwise the folder name is appended: both D:\out and D:\out\ give
               // D:\out\YCSBYZQFK, which is created when missing.
               if (outPutPath.EndsWith("\\YCSBYZQFK"))
               {
                   directoryPath = outPutPath;
               }
               else
               {

                   if (outPutPath.EndsWith("\\"))
                   {
                       directoryPath = outPutPath + "YCSBYZQFK";
                   }
                   else
                   {
                       directoryPath = outPutPath + "\\YCSBYZQFK";
                   }
                   if (!Directory.Exists(directoryPath))
                   {
                       DirectoryInfo dir = new DirectoryInfo(directoryPath);
                       dir.Create();
                   }
               }
           }
           catch (Exception ex)
           {
               ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "GetFKDirectory");
               return null;
           }
           return directoryPath;
       }
       #endregion

       #region 增加新的逻辑

       /// <summary>
       /// Database helper used by the query, insert and update methods, created once per instance
       /// in the constructor.
       /// </summary>
       DataOperate dataOperate;
       /// <summary>
       /// 上传税局对象
       /// </summary>
       readonly InterfaceClassLibrary interfaceClassLibrary;

       /// <summary>
       /// Both helpers are created here, so each instance has its own database helper and interface
       /// library.
       /// </summary>
       public YZQFeedbackLogic()
       {
           dataOperate = new DataOperate();
           this.interfaceClassLibrary = new InterfaceClassLibrary();
       }

       /// <summary>
       /// Builds a new platform client on each call, filling the company details from SysInfo and
       /// leaving sfzddl empty. The endpoint comes from interfaceClassLibrary, and the fourth
       /// argument is true only when the current declaration system type is WangLuo.
       /// </summary>
       DDIT.OnlineDeclare.ETaxPlatformInterface getEtaxInter()
       {
           DDIT.OnlineDeclare.Entities.ETAX.CompanyInfo etaxCompanyInfo = new DDIT.OnlineDeclare.Entities.ETAX.CompanyInfo();
           etaxCompanyInfo.cpcode = ETRIMP_Common.SysInformation.SysInfo.Cpcode;
           etaxCompanyInfo.uuid = ETRIMP_Common.SysInformation.SysInfo.uuid;
           etaxCompanyInfo.cpname = ETRIMP_Common.SysInformation.SysInfo.Cpname;
           etaxCompanyInfo.shxy_no = ETRIMP_Common.SysInformation.SysInfo.Shxy_no;
           etaxCompanyInfo.nsrdj = ETRIMP_Common.SysInformation.SysInfo.Nsrdj_no;
           etaxCompanyInfo.sfzddl = "";
           DDIT.OnlineDeclare.ETaxPlatformInterface etaxInterface = new DDIT.OnlineDeclare.ETaxPlatformInterface(this.interfaceClassLibrary.ETaxInterface_URL, etaxCompanyInfo, ETRIMP_Common.GlobalSystemParam.TheAreaCode, (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.WangLuo), "");
           // The handler is attached before the client is returned, so when the client raises
           // onGetLoginDic it gets the result of CEFManger.Instance.Login.
           etaxInterface.onGetLoginDic += new DDIT.OnlineDeclare.ETaxPlatformInterface.GetLoginDic(ElraDor.CEF.CEFManger.Instance.Login);
           return etaxInterface;
       }
       #endregion


    }
}
