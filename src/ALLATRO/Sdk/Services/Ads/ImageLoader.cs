/*
 * Fetches ad images for a bundle id and image type, caches each as a PNG under the app's
 * persistent data path, and records its source URL in PlayerPrefs under the same key. GetImage
 * builds that key from the bundle id plus a type suffix. It reads the cached file only when the
 * stored URL matches the requested one and the file exists; otherwise it downloads the image with
 * BestHTTP and writes the cache. One overload reports results through the onImageLoaded and
 * onImageFailedToLoad delegates, and the other assigns the sprite directly to a UI Image.
 */
namespace ALLATRO.Sdk.Services.Ads 
{
    using System;
    using System.Collections.Generic;
    using BestHTTP;
    using UnityEngine;
    using UnityEngine.UI;
    using IO = System.IO;
    public class ImageLoader : MonoBehaviour
    {
        /// <summary>
        /// Invoked with the bundle id and the sprite, whether the sprite came from the cache or
        /// from a finished download.
        /// </summary>
        public OnImageLoaded onImageLoaded;
        /// <summary>
        /// Invoked with the bundle id when a cached file cannot become a sprite, the request cannot
        /// be sent, or the response cannot be decoded or cached.
        /// </summary>
        public OnImageFailedToLoad onImageFailedToLoad;
        /// <summary>
        /// Suffixes appended to the bundle id to form the cache key; for bundle id game and type
        /// POPUP, the key is game_popup and the file is game_popup.png.
        /// </summary>
        const string extendNameMoreGameBackground = "_background";
        const string extendNameMoreGameIcon = "_icon";
        const string extendNamePopup = "_popup";
        const string extendNameBubble = "_bubble";
        /// <summary>
        /// URLs that have a request in flight through the Image overload, so a second call for the
        /// same URL is skipped until the first callback runs; only that overload reads or writes
        /// this list.
        /// </summary>
        List<string> listUrlDownloading = new List<string>();
        public void GetImage(string bundleId, string url, AdEnums.ImageType imageType)
        {
            string fullName = GetFileName(bundleId, imageType);
            // A cache hit whose file fails to become a sprite is reported as a failure, and no
            // fresh download is attempted.
            if (IsDownLoaded(fullName, url, imageType))
            {
                Sprite spriteTemp = GetImageFromDevice(fullName);
                if (spriteTemp != null)
                {
                    if (onImageLoaded != null)
                    {
                        onImageLoaded(bundleId, spriteTemp);
                    }
                }
                else
                {
                    if (onImageFailedToLoad != null)
                    {
                        onImageFailedToLoad(bundleId);
                    }
                }
            }
            else
            {
                // fullName is passed as the key for caching, so the downloaded texture is stored
                // where IsDownLoaded looks next time.
                LoadImageFromUrl(bundleId, fullName, url);
            }
        }
        public void GetImage(string bundleId, string url, AdEnums.ImageType imageType, Image image)
        {
            string fullName = GetFileName(bundleId, imageType);
            if (IsDownLoaded(fullName, url, imageType))
            {
                // A null result from GetImageFromDevice clears the Image's sprite.
                image.sprite = GetImageFromDevice(fullName);
            }
            else
            {
                LoadImageFromUrl(fullName, url, image);
            }
        }
        
