/*
 * Applies a platform update package described by an XML file, and clears buffer rows for backup
 * and restore. UpdateDB_XX copies the file beside the program and reads DBversion, UpMode and the
 * TableData children. It returns early unless the package is newer and meant for exactly this
 * version. Otherwise it runs all the collected SQL text in one commonDataOperate.ExecuteSql call
 * and reports back through the ref flags isUp and upComplete. Up_sb_version only builds a relative
 * .cin path, and BackupRestoreUpdateBgd picks its DELETE statements from
 * GlobalSystemParam.CurrentSBVersionType.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using EvmeBex;
using ETRIMP_Common; 
using Entities.PlatFormEntities;
using DetailEntities; 
using Entities.MatchingDocuments;
using System.IO;
using System.Xml;
using ExchangeRateEntities;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 平台(版本,新文件,备份,还原)处理类
    /// </summary>
    public partial class PlatformProcessing
    {
        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateDB_XX(string locVer, string version, string xmlPath, ref bool isUp, ref bool upComplete)
        {
            Regex reg = null;
            try
            {
                try
                {
                    // The Exception is created only to carry the start message into ExceptionDeal;
                    // it is not thrown here.
                    ExceptionProcessing.ExceptionDeal(new Exception("开始更新平台!!!"), "平台更新");
                    #region 系统版本文件处理
                    //拷贝文件到临时保存的目录
                    FileDispose.CopyFiles(xmlPath, Application.StartupPath);

                    XmlDocument xmlDoc = new XmlDocument();
                    // Load throws on a missing file or malformed XML; the catch below rethrows it
                    // and the finally still runs.
                    xmlDoc.Load(xmlPath);

                    if (xmlDoc != null)
                    {
                        StringBuilder strSql = new StringBuilder(); //存储更新的SQL集合

                        XmlElement xmlElmPlatformSysVersion = (XmlElement)xmlDoc.DocumentElement;

                        string localDBVersion = locVer;
                        // SelectSingleNode returns null when DBversion or UpMode is absent under
                        // the root, so reading InnerText then throws and the update stops in the
                        // catch.
                        string platformNewDBVersion = xmlElmPlatformSysVersion.SelectSingleNode("DBversion").InnerText;
                        string platformUpMode = xmlElmPlatformSysVersion.SelectSingleNode("UpMode").InnerText;
                        // Everything from the first ".v" on is cut off, so version "3.2.1.v5"
                        // gives "3.2.1"; a version without ".v" is used whole.
                        string localSBVersion = version.Contains(".v") ? version.Substring(0, version.IndexOf(".v")) : version; //获取系统版本号 

                        // System.Version needs two to four numeric components, so a value such as
                        // "5" or "3.x" throws here.
                        Version locDBVer = new Version(localDBVersion);
                        Version platDBVer1 = new Version(platformNewDBVersion);
                        Version platDBVer = new Version(localSBVersion);

                        // The package is compared with the system version taken from version, not
                        // with locVer. DBversion "3.2.1" against version "3.2.1.v5" is not
                        // greater, so nothing is applied. Returning inside the try still runs the
                        // finally but skips DeleteFile.
                        if (platDBVer1 <= platDBVer)
                            return;

                        // UpMode must equal the full version string, suffix included, so UpMode
                        // "3.2.1" does not match version "3.2.1.v5".
                        if (!platformUpMode.Equals(version))
                            return; 
                        XmlNode nodePalform = xmlElmPlatformSysVersion.SelectSingleNode("TableData");
                        if (nodePalform == null)
                            return; 

                        foreach (XmlNode item in nodePalform.ChildNodes)
                        {
                            #region  验证安全性
                            // Children whose inner XML begins with INSERT INTO, UPDATE, DELETE or
                            // WITH are skipped. The match is case-sensitive and only at the very
                            // start; every other child contributes its text.
                            reg = new Regex("^INSERT INTO|^UPDATE|^DELETE|^WITH");
                            if (reg.IsMatch(item.InnerXml))
                                continue;
                            #endregion

                            // Texts are joined with no separator, so each child's text must carry
                            // its own terminator or whitespace for the combined script to run.
                            strSql.Append(item.InnerText); 
                        }

                        // With locVer "1.2" and DBversion "1.3" this branch is taken: same
                        // component count, local version lower. With locVer "1.2" and DBversion
                        // "1.2.1" the next branch is taken, because DBversion has more components.
                        // Either way the version text itself is appended to the script.
                        if (locDBVer < platDBVer1 && localDBVersion.Split(new char[] { '.' }).Length == platformNewDBVersion.Split(new char[] { '.' }).Length)
                        {
                            //平台和本地数据库升级幅度一样
                            strSql.Append(platformNewDBVersion);
                        }
                        else if (localDBVersion.Split(new char[] { '.' }).Length < platformNewDBVersion.Split(new char[] { '.' }).Length)
                        {
                            strSql.Append(platformNewDBVersion);
                        }

                        // Because of the UpMode check above, this is true exactly when version
                        // carries a ".v" part.
                        if (platformUpMode.Contains(".v"))
                        {
                            isUp = true;
                        }
                        bool isSuccess = false;
                        // upComplete becomes true only when ExecuteSql reports a count above zero;
                        // isUp may already be true even when this fails.
                        if (commonDataOperate.ExecuteSql(strSql.ToString()) > 0)
                            isSuccess = true;
                        upComplete = isSuccess;
                        ExceptionProcessing.ExceptionDeal(new Exception("更新平台完成!!!"), "平台更新");
                    }
                    #endregion

                    // Reached only after the block has run to its end; every early return skips
                    // it.
                    FileDispose.DeleteFile(xmlPath, Application.StartupPath);
                }
                catch (Exception ex)
                {
                    // Callers receive a plain Exception with the original message; the original
                    // exception is not attached as inner exception.
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                // Runs on every exit path, including the early returns and the rethrow; under the
                // standard login status the file is not deleted here.
                if (GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.Standard)
                {   //1.如果创建了加密文件 删除此文件
                    if (xmlPath != "" && File.Exists(xmlPath))
                    {
                        File.Delete(xmlPath);
                    }
                }
            } 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Up_sb_version(string version)
        {
            // The result is relative and starts with a backslash, so "3.2.1" gives
            // "\config\3.2.1.cin"; no base directory is added here.
            string up_Version = "\\config\\" + version + ".cin";
            return up_Version;
        }

        /// <summary>
        /// 备份和还原更新和创建文件
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BackupRestoreUpdateBgd() 
        {
            bool ret;
            try
            {
                StringBuilder strSql = new StringBuilder();

                //1.报关类型的处理
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.BITStudy)
                {
                    // The study system removes the rows with STR5 '0' and '1', and the reality
                    // branch removes '2' and '1', so STR5 '1' rows are deleted in both cases.
                    strSql.Append("DELETE FROM t_sys_buffer WHERE STR5 = '0'; \r\nDELETE FROM t_sys_buffer WHERE STR5 = '1';\r\n");
                }
                else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.BITReality)
                {
                    strSql.Append("DELETE FROM t_sys_buffer WHERE STR5 = '2'; \r\nDELETE FROM t_sys_buffer WHERE STR5 = '1';\r\n");
                }

                if (strSql.Length > 0)
                {
                    // True only when ExecuteSql returns more than zero; any other system type
                    // builds no SQL and reports true without touching the database.
                    ret = commonDataOperate.ExecuteSql(strSql.ToString()) > 0 ? true : false;
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and turned into false; nothing propagates to the caller.
                ExceptionProcessing.ExceptionDeal(ex, "备份和还原更新和创建文件失败!");
                ret = false;
            }
            return ret;
        }
    }
}
