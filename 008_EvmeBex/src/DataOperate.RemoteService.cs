/*
 * Connects the data layer to the remote IDBOprService over HTTP and runs write, schema and
 * download operations either locally on SQLite, when GlobalSystemParam.isNotServers is set, or
 * through that service. InitRemoteService builds the static channel factory and channel, and
 * TryOpenChannel is called before most remote calls to reopen or rebuild them. Each remote call
 * runs inside an OperationContextScope that attaches the login name as a CodeSecurity message
 * header. Caught failures set GlobalSystemParam.ErrServersMessage and return false, 0, an empty
 * list or nothing instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using ETRIMP_Common;
using System.Data.Common;
using System.Runtime.Remoting.Messaging;
using EvmeBex.ETRIMP_ServiceReference;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Data.SQLite;
using System.IO;
using System.Xml;
using SqliteDataAccess;

namespace EvmeBex
{
    /// <summary>
    /// 提供数据库访问方法
    /// </summary>
    public partial class DataOperate : IDataOperate
    {
        /// <summary>
        /// 初始化服务
        /// </summary>
        public static void InitRemoteService()
        {
            string ip = "http://" + ETRIMP_Common.GlobalSystemParam.serverIP + ":" + ETRIMP_Common.GlobalSystemParam.serverPort;
            var binding = new BasicHttpBinding();
            // Ten-minute send and receive timeouts let long batches and large result sets finish
            // within one call.
            binding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            binding.SendTimeout = new TimeSpan(0, 10, 0);
            //关键代码，不设的话，单个客户端报错
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferPoolSize = int.MaxValue;
            // All three size limits are raised together; for buffered transfer BasicHttpBinding
            // requires MaxBufferSize to equal MaxReceivedMessageSize.
            binding.MaxBufferSize = int.MaxValue;

            // Reader quotas are lifted as well, since large strings and arrays in returned
            // DataSets would otherwise exceed the default XML reader limits.
            XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas();
            quotas.MaxStringContentLength = int.MaxValue;
            quotas.MaxArrayLength = int.MaxValue;
            quotas.MaxDepth = int.MaxValue;

            binding.ReaderQuotas = quotas;
            // channelFactory and dbOprService are assigned from this static method, so one channel
            // is shared by every DataOperate instance.
            channelFactory = new ChannelFactory<IDBOprService>(binding, ip);


            //解决大数据传输单个客户端报错
            foreach (var op in channelFactory.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior =
                op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dataContractBehavior != null)
                {
                    // Raising MaxItemsInObjectGraph per operation lets large object graphs such as
                    // big DataSets serialize in one reply; operations without a data-contract
                    // behavior are left unchanged.
                    dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                }
            }


            // The channel is opened immediately, so connection errors reach the caller of
            // InitRemoteService instead of the first query.
            dbOprService = channelFactory.CreateChannel();
            ((ICommunicationObject)dbOprService).Open();

        }

        /// <summary>
        /// Returns true when the channel is open or has been rebuilt. A null, faulted or closed
        /// channel makes the cast, State or Open throw; then channel and factory are aborted and
        /// InitRemoteService builds and opens new ones. Only a failing rebuild returns false, after
        /// setting ErrServersMessage.
        /// </summary>
        bool TryOpenChannel()
        {
            try
            {
                if (((ICommunicationObject)dbOprService).State != CommunicationState.Opened)
                    ((ICommunicationObject)dbOprService).Open();
            }
            catch (Exception e)
            {
                try
                {
                    if (dbOprService != null) ((ICommunicationObject)dbOprService).Abort();
                    if (channelFactory != null) channelFactory.Abort();
                    InitRemoteService();
                }
                catch (Exception ex)
                { 
                    GlobalSystemParam.ErrServersMessage = "远程连接出错";
                    return false;
                   
                }
               
            }
            return true;
        }

        /// <summary>
        /// 执行非查询sql语句
        /// </summary>
        /// <param name="sqlStr">待执行的sql语句数组</param>
        /// <param name="tabName">表名</param>
        /// <returns></returns>
        public bool ExecuteNonQuery(string[] sqlStr,string tabName)
        {
            // Local mode runs the statements through ExecuteCachedCommand on the shared _conn with
            // the table name; remote mode forwards the table name to ExecuteNonQueryTab.
            bool flag = false;
            if (GlobalSystemParam.isNotServers)
            {
                flag = SqliteHelper.ExecuteCachedCommand(_conn, sqlStr, tabName);
                return flag;
            }
            else
            {
                if (!TryOpenChannel())
                    return false;
            }
            try
            {
                using (var scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    //将UserToken添加到endpoint通讯的消息头，当出现异常时，进行相关处理
                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username))
                        username = "";
                    MessageHeader<string> header = new MessageHeader<string>(username);
                    var messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                   
                    // The result is the server's own flag; a false return without an exception
                    // leaves ErrServersMessage unchanged.
                    flag = dbOprService.ExecuteNonQueryTab(GlobalSystemParam.SeverBaseName, sqlStr, tabName);
                }
            }
            catch (Exception ex)
            {
                GlobalSystemParam.ErrServersMessage = "远程服务调用出错";
                return false;

            }
            return flag;
        }

        public bool ExecuteNonQuery(string[] sqlStr)
        {
            bool flag = false;
            if (GlobalSystemParam.isNotServers)
            {
                // Without a table name, the local path uses ExecuteTransaction and the remote path
                // ExecuteNonQueryList.
                flag = SqliteHelper.ExecuteTransaction(_conn, sqlStr);
                return flag;
            }
            else
            {
                if (!TryOpenChannel())
                    return false;
            }
            try
            {
                using (var scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    //将UserToken添加到endpoint通讯的消息头，当出现异常时，进行相关处理
                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username))
                        username = "";
                    MessageHeader<string> header = new MessageHeader<string>(username);
                    var messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                    flag = dbOprService.ExecuteNonQueryList(GlobalSystemParam.SeverBaseName, sqlStr);
                }

            }
            catch (Exception ex)
            {
                GlobalSystemParam.ErrServersMessage ="远程服务调用出错";
                return false;
            }
            return flag;
        }

        /// <summary>
        /// 定稿语句,UPDATE DELETE操作时，使用
        /// </summary>
        /// <param name="DeleteOrUpdateSql">SQL语句</param>
        /// <param name="fieldID">表字段ID</param>
        /// <param name="ListID">要操作的ID</param>
        public List<string> DelOrUpdByIDListString(string DeleteOrUpdateSql, string fieldID, List<string> ListID)
        {
            // Builds one statement per batch of ids by appending where fieldID in (...) to the
            // given UPDATE or DELETE text; each id has its single quotes doubled and a null id
            // becomes an empty string literal.
            List<string> expresset = new List<string>();
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {

                strBuilder.AppendFormat("'{0}',", (ListID[i] ?? "").Replace("'", "''"));
                // A batch closes at i = 5000, 10000, … and at the last index, so the first batch
                // holds 5001 ids and later ones 5000: 12000 ids give batches of 5001, 5000 and
                // 1999. An empty list yields no statements.
                if ((i != 0 && i % 5000 == 0) || i == (ListID.Count - 1))//每5000条生成一条语句
                {
                    expresset.Add(string.Format("{0} where {1} in ({2})", DeleteOrUpdateSql, fieldID, strBuilder.ToString().TrimEnd(',')));
                    // Clearing starts the next IN list; TrimEnd above removes the trailing comma
                    // after the last id.
                    strBuilder.Clear();
                }
            }
            return expresset;
        }

     
        public void Flush(bool flag)
        {
            
            // Local mode ends the SQLite transaction with flag, remote mode forwards flag to the
            // service's Flush; neither reports success, and failures only set ErrServersMessage.
            if (GlobalSystemParam.isNotServers)
            {
                SqliteHelper.EndTransaction(flag);
                return;
            }
            else
            {
                if (!TryOpenChannel())
                    return;
            }
            try
            {
                using (var scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    //将UserToken添加到endpoint通讯的消息头，当出现异常时，进行相关处理
                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username))
                        username = "";
                    MessageHeader<string> header = new MessageHeader<string>(username);
                    var messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);

                    dbOprService.Flush(flag);
                }
            }
            catch (Exception ex)
            {
                GlobalSystemParam.ErrServersMessage =  "远程服务调用出错";
            }
        }
        public int ExcuteSql(List<string> sql)
        {
            // a list holding statements with their values (DataOperationFunctions.WithValues) runs as UserDefineExecute runs it
            if (sql.Any(s => DataOperationFunctions.ValuesOf(s) != null))
                return UserDefineExecute(sql) ? sql.Count : 0;
            StringBuilder sb = new StringBuilder();
            List<string> lssql = new List<string>();
            bool flag = false;
            // Local statements run through ExecuteBatch on _conn; remote ones are sent as one
            // array to ExecuteNonQueryList.
            if (GlobalSystemParam.isNotServers)
            {
                 flag = SqliteHelper.ExecuteBatch(_conn,sql);

            }
            else
            {
                 if (!TryOpenChannel())
                     return 0;

                try
                {

                    using (var scope = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        //将UserToken添加到endpoint通讯的消息头，当出现异常时，进行相关处理
                       username = GlobalSystemParam.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                            username = "";
                        MessageHeader<string> header = new MessageHeader<string>(username);
                        var messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                        OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                         flag = dbOprService.ExecuteNonQueryList(GlobalSystemParam.SeverBaseName, sql.ToArray());
                    }

                }
                catch (Exception ex)
                {
                    GlobalSystemParam.ErrServersMessage =  "远程服务调用出错";
                    return 0;
                }
            }
           
            // Returns the number of statements submitted, not rows affected: three statements that
            // succeed return 3, and any failure returns 0.
            if (flag)
                return sql.Count;
            else
                return 0;

        }

        
       


        public List<string> GetTableColNames(string tableName)
        {
            string sql = string.Format(@"select name from PRAGMA_TABLE_INFO('{0}')", (tableName ?? "").Replace("'", "''"));
            DataSet ds = null;
            if (GlobalSystemParam.isNotServers)
            {
                ds = SqliteHelper.ExecuteDataSetWithType(_conn, sql, CommandType.Text);
            }
            else
            {
                if (!TryOpenChannel())
                    return new List<string>();

                try
                {

                    using (var scope = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        //将UserToken添加到endpoint通讯的消息头，当出现异常时，进行相关处理
                        username = GlobalSystemParam.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                            username = "";
                        MessageHeader<string> header = new MessageHeader<string>(username);
                        var messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                        OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);
                        ds = dbOprService.ExecuteDataSet(GlobalSystemParam.SeverBaseName, sql, CommandType.Text);
                    }

                }
                catch (Exception ex)
                {
                    GlobalSystemParam.ErrServersMessage =  "远程服务调用出错";
                    return new List<string>();
                }
            }
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0].AsEnumerable().Select(data => data.Field<string>("name")).ToList<string>();
            }
            else
            {
                return new List<string>();
            }
        }


        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="savePath">保存到本地路径</param>
        /// <param name="serverFile">服务器文件</param>
        /// <returns></returns>
        public bool DownLoadFile(string username,string savePath,string serverFile)
        {
            // The username argument is overwritten with the login name before use, so the value
            // passed in has no effect.
            Stream fileStreamRemote = null, fileStreamLocal = null;
            try
            {
                long offset = 0;
                // Chunks are requested 20 MiB (20971520 bytes) at a time, and offset grows by that
                // size after each request whether or not the chunk was full.
                long buffersize = 1048576 * 20;
                using (var scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    //将UserToken添加到endpoint通讯的消息头，当出现异常时，进行相关处理
                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username))
                        username = "";
                    MessageHeader<string> header = new MessageHeader<string>(username);
                    var messageHeader = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader);

                    // FileMode.Create truncates any existing file at savePath, and chunks are
                    // written as they arrive, so a failed download leaves a partial file.
                    fileStreamLocal = new FileStream(savePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    // One GUID is created per download and sent with every chunk request, so all
                    // the calls carry the same identifier.
                    Guid guid = Guid.NewGuid();
                    var guidStr = guid.ToString("D");
                    bool haveMoreToProc;
                    do
                    {
                        fileStreamRemote = dbOprService.DownloadFileStream(serverFile, offset, buffersize, guidStr);
                        offset = offset + buffersize;
                        // CopyStream appends the chunk to the local file, and its result decides
                        // whether another chunk is requested.
                        haveMoreToProc = CopyStream(fileStreamRemote, fileStreamLocal);
                    } while (haveMoreToProc);
                   
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalSystemParam.ErrServersMessage = "远程服务调用错误,文件下载失败";
                return false;
            }
            finally
            {
                // The local file and the last remote stream are closed on every path, including
                // after an exception.
                if (fileStreamLocal != null) fileStreamLocal.Close();
                if (fileStreamRemote != null) fileStreamRemote.Close();
            }

        }


      


    }
   
}
