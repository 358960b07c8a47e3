// Names the DeclarationDataLogic pieces read from classes that stand nowhere in the repository; written from
// those call sites. Procedure names are the names the members carry; messages are plain texts.
using System;
using System.Data;
using EvmeBex;

namespace DradaZo
{
    /// <summary>Message prefixes of the declaration logic's logs.</summary>
    public static class MessageConst
    {
        public const string PrintFail = "打印失败：";
    }

    public static class CommonCryFunctions
    {
        /// <summary>True when <paramref name="text"/> does not hold <paramref name="part"/> (an empty text holds nothing).</summary>
        public static bool IsEmptyStr(string text, string part)
        {
            return string.IsNullOrEmpty(text) || text.IndexOf(part, StringComparison.Ordinal) < 0;
        }
    }

    /// <summary>Stored procedures of the online declaration database that DeclarationDataLogic.4 queries.</summary>
    public static class GenerateDBFProxy
    {
        public static class Procedures
        {
            public const string yh01_QT_P_CHECK_YHSB = "yh01_QT_P_CHECK_YHSB";
            public const string yhsb01_SELECT_BM = "yhsb01_SELECT_BM";
        }
    }

    /// <summary>Stored procedures the CA key check (DeclarationDataLogic.24) runs.</summary>
    public static class Time
    {
        public static class procedure
        {
            public const string Proc_GetDeptInfoByUserCode = "Proc_GetDeptInfoByUserCode";
        }
    }

    public static class SQLStr
    {
        /// <summary>Select of the BELMETRA_CLK01_20 declaration table; the caller appends its where clause.</summary>
        public static string Get_BELMETRA_CLK01_20()
        {
            return "select * from BELMETRA_CLK01_20";
        }
    }

    internal static class DeclarationDataOperateExtensions
    {
        /// <summary>
        /// Named queries of DeclarationDataLogic.7. Only the basic select pair is known (its twin in 003,
        /// DeclarationDataBusinessLogic.Sel_GetDataSet, spells the SQL); a name whose text stands nowhere gives null.
        /// </summary>
        internal static DataSet Get_DataSet(this DataOperate dataOperate, string sqlName, params object[] args)
        {
            switch (sqlName)
            {
                case "Query_Zwzc_Basic_V2":
                    return dataOperate.GetDataSet("SELECT * FROM " + args[0]);
                case "Query_Zwzc_Basic_V3":
                    return dataOperate.GetDataSet("SELECT * FROM " + args[0] + " WHERE " + args[1]);
                default:
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(new InvalidOperationException(sqlName), "DeclarationDataLogic.Get_DataSet");
                    return null;
            }
        }
    }
}

namespace DradaZo
{
    /// <summary>Column names of the serial dictionary: the declaration number column the numbering writes (the column SetDataDealWith_ZGRD selects beside the key).</summary>
    public static class SerialDicCodeValue
    {
        public const string Declare_sbno = "RowOrder_Sbr";
    }

    /// <summary>Declaration tables DeclarationDataLogic.19 updates by name (the comment there: "将ygd状态更新为2").</summary>
    public static class DeclareTables
    {
        public static class YGD
        {
            public const string TABLE_NAME = "ygd";
        }
    }
}
