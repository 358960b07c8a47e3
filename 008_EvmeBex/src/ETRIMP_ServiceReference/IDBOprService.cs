namespace EvmeBex.ETRIMP_ServiceReference {
    [global::System.ServiceModel.ServiceContractAttribute(ConfigurationName="ETRIMP_ServiceReference.IDBOprService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IDBOprService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteNonQuery", ReplyAction="http://tempuri.org/IDBOprService/ExecuteNonQueryResponse")]
        int ExecuteNonQuery(string serverBaseName, string commandText, System.Data.CommandType commandType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteNonQueryList", ReplyAction="http://tempuri.org/IDBOprService/ExecuteNonQueryListResponse")]
        bool ExecuteNonQueryList(string serverBaseName, string[] sqlStatements);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteScalar", ReplyAction="http://tempuri.org/IDBOprService/ExecuteScalarResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Data.CommandType))]
        [System.ServiceModel.ServiceKnownType(typeof(string[]))]
        [System.ServiceModel.ServiceKnownType(typeof(byte[]))]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object ExecuteScalar(string serverBaseName, string commandText, System.Data.CommandType commandType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteScalar_tszy", ReplyAction="http://tempuri.org/IDBOprService/ExecuteScalar_tszyResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [System.ServiceModel.ServiceKnownType(typeof(byte[]))]
        [System.ServiceModel.ServiceKnownType(typeof(System.Data.CommandType))]
        [System.ServiceModel.ServiceKnownType(typeof(string[]))]
        object ExecuteScalar_tszy(string serverBaseName, string commandText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteReader", ReplyAction="http://tempuri.org/IDBOprService/ExecuteReaderResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [System.ServiceModel.ServiceKnownType(typeof(System.Data.CommandType))]
        [System.ServiceModel.ServiceKnownType(typeof(byte[]))]
        [System.ServiceModel.ServiceKnownType(typeof(string[]))]
        object[] ExecuteReader(string serverBaseName, string commandText, System.Data.CommandType commandType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteDataSet", ReplyAction="http://tempuri.org/IDBOprService/ExecuteDataSetResponse")]
        System.Data.DataSet ExecuteDataSet(string serverBaseName, string commandText, System.Data.CommandType commandType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteToDataSet", ReplyAction="http://tempuri.org/IDBOprService/ExecuteToDataSetResponse")]
        System.Data.DataSet ExecuteToDataSet(string serverBaseName, string commandText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/SelectPaging", ReplyAction="http://tempuri.org/IDBOprService/SelectPagingResponse")]
        System.Data.DataTable SelectPaging(out int recordOut, string serverBaseName, string tableName, string strColumns, string strWhere, string strOrder, int pageSize, int currentIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteDataSetTab", ReplyAction="http://tempuri.org/IDBOprService/ExecuteDataSetTabResponse")]
        System.Data.DataSet ExecuteDataSetTab(string sqlStr, string TabName, string serverBaseName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/SQLiteSchema_Viewsc", ReplyAction="http://tempuri.org/IDBOprService/SQLiteSchema_ViewscResponse")]
        bool SQLiteSchema_Viewsc(string dbPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteDataSet_L", ReplyAction="http://tempuri.org/IDBOprService/ExecuteDataSet_LResponse")]
        System.Data.DataSet ExecuteDataSet_L(string connectionString, string commandText, System.Data.CommandType commandType, string TabName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/Flush", ReplyAction="http://tempuri.org/IDBOprService/FlushResponse")]
        void Flush(bool flag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ExecuteNonQueryTab", ReplyAction="http://tempuri.org/IDBOprService/ExecuteNonQueryTabResponse")]
        bool ExecuteNonQueryTab(string serverBaseName, string[] sqlStr, string tabName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/IsConnection", ReplyAction="http://tempuri.org/IDBOprService/IsConnectionResponse")]
        void IsConnection();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/DownloadFileStream", ReplyAction="http://tempuri.org/IDBOprService/DownloadFileStreamResponse")]
        System.IO.Stream DownloadFileStream(string path, long offset, long count, string GUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/CopyFile", ReplyAction="http://tempuri.org/IDBOprService/CopyFileResponse")]
        void CopyFile(string fromFile, string toFile, bool overwrite);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/DeleteFile", ReplyAction="http://tempuri.org/IDBOprService/DeleteFileResponse")]
        void DeleteFile(string filePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/DeleteDirectory", ReplyAction="http://tempuri.org/IDBOprService/DeleteDirectoryResponse")]
        void DeleteDirectory(string filePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ReceiveFile", ReplyAction="http://tempuri.org/IDBOprService/ReceiveFileResponse")]
        bool ReceiveFile(System.IO.Stream stream);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/GetFilePath", ReplyAction="http://tempuri.org/IDBOprService/GetFilePathResponse")]
        string GetFilePath(string filePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/GetSetUpInfo", ReplyAction="http://tempuri.org/IDBOprService/GetSetUpInfoResponse")]
        string[] GetSetUpInfo(string type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ChkVersion", ReplyAction="http://tempuri.org/IDBOprService/ChkVersionResponse")]
        string[] ChkVersion(string type, string sb_version, string patchVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/CommonMethod", ReplyAction="http://tempuri.org/IDBOprService/CommonMethodResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(System.Data.CommandType))]
        [System.ServiceModel.ServiceKnownType(typeof(string[]))]
        [System.ServiceModel.ServiceKnownType(typeof(byte[]))]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object CommonMethod(string methodName, string systype, object[] pams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/CopyDLDBFile", ReplyAction="http://tempuri.org/IDBOprService/CopyDLDBFileResponse")]
        bool CopyDLDBFile(int qylx, string cpcode, string nsrdj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/ReadXML", ReplyAction="http://tempuri.org/IDBOprService/ReadXMLResponse")]
        string ReadXML();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDBOprService/SaveXML", ReplyAction="http://tempuri.org/IDBOprService/SaveXMLResponse")]
        bool SaveXML(string text);
    }
}
