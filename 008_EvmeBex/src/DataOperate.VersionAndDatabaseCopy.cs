/*
 * Forwards named server operations, version checks and database-file copies to the remote service,
 * and runs paged queries against it. Most remote calls follow one sequence: TryOpenChannel, an
 * OperationContextScope, a CodeSecurity header carrying the login name (or a fixed fallback when
 * that name is empty), then the dbOprService call. On failure they store a message in
 * GlobalSystemParam.ErrServersMessage and return null, false or 0. CommonMethod also has a local
 * path, used when isNotServers is set, that dispatches a few method names to UpdateServersOperate.
 * CopyDLDBFile uses the login state to choose between a local CopyDatabaseFile and the remote
 * copy.
 */
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using ETRIMP_Common;
using EvmeBex.ETRIMP_ServiceReference;
using Microsoft.Win32;
using System;
using System.Linq;
namespace EvmeBex
{
    public partial class DataOperate : IDataOperate
    {
        public object CommonMethod(String username, string methodName, string systype = "", object[] pams = null)
        {
            if (!GlobalSystemParam.isNotServers)
            {
                if (!TryOpenChannel())
                {
                    return null;
                }

                try
                {
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        // Overwrites the username parameter, so the caller's value is never used;
                        // an empty login name falls back to a fixed name.
                        username = GlobalSystemParam.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                            username = "wsy"; MessageHeader<string> messageHeader = new MessageHeader<string>(username);
                        MessageHeader header;
                        {
                            header = messageHeader.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }
                        OperationContext.Current.OutgoingMessageHeaders.Add(header);
                        return dbOprService.CommonMethod(methodName, systype, pams);
                    }
                }
                catch (ActionNotSupportedException)
                {
                    GlobalSystemParam.ErrServersMessage = "服务端不支持此功能操作";
                    return null;
                }
                catch (Exception)
                {
                    GlobalSystemParam.ErrServersMessage = "请查看网络是否正常";
                    return null;
                }
            }

            // In local mode, names are matched exactly and case-sensitively. Each known name runs
            // on a new UpdateServersOperate, and every path returns null, including an unknown
            // name.
            if (methodName == "Record_qy_sb_ym")
            {
                new UpdateServersOperate().Record_qy_sb_ym(pams);
                return null;
            }

            if (methodName == "UpdSysInf")
            {
                new UpdateServersOperate().UpdSysInf(pams);
                return null;
            }

            if (methodName == "ZlzfDeleteOldDB")
            {
                // ZlzfDeleteOldDB maps to DelOldDB, and create_khdaFile below ignores pams.
                new UpdateServersOperate().DelOldDB(pams);
                return null;
            }

            if (methodName == "create_khdaFile")
            {
                new UpdateServersOperate().create_khdaFile();
                return null;
            }

            return null;
        }

