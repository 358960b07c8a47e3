/*
 * Builds an encrypted declaration package and supports the batch around it. SC_TssbInfoNewWM reads
 * the account row and derives a zip name and output paths. It calls Get_SB_DSWM to fill each
 * DeclareWM item's Ds and Num, groups the flagged data sets by XML target name, and writes each
 * group with CreateNewXMLWM into a GUID-named build folder. It then zips that folder with
 * Encry_zip and deletes it. GetUpdataAmt reads batch totals from a source chosen by enterprise
 * export type. DelSbData removes the current SbYm/SbPc batch, using EscapeSqlText to double quotes
 * inside SQL literals.
 */
using ETRIMP_Common;
using EvmeBex;
using EvmeBex.SqlBuilder;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using System.Xml.XPath;
using CommonEnum = ETRIMP_Common.CommonEnum;
using Entities.MatchingDocuments;
using System.Data.SqlClient;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    ///申报数据相关
    /// </summary>
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 根据生成条件生产xml方法（委裁甬A）
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <param name="path">存储位置</param>
        /// <param name="listDec">申报列表</param>
        /// <param name="isCksh">是否出口通关申报数据审核通过</param>
        /// <param name="ywlcName">业务流程名称</param>
        /// <param name="sbType">申报类型</param>
        /// <param name="pArg">其他变量参数key:sql字段名;val:字段值</param>
        /// <returns>bool表示是否出错，StringBuilder出错信息集</returns>
        public object[] SC_TssbInfoNewWM(string sb_ym, string sb_pc, string path, List<DeclareWM> listDec, bool isCksh, string ywlcName = "wmsb", string sbType = "ZSSB", params string[] pArg)
        {
            // sb carries error text back to the caller. dt_zglc is returned as built here, a table
            // with no columns or rows.
            StringBuilder sb = new StringBuilder();
            DataTable dt_zglc = new DataTable();

            // isYSB is never reassigned here, so the result array always carries false in that
            // slot.
            bool isError = false;
            bool isYSB = false;
            string file = string.Empty;
            try
            {
                string NBZHM = string.Empty;//内部账户名
                string DZXXBY1 = string.Empty;//电子信息备用字段1，公司名称
                string DZXXBY2 = string.Empty;//电子信息备用字段2，身份证号
                // Only row 0 of the first table is read. If that table has no rows, the row access
                // throws and the outer catch turns it into isError.
                using (DataSet dsInfo = declarationDataOperate.Query(SqlBuilder.BuilderZSFSInfo()))
                {
                    if (dsInfo != null && dsInfo.Tables.Count > 0)
                    {
                        NBZHM = dsInfo.Tables[0].Rows[0]["NBZHM"].ToString();
                        dsInfo.Tables[0].Rows[0]["YJSBDM"].ToString();
                        DZXXBY1 = dsInfo.Tables[0].Rows[0]["DZXXBY1"].ToString();
                        DZXXBY2 = dsInfo.Tables[0].Rows[0]["DZXXBY2"].ToString();
                        // When NBZHM is blank, QYBM from the same row supplies the name prefix
                        // instead.
                        if (string.IsNullOrEmpty(NBZHM))
                        {
                            NBZHM = dsInfo.Tables[0].Rows[0]["QYBM"].ToString();
                        }
                    }
                }
                // With NBZHM "N", sb_ym "Y", sb_pc "P" and ywlcName "wmsb", the name is
                // "N_Y_P_wmsb". With an empty sb_pc it is "N_Y_wmsb".
                string zipfilename = NBZHM + "_" + sb_ym + "_" + (string.IsNullOrEmpty(sb_pc) ? ywlcName : sb_pc + "_" + ywlcName);
                // For the HZJC flow the name drops the period parts. When neither SbType case
                // matches, the default sbType "ZSSB" gives "N_zssb".
                if (ywlcName == CommonEnum.SbType.HZJC.ToString())
                {

                    if (SbType == CommonEnum.SbType.BAHZJC)
                    {
                        zipfilename = NBZHM + "_BAJC";
                    }
                    else if (SbType == CommonEnum.SbType.ProHZJC)
                    {
                        zipfilename = NBZHM + "_ProductHZJC";
                    }
                    else
                    {
                        zipfilename = NBZHM + "_" + sbType.ToLower();
                    }
                    
                }
                string temppath = path;
                string fstrPath = string.Empty;
                string cstrPath = string.Empty;
                // In Local mode the data is built under the application folder and the finished
                // zip is then copied to the caller's path. The old "申报数据" folder is removed first
                // and the thread pauses 500 ms before continuing.
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Local) //文件校验方式:0=制单机校验;1=企业端校验
                {
                    //先移除生产目录文件夹
                    if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "申报数据"))
                    {
                        Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + "申报数据", true);
                    }
                    System.Threading.Thread.Sleep(500);
                    // The first two branches build the same string. Only a path ending in neither
                    // "\C" nor "\" gets no backslash after the zip name. For path "D:\out\",
                    // cstrPath becomes "D:\out\N_Y_wmsb\N_Y_wmsb" and fstrPath becomes
                    // "D:\out\N_Y_wmsb".
                    if (path.Length > 2 && path.Substring(path.Length - 2) == @"\C")
                    {
                        cstrPath = path + zipfilename + @"\";
                    }
                    else if (path.Length > 2 && path.Substring(path.Length - 1) == "\\")
                    {
                        cstrPath = path + zipfilename + @"\";
                    }
                    else
                    {
                        cstrPath = path + zipfilename;
                    }
                    fstrPath = path + zipfilename;

                    cstrPath += zipfilename;  //文件压缩
                    // No separator is added after "申报数据". A base of "C:\app\" gives
                    // "C:\app\申报数据N_Y_wmsb", so the zip lands at that path plus ".zip".
                    path = AppDomain.CurrentDomain.BaseDirectory + "申报数据" + zipfilename;
                    temppath = path;
                }
                else
                {
                    // In the other mode, for path "D:\out\", temppath ends as
                    // "D:\out\N_Y_wmsb\N_Y_wmsb" and path as "D:\out\N_Y_wmsb". The zip is
                    // therefore written inside the export folder.
                    if (path.Length > 2 && path.Substring(path.Length - 2) == @"\C")
                    {
                        temppath = path + zipfilename + @"\";
                    }
                    else if (path.Length > 2 && path.Substring(path.Length - 1) == "\\")
                    {
                        temppath = path + zipfilename + @"\";
                    }
                    else
                    {
                        temppath = path + zipfilename;
                    }
                    path = path + zipfilename;
                    temppath += zipfilename;
                }
                // destFileName and file are siblings of path, each with its own fresh GUID.
                // destFileName is the temporary build folder; file is only returned to the caller.
                string destFileName = path.Substring(0, path.LastIndexOf(@"\") + 1) + Guid.NewGuid();
                file = path.Substring(0, path.LastIndexOf(@"\") + 1) + Guid.NewGuid();
                string jkbwlx = CommonEnum.JkbwType.wmsb.ToString();
                // This must run before the grouping loop below, because it is what fills each
                // item's Ds and Num.
                DataSet ds = Get_SB_DSWM(sb_ym, sb_pc, listDec, pArg);
                if (isCksh)
                {
                    Upd_cksh_flag();
                }
                // The build folder is created only when at least one table was loaded. Otherwise
                // the Directory.Exists check further down fails and the call reports isError.
                if (ds.Tables.Count != 0)
                {
                    if (!Directory.Exists(destFileName))
                    {
                        Directory.CreateDirectory(destFileName);//生产上海关xml格式报文1   
                    }
                    if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Local && !Directory.Exists(fstrPath))
                    {
                        Directory.CreateDirectory(fstrPath);//生产上海关xml格式报文2  
                    }
                }

                //生成xml文件
                Dictionary<string, DataSet> dic_xmlitem = new Dictionary<string, DataSet>();
                // dict maps a declaration table name to the XML target that its rows are grouped
                // under.
                Dictionary<string, string> dict = Get_NewbzdsDm_List("NEWBZDS_DM", "NEWBZDS_MXB_QP");
                // The first flagged item for a key is stored by reference and becomes the bucket
                // itself. Later flagged items merge their first table into it. In the default
                // branch, items whose TabName is not in dict are skipped.
                foreach (var item in listDec.ToArray())
                {
                    if (YSB_DZYSB == CommonEnum.SbType.YSB_WMQD.ToString())
                    {
                        if (!dic_xmlitem.Keys.Contains("InventoryQD"))
                        {
                            if (item.ScFlag == true)
                                dic_xmlitem.Add("InventoryQD", item.Ds);
                        }
                        else
                        {
                            if (item.ScFlag == true)
                                dic_xmlitem["InventoryQD"].Merge(item.Ds.Tables[0]);

                        }

                    }
                    else if (YSB_DZYSB == CommonEnum.SbType.YSB_JH.ToString())
                    {
                        if (!dic_xmlitem.Keys.Contains("KJGDJCD_QP"))
                        {
                            if (item.ScFlag == true)
                                dic_xmlitem.Add("KJGDJCD_QP", item.Ds);
                        }
                        else
                        {
                            if (item.ScFlag == true)
                                dic_xmlitem["KJGDJCD_QP"].Merge(item.Ds.Tables[0]);
                        }
                    }
                    else
                    {
                        if (dict.Keys.Contains(item.TabName))
                        {
                            if (!dic_xmlitem.Keys.Contains(dict[item.TabName]))
                            {

                                if (item.ScFlag == true)
                                    dic_xmlitem.Add(dict[item.TabName].ToString(), item.Ds);
                            }
                            else
                            {
                                if (item.ScFlag == true)
                                    dic_xmlitem[dict[item.TabName]].Merge(item.Ds.Tables[0]);
                            }
                        }
                    }
                }

                if (dic_xmlitem != null && dic_xmlitem.Keys.Count != 0)
                {
                    foreach (var item in dic_xmlitem.Keys)
                    {
                        // The attachment table Fjml, when loaded, is added to every bucket except
                        // InventoryQD. PDF_TYPE is reset before each XML is written.
                        if (ds.Tables.Contains("Fjml") && item != "InventoryQD")
                        {
                            dic_xmlitem[item].Merge(ds.Tables["Fjml"]);
                        }

                        GlobalSystemParam.PDF_TYPE = "";
                        CreateNewXMLWM(sb_ym, sb_pc, DZXXBY1, DZXXBY2, dic_xmlitem[item], destFileName, item, jkbwlx, sbType);
                    }
                    if (temppath.Trim() != "")
                    {
                        if (Directory.Exists(destFileName))
                        {
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);//创建申报文件要导出到的文件夹

                            }
                            else if (File.Exists(temppath)) //如果存在在Zip文件
                            {
                                File.Delete(temppath);//删除zip文件
                            }

                            string spathinfo = string.Empty;
                            // Every target's file is in destFileName by now, so the one
                            // archive holds them all.
                            if (!Encry_zip(destFileName, temppath + ".zip", out spathinfo))
                            {
                                sb.Append(spathinfo);
                                isError = true;
                            }

                            if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Local)
                            {
                                // The copy overwrites any existing file. If the zip is absent,
                                // File.Copy throws, and the catch clears sb, so the message added
                                // above is lost.
                                File.Copy(temppath + ".zip", cstrPath + ".zip", true);  //从本地校验目录拷贝文件到发送目录
                            }
                            // The build folder is removed once it has been zipped.
                            Directory.Delete(destFileName, true);//删除destFileName这个目录及目录下的子目录和文件
                        }
                        else
                        {
                            // Reached when the build folder was never created because no tables
                            // were loaded. The error is reported with an empty message.
                            isError = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from Get_SB_DSWM also land here. The caller gets isError true and an
                // empty sb, and the details go only to the log under the tag "Get_SB_DS".
                isError = true;
                CommonFunctions.WriteExceptionLog(ex, "Get_SB_DS");
                sb.Clear();
            }
            // Callers read the result by position: 0 is the error flag, 1 the message builder, 2
            // the table, 3 the final path, 4 the YSB flag, 5 the returned GUID path.
            var resdict = new object[] { isError, sb, dt_zglc, path, isYSB, file };
            return resdict;

        }

        /// <summary>
        /// 查询统计信息: the batch's row of YHSB_HZW_ZL (as 011's DeclarationDataLogic.SelectTtshzb).
        /// </summary>
        public DataSet SelectTtshzb(string sb_ym, string sb_pc)
        {
            // Both conditions are equality tests, so only rows whose sb_ym and sb_pc both match
            // are returned.
            return declarationDataOperate.Query("YHSB_HZW_ZL", new[] { Tuple.Create("sb_ym", QueryCondition.等于, (object)sb_ym), Tuple.Create("sb_pc", QueryCondition.等于, (object)sb_pc) });
        }

        /// <summary>
        /// 查询统计信息A4: the batch's row of YHSB_HZW_DBTS (as 011's DeclarationDataLogic.SelectDbts).
        /// </summary>
        public DataSet SelectDbts(string sb_ym, string sb_pc)
        {
            return declarationDataOperate.Query("YHSB_HZW_DBTS", new[] { Tuple.Create("sb_ym", QueryCondition.等于, (object)sb_ym), Tuple.Create("sb_pc", QueryCondition.等于, (object)sb_pc) });
        }

        /// <summary>
        /// 获取申报统计数据
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns></returns>
        public Dictionary<string, object> GetUpdataAmt(string sb_ym, string sb_pc)
        {
            // The keys differ by export type. An unmatched type, or a query with no rows in the
            // first two branches, returns an empty dictionary.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            /*******获取统计数，申报金额 Start***********/
            if (ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType == ETRIMP_Common.CommonEnum.EnterpriseExportType.QUARATOR)
            {
                using (DataSet ubpdt = SelectTtshzb(sb_ym, sb_pc))
                {
                    if (ubpdt != null && ubpdt.Tables.Count > 0 && ubpdt.Tables[0].Rows.Count > 0)
                    {
                        dic.Add("统计数量", ubpdt.Tables[0].Rows[0]["统计数量"].ToString());
                        dic.Add("申报金额", ubpdt.Tables[0].Rows[0]["申报金额"].ToString());
                        dic.Add("申报毛重", ubpdt.Tables[0].Rows[0]["申报毛重"].ToString());
                    }
                }
            }
            else if (ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType == ETRIMP_Common.CommonEnum.EnterpriseExportType.PRINOLIX)
            {
                using (DataSet dbts = SelectDbts(sb_ym, sb_pc))
                {
                    if (dbts != null && dbts.Tables.Count > 0 && dbts.Tables[0].Rows.Count > 0)
                    {
                        dic.Add("申报票数", dbts.Tables[0].Rows[0]["申报票数"].ToString());
                        dic.Add("申报金额", dbts.Tables[0].Rows[0]["申报金额"].ToString());
                        dic.Add("申报毛重", dbts.Tables[0].Rows[0]["申报毛重"].ToString());
                    }
                }
            }
            else if (ETRIMP_Common.GlobalSystemParam.TheEnterpriseExportType == ETRIMP_Common.CommonEnum.EnterpriseExportType.ZENLETOR)
            {
                // This branch takes SbYm from the instance rather than the parameters, ignores
                // sb_pc, and reads row 0 without a row check. An empty result therefore throws to
                // the caller.
                using (DataSet ttshz = SelectTtshz(SbYm))
                {
                    dic.Add("申报票数", ttshz.Tables[0].Rows[0]["TJSL"].ToString());
                    dic.Add("申报单据数", ttshz.Tables[0].Rows[0]["CL_COUNT"].ToString());
                    dic.Add("TOATLAMT", ttshz.Tables[0].Rows[0]["TOATLAMT"].ToString());
                    dic.Add("TOTALWEIGHT", ttshz.Tables[0].Rows[0]["TOTALWEIGHT"].ToString());
                }
            }
            return dic;
            /*******获取统计数，申报金额 End***********/
        }



        #region[清单类数据删除]
        /// <summary>
        /// 清单类删除数据
        /// </summary>
        public void DelSbData()
        {
            // Both values are escaped because they are concatenated straight into every literal of
            // the script below.
            string sbYm = EscapeSqlText(SbYm);
            string sbPc = EscapeSqlText(SbPc);
            StringBuilder sb = new StringBuilder();
            //删除出口报关信息
            sb.Append("delete [sbdes_WM_CUSTMAIN]" + "\r\n");
            sb.Append("  from [sbdes_WM_CUSTMAIN] " + "\r\n");
            sb.Append("  where  EntryHead_Id in (select  Id from EntryHead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'); " + "\r\n");
            sb.Append("  delete from EntryHead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'; " + "\r\n");
            sb.Append("delete [sbdes_WM_CUSTLIST]" + "\r\n");
            sb.Append("  from [sbdes_WM_CUSTLIST] " + "\r\n");
            sb.Append("  where  EntryHead_Ids in (select  Id from EntryHead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'); " + "\r\n");
            //删除清单表头
            sb.Append("delete [sbdes_WM_INVTHEAD]" + "\r\n");
            sb.Append("  from [sbdes_WM_INVTHEAD] " + "\r\n");
            sb.Append("  where  Inventoryhead_id in (select  Id from Inventoryhead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'); " + "\r\n");
            sb.Append("delete [sbdes_WM_INVTLIST]" + "\r\n");
            sb.Append("  from [sbdes_WM_INVTLIST] " + "\r\n");
            sb.Append("  where  Inventoryhead_ids in (select  Id from Inventoryhead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'); " + "\r\n");
            sb.Append("delete [sbdes_WM_BAHEADLIST]" + "\r\n");
            sb.Append("  from [sbdes_WM_BAHEADLIST] " + "\r\n");
            sb.Append("  where  Inventoryhead_idss in (select  Id from Inventoryhead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'); " + "\r\n");
            sb.Append("delete [sbdes_WM_INVTCONTAINER]" + "\r\n");
            sb.Append("  from [sbdes_WM_INVTCONTAINER] " + "\r\n");
            sb.Append("  where  Invtlist_id in (select  Id from Inventoryhead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'); " + "\r\n");
            sb.Append("delete from Inventoryhead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'; " + "\r\n");
            sb.Append("delete from InvtPcHead where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'; " + "\r\n");
            sb.Append("delete from InvtPcList where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'; " + "\r\n");
            //删除KJGDJCD_QP
            sb.Append("delete [sbdes_WM_Menlihzxx]" + "\r\n");
            sb.Append("  from [sbdes_WM_Menlihzxx] " + "\r\n");
            sb.Append("  where  ZqdzOrzzqqdId in (select  Id from KJGDJCD_QP where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'); " + "\r\n");
            sb.Append("delete from KJGDJCD_QP where SbYm='" + sbYm + "' and SbPc = '" + sbPc + "'; " + "\r\n");

            //删除相关文件表
            List<string> listsql = new List<string>();
            // The whole batch script travels as one entry. Each per-file delete is added as its
            // own entry and sent in the same ExcuteSql call.
            listsql.Add(sb.ToString());
            if (ETRIMP_Common.GlobalSystemParam.IsHaveDZPDFunction)
            {
                // Only rows of the batch with a non-blank WFSB_ID are fetched, and only when the
                // DZPD function is on.
                var data = declarationDataOperate.QueryData<DzGhsCmname>($" select WFSB_ID from DzGhsCmname where SbYm='{sbYm}' and SbPc ='{sbPc}' and ISNULL(WFSB_ID,'') !='' ");
                if (data != null && data.Count > 0)
                {
                    // Rows whose ZDYJC equals any listed code are kept. Every other row produces
                    // one delete keyed on its escaped WFSB_ID.
                    listsql.AddRange((from m in data where m.ZDYJC != "DZHZ813A" && m.ZDYJC != "DZHZ813B" && m.ZDYJC != "DZHZ813BA" && m.ZDYJC != "DZHZ813BB" && m.ZDYJC != "DZHZ813C" && m.ZDYJC != "DZHZ813D" && m.ZDYJC != "DZHZ813E" && m.ZDYJC != "DZHZ813F" && m.ZDYJC != "DZHZ813G" && m.ZDYJC != "DZHZ813H" && m.ZDYJC != "DZHZ813I"
                                      && m.ZDYJC != "DZHZ813J" && m.ZDYJC != "DZHZ813K" && m.ZDYJC != "DZHZ813L" && m.ZDYJC != "DZHZ813M" && m.ZDYJC != "DZHZ813N" && m.ZDYJC != "DZHZ813O" && m.ZDYJC != "DZHZ813P"
                                      && m.ZDYJC != "DZHZ813Q" && m.ZDYJC != "DZHZ813S" && m.ZDYJC != "DZHZ813U" && m.ZDYJC != "DZHZ813U" && m.ZDYJC != "DZHZ814A" && m.ZDYJC != "DZHZ814B" && m.ZDYJC != "DZHZ814C" && m.ZDYJC != "DZHZ814D"
                                      && m.ZDYJC != "DZHZ814E" && m.ZDYJC != "DZHZ814F" && m.ZDYJC != "DZHZ814G" && m.ZDYJC != "DZHZ814H" && m.ZDYJC != "DZHZ814I" && m.ZDYJC != "DZHZ814J" && m.ZDYJC != "DZHZ814K" && m.ZDYJC != "DZHZ814L" && m.ZDYJC != "DZHZ814M" && m.ZDYJC != "DZHZ814N" && m.ZDYJC != "DZHZ814O" && m.ZDYJC != "DZHZ814P"
                                      && m.ZDYJC != "DZHZ814Q" && m.ZDYJC != "DZHZ814R" && m.ZDYJC != "DZHZ814S" && m.ZDYJC != "DZHZ814T" && m.ZDYJC != "DZHZ814U" && m.ZDYJC != "DZHZ814V" && m.ZDYJC != "DZHZ814W" && m.ZDYJC != "DZHZ814X"
                                      && m.ZDYJC != "DZHZ812M" 
                                      && m.ZDYJC != "DZHZ813A1" && m.ZDYJC != "DZHZ813B1" && m.ZDYJC != "DZHZ813C1" && m.ZDYJC != "DZHZ813D1" && m.ZDYJC != "DZHZ813E1" && m.ZDYJC != "DZHZ813F1" && m.ZDYJC != "DZHZ813G1" && m.ZDYJC != "DZHZ813H1" && m.ZDYJC != "DZHZ813I1"
                                      && m.ZDYJC != "DZHZ813J1" && m.ZDYJC != "DZHZ813K1" && m.ZDYJC != "DZHZ813L1" && m.ZDYJC != "DZHZ813M1" && m.ZDYJC != "DZHZ813N1" && m.ZDYJC != "DZHZ813O1" && m.ZDYJC != "DZHZ813P1"
                                      && m.ZDYJC != "DZHZ813Q1" && m.ZDYJC != "DZHZ813R1" && m.ZDYJC != "DZHZ813S1" && m.ZDYJC != "DZHZ813T1" && m.ZDYJC != "DZHZ813U1" && m.ZDYJC != "DZHZ813V1" && m.ZDYJC != "DZHZ813W1"
                                      && m.ZDYJC != "DZHZ813S2" && m.ZDYJC != "DZHZ813T2" && m.ZDYJC != "DZHZ813U2" && m.ZDYJC != "DZHZ813V2" && m.ZDYJC != "DZHZ813W2"
                                      select $"delete from DzGhsCmname where  WFSB_ID = '{EscapeSqlText(m.WFSB_ID)}'"
                                            ).ToArray());
                }
            }
            declarationDataOperate.ExcuteSql(listsql);

        }
        #endregion

        /// <summary>
        /// SQL字符串字面值转义
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns></returns>
        private static string EscapeSqlText(string value)
        {
            // Null becomes an empty string and each quote is doubled, so "a'b" becomes "a''b" and
            // stays within one literal.
            return (value ?? string.Empty).Replace("'", "''");
        }


        /// <summary>
        /// MXB申报
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <param name="listDec">申报数据集</param>
        /// <param name="pArg">变量参数</param>
        /// <returns></returns>
        public DataSet Get_SB_DSWM(string sb_ym, string sb_pc, List<DeclareWM> listDec, params string[] pArg)
        {
            DataSet dsreturn = new DataSet();
            try
            {
                bool IsAuth = true;
                foreach (var item in listDec)
                {
                    // IsAuth is taken from Num before loading overwrites it. An item arriving with
                    // Num -1 is loaded, then emptied with Num set to 0 below.
                    IsAuth = item.Num < 0;  //是否加载权限


                    if (item.ScFlag == true) //是否导出
                    {
                        if (item.TabName == "RTTable" || item.TabName == "DeclInfo")
                        {
                            // Ds is loaded with only the SplStatus filter, while Num counts the
                            // batch-filtered query. The count takes the text after the first
                            // "FROM", so "select a from T where x" counts over " T where x".
                            string sqlsrc = dataQuery.GetSqlstrWMArg(item.TabName.Replace("QP", ""), "SbYm ='" + EscapeSqlText(sb_ym) + "' and SbPc ='" + EscapeSqlText(sb_pc) + "' and SplStatus = 'OK'", true);
                            item.Ds = declarationDataOperate.Query(dataQuery.GetSqlstrWMArg(item.TabName.Replace("QP", ""), " SplStatus = 'OK'", true));
                            item.Num = declarationDataOperate.GetDataAmount(sqlsrc.Substring(sqlsrc.ToUpper().IndexOf("FROM") + 4));
                            item.Ds.Tables[0].TableName = item.TabName;//格式化文件中表名生成可能出错
                        }
                        else
                        {
                            DataSet dsZL = new DataSet();
                            // All other tables go through Get_ds_sbWM, and Num is the loaded row
                            // count. Both branches rename the first table to TabName so later
                            // merges group by it.
                            item.Ds = Get_ds_sbWM(item.TabName, sb_ym, sb_pc, ref dsZL, GetConditions(string.Format("id in (select id from {0})", ""))[0], pArg);
                            item.Num = item.Ds.Tables[0].Rows.Count;
                            item.Ds.Tables[0].TableName = item.TabName;//格式化文件中表名生成可能出错
                            
                        }
                    }


                    // The rows are cleared but the table and its columns stay, so this item still
                    // merges into the result as an empty table.
                    if (IsAuth == true)
                    {
                        item.Ds.Tables[0].Rows.Clear();
                        item.Num = 0;
                    }

                    //出口清单类的编码格式变动
                    if (item.DbfName == "SS_DECLARATION" && YSB_DZYSB == ((int)CommonEnum.SbType.YSB_WMCK).ToString() && SbType != CommonEnum.SbType.ProHZJC)//出口申报
                    {
                        //删除创建日期
                        item.Ds.Tables[0].Rows[0]["createtime"] = "";
                    }

                    #region 出口通关报关清单类 预设值
                    // The flag is set on the rows in memory, and Upd_tab_zgrd applies the same
                    // value to the stored table.
                    if (",CUSTLIST,".Contains("," + item.DbfName + ","))
                    {
                        foreach (DataRow dr2 in item.Ds.Tables[0].Rows)
                        {
                            dr2["gdsmnoflag"] = "N";
                        }
                        Upd_tab_zgrd(item.TabName, "gdsmnoflag", "N", "");
                    }
                    // Upd_cmdy_flag is passed the batch period, and the DGJK type skips both the
                    // in-memory flag and this update.
                    if (",CUSTMAIN,INVTLIST,INVTHEAD,INVTCONTAINER,SS_DECLARATION,".Contains("," + item.DbfName + ",")
                        && SbType != CommonEnum.SbType.DGJK)
                    {
                        foreach (DataRow dr2 in item.Ds.Tables[0].Rows)
                        {
                            dr2["gdsmnoflag"] = "N";
                        }
                        Upd_cmdy_flag(item.TabName, sb_ym, sb_pc);
                    }


                    if (item.TabName == "WM_PMBATCH_DECLARE" || item.TabName == "WM_PMBATCH_DETAIL_DECLARE" || item.TabName == "WM_PMBATCH_MIDRECORD_DECLARE")
                    {
                        // This depends on listDec order. InvtPcHead must already be merged into
                        // dsreturn and have no rows for these three tables to be emptied. If it
                        // comes later, nothing is cleared.
                        if (dsreturn.Tables.Contains("InvtPcHead") && dsreturn.Tables["InvtPcHead"].Rows.Count == 0)
                        {
                            item.Ds.Tables[0].Rows.Clear();
                        }
                    }
                    #endregion

                    if (item.ScFlag == true)
                    {
                        // Merge matches on TableName, so items sharing a name combine into one
                        // table of the result.
                        dsreturn.Merge(item.Ds.Tables[0]);
                    }
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return dsreturn;
        }
    }
}
