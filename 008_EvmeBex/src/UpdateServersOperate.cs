/*
 * Maintains a client authorization list stored encrypted in an INI-style file, which is kept as
 * two copies: one under GlobalSystemParam.khdaFilePath and one in the application base directory.
 * Each entry is an enterprise's tyshxydm joined directly to its location, and entries are
 * separated by semicolons. create_khdaFile builds the list from enterprise rows and writes it
 * through khdaFile_readORwrite; chk_khda_file reads it back and requires every queried enterprise
 * to appear; replace_khdaFile removes one entry. The remaining methods run SQL updates from
 * parameter arrays through one shared DataOperate, and DelOldDB deletes an old server database
 * file.
 */
using System;
using System.Linq;
using ETRIMP_Common;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Threading;
namespace EvmeBex
{
    /// <summary>
    /// 数据操作类
    /// </summary>
    public class UpdateServersOperate
    {
        /// <summary>
        /// Shared by every instance, so all queries and updates in this class go through the same
        /// DataOperate.
        /// </summary>
        private static readonly DataOperate dbOperate = new DataOperate();

        #region 一、年企业税表付限上报

        /// <summary>
        /// 记录各单位配置参数期号、税号、版本
        /// </summary>
        /// <param name="pams">参数信息</param>
        public void Record_qy_sb_ym(object[] pams)
        {
            #region
            // A null array or fewer than three items returns without touching the database; items
            // are read in the order nsrjno, cb_version, bb_version.
            if (pams == null || pams.Length < 3) return;
            string nsrjno = pams[0].ToString();
            string cb_version = pams[1].ToString();
            string bb_version = pams[2].ToString();
            string sqlstr1 = ETRIMP_Common.CommonFunctions.upd_sb_ym(nsrjno, cb_version, bb_version);
            dbOperate.ExecuteSql(sqlstr1);
            #endregion
        } 
        #endregion

        #region 二、税局修改开票人的数据库操作
       
        /// <summary>
        /// 修改企业开票信息并重新创建授权文件
        /// </summary>
        /// <param name="pams">参数信息</param>
        public void UpdSysInf(object[] pams)
        {
            #region
            // Needs four items in the order nsrxh, nsrmc, kprlx, cpcode; otherwise nothing is
            // updated and the authorization file is left as it was.
            if (pams == null || pams.Length < 4) return;
            string nsrxh = pams[0].ToString();
            string nsrmc = pams[1].ToString();
            string kprlx = pams[2].ToString();
            string cpcode = pams[3].ToString();
            string sqlstr1 = ETRIMP_Common.CommonFunctions.upd_cpcode_nsrdjno(nsrxh,nsrmc,kprlx,cpcode);
            dbOperate.ExecuteSql(sqlstr1);
            // Runs only after the update, so the rewritten authorization list is built from the
            // enterprise table as it stands then.
            create_khdaFile();
            #endregion
        }
        #endregion

        #region 三、删除修改服务器历史数据库
      /// <summary>
        /// 删除修改服务器历史数据库
      /// </summary>
      /// <param name="pams"></param>
        public void DelOldDB(object[] pams)
        {
            #region
            string fileSnId = pams[0].ToString();
            string[] dbPaths = new string[6];
            dbPaths[0] = AppDomain.CurrentDomain.BaseDirectory;
            dbPaths[1] = "data";
            dbPaths[2] = fileSnId;
            dbPaths[3] = "ETRIMP_Server";
            dbPaths[4] = fileSnId;
            dbPaths[5] = ".mdf";
            // The parts are concatenated without separators: fileSnId "12" with base "C:\App\"
            // gives "C:\App\data12ETRIMP_Server12.mdf".
            string dbPath = string.Concat(dbPaths);
            try
            {
                if (File.Exists(dbPath))
                {
                    File.Delete(dbPath);
                    // Directory.Delete without the recursive flag removes only an empty folder;
                    // any exception from either delete ends in the error message below instead of
                    // being thrown.
                    Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + "data" + fileSnId);
                }
            }
            catch
            {
                GlobalSystemParam.ErrServersMessage = "删除数据库失败！";
              
            }
            #endregion
        }
        #endregion

