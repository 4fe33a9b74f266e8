/*
 * Shows one world-map section with its name, a star summary for levels minLevel to maxLevel, and
 * reward chests. On each enable, setup builds the star text. Building that text also recomputes
 * each chest's saved state in PlayerDataManager from the star sum. On the first enable only, setup
 * then creates the chest prefabs and points each one at a scroll position on the matching map. It
 * also sets each chest's look from its saved state and reports the number of unclaimed chests to
 * SlideWorldMap.
 */
using System.Collections.Generic;
using MasterChief;
using UnityEngine;
using UnityEngine.UI;

public class WorldMapElement : MonoBehaviour
{
    public SlideWorldMap slideWorldMap;
    public string MapName;
    public int MapIndex;
    public int maxLevel;
    public int minLevel;
    public float focusWorldMapPoint;

    public Text mapNameText;
    public Text starMapInformation;

    /// <summary>
    /// 1 for map 1, 2 for map 2 and 3 for any other index; setup and UpdateChestSystem both set it.
    /// </summary>
    int amountOfChest;
    public GameObject Chest;
    public Transform ChestParent;
    public List<ChestElement> chestElements;
    
    int totalStarGained = 0;
    int totalStarWillGain = 0;
    public int totalChestWillGain = 0;
    int totalChestUnclaimed = 0;

    void OnEnable()
    {
        convertListTartget();
        setup();
    }

    void setup()
    {
        

        if (MapIndex == 1)
            amountOfChest = 1;
        else if (MapIndex == 2)
            amountOfChest = 2;
        else
            amountOfChest = 3;

        // This call must come before the chest loop, because it rewrites the chest states that the
        // switch below reads.
        starMapInformation.text = setStarInformation(minLevel, maxLevel);
        mapNameText.text = MapName;

        // The chests are made and counted on the first enable only; a later enable keeps them.
        if (chestElements.Count > 0)
            return;

        // Chest indices start at 1; they are the keys into PlayerDataManager and select
        // listChest[chestIndex - 1].
        for (var i = 1; i <= amountOfChest; i++)
        {
            var instance = Instantiate(Chest);
            instance.transform.parent = ChestParent;
            instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            var chest = instance.GetComponent<ChestElement>();
            setTartgetScrollPointToChest(MapIndex, i, chest);
            chestElements.Add(chest);

            //Check State
            int star = getStarFromMap(minLevel, maxLevel);

            // Claimed gives SetInfor(false, true), Unlocked gives (false, false) and is counted,
            // and NotUnlocked gives (true, false); any other value leaves the chest as
            // instantiated.
            switch ((ChestStage) Singleton<PlayerDataManager>.Instance.getChestInfor(MapIndex, i))
            {
                case ChestStage.Claimed:
                    chest.SetInfor(false, true);
                    break;
                case ChestStage.Unlocked:
                    chest.SetInfor(false, false);
                    totalChestUnclaimed++;
                    break;
                case ChestStage.NotUnlocked:
                    chest.SetInfor(true, false);
                    break;
                default:
                    break;
            }
        }

        // This is reached only on the first build, and the count covers only the chests created in
        // it.
        slideWorldMap.NotifyUpdate(totalChestUnclaimed);
    }

    string setStarInformation(int start, int end)
    {
        totalStarGained = getStarFromMap(start, end);
        UpdateChestSystem(totalStarGained);

        // Each level is worth at most 3 stars, so levels 1 to 30 give 90.
        totalStarWillGain = (end - start + 1) * 3;

        // The text shows the maximum, a separator line and the gained total, e.g. "90\n---\n45".
        return totalStarWillGain + "\n---\n" + totalStarGained;
    }

    void UpdateChestSystem(int starGained)
    {
        if (MapIndex == 1)
            amountOfChest = 1;
        else if (MapIndex == 2)
            amountOfChest = 2;
        else
            amountOfChest = 3;

        // The thresholds are 24, 57 and 90 stars for chests 1, 2 and 3. Below a threshold,
        // NotUnlocked is written whatever the saved state. At or above it, a Claimed chest is
        // kept, and otherwise Unlocked is written. With 60 stars, chests 1 and 2 unlock and chest
        // 3 does not.
        for (var i = 1; i <= amountOfChest; i++)
        {
            switch (i)
            {
                case 1:
                    if (starGained < 24)
                        Singleton<PlayerDataManager>.Instance.setChestInfo(MapIndex, i, (int)ChestStage.NotUnlocked);
                    else
                    {
                        // This break leaves the switch, so a Claimed state is not overwritten.
                        if (Singleton<PlayerDataManager>.Instance.getChestInfor(MapIndex, i) == (int)ChestStage.Claimed) break;
                        Singleton<PlayerDataManager>.Instance.setChestInfo(MapIndex, i, (int)ChestStage.Unlocked);
                    }
                    break;
                case 2:
                    if (starGained < 57)
                        Singleton<PlayerDataManager>.Instance.setChestInfo(MapIndex, i, (int)ChestStage.NotUnlocked);
                    else
                    {
                        if (Singleton<PlayerDataManager>.Instance.getChestInfor(MapIndex, i) == (int)ChestStage.Claimed) break;
                        Singleton<PlayerDataManager>.Instance.setChestInfo(MapIndex, i, (int)ChestStage.Unlocked);
                    }
                    break;
                case 3:
                    if (starGained < 90)
                        Singleton<PlayerDataManager>.Instance.setChestInfo(MapIndex, i, (int)ChestStage.NotUnlocked);
                    else
                    {
                        if (Singleton<PlayerDataManager>.Instance.getChestInfor(MapIndex, i) == (int)ChestStage.Claimed) break;
                        Singleton<PlayerDataManager>.Instance.setChestInfo(MapIndex, i, (int)ChestStage.Unlocked);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    int getStarFromMap(int levelAtMapstart, int levelAtMapend)
    {
        var result = 0;
        // The range is inclusive at both ends, summing the saved stars of each level.
        for (int index = levelAtMapstart; index <= levelAtMapend; index++)
        {
            int star = Singleton<PlayerDataManager>.Instance.getStar(index);
            result += star;
        }

        return result;
    }

    void convertListTartget()
    {
    }

    void setTartgetScrollPointToChest(int mapIndex, int chestIndex, ChestElement chest)
    {
        // Maps 1 to 4 take their target from the matching SlideWorldMap map; any other index
        // leaves chest.target unchanged.
        if (mapIndex == 1)
            chest.target = slideWorldMap.Map1.listChest[chestIndex - 1];
        else if (mapIndex == 2)
            chest.target = slideWorldMap.Map2.listChest[chestIndex - 1];
        else if (mapIndex == 3)
            chest.target = slideWorldMap.Map3.listChest[chestIndex - 1];
        else if (mapIndex == 4)
            chest.target = slideWorldMap.Map4.listChest[chestIndex - 1];

        // The lambdas read chest.target when clicked, so both buttons scroll to the chest's
        // current target.
        chest.NotUnlucked.onClick.AddListener(() => { ScrollToPoint(chest.target); });
        chest.UnClaimed.onClick.AddListener(() => { ScrollToPoint(chest.target); });
    }

    void ScrollToPoint(float target)
    {
        // Sets the vertical scroll to the chest's normalized point, then calls Show(false) on the
        // slide map.
        slideWorldMap.scroll.verticalNormalizedPosition = target;
        slideWorldMap.Show(false);
    }
}
