/*
 * Carries the reply of a storage-access request: the outcome, the credentials, the account state,
 * the target location and the user part. Every member is a plain settable property whose
 * lower-case name follows the reply's field name. Nothing here checks, links or derives one value
 * from another.
 */
namespace ETRIMP_BusinessLogic
{
    public class OSSAccessDto
    {
        private int _code;
        private Credentials _credentials;
        private bool _success;
        /// <summary>
        /// Stays 0 when the reply does not carry the count.
        /// </summary>
        private int _remainingErrorTimes;
        private string _message;
        private string _password;
        private bool _updatePwd;
        public int code { get { return _code; } set { _code = value; } }
        public Credentials credentials { get { return _credentials; } set { _credentials = value; } }
        public bool success { get { return _success; } set { _success = value; } }
        public int remainingErrorTimes { get { return _remainingErrorTimes; } set { _remainingErrorTimes = value; } }
        public string message { get { return _message; } set { _message = value; } }
        public string password { get { return _password; } set { _password = value; } }
        public bool updatePwd { get { return _updatePwd; } set { _updatePwd = value; } }
        public string folder { get; set; }
        public string filePath { get; set; }
        /// <summary>
        /// 申报数据包在云盘上的目录标识（CloudBackupLogic 上传附加材料压包文件时用）
        /// </summary>
        public string OSS_SB_ID { get; set; }
        /// <summary>
        /// 风控附件凭证的用户部分（userAccessKey 为云盘上的用户目录）
        /// </summary>
        public OSSUserDto dto { get; set; }

    }

    /// <summary>
    /// The user part of a storage-access reply (field name as in the reply).
    /// </summary>
    public class OSSUserDto
    {
        /// <summary>
        /// A plain get/set holder; nothing here checks or fills the value.
        /// </summary>
        public string userAccessKey { get; set; }
    }
}
