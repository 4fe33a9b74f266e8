/*
 * Drives a two-step download through AssetBundleHelper. Start requests the manifest, and the
 * manifest success callback starts the bundle download. The bundle success callback then pulls
 * every LevelSetting asset out of each bundle into levelSettings and unloads the bundles. Update
 * polls the helper each frame and reports progress while its state is DOWNLOADING. An error at
 * either step goes only to Log, and no later step runs.
 */
using System.Collections.Generic;
using ALLATRO.Sdk.AssetBundlesHelper;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Downloads asset bundles and loads the level settings they contain
/// </summary>
[Singleton("AssetBundleManager", true)]
public class AssetBundleManager : Singleton<AssetBundleManager>
{
    public AssetBundleHelper helper;

    public List<LevelSetting> levelSettings;


    public string assetBundleName;
    public string assetName;
    public override void Awake()
    {
        base.Awake();
        // The helper is initialised here in Awake, so it is ready before Start begins the manifest
        // download.
        helper.Init();
        Singleton<AssetBundleManager>.Instance.Init();
    }
    void Start()
    {
        StartDownloadManifest();
    }

    void Update()
    {
        if (helper)
        {
            var state = helper.GetDownloadState();
            if (state == DownloadState.DOWNLOADING)
            {
                var assetBundle = helper.GetDownloadingAssetBundle();
                // Nothing is logged until the helper reports which bundle is downloading.
                if (assetBundle == null) return;
                Log($"Downloading Asset bundle from: {assetBundle.name}");
                Log($"Downloading {(helper.GetDownloadProgress() * 100f):0.00}%");
                Log($"Downloaded {helper.GetDownloadedAssetBundleBytes()} bytes");
            }
        }
    }

    public void StartDownloadManifest()
    {
        Log($"Start downloading manifest from {helper.androidManifestUrl}");
        helper.DownloadManifest(OnDownloadManifestSuccess, OnDownloadManifestError);
    }

    public void StartDownloadBundles()
    {
        Log($"Start downloading asset bundles");
        helper.DownloadAssetBundles(OnDownloadAssetBundlesSuccess, OnDownloadAssetBundlesError);
    }

    public void LoadAsset()
    {
        Log($"Start loading asset: bundle={assetBundleName}, asset={assetName}");
    }

    void Log(string msg)
    {
    }

    #region DownloadManifestCallbacks

    void OnDownloadManifestSuccess(BundleManifest manifest)
    {
        Log($"DownloadManifestSuccess: {JsonConvert.SerializeObject(manifest)}");
        // Bundles are requested only after the manifest has arrived.
        StartDownloadBundles();
    }

    void OnDownloadManifestError(string error)
    {
        Log($"DownloadManifestError: {error}");
    }

    #endregion

    #region DownloadAssetBundlesCallbacks

    void OnDownloadAssetBundlesSuccess(List<AssetBundle> assetBundles)
    {
        for (int i = 0; i < assetBundles.Count; i++)
        {
            LevelSetting[] levelOneSettings = assetBundles[i].LoadAllAssets<LevelSetting>();
            // AddRange appends, so levelSettings must already exist, and it keeps whatever earlier
            // downloads added.
            levelSettings.AddRange(levelOneSettings);
        }
        // Bundles are unloaded only after every one of them has been read.
        helper.UnloadAssetBundles();
    }

    void OnDownloadAssetBundlesError(string error)
    {
        Log($"DownloadAssetBundlesError: {error}");
    }


    #endregion
}
