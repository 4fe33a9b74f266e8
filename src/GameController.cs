using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.FSM;
using MasterChief;
using UnityEngine;

[System.Serializable]
[Singleton("GameController", false)]
public class GameController : Singleton<GameController>
{
	/// <summary>
	/// The drop speed.
	/// </summary>
	public float										DropSpeed { get; set; }
	/// <summary>
	/// The move conveyor speed.
	/// </summary>
	public float										MoveConveyorSpeed { get; set; }
	/// <summary>
	/// The time wait max to excution.
	/// </summary>
	public float										TimeWaitMaxToExcution { get; set; }
	/// <summary>
	/// Active when level have enemy.
	/// </summary>
	public bool											IsEnemyAttack { get; set; }
	/// <summary>
	/// The time wait enemy die.
	/// </summary>
	public float										TimeWaitEnemyDie { get; set; }
	/// <summary>
	/// Gets or sets the time wait execution special element.
	/// </summary>
	/// <value>The time wait execute special element.</value>
	public float										TimeWaitExcuteSpecialElement { get; set; }
	/// <summary>
	/// The total elements matched.
	/// </summary>
	public int											TotalElementsMatched { get; set; }
    public bool                                         isBonusMove { get; set; }
	/// <summary>
	/// The hint items.
	/// </summary>
	public List<Item>									HintItems { get; private set; }
	/// <summary>
	/// The time item drop diagonal.
	/// </summary>
	public float										TimeItemDropDiagonal { get; set; }
	/// <summary>
	/// The total item collect one move.
	/// </summary>
	public int											TotalItemCollectOneMove { get; set; }
	/// <summary>
	/// Gets or sets the is mode destroy enemy.
	/// </summary>
	/// <value>The is mode destroy enemy.</value>
	public bool											IsModeDestroyEnemy { get; set; }
	/// <summary>
	/// The first swap item.
	/// </summary>
	public Slot											FirstSwapItem { get; set; }
	/// <summary>
	/// The second swap item.
	/// </summary>
	public Slot											SecondSwapItem { get; set; }
	/// <summary>
	/// The center pos.
	/// </summary>
	public Vector3										CenterPos { get; set; }
	/// <summary>
	/// The path previewer.
	/// </summary>
	public PathPreviewer								PathPreviewer { get; set; }
	/// <summary>
	/// The line clearer.
	/// </summary>
	public LineClearer									LineClearer { get; set; }
	/// <summary>
	/// The hint finder.
	/// </summary>
	public HintFinder									HintFinder { get; set; }
	/// <summary>
	/// The level bonus.
	/// </summary>
	public LevelCompletedBonus							LevelBonus { get; set; }
	/// <summary>
	/// The booster controller.
	/// </summary>
	public BoosterController							BoosterController { get; set; }
	/// <summary>
	/// The enemy controller.
	/// </summary>
	public EnemyController								EnemyController { get; set; }
	/// <summary>
	/// The conveyor controller.
	/// </summary>
	public ConveyorController							ConveyorController { get; set; }
	/// <summary>
	/// Gets or sets the remaing special chip.
	/// </summary>
	public List<Chip>									RemaingSpecialChip { get; set; }
	public List<Chip>									NonRegenerateChip { get; set; }
	public Dictionary<byte, int>						ToppingChip { get; set; }
	public MemoryPool<Combine>							CombinePool { get; set; }
	public Dictionary<byte, int>						AllChipGenPercentDict { get; private set; }

	public Common.FSM.FSM GameFsm { get; private set; }
	public LevelSetting Setting { get; set; }
	public Slot[,] Slots { get; set; }
	public Dictionary<int, ItemGenerator> ItemGenerateSlots { get; set; }
	public ObscuredInt Score { get; set; }
	public ObscuredInt Star { get; set; }
	public ObscuredInt Moves { get; set; }
	public bool IsFinishAllTargets { get; set; }
	public bool IsPause { get; set; }
	/// <summary>
	/// Whether this instance should decrease move.
	/// </summary>
	/// <returns><c>true</c> if this instance should decrease move; otherwise, <c>false</c>.</returns>
	public bool ShouldDecreaseMove { get; set; }
	/// <summary>
	/// Gets or sets a value indicating whether this instance is excute conveyor. Active no let use select swap chip but execute conveyor.
	/// </summary>
	/// <value><c>true</c> if this instance is excute conveyor; otherwise, <c>false</c>.</value>
	public bool IsExcuteConveyor { get; set; }

    public bool                                         IsModeTeleport { get; set; }

    public float TimeMaxWaitTeleport { get; set; }
	/// <summary>
	/// Gets or sets a value indicating whether this instance is can take input.
	/// </summary>
	/// <value><c>true</c> if this instance is can take input; otherwise, <c>false</c>.</value>
	public bool IsCanTakeInput { get; set; }



    [SerializeField]
	private Transform chipHighlight;

	/// <summary>
	/// Whether this game mode is conveyor.
	/// </summary>
	/// <returns><c>true</c> if this instance is mode conveyor; otherwise, <c>false</c>.</returns>
	public bool IsModeConveyor { get; set; }
	/// <summary>
	/// Whether this is execute excuteComboStriped
	/// </summary>
	public bool isExcuteComboStriped { get; set; }
	/// <summary>
	/// Whether this is execute excuteComboStripedWrap
	/// </summary>
	public bool isExcuteComboStripedWrap { get; set; }
	/// <summary>
	/// Whether this is execute excuteComboWrap.
	/// </summary>
	public bool isExcuteComboWrap { get; set; }
	/// <summary>
	/// Whether this is execute excuteComboWrapRainbow.
	/// </summary>
	public bool isExcuteComboWrapRainbow { get; set; }
	/// <summary>
	/// Whether this is execute excuteComboStrippedRainbow.
	/// </summary>
	public bool isExcuteComboStripedRainbow { get; set; }
	/// <summary>
	/// Whether this is execute excuteComboRainbowRainbow.
	/// </summary>
	public bool isExcuteComboRainbowRainbow { get; set; }
	/// <summary>
	/// Whether this is execute excuteComboRaninbow.
	/// </summary>
	public bool isExcuteComboRainbow { get; set; }

	public int IndexOrder { get; set; }

	public bool IsTargetItemCollect { get; set; }

