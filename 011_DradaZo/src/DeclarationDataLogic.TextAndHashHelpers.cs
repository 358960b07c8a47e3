/*
 * Thin static helpers for padding, encoding, stream writes, hashing, number-to-text conversion,
 * trimming and reading commodity fields. Each one hands its arguments to a single library call, to
 * CommonFunctions.GetStringLen, or to a field read, and returns that result unchanged. The helpers
 * keep no shared state, so they can be called in any order, except that a stream must be written
 * before it is closed.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Entities;
using Entities.MatchingDocuments;
using ETRIMP_Common;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        #region 通用函数
        /// <summary>
        /// 左侧填充字符
        /// </summary>
        internal static string PadLeftText(string text, int totalWidth, char paddingChar)
        {
            // A width at or below the text's length returns the text unchanged; for example "7"
            // with width 3 and '0' gives "007", and a negative width throws
            // ArgumentOutOfRangeException.
            return text.PadLeft(totalWidth, paddingChar);
        }

        /// <summary>
        /// 获取系统默认编码
        /// </summary>
        internal static Encoding GetDefaultEncoding()
        {
            // On .NET Framework this is the system ANSI code page, while on .NET Core it is UTF-8,
            // so the same text can encode to different bytes.
            return Encoding.Default;
        }

        /// <summary>
        /// 按指定编码获取字节
        /// </summary>
        internal static byte[] GetEncodedBytes(Encoding encoding, string text)
        {
            return encoding.GetBytes(text);
        }

        /// <summary>
        /// 写入数据流
        /// </summary>
        internal static void WriteBytesToStream(Stream stream, byte[] buffer, int offset, int count)
        {
            // The offset plus count must lie within the buffer, or Stream.Write throws.
            stream.Write(buffer, offset, count);
        }

        /// <summary>
        /// 关闭数据流
        /// </summary>
        internal static void CloseStream(Stream stream)
        {
            // After closing, the stream rejects further writes through WriteBytesToStream.
            stream.Close();
        }

        /// <summary>
        /// 计算哈希值
        /// </summary>
        internal static byte[] ComputeHashBytes(HashAlgorithm algorithm, byte[] buffer)
        {
            // The output length is fixed by the algorithm, such as 16 bytes for MD5 or 32 for
            // SHA256.
            return algorithm.ComputeHash(buffer);
        }

        /// <summary>
        /// 字节转整数
        /// </summary>
        internal static int ByteToInt(byte value)
        {
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// 整数按进制转字符串
        /// </summary>
        internal static string IntToBaseString(int value, int toBase)
        {
            // Only bases 2, 8, 10 and 16 are accepted, and no leading zero is added, so byte 10
            // gives "a", not "0a", until padded with PadLeftText.
            return Convert.ToString(value, toBase);
        }

        /// <summary>
        /// 获取商品编码
        /// </summary>
        internal static string GetCommodityCode(CommodityCode commodityCode)
        {
            return commodityCode.cmcode;
        }

        /// <summary>
        /// 去除首尾空格
        /// </summary>
        internal static string TrimString(string text)
        {
            // Whitespace is removed from both ends, and an all-whitespace string becomes empty.
            return text.Trim();
        }

        /// <summary>
        /// 获取字符串长度
        /// </summary>
        internal static int GetStringLength(string text)
        {
            return CommonFunctions.GetStringLen(text);
        }

        /// <summary>
        /// 获取商品名称对应编号
        /// </summary>
        internal static string GetCmnameReference(DzGhsCmname cmname)
        {
            // A null argument here, and in the other field readers, throws NullReferenceException.
            return cmname.xfswsbh;
        }

        /// <summary>
        /// 获取商品名称
        /// </summary>
        internal static string GetCmname(DzGhsCmname cmname)
        {
            return cmname.cmname;
        }

        /// <summary>
        /// 获取商品单位
        /// </summary>
        internal static string GetCmnameUnit(DzGhsCmname cmname)
        {
            return cmname.cmunit;
        }
        #endregion
    }
}
