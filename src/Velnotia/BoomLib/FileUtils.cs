using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Velnotia.BoomLib
{
    /// <summary>
    /// File helpers: existence, JSON parsing, and objects kept as AES-encrypted JSON files (a fixed
    /// key and IV in the code, so the same build reads back what it wrote).
    /// </summary>
    public static class FileUtils
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("velnotia.boomlib.bundle-list.key");
        private static readonly byte[] IV = Encoding.UTF8.GetBytes("velnotia.list.iv");

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Default (null for classes) when the text is not valid JSON.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonUtility.FromJson<T>(json);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static void ObjToEncryptedJsonFile(object obj, string path)
        {
            byte[] plain = Encoding.UTF8.GetBytes(JsonUtility.ToJson(obj));
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Default (null for classes) when the file is missing, not ours, or corrupted.
        /// </summary>
        public static T EncryptedJsonFileToObject<T>(string path)
        {
            try
            {
                byte[] encrypted = File.ReadAllBytes(path);
                using (Aes aes = CreateAes())
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
                    return FromJson<T>(Encoding.UTF8.GetString(plain));
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = Key;
            aes.IV = IV;
            return aes;
        }
    }
}