	/// <summary>
	/// The size of one slot.
	/// </summary>
	public Vector2 SlotSize
	{
		get { return slotSize; }
		set { slotSize = value; }
	}

	/// <summary>
	/// The target controller.
	/// </summary>
	public TargetController TargetController
	{
		get { return targetController; }
		set { targetController = value; }
	}

	private int[] chipGenPercentList;

	public List<PreStartBoosterType> listPrestartBooster;
	/// <summary>
	/// The booster data.
	/// </summary>
	public BoosterCollection boosterData;
	/// <summary>
	/// The hand tutorial.
	/// </summary>
	public GameObject handTutorial;
	/// <summary>
	/// The pooler.
	/// </summary>
	public ObjectPooler Pooler;

	/// <summary>
	/// The size of the slot.
	/// </summary>
	private Vector2 slotSize = new Vector2(0.78f, 0.78f);

	/// <summary>
	/// The pos instance start.
	/// </summary>
	private Vector3 posInstanceStart = new Vector3(0, 50, 0);
	/// <summary>
	/// The execute action.
	/// </summary>
	public ExecutionAction executeAction;
	/// <summary>
	/// The execution state.
	/// </summary>
	private FSMState executionState;
	/// <summary>
	/// The game over action.
	/// </summary>
	private GameOverAction gameOverAction;
	/// <summary>
	/// The game over state.
	/// </summary>
	private FSMState gameOverState;
	/// <summary>
	/// The level prepare action.
	/// </summary>
	private PreStartAction levelPrepareAction;
	/// <summary>
	/// The pre game over action.
	/// </summary>
	private PreGameOverAction preGameOverAction;
	/// <summary>
	/// The pre game over state.
	/// </summary>
	private FSMState preGameOverState;
	/// <summary>
	/// The prepare level state.
	/// </summary>
	private FSMState prepareLevelState;
	/// <summary>
	/// The wait for user action.
	/// </summary>
	private WaitForUserAction waitForUserAction;
	/// <summary>
	/// The wait for user state.
	/// </summary>
	private FSMState waitForUserState;
	/// <summary>
	/// The excution pre start booster state.
	/// </summary>
	private FSMState excutionPreStartBoosterState;
	/// <summary>
	/// The excution pre start booster action.
	/// </summary>
	private ExcutionPreStartBoosterAction excutionPreStartBoosterAction;
	/// <summary>
	/// The tut state.
	/// </summary>
	private FSMState tutorialState;
	/// <summary>
	/// The tut action.
	/// </summary>
	private TutorialAction tutorialAction;
	private FSMState shuffleState;
	private ShuffleAction shuffleAction;

	/// <summary>
	/// The grid.
	/// </summary>
	[SerializeField]
	private GameObject grid;
	/// <summary>
	/// The target controller.
	/// </summary>
	[SerializeField]
	private TargetController targetController;
	/// <summary>
	/// The panel booster.
	/// </summary>
	[SerializeField]
	private GameObject panelBooster;

	public TopUIPanel topUIPanel;

	/// <summary>
	/// THe hand trong boost swap
	/// </summary>
	public GameObject objHandBooster;

	public Dictionary<byte, Transform> dictTargetOrder1;
	public Dictionary<byte, Transform> dictTargetOrder2;
	public Dictionary<byte, Transform> dictTargetOrder3;
	public Dictionary<byte, Transform> dictTargetOrder4;
	public Dictionary<byte, Transform> dictTargetOrder5;

    public GameObject objNoMatches;

		public PopupGetGold popupGetGold;

	/// <summary>
	/// List slot contain Chip.
	/// </summary>
	/// <value>The list slot contain chip normal.</value>
    public List<Slot>                                     ListSlotContainChipNormal { get; set; }
	/// <summary>
	/// List slot contain block.
	/// </summary>
	/// <value>The list slot contain block.</value>
    public List<Slot>                                     ListSlotContainBlock { get; set; }
     private List<ChipGeneration>                        chipListGeneration = new List<ChipGeneration>(10);
     private List<LevelTarget>                           listTarget = new List<LevelTarget>(10);

    private byte                                        chipA1, chipA2, chipB1, chipB2;


        public bool                                         iSMakeEasyLevelType1 = false;
        public bool                                         iSMakeEasyLevelType2 = false;
        private bool                                        isTargetIsNormalElement;

    public PreStartBoosterType                          preStartBoosterType;


   /// <summary>
   /// Highlights the chip.
   /// </summary>
   /// <param name="chip">Chip.</param>
    public void HighlightChip(Chip chip)
	{
      chipHighlight.gameObject.SetActive(true);
      chipHighlight.parent = chip.transform;
      chipHighlight.localPosition = Vector3.zero;
    }

	/// <summary>
	/// Des the highlight chip.
	/// </summary>
    public void DeHighlightChip()
	{
      chipHighlight.transform.parent = null;
      chipHighlight.gameObject.SetActive(false);
    }

	/// <summary>
	/// Gets the direction.
	/// </summary>
	/// <returns>The direction.</returns>
	/// <param name="firstItem">First item.</param>
	/// <param name="secondItem">Second item.</param>
	public SwipeDirection GetDirection(Slot firstItem, Slot secondItem)
	{
		Vector3 pos = secondItem.transform.position - firstItem.transform.position;
		if (System.Math.Abs(pos.x) > System.Math.Abs(pos.y))
		{
			if (pos.x > 0.0)
			{
				return SwipeDirection.ToRight;
			}
			return SwipeDirection.ToLeft;
		}
		if (pos.y > 0.0)
		{
			return SwipeDirection.ToTop;
		}
		return SwipeDirection.ToBottom;
	}

