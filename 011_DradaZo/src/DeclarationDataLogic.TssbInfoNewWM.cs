/*
 * Builds a declaration package for one period and batch from the DeclareWM list, then tries to
 * submit it. It reads naming values from the database, composes the package name merge_dzysb, and
 * picks an output folder: a local one, or, in web-browser mode with upload rights, a temp folder
 * under the application base directory. It groups the flagged datasets by target key and calls
 * CreateNewXMLWM once per key into a fresh GUID staging folder, which it zips beside mpath and
 * then deletes. It then uploads through cloud storage or the upload processor and, if nothing
 * failed, fills a summary table, returning { failure flag, message builder, summary table, final
 * path, upload success, pathdel }.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ETRIMP_Common;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Entities.YCSBEntities;
using Entities;
using CryptoUtilities;

namespace DradaZo
{
    /// <summary>
    /// 申报数据
    /// </summary>
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 生成申报数据新
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] SC_TssbInfoNewWM(string sb_ym, string sb_pc, string path, 
            List<DeclareWM> listDec, bool isCksh, string ywlcName = "wmsb", string sbType = "ZSSB", 
            params string[] pArg)
        {
            // Messages for the caller; they are cleared at the start of the submit stage, so
            // export-stage zip errors survive only when that stage is skipped.
            StringBuilder sbErrorString = new StringBuilder();
            // Summary of generated tables, filled only when no failure is flagged; it is returned
            // empty otherwise.
            DataTable dt = new DataTable();
            // True means failure. Both the zip step and the staging-folder check set it, and the
            // submit stage runs only while it is still false.
            bool bErro = false;
            bool bIsUpSuccess = false;
            // Stays empty unless the try block reaches the GUID path step, so an early exception
            // returns an empty pathdel.
            string pathdel = string.Empty;
            try
            {
                // Naming values read from the first row of the query result; they stay empty when
                // the query returns no dataset or no tables.
                string ysb_dzysb = string.Empty, ysb_type = string.Empty, scbjcode = string.Empty, yshbjcode = string.Empty;
                // The DataSet is disposed when the using block ends, so only the four copied
                // strings are used afterwards.
                using (DataSet ds_ysb = dataOperate.Query(CryptoHelpers.DecryptString(28066)))
                {
                    if (ds_ysb != null && ds_ysb.Tables.Count > 0)
                    {
                        ysb_dzysb = ds_ysb.Tables[0].Rows[0][CryptoHelpers.DecryptString(45088)].ToString();
                        ysb_type = ds_ysb.Tables[0].Rows[0][CryptoHelpers.DecryptString(50168)].ToString();
                        scbjcode = ds_ysb.Tables[0].Rows[0][CryptoHelpers.DecryptString(28144)].ToString();
                        yshbjcode = ds_ysb.Tables[0].Rows[0][CryptoHelpers.DecryptString(28302)].ToString();
                        // Falls back to a second column when the primary name column holds an
                        // empty value.
                        if (string.IsNullOrEmpty(ysb_dzysb))
                        {
                            ysb_dzysb = ds_ysb.Tables[0].Rows[0][CryptoHelpers.DecryptString(28126)].ToString();
                        }
                    }
                }
                // Default package name: ysb_dzysb, sb_ym and then either ywlcName alone (no batch)
                // or sb_pc plus ywlcName, each part joined with the DecryptString(29652) text.
                string merge_dzysb = ysb_dzysb + CryptoHelpers.DecryptString(29652) + sb_ym + CryptoHelpers.DecryptString(29652)
                    + (string.IsNullOrEmpty(sb_pc) ? ywlcName : sb_pc + CryptoHelpers.DecryptString(29652) + ywlcName);
                //判断申报类型
                if (ywlcName == CryptoHelpers.DecryptString(50186))
                {
                    merge_dzysb = ysb_dzysb + CryptoHelpers.DecryptString(29652) + sb_ym + CryptoHelpers.DecryptString(29652)
                        + (string.IsNullOrEmpty(sb_pc) ? ywlcName : sb_pc + CryptoHelpers.DecryptString(29736));
                }
                // With the default ywlcName "wmsb" this branch replaces the name entirely. Note it
                // tests the SbType member, not the sbType parameter; e.g. a plain login with the
                // default sbType "ZSSB" gives ysb_dzysb + separator + "zssb".
                if (ywlcName == CommonEnum.SbType.wmsb.ToString())
                {
                    if (SbType == CommonEnum.SbType.企业权限代理登陆)
                    {
                        merge_dzysb = ysb_dzysb + CryptoHelpers.DecryptString(29636);
                    }
                    else if (SbType == CommonEnum.SbType.大商登录)
                    {
                        merge_dzysb = ysb_dzysb + CryptoHelpers.DecryptString(50200);
                    }
                    else
                    {
                        merge_dzysb = ysb_dzysb + CryptoHelpers.DecryptString(29652) + sbType.ToLower();
                    }
                }

                //目录结构
                string mpath = path;
                string destination = string.Empty; //文件存放目录
                string upLoadPath = string.Empty;
                string upLoadFile = string.Empty;
                if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.WebBrowser && this.IsHaveUpLoad && SbType != CommonEnum.SbType.舟山传统报关模式)
                {
                    #region 网页版
                    // The temp folder under the application base directory is deleted recursively
                    // on each web-mode call, discarding anything left from an earlier run.
                    string tempPath = System.AppDomain.CurrentDomain.BaseDirectory + CryptoHelpers.DecryptString(28208);
                    if (Directory.Exists(tempPath))
                    {
                        Directory.Delete(tempPath, true);
                    }
                    System.Threading.Thread.Sleep(500);
                    // When path ends with the two-character DecryptString(28230) text, or with the
                    // one-character DecryptString(28238) text, merge_dzysb plus that one-character
                    // text is appended; otherwise merge_dzysb alone is appended.
                    if (path.Length > 2 && path.Substring(path.Length - 2) == CryptoHelpers.DecryptString(28230))
                        upLoadFile = path + merge_dzysb + CryptoHelpers.DecryptString(28238);
                    else if (path.Length > 2 && path.Substring(path.Length - 1) == CryptoHelpers.DecryptString(28238))
                        upLoadFile = path + merge_dzysb + CryptoHelpers.DecryptString(28238);
                    else
                        upLoadFile = path + merge_dzysb;
                    // upLoadPath is the caller's folder plus the package name; it later becomes
                    // the returned path after an upload attempt.
                    upLoadPath = path + merge_dzysb;
                    // This appends merge_dzysb once more, so upLoadFile ends in the name twice
                    // (path + name + separator + name in the suffixed cases).
                    upLoadFile += merge_dzysb;
                    // From here on path points into the application temp folder, so the archive is
                    // built there and only copied to upLoadFile afterwards.
                    path = System.AppDomain.CurrentDomain.BaseDirectory + CryptoHelpers.DecryptString(28208) + merge_dzysb;
                    mpath = path;
                    #endregion
                }
                else
                {
                    #region 本地模式
                    // Same suffix test as in web mode, but applied to mpath, the base name of the
                    // archive file.
                    if (path.Length > 2 && path.Substring(path.Length - 2) == CryptoHelpers.DecryptString(28230))
                        mpath = path + merge_dzysb + CryptoHelpers.DecryptString(28238);
                    else if (path.Length > 2 && path.Substring(path.Length - 1) == CryptoHelpers.DecryptString(28238))
                        mpath = path + merge_dzysb + CryptoHelpers.DecryptString(28238);
                    else
                        mpath = path + merge_dzysb;
                    // path becomes the package folder and mpath a file path inside it; the archive
                    // itself gets the DecryptString(28526) suffix on top of mpath.
                    path += merge_dzysb;
                    mpath += merge_dzysb;
                    #endregion
                }
                // destination and pathdel are sibling GUID folders next to the last path segment.
                // If the separator text is absent, LastIndexOf gives -1, so each becomes a bare
                // GUID relative to the working directory.
                destination = path.Substring(0, path.LastIndexOf(CryptoHelpers.DecryptString(28238)) + 1) + Guid.NewGuid();
                pathdel = path.Substring(0, path.LastIndexOf(CryptoHelpers.DecryptString(28238)) + 1) + Guid.NewGuid();
                string xmlFn = CryptoHelpers.DecryptString(50220);
                // Main declaration dataset; its table count decides whether the staging folder is
                // created.
                DataSet ds_sb = Get_SB_DSWM(sb_ym, sb_pc, listDec, pArg);

                // The check flag is updated before any file is written, and this method does not
                // reverse it when the export later fails.
                if (isCksh)
                {
                    Upd_cksh_flag();
                }

                #region 导出数据
                if (ds_sb.Tables.Count != 0)
                {
                    if (!Directory.Exists(destination))
                    {
                        Directory.CreateDirectory(destination);
                    }
                    if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.WebBrowser && !Directory.Exists(upLoadPath) && this.IsHaveUpLoad && SbType != CommonEnum.SbType.舟山传统报关模式)
                    {
                        Directory.CreateDirectory(upLoadPath);
                    }
                }
                #endregion

                #region 导出子表数据
                // Maps a target key to the DataSet that accumulates all flagged tables for that
                // key.
                Dictionary<string, DataSet> dickLis = new Dictionary<string, DataSet>();

                // Lookup from a DeclareWM.TabName to its target key; in the normal mode a flagged
                // table whose name is not in it is left out of the export.
                Dictionary<string, string> dicBzdsDm = Get_NewbzdsDm_List(CryptoHelpers.DecryptString(28482),
                    CryptoHelpers.DecryptString(28494));

                // Iterates over a copy of the list, so the loop is unaffected by changes to
                // listDec.
                foreach (DeclareWM dw in listDec.ToArray())
                {
                    if (dw.ScFlag)
                    {
                        // The supplementary and simplified modes send every flagged table to one
                        // fixed key instead of using the lookup.
                        if (DeclarationMode == CommonEnum.SbType.补充.ToString())
                        {
                            if (!dickLis.Keys.Contains(CryptoHelpers.DecryptString(50246)))
                            {
                                // The first DeclareWM's own Ds object becomes the accumulator, so
                                // later merges also change that item's dataset.
                                dickLis.Add(CryptoHelpers.DecryptString(50246), dw.Ds);
                            }
                            else
                            {
                                // Only the first table of each further dataset is merged in.
                                dickLis[CryptoHelpers.DecryptString(50246)].Merge(dw.Ds.Tables[0]);
                            }
                        }
                        else if (DeclarationMode == CommonEnum.SbType.简化申报.ToString())
                        {
                            if (!dickLis.Keys.Contains(CryptoHelpers.DecryptString(28424)))
                            {
                                dickLis.Add(CryptoHelpers.DecryptString(28424), dw.Ds);
                            }
                            else
                            {
                                dickLis[CryptoHelpers.DecryptString(28424)].Merge(dw.Ds.Tables[0]);
                            }
                        }
                        else if (dicBzdsDm.Keys.Contains(dw.TabName))
                        {
                            if (!dickLis.Keys.Contains(dicBzdsDm[dw.TabName]))
                            {
                                dickLis.Add(dicBzdsDm[dw.TabName].ToString(), dw.Ds);
                            }
                            else
                            {
                                dickLis[dicBzdsDm[dw.TabName]].Merge(dw.Ds.Tables[0]);
                            }
                        }
                    }
                }
                if (dickLis != null && dickLis.Keys.Count != 0)
                {
                    foreach (string key in dickLis.Keys)
                    {
                        // The shared DecryptString(24328) table from ds_sb is merged into every
                        // group except the one keyed DecryptString(28510).
                        if (ds_sb.Tables.Contains(CryptoHelpers.DecryptString(24328))
                           && key != CryptoHelpers.DecryptString(28510))
                        {
                            dickLis[key].Merge(ds_sb.Tables[CryptoHelpers.DecryptString(24328)]);
                        }

                        // A PDF is created only when PDF export is configured and PDF_TYPE marks
                        // an export declaration.
                        if (ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType == CommonEnum.EnterpriseExportType.UsePDF文件导出 &&
                           GlobalSystemParam.PDF_TYPE == CommonEnum.YcsbYwlxEnum.出口.ToString())
                        {
                            this.CreatePDF(destination, pathdel);
                        }
                        // Resetting PDF_TYPE after the first key keeps later keys in this loop
                        // from repeating the PDF step unless something sets it again.
                        GlobalSystemParam.PDF_TYPE = "";
                        // One CreateNewXMLWM call per key, all writing into the same staging
                        // folder under xmlFn.
                        CreateNewXMLWM(sb_ym, sb_pc, scbjcode, yshbjcode, dickLis[key], destination, key, xmlFn, sbType);
                    }
                    // The archive step runs only when mpath is not blank.
                    if (mpath.Trim() != "")
                    {
                        if (Directory.Exists(destination))
                        {
                            if (!Directory.Exists(path))
                                Directory.CreateDirectory(path);
                            else
                            {
                                // If the package folder already exists, a stale file at mpath is
                                // removed first.
                                if (File.Exists(mpath))
                                {
                                    File.Delete(mpath);
                                }
                            }

                            // Every key's file is in the temporary GUID directory by now, so
                            // the one archive holds them all.
                            object[] the_zip = Encry_zip(destination, mpath + CryptoHelpers.DecryptString(28526), "");
                            // Encry_zip returns { success, message }; a failed zip adds its
                            // message and flags failure, but the copy and cleanup below still run.
                            bool isSuccess = (bool)the_zip[0];
                            string retMsg = (string)the_zip[1];
                            if (!isSuccess)
                            {
                                sbErrorString.Append(retMsg);
                                bErro = true;
                            }
                            // In web mode the archive is copied from the temp location to
                            // upLoadFile, overwriting an existing copy.
                            if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.WebBrowser && this.IsHaveUpLoad && SbType != CommonEnum.SbType.舟山传统报关模式)
                            {
                                File.Copy(mpath + CryptoHelpers.DecryptString(28526), upLoadFile + CryptoHelpers.DecryptString(28526), true);
                            }

                            // The staging directory is removed once it has been zipped.
                            Directory.Delete(destination, true);
                        }
                        else
                        {
                            // A missing staging folder counts as failure without any message.
                            bErro = true;
                        }
                    }
                }
                #endregion

                #region 申报
                if (!bErro)
                {
                    sbErrorString.Clear();

                    // Cloud upload path; it is taken only when this global setting is on, and the
                    // branches below are skipped in that case.
                    if (ETRIMP_Common.GlobalSystemParam.IsSelnoLixAI)
                    {
                        if (ETRIMP_Common.GlobalSystemParam.IsSelnoLixAI)
                        {
                            try
                            {
                                // A package needs its file MD5 list; without it the upload is not
                                // attempted and a fixed message is logged and returned.
                                if (packageFileMd5s != null && packageFileMd5s.Count > 0)
                                {
                                    RiskControlBizLogic rcBll = new RiskControlBizLogic();
                                    OSSAccessDto de;
                                    List<Object> listCloudAccess = rcBll.CheckCloudAccess(FjType.SBWJ, out de);
                                    // The first element of CheckCloudAccess's result, parsed as an
                                    // int, must be 0 before the upload is tried; a non-numeric
                                    // value throws into the catch below.
                                    int okOne = int.Parse(listCloudAccess[0].ToString());
                                    // The cloud file name is the last segment of mpath with the
                                    // DecryptString(28672) text removed.
                                    string fileName = mpath.Substring(mpath.LastIndexOf(CryptoHelpers.DecryptString(28238)) + 1).Replace(CryptoHelpers.DecryptString(28672), "");
                                    string updateErrorMsg = string.Empty;
                                    // bErro is set here and nothing in this block clears it, so
                                    // the else branch below decides the outcome.
                                    bErro = true;
                                    if (okOne == 0)
                                    {
                                        okOne = rcBll.UpLoadFileToCloud(de, mpath + CryptoHelpers.DecryptString(28526), fileName);
                                        if (okOne == 0)
                                        {
                                            Dictionary<string, object> dicParam = new Dictionary<string, object>();
                                            dicParam.Add(CryptoHelpers.DecryptString(50260), merge_dzysb + CryptoHelpers.DecryptString(28672));
                                            dicParam.Add(CryptoHelpers.DecryptString(50272), packageFileMd5s);
                                        }
                                    }
                                    if (Directory.Exists(path))
                                    {
                                        // This non-recursive delete succeeds only on an empty
                                        // folder; otherwise Directory.Delete throws IOException,
                                        // which the catch at 309 logs.
                                        Directory.Delete(path);
                                    }
                                    // From here the returned path is the caller-side upload
                                    // folder, not the temp folder.
                                    path = upLoadPath;
                                    if (!bErro)
                                    {
                                        bIsUpSuccess = true;
                                        sbErrorString.Append(CryptoHelpers.DecryptString(29082));
                                    }
                                    else
                                    {
                                        bIsUpSuccess = false;
                                        CommonFunctions.WriteExceptionLog(new Exception(updateErrorMsg), CryptoHelpers.DecryptString(29160));
                                        // Messages containing either configured known error text
                                        // get a short fixed message with the path instead of the
                                        // raw text.
                                        if (updateErrorMsg.Contains(GlobalSystemParam.YcsbError1) || updateErrorMsg.Contains(GlobalSystemParam.YcsbError2))
                                        {
                                            sbErrorString.Append(CryptoHelpers.DecryptString(29176) + path + CryptoHelpers.DecryptString(29226));
                                        }
                                        else
                                        {
                                            // Two text fragments are stripped from the raw error
                                            // before it is shown to the caller.
                                            updateErrorMsg = updateErrorMsg.Replace(CryptoHelpers.DecryptString(29234), "");
                                            updateErrorMsg = updateErrorMsg.Replace(CryptoHelpers.DecryptString(29248), "");
                                            sbErrorString.Append(CryptoHelpers.DecryptString(29262) + updateErrorMsg + CryptoHelpers.DecryptString(29284) + path + CryptoHelpers.DecryptString(29226));
                                        }
                                    }
                                }
                                else
                                {
                                    bIsUpSuccess = false;
                                    CommonFunctions.WriteExceptionLog(new Exception(CryptoHelpers.DecryptString(29304)), CryptoHelpers.DecryptString(29322));
                                    sbErrorString.Append(CryptoHelpers.DecryptString(29370));
                                }

                            }
                            catch (Exception ex)
                            {
                                // Exceptions in the cloud branch are logged but leave bErro as it
                                // was, so the summary-table step below still depends on bErro.
                                bIsUpSuccess = false;
                                CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(29408));
                                OperationLog.WriteLog("", CryptoHelpers.DecryptString(29430), DateTime.Now);
                            }
                        }
                    }
                    #region 网页上传地址上传
                    else if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.WebBrowser && SbType != CommonEnum.SbType.舟山传统报关模式)
                    {

                        // Without upload rights the archive stays local; bErro is cleared so the
                        // summary table is still built, and the stored reason is reported.
                        if (!IsHaveUpLoad)
                        {
                            bIsUpSuccess = false;
                            bErro = false;
                            CommonFunctions.WriteExceptionLog(new Exception(IsHaveUpLoadMsg), CryptoHelpers.DecryptString(29160));
                            sbErrorString.Append(CryptoHelpers.DecryptString(29262) + this.IsHaveUpLoadMsg + CryptoHelpers.DecryptString(29284) + path + CryptoHelpers.DecryptString(29226));
                        }
                        else
                        {
                            // Non-recursive delete of the temp package folder; a non-empty folder
                            // throws and the outer catch marks the whole call failed.
                            if (Directory.Exists(path))
                            {
                                Directory.Delete(path);
                            }

                            string ysbdzysb = string.Empty, lcid = string.Empty;
                            // Fetches the prepared name and process id that go into the upload
                            // parameters.
                            GetYcsbParams(out ysbdzysb, out lcid);
                            path = upLoadPath;

                            // IsForeignTrade is true only for the Jiaxing international trade
                            // e-port version type.
                            Entities.YCSBEntities.DeclareUpLoadParameter dec = new Entities.YCSBEntities.DeclareUpLoadParameter
                            {
                                IsForeignTrade = (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.嘉兴国际贸易电子口岸版本) ? true : false,
                                _Sbym = sb_ym,
                                _Sbpc = sb_pc,
                                _Cpcode = this._Cpcode,
                                _YSBDZYSB = ysbdzysb,
                                _Filename = merge_dzysb,
                                _YcsbTabName = GlobalSystemParam.YcsbTabName,
                                _YcsbTabType = GlobalSystemParam.YcsbTabType,
                                _DzTYPE = "",
                                _LCID = lcid,
                            };
                            ElraDor.BizLogic.DeclareUpLoadProcessing dup = new ElraDor.BizLogic.DeclareUpLoadProcessing
                            {
                                _declareUpLoadParameter = dec
                            };
                            string errorMsg = string.Empty;
                            // errorMsg is passed by value, so the message is read back from ok[1],
                            // not from the argument.
                            object[] ok = dup.UpLoadProcessing(errorMsg);
                            // Here ok[0] true means success. A null or non-bool value counts as
                            // false and takes the failure branch, and ok[1] must not be null or
                            // ToString throws.
                            bErro = (ok[0] as bool?) ?? false;
                            errorMsg = ok[1].ToString();
                            // On success bErro is cleared and bIsUpSuccess set. On failure bErro
                            // is also cleared, so the summary table below is built either way.
                            if (bErro)
                            {
                                bErro = false; bIsUpSuccess = true;
                                sbErrorString.Append(CryptoHelpers.DecryptString(29082));
                            }
                            else
                            {
                                bIsUpSuccess = false;
                                bErro = false;
                                CommonFunctions.WriteExceptionLog(new Exception(errorMsg), CryptoHelpers.DecryptString(29160));
                                if (errorMsg.Contains(GlobalSystemParam.YcsbError1) || errorMsg.Contains(GlobalSystemParam.YcsbError2))
                                {
                                    sbErrorString.Append(CryptoHelpers.DecryptString(29176) + path + CryptoHelpers.DecryptString(29226));
                                }
                                else
                                {
                                    errorMsg = errorMsg.Replace(CryptoHelpers.DecryptString(29234), "");
                                    errorMsg = errorMsg.Replace(CryptoHelpers.DecryptString(29248), "");
                                    sbErrorString.Append(CryptoHelpers.DecryptString(29262) + errorMsg + CryptoHelpers.DecryptString(29284) + path + CryptoHelpers.DecryptString(29226));
                                }
                            }
                        }
                    }
                    #endregion
                    else
                    {
                        // Non-web local mode: no upload; only a message pointing at the local path
                        // is added.
                        sbErrorString.Append(CryptoHelpers.DecryptString(50290) + path + CryptoHelpers.DecryptString(29226));
                    }

                    // The summary table is built only when the submit stage left bErro false.
                    if (!bErro)
                    {
                        // Columns are added once, in the order TabMean, Num, TabName, matching the
                        // indexed assignments below.
                        if (dt.Columns.Count == 0)
                        {
                            dt.Columns.Add(new DataColumn(CryptoHelpers.DecryptString(29468)));
                            dt.Columns.Add(new DataColumn(CryptoHelpers.DecryptString(29486)));
                            dt.Columns.Add(new DataColumn(CryptoHelpers.DecryptString(272)));
                        }
                        foreach (DeclareWM dw in listDec)
                        {
                            // The shared DecryptString(24328) table is never listed in the
                            // summary.
                            if (dw.TabName != CryptoHelpers.DecryptString(24328))
                            {
                                // When ysb_type equals the DecryptString(50316) value, only the
                                // DecryptString(50322) table can be listed; any other type lists
                                // every flagged table.
                                if (ysb_type != CryptoHelpers.DecryptString(50316) || dw.TabName == CryptoHelpers.DecryptString(24328)
                                    || dw.TabName == CryptoHelpers.DecryptString(50322))
                                {
                                    if (dw.ScFlag)
                                    {
                                        DataRow dr = dt.NewRow();
                                        dr[0] = dw.TabMean;
                                        dr[1] = dw.Num;
                                        dr[2] = dw.TabName;
                                        dt.Rows.Add(dr);
                                    }
                                }
                            }
                        }
                        if (bErro)
                        {
                            sbErrorString.Clear();
                        }
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Any exception flags failure and clears the messages, so the caller gets an empty
                // builder and the details are only in the exception log.
                bErro = true;
                CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(29604));
                sbErrorString.Clear();
            }

            // path may differ from the argument: it becomes the package folder, or upLoadPath
            // after an upload attempt.
            return new object[] { bErro, sbErrorString, dt, path, bIsUpSuccess, pathdel };
        }
    }
}
