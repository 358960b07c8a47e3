// Stand-in storage of the Aliyun OSS SDK replacement (not served here): objects are kept as files
// in a local folder, one sub-folder per bucket, so uploads, downloads, listings and deletes really
// happen on this machine. The folder is named by the environment variable OSS_LOCAL_STORE or the
// appSettings key "OssLocalStorePath"; by default it is "AliyunOssLocalStore" under the user's
// local application data. Each object key is written as one file name with every character other
// than letters, digits, '-' and '_' escaped as %XX (UTF-8), so keys with '/' keep their flat OSS
// meaning (a key "a/" and a key "a/b" are separate objects).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Aliyun.OpenServices.OpenStorageService
{
    internal static class LocalObjectStore
    {
        internal const string FolderVariable = "OSS_LOCAL_STORE";
        internal const string FolderSetting = "OssLocalStorePath";

        internal static string RootFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(FolderVariable);
                if (string.IsNullOrEmpty(folder))
                    folder = ConfigurationManager.AppSettings[FolderSetting];
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AliyunOssLocalStore");
                return folder;
            }
        }

        internal static string BucketFolder(string bucketName, bool mustExist)
        {
            if (string.IsNullOrEmpty(bucketName) || bucketName.IndexOfAny(new[] { '/', '\\', ':' }) >= 0 || bucketName == "." || bucketName == "..")
                throw new OssException("InvalidBucketName", "The bucket name '" + bucketName + "' is not valid.");
            string folder = Path.Combine(RootFolder, bucketName);
            if (mustExist && !Directory.Exists(folder))
                throw new OssException("NoSuchBucket", "The bucket '" + bucketName + "' does not exist.");
            return folder;
        }

        internal static string ObjectFile(string bucketName, string key, bool bucketMustExist)
        {
            if (string.IsNullOrEmpty(key))
                throw new OssException("InvalidObjectName", "The object key is empty.");
            return Path.Combine(BucketFolder(bucketName, bucketMustExist), EncodeKey(key));
        }

        internal static string ExistingObjectFile(string bucketName, string key)
        {
            string file = ObjectFile(bucketName, key, true);
            if (!File.Exists(file))
                throw new OssException("NoSuchKey", "The object '" + key + "' does not exist in bucket '" + bucketName + "'.");
            return file;
        }

        internal static string EncodeKey(string key)
        {
            var name = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(key))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_')
                    name.Append(c);
                else
                    name.Append('%').Append(b.ToString("X2"));
            }
            return name.ToString();
        }

        internal static string DecodeKey(string fileName)
        {
            var bytes = new List<byte>();
            for (int i = 0; i < fileName.Length; i++)
            {
                if (fileName[i] == '%' && i + 2 < fileName.Length)
                {
                    bytes.Add(Convert.ToByte(fileName.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                    bytes.Add((byte)fileName[i]);
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        internal static ObjectMetadata ReadMetadata(string file)
        {
            var info = new FileInfo(file);
            var metadata = new ObjectMetadata();
            metadata.ContentLength = info.Length;
            metadata.LastModified = info.LastWriteTimeUtc;
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                metadata.ETag = Md5Hex(stream);
            }
            return metadata;
        }

        /// <summary>Writes the content to a temporary file first, so a failed upload leaves the old object.</summary>
        internal static string Write(string bucketName, string key, Stream content)
        {
            if (content == null)
                throw new ArgumentNullException("content");
            string folder = BucketFolder(bucketName, false);
            Directory.CreateDirectory(folder);
            string file = ObjectFile(bucketName, key, true);
            string temporary = Path.Combine(folder, "." + Guid.NewGuid().ToString("N") + ".uploading");
            try
            {
                using (var output = new FileStream(temporary, FileMode.CreateNew, FileAccess.Write))
                {
                    content.CopyTo(output);
                }
                if (File.Exists(file))
                    File.Delete(file);
                File.Move(temporary, file);
            }
            finally
            {
                if (File.Exists(temporary))
                    File.Delete(temporary);
            }
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Md5Hex(stream);
            }
        }

        internal static IEnumerable<string> Keys(string bucketName)
        {
            return Directory.EnumerateFiles(BucketFolder(bucketName, true))
                .Select(Path.GetFileName)
                .Where(n => !n.StartsWith("."))
                .Select(DecodeKey);
        }

        private static string Md5Hex(Stream stream)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }
    }
}
