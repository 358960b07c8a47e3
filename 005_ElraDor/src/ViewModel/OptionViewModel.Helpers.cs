/*
 * Thin static wrappers that each perform one library call or property access. Their targets are
 * the file system, XML documents and readers, SMTP mail, strings and regexes, data access, the
 * settings models and the static GlobalSystemParam. Most parameters are typed object and cast
 * inside, so a wrong argument type shows up only at run time as an InvalidCastException, never as
 * a compile error. The wrappers keep no state of their own; any shared state lives in the objects
 * passed in and in GlobalSystemParam. Where the wrapped API needs a call order, callers must keep
 * it, as noted on the XML reader and SMTP credential helpers.
 */
using CefSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using Entities;
using ETRIMP_Common;
using Newtonsoft.Json;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using ElraDor.UserControls;
using System.Windows.Controls;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 系统设置视图模型
    /// </summary>
    public partial class OptionViewModel : ObservableObject
    {
        #region 文件夹与路径

        /// <summary>
        /// Expects a System.Windows.Forms.CommonDialog such as a FolderBrowserDialog; ShowDialog
        /// blocks until the user closes it, and the returned DialogResult (for example OK or
        /// Cancel) decides whether GetSelectedPath should be read afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowCommonDialog(object dialog)
        {
            return ((System.Windows.Forms.CommonDialog)dialog).ShowDialog();
        }

        /// <summary>
        /// Only meaningful after ShowCommonDialog returned OK; the path is returned as object and
        /// callers cast it back to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSelectedPath(object dialog)
        {
            return ((System.Windows.Forms.FolderBrowserDialog)dialog).SelectedPath;
        }

        /// <summary>
        /// The string operator != compares by value and ordinally, and treats null as a value. So
        /// ("C:\\a", "c:\\a") differ because case matters, and (null, null) do not differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringsDiffer(object left, object right)
        {
            return (string)left != (string)right;
        }

        /// <summary>
        /// Same value comparison as StringsDiffer, negated: ("x", "x") is true and ("x", null) is
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringsEqual(object left, object right)
        {
            return (string)left == (string)right;
        }

        /// <summary>
        /// Returns false rather than throwing for null, empty or malformed paths, and also when the
        /// caller lacks permission to see the folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path)
        {
            return Directory.Exists((string)path);
        }

        /// <summary>
        /// With recursive false the call throws an IOException if the folder still holds files or
        /// subfolders; with true it removes the whole tree. A missing folder throws
        /// DirectoryNotFoundException, so callers usually test DirectoryExists first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeleteDirectory(object path, bool recursive)
        {
            Directory.Delete((string)path, recursive);
        }

        /// <summary>
        /// Creates every missing folder along the path and does nothing if it already exists; the
        /// returned DirectoryInfo is passed back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object path)
        {
            return Directory.CreateDirectory((string)path);
        }

        /// <summary>
        /// Like DirectoryExists, this yields false instead of throwing for null or invalid paths.
        /// It returns false for a directory path too, because it only matches files.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FileExists(object path)
        {
            return File.Exists((string)path);
        }

        /// <summary>
        /// Passes exactly two arguments to string.Format, so the format may use only {0} and {1}.
        /// For example "{0}{1}" with "C:\\App\\" and "Export" gives "C:\\App\\Export", while a {2}
        /// placeholder throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatString(object format, object arg0, object arg1)
        {
            return string.Format((string)format, arg0, arg1);
        }

        /// <summary>
        /// Returns the AppDomain the program runs in, meant to be handed to GetBaseDirectory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        /// <summary>
        /// BaseDirectory is the folder the assembly resolver probes, normally the application's
        /// install folder, and usually ends with a directory separator, so callers can append a
        /// file or folder name directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory(object domain)
        {
            return ((AppDomain)domain).BaseDirectory;
        }

        #endregion

        #region 通用设置模型

        /// <summary>
        /// Stores the string on the GeneralSettingsOptionModel passed in; a non-string value throws
        /// on the cast, while null passes through and clears the path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExportPath(object option, object value)
        {
            ((GeneralSettingsOptionModel)option).ExportPath = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExportPath(object option)
        {
            return ((GeneralSettingsOptionModel)option).ExportPath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDeclareSystemExportPath(object option, object value)
        {
            ((GeneralSettingsOptionModel)option).DeclareSystemExportPath = (string)value;
        }

        /// <summary>
        /// The getters and setters in this region read or write one property of a
        /// GeneralSettingsOptionModel each, and the value crosses the wrapper as object, so callers
        /// cast it back to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeclareSystemExportPath(object option)
        {
            return ((GeneralSettingsOptionModel)option).DeclareSystemExportPath;
        }

        /// <summary>
        /// Returns the separate Copy property, not DeclareSystemExportPath itself, so the two
        /// values can be held and compared independently with StringsDiffer or StringsEqual.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDeclareSystemExportPathCopy(object option)
        {
            return ((GeneralSettingsOptionModel)option).DeclareSystemExportPathCopy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDeclareSystemExportPathCopy(object option, object value)
        {
            ((GeneralSettingsOptionModel)option).DeclareSystemExportPathCopy = (string)value;
        }

        /// <summary>
        /// Writes RemoteDeclaration on the settings model; the same string is later passed to
        /// ProcessPlatformPlugin and RemovePlatformPlugin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRemoteDeclaration(object option, object value)
        {
            ((GeneralSettingsOptionModel)option).RemoteDeclaration = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRemoteDeclaration(object option)
        {
            return ((GeneralSettingsOptionModel)option).RemoteDeclaration;
        }

        /// <summary>
        /// Returns the stored password value as object; LoginUserPassWordNew is a separate property
        /// with its own getter and setter below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoginUserPassWord(object option)
        {
            return ((GeneralSettingsOptionModel)option).LoginUserPassWord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoginUserPassWord(object option, object value)
        {
            ((GeneralSettingsOptionModel)option).LoginUserPassWord = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoginUsername(object option)
        {
            return ((GeneralSettingsOptionModel)option).LoginUsername;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoginUserPassWordNew(object option)
        {
            return ((GeneralSettingsOptionModel)option).LoginUserPassWordNew;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLoginUserPassWordNew(object option, object value)
        {
            ((GeneralSettingsOptionModel)option).LoginUserPassWordNew = (string)value;
        }

        #endregion

        #region 特殊配置插件

        /// <summary>
        /// Casts its arguments and forwards them unchanged to
        /// PlatformProcessing.PlatformPluginProcessing, returning that method's bool as is.
        /// isSwitch and pluginPath go through untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ProcessPlatformPlugin(object processing, object remoteDeclaration, bool isSwitch, object pluginPath)
        {
            return ((PlatformProcessing)processing).PlatformPluginProcessing((string)remoteDeclaration, isSwitch, (string)pluginPath);
        }

        /// <summary>
        /// Forwards only the RemoteDeclaration string to PlatformPluginProcessingRemove and returns
        /// its bool result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool RemovePlatformPlugin(object processing, object remoteDeclaration)
        {
            return ((PlatformProcessing)processing).PlatformPluginProcessingRemove((string)remoteDeclaration);
        }

        #endregion

        #region 数据访问

        /// <summary>
        /// Passes the SQL text straight to DataOperate.GetDataScalar; the result comes back as
        /// object, and its type depends on the query.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataScalar(object dataOperate, object sql)
        {
            return ((DataOperate)dataOperate).GetDataScalar((string)sql);
        }

        /// <summary>
        /// Same forwarding as GetDataScalar but to DataScalar_L, which takes two more strings; both
        /// extra arguments must be strings or null, or the casts throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataScalarL(object dataOperate, object sql, object arg1, object arg2)
        {
            return ((DataOperate)dataOperate).DataScalar_L((string)sql, (string)arg1, (string)arg2);
        }

        /// <summary>
        /// Returns whatever DataOperate.ReadXML produces, as object; SaveConfigXml is the matching
        /// write path and takes a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadConfigXml(object dataOperate)
        {
            return ((DataOperate)dataOperate).ReadXML();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SaveConfigXml(object dataOperate, object xml)
        {
            return ((DataOperate)dataOperate).SaveXML((string)xml);
        }

        /// <summary>
        /// Forwards the SQL to DataOperationFunctions.ExecuteSqlBool and returns its bool
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ExecuteSqlBool(object functions, object sql)
        {
            return ((DataOperationFunctions)functions).ExecuteSqlBool((string)sql);
        }

        /// <summary>
        /// The cast requires exactly a Dictionary&lt;string, object&gt;. A dictionary with other
        /// type arguments throws InvalidCastException, and null throws NullReferenceException when
        /// Count is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDictionaryCount(object dictionary)
        {
            return ((Dictionary<string, object>)dictionary).Count;
        }

        /// <summary>
        /// Accepts any ICollection&lt;user_info&gt;, such as a List&lt;user_info&gt;; Count is read
        /// without enumerating.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetUserCount(object users)
        {
            return ((ICollection<user_info>)users).Count;
        }

        #endregion

        #region 读取配置文件的信息

        /// <summary>
        /// Setting XmlResolver to null before LoadXml stops the document from fetching external
        /// DTDs or entities named in the text. The order matters, because the resolver is consulted
        /// during the load.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadXmlText(object document, object xml)
        {
            ((XmlDocument)document).XmlResolver = null;
            ((XmlDocument)document).LoadXml((string)xml);
        }

        /// <summary>
        /// XmlReader.Create takes its settings when the reader is built, so IgnoreComments must be
        /// set before CreateXmlReader. With true, comment nodes are skipped and do not appear in
        /// the loaded document.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIgnoreComments(object settings, bool ignore)
        {
            ((XmlReaderSettings)settings).IgnoreComments = ignore;
        }

        /// <summary>
        /// The returned reader holds the file open until CloseReader is called, so every path that
        /// creates one, including failing ones, should close it after LoadXmlFromReader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateXmlReader(object path, object settings)
        {
            return XmlReader.Create((string)path, (XmlReaderSettings)settings);
        }

        /// <summary>
        /// Clears the resolver before loading, as in LoadXmlText, but reads from a file path; a
        /// missing file throws FileNotFoundException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadXmlFile(object document, object path)
        {
            ((XmlDocument)document).XmlResolver = null;
            ((XmlDocument)document).Load((string)path);
        }

        /// <summary>
        /// Loads from an already positioned reader, so the reader's settings, such as
        /// IgnoreComments, decide which nodes reach the document.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadXmlFromReader(object document, object reader)
        {
            ((XmlDocument)document).Load((XmlReader)reader);
        }

        /// <summary>
        /// Writes the whole document to the path, creating the file or replacing an existing one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveXmlFile(object document, object path)
        {
            ((XmlDocument)document).Save((string)path);
        }

        /// <summary>
        /// XPath is evaluated relative to the node passed in. The first match is returned, or null
        /// when nothing matches, so callers must check before reading attributes or text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SelectSingleNode(object node, object xpath)
        {
            return ((XmlNode)node).SelectSingleNode((string)xpath);
        }

        /// <summary>
        /// Attributes is null for nodes that are not elements, such as text nodes, so GetAttribute
        /// must not be called on such a result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAttributes(object node)
        {
            return ((XmlNode)node).Attributes;
        }

        /// <summary>
        /// The name indexer returns null when the element has no attribute of that name; it does
        /// not throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAttribute(object attributes, object name)
        {
            return ((XmlAttributeCollection)attributes)[(string)name];
        }

        /// <summary>
        /// InnerText joins the text of the node and all its descendants, dropping markup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInnerText(object node)
        {
            return ((XmlNode)node).InnerText;
        }

        /// <summary>
        /// Setting InnerText replaces all child nodes with one text node and escapes characters
        /// such as &lt; so they are stored as text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetInnerText(object node, object text)
        {
            ((XmlNode)node).InnerText = (string)text;
        }

        /// <summary>
        /// OuterXml includes the node's own start and end tags, unlike InnerText.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOuterXml(object node)
        {
            return ((XmlNode)node).OuterXml;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseReader(object reader)
        {
            ((XmlReader)reader).Close();
        }

        /// <summary>
        /// Forwards to OptionXmlCommon.ReadOptionXml and returns its result unchanged as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadOptionXml(object optionXml)
        {
            return ((OptionXmlCommon)optionXml).ReadOptionXml();
        }

        #endregion

        #region 登录密码

        /// <summary>
        /// Casts the text and passes it with the integer type code unchanged to
        /// CommonFunctions.StringToMD5Hash; the result comes back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object HashString(object text, int type)
        {
            return CommonFunctions.StringToMD5Hash((string)text, type);
        }

        /// <summary>
        /// Writes User_Pwd on the user_info entity; nothing here saves it, so a separate
        /// data-access call is needed to keep the change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUserPwd(object user, object value)
        {
            ((user_info)user).User_Pwd = (string)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUserPwd(object user)
        {
            return ((user_info)user).User_Pwd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUserId(object user)
        {
            return ((user_info)user).User_ID;
        }

        #endregion

        #region 字符串处理

        /// <summary>
        /// Returns the same StringBuilder, so calls can be chained; a null text appends nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendText(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        /// <summary>
        /// Accepts placeholders {0} and {1} only; a {2} throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendFormatTwo(object builder, object format, object arg0, object arg1)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg0, arg1);
        }

        /// <summary>
        /// Accepts placeholder {0} only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendFormatOne(object builder, object format, object arg0)
        {
            return ((StringBuilder)builder).AppendFormat((string)format, arg0);
        }

        /// <summary>
        /// ToLower uses the current culture, so results can vary by locale; a null text throws
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object text)
        {
            return ((string)text).ToLower();
        }

        /// <summary>
        /// Removes leading and trailing whitespace only; a null text throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimText(object text)
        {
            return ((string)text).Trim();
        }

        /// <summary>
        /// Unlike ToLowerText and TrimText this accepts null: null, "" and "  " all give true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrWhiteSpaceText(object text)
        {
            return string.IsNullOrWhiteSpace((string)text);
        }

        /// <summary>
        /// Returns a Match, never null; a failed match has Success false, which IsGroupSuccess
        /// reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object MatchRegex(object regex, object input)
        {
            return ((Regex)regex).Match((string)input);
        }

        /// <summary>
        /// Match derives from Group, so the result of MatchRegex can be passed here directly as
        /// well as any group taken from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsGroupSuccess(object group)
        {
            return ((Group)group).Success;
        }

        #endregion

        #region 邮件发送

        /// <summary>
        /// The subject and body encodings set below both take the UTF-8 instance from
        /// GetUtf8Encoding.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMailSubject(object message, object subject)
        {
            ((MailMessage)message).Subject = (string)subject;
        }

        /// <summary>
        /// Returns the shared UTF-8 encoding instance, passed to the subject, body and header
        /// encoding setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUtf8Encoding()
        {
            return Encoding.UTF8;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSubjectEncoding(object message, object encoding)
        {
            ((MailMessage)message).SubjectEncoding = (Encoding)encoding;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBodyEncoding(object message, object encoding)
        {
            ((MailMessage)message).BodyEncoding = (Encoding)encoding;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsBodyHtml(object message, bool isHtml)
        {
            ((MailMessage)message).IsBodyHtml = isHtml;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMailPriority(object message, MailPriority priority)
        {
            ((MailMessage)message).Priority = priority;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHeadersEncoding(object message, object encoding)
        {
            ((MailMessage)message).HeadersEncoding = (Encoding)encoding;
        }

        /// <summary>
        /// The SMTP helpers set one SmtpClient property each and must all be applied before
        /// SendMail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSmtpHost(object client, object host)
        {
            ((SmtpClient)client).Host = (string)host;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableSsl(object client, bool enable)
        {
            ((SmtpClient)client).EnableSsl = enable;
        }

        /// <summary>
        /// Setting UseDefaultCredentials replaces Credentials: true installs the process's default
        /// network credentials and false clears them to null. So this must run before
        /// SetSmtpCredentials, or it wipes the credentials set there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseDefaultCredentials(object client, bool useDefault)
        {
            ((SmtpClient)client).UseDefaultCredentials = useDefault;
        }

        /// <summary>
        /// Expects ICredentialsByHost, which NetworkCredential implements; call it after
        /// SetUseDefaultCredentials.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSmtpCredentials(object client, object credentials)
        {
            ((SmtpClient)client).Credentials = (ICredentialsByHost)credentials;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDeliveryMethod(object client, SmtpDeliveryMethod method)
        {
            ((SmtpClient)client).DeliveryMethod = method;
        }

        /// <summary>
        /// SmtpClient rejects a port of zero or less with ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSmtpPort(object client, int port)
        {
            ((SmtpClient)client).Port = port;
        }

        /// <summary>
        /// Send is synchronous and blocks the calling thread until the server replies; delivery
        /// failures surface as SmtpException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SendMail(object client, object message)
        {
            ((SmtpClient)client).Send((MailMessage)message);
        }

        /// <summary>
        /// Blocks the calling thread for the given time; 0 only gives up the rest of the time
        /// slice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepMilliseconds(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        #endregion

        #region 全局参数

        /// <summary>
        /// Writes a process-wide static flag, so the change is seen at once by every other reader
        /// of GlobalSystemParam.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsRelationDeclareSystem(bool value)
        {
            GlobalSystemParam.IsRelationDeclareSystem = value;
        }

        /// <summary>
        /// Reads the shared Visibility value directly from GlobalSystemParam; no copy is kept here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Visibility GetForeignServiceVisibility()
        {
            return GlobalSystemParam.ForeignServiceVisibility;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Visibility GetBillingNoticeVisibility()
        {
            return GlobalSystemParam.BillingNoticeVisibility;
        }

        #endregion

        #region 风控平台触发器设置选项

        /// <summary>
        /// Each of the three mail-settings regions casts to its own view model type. Passing, say,
        /// an FTCSSettingsViewModel to a RiskControl getter throws InvalidCastException even though
        /// the property names match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRiskControlEMailFromAddress(object settings)
        {
            return ((RiskControlSettingsViewModel)settings).EMailFromAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRiskControlEMailFromUserName(object settings)
        {
            return ((RiskControlSettingsViewModel)settings).EMailFromUserName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRiskControlEMailFromPassword(object settings)
        {
            return ((RiskControlSettingsViewModel)settings).EMailFromPassword;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRiskControlEMailServerName(object settings)
        {
            return ((RiskControlSettingsViewModel)settings).EMailServerName;
        }

        #endregion

        #region 集团触发器

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFtcsEMailFromAddress(object settings)
        {
            return ((FTCSSettingsViewModel)settings).EMailFromAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFtcsEMailFromUserName(object settings)
        {
            return ((FTCSSettingsViewModel)settings).EMailFromUserName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFtcsEMailFromPassword(object settings)
        {
            return ((FTCSSettingsViewModel)settings).EMailFromPassword;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFtcsEMailServerName(object settings)
        {
            return ((FTCSSettingsViewModel)settings).EMailServerName;
        }

        #endregion

        #region 导单计费邮件账户

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGuideBillingEMailFromAddress(object settings)
        {
            return ((GuideBillingSettingsViewModel)settings).EMailFromAddress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGuideBillingEMailFromUserName(object settings)
        {
            return ((GuideBillingSettingsViewModel)settings).EMailFromUserName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGuideBillingEMailFromPassword(object settings)
        {
            return ((GuideBillingSettingsViewModel)settings).EMailFromPassword;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGuideBillingEMailServerName(object settings)
        {
            return ((GuideBillingSettingsViewModel)settings).EMailServerName;
        }

        #endregion

        #region 窗口与帮助

        /// <summary>
        /// Close raises the window's Closing event, which can cancel it, so the window may still be
        /// open after this returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseWindow(object window)
        {
            ((System.Windows.Window)window).Close();
        }

        /// <summary>
        /// Process.Start with a file name opens it with its associated program. It returns null
        /// when no new process is started, for example when an existing one handles the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartProcess(object fileName)
        {
            return System.Diagnostics.Process.Start((string)fileName);
        }

        /// <summary>
        /// Forwards to PDFViewer.SetupESeal and returns its integer result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int SetupESeal(object viewer)
        {
            return ((PDFViewer)viewer).SetupESeal();
        }

        #endregion
    }
}
