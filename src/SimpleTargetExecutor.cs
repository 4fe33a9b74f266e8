/*
 * Tracks progress of the single order used in normal stages: each collected item reduces its
 * matching target, updates the order view and plays a sound. It raises progress animation events
 * at 30, 60 and 90 percent of all items. It also maintains GameController.dictTargetOrder1, the
 * icon positions blocks fly to, adding active targets after Init's frame and dropping each shortly
 * after it is filled. Init must run before UpdateTarget, since it sets the current order, view and
 * totals.
 */
using System.Collections;
using UnityEngine;

public partial class SimpleTargetExecutor : ITargetExecutor
{
    private TargetController targetController;
    private Order currentOrder;
    private OrderView currentOrderView;

    int totalTarget = 0;
    int remainingCount = 0;

    /// <summary>
    /// Each flag makes its progress band fire once per executor.
    /// </summary>
    bool isShowAniYearComplete1 = false;
    bool isShowAniYearComplete2 = false;
    bool isShowAniYearComplete3 = false;

    WaitForSeconds waitToMove;
    UpdateAnimationTargetEvent updateCompletedCake = new UpdateAnimationTargetEvent();

    public SimpleTargetExecutor(TargetController _targetController)
    {
        targetController = _targetController;
        waitToMove = new WaitForSeconds(0.3f);
    }

    public void Init()
    {
        // Every order is shown on the same view and added to the totals. Init needs at least one
        // order, since the first becomes current.
        for (int i = 0; i < targetController.OrderList.Count; i++)
        {
            targetController.targetNomarl.SetInfo(targetController.OrderList[i]);

            SetTotalTarget(targetController.OrderList[i]);
        }
        currentOrder = targetController.OrderList[0];
        currentOrderView = targetController.targetNomarl;

        Singleton<GameController>.Instance.StartCoroutine(WaitEndFrame());
    }
    IEnumerator WaitEndFrame()
    {
        yield return new WaitForEndOfFrame();
        // Only targets left visible by SetInfo are registered; a second target with the same
        // ItemType would make Dictionary.Add throw.
        for (int j = 0; j < targetController.targetNomarl.targetList.Count; j++)
        {
            if (targetController.targetNomarl.targetList[j].gameObject.activeSelf)
            {
                Singleton<GameController>.Instance.dictTargetOrder1.Add(targetController.targetNomarl.targetList[j].ItemType, targetController.targetNomarl.targetList[j].transPos);
            }
        }
    }
    void SetTotalTarget(Order _order)
    {
        for (int i = 0; i < _order.TargetList.Count; i++)
        {
            // totalTarget accumulates over calls, and remainingCount is reset to the running
            // total.
            totalTarget += _order.TargetList[i].remainingCount;
        }
        remainingCount = totalTarget;
    }

    // % ANIM YEAR COMPLETE
    void MathPercentCompleteCake(int count)
    {
        // With 20 items in all and 7 collected, 13 remain and 35% is complete, so the 30–60 band
        // fires once with PercentCake 35. Below 30% nothing happens; 60–90 and 90 and above are
        // the other two bands.
        remainingCount -= count;
        if (remainingCount < 0)
        {
            remainingCount = 0;
        }

        float percentRemaining = (remainingCount * 1f) / (totalTarget * 1f);
        float percentComplete = 100 - (percentRemaining * 100f);

        if (percentComplete < 30)
        {
            return;
        }
        if (percentComplete < 60)
        {
            if(isShowAniYearComplete1)
            {
                return;
            }
            isShowAniYearComplete1 =true;
            updateCompletedCake.PercentCake = percentComplete;
            EventManager.Instance.Raise(updateCompletedCake);
        }
        else if (percentComplete < 90)
        {
            if(isShowAniYearComplete2)
            {
                return;
            }
            isShowAniYearComplete2 =true;
            updateCompletedCake.PercentCake = percentComplete;
            EventManager.Instance.Raise(updateCompletedCake);
        }
        else
        {
            if(isShowAniYearComplete3)
            {
                return;
            }
            isShowAniYearComplete3 =true;
            updateCompletedCake.PercentCake = percentComplete;
            EventManager.Instance.Raise(updateCompletedCake);
        }

        // Reached only right after a band event was raised, so ShowAniYearEvent follows each band
        // event.
        if (isShowAniYearComplete1 || isShowAniYearComplete2 || isShowAniYearComplete3)
        {
            EventManager.Instance.Raise(new ShowAniYearEvent());
        }
    }

    public void UpdateTarget(byte targetType, byte itemType, int count)
    {
        if (currentOrder != null && currentOrder.IsCompleted)
        {
            return;
        }
        Target target = FindTarget(targetType, itemType);
        if (target != null && target.remainingCount > 0)
        {
            // ADD TOTAL COLLECT ONE MOVE
            Singleton<GameController>.Instance.TotalItemCollectOneMove += count;
            // TotalItemCollectOneMove is reset to 0 by TargetController.DecreaseMove. Passing the
            // configured limit, or any hit in destroy-enemy mode, raises the event and drops the
            // counter to -50. With a limit of 10, another 61 items in the same move are then
            // needed to pass it again.
            if (Singleton<GameController>.Instance.TotalItemCollectOneMove > Singleton<GameManager>.Instance.gameConfig.totalItemCollectOneMove || Singleton<GameController>.Instance.IsModeDestroyEnemy)
            {
                Singleton<GameController>.Instance.TotalItemCollectOneMove = -50;
                EventManager.Instance.Raise(new ShowAniYearEvent());
            }

            // PERCENT COMPLETE CAKE
            // NOTE: hiện tại chỉ có 1 order trong SimpleTargetExecutor
            int itemHandle = target.remainingCount > count ? count : target.remainingCount;
            // Progress counts only what the target still needed: 3 remaining and 5 collected
            // counts 3.
            MathPercentCompleteCake(itemHandle);

            target.remainingCount -= count;
            if (target.remainingCount < 0)
            {
                target.remainingCount = 0;
            }

            currentOrderView.UpdateInfo(currentOrder);
            Singleton<AudioManager>.Instance.PlayTarget();
            // Once filled, the target's fly-to entry is removed after the 0.3 s wait, and the
            // order is checked for completion.
            if (target.remainingCount <= 0)
            {
                Singleton<GameController>.Instance.StartCoroutine(RemoveTarget(itemType));
                CheckFinishAllTargets();
            }
        }
    }

    IEnumerator RemoveTarget(byte itemType)
    {
        yield return waitToMove;
        if (Singleton<GameController>.Instance.dictTargetOrder1.ContainsKey(itemType))
        {
            Singleton<GameController>.Instance.dictTargetOrder1.Remove(itemType);
        }
    }

    public bool CheckFinishAllTargets()
    {
        if (!currentOrder.IsOrderCompleted())
        {
            return false;
        }
        // Setting IsFinishAllTargets also stops Block.MoveItemToTarget from launching further
        // flights.
        Singleton<GameController>.Instance.IsFinishAllTargets = true;
        EventManager.Instance.Raise(new CompletedTargetEvent(true));
        return true;
    }

    private Target FindTarget(byte targetType, byte itemType)
    {
        // Returns the first target matching both type and item, or null.
        for (int i = 0; i < currentOrder.TargetList.Count; i++)
        {
            if (currentOrder.TargetList[i].targetInfo.Type == targetType && currentOrder.TargetList[i].targetInfo.Chip == itemType)
            {
                return currentOrder.TargetList[i];
            }
        }
        return null;
    }

    public void Destroy()
    {
    }
}
