// Settings of the cloud backup that the CloudBackupLogic pieces read from OSSParam and that stand
// nowhere in the repository. Each has the plainest value that keeps its callers working:
// texts of the log lines, the OSS key parts, the names of the local
// settings file and of its nodes.
namespace DradaZo
{
    public partial class OSSParam
    {
        /// <summary>Log text of a failed batch step; {0} = its result code.</summary>
        public const string BatchResultMsg = "云备份批量处理失败 ‘{0}’";
        /// <summary>Log heading of an OSS failure.</summary>
        public const string ExceptionHead = "云备份OSS操作异常";
        /// <summary>Log text of a failed cloud-account request; {0} = its result code.</summary>
        public const string BackCloudErr = "获取云账号失败 ‘{0}’";
        public const string UpdateConfigAppSettingErr = "更新云备份配置文件失败";
        public const string SaveCloudPwdErr = "保存云账号密码失败：";
        public const string TempFloderPathErr = "获取云备份临时目录失败";

        /// <summary>Separator of the parts of an OSS object key (as GenCloudFileName joins them).</summary>
        public const string DirSplit = "/";
        /// <summary>The folder of the cloud backup: the temporary folder ("cloud文件夹" that ClearTempFloder empties) and the last part of a year's key.</summary>
        public const string Dir = "cloud";
        /// <summary>The temporary folder's parent beside the user settings (the same folder name as the local copy of the cloud password, CloudBackUp).</summary>
        public const string AppBaseName = "CloudBackUp";
        public const string Empty = "";

        /// <summary>Name of a backup file: {0} the kind of backup, {2} the date (KeyDateFormat); {1} the company code and {3} the version are not part of it.</summary>
        public const string KeyFormatter = "{0}_{2}";
        public const string KeyDateFormat = DateFmt;

        /// <summary>Headers of an uploaded backup package.</summary>
        public const string ContentMD5Head = "Content-Disposition";
        public const string ContentMD5Val = "attachment";
        public const string ContentTypeKey = "Content-Type";
        public const string ContentTypeVal = "application/octet-stream";

        /// <summary>OSS error code of a storage the account has not (yet) got: result -87.</summary>
        public const string Flzl_NotExitCode = "NoSuchBucket";

        /// <summary>The company table BackAccess reads (NSRDJ_NO, SWJG_DM, NSRMC, ICA_NO, NSRZT_DM).</summary>
        public const string Cloud_CompHql = "SysInfo";
        /// <summary>The upload flag sent with a cloud-account request.</summary>
        public const string Eip_A = "A";
        /// <summary>Company kind sent when the stored one is empty (非法定单位).</summary>
        public const string UnorgKey = "0";
        /// <summary>Request of the backup account: the upload-authorisation URL.</summary>
        public const string GetCloudAccount = CloudUrl_BackAccess;
        /// <summary>Stores the cloud password; {0} = the password with quotes doubled.</summary>
        public const string UpdateCloudPWHql = "update CloudApp set Password = '{0}'";

        /// <summary>The settings file under AppBase that records the last cloud backup, and its nodes.</summary>
        public const string GetApplicationPath = "\\CloudBackUpSettings.xml";
        public const string Applications = "Applications";
        public const string Eip_AppSettings = "AppSettings";
        public const string Eip_UserSettings = "UserSettings";
        public const string Setting = "Setting";
        public const string Value = "Value";

        /// <summary>Database name GetCloudPwd reads the cloud database password from.</summary>
        public const string TabelAuthority = "TabelAuthority";
        /// <summary>Node of the backup configuration that lists the tables offered for restore.</summary>
        public const string nodeNameGJLBM = "GJLBM";
    }
}
