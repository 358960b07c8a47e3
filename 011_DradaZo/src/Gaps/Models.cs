// Small data classes and an interface the callers in this part use but that stand nowhere in the
// repository; members are the ones the callers set and read.
using System.Collections.Generic;

namespace StringResources
{
    // Hidden-string lookup provider named by the callers (Bgd pieces) but absent from the repository.
    // It holds no strings and no decoder: every lookup returns string.Empty.
    internal static class CryptoHelpers
    {
        internal static string DecryptString(int id) => string.Empty;
    }
}

namespace DradaZo
{
    /// <summary>The account sent to the cloud-backup server (serialized to JSON).</summary>
    public class UserInfoDto
    {
        public string userName { get; set; }
        public string password { get; set; }
        public string newPassword { get; set; }
        public string email { get; set; }
        public string accNo { get; set; }
        public string nsrdjNo { get; set; }
        public string shxyNo { get; set; }
        public string swcode { get; set; }
        public string qylx { get; set; }
        public string oldCpCode { get; set; }
        public string upload { get; set; }
    }
}

namespace DradaZo.Bgd
{
    /// <summary>
    /// One line of the download log shown while declarations are fetched: the timed message and a
    /// detail. The pieces of BgdDownloadHelper come from several versions and name the two parts
    /// differently; every name reaches the same two values.
    /// </summary>
    public class GdDownloadInfo
    {
        public string time { get; set; }
        public string content { get; set; }

        public string UpdateDescription { get { return time; } set { time = value; } }
        public string CreateTime { get { return time; } set { time = value; } }
        public string Msg { get { return time; } set { time = value; } }
        public string OperateInfo { get { return time; } set { time = value; } }

        public string CallStepInfo { get { return content; } set { content = value; } }
        public string CustomsCode { get { return content; } set { content = value; } }
        public string code { get { return content; } set { content = value; } }
        public string Remark { get { return content; } set { content = value; } }

        public void SetRemark(string text) { time = text; }
        public void SetValue(string text) { content = text; }

        /// <summary>One line of the timed download's log (034 AutoMaticDownloadBgd): the step text and its status.</summary>
        public string GdDownInfo { get; set; }
        public string GdDownStatus { get; set; }
    }

    /// <summary>Outcome of a customs-declaration download.</summary>
    public class BgdDownloadResult
    {
        public string InfoDownloadResults { get; set; }
        public string Errmsg { get; set; }
        public string code { get; set; }
        /// <summary>The same status code under the name the later download pieces use.</summary>
        public string Code { get { return code; } set { code = value; } }
        public string Msg { get; set; }
        public Dictionary<string, string> BgdDic { get; set; }
        public List<string> FailItems { get; set; }
    }

    /// <summary>Outcome of decrypting a downloaded declaration XML.</summary>
    public class BgdXmlDecryptResult
    {
        public string Code { get; set; }
        public string Msg { get; set; }
        public string Content { get; set; }
    }
}

namespace DradaZo.YearEndSettlement
{
    /// <summary>One edit of the year-end report document (a text replacement or a table fill).</summary>
    public interface IWordDataModify
    {
    }
}

namespace DradaZo
{
    /// <summary>One entry of the attachment log file (FjLog/…: FileName, Status, Date attributes).</summary>
    public class FjLogEntity
    {
        public string filename { get; set; }
        public string status { get; set; }
        public string opDate { get; set; }
    }

    /// <summary>A risk-control customer (row of T_RISK_KHH).</summary>
    public class Customer
    {
        public string hdxy_id { get; set; }
        public string username { get; set; }
        public string fddbr { get; set; }
        public string dfzj1lx { get; set; }
        public string dfzj1zl { get; set; }
        public string dfzj2lx { get; set; }
        public string dfzj2zl { get; set; }
        public string jbrxm { get; set; }
        public string jbrgzdw { get; set; }
        public string jbrzw { get; set; }
        public string jbrdh { get; set; }
        public string jbryddh { get; set; }
        public string jbrcz { get; set; }
        public string jbrdzyx { get; set; }
        public string jbrqq { get; set; }
        public string jbrwx { get; set; }
    }
}

namespace DradaZo
{
    /// <summary>
    /// The SQL texts the pre-declaration check reads from its resource file. The resource file is not
    /// in the repository, so the texts are empty here.
    /// </summary>
    internal static class Resource
    {
        internal static string TSBGBCheck { get { return string.Empty; } }
        internal static string TSBGBCheckKey { get { return string.Empty; } }
        internal static string TSBGBCheckyzjs { get { return string.Empty; } }
        internal static string TSBGBCheckyzjs_B { get { return string.Empty; } }
        internal static string TSBGBCheckyzjs_Z { get { return string.Empty; } }
        internal static string TSBGBCheckyzjs_H { get { return string.Empty; } }
        internal static string TSBGBCheckyzjs_HD { get { return string.Empty; } }
        internal static string TSBGBCheckyzjs_T { get { return string.Empty; } }
        internal static string TSBGBCheckyzjs_TD { get { return string.Empty; } }
        internal static string CustomsDeclarationCheck { get { return string.Empty; } }
    }
}
