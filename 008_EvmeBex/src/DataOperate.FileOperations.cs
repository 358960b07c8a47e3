/*
 * Forwards file operations to a remote service through the shared dbOprService channel: copying,
 * deleting files and directories, chunked uploads, server path lookups and setup lookups. Each
 * public method first calls TryOpenChannel and does nothing more if it returns false. Otherwise it
 * opens an OperationContextScope on the channel, attaches the logged-in user name as a
 * CodeSecurity message header and makes one service call inside that scope. Errors are not passed
 * on to the caller: they set the shared SYSModel.ErrServersMessage and yield no result, an empty
 * string or null. SendFile calls DeleteFile to reset the target before streaming the local file in
 * chunks, and CopyStream is a local buffered stream-copy helper.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using SYSModel = ETRIMP_Common.GlobalSystemParam;
using System.ServiceModel.Description;
using System.IO;
using CalteVik;
using System.ServiceModel.Configuration;
using EvmeBex.ETRIMP_ServiceReference;

namespace EvmeBex
{
    /// <summary>
    /// 描述：关于文件操作的类
    /// </summary>
    public partial class DataOperate : IDataOperate
    {
        /// <summary>
        /// Copies all of fs into w through one 2 MB buffer, writing only when the buffer fills or
        /// the input ends. Returns true if at least one byte was read, and false for an empty
        /// source. The source stream is closed in every case, even when a read or write throws, but
        /// w is left open for the caller. Exceptions are rethrown after the flag is cleared.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CopyStream(Stream fs, Stream w)
        {
            int readsize = 1024 * 1024 * 2;
            byte[] buffer = new byte[readsize];
            int size;
            int offset = 0;
            bool returnvalue = false;
            try
            {
                // Read may return fewer bytes than asked, so each read fills the unused tail of
                // the buffer and offset accumulates until the buffer is exactly full. For example,
                // reads of 1.5 MB and then 0.5 MB bring offset to 2 MB and trigger one write.
                while ((size = fs.Read(buffer, offset, readsize - offset)) > 0)
                {
                    returnvalue = true;
                    offset += size;
                    if (offset == readsize)
                    {
                        w.Write(buffer, 0, offset);
                        offset = 0; // reset offset
                    }
                }
                // Flushes what is left when the source ends before the buffer fills. For example,
                // a 3 MB source writes 2 MB inside the loop and the last 1 MB here.
                if (offset > 0) w.Write(buffer, 0, offset);
            }
            catch (Exception e)
            {
                returnvalue = false;
                throw e;
            }
            finally
            {
                fs.Close();
            }
            return returnvalue;
        }

        /// <summary>远程复制件的方法
        /// </summary>
        /// <param name="username">username</param>
        /// <param name="fromFile">fromFile</param>
        /// <param name="toFile">toFile</param>
        /// <param name="overwrite">overwrite</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CopyFile(string username, string fromFile, string toFile, bool overwrite)
        {
            // If TryOpenChannel returns false, the method returns without calling the service and
            // without setting the error message.
            bool returnstate = TryOpenChannel();
            if (returnstate)
            {
                try
                {
                    // The header added below belongs only to this scope, so it is attached to the
                    // single service call made inside it and dropped when the scope is disposed.
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        // The username argument is ignored. The header always carries the current
                        // login user name, or the placeholder "Error User" when that name is null
                        // or empty.
                        username = SYSModel.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                        {
                            username = "Error User";
                        }
                        MessageHeader<string> header = new MessageHeader<string>(username);
                        MessageHeader messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                        OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                        dbOprService.CopyFile(fromFile, toFile, overwrite);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a service fault, is swallowed. Because the method
                    // returns void, the shared ErrServersMessage is the only sign of the failure.
                    SYSModel.ErrServersMessage = "查询与服务器链接不上！";
                }
            }
        }

        /// <summary>远程删除的方法
        /// </summary>
        /// <param name="username">username</param>
        /// <param name="filePath">filePath</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteFile(string username, string filePath)
        {
            bool returnstate = TryOpenChannel();
            if (returnstate)
            {
                try
                {
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        username = SYSModel.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                        {
                            username = "Error User";
                        }
                        MessageHeader<string> header = new MessageHeader<string>(username);
                        MessageHeader messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                        OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                        // SendFile calls this method with its generated server file name, so the
                        // target is cleared before any upload chunk is sent.
                        dbOprService.DeleteFile(filePath);
                    }
                }
                catch (Exception ex)
                {
                    SYSModel.ErrServersMessage = "查询与服务器链接不上！";
                }
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="username">username</param>
        /// <param name="filePath">filePath</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteDirectory(string username, string filePath)
        {
            bool returnstate = TryOpenChannel();
            if (returnstate)
            {
                try
                {
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        username = SYSModel.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                        {
                            username = "Error User";
                        }
                        MessageHeader<string> header = new MessageHeader<string>(username);
                        MessageHeader messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                        OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                        dbOprService.DeleteDirectory(filePath);
                    }
                }
                catch (Exception ex)
                {
                    // As in DeleteFile, an error only sets ErrServersMessage, so the caller cannot
                    // tell from this method whether the directory was removed.
                    SYSModel.ErrServersMessage = "查询与服务器链接不上！";
                }
            }
        }

        /// <summary>
        /// 远程发送文件
        /// </summary>
        /// <param name="username">username</param>
        /// <param name="filePath">文件名</param>
        /// <param name="serverbasename">serverbasename</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string SendFile(string username, string filePath, string serverbasename)
        {
            CusStreamReader csr = null;
            FileInfo fi = null;
            // On success, returns the generated server file name. The empty string means the
            // channel could not be opened, an error occurred, the service rejected a chunk or the
            // local file was empty.
            string returnStr = string.Empty;
            bool returnstate = TryOpenChannel();
            if (!returnstate)
            {
                return returnStr;
            }
            try
            {
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    username = SYSModel.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username)) username = "Error User";
                    MessageHeader<string> header = new MessageHeader<string>(username);
                    MessageHeader messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                    string filename = string.Empty;
                    string serverpath = string.Empty;
                    //如果您已经进行登录并选择二级库
                    if (SYSModel.IsAnyCompanyLogin)
                    {
                        // The server name is a fresh GUID under ~\serverbasename\ when a company
                        // is logged in, and directly under ~\ otherwise. The GUID keeps separate
                        // uploads from overwriting each other.
                        filename = string.Concat(new object[] { @"~\", serverbasename, @"\", Guid.NewGuid(), "" });
                        serverpath = string.Concat(@"~\", serverbasename, @"\");
                    }
                    else
                    {
                        filename = string.Concat(@"~\", Guid.NewGuid(), "");
                        serverpath = @"~\";
                    }

                    MessageHeader<string> FileGuidheader = new MessageHeader<string>(filename);
                    MessageHeader FileGuidMessageHeader = FileGuidheader.GetUntypedHeader("FileName", "http://sep/");
                    // Both headers are added to this scope only. The DeleteFile call below
                    // opens its own scope and sends its own user header.
                    OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                    OperationContext.Current.OutgoingMessageHeaders.Add(FileGuidMessageHeader);
                    bool result = false;
                    // Chunks are at most 20 MB. offset counts how many bytes of the local file
                    // have already been handed to the service.
                    long offset = 0, maxBuffersize = (long)1 * 1024 * 1024 * 20;
                    fi = new FileInfo(filePath);
                    // Clears the target server file before the first chunk is sent.
                    DeleteFile(username, filename);//初始化文件
                    do
                    {
                        // An empty local file breaks out on the first pass with result still
                        // false, so SendFile returns the empty string.
                        if (offset >= fi.Length) break;
                        // Trims the final chunk to the bytes that remain. For example, a 45 MB
                        // file goes as chunks of 20, 20 and 5 MB at offsets 0, 20 and 40 MB. The
                        // next pass sees offset 45 MB and breaks with result still true.
                        if (offset + maxBuffersize > fi.Length) maxBuffersize = fi.Length - offset;
                        // The file is reopened for each chunk with FileShare.ReadWrite, so it can
                        // be read while another handle has it open for writing. The using block
                        // closes the stream once ReceiveFile returns.
                        using (FileStream fs = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))  //文件共享
                        {
                            // CusStreamReader receives the open stream, the start offset and the
                            // length of this chunk.
                            csr = new CusStreamReader(fs, offset, maxBuffersize);
                            offset += maxBuffersize;
                            // ReceiveFile's boolean decides whether the loop continues. A false
                            // return stops the upload with the remaining bytes unsent and makes
                            // SendFile return the empty string.
                            result = dbOprService.ReceiveFile(csr);
                        }
                    } while (result);
                    if (result)
                    {
                        returnStr = filename;
                    }
                    else
                    {
                        returnStr = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failure to read the local file, sets the shared error
                // message and returns the empty string.
                SYSModel.ErrServersMessage = "查询与服务器链接不上！";
                returnStr = string.Empty;
            }
            finally   //释放非托管资源
            {
                // csr holds the reader from the most recent chunk, or null if no chunk was sent.
                // GC.Collect then forces a full collection after every upload attempt.
                if (csr != null) csr.Dispose();
                if (fi != null) fi = null;
                GC.Collect();
            }
            return returnStr;
        }

        /// <summary>
        /// 获取文件路径
        /// </summary>
        /// <param name="username">username</param>
        /// <param name="filePath">文件名（包含文件路径）</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetFilePath(string username, string filePath)
        {
            // Null is returned both when the channel cannot be opened and when the call fails.
            // Only ErrServersMessage, which is set in the second case, tells them apart.
            string result = null;
            bool returnstate = TryOpenChannel();
            if (returnstate)
            {
                try
                {
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        username = SYSModel.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                        {
                            username = "Error User";
                        }
                        MessageHeader<string> header = new MessageHeader<string>(username);
                        MessageHeader messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                        OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                        // The service resolves the path; this client only passes filePath through.
                        result = dbOprService.GetFilePath(filePath);
                    }
                }
                catch (Exception ex)
                {
                    SYSModel.ErrServersMessage = "查询与服务器链接不上！";
                    result = null;
                }
            }

            return result;
        }

        /// <summary>远程调用服务器的获取信息的方法
        /// </summary>
        /// <param name="username">username</param>
        ///<param name="type">type</param>
        /// <returns>string[]</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetSetUpInfo(string username, string type)
        {
            // Returns the service's array for the given type, or null when the channel cannot be
            // opened or the call throws. Here the catch returns directly instead of setting a
            // variable and falling through.
            string[] returnStr = null;
            bool returnstate = TryOpenChannel();
            if (!returnstate)
            {
                return returnStr;
            }
            try
            {
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    username = SYSModel.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username))
                        username = "Error User";
                    MessageHeader<string> header = new MessageHeader<string>(username);
                    MessageHeader messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                    returnStr = dbOprService.GetSetUpInfo(type);
                }
                return returnStr;
            }
            catch
            {
                SYSModel.ErrServersMessage = "查询与服务器链接不上！";
                return null;
            }
        }
    }
}
