/*
 * State-machine action that places the pre-start boosters when its state is entered. Init must
 * supply the GameController before OnEnter runs. For each entry in listPrestartBooster, OnEnter
 * picks a random chip from the slots holding normal chips. It maps the booster to a ChipType,
 * stores that in the chip's NextItemType and destroys the chip. Afterwards the game moves to
 * WaitingUser.
 */
using System.Collections.Generic;
using MasterChief;
using Common.FSM;

public class ExcutionPreStartBoosterAction : FSMAction
{
	private GameController levelController;
	bool isPreStartBoosterBreakBlock;
	List<Slot> listBlockRandom;

	public ExcutionPreStartBoosterAction(FSMState owner) : base(owner)
	{

	}

	public void Init(GameController _levelController)
	{
		levelController = _levelController;
	}
	public override void OnEnter()
	{
		// Each booster in the list costs one random normal chip.
		for (int i = 0; i < levelController.listPrestartBooster.Count; i++)
		{
			Chip randomChip = GetRandomChipNormalOnFile();
			ChipType nextchip = GetPreStartBoosterType(levelController.listPrestartBooster[i]);
			SetBoosterOnFile(randomChip, nextchip);
		}
		levelController.ChangeState(MasterChief.GameState.WaitingUser);
	}

	private ChipType GetPreStartBoosterType(MasterChief.PreStartBoosterType type)
	{
		ChipType result = ChipType.None;
		switch (type)
		{
			case MasterChief.PreStartBoosterType.None:
				break;
			case MasterChief.PreStartBoosterType.Candy7mau:
				result = ChipType.SevenColor;
				break;
			case MasterChief.PreStartBoosterType.candyboc:
				// The int overload of Random.Range excludes its upper bound, giving values 19 to
				// 24 here and 7 to 18 in the next case; None yields ChipType.None.
				result = (ChipType)(byte)UnityEngine.Random.Range(19, 25);
				break;
			case MasterChief.PreStartBoosterType.candySoc:
				result = (ChipType)(byte)UnityEngine.Random.Range(7, 19);
				break;
			default:
				break;
		}
		return result;
	}

	/// <summary>
	/// NextItemType is written before Destroy, and the chip's former slot is returned.
	/// </summary>
	private Slot SetBoosterOnFile(Chip chip, ChipType nextChip)
	{
		chip.NextItemType = (byte)nextChip;
		Slot result = chip.Slot;
		chip.Destroy();
		return result;
	}

	/// <summary>
	/// The index runs from 0 to Count minus 1, and an empty list makes the indexer throw.
	/// </summary>
	private Chip GetRandomChipNormalOnFile()
	{
		int TotalSlotHasNomalChip = levelController.ListSlotContainChipNormal.Count;
		return levelController.ListSlotContainChipNormal[UnityEngine.Random.Range(0, TotalSlotHasNomalChip)].chip;

	}
}
