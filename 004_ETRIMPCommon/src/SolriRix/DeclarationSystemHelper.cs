/*
 * Finds, focuses, kills and launches local processes by a name fragment, and encrypts bytes with
 * Triple DES in CBC mode. The declaration-system methods wrap the process helpers for
 * "doctorstation". The check method looks for a running instance and brings its window forward.
 * The close method kills every match. The start method builds username, password and key arguments
 * and launches doctorstation.exe from a given directory. No state is kept between calls.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using ResourceStrings;

namespace SolriRix
{
    public partial class DeclarationSystemHelper
    {


        /// <summary>
        /// Used by IsProcessExist to bring the matched process's main window to the front.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// 是否存在进程
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public bool IsProcessExist(string processName)
        {
            Process[] pro = Process.GetProcesses();//获取已开启的所有进程
            Process p = null;
            //遍历他们来找到你在找的东西，不区分大小写
            IntPtr handle = IntPtr.Zero;

            bool flag = false;
            // A process matches when processName occurs, ignoring case, in its name with
            // StringTable.Get(159612) appended, so "DOCTOR" finds "doctorstation"; only the first
            // match is used.
            foreach (Process process in pro)
            {
                if ((process.ProcessName + StringTable.Get(159612)).IndexOf(processName, StringComparison.OrdinalIgnoreCase) != -1)
                {

                    flag = true;
                    p = process;
                    handle = process.MainWindowHandle;
                    break;
                }
            }
            if (flag)
            {
                // MainWindowHandle is IntPtr.Zero for a process without a main window, so a match
                // does not guarantee a visible switch.
                SwitchToThisWindow(handle, true);
            }
            return flag;
        }

        /// <summary>
        /// 根据进程名称关闭制定进程
        /// </summary>
        /// <param name="pName"></param>
        private void CloseProceessByName(string pName)
        {
            Process[] pro = Process.GetProcesses();//获取已开启的所有进程
            foreach (Process process in pro)
            {
                // Unlike IsProcessExist there is no break, so every matching process is killed.
                if ((process.ProcessName + StringTable.Get(159612)).IndexOf(pName, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    process.Kill();
                }
            }
        }

        /// <summary>
        /// 启动应用程序
        /// </summary>
        /// <param name="path"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool StartProcess(string path, object[] param)
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = path;

                string arguments = "";
                // For {"a", "b"} the loop builds "a;b;" and TrimEnd gives "a;b"; null or empty
                // param leaves Arguments unset.
                if (param != null && param.Length > 0)
                {
                    foreach (object param1 in param)
                    {
                        arguments = arguments + param1 + ";";
                    }
                    arguments = arguments.TrimEnd(';');
                }

                if (arguments != string.Empty)
                {
                    p.StartInfo.Arguments = arguments;
                }

                //隐藏窗口
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;

                // Returns what Start reports; any exception, such as a missing file, becomes
                // false.
                return p.Start();
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// 3DES加密方法Cbc模式
        /// </summary>
        /// <param name="key">加密的密钥，24byte 支持：ECB\CBC\OFB\CFB</param>
        /// <param name="iv">初始化向量IV,8byte</param>
        /// <param name="data">待加密的数据</param>
        /// <returns>加密后的数据</returns>
        public byte[] Des3EncodeCbc(byte[] key, byte[] iv, byte[] data)
        {
            try
            {
                byte[] buffer;
                MemoryStream ms = new MemoryStream();
                CryptoStream cs;
                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Mode = System.Security.Cryptography.CipherMode.CBC;
                tdes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                // The key must be a valid Triple DES key and iv 8 bytes, otherwise creating the
                // encryptor throws and the method returns null.
                cs = new CryptoStream(ms, tdes.CreateEncryptor(key, iv), CryptoStreamMode.Write);

                cs.Write(data, 0, data.Length);
                // FlushFinalBlock writes the PKCS7-padded last block, so 5 input bytes yield 8 and
                // 8 yield 16.
                cs.FlushFinalBlock();
                cs.Close();
                // ms is still read here after cs.Close, which also closes it; ToArray stays usable
                // on a closed MemoryStream.
                buffer = ms.ToArray();
                ms.Close();
                return buffer;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        public bool CheckDeclartionSystemStatus()
        {
            //判断是否打开有效性申报平台
            return IsProcessExist("doctorstation");
        }
        public void CloseDeclartionSystem()
        {
            // Kills all processes whose name contains the fragment, not just one.
            CloseProceessByName("doctorstation");
        }
        /// <summary>
        /// 启动有效性申报系统
        /// </summary>
        /// <param name="path"></param>
        /// <param name="userName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public bool StartDeclartionSystem(string path, string userName, string pwd)
        {
            // StartProcess joins these as "username=…;password=…;key=…".
            object[] param = new object[3];
            param[0] = "username=" + userName;
            param[1] = "password=" + pwd;
            string key = "";
            DateTime dt = DateTime.Now;
            string catcheKey = dt.ToString("") + key;
            // The key argument is produced by EncodeCBCstr from key and a string built from the
            // current time.
            param[2] = "key=" + ETRIMP_Common.CommonFunctions.EncodeCBCstr(key, catcheKey);
            // path is treated as a directory, so it should not end with a backslash.
            bool flag = StartProcess(path + "\\doctorstation.exe", param);
            // A failed launch becomes an exception, so the method never returns false.
            if (!flag)
            {
                throw new Exception("外网地址获取失败！请重启申报系统后重试...");
            }
            return true;
        }
    }
}
