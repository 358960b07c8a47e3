/*
 * Turns a loaded DataSet into declaration files. It trims and renames the columns of each declared
 * table and merges the rows into that declare's own DataSet. It then groups those DataSets by
 * declaration type or by a mapped group code, writes each group as XML into a timestamped staging
 * folder, and zips that folder. In the upload mode it also copies the zip to a backup path and
 * sends the package to a cloud service. The member DeclarationPath, the _declareList entries and
 * the upload flags are shared state that this method both reads and rewrites. The outcome comes
 * back as a five-element object array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System.Data;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Data.OleDb;
using Entities.YCSBEntities;
using ElraDor.BizLogic;
using Newtonsoft.Json;
using Microsoft.Win32;

namespace TalviFen
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 转换申报格式
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public object[] ToDeclarationData(DataSet ds)
        {
            // CatchMsg collects the user-facing text that is returned. Each catch block clears it,
            // so earlier progress text never reaches the caller after an exception.
            StringBuilder CatchMsg = new StringBuilder();
            DataTable resultdt = new DataTable();

            //是否存在错误结果记录信息
            bool IsHaveErrorMsg = false;

            //是否申报成功
            bool IsSbSuccess = false;

            try
            {
                // This key is passed unchanged to CreateNewXML for every group.
                string XmlKey = "YOUR_XML_KEY";
                // Declarationpath is a folder name built from the organisation code, the period
                // and YSB_DZYSB. It is appended to the base folders below.
                string Declarationpath = Get_path(this.SystemInfoEntitiesInfo.SwjgzzjgDm, this.SbYm, this.YSB_DZYSB);

                string sourcePath = string.Empty;
                string backupPath = string.Empty;
                string zippath = string.Empty;

                // In upload mode the files are built under the local application-data folder, not
                // under the user's folder. sourcePath and backupPath keep the user-side locations.
                // Any leftover staging folder from an earlier run is deleted first.
                if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Way_2 && IsHaveUpLoad == true)
                {
                    if (Directory.Exists(TalviFen.Common.NETFXBase.GetLocalApplicationDataFolder() + "\\" + GblsConstant.CHZS_KEY + "\\"))
                    {
                        Utility.DeleteDirectory(TalviFen.Common.NETFXBase.GetLocalApplicationDataFolder() + "\\" + GblsConstant.CHZS_KEY + "\\", true);
                    }

                    System.Threading.Thread.Sleep(500);

                    // Both checks need more than two characters, so a base path of two characters
                    // or fewer always takes the last branch. Example: DeclarationPath "D:\Sb\"
                    // with folder "X" gives backupPath "D:\Sb\X\" here, and "D:\Sb\X\X" after the
                    // next append.
                    if (DeclarationPath.Length > 2 && DeclarationPath.Substring(DeclarationPath.Length - 2) == "\\")
                    {
                        backupPath = DeclarationPath + Declarationpath + "\\";
                    }
                    else if (DeclarationPath.Length > 2 && DeclarationPath.Substring(DeclarationPath.Length - 1) == "\\")
                    {
                        backupPath = DeclarationPath + Declarationpath + "\\";
                    }
                    else
                    {
                        backupPath = DeclarationPath + Declarationpath;
                    }

                    sourcePath = DeclarationPath + Declarationpath;
                    backupPath = backupPath + Declarationpath;

                    // DeclarationPath is a member, so this overwrites it for the rest of the
                    // method and for the caller. It is also the value returned in slot 3.
                    DeclarationPath = TalviFen.Common.NETFXBase.GetLocalApplicationDataFolder() + "\\" + GblsConstant.CHZS_KEY + "\\" + Declarationpath;

                    zippath = DeclarationPath;
                }
                else
                {
                    if (DeclarationPath.Length > 2 && DeclarationPath.Substring(DeclarationPath.Length - 2) == "\\")
                    {
                        zippath = DeclarationPath + Declarationpath + "\\";
                    }
                    else if (DeclarationPath.Length > 2 && DeclarationPath.Substring(DeclarationPath.Length - 1) == "\\")
                    {
                        zippath = DeclarationPath + Declarationpath + "\\";
                    }
                    else
                    {
                        zippath = DeclarationPath + Declarationpath;
                    }

                    // This extends the member with the folder name. A later call on the same
                    // instance starts from the extended value.
                    DeclarationPath = DeclarationPath + Declarationpath;
                    zippath = zippath + Declarationpath;
                }

                //备份文件夹
                string Zippath = zippath.Substring(0, zippath.LastIndexOf("\\") + 1) + DateTime.Now.ToString("yyyyMMddhhmmss");
                // The list is threaded through Get_Control_By_Name: each call receives the
                // previous result and returns the updated list, which later goes to CreateNewXML.
                List<string> NewbzdsDm_List = new List<string>();

                // The loop walks a snapshot of the declare list. KeyValue tables and the readme
                // table are removed from ds, so the later ds.Tables.Count check only counts tables
                // that hold data. Every other model must exist as a table in ds, or Copy fails and
                // the general catch ends the run.
                foreach (Declare declare in this._declareList.ToArray())
                {
                    if (declare.DeclareType == DeclareType.KeyValue ||
                       "ds_readme".Equals(declare.GetModel()))
                    {
                        ds.Tables.Remove(declare.GetModel());
                    }
                    else
                    {
                        // The copy is reshaped, while the original in ds stays intact so its
                        // column list can be walked below.
                        DataTable dtResult = ds.Tables[declare.GetModel()].Copy();

                        Dictionary<string, object> dicMap = Get_Control_By_Name(NewbzdsDm_List, declare.GetModel(), "", "");
                        Dictionary<string, string> ColumnsInvert = dicMap["ColumnsInvert"] as Dictionary<string, string>;
                        NewbzdsDm_List = dicMap["NewbzdsDm_List"] as List<string>;
                        //对申报端显示修改的表.
                        if (dtResult != null && dtResult.Rows.Count > 0
                            && dtResult.Columns.Contains("CWXXSM") && dtResult.Columns.Contains("SB_XXSM")
                         )
                        {
                            // When both columns exist, the SB_XXSM values replace CWXXSM under the
                            // old name.
                            dtResult.Columns.Remove("CWXXSM");
                            dtResult.Columns["SB_XXSM"].ColumnName = "CWXXSM";
                        }

                        if (declare.GetModel().Equals("FSL_HZGXB"))
                        {
                            Hx_Cl_Old(dtResult);
                        }
                        // With a column map, every column that is neither the first primary-key
                        // column nor a mapped target is dropped. The source table therefore needs
                        // a primary key here.
                        if (ColumnsInvert != null && ColumnsInvert.Count != 0)
                        {
                            foreach (DataColumn dtcolumn in ds.Tables[declare.GetModel()].Columns)
                            {
                                if (ds.Tables[declare.GetModel()].PrimaryKey[0] == dtcolumn)
                                {
                                    continue;
                                }
                                if (ColumnsInvert.Values.Contains(dtcolumn.ColumnName))
                                {
                                    continue;
                                }
                                if (dtResult.Columns.Contains(dtcolumn.ColumnName))
                                {
                                    dtResult.Columns.Remove(dtcolumn.ColumnName);
                                }
                            }
                        }
                        //是否修改模板显示名称
                        Update_ColumnName(dtResult);
                        // The reshaped rows land in the declare's own DataSet. These are the
                        // DataSets that the grouping loop and the result table read later.
                        declare.GetDataSet().Tables[0].Merge(dtResult);
                    }
                }

                //创建申报目录
                if (ds.Tables.Count != 0)
                {
                    if (!Directory.Exists(Zippath))
                    {
                        Directory.CreateDirectory(Zippath);
                    }
                    if (!Directory.Exists(DeclarationPath))
                    {
                        Directory.CreateDirectory(DeclarationPath);
                    }
                    if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Way_2 &&
                        !Directory.Exists(sourcePath) && IsHaveUpLoad == true)
                    {
                        Directory.CreateDirectory(sourcePath);
                    }
                }

                //保存为新的xml格式
                //获取分类汇总到新的列表
                Dictionary<string, DataSet> dataDS = new Dictionary<string, DataSet>();
                // SbType is a member, so for HZ, RDZX, SH and JLHX every declare falls into a
                // single group. The first declare's DataSet object becomes the group itself, and
                // later declares add copies of their first table to it.
                foreach (Declare declare in this._declareList.ToArray())
                {
                    if ("ds_readme".Equals(declare.GetModel()))
                    {
                        continue;
                    }
                    if (SbType == SbType.HZ)
                    {
                        if (!dataDS.Keys.Contains("HZ"))
                        {
                            dataDS.Add("HZ", declare.GetDataSet());
                        }
                        else
                        {
                            dataDS["HZ"].Tables.Add(declare.GetDataSet().Tables[0].Copy());
                        }
                    }
                    else if (SbType == SbType.RDZX)
                    {
                        if (!dataDS.Keys.Contains("RD"))
                        {
                            dataDS.Add("RD", declare.GetDataSet());
                        }
                        else
                        {
                            dataDS["RD"].Tables.Add(declare.GetDataSet().Tables[0].Copy());
                        }
                    }
                    else if (SbType == SbType.SH)
                    {
                        if (!dataDS.Keys.Contains("SH"))
                        {
                            dataDS.Add("SH", declare.GetDataSet());
                        }
                        else
                        {
                            dataDS["SH"].Tables.Add(declare.GetDataSet().Tables[0].Copy());
                        }
                    }
                    else if (SbType == SbType.JLHX)
                    {
                        if (!dataDS.Keys.Contains("JLHX"))
                        {
                            dataDS.Add("JLHX", declare.GetDataSet());
                        }
                        else
                        {
                            dataDS["JLHX"].Tables.Add(declare.GetDataSet().Tables[0].Copy());
                        }
                    }
                    else
                    {
                        // For other types the model name is looked up in the code map. Models with
                        // no entry are left out of every group and get no file.
                        Dictionary<string, string> FilePath_Dic = Get_NewbzdsDm_List("NEWBZDS", "NEWBZDSCODE");
                        if (FilePath_Dic.Keys.Contains(declare.GetModel()))
                        {
                            if (!dataDS.Keys.Contains(FilePath_Dic[declare.GetModel()]))
                            {
                                dataDS.Add(FilePath_Dic[declare.GetModel()].ToString(), declare.GetDataSet());
                            }
                            else
                            {
                                dataDS[FilePath_Dic[declare.GetModel()]].Tables.Add(declare.GetDataSet().Tables[0].Copy());
                            } 
                        }
                    }
                }

                //创建新的文件格式
                if (dataDS != null && dataDS.Keys.Count != 0)
                {
                    //写入申报文件
                    foreach (string str in dataDS.Keys)
                    {
                        // The key table is attached only to groups whose code starts with
                        // GROUP_KEY, and only when ds still contains it.
                        if (ds.Tables.Contains(GlobalSystemConstant.COL_Key.ToUpper()) && str.StartsWith("GROUP_KEY"))
                        {
                            dataDS[str].Tables.Add(ds.Tables[GlobalSystemConstant.COL_Key.ToUpper()].Copy());
                        }
                        // IsHaveErrorMsg is passed by value, so this call cannot change the local
                        // flag.
                        this.CreateNewXML(NewbzdsDm_List, Zippath, dataDS[str], str, XmlKey, IsHaveErrorMsg);

                        // The staging path must exist as a file or a folder after each write. If
                        // neither exists, the flag is set and a fixed message is thrown, which the
                        // general catch keeps for the caller.
                        if (Utility.IsFileExist(Zippath))
                        {
                            continue;
                        }
                        if (!Directory.Exists(Zippath))
                        {
                            IsHaveErrorMsg = true;
                            throw new Exception("没能找到压缩文件的路径，无法进行下一步的申报操作");
                        }
                    }

                    string szFile = string.Empty;
                    // A zip failure adds its message and marks an error. The success prompts
                    // below are then skipped.
                    if (!Encry_zip(Zippath, zippath + ".zip", out szFile))
                    {
                        CatchMsg.Append(szFile);
                        IsHaveErrorMsg = true;
                    }

                    // The user-side backup copy is made only in upload mode and overwrites an
                    // existing zip of the same name.
                    if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Way_2 && IsHaveUpLoad)
                    {
                        File.Copy(zippath + ".zip", backupPath + ".zip", true);
                    }

                    // The staging folder is removed once every group in it is zipped.
                    Utility.DeleteDirectory(Zippath, true);
                }

                // The prompts and result rows are produced only when no earlier step set the error
                // flag.
                if (IsHaveErrorMsg == false)
                {
                    //进行操作提示
                    if (ETRIMP_Common.GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Way_2)
                    {
                        // In upload mode with no upload allowed, the stored reason is shown and
                        // returned. The flag stays false, so the result table is still built.
                        if (IsHaveUpLoad == false)
                        {
                            IsSbSuccess = false;
                            IsHaveErrorMsg = false;

                            UtilityHelpers.ShowMessageBox(new Exception(this.IsHaveUpLoadMsg), "错误页面");
                            CatchMsg.Append("申报结果：" + IsHaveUpLoadMsg + "您的申报文件已保存至：" + DeclarationPath + "目录下");
                        }
                        else
                        {
                            //进行删除操作
                            if (Directory.Exists(DeclarationPath))
                            {
                                // This removes the application-data staging folder, which
                                // DeclarationPath points to in this mode. The message paths then
                                // use sourcePath instead.
                                Utility.DeleteDirectory(DeclarationPath);
                            }

                            string YcsbParams_key = string.Empty;
                            string HTTP_SERVICE_Url = string.Empty;
                            GetYcsbParams(out YcsbParams_key, out HTTP_SERVICE_Url);

                            DeclarationPath = sourcePath;
                            #region 申报给云平台
                            DeclareUpLoadParameter parameter = new DeclareUpLoadParameter();
                            parameter.IsHZ = ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HZ;
                            parameter.Sbny = SbYm;
                            parameter.Sblsh = "";
                            parameter.Swjgzzjgdm = this.SystemInfoEntitiesInfo.SwjgzzjgDm;
                            parameter.Ycsbkey = YcsbParams_key;
                            parameter.Sbwjmlj = Declarationpath;
                            parameter.Xml_tablename = ETRIMP_Common.GlobalSystemParam.YcsbTabName;
                            parameter.Xml_tablename_type = ETRIMP_Common.GlobalSystemParam.YcsbTabType;
                            parameter.Destination_Path = "";
                            parameter.Host = HTTP_SERVICE_Url;
                            DeclareUpLoadProcessing declareUpLoadProcessing = new DeclareUpLoadProcessing() { _declareUpLoadParameter = parameter };
                            string Msg = string.Empty;
                            // Slot 0 of the reply is read as a nullable bool, and a null counts as
                            // failure. Slot 1 must be non-null because ToString is called on it.
                            Object[] obj = declareUpLoadProcessing.PackUpAndUploadFile(Msg);
                            bool? IsUpLoadOk = obj[0] as bool?;
                            // IsHaveErrorMsg briefly holds the upload success flag here. Both
                            // branches below reset it to false before the result table is built.
                            IsHaveErrorMsg = IsUpLoadOk.HasValue ? IsUpLoadOk.GetValueOrDefault() : false;
                            Msg = obj[1].ToString();
                            if (IsHaveErrorMsg)
                            {
                                IsHaveErrorMsg = false;
                                IsSbSuccess = true;
                                CatchMsg.Append("申报结果：申报成功！");
                            }
                            else
                            {
                                //申报失败
                                IsSbSuccess = false;
                                IsHaveErrorMsg = false;
                                UtilityHelpers.ShowMessageBox(new Exception(Msg), "错误页面");

                                // Replies that contain either known code get the standard
                                // explanation that required industry tables are empty. Any other
                                // reply has two fixed server prefixes removed before it is shown.
                                if (Msg.Contains(GblsConstant.XXYWCW_1) || Msg.Contains(GblsConstant.XXYWCW_2))
                                {
                                    CatchMsg.Append("根据GBT32191-2015《税务数据库交换规范》中相关技术规定,相关行业数据表必须提交非空数据。目前，您的申报文件中相关行业数据表为空表,请检查相关行业数据表的装载情况。本次申报无效。您的申报文件保存在" + DeclarationPath + "目录下");
                                }
                                else
                                {
                                    Msg = Msg.Replace("云服务器-组织机构校验失败！阻断！", "");
                                    Msg = Msg.Replace("云服务器-错误文件部分列不存在！阻断！", "");
                                    CatchMsg.Append("申报结果：" + Msg + "您的申报文件已保存至：" + DeclarationPath + "目录下");
                                }
                            }

                            #endregion
                        }
                    }
                    else
                    {
                        // Declaration ways other than Way_2 only report where the files were
                        // saved.
                        CatchMsg.Append("您的申报文件保存在" + DeclarationPath + "目录下");
                    }

                    //转换成功，生成结果集
                    if (IsHaveErrorMsg == false)
                    {
                        if (resultdt.Columns.Count == 0)
                        {
                            resultdt.Columns.Add(new DataColumn("TableName"));
                            resultdt.Columns.Add(new DataColumn("RecordCount"));
                            resultdt.Columns.Add(new DataColumn("TableCode"));
                        }

                        // Only required declares are listed, and the key table is skipped. Each
                        // row holds the display name, the row count of the declare's first table
                        // after merging, and the model code.
                        foreach (Declare declare in this._declareList)
                        {
                            int RowCount = declare.GetDataSet().Tables[0].Rows.Count;
                            if (declare.GetModel() == GlobalSystemConstant.COL_Key.ToUpper())
                            {
                                continue;
                            }
                            if (!declare.IsRequired)
                            {
                                continue;
                            }
                            DataRow dr = resultdt.NewRow();
                            dr[0] = declare.GetName();
                            dr[1] = RowCount;
                            dr[2] = declare.GetModel();
                            resultdt.Rows.Add(dr);
                        }
                    }
                }
            }
            catch (IOException)
            {
                IsHaveErrorMsg = true;
                CatchMsg.Clear();
            }
            catch (UnauthorizedAccessException)
            {
                IsHaveErrorMsg = true;
                CatchMsg.Clear();
            }
            catch (Exception e)
            {
                // Other exceptions keep only the known zip-path message. IsHaveErrorMsg is
                // set for them as well.
                IsHaveErrorMsg = true;
                CatchMsg.Clear();

                // Only the fixed zip-path message survives. Every other exception leaves CatchMsg
                // empty.
                if (e.Message.Equals("没能找到压缩文件的路径，无法进行下一步的申报操作"))
                {
                    CatchMsg.Append("没能找到压缩文件的路径，无法进行下一步的申报操作");
                }

            }

            // The caller reads the slots by position: error flag, message builder, result table,
            // final DeclarationPath, and success flag.
            return new object[] { IsHaveErrorMsg, CatchMsg, resultdt, DeclarationPath, IsSbSuccess };
        }

    }


}