	/// <summary>
	/// Gets the slot.
	/// </summary>
	/// <returns>The slot.</returns>
	/// <param name="col">Col.</param>
	/// <param name="row">Row.</param>
	public Slot GetSlot(int col, int row)
	{
		if (col < 0 || col >= Setting.totalColumns || row < 0 || row >= Setting.totalRows)
		{
			return null;
		}
		return Slots[col, row];
	}
	/// <summary>
	/// Gets the random chip on field.
	/// </summary>
	/// <returns>The random chip on field.</returns>
	public Chip GetRandomChipOnField(ChipCategoryMask chipCategoryMask = ChipCategoryMask.SimpleChipMask)
	{
      // At most 50 random picks are tried; after that the last slot drawn is used even if it
      // failed the test, so the returned chip may be blocked, of another category, or null.
      int times = 50;
      int x, y;
      Slot tmpSlot = null;
      while (true) {
        x = UnityEngine.Random.Range(0, Setting.totalColumns);
        y = UnityEngine.Random.Range(0, Setting.totalRows);
        tmpSlot = GetSlot(x,y);
        if (tmpSlot != null && tmpSlot.chip != null && tmpSlot.chip.Block == null 
         && (chipCategoryMask & (ChipCategoryMask)(1 << (byte)(tmpSlot.chip.GetChipCategory()))) != 0)
            break;
        if (--times <= 0) break;
      }
			if(tmpSlot == null) {
					return null;
			}
      return tmpSlot.chip;
    }

	/// <summary>
	/// Generates the random chip.
	/// </summary>
	/// <returns>The random chip.</returns>
	/// <param name="slot">Slot.</param>
  public Chip GenerateRandomChip(Slot slot = null, Vector3 position = new Vector3())
	{
		Chip tmpChip = null;
		byte type = 0;

		// Random.Range with int bounds excludes the upper bound, so this draws 1..99. The loop
		// stops at the first cumulative bound that reaches the draw; with chips at 40 and 60
		// percent the bounds are 40 and 100, so a draw of 35 picks index 0 and 72 picks index 1.
		int percentToLoad = UnityEngine.Random.Range(1, 100);
		int percentIndex = 0;
		// If the percents sum to less than the draw, the loop ends with percentIndex equal to the
		// list length, which then indexes past the end of chipList below.
		for (; percentIndex < chipGenPercentList.Length; percentIndex++)
		{
			if (percentToLoad <= chipGenPercentList[percentIndex])
				break;
		}

	// On an eased level the drawn type is swapped before the chip is made: in type 1 each draw of
	// chipA1 becomes chipB1; in type 2 chipA1 becomes chipB1 and chipA2 becomes chipB2.
	if(iSMakeEasyLevelType1 || iSMakeEasyLevelType2)
    	{
    		if(iSMakeEasyLevelType1)
    		{
    			if(Setting.chipList[percentIndex].Type == chipA1)
    			{
    				type = chipB1;
    				if(slot != null)
		        		tmpChip = Pooler.InstantiateChip((ChipType)chipB1, Vector3.zero, slot.transform);
		    		else
		        		tmpChip = Pooler.InstantiateChip((ChipType)chipB1, Vector3.zero);
    			}
    			else
    			{
    				if(slot != null)
		        		tmpChip = Pooler.InstantiateChip((ChipType)Setting.chipList[percentIndex].Type, Vector3.zero, slot.transform);
		    		else
		        		tmpChip = Pooler.InstantiateChip((ChipType)Setting.chipList[percentIndex].Type, Vector3.zero);
		    		type = Setting.chipList[percentIndex].Type;
    			}
		    }

		    if(iSMakeEasyLevelType2)
		    {
		    	if(Setting.chipList[percentIndex].Type != chipA1)
		    	{	
		    		if(Setting.chipList[percentIndex].Type == chipA2)
	    			{
	    				if(slot != null)
			        		tmpChip = Pooler.InstantiateChip((ChipType)chipB2, Vector3.zero, slot.transform);
			    		else
			        		tmpChip = Pooler.InstantiateChip((ChipType)chipB2, Vector3.zero);
			    		type = chipB2;
			    	}
			    	else
			    	{
			    		if(slot != null)
			        		tmpChip = Pooler.InstantiateChip((ChipType)Setting.chipList[percentIndex].Type, Vector3.zero, slot.transform);
			    		else
			        		tmpChip = Pooler.InstantiateChip((ChipType)Setting.chipList[percentIndex].Type, Vector3.zero);
			    		type = Setting.chipList[percentIndex].Type;
			    	}
					    
		    	}
		    	else
		    	{
		    		tmpChip = slot != null ? Pooler.InstantiateChip((ChipType)chipB1, Vector3.zero, slot.transform) : Pooler.InstantiateChip((ChipType)chipB1, Vector3.zero);
		    		type = chipB1;
		    	}
		    }
    	}
    	else
    	{	
    		if(slot != null)
		        tmpChip = Pooler.InstantiateChip((ChipType)Setting.chipList[percentIndex].Type, Vector3.zero, slot.transform);
		    else
		        tmpChip = Pooler.InstantiateChip((ChipType)Setting.chipList[percentIndex].Type, Vector3.zero);
		    type = Setting.chipList[percentIndex].Type;

    	}

		// Every chip made here is a fresh single-layer piece; layers read from the level layout
		// only come through GenerateSlot.
		tmpChip.SetInfo(new ItemInfo(1, type));
        if (slot != null)
        {
            tmpChip.Slot = slot;
            slot.chip = tmpChip;
        }
        // The zero vector means no position was given, so a real request for the world origin is
        // also ignored and the chip keeps its pooled position.
        if (position != new Vector3())
            tmpChip.transform.position = position;
        // A type with no generation percent will never be refilled from above, so it is tracked
        // separately from chips that can regenerate.
        if (AllChipGenPercentDict[tmpChip.Info.itemType] == 0)
            NonRegenerateChip.Add(tmpChip);
		return tmpChip;
	}

  public Chip GenerateChipType(ChipType type)
	{
    Chip tmpChip = Pooler.InstantiateChip(type, Vector3.zero);
    tmpChip.SetInfo(new ItemInfo(1, (byte)type));
    if (AllChipGenPercentDict[tmpChip.Info.itemType] == 0)
      NonRegenerateChip.Add(tmpChip);
    return tmpChip;

  }
	/// <summary>
	/// Generates the specific chip.
	/// </summary>
	/// <returns>The specific chip.</returns>
	/// <param name="type">Chip type.</param>
	/// <param name="slot">Slot.</param>
	/// <param name="position">Position.</param>
    public Chip GenerateSpecificChip(byte type, Slot slot, Vector3 position = new Vector3())
	{
		Chip tmpChip = Pooler.InstantiateChip((ChipType)type, Vector3.zero, slot.transform);
        tmpChip.SetInfo(new ItemInfo(1, type));
        tmpChip.Slot = slot;
        slot.chip = tmpChip;
        if (position != new Vector3())
            tmpChip.transform.position = position;
        // Special chips are kept in RemaingSpecialChip so they can be counted or fired later, and
        // their creation plays the completion sound.
        if (tmpChip.GetChipCategory() == ChipCategory.SpeicialChip || tmpChip.GetChipCategory() == ChipCategory.SpecialRainbowChip)
		{
            RemaingSpecialChip.Add(tmpChip);
            Singleton<AudioManager>.Instance.PlaySECompleted();
        }
        if (AllChipGenPercentDict[tmpChip.Info.itemType] == 0)
            NonRegenerateChip.Add(tmpChip);
        // Each topping placed lowers the remaining count for its type taken from the collect
        // targets; the type must already be a key in ToppingChip or the decrement throws.
        if(tmpChip.GetChipCategory() == ChipCategory.Topping)
        {
            ToppingChip[tmpChip.Info.itemType]--;
        }
        return tmpChip;
	}

