/*
 * Loads LevelSetting assets from an asset bundle chosen in a file browser, hands them to
 * GameManager and opens the GamePlay scene. On any failure it writes a message to the logger text
 * and stays in the current scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SugarFactory;
using System;

public class SettingLoader : MonoBehaviour
{
    public UI_FileBrowser fileBrowser;
    public Text logger;
    byte[] fileData;

    // Use this for initialization
    void Start()
    {
        // The browser reports the chosen path through openFileAction, so this hookup must run
        // before the player can pick a file.
        fileBrowser.openFileAction = OpenFile;
    }

    public void OpenFile(string filePath)
    {
        // A path that does not exist is ignored, and no message is shown.
        if (File.Exists(filePath))
        {
            fileData = File.ReadAllBytes(filePath);

            AssetBundle bundle = null;

            // A thrown exception leaves bundle null, so the check below returns early in both the
            // exception case and the null-result case.
            try
            { bundle = AssetBundle.LoadFromFile(filePath); }
            catch (Exception)
            { logger.text = "Failed to load Asset Bundle!\n Choose other asset bundle!!!"; }

            if(bundle == null)
            {
                logger.text = "Failed to load Asset Bundle!\n Choose other asset bundle!!!";
                return;
            }

            var levels = bundle.LoadAllAssets<LevelSetting>();

            // A bundle with no LevelSetting assets is released, shows an error and leaves the
            // GameManager level list unchanged.
            if(levels == null || levels.Length == 0)
            {
                bundle.Unload(false);
                logger.text = "NO level setting in this Asset Bundle!\n Choose other Asset Bundle!!!";
                return;
            }
            // Unload(false) releases the bundle but keeps the assets already loaded, so the levels
            // array is still usable by GameManager.
            bundle.Unload(false);
            logger.text = string.Empty;
            
            Singleton<GameManager>.Instance.SetLevelInfoList(levels);
            SceneManager.LoadScene("GamePlay");
        }
    }

    void Update()
    {

    }
}
