/*
 * Keeps two static tables: manifest entries keyed by bundle name, filled while
 * AssetBundleDownloader runs, and bundles loaded on demand here, also keyed by name. Load<T> looks
 * up a bundle, fetching it synchronously from its registered entry when it is not cached, then
 * loads one asset from it. The clear methods unload cached bundles.
 */
namespace ALLATRO.Sdk.AssetBundlesHelper
{
    using System.Collections.Generic;
    using UnityEngine;
    using System;
    using UnityEngine.Networking;

    public class ResourcesLoader
    {
        //Key is url of asset bundle, value is bundle information
        private static Dictionary<string, AssetBundleInfo> bundleDetails = new Dictionary<string, AssetBundleInfo>();

        //Key is name of asset bundle, value is asset bundle
        private static Dictionary<string, AssetBundle> assetBundles = new Dictionary<string, AssetBundle>();

        public static void ClearBundleDetails()
        {
            bundleDetails.Clear();
        }

        public static void AddBundleDetails(string name, AssetBundleInfo bundleInfo)
        {
            bundleDetails.Add(name, bundleInfo);
        }

        /// <summary>
        /// Returns the cached bundle if present. Otherwise it needs an entry registered through
        /// AddBundleDetails, which it fetches and caches. Every failure, whether no entry, a
        /// network error or an exception, returns null.
        /// </summary>
        public static AssetBundle LoadAssetBundle(string assetBundleName)
        {
            AssetBundle bundle;

            //Have been load asset bundle
            if (assetBundles.TryGetValue(assetBundleName, out bundle))
                return bundle;

            AssetBundleInfo bundleInfo;

            if (bundleDetails.TryGetValue(assetBundleName, out bundleInfo))
            {
                try
                {
                    using (UnityWebRequest www =
                        UnityWebRequest.GetAssetBundle(bundleInfo.name, bundleInfo.version, bundleInfo.crcHash))
                    {
                        www.Send();
                        //Wait for complete
                        while (!www.isDone) { }                        

                        if (!www.isError)
                        {
                            bundle = DownloadHandlerAssetBundle.GetContent(www);

                            if (bundle != null)
                                assetBundles.Add(bundle.name, bundle);

                            return bundle;
                        }

                        return null;
                    }                   
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public static T Load<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
        {
            AssetBundle bundle = LoadAssetBundle(assetBundleName);

            // A missing bundle gives null; otherwise LoadAsset returns null when the bundle holds
            // no asset of that name and type T.
            return bundle == null ? null : bundle.LoadAsset<T>(assetName);
        }

        /// <summary>
        /// Clear cache asset bundles
        /// </summary>
        public static void ClearMemoryCachedAssetBundle()
        {
            // Unload(false) keeps assets already loaded from these bundles; only the bundles
            // themselves are released.
            foreach (KeyValuePair<string, AssetBundle> bundle in assetBundles)
            {
                bundle.Value.Unload(false);
            }

            assetBundles.Clear();

            //Remove all resource in memory
            GC.Collect();
        }

        public static void ClearMemoryCachedAssetBundle(string assetBundleName)
        {
            AssetBundle bundle;

            if (assetBundles.TryGetValue(assetBundleName, out bundle))
            {
                // The entry is removed after unloading, so a later LoadAssetBundle call loads the
                // bundle again.
                bundle.Unload(false);
                assetBundles.Remove(assetBundleName);
            }

            //Remove all resource in memory
            GC.Collect();
        }

    }

}
