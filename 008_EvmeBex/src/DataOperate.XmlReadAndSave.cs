/*
 * Turns DataTable rows into typed objects by matching column names to property names, and reads or
 * saves the database structure as XML text through a remote service. ReadXML and SaveXML first
 * call TryOpenChannel. Inside an OperationContextScope they attach a CodeSecurity message header
 * that carries the login user name, or "guest", and then make the remote call. Both catch every
 * exception, set GlobalSystemParam.ErrServersMessage, and return an empty string or false. The
 * static constructor resets the static channelFactory and dbOprService fields to null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex.ETRIMP_ServiceReference;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ETRIMP_Common;
using Entities;

namespace EvmeBex
{
    /// <summary>
    /// 数据库操作
    /// </summary>
    public partial class DataOperate : IDataOperate
    {
        #region 属性
        /// <summary>
        /// Returns null for a null table. For each row it creates a T with
        /// Activator.CreateInstance, then fills each public property whose name matches a column.
        /// Properties with no matching column keep their default values.
        /// </summary>
        public IList<T> DataTableToList<T>(DataTable dataTable)
        {
            if (dataTable == null)
                return null;
            string fieldName = string.Empty;
            IList<T> tList = new List<T>();
            try
            {
                foreach (DataRow dr in dataTable.Rows)
                {
                    T t = Activator.CreateInstance<T>();
                    PropertyInfo[] propertys = t.GetType().GetProperties();

                    foreach (PropertyInfo pro in propertys)
                    {
                        fieldName = pro.Name;

                        if (dataTable.Columns.Contains(fieldName))
                        {
                            // Values are converted only when the column type differs from the
                            // property type. When the types match, the value is copied as is, and
                            // DBNull becomes null.
                            if (dataTable.Columns[fieldName].DataType != pro.PropertyType)
                            {
                                if (pro.PropertyType == typeof(DateTime?))
                                {
                                    if (dr[fieldName] != DBNull.Value)
                                    {
                                        // A stored date equal to 1900-01-01 counts as no date, so
                                        // a DateTime? property gets null instead of that value.
                                        if (dr[fieldName].Equals(new DateTime(1900, 1, 1)))
                                            pro.SetValue(t, null, null);
                                        else
                                        {
                                            pro.SetValue(t, dr[fieldName], null);
                                        }
                                    }
                                    else
                                    {
                                        pro.SetValue(t, null, null);
                                    }
                                }
                                else if (pro.PropertyType == typeof(decimal?))
                                {
                                    // A nullable decimal property is filled through
                                    // Convert.ToDecimal. For example, a double cell holding 2.5
                                    // becomes 2.5m, and DBNull becomes null.
                                    pro.SetValue(t, dr[fieldName] != DBNull.Value ? (decimal?)Convert.ToDecimal(dr[fieldName]) : null, null);
                                }
                                else
                                {
                                    // A DBNull cell becomes null; any other cell is converted to
                                    // the property type with Convert.ChangeType.
                                    var val = dr[fieldName] == DBNull.Value ? null : Convert.ChangeType(dr[fieldName], pro.PropertyType);
                                    pro.SetValue(t, val, null);
                                }
                            }
                            else
                            {
                                pro.SetValue(t, dr[fieldName] != DBNull.Value ? dr[fieldName] : null, null);
                            }

                        }
                    }
                    // A row is added only after all of its properties are set. An exception
                    // partway through a row drops that row and every row after it.
                    tList.Add(t);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "列名：");
            }

            // If an exception was caught and logged, this list holds only the rows converted
            // before the failure, not null.
            return tList;
        }

        /// <summary>
        /// 获取Sqlite 数据库结构 XML
        /// </summary>
        /// <returns></returns>
        public string ReadXML()
        {
            string text = "";

            if (!TryOpenChannel())
                return "";
            try
            {
                // *** Use Scoping for the Web Service Method Calls
                MessageHeader<string> session = default;
                MessageHeader forecast = default;

                // The scope makes OperationContext.Current refer to this channel, so the header
                // added below is sent only with calls made inside this using block.
                using (new OperationContextScope(dbOprService as IContextChannel))
                {
                    // An empty login name falls back to "guest", so the header always carries a
                    // non-empty user name.
                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username))
                    {
                        username = "guest";
                    }
                    session = new MessageHeader<string>(username); ;

                    forecast = session.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(forecast);

                    //执行远程服务器方法
                    text = (string)InvokeReadXml(dbOprService);
                }

                return text;
            }
            catch (Exception ex)
            {
                // Every failure, including one raised by the remote call itself, is reported as a
                // connection failure and returns an empty string.
                GlobalSystemParam.ErrServersMessage = "连接远程服务器失败！";
                return "";
            }
        }

        /// <summary>
        /// 保存 Sqlite 数据库结构
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool SaveXML(string text)
        {
            bool result = false;
            // If the channel cannot be opened, this returns false at once without setting
            // ErrServersMessage here.
            if (!TryOpenChannel())
                return false;
            try
            {


                // *** Use Scoping for the Web Service Method Calls
                MessageHeader<string> session = default;
                MessageHeader forecast = default;

                using (new OperationContextScope(dbOprService as IContextChannel))
                {

                    // The same user header as in ReadXML must be attached before the save call.
                    username = GlobalSystemParam.LoginUser.User_Name;

                    if (string.IsNullOrEmpty(username))
                    {
                        username = "guest";
                    }
                    session = new MessageHeader<string>(username);
                    forecast = session.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(forecast);
                    //执行远程服务器方法
                    result = InvokeSaveXml(dbOprService, text);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any exception during the save is reported as a connection failure and returns
                // false.
                GlobalSystemParam.ErrServersMessage = "连接远程服务器失败！";
                return false;
            }
        }

        #endregion


        #region 方法
        /// <summary>
        /// 静态构造
        /// </summary>
        static DataOperate()
        {
            // Both shared fields start as null until the channel is opened.
            channelFactory = null;
            dbOprService = null;
        }
        #endregion
    }
}
