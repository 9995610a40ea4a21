using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using Velnotia.BoomLib;

namespace Velnotia
{
    /// <summary>
    /// Local storage of the downloadable locations, under Application.persistentDataPath/bundles/v1
    /// (v1 is the storage version; older version folders are deleted): the encrypted bundle list,
    /// and for each bundle its file, its descriptor (MD5 hash and whether the download was
    /// validated) and its icon. Purchases are flags in PlayerPrefs.
    /// </summary>
    public static class BundleUtils
    {
        private const string BundlesFolder = "bundles";
        private const string VersionFolder = "v1";
        private const string PurchasedKey = "velnotia_bundle_purchased_";

        public static string GetBundleListPath()
        {
            return Path.Combine(GetVersionDir(), "bundles.list");
        }

        public static string GetBundlePath(string bundle)
        {
            return Path.Combine(GetVersionDir(), bundle + ".bundle");
        }

        public static string GetBundleDescriptorPath(string bundle)
        {
            return Path.Combine(GetVersionDir(), bundle + ".json");
        }

        public static string GetBundleIconPath(string bundle)
        {
            return Path.Combine(GetVersionDir(), bundle + ".png");
        }

        public static void SaveBundleDescriptor(string bundle, BundleDescriptor descriptor)
        {
            File.WriteAllText(GetBundleDescriptorPath(bundle), JsonUtility.ToJson(descriptor));
        }

        /// <summary>
        /// The bundle file is there, its download was validated, and its MD5 still matches the
        /// descriptor.
        /// </summary>
        public static bool BundleExistsAndValid(string bundle)
        {
            BundleDescriptor descriptor = LoadBundleDescriptor(bundle);
            return descriptor != null && descriptor.DownloadedCompletely && HashMatches(bundle, descriptor);
        }

        /// <summary>
        /// After a download: when the file's MD5 matches the saved descriptor the descriptor is
        /// marked complete.
        /// </summary>
        public static bool TryValidateBundle(string bundle)
        {
            BundleDescriptor descriptor = LoadBundleDescriptor(bundle);
            if (descriptor == null || !HashMatches(bundle, descriptor))
            {
                return false;
            }

            descriptor.DownloadedCompletely = true;
            SaveBundleDescriptor(bundle, descriptor);
            return true;
        }

        /// <summary>
        /// Null when the file is missing or empty.
        /// </summary>
        public static AssetBundle GetBundle(string bundle)
        {
            return AssetBundle.LoadFromFile(GetBundlePath(bundle));
        }

        /// <summary>
        /// Deletes a version folder with everything in it, e.g. "v1".
        /// </summary>
        public static void DeleteBundlesSubdir(string subdir)
        {
            string path = Path.Combine(GetBundlesDir(), subdir);
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        public static void PurchaseBundle(string bundle)
        {
            PlayerPrefs.SetInt(PurchasedKey + bundle, 1);
            PlayerPrefs.Save();
        }

        public static bool IsBundlePurchased(string bundle)
        {
            return PlayerPrefs.GetInt(PurchasedKey + bundle, 0) == 1;
        }

        private static BundleDescriptor LoadBundleDescriptor(string bundle)
        {
            string path = GetBundleDescriptorPath(bundle);
            if (!FileUtils.FileExists(path))
            {
                return null;
            }

            BundleDescriptor descriptor = FileUtils.FromJson<BundleDescriptor>(File.ReadAllText(path));
            if (descriptor == null || descriptor.IsEmpty())
            {
                return null;
            }
            return descriptor;
        }

        private static bool HashMatches(string bundle, BundleDescriptor descriptor)
        {
            string path = GetBundlePath(bundle);
            if (!FileUtils.FileExists(path))
            {
                return false;
            }

            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                string hash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
                return string.Equals(hash, descriptor.Md5Hash, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static string GetBundlesDir()
        {
            return Path.Combine(Application.persistentDataPath, BundlesFolder);
        }

        /// <summary>
        /// Created on first use, so the paths can be written to at once.
        /// </summary>
        private static string GetVersionDir()
        {
            string path = Path.Combine(GetBundlesDir(), VersionFolder);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
