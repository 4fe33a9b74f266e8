/*
 * Spends leftover moves as a bonus in Move mode. While moves remain, StartBonus blocks input and
 * runs batches that each cost one move per chip, mark a random simple chip with a new item type
 * and fly an effect to it. On arrival, DropSpecialItem destroys the chip, adds score and queues
 * the replacement for clearing. After each batch, the pending special chips are executed and the
 * board is refilled and matched again. With no moves left, only the special chips still on the
 * field are fired.
 */
using System.Collections;
using UnityEngine;

public class LevelCompletedBonus
{
    public Vector3 sourceBonusPosition;
    private GameController levelController;
    private int maxSpecialItemPerTurn;
    private int perSpecialItemScore;

    private int curTurnItem;

    WaitForSeconds waitToAddSpecialChip;
    public LevelCompletedBonus(GameController _levelController, int _maxSpecialItemPerTurn, int _perSpecialItemScore)
    {
        levelController = _levelController;
        maxSpecialItemPerTurn = _maxSpecialItemPerTurn;
        curTurnItem = 0;
        perSpecialItemScore = _perSpecialItemScore;
        waitToAddSpecialChip = new WaitForSeconds(0.2f);

    }

    /// <summary>
    /// Same as the three-argument constructor, but it also sets where bonus effects start; the
    /// other constructor leaves sourceBonusPosition at its default until it is assigned.
    /// </summary>
    public LevelCompletedBonus(GameController _levelController, int _maxSpecialItemPerTurn, int _perSpecialItemScore, Vector3 source)
    {
        levelController = _levelController;
        maxSpecialItemPerTurn = _maxSpecialItemPerTurn;
        curTurnItem = 0;
        perSpecialItemScore = _perSpecialItemScore;
        waitToAddSpecialChip = new WaitForSeconds(0.2f);
        sourceBonusPosition = source;
    }

    public IEnumerator StartBonus()
    {
        Singleton<GameController>.Instance.IsCanTakeInput = false;
        // Outside Move mode nothing else runs here; only input is disabled.
        if (levelController.Setting.gameMode == MasterChief.GameMode.Move)
        {
            if ((int)levelController.Moves > 0)
            {
                // Moves is re-read on each pass, so the loop ends only as DecreaseMove lowers it.
                // For example, 7 moves with a batch limit of 3 give batches of 3, 3 and 1, if each
                // call removes one move.
                while ((int)levelController.Moves > 0)
                {
                    curTurnItem = (int)levelController.Moves > maxSpecialItemPerTurn ? maxSpecialItemPerTurn : (int)levelController.Moves;
                    yield return StartBonusTurn();
                }
            }
            else
            {
                GetRemainingSpecialItem();
                yield return ExecutePendingSpecialItem();
            }
        }
    }


    private void GetRemainingSpecialItem()
    {
        // Every special chip still on the field is queued with a random direction before new ones
        // are added.
        for (int i = 0; i < levelController.RemaingSpecialChip.Count; i++)
        {
            levelController.LineClearer.TryToAddSpecialChip(levelController.RemaingSpecialChip[i],
                 levelController.RemaingSpecialChip[i].GetRandomDirection());
        }

    }



    private IEnumerator StartBonusTurn()
    {
        GetRemainingSpecialItem();

        // A batch spends curTurnItem moves and starts curTurnItem flights.
        for (int i = 0; i < curTurnItem; i++)
        {
            levelController.TargetController.DecreaseMove();

            Chip chip = levelController.GetRandomChipOnField(MasterChief.ChipCategoryMask.SimpleChipMask);
            // The move is already spent when no simple chip is found, and that iteration skips the
            // 0.2 s wait.
            if (chip == null) continue;
            // Random.Range with ints excludes the upper bound, so the new type is 7 to 24.
            byte nextSpecialChip = (byte)Random.Range(7, 25);
            chip.NextItemType = nextSpecialChip;

            Slot slot = chip.Slot;
            PlayBonusEffect(chip.transform.position, chip, slot);
            yield return waitToAddSpecialChip;
        }

        // After the last launch, 0.2 s plus 0.8 s have passed, which matches the 1 s flight, so
        // the drops are expected to have landed before the pending specials run.
        yield return new WaitForSeconds(0.8f);
        yield return ExecutePendingSpecialItem();
    }