	/// <summary>
	/// Creates the field.
	/// </summary>
	private void CreateField()
	{
		SlotInfo slotInfo;
		Vector2 startPos;
		Vector3 pos = new Vector3();
		// The grid is shifted by half the board size so the board is centred on where the grid was
		// placed; with 9 columns of 0.78 the left edge moves 3.51 to the left.
		startPos = new Vector3(
			grid.transform.position.x - Setting.totalColumns * SlotSize.x / 2f,
			grid.transform.position.y - Setting.totalRows * SlotSize.y / 2f,
			grid.transform.position.z
			);
		// This moves the grid object itself, so calling CreateField a second time would shift the
		// board again.
		grid.transform.position = startPos; //farthest left

		CenterPos = new Vector3(
			startPos.x + Setting.totalColumns * SlotSize.x / 2,
			startPos.y + Setting.totalRows * SlotSize.y / 2,
			0
		);

		// Adding half a slot turns the board's corner into the centre of the first slot, the point
		// each slot is placed at.
		startPos = startPos + SlotSize / 2; //middle first slot.
		Slot slotObject = null;
		for (int i = 0; i < Setting.totalColumns; i++)
		{
			for (int j = 0; j < Setting.totalRows; j++)
			{
				// The layout is stored row by row, so column i, row j lives at index i + j *
				// totalColumns; with 9 columns, column 2 of row 3 is index 29.
				slotInfo = Setting.slots[i + j * Setting.totalColumns];
				pos.Set(startPos.x + SlotSize.x * i, startPos.y + SlotSize.y * j, 0);

				//instantiate slot
        slotObject = Pooler.InstantiateSlot(pos, grid.transform);
				Slots[i, j] = slotObject;
				// Key 0 marks an obstacle; an obstacle slot gets no chip, block or special cell.
				if (slotInfo.itemList.ContainsKey(0)) //obstacle
				{
					GenerateObstacle(slotObject, slotInfo);
				}
				else
				{
					GenerateSlot(slotObject, slotInfo);
					GenerateSpecialSlot(slotObject, slotInfo);
				}
			}

          // One generator is made per column from the last slot built in it, which is the top row,
          // so new chips spawn above the column.
          if (slotObject != null)
                ItemGenerateSlots.Add(slotObject.col, new ItemGenerator(slotObject)); //foreach column (not each slot) spawn dummy to generate chip above
        }
		// Empty slots are filled only after every slot exists, because match checking looks at
		// neighbours that must already be placed.
		GenerateEmptySlot();
		// The normal-chip and block lists are taken after the fill so they include the random
		// chips just added.
		StoreChipNormal(Slots);
      	StoreBlock(Slots);
        InitConveyor();
    }

    private void GetTypePreStartBooster()
    {
        preStartBoosterType = Setting.preStartBoosterType;
    }

	/// <summary>
	/// Generates the empty slot.
	/// </summary>
	private void GenerateEmptySlot()
	{
		ItemInfo info;
		Block block = null;
		for (int y = 0; y < Setting.totalColumns; y++) {
			for (int x = 0; x < Setting.totalRows ; x++) {
			  	
				// Here y is the column and x the row; the index uses the same row-by-row order as
				// in CreateField.
				SlotInfo slotInfo = Setting.slots [y + x 
					* Setting.totalColumns];

				Slot currentSlot = GetSlot (y, x);

                if (currentSlot == null || currentSlot.chip != null || currentSlot.obstacle != null)
                    continue;
                // A slot is filled when it has no block or its block can hold a simple chip.
                if(currentSlot.block == null || (currentSlot.block.CanContainChip(ChipCategory.SimpleChip))) {
                    Chip chip = GenerateRandomChip(currentSlot, currentSlot.transform.position);
                    // Looking both ways for a run of 3 and regenerating until none is found keeps
                    // the starting board free of ready-made matches; this loops for as long as
                    // random draws keep forming a match.
                    Combine matches = currentSlot.FindMatches(FindDirection.Both, 3);

                    if (matches != null) {
                        while (matches.Items.Count >= 3) {
                            currentSlot.chip.Destroy(false, false);
                          chip = GenerateRandomChip(currentSlot, currentSlot.transform.position);
                            // Each Combine comes from CombinePool and is returned before the next
                            // search so the pool is not drained.
                            CombinePool.Free(matches);
                            matches = currentSlot.FindMatches(FindDirection.Both, 3);
                        }
                        CombinePool.Free(matches);
                    }
                    if (AllChipGenPercentDict[chip.Info.itemType] == 0)
                        NonRegenerateChip.Add(chip);
                    // Key 3 is a block laid over the chip; it has no slot of its own and belongs
                    // to the chip, and follows the chip when it sticks to it.
                    if (slotInfo.itemList.TryGetValue(3, out info))
                    {
                        block = Pooler.InstantiateBlock((BlockType)info.itemType, currentSlot.transform.position, currentSlot.transform);
                        block.Slot = null;
                        block.SetInfo(info);
                        chip.Block = block;
                        if (block.IsStickToChip())
                            block.transform.parent = chip.transform;
                    }
                }
			}
		}
	}

