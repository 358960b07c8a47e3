namespace EvmeBex.ETRIMP_ServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DBOprServiceClient : System.ServiceModel.ClientBase<IDBOprService>, IDBOprService {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DBOprServiceClient() {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DBOprServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DBOprServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DBOprServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DBOprServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int ExecuteNonQuery(string serverBaseName, string commandText, System.Data.CommandType commandType) {
            return base.Channel.ExecuteNonQuery(serverBaseName, commandText, commandType);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ExecuteNonQueryList(string serverBaseName, string[] sqlStatements) {
            return base.Channel.ExecuteNonQueryList(serverBaseName, sqlStatements);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object ExecuteScalar(string serverBaseName, string commandText, System.Data.CommandType commandType) {
            return base.Channel.ExecuteScalar(serverBaseName, commandText, commandType);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object ExecuteScalar_tszy(string serverBaseName, string commandText) {
            return base.Channel.ExecuteScalar_tszy(serverBaseName, commandText);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object[] ExecuteReader(string serverBaseName, string commandText, System.Data.CommandType commandType) {
            return base.Channel.ExecuteReader(serverBaseName, commandText, commandType);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Data.DataSet ExecuteDataSet(string serverBaseName, string commandText, System.Data.CommandType commandType) {
            return base.Channel.ExecuteDataSet(serverBaseName, commandText, commandType);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Data.DataSet ExecuteToDataSet(string serverBaseName, string commandText) {
            return base.Channel.ExecuteToDataSet(serverBaseName, commandText);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Data.DataTable SelectPaging(out int recordOut, string serverBaseName, string tableName, string strColumns, string strWhere, string strOrder, int pageSize, int currentIndex) {
            return base.Channel.SelectPaging(out recordOut, serverBaseName, tableName, strColumns, strWhere, strOrder, pageSize, currentIndex);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Data.DataSet ExecuteDataSetTab(string sqlStr, string TabName, string serverBaseName) {
            return base.Channel.ExecuteDataSetTab(sqlStr, TabName, serverBaseName);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SQLiteSchema_Viewsc(string dbPath) {
            return base.Channel.SQLiteSchema_Viewsc(dbPath);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Data.DataSet ExecuteDataSet_L(string connectionString, string commandText, System.Data.CommandType commandType, string TabName) {
            return base.Channel.ExecuteDataSet_L(connectionString, commandText, commandType, TabName);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Flush(bool flag) {
            base.Channel.Flush(flag);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ExecuteNonQueryTab(string serverBaseName, string[] sqlStr, string tabName) {
            return base.Channel.ExecuteNonQueryTab(serverBaseName, sqlStr, tabName);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void IsConnection() {
            base.Channel.IsConnection();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.IO.Stream DownloadFileStream(string path, long offset, long count, string GUID) {
            return base.Channel.DownloadFileStream(path, offset, count, GUID);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CopyFile(string fromFile, string toFile, bool overwrite) {
            base.Channel.CopyFile(fromFile, toFile, overwrite);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteFile(string filePath) {
            base.Channel.DeleteFile(filePath);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteDirectory(string filePath) {
            base.Channel.DeleteDirectory(filePath);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ReceiveFile(System.IO.Stream stream) {
            return base.Channel.ReceiveFile(stream);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetFilePath(string filePath) {
            return base.Channel.GetFilePath(filePath);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetSetUpInfo(string type) {
            return base.Channel.GetSetUpInfo(type);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] ChkVersion(string type, string sb_version, string patchVersion) {
            return base.Channel.ChkVersion(type, sb_version, patchVersion);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object CommonMethod(string methodName, string systype, object[] pams) {
            return base.Channel.CommonMethod(methodName, systype, pams);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CopyDLDBFile(int qylx, string cpcode, string nsrdj) {
            return base.Channel.CopyDLDBFile(qylx, cpcode, nsrdj);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ReadXML() {
            return base.Channel.ReadXML();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SaveXML(string text) {
            return base.Channel.SaveXML(text);
        }
    }
}