        #region 四、修改服务器连接用户数控制
        /// <summary>
        /// 验证客户端授权文件（认证）
        /// </summary>
        /// <param name="path">还原文件路径</param>
        /// <returns>是否认证通过</returns>
        public bool chk_khda_file(string path = "")
        {
            #region
            try
            {
                DataSet dsqyinfo;
                // An empty path checks the live enterprise table; a non-empty one takes the
                // enterprise list from Get_restore_qyinfo.
                if (string.IsNullOrEmpty(path))
                    dsqyinfo = Get_qyinfo("");
                else
                    dsqyinfo = Get_restore_qyinfo(path);

                if (dsqyinfo != null && dsqyinfo.Tables.Count > 0)
                {
                    string servername = Path.Combine(GlobalSystemParam.khdaFilePath, GlobalSystemParam.khdaFileName);
                    string localname = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.khdaFileName);

                    //server 或 local -> 得授权
                    if (File.Exists(servername) || File.Exists(localname))
                    {
                        //已有授权文件
                        string fileJM = khdaFile_readORwrite(true);
                        // Both sides are wrapped in semicolons so only whole entries match: with
                        // file "A1;B2", row A/1 gives ";A1;" and is found, while row A/"" gives
                        // ";A;" and returns false.
                        foreach (DataRow dr in dsqyinfo.Tables[0].Rows)
                        {
                            //判断企业信息是否授权
                            if ((";" + fileJM + ";").Contains(";" + dr["tyshxydm"].ToString() + dr["location"].ToString() + ";"))
                            {
                                continue;
                            }
                            else
                                return false;
                        }
                    }
                    else
                    {
                        //未授权
                        if (!string.IsNullOrEmpty(path)) return true;
                        // With no authorization file, a restore path always passes, but the live
                        // database passes only when it has no enterprise rows.
                        if (dsqyinfo.Tables[0].Rows.Count > 0) return false;
                    }

                    return true;
                }

            }
            catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, "chk_khda_file"); return false; }
            // Also reached when the query gives null or no tables, which counts as passing.
            return true;
            #endregion
        }

        /// <summary>
        /// 验证还原授权的客户端连接文件，所授权连接数与服务器已连接数的数量限制
        /// </summary>
        /// <param name="path">还原文件路径</param>
        /// <returns>是否</returns>
        public bool chk_khda_count(string path = "")
        {
            #region
            try
            {
                int khdaCount = Get_restore_count(path);
                // A count equal to user_count is still accepted; only a larger one fails, and any
                // exception also counts as failure.
                if (khdaCount > GlobalSystemParam.user_count)
                {
                    return false;
                }
            }
            catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, "chk_khda_count"); return false; }
            return true;
            #endregion
        }

        /// <summary>
        /// 客户端文件授权（移除-离线授权）
        /// </summary>
        /// <param name="qyxx">企业税号与地区</param>
        public void replace_khdaFile(string qyxx)
        {
            #region
            try
            {
                string servername = Path.Combine(GlobalSystemParam.khdaFilePath, GlobalSystemParam.khdaFileName);

                string localname = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.khdaFileName);

                if (File.Exists(servername) || File.Exists(localname))
                {
                    //已有授权文件
                    string fileJM = khdaFile_readORwrite(true);

                    //移除该企业授权
                    fileJM = (";" + fileJM + ";").Replace(qyxx + ";", "");
                    // Strips the semicolons left by the wrapping: file "A1;B2" with qyxx "A1"
                    // becomes ";A1;B2;", then ";B2;", then "B2".
                    if (fileJM.IndexOf(";") == 0)
                        fileJM = fileJM.Substring(1);
                    if (fileJM.Length > 0 && fileJM.LastIndexOf(";") == fileJM.Length - 1)
                        fileJM = fileJM.Substring(0, fileJM.Length - 1);

                    // Writes the shortened list, re-encrypted, to both copies.
                    khdaFile_readORwrite(false, fileJM);
                }

            }
            catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, "replace_khdaFile"); }
            #endregion
        }

        /// <summary>
        /// 给客户端文件解授（离线解授）
        /// </summary>
        public void del_khdaFile()
        {
            #region
            try
            {
                string servername = Path.Combine(GlobalSystemParam.khdaFilePath, GlobalSystemParam.khdaFileName);
                string localname = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.khdaFileName);

                // Each copy is removed independently. Afterwards, chk_khda_file fails the live
                // database whenever it has enterprise rows.
                if (File.Exists(servername))
                {
                    File.Delete(servername);
                }
                if (File.Exists(localname))
                {
                    File.Delete(localname);
                }
            }
            catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, "del_khdaFile"); }
            #endregion
        }

        /// <summary>
        /// 读取客户端文件授权
        /// </summary>
        /// <param name="read">读 true</param>
        /// <param name="value">写数据</param>
        public string khdaFile_readORwrite(bool read, string value = "")
        {
            #region
            string ResultValue = "";

            #region //服务端授权文件目录
            string servername = Path.Combine(GlobalSystemParam.khdaFilePath, GlobalSystemParam.khdaFileName);
            #endregion

            #region //本地授权文件目录
            string localname = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.khdaFileName);
            #endregion

            ETRIMP_Common.IniFile ini = new IniFile();
            string dName = "User";
            string sValue = "value";

            #region 读取授权
            if (read)
            {
                // With neither copy present, a read returns an empty string and creates nothing.
                if (!File.Exists(servername) && !File.Exists(localname))
                    return ResultValue;

                //同步服务端与本地授权文件
                if (File.Exists(localname) && !File.Exists(servername))
                    File.Copy(localname, servername);
                else if (!File.Exists(localname) && File.Exists(servername))
                    File.Copy(servername, localname);

                // The read buffer allows 45 characters per permitted user, minus one; for example,
                // user_count 10 gives 449.
                int size = GlobalSystemParam.user_count * 45 < int.MaxValue ? GlobalSystemParam.user_count * 45 - 1 : int.MaxValue;
                string rValue = ini.IniReadValue(dName, sValue, servername, size);
                // Decrypted with GlobalSystemParam.SqlKey, the same key that EncodeCBCstr uses
                // when writing.
                ResultValue = CommonFunctions.DecodeCBCstr(rValue, GlobalSystemParam.SqlKey);
                Thread.Sleep(500);
                //重设授权文件属性为隐藏
                File.SetAttributes(servername, System.IO.FileAttributes.Hidden);
                File.SetAttributes(localname, System.IO.FileAttributes.Hidden);
            }
            #endregion

            #region 写入授权
            else
            {
                // Only the server folder may need creating; the local copy lives in the base
                // directory, which already exists.
                if (!Directory.Exists(GlobalSystemParam.khdaFilePath))
                {
                    Directory.CreateDirectory(GlobalSystemParam.khdaFilePath);
                }

                // A null value leaves ResultValue empty, so an empty string is written
                // unencrypted.
                if (value != null)
                    ResultValue = CommonFunctions.EncodeCBCstr(value, GlobalSystemParam.SqlKey);

                // Both copies get identical text under section "User", key "value"; on a write,
                // the method returns this encrypted text.
                ini.IniWriteValue(dName, sValue, ResultValue, servername);
                ini.IniWriteValue(dName, sValue, ResultValue, localname);
                Thread.Sleep(500);
                //重设授权文件属性为隐藏
                File.SetAttributes(servername, System.IO.FileAttributes.Hidden);
                File.SetAttributes(localname, System.IO.FileAttributes.Hidden);
            }
            #endregion

            return ResultValue;
            #endregion
        }

        /// <summary>
        /// 创建客户端文件授权
        /// </summary>
        public void create_khdaFile()
        {
            #region
            try
            {
                using (DataSet dsqyinfo = Get_qyinfo(""))
                {
                    if (dsqyinfo != null && dsqyinfo.Tables.Count > 0)
                    {
                        string qylistAuth = string.Empty;
                        // Rows (A,1) and (B,2) produce "A1;B2". An empty table produces an empty
                        // list, which later fails chk_khda_file as soon as any enterprise row
                        // exists.
                        foreach (DataRow dr in dsqyinfo.Tables[0].Rows)
                        {
                            if (qylistAuth.Length <= 0)
                                qylistAuth = qylistAuth + dr["tyshxydm"].ToString() + dr["location"].ToString();
                            else
                                qylistAuth = qylistAuth + ';' + dr["tyshxydm"].ToString() + dr["location"].ToString();
                        }
                        khdaFile_readORwrite(false, qylistAuth);
                    }
                }
            }
            catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, "create_khdaFile"); GlobalSystemParam.ErrServersMessage = "服务端授权文件创建失败！"; }
            #endregion
        }

        /// <summary>
        /// 获取企业信息
        /// </summary>
        /// <param name="qylx">尾部企业税号与地区代码</param>
        public DataSet Get_qyinfo(string qylx)
        {
            #region
            string cmdText = string.Empty;
            DataSet dsqyinfo = null;

            // A non-empty qylx is used as a table name inside brackets; an empty one reads
            // usr_xsrg_info. Callers rely on the tyshxydm and location columns.
            if (!string.Equals("", qylx))
            {
                cmdText = "SELECT tyshxydm, location FROM [" + qylx + "]";
            }
            else
            {
                cmdText = "SELECT tyshxydm, location FROM usr_xsrg_info WHERE 1=1 ";
            }
            dsqyinfo = dbOperate.QueryData(cmdText);
            return dsqyinfo;
            #endregion
        }

        /// <summary>
        /// 获取还原数据库企业信息
        /// </summary>
        /// <param name="importPath">文件路径</param>
        public DataSet Get_restore_qyinfo(string importPath)
        {
            #region
            DataSet dsqyinfo = null;
            //qyinfo
            string cmdText = "select tyshxydm,location from [0] where nsrseven <> ''" + importPath + " WHERE db_name in ( select value from DBNAMES where ";
            dsqyinfo = dbOperate.QueryData(cmdText);
            return dsqyinfo;
            #endregion
        }

        /// <summary>
        /// 获取还原数据库连接数量
        /// </summary>
        /// <param name="importPath">文件路径</param>
        /// <returns>连接数</returns>
        public int Get_restore_count(string importPath)
        {
            #region
            string cmdText = string.Empty;
            int khdaCount = 0;
            //qydbname
            cmdText = "select tyshxydm,location from [0] where nsrseven <> ''" + importPath + "select Count(1) from [0] bak1 left join [0] bak2 on bak1.db_name=bak2.name where bak1.db_name is not null and bak2.name is not null";
            // The scalar is turned into text and then into an int by CommonFunctions.ToInt.
            // Exceptions are not caught here; chk_khda_count catches them and treats them as
            // failure.
            khdaCount = CommonFunctions.ToInt(dbOperate.ExecuteScalar(cmdText).ToString());
            return khdaCount;
            #endregion
        }
        #endregion
    }
}
