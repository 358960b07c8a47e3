/*
 * Moves attachment files between database rows, a temporary folder under the application base
 * directory and cloud object storage, and runs SQL lists against the subsystem database. UploadOss
 * decodes each row's Base64 text into the temporary folder, asks the server for storage access,
 * uploads each file, then removes the folder. UpdateFlzlWithOSS does the reverse: it downloads
 * each row's object into the same folder and writes the SHA1 of its bytes back to the table. Both
 * go through CheckCloudAccess first and only touch storage when its first element parses to 0. The
 * folder name "SubFilesAndDelFile" is shared, so these methods wipe each other's files if run at
 * the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ETRIMP_Common;
using EvmeBex;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        /// <summary>
        /// Runs once before first use of the class and sets the static helpers that every instance
        /// shares; ossClient starts as null.
        /// </summary>
        static CloudBackupLogic()
        {
            dataOperate = new DataOperate();
            ossClient = null;
            dataOperationFunctions = new DataOperationFunctions();
        }

        /// <summary>
        /// 执行子系统的更新sql
        /// </summary>
        /// <param name="sqlList">要执行的sql集合</param>
        public void ExcuteSql(List<string> sqlList)
        {
            // Every statement in the list is run in order; an empty list runs nothing.
            foreach (string sql in sqlList)
            {
                // The scalar result of each statement is discarded, and a throwing statement stops
                // the remaining ones, because nothing here catches it.
                dataOperate.ExecuteScalar(sql);
            }
        }

        /// <summary>
        /// 进项发票采集数据上传oss
        /// </summary>
        /// <param name="cloudVersonPath">执行的更新包的路径</param>
        public void UploadOss(string cloudVersonPath)
        {
            try
            {
                // Loads the rows with type 4 and empty filters; the Base64 in each row's filetext
                // becomes a local file in the next step.
                List<Entities.flzl_info> cloudfjlist = new List<Entities.flzl_info>(new ETRIMP_BusinessLogic.PlatformProcessing().QuryFlzlData(4, "", "", "", ""));

                Dictionary<string, string> pathList = DownLoadFlzlList(cloudfjlist);

                //验证oss权限
                ETRIMP_BusinessLogic.OSSAccessDto ossAccessDto;
                // The access check must come before any upload, because it fills ossAccessDto with
                // the folder that upload paths are built from.
                List<object> List = CheckCloudAccess(FjType.FLZL, out ossAccessDto);

                // If the access call failed, the list is empty and List[0] throws, which lands in
                // the catch below and skips the folder cleanup.
                int iResult = Int32.Parse(List[0].ToString());
                if (iResult == 0)
                {

                    foreach (var flzl in pathList)
                    {
                        // Each key becomes the object name, so a row is stored as folder + version
                        // + "/" + key + ".zip"; only the last call's result stays in iResult.
                        iResult = UpLoadFileToCloud(ossAccessDto, flzl.Value, cloudVersonPath, flzl.Key);
                    }
                }

                //压缩之后,解压目录不需要了
                string SubFilesDelPath = (AppDomain.CurrentDomain.SetupInformation.ApplicationBase) + "SubFilesAndDelFile";
                if (Directory.Exists(SubFilesDelPath))
                {
                    // Deletion is recursive and runs even when access was refused, so files
                    // written by DownLoadFlzlList never outlive this call unless an exception cut
                    // it short.
                    Directory.Delete(SubFilesDelPath, true);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "3002-采集进项发票数据上传OSS发生异常！");
            }

        }

        /// <summary>
        /// 刷新服务器各种进销项软件的文件名
        /// </summary>
        /// <param name="cloudVersonPath">执行的更新包的路径</param>
        public void UpdateFlzlWithOSS(string cloudVersonPath)
        {
            try
            {
                List<Entities.flzl_info> cloudfjlist = new List<Entities.flzl_info>(new ETRIMP_BusinessLogic.PlatformProcessing().QuryFlzlData(4, "", "", "", ""));

                //刷新本地的文件名
                List<string> updateList = new List<string>();
                Dictionary<string, string> pathList = new Dictionary<string, string>();

                //验证oss权限
                ETRIMP_BusinessLogic.OSSAccessDto ossAccessDto;
                List<object> List = CheckCloudAccess(FjType.FLZL, out ossAccessDto);

                int iResult = Int32.Parse(List[0].ToString());

                //压缩之后,解压目录不需要了
                string SubFilesDelPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "SubFilesAndDelFile";

                // With access refused, no download runs, pathList stays empty, and only the
                // cleanup below takes effect.
                if (iResult == 0)
                {
                    if (Directory.Exists(SubFilesDelPath))
                    {
                        // Clears files left by an earlier run, so each download lands in a fresh
                        // directory.
                        Directory.Delete(SubFilesDelPath, true);
                    }

                    foreach (var item in cloudfjlist)
                    {
                        // Builds the same key as DownLoadFlzlList, e.g. sb_ym "202401", sb_pc
                        // "01", sb_id "5", slzl_code "X", flzl_code "Y" gives "202401015XY";
                        // upload and download must agree on it or the object is not found.
                        string updateName = item.sb_ym + item.sb_pc + item.sb_id + item.slzl_code + item.flzl_code;
                        string downpath = SubFilesDelPath + @"\" + updateName;

                        if (!Directory.Exists(downpath))
                        {
                            Directory.CreateDirectory(downpath);
                        }

                        string loacalPath = downpath + @"\" + updateName;

                        //桌面工具端传过来的数据库和文件的编码规则是一样的
                        //文件数据库和CloudFileName一致
                        iResult = DownLoadFileFromCloudFlzl(ossAccessDto, loacalPath, cloudVersonPath, updateName);

                        // A failed download skips the row, so it gets no UPDATE statement.
                        if (iResult != 0) { continue; }
                        // Two rows whose fields join to the same key throw here, and the outer
                        // catch then ends the whole run.
                        pathList.Add(updateName, loacalPath);
                    }
                }

                //数据匹配修改在数据采集文件夹存储的文件名文件名称的存储（原因是之前是在解析完之后文件才下载到到OSS上，但是现在是直接xsj到OSS，所以后台服务运行压缩情况下/并获取数据修改之下面的文件名）
                foreach (var flzl in pathList)
                {
                    //桌面工具和服务器,规则一样的,子目录是否存在,全部在服务器端处理
                    string slzlCode = Convert.ToString(cloudfjlist.First(x => x.sb_ym + x.sb_pc + x.sb_id + x.slzl_code + x.flzl_code == flzl.Key).slzl_code);
                    // Uses the first row matching the key; quotes in slzlCode are doubled so the
                    // value stays inside the SQL string literal.
                    updateList.Add("UPDATE flzl_info set  length = '" + SHA1(ReadFile(flzl.Value)) + "' WHERE slzl_code = '" + slzlCode.Replace("'", "''") + "';");
                }

                //更新文件名
                if (updateList.Count() > 0)
                {
                    // All statements go to the database as one list, and only when at least one
                    // file was downloaded.
                    dataOperationFunctions.ExecuteSqlListBool(updateList);
                }

                if (Directory.Exists(SubFilesDelPath))
                {
                    Directory.Delete(SubFilesDelPath, true);
                }

            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "3002-采集进项发票数据上传OSS发生异常！");
            }
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="fileName">要读取的文件的路径</param>
        /// <returns>返回字节数组</returns>
        public byte[] ReadFile(string fileName)
        {
            FileStream fileStream = null;
            byte[] buffer = null;
            // OpenOrCreate creates an empty file when the path is missing, so a missing file
            // yields a zero-length array rather than an exception.
            fileStream = new FileStream(fileName, FileMode.OpenOrCreate);
            buffer = new byte[fileStream.Length];
            try
            {
                // A single Read call fills the buffer; any exception it throws is swallowed below
                // and the buffer is returned as it stands.
                fileStream.Read(buffer, 0, buffer.Length);//需定义数组buffer  
                fileStream.Seek(0, SeekOrigin.Begin);
                return buffer;
            }
            catch
            {
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return buffer;
        }

        #region  需要保存的文件的名字 public Dictionary<string, string> DownLoadFlzlList(List<Entities.flzl_info> list)
        /// <summary>
        /// 需要保存的文件的名字
        /// </summary>
        /// <param name="list">下载需要保存文件的对象</param>
        /// <returns>返回要保存的文件名字的集合</returns>
        public Dictionary<string, string> DownLoadFlzlList(List<Entities.flzl_info> list)
        {
            // Maps each row's key to the full path of the file written for it.
            Dictionary<string, string> pathList = new Dictionary<string, string>();

            //新建临时文件存放的目录
            //要去的项目的路径
            string parentPath = AppDomain.CurrentDomain.BaseDirectory + @"SubFilesAndDelFile";

            //根目录存在
            if (Directory.Exists(parentPath))
            {
                // Deletes the whole temporary tree first, so the directory check below only finds
                // a folder created earlier in this loop under the same key.
                Directory.Delete(parentPath, true);
            }

            foreach (var flzl in list)
            {
                //应该是在文件的路径下的
                string flzlPath = flzl.sb_ym + flzl.sb_pc + flzl.sb_id + flzl.slzl_code + flzl.flzl_code;
                string path = parentPath + @"\" + flzlPath;

                //子目录存在
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }

                //文件名文件
                string filepath = Path.Combine(path, flzlPath);

                try
                {
                    //文件文本转化成字节
                    byte[] arrFlzl = Convert.FromBase64String(flzl.filetext);

                    if (arrFlzl != null)
                    {
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        using (MemoryStream stream = new MemoryStream(arrFlzl))
                        {
                            using (FileStream fileStream = new FileStream(filepath, FileMode.OpenOrCreate))
                            {
                                stream.WriteTo(fileStream);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex,"3004-多进多出-将从服务器上下载到的各种进销项软件到本地某文件目录");
                }

                // Runs outside the try, so the key and path are added even when decoding failed
                // and the path points to no file.
                pathList.Add(flzlPath, filepath);
            }

            return pathList;
        }
        #endregion

        #region 验证账号权限  public List<object> CheckCloudAccess(FjType type, out ETRIMP_BusinessLogic.OSSAccessDto dto)
        /// <summary>
        /// 验证账号权限
        /// </summary>
        /// <param name="type">操作的文件夹类型，参考FjType类型的定义</param>
        /// <returns>验证结果</returns>
        public List<object> CheckCloudAccess(FjType type, out ETRIMP_BusinessLogic.OSSAccessDto dto)
        {
            List<object> returnList = new List<object>();

            // dto stays null unless a non-empty response is deserialized, so callers must check
            // the code before they use it.
            dto = null;

            ETRIMP_BusinessLogic.RCUserInfoDto userInfo = new ETRIMP_BusinessLogic.RCUserInfoDto();
            userInfo.SHXY_NO = SysInformation.SysInfo.Shxy_no;
            // The folder name sent to the server is the enum member's name, e.g. "FLZL" for
            // FjType.FLZL.
            userInfo.FOLDER = type.ToString();

            try
            {
                //请求的URL
                string url = GetHttpUrl(userInfo, "getAccess");

                int iResult = 0;

                string returnResponse = string.Empty;

                // A non-zero result here leaves returnList empty, and callers that read element 0
                // then throw.
                iResult = wdumLwDdet.GetHttpResponse(url, out returnResponse);

                if (iResult == 0)
                {
                    if (!string.IsNullOrEmpty(returnResponse))
                    {
                        dto = JsonDeserialize<ETRIMP_BusinessLogic.OSSAccessDto>(returnResponse);
                        // Element 0 holds the server code that callers parse as an int, and
                        // element 1 holds the message.
                        returnList.Add(dto.code);
                        returnList.Add(dto.message);
                    }
                    else
                    {
                        // An empty response body is reported with the same failure code -89 as an
                        // exception.
                        returnList.Add(-89);
                    }
                }
            }
            catch (Exception ex)
            {
                returnList.Add(-89);
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Format("3006-多进多出-验证账号权限发生异常！[{0}]", -89));
            }

            // On success the list has two elements, on failure it has one, and when the HTTP call
            // returns non-zero it is empty.
            return returnList;
        }
        #endregion

        /// <summary>
        /// 上传文件到RC
        /// </summary>
        /// <param name="dto">账号信息</param>
        /// <param name="filePath">文件的本地路径</param>
        /// <param name="cloudVersion">版本号</param>
        /// <param name="cloudFileName">文件名</param>
        /// <returns></returns>
        public int UpLoadFileToCloud(ETRIMP_BusinessLogic.OSSAccessDto dto, string filePath, string cloudVersion, string cloudFileName)
        {
            int iResult = 0;

            try
            {
                //将数据存放到RC上的文件路径
                string cloudAccessPath = dto.folder + cloudVersion + "/" + cloudFileName + ".zip";

                iResult = PutObject(dto, filePath, cloudAccessPath);
            }
            catch (Exception ex)
            {
                // Any exception, including a null dto, is turned into -89 so callers get a code
                // instead of an exception.
                iResult = -89;
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Format("3007-多进多出-上传文件到RC发生异常！[{0}]", iResult));
            }

            return iResult;
        }

        /// <summary>
        /// 从RC下载文件到本地
        /// </summary>
        /// <param name="dto">账号信息</param>
        /// <param name="filePath">文件在本地的路径</param>
        /// <param name="cloudVersion">版本号</param>
        /// <param name="cloudFileName">文件名</param>
        /// <returns></returns>
        public int DownLoadFileFromCloudFlzl(ETRIMP_BusinessLogic.OSSAccessDto dto, string filePath, string cloudVersion, string cloudFileName)
        {
            int iResult = 0;

            try
            {
                //获取上传到RC上的URL地址
                string cloudAccessPath = dto.folder + cloudVersion + "/" + cloudFileName+".zip";

                iResult = GetObjectPartly(dto, filePath, cloudAccessPath);
            }
            catch (Exception ex)
            {
                iResult = -89;
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Format("3007-多进多出-上传文件到RC发生异常！[{0}]", iResult));
            }

            return iResult;
        }

        /// <summary>
        /// 删除RC上的文件
        /// </summary>
        /// <param name="dto">账号信息</param>
        /// <param name="cloudFileName">文件名</param>
        /// <returns></returns>
        public int DeleteFileFromCloud(ETRIMP_BusinessLogic.OSSAccessDto dto, string cloudFileName)
        {
            int iResult = 0;

            try
            {
                //获取文件在RC上的位置
                string cloudAccessPath = dto.folder + cloudFileName + ".zip";

                iResult = DeleteObjects(dto, cloudAccessPath);
            }
            catch (Exception ex)
            {
                iResult = -89;
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Format("3009-多进多出-从OSS上删除文件发生异常！[{0}]", iResult));
            }

            return iResult;
        }

        /// <summary>
        /// 获取OSS上销项发票采集软件的信息
        /// </summary>
        /// <param name="dto">账号信息</param>
        /// <returns>销项发票采集软件的信息</returns>
        public int GetCloudFileListFLZL(ETRIMP_BusinessLogic.OSSAccessDto dto, object[] obj)
        {
            int result = 0;

            // Set before the try so the caller always gets a list in obj[0], even when listing
            // fails; obj needs at least one element or this line throws to the caller.
            obj[0] = new List<string>();
            try
            {
                //获取OSS上采集数据的文件的文件列表（进销软件）
                result = GetObjectList(dto, SysInformation.SysInfo.Version + @"/", obj);
            }
            catch (Exception ex)
            {
                result = -89;
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Format("3010-多进多出-获取OSS上销项发票采集软件的信息发生异常！[{0}]", result));
            }

            return result;
        }

        /// <summary>
        /// 修改完结申报日期
        /// </summary>
        public void UpdateOnSystemVersion()
        {
            //yxtzlapp，yxtysapp库都没有bg_cgdjmx、bg_cgdjzb表，调用这个方法无意义
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.PlatformCore)
                platformProcessing.UpdateWmFpJhrq();
        }

        /// <summary>
        /// 更新表格数据
        /// </summary>
        public void UpdateBgdDataCjUnit()
        {
            // Passes the call straight to the shared platformProcessing object, with no version
            // check.
            platformProcessing.UpdateBgdDataCjUnit();
        }
    }
}
