/*
 * Builds relative folder paths for declaration packages, zips a source folder into a package, and
 * assembles the declaration DataSet that is packaged. Encry_zip can encrypt the DBF files first
 * (when AddCrypt is set), then records each file's MD5 in packageFileMd5s, zips through ZipFile
 * and encodes the result according to SbType. Get_SB_DS reads which database and code to use, then
 * for each Declare entry fills dec.Ds through Get_ds_sb and the SQL it returns. It adjusts status
 * flags and column names and merges each first table into one result. Get_path reads the instance
 * values SbType and SbPc, shared with the rest of the partial class.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using CylaVio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DetailEntities;


namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        #region 公共方法

        /// <summary>
        /// 取得路径
        /// </summary>
        /// <param name="cpcode">财政代码</param>
        /// <param name="sb_ym"></param>
        /// <param name="YSB_DZYSB"></param>
        /// <returns></returns>
        public string Get_path(string cpcode, string sb_ym, string YSB_DZYSB)
        {
            // In the ZJDISCLOSE case, DZYSB gives the plain path, e.g. cpcode "A1" and sb_ym
            // "202401" give "DeclarationPJA1\202401\"; any other value adds the ZP\szzf_djk\zjsb
            // subfolder before the month.
            if (SbType == CommonEnum.SbType.ZJDISCLOSE)
            {
                if (YSB_DZYSB == "DZYSB")
                    return "Declaration" + "PJ" + cpcode + "\\" + sb_ym + "\\";
                else
                    return "Declaration" + "PJ" + cpcode + "\\ZP\\szzf_djk\\zjsb\\" + sb_ym + "\\";
            }
            else
            {
                // For SSZ both branches return the same PJ path, so YSB_DZYSB does not change the
                // result for that type.
                if (SbType == CommonEnum.SbType.SSZ && YSB_DZYSB == "DZYSB")
                    return "Declaration" + "PJ" + cpcode + "\\" + sb_ym + "\\";
                else if (SbType == CommonEnum.SbType.SSZ && YSB_DZYSB != "DZYSB")
                    return "Declaration" + "PJ" + cpcode + "\\" + sb_ym + "\\";
                else if (!CommonCryFunctions.IsEmptyStr(YSB_DZYSB, "DGYSB"))
                    return "Declaration" + "DG" + cpcode + "\\" + sb_ym + "\\";
                else if (!CommonCryFunctions.IsEmptyStr(YSB_DZYSB, "ZJYSB"))
                    return "Declaration" + "ZJSB" + cpcode + "\\" + sb_ym + "\\";
                else if (!CommonCryFunctions.IsEmptyStr(YSB_DZYSB, "DZYSB"))
                    return "Declaration" + "PJ" + cpcode + "\\" + sb_ym + "\\";
                else
                    return "Declaration" + "PJ" + cpcode + "\\" + sb_ym + "\\ZP\\" + SbPc + "_"+ YSB_DZYSB + "_" + SbType.ToString() + "\\";
            }
        }
        /// <summary>
        /// 公共方法 压缩文件，如果加密则需加密
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="tarPath"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public object[] Encry_zip(string srcPath, string tarPath, string msg)
        {
            // Element 0 holds the success flag and element 1 the message; the msg parameter is
            // reset here and is only returned through the array.
            object[] retvalues = new object[2];
            msg = "";
            // When encryption is on and EncryptDBF fails, the method returns false with its
            // message before any hashing or zipping.
            if (AddCrypt && !EncryptDBF(srcPath, out msg))
            {
                retvalues[0] = false;
                retvalues[1] = msg;
                return retvalues;
            }

            Dictionary<string, string> NowFile_md5 = CommonFunctions.GetFilesMd5Value(srcPath);
            // The hashes of the files in srcPath replace any left from an earlier package, with
            // each hash used as a key.
            packageFileMd5s.Clear();

            foreach (KeyValuePair<string, string> mk in NowFile_md5)
            {
                // If any file yields an empty hash, everything collected so far is cleared and the
                // loop stops, so the collection ends up empty rather than partial.
                if (string.IsNullOrEmpty(mk.Value))
                {
                    packageFileMd5s.Clear();
                    break;
                }
                packageFileMd5s.Add(mk.Value, "");
            }

            // The zip is written first, and EncodeSbFile is then applied to the finished archive
            // at tarPath.
            ZipFile(srcPath, tarPath);
            CommonFunctions.EncodeSbFile(tarPath, string.Empty, SbType);
            retvalues[0] = true;
            retvalues[1] = msg;
            return retvalues;
        }

      

        /// <summary>
        /// /压缩文件 类型true压缩到一个文件夹下 false压缩到一个文件里面
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strZip"></param>
        /// <param name="type"></param>
        public void ZipFile(string strFile, string strZip, bool type= false)
        {

            // With type left false, the folder is zipped into a single file, as the summary above
            // describes.
            FolderZip folderZip = new FolderZip();
            
            folderZip.ZipFileDir(strFile,strZip,type);
        }

        /// <summary>
        /// 公共方法 取得申报数据 DataSet
        /// </summary>
        /// <param name="sb_ym">年月 YYYYMM</param>
        /// <param name="sb_pc">年城区唯一</param>
        /// <param name="listDec">需要生成数据的列表 如1、枚举全部 2、枚举其中几个</param>
        /// <returns></returns>
        public DataSet Get_SB_DS(string sb_ym, string sb_pc, List<Declare> listDec, string YSB_DZYSB, params string[] pArg)
        {
            

            DataSet Ds = new DataSet();
            string dbname = string.Empty;

            // The first cell of the check procedure's result names the database in use; an empty
            // result leaves dbname empty.
            using (DataSet _ds = dataOperate.Query(GenerateDBFProxy.Procedures.yh01_QT_P_CHECK_YHSB))
            {
                if ((_ds != null) && (_ds.Tables.Count > 0) && (_ds.Tables[0].Rows.Count > 0))
                {
                    dbname = _ds.Tables[0].Rows[0][0].ToString();
                }
            }


            string strBM = "";
            // Only "ONLINEDB" reads the code from yhsb01_SELECT_BM; a failing query, or any other
            // dbname, falls back to "INTEVAL_NEW", while an empty result there leaves strBM as "".
            if (dbname == "ONLINEDB")
            {
                try
                {
                    using (DataSet _ds1 = dataOperate.Query(GenerateDBFProxy.Procedures.yhsb01_SELECT_BM))
                    {
                        if ((_ds1 != null) && (_ds1.Tables.Count > 0) && (_ds1.Tables[0].Rows.Count > 0))
                        {
                            strBM = _ds1.Tables[0].Rows[0][0].ToString();
                        }
                    }
                }
                catch
                {
                    strBM = "INTEVAL_NEW";
                   
                }
            }
            else
            {
                strBM = "INTEVAL_NEW";
            }
            try
            {
                foreach (Declare dec in listDec)
                {
                    // SB_YH_JC02_NYS is not queried here, so its dec.Ds must already hold at least
                    // one table for the steps below.
                    if (dec.DbfName != "SB_YH_JC02_NYS")
                    {
                        DataSet tempDS = new DataSet();
                        // Get_ds_sb fills tempDS with the table schema and returns the SQL to run;
                        // tempDS becomes the entry's own DataSet.
                        string sql = Get_ds_sb(dec.DbfName, dec.TabName, sb_ym, sb_pc, dbname, YSB_DZYSB, ref tempDS);
                        dec.Ds = tempDS;

                        string[] list = { "SB_YH_WX01_DFJG", "SB_YH_WX03_DFHZJG" ,"CWUSERINFO", "DATA_AG", "INFO_PROCURETYPE","CWDEFHSTATUS", "BF_HXZLJGLBSDZGX", "YH_AGRPAY_PAYEE_GRANT_ORG", "YH_AGRPAY_ACC_GRANT_ORG",
                                                "YH_AGRPAY_PAYEE_DIS_GRANT", "YH_AGRPAY_ACC_BIZ_RE_ORG", "YH_AGRPAY_DIS_GRANT", "YH_AGRPAY_CGCODE_PAYEE_ACC", "YH_AGRPAY_CGCODE_PAYEE", "YH_AGRPAY_GRANT_CON_DETAIL" };

                    
                        if (list.Contains(dec.DbfName))
                        {
                            
                            // The marker is appended straight onto the SQL text: "CGAGID" when the
                            // SQL mentions AG_ID, otherwise "CGAGNULL".
                            sql = sql + (sql.IndexOf("AG_ID") > -1 ? "CGAGID" : "CGAGNULL");
                        }

                        DataTable table1 = dataOperate.Query(sql).Tables[0];
                        // The table is renamed to TabName so Merge matches it to the table in
                        // dec.Ds; columns not in that schema are ignored.
                        table1.TableName = dec.TabName;
                        dec.Ds.Merge(table1, true, MissingSchemaAction.Ignore);
                    }
                
                        // All rows get SB_STATUS "1" except for SB_YH_FHZ07_XMXXB and for ZJYSB or
                        // DZYSB packages.
                        if(dec.DbfName != "SB_YH_FHZ07_XMXXB" && YSB_DZYSB != "ZJYSB" && YSB_DZYSB != "DZYSB")
                        {
                            foreach (DataRow dr in dec.Ds.Tables[0].Rows)
                            {
                                dr["SB_STATUS"] = "1";
                            }
                        }
                        // This is a substring test on the comma list, so any DbfName contained in
                        // that text matches; the database table's status is also set to "1".
                        if ("SB_YH_WX03_DFHZJG,SB_YH_WX01_DFJG,CWDEFHSTATUS,CWUSERINFO".Contains(dec.DbfName))
                        {
                            foreach (DataRow dr in dec.Ds.Tables[0].Rows)
                            {
                                dr["SB_STATUS"] = "1";
                            }
                            dataOperate.ExecuteSql(Upd_tab_zgrd(dec.TabName, "SB_STATUS", "1", ""));
                        }
                    
                    if (dec.DbfName == "SB_YH_FHZ07_XMXXB" && YSB_DZYSB != "DGYSB" && YSB_DZYSB != "ZJYSBB")
                    {
                        // Only the first row is updated here, so the table is expected to hold at
                        // least one row.
                        dec.Ds.Tables[0].Rows[0]["SB_YM"] = sb_ym;
                        if (YSB_DZYSB != "ZJYSB")
                        {
                            dec.Ds.Tables[0].Rows[0]["GGLB_CODE"] = strBM;
                        }
                    }
                    if(dec.DbfName == "SB_YH_WX02_DFMX")
                    {
                        dec.Ds.Tables[0].Columns["CGDPY_CODE"].ColumnName = "CGDETAIL_CODE";
                    }
                    if (dec.DbfName == "SB_YH_DS03_CGCGDMXB")
                    {
                        dec.Ds.Tables[0].Columns["CGDPY_CODE"].ColumnName = "CGDETAIL_CODE1";
                        if (dec.Ds.Tables[0].Columns.Contains("CGPP"))
                        {
                            dec.Ds.Tables[0].Columns.Remove("CGPP");
                        }
                    }
                    if(dec.TabName == "SB_YH_DG05_SBCRXX" && dec.Ds != null && dec.Ds.Tables.Count > 0 && dec.Ds.Tables[0].Columns.Contains("PC_CODE"))
                    {
                        dec.Ds.Tables[0].Columns["PC_CODE"].ColumnName = "PCCODE";
                    }
                    // Only the first table of each entry is merged into the result, after the
                    // renames above.
                    Ds.Merge(dec.Ds.Tables[0]);
                    // The flag routine is always called with "DZYSB", whatever YSB_DZYSB was
                    // passed.
                    Set_Flag_Fp_amt(dec.Ds.Tables[0], sb_ym, "DZYSB");
                    if (dec.DbfName == "SB_YH_DS004_HTXX0" && dec.Num > 0)
                    {
                        #region 更正包
                        // Contract entries with a positive Num are synchronised after their rows
                        // have been merged.
                        SyncDeclarations(dec);
                        #endregion
                    }
                    
                    

                }
            }
            catch(Exception ex)
            {
                // Any exception is logged and null is returned, so callers get no partial DataSet.
                CommonFunctions.WriteExceptionLog(ex, "DocLib.DMA.Get_SB_DS");
                return null;
            }
            return Ds;
        }

       

       
        #endregion


    }
}
