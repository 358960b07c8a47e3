/*
 * Thin static adapters that take untyped object arguments, cast each one to a concrete type and
 * forward to a single property, method or event of that type, grouped into e-tax results, late-fee
 * queries, company info, the embedded browser and base data. The casts are unchecked, so an
 * argument of the wrong type throws InvalidCastException at the call instead of yielding null. The
 * nested classes keep their inputs in public fields that must be set before their single method
 * runs. Two of them build a script from the owner's SecondToken, cardPassword and a query string
 * and run it in the browser page's window; the other two edit the owner's GdDownInfoItems list.
 */
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;
using Entities;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using MiroMex;
using TelriRix.Helper;
using ETRIMP_InterfaceClassLibraryLogic;
using mshtml;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        #region 电子税单
        /// <summary>
        /// The argument must be an ETaxResultEntity; CODE comes back boxed as object, so callers
        /// cast it again to use it.
        /// </summary>
        internal static object GetResultCode(object e)
        {
            return ((ETaxResultEntity)e).CODE;
        }

        internal static object GetResultMessage(object e)
        {
            return ((ETaxResultEntity)e).MSG;
        }

        /// <summary>
        /// Both arguments are cast to string and handed to CommonFunctions.GetEtaMsg; a null
        /// argument passes the cast as null.
        /// </summary>
        internal static object GetEtaMessage(object e, object o)
        {
            return CommonFunctions.GetEtaMsg((string)e, (string)o);
        }

        internal static object GetQueryUuid(object e)
        {
            return ((ETaxBgdSQResultEntity)e).UUID;
        }

        /// <summary>
        /// e must be the ETaxPlatformInterface instance and o the string given to BGD_SEL; the
        /// reply is returned untyped.
        /// </summary>
        internal static object InvokeBgdSelect(object e, object o)
        {
            return ((ETaxPlatformInterface)e).BGD_SEL((string)o);
        }

        internal static object GetComFlag(object e)
        {
            return ((ETaxBgdStatuseEntity)e).COM_FLAG;
        }

        internal static object GetStatusBody(object e)
        {
            return ((ETaxBgdStatuseEntity)e).BODY;
        }

        /// <summary>
        /// Same shape as InvokeBgdSelect, but calls BGD_Down; the result is read with GetAttachment
        /// and GetAttachmentFileName.
        /// </summary>
        internal static object InvokeBgdDownload(object e, object o)
        {
            return ((ETaxPlatformInterface)e).BGD_Down((string)o);
        }

        internal static object GetAttachment(object e)
        {
            return ((ETaxBgdDownResultEntity)e).ATTACHMENT;
        }

        internal static object GetAttachmentFileName(object e)
        {
            return ((ETaxBgdDownResultEntity)e).FILENAME;
        }
        #endregion

        #region 滞报金信息查询
        /// <summary>
        /// Unlike most helpers here, this one returns the int from GetBgdNoInt directly, with no
        /// boxing.
        /// </summary>
        internal static int GetBgdNo(object e, object o, object s)
        {
            return ((CustomsDeclarationDownloadDiSanFang)e).GetBgdNoInt((string)o, (string)s);
        }

        internal static int GetBgdNoInfo(object e, object o, object s)
        {
            return ((CustomsDeclarationDownloadDiSanFang)e).GetBgdNoInfoInt((string)o, (string)s);
        }
        #endregion

        #region 企业信息
        internal static object GetCpcode(object e)
        {
            return ((SystemInfoEntity)e).Cpcode;
        }

        /// <summary>
        /// Each setter copies a value read by the matching SystemInfoEntity getter into the
        /// CompanyInfo field of the same meaning (Cpcode to cpcode, Nsrdj_no to nsrdj, Shxy_no to
        /// shxy_no).
        /// </summary>
        internal static void SetCompanyCpcode(object e, object o)
        {
            ((CompanyInfo)e).cpcode = (string)o;
        }

        internal static object GetNsrdjNo(object e)
        {
            return ((SystemInfoEntity)e).Nsrdj_no;
        }

        internal static void SetNsrdjNo(object e, object o)
        {
            ((CompanyInfo)e).nsrdj = (string)o;
        }

        internal static object GetShxyNo(object e)
        {
            return ((SystemInfoEntity)e).Shxy_no;
        }

        internal static void SetShxyNo(object e, object o)
        {
            ((CompanyInfo)e).shxy_no = (string)o;
        }

        internal static object GetEtaxInterfaceUrl(object e)
        {
            return ((InterfaceClassLibrary)e).ETaxInterface_URL;
        }

        /// <summary>
        /// o must be an ETaxPlatformInterface.GetLoginDic delegate; every call adds one more
        /// subscription, so calling twice with the same handler makes it run twice per event.
        /// </summary>
        internal static void AddLoginDicHandler(object e, object o)
        {
            ((ETaxPlatformInterface)e).onGetLoginDic += (ETaxPlatformInterface.GetLoginDic)o;
        }

        internal static int DeleteBgdDrTable2(object e, object o, object s)
        {
            return ((CustomsDeclarationDownload)e).DeleteBgdDrTable((string)o, (string)s);
        }
        #endregion

        #region 浏览器
        /// <summary>
        /// Works like AddLoginDicHandler; subscriptions also stack on repeated calls.
        /// </summary>
        internal static void AddBrowserNavigatedHandler(object e, object o)
        {
            ((WebBrowser)e).Navigated += (WebBrowserNavigatedEventHandler)o;
        }

        internal static void HideControl(object e)
        {
            ((Control)e).Hide();
        }

        internal static object GetDocumentText(object e)
        {
            return ((WebBrowser)e).DocumentText;
        }

        internal static object GetCookies(object e)
        {
            return HttpHelpers.GetCookies((string)e);
        }

        internal static object FindElementById(object e, object o)
        {
            return ((HtmlDocument)e).GetElementById((string)o);
        }

        internal static void SetElementAttribute(object e, object o, object s)
        {
            ((HtmlElement)e).SetAttribute((string)o, (string)s);
        }

        /// <summary>
        /// Uses HtmlElement's own inequality operator on the cast values, not a reference
        /// comparison of the boxed objects.
        /// </summary>
        internal static bool IsNotEqualElement(object e, object o)
        {
            return (HtmlElement)e != (HtmlElement)o;
        }

        internal static object InvokeElementMember(object e, object o)
        {
            // InvokeMember with only a name calls that DOM method with no arguments, and its
            // return value is passed back untyped.
            return ((HtmlElement)e).InvokeMember((string)o);
        }

        internal static object GetDocumentStream(object e)
        {
            return ((WebBrowser)e).DocumentStream;
        }

        internal static object GetEncodingByName(object e)
        {
            // Encoding.GetEncoding throws ArgumentException when the name is not a known encoding.
            return Encoding.GetEncoding((string)e);
        }

        /// <summary>
        /// Reads from the reader's current position to the end; a reader already at the end returns
        /// an empty string.
        /// </summary>
        internal static object ReadAllText(object e)
        {
            return ((TextReader)e).ReadToEnd();
        }

        /// <summary>
        /// Returns e minus o, so the result is negative when o is later; 10:05 minus 10:00 gives
        /// five minutes.
        /// </summary>
        internal static TimeSpan GetTimeSpanBetween(DateTime e, DateTime o)
        {
            return e - o;
        }

        internal static object CreateHtmlElement(object e, object o)
        {
            return ((HtmlDocument)e).CreateElement((string)o);
        }

        internal static object GetBodyElement(object e)
        {
            return ((HtmlDocument)e).Body;
        }

        internal static object AppendHtmlChild(object e, object o)
        {
            return ((HtmlElement)e).AppendChild((HtmlElement)o);
        }
        #endregion

        #region 基础数据
        internal static void InitializeProcessing(object e, object o)
        {
            ((PlatformProcessing)e).InitMB((string[])o);
        }

        internal static object GetUnitCode(object e)
        {
            return ((UnitType)e).unitcode;
        }

        /// <summary>
        /// Pads on the left up to total width o; for example "7" with width 3 and '0' gives "007",
        /// while a string already as long as o or longer comes back unchanged.
        /// </summary>
        internal static object PadLeftString(object e, int o, char s)
        {
            return ((string)e).PadLeft(o, s);
        }

        /// <summary>
        /// Process.Start with a string may return null when no new process is started, so callers
        /// should not assume a Process object.
        /// </summary>
        internal static object StartProcess(object e)
        {
            return Process.Start((string)e);
        }

        /// <summary>
        /// Reads the WPF PasswordBox, not a WinForms control, so the argument must be
        /// System.Windows.Controls.PasswordBox.
        /// </summary>
        internal static object GetPassword(object e)
        {
            return ((System.Windows.Controls.PasswordBox)e).Password;
        }
        #endregion

        /// <summary>
        /// 按报关单号或起止日期向海关页面注入登录脚本
        /// </summary>
        private sealed class EntryScriptInjector
        {
            /// <summary>
            /// ModelData and Owner must both be set before InjectEntryScript runs; a null Owner or
            /// browser document throws inside the try and is only logged.
            /// </summary>
            public ModelDataXML ModelData;
            public CustomsDeclarationDLVM Owner;

            public void InjectEntryScript()
            {
                try
                {
                    IHTMLDocument2 document = (IHTMLDocument2)Owner.browser.Document.DomDocument;
                    string query;
                    // When entryId is null or empty, the query is startDate and endDate joined
                    // with no separator; otherwise entryId alone is used and the dates are
                    // ignored.
                    if (string.IsNullOrEmpty(ModelData.entryId))
                    {
                        query = ModelData.startDate + ModelData.endDate;
                    }
                    else
                    {
                        query = ModelData.entryId;
                    }
                    // The token is SecondToken, then a decrypted text, then the query chosen
                    // above.
                    string token = Owner.SecondToken + Resources2.CryptoHelper.DecryptPayloadText(64014) + query;
                    IHTMLWindow2 window = document.parentWindow;
                    // The script is five pieces in fixed order: decrypted text, trimmed card
                    // password, decrypted text, token, decrypted text. Trim throws if cardPassword
                    // is null, which ends up in the catch.
                    string script = string.Concat(new string[]
                    {
                        Resources2.CryptoHelper.DecryptPayloadText(64022),
                        Owner.cardPassword.Trim(),
                        Resources2.CryptoHelper.DecryptPayloadText(64070),
                        token,
                        Resources2.CryptoHelper.DecryptPayloadText(64082)
                    });
                    // The second argument of execScript names the script language, and here it is
                    // also a decrypted text.
                    window.execScript(script, Resources2.CryptoHelper.DecryptPayloadText(64118));
                }
                catch (Exception ex)
                {
                    // Any failure, from the DOM cast through script execution, is written to the
                    // exception log and swallowed, so the caller gets no sign that injection
                    // failed.
                    CommonFunctions.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(59430));
                }
            }
        }

        /// <summary>
        /// 下载信息插入到列表首位
        /// </summary>
        private sealed class DownloadInfoInserter
        {
            public CustomsDeclarationDLVM Owner;
            public GdDownloadInfo DownloadInfo;

            public void InsertDownloadInfo()
            {
                // Inserting at index 0 puts the newest entry first in GdDownInfoItems.
                Owner.GdDownInfoItems.Insert(0, DownloadInfo);
            }
        }

        /// <summary>
        /// 向海关页面注入脚本
        /// </summary>
        private sealed class PageScriptInjector
        {
            public CustomsDeclarationDLVM Owner;
            /// <summary>
            /// Takes the place of the entryId or date query that EntryScriptInjector builds; the
            /// token and script are otherwise put together the same way.
            /// </summary>
            public string ScriptSuffix;

            public void ExecutePageScript()
            {
                try
                {
                    IHTMLDocument2 document = (IHTMLDocument2)Owner.browser.Document.DomDocument;
                    string token = Owner.SecondToken + Resources2.CryptoHelper.DecryptPayloadText(64014) + ScriptSuffix;
                    IHTMLWindow2 window = document.parentWindow;
                    string script = string.Concat(new string[]
                    {
                        Resources2.CryptoHelper.DecryptPayloadText(64022),
                        Owner.cardPassword.Trim(),
                        Resources2.CryptoHelper.DecryptPayloadText(64070),
                        token,
                        Resources2.CryptoHelper.DecryptPayloadText(64082)
                    });
                    window.execScript(script, Resources2.CryptoHelper.DecryptPayloadText(64118));
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(59430));
                }
            }
        }

        /// <summary>
        /// 追加下载信息
        /// </summary>
        private sealed partial class DownloadInfoAppender
        {
            public CustomsDeclarationDLVM Owner;
            public string Name;
            public string Description;

            public void AppendDownloadInfo()
            {
                // First() throws InvalidOperationException when GdDownInfoItems is empty. The
                // first entry's GdDownInfo is passed through ReplaceText with Owner.SaveDirectory
                // and an empty string, then written back with AssignGdDownInfo before the new
                // entry is added.
                AssignGdDownInfo(Owner.GdDownInfoItems.First(), ReplaceText(GetGdDownInfo(Owner.GdDownInfoItems.First()), Owner.SaveDirectory, string.Empty));
                // When Description is null, the save directory is used as the new entry's second
                // value instead.
                Owner.AddDownloadInfo(new GdDownloadInfo(Name, Description == null ? Owner.SaveDirectory : Description));
            }

            /// <summary>
            /// The argument must be a GdDownloadInfo; its GdDownInfo is returned as object for the
            /// ReplaceText call above.
            /// </summary>
            internal static object GetGdDownInfo(object e)
            {
                return ((GdDownloadInfo)e).GdDownInfo;
            }
        }
    }
}
