/*
 * Lists every level name from GameManager in a dropdown and preselects the current level;
 * NextLevel passes the chosen index to GameManager and then loads GamePlay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestLevelPanel : MonoBehaviour {

    [SerializeField]
    private Dropdown levelDropdown;

	// Use this for initialization
	void Start () {
        levelDropdown.ClearOptions();

        List<string> optionList = new List<string>();
        for (int i = 0; i < GameManager.Instance.levelInfoList.Length; i++)
        {
            optionList.Add(GameManager.Instance.levelInfoList[i].name);
        }

        levelDropdown.AddOptions(optionList);

        // Option indices match levelInfoList indices, so currentPlayLevel selects that level.
        levelDropdown.value = GameManager.Instance.currentPlayLevel;
 	}
	
    public void NextLevel() {
        GameManager.Instance.NextLevel(levelDropdown.value);
        SceneManager.LoadScene("GamePlay");
    }

    public void BackToSelectAssetBundle() {
        SceneManager.LoadScene("LoadLevelSetting");
    }

    public void MouseDown() {
        
    }

    public void MouseUp() {
        
    }
}
