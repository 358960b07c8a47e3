namespace ETRIMP_Common
{
    /// <summary>
    /// 通用格式及片段(日期格式、SQL片段、服务器时间地址)
    /// </summary>
    public static class CommonGlobal
    {
        public const string Date_Format_SQLServer = "yyyy-MM-dd";
        public const string Date_Format_Day_SQLServer = "yyyy-MM-";
        public const string HA_DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public static string Mem_con_dstr = string.Empty;
        public static string Mem_endCon_dstr = string.Empty;
        public static string Server_Time_URL = string.Empty;
        public static string Three_DES_Prefix = string.Empty;

        public static string Three_DES_Crypt_Key
        {
            get { return GlobalSystemParam.Three_DES_Crypt_Key; }
        }
    }
}
