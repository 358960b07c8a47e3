using System;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Names of the declaration-file tables, columns and XML elements that DeclarationDataBusinessLogic.CreateNewTableXml
    /// (Create_NewtabXml) reads; the class stands nowhere in the repository. Written from the callers: each
    /// table/column/element name holds its own name; the file-name pieces (PATH, XML, XML0000, JIN, BD06XML)
    /// are plain values that make the file name the code puts together (folder + BD01 + table + "_" + nnnn + ".xml").
    /// </summary>
    internal static class FileEnum
    {
        internal static class FileEnum229
        {
            public const string AOS = "AOS";
            public const string AUTH = "AUTH";
            public const string BB = "BB";
            public const string BB011 = "BB011";
            public const string BB021 = "BB021";
            public const string BB078 = "BB078";
            public const string BC = "BC";
            public const string BC012 = "BC012";
            public const string BC014 = "BC014";
            public const string BCK = "BCK";
            public const string BD01 = "BD01";
            public const string BG025 = "BG025";
            public const string BGP18 = "BGP18";
            public const string BGP18BZD023 = "BGP18BZD023";
            public const string BGP25OR26OR27 = "BGP25OR26OR27";
            public const string BGP25OR26OR27BZD023 = "BGP25OR26OR27BZD023";
            public const string BG_BIAOZHI = "BG_BIAOZHI";
            public const string BG_CODE = "BG_CODE";
            public const string BG_CONT_NUM = "BG_CONT_NUM";
            public const string BG_FILE_NAME = "BG_FILE_NAME";
            public const string BG_ITEM = "BG_ITEM";
            public const string BLRQ = "BLRQ";
            public const string BLSJ = "BLSJ";
            public const string BL_FILE = "BL_FILE";
            public const string BM012 = "BM012";
            public const string BM072 = "BM072";
            public const string BM076 = "BM076";
            public const string BM121 = "BM121";
            public const string BMY0000000000 = "BMY0000000000";
            public const string BZ047 = "BZ047";
            public const string BZD023 = "BZD023";
            public const string Bl_DATE = "Bl_DATE";
            public const string CK001 = "CK001";
            public const string FPRQ = "FPRQ";
            public const string GUOJIAQUYU = "GUOJIAQUYU";
            public const string HS009 = "HS009";
            public const string KONGZHI = "KONGZHI";
            public const string LIULISHIJIAN = "LIULISHIJIAN";
            public const string NICKNAME = "NICKNAME";
            public const string RGZYRQ = "RGZYRQ";
            public const string RK_NIAN = "RK_NIAN";
            public const string RK_SERIAL = "RK_SERIAL";
            public const string RK_YUE = "RK_YUE";
            public const string SB_CJSJ = "SB_CJSJ";
            public const string SB_SBSJ = "SB_SBSJ";
            public const string SERIAL = "SERIAL";
            public const string SPZONGLILUONGWEN = "SPZONGLILUONGWEN";
            public const string TSXY = "TSXY";
            public const string TYKYZYJGTYH = "TYKYZYJGTYH";
            public const string YIJIANGUOZU = "YIJIANGUOZU";
            public const string YSXMHH = "YSXMHH";
            public const string YW_CODE = "YW_CODE";
            public const string ZLEIBIE = "ZLEIBIE";
            public const string PATH = "\\";
            public const string XML = "_";
            public const string XML0000 = "_0000.xml";
            public const string JIN = ".xml";
            public const string BD06XML = "BD06.xml";
        }
    }

    /// <summary>Formats DeclarationDataBusinessLogic.CreateNewTableXml writes dates with (stands nowhere; the date-time form 011's sibling writer uses).</summary>
    internal static class StringEnum
    {
        public const string TypeString = "yyyy-MM-dd HH:mm:ss";
    }
}
