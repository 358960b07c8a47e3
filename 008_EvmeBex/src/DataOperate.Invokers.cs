/*
 * Adapts untyped calls to the database service: each helper casts its object arguments to
 * IDBOprService and to string or object[], forwards them and returns the service result unchanged.
 * CopyDatabaseFile alone copies through the local CommonFunctions helper instead of the service.
 */
using System.Windows.Forms;
using ETRIMP_Common;
using EvmeBex.ETRIMP_ServiceReference;

namespace EvmeBex
{
    /// <summary>
    /// 增删改查数据库以及其他操作
    /// </summary>
    public partial class DataOperate:IDataOperate
    {
        /// <summary>
        /// The casts are direct, so an argument of the wrong type throws InvalidCastException,
        /// while a null argument passes through as null.
        /// </summary>
        internal static object InvokeGetFilePath(object service, object fileName)
        {
            return ((IDBOprService)service).GetFilePath((string)fileName);
        }

        internal static object InvokeGetSetUpInfo(object service, object key)
        {
            return ((IDBOprService)service).GetSetUpInfo((string)key);
        }

        /// <summary>
        /// The parameters argument must be an object array or null.
        /// </summary>
        internal static object InvokeCommonMethod(object service, object first, object second, object parameters)
        {
            return ((IDBOprService)service).CommonMethod((string)first, (string)second, (object[])parameters);
        }

        internal static object InvokeChkVersion(object service, object first, object second, object third)
        {
            return ((IDBOprService)service).ChkVersion((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// Unlike InvokeCopyDatabaseFile below, this copy does not use the service; mode is passed
        /// on unchanged.
        /// </summary>
        internal static bool CopyDatabaseFile(int mode, object source, object target)
        {
            return CommonFunctions.CopyDLDBFile(mode, (string)source, (string)target);
        }

        internal static bool InvokeCopyDatabaseFile(object service, int mode, object source, object target)
        {
            return ((IDBOprService)service).CopyDLDBFile(mode, (string)source, (string)target);
        }

        internal static object InvokeReadXml(object service)
        {
            return ((IDBOprService)service).ReadXML();
        }

        internal static bool InvokeSaveXml(object service, object xml)
        {
            return ((IDBOprService)service).SaveXML((string)xml);
        }
    }
}
