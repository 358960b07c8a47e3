/*
 * Copies message records from a server-side XML file into a client-side XML file, and keeps read
 * and focus flags in the client copy. MessageServerToClient reads the client file and takes its
 * highest messageId. It then pulls from the server only messages with a larger id, or all of them
 * when the client file is empty, and appends them to the client file. Both files use the same
 * "message" element layout with a messageId attribute and messageTitle and messageTime children.
 * Every method catches its own exceptions, writes them to the console, and returns null or nothing
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.Command
{
    public class MessageCommand
    {
        /// <summary>
        /// Both paths are built once from the application base directory. The server file is only
        /// read here, while the client file is read and rewritten.
        /// </summary>
        static readonly string pathServer = AppDomain.CurrentDomain.BaseDirectory + "ExpressRecordFiles\\MessageData.xml";
        static readonly string pathClient = AppDomain.CurrentDomain.BaseDirectory + "ClientMessageServerClient" + "\\MessageData.xml";
        /// <summary>
        /// 每隔一段时间执行此命令，将消息从服务端转移到客户端
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MessageServerToClient()
        {
            try
            {
                // ReadAllMessageOnClient returns null on any load or parse failure.
                // listClient.Any() then throws, the catch below logs it, and nothing is copied on
                // that run.
                List<MessageEntity> listClient = ReadAllMessageOnClient();
                List<MessageEntity> listResult;

                if (listClient.Any())
                {
                    // For example, if the client holds ids 3, 7 and 5, maxId is 7, and only server
                    // messages with an id above 7 are fetched.
                    int maxId = listClient.Select(b => b.MessageId).Max();
                    listResult = ReadAllMessageOnServerById(maxId);
                }
                else
                {
                    listResult = ReadAllMessageOnServer();
                }
                // The server readers also return null on failure, which throws here and is logged
                // by the catch.
                if (listResult.Any())
                {
                    // The server readers never set IsOrNotRead or IsFocus, so copied messages are
                    // written with whatever defaults MessageEntity gives those properties.
                    AddNewMessageToClient(listResult);
                }

            }
            catch (Exception ex) { Console.WriteLine(ex); }
        }

        /// <summary>
        /// 向消息集中写入多条消息
        /// </summary>
        /// <param name="paramList"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddNewMessageToClient(List<MessageEntity> paramList) 
        {
 try
            {
                // The whole client file is loaded, appended to and saved once per batch, so a
                // failure before Save leaves the file as it was.
                XElement xml = XElement.Load(pathClient);

                foreach (MessageEntity paramEntity in paramList)
                {
                    // Ids are not checked against existing entries. The time format is one that
                    // Convert.ToDateTime parses back in ReadAllMessageOnClient.
                    xml.Add(new XElement(new XElement("message", new XAttribute("messageId", paramEntity.MessageId), new XAttribute("isOrNotRead", paramEntity.IsOrNotRead), new XAttribute("isFocus", paramEntity.IsFocus),
                                new XElement("messageTitle", paramEntity.MessageTitle), new XElement("messageTime", paramEntity.MessageDateTime.ToString("yyyy-MM-dd HH:mm:ss")))));
                }
                xml.Save(pathClient);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 向消息集中写入一条消息
        /// </summary>
        /// <param name="paramEntity"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddNewMessageToClient(MessageEntity paramEntity)
        {
            try
            {
                XElement xml = XElement.Load(pathClient);
                // Writes the same element layout as the batch overload, but loads and saves the
                // file on every call.
                xml.Add(new XElement(new XElement("message", new XAttribute("messageId", paramEntity.MessageId), new XAttribute("isOrNotRead", paramEntity.IsOrNotRead), new XAttribute("isFocus", paramEntity.IsFocus),
                           new XElement("messageTitle", paramEntity.MessageTitle), new XElement("messageTime", paramEntity.MessageDateTime.ToString("yyyy-MM-dd HH:mm:ss") ))));
                xml.Save(pathClient);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 用于客户端已读，改变消息集
        /// </summary>
        /// <param name="paramEntity"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateMessageToClient(MessageEntity paramEntity)
        {
            try
            {
                XElement xml = XElement.Load(pathClient);
                // The id is matched as text. MessageId 12 matches messageId="12" but not "012",
                // and only the first match is changed.
                IEnumerable<XElement> messageList = xml.Elements("message").Where(a => a.Attribute("messageId").Value.Equals(paramEntity.MessageId.ToString()));

                // An unknown id returns without saving, so the file is left untouched.
                if (!messageList.Any())
                {
                    return;
                }
                XElement messageElement = messageList.First();

                messageElement.SetAttributeValue("isFocus", paramEntity.IsFocus);
                messageElement.SetAttributeValue("isOrNotRead", paramEntity.IsOrNotRead);
                xml.Save(pathClient);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 读取已有消息的所有消息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<MessageEntity> ReadAllMessageOnClient()
        {
            try
            {
                XElement xml = XElement.Load(pathClient);
                var messageElements = xml.Elements("message").Select(b => (XElement)b);
                // Every message needs all five parts. A missing attribute or element, or a value
                // that fails to convert, throws, and the whole result becomes null.
                var messageList = messageElements.Select(b => new MessageEntity()
                {
                    MessageId = Convert.ToInt32(b.Attribute("messageId").Value),
                    IsOrNotRead = Convert.ToBoolean(b.Attribute("isOrNotRead").Value),
                    IsFocus = Convert.ToBoolean(b.Attribute("isFocus").Value),
                    MessageTitle = b.Element("messageTitle").Value,
                    MessageDateTime = Convert.ToDateTime(b.Element("messageTime").Value)
                }).ToList();
                return messageList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Callers receive null rather than an empty list on failure, so they must check
                // for it before using the result.
                return null;
            }
        }

        /// <summary>
        /// 读取服务端的显示，在服务端执行
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<MessageEntity> ReadAllMessageOnServer()
        {
            try
            {
               
                XElement xml = XElement.Load(pathServer);
                var messageElements = xml.Elements("message").Select(b => (XElement)b);

                // Server entries are read without isOrNotRead or isFocus, so only the id, title
                // and time are filled in.
                var messageList = messageElements.Select(b => new MessageEntity()
                {
                    MessageId = Convert.ToInt32(b.Attribute("messageId").Value),
                    MessageTitle = b.Element("messageTitle").Value,
                    MessageDateTime = Convert.ToDateTime(b.Element("messageTime").Value)
                }).ToList();
                return messageList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }


        /// <summary>
        /// 读取服务端的显示，在服务端执行
        /// </summary>
        /// <param name="paraMaxId"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<MessageEntity> ReadAllMessageOnServerById(int paraMaxId)
        {
            try
            {
                
                XElement xml = XElement.Load(pathServer);
                // The filter runs lazily inside ToList and parses each id with int.Parse. With
                // paraMaxId 7 and server ids 5, 8 and 9, the result holds 8 and 9. One unparsable
                // id makes the whole call return null.
                var messageElements = xml.Elements("message").Where(b => int.Parse(b.Attribute("messageId").Value) > paraMaxId);

                var messageList = messageElements.Select(b => new MessageEntity()
                {
                    MessageId = Convert.ToInt32(b.Attribute("messageId").Value),
                    MessageTitle = b.Element("messageTitle").Value,
                    MessageDateTime = Convert.ToDateTime(b.Element("messageTime").Value)
                }).ToList();
                return messageList;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// 根据消息Id读取消息
        /// </summary>
        /// <param name="paramId"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetMessageTextById(string paramId)
        {
            try
            {
                XElement xml = XElement.Load(pathServer);
                // paramId is compared to the raw attribute text, so it must match exactly, with no
                // number parsing.
                var messageElements = xml.Elements("message").Where(b => b.Attribute("messageId").Value.Equals(paramId));
               
                if (messageElements.Any())
                {
                    // The messageTitle text of the first match is what is returned as the message
                    // content.
                    string messageContent= messageElements.First().Element("messageTitle").Value;
                    return messageContent;
                }
                // An unknown id and a failed load both give null, so callers cannot tell the two
                // apart.
                return null;            

              
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }
    }
}
