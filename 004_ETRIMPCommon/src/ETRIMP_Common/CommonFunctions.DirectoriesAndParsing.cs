/*
 * Copies a restore set from a source directory into a destination directory, recursing into
 * subfolders and rewriting one part of each target path, and handles several other jobs: creating
 * working folders under the application base directory, ordinal string comparison, RAR extraction,
 * decoding received JSON into GlobalSystemParam.EncryptInfo, mapping result codes to messages, and
 * checking TCP listeners. Each public routine reaches strings, files, paths and library calls
 * through the small internal wrappers at the end of the class. Separators, codes and log labels
 * come from GetLocalizedText by numeric id. Results or failures go to GlobalSystemParam, the
 * exception log or the test log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using ICSharpCode.SharpZipLib.Zip;
using System.Management;
using System.Net;
using System.Web.Script.Serialization;
using System.Net.NetworkInformation;
using Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using System.Windows.Forms;


namespace ETRIMP_Common
{
    public static partial class CommonFunctions
    {
        /// <summary>
        /// Sets logLock and initState, fields declared elsewhere in this partial class, once before
        /// any static member of CommonFunctions runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CommonFunctions()
        {
            logLock = new object();
            initState = 0;
        }

        #region 디렉토리 복사
        /// <summary>
        /// 디렉토리 복사 함수 : 하위 디렉토리 존재시 재귀 호출
        /// </summary>
        /// <param name="obj">[0] Source Directory, [1] Destination Directory, [2] Restore File List</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyRestoreDirectory(object[] obj)
        {
            // obj must hold at least three slots: obj[0] and obj[1] are turned into paths with
            // ToString, so a null there throws; obj[2] may be null.
            string sources_path = obj[0].ToString();                // Source Directory
            string destinations_path = obj[1].ToString();           // Destination Directory
            // Destination folder for this level: the destination path plus the source folder's own
            // name, before the 17-character replacement is applied.
            string label1Text = null;                               // Destination Path of the Source Folder
            string rename_path = null;                              // New Path
            string folderName;                                      // Source Folder Name
            string targetDir;                                       // Target Directory of a File

            string[] subFoldersEntries;
            // Names to copy at the top level; when it stays empty, every entry of the source is
            // copied.
            List<string> oldfiles = new List<string>();             // Restore File List

            bool isExist = false;                                   // Directory Exist Check Property

            // Restore File List
            if (obj[2] != null)
            {
                foreach (Entities.khda_info info in (List<Entities.khda_info>)obj[2])
                {
                    // Each list key is file_name followed directly by file_ext, joined as is with
                    // no separator added.
                    oldfiles.Add((string)bb9j57IQPTnTcSXBFwa(GetInfoFileName(info), GetInfoFileExt(info)));
                }
            }

            // Source Folder Name
            folderName = (string)SubstringFrom(sources_path, LastIndexOfString(sources_path, GetLocalizedText(145396)) + 1);

            // Full Path : Destination
            if (LastIndexOfString(destinations_path, GetLocalizedText(145396)) == (StringLength(destinations_path) - 1))
            {
                // When the last occurrence of separator text 145396 is the final character (for
                // example found at index 6 of a 7-character path), the destination already ends
                // with it, so the folder name is appended directly; otherwise the separator is
                // inserted between them.
                label1Text = (string)bb9j57IQPTnTcSXBFwa(destinations_path, folderName);
            }
            else
            {
                label1Text = (string)ww5WAKI2A6KxwXWCWPC(destinations_path, GetLocalizedText(145396), folderName);
            }

            // Read Entry List : Source Directory
            subFoldersEntries = (string[])GetFileSystemEntries(sources_path);

            // Entry Loop
            for (int tt = 0; tt < subFoldersEntries.Length; tt++)
            {
                // Entries cover both files and folders and are full paths beginning with
                // sources_path.
                string subFolders = subFoldersEntries[tt];

                // Restore List Check
                if (ListCount(oldfiles) > 0)
                {
                    // Strips sources_path and one following separator character to get the entry's
                    // relative name: with an 8-character source and a 17-character entry, this
                    // takes 8 characters from index 9.
                    isExist = oldfiles.Contains((string)SubstringOf(subFolders, StringLength(sources_path) + 1, StringLength(subFolders) - StringLength(sources_path) - 1));

                    // The filter applies to folders as well as files, so a folder whose name is
                    // not in the list is skipped along with everything under it.
                    if (isExist == false)
                    {
                        continue;
                    }
                }

                // Directory check
                isExist = DirectoryExists(subFolders);

                if (isExist)
                {
                    // Folder : New Path
                    rename_path = (string)ww5WAKI2A6KxwXWCWPC(label1Text, GetLocalizedText(145396), SubstringFrom(subFolders, LastIndexOfString(subFolders, GetLocalizedText(145396)) + 1));
                    // Takes the 17 characters after the last occurrence of text 148422 (from index
                    // 0 when it is absent) and replaces every occurrence of that substring in the
                    // path with text 148436. Throws ArgumentOutOfRangeException when fewer than 17
                    // characters follow.
                    rename_path = (string)ReplaceString(rename_path, SubstringOf(rename_path, LastIndexOfString(rename_path, GetLocalizedText(148422)) + 1, 17), GetLocalizedText(148436));

                    // Create Directory
                    if (DirectoryExists(rename_path) == false)
                    {
                        CreateDirectory(rename_path);
                    }

                    // Recursive Call
                    object[] args = new object[3];
                    // args[2] stays null, so the recursive call copies the whole subfolder with no
                    // restore-list filter.
                    args[0] = subFolders;
                    // The recursion gets the unreplaced label1Text and appends the subfolder name
                    // itself, so the 17-character replacement is worked out again at the next
                    // level.
                    args[1] = label1Text;
                    CallCopyRestoreDirectory(args);
                }
                else
                {
                    // File : New Path
                    rename_path = (string)SubstringFrom(subFolders, LastIndexOfString(subFolders, GetLocalizedText(145396)) + 1);
                    // Files go into label1Text after the same 17-character replacement used for
                    // folders; the copy below overwrites any existing file of the same name.
                    targetDir = (string)ReplaceString(label1Text, SubstringOf(label1Text, LastIndexOfString(label1Text, GetLocalizedText(148422)) + 1, 17), GetLocalizedText(148436));
                    rename_path = (string)ww5WAKI2A6KxwXWCWPC(targetDir, GetLocalizedText(145396), rename_path);

                    // Create Directory
                    if (DirectoryExists(targetDir) == false)
                    {
                        CreateDirectory(targetDir);
                    }

                    // File Copy (Overwrite)
                    CopyFile(subFolders, rename_path, true);
                }
            }
        }
        #endregion

        #region 작업 중에 사용하는 모든 디렉토리를 생성한다.(다른 툴을 예비로 할 수 있기 때문)
        /// <summary>
        /// 작업 중에 사용하는 모든 디렉토리를 생성한다.
        /// 다른 툴을 예비로 할 수 있으므로...
        /// </summary>
        /// <param name="dirName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDir(string dirName)
        {
            // Builds the folder path by plain concatenation of the application base directory and
            // dirName, with no separator added. Creates the folder when it is absent and returns
            // the path in both cases.
            string rtnValue;
            string fullDir;
            bool b_isExist = false;

            // Full Path
            fullDir = (string)bb9j57IQPTnTcSXBFwa(GetBaseDirectory(GetCurrentDomain()), dirName);

            // 존재여부 확인
            b_isExist = DirectoryExists(fullDir);

            // 존재하지 않을 경우...
            if (b_isExist == false)
            {
                // Directory Create
                CreateDirectory(fullDir);
            }

            // Get Directory
            rtnValue = fullDir;

            return rtnValue;
        }
        #endregion

        #region 문자열 비교 후 반환
        /// <summary>
        /// Ordinal, character-by-character comparison returning -1, 0 or 1. Null and empty both
        /// rank below any non-empty string. Two nulls, or two equal strings, give 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CompareStr(this string str1, string str2)
        {
            int subPos;
            int rtnValue = 0;

            // Same String
            if (StringEquals(str1, str2))
            {
                rtnValue = 0;
                return rtnValue;
            }

            // str1 empty or null with str2 non-null gives -1; an empty str1 with a null str2 falls
            // through to the next check and gives 1.
            if (e3Q6jGILUNLdJqfAMKU(str1) && (object)str2 != null)
            {
                rtnValue = -1; // Sorting Kind
                return rtnValue;
            }

            // str2 null or empty while str1 is not (equal strings were handled above) ranks str1
            // higher.
            if (e3Q6jGILUNLdJqfAMKU(str2))
            {
                rtnValue = 1; // Sorting Kind
                return rtnValue;
            }

            // Example: "abc" against "ab" reaches index 2 equal to str2's length and returns 1;
            // "abd" against "abc" returns 1 at index 2 because 'd' > 'c'.
            for (subPos = 0; subPos < StringLength(str1); subPos++)
            {
                // Second String is shorter
                if (subPos == StringLength(str2))
                {
                    rtnValue = 1;
                    return rtnValue;
                }

                if (CharAt(str1, subPos) > CharAt(str2, subPos))
                {
                    rtnValue = 1;
                    return rtnValue;
                }

                if (CharAt(str1, subPos) < CharAt(str2, subPos))
                {
                    rtnValue = -1;
                    return rtnValue;
                }
            }

            // Length Check
            if (StringLength(str1) >= StringLength(str2))
            {
                // Reached only when every character of str1 matched; "ab" against "abc" ends here
                // with 2 < 3 and gives -1.
                rtnValue = 0;
            }
            else
            {
                rtnValue = -1;
            }

            return rtnValue;
        }
        #endregion

        #region Unrar Package File
        /// <summary>
        /// Unrar Package File
        /// </summary>
        /// <param name="TargetFile"></param>
        /// <param name="fileDir"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool unRarFile(string TargetFile, string fileDir)
        {
            // Returns false without touching the filesystem when the archive is missing. Otherwise
            // creates fileDir as needed and extracts each entry whose header can be read,
            // returning true only if no exception occurs.
            UnRAR wunrar = null;
            bool rtnValue = false;
            bool mExist;

            // File Exist : Rar...
            mExist = FileExists(TargetFile);

            // File Exist Check
            if (mExist == false)
            {
                // Error : File Exist Check
                rtnValue = false;
                return rtnValue;
            }

            // Target Directory Exist Check
            mExist = DirectoryExists(fileDir);

            // Target Directory Check
            if (mExist == false)
            {
                // Directory.CreateDirectory also creates any missing parent folders of fileDir.
                CreateDirectory(fileDir);
            }

            wunrar = new UnRAR();

            try
            {
                SetUnrarDestinationPath(wunrar, fileDir);                                   // Target Directory
                OpenUnrar(wunrar, TargetFile, UnRAR.OpenMode.Extract);       // Package File

                // ReadHeader moves to the next entry and returns false at the end, so each pass
                // extracts exactly one entry.
                while (ReadUnrarHeader(wunrar))
                {
                    ExtractUnrar(wunrar);
                }

                rtnValue = true; // Normal
            }
            catch (Exception ex)
            {
                // Any failure during open, header reading or extraction is logged under label
                // 148448 and reported as false; entries already written are left on disk.
                Wj1mIOIYNX0NIGuCvJw(ex, GetLocalizedText(148448));
                rtnValue = false;
            }
            finally
            {
                // Close and Dispose run on both the success and failure paths, releasing the
                // archive handle.
                if (wunrar != null)
                {
                    CloseUnrar(wunrar);
                    DisposeUnrar(wunrar);
                }
            }

            return rtnValue;
        }
        #endregion

        #region 초기화 정보 Parsing
        /// <summary>
        /// 초기화 정보를 Parsing한다.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitInfomation()
        {
            InitInfo();
        }

        /// <summary>
        /// 초기화 정보를 Parsing한다.
        /// </summary>
        /// <param name="arg">회신받은 CL Server에서 전송받은 데이터</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DecodeInfo(string arg)
        {
            // Always returns 1, so callers learn the outcome only from
            // GlobalSystemParam.EncryptInfo: unchanged for null or empty input, set to null when
            // deserialization throws, or set to the parsed entity.
            int rtnValue;

            // Data Received Checking...
            if (e3Q6jGILUNLdJqfAMKU(arg) == false)
            {
                // JSON that does not match EncryptEntity throws here; the exception is logged
                // under label 148468 and not rethrown.
                try
                {
                    // Get Result...
                    GlobalSystemParam.EncryptInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.EncryptEntity>(arg);
                }
                catch (Exception ex)
                {
                    // No Result
                    GlobalSystemParam.EncryptInfo = null;

                    // 예외를 로깅한다.
                    Wj1mIOIYNX0NIGuCvJw(ex, GetLocalizedText(148468));
                }
            }

            // Normal
            rtnValue = 1;

            return rtnValue;
        }
        #endregion

        #region Gets the eta message.
        /// <summary>
        /// Gets the eta message.
        /// </summary>
        /// <param name="refCode">The ref code.</param>
        /// <param name="refMsg">The ref MSG.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEtaMsg(string refCode, string refMsg = "")
        {
            // Maps refCode to one of the GlobalSystemParam error messages. The first matching code
            // wins, and any other code, null included, yields ErrorMsgE01. refMsg is written to
            // the test log in every case.
            string rtnValue;
            string msg = string.Empty;

            if (StringEquals(refCode, GetLocalizedText(148486)))
            {
                msg = GlobalSystemParam.ErrorMsgE05;
            }
            else if (StringEquals(refCode, GetLocalizedText(662)))
            {
                msg = GlobalSystemParam.ErrorMsgE03;
            }
            else if (StringEquals(refCode, GetLocalizedText(148496)))
            {
                msg = GlobalSystemParam.ErrorMsgE04;
            }
            else if (StringEquals(refCode, GetLocalizedText(148506)))
            {
                if (StringContains(refMsg, HRrbrULnwkDiHMMla0Q()) || StringContains(refMsg, ANnuCOLcHEure4YJoAn()))
                {
                    msg = (string)GetLocalizedText(145176);
                }
                else
                {
                    // Removes every occurrence of texts 148516 and 148530 from refMsg, then joins
                    // ErrorMsgE02, text 35090 and the remainder. A null refMsg in this branch
                    // throws NullReferenceException from Contains.
                    msg = (string)ReplaceString(refMsg, GetLocalizedText(148516), "");
                    msg = (string)ReplaceString(msg, GetLocalizedText(148530), "");
                    msg = (string)ww5WAKI2A6KxwXWCWPC(GlobalSystemParam.ErrorMsgE02, GetLocalizedText(35090), msg);
                }
            }
            else
            {
                msg = GlobalSystemParam.ErrorMsgE01;
            }

            // Writes text 148544 followed by the raw refMsg, not the chosen message.
            HO4gguix4t3TSyB8jq5(bb9j57IQPTnTcSXBFwa(GetLocalizedText(148544), refMsg));

            rtnValue = msg;

            return rtnValue;
        }
        #endregion

        #region Determines which a specified TCP port is in use or not
        /// <summary>
        /// Determines which a specified TCP port is in use or not.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PortInUse(int port)
        {
            // Checks only active TCP listeners on every local address; ports used by established
            // connections or UDP sockets count as free. Stops at the first listener on the port.
            bool rtnValue = false;
            var ipProperties = (IPGlobalProperties) GetIPGlobalProperties();
            IPEndPoint[] ip = (IPEndPoint[]) GetActiveTcpListeners(ipProperties);

            for (int ii = 0; ii < ip.Length ; ii++)
            {
                if (GetEndPointPort(ip[ii]) == port)
                {
                    rtnValue = true;
                    break;
                }
            }

            return rtnValue;
        }
        #endregion

        #region Helper
        /// <summary>
        /// Casts both arguments to string, so a null value throws NullReferenceException; a null
        /// other is simply unequal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEqualsWithComparison(object value, object other, StringComparison comparison) => ((string)value).Equals((string)other, comparison);

        /// <summary>
        /// Looks up text by numeric id in ResourceStrings.StringTable; the path separators, result
        /// codes and log labels used above all come from here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetLocalizedText(int id)
        {
            return ResourceStrings.StringTable.Get(id);
        }

        /// <summary>
        /// The parse helpers use the current culture and throw on null, badly formatted or
        /// out-of-range text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ParseDouble(object value)
        {
            return double.Parse((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal ParseDecimal(object value)
        {
            return decimal.Parse((string)value);
        }

        /// <summary>
        /// Ordinal equality through string ==; two nulls count as equal, and null against a string
        /// does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object value, object other)
        {
            return (string)value == (string)other;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToUpperString(object value) => ((string)value).ToUpper();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt(object value)
        {
            return int.Parse((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ParseLong(object value)
        {
            return long.Parse((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentTimeZone()
        {
            return TimeZone.CurrentTimeZone;
        }

        /// <summary>
        /// Converts with the legacy TimeZone object, which is expected to come from
        /// GetCurrentTimeZone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ToLocalDateTime(object timeZone, DateTime time) => ((TimeZone)timeZone).ToLocalTime(time);

        /// <summary>
        /// Returns the string unchanged when totalWidth is not greater than its length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object PadRightString(object value, int totalWidth, char paddingChar) => ((string)value).PadRight(totalWidth, paddingChar);

        /// <summary>
        /// The text must match the format exactly under the given provider, or a FormatException is
        /// thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ParseExactDate(object value, object format, object provider)
        {
            return DateTime.ParseExact((string)value, (string)format, (IFormatProvider)provider);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object value, object part) => ((string)value).Contains((string)part);

        /// <summary>
        /// Replaces every occurrence, not only the first; throws when oldValue is empty or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReplaceString(object value, object oldValue, object newValue) => ((string)value).Replace((string)oldValue, (string)newValue);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DecodeBytes(object encoding, object bytes) => ((Encoding)encoding).GetString((byte[])bytes);

        /// <summary>
        /// string.Concat treats a null argument as empty, so these joins never throw on null parts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object bb9j57IQPTnTcSXBFwa(object value, object other) => string.Concat((string)value, (string)other);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ww5WAKI2A6KxwXWCWPC(object value, object second, object third) => string.Concat((string)value, (string)second, (string)third);

        /// <summary>
        /// Read the name and extension fields that CopyRestoreDirectory joins into its restore-list
        /// keys.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInfoFileName(object info) => ((Entities.khda_info)info).file_name;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInfoFileExt(object info) => ((Entities.khda_info)info).file_ext;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringFrom(object value, int startIndex) => ((string)value).Substring(startIndex);

        /// <summary>
        /// Both substring helpers throw ArgumentOutOfRangeException when the start or length runs
        /// past the end of the string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringOf(object value, int startIndex, int length) => ((string)value).Substring(startIndex, length);

        /// <summary>
        /// Returns -1 when part is absent; callers add 1, which turns that into index 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int LastIndexOfString(object value, object part) => ((string)value).LastIndexOf((string)part);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int StringLength(object value) => ((string)value).Length;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static char CharAt(object value, int index) => ((string)value)[index];

        /// <summary>
        /// True for both null and empty strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool e3Q6jGILUNLdJqfAMKU(object value) => string.IsNullOrEmpty((string)value);

        /// <summary>
        /// Returns full paths of files and folders in one array, with no order guaranteed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileSystemEntries(object path) => Directory.GetFileSystemEntries((string)path);

        /// <summary>
        /// Only List&lt;string&gt; values are accepted; anything else throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ListCount(object list) => ((List<string>)list).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path) => Directory.Exists((string)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FileExists(object path) => File.Exists((string)path);

        /// <summary>
        /// Does nothing when the folder already exists and creates any missing parent folders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object path) => Directory.CreateDirectory((string)path);

        /// <summary>
        /// Recursion of CopyRestoreDirectory goes through this wrapper, one level per subfolder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallCopyRestoreDirectory(object[] args) => CopyRestoreDirectory(args);

        /// <summary>
        /// With overwrite true, an existing destination file is replaced; a missing target folder
        /// throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyFile(object source, object destination, bool overwrite) => File.Copy((string)source, (string)destination, overwrite);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain() => AppDomain.CurrentDomain;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory(object domain) => ((AppDomain)domain).BaseDirectory;

        /// <summary>
        /// The destination path has to be set before Open so that Extract writes entries into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUnrarDestinationPath(object unrar, object destinationPath) => ((UnRAR)unrar).DestinationPath = (string)destinationPath;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void OpenUnrar(object unrar, object archivePath, UnRAR.OpenMode openMode) => ((UnRAR)unrar).Open((string)archivePath, openMode);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReadUnrarHeader(object unrar) => ((UnRAR)unrar).ReadHeader();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExtractUnrar(object unrar) => ((UnRAR)unrar).Extract();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseUnrar(object unrar) => ((UnRAR)unrar).Close();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeUnrar(object unrar) => ((UnRAR)unrar).Dispose();

        /// <summary>
        /// Passes the exception to WriteExceptionLog with the given text as its second argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Wj1mIOIYNX0NIGuCvJw(Exception ex, object appName) => WriteExceptionLog(ex, (string)appName);

        /// <summary>
        /// Passes the text to WriterTestLog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HO4gguix4t3TSyB8jq5(object log) => WriterTestLog((string)log);

        /// <summary>
        /// Hidden string of the obfuscator's table (id unknown); the table is absent, so it is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object HRrbrULnwkDiHMMla0Q() => string.Empty;

        /// <summary>
        /// Hidden string of the obfuscator's table (id unknown); the table is absent, so it is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ANnuCOLcHEure4YJoAn() => string.Empty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIPGlobalProperties() => IPGlobalProperties.GetIPGlobalProperties();

        /// <summary>
        /// Each endpoint is a local address and port currently accepting TCP connections.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetActiveTcpListeners(object properties) => ((IPGlobalProperties)properties).GetActiveTcpListeners();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetEndPointPort(object endPoint) => ((IPEndPoint)endPoint).Port;
        #endregion
    }
}