        /// <summary>
        /// A hit needs two things: PlayerPrefs holds a non-empty URL under the key that compares
        /// equal to url through string.CompareTo, and the PNG file exists; a changed URL therefore
        /// forces a new download even when a file is present.
        /// </summary>
        bool IsDownLoaded(string fullName, string url, AdEnums.ImageType imageType)
        {
            string urlTemp = PlayerPrefs.GetString(fullName, string.Empty);
            if (!string.IsNullOrEmpty(urlTemp)
                && urlTemp.CompareTo(url) == 0)
            {
                string path = IO.Path.Combine(Application.persistentDataPath, fullName + ".png");
                if (IO.File.Exists(path))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Unknown image types fall back to the bare bundle id as the key.
        /// </summary>
        string GetFileName(string bundleId, AdEnums.ImageType imageType)
        {
            switch (imageType)
            {
                case AdEnums.ImageType.MORE_GAME_BACKGROUND:
                    return bundleId + extendNameMoreGameBackground;
                case AdEnums.ImageType.MORE_GAME_ICON:
                    return bundleId + extendNameMoreGameIcon;
                case AdEnums.ImageType.POPUP:
                    return bundleId + extendNamePopup;
                case AdEnums.ImageType.BUBBLE:
                    return bundleId + extendNameBubble;
            }
            return bundleId;
        }

        /// <summary>
        /// Writes into the given Image; a failed download leaves the Image's current sprite and is
        /// not reported through the delegates.
        /// </summary>
        void LoadImageFromUrl(string fullName, string url, Image image)
        {
            if (listUrlDownloading.Contains(url))
            {
                return;
            }
            // Removed inside the response callback, or here when the request cannot be sent.
            listUrlDownloading.Add(url);
            try
            {
                var request = new HTTPRequest(new Uri(url), OnImageRequestFinished);

                request.Send();
            }
            catch (Exception)
            {
                listUrlDownloading.Remove(url);
            }
            // A local function that captures fullName, url and image, so each request fills its
            // own Image and cache entry.
            void OnImageRequestFinished(HTTPRequest request, HTTPResponse response)
            {
                try
                {
                    // A null response or undecodable data throws here and is swallowed; the URL is
                    // still removed below, so a later call can retry.
                    Texture2D texTemp = response.DataAsTexture2D;
                    // Vector2.zero places the sprite's pivot at its bottom-left corner.
                    image.sprite = Sprite.Create(texTemp, new Rect(0, 0, texTemp.width, texTemp.height), Vector2.zero);
                    CacheImageToDevice(fullName, url, texTemp);
                }
                catch (Exception)
                {
                }
                listUrlDownloading.Remove(url);
            }
        }

        /// <summary>
        /// Reports through the delegates; repeated calls for the same URL each send their own
        /// request.
        /// </summary>
        void LoadImageFromUrl(string bundleId, string gameNameAndType, string url)
        {
            try
            {
                // new Uri throws on a malformed url, and that is reported through
                // onImageFailedToLoad.
                var request = new HTTPRequest(new Uri(url), OnImageRequestFinished);

                request.Send();
            }
            catch (Exception)
            {
                if (onImageFailedToLoad != null)
                {
                    onImageFailedToLoad(bundleId);
                }
            }
            void OnImageRequestFinished(HTTPRequest request, HTTPResponse response)
            {
                try
                {
                    Texture2D texTemp = response.DataAsTexture2D;
                    Sprite spriteTemp = Sprite.Create(texTemp, new Rect(0, 0, texTemp.width, texTemp.height), Vector2.zero);
                    // The sprite is delivered before caching, so an exception while encoding or
                    // writing the PNG fires onImageFailedToLoad after onImageLoaded has already
                    // run.
                    if (onImageLoaded != null)
                    {
                        onImageLoaded(bundleId, spriteTemp);
                    }
                    CacheImageToDevice(gameNameAndType, url, texTemp);
                }
                catch (Exception)
                {
                    if (onImageFailedToLoad != null)
                    {
                        onImageFailedToLoad(bundleId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the file is missing or Sprite.Create throws; file read errors are not
        /// caught. LoadImage resizes the 2x2 texture to the PNG's real dimensions.
        /// </summary>
        Sprite GetImageFromDevice(string fileName)
        {
            string path = IO.Path.Combine(Application.persistentDataPath, fileName + ".png");
            if (IO.File.Exists(path))
            {
                var bytesTemp = IO.File.ReadAllBytes(path);
                var texTemp = new Texture2D(2, 2);
                texTemp.LoadImage(bytesTemp);
                try
                {
                    return Sprite.Create(texTemp, new Rect(0, 0, texTemp.width, texTemp.height), Vector2.zero);
                }
                catch (Exception)
                {
                }
            }
            return null;
        }
        /// <summary>
        /// The PNG is written before the URL is stored, so PlayerPrefs names a URL only once its
        /// file exists, and IsDownLoaded checks both.
        /// </summary>
        void CacheImageToDevice(string filename, string url, Texture2D image) {
            string path = IO.Path.Combine(Application.persistentDataPath, filename + ".png");
            var bytes = image.EncodeToPNG();
            IO.File.WriteAllBytes(path, bytes);
            PlayerPrefs.SetString(filename, url);
        }
    }
}
