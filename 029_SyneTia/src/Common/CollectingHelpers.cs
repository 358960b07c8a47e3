// Helpers the collection screen (ViewModel/CertificationCollectingViewModel*) names but that stand nowhere in the
// repository: written from their callers, with only the members they call.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using ElraDor.LogTools;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using ThoughtWorks.QRCode.Codec;
using static Entities.PlatFormEntities.SystemInfoEntities;

namespace SyneTia
{
    /// <summary>消息通道名</summary>
    public static class CommonConstString
    {
        /// <summary>绑定查询条件 (the collection screen registers SetTabNameAndCondition under it)</summary>
        public const string SetTabNameAndCondition = "SetTabNameAndCondition";
    }

    /// <summary>提示文本</summary>
    public static class Resources
    {
        public const string NoSelect = "请选择数据！";
    }

    /// <summary>实体与表名: the table of a certificate entity, from the one map, 003's SimplifyMergeTax.GetTableNameFromEntity;
    /// the entity name asked for (XtHelperType.Entity) is the name itself</summary>
    public static class XtHelper
    {
        public static string GetXtName(string entityName, CommonEnum.XtHelperType type)
        {
            return type == CommonEnum.XtHelperType.Entity ? entityName : ETRIMP_BusinessLogic.SimplifyMergeTax.GetTableNameFromEntity(entityName, type);
        }
    }

    public static class CertificationHelper
    {
        /// <summary>实体名 of a certificate entity type</summary>
        public static string GetEntityName(Type entityType, CommonEnum.XtHelperType type)
        {
            return XtHelper.GetXtName(entityType.Name, type);
        }
    }

    /// <summary>系统信息二维码 (as ETRIMP_BusinessLogic.ReportParameterEwmHelper passes QR images to reports: Base64 JPEG)</summary>
    public static class QRHelper
    {
        public static string GetQRCodeInfo(SystemInfoEntity sysInfo)
        {
            if (sysInfo == null)
                return string.Empty;
            QRCodeEncoder encoder = new QRCodeEncoder();
            encoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
            encoder.QRCodeScale = 4;
            encoder.QRCodeVersion = 0;
            encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
            string text = string.Join("|", sysInfo.Nsrdj_no, sysInfo.Cpcode, sysInfo.Cpname);
            using (Bitmap map = encoder.Encode(text, Encoding.UTF8))
            using (MemoryStream ms = new MemoryStream())
            {
                map.Save(ms, ImageFormat.Jpeg);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }

    public static class FileLogHelper
    {
        public static void WriteLog(Exception ex, string message)
        {
            LogHelper.ErrorLog(ex, message);
        }
    }

    public static class DeclClientInfoHelper
    {
        /// <summary>当前版本发布日期: the build date of this program</summary>
        public static string GetCurrVersionReleaseDate()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return File.GetLastWriteTime(assembly.Location).ToString("yyyy-MM-dd");
        }
    }

    /// <summary>导入信息校验的辅助</summary>
    public static class CommInInfoCheckHelper
    {
        /// <summary>the collected messages cleared</summary>
        public static void ClearString(StringBuilder builder)
        {
            if (builder != null)
                builder.Clear();
        }
    }

    /// <summary>异常写入日志</summary>
    public static class FileWrite
    {
        public static void MessageWrite(Exception ex, string message)
        {
            LogHelper.ErrorLog(ex, message);
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>异常日志 (ETRIMP_Common.CommonFunctions.WriteExceptionLog)</summary>
        public static void WriteExceptionLog(this Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        /// <summary>界面错误: logged, the given text shown</summary>
        public static void HandlerWPFError(this Exception ex, string message)
        {
            LogHelper.ErrorLog(ex, message);
            ETRIMP_MessageBoxWPF.Show(null, message);
        }
    }
}
