/*
 * Owns every conveyor on the board and runs them together as one turn. Init sets targets, takes
 * chip snapshots, finds start conveyors and records start and end indices. It then follows
 * SlotTarget links from each start to build ordered chains, start first. ExcuteConveyor blocks
 * input, re-marks end conveyors from the chips they hold, runs each conveyor's Execute in
 * registration order, waits for the moves to finish and returns the game to the Execution state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConveyorController
{
    private GameController levelController;
    private List<Conveyor> listConveyor;
    private List<List<Conveyor>> listAllConveyorSequent;
    private List<int> listIndexEndConveyor;
    private List<int> listIndexStartConveyor;
    private WaitForSeconds waitExcute;
    private WaitForSeconds waitChangeState;

    public ConveyorController(GameController _levelController)
    {
        levelController = _levelController;
        listConveyor = new List<Conveyor>(9 * 9);
        listIndexEndConveyor = new List<int>(10);
        listIndexStartConveyor = new List<int>(10);
        listAllConveyorSequent = new List<List<Conveyor>>(4);
        waitExcute = new WaitForSeconds(0.2f);
        // Pause after all conveyors have run: the configured conveyor time plus 0.15 s, so the
        // moves driven in FixedUpdate can finish before input returns.
        waitChangeState = new WaitForSeconds(Singleton<GameManager>.Instance.gameConfig.timeConveyor + 0.15f);
        // Raises TimeWaitMaxToExcution to at least the swap time and keeps it if it is already
        // larger. For example, 0.3 against a swap time of 0.5 becomes 0.5.
        Singleton<GameController>.Instance.TimeWaitMaxToExcution = Singleton<GameController>.Instance.TimeWaitMaxToExcution > Singleton<GameManager>.Instance.gameConfig.swapTime ? Singleton<GameController>.Instance.TimeWaitMaxToExcution : Singleton<GameManager>.Instance.gameConfig.swapTime;
    }
    /// <summary>
    /// Order matters. The index step reads the SlotTarget and IsStartConveyor values set by the
    /// first three steps, and marking ends and building chains read the index lists it fills. Those
    /// lists are appended to and never cleared.
    /// </summary>
    public void Init()
    {
        SetTargetEachConveyor();
        SetChipBeforConveyEachConveyor();
        CheckStartSlotConveyor();
        SetIndexSlotEndAndStartConveyor();
        SetSlotIsEndConveyor();
        SetConveyorSequent();
    }

    /// <summary>
    /// Each Execute is yielded as a nested coroutine, so it completes before the next conveyor
    /// runs. The chip moves themselves continue in FixedUpdate during waitChangeState. The wait
    /// before running is longer while an enemy attack is in progress.
    /// </summary>
    public IEnumerator ExcuteConveyor()
    {
        int count = listConveyor.Count;
        if (count <= 0)
        {
            yield break;
        }
        Singleton<GameController>.Instance.IsCanTakeInput = false;
        SetEndConveyor();
        if (Singleton<GameController>.Instance.IsEnemyAttack)
        {
            yield return new WaitForSeconds(Singleton<GameController>.Instance.TimeWaitMaxToExcution);
        }
        else
        {
            yield return waitExcute;
        }
        for (int i = 0; i < count; i++)
        {
            yield return listConveyor[i].Execute(listConveyor[i].Slot);
        }
        yield return waitChangeState;
        Singleton<GameController>.Instance.IsCanTakeInput = true;
        levelController.IsExcuteConveyor = false;
        Singleton<GameController>.Instance.ShouldDecreaseMove = false;
        levelController.ChangeState(MasterChief.GameState.Execution);
    }

    /// <summary>
    /// Duplicate registrations are ignored, so each conveyor executes once per turn.
    /// </summary>
    public void AddConveyor(Conveyor conveyor)
    {
        if (!listConveyor.Contains(conveyor))
        {
            listConveyor.Add(conveyor);
        }
    }

    public void RemoveConveyor(Conveyor conveyor)
    {
        listConveyor.Remove(conveyor);
    }

    public void SetTargetEachConveyor()
    {
        int count = listConveyor.Count;
        if (count <= 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            listConveyor[i].SetTarget();
        }
    }

    /// <summary>
    /// Marks conveyors with no target as ends. SetEndConveyor later clears these flags for every
    /// conveyor in a chain before re-marking.
    /// </summary>
    private void SetSlotIsEndConveyor()
    {
        int count = listIndexEndConveyor.Count;
        if (count <= 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            listConveyor[listIndexEndConveyor[i]].IsEndConveyor = true;
        }
    }

    public void SetChipBeforConveyEachConveyor()
    {
        int count = listConveyor.Count;
        if (count <= 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            listConveyor[i].SetChipBeforConvey(listConveyor[i].Slot);
        }
    }
    public void CheckStartSlotConveyor()
    {
        int count = listConveyor.Count;
        if (count <= 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            listConveyor[i].CheckIsStartConveyor();
        }
    }
    private void SetIndexSlotEndAndStartConveyor()
    {
        int count = listConveyor.Count;
        if (count <= 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            if (listConveyor[i].SlotTarget == null)
            {
                listIndexEndConveyor.Add(i);
            }
            if (listConveyor[i].IsStartConveyor)
            {
                listIndexStartConveyor.Add(i);
            }
        }
    }

    /// <summary>
    /// Uses the same test as Conveyor: a chip is special when it is not a SimpleChip or when it
    /// carries a Block.
    /// </summary>
    private bool IsSpecialChipOnEndConveyor(List<Conveyor> listConveyor, int index)
    {
        if (index < 0)
        {
            return false;
        }
        if (listConveyor[index].ChipBeforConvey != null)
        {
            if (listConveyor[index].ChipBeforConvey.GetChipCategory() != MasterChief.ChipCategory.SimpleChip || listConveyor[index].ChipBeforConvey.Block != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Walks each chain backward from its last conveyor, marking conveyors as ends while they hold
    /// special chips and stopping at the first that does not. Example: in chain A→B→C→D with
    /// special chips on C and D, D and C are marked and B is cleared. B's target C is then an end
    /// holding a special chip, so Execute destroys B's chip. A last conveyor holding a simple chip
    /// is not an end, and with no target its chip is destroyed.
    /// </summary>
    private void SetEndConveyor()
    {
        int countSequent = listAllConveyorSequent.Count;
        if (countSequent <= 0)
        {
            return;
        }
        // Clears every flag first so that ends from an earlier turn do not persist.
        ResetConveyor();
        // Duyệt qau từng list conveyor có liên kết với nhau
        for (int i = 0; i < countSequent; i++)
        {
            int countEach = listAllConveyorSequent[i].Count;
            //Trong list đó duyệt xem có item đặc biệt 
            for (int j = countEach - 1; j >= 0; j--)
            {
                bool isSpecialChip = IsSpecialChipOnEndConveyor(listAllConveyorSequent[i], j);
                if (isSpecialChip)
                {
                    listAllConveyorSequent[i][j].IsEndConveyor = true;
                }
                else
                {
                    listAllConveyorSequent[i][j].IsEndConveyor = false;
                    break;
                }
            }
        }
    }

    private void ResetConveyor()
    {
        int countSequent = listAllConveyorSequent.Count;
        if (countSequent <= 0)
        {
            return;
        }
        for (int i = 0; i < countSequent; i++)
        {
            for (int j = 0, countEach = listAllConveyorSequent[i].Count; j < countEach; j++)
            {
                listAllConveyorSequent[i][j].IsEndConveyor = false;
            }
        }
    }

    /// <summary>
    /// Builds one chain per start conveyor by following SlotTarget links. It appends the Conveyor
    /// on each target's special slot until a conveyor with no target has been added. Conveyors
    /// linked only in a loop, with no start, form no chain.
    /// </summary>
    private void SetConveyorSequent()
    {
        int count = listIndexStartConveyor.Count;
        if (count <= 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            List<Conveyor> conveyors = new List<Conveyor>(20);
            conveyors.Add(listConveyor[listIndexStartConveyor[i]]);
            listAllConveyorSequent.Add(conveyors);
            while (conveyors[conveyors.Count - 1].SlotTarget != null)
            {
                Slot slot = conveyors[conveyors.Count - 1].SlotTarget;
                {
                    // SetTarget keeps only targets that have a special slot, so this branch is
                    // expected to hold for each link.
                    if (slot.specialSlot != null)
                    {
                        var slotConveyor = slot.specialSlot.GetComponent<Conveyor>();
                        conveyors.Add(slotConveyor);
                    }
                }
            }
        }

    }
}
