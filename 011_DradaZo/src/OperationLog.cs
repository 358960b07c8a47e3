/*
 * Records file status entries in one XML file per day under the FJ_LOG_PATH folder, and keeps
 * date.xml as an index of the days that have entries. WriteLog appends a FileStatus element to the
 * day's yyyyMMdd.xml and then adds that day to date.xml once, using dateList as an in-memory cache
 * of the index. GetLogList reads the index, and GetLogDetail takes one of those day strings to
 * read that day's entries; both return the newest first. All three methods lock the same obj, so
 * reads and writes within the process never interleave. Errors are written with
 * CommonFunctions.WriteExceptionLog and swallowed, so callers see empty or partial lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ETRIMP_Common;

namespace DradaZo
{
    public class OperationLog
    {
        /// <summary>
        /// The single lock object taken by every method in this class.
        /// </summary>
        public static object obj;
        /// <summary>
        /// Caches the yyyyMMdd strings already present in date.xml. It is filled from the file on
        /// first use and only grows for the life of the process.
        /// </summary>
        public static List<string> dateList;
        static OperationLog()
        {
            obj = new object();
            dateList = new List<string>();
        }

        public static void WriteLog(string filename, string status, DateTime date)
        {
            lock (obj)
            {
                try
                {
                    // Paths are built by plain string concatenation, so the configured value must
                    // end with a separator, for example a folder path ending in a backslash.
                    string FjPath = System.Configuration.ConfigurationManager.AppSettings["FJ_LOG_PATH"];

                    //是否存在记录操作时间的文件夹，没有，则创建文件夹
                    if (!Directory.Exists(FjPath))
                    {
                        Directory.CreateDirectory(FjPath);
                        Directory.CreateDirectory(FjPath + @"FilePath\");
                    }
                    else if (!Directory.Exists(FjPath + @"FilePath\"))
                    {
                        Directory.CreateDirectory(FjPath + @"FilePath\");
                    }

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    XmlNode node = null;
                    XmlElement element = null;

                    // The delegate captures the variable element, not its value, so element must
                    // be assigned before each call.
                    Action<string[]> action = delegate(string[] vs)
                    {
                        element.SetAttribute(vs[0], vs[1]);
                    };
                    //当前操作日志记录文件不存在，则创建日志文件
                    string logFile = date.ToString("yyyyMMdd");
                    // Seeding a new file with a declaration and an empty FjLog root lets the Load
                    // below always find the root.
                    if (!File.Exists(FjPath + logFile + ".xml"))
                    {
                        XmlNode prev = doc.CreateXmlDeclaration("1.0", "UTF-8", "");
                        doc.AppendChild(prev);
                        node = doc.CreateElement("FjLog");
                        doc.AppendChild(node);
                        doc.Save(FjPath + logFile + ".xml");
                    }
                    doc.Load(FjPath + logFile + ".xml");
                    node = doc.SelectSingleNode("FjLog");

                    // Each call appends exactly one FileStatus element carrying FileName, Status
                    // and Date attributes.
                    element = (XmlElement)doc.CreateElement("FileStatus");
                    action(new string[] { "FileName", filename });
                    action(new string[] { "Status", status });
                    // "HH" is the 24-hour clock, so 14:05 is stored as 14:05.
                    action(new string[] { "Date", date.ToString("yyyy-MM-dd HH:mm:ss") });
                    node.AppendChild(element);

                    // The day file is saved before date.xml is touched, so the entry is kept even
                    // if the index step then fails.
                    doc.Save(FjPath + logFile + ".xml");

                    //日期记录文件不存在，则创建日期记录文件
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    if (!File.Exists(FjPath + "date.xml"))
                    {
                        XmlNode prev = doc.CreateXmlDeclaration("1.0", "UTF-8", "");
                        doc.AppendChild(prev);
                        node = doc.CreateElement("FjLog");
                        doc.AppendChild(node);
                        doc.Save(FjPath + "date.xml");
                    }
                    doc.Load(FjPath + "date.xml");
                    node = doc.SelectSingleNode("FjLog");

                    //日期记录的临时集合为空时，从xml文件中将日期记录读到临时
                    //集合中，再判断日期是否已记录
                    if (dateList.Count == 0)
                    {
                        XmlNodeList nodeList = node.ChildNodes;
                        foreach (XmlNode nd in nodeList)
                        {
                            dateList.Add(nd.Attributes["Date"].InnerText);
                        }
                    }
                    // Because dateList is never empty after the load above unless the file was
                    // empty, this amounts to "the date is not yet indexed". Each day is therefore
                    // added only once.
                    if (dateList.Count == 0 || (dateList.Count > 0 && !dateList.Contains(date.ToString("yyyyMMdd"))))
                    {
                        element = (XmlElement)doc.CreateElement("Date");
                        action(new string[] { "Date", date.ToString("yyyyMMdd") });
                        node.AppendChild(element);
                        doc.Save(FjPath + "date.xml");
                        // Keeps the cache in step with the file just saved.
                        dateList.Add(date.ToString("yyyyMMdd"));
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "WriteLog");
                }
            }
        }

        public static List<string> GetLogList()
        {
            List<string> logList = new List<string>();
            lock (obj)
            {
                try
                {
                    string FjPath = System.Configuration.ConfigurationManager.AppSettings["FJ_LOG_PATH"];
                    // If there is no index file yet, the method returns an empty list.
                    if (File.Exists(FjPath + "date.xml"))
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.IgnoreComments = true;
                        // Comments are skipped so that every child of FjLog is an element. A
                        // comment node has no Attributes, and the lookup below would throw on it.
                        using (XmlReader reader = XmlReader.Create(FjPath + "date.xml", settings))
                        {
                            doc.Load(reader);
                            XmlNode node = doc.SelectSingleNode("FjLog");
                            XmlNodeList nodeList = node.ChildNodes;
                            foreach (XmlNode nd in nodeList)
                            {
                                logList.Add(nd.Attributes["Date"].InnerText);
                            }
                            // Entries are appended in time order, so reversing puts the most
                            // recent day first.
                            logList.Reverse();
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "GetLogList");
                }
            }
            // If reading failed partway, the list holds the dates read so far, not reversed.
            return logList;
        }

        public static List<FjLogEntity> GetLogDetail(string fileName)
        {
            List<FjLogEntity> logs = new List<FjLogEntity>();
            lock (obj)
            {
                try
                {
                    // fileName is a day string as returned by GetLogList, for example yyyyMMdd,
                    // which names that day's log file.
                    string filepath = System.Configuration.ConfigurationManager.AppSettings["FJ_LOG_PATH"] + fileName + ".xml";
                    if (File.Exists(filepath))
                    {
                        XmlDocument doc = new XmlDocument();
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.IgnoreComments = true;
                        using (XmlReader reader = XmlReader.Create(filepath, settings))
                        {
                            doc.Load(reader);
                            XmlNode node = doc.SelectSingleNode("FjLog");
                            XmlNodeList nodeList = node.ChildNodes;
                            foreach (XmlNode nd in nodeList)
                            {
                                FjLogEntity log = new FjLogEntity();
                                log.filename = nd.Attributes["FileName"].InnerText;
                                log.status = nd.Attributes["Status"].InnerText;
                                log.opDate = nd.Attributes["Date"].InnerText;
                                logs.Add(log);
                            }
                            // Newest entry first, matching the order used by GetLogList.
                            logs.Reverse();
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "GetLogDetail");
                }
            }
            return logs;
        }
    }
}
