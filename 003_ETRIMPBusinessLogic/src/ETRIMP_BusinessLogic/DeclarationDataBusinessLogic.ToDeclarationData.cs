/*
 * Builds merged declaration message packages. ToDeclarationData takes the output folder from its
 * arguments, or from a DT_CS setting in IAA mode, and appends a relative folder from Get_path. It
 * trims and renames the columns of each form table in the caller's DataSet and merges them into
 * the data set of each declaration. Those data sets are then grouped by SbType or by a report map,
 * and each group goes to CreateNewXML, which writes into a GUID-named temporary folder. That
 * folder is zipped through Encry_zip and ZipFile to the output path plus ".zip". Errors are logged
 * rather than rethrown, and the zip path is returned either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using System.Data;
using System.IO;
using DataAccess_SystemInfo;
using Entities;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        /// <param name="obj">obj[0]生成报文的路径,obj[1]List<Declare>类型,obj[2]报文类型,obj[3]报文数据,obj[4]路径类型</param>
        public object[] ToDeclarationData(object[] obj)
        {
            // Collects message text from the zip step; every catch block empties it before
            // logging.
            StringBuilder SrceLog = new StringBuilder();
            String MesFilePath = string.Empty;
            // obj[0] is read only when the array has at least two elements. For a null obj the
            // later obj[1] access throws inside the try, the generic catch logs it, and the method
            // returns just ".zip".
            if (obj != null && obj.Length >= 2)
                MesFilePath = (string)obj[0];
            // Passed to CreateNewXML for each group; it is still false while the groups are being
            // written.
            Boolean ImpNotExsit = false;
            String YsbZipFile = string.Empty;

            try
            {
                string ls_Ojjxsoqbl = this._sbym;
                string ls_JsrDm = GetDsInfo(DsSysinfInfo, "RECEIVER").ToString();
                List<Declare> DeclareDataLst = (List<Declare>)obj[1];
                string strDecType = (string)obj[2];
                DataSet insertDataSet = (DataSet)obj[3];
                // The RECEIVER value is used as the first path segment and _sbym as the second;
                // obj[4] selects the layout (see Get_path).
                string mesPath = Get_path(ls_JsrDm, ls_Ojjxsoqbl, (string)obj[4]);
                string mesPathNew = string.Empty;
                string mesPathTemp = string.Empty;
                string strTyepValue;
                //加工手册，电子手册归并生成的报文存放在新的目录中
                if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.IAA)
                {
                    // In IAA mode the base folder comes from the YSBDM_ALL column of the DT_CS row
                    // whose DM is 'YSB_DZYSB'. Any existing folder there is deleted recursively
                    // first, so earlier output does not end up in the new package.
                    strTyepValue = DatabaseHelper.GetValueFromTable(DatabaseHelper.GetDataTableBySqlStatement("Select * from DT_CS where DM = 'YSB_DZYSB'"), "DM", "YSBDM_ALL");
                    if (Directory.Exists(strTyepValue))
                        Directory.Delete(strTyepValue, true);

                    // Pauses half a second after the recursive delete before the path is reused.
                    System.Threading.Thread.Sleep(500);

                    MesFilePath = System.IO.Path.Combine(strTyepValue, mesPath);
                    mesPathNew = MesFilePath;

                }
                else
                {
                    if (MesFilePath.Length > 2 && UtilityBLL.IsEqual(MesFilePath.Substring(MesFilePath.Length - 2), "\\\\"))
                        mesPathNew = String.Concat(MesFilePath, mesPath, "\\");
                    else if (MesFilePath.Length > 2 && UtilityBLL.IsEqual(MesFilePath.Substring(MesFilePath.Length - 1), "\\"))
                        mesPathNew = String.Concat(MesFilePath, mesPath, "\\");
                    else
                        mesPathNew = MesFilePath + mesPath;
                    // Whatever the checks above chose, both MesFilePath and mesPathNew end up as
                    // the plain concatenation. For example, "D:\Out\" with "R01\B1\Normal" gives
                    // "D:\Out\R01\B1\Normal". No separator is inserted when the base lacks a
                    // trailing backslash.
                    MesFilePath = MesFilePath + mesPath;
                    mesPathNew = MesFilePath;
                }
                // The temporary folder is a sibling of mesPathNew: everything up to and including
                // the last backslash, plus a new GUID. For example, "D:\Out\R01\B1\Normal" becomes
                // "D:\Out\R01\B1\<guid>". If mesPathNew has no backslash, the folder is just the
                // GUID, relative to the current directory.
                mesPathTemp = String.Concat(mesPathNew.Substring(0, mesPathNew.LastIndexOf("\\") + 1), Guid.NewGuid());
                string Sender = GetDsInfo(DsSysinfInfo, "SENDER").ToString();
                string SenderDesc = GetDsInfo(DsSysinfInfo, "SENDERDESC").ToString();
                
                List<string> lst_filepath = new List<string>();

                DataTable xmldt;
                Dictionary<string, string> dy_DelGhX;
                foreach (Declare declare in DeclareDataLst)
                {
                    //20150618 add 对于报核的类型不进行生成报文 
                    if (declare.DeclareType == DeclareType.XML || "HEAD".Equals(declare.FormClassName))
                    {
                        // XML-type and HEAD declarations produce no table output. Their tables are
                        // dropped from insertDataSet, which also affects the check that decides
                        // whether folders are created.
                        insertDataSet.Tables.Remove(declare.FormClassName);
                    }
                    else
                    {
                        // A copy is edited so that the loop below can walk the source table's
                        // columns while removing columns from the copy; removing from the
                        // collection being enumerated would throw.
                        xmldt = insertDataSet.Tables[declare.FormClassName].Copy();
                        dy_DelGhX = Get_Control_By_Name(ref lst_filepath, declare.FormClassName, "BZDSDM", "");
                        // When both columns exist, GOODSNO is dropped and TARIFFNO takes its name,
                        // so the output GOODSNO column carries the tariff value.
                        if (xmldt != null && xmldt.Rows.Count > 0 && xmldt.Columns.Contains("GOODSNO") && xmldt.Columns.Contains("TARIFFNO"))
                        {
                            xmldt.Columns.Remove("GOODSNO");
                            xmldt.Columns["TARIFFNO"].ColumnName = "GOODSNO";
                        }  
                        //报文DT_QD27D,DT_QD27D_GHX拼音码修改
                        if (UtilityBLL.IsEqual(declare.FormClassName, "DT_QD27D"))
                        {
                            Hx_Cl_Old(xmldt);
                        }
                        // A non-empty dictionary acts as a whitelist. Only the first primary-key
                        // column and the columns named in its values survive in the copy.
                        if (dy_DelGhX != null && dy_DelGhX.Count != 0)
                        {
                            foreach (DataColumn dc in insertDataSet.Tables[declare.FormClassName].Columns)
                            {
                                if (insertDataSet.Tables[declare.FormClassName].PrimaryKey[0] == dc)
                                {
                                    continue;
                                }

                                if (dy_DelGhX.Values.Contains(dc.ColumnName))
                                {
                                    continue;
                                }
                                if (xmldt.Columns.Contains(dc.ColumnName))
                                {
                                    xmldt.Columns.Remove(dc.ColumnName);
                                }
                            }
                        }
                        Update_ColumnName(xmldt);
                        // The trimmed copy is merged into the first table of the declaration's
                        // data set; the grouping loop below fetches each declaration's data set
                        // through the same call.
                        DatabaseHelper.GetDataSetFromDeclare(declare).Tables[0].Merge(xmldt);
                    }
                }
                
                // Folders are created only when at least one form table was left in insertDataSet
                // by the loop above.
                if (insertDataSet.Tables.Count != 0)
                {
                    if (!Directory.Exists(mesPathTemp))
                    {
                        Directory.CreateDirectory(mesPathTemp);
                    }
                    if (!Directory.Exists(MesFilePath))
                    {
                        Directory.CreateDirectory(MesFilePath);
                    }
                }

                #region

                // Maps a group key to one data set. The first declaration in a group supplies the
                // data set, and later ones have their first table inserted into it. Because SbType
                // does not change inside the loop, each fixed-key branch yields a single group;
                // for example, three declarations under FORMAL become one "FORMAL" entry.
                Dictionary<string, DataSet> xmlData = new Dictionary<string, DataSet>();
                foreach (Declare declare in DeclareDataLst)
                {
                    if ("HEAD".Equals(declare.FormClassName))
                    {
                        continue;
                    }
                    if (SbType == CommonEnum.SbType.FORMAL)
                    {

                        if (! xmlData.Keys.Contains("FORMAL"))
                            xmlData.Add( "FORMAL" , DatabaseHelper.GetDataSetFromDeclare(declare));
                        else
                            DataSetHelper.InsertDataInto(xmlData["FORMAL"], DatabaseHelper.GetDataSetFromDeclare(declare).Tables[0]);
                    }
                    else if (SbType == CommonEnum.SbType.FormalReplenishEntry)
                    {

                        if (!xmlData.Keys.Contains("FormalReplenishEntry"))
                            xmlData.Add( "FormalReplenishEntry" , DatabaseHelper.GetDataSetFromDeclare(declare));
                        else
                            DataSetHelper.InsertDataInto(xmlData["FormalReplenishEntry"], DatabaseHelper.GetDataSetFromDeclare(declare).Tables[0]);

                    }
                    else if (SbType == CommonEnum.SbType.FormalSuppleBill)
                    {

                        if (!xmlData.Keys.Contains("FormalSuppleBill"))
                            xmlData.Add( "FormalSuppleBill" , DatabaseHelper.GetDataSetFromDeclare(declare ));
                        else
                            DataSetHelper.InsertDataInto(xmlData["FormalSuppleBill"], DatabaseHelper.GetDataSetFromDeclare(declare).Tables[0]);
                    }
                    else if (SbType == CommonEnum.SbType.Report)
                    {
                        if (!xmlData.Keys.Contains("Report"))
                            xmlData.Add("Report", DatabaseHelper.GetDataSetFromDeclare(declare));
                        else
                            DataSetHelper.InsertDataInto(xmlData["Report"], DatabaseHelper.GetDataSetFromDeclare(declare).Tables[0]);
                    }
                    else
                    {
                        // For other SbType values, the form class name is looked up in the
                        // reportmap/type mapping to find the group key. Declarations absent from
                        // the mapping are left out of every group.
                        Dictionary<string, string> dy_slwp = Get_NewbzdsDm_List("reportmap", "type");
                        //先默认从数据库获取的每个类型只有一个报文
                        if (dy_slwp.Keys.Contains(declare.FormClassName))
                        {
                            if (!xmlData.Keys.Contains(dy_slwp[declare.FormClassName]))
                                xmlData.Add(dy_slwp[declare.FormClassName].ToString(), DatabaseHelper.GetDataSetFromDeclare(declare));
                            else
                                DataSetHelper.InsertDataInto(xmlData[dy_slwp[declare.FormClassName]], DatabaseHelper.GetDataSetFromDeclare(declare).Tables[0]);
                        }

                    }

                }

                if (xmlData != null && xmlData.Keys.Count != 0)
                {

                    foreach (string strkey in xmlData.Keys)
                    {
                        // Supplementary-bill groups also receive the BILL_E01 table from the
                        // caller's data set when it is present.
                        if (insertDataSet.Tables.Contains("BILL_E01") && strkey.Contains("FormalSuppleBill"))
                        {
                            DataSetHelper.InsertDataInto(xmlData[strkey], insertDataSet.Tables["BILL_E01"]);
                        }
                        CreateNewXML(lst_filepath, Sender, SenderDesc, xmlData[strkey], mesPathTemp, strkey, strDecType, ImpNotExsit);
                        if (UtilityBLL.IsEmpty(mesPathTemp))
                        {
                            continue;
                        }
                        // The temporary folder must exist after CreateNewXML. Otherwise the thrown
                        // exception is handled by the generic catch below.
                        if (!Directory.Exists(mesPathTemp))
                        {
                            throw new Exception("归并生成报文时，报文压缩失败。");
                        }
                    }
                    YsbZipFile = string.Empty;
                    if (! Encry_zip(mesPathTemp, mesPathNew + ".zip", out YsbZipFile))
                    {
                        SrceLog.Append(YsbZipFile);
                        // This flag is set once every group has been written.
                        ImpNotExsit = true;
                    }
                    // After zipping, both the temporary folder and the output folder are removed,
                    // leaving only the .zip file beside them.
                    Directory.Delete(mesPathTemp, true);
                    Directory.Delete(mesPathNew, true);
                }


                #endregion

            }
            catch (IOException IOE)
            {
                SrceLog.Length = 0;
                QKApiDataProvider.AppendDeclString(IOE, "打开报文文件出错，归并");
                
            }
            catch(UnauthorizedAccessException MyErr)
            {
                SrceLog.Length = 0;
                QKApiDataProvider.AppendDeclString(MyErr, "无权限操作报文文件出错，请不要打开相关文件，归并");
                
            }
            catch (Exception ex)
            {
                SrceLog.Length = 0;
                QKApiDataProvider.AppendDeclString(ex, "归并报文出错");
                

            }
            // mesPathNew equals MesFilePath in both branches, so this is the same path that was
            // zipped to. It is returned even after a caught error.
            return new object[] { MesFilePath + ".zip" };
        }
        /// <summary>
        /// 加工归并时要生成的相关文件的绝对路径的获取。
        /// </summary>
        /// <param name="cpcode">项目备案号</param>
        /// <param name="sb_ym">手册编号</param>
        /// <param name="YSB_DZYSB">是否电子手册。</param>
        public String Get_path(String cpcode, String sb_ym, String YSB_DZYSB)
        {
            // Segment arrays for the two concatenated layouts below.
            string[] str = new string[7];
            string[] str1 = new string[5];
            // The checks run in this order, so SbType Normal takes precedence over the "0" and
            // "YSB_ECS" flags. For example, cpcode "R01", sb_ym "B1" and flag "1" give
            // "R01\B1\DZYSB". No result carries a trailing backslash.
            if (UtilityBLL.IsEqual(YSB_DZYSB, "YSB_DZYSB"))
            {
                if (SbType == CommonEnum.SbType.LogDoc)
                {
                    return cpcode + "\\LogDoc";
                }
                return String.Concat(cpcode, "\\", UtilityBLL.GetSbTypeFolder(SbType.ToString()));
            }
            else if (UtilityBLL.IsEqual(YSB_DZYSB, "1"))
            {
                return String.Concat(cpcode, "\\", sb_ym, "\\DZYSB");
            }
            else if (SbType == CommonEnum.SbType.Normal)
            {
                return String.Concat(cpcode, "\\", sb_ym, "\\Normal");
            }
            else if (UtilityBLL.IsEqual(YSB_DZYSB, "0"))
            {
                str[0] = cpcode;
                str[1] = "\\";
                str[2] = sb_ym;
                str[3] = "\\";
                // The "0" layout adds SbPc as a third level, for example "R01\B1\<SbPc>\<folder
                // for SbType>".
                str[4] = this.SbPc;
                str[5] = "\\";
                str[6] = UtilityBLL.GetSbTypeFolder(SbType.ToString());
                return String.Concat(str);
            }
            else if (UtilityBLL.IsEqual(YSB_DZYSB, "YSB_ECS"))
            {
                return String.Concat(cpcode, "\\", sb_ym, "\\ECS");
            }
            else
            {
                    str1[0] = cpcode;
                    str1[1] = "\\";
                    str1[2] = sb_ym;
                    str1[3] = "\\";
                    str1[4] = UtilityBLL.GetSbTypeFolder(SbType.ToString());
                    return String.Concat(str1);
            }
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        public bool Encry_zip(String srcPath, String tarPath,out string msg)
        {
            // The message is always empty and the result always true; a failure in zipping arrives
            // as an exception, which the caller's catch blocks handle.
            msg = "";
            ZipFile(srcPath, tarPath);
            return true;
        }

        public void ZipFile(string strFile, string strZip, bool type = false)
        {
            FolderZip fz = new FolderZip();
            // Encry_zip calls this with type left at false.
            fz.ZipFileDir(strFile, strZip, type);
        }

        public object GetDsInfo(DataSet dsInfo, string col)
        {
            // Reads only the first row of the first table. A null set, no tables, no rows or a
            // missing column all give "". A DBNull value is returned as-is, and the callers'
            // ToString turns it into "".
            if (dsInfo != null && dsInfo.Tables.Count > 0 && dsInfo.Tables[0].Rows.Count > 0)
            {
                if (dsInfo.Tables[0].Columns.Contains(col))
                {
                    return dsInfo.Tables[0].Rows[0][col];
                }
            }

            return "";
        }

    }
}
