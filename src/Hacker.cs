/*
 * Saves every level in levelInfoList with the values 3 and 20000, then reloads the active scene so
 * the game picks up the new save data.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hacker : MonoBehaviour
{
    public void HackAllLevel()
    {
        int allLevel = Singleton<GameManager>.Instance.levelInfoList.Length;

        for (int level = 0; level < allLevel; level++)
        {
            Singleton<PlayerDataManager>.Instance.saveGame(level, 3, 20000);
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
