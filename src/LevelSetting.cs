/*
 * Editor asset describing one level: board size, gravity, game mode and its move or time limit,
 * star thresholds, chip spawn weights, targets, orders and a flat array of slot contents.
 * SetSlotInfo rebuilds that array from a Level's pieces. OnEnable makes sure the lists are never
 * null, so other code can add to them directly.
 */
using System.Collections.Generic;
using MasterChief;
using UnityEngine;

[CreateAssetMenu(fileName = "Level Setting", menuName = "Master Chief/Level Setting", order = 2)]
public class LevelSetting : ScriptableObject
{
    public int totalColumns;
    public int totalRows;

    public MasterChief.GravityDirection gravitiyDirection;
    public PreStartBoosterType preStartBoosterType;

    public GameMode gameMode = GameMode.Move;
    public GameStage gameStage = GameStage.Normal;

    public int limitMoves;
    public float limitTime;

    [SerializeField]
    public List<int> starPoint;

    [SerializeField]
    public List<ChipGeneration> chipList;

    [SerializeField]
    public List<LevelTarget> targets;
    [SerializeField]
    public List<LevelOrder> orders;

    public int targetScore;



    [SerializeField]
    public SlotInfo[] slots;


    /// <summary>
    /// Sums the GeneratePercent of every chip entry without normalising the total, so weights of
    /// 30, 30 and 50 return 110. It returns 0 when the list is null or empty.
    /// </summary>
    public float GetTotalChipPercent()
    {
        float result = 0;
        if (chipList == null)
            return result;
        for (int i = 0; i < chipList.Count; i++)
        {
            result = result + chipList[i].GeneratePercent;
        }

        return result;
    }


    public void SetSlotInfo(Level levelInfo)
    {
        // Sized from the Level passed in, not from this asset's totalColumns and totalRows.
        slots = new SlotInfo[levelInfo.TotalColumns * levelInfo.TotalRows];

        for (int col = 0; col < levelInfo.TotalColumns; col++)
        {
            for (int row = 0; row < levelInfo.TotalRows; row++)
            {
                // Cells are stored row by row at col + row * TotalColumns, so on a 5-column board
                // col 2, row 3 maps to index 17. Pieces must use the same layout.
                LevelPiece levelPiece = levelInfo.Pieces[col + row * levelInfo.TotalColumns];
                // Every cell gets a SlotInfo with its coordinates, even when the level has no
                // piece there.
                slots[col + row * levelInfo.TotalColumns] = new SlotInfo() { col = col, row = row };

                if (levelPiece != null)
                {
                    foreach (var item in levelPiece.itemList)
                    {
                        // Each item is stored under the same key it had in the piece, wrapped in a
                        // new ItemInfo built from that item's itemInfo.
                        slots[col + row * levelInfo.TotalColumns].itemList.Add(item.Key, new ItemInfo(item.Value.itemInfo));
                    }
                }
            }
        }
    }



    /// <summary>
    /// Runs when the asset loads, including newly created assets, so the lists exist before
    /// anything reads them.
    /// </summary>
    void OnEnable()
    {
        if (starPoint == null)
        {
            starPoint = new List<int>();
        }

        if (chipList == null)
        {
            chipList = new List<ChipGeneration>();
        }

        if (targets == null)
        {
            targets = new List<LevelTarget>();
        }
        if(orders == null)
        {
            orders = new List<LevelOrder>();
        }
    }
}
