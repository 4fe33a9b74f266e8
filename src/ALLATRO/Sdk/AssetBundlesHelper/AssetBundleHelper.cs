/*
 * Downloads a platform-specific JSON manifest that lists asset bundles, then fetches those bundles
 * one after another and keeps them loaded. AssetBundleHelper is the MonoBehaviour front: it picks
 * the manifest URL by platform and forwards every call to an AssetBundleDownloader. The downloader
 * runs the web requests as coroutines on the helper and owns all download state. Init must run
 * before any other call, and the manifest must be downloaded before the bundles. Each downloaded
 * bundle is also registered with ResourcesLoader under its bundle name, and results and errors go
 * to caller-supplied callbacks whose own exceptions are swallowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace ALLATRO.Sdk.AssetBundlesHelper
{
    public class AssetBundleHelper : MonoBehaviour
    {
        public string androidManifestUrl;

        public string iOSManifestUrl;

        public string webGlManifestUrl;

        public string windowsManifestUrl;

        public string maxOSXManifestUrl;

        public string linuxManifestUrl;

        public string unityEditorManifestUrl;

        public string otherPlatformManifestUrl;

        private AssetBundleDownloader downloader;

        /// <summary>
        /// Creates the downloader that every other method here forwards to; until this runs, those
        /// calls dereference a null field.
        /// </summary>
        public void Init()
        {
            downloader = new AssetBundleDownloader(this);
        }

        /// <summary>
        /// Unity invokes this on quit; it unloads the bundles the downloader still holds and relies
        /// on Init having already run.
        /// </summary>
        public void OnApplicationQuit()
        {
            downloader.UnloadAssetBundles();
        }

        /// <summary>
        /// Download manifest
        /// </summary>
        public void DownloadManifest(Action<BundleManifest> onSuccess, Action<string> onError)
        {
            // The running platform's manifest; a platform without a field of its own uses
            // otherPlatformManifestUrl.
            RuntimePlatform platform = Application.platform;
            string url = platform == RuntimePlatform.Android ? androidManifestUrl
                : platform == RuntimePlatform.IPhonePlayer ? iOSManifestUrl
                : platform == RuntimePlatform.WebGLPlayer ? webGlManifestUrl
                : platform == RuntimePlatform.WindowsPlayer ? windowsManifestUrl
                : platform == RuntimePlatform.OSXPlayer ? maxOSXManifestUrl
                : platform == RuntimePlatform.LinuxPlayer ? linuxManifestUrl
                : platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor ? unityEditorManifestUrl
                : otherPlatformManifestUrl;
            downloader.StartDownloadManifest(url, onSuccess, onError);
        }

        public void DownloadAssetBundles(Action<List<AssetBundle>> onSuccess, Action<string> onError)
        {
            downloader.StartDownloadAssetBundles(onSuccess, onError);
        }

        public AssetBundleInfo GetDownloadingAssetBundle()
        {
            return downloader.GetDownloadingAssetBundle();
        }

        public float GetDownloadProgress()
        {
            return downloader.GetDownloadProgress();
        }

        /// <summary>
        /// Call this function when you want to finish all about asset bundle
        /// </summary>
        public void UnloadAssetBundles()
        {
            downloader.UnloadAssetBundles();
        }

        public DownloadState GetDownloadState()
        {
            return downloader.GetDownloadState();
        }

        public ulong GetDownloadedAssetBundleBytes()
        {
            return downloader.GetDownloadedAssetBundleBytes();
        }
    }

    /// <summary>
    /// Holds one manifest and the bundles downloaded from it. bundleIndex marks the entry being
    /// fetched: it is -1 before a bundle download starts, then runs from 0 up to bundles.Count, and
    /// reaching Count means every entry was processed. The helper passed in is used only to start
    /// coroutines.
    /// </summary>
    public class AssetBundleDownloader
    {
        private BundleManifest manifest;

        private AssetBundleHelper controller;

        private List<AssetBundle> assetBundles;

        private DownloadState downloadState;

        private ulong downloadedAssetBundleBytes;

        private int bundleIndex = -1;

        public AssetBundleDownloader(AssetBundleHelper helper)
        {
            controller = helper;

            assetBundles = new List<AssetBundle>();

            manifest = null;

            Reset();
        }

        /// <summary>
        /// Returns to the not-started state and unloads bundles from an earlier run. The manifest
        /// itself is kept, so bundles can be downloaded again from the same manifest.
        /// </summary>
        private void Reset()
        {
            bundleIndex = -1;

            downloadState = DownloadState.NOT_START;

            downloadedAssetBundleBytes = 0;

            UnloadAssetBundles();
        }

        /// <summary>
        /// Unload all asset bundle
        /// </summary>
        public void UnloadAssetBundles()
        {
            foreach (AssetBundle bundle in assetBundles)
            {
                // Unload(false) frees the bundle but leaves objects already loaded from it alive.
                bundle.Unload(false);
            }

            assetBundles.Clear();

            //Remove all resource in memory
            GC.Collect();
        }

        public void StartDownloadManifest(string url, Action<BundleManifest> onSuccess, Action<string> onError)
        {
            // Cleared first so that a bundle download started before the new manifest arrives gets
            // the "download manifest first" error instead of using the old list.
            manifest = null;

            Reset();

            controller.StartCoroutine(DownloadManifest(url, onSuccess, onError));
        }

        IEnumerator DownloadManifest(string url, Action<BundleManifest> onSuccess, Action<string> onError)
        {
            using (UnityWebRequest www = new UnityWebRequest(url))
            {
                www.downloadHandler = new DownloadHandlerBuffer();
                // Suspends the coroutine until the request finishes; the using block disposes the
                // request afterwards.
                yield return www.Send();

                if (!www.isError)
                {
                    //Check and return data to user
                    try
                    {
                        // Newtonsoft fills a BundleManifest built by its constructor, so fields
                        // missing from the JSON keep the defaults: an empty game name and an empty
                        // bundle list. A parse error lands in the catch and is sent to onError.
                        manifest = Newtonsoft.Json.JsonConvert.DeserializeObject<BundleManifest>(www.downloadHandler.text);
                        OnDownloadManifestSuccess(onSuccess, manifest);
                    }
                    catch (Exception e)
                    {
                        OnDownloadManifestError(onError, e.ToString());
                    }
                }
                else
                {
                    OnDownloadManifestError(onError, www.error);
                }
            }
        }

        #region Download Asset Bundles

        public void StartDownloadAssetBundles(Action<List<AssetBundle>> onSuccess, Action<string> onError)
        {
            //Reset variable
            Reset();

            // Reset has already run, so even this early failure unloads bundles from an earlier
            // run and leaves the state NOT_START.
            if (manifest == null || controller == null)
            {
                OnDownloadAssetBundleError(onError, "You need to download manifest first!");
                return;
            }

            // An empty bundle list has nothing to fetch, so it completes at once.
            if (manifest.bundles.Count == 0)
            {
                downloadState = DownloadState.COMPLETED;
                OnDownloadAssetBundlesSuccess(onSuccess, assetBundles);
                return;
            }

            bundleIndex = 0;

            downloadState = DownloadState.DOWNLOADING;

            //Staring 
            ResourcesLoader.ClearBundleDetails();

            // ResourcesLoader's name table was cleared just above, so it lists only bundles from
            // this manifest; the first coroutine then fetches entry 0.
            controller.StartCoroutine(DownloadAssetBundles(onSuccess, onError));
        }

        /// <summary>
        /// Fetches the bundle at bundleIndex and, once done, starts a fresh coroutine for the next
        /// index, so bundles arrive strictly one at a time in manifest order. The entry's name is
        /// used as the URL, and version and crcHash go to Unity's cached bundle request, which uses
        /// them for caching and a CRC check.
        /// </summary>
        IEnumerator DownloadAssetBundles(Action<List<AssetBundle>> onSuccess, Action<string> onError)
        {
            using (UnityWebRequest www =
                UnityWebRequest.GetAssetBundle(
                    manifest.bundles[bundleIndex].name, 
                    manifest.bundles[bundleIndex].version, 
                    manifest.bundles[bundleIndex].crcHash))
            {
                yield return www.Send();
                if (www.isError == false)
                {
                    try
                    {
                        AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(www);
                        if (bundle != null)
                        {
                            assetBundles.Add(bundle);
                            // Dictionary.Add throws if this bundle name is already registered. The
                            // catch below reports that to onError, but the bundle is already in
                            // the list and its bytes are not counted.
                            ResourcesLoader.AddBundleDetails(bundle.name, manifest.bundles[bundleIndex]);
                            //Cal total bytes
                            downloadedAssetBundleBytes += www.downloadedBytes;
                        }
                        else
                        {
                            // A null bundle or a caught exception is reported but neither stops
                            // the chain nor marks FAILED. The remaining entries still download,
                            // and onSuccess is then called with only the bundles that loaded, so a
                            // caller can receive both callbacks.
                            OnDownloadAssetBundleError(onError, $"Can not download asset bundle: {manifest.bundles[bundleIndex].name}");
                        }                        
                    }
                    catch (Exception e)
                    {
                        OnDownloadAssetBundleError(onError, e.ToString());
                    }

                    //Try download new asset bundle
                    bundleIndex++;
                    // Example: with 3 entries, after the third bundle bundleIndex becomes 3, which
                    // equals Count, so the state turns COMPLETED and the collected list is
                    // returned.
                    if (bundleIndex >= manifest.bundles.Count)
                    {
                        downloadState = DownloadState.COMPLETED;

                        OnDownloadAssetBundlesSuccess(onSuccess, assetBundles);
                    }
                    else
                    {
                        controller.StartCoroutine(DownloadAssetBundles(onSuccess, onError));
                    }
                }
                else
                {
                    // A network error stops the chain and marks the download failed.
                    downloadState = DownloadState.FAILED;
                    OnDownloadAssetBundleError(onError, www.error);
                }
            }            
        }

        #endregion

        #region Download state function

        public AssetBundleInfo GetDownloadingAssetBundle()
        {
            // Returns the entry being fetched. The result is null before a download starts and
            // also after completion, when bundleIndex equals Count.
            return (manifest != null && bundleIndex > -1 && bundleIndex < manifest.bundles.Count)
                ? manifest.bundles[bundleIndex]
                : null;
        }

        public float GetDownloadProgress()
        {
            if (bundleIndex > -1 && bundleIndex <= manifest.bundles.Count)
            {
                // Fraction of entries already processed. With 4 entries, while index 2 is
                // downloading this gives 2 / 4 = 0.5, and after completion it gives 4 / 4 = 1.
                // Before any bundle download, bundleIndex is -1 and the result is 0.
                return (float)bundleIndex / manifest.bundles.Count;
            }

            return 0;
        }

        public DownloadState GetDownloadState()
        {
            return downloadState;
        }

        public ulong GetDownloadedAssetBundleBytes()
        {
            return downloadedAssetBundleBytes;
        }


        #endregion

        #region Event function

        /// <summary>
        /// All four event wrappers skip a null callback and swallow anything the callback throws.
        /// So a failing handler cannot stop the download chain, and in DownloadManifest it is not
        /// caught as a parse error and re-reported through onError.
        /// </summary>
        private void OnDownloadManifestSuccess(Action<BundleManifest> onSuccess, BundleManifest manifest)
        {
            if (onSuccess != null)
            {
                try
                {
                    onSuccess(manifest);
                }
                catch (Exception)
                {
                }
            }
        }

        private void OnDownloadManifestError(Action<string> onError, string error)
        {
            if (onError != null)
            {
                try
                {
                    onError(error);
                }
                catch (Exception)
                {
                }
            }
        }

        private void OnDownloadAssetBundlesSuccess(Action<List<AssetBundle>> onSuccess, List<AssetBundle> assetBundles)
        {
            if (onSuccess != null)
            {
                try
                {
                    onSuccess(assetBundles);
                }
                catch (Exception)
                {
                }
            }
        }

        private void OnDownloadAssetBundleError(Action<string> onError, string error)
        {
            if (onError != null)
            {
                try
                {
                    onError(error);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion        
    }

    /// <summary>
    /// I want to create a manifest like android.support.v4 (bundle - app)
    /// I will create android asset bundle and make it a dictionary: key - specific file name
    /// Other platform (IOS) that will use the same json file but api support it will be different in version and crc hash
    /// </summary>
    public class AssetBundleInfo
    {
        public string name; // all asset will be store in same directory

        /// <summary>
        /// Passed to Unity's cached bundle request together with crcHash. A different version
        /// number for the same URL is fetched anew rather than read from the cache.
        /// </summary>
        public uint version;

        public uint crcHash;

        public override string ToString()
        {
            return string.Format("Url: {0}, version: {1}, crcHash: {2}", name, version, crcHash);
        }
    }

    /// <summary>
    /// Shape of the manifest JSON: a game name and the ordered list of bundle entries, downloaded
    /// in that order.
    /// </summary>
    public class BundleManifest
    {
        public string gameName;

        public List<AssetBundleInfo> bundles;

        public BundleManifest()
        {
            gameName = string.Empty;
            bundles = new List<AssetBundleInfo>();
        }
    }

}
