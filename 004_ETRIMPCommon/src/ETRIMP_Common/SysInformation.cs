/*
 * Holds process-wide settings and data in static fields that any code can read or overwrite. The
 * static constructor runs before the first use of the class. It sets the name constant, sets both
 * path strings to empty and creates both string lists, so these start non-null. The remaining
 * reference fields stay null until assigned.
 */
namespace ETRIMP_Common
{
    using static Entities.PlatFormEntities.SystemInfoEntities;
    using System.Collections.Generic;
    using System.Data;

    public class SysInformation
    {
        public static string UserName;
        public static string DeclarationSysName;
        public static SystemInfoEntity SysInfo;
        public static Entities.PlatFormEntities.SystemConfigurationEntity SysCfgInfo;
        public static string ycFKPath;
        public static bool DataReadyFlag = false;
        public static string SBPath;
        public static List<string> listSql_Fk;
        public static List<string> listCol;
        public static FkType fkType;
        public static DataSet dsMainMenu;
        public static DataTable dsSysData;

        /// <summary>
        /// 导入状态
        /// </summary>
        public static bool drzt = false;

        /// <summary>
        /// 是否外贸版
        /// </summary>
        public static bool IsWM
        {
            // True only for DeclareSystemType.ForeignTrade (1). It reads GlobalSystemParam on each
            // call rather than storing the result.
            get { return GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade; }
        }

        /// <summary>
        /// 报表标题：企业名称
        /// </summary>
        public static string GetSysTitle(SystemInfoEntity sysInfo)
        {
            // A null entity gives an empty title instead of throwing.
            return sysInfo == null ? string.Empty : sysInfo.Cpname;
        }

        /// <summary>
        /// 缺省的报表标题：系统标题
        /// </summary>
        public static string GetDefaultSysTitle(SystemInfoEntity sysInfo)
        {
            // The argument is not read: with null or any entity, the result is
            // GlobalSystemParam.SysTitle.
            return GlobalSystemParam.SysTitle;
        }

        static SysInformation()
        {
            DeclarationSysName = "DECLARATION_SYS_NAME";
            DataReadyFlag = false;
            SBPath = string.Empty;
            ycFKPath = string.Empty;
            listSql_Fk = new List<string>();
            listCol = new List<string>();
        }
    }
}