    private void DropSpecialItem(Chip chip, Slot slot, Transform itemRoot)
    {
        // The chip sets its NextItemType before it flies, so the special chip is expected to
        // replace it in the same slot; slot.chip is read after the destroy for that reason (a chip
        // already cleared in flight leaves none).
        chip.Destroy(false, false);

        levelController.TargetController.InscreaseScore(perSpecialItemScore);
        if (slot.chip != null) levelController.LineClearer.TryToAddSpecialChip(slot.chip, slot.chip.GetRandomDirection());
        itemRoot.gameObject.SetActive(false);
        Singleton<AudioManager>.Instance.PlayEndLevelWithMove();
    }

    private IEnumerator ExecutePendingSpecialItem()
    {
        yield return levelController.LineClearer.ExecutePendingSpecialChips();
        // The clear counter is zeroed once the pending specials finish. Refill and a fresh match
        // search then run in turn, each awaited before the next.
        if (Singleton<GameController>.Instance.LineClearer.ClearChip > 0)
        {
            Singleton<GameController>.Instance.LineClearer.ClearChip = 0;
        }
        yield return levelController.StartCoroutine(levelController.executeAction.CheckDropAndGenerate());
        yield return levelController.StartCoroutine(levelController.executeAction.FindAndClearMatchesItem());
    }

    private void PlayBonusEffect(Vector3 destinationBonusPosition, Chip chip, Slot slot)
    {
        var effect = Singleton<GameController>.Instance.Pooler.InstantiateEffect(MasterChief.EffectType.BonusEffect, sourceBonusPosition, 2.2f);
        var transformIroot = effect.transform;
        Transform itemRoot = null;
        // GetComponentsInChildren lists the root first and descendants depth first, so the loop
        // ends with itemRoot set to the last transform in that order.
        foreach (var ts in transformIroot.GetComponentsInChildren<Transform>())
        {
            if (ts == transformIroot.GetComponentsInChildren<Transform>()[transformIroot.GetComponentsInChildren<Transform>().Length - 1])
                itemRoot = ts;
        }

        // The control point is the midpoint pushed sideways by half the destination x. For
        // example, source x 0 and destination x 4 give a control x of 2 + 2 = 4.
        float deviation = destinationBonusPosition.x / 2;
        Vector3 centerPosition = new Vector3(
            (destinationBonusPosition.x + sourceBonusPosition.x) / 2 + deviation,
            (destinationBonusPosition.y + sourceBonusPosition.y) / 2,
            (destinationBonusPosition.z + sourceBonusPosition.z) / 2);

        // LeanTween reads the four points as a bezier path: start, two control points (both the
        // same here) and end, travelled in 1 s.
        Vector3[] v3Path = { sourceBonusPosition, centerPosition, centerPosition, destinationBonusPosition };

        LeanTween.move(effect, v3Path, 1).setOnComplete(() =>
        {
            DropSpecialItem(chip, slot, itemRoot);
        });
    }

    void PlayBonus(Vector3 endPos, Chip chip, Slot slot)
    {
        var go = Singleton<GameController>.Instance.Pooler.InstantiateEffect(MasterChief.EffectType.BonusEffect, sourceBonusPosition, 2);
        var transformIroot = go.transform;
        Transform itemRoot = null;
        foreach (var ts in transformIroot.GetComponentsInChildren<Transform>())
        {
            if (ts == transformIroot.GetComponentsInChildren<Transform>()[transformIroot.GetComponentsInChildren<Transform>().Length - 1])
                itemRoot = ts;
        }
        // Alternative flight along a parabola with a random height of 30 to 55. Here the effect is
        // returned to the pool on arrival, before the drop.
        float height = Random.Range(30f, 55f);
        ParabolaMovement.Instance.MoveParabola(go.transform, sourceBonusPosition, endPos, height,
                Singleton<GameManager>.Instance.gameConfig.speedAttackEnemy, 0, false, () =>
                {
                    Singleton<GameController>.Instance.Pooler.DestroyEffect(MasterChief.EffectType.BonusEffect, go);

                    DropSpecialItem(chip, slot, itemRoot);
                });
    }

}