        public string[] ChkVersion(String username, string type, string sb_version, string patchVersion)
        {
            // There is no isNotServers check, so this always uses the remote service; a channel
            // that cannot open returns null, the same as a failed call.
            if (!TryOpenChannel())
            {
                return null;
            }

            try
            {
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username))
                        username = "wsy"; MessageHeader<string> messageHeader = new MessageHeader<string>(username);
                    MessageHeader header;
                    {
                        header = messageHeader.GetUntypedHeader("CodeSecurity", "http://sep/");
                    }
                    OperationContext.Current.OutgoingMessageHeaders.Add(header);
                    return dbOprService.ChkVersion(type, sb_version, patchVersion);
                }
            }
            catch (ActionNotSupportedException)
            {
                GlobalSystemParam.ErrServersMessage = "服务端不支持此功能操作";
                return null;
            }
            catch (Exception)
            {
                GlobalSystemParam.ErrServersMessage = "请查看网络是否正常";
                return null;
            }
        }
        public bool CopyDLDBFile(int qylx, string cpcode, string nsrdj_no)
        {
            bool isAgentClient;
            // A local login, or a DL client login, copies locally; only other non-local logins
            // take the remote path. For example, ServerLogin with IsDLClientLogin false gives
            // isAgentClient true.
            if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.LocalLogin)
                isAgentClient = false;
            else
                isAgentClient = !GlobalSystemParam.IsDLClientLogin;

            if (!isAgentClient)
            {
                return CopyDatabaseFile(qylx, cpcode, nsrdj_no);
            }

            // The remote copy requires ServerLogin; any other status returns false here.
            if (GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.ServerLogin)
            {
                return false;
            }

            if (TryOpenChannel())
            {
                try
                {
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        // This call runs inside the scope without adding a CodeSecurity header.
                        return dbOprService.CopyDLDBFile(qylx, cpcode, nsrdj_no);
                    }
                }
                catch (Exception)
                {
                    GlobalSystemParam.ErrServersMessage = "请查看网络是否正常";
                    return false;
                }
            }

            username = GlobalSystemParam.LoginUser.User_Name;
            if (string.IsNullOrEmpty(username))
                username = "wsy"; MessageHeader<string> messageHeader = new MessageHeader<string>(username);
            MessageHeader header;
            {
                header
                    = messageHeader.GetUntypedHeader("CodeSecurity", "http://sep/");
            }
            OperationContext.Current.OutgoingMessageHeaders.Add(header);
            return dbOprService.CopyDLDBFile(qylx, cpcode, nsrdj_no);
        }

        private IList<T> QueryList<T>(String username, string sql)
        {
            // The username parameter is unused. The statement runs in
            // GlobalSystemParam.SeverBaseName, and only Tables[0] is converted, so the data set
            // must hold at least one table.
            var ds = dbOprService.ExecuteDataSet(GlobalSystemParam.SeverBaseName, sql, CommandType.Text);

            return DataTableToList<T>(ds.Tables[0]);
        }

        private IList<T> QueryPagedList<T>(String username, string selectColumnNames, string fromTableName, string whereStr, string orderStr, int oneGridCount, int pageNo, out int tableTotalCount)
        {

            // tableTotalCount is an out parameter, so every exit, including this one and the
            // catch, must assign it.
            if (!TryOpenChannel())
            {
                tableTotalCount = 0;
                return null;
            }
            try
            {
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    // Writes the shared username field rather than the parameter, which stays
                    // unused.
                    this.username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(this.username))
                        this.username = "wsy"; MessageHeader<string> messageHeader = new MessageHeader<string>(this.username);

                    MessageHeader header = messageHeader.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(header);
                    DataTable dt = new DataTable();

                    // Both statements start with "where 1=1", so the optional filter can always be
                    // added as " and ..." without checking whether a WHERE already exists.
                    StringBuilder countsql = new StringBuilder(string.Format("select count(1) from {0} where 1=1 ", fromTableName));
                    StringBuilder sql = new StringBuilder("select ");

                    sql.Append(String.IsNullOrWhiteSpace(selectColumnNames) ? string.Format("* from {0} where 1=1", fromTableName) : string.Format("{0} from {1} where 1=1 ", selectColumnNames, fromTableName));
                    if (!String.IsNullOrWhiteSpace(whereStr))
                    {
                        sql.Append(string.Format(" and {0} ", whereStr));
                        countsql.Append(string.Format(" and {0} ", whereStr));
                    }
                    // The total is counted with the filter only, before ordering and paging are
                    // added, so it covers all matching rows rather than just the page.
                    tableTotalCount = Convert.ToInt32(dbOprService.ExecuteScalar(GlobalSystemParam.SeverBaseName, countsql.ToString(), CommandType.Text));
                    if (!String.IsNullOrWhiteSpace(orderStr))
                    {
                        sql.Append(string.Format(" order by {0} ", orderStr));
                    }
                    // A pageNo of 0 or less with a positive page size fetches the first page. A
                    // positive pageNo skips (pageNo - 1) pages: pageNo 3 with 20 per page gives
                    // limit 20 offset 40. When neither case holds, no limit is added.
                    if (oneGridCount > 0 && pageNo <= 0)
                    {
                        sql.Append(string.Format(" limit {0} offset 0 ", oneGridCount));
                    }
                    if (pageNo > 0)
                    {
                        int offsetVal = (pageNo - 1) * oneGridCount;
                        sql.Append(string.Format(" limit {0} offset {1} ", oneGridCount, offsetVal));
                    }
                    // A null data set falls through to converting the empty dt, so the caller gets
                    // that conversion rather than null.
                    using (var ds = dbOprService.ExecuteDataSetTab(sql.ToString(), "", GlobalSystemParam.SeverBaseName))
                    {
                        if (ds != null)
                        {
                            return DataTableToList<T>(ds.Tables[0]);
                        }
                    }
                    return DataTableToList<T>(dt);
                }
            }
            catch (Exception)
            {
                GlobalSystemParam.ErrServersMessage = "请查看网络是否正常";
                tableTotalCount = 0;
                return null;
            }
        }
    }
}
