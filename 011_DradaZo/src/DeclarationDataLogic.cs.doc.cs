/*
 * Builds declaration XML from the screen DataSet, zips it, and can then upload the zip either
 * through the XTTSAI platform calls or through DeclareUpLoadProcessing. ToDeclarationData takes
 * its inputs from a positional object array. It copies and trims each declared table into its
 * Declare.Ds, groups those DataSets by XML model key, and hands each group to CreateNewXML before
 * zipping the temp directory. Upload starts only when generation left isError false, and the route
 * taken depends on class state such as SbType, IsHaveUpLoad, _signInfoDic, _platformProcessing and
 * DeclarePeriod. Exceptions inside the main try are caught and reported through the same
 * six-element result array.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Entities.YCSBEntities;
using System.IO;
using ElraDor.BizLogic;
using ElraDor.Model;
using System.Threading;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using Entities.CustomsDeclaration;
using CaldaNia;
using Newtonsoft.Json;
using CommonHelperClass = ElraDor.CommonHelperClass;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 生成申报单
        /// </summary>
        public object[] ToDeclarationData(object[] obj)
        {
            // Messages are collected here and returned as the second result element. Every catch
            // block at the end empties it, so after an exception only the log holds the details.
            StringBuilder errorSb = new StringBuilder();
            // Summary of the generated tables for the caller. It only gets columns and rows when
            // the run reaches the end with isError still false; otherwise it is returned with no
            // columns.
            DataTable dataTable = new DataTable();
            // obj[2] is the output base path. It is read only when the array has more than two
            // entries, but indexes 0 to 8 are read further down inside the try, so a shorter or
            // null array ends in the general catch with isError set.
            string textBoxTextValue = string.Empty;
            if (obj != null && obj.Length > 2)
            {
                textBoxTextValue = (string)obj[2];
            }
            // isError marks a failed generation or XTTSAI upload, and backflag is the separate
            // upload-success flag returned as the fifth element. A failure in the
            // DeclareUpLoadProcessing route sets backflag false but leaves isError false.
            bool isError = false;
            bool backflag = false;
            string pdfFilePath = string.Empty;
            try
            {
                // Positional inputs: 0 source (later passed as _Sbym), 1 target directory, 3 the
                // Declare list, 4 and 5 rule id and name, 6 the DataSet with one table per
                // Declare, 7 passed to Get_path, 8 the batch value used at upload. Wrong types
                // make these casts throw into the general catch.
                string source = (string)obj[0];
                string targetdir = (string)obj[1];
                List<Declare> DeclareList = (List<Declare>)obj[3];
                string ruleid = (string)obj[4];
                string ruleName = (string)obj[5];
                DataSet ds = (DataSet)obj[6];
                // Get_path yields the file stem that is appended to the base path below. The same
                // stem is used in the XML file name and passed to the upload as _Filename.
                string xmlpath = Get_path(targetdir, source, (string)obj[7]);
                string file_info = string.Empty;
                string xmlTempDir = string.Empty;
                string modSBID = string.Empty;
                string modSbym = string.Empty;
                // This three-part test is the upload mode: Auto declaration way, IsHaveUpLoad, and
                // an SbType other than CustomsStatusReKp. The same test is repeated when creating
                // modSBID and when copying the zip. In this mode files are first written under
                // YcsbTemp below the application base directory, while modSBID and modSbym keep
                // the real destination.
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Auto && IsHaveUpLoad && SbType != CommonEnum.SbType.CustomsStatusReKp)
                {
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "YcsbTemp");
                    if (Directory.Exists(path))
                    {
                        // Clears whatever YcsbTemp already holds, so the zip and temp folders
                        // below start from an empty location.
                        ElraDor.CommonHelperClass.DeleteAllFile(path, true);
                    }
                    // Fixed half-second pause after the clear and before the temp paths are built
                    // and created.
                    Thread.Sleep(500);
                    //生成XML文件压缩目录
                    if (textBoxTextValue.Length > 2 && textBoxTextValue.Substring(textBoxTextValue.Length - 2) == ".0")
                    {
                        modSbym = textBoxTextValue + xmlpath + ".";
                    }
                    else if (textBoxTextValue.Length > 2 && textBoxTextValue.Substring(textBoxTextValue.Length - 1) == ".")
                    {
                        modSbym = textBoxTextValue + xmlpath + ".";
                    }
                    else
                    {
                        modSbym = textBoxTextValue + xmlpath;
                    }
                    // modSBID is the base plus one xmlpath and becomes the returned path after an
                    // upload. It stays empty outside upload mode.
                    modSBID = textBoxTextValue + xmlpath;
                    modSbym = modSbym + xmlpath;
                    // From here on, textBoxTextValue and file_info point into YcsbTemp. Generation
                    // and zipping therefore happen there, and only the zip is copied to modSbym
                    // later.
                    textBoxTextValue = Path.Combine(path, xmlpath);
                    file_info = textBoxTextValue;
                }
                else
                {
                    // Same naming rule as the upload branch, applied to file_info directly. With
                    // base "C:\out\R.0" and xmlpath "ABC", textBoxTextValue becomes
                    // "C:\out\R.0ABC" and file_info becomes "C:\out\R.0ABC.ABC"; the zip is
                    // file_info plus ".ZIP".
                    if (textBoxTextValue.Length > 2 && textBoxTextValue.Substring(textBoxTextValue.Length - 2) == ".0")
                    {
                        file_info = textBoxTextValue + xmlpath + ".";
                    }
                    else if (textBoxTextValue.Length > 2 && textBoxTextValue.Substring(textBoxTextValue.Length - 1) == ".")
                    {
                        file_info = textBoxTextValue + xmlpath + ".";
                    }
                    else
                    {
                        file_info = textBoxTextValue + xmlpath;
                    }
                    textBoxTextValue = textBoxTextValue + xmlpath;
                    file_info = file_info + xmlpath;
                }
                // Both names keep everything up to and including the last dot and add a fresh
                // GUID, so each call gets unique folders. With file_info "C:\out\R.0ABC.ABC", the
                // temp XML folder is "C:\out\R.0ABC." plus a GUID. pdfFilePath, built from
                // "C:\out\R.0ABC", becomes "C:\out\R." plus a GUID. A path with no dot yields the
                // bare GUID, which is a relative path.
                xmlTempDir = file_info.Substring(0, file_info.LastIndexOf(".") + 1) + Guid.NewGuid();
                pdfFilePath = textBoxTextValue.Substring(0, textBoxTextValue.LastIndexOf(".") + 1) + Guid.NewGuid();

                string declare_filename2 = string.Empty;
                string filedataArchivePath2 = string.Empty;
                // The first row of the yjsfxx_XmlModel set supplies sbwj1 and fdasbwj1 for
                // CreateNewXML. With no set, no tables or no rows, both stay empty strings. The
                // finally disposes the set whether or not reading succeeds.
                DataSet xmlModelSet = (DataSet)dataOperate.GetDataSet("yjsfxx_XmlModel");
                try
                {
                    if (xmlModelSet != null && xmlModelSet.Tables.Count > 0)
                    {
                        if (xmlModelSet.Tables[0].Rows.Count > 0)
                        {
                            declare_filename2 = xmlModelSet.Tables[0].Rows[0]["sbwj1"].ToString();
                            filedataArchivePath2 = xmlModelSet.Tables[0].Rows[0]["fdasbwj1"].ToString();
                        }
                    }
                }
                finally
                {
                    if (null != xmlModelSet)
                    {
                        xmlModelSet.Dispose();
                    }
                }

                // iEntry is threaded through every Get_Control_By_Name call: each call receives
                // the current list, the returned "iEntry" entry replaces it, and the final list
                // goes to CreateNewXML.
                List<string> iEntry = new List<string>();
                foreach (Declare declare in DeclareList.ToArray())
                {
                    // FileGroup declares and the CGD620X2015Export table are removed from ds and
                    // not copied, and the grouping loop below skips the same two cases.
                    // DataTableCollection.Remove throws ArgumentException if ds has no table of
                    // that name.
                    if (declare.DeclareType == ETRIMP_BusinessLogic.DeclareType.FileGroup || CommonHelperClass.CharEquals("CGD620X2015Export", declare.TableName))
                    {
                        ds.Tables.Remove(declare.TableName);
                        continue;
                    }
                    // Working on a copy means column removals and renames leave ds untouched,
                    // because ds's own table is still needed below as the full column list and
                    // primary key. A declare whose table is missing from ds makes this line throw
                    // into the general catch.
                    DataTable control_table = ds.Tables[declare.TableName].Copy();
                    Dictionary<string, object> List_Tableitem = Get_Control_By_Name(iEntry,
                        declare.TableName,
                        "TS_Form_Control_Name",
                        "");
                    // Table_Item maps control names to column names. Only its values are used, as
                    // the set of columns to keep.
                    Dictionary<string, string> Table_Item = List_Tableitem["tableinfo"] as Dictionary<string, string>;
                    iEntry = List_Tableitem["iEntry"] as List<string>;
                    if (control_table != null && control_table.Rows.Count > 0)
                    {
                        // The removal must come before the rename, because a second column named
                        // modsbym would make the rename throw DuplicateNameException. Net effect:
                        // the _modsbym1 values replace modsbym under the name modsbym.
                        if (control_table.Columns.Contains("modsbym") && control_table.Columns.Contains("_modsbym1"))
                        {
                            control_table.Columns.Remove("modsbym");
                            control_table.Columns["_modsbym1"].ColumnName = "modsbym";
                        }
                    }
                    if (declare.TableName == "cgdEport")
                    {
                        // cgdEport rows get Hx_Cl_Old applied to the copy before any columns are
                        // pruned.
                        Hx_Cl_Old(control_table);
                    }
                    //根据界面的数据进行数据库的更新
                    if (Table_Item != null && Table_Item.Count != 0)
                    {
                        // The loop enumerates ds's table rather than the copy, so removing columns
                        // from the copy does not change the collection being looped over. The
                        // first primary-key column and every column named among Table_Item's
                        // values are kept; all others are removed from the copy. PrimaryKey[0]
                        // requires the table to have a primary key, otherwise it throws
                        // IndexOutOfRangeException.
                        foreach (DataColumn column in ds.Tables[declare.TableName].Columns)
                        {
                            if (ds.Tables[declare.TableName].PrimaryKey[0] == column)
                            {
                                continue;
                            }
                            if (Table_Item.Values.Contains(column.ColumnName))
                            {
                                continue;
                            }
                            if (control_table.Columns.Contains(column.ColumnName))
                            {
                                control_table.Columns.Remove(column.ColumnName);
                            }
                        }
                    }
                    // After Update_ColumnName, the trimmed copy is merged into the first table of
                    // the Declare's own DataSet. That table is what the XML grouping and the
                    // closing row counts read.
                    Update_ColumnName(control_table);
                    ((DataSet)declare.Ds).Tables[0].Merge(control_table);
                }
                // XML 生成 
                if (ds.Tables.Count != 0)
                {
                    if (!Directory.Exists(xmlTempDir))
                    {
                        Directory.CreateDirectory(xmlTempDir);
                    }
                    if (!Directory.Exists(textBoxTextValue))
                    {
                        Directory.CreateDirectory(textBoxTextValue);
                    }
                    // modSBID is non-empty only in upload mode, which this repeated test
                    // guarantees before the folder is created.
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Auto && !Directory.Exists(modSBID) && IsHaveUpLoad && SbType != CommonEnum.SbType.CustomsStatusReKp)
                    {
                        Directory.CreateDirectory(modSBID);
                    }
                }

                // Groups the Declare DataSets by XML model key, and each key later yields one
                // CreateNewXML call. The first DataSet for a key is stored itself, not copied, so
                // later merges also change that Declare's Ds and its row count in the summary
                // table.
                Dictionary<string, DataSet> all_XmlModel_Identification = new Dictionary<string, DataSet>();
                foreach (Declare declare in DeclareList.ToArray())
                {
                    if (!CommonHelperClass.CharEquals("CGD620X2015Export", declare.TableName) && declare.DeclareType != ETRIMP_BusinessLogic.DeclareType.FileGroup)
                    {
                        // Four SbType values send every declare to one fixed key. Any other type
                        // looks up the key by table name in the XmlModelMapping list, and a table
                        // absent from that mapping produces no XML at all.
                        if (SbType == CommonEnum.SbType.DataPurchaseNotification)//数据购销
                        {
                            if (!all_XmlModel_Identification.Keys.Contains("jbxx"))
                            {
                                all_XmlModel_Identification.Add("jbxx", (DataSet)declare.Ds);
                            }
                            else
                            {
                                all_XmlModel_Identification["jbxx"].Merge(((DataSet)declare.Ds).Tables[0]);
                            }
                        }
                        else if (SbType == CommonEnum.SbType.BulkCargoSBD)//大宗散货
                        {
                            if (!all_XmlModel_Identification.Keys.Contains("valuerep"))
                            {
                                all_XmlModel_Identification.Add("valuerep", (DataSet)declare.Ds);
                            }
                            else
                            {
                                all_XmlModel_Identification["valuerep"].Merge(((DataSet)declare.Ds).Tables[0]);
                            }
                        }
                        else if (SbType == CommonEnum.SbType.CgdEportQD)//出口清单
                        {
                            if (!all_XmlModel_Identification.Keys.Contains("CgdEportQD"))
                            {
                                all_XmlModel_Identification.Add("CgdEportQD", (DataSet)declare.Ds);
                            }
                            else
                            {
                                all_XmlModel_Identification["CgdEportQD"].Merge(((DataSet)declare.Ds).Tables[0]);
                            }
                        }
                        else if (SbType == CommonEnum.SbType.CgdEportCxd)//出口撤销单
                        {
                            if (!all_XmlModel_Identification.Keys.Contains("CgdCxd"))
                            {
                                all_XmlModel_Identification.Add("CgdCxd", (DataSet)declare.Ds);
                            }
                            else
                            {
                                all_XmlModel_Identification["CgdCxd"].Merge(((DataSet)declare.Ds).Tables[0]);
                            }
                        }
                        else
                        {
                            // The mapping is fetched again for every declare handled in this loop.
                            Dictionary<string, string> w = Get_NewbzdsDm_List("ETRIMP2005", "XmlModelMapping");
                            if (w.Keys.Contains(declare.TableName))
                            {
                                if (!all_XmlModel_Identification.Keys.Contains(w[declare.TableName]))
                                {
                                    all_XmlModel_Identification.Add(w[declare.TableName].ToString(), (DataSet)declare.Ds);
                                }
                                else
                                {
                                    all_XmlModel_Identification[w[declare.TableName]].Merge(((DataSet)declare.Ds).Tables[0]);
                                }
                            }
                        }
                    }
                }

                if (all_XmlModel_Identification != null && all_XmlModel_Identification.Keys.Count != 0)
                {
                    // Each key is processed in turn. Merge changes the dictionary values but not
                    // its keys, so the enumeration is not disturbed.
                    foreach (string key in all_XmlModel_Identification.Keys)
                    {
                        // Only keys starting with "fj" receive the Attachment table from ds.
                        if (ds.Tables.Contains("Attachment") && key.StartsWith("fj"))
                        {
                            all_XmlModel_Identification[key].Merge(ds.Tables["Attachment"]);
                        }
                        // PDF_TYPE is cleared right after this test, so at most the first key of a
                        // call can trigger CreatePDF; later keys see an empty value.
                        if (GlobalSystemParam.PDF_TYPE == CommonEnum.YcsbYwlxEnum.DLYB.ToString())
                        {
                            CreatePDF(xmlTempDir, pdfFilePath);
                        }
                        GlobalSystemParam.PDF_TYPE = "";
                        // isError is passed by value, so nothing CreateNewXML does can change this
                        // method's flag. Generation failure is detected below by the temp folder
                        // not existing.
                        CreateNewXML(iEntry, targetdir, declare_filename2, filedataArchivePath2, source, all_XmlModel_Identification[key], xmlTempDir, key, ruleid, isError, ruleName);
                        if (string.IsNullOrEmpty(xmlTempDir))
                        {
                            continue;
                        }
                        // The thrown exception goes to the general catch, which clears errorSb, so
                        // the "申报单生成失败" text is not returned in errorSb.
                        if (!Directory.Exists(xmlTempDir))
                        {
                            isError = true;
                            throw new Exception("申报单生成失败");
                        }
                        // Encry_zip returns a success bool and a message string. Every key zips to
                        // the same file_info + ".ZIP" path. A failed zip is recorded in errorSb
                        // and isError, but the loop still goes on to the next key.
                        object[] zipResult = Encry_zip(xmlTempDir, file_info + ".ZIP", "");
                        bool zipSuccess = (bool)zipResult[0];
                        string zipMessage = (string)zipResult[1];
                        if (!zipSuccess)
                        {
                            errorSb.AppendLine(zipMessage);
                            isError = true;
                        }
                        if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Auto && IsHaveUpLoad && SbType != CommonEnum.SbType.CustomsStatusReKp)
                        {
                            // In upload mode, the zip built in YcsbTemp is copied to modSbym +
                            // ".ZIP" in the real destination, overwriting any existing file.
                            File.Copy(file_info + ".ZIP", modSbym + ".ZIP", true);
                        }
                        // The temp XML folder is cleared after each key once its zip has been
                        // made.
                        ElraDor.CommonHelperClass.DeleteAllFile(xmlTempDir, true);
                    }
                }

                // Upload is attempted only when generation and zipping ended without error. XTTSAI
                // takes precedence over the Auto way; when neither applies, the files are only
                // generated.
                if (!isError)
                {
                    if (GlobalSystemParam.IsXTTSAI)
                    {
                        try
                        {
                            // Without entries in _signInfoDic there is nothing to send with
                            // SignDeclare, so the else branch reports the missing signature
                            // information.
                            if (_signInfoDic != null && _signInfoDic.Count > 0)
                            {
                                bool isContinue = true;
                                string errMsg = string.Empty;
                                RiskControlBizLogic riskControl = new RiskControlBizLogic();
                                // One ywId, in 32-digit "N" format, ties together the MX upload,
                                // the sign request, the add request and the inserted feedback row.
                                string ywId = Guid.NewGuid().ToString("N");
                                // isError is set to true here and becomes false only at the final
                                // SQL insert. Each failing step below therefore only needs to
                                // stop, not to set the flag.
                                isError = true;
                                WebCommQueryEntity queryEntity = new WebCommQueryEntity
                                {
                                    qyId = GlobalSystemParam.XTTSAISettings.qyId,
                                    yhId = GlobalSystemParam.XTTSAISettings.yhId,
                                    msgId = CommonEnum.SelnoLixAIMsgCode.QueryDeclare.ToString(),
                                    sbYm = DeclarePeriod,
                                    sbPc = "",
                                    flag = "1"
                                };
                                // The platform signals state by which keys the result dictionary
                                // contains. A missing "exist" key means the declaration data must
                                // be uploaded first, via the MX upload and the later declaration
                                // attachment.
                                Dictionary<string, object> queryResult = _platformProcessing.XtaiInstantMessaging("QueryDeclare", queryEntity);
                                bool needUploadBgd = !queryResult.ContainsKey("exist");
                                if (needUploadBgd)
                                {
                                    Dictionary<string, object> uploadMxResult = _platformProcessing.XtaiUploadMXToJaldaza(DeclarePeriod, "", ywId, "0");
                                    // Failure is detected by the absence of "success". Reading
                                    // "message" throws KeyNotFoundException if that key is missing
                                    // too, which ends in the catch below.
                                    if (!uploadMxResult.ContainsKey("success"))
                                    {
                                        isContinue = false;
                                        errMsg = uploadMxResult["message"].ToString();
                                    }
                                }
                                if (isContinue)
                                {
                                    OSSAccessDto ossAccess;
                                    // The first element of the CheckCloudAccess result is a status
                                    // code, where 0 means access was granted; the call also fills
                                    // ossAccess for the upload.
                                    List<object> accessResult = riskControl.CheckCloudAccess(FjType.SBWJ, out ossAccess);
                                    int retCode = Convert.ToInt32(accessResult[0].ToString());
                                    // The cloud file name is the text of file_info after its last
                                    // dot, with any ".XML" removed; for example, file_info
                                    // "C:\out\R.0ABC.ABC" gives "ABC".
                                    string fileName = file_info.Substring(file_info.LastIndexOf(".") + 1).Replace(".XML", "");
                                    if (retCode == 0)
                                    {
                                        // UpLoadFileToCloud also returns 0 on success. For any
                                        // other code no errMsg is set, so the failure entry
                                        // carries an empty message.
                                        retCode = riskControl.UpLoadFileToCloud(ossAccess, file_info + ".ZIP", fileName);
                                        if (retCode == 0)
                                        {
                                            WebCommAddDataMsgEntity addDataMsg = null;
                                            // msgId starts as SignDeclare for the sign request and
                                            // is reused for the add request. It is replaced by
                                            // AddDeclare when no declaration data upload was
                                            // needed, or by AddDeclareWithBgd when the IsUploadBgd
                                            // option is "1".
                                            string msgId = CommonEnum.SelnoLixAIMsgCode.SignDeclare.ToString();
                                            WebCommSignEntity signEntity = new WebCommSignEntity
                                            {
                                                xxly = "XTTSAI",
                                                qyId = GlobalSystemParam.XTTSAISettings.qyId,
                                                yhId = GlobalSystemParam.XTTSAISettings.yhId,
                                                msgId = msgId,
                                                flag = "2",
                                                ywId = ywId,
                                                sbYm = DeclarePeriod,
                                                sbPc = "",
                                                md5Sign = _signInfoDic,
                                                ywType = "YCSB",
                                                fileName = xmlpath + ".XML"
                                            };
                                            Dictionary<string, object> signResult = _platformProcessing.XtaiInstantMessaging("SignDeclare", signEntity);
                                            if (!signResult.ContainsKey("success"))
                                            {
                                                isContinue = false;
                                                errMsg = signResult["message"].ToString();
                                            }
                                            if (isContinue)
                                            {
                                                // fjList is placed into addDataMsg before the file
                                                // is read and the attachment is added afterwards;
                                                // this works because addDataMsg holds the same list
                                                // object.
                                                List<WebCommFjEntity> fjList = new List<WebCommFjEntity>();
                                                if (needUploadBgd)
                                                {
                                                    // XtaiUpdataLoadingCkbgdKp turns the fetched
                                                    // declaration info into a file. An empty path stops
                                                    // the add request and leads to "上传报关单数据失败".
                                                    IList<CustomsDeclarationForExport> bgdInfo = _platformProcessing.XtaiGetPpBgdInfo();
                                                    string bgdFilePath = _platformProcessing.XtaiUpdataLoadingCkbgdKp(bgdInfo);
                                                    if (!string.IsNullOrEmpty(bgdFilePath))
                                                    {
                                                        // The template message is these ten values
                                                        // serialized to JSON. The indexers throw
                                                        // KeyNotFoundException if XtaiBgdKptzParameters or
                                                        // XtaiUpdataLoadingAmt leave out a key.
                                                        Dictionary<string, object> templateParams = new Dictionary<string, object>();
                                                        Dictionary<string, object> kptzParams = _platformProcessing.XtaiBgdKptzParameters();
                                                        Dictionary<string, object> amtParams = _platformProcessing.XtaiUpdataLoadingAmt(DeclarePeriod, "", CommonEnum.EnterpriseExportType.All);
                                                        templateParams.Add("UserName", GlobalSystemParam.XTTSAISettings.userName);
                                                        templateParams.Add("Bgdzs", kptzParams["Bgdzs"]);
                                                        templateParams.Add("Bgdje", kptzParams["Bgdje"]);
                                                        templateParams.Add("Kptzzs", kptzParams["Kptzzs"]);
                                                        templateParams.Add("Kptzje", kptzParams["Kptzje"]);
                                                        templateParams.Add("SbYm", DeclarePeriod);
                                                        templateParams.Add("Ckje", amtParams["Ckje"]);
                                                        templateParams.Add("Tsje", amtParams["Tsje"]);
                                                        templateParams.Add("Zsje", amtParams["Zsje"]);
                                                        templateParams.Add("Mdtje", amtParams["Mdtje"]);
                                                        addDataMsg = new WebCommAddDataMsgEntity
                                                        {
                                                            extraMsg = "",
                                                            templateMsg = JsonConvert.SerializeObject(templateParams),
                                                            fjList = fjList
                                                        };
                                                        // The whole file is read into memory as the
                                                        // attachment content, and the using block closes the
                                                        // FileStream.
                                                        using (FileStream fileStream = new FileStream(bgdFilePath, FileMode.Open, FileAccess.Read))
                                                        {
                                                            BinaryReader reader = new BinaryReader(fileStream);
                                                            byte[] fileBytes = reader.ReadBytes((int)fileStream.Length);
                                                            fjList.Add(new WebCommFjEntity
                                                            {
                                                                name = Path.GetFileName(bgdFilePath),
                                                                content = fileBytes
                                                            });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        isContinue = false;
                                                    }
                                                    // This option is checked only when declaration data
                                                    // was uploaded in this call; a null option value
                                                    // counts as not "1".
                                                    string optionValue = new OptionXmlCommon().GetXmlNodeValue("IsUploadBgd");
                                                    if (optionValue != null && CommonHelperClass.CharEquals(optionValue, "1"))
                                                    {
                                                        msgId = CommonEnum.SelnoLixAIMsgCode.AddDeclareWithBgd.ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    // Without the extra upload, addDataMsg stays null
                                                    // and is sent as the msgNote.
                                                    msgId = CommonEnum.SelnoLixAIMsgCode.AddDeclare.ToString();
                                                }
                                                if (isContinue)
                                                {
                                                    WebCommAddEntity addEntity = new WebCommAddEntity
                                                    {
                                                        xxly = "XTTSAI",
                                                        qyId = GlobalSystemParam.XTTSAISettings.qyId,
                                                        yhId = GlobalSystemParam.XTTSAISettings.yhId,
                                                        ywId = ywId,
                                                        sbYm = DeclarePeriod,
                                                        sbPc = "",
                                                        msgId = msgId,
                                                        msgNote = addDataMsg,
                                                        ywType = "YCSB"
                                                    };
                                                    // This is the only place where isError can become
                                                    // false. After "success", a feedback row is inserted
                                                    // with ywId, source, obj[8], xmlpath and _Cpcode,
                                                    // and the call counts as successful only when
                                                    // ExecuteSql reports at least one affected row.
                                                    Dictionary<string, object> addResult = _platformProcessing.XtaiInstantMessaging("AddDeclare", addEntity);
                                                    if (addResult.ContainsKey("success"))
                                                    {
                                                        string paraFpzl;
                                                        string paraSbym;
                                                        GetYcsbParams(out paraFpzl, out paraSbym);
                                                        string insertSql = new DeclareUpLoadProcessing().Insert_ycsbfk_YSB(ywId, "", source, (string)obj[8], paraFpzl, "", xmlpath, _Cpcode, "2", GlobalSystemParam.YcsbTabType, "");
                                                        isError = riskControl.ExecuteSql(insertSql) <= 0;
                                                    }
                                                    else if (addResult.ContainsKey("message"))
                                                    {
                                                        errMsg = addResult["message"].ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    isError = true;
                                                    errMsg = "上传报关单数据失败";
                                                }
                                            }
                                            else
                                            {
                                                isError = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        isError = true;
                                        errMsg = "获取云存储访问权限失败";
                                    }
                                }
                                // Directory.Delete without a recursive flag removes only an empty
                                // folder; a non-empty one throws IOException into the catch below.
                                // Afterwards the returned path becomes modSBID, which is empty
                                // unless upload mode was active.
                                if (Directory.Exists(textBoxTextValue))
                                {
                                    Directory.Delete(textBoxTextValue);
                                }
                                textBoxTextValue = modSBID;
                                if (!isError)
                                {
                                    backflag = true;
                                    errorSb.AppendLine("申报单上传成功！");
                                }
                                else
                                {
                                    backflag = false;
                                    WriteExceptionLog(new Exception(errMsg), "申报单上传失败");
                                    // Two known MD5 error texts map to a fixed message about
                                    // illegal modification. Any other message has CR and LF
                                    // removed, so each "<message><path>" entry stays on one line
                                    // of errorSb.
                                    if (errMsg.Contains(UD6ErrorMessagesGenMD5.XML_BeChanged) || errMsg.Contains(UD6ErrorMessagesGenMD5.XML_NeedEncry))
                                    {
                                        errorSb.AppendLine("<被非法修改，无法正常上传><" + textBoxTextValue + ">");
                                    }
                                    else
                                    {
                                        errMsg = errMsg.Replace("\r", "");
                                        errMsg = errMsg.Replace("\n", "");
                                        errorSb.AppendLine("<" + errMsg + "><" + textBoxTextValue + ">");
                                    }
                                }
                            }
                            else
                            {
                                // isError is left as it was, which is false on this path, so the
                                // summary table is still built.
                                backflag = false;
                                WriteExceptionLog(new Exception("未获取到签名信息"), "申报单上传");
                                errorSb.AppendLine("未获取到签名信息，无法上传申报单！");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception in the XTTSAI steps is logged and reported only
                            // through backflag. isError keeps whatever value it had, which is true
                            // once the step that sets it has run, and errorSb gets no message.
                            backflag = false;
                            WriteExceptionLog(ex, "申报单上传异常");
                            WriteUpLoadEventLog("", "申报单上传异常", DateTime.Now);
                        }
                    }
                    else if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Auto &&
                        SbType != CommonEnum.SbType.CustomsStatusReKp)
                    {
                        // Reached only when XTTSAI is off. With IsHaveUpLoad false, upload mode
                        // was not active, so the files were generated at the real path. The
                        // refusal message is reported and isError stays false, so the summary
                        // table is still built.
                        if (!IsHaveUpLoad)
                        {
                            backflag = false;
                            isError = false;
                            WriteExceptionLog(new Exception(IsHaveUpLoadMsg), "申报单上传失败");
                            errorSb.AppendLine("<" + IsHaveUpLoadMsg + "><" + textBoxTextValue + ">");
                        }
                        else
                        {
                            // Upload mode was active here, so textBoxTextValue is the YcsbTemp
                            // folder. It is removed only if empty; a non-empty folder throws
                            // IOException to the outer IOException handler. The returned path then
                            // switches to modSBID.
                            if (Directory.Exists(textBoxTextValue))
                            {
                                Directory.Delete(textBoxTextValue);
                            }
                            string paraFpzl = string.Empty;
                            string paraSbym = string.Empty;
                            GetYcsbParams(out paraFpzl, out paraSbym);
                            textBoxTextValue = modSBID;
                            // IsForeignTrade is true only for the H2000Export system version.
                            // paraFpzl fills _YSBDZYSB and paraSbym fills _LCID.
                            DeclareUpLoadParameter paraDeclareUpLoad = new DeclareUpLoadParameter
                            {
                                IsForeignTrade = GlobalSystemParam.CurrentSBVersionType ==
                                                 CommonEnum
                                                     .DeclareSystemType
                                                     .H2000Export,
                                _Sbym = source,
                                _Sbpc = (string)obj[8],
                                _Cpcode = _Cpcode,
                                _YSBDZYSB = paraFpzl,
                                _Filename = xmlpath,
                                _YcsbTabName = GlobalSystemParam.YcsbTabName,
                                _YcsbTabType = GlobalSystemParam.YcsbTabType,
                                _DzTYPE = "",
                                _LCID = paraSbym
                            };
                            DeclareUpLoadProcessing paraDeclareUpLoadProcessing = new DeclareUpLoadProcessing
                            {
                                _declareUpLoadParameter = paraDeclareUpLoad
                            };
                            string errDes = string.Empty;
                            // errDes is passed by value, so its text is taken from the second
                            // result element. A first element that is null or not a bool counts as
                            // failure.
                            object[] upLoadResult = (object[])paraDeclareUpLoadProcessing.UpLoadProcessing(errDes);
                            bool? upLoadFlag = upLoadResult[0] as bool?;
                            bool upLoadSuccess = upLoadFlag.HasValue ? upLoadFlag.GetValueOrDefault() : false;
                            errDes = upLoadResult[1].ToString();
                            if (upLoadSuccess)
                            {
                                isError = false;
                                backflag = true;
                                errorSb.AppendLine("申报单上传成功！");
                            }
                            else
                            {
                                // In this route an upload failure leaves isError false: only
                                // backflag and the message tell the caller, and the summary table
                                // is still built.
                                backflag = false;
                                isError = false;
                                WriteExceptionLog(new Exception(errDes), "申报单上传失败");
                                if (errDes.Contains(UD6ErrorMessagesGenMD5.XML_BeChanged) || errDes.Contains(UD6ErrorMessagesGenMD5.XML_NeedEncry))
                                {
                                    errorSb.AppendLine("<被非法修改，无法正常上传><" + textBoxTextValue + ">");
                                }
                                else
                                {
                                    errDes = errDes.Replace("\r", "");
                                    errDes = errDes.Replace("\n", "");
                                    errorSb.AppendLine("<" + errDes + "><" + textBoxTextValue + ">");
                                }
                            }
                        }
                    }
                    else
                    {
                        // When neither XTTSAI nor the Auto upload route applies, only a message
                        // saying generation succeeded is reported, together with the output path.
                        errorSb.AppendLine("<" + "忽略上行申报,生成成功！" + "><" + textBoxTextValue + ">");
                    }

                    if (!isError)
                    {
                        // The columns are created without a type, so they hold strings and
                        // RowCount stores the count as text. The guard stops them being added
                        // twice.
                        if (dataTable.Columns.Count == 0)
                        {
                            dataTable.Columns.Add(new DataColumn("TableCaption"));
                            dataTable.Columns.Add(new DataColumn("RowCount"));
                            dataTable.Columns.Add(new DataColumn("TableName"));
                        }
                        // Iterates the full list, including the FileGroup and CGD620X2015Export
                        // declares skipped earlier, so each Declare's Ds must have a first table
                        // even when it is left out. Rows are listed only for declares that have
                        // ScFlag set and are not Attachment.
                        foreach (Declare declare in DeclareList)
                        {
                            // The count is taken before the skip checks. For the first Declare of
                            // a merged group, it includes the rows merged from the others.
                            int rowCount = ((DataSet)declare.Ds).Tables[0].Rows.Count;
                            if (declare.TableName == "Attachment")
                            {
                                continue;
                            }
                            if (!declare.ScFlag)
                            {
                                continue;
                            }
                            DataRow dr = dataTable.NewRow();
                            dr[0] = declare.TabMean;
                            dr[1] = rowCount;
                            dr[2] = declare.TableName;
                            dataTable.Rows.Add(dr);
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // The three handlers differ only in their log caption. Each empties errorSb and
                // sets isError, while backflag keeps the value it had when the exception occurred.
                isError = true;
                errorSb.Remove(0, errorSb.Length);
                WriteExceptionLog(ex, "申报单生成文件读写异常");
            }
            catch (UnauthorizedAccessException ex)
            {
                isError = true;
                errorSb.Remove(0, errorSb.Length);
                WriteExceptionLog(ex, "申报单生成文件访问权限不足");
            }
            catch (Exception ex)
            {
                errorSb.Remove(0, errorSb.Length);
                isError = true;
                WriteExceptionLog(ex, "申报单生成异常");
            }
            // Result order: isError, the errorSb StringBuilder itself, dataTable, the final output
            // path, backflag and pdfFilePath. pdfFilePath is the GUID-suffixed name computed near
            // the start, whether or not a PDF was created.
            return new object[] { isError, errorSb, dataTable, textBoxTextValue, backflag, pdfFilePath };
        }
    }
}
