/*
 * Uploads declaration files and their attached materials to a remote declaration service, and
 * records each successful upload as a row in ycsbfk_ysb. UpLoadProcessing chooses one of two
 * routes based on GlobalSystemParam.IsETaxDeclare. The electronic tax platform route sends the
 * named XML file by path and then finds its id in that day's receipt list. The older route reads
 * the first file in the Track upload folder, wraps it as Base64 in an expand object chosen by
 * _YSBDZYSB, and calls YCSBWebService. The caller must set _declareUpLoadParameter before any
 * upload call, and instance fields carry the state between these steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;

using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using CaldaNia;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ETRIMP_InterfaceClassLibraryLogic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using ElraDor.CEF;
using EvmeBex;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;
using ETRIMP_BusinessLogic;

namespace ElraDor.BizLogic
{
    /// <summary>
    /// 报关单-文件上传处理类
    /// </summary>
    public class DeclareUpLoadProcessing
    {
        #region 属性
        /// <summary>
        /// Runs the generated insert and update statements as one list; the upload methods treat a
        /// return value above zero as proof that rows were written.
        /// </summary>
        public readonly DataOperationFunctions _functions = new DataOperationFunctions();//数据操作外部接口函数实例化对象
        /// <summary>
        /// Its ETaxInterface_URL is the endpoint that GetInstance passes to the tax platform
        /// client.
        /// </summary>
        public InterfaceClassLibrary interfaceOperate = new InterfaceClassLibrary();//接口服务访问类对象
        string declareUpLoadResultMessage = string.Empty;//上传文件返回结果
        /// <summary>
        /// Set by UpLoadFile and UpLoadFileETax, and read back by UpLoadProcessing as the success
        /// flag it returns; it is false on every path that writes no receipt row.
        /// </summary>
        bool hadChangedDatabase = false;//数据是否已经添加到数据库
        /// <summary>
        /// Filled by GetFiles with a DZZS, DZYS, TSYS or QTZS expand object. UpLoadFile casts it
        /// back to the type that matches _YSBDZYSB, so the two methods must agree on the same
        /// business type.
        /// </summary>
        object expandObject;//上传接口参数对象
        /// <summary>
        /// Value written to the tab_name column. It comes from the parameter object for DZYS, ZSSB
        /// and QTZS uploads, and from the fixed texts WMTS, TSYS or WZFT for the special pre-review
        /// uploads.
        /// </summary>
        string ycsbTabName = string.Empty;// 回执记录所属业务表
        /// <summary>
        /// Value written to the shzt column. Each upload starts it at "0", and it is cleared to an
        /// empty string for the DZZS case.
        /// </summary>
        string shzt = string.Empty;// 审核状态
        /// <summary>
        /// Receives the insert statement built by Insert_ycsbfk_YSB before ExcuteSqlListInt runs
        /// the list.
        /// </summary>
        List<string> arrayListSql = new List<string>();//sql集合
        #endregion
        /// <summary>
        ///业务数据文件上传处理
        /// </summary>
        public DeclareUpLoadParameter _declareUpLoadParameter;//报关单文件上传所需参数对象
        #region 报关单新接口上传文件---直接上传报文
        /// <summary>
        /// Returns a two-element array: element 0 is the boolean hadChangedDatabase, and element 1
        /// is the id or message from the chosen upload. The msg argument only survives as the
        /// result when an exception escapes before it is overwritten, for example when the upload
        /// folder is empty or GetInstance throws.
        /// </summary>
        public object[] UpLoadProcessing(string msg)
        {
            object[] result = new object[2];
            bool rtnVal = false;
            try
            {
                /// <summary>
                /// 电子税务局
                /// </summary>
                if (GlobalSystemParam.IsETaxDeclare)
                {
                    // The tax platform route reads the file itself from the path built out of
                    // _Filename, so GetFiles is not needed here.
                    msg = this.UpLoadFileETax();
                }
                else
                {//旧上传接口
                    //1、读取文件
                    this.GetFiles();
                    //2、调用接口上传文件
                    msg = this.UpLoadFile();
                }
                // Copied only after the upload returns, so an exception raised earlier leaves
                // rtnVal false.
                rtnVal = hadChangedDatabase;
            }
            catch (UriFormatException uf)
            {
                CommonFunctions.WriteExceptionLog(uf, "报关单-上传文件");
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "报关单-上传文件");
            }
            result[0] = rtnVal;
            result[1] = msg;
            return result;
        }
        #endregion
        /// <summary>
        /// 获取相应的文件
        /// </summary>
        public void GetFiles()
        {
            #region===============1、读取文件===============
            byte[] fileByteArray = null;
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            // The folder is fixed relative to the application base directory; whatever file the
            // listing returns first is the one uploaded.
            DirectoryInfo reportDir = new DirectoryInfo(baseDir + "Track\\报报关单批量上传/通关单上传\\");
            // An empty folder makes fileList[0] throw IndexOutOfRangeException, which propagates
            // to the caller; UpLoadProcessing logs it.
            FileInfo[] fileList = reportDir.GetFiles();
            // GetBytesByPath returns null if reading fails, and Convert.ToBase64String then throws
            // on the null array.
            fileByteArray = GetBytesByPath(fileList[0].FullName);
            #endregion
            #region===============2、封装实体===============
            string _YSBDZYSB = _declareUpLoadParameter._YSBDZYSB;
            // The branches below must match the branches in UpLoadFile, because that method casts
            // expandObject to the type built here. If no branch matches, expandObject keeps its
            // previous value.
            if (_YSBDZYSB == "DZYS_UP")
            {
                string dzType = _declareUpLoadParameter._DzTYPE;
                // DZZS and DZSB share the DZZS expand object, which also carries a fixed declare
                // mode and an empty pre-review id. Every other DZ type uses the plainer DZYS
                // object.
                if (dzType == "DZZS" || dzType == "DZSB")
                {
                    DZZSUploadExpand expand = new DZZSUploadExpand();
                    expand.CPCODE = _declareUpLoadParameter._Cpcode;
                    expand.SB_YM = _declareUpLoadParameter._Sbym;
                    expand.DZTYPE = _declareUpLoadParameter._DzTYPE;
                    expand.ATTA = Convert.ToBase64String(fileByteArray);
                    expand.SB_MODE = DeclareParamEnum.DeclareType_0;
                    expand.YS_SB_ID = "";
                    expandObject = expand;
                }
                else
                {
                    DZYSUploadExpand expand = new DZYSUploadExpand();
                    expand.CPCODE = _declareUpLoadParameter._Cpcode;
                    expand.SB_YM = _declareUpLoadParameter._Sbym;
                    expand.DZTYPE = _declareUpLoadParameter._DzTYPE;
                    expand.ATTA = Convert.ToBase64String(fileByteArray);
                    expandObject = expand;
                }
            }
            else if (_YSBDZYSB == "TSYS_UP" || _YSBDZYSB == "WZFTSYS_UP")
            {
                TSYSUploadExpand expand = new TSYSUploadExpand();
                expand.CPCODE = _declareUpLoadParameter._Cpcode;
                expand.SB_YM = _declareUpLoadParameter._Sbym;
                expand.SB_PC = _declareUpLoadParameter._Sbpc;
                expand.ATTA = Convert.ToBase64String(fileByteArray);
                expandObject = expand;
            }
            else if (_YSBDZYSB == "ZSSB_UP" || _YSBDZYSB == "QTZS_UP")
            {
                // ZSSB_UP and QTZS_UP also carry the LC_ID from the parameter object.
                QTZSUploadExpand expand = new QTZSUploadExpand();
                expand.CPCODE = _declareUpLoadParameter._Cpcode;
                expand.SB_YM = _declareUpLoadParameter._Sbym;
                expand.SB_PC = _declareUpLoadParameter._Sbpc;
                expand.ATTA = Convert.ToBase64String(fileByteArray);
                expand.LC_ID = _declareUpLoadParameter._LCID;
                expandObject = expand;
            }
            #endregion
        }
        /// <summary>
        /// 根据文件存放路径获取文件的byte数组
        /// </summary>
        /// <param name="path">文件存放路径</param>
        /// <returns>文件的byte数组</returns>
        public byte[] GetBytesByPath(string path)
        {
            FileStream fs = null;
            byte[] content = null;
            // The stream is opened outside the try block, so a missing or locked file throws
            // straight to the caller instead of being logged here.
            fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            try
            {
                BinaryReader binaryReader = new BinaryReader(fs);
                // Reads the whole file in one call; the cast to int limits this to files under 2
                // GB.
                content = binaryReader.ReadBytes((int)fs.Length);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "报关单-上传文件");
                // A read failure is logged and reported as a null array rather than rethrown.
                content = null;
            }
            finally
            {
                // Runs on both paths, so the stream is closed whether or not the read succeeded.
                fs.Flush();
                fs.Close();
            }
            return content;
        }
        #region 文件上传处理
        /// <summary>
        /// 文件上传处理
        /// </summary>
        /// <returns></returns>
        public string UpLoadFile()
        {
            string rtnVal = string.Empty;
            // Default audit state for each upload; only the DZZS/DZSB branch below overrides it.
            shzt = "0";
            try
            {
                JObject jsonRtn = null;
                string _YSBDZYSB = _declareUpLoadParameter._YSBDZYSB;
                if (_YSBDZYSB == "DZYS_UP")
                {
                    string dzType = _declareUpLoadParameter._DzTYPE;
                    if (dzType == "DZZS" || dzType == "DZSB")
                    {
                        shzt = "";
                        jsonRtn = (JObject)YCSBWebService.Instance.DZZSSB_UP((DZZSUploadExpand)expandObject);
                        // The business type is rewritten on the shared parameter object, so the
                        // inserted row records DZZSSB_UP. After this call the same object no
                        // longer matches "DZYS_UP".
                        _declareUpLoadParameter._YSBDZYSB = YcsbYwlxEnum.DZZSSB_UP.ToString();
                    }
                    else
                    {
                        jsonRtn = (JObject)YCSBWebService.Instance.DZYS_UP((DZYSUploadExpand)expandObject);
                    }
                    ycsbTabName = _declareUpLoadParameter._YcsbTabName;
                }
                else if (_YSBDZYSB == "TSYS_UP")
                {
                    jsonRtn = (JObject)YCSBWebService.Instance.TSYS_UP((TSYSUploadExpand)expandObject);
                    // The same TSYS call serves both trade kinds; only the table name recorded in
                    // the receipt differs.
                    ycsbTabName = _declareUpLoadParameter.IsForeignTrade ? "WMTS" : "TSYS";
                }
                else if (_YSBDZYSB == "ZSSB_UP" || _YSBDZYSB == "QTZS_UP")
                {
                    jsonRtn = (JObject)YCSBWebService.Instance.ZSSB_UP((QTZSUploadExpand)expandObject);
                    ycsbTabName = _declareUpLoadParameter._YcsbTabName;
                }
                else if (_YSBDZYSB == "WZFTSYS_UP")
                {
                    jsonRtn = (JObject)YCSBWebService.Instance.WZFTSYS_UP((TSYSUploadExpand)expandObject);
                    ycsbTabName = "WZFT";
                }
                /// <summary>
                ///解析json
                /// </summary>
                if (jsonRtn != null)
                {
                    // The reply is nested: RTNDCDATA holds RDF_RECORD_RESPOND, whose RTN_STATUS
                    // gives the code and message. A missing element makes the indexer return null
                    // and the ToString call throw, which the catch below turns into the system
                    // error text.
                    JObject jA = JObject.Parse(jsonRtn[DeclareParamEnum.DeclareJsonElement_RTNDCDATA].ToString());
                    JObject jres = JObject.Parse(jA[DeclareParamEnum.DeclareJsonElement_RDF_RECORD_RESPOND].ToString());
                    RtnStatusInfo rtnInfo = JsonConvert.DeserializeObject<RtnStatusInfo>(jres[DeclareParamEnum.DeclareJsonElement_RTN_STATUS].ToString());

                    if (rtnInfo.RTN_CODE.Equals(DeclareParamEnum.DeclareRtnCode_Success))
                    {
                        /// <summary>
                        /// 返回成功
                        /// </summary>
                        JObject jIO = JObject.Parse(jA[DeclareParamEnum.DeclareJsonElement_RDF_RECORD].ToString());
                        // On success, RDF_RECORD holds FSZLLIST. Only its first entry is read, and
                        // that entry's SB_ID becomes the returned id and the guid column of the
                        // receipt row.
                        JArray jList = JArray.Parse(jIO[DeclareParamEnum.DeclareJsonElement_FSZLLIST].ToString());
                        if (jList.Count > 0)
                        {
                            JObject jFirst = JObject.Parse(jList[0].ToString());
                            string sbId = jFirst["SB_ID"].ToString();
                            // The row takes a fresh 32-character GUID without hyphens as its key,
                            // and an empty id column, because the old interface returns no
                            // separate record id.
                            arrayListSql.Add(Insert_ycsbfk_YSB(Guid.NewGuid().ToString("N"), sbId, _declareUpLoadParameter._Sbym, _declareUpLoadParameter._Sbpc, _declareUpLoadParameter._YSBDZYSB, shzt, _declareUpLoadParameter._Filename, _declareUpLoadParameter._Cpcode, ycsbTabName, _declareUpLoadParameter._YcsbTabType, ""));
                            hadChangedDatabase = (_functions.ExcuteSqlListInt(arrayListSql) > 0);
                            rtnVal = sbId;
                            // The early return skips the reset of hadChangedDatabase below. This
                            // is the only path that can leave it true.
                            return rtnVal;
                        }
                    }
                    else
                    {
                        /// <summary>
                        /// 异常情况
                        /// </summary>
                        rtnVal = rtnInfo.RTN_MSG.Length == 0 ? "上传失败" : rtnInfo.RTN_MSG;
                        CommonFunctions.WriterTestLog(DeclareParamEnum.DeclareLog_Message + rtnVal);
                    }
                }
                // Reached when there was no reply, when the reply was rejected, or when the
                // returned list was empty.
                hadChangedDatabase = false;
            }
            catch (Exception He)
            {
                CommonFunctions.WriteExceptionLog(He, "报关单上传文件");
                hadChangedDatabase = false;
                rtnVal = DeclareParamEnum.DeclareStringResult_YcsbSystemError;
            }
            return rtnVal;
        }
        #endregion

        #region 电子税务局文件上传处理
        /// <summary>
        /// 文件上传处理
        /// </summary>
        /// <returns></returns>
        public string UpLoadFileETax()
        {
            string rtnVal = string.Empty;
            string YsbId = string.Empty;
            string ysbListDate = string.Empty;
            string zssbListDate = string.Empty;
            string recordId = string.Empty;
            // Default business kind; each branch below resets it, and the value decides which
            // receipt list is queried afterwards.
            ETaxYwlx ywlx = ETaxYwlx.特殊预审;
            shzt = "0";
            // Created before the try block, so a failure while building the client escapes this
            // method.
            ETaxPlatformInterface eta = GetInstance();
            // The platform names the upload after _Filename plus ".xml", and the list lookup below
            // must match this exact name.
            string fileName = _declareUpLoadParameter._Filename + ".xml";
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "Track\\报报关单批量上传/通关单上传\\" + fileName;
            try
            {
                ETaxResultEntity retRes = null;
                string _YSBDZYSB = _declareUpLoadParameter._YSBDZYSB;
                if (_YSBDZYSB == "DZYS_UP")
                {
                    // Unlike UpLoadFile, only DZZS takes the declaration route here; DZSB falls to
                    // the pre-review upload.
                    if (_declareUpLoadParameter._DzTYPE == "DZZS")
                    {
                        shzt = "";
                        retRes = eta.DZZSSB_UP(fileName, filePath);
                        // As in UpLoadFile, the recorded business type becomes DZZSSB_UP for this
                        // case.
                        _declareUpLoadParameter._YSBDZYSB = YcsbYwlxEnum.DZZSSB_UP.ToString();
                        ywlx = ETaxYwlx.申报;
                    }
                    else
                    {
                        retRes = eta.DZYS_UP(fileName, filePath);
                        ywlx = ETaxYwlx.单证预审;
                    }
                    ycsbTabName = _declareUpLoadParameter._YcsbTabName;
                }
                else if (_YSBDZYSB == "TSYS_UP")
                {
                    ywlx = ETaxYwlx.特殊预审;
                    retRes = eta.TSYS_UP(fileName, filePath, ywlx);
                    ycsbTabName = _declareUpLoadParameter.IsForeignTrade ? "WMTS" : "TSYS";
                }
                else if (_YSBDZYSB == "ZSSB_UP" || _YSBDZYSB == "QTZS_UP")
                {
                    // The LC_ID is passed directly to the upload call here, instead of being
                    // placed inside an expand object.
                    retRes = eta.ZSSB_UP(fileName, filePath, _declareUpLoadParameter._LCID);
                    ycsbTabName = _declareUpLoadParameter._YcsbTabName;
                    ywlx = ETaxYwlx.证书申报;
                }
                else if (_YSBDZYSB == "WZFTSYS_UP")
                {
                    ywlx = ETaxYwlx.外综服特殊预审;
                    retRes = eta.TSYS_UP(fileName, filePath, ywlx);
                    ycsbTabName = "WZFT";
                }
                if (retRes != null && DeclareParamEnum.DeclareYcsbRtn_Success.Equals(retRes.CODE))
                {
                    #region 获取报文回执
                    // The two list calls expect different date formats. For example, one day
                    // yields "2024-03-05" for YSB_LIST and "20240305" for ZSSB_LIST. Only uploads
                    // from the current local date are searched.
                    ysbListDate = DateTime.Now.ToString("yyyy-MM-dd");
                    zssbListDate = DateTime.Now.ToString("yyyyMMdd");
                    if (ywlx == ETaxYwlx.证书申报 || ywlx == ETaxYwlx.申报)
                    {
                        // Certificate and declaration uploads are looked up with the same date as
                        // both start and end, passing "1" as the list flag.
                        retRes = eta.ZSSB_LIST(zssbListDate, zssbListDate, ywlx, "1", _declareUpLoadParameter._YcsbTabType);
                    }
                    else
                    {
                        retRes = eta.YSB_LIST(ysbListDate, ywlx);
                    }
                    if (retRes != null && DeclareParamEnum.DeclareYcsbRtn_Success.Equals(retRes.CODE))
                    {
                        recordId = string.Empty;
                        // YsbId is still empty at this point, so the branch depends on ywlx alone.
                        if ((ywlx == ETaxYwlx.证书申报 || ywlx == ETaxYwlx.申报) && string.IsNullOrEmpty(YsbId))
                        {
                            ETaxZSSBListResultEntity ZSSBlist = retRes as ETaxZSSBListResultEntity;
                            if (ZSSBlist != null && ZSSBlist.ysbList != null && ZSSBlist.ysbList.Count > 0)
                            {
                                // File names are compared after ToUpper, so "A.XML" matches
                                // "a.xml". If several entries share the name, only the first is
                                // used.
                                IEnumerable<ETaxZSSBResultEntity> iEuZszs_AddNew = ZSSBlist.ysbList.Where(r => r.filename.ToUpper() == fileName.ToUpper());
                                if (iEuZszs_AddNew.Any())
                                {
                                    // For certificate lists, the entry's id serves as both the
                                    // returned id and the record id.
                                    YsbId = iEuZszs_AddNew.First().id ?? "";
                                    recordId = iEuZszs_AddNew.First().id ?? "";
                                }
                            }
                            else
                            {
                                // The query is repeated with flag "0" only when the first list
                                // came back null or empty. A non-empty list with no matching name
                                // is not retried.
                                retRes = eta.ZSSB_LIST(zssbListDate, zssbListDate, ywlx, "0", _declareUpLoadParameter._YcsbTabType);
                                ZSSBlist = retRes as ETaxZSSBListResultEntity;
                                if (ZSSBlist != null && ZSSBlist.ysbList != null && ZSSBlist.ysbList.Count > 0)
                                {
                                    IEnumerable<ETaxZSSBResultEntity> iEuZszf_AddNew = ZSSBlist.ysbList.Where(r => r.filename.ToUpper() == fileName.ToUpper());
                                    if (iEuZszf_AddNew.Any())
                                    {
                                        YsbId = iEuZszf_AddNew.First().id ?? "";
                                        recordId = iEuZszf_AddNew.First().id ?? "";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Pre-review lists carry two ids: sbId is returned and stored as guid,
                            // while id is stored in the id column.
                            ETaxYsbListResultEntity YSBlist = retRes as ETaxYsbListResultEntity;
                            if (YSBlist != null && YSBlist.ysbList != null && YSBlist.ysbList.Count > 0)
                            {
                                IEnumerable<ETaxYsbResultEntity> iEuYsb_AddNew = YSBlist.ysbList.Where(r => r.filename.ToUpper() == fileName.ToUpper());
                                if (iEuYsb_AddNew.Any())
                                {
                                    YsbId = iEuYsb_AddNew.First().sbId ?? "";
                                    recordId = iEuYsb_AddNew.First().id ?? "";
                                    if (ywlx == ETaxYwlx.证书申报)
                                    {
                                        YsbId = recordId;
                                    }
                                }
                            }
                        }
                        #endregion
                        #region 自动增加文件回执记录
                        // The row is written even when no list entry matched, in which case both
                        // ids are empty strings.
                        arrayListSql.Add(Insert_ycsbfk_YSB(Guid.NewGuid().ToString("N"), YsbId, _declareUpLoadParameter._Sbym, _declareUpLoadParameter._Sbpc, _declareUpLoadParameter._YSBDZYSB, shzt, _declareUpLoadParameter._Filename, _declareUpLoadParameter._Cpcode, ycsbTabName, _declareUpLoadParameter._YcsbTabType, recordId));
                        hadChangedDatabase = (_functions.ExcuteSqlListInt(arrayListSql) > 0);
                        rtnVal = YsbId;
                        // Success returns here. The code below runs only when the upload or list
                        // call fails, or returns null.
                        return rtnVal;
                        #endregion
                    }
                }
                // retRes may hold the list reply rather than the upload reply, so the message can
                // come from either call; a null reply gives empty code and message.
                string code = retRes != null ? retRes.CODE : "";
                string msg = retRes != null ? retRes.MSG : "";
                rtnVal = CommonFunctions.GetEtaMsg(code, msg);
                hadChangedDatabase = false;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "报关单上传文件");
                hadChangedDatabase = false;
                rtnVal = DeclareParamEnum.DeclareStringResult_YcsbSystemError;
            }
            return rtnVal;
        }
        /// <summary>
        /// Builds a tax platform client for the company in SysInformation.SysInfo, using the
        /// configured URL, area code, and a flag that is true when the current version type is JD.
        /// It attaches CEFManger.Instance.Login as the handler for login dictionary requests.
        /// </summary>
        ETaxPlatformInterface GetInstance()
        {

            ///<summary>
            ///获取税务局的回执信息
            /// </summary>
            ETaxPlatformInterface eta = null;
            DDIT.OnlineDeclare.Entities.ETAX.CompanyInfo info = new DDIT.OnlineDeclare.Entities.ETAX.CompanyInfo();
            info.cpcode = SysInformation.SysInfo.Cpcode;
            info.nsrdj = SysInformation.SysInfo.Nsrdj_no;
            info.shxy_no = SysInformation.SysInfo.Shxy_no;
            info.cpname = SysInformation.SysInfo.Cpname;
            info.uuid = SysInformation.SysInfo.uuid;
            info.sfzddl = "";
            eta = new ETaxPlatformInterface(interfaceOperate.ETaxInterface_URL, info, GlobalSystemParam.TheAreaCode, GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.JD, "");
            eta.onGetLoginDic += new ETaxPlatformInterface.GetLoginDic(CEFManger.Instance.Login);
            return eta;
        }
        #endregion
        /// <summary>
        /// 上传单证文件(AS 提单审核上传单证电文)
        /// </summary>
        /// <param name="isSc">true：上传，false：撤销</param>
        /// <returns>object[0]：true（成功），false：失败；object[1]：返回的提示消息</returns>
        public object[] ASingleWindowUpLoadFile(bool isSc, string refMsg)
        {
            object[] result = new object[2];
            bool retVal = false;

            try
            {
                /// <summary>
                /// (一)提单审核上传单证电文
                /// </summary>             
                /// <summary>
                /// 1、读取文件
                /// </summary>
                System.IO.FileInfo[] fileList;
                byte[] fileByteArray;
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                System.IO.DirectoryInfo reportDir = new System.IO.DirectoryInfo(baseDir + "Track\\报报关单批量上传/通关单上传\\");
                fileList = reportDir.GetFiles();
                fileByteArray = this.GetBytesByPath(fileList[0].FullName);
                /// <summary>
                /// 2、封装实体
                /// </summary>
                ZFJKTssbDataUploadExpand expand = new ZFJKTssbDataUploadExpand();
                // The expand object is also stored in the shared field, replacing whatever
                // GetFiles put there.
                expandObject = expand;
                expand.COMMAND = "TDSH";
                expand.QYLX = isSc ? "SC" : "CX";//SC 上传，CX 撤销上传
                expand.ATTAFILE = Convert.ToBase64String(fileByteArray);
                /// <summary>
                /// 3、调用接口
                /// </summary>
                JObject jsonRtn = (JObject)YCSBWebService.Instance.ZFJK_TSSB_DATA_UP(expand);
                if (jsonRtn != null)
                {
                    JObject jA = JObject.Parse(jsonRtn[DeclareParamEnum.DeclareJsonElement_RTNDCDATA].ToString());
                    JObject jres = JObject.Parse(jA[DeclareParamEnum.DeclareJsonElement_RDF_RECORD_RESPOND].ToString());
                    RtnStatusInfo rtnInfo = JsonConvert.DeserializeObject<RtnStatusInfo>(jres[DeclareParamEnum.DeclareJsonElement_RTN_STATUS].ToString());
                    if (rtnInfo.RTN_CODE == DeclareParamEnum.DeclareRtnCode_Success)
                    {
                        // A success code alone is not enough: retVal becomes true only when
                        // RTN_MSG also contains 成功. Otherwise the first FSZLLIST entry's MSG is
                        // returned as the message.
                        if (rtnInfo.RTN_MSG.Contains("成功"))
                        {
                            retVal = true;
                        }
                        else
                        {
                            JObject jIO = JObject.Parse(jA[DeclareParamEnum.DeclareJsonElement_RDF_RECORD].ToString());
                            JArray jList = JArray.Parse(jIO[DeclareParamEnum.DeclareJsonElement_FSZLLIST].ToString());
                            if (jList.Count > 0)
                            {
                                JObject jFirst = JObject.Parse(jList[0].ToString());
                                refMsg = jFirst["MSG"].ToString();
                            }
                        }
                    }
                    else
                    {
                        // An empty service message is replaced with the generic failure text.
                        refMsg = rtnInfo.RTN_MSG.Length == 0 ? "上传失败" : rtnInfo.RTN_MSG;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据项'06.银行保函'上传判断");
                // Any read, call or parsing failure is reported as the unknown-error text with
                // retVal false.
                refMsg = DeclareParamEnum.DeclareStringReturn_UnknownError;
            }
            result[0] = (object)retVal;
            result[1] = refMsg;
            return result;
        }

        /// <summary>
        /// 生成上传回执记录的插入语句
        /// </summary>
        public string Insert_ycsbfk_YSB(string ycsblshID, string GUID, string sb_ym, string sb_pc, string ywlx, string shzt, string filesname, string uid, string tabName = "", string tabType = "", string id = "")
        {
            string sql = "insert into ycsbfk_ysb(ycsblsh_id,guid,sb_ym,sb_pc,ywlx,shzt,filename,uid,tab_name,tab_type,id)";
            string[] values = new string[] { ycsblshID, GUID, sb_ym, sb_pc, ywlx, shzt, filesname, uid, tabName, tabType, id };
            return sql + "values('" + string.Join("','", values.Select(v => EscapeSql(v)).ToArray()) + "')";
        }

        /// <summary>
        /// ETax平台上传附加资料信息
        /// </summary>
        /// <param name="sbid">申报序号/报文文件名/申报标识名</param>
        /// <param name="tabName">业务类型(数据业务表)--20000101,50000501,50000502</param>
        /// <param name="list">文件名-对应序号/文件内容base64/所属资料列代码/所属附加资料名代码</param>
        /// <returns></returns>
        public Dictionary<string, string> UploadFlzl(string sbid, string tabName, List<Entities.flzl_info> list)
        {
            // The dictionary stays empty when everything succeeds on the tax platform route.
            // Otherwise it carries a message under TextMessage_ReturnResultMessage, or the
            // returned FSZLLIST JSON on the old route.
            Dictionary<string, string> rtnDic = new Dictionary<string, string>();
            try
            {
                string fslx = "";
                // Table YW_NAME_49 is mapped as an import declaration; any other table name is
                // looked up as given.
                if (tabName == DeclFlzlIntfEnum.YW_NAME_49)
                {
                    fslx = GetYWLX(DeclareParamEnum.DeclareType_Import);
                }
                else
                {
                    fslx = GetYWLX(tabName);
                }
                FlzlInfo flzlInfo;
                List<FlzlInfo> list_flzlInfo = new List<FlzlInfo>();
                // This flattened list is sent only by the old interface; the tax platform route
                // below reads the original list item by item.
                list.ForEach(r => {
                    flzlInfo = new FlzlInfo();
                    flzlInfo.FLZL_CODE = r.flzl_code;
                    flzlInfo.FILENAME = r.filename;
                    flzlInfo.ATTACHMENT = r.filetext;
                    flzlInfo.SB_ID = sbid;
                    flzlInfo.LC_ID = fslx;
                    flzlInfo.SLZL_CODE = r.slzl_code;
                    list_flzlInfo.Add(flzlInfo);
                });
                ETaxFlzlUpResultEntity retRes = null;
                if (ETRIMP_Common.GlobalSystemParam.IsETaxDeclare)
                {
                    ETaxPlatformInterface eta = GetInstance();
                    // A local list, separate from the field, that collects one update per uploaded
                    // file.
                    List<string> arrayListSql = new List<string>();
                    foreach (var item in list)
                    {
                        // Files are sent one at a time with the declaration business kind. The
                        // first failure stops the loop and keeps its message.
                        retRes = eta.FLZL_UP(item.filename, item.filetext, DDIT.OnlineDeclare.ETaxYwlx.申报, sbid, fslx, item.slzl_code, item.flzl_code, "");
                        if (retRes.CODE != DeclareParamEnum.DeclareYcsbRtn_Success)
                        {
                            CommonFunctions.WriterTestLog(DeclareParamEnum.DeclareLog_Message + retRes.MSG);
                            rtnDic[DeclareParamEnum.TextMessage_ReturnResultMessage] = CommonFunctions.GetEtaMsg(retRes.CODE, retRes.MSG); ;
                            break;
                        }
                        else
                        {
                            // Stores the platform's returned ids against the local yw_flzl row, so
                            // later steps can refer to the uploaded item.
                            arrayListSql.Add("update yw_flzl set slzl_id='" + EscapeSql(retRes.slzlId) + "',yz_sub_id='" + EscapeSql(retRes.subId) + "' where id='" + EscapeSql(item.flzl_ID) + "' ");
                        }
                        // The confirmation runs after every successfully uploaded file, not once
                        // at the end; a failed confirmation also stops the loop.
                        var qrRes = eta.FLZL_QRSB(sbid, ETaxYwlx.申报, fslx);//申请提交附加资料【以上一次+申请提交附加资料=完成附加资料传输】
                        if (qrRes.CODE != DeclareParamEnum.DeclareYcsbRtn_Success)
                        {
                            CommonFunctions.WriterTestLog(DeclareParamEnum.DeclareLog_Message + qrRes.MSG);
                            rtnDic[DeclareParamEnum.TextMessage_ReturnResultMessage] = CommonFunctions.GetEtaMsg(qrRes.CODE, qrRes.MSG);
                            break;
                        }
                    }
                    // Runs even after a break, so updates for the files sent before the failure
                    // are still saved.
                    _functions.ExcuteSqlListInt(arrayListSql);
                }
                else
                {
                    /// <summary>
                    /// 旧上传接口
                    /// </summary>
                    FlzlUploadExpand expand = new FlzlUploadExpand();
                    expand.FSZL_LIST = list_flzlInfo;
                    // The old interface sends all files in a single call.
                    JObject jsonRtn = YCSBWebService.Instance.FLZL_UP(expand);
                    if (jsonRtn != null)
                    {
                        JObject jA = JObject.Parse(jsonRtn[DeclareParamEnum.DeclareJsonElement_RTNDCDATA].ToString());
                        JObject jIO = JObject.Parse(jA[DeclareParamEnum.DeclareJsonElement_RDF_RECORD].ToString());
                        JObject jres = JObject.Parse(jA[DeclareParamEnum.DeclareJsonElement_RDF_RECORD_RESPOND].ToString());
                        RtnStatusInfo rtnInfo = JsonConvert.DeserializeObject<RtnStatusInfo>(jres[DeclareParamEnum.DeclareJsonElement_RTN_STATUS].ToString());
                        if (rtnInfo.RTN_CODE == DeclareParamEnum.DeclareRtnCode_Success)
                        {
                            if (jIO[DeclareParamEnum.DeclareJsonElement_FSZLLIST] != null)
                            {
                                // On success the FSZLLIST element is returned unparsed, as its
                                // JSON text, when the reply includes it.
                                rtnDic[DeclareParamEnum.DeclareJsonElement_FSZLLIST] = jIO[DeclareParamEnum.DeclareJsonElement_FSZLLIST].ToString();
                            }
                        }
                        else
                        {
                            CommonFunctions.WriterTestLog(DeclareParamEnum.DeclareLog_Message + rtnInfo.RTN_MSG);
                            // Replies containing either configured error text are reported as the
                            // generic system error. Any other message has the two default error
                            // texts removed and the YCSB error prefix added.
                            if (rtnInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                            {
                                rtnDic[DeclareParamEnum.TextMessage_ReturnResultMessage] = DeclareParamEnum.DeclareStringResult_YcsbSystemError;
                            }
                            else
                            {
                                string resMes = rtnInfo.RTN_MSG.Replace(DeclareParamEnum.YcsbError1Default, "");
                                resMes = resMes.Replace(DeclareParamEnum.YcsbError2Default, "");
                                rtnDic[DeclareParamEnum.TextMessage_ReturnResultMessage] = DeclareParamEnum.DeclareStringResult_YcsbError + resMes;
                            }
                        }
                    }
                    else
                    {
                        // A null reply from the service is reported as a system error.
                        rtnDic[DeclareParamEnum.TextMessage_ReturnResultMessage] = DeclareParamEnum.DeclareStringResult_YcsbSystemError;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, DeclareParamEnum.DeclareStringFunctionName_UploadFlzl);
                rtnDic[DeclareParamEnum.TextMessage_ReturnResultMessage] = DeclareParamEnum.DeclareStringReturn_UnknownError;
            }
            return rtnDic;
        }
        /// <summary>
        /// Reads the name-to-value map of YcsbYwlxLCIDEnum and returns the first name whose value
        /// equals d and whose name contains "null"; it returns null when no entry meets both
        /// conditions.
        /// </summary>
        string GetYWLX(string d)
        {
            var dic = CommonFunctions.GetEnumItemValue(typeof(ETRIMP_Common.CommonEnum.YcsbYwlxLCIDEnum));
            var retVal = dic.Where(r => r.Value == d).Select(r => r.Key);
            return retVal.Where(r => r.Contains("null")).FirstOrDefault();
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its SQL literal; for example, a'b
        /// becomes a''b. A null value is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
