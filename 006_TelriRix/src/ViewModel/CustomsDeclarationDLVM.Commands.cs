/*
 * Stores downloaded customs declaration items, checks for duplicates and wires the view's
 * commands. checkBgdExist decides, for a declaration number and item number, whether rows already
 * exist; it deletes partial data or marks the item as a repeat. saveBgd then inserts or updates
 * the record and adds its key to the shared tracking lists that later checkBgdExist calls consult.
 * Both methods write status text into the first GdDownInfoItems entry. RunDownloadFlow logs in
 * through an embedded browser, pumping pending events while it waits, and on success stores the
 * session cookie and sets IsReady.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Input;
using ElraDor.Helper;
using System.Windows.Controls;
using System.Data;
using ETRIMP_BusinessLogic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TelriRix.Helper;
using Newtonsoft.Json;
using DataAccess_CustomsDeclaration;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        /// <summary>
        /// 判断当前报关单是否已经下载
        /// </summary>
        /// <param name="bgdNo">报关单号</param>
        /// <param name="spxh">商品序号</param>
        /// <param name="isCover">是否覆盖</param>
        /// <returns>
        /// true:当前报关单已下载。false:当前报关单未下载
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool checkBgdExist(string bgdNo, string spxh, ref bool isCover)
        {
            // Both outputs default to false, so a key found in neither list, or any exception,
            // means not downloaded and not to be overwritten.
            bool rude = false;
            isCover = false;

            try
            {
                // The lookup key is the declaration number, the resource text 2278 and the item
                // number joined together.
                string bgdSpxh = bgdNo + Resources2.CryptoHelper.DecryptPayloadText(2278) + spxh;
                // A key found only in bgdSpxhDrList means partial data exists, so the existing
                // header and body rows are deleted and the item is reported as not downloaded.
                if (bgdSpxhDrList.Contains(bgdSpxh) && !bgdSpxhInfoList.Contains(bgdSpxh))
                {
                    //删除原本存在的表头，表体数据
                    DeleteBgdDrTable2(downloader, bgdNo, spxh);
                }
                else if (bgdSpxhInfoList.Contains(bgdSpxh))
                {
                    // With UseAltInfoFormat set, an existing item is reported as already
                    // downloaded (true); otherwise it returns false with isCover set, so the
                    // caller updates it instead.
                    if (UseAltInfoFormat)
                    {
                        rude = true;
                        // SaveDirectory is stripped from the first entry's info text, which
                        // RunDownloadFlow built by appending it.
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
                        GdDownInfoItems.First().GdDownStatus = Resources2.CryptoHelper.DecryptPayloadText(8674);
                    }
                    else
                    {
                        //已经存在的企业报关单是否覆盖
                        isCover = true;
                        rude = false;
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
                        GdDownInfoItems.First().GdDownStatus = Resources2.CryptoHelper.DecryptPayloadText(8682);
                    }
                    // RepeatItems holds each existing key once, whichever branch ran.
                    if (!RepeatItems.Contains(bgdSpxh))
                    {
                        RepeatItems.Add(bgdSpxh);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // GdDownInfoItems.First() throws when the list is empty; that, like any other
                // failure, is logged here and yields false.
                ETRIMP_BusinessLogic.LogsFactory.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(59016));
                rude = false;
            }
            return rude;
        }

        /// <summary>
        /// 存储海关查看报关单数据
        /// </summary>
        /// <param name="dicBgdSQL">交易1订单</param>
        /// <param name="isC">是否为更新，是true，否false</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void saveBgd(Dictionary<string, object> dicBgdSQL, bool isC)
        {
            try
            {
                int countR = 0;
                // isC false inserts and true updates; countR is the affected row count used below.
                if (isC == false)
                {
                    //插入海关数据
                    countR = new CustomsDeclarationDataAccess().InsertCKTS(dicBgdSQL);
                }
                else
                {
                    //更新海关数据
                    countR = new CustomsDeclarationDataAccess().UpdateCKTS(dicBgdSQL);
                }

                if (countR > 0)
                {
                    // After a successful write the key is added to both lists, so a later
                    // checkBgdExist call for the same item sees it as existing.
                    bgdSpxhDrList.Add(dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString() + dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString());

                    bgdSpxhInfoList.Add(dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString() + dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString());
                    // These two lists get the item number padded to three digits, so '7' becomes
                    // '007'.
                    listBgdSpxh.Add(dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString() + dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString().PadLeft(3, '0'));
                    listBgdSpxhWelvizo.Add(dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString() + dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString().PadLeft(3, '0'));
                    // distinctBgdNos keeps each declaration number once, so downBgdCount counts
                    // declarations while downCount sums affected rows.
                    if (!distinctBgdNos.Contains(dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString()))
                    {
                        distinctBgdNos.Add(dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString());

                        downBgdCount++;
                    }

                    downCount = downCount + countR;

                }
                else
                {

                    // Zero affected rows shows the status text 5580 without adding the item to
                    // FailItems.
                    GdDownInfoItems.First().GdDownStatus = Resources2.CryptoHelper.DecryptPayloadText(5580);
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");

                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(8760));

                GdDownInfoItems.First().GdDownStatus = Resources2.CryptoHelper.DecryptPayloadText(5580);
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
                // In the exception path the declaration number is added to FailItems only if it is
                // not already there.
                if (FailItems.Contains(dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString()))
                {

                }
                else
                {
                    FailItems.Add(dicBgdSQL[Resources2.CryptoHelper.DecryptPayloadText(2542)].ToString());
                }
            }
        }

        //str 加密字符串 key 密钥

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string XMLAESDecrypt(string str, string key)
        {
            // Null or empty input returns null without creating the cipher.
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            //AES      解密消息体密文
            RijndaelManaged rDel = null;
            // The ciphertext is Base64; invalid Base64 throws FormatException, which is not caught
            // here.
            byte[] toEncryptArray = Convert.FromBase64String(str);
            rDel = new RijndaelManaged();
            // The key is the UTF-8 bytes of key, so it must encode to 16, 24 or 32 bytes or the
            // assignment throws; ECB with PKCS7 padding needs no IV.
            rDel.Key = Encoding.UTF8.GetBytes(key);
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            // Decrypts in one call and reads the plain bytes as UTF-8; a wrong key or bad padding
            // makes TransformFinalBlock throw.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Encoding.UTF8.GetString(resultArray);
        }

        #region 页面事件的定义与实现
        #region 页面按钮事件
        public ICommand KADriveCommand
        {
            get
            {
                // Each getter builds a new RelayCommand, so every read of the property returns a
                // fresh instance.
                return new RelayCommand(() =>
                {
                    RunStartupLoad();
                });
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public ICommand CForm
        {
            get
            {
                // Close, back and details share CanQD as their can-execute test.
                return new RelayCommand(CloseForm,CanQD);
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        public ICommand BForm
        {
            get
            {
                return new RelayCommand(BackForm, CanQD);
            }
        }
        /// <summary>
        /// 显示/下载
        /// </summary>
        public ICommand DForm
        {
            get
            {
                return new RelayCommand(DetailsForm, CanQD);
            }
        }
        public ICommand SDownL
        {
            get
            {
                // The bound PasswordBox is passed as the command parameter to
                // StartDownloadWithPassword.
                return new RelayCommand<PasswordBox>(StartDownloadWithPassword);
            }
        }
        /// <summary>
        /// 继续下载
        /// </summary>
        public ICommand ContinueDowloadCommand
        {
            get
            {
                return new RelayCommand(ResetFlyState);
            }
        }
        /// <summary>
        /// 通过第三方下载选择框
        /// </summary>
        public ICommand DiSanFangCheckedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Checking the third-party option resets the dates through
                    // InitializeDefaultDate.
                    InitializeDefaultDate();
                });
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshCheckBgdStatus()
        {
            SetCheckBgdStatusIco();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleLogin()
        {
            Login();
        }

        /// <summary>
        /// 打开页面，填写密码并等待登录完成
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunDownloadFlow()
        {
            // A failure anywhere in the flow is logged and leaves IsReady unchanged.
            try
            {
                //定义连接时间
                DateTime dtStart = DateTime.Now;
                browser = new WindowWebBrowser();
                NavigateToUrl(browser, configKey);
                AddBrowserNavigatedHandler(browser, new WebBrowserNavigatedEventHandler(browser.webBrowser1_Navigated));
                AddBrowserNavigatedHandler(browser, new WebBrowserNavigatedEventHandler(browser.webBrowser1_Navigated2));
                SetScriptErrorsSuppressed(browser, true);
                HideControl(browser);
                // The CA password is read for downloader before the page finishes loading.
                cardPassword = (string)ReadCaPassword(downloader);

                //等待页面加载完成
                while (GetBrowserReadyState(browser) < WebBrowserReadyState.Complete || IsBrowserBusy(browser))
                {
                    // Pumps pending events so the browser can make progress while the loop waits.
                    ProcessPendingEvents();
                }
                if (GetBrowserReadyState(browser) != WebBrowserReadyState.Complete)
                {
                    return;
                }

                // If the page already contains either marker text (resources 59050 and 59214), the
                // login form is skipped.
                if (!StringContains(GetDocumentText(browser), Resources2.CryptoHelper.DecryptPayloadText(59050))
                    && !StringContains(GetDocumentText(browser), Resources2.CryptoHelper.DecryptPayloadText(59214)))
                {
                    HtmlDocument doc = (HtmlDocument)GetBrowserDocument(browser);
                    HtmlElement passwordElement = doc.GetElementById(Resources2.CryptoHelper.DecryptPayloadText(10526));
                    // The password is written into the element with id 10526; if that element is
                    // missing, the call throws and ends in the catch.
                    passwordElement.SetAttribute(Resources2.CryptoHelper.DecryptPayloadText(10546), cardPassword.Trim());
                    HtmlElement loginElement = doc.GetElementById(Resources2.CryptoHelper.DecryptPayloadText(10560));
                    if (loginElement == null)
                    {
                        return;
                    }
                    // Invoking member 10590 on the login element submits the form.
                    loginElement.InvokeMember(Resources2.CryptoHelper.DecryptPayloadText(10590));

                    //等待登录完成
                    while (true)
                    {
                        // Login counts as done once the page is loaded, not busy and contains the
                        // marker from resource 59050.
                        if (GetBrowserReadyState(browser) >= WebBrowserReadyState.Complete && !IsBrowserBusy(browser))
                        {
                            if (StringContains(GetDocumentText(browser), Resources2.CryptoHelper.DecryptPayloadText(59050)))
                            {
                                break;
                            }
                        }
                        GetDocumentText(browser);
                        StreamReader sr = new StreamReader((Stream)GetDocumentStream(browser), Encoding.GetEncoding(Resources2.CryptoHelper.DecryptPayloadText(10608)));
                        sr.ReadToEnd();
                        // Alert text captured by the browser ends the flow with status 1 showing
                        // that text and IsConnected set to false.
                        alertText = browser.AlertText;
                        if (!string.IsNullOrEmpty(alertText))
                        {
                            SetStatus(1, alertText);
                            IsConnected = false;
                            return;
                        }
                        TimeSpan ts = DateTime.Now - dtStart;
                        // The wait also ends, with an empty status 1, when the minutes part of the
                        // elapsed time equals lastMinute; with lastMinute 2 it stops between two
                        // and three minutes.
                        if (ts.Minutes == lastMinute)
                        {
                            SetStatus(1, "");
                            IsConnected = false;
                            return;
                        }
                        ProcessPendingEvents();
                    }
                }

                // The cookies for configKey are stored in SessionCookie, then an info entry made
                // of the current time, resource text 10506 and SaveDirectory is added.
                SessionCookie = (string)GetCookies(configKey);
                GdDownloadInfo info = new GdDownloadInfo();
                info.GdDownInfo = DateTime.Now.ToLongTimeString() + Resources2.CryptoHelper.DecryptPayloadText(10506) + SaveDirectory;
                info.GdDownStatus = "";
                AddDownloadInfo(info);
                // IsReady is set only on this path.
                IsReady = true;
            }
            catch (Exception ex)
            {
                LogsFactory.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(10624));
            }
        }
        #endregion
    }
}
