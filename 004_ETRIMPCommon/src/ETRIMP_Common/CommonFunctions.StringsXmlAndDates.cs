/*
 * Width-aware string helpers plus small XML, numeric and date utilities, all static members of the
 * partial CommonFunctions class. GetStringLen counts each character with a code above 255 as two
 * units and every other character as one. Both CutByteString overloads use that same count to
 * choose character boundaries, and the three-argument one hands a start of 0 to the two-argument
 * one. SolveXml reads a whole file, splits it on '☆' and passes selected segments through
 * ReplaceXml. Literal markers, the numeric pattern and the date format come from GetLocalizedText
 * by numeric id, so their text is not fixed here.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Linq.Expressions;

namespace ETRIMP_Common
{
    public static partial class CommonFunctions
    {
        /// <summary>
        /// 拡張メソッド
        /// stringの文字数を取得する
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetStringLen(this string s)
        {

            //戻り値用の文字数カウント変数
            int len = 0;

            // Null and empty both give 0, so callers can measure without a null check.
            if (string.IsNullOrEmpty(s)) return 0;

            for (int i = 0; i < s.Length; i++)
            {
                // For example, "ab" followed by one character above 255 gives 1 + 1 + 2 = 4; a
                // surrogate pair is two chars above 255 and so counts as 4.
                if (s[i] <= 255) len++; else len += 2;
            }
            return len;
        }



        /// <summary>
        /// データの切り取り
        /// </summary>
        /// <param name="str">マルチバイトを含む文字を取得したい文字列</param>
        /// <param name="startIndex">切り取りスタート指定</param>
        /// <param name="len">切り取る文字数</param>
        /// <returns>切り取る文字数分に丸めたマルチバイトを含む文字列</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string CutByteString(string str, int startIndex, int len)
        {
            string rt = "";
            int ln = 0;
            int strLen = 0;
            // CheckLenEd is the byte position where the cut ends, counted from the start of the
            // string rather than from startIndex.
            int CheckLenEd = 0;
            int si1 = 0;
            int eI2 = 0;
            int stIndex = 0;
            int cutLen = 0;

            if (string.IsNullOrEmpty(str))
            {
                return rt;
            }

            ln = str.GetStringLen();
            strLen = str.Length;

            // A start of 0 is the plain truncation case, so the two-argument overload does all the
            // work.
            if (startIndex == 0)
            {
                return CutByteString(str, len);
            }
            // startIndex is compared against the byte count, which is counted the same way as the
            // loops below: any character above 255 counts as two bytes.
            if (!(startIndex < ln))
            {
                return rt;
            }

            CheckLenEd = startIndex + len;

            //開始位置の文字を探す
            for (int i = 0; i < strLen; i++)
            {
                if (Convert.ToInt32(str.ToCharArray()[i]) <= 255)
                {
                    si1++;
                }
                else
                {
                    si1 += 2;
                }
                // si1 is the running width including character i. Landing exactly on startIndex
                // starts the cut at the next character. Jumping past it means character i is a
                // two-unit character straddling the boundary, so it is kept as the first character
                // and the end is pulled back one unit to keep the width at len. For example, "あb"
                // with startIndex 1 and len 2 starts at index 0 with CheckLenEd 2.
                if (si1 <= startIndex)
                {
                    if (si1 == startIndex)
                    {
                        stIndex = i + 1;
                        break;
                    }
                }
                else
                {
                    stIndex = i;
                    CheckLenEd = startIndex + len - 1;
                    break;
                }
            }

            // The requested range runs past the total byte count, so
            // everything from the start character to the end of the string is returned.
            if (startIndex + len > ln)
            {
                // The requested range runs past the total width, so no end search is needed and
                // the cut takes everything from stIndex onward.
                cutLen = strLen - stIndex;
            }
            else
            {
                //終了位置の文字を探す
                for (int i = 0; i < strLen; i++)
                {
                    if (Convert.ToInt32(str.ToCharArray()[i]) <= 255)
                    {
                        eI2++;
                    }
                    else
                    {
                        eI2 += 2;
                    }
                    // eI2 also counts from the string start. Hitting CheckLenEd exactly ends the
                    // cut after character i; overshooting means character i would cross the end,
                    // so it is left out.
                    if (eI2 <= CheckLenEd)
                    {
                        if (eI2 == CheckLenEd)
                        {
                            cutLen = i + 1;
                            break;
                        }
                    }
                    else
                    {
                        cutLen = i;
                        break;
                    }
                }
                // The end search gives an end index, and subtracting stIndex turns it into a
                // length. For example, "aあb" with startIndex 1 and len 2 gives stIndex 1, an end
                // of 2, and a length of 1, which is "あ".
                cutLen -= stIndex;
            }

            // A negative length returns the empty string instead of reaching Substring, which
            // would throw on it.
            if (cutLen < 0)
            {
                return rt;
            }

            rt = str.Substring(stIndex, cutLen);
            return rt;
        }



        /// <summary>
        /// 拡張メソッド
        /// 文字列を途中で切り捨てる
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="len">切り捨てる桁数</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string CutByteString(string str, int len)
        {
            string rt = "";
            int ln = 0;
            int strLen = 0;
            int byteCnt = 0;
            int cutLen = 0;
            bool chkCD = false;

            chkCD = string.IsNullOrEmpty(str);
            if (chkCD)
            {
                rt = string.Empty;
                return rt;
            }

            ln = str.GetStringLen();
            strLen = str.Length;
            // A string already within len units is returned as is; this includes any len larger
            // than the whole width.
            if (ln <= len)
            {
                rt = str;
                return rt;
            }

            for (int i = 0; i < strLen; i++)
            {
                int j = 0;
                j = Convert.ToInt32(str.ToCharArray()[i]);
                if (j <= 255)
                {
                    byteCnt++;
                }
                else
                {
                    byteCnt += 2;
                }
                // A two-unit character that would cross the limit is dropped, so the result can be
                // one unit short of len. For example, "aあ" with len 2 reaches 3 at index 1, so
                // cutLen is 1 and the result is "a". A negative len gives the empty string.
                if (byteCnt > len)
                {
                    cutLen = i;
                    break;
                }
                if (byteCnt == len)
                {
                    cutLen = i + 1;
                    break;
                }
            }

            if (cutLen < 0)
            {
                return rt;
            }

            rt = str.Substring(0, cutLen);

            return rt;
        }

        #region ""

        /// <summary>
        /// Xmlファイルをパースし文字列を返します
        /// </summary>
        /// <param name="filename">展開するXmlファイル名</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string SolveXml(string filename)
        {
            string rt = "";
            System.IO.StreamReader reader;  //xmlファイル読み込みストリーム


            //ファイルの読み込み
            reader = new System.IO.StreamReader(filename);
            // The reader is created before the try block, and the finally block disposes it even
            // when ReadToEnd throws.
            try
            {
                rt = reader.ReadToEnd();
            }
            finally
            {
                if (reader != null) reader.Dispose();
            }

            System.Text.StringBuilder retbl = new System.Text.StringBuilder();
            // This replacement runs on the whole text before splitting, so later appends of the
            // GetLocalizedText(145648) text are the only ones left in the output.
            rt = rt.Replace(GetLocalizedText(145648), GetLocalizedText(145656));

            string[] info = rt.Split('☆');
            int cnt;
            string tagName, tmpSt, sttr;
            bool celFlag = false;
            for (cnt = 0; cnt < info.Length - 1; cnt++)
            {
                celFlag = false;
                // The tag name is the next segment's text up to the first GetLocalizedText(145538)
                // text. When that text is absent, it is appended temporarily and celFlag records
                // this, so the whole next segment is used as the name.
                if (info[cnt + 1].IndexOf(GetLocalizedText(145538)) < 0)
                {
                    info[cnt + 1] = info[cnt + 1] + GetLocalizedText(145538);
                    celFlag = true;
                }

                tagName = info[cnt + 1].Substring(0, info[cnt + 1].IndexOf(GetLocalizedText(145538)));
                tmpSt = "";
                sttr = "";

                if (info[cnt].IndexOf(GetLocalizedText(145520) + tagName + GetLocalizedText(145538)) >= 0)
                {
                    // The prefix copied verbatim runs from the segment start to tagName.Length + 2
                    // characters past the start of the opening sequence. Everything after it goes
                    // through ReplaceXml. If the sequence is missing, the whole segment is copied
                    // and nothing is replaced.
                    tmpSt = info[cnt].Substring(0, info[cnt].IndexOf(GetLocalizedText(145520) + tagName + GetLocalizedText(145538)) + tagName.Length + 2);
                    sttr = info[cnt].Substring(info[cnt].IndexOf(GetLocalizedText(145520) + tagName + GetLocalizedText(145538)) + tagName.Length + 2);
                }
                else
                {
                    tmpSt = info[cnt];
                    sttr = "";
                }

                sttr = ReplaceXml(sttr);

                if (!celFlag)
                {
                    // The GetLocalizedText(145648) text is re-inserted only when the next segment
                    // had its own marker.
                    retbl.Append(tmpSt + sttr + GetLocalizedText(145648));
                    continue;
                }

                retbl.Append(tmpSt + sttr);
                // Strips the marker added above, so the next round sees the segment as it was
                // read.
                info[cnt + 1] = info[cnt + 1].Substring(0, info[cnt + 1].IndexOf(GetLocalizedText(145538)));
            }
            // The last segment is never processed as the current one, so it is appended unchanged.
            // A file without '☆' skips the loop and returns the whole text after the first
            // replacement.
            retbl.Append(info[info.Length - 1]);

            rt = retbl.ToString();
            return rt;
        }
        #endregion
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ReplaceXml(string input)
        {
            string r = "";

            // Null becomes the empty string.
            if (input == null)
            {
                input = "";
                r = input;
                return r;
            }

            //既にエスケープされている場合は一旦元に戻す
            if (input.IndexOf(GetLocalizedText(145488)) > -1
                || input.IndexOf(GetLocalizedText(145508)) > -1
                || input.IndexOf(GetLocalizedText(145526)) > -1
                || input.IndexOf(GetLocalizedText(145566)) > -1
                || input.IndexOf(GetLocalizedText(145466)) > -1)
            {
                input = input.ToString().Replace(GetLocalizedText(145488), GetLocalizedText(145502));
                input = input.ToString().Replace(GetLocalizedText(145508), GetLocalizedText(145520));
                input = input.ToString().Replace(GetLocalizedText(145526), GetLocalizedText(145538));
                input = input.ToString().Replace(GetLocalizedText(145566), GetLocalizedText(145662));
                input = input.ToString().Replace(GetLocalizedText(145466), GetLocalizedText(145668));
            }

            // Each replacement runs on the output of the one before it, so a later pair also sees
            // text produced by an earlier pair, and the order of these five lines matters.
            input = input.ToString().Replace(GetLocalizedText(145502), GetLocalizedText(145488));
            input = input.ToString().Replace(GetLocalizedText(145520), GetLocalizedText(145508));
            input = input.ToString().Replace(GetLocalizedText(145538), GetLocalizedText(145526));
            input = input.ToString().Replace(GetLocalizedText(145662), GetLocalizedText(145566));
            input = input.ToString().Replace(GetLocalizedText(145668), GetLocalizedText(145466));

            r = input;
            return r;
        }
        #region ""

        /// <summary>
        /// 文字列が数値のみかどうかを判定する
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public static bool isNumberic(this string str)
        {
            // The pattern is fetched and the Regex is built again on every call.
            Regex reg = new Regex(GetLocalizedText(145676)); //数値のみ
            bool ret = true;

            // The empty string skips the match and returns true. Null is not equal to "", so it
            // reaches IsMatch, which throws ArgumentNullException.
            if (str != "")
            {
                if (!reg.IsMatch(str))
                {
                    ret = false;
                }
            }

            return ret;
        }
        #endregion

        #region  "日付比較"
        /// <summary>
        /// 日付比較を行う。
        /// 終了日が開始日のちょうど1年後の前日かどうかを確認する
        /// </summary>
        /// <param name="StartDate">開始日</param>
        /// <param name="EndDate">終了日</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool CompareDate(string StartDate, string EndDate)
        {
            try
            {
                // Both dates must match the same GetLocalizedText(145690) format exactly; a null
                // provider means the current culture is used.
                DateTime sd = DateTime.ParseExact(StartDate, GetLocalizedText(145690), null);
                DateTime ed = DateTime.ParseExact(EndDate, GetLocalizedText(145690), null);

                // AddYears keeps the day where it can and clamps 29 February to 28 February, so
                // that start date expects an end of 27 February. The comparison includes the time
                // of day, so any parsed time part must match too.
                DateTime oneYear = sd.AddYears(1);
                if (DateTime.Compare(oneYear.AddDays(-1), ed) != 0)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
