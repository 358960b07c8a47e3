/*
 * Shared date formats, a few writable global strings, and the table, column and message names used
 * for feedback import. The consts are compiled into callers. The static string fields start empty
 * and are public, so their values are whatever code assigns them at run time.
 */
namespace ETRIMP_Common
{
    /// <summary>
    /// 通用格式及片段(日期格式、SQL片段、服务器时间地址)
    /// </summary>
    public static class CommonGlobal
    {
        public const string Date_Format_SQLServer = "yyyy-MM-dd";
        /// <summary>
        /// Ends after the month, so a day number can be appended.
        /// </summary>
        public const string Date_Format_Day_SQLServer = "yyyy-MM-";
        public const string HA_DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public static string Mem_con_dstr = string.Empty;
        public static string Mem_endCon_dstr = string.Empty;
        public static string Server_Time_URL = string.Empty;
        public static string Three_DES_Prefix = string.Empty;

        /// <summary>
        /// Read from GlobalSystemParam on every access; no copy is kept here.
        /// </summary>
        public static string Three_DES_Crypt_Key
        {
            get { return GlobalSystemParam.Three_DES_Crypt_Key; }
        }

        #region 认证反馈(rdxx)导入：表、列名及提示(名称即其值)
        public const string CERT_NUMBER = "CERT_NUMBER";
        public const string DECLARE_STATUS = "DECLARE_STATUS";
        public const string ODS_AGENT_NO = "ODS_AGENT_NO";
        public const string ODS_NUMBER = "ODS_NUMBER";
        public const string SAVE_DATE_TIME = "SAVE_DATE_TIME";
        public const string OLD = "OLD";
        public const string NEW = "NEW";
        public const string Table_Seq_ID = "Table_Seq_ID";
        public const string TBC_FIELD_COPY_SEQ = "TBC_FIELD_COPY_SEQ";
        public const string TBC_FIELD_KEY = "TBC_FIELD_KEY";
        public const string TBC_FIELD_NAME = "TBC_FIELD_NAME";
        public const string TBC_FIELD_NEW_VALUE = "TBC_FIELD_NEW_VALUE";
        public const string TBC_FIELD_OLD_VALUE = "TBC_FIELD_OLD_VALUE";
        public const string TBC_FIELD_REMARK = "TBC_FIELD_REMARK";
        public const string TBC_FIELD_SEQ = "TBC_FIELD_SEQ";
        public const string TBC_FIELD_VALUE = "TBC_FIELD_VALUE";
        public const string TBC_TABLE_NAME = "TBC_TABLE_NAME";
        public const string Xml_Source_Column1 = "Xml_Source_Column1";
        public const string Xml_Source_Column2 = "Xml_Source_Column2";
        public const string Xml_Target_Column1 = "Xml_Target_Column1";
        public const string Xml_Target_Column2 = "Xml_Target_Column2";
        public const string ImportXMLFinished = "ImportXMLFinished";
        public const string ImportXMLException = "ImportXMLException";
        public const string Table_Name_rdxx = "rdxx";
        public const string Table_Name_authentication = "authentication";
        public const string Table_Name_filter_odsnumber = "filter_odsnumber";
        public const string Table_Name_xmlptr = "xmlptr";
        public const string Fk_Rdxx_Xml_FileName = "Fk_Rdxx.xml";
        /// <summary>
        /// An empty condition, unlike the other names in this region.
        /// </summary>
        public const string SaveDateTimeCondition = "";
        /// <summary>
        /// Same pattern as HA_DateTimeFormat; ShortTime matches Date_Format_SQLServer.
        /// </summary>
        public const string LongTime = "yyyy-MM-dd HH:mm:ss";
        public const string ShortTime = "yyyy-MM-dd";
        public const string NSBATime = "yyyyMMdd";
        public const string Space = " ";
        /// <summary>
        /// U+00A0 is a different character from Space, so ordinal comparisons between the two never
        /// match.
        /// </summary>
        public const string NonBreakingSpace = "\u00A0";
        #endregion
    }
}
