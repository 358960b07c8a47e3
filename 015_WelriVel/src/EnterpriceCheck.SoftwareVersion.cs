/*
 * Keeps version information in an XML file in the application's base directory, reads and rewrites
 * its version attribute, relaunches the application, and logs failures to a text file in the same
 * directory. GetSoftwareVersioning reads the installed version and may switch FrameworkInfomation
 * into test mode. UpdSoftwareVersioning decodes a downloaded XML with FrameworkInfomation.SqlKey,
 * copies its version into the local file and then deletes the download. RelaunchApplication closes
 * running instances before starting a new one. Errors in the XML methods are passed to
 * WriteTextLog, which swallows its own failures.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Xml;
using System.Linq;
using System.Runtime.CompilerServices;


namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static EnterpriceCheck()
        {
            // Runs once, before the first use of any static member, so SharedDataSet starts as an
            // empty DataSet and DefaultText as an empty string.
            SharedDataSet = new DataSet();
            DefaultText = string.Empty;
        }

        //WinForm应用程序通用的进程终止方法-----------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseProcess(string ProcessName)
        {
            //获取当前进程组
            Process[] processes = Process.GetProcesses();
            // Matching is by substring on the process name plus a decoded suffix, so ProcessName
            // "App" also matches a process named "MyApp"; every match is killed, not only the
            // first.
            foreach (Process process in processes)
            {
                //判断程序名相等
                if ((process.ProcessName + global::Resources.CryptoHelper.DecryptString(634)).IndexOf(ProcessName) != -1)
                {
                    // Kill is not wrapped in a try, so an exception here ends the loop and leaves
                    // later processes unchecked.
                    process.Kill();
                }
            }
        }

        //结束旧进程并重新启动程序
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RelaunchApplication(object o)
        {
            string appName = global::Resources.CryptoHelper.DecryptString(1532);
            if (RunningInstance(appName))
                CloseProcess(appName);
            // The cast requires o to be an object[] or null; the executable path is
            // ApplicationBase followed directly by appName.
            if (StartProcess(AppDomain.CurrentDomain.SetupInformation.ApplicationBase.ToString() + appName, (object[])o))
            {
                // The current process exits only when StartProcess reports success; otherwise it
                // keeps running.
                ExitProcess(0);
            }
        }

        //获取版本文件信息
        //配合获取最新版本
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSoftwareVersioning()
        {
            string xmlFielPath = AppDomain.CurrentDomain.BaseDirectory + global::Resources.CryptoHelper.DecryptString(980);
            XmlReaderSettings xrs = null;
            XmlReader xmlReader;
            string isIntelSqlite = null;
            string result = null;
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreComments = true;
                xrs = xmlReaderSettings;

                xmlReader = XmlReader.Create(xmlFielPath, xrs);

                // Both reads below use the same node, and a missing node or attribute throws,
                // which lands in the catch and yields null.
                xmlDocument.Load(xmlFielPath);
                result = xmlDocument.SelectSingleNode(global::Resources.CryptoHelper.DecryptString(1582))
                    .Attributes[global::Resources.CryptoHelper.DecryptString(1640)].InnerText;
                isIntelSqlite = xmlDocument.SelectSingleNode(global::Resources.CryptoHelper.DecryptString(1582))
                    .Attributes[global::Resources.CryptoHelper.DecryptString(1648)].InnerText;
                // Any non-empty value turns on test mode and switches the list file name; an empty
                // value leaves both settings as they were rather than resetting them.
                if (isIntelSqlite != String.Empty)
                {
                    EnterpriceCheck.FrameworkInfomation.flagIsTestVer = true;
                    EnterpriceCheck.FrameworkInfomation.GetXmlListFileName = global::Resources.CryptoHelper.DecryptString(1664);
                }
                xmlReader.Close();
                return result;
            }
            catch (Exception ex)
            {
                EnterpriceCheck.WriteTextLog(ex.ToString());
                // Callers must handle null, which stands for any read or parse failure.
                return null;
            }
        }

        //更新版本信息
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdSoftwareVersioning(string xmlPath)
        {
            string GetXmlFileName = AppDomain.CurrentDomain.BaseDirectory +
                global::Resources.CryptoHelper.DecryptString(980);

            try
            {
                DecodeCbcFile(xmlPath, EnterpriceCheck.FrameworkInfomation.SqlKey);
                XmlDocument xmlDocument = new XmlDocument();
                // The document is loaded from xmlPath right after DecodeCbcFile, so readable XML
                // is expected at that same path.
                xmlDocument.Load(xmlPath);
                if (xmlDocument != null)
                {
                    // 获取新版本号
                    XmlElement root = xmlDocument.DocumentElement;
                    // Only this one value is carried over; the local file's other attributes stay
                    // as they were.
                    string verName = root.SelectSingleNode(global::Resources.CryptoHelper.DecryptString(1794)).InnerText;
                    // 获取本地版本信息
                    XmlDocument xmlDocumentInstall = new XmlDocument();

                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                    xmlReaderSettings.IgnoreComments = true;

                    XmlReader xmlReader = XmlReader.Create(GetXmlFileName, xmlReaderSettings);

                    xmlDocumentInstall.Load(GetXmlFileName);

                    // 更新本地版本信息
                    xmlDocumentInstall.SelectSingleNode(global::Resources.CryptoHelper.DecryptString(1582))
                        .Attributes[global::Resources.CryptoHelper.DecryptString(1640)].InnerText = verName;

                    // The reader holds the install file open, so it is closed before Save writes
                    // to that same file.
                    xmlReader.Close();
                    xmlDocumentInstall.Save(GetXmlFileName);
                    
                }

            }
            catch (Exception ex)
            {
                EnterpriceCheck.WriteTextLog(ex.ToString());
                return ;
            }finally
            {
                // The finally block runs after success and after the catch's return, so the
                // downloaded file is removed either way; an empty path is skipped.
                if (xmlPath != "" && File.Exists(xmlPath))
                {
                    File.Delete(xmlPath);
                }
            }
        }
        //匹配版本文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SelectVersionXml(string version)
        {
            string result = "";

            // First throws InvalidOperationException when no file matches; otherwise the first
            // name in GetFiles order is returned, and that order is not guaranteed to be sorted.
            result = Directory.GetFiles(EnterpriceCheck.FrameworkInfomation.AppBase, global::Resources.CryptoHelper.DecryptString(1822)).First();

            return result;
        }

        //定义方法，用于记录日志    
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteTextLog(string ex)
        {
            string userLog = global::Resources.CryptoHelper.DecryptString(1078);
            string GetLogFileName = AppDomain.CurrentDomain.SetupInformation.ApplicationBase.ToString() +
                global::Resources.CryptoHelper.DecryptString(1090);
            
            try
            {
                if (!File.Exists(GetLogFileName))
                {
                    using (System.IO.FileStream fs = File.Create(GetLogFileName))
                    {
                    }
                }
                // Each entry is a separator line, a line with the label and a DateTime.Now
                // timestamp in the current culture, and then the message.
                using (System.IO.FileStream fs = new System.IO.FileStream(GetLogFileName, FileMode.Append, FileAccess.Write))
                {
                    StreamWriter wr = new System.IO.StreamWriter(fs);

                    wr.WriteLine(global::Resources.CryptoHelper.DecryptString(1142));
                    wr.WriteLine(userLog + global::Resources.CryptoHelper.DecryptString(1150) + DateTime.Now.ToString() + global::Resources.CryptoHelper.DecryptString(1158));
                    wr.WriteLine(ex.ToString());

                    // Closing the writer flushes its buffer before the using block disposes the
                    // stream.
                    wr.Close();
                }
            }
            catch (Exception)
            {

            }

        }
    }
}
