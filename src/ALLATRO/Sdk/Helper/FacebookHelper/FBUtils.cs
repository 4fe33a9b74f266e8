/*
 * Reads a PNG saved under the app's persistent data path into a screen-sized texture, and returns
 * that new blank texture unchanged when the file is missing.
 */
using UnityEngine;
using System.IO;

namespace ALLATRO.Sdk.Helper.FacebookHelper
{
    public class FBUtils
    {
        /// <summary>
        /// Load the saved screenshot
        /// </summary>
        /// <returns></returns>
        public static Texture2D GetScreenshot()
        {
            Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
            string imagePath = Application.persistentDataPath + "/FbCaptureImage.png";
            if (File.Exists(imagePath))
            {
                byte[] fileData = File.ReadAllBytes(imagePath);
                // LoadImage replaces the texture's size and pixels with those of the decoded
                // image.
                screenshot.LoadImage(fileData);
            }
            return screenshot;
        }
    }
}
