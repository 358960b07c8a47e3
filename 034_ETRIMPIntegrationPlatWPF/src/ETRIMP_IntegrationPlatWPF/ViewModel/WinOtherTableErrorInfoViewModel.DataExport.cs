/*
 * Works out the default folder for exported data and writes the error-info lists to an Excel
 * workbook. GetDataExportPath reads the configured export root, appends a date-based subfolder
 * when the root lacks one, creates that folder and records it in lastExportFolder. DataExport
 * calls GetExportDataSet, which turns each non-empty export list into its own table, then hands
 * the DataSet to ExcelHelper. On success DataExport's out string holds what ExcelHelper returned;
 * on cancel or error it holds a message, and the bool tells the caller which.
 */
using System.Data;
using System.IO;

using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_Common;
using WelveLio;
using System;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// WinOtherTableErrorInfoWindow 视图模型类
    /// </summary>
    public partial class WinOtherTableErrorInfoViewModel : ElraDor.Helper.ObservableObject
    {
        #region 公共方法（Public Methods）

        /// <summary>
        /// 获取数据默认导出路径
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            string exportPathTemp = "";//导出默认路径
            string directoryPathDefault = "";//文件夹路径默认

            try
            {
                // An empty configured path ends the method with "", so callers must tell this
                // apart from null, which signals an exception.
                string currentDataExportDefaultPath = new CommonXmlManager().GetDataExportDefaultPath();

                if (string.IsNullOrEmpty(currentDataExportDefaultPath))
                {
                    return "";
                }

                // Call the value of HiddenString(1888) S and today's date formatted with
                // HiddenString(18836) T; the checks below compare the configured path D against
                // S+T and then S.
                string dateDirectory = (string)HiddenString(1888) + DateTime.Now.ToString((string)HiddenString(18836));

                // If D already ends with S+T it is returned unchanged and no folder is created, so
                // the check is text-only and the folder must already exist.
                if (currentDataExportDefaultPath.EndsWith(dateDirectory))
                {
                    lastExportFolder = currentDataExportDefaultPath;
                    return currentDataExportDefaultPath;
                }

                // If D ends with S alone, only T is appended, giving D+T, so S is never doubled.
                if (currentDataExportDefaultPath.EndsWith((string)HiddenString(1888)))
                {
                    directoryPathDefault = currentDataExportDefaultPath + DateTime.Now.ToString((string)HiddenString(18836));

                    // The folder is created only when missing, so repeated calls on one day reuse
                    // it.
                    if (!Directory.Exists(directoryPathDefault))
                    {
                        new DirectoryInfo(directoryPathDefault).Create();//创建该文件夹
                    }
                    lastExportFolder = directoryPathDefault;
                    return directoryPathDefault;
                }

                // In the remaining case both parts are appended, giving D+S+T.
                exportPathTemp = currentDataExportDefaultPath + dateDirectory;
                if (!Directory.Exists(exportPathTemp))
                {
                    new DirectoryInfo(exportPathTemp).Create();//创建该文件夹
                }
                lastExportFolder = exportPathTemp;
            }
            catch (Exception ex)
            {
                // Any failure, such as a folder that cannot be created, is logged and turned into
                // a null return; lastExportFolder may be left unchanged.
                LogHelper.WriteLog(ex);
                return null;
            }
            // Only the third branch reaches this line, since the other branches return early.
            return exportPathTemp;
        }

        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="exportPath"></param>
        /// <returns></returns>
        public bool DataExport(out string exportPath)
        {
            try
            {
                // The DataSet is disposed when the block ends, after ExcelHelper has written it
                // out.
                using (DataSet exportDataSetTemp = GetExportDataSet())
                {
                    // dialogCancelled is read only after the data set is built; when set,
                    // exportPath carries the HiddenString(36230) text and false is returned.
                    if (dialogCancelled)
                    {
                        exportPath = (string)HiddenString(36230);
                        return false;
                    }
                    else
                    {
                        exportPath = ExcelHelper.DataExportForOther(exportDataSetTemp, "港航建设项目执行情况统计及预测表", true);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // An exception whose message is exactly "ExportFail" gets the export-fail message;
                // any other gets the general export-error message. Either way exportPath carries
                // message text, not a file path.
                LogHelper.WriteLog(ex, "导出表格为Excel文档文件失败！");
                if (string.Equals(ex.Message, "ExportFail"))
                {
                    exportPath = CommonMessage.GetExportFailMessage();
                }
                else
                {
                    exportPath = CommonMessage.GetExportErrorMessage();
                }
                return false;
            }
        }

        /// <summary>
        /// 获取导出数据列表
        /// </summary>
        /// <returns></returns>
        private DataSet GetExportDataSet()
        {
            try
            {
                // Each table is added only when its list has items, so if every list is empty the
                // DataSet has no tables.
                DataSet exportDataSetTemp = new DataSet();

                // The Ckmx table is added first whatever the system type.
                if (CkmxExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(CkmxExportList,
                        CreateExportTable((string)HiddenString(128568))));
                }

                // For the Default declare-system type only Cysm, Cmdy, Ckbnsh and Badz follow
                // Ckmx, in that order, and the method returns before the longer list below.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Default)
                {
                    if (CysmExportList.Count > 0)
                    {
                        exportDataSetTemp.Tables.Add(this.ToDesignateTable(CysmExportList,
                            CreateExportTable((string)HiddenString(164676))));
                    }
                    if (CmdyExportList.Count > 0)
                    {
                        exportDataSetTemp.Tables.Add(this.ToDesignateTable(CmdyExportList,
                            CreateExportTable((string)HiddenString(164688))));
                    }
                    if (CkbnshExportList.Count > 0)
                    {
                        exportDataSetTemp.Tables.Add(this.ToDesignateTable(CkbnshExportList,
                            CreateExportTable((string)HiddenString(164700))));
                    }
                    if (BadzExportList.Count > 0)
                    {
                        exportDataSetTemp.Tables.Add(this.ToDesignateTable(BadzExportList,
                            CreateExportTable((string)HiddenString(87840))));
                    }
                    return exportDataSetTemp;
                }

                // Any other system type gets Jhmx, Cmdy, Ckbnsh, Cjsb, Qksm, Badz, Lsck, Lsjh,
                // Hdqk, Dbts and Ledger after Ckmx. Tables.Add keeps insertion order, so moving a
                // block changes the table order handed to ExcelHelper.
                if (JhmxExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(JhmxExportList,
                        CreateExportTable((string)HiddenString(36298))));
                }
                if (CmdyExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(CmdyExportList,
                        CreateExportTable((string)HiddenString(164688))));
                }
                if (CkbnshExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(CkbnshExportList,
                        CreateExportTable((string)HiddenString(164700))));
                }
                if (CjsbExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(CjsbExportList,
                        CreateExportTable((string)HiddenString(164716))));
                }
                if (QksmExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(QksmExportList,
                        CreateExportTable((string)HiddenString(164728))));
                }
                if (BadzExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(BadzExportList,
                        CreateExportTable((string)HiddenString(87840))));
                }
                if (LsckExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(LsckExportList,
                        CreateExportTable((string)HiddenString(164740))));
                }
                if (LsjhExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(LsjhExportList,
                        CreateExportTable((string)HiddenString(164752))));
                }
                if (HdqkExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(HdqkExportList,
                        CreateExportTable((string)HiddenString(164764))));
                }
                if (DbtsExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(DbtsExportList,
                        CreateExportTable((string)HiddenString(128580))));
                }
                if (LedgerExportList.Count > 0)
                {
                    exportDataSetTemp.Tables.Add(this.ToDesignateTable(LedgerExportList,
                        CreateExportTable((string)HiddenString(164776))));
                }
                return exportDataSetTemp;
            }
            catch (Exception)
            {
                // Any exception while building the tables returns null, not a partial DataSet.
                return null;
            }
        }
        #endregion
    }
}
