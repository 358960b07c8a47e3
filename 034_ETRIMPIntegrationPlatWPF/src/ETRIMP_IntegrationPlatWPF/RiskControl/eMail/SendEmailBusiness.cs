/*
 * Sends mail over SMTP using sender settings that the constructor reads once from one of two
 * configuration nodes, chosen by a flag. Send delivers a list of messages as plain text and stops
 * at the first failure. It reports that failure through the caller's StringBuilder and a false
 * result. The two SendEmailsDetails overloads deliver HTML messages and keep going past failed
 * entries. On the UI thread they move the matching khxx_info or ghs record between the progress
 * collections of a view model. All three build one message per To address and attach files through
 * CreateAttachment, which names each attachment with UTF-8 encoded words built by
 * EncodeAttachmentName and SplitString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.IO;
using System.Net.Mime;
using System.Text.RegularExpressions;
using System.Windows;
using System.Globalization;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using FTCSUpdownLoadLogViewModel = ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel.UpdownLoadLogViewModel;
using RiskUpdownLoadLogViewModel = ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer.UpdownLoadLogViewModel;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.eMail
{
    /// <summary>
    /// 邮件发送类
    /// </summary>
    public partial class SendEmailBusiness
    {
        /// <summary>
        /// SMTP host given to SmtpClient.Host. Like the other three settings, it stays null if the
        /// constructor could not read its key.
        /// </summary>
        public string EMailServerName { get; set; }

        /// <summary>
        /// Sender address for every message. Its lower-cased form also decides whether port 587 is
        /// set.
        /// </summary>
        public string EMailFromAddress { get; set; }

        public string EMailFromUserName { get; set; }

        /// <summary>
        /// Sent together with EMailFromUserName as the SMTP NetworkCredential.
        /// </summary>
        public string EMailFromPassword { get; set; }

        /// <summary>
        /// Flag 1 reads EmailSettingGetNode and flag 2 reads WZFEmailSettingGetNode. Any other
        /// value leaves the dictionary empty, so the first indexer throws KeyNotFoundException,
        /// which is logged, and all four properties stay null.
        /// </summary>
        public SendEmailBusiness(int flag)
        {
            try
            {
                Dictionary<string, string> eMailInfo = new Dictionary<string, string>();

                if (flag == 1)
                {
                    eMailInfo = new EvmeBex.OptionXMLManager().EmailSettingGetNode();
                }
                else if (flag == 2)
                {
                    eMailInfo = new EvmeBex.OptionXMLManager().WZFEmailSettingGetNode();
                }
                // Assignments run in order, so if a key is missing, the properties set before it
                // keep their values and those after it stay null.
                EMailServerName = eMailInfo["EMailServerName"];
                EMailFromAddress = eMailInfo["EMailFromAddress"];
                EMailFromUserName = eMailInfo["EMailFromUserName"];
                EMailFromPassword = eMailInfo["EMailFromPassword"];
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "mailSettingFileGetNode 节点邮件配置 为找到！");
            }
        }

        /// <summary>
        /// Sends each email as plain text and returns true only when every To address of every
        /// email was sent. The first failure writes a mapped text into Msg, is logged, and returns
        /// false.
        /// </summary>
        public bool Send(List<SendEmailModel> _eMails, StringBuilder Msg)
        {
            try
            {
                // A rethrow inside this lambda escapes List.ForEach, so the emails after a failing
                // one are never attempted, while earlier ones have already been delivered.
                _eMails.ForEach(_eMail =>
                {
                    // Declared outside the inner try so the catch can dispose the attachments of
                    // the message that failed.
                    MailMessage mMessage = null;
                    try
                    {
                        string[] _eMailToAddress = _eMail.EMailToAddress;
                        // A separate message is sent per To address, each carrying the full CC
                        // list, so a CC address receives one copy per To recipient. An empty To
                        // array sends nothing and still counts as success.
                        foreach (var item in _eMailToAddress)
                        {
                            MailAddress toAddress = new MailAddress(item);//收件人
                            MailAddress fromAddress = new MailAddress(EMailFromAddress);//发件人
                            mMessage = new MailMessage(fromAddress, toAddress);
                            if (_eMail.EMailToCcAddress != null)
                            {
                                string[] _eMailToAddress2 = (string[])_eMail.EMailToCcAddress;
                                foreach (var CCitem in _eMailToAddress2)
                                {
                                    mMessage.CC.Add(CCitem);//抄送
                                }
                            }
                            mMessage.Subject = _eMail.EMailTitle;
                            mMessage.SubjectEncoding = Encoding.UTF8;
                            mMessage.Body = _eMail.EMailBoby;
                            mMessage.BodyEncoding = Encoding.UTF8;
                            // Plain-text body here, whereas both SendEmailsDetails overloads send
                            // HTML.
                            mMessage.IsBodyHtml = false;
                            mMessage.Priority = MailPriority.High;
                            mMessage.HeadersEncoding = Encoding.UTF8;
                            if (_eMail.EMailAttachments != null)
                            {
                                string[] files = (string[])_eMail.EMailAttachments;
                                foreach (string s0 in files)
                                {
                                    if (!string.IsNullOrEmpty(s0))
                                    {
                                        // The display name is the text after the last backslash,
                                        // so "C:\a\b.pdf" gives "b.pdf", and a path without a
                                        // backslash is used whole (LastIndexOf gives -1, plus 1 is
                                        // 0). Files are reopened for each recipient because the
                                        // previous message's attachments were disposed.
                                        Attachment Attch = CreateAttachment(OpenAttachmentFile(s0), s0.Substring(s0.LastIndexOf("\\") + 1), @"application/octet-stream", s0);
                                        mMessage.Attachments.Add(Attch);
                                    }
                                }
                            }
                            // A new client is built per recipient. Port is changed only when the
                            // regex matches; otherwise SmtpClient keeps its default port.
                            SmtpClient smtpClient = new SmtpClient();
                            smtpClient.Host = EMailServerName;
                            string eMailFrom = EMailFromAddress.ToLower();
                            Regex reg = new Regex(@"(?<=@)(?<host>[^.]+?)\.com$");
                            Match mat = reg.Match(eMailFrom);
                            if (mat.Success)
                            {
                                smtpClient.Port = 587;
                            }
                            // SSL is enabled whether or not the port was changed.
                            smtpClient.EnableSsl = true;
                            smtpClient.UseDefaultCredentials = false;
                            smtpClient.Credentials = new NetworkCredential(EMailFromUserName, EMailFromPassword);//用户名和密码
                            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                            smtpClient.Send(mMessage);
                            // Disposing the attachments closes the FileStreams opened by
                            // OpenAttachmentFile. This line is reached only after a successful
                            // send; the catch covers the failure case.
                            mMessage.Attachments.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // mMessage here is the message of the recipient that failed, or null if
                        // the failure came before it was created.
                        if (mMessage != null && _eMail.EMailAttachments != null)
                        {
                            mMessage.Attachments.Dispose();
                        }
                        // The exception text is matched by substring against two keys, and the
                        // corresponding text is appended to Msg. Any other error clears Msg
                        // completely, so the caller then sees an empty message.
                        if (ex.Message.Contains("MAIL_ERROR_KEY_1"))
                        {
                            Msg.Append("MAIL_ERROR_TEXT_1");
                        }
                        else if (ex.Message.Contains("MAIL_ERROR_KEY_2"))
                        {
                            Msg.Append("MAIL_ERROR_TEXT_2");
                        }
                        else
                        {
                            Msg.Clear();
                        }
                        // Rethrowing hands the failure to the outer catch, which logs it and turns
                        // it into a false result.
                        throw;
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "电子邮件发送 Send 异常");
                return false;
            }
        }

        /// <summary>
        /// Sends each email as HTML, handling failures per email instead of stopping. A fully sent
        /// email marks its khxx_info record as sent. A failed one is logged, marked SEND_FAILED,
        /// and its khxx_ID is added to khxx_IDList. Returns false only when something outside the
        /// per-email handling throws, such as a null _eMails.
        /// </summary>
        public bool SendEmailsDetails(List<SendEmailModel> _eMails, List<string> khxx_IDList, List<khxx_info> khxxlist)
        {
            try
            {
                _eMails.ForEach(_eMail =>
                {
                    try
                    {
                        string[] _eMailToAddress = _eMail.EMailToAddress;
                        // Counts successful sends for this email so the success update runs once,
                        // after the last To address. Any failure jumps to the catch, so reaching
                        // the array length means every address succeeded; for three addresses, the
                        // update follows the third send.
                        int sentCount = 0;

                        foreach (var item in _eMailToAddress)
                        {
                            MailAddress toAddress = new MailAddress(item);//收件人
                            MailAddress fromAddress = new MailAddress(EMailFromAddress);//发件人
                            MailMessage mMessage = new MailMessage(fromAddress, toAddress);

                            if (_eMail.EMailToCcAddress != null)
                            {
                                string[] _eMailToAddress2 = (string[])_eMail.EMailToCcAddress;
                                foreach (var CCitem in _eMailToAddress2)
                                {
                                    mMessage.CC.Add(CCitem);//抄送
                                }
                            }
                            mMessage.Subject = _eMail.EMailTitle;
                            mMessage.SubjectEncoding = Encoding.UTF8;
                            mMessage.Body = _eMail.EMailBoby;
                            mMessage.BodyEncoding = Encoding.UTF8;
                            // HTML body, unlike Send.
                            mMessage.IsBodyHtml = true;
                            mMessage.Priority = MailPriority.High;
                            mMessage.HeadersEncoding = Encoding.UTF8;
                            if (_eMail.EMailAttachments != null)
                            {
                                string[] files = (string[])_eMail.EMailAttachments;
                                foreach (string s0 in files)
                                {
                                    if (!string.IsNullOrEmpty(s0))
                                    {
                                        Attachment Attch = CreateAttachment(OpenAttachmentFile(s0), s0.Substring(s0.LastIndexOf("\\") + 1), @"application/octet-stream", s0);
                                        mMessage.Attachments.Add(Attch);
                                    }
                                }
                            }
                            SmtpClient smtpClient = new SmtpClient();
                            smtpClient.Host = EMailServerName;
                            string eMailFrom = EMailFromAddress.ToLower();
                            Regex reg = new Regex(@"(?<=@)(?<host>[^.]+?)\.com$");
                            Match mat = reg.Match(eMailFrom);
                            if (mat.Success)
                            {
                                smtpClient.Port = 587;
                            }
                            smtpClient.EnableSsl = true;
                            smtpClient.UseDefaultCredentials = false;
                            smtpClient.Credentials = new NetworkCredential(EMailFromUserName, EMailFromPassword);//用户名和密码
                            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                            // The status update below runs only after this call returns without
                            // throwing.
                            smtpClient.Send(mMessage);

                            //邮件发送状态
                            if (++sentCount == _eMailToAddress.Length)
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // Runs inside Dispatcher.Invoke, which blocks until the UI thread
                                // has applied the change. Only the first record whose khxx_ID
                                // matches is updated; with no match, nothing changes.
                                var data = from h in khxxlist where h.khxx_ID == _eMail.khxx_ID select h;
                                var sd = data.ToList();
                                if (sd.Count > 0)
                                {
                                    var cd = sd[0];
                                    cd.sendStates = "发送成功";
                                    cd.sendTime = DateTime.Now;
                                    // Moves the record from the starting collection to the success
                                    // collection. The counters are recomputed from collection
                                    // counts rather than incremented, then copied to
                                    // FTCSViewModel.Instance.
                                    FTCSUpdownLoadLogViewModel.instance.SuccessLogCollection.Add(cd);
                                    FTCSUpdownLoadLogViewModel.instance.StrtingLogCollection.Remove(cd);
                                    FTCSUpdownLoadLogViewModel.instance.CountOk = FTCSUpdownLoadLogViewModel.instance.SuccessLogCollection.Count;
                                    FTCSViewModel.Instance.CountOk = FTCSUpdownLoadLogViewModel.instance.SuccessLogCollection.Count;
                                    FTCSUpdownLoadLogViewModel.instance.CountTotal = FTCSUpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                                    FTCSViewModel.Instance.CountTotal = FTCSUpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                                    // Reassigns ListBoxStateItemIndex its own current value; any
                                    // effect comes from that property's setter.
                                    FTCSUpdownLoadLogViewModel.instance.ListBoxStateItemIndex = FTCSUpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
                                }
                            }));

                            // Closes this recipient's attachment streams before the next address
                            // reopens the files.
                            mMessage.Attachments.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Not rethrown, so ForEach moves on to the next email after the failure is
                        // recorded.
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "电子邮件发送 Send 异常");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // Same first-match lookup as the success path. The record moves to
                            // FailLogCollection, and CountUnder is taken from that collection's
                            // count.
                            var data = from h in khxxlist where h.khxx_ID == _eMail.khxx_ID select h;
                            var sd = data.ToList();
                            if (sd.Count > 0)
                            {
                                var cd = sd[0];
                                cd.sendStates = "SEND_FAILED";
                                cd.sendTime = DateTime.Now;
                                FTCSUpdownLoadLogViewModel.instance.FailLogCollection.Add(cd);
                                FTCSUpdownLoadLogViewModel.instance.StrtingLogCollection.Remove(cd);
                                FTCSUpdownLoadLogViewModel.instance.CountUnder = FTCSUpdownLoadLogViewModel.instance.FailLogCollection.Count;
                                FTCSViewModel.Instance.CountUnder = FTCSUpdownLoadLogViewModel.instance.FailLogCollection.Count;
                                FTCSUpdownLoadLogViewModel.instance.CountTotal = FTCSUpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                                FTCSViewModel.Instance.CountTotal = FTCSUpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                                FTCSUpdownLoadLogViewModel.instance.ListBoxStateItemIndex = FTCSUpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
                            }
                        }));
                        // Each failing email adds its khxx_ID once, after the UI update, giving
                        // the caller the list of failed ids.
                        khxx_IDList.Add(_eMail.khxx_ID);
                    }
                });

                // True even when some emails failed; those failures are reported only through
                // khxx_IDList and the view-model collections.
                return true;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "电子邮件发送 Send 异常");
                return false;
            }
        }


        /// <summary>
        /// Follows the khxx_info overload but matches ghs_id against _eMail.khxx_ID and updates
        /// RiskUpdownLoadLogViewModel and RiskControlViewModel.Instence. It has no sent counter, so
        /// the success update runs after every To address instead of only the last.
        /// </summary>
        public bool SendEmailsDetails(List<SendEmailModel> _eMails, List<string> khxx_IDList, List<ghs> khxxlist)
        {
            try
            {
                _eMails.ForEach(_eMail =>
                {
                    try
                    {
                        string[] _eMailToAddress = _eMail.EMailToAddress;

                        foreach (var item in _eMailToAddress)
                        {
                            MailAddress toAddress = new MailAddress(item);//收件人
                            MailAddress fromAddress = new MailAddress(EMailFromAddress);//发件人
                            MailMessage mMessage = new MailMessage(fromAddress, toAddress);

                            if (_eMail.EMailToCcAddress != null)
                            {
                                string[] _eMailToAddress2 = (string[])_eMail.EMailToCcAddress;
                                foreach (var CCitem in _eMailToAddress2)
                                {
                                    mMessage.CC.Add(CCitem);//抄送
                                }
                            }
                            mMessage.Subject = _eMail.EMailTitle;
                            mMessage.SubjectEncoding = Encoding.UTF8;
                            mMessage.Body = _eMail.EMailBoby;
                            mMessage.BodyEncoding = Encoding.UTF8;
                            mMessage.IsBodyHtml = true;
                            mMessage.Priority = MailPriority.High;
                            mMessage.HeadersEncoding = Encoding.UTF8;
                            if (_eMail.EMailAttachments != null)
                            {
                                string[] files = (string[])_eMail.EMailAttachments;
                                foreach (string s0 in files)
                                {
                                    if (!string.IsNullOrEmpty(s0))
                                    {
                                        Attachment Attch = CreateAttachment(OpenAttachmentFile(s0), s0.Substring(s0.LastIndexOf("\\") + 1), @"application/octet-stream", s0);
                                        mMessage.Attachments.Add(Attch);
                                    }
                                }
                            }
                            SmtpClient smtpClient = new SmtpClient();
                            smtpClient.Host = EMailServerName;
                            string eMailFrom = EMailFromAddress.ToLower();
                            Regex reg = new Regex(@"(?<=@)(?<host>[^.]+?)\.com$");
                            Match mat = reg.Match(eMailFrom);
                            if (mat.Success)
                            {
                                smtpClient.Port = 587;
                            }
                            smtpClient.EnableSsl = true;
                            smtpClient.UseDefaultCredentials = false;
                            smtpClient.Credentials = new NetworkCredential(EMailFromUserName, EMailFromPassword);//用户名和密码
                            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                            // With several To addresses, the update below runs once per successful
                            // send, so Add on SuccessLogCollection is called once per address.
                            smtpClient.Send(mMessage);

                            //邮件发送状态
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // Only the first ghs record with a matching ghs_id is changed;
                                // with no match, nothing is changed.
                                var data = from h in khxxlist where h.ghs_id == _eMail.khxx_ID select h;
                                var sd = data.ToList();
                                if (sd.Count > 0)
                                {
                                    var cd = sd[0];
                                    cd.sendStates = "发送成功";
                                    cd.sendTime = DateTime.Now;
                                    RiskUpdownLoadLogViewModel.instance.SuccessLogCollection.Add(cd);
                                    RiskUpdownLoadLogViewModel.instance.StrtingLogCollection.Remove(cd);
                                    RiskUpdownLoadLogViewModel.instance.CountOk = RiskUpdownLoadLogViewModel.instance.SuccessLogCollection.Count;
                                    RiskControlViewModel.Instence.CountOk = RiskUpdownLoadLogViewModel.instance.SuccessLogCollection.Count;
                                    RiskUpdownLoadLogViewModel.instance.CountTotal = RiskUpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                                    RiskControlViewModel.Instence.CountTotal = RiskUpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                                    RiskUpdownLoadLogViewModel.instance.ListBoxStateItemIndex = RiskUpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
                                }
                            }));

                            mMessage.Attachments.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure after some addresses were already sent still records
                        // SEND_FAILED and adds the id, because the catch covers the whole email.
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "电子邮件发送 Send 异常");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var data = from h in khxxlist where h.ghs_id == _eMail.khxx_ID select h;
                            var sd = data.ToList();
                            if (sd.Count > 0)
                            {
                                var cd = sd[0];
                                cd.sendStates = "SEND_FAILED";
                                cd.sendTime = DateTime.Now;
                                RiskUpdownLoadLogViewModel.instance.FailLogCollection.Add(cd);
                                RiskUpdownLoadLogViewModel.instance.StrtingLogCollection.Remove(cd);
                                RiskUpdownLoadLogViewModel.instance.CountUnder = RiskUpdownLoadLogViewModel.instance.FailLogCollection.Count;
                                RiskControlViewModel.Instence.CountUnder = RiskUpdownLoadLogViewModel.instance.FailLogCollection.Count;
                                RiskUpdownLoadLogViewModel.instance.CountTotal = RiskUpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                                RiskControlViewModel.Instence.CountTotal = RiskUpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
                                RiskUpdownLoadLogViewModel.instance.ListBoxStateItemIndex = RiskUpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
                            }
                        }));
                        // Ids of failed emails, collected for the caller as in the other overload.
                        khxx_IDList.Add(_eMail.khxx_ID);
                    }
                });

                return true;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "电子邮件发送 Send 异常");
                return false;
            }
        }


        //创建附件
        public Attachment CreateAttachment(Stream attachmentFile, string displayName, string contentType, string attachmentFilePath)
        {
            // The current culture is saved before the switch so the finally block can restore it.
            // The Attachment is built before the try and owns the stream it was given.
            CultureInfo oldCultureInfo = Thread.CurrentThread.CurrentCulture;
            Attachment attachment = new Attachment(attachmentFile, displayName);
            try
            {
                // Invariant culture applies only while the headers are set, and is restored even
                // if a file-time read throws.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                //创建文件或媒体类型
                attachment.ContentType = new ContentType(contentType);
                //创建附件的文件头
                attachment.ContentDisposition.CreationDate = System.IO.File.GetCreationTime(attachmentFilePath);
                // File times are read from the path, not from the stream, so the path must still
                // point at the same file.
                attachment.ContentDisposition.ModificationDate = System.IO.File.GetLastWriteTime(attachmentFilePath);
                attachment.ContentDisposition.ReadDate = System.IO.File.GetLastAccessTime(attachmentFilePath);
                // Base64 transfer encoding lets any file content travel as text.
                attachment.TransferEncoding = TransferEncoding.Base64;
                attachment.NameEncoding = System.Text.Encoding.UTF8;
                string encodedFileName = null;
                // The display name becomes UTF-8 bytes and then Base64: "a.txt" gives "YS50eHQ=",
                // which EncodeAttachmentName wraps as "=?UTF-8?B?YS50eHQ=?=".
                encodedFileName = Convert.ToBase64String(Encoding.UTF8.GetBytes(displayName));
                encodedFileName = EncodeAttachmentName(encodedFileName);
                attachment.Name = encodedFileName;
            }
            finally { Thread.CurrentThread.CurrentCulture = oldCultureInfo; }

            return attachment;
        }

        /// <summary>
        /// Opens the file read-only. A missing file throws here and reaches the calling send
        /// method's catch; the stream is closed when its Attachment is disposed.
        /// </summary>
        private Stream OpenAttachmentFile(string attachmentFilePath) { return new FileStream(attachmentFilePath, FileMode.Open, FileAccess.Read); }

        /// <summary>
        /// Wraps a Base64 string in UTF-8 encoded words, one per chunk, and concatenates them.
        /// </summary>
        private string EncodeAttachmentName(string str)
        {
            // 30 - 10 - 2*2 gives chunks of 16 characters, a multiple of 4, so each chunk is
            // complete Base64 on its own.
            int strLength = 30 - "=?UTF-8?B?".Length - "?=".Length * 2;
            IEnumerable<string> values = SplitString(str, strLength);
            string result = "=?UTF-8?B?";

            // A 40-character input gives chunks of 16, 16 and 8, producing three "=?UTF-8?B?...?="
            // words, each followed by one extra prefix.
            foreach (string s in values)
                result = result + s + "?=" + "=?UTF-8?B?";

            // Removes the prefix left after the last word. For an empty input, the result shrinks
            // back to an empty string.
            result = result.Remove(result.Length - "=?UTF-8?B?".Length, "=?UTF-8?B?".Length);

            return result;
        }

        /// <summary>
        /// Lazily yields consecutive pieces of the given length, plus a shorter remainder if any,
        /// and nothing for an empty string. It is called here only with 16.
        /// </summary>
        private IEnumerable<string> SplitString(string stringToSplit, int length)
        {
            while (stringToSplit.Length > length)
            {
                yield return stringToSplit.Substring(0, length);
                stringToSplit = stringToSplit.Substring(length);
            }

            // The remainder is yielded only if non-empty, so an input of exactly 32 characters
            // gives two pieces and no empty third one.
            if (stringToSplit.Length > 0) yield return stringToSplit;
        }
    }
}
