/*
 * Upgrades each listed local database file in turn, then deletes the script directory, copies
 * version values from the first matching CKW_DATA row through OptionXmlCommon, and sets progress
 * to 100 on the UI thread. GlobalSystemParam.LocalBaseName is shared state: it is rewritten for
 * each database before that database's check and script run. At the end it is reset to
 * YCSB_CPMPV3, including when an exception escapes.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using DradaZo;
using System.Windows;
using System.Collections.Generic;
using System.IO;
using System;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewLoginVM : ObservableObject
    {
        /// <summary>
        /// Each entry is either a name containing YCSB, used as is, or a bare name that gets
        /// wrapped. An exception outside the inner handlers aborts the remaining entries and the
        /// cleanup.
        /// </summary>
        private void RestoreProc(List<string> localDataBaseNameList)
        {
            try
            {
                foreach (var dataPath in localDataBaseNameList)
                {
                    if(dataPath.Contains("YCSB"))
                    {
                        GlobalSystemParam.LocalBaseName = dataPath;
                    }
                    else
                    {
                        // Wraps a bare name: for example, ABC becomes YCSB+ABC+ABC_CPMPV3, which
                        // is resolved against the application base directory.
                        GlobalSystemParam.LocalBaseName = "YCSB+" + dataPath + "+" + dataPath + "_CPMPV3";
                    }

                    bool isExists = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName));
                    // Entries whose file is absent are skipped without logging.
                    if (isExists)
                    {
                        try
                        {
                            if (!iDataCheckServer.Schema_Viewsc(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName)))
                            {
                                CommonFunctions.WriteExceptionLog(new Exception(@"数据库升级脚本执行失败-[CPMP_v3_DB_Upgrade_BeiJing_ZhengGai.sql]，请查看[DB_Upgrade]日志确定问题点，并重启系统，系统启动过程自动执行数据库升级操作"), GlobalSystemParam.LocalBaseName);
                                // The upgrade script is skipped for this database, and the loop
                                // moves on to the next entry.
                                continue;
                            }

                            bool isForeignTrade = PP.IsManufacturingOrForeignTrade("") == "ForeignTrade";
                            CommonFunctions.WriteExceptionLog(new Exception(@"数据库升级脚本开始执行-[CPMP_v3_DB_Upgrade_BeiJing_ZhengGai.sql]"), GlobalSystemParam.LocalBaseName);
                            // Start and success are logged around the script run; if the script
                            // throws, the success entry is not written.
                            enterprice.XtExecuteScript(isForeignTrade, false, @"\Training\CPMP_v3_DB_Upgrade_BeiJing_ZhengGai.sql", true, true, false);
                            CommonFunctions.WriteExceptionLog(new Exception(@"数据库升级脚本执行成功-[CPMP_v3_DB_Upgrade.sql]"), GlobalSystemParam.LocalBaseName);
                        }
                        catch (Exception ex2)
                        {
                            // Errors are caught per database, so one failing upgrade does not stop
                            // the others.
                            CommonFunctions.WriteExceptionLog(ex2, string.Format("EXCUTESCRIPT-ERR:{0}", GlobalSystemParam.LocalBaseName));
                        }
                    }
                }

				try
				{
                    var dir = new DirectoryInfo(GlobalSystemParam.DBScriptPath);
                    if (dir.Exists)
                    {
                        try
                        {
                            // If the recursive delete fails, a non-recursive delete is tried,
                            // which only succeeds on an empty directory; if that also throws, the
                            // outer handler catches it.
                            dir.Delete(true);
                        }
                        catch (Exception ex3)
                        {
                            CommonFunctions.WriteExceptionLog(ex3, "临时文件删除失败");
                            dir.Delete(false);
                        }
                    }
                }
				catch (Exception ex4)
				{
                    CommonFunctions.WriteExceptionLog(ex4, "临时文件删除失败");
                }

                CommonFunctions.WriteExceptionLog(new Exception($"数据库升级操作已启动"), "DB_Upgrade");

                var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "YCSB");
                // Single quotes in the path are doubled so the path stays inside the SQL string
                // literal.
                var ds = PDL.SetVersionData($@"SELECT * FROM CKW_DATA WHERE cType LIKE '%[{filePath.Replace("'", "''")}]%' ");

                // Only the first row is used; its csValue, cDemo and cDemo2 are passed in that
                // order.
                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
				{
                    var listData = new List<string>();
                    listData.Add(ds.Tables[0].Rows[0]["csValue"].ToString());
                    listData.Add(ds.Tables[0].Rows[0]["cDemo"].ToString());
                    listData.Add(ds.Tables[0].Rows[0]["cDemo2"].ToString());
                    new OptionXmlCommon().SetVersionData(listData, "csValue");
                }

                // BeginInvoke queues the progress update on the UI dispatcher and returns without
                // waiting for it.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ProgressValue = 100.0;
                }), new object[0]);

                GlobalSystemParam.LocalBaseName = "YCSB_CPMPV3";
            }
            catch (Exception)
            {
                GlobalSystemParam.LocalBaseName = "YCSB_CPMPV3";
            }
        }
    }
}
