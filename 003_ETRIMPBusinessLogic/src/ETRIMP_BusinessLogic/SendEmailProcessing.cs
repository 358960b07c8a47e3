/*
 * Sends plain-text UTF-8 emails over SMTP. The constructor picks a settings node by email type and
 * reads the server host, sender address, user name and password from it. Send goes through a list
 * of email models and builds one message per To address, with CC copies and attachments opened
 * from file paths. Each message goes out over SSL using those credentials. The first failure ends
 * the batch: a user-facing note is written to the caller's StringBuilder, the error is logged, and
 * Send returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using ETRIMP_Common;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Net;
using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    public class SendEmailProcessing
    {
        /// <summary>
        /// 邮件服务器主机
        /// </summary>
        public string EMailServerName { get; set; }

        /// <summary>
        /// 发件人地址
        /// </summary>
        public string EMailFromAddress { get; set; }

        /// <summary>
        /// 发件人用户名
        /// </summary>
        public string EMailFromUserName { get; set; }

        /// <summary>
        /// 发件人密码
        /// </summary>
        public string EMailFromPassword { get; set; }

        /// <summary>
        /// Stays null until the first read of TempFilesPath.
        /// </summary>
        private string _tempFilesPath;

        /// <summary>a folder of its own under the system temp folder for this send's attachments (made on first use)</summary>
        public string TempFilesPath
        {
            get
            {
                if (_tempFilesPath == null)
                {
                    // Each instance gets its own folder, named "EmailTemp_" plus 32 hex digits.
                    // Later reads return the same path without creating the folder again.
                    _tempFilesPath = Path.Combine(Path.GetTempPath(), "EmailTemp_" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(_tempFilesPath);
                }
                return _tempFilesPath;
            }
        }

        /// <summary>
        /// Any exception here, such as a missing tag in the settings node, is logged and swallowed.
        /// Properties assigned before the failure keep their values and the rest stay null.
        /// </summary>
        public SendEmailProcessing(CommonEnum.EmailType emailType)
        {
            try
            {
                Dictionary<string, string> emailNode = new Dictionary<string, string>();

                // The default branch covers every email type other than the two named ones.
                switch (emailType)
                {
                    case CommonEnum.EmailType.RZGLEmail:
                        OptionXMLManager _emanager = new OptionXMLManager();
                        emailNode = _emanager.EmailSettingGetNode();
                        break;
                    case CommonEnum.EmailType.WZFEmail:
                        OptionXMLManager _emanagerwzf = new OptionXMLManager();
                        emailNode = _emanagerwzf.WZFEmailSettingGetNode();
                        break;
                    default:
                        OptionXMLManager _emanagert = new OptionXMLManager();
                        emailNode = _emanagert.ProEmailSettingGetNode();
                        break;
                }
               
                // The dictionary indexer throws KeyNotFoundException if the node lacks a tag, and
                // the catch below handles it.
                EMailServerName = emailNode[CommonConstWords.XML_TAG_EMAILSERVER];
                EMailFromAddress = emailNode[CommonConstWords.XML_TAG_EMAILFROM];
                EMailFromUserName = emailNode[CommonConstWords.XML_TAG_EMAILUSER];
                EMailFromPassword = emailNode[CommonConstWords.XML_TAG_EMAILPASSWORD];
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Message.error_SendEmail);
            }
        }

        /// <summary>
        /// 创建邮件附件
        /// </summary>
        /// <param name="attachmentFile">附件文件的文件流</param>
        /// <param name="displayName">附件在邮件中显示的名称</param>
        /// <param name="contentType">附件文件类型</param>
        /// <param name="attachmentFilePath">附件文件的路径</param>
        /// <returns>组织好的邮件附件</returns>
        public Attachment CreateAttachment(Stream attachmentFile, string displayName, string contentType, string attachmentFilePath)
        {
            // The attachment wraps the given stream, so disposing the attachment also closes that
            // stream.
            Attachment EMailAttachment = new Attachment(attachmentFile, displayName);       //建好带有数据流的附件对象

            // ContentType is parsed while the thread runs under the invariant culture. The finally
            // block restores the caller's culture even if parsing throws.
            CultureInfo initialCultureInfo = Thread.CurrentThread.CurrentCulture;           //保存原来的环境信息
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                // A malformed content type string throws FormatException here, after the culture
                // has been switched.
                EMailAttachment.ContentType = new System.Net.Mime.ContentType(contentType);

                EMailAttachment.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;
                // The UTF-8 bytes of the name are Base64-encoded and then cut into separated
                // segments by Split72SegString.
                string encodedDisplayName = displayName;
                encodedDisplayName = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(displayName));
                encodedDisplayName = Split72SegString(encodedDisplayName);

                //设置附件
                EMailAttachment.ContentDisposition.CreationDate = System.IO.File.GetCreationTime(attachmentFilePath);
                // The timestamps come from the file at attachmentFilePath, so the path must point
                // to the same file the stream was opened from.
                EMailAttachment.ContentDisposition.ModificationDate = System.IO.File.GetLastWriteTime(attachmentFilePath);
                EMailAttachment.ContentDisposition.ReadDate = System.IO.File.GetLastAccessTime(attachmentFilePath);

                EMailAttachment.NameEncoding = System.Text.Encoding.UTF8;
                // Because NameEncoding is UTF-8, non-ASCII file names survive in the attachment
                // header.
                EMailAttachment.Name = displayName;
            }
            finally { Thread.CurrentThread.CurrentCulture = initialCultureInfo; }   //恢复原来的环境信息

            return EMailAttachment;
        }

        /// <summary>
        /// Opens the file read-only. The stream then belongs to the attachment built from it. A
        /// missing file throws, and Send's handler deals with it.
        /// </summary>
        private Stream GetFileStream(string fileUrl)
        {
                FileStream _fs = new FileStream(fileUrl, FileMode.Open, FileAccess.Read);
                return _fs;
        }
        /// <summary>
        /// 安72个字符分割字符串
        /// </summary>
        /// <param name="stringToSplit"></param>
        /// <returns></returns>
        private string Split72SegString(string stringToSplit)
        {
            // Segment length is 30 minus the BlankSpace length minus twice the Quest length. For
            // example, if both are one character long, segments are 27 characters.
            int length = 30 - ConstWordManager.BlankSpace.Length - ConstWordManager.Quest.Length * 2;

            IEnumerable<string> split = SplitStrings(stringToSplit, length);

            // The result starts with a separator, and each segment is followed by one. The
            // trailing separator is removed below, so segments "ab" and "cd" with a space give "
            // ab cd". An empty input gives an empty string.
            string string2return = ConstWordManager.BlankSpace;
            foreach (string s in split)
            {
                string2return += s + ConstWordManager.BlankSpace;
            }

            //去掉最后一个分隔符
            string2return = string2return.Remove(string2return.Length - ConstWordManager.BlankSpace.Length, ConstWordManager.BlankSpace.Length);
            return string2return;
        }

        /// <summary>
        /// 分割字符串
        /// </summary>
        /// <param name="stringToSplit"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private IEnumerable<string> SplitStrings(string stringToSplit, int length)
        {
            // Yields full-length chunks and then the remainder, lazily. With a length of 27, a
            // 60-character string gives 27, 27 and 6.
            while (stringToSplit.Length > 0 && stringToSplit.Length > length)
            {
                yield return stringToSplit.Substring(0, length); // Returning one string
                stringToSplit = stringToSplit.Substring(length); // Prepare for next iteration
            }
            // The remainder is yielded only when it is non-empty, so an empty input yields no
            // segments.
            if (stringToSplit.Length > 0)
                yield return stringToSplit;
        }
        /// <summary>
        /// 批量发送用户邮件
        /// </summary>
        /// <param name="_eMails">邮件列表</param>
        /// <param name="Msg"></param>
        /// <returns></returns>
        public bool Send(List<EmailModel> _eMails, StringBuilder Msg)
        {
            try
            {
                // An exception escaping the lambda stops ForEach, so later emails are not sent.
                // Emails already sent stay sent.
                _eMails.ForEach(_e =>
                {
                    // Declared outside the address loop so the catch can dispose the attachments
                    // of the message that was being built.
                    MailMessage message = null;
                    try
                    {
                        string[] toUserAddresses = _e.EMailToAddress;
                        // Each To address gets a separate message with the same CC list and
                        // freshly opened attachments. CC recipients therefore get one copy per To
                        // address.
                        foreach (string toUserAddress in toUserAddresses)
                        {
                            message = new MailMessage(new MailAddress(EMailFromAddress), new MailAddress(toUserAddress));
                            if (null != _e.EMailToCcAddress)
                            {
                                string[] ccs = _e.EMailToCcAddress;
                                foreach (var s in ccs)
                                {
                                    message.CC.Add(s);
                                }
                            }
                            //设置编码
                            message.Subject = _e.EMailTitle;
                            message.SubjectEncoding = Encoding.UTF8;
                            message.Body = _e.EMailBoby;
                            message.BodyEncoding = Encoding.UTF8;
                            //正文为Html内容还是纯Txt
                            message.IsBodyHtml = false;

                            message.Priority = MailPriority.High;

                            message.HeadersEncoding = Encoding.UTF8;

                            #region 添加附件内容

                            if (_e.EMailAttachments != null)
                            {
                                string[] att = _e.EMailAttachments;
                                for (int i = 0; i < att.Length; i++)
                                {
                                    string attachmentFilePath = att[i];
                                    if (!string.IsNullOrEmpty(attachmentFilePath))
                                    {
                                        // Finds the last backslash. The display name is the text
                                        // after it, so "C:\out\a.zip" gives "a.zip". A path with
                                        // no backslash gives -1 + 1 = 0 and keeps the whole path.
                                        int lastDotIndex = attachmentFilePath.LastIndexOf('\\');
                                        string displayName = attachmentFilePath.Substring(lastDotIndex + 1);

                                        // Every attachment is labelled with the zip content type,
                                        // whatever its extension.
                                        Attachment attachment = CreateAttachment(GetFileStream(attachmentFilePath), displayName, "application/x-zip-compressed", attachmentFilePath);
                                        if (attachment != null)
                                        {
                                            message.Attachments.Add(attachment);
                                        }
                                    }
                                }
                            }

                            #endregion

                            // A new client is created for each message. It uses SSL and the
                            // credentials read in the constructor.
                            var smtpClient = new SmtpClient();
                            smtpClient.Host = EMailServerName;
                            smtpClient.EnableSsl = true;
                            smtpClient.UseDefaultCredentials = false;
                            smtpClient.Credentials = new NetworkCredential(EMailFromUserName, EMailFromPassword);
                            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;

                            smtpClient.Send(message);
                            // Disposing the attachments closes the file streams opened by
                            // GetFileStream, which releases the files after each send.
                            message.Attachments.Dispose();//释放资源
                        }
                    }
                    catch (Exception ex)
                    {
                        // Closes the open attachment streams on failure, but only when the email
                        // had attachment paths.
                        if (message != null && _e.EMailAttachments != null)
                            message.Attachments.Dispose();//释放资源
                        // The exception text is matched against message resources to choose the
                        // note appended to Msg. Any other error clears Msg, which also discards
                        // notes added earlier.
                        if (ex.Message.Contains(Message.error_SendEmailSMTP))
                        {
                            Msg.Append(Message.msg_SendEmailSMTP);
                        }
                        else if (ex.Message.Contains(Message.error_SendEmailIncorrectBox))
                        {
                            Msg.Append(Message.msg_IncorrectBox);
                        }
                        else
                        {
                            Msg.Clear();
                        }
                        // Rethrowing ends the ForEach, so the outer handler logs the error and
                        // reports failure.
                        throw ex;
                    }
                });
                // Reached only when every address of every email was sent without an exception.
                return true;
            }
            catch (Exception ss)
            {
                CommonFunctions.WriteExceptionLog(ss, Message.error_SendEmail);
                return false;
            }
        }
    }
}
