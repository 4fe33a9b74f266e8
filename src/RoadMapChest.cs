/*
 * A reward chest on the world road map. Its button is enabled only while the saved chest state is
 * neither NotUnlocked nor Claimed. Claiming an Unlocked chest grants a booster and marks the chest
 * Claimed.
 */
using Cat;
using MasterChief;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoadMapChest : MonoBehaviour
{
    public int mapIndex;
    public int chestIndex;
    public GameObject RewardPanel;
    public List<GameObject> listReward;
    public WorldMapElement worldMap;
    public SharingPanel sharingPanel;
    public bool isLast;
    public int reward;

    private void Start()
    {
        // Each Start logs an event: "got" for a claimed chest, and "available" for any state other
        // than NotUnlocked or Claimed.
        if (Singleton<PlayerDataManager>.Instance.getChestInfor(this.mapIndex, this.chestIndex) == (int)ChestStage.NotUnlocked || Singleton<PlayerDataManager>.Instance.getChestInfor(this.mapIndex, this.chestIndex) == (int)ChestStage.Claimed)
        {
            if (Singleton<PlayerDataManager>.Instance.getChestInfor(this.mapIndex, this.chestIndex) == (int)ChestStage.Claimed) Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.BonusGame_Balance, StringParameters.Star_chest, StringParameters.Star_chest_Got_ + this.mapIndex + "_" + this.chestIndex);
            this.gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.BonusGame_Balance, StringParameters.Star_chest, StringParameters.Star_chest_Available_ + this.mapIndex + "_" + this.chestIndex);
            this.gameObject.GetComponent<Button>().interactable = true;
        }
    }
    public void ClaimReward()
    {
        int reward;
        // The last chest always gives the final entry of listReward. Other chests pick an index
        // from 0 to 3, because Random.Range excludes its int maximum.
        if (this.isLast) reward = listReward.Count - 1;
        else reward = this.randomReward();
        int chestState = Singleton<PlayerDataManager>.Instance.getChestInfor(this.mapIndex, this.chestIndex);
        // Only an Unlocked chest pays out, so clicking again after claiming does nothing.
        if (chestState == (int)ChestStage.Unlocked)
        {
            sharingPanel.index = reward;
            Singleton<PlayerDataManager>.Instance.setChestInfo(this.mapIndex, this.chestIndex, (int)ChestStage.Claimed);
            // chestIndex counts from one here, so chest 1 updates chestElements[0].
            this.worldMap.chestElements[this.chestIndex-1].SetInfor(false, true);
            this.worldMap.slideWorldMap.NotifyUpdate(-1);
            this.gameObject.GetComponent<Button>().interactable = false;
            RewardPanel.SetActive(true);
            this.listReward[reward].SetActive(true);
            // The booster id is the reward index plus one, and one booster is granted.
            Singleton<PlayerDataManager>.Instance.updateBooster(reward + 1, 1);
            if (Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.IsLoggedIn())
            {
                // Only logged-in players have the claim saved to FirebaseDB under their user id.
                FirebaseDB.Instance.SaveChestData(Singleton<ALLATRO.Sdk.Helper.FacebookHelper.FbController>.Instance.LoggedInUserInfo.Id, this.mapIndex, this.chestIndex, null);
            }
            Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.BonusGame_Balance, StringParameters.Star_chest, StringParameters.Star_chest_Got_ + this.mapIndex + "_" + this.chestIndex);
        }
    }

    private int randomReward()
    {
        return Random.Range(0, 4);
    }
}
