/*
 * Reads and writes Windows INI files by calling the kernel32 private-profile functions through
 * P/Invoke. Single values go through GetPrivateProfileString and WritePrivateProfileString, using
 * a StringBuilder buffer. Whole sections go through GetPrivateProfileSection and
 * WritePrivateProfileSection, using an unmanaged buffer. The class holds no state, so every call
 * names the file path itself and calls can come in any order.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ETRIMP_Common
{
    /// <summary>
    /// Create a New INI file to store or load data
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// The single-value pair marshals strings as ANSI. The section pair below uses
        /// CharSet.Auto, which is Unicode on current Windows and must match the decoding in
        /// IniGetAllItems.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        //写ini不分段
        private static extern bool WritePrivateProfileSection(string section, string val, string filePath);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        //读ini不分段
        private static extern uint GetPrivateProfileSection(string section, IntPtr retVal, uint size, string filePath);

        #region 读/写单个字段
        /// <summary>
        /// 写INI文件
        /// </summary>
        /// <param name="section">INI文件中的段落</param>
        /// <param name="key">INI文件中的关键字</param>
        /// <param name="iValue">INI文件中关键字的数值</param>
        /// <param name="path">INI文件路径</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void IniWriteValue(string section, string key, string iValue, string path)
        {
            IniFile.WritePrivateProfileString(section, key, iValue, path);
        }
        /// <summary>
        /// 读取INI文件
        /// </summary>
        /// <param name="section">INI文件中的段落名称</param>
        /// <param name="key">INI文件中的关键字</param>
        /// <param name="path">INI文件路径</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string IniReadValue(string section, string key, string path)
        {
            // The capacity and the size passed in are both 1024, so longer values come back cut
            // short. A missing key or section gives an empty string because the default is "".
            StringBuilder temp = new StringBuilder(1024);
            int i = GetPrivateProfileString(section, key, "", temp, 1024, path);
            return temp.ToString();
        }

        /// <summary>
        /// 读取INI文件
        /// </summary>
        /// <param name="section">INI文件中的段落名称</param>
        /// <param name="key">INI文件中的关键字</param>
        /// <param name="path">INI文件路径</param>
        /// <param name="length">INI文件中关键字值的长度</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string IniReadValue(string section, string key, string path, int length)
        {
            // length sets both the buffer capacity and the limit given to the API, so the caller
            // chooses where values are cut off. A negative length makes the StringBuilder
            // constructor throw.
            StringBuilder temp = new StringBuilder(length);
            int i = GetPrivateProfileString(section, key, "", temp, length, path);
            return temp.ToString();
        }

        /// <summary>
        /// 写入section下的所有items到INI文件
        /// </summary>
        /// <param name="iniFile">INI文件路径</param>
        /// <param name="section">INI文件中的段落名称</param>
        /// <param name="items">段落下的所有项</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool IniWriteItems(string iniFile, string section, string items)
        {
            bool success;
            // The assignment inside the condition records whether section was empty, so the branch
            // can tell which argument to blame. An empty section is reported first even when items
            // is also empty.
            if ((success = string.IsNullOrEmpty(section)) || string.IsNullOrEmpty(items))
            {
                if (success)
                {
                    throw new ArgumentException("ini file section can not be empty", "section");
                }
                throw new ArgumentException("section item can not be empty", "iniFile");
            }
            // items is the whole section body, as key=value strings separated by null characters.
            return WritePrivateProfileSection(section, items, iniFile);
        }

        /// <summary>
        /// 获取section下的所有items
        /// </summary>
        /// <param name="section">INI文件中的段落名称</param>
        /// <param name="iniFile">INI文件路径</param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string[] IniGetAllItems(string iniFile, string section)
        {
            // 32767 counts characters; the allocation doubles it to bytes because Auto marshals
            // two-byte characters.
            uint maxbuffer = 32767;
            string[] strArray = new string[0];
            IntPtr pReturnedString = Marshal.AllocCoTaskMem((int)maxbuffer * 2);
            uint bytesReturned = GetPrivateProfileSection(section, pReturnedString, maxbuffer, iniFile);
            // A return of size minus two, here 32765, signals that the buffer was too small. That
            // result is treated as a failed read and yields an empty array.
            if (bytesReturned != maxbuffer - 2)
            {
                string returnValue = Marshal.PtrToStringAuto(pReturnedString, (int)bytesReturned);
                // Splitting on null characters turns the packed list into key=value strings.
                // RemoveEmptyEntries drops the empty pieces left by the terminators.
                strArray = returnValue.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            }
            // The buffer is freed only after PtrToStringAuto has copied its characters into a
            // managed string.
            Marshal.FreeCoTaskMem(pReturnedString);
            return strArray;
        }
        #endregion //读/写单个字段
    }
}
