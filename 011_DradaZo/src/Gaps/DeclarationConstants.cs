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

    /// <summary>Stored procedures of the online declaration database that DeclarationDataLogic.PathAndZip queries.</summary>
    public static class GenerateDBFProxy
    {
        public static class Procedures
        {
            public const string yh01_QT_P_CHECK_YHSB = "yh01_QT_P_CHECK_YHSB";
            public const string yhsb01_SELECT_BM = "yhsb01_SELECT_BM";
        }
    }

    /// <summary>Stored procedures the CA key check (DeclarationDataLogic.CryptSign) runs.</summary>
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
        /// Named queries of DeclarationDataLogic.ControlData. Only the basic select pair is known (its twin in 003,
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

    /// <summary>Declaration tables DeclarationDataLogic.DeclarationWzf updates by name (the comment there: "将ygd状态更新为2").</summary>
    public static class DeclareTables
    {
        public static class YGD
        {
            public const string TABLE_NAME = "ygd";
        }
    }
    /// <summary>
    /// Table, title, field and mode names of the supplementary declarations (DeclarationDataLogic.OtherDeclare OtherDeclare).
    /// Nothing in the repository reveals them; as the other constant classes, each name holds itself.
    /// </summary>
    public static class DataConstants
    {
        public const string BasicInfoDataTitle = "BasicInfoDataTitle";
        public const string BasicInfoDataYQSB = "BasicInfoDataYQSB";
        public const string BasicInfoDataYQSB_SC = "BasicInfoDataYQSB_SC";
        public const string BasicInfoOrderField = "BasicInfoOrderField";
        public const string BasicInfoScField = "BasicInfoScField";
        public const string BasicInfoWmField = "BasicInfoWmField";
        public const string DBTS_SB = "DBTS_SB";
        public const string DBTS_SBData = "DBTS_SBData";
        public const string DBTS_SBListTitle = "DBTS_SBListTitle";
        public const string DBTS_SBTitle = "DBTS_SBTitle";
        public const string FPHTSJ = "FPHTSJ";
        public const string FPHTSJOrderField = "FPHTSJOrderField";
        public const string FPHTSJSB_YCSB = "FPHTSJSB_YCSB";
        public const string FlagPcMc = "FlagPcMc";
        public const string FsInfoDataNAME = "FsInfoDataNAME";
        public const string FsInfoDataTitle = "FsInfoDataTitle";
        public const string FsInfoOrderField = "FsInfoOrderField";
        public const string PackingListInfoDataYQSB = "PackingListInfoDataYQSB";
        public const string PackingListOrderField = "PackingListOrderField";
        public const string PackingListScField = "PackingListScField";
        public const string PackingListWmField = "PackingListWmField";
        public const string SH_WQRYSB_YCSB = "SH_WQRYSB_YCSB";
        public const string SH_WQR_Data = "SH_WQR_Data";
        public const string TablFPHTSJ = "TablFPHTSJ";
        public const string TablFPHTSJData = "TablFPHTSJData";
        public const string TablFPHTSJSave = "TablFPHTSJSave";
        public const string TableBasicInfoData = "TableBasicInfoData";
        public const string TableDBTS_SB = "TableDBTS_SB";
        public const string TableDBTS_SBData = "TableDBTS_SBData";
        public const string TableDBTS_SBList = "TableDBTS_SBList";
        public const string TableFsInfo = "TableFsInfo";
        public const string TableNameBasicInfoData = "TableNameBasicInfoData";
        public const string TableNameDBTS = "TableNameDBTS";
        public const string TableNameDBTSData = "TableNameDBTSData";
        public const string TableNameDBTS_SB = "TableNameDBTS_SB";
        public const string TableNameDBTS_SBList = "TableNameDBTS_SBList";
        public const string TableNameFPHTSJ = "TableNameFPHTSJ";
        public const string TableNameFsInfo = "TableNameFsInfo";
        public const string TableNameSH_WQR = "TableNameSH_WQR";
        public const string TableNameSumData = "TableNameSumData";
        public const string TableName_SH_WQR_Data = "TableName_SH_WQR_Data";
        public const string TablePackingListInfoData = "TablePackingListInfoData";
        public const string TableSH_WQR_Data = "TableSH_WQR_Data";
        public const string TableSH_WQR_DataSC = "TableSH_WQR_DataSC";
        public const string TableSumData = "TableSumData";
        public const string WUXXSB_YCSB = "WUXXSB_YCSB";
        public const string WuxxDataNAME = "WuxxDataNAME";
        public const string XXCXSB_YCSB = "XXCXSB_YCSB";
        public const string XXCXSB_YSB = "XXCXSB_YSB";
        public const string YQSB_SB = "YQSB_SB";
        public const string applyNo = "applyNo";
        public const string applyseqNo = "applyseqNo";
        /// <summary>the query of the configured declaration folder; nothing reveals its table, so it answers no row
        /// (OtherDeclare then passes an empty folder on, as it does for an empty answer)</summary>
        public const string configPath_only = "select '' where 1 = 0";
        public const string seqNo = "seqNo";
    }
}
