/*
 * Runs SQL against SQLite database files through a nested data-access class: it opens a
 * password-protected connection, runs statements or queries, and closes everything again. Most
 * methods are one-shot: they first call SetAutoCommit(false) to roll back and free any batch left
 * open, open their own connection, and map failures to false, -1 or null. HasTable is the
 * exception: it keeps a connection, command and pendingTransaction in fields across calls, so
 * statements build up uncommitted until SetAutoCommit(true) commits them. The connection password
 * always comes from LoadPassword, and the static helpers at the end wrap single framework calls
 * behind object-typed signatures.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Runtime.CompilerServices;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        private partial class SqliteDataAccess : DataAccessBase
        {
            /// <summary>
            /// Runs every statement in strsql inside one transaction on a fresh connection built
            /// from the connectionString field, and returns true only if all of them ran and the
            /// commit succeeded. If any statement throws, the catch rolls back activeTransaction
            /// and returns false, so none of the statements take effect. SetAutoCommit runs before
            /// the try, so an exception from it reaches the caller instead of becoming false.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool HasTables(string[] strsql)
            {
                this.SetAutoCommit(false);
                SQLiteConnection sQLiteConnection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), this.connectionString));
                try
                {
                    // The password starts empty and LoadPassword overwrites it, so the connection
                    // always uses the configured database password.
                    string text = "";
                    this.LoadPassword(ref text);
                    SetConnectionPassword(sQLiteConnection, text);
                    // A new connection starts Closed, so in practice this check always opens it.
                    // The transaction below needs an open connection.
                    if (GetConnectionState(sQLiteConnection) == ConnectionState.Closed)
                    {
                        OpenConnection(sQLiteConnection);
                    }
                    this.activeTransaction = BeginTransaction2(sQLiteConnection);
                    SQLiteCommand sQLiteCommand = new SQLiteCommand(sQLiteConnection);
                    try
                    {
                        // One command object is reused for every statement, so each statement runs
                        // in the same transaction. An empty array commits an empty transaction and
                        // returns true.
                        for (int i = 0; i < strsql.Length; i++)
                        {
                            SetCommandText(sQLiteCommand, strsql[i]);
                            ExecuteNonQuery3(sQLiteCommand);
                        }
                        CommitTransaction(this.activeTransaction);
                        return true;
                    }
                    finally
                    {
                        if (sQLiteCommand != null)
                        {
                            DisposeObject(sQLiteCommand);
                        }
                    }
                }
                catch (Exception)
                {
                    RollbackTransaction(this.activeTransaction);
                    return false;
                }
                finally
                {
                    if (sQLiteConnection != null)
                    {
                        DisposeObject(sQLiteConnection);
                    }
                }
            }

            /// <summary>
            /// Ends the shared batch that HasTable opens: true commits pendingTransaction and false
            /// rolls it back. Either way, the finally block disposes the transaction, command and
            /// connection and sets all three fields to null, so the next HasTable call has to start
            /// a new batch. A commit or rollback failure is rethrown wrapped in an exception whose
            /// message comes from a resource string. Cleanup still runs first because it sits in
            /// the outer finally.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetAutoCommit(bool value)
            {
                try
                {
                    try
                    {
                        if (this.pendingTransaction != null)
                        {
                            if (value)
                            {
                                CommitTransaction(this.pendingTransaction);
                            }
                            else
                            {
                                RollbackTransaction(this.pendingTransaction);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Exception ex2 = ex;
                        throw new Exception((string)GetResourceString(2514), ex2);
                    }
                }
                finally
                {
                    // This cleanup runs even when pendingTransaction is null. That way a
                    // connection or command left without a transaction is still released.
                    if (this.pendingTransaction != null)
                    {
                        DisposeTransaction(this.pendingTransaction);
                    }
                    this.pendingTransaction = null;
                    if (this.command != null)
                    {
                        DisposeComponent(this.command);
                        this.command = null;
                    }
                    if (this.connection != null)
                    {
                        DisposeConnection(this.connection);
                        this.connection = null;
                    }
                }
            }

            /// <summary>
            /// Adds statements to a batch that stays open across calls. Value works as a batch key:
            /// while it matches lastQuery and a connection exists, the statements run in the
            /// existing transaction. A new key, or no connection, rolls back the previous batch
            /// through SetAutoCommit(false) and opens a new one. Nothing is committed here; the
            /// caller must call SetAutoCommit(true). For example, calling HasTable(s1, "a") and
            /// then HasTable(s2, "a") runs both s1 and s2 in one transaction. A later HasTable(s3,
            /// "b") discards both before running s3.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool HasTable(string[] strsql, string value)
            {
                try
                {
                    if (this.connection == null || StringNotEquals(this.lastQuery, value))
                    {
                        this.SetAutoCommit(false);
                        this.connection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), this.connectionString));
                        string sql = "";
                        this.LoadPassword(ref sql);
                        SetConnectionPassword(this.connection, sql);
                        if (GetConnectionState(this.connection) == ConnectionState.Closed)
                        {
                            OpenConnection(this.connection);
                        }
                        this.pendingTransaction = BeginTransaction2(this.connection);
                        this.command = new SQLiteCommand((SQLiteConnection)this.connection);
                        // lastQuery is recorded only after the connection, transaction and command
                        // have been set up. If setup fails, the next call rebuilds everything
                        // instead of reusing a half-built batch.
                        this.lastQuery = value;
                    }
                    for (int i = 0; i < strsql.Length; i++)
                    {
                        SetCommandText(this.command, strsql[i]);
                        ExecuteNonQuery3(this.command);
                    }
                    return true;
                }
                catch (Exception)
                {
                    // Any failure discards the whole batch, including statements from earlier
                    // successful calls with the same key, and clears the fields so the next call
                    // starts over.
                    RollbackTransaction(this.pendingTransaction);
                    if (this.pendingTransaction != null)
                    {
                        DisposeTransaction(this.pendingTransaction);
                        this.pendingTransaction = null;
                    }
                    if (this.command != null)
                    {
                        DisposeComponent(this.command);
                        this.command = null;
                    }
                    if (this.connection != null)
                    {
                        DisposeConnection(this.connection);
                        this.connection = null;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Builds a SQLiteParameter from a name and value and returns it as object. The result
            /// can go in a pam argument of the Execute methods.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public object ReadValue(string name, object value)
            {
                SQLiteParameter sQLiteParameter = new SQLiteParameter(name, value);
                return sQLiteParameter;
            }

            /// <summary>
            /// Returns a SQLiteParameter array of length max with every slot null, for the caller
            /// to fill. When that array is passed as pam, its runtime type matches the
            /// SQLiteParameter[] check, so the whole range is added in one call. A negative max
            /// throws OverflowException.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public object[] GetRowValues(int max)
            {
                SQLiteParameter[] sQLiteParameterArray = new SQLiteParameter[max];
                return sQLiteParameterArray;
            }

            /// <summary>
            /// Reads FrameworkInfomation.DBPassword on every call, so a change to it applies to the
            /// next connection opened.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void LoadPassword(ref string pwd)
            {
                pwd = FrameworkInfomation.DBPassword;
            }

            /// <summary>
            /// Sets the database password to the configured one. The argument is appended to the
            /// resource prefix as the connection-string tail; an empty string falls back to the
            /// connectionString field. The method then opens the connection with each candidate
            /// password in turn, stopping at the first that opens. Finally it changes the password
            /// to the value from LoadPassword. Any exception, including one from the change itself,
            /// returns false.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool UpdatePassWord(string oldPWD)
            {
                try
                {
                    if (StringEquals(oldPWD, ""))
                    {
                        oldPWD = (string)this.connectionString;
                    }
                    SQLiteConnection sQLiteConnection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), oldPWD));
                    try
                    {
                        string[] array = new string[1];
                        array[0] = (string)GetResourceString(2648);
                        for (int num = 0; num < array.Length; num++)
                        {
                            // A failed open is swallowed so the next candidate can be tried. With
                            // a single candidate, control simply falls through to the change step.
                            try
                            {
                                SetConnectionPassword(sQLiteConnection, array[num]);
                                if (GetConnectionState(sQLiteConnection) == ConnectionState.Closed)
                                {
                                    OpenConnection(sQLiteConnection);
                                }
                                break;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        string value = "";
                        this.LoadPassword(ref value);
                        ChangePassword2(sQLiteConnection, value);
                        return true;
                    }
                    finally
                    {
                        if (sQLiteConnection != null)
                        {
                            DisposeObject(sQLiteConnection);
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Runs one non-query on the database that CombinePath builds from DBName and
            /// connectionString, commits it, and returns the count from ExecuteNonQuery3. Any
            /// failure inside the try rolls back and returns -1, so callers must treat -1 as
            /// failure, not as a row count.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public int ExecuteUpdate(string DBName, string connectionString, string sqlString, params object[] pam)
            {
                this.SetAutoCommit(false);
                SQLiteConnection sQLiteConnection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), CombinePath(DBName, connectionString)));
                try
                {
                    string text = "";
                    this.LoadPassword(ref text);
                    SetConnectionPassword(sQLiteConnection, text);
                    if (GetConnectionState(sQLiteConnection) == ConnectionState.Closed)
                    {
                        OpenConnection(sQLiteConnection);
                    }
                    this.activeTransaction = BeginTransaction2(sQLiteConnection);
                    SQLiteCommand sQLiteCommand = new SQLiteCommand(sqlString, sQLiteConnection);
                    try
                    {
                        SetCommandTimeout(sQLiteCommand, 60);
                        // A params object[] argument can at run time be a SQLiteParameter[] (for
                        // example one from GetRowValues), thanks to array covariance. In that case
                        // the whole range is added at once. Otherwise each element is added one by
                        // one. A null or empty pam adds nothing.
                        if (pam != null && pam.Length > 0)
                        {
                            if (pam is SQLiteParameter[])
                            {
                                AddParameterRange(GetParameters(sQLiteCommand), (SQLiteParameter[])pam);
                            }
                            else
                            {
                                for (int i = 0; i < pam.Length; i++)
                                {
                                    AddParameter(GetParameters(sQLiteCommand), pam[i]);
                                }
                            }
                        }
                        int result = ExecuteNonQuery3(sQLiteCommand);
                        CommitTransaction(this.activeTransaction);
                        return result;
                    }
                    finally
                    {
                        if (sQLiteCommand != null)
                        {
                            DisposeObject(sQLiteCommand);
                        }
                    }
                }
                catch (Exception)
                {
                    RollbackTransaction(this.activeTransaction);
                    return -1;
                }
                finally
                {
                    if (sQLiteConnection != null)
                    {
                        DisposeObject(sQLiteConnection);
                    }
                }
            }

            /// <summary>
            /// Fills a new DataSet with the query result under tableName and returns it. The query
            /// runs without a transaction, because it only reads. SetAutoCommit sits inside the try
            /// here, so any failure, including cleanup of an open batch, returns null instead of
            /// throwing.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public DataSet ExecuteDataSetWithTable(string DBName, string connectionString, string sqlString, string tableName, params object[] pam)
            {
                try
                {
                    this.SetAutoCommit(false);
                    SQLiteConnection sQLiteConnection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), CombinePath(DBName, connectionString)));
                    try
                    {
                        string text = "";
                        this.LoadPassword(ref text);
                        SetConnectionPassword(sQLiteConnection, text);
                        if (GetConnectionState(sQLiteConnection) == ConnectionState.Closed)
                        {
                            OpenConnection(sQLiteConnection);
                        }
                        SQLiteCommand sQLiteCommand = new SQLiteCommand(sqlString, sQLiteConnection);
                        try
                        {
                            SetCommandTimeout(sQLiteCommand, 60);
                            // The adapter keeps a reference to this command object, so parameters
                            // added after it is created are still used when it fills the DataSet.
                            SQLiteDataAdapter sQLiteDataAdapter = new SQLiteDataAdapter(sQLiteCommand);
                            if (pam != null && pam.Length > 0)
                            {
                                if (pam is SQLiteParameter[])
                                {
                                    AddParameterRange(GetParameters(sQLiteCommand), (SQLiteParameter[])pam);
                                }
                                else
                                {
                                    for (int i = 0; i < pam.Length; i++)
                                    {
                                        AddParameter(GetParameters(sQLiteCommand), pam[i]);
                                    }
                                }
                            }
                            DataSet dataSet = new DataSet();
                            // A null or empty tableName is replaced by a fixed name from a
                            // resource string, so the result table always has a name.
                            if (tableName == null || StringEquals(tableName, ""))
                            {
                                tableName = (string)GetResourceString(2502);
                            }
                            FillDataSet(sQLiteDataAdapter, dataSet, tableName);
                            return dataSet;
                        }
                        finally
                        {
                            if (sQLiteCommand != null)
                            {
                                DisposeObject(sQLiteCommand);
                            }
                        }
                    }
                    finally
                    {
                        if (sQLiteConnection != null)
                        {
                            DisposeObject(sQLiteConnection);
                        }
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

            /// <summary>
            /// Returns the scalar from ExecuteScalar2. Only a null reference is replaced by the
            /// string "0", so any other value passes through unchanged. Failure anywhere, including
            /// in SetAutoCommit, returns null, which lets callers tell failure (null) apart from a
            /// missing value ("0").
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public object ExecuteScalarWithTable(string DBName, string connectionString, string sqlString, params object[] pam)
            {
                object value;
                try
                {
                    this.SetAutoCommit(false);
                    SQLiteConnection sQLiteConnection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), CombinePath(DBName, connectionString)));
                    try
                    {
                        string text = "";
                        this.LoadPassword(ref text);
                        SetConnectionPassword(sQLiteConnection, text);
                        if (GetConnectionState(sQLiteConnection) == ConnectionState.Closed)
                        {
                            OpenConnection(sQLiteConnection);
                        }
                        SQLiteCommand sQLiteCommand = new SQLiteCommand(sqlString, sQLiteConnection);
                        try
                        {
                            SetCommandTimeout(sQLiteCommand, 60);
                            if (pam != null && pam.Length > 0)
                            {
                                if (pam is SQLiteParameter[])
                                {
                                    AddParameterRange(GetParameters(sQLiteCommand), (SQLiteParameter[])pam);
                                }
                                else
                                {
                                    for (int i = 0; i < pam.Length; i++)
                                    {
                                        AddParameter(GetParameters(sQLiteCommand), pam[i]);
                                    }
                                }
                            }
                            object a = ExecuteScalar2(sQLiteCommand);
                            if (a != null)
                            {
                                value = a;
                            }
                            else
                            {
                                value = "0";
                            }
                        }
                        finally
                        {
                            if (sQLiteCommand != null)
                            {
                                DisposeObject(sQLiteCommand);
                            }
                        }
                    }
                    finally
                    {
                        if (sQLiteConnection != null)
                        {
                            DisposeObject(sQLiteConnection);
                        }
                    }
                }
                catch (Exception)
                {
                    value = null;
                }
                return value;
            }

            /// <summary>
            /// Works like HasTables, but builds the database location from DBName and
            /// connectionString instead of the field. The connectionString parameter hides the
            /// field of the same name in this method.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool UpdateRowsChecked(string DBName, string connectionString, string[] strsql)
            {
                this.SetAutoCommit(false);
                SQLiteConnection sQLiteConnection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), CombinePath(DBName, connectionString)));
                try
                {
                    string text = "";
                    this.LoadPassword(ref text);
                    SetConnectionPassword(sQLiteConnection, text);
                    if (GetConnectionState(sQLiteConnection) == ConnectionState.Closed)
                    {
                        OpenConnection(sQLiteConnection);
                    }
                    this.activeTransaction = BeginTransaction2(sQLiteConnection);
                    SQLiteCommand sQLiteCommand = new SQLiteCommand(sQLiteConnection);
                    try
                    {
                        for (int i = 0; i < strsql.Length; i++)
                        {
                            SetCommandText(sQLiteCommand, strsql[i]);
                            ExecuteNonQuery3(sQLiteCommand);
                        }
                        CommitTransaction(this.activeTransaction);
                        return true;
                    }
                    finally
                    {
                        if (sQLiteCommand != null)
                        {
                            DisposeObject(sQLiteCommand);
                        }
                    }
                }
                catch (Exception)
                {
                    RollbackTransaction(this.activeTransaction);
                    return false;
                }
                finally
                {
                    if (sQLiteConnection != null)
                    {
                        DisposeObject(sQLiteConnection);
                    }
                }
            }

            /// <summary>
            /// Returns the string that CryptoHelper.DecryptString yields for the given id, typed as
            /// object. Callers cast the result to string.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetResourceString(int Id)
            {
                return global::Resources.CryptoHelper.DecryptString(Id);
            }

            /// <summary>
            /// Casts both arguments to string, so a non-string argument throws
            /// InvalidCastException. string.Concat treats a null operand as empty.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object a, object b)
            {
                return string.Concat((string)a, (string)b);
            }

            /// <summary>
            /// Returns false, not an exception, when the path is null, empty or invalid.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool FileExists(object path)
            {
                return System.IO.File.Exists((string)path);
            }

            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetCurrentDomain()
            {
                return System.AppDomain.CurrentDomain;
            }

            /// <summary>
            /// Expects the AppDomain returned by GetCurrentDomain; any other object fails the cast.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetBaseDirectory(object currentDomain)
            {
                return ((System.AppDomain)currentDomain).BaseDirectory;
            }

            /// <summary>
            /// Parses the whole XML file into an XElement tree. A missing or malformed file throws.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object LoadXElement(object fileName)
            {
                return System.Xml.Linq.XElement.Load((string)fileName);
            }

            /// <summary>
            /// Uses the implicit string-to-XName conversion, which also parses a "{namespace}local"
            /// form. A null string yields null.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ToXName(object localName)
            {
                return (System.Xml.Linq.XName)(string)localName;
            }

            /// <summary>
            /// Returns null when the element has no attribute with that name. localName must
            /// already be an XName, for example one from ToXName.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAttribute(object node, object localName)
            {
                return ((System.Xml.Linq.XElement)node).Attribute((System.Xml.Linq.XName)localName);
            }

            /// <summary>
            /// A null attribute, such as one GetAttribute returned for a missing name, throws
            /// NullReferenceException here. Callers should check the result of GetAttribute before
            /// calling this.
            /// </summary>
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAttributeValue(object attribute)
            {
                return ((System.Xml.Linq.XAttribute)attribute).Value;
            }
        }
    }
}
