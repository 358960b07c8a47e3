// Stand-in for FileConvertNet.dll (FileConvertNet.CommonFunc), an outside library that is not in
// the repository. Called member only. It encrypts (revert = false) or decrypts (revert = true)
// the file at path, or every file matching pattern in the folder at path, with 3DES-CBC
// (key = UTF-8 bytes of the key text, zero IV), the same scheme as CommonFunctions.DecodeCBCFile.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FileConvertNet
{
    internal static class CommonFunc
    {
        internal static bool EncryptBackupAndRevertFiles(bool revert, string path, string pattern, string key)
        {
            try
            {
                string[] files = File.Exists(path) ? new[] { path } : Directory.GetFiles(path, pattern);
                using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
                {
                    des.Mode = CipherMode.CBC;
                    des.Padding = PaddingMode.PKCS7;
                    byte[] keyBytes = Encoding.UTF8.GetBytes(key);
                    foreach (string file in files)
                    {
                        using (ICryptoTransform transform = revert ? des.CreateDecryptor(keyBytes, new byte[8]) : des.CreateEncryptor(keyBytes, new byte[8]))
                        {
                            byte[] data = File.ReadAllBytes(file);
                            File.WriteAllBytes(file, transform.TransformFinalBlock(data, 0, data.Length));
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
