using System.Collections;
using System.IO;
using UnityEngine.Networking;

namespace Velnotia.BoomLib
{
    /// <summary>
    /// Where the bundle servers keep things: the list at bundles/list.json, and for each bundle its
    /// file, descriptor and icon under bundles/{name}/. Absolute URLs are the server base plus the
    /// relative path.
    /// </summary>
    public static class NetworkUtils
    {
        private const string BundlesFolder = "bundles";

        public static string GetRelativeBundleListUrl()
        {
            return BundlesFolder + "/list.json";
        }

        public static string GetRelativeBundleUrl(string bundle)
        {
            return BundlesFolder + "/" + bundle + "/" + bundle + ".bundle";
        }

        public static string GetRelativeBundleDescUrl(string bundle)
        {
            return BundlesFolder + "/" + bundle + "/" + bundle + ".json";
        }

        public static string GetRelativeBundleIconUrl(string bundle)
        {
            return BundlesFolder + "/" + bundle + "/" + bundle + ".png";
        }

        public static string GetBundleListUrl(string serverUrl)
        {
            return serverUrl + "/" + GetRelativeBundleListUrl();
        }

        public static string GetBundleUrl(string serverUrl, string bundle)
        {
            return serverUrl + "/" + GetRelativeBundleUrl(bundle);
        }

        public static string GetBundleDescUrl(string serverUrl, string bundle)
        {
            return serverUrl + "/" + GetRelativeBundleDescUrl(bundle);
        }

        public static string GetBundleIconUrl(string serverUrl, string bundle)
        {
            return serverUrl + "/" + GetRelativeBundleIconUrl(bundle);
        }

        /// <summary>
        /// Downloads the image at url into savePath. The last value it yields is true when the
        /// server answered 200 and the file was written, false otherwise (read it through
        /// CoroutineWithData.result).
        /// </summary>
        public static IEnumerator DownloadImage(string url, string savePath)
        {
            UnityWebRequest www = UnityWebRequest.Get(url);
            www.Send();

            while (!www.isDone)
            {
                yield return null;
            }

            bool success = !www.isError && www.responseCode == 200;
            if (success)
            {
                File.WriteAllBytes(savePath, www.downloadHandler.data);
            }
            www.Dispose();

            yield return success;
        }
    }
}