	/// <summary>
	/// Generates the slot.
	/// </summary>
	/// <param name="slot">Slot.</param>
	/// <param name="slotInfo">Slot info.</param>
	private void GenerateSlot(Slot slot, SlotInfo slotInfo)
  	{
      slot.col = slotInfo.col;
      slot.row = slotInfo.row;
      slot.Init();

      ItemInfo info;

      Block block = null;
      Block blockOnChip = null;
      Chip chip = null;

      // Key 2 is a block on the slot itself and is made before the chip so the chip can sit above
      // it.
      if (slotInfo.itemList.TryGetValue(2, out info))
      {
          block = Pooler.InstantiateBlock((BlockType)info.itemType, slot.transform.position, slot.transform);
          block.Slot = slot;
          block.SetInfo(info);
          slot.block = block;
      }

		// Key 1 is a fixed chip from the layout, which keeps the layer count from the layout info
		// instead of 1.
		if (slotInfo.itemList.TryGetValue(1,out info))
		{
            chip = Pooler.InstantiateChip((ChipType)info.itemType, slot.transform.position, slot.transform);
              chip.Slot = slot;
              chip.SetInfo(info);
              slot.chip = chip;
							if(AllChipGenPercentDict[info.itemType] == 0)
									NonRegenerateChip.Add(chip);
              if (chip.GetChipCategory() == ChipCategory.Topping)
              {
                  ToppingChip[info.itemType]--;
              }
              if (chip.GetChipCategory() == ChipCategory.Enemy)
              {
                  EnemyController.AddEnemy(chip.GetComponent<Enemy>());
              }
    }
      // A block over a chip is made only when the slot also has a fixed chip; without one,
      // GenerateEmptySlot places it on the random chip instead.
      if (chip != null && slotInfo.itemList.TryGetValue(3,out info))
      {
          blockOnChip = Pooler.InstantiateBlock((BlockType)info.itemType, slot.transform.position, slot.transform);
          blockOnChip.Slot = null;
          blockOnChip.SetInfo(info);
          chip.Block = blockOnChip;
          if (blockOnChip.IsStickToChip())
              blockOnChip.transform.parent = chip.transform;
      }
  }

	/// <summary>
	/// Sets the border.
	/// </summary>
	private void SetBorder()
	{
		for (int y = 0; y < Setting.totalColumns; y++) {
			for (int x = 0; x < Setting.totalRows; x++) {
				Slot fromSlot = GetSlot (y, x);
                if(fromSlot != null) {
                    fromSlot.SetBorder();
                    DisableSpriteSlotObstacle(fromSlot);
                }
			}
		}
	}

