/*
 * Thin wrappers cast untyped object arguments to System.Data.SQLite, ADO.NET, ping and encoding
 * types and forward one call each; a small gateway built on them runs SQL through a SQLite-backed
 * provider. DatabaseQueryHelper builds query text from strings returned by
 * Resources.CryptoHelper.DecryptString plus quote-escaped caller values, then hands it to
 * DatabaseGateway. When FrameworkInfomation.Remote is set, DatabaseGateway returns null or -2
 * without touching the database. DatabaseGateway's static constructor creates the single shared
 * provider before any of its query methods first runs. NetworkChecker pings up to three looked-up
 * hosts in turn, and BusinessDataBiz asks wininet for the machine's connection state.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        private partial class SqliteDataAccess : DataAccessBase
        {
            /// <summary>
            /// Each wrapper below casts its object arguments to the concrete type and makes one
            /// call, so passing the wrong type throws InvalidCastException at the cast rather than
            /// inside the library; NoInlining keeps every wrapper a separate call frame.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetConnectionPassword(object o, object p)
            {
                ((System.Data.SQLite.SQLiteConnection)o).SetPassword((String)p);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static System.Data.ConnectionState GetConnectionState(object o)
            {
                // State is read from the DbConnection base, so any ADO.NET connection works here,
                // not only a SQLite one.
                return ((System.Data.Common.DbConnection)o).State;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void OpenConnection(object o)
            {
                ((System.Data.Common.DbConnection)o).Open();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object BeginTransaction2(object o)
            {
                // Needs an SQLiteConnection specifically; the returned transaction comes back as
                // object and is finished through CommitTransaction or RollbackTransaction, then
                // DisposeTransaction.
                return ((System.Data.SQLite.SQLiteConnection)o).BeginTransaction();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetCommandTimeout(object o, int p)
            {
                ((System.Data.Common.DbCommand)o).CommandTimeout = p;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetParameters(object o)
            {
                // Returns the live parameter collection, so AddParameter and AddParameterRange
                // called on it change the command itself.
                return ((System.Data.SQLite.SQLiteCommand)o).Parameters;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddParameterRange(object o, object p)
            {
                ((System.Data.SQLite.SQLiteParameterCollection)o).AddRange((System.Data.SQLite.SQLiteParameter[])p);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddParameter(object o, object p)
            {
                // DbParameterCollection.Add returns the index at which the parameter was placed,
                // e.g. 0 for the first one added.
                return ((System.Data.Common.DbParameterCollection)o).Add(p);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ExecuteNonQuery3(object o)
            {
                // The result is the row count reported by the provider for the statement, not a
                // success flag.
                return ((System.Data.Common.DbCommand)o).ExecuteNonQuery();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CommitTransaction(object o)
            {
                ((System.Data.Common.DbTransaction)o).Commit();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeObject(object o)
            {
                ((System.IDisposable)o).Dispose();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RollbackTransaction(object o)
            {
                ((System.Data.Common.DbTransaction)o).Rollback();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringEquals(object o, object p)
            {
                // Uses the string == operator, an ordinal value comparison: two nulls compare
                // equal, and null never equals "".
                return (String)o == (String)p;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int FillDataSet(object o, object p, object y)
            {
                // Fill loads rows into the table named by y inside the DataSet, creating it when
                // absent, and returns the number of rows added.
                return ((System.Data.Common.DbDataAdapter)o).Fill((System.Data.DataSet) p, (String) y);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ExecuteScalar2(object o)
            {
                // ExecuteScalar yields the first column of the first row, or null when the result
                // set is empty.
                return ((System.Data.Common.DbCommand)o).ExecuteScalar();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetCommandText(object o, object p)
            {
                ((System.Data.Common.DbCommand)o).CommandText = (String)p;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeTransaction(object o)
            {
                ((System.Data.Common.DbTransaction)o).Dispose();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeComponent(object o)
            {
                ((System.ComponentModel.Component)o).Dispose();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeConnection(object o)
            {
                ((System.Data.SQLite.SQLiteConnection)o).Dispose();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringNotEquals(object o, object p)
            {
                // Exact negation of StringEquals, including its null handling.
                return (String) o != (String) p;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ChangePassword2(object o, object p)
            {
                ((System.Data.SQLite.SQLiteConnection)o).ChangePassword((String)p);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CombinePath(object o, object p)
            {
                // Path.Combine returns the second part unchanged when it is already a rooted path,
                // e.g. "C:\a" with "D:\b" gives "D:\b".
                return System.IO.Path.Combine((String)o, (String)p);
            }
        }
        /// <summary>
        /// Builds SQL text and runs it through DatabaseGateway; every fixed fragment comes from
        /// LookupString by index, so only the caller-supplied values vary between calls.
        /// </summary>
        private class DatabaseQueryHelper
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static System.Data.DataSet LoadDataSet()
            {
                // The whole statement text is a looked-up string; the result is null when the
                // gateway is in remote mode.
                String sql = (String)LookupString(2716);
                return DatabaseGateway.QueryDataSet(sql);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static String GetConfigValue(object appid)
            {
                // Only builds a string from two looked-up fragments around appid; nothing is sent
                // to the database here.
                String value = (String)ConcatThree(LookupString(2774), appid, LookupString(2852));
                return value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static String BuildAndRunQuery(object sql, object ToUser, String DateTimeValue = "")
            {
                // The sql argument is inserted as given, while ToUser passes through EscapeSqlText
                // first, so a value like O'Neil enters the text as O''Neil.
                String query = (String)ConcatFour(LookupString(2962), sql, LookupString(2980), EscapeSqlText(ToUser));
                // The default "" gives length 0 and skips the extra clause; a null DateTimeValue
                // would throw NullReferenceException inside GetStringLength.
                if (GetStringLength(DateTimeValue) > 0)
                    query = (String)ConcatThree(query, LookupString(2996), EscapeSqlText(DateTimeValue));
                // QueryScalar returns null in remote mode, and ExecuteScalar can return null when
                // no row matches, so Convert.ToString returns an empty string in either case.
                return Convert.ToString(DatabaseGateway.QueryScalar(query));
            }
            /// <summary>
            /// Doubles each single quote so a value stays inside a SQL string literal; null is
            /// returned as null, and concatenation then treats it as empty text.
            /// </summary>
            private static String EscapeSqlText(object value)
            {
                String text = (String)value;
                return text == null ? null : text.Replace("'", "''");
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object LookupString(int index)
            {
                // Every fixed text fragment in this class comes from this lookup; the integer
                // indexes must match entries that CryptoHelper can resolve.
                return global::Resources.CryptoHelper.DecryptString(index);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatThree(object o, object p, object y)
            {
                // String concatenation treats null parts as empty, so a null argument yields the
                // other parts joined.
                return (String)o + (String)p + (String)y;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ConcatFour(object o, object p, object y, object z)
            {
                return (String)o + (String)p + (String)y + (String)z;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetStringLength(object o)
            {
                // Throws NullReferenceException for null, so callers must pass at least an empty
                // string.
                return ((String)o).Length;
            }
        }
        /// <summary>
        /// Static gateway holding the one provider instance; each query method checks remote mode
        /// first and otherwise forwards to that provider through the DataAccessBase type.
        /// </summary>
        private class DatabaseGateway
        {
            /// <summary>
            /// Assigned once by the static constructor and typed as object, so every use casts it
            /// back to DataAccessBase.
            /// </summary>
            private static object provider;
            public static object UserName;
            public static object ServerBaseName;
            public static object SqlStatement;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static DatabaseGateway()
            {
                // A throwaway instance exists only to call the instance method that fills the
                // static field; the static constructor runs before the first static member access,
                // so provider is set before any query.
                new DatabaseGateway().InitializeProvider();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void InitializeProvider()
            {
                provider = new SqliteDataAccess();
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static System.Data.DataSet QueryDataSet(object sqlStr, params object[] pam)
            {
                // Passes an empty table name, leaving table naming to the provider's
                // ExecuteDataSet.
                return QueryDataSetWithTable(sqlStr, "", pam);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static System.Data.DataSet QueryDataSetWithTable(object sqlStr, String TabName = "", params object[] pam)
            {
                // Remote mode short-circuits to null, so callers must handle a null DataSet.
                if (IsRemoteMode())
                    return null;
                return ((DataAccessBase)provider).ExecuteDataSet((String)sqlStr, TabName, pam);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static object QueryScalar(object sqlStr, params object[] pam)
            {
                if (IsRemoteMode())
                    return null;
                return ((DataAccessBase)provider).ExecuteScalar((String)sqlStr, pam);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static int ExecuteNonQuery4(object sqlStr, params object[] pam)
            {
                // -2 marks the remote-mode skip, a value the provider path's row counts are not
                // shown to return.
                if (IsRemoteMode())
                    return -2;
                return ((DataAccessBase)provider).ExecuteNonQuery2((String)sqlStr, pam);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsRemoteMode()
            {
                // Read on every query call, so a change to FrameworkInfomation.Remote takes effect
                // on the next query without rebuilding the provider.
                return FrameworkInfomation.Remote;
            }
            /// <summary>
            /// Delegate shapes that add a user name and server base name in front of the usual SQL
            /// text and parameters.
            /// </summary>
            public delegate object QueryDelegate(String username, String serverBaseName, String sqlStr, params object[] pam);
            public delegate int NonQueryDelegate(String username, String serverBaseName, String sqlStr, params object[] pam);
            public delegate System.Data.DataSet DataSetQueryDelegate(String username, String serverBaseName, String sqlStr, String TabName = "", params object[] pam);

        }
        private class CheckException : Exception
        {
            /// <summary>
            /// Holds the message text separately from the base Exception, which these constructors
            /// leave with its default message.
            /// </summary>
            private object detail;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public string GetDetail()
            {
                return (String)detail;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetDetail(string value)
            {
                detail = value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CheckException()
            {
                detail = string.Empty;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CheckException(string message)
            {
                detail = string.Empty;
                // The message is stored only through SetDetail, so it is read back with GetDetail
                // rather than Exception.Message.
                SetDetail(message);
            }
        }
        private class NetworkChecker
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static bool CheckNetworkAvailable()
            {
                bool available = default(bool);
                try
                {
                    // The || operators stop at the first host that answers, so later hosts are
                    // pinged only when earlier ones fail, at most three pings.
                    available = IsPingSuccessful(LookupObject(3014))
                        || IsPingSuccessful(LookupObject(3044))
                        || IsPingSuccessful(LookupObject(3074));
                }
                catch {available = false;}
                return available;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static bool PingHost(object ip)
            {
                try
                {
                    System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                    System.Net.NetworkInformation.PingOptions options = new System.Net.NetworkInformation.PingOptions();
                    // DontFragment asks that the echo packet not be split along the route.
                    SetDontFragment(options, true);
                    String data = "";
                    // UTF8 bytes of an empty string give a zero-length payload, so the echo
                    // carries no data.
                    byte[] buffer = (byte[])GetBytes2(GetUtf8Encoding(), data);
                    // Milliseconds to wait for a reply before Send reports a timeout status
                    // instead of success.
                    int timeout = 120;
                    System.Net.NetworkInformation.PingReply reply = (System.Net.NetworkInformation.PingReply)SendPing(ping, ip, timeout, buffer, options);
                    String status = GetPingStatus(reply).ToString();
                    // The reply status name, such as the IPStatus text, is compared by exact
                    // ordinal string match against a looked-up value.
                    return StringEquals(status, LookupObject(3104));
                }
                catch (Exception)
                {return false;}
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static int ParseIntOrZero(object str)
            {
                // Only the exact empty string maps to 0; null fails this check and Int32.Parse
                // then throws ArgumentNullException, while text like "12a" throws FormatException.
                if (StringEquals(str, ""))
                    return 0;
                return ParseInt(str);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object LookupObject(int index)
            {
                // Same lookup as DatabaseQueryHelper.LookupString; the indexes name host addresses
                // and the expected status text.
                return global::Resources.CryptoHelper.DecryptString(index);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsPingSuccessful(object ip)
            {
                return PingHost(ip);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetDontFragment(object o, bool p)
            {
                ((System.Net.NetworkInformation.PingOptions)o).DontFragment = p;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetUtf8Encoding()
            {
                return System.Text.Encoding.UTF8;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetBytes2(object o, object p)
            {
                return ((System.Text.Encoding)o).GetBytes((String)p);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object SendPing(object o, object p, int y, object z, object aa)
            {
                // Ping.Send blocks the calling thread for up to the timeout, 120 ms per host from
                // PingHost.
                return ((System.Net.NetworkInformation.Ping)o).Send((String)p,(int)y,(byte[])z,(System.Net.NetworkInformation.PingOptions)aa);
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static System.Net.NetworkInformation.IPStatus GetPingStatus(object o)
            {
                return ((System.Net.NetworkInformation.PingReply)o).Status;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool StringEquals(object o, object p)
            {
                return (String) o == (String) p;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ParseInt(object o)
            {
                // Int32.Parse uses the current culture and accepts surrounding whitespace, e.g. "
                // 42 " gives 42.
                return Int32.Parse((String)o);
            }
        }
        /// <summary>
        /// Static slots shared by every caller in the process, with no locking shown around them.
        /// </summary>
        private class ConfigState
        {
            public static object CachedValue;
            public static object PendingValue;
            public static bool IsInitialized;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static ConfigState()
            {
                // Sets the bool explicitly even though a static bool already starts as false.
                IsInitialized = false;
            }
        }

        public partial class BusinessDataBiz
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static bool IsConnectedInternet()
            {
                int flags =0;
                // The connection-type flags are written to flags but never read; only the boolean
                // result decides the return value.
                if (InternetGetConnectedState(out flags, 0))
                    return true;
                return false;
            }
            /// <summary>
            /// Resolves InternetGetConnectedState from wininet.dll at the first call; the second
            /// argument is passed as 0.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("wininet", EntryPoint="InternetGetConnectedState")] 
            private static extern bool InternetGetConnectedState(out int p0, int p1);
        }
    }
}
