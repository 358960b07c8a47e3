/*
 * Declares the WCF service contract that clients call to reach the server. It covers five groups
 * of operations: database commands and queries addressed by a server or database name, a paging
 * query that hands back the total record count through an out parameter, file transfer as streams
 * plus server-side copy and delete, setup and version checks, and reading or saving XML settings.
 * CommonMethod lets a caller name a method and pass an object array instead of using a typed
 * operation. Every member is a request-reply operation, since none sets IsOneWay.
 */
namespace CalteVik
{
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using System.ServiceModel;
    using System.Collections.Generic;
    using System.Runtime;


    /// <summary>
    /// 服务接口
    /// </summary>
    [ServiceContract]
    public interface IDBOprService
    {
        /// <summary>
        /// 执行增删改
        /// </summary>
        [OperationContract]
        int ExecuteNonQuery(string serverBaseName, string commandText, CommandType commandType);


        /// <summary>
        /// 执行增删改事务
        /// </summary>
        [OperationContract]
        bool ExecuteNonQueryList(string serverBaseName, List<string> sqlStatements);


        /// <summary>
        /// 获取一行一列
        /// </summary>
        [OperationContract]
        object ExecuteScalar(string serverBaseName, string commandText, CommandType commandType);


        /// <summary>
        /// 获取一行一列
        /// </summary>
        [OperationContract]
        object ExecuteScalar_tszy(string serverBaseName, string commandText);


        /// <summary>
        /// 获取DataReader
        /// </summary>
        [OperationContract]
        DbDataReader ExecuteReader(string serverBaseName, string commandText, CommandType commandType);


        /// <summary>
        /// 获取DataSet
        /// </summary>
        [OperationContract]
        DataSet ExecuteDataSet(string serverBaseName, string commandText, CommandType commandType);


        /// <summary>
        /// 执行查询获取DataSet
        /// </summary>
        [OperationContract]
        DataSet ExecuteToDataSet(string serverBaseName, string commandText);


        /// <summary>
        /// 分页查询
        /// </summary>
        [OperationContract]
        DataTable SelectPaging(string serverBaseName, string tableName, string strColumns, string strWhere, string strOrder, int pageSize, int currentIndex, out int recordOut);


        /// <summary>
        /// 获取DataSet（指定表名）
        /// </summary>
        [OperationContract]
        DataSet ExecuteDataSetTab(string sqlStr, string TabName, string serverBaseName);


        ///创建SQLite数据库
        [OperationContract]
        bool SQLiteSchema_Viewsc(string dbPath = "");

        ///获取DataSet（自定义表名）
        [OperationContract]
        DataSet ExecuteDataSet_L(string connectionString, string commandText, CommandType commandType, string TabName);

        /// <summary>
        /// Returns nothing, but the caller still blocks until the service replies, because the
        /// operation is not marked one-way.
        /// </summary>
        [OperationContract]
        void Flush( bool flag );

        /// <summary>
        /// 事务 两个操作语句生成一个表
        /// </summary>
        [OperationContract]
        bool ExecuteNonQueryTab(string serverBaseName,string[] sqlStr,string tabName);

        /// <summary>
        /// 测试链接
        /// </summary>
        [OperationContract]
        void IsConnection();

        /// <summary>
        /// 客户端请求下载文件
        /// </summary>
        [OperationContract]
        Stream DownloadFileStream(string path, long offset = 0, long count = 0, string GUID = "");


        /// <summary>
        /// 服务器复制文件
        /// </summary>
        [OperationContract]
        void CopyFile(string fromFile, string toFile, bool overwrite);


        /// <summary>
        /// 服务器删除文件
        /// </summary>
        [OperationContract]
        void DeleteFile(string filePath);


        /// <summary>
        /// 服务器删除文件夹及其子文件
        /// </summary>
        [OperationContract]
        void DeleteDirectory(string filePath);


        /// <summary>
        /// 客户端上传文件
        /// </summary>
        [OperationContract]
        bool ReceiveFile(Stream stream);

        /// <summary>
        /// 获取文件路径
        /// </summary>
        [OperationContract]
        string GetFilePath(string filePath);

        /// <summary>
        /// Hands back an array of strings for the given type, so callers must depend on the element
        /// order that the implementing class produces.
        /// </summary>
        [OperationContract]
        string [] GetSetUpInfo(string type);

        /// <summary>
        /// 客户端更新
        /// </summary>
        [OperationContract]
        string[] ChkVersion( string type , string sb_version,string patchVersion);

        /// <summary>
        /// 通用接口
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="systype">用于区分税控和服务器,1税控，2服务端</param>
        /// <param name="pams">参数数组</param>
        [OperationContract]
        object CommonMethod(string methodName,string systype = "", object[] pams = null);


        /// <summary>
        /// Takes one integer and two strings and reports the outcome only as a bool, so a caller
        /// cannot tell from the result why a false came back.
        /// </summary>
        [OperationContract]
        bool CopyDLDBFile(int qylx, string cpcode, string nsrdj);
        /// <summary>
        /// 读xml下发配置参数
        /// </summary>
        [OperationContract]
        string ReadXML();
        /// <summary>
        /// Accepts the settings content as one whole string rather than individual values, and
        /// gives a bool as its only success signal unless the service faults.
        /// </summary>
        [OperationContract]
        bool SaveXML(string text);
    }
}