    private void DisableSpriteSlotObstacle(Slot slot)
    {
        // When chips can fall through an obstacle, the slot's own sprite and borders are hidden so
        // only the obstacle shows.
        if (slot != null && slot.obstacle != null && slot.obstacle.IsChipCanDropThrough())
        {
            slot.GetComponent<SpriteRenderer>().enabled = false;
            for(int i = 0; i < slot.borders.Count;i++)
            {
                slot.borders[i].gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Stores the chip normal.
	/// </summary>
	/// <param name="slots">Slots.</param>
	private void StoreChipNormal(Slot[,] slots)
	{
		for (int y = 0; y < Setting.totalColumns; y++) {
			for (int x = 0; x < Setting.totalRows; x++) {
				if (slots [y, x] == null)
					continue;
				// Only simple chips that are free of blocks and not on an obstacle count as
				// normal.
				if (slots [y, x].chip != null && slots [y, x].chip.Block == null
						&& slots [y, x].chip.GetChipCategory () == ChipCategory.SimpleChip && slots [y, x].obstacle == null)
					ListSlotContainChipNormal.Add (slots [y, x]);
			}
		}
	}
	/// <summary>
	/// Stores the block.
	/// </summary>
	/// <param name="slots">Slots.</param>
	private void StoreBlock(Slot[,] slots)
	{
		for (int y = 0; y < Setting.totalColumns; y++) {
			for (int x = 0; x < Setting.totalRows; x++) {
				if (slots [y, x] == null)
					continue;
				if (slots [y, x].obstacle == null)
				{
					// A slot counts when its own block can be broken by a pre-start booster or its
					// chip carries a block.
					if (slots[y, x].block != null && !slots[y, x].block.IsBlockNotBreakByPreStartBooster()
                        || slots [y,x].chip != null && slots [y,x].chip.Block != null) 
					{
						ListSlotContainBlock.Add (slots [y, x]);
					}
				}
			}
		}
	}
	/// <summary>
	/// Generates the obstacle.
	/// </summary>
	/// <param name="slot">Slot.</param>
	/// <param name="slotInfo">Slot info.</param>
	private void GenerateObstacle(Slot slot, SlotInfo slotInfo)
	{
		ItemInfo info;
		Obstacle obstacle = null;
		slot.col = slotInfo.col;
		slot.row = slotInfo.row;
		if (slotInfo.itemList.TryGetValue(0,out info))
		{
			obstacle = Pooler.InstantiateObstacle((ObstacleType)info.itemType, slot.transform.position, slot.transform);
			obstacle.Slot = slot;
			obstacle.SetInfo(info);
			slot.obstacle = obstacle;
			obstacle.transform.parent = slot.transform;
		}
	}

	/// <summary>
	/// Generates the special slot.
	/// </summary>
	/// <param name="slot">Slot.</param>
	/// <param name="slotInfo">Slot info.</param>
  private void GenerateSpecialSlot(Slot slot, SlotInfo slotInfo)
  {
		ItemInfo info;
		SpecialSlot specialSlot = null;
		slot.col = slotInfo.col;
		slot.row = slotInfo.row;
		if (slotInfo.itemList.TryGetValue(4, out info))
		{
			Quaternion direction = Quaternion.identity;
			// Item types 1 to 4 are conveyor directions: 3 turns 180 degrees, 1 turns 90, 2 turns
			// -90, and 4 keeps the default.
			switch (info.itemType)
			{
				case 3:
					direction = Quaternion.Euler(0, 0, 180);
					break;
				case 1:
					direction = Quaternion.Euler(0, 0, 90);
					break;
				case 2:
					direction = Quaternion.Euler(0, 0, -90);
					break;
                case 4:
                    direction = Quaternion.identity;
                    break;
				default:
					direction = Quaternion.identity;
					break;
			}

			specialSlot = Pooler.InstantiateSpecialSlot((SlotSpecialType)info.itemType, slot.transform.position, slot.transform, direction);
			specialSlot.Slot = slot;
			specialSlot.SetInfo(info);
			slot.specialSlot = specialSlot;
			specialSlot.transform.parent = slot.transform;
			// Any of these four types makes the slot a conveyor piece and turns on conveyor mode
			// for the level.
			if (specialSlot.Info.itemType == 3 || specialSlot.Info.itemType == 1 || specialSlot.Info.itemType == 2 || specialSlot.Info.itemType == 4)
			{
				ConveyorController.AddConveyor(slot.specialSlot.GetComponent<Conveyor>());
				IsModeConveyor = true;
			}
			// Type 5 is a slot where toppings are collected; type 7 turns on teleport mode.
			if (specialSlot.Info.itemType == 5)
			{
					executeAction.toppingController.AddSlotCollectTopping(slot.specialSlot.GetComponent<CollectTopping>());
			}
			if(specialSlot.Info.itemType == 7) {
					IsModeTeleport = true;
			}
		}
    }

    private void InitConveyor()
    {
        IsCanTakeInput = true;
        ConveyorController.Init();
	}

	/// <summary>
	/// Actives all coating slot.
	/// </summary>
    public void ActiveAllCoatingSlot()
	{
		for (int i = 0; i < Setting.totalColumns; i++) {
			for (int j = 0; j < Setting.totalRows; j++) {
				Slot slot = GetSlot (i, j);
				if (slot == null || slot.obstacle != null)
					continue;
				if (slot.chip != null)
					slot.chip.ShowBlur ();	
			}
		}
	}

	/// <summary>
	/// Disables all coating slot.
	/// </summary>
    public void DisableAllCoatingSlot()
	{
		for (int i = 0; i < Setting.totalColumns; i++) {
			for (int j = 0; j < Setting.totalRows; j++) {
				Slot slot = GetSlot (i, j);
				if (slot == null || slot.obstacle != null)
					continue;
				// Only slots moved to the UI sorting layer are put back, the slot at order -3 and
				// its chip at order 1 so the chip draws over it.
				if (slot.render.sortingLayerName.Equals ("UI")) {
					slot.SetLayer ("Chip", -3);
					if (slot.chip != null) {
						slot.chip.SetLayer ("Chip", 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Inits the FS.
	/// </summary>
	private void InitFSM()
	{
		// All states and transitions are added before actions are given the controller, and Start
		// starts the machine at Tutorial.
		GameFsm = new Common.FSM.FSM("game FSM");
		prepareLevelState = GameFsm.AddState((byte)GameState.PreparingLevel);
		excutionPreStartBoosterState = GameFsm.AddState((byte)GameState.ExecutionPreStartBooster);
		waitForUserState = GameFsm.AddState((byte)GameState.WaitingUser);
		executionState = GameFsm.AddState((byte)GameState.Execution);
		preGameOverState = GameFsm.AddState((byte)GameState.PreGameOver);
		gameOverState = GameFsm.AddState((byte)GameState.GameOver);
		tutorialState = GameFsm.AddState((byte)GameState.Tutorial);
		shuffleState = GameFsm.AddState((byte)GameState.Shuffle);

		levelPrepareAction = new PreStartAction(prepareLevelState);
		waitForUserAction = new WaitForUserAction(waitForUserState);
		executeAction = new ExecutionAction(executionState);
		preGameOverAction = new PreGameOverAction(preGameOverState);
		gameOverAction = new GameOverAction(gameOverState);
		excutionPreStartBoosterAction = new ExcutionPreStartBoosterAction(excutionPreStartBoosterState);
		tutorialAction = new TutorialAction(tutorialState);
		shuffleAction = new ShuffleAction(shuffleState);

		prepareLevelState.AddAction(levelPrepareAction);
		waitForUserState.AddAction(waitForUserAction);
		executionState.AddAction(executeAction);
		preGameOverState.AddAction(preGameOverAction);
		gameOverState.AddAction(gameOverAction);
		excutionPreStartBoosterState.AddAction(excutionPreStartBoosterAction);
		tutorialState.AddAction(tutorialAction);
		shuffleState.AddAction(shuffleAction);

		// From preparing, play goes either straight to waiting for input or first through the
		// pre-start booster state.
		prepareLevelState.AddTransition((byte)PreparingLevelEvent.ToWaitingUser, waitForUserState);
		waitForUserState.AddTransition((byte)WaitingUserEvent.ToExecution, executionState);
		// After a move, play goes back to waiting or on to the pre-game-over check, which can end
		// the level or return to waiting.
		executionState.AddTransition((byte)ExecuteEvent.BackWaitForUser, waitForUserState);
		executionState.AddTransition((byte)ExecuteEvent.CheckOtherFunc, preGameOverState);
		preGameOverState.AddTransition((byte)PrevGameOverEvent.BackWaitForUser, waitForUserState);
		preGameOverState.AddTransition((byte)PrevGameOverEvent.GameOver, gameOverState);
		excutionPreStartBoosterState.AddTransition((byte)ExecutionPreStartBoosterEvent.ToWaitingUser, waitForUserState);
		prepareLevelState.AddTransition((byte)PreparingLevelEvent.ToExecutionPreStartBooster, excutionPreStartBoosterState);

		tutorialState.AddTransition((byte)TutorialEvent.ToWaitingForUser, waitForUserState);
		tutorialState.AddTransition((byte)TutorialEvent.BackPrepare, prepareLevelState);

		shuffleState.AddTransition((byte)ShuffleEvent.ToWaitingForUser, waitForUserState);
		waitForUserState.AddTransition((byte)WaitingUserEvent.ToShuffle, shuffleState);

		// preGameOverAction gets no Init call here, unlike the other actions.
		levelPrepareAction.Init(this);
		waitForUserAction.Init(this);
		executeAction.Init(this);
		gameOverAction.Init(this);
		targetController.Init(Setting);
		excutionPreStartBoosterAction.Init(this);
		tutorialAction.Init(this);
		shuffleAction.Init(this);

    }

  	public void ChangeState(GameState newState)
  	{
    // Tutorial has no case, so asking for it changes nothing.
    switch (newState) {
      case GameState.PreparingLevel:
        GameFsm.ChangeToState (prepareLevelState);
        break;
      case GameState.ExecutionPreStartBooster:
        GameFsm.ChangeToState (excutionPreStartBoosterState);
        break;
      case GameState.WaitingUser:
        GameFsm.ChangeToState (waitForUserState);
        break;
      case GameState.Execution:
        GameFsm.ChangeToState (executionState);
        break;
      case GameState.PreGameOver:
        GameFsm.ChangeToState (preGameOverState);
        break;
      case GameState.GameOver:
        GameFsm.ChangeToState (gameOverState);
        break;
      case GameState.Shuffle:
        GameFsm.ChangeToState (shuffleState);
        break;
    }
  }

	/// <summary>
	/// Init chip gen by percent to dictionary.
	/// </summary>
	private void InitChipGenPercent()
	{
		chipGenPercentList = new int[Setting.chipList.Count];
		AllChipGenPercentDict = new Dictionary<byte, int>(10);
		int sumPercent = 0;
		for (int i = 0; i < Setting.chipList.Count; i++)
		{
			// The list holds running totals, so percents 30, 30 and 40 give 30, 60 and 100 for the
			// draw in GenerateRandomChip.
			sumPercent += Setting.chipList[i].GeneratePercent;
			chipGenPercentList[i] = sumPercent;
			AllChipGenPercentDict[Setting.chipList[i].Type] = Setting.chipList[i].GeneratePercent;
		}
		// Every chip type gets an entry, 0 when the level does not generate it, so lookups by type
		// never miss.
		System.Array chipTypes = System.Enum.GetValues(typeof(ChipType));
		foreach (ChipType chipType in chipTypes)
		{
			if (AllChipGenPercentDict.ContainsKey((byte)chipType))
				continue;
			AllChipGenPercentDict.Add((byte)chipType, 0);
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	override public void Awake()
	{
		base.Awake();
		Application.targetFrameRate = 60;
		// Speed is distance over time: one slot height in dropTime seconds; with 0.78 and 0.1 s
		// that is 7.8 units per second.
		DropSpeed = SlotSize.y / Singleton<GameManager>.Instance.gameConfig.dropTime;
		// A diagonal drop covers the slot diagonal, sqrt(2) times the height, about 1.10 units for
		// 0.78, so it takes sqrt(2) times as long as a straight drop.
		TimeItemDropDiagonal = Mathf.Sqrt(2 * slotSize.y * slotSize.y) / DropSpeed;
		MoveConveyorSpeed = SlotSize.y / Singleton<GameManager>.Instance.gameConfig.timeConveyor;
			Setting = Singleton<GameManager>.Instance.LevelInfo;

			ToppingChip = new Dictionary<byte, int>(10);
			if (Setting.gameStage != GameStage.Order)
			{
				for (int i = 0; i < Setting.targets.Count; i++)
				{
					// Collect targets with chip 26 or higher are toppings, counted down as they
					// are placed; order levels skip this.
					if (Setting.targets[i].Type == (byte)TargetType.COLLECT && Setting.targets[i].Chip >= (byte)ChipType.Topping8)
					{
						//topping
						ToppingChip.Add(Setting.targets[i].Chip, Setting.targets[i].Count);
					}
					if (Setting.targets[i].Type == (byte)TargetType.DESTROY_ENEMY)
						IsModeDestroyEnemy = true;
				}
			}

			Slots = new Slot[Setting.totalColumns, Setting.totalRows];
			InitChipGenPercent();

			RemaingSpecialChip = new List<Chip>(20);
			NonRegenerateChip = new List<Chip>(20);
			ItemGenerateSlots = new Dictionary<int, ItemGenerator>(10);
			dictTargetOrder1 = new Dictionary<byte, Transform>();
			dictTargetOrder2 = new Dictionary<byte, Transform>();
			dictTargetOrder3 = new Dictionary<byte, Transform>();
			dictTargetOrder4 = new Dictionary<byte, Transform>();
			dictTargetOrder5 = new Dictionary<byte, Transform>();

			HintItems = new List<Item>(3);
			ListSlotContainChipNormal = new List<Slot>(9 * 9);
			ListSlotContainBlock = new List<Slot>(50);

			PathPreviewer = new PathPreviewer(Setting.totalColumns, Setting.totalRows);
			LineClearer = new LineClearer(Setting.totalColumns, Setting.totalRows);
			HintFinder = new HintFinder(this);
			BoosterController = new BoosterController(this);
			EnemyController = new EnemyController(this);
			ConveyorController = new ConveyorController(this);
			var rt = this.topUIPanel.moves.transform.GetComponent<RectTransform>();
			var pos = rt.position;
			LevelBonus = new LevelCompletedBonus(this, Singleton<GameManager>.Instance.gameConfig.SpecialItemBonusPerTurn, Singleton<GameManager>.Instance.gameConfig.PerSpecialItemBonusScore,
				pos);

			CombinePool = new MemoryPool<Combine>(50);

			Moves = Setting.limitMoves;
			// A stored bonus move charge is used up here and adds 3 moves to the level.
			if (Singleton<PlayerDataManager>.Instance.updateBonusMoveLeft(-1))
			{
				Moves += 3;
					isBonusMove = true;
			}

			// The FSM must exist before CreateField, because special slots reach executeAction's
			// topping controller.
			InitFSM();
			CreateField();
			SetBorder();
		GetTypePreStartBooster();
		isTargetIsNormalElement = TargetIsNormalElemet();
    // The eased mode is chosen before RandomChipMakeEasy picks the swap types; the board already
    // built here used plain draws.
    CheckMakeEasyLevel();
    RandomChipMakeEasy();
        listPrestartBooster = new List<PreStartBoosterType>();
	}

  public void RandomChipMakeEasy()
  {
    if(!iSMakeEasyLevelType1 && !iSMakeEasyLevelType2) return;
    SetChipGeneration();
    RandomChipA();
    RandomChipB();
  }

	void Start()
	{
        SetTypeTarget();
        // The machine starts in Tutorial, which moves on to waiting or back to preparing.
        GameFsm.Start((byte)GameState.Tutorial);
	}

	void Update()
	{
		GameFsm.Update();
		ActiveHandBooster();
	}

  private void SetTypeTarget()
  {
      if (Setting.gameStage == GameStage.Normal) {
        if(Setting.targets[0].Type == (byte)TargetType.REMOVE_CHIP) {
              IsTargetItemCollect = false;
        } else {
              IsTargetItemCollect = true;
        }

      }
      else if (Setting.gameStage == GameStage.Order) {
        if(Setting.orders[0].targets[0].Type == (byte)TargetType.REMOVE_CHIP) {
              IsTargetItemCollect = false;
        } else {
              IsTargetItemCollect = true;
        }
      }
  }

  private ChipGeneration GetChipNotTarget()
  {
    return null;
  }

  public void SetChipGeneration()
  {
    for(int i = 0; i < Setting.chipList.Count; i++)
    {
      // Only chips the level can generate are candidates, and chips that are targets are then
      // removed, so swaps never take a target colour away.
      if(Setting.chipList[i].GeneratePercent > 0) chipListGeneration.Add(Setting.chipList[i]);
    }
    for(int j = 0; j < Setting.targets.Count; j ++)
    {
      for(int i = 0; i < chipListGeneration.Count; i++)
      {
        if(chipListGeneration[i].Type == Setting.targets[j].Chip)
        {
          chipListGeneration.Remove(chipListGeneration[i]);
          break;
        }
      }
    }

    for(int i = 0; i < Setting.targets.Count; i++) listTarget.Add(Setting.targets[i]);
  }

  private void RandomChipA()
  {
    // This throws when no non-target chip is left to pick.
    int index = UnityEngine.Random.Range(0, chipListGeneration.Count);
      chipA1 = chipListGeneration[index].Type;
      chipListGeneration.Remove(chipListGeneration[index]);
      if(iSMakeEasyLevelType2)
      {
        if(chipListGeneration.Count > 0)
        {
        index = UnityEngine.Random.Range(0, chipListGeneration.Count);
        chipA2 = chipListGeneration[index].Type;
        chipListGeneration.Remove(chipListGeneration[index]);
        }
        else
        {
          // With only one candidate, both swapped-out types are the same chip.
          chipA2 = chipA1;
        }
      }
  }

  private void RandomChipB()
  {
    if(isTargetIsNormalElement)
    {
      // When the target is a normal colour, chips are swapped into target colours so the player
      // gets more of them.
      int index = UnityEngine.Random.Range(0, listTarget.Count);
      chipB1 = listTarget[index].Chip;
      // chipB2 is drawn from the list but not removed, unlike chipB1.
      listTarget.Remove(listTarget[index]);
      if(iSMakeEasyLevelType2)
      {
        if(listTarget.Count > 0)
        {
          index = UnityEngine.Random.Range(0, listTarget.Count);
        chipB2 = listTarget[index].Chip;
        }
        else
        {
          chipB2 = chipB1;
        }
      }
    }
    else
    {
      if(chipListGeneration.Count > 0)
      {
        int index = UnityEngine.Random.Range(0, chipListGeneration.Count);
        chipB1 = chipListGeneration[index].Type;
        chipListGeneration.Remove(chipListGeneration[index]);
        if(iSMakeEasyLevelType2)
        {
          if(chipListGeneration.Count > 0)
          {
            index = UnityEngine.Random.Range(0, chipListGeneration.Count);
          chipB2 = chipListGeneration[index].Type;
          }
          else
          {
            chipB2 = chipB1;
          }
        }
      }
      else
      {
        // When no other chip is left, the swap maps chipA1 to itself and changes nothing.
        chipB1 = chipA1;
        chipB2 = chipB1;
      }
    }
  }
  private bool TargetIsNormalElemet() {
    if(Setting.gameStage == GameStage.Order) return false;
    for(int i = 0; i < Setting.targets.Count; i++) {
      // Collect targets with a chip type up to Red are ordinary colours rather than toppings.
      if(Setting.targets[i].Type == (byte)TargetType.COLLECT && Setting.targets[i].Chip <= (byte)ChipType.Red)
      {
        return true;
    }}
    return false;
  }
  private void CheckMakeEasyLevel() {
    int numberLoseLevel = Singleton<PlayerDataManager>.Instance.GetNumberLoseLevelNoReset(Singleton<GameManager>.Instance.currentPlayLevel);
    // Easing starts at 5 losses; the time is saved on exactly the fifth loss.
    if (numberLoseLevel >= 5) {
      iSMakeEasyLevelType1 = true;
      if(numberLoseLevel == 5)  Singleton<PlayerDataManager>.Instance.SetTimeMakeEasyLevel(Singleton<GameManager>.Instance.currentPlayLevel, DateTime.Now.ToString());
      string timeLoseLevel = Singleton<PlayerDataManager>.Instance.GetTimeMakeEasy(Singleton<GameManager>.Instance.currentPlayLevel);
      // Once the 12-unit period from that saved time has passed, the stronger type 2 easing
      // replaces type 1.
      if(Helper.CheckPeriodTime(DateTime.Now.ToString(), timeLoseLevel, 12))
      {
        iSMakeEasyLevelType2 = true;
        iSMakeEasyLevelType1 = false;
      }

    }
  }
  /// <summary>
  /// Change the sorting layer name in UI so these Slot don't overlay Chip is excuting a booter.
  /// </summary>
  /// <param name="isActive"></param>
  public void SetLayerSlot(bool isActive)
  {
    for (int i = 0; i < Setting.totalColumns; i++)
    {
      for (int j = 0; j < Setting.totalRows; j++)
      {
          // This reads every slot with no null test, so a layout with missing slots would throw
          // here.
          this.Slots [i,j].SetLayerWhenUseBooster(isActive);
      }
    }
        panelBooster.SetActive(isActive);
        Singleton<UIController>.Instance.boosterPanel.SetInfoBooster (this.BoosterController.CurrentBooster);
  }

  /// <summary>
  /// Active hand when player choose booters is HandSwap.
  /// </summary>
  private void ActiveHandBooster()
  {
    if (BoosterController.CurrentBooster == BoosterType.HandSwap)
    {
      if (!objHandBooster.activeSelf)
      {
        objHandBooster.SetActive(true);
      }
        // The hand follows the pointer each frame; z is set to 0 so it lies on the board plane.
        tmpPosHand = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        tmpPosHand.z = 0;
        objHandBooster.transform.position = tmpPosHand;
    }
    else
    {
      if (objHandBooster.activeSelf)
        objHandBooster.SetActive(false);
    }
  }
  /// <summary>
  /// Kept as a field so Update reuses one vector.
  /// </summary>
  private Vector3 tmpPosHand = Vector3.zero; // avoid garbage collection
}
