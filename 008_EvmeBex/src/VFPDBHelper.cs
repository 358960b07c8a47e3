/*
 * Runs SQL against a Visual FoxPro data source through OLE DB, reusing one connection and one
 * command object across every call. Each public method opens the connection through ConnectDB,
 * sets the command text and parameters, executes, and closes the connection in its finally block,
 * so nothing stays open between calls. Failures are logged and turned into a fallback return value
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Diagnostics;
using ETRIMP_Common;

namespace EvmeBex
{
    public class VFPDBHelper
    {
        private OleDbConnection Cn;
        private OleDbCommand Cmd;
        private OleDbDataAdapter Da;

        public VFPDBHelper(string path)
        {
            // path becomes the Data Source of the VFPOLEDB provider; the connection is not opened
            // here.
            string strCon = string.Format(@"Provider=VFPOLEDB.1;Data Source={0}", path);
            Cn = new OleDbConnection(strCon);
            Cmd = Cn.CreateCommand();
        }

        public int ExecuteNonQuery(string sqlStr, params object[] pam)
        {
            try
            {
                ConnectDB();
                Cmd.CommandText = sqlStr;
                // Parameters left on the shared command by the previous call are removed before
                // new ones are added.
                Cmd.Parameters.Clear();

                if (pam != null && pam.Length > 0)
                {
                    // The cast works only when the caller passes an OleDbParameter[] as the array
                    // itself; separate arguments arrive as an object[], the cast throws, and
                    // control goes to the catch below.
                    Cmd.Parameters.AddRange((OleDbParameter[])pam);
                }

                var result = Cmd.ExecuteNonQuery();

                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "VFP DB");
                // A failure is logged and reported as 0, the same value as a statement that
                // affects no rows.
                return 0;
            }
            finally
            {
                Cn.Close();
            }
        }
        /// <summary>
        /// Runs the statements in order on one open connection and returns how many finished; with
        /// three statements where the second throws, result is 1 and that is returned. No
        /// transaction is started here, so completed statements are not rolled back.
        /// </summary>
        public int ExecuteNonQuery(string[] sqlStr)
        {
            int result = 0;
            var str = string.Empty;
            result = 0;
            try
            {
                ConnectDB();
                Cmd.Parameters.Clear();
                for (int i = 0; i < sqlStr.Length; i++)
                {

                    Cmd.CommandText = sqlStr[i];
                    str = sqlStr[i];
                    Cmd.ExecuteNonQuery();
                    result = i + 1;
                }
                // Every statement ran, so the count equals the array length; an empty array
                // returns 0.
                return sqlStr.Length;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "VFP DB");
                return result;
            }
            finally
            {
                Cn.Close();
            }
        }
        public object ExecuteScalar(string sqlStr, params object[] pam)
        {
            try
            {
                ConnectDB();
                Cmd.CommandText = sqlStr;
                Cmd.Parameters.Clear();

                if (pam != null && pam.Length > 0)
                {
                    Cmd.Parameters.AddRange((OleDbParameter[])pam);
                }

                // ExecuteScalar gives the first column of the first row, or null when there are no
                // rows.
                var result = Cmd.ExecuteScalar();

                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "VFP DB");
                // On failure a boxed int 0 is returned, whatever type the query would yield.
                return 0;
            }
            finally
            {
                Cn.Close();
            }
        }

        public DataSet ExecuteDataSet(string sqlStr, string tabName, params object[] pam)
        {
            try
            {
                ConnectDB();
                Cmd.CommandText = sqlStr;
                Cmd.Parameters.Clear();
                // The adapter wraps the shared command, so parameters added after this line still
                // apply when Fill runs.
                Da = new OleDbDataAdapter(Cmd);

                if (pam != null && pam.Length > 0)
                {
                    Cmd.Parameters.AddRange((OleDbParameter[])pam);
                }

                DataSet result = new DataSet();

                // A null or empty name falls back to Tab1 as the table name Fill uses.
                if (tabName == null || tabName == "" || tabName == string.Empty)
                {
                    tabName = "Tab1";
                }

                Da.Fill(result, tabName);

                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "VFP DB");
                // Callers get null rather than an empty DataSet when the query fails.
                return null;
            }
            finally
            {
                Cn.Close();
            }
        }

        public DataSet ExecuteUserDefinedQueryString(string sqlStr, string tabName, params object[] pam)
        {
            return ExecuteDataSet(sqlStr, tabName, pam);
        }

        private void ConnectDB()
        {
            try
            {
                // Only a Closed connection is opened; any other state is left as it is.
                if (Cn.State == ConnectionState.Closed)
                    Cn.Open();
            }
            catch (System.InvalidOperationException)
            {
                // When opening throws, msiexec is started with the arguments shown. The code then
                // waits two seconds and tries Open once more. Process.Start does not wait for
                // msiexec, and an exception from this second Open reaches the calling method's
                // catch.
                Process.Start("msiexec", "/piaby741 /qn ADDLOCAL=VFPOLEDB");
                if (Cn.State == ConnectionState.Closed)
                {
                    System.Threading.Thread.Sleep(2000);
                    Cn.Open();
                }
            }
            catch (System.Runtime.InteropServices.SEHException)
            {
                // The same recovery path applies to a native SEH failure raised while opening.
                Process.Start("msiexec", "/piaby741 /qn ADDLOCAL=VFPOLEDB");
                if (Cn.State == ConnectionState.Closed)
                {
                    System.Threading.Thread.Sleep(2000);
                    Cn.Open();
                }
            }
        }

    }
}
