// Members the FeedBackClassLibrary pieces use but that are declared nowhere: the obfuscator's one-line
// proxy helpers (declared here, as their uses need) and ConfigInit, which the constructor calls.
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        /// <summary>
        /// The field tables (jhOldField, HzSbFieldMap ...) are filled on first use by the Return*FieldDic
        /// methods; nothing further is set up here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigInit()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTabName(object dec) => ((Declare)dec).TabName;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDbfName(object dec) => ((Declare)dec).DbfName;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTabMean(object dec) => ((Declare)dec).TabMean;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDs(object dec) => ((Declare)dec).Ds;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ParseDateTime(object text) => Convert.ToDateTime(text);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ToInt(object text) => Convert.ToInt32((string)text);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QueryData(object dataOperate, object sql) => ((DataOperate)dataOperate).Query((string)sql);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendText(object buffer, object text) => ((StringBuilder)buffer).Append((string)text);
    }
}
