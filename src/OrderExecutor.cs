/*
 * Drives a sequence of customer orders. The current and next orders are on screen, and a view for
 * the order after that is created in advance. Matched items lower target counts on the current
 * order. When that order completes, its view is queued as completed, the next order is promoted
 * and a new view is prepared. Each customer-receive event sends one completed view away and slides
 * the queued views into place. Per-order dictionaries mapping item type to target transform are
 * filled a frame after each view is set up and are drained in order 1 to 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderExecutor : ITargetExecutor
{
    private TargetController targetController;
    private OrderView currentOrderView;
    private OrderView nextOrderView;
    /// <summary>
    /// View created ahead for the order two places after the current one; it is null when no such
    /// order exists.
    /// </summary>
    private OrderView tempOrderView;

    /// <summary>
    /// Completed views waiting, in completion order, for their customer's receive event before they
    /// leave.
    /// </summary>
    private Queue<OrderView> queueOrderViewCompleted;
    /// <summary>
    /// Promoted views waiting to move into the current position on the next receive event.
    /// </summary>
    private Queue<OrderView> queueOrderViewCur;
    /// <summary>
    /// Views waiting to move into the next position on the next receive event.
    /// </summary>
    private Queue<OrderView> queueOrderViewNext;
    private Order currentOrder;
    private Order nextOrder;
    private int orderIndex;
    private WaitForSeconds waitAniMove;
    private WaitForSeconds waitAniTakeCake;

    /// <summary>
    /// Set once the first and second views prepared ahead have claimed target dictionaries 3 and 4;
    /// every later view uses dictionary 5.
    /// </summary>
    private bool isSetupOrder3;
    private bool isSetupOrder4;
    private WaitForSeconds waitUpdateTarget;

    public OrderExecutor(TargetController _targetController)
    {
        targetController = _targetController;
        queueOrderViewCompleted = new Queue<OrderView>(4);
        queueOrderViewCur = new Queue<OrderView>(4);
        queueOrderViewNext = new Queue<OrderView>(4);
        Singleton<GameController>.Instance.IndexOrder = 1;
        waitUpdateTarget = new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Needs at least two orders, because orders 0 and 1 are read without a check. Views left from
    /// a previous run are returned to the pooler first. Destroy removes the listener added here.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < targetController.OrderViewList.Count; i++)
        {
            Singleton<GameController>.Instance.Pooler.DestroyOrderView(targetController.OrderViewList[i]);
        }

        orderIndex = 0;
        //Order 1
        currentOrder = targetController.OrderList[orderIndex];
        currentOrderView = Singleton<GameController>.Instance.Pooler.InstantiateOrderView(targetController.StartOrderPosition);
        currentOrderView.SetInfo(currentOrder, true);
        targetController.StartCoroutine(SetPosTargetOrder1());
        currentOrderView.ActiveDialog(true);

        //Order 2
        nextOrder = targetController.OrderList[orderIndex + 1];
        nextOrderView = Singleton<GameController>.Instance.Pooler.InstantiateOrderView(targetController.StartOrderPosition);
        nextOrderView.SetInfo(nextOrder, false);
        targetController.StartCoroutine(SetPosTargetOrder2());


        EventManager.Instance.AddListener<CustomerReciveCakeEvent>(OnCustomerReciveCakeEvent);
        waitAniMove = new WaitForSeconds(1.5f);
        waitAniTakeCake = new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// Waits until the end of the frame, then maps each active target's item type to its transform.
    /// Dictionary.Add throws if an item type is already a key.
    /// </summary>
    private IEnumerator SetPosTargetOrder1()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < currentOrderView.targetList.Count; i++)
        {
            if (currentOrderView.targetList[i].gameObject.activeSelf)
            {
                Singleton<GameController>.Instance.dictTargetOrder1.Add(currentOrderView.targetList[i].ItemType, currentOrderView.targetList[i].transform);
            }
        }
    }
    private IEnumerator SetPosTargetOrder2()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < nextOrderView.targetList.Count; i++)
        {
            if (nextOrderView.targetList[i].gameObject.activeSelf)
            {
                Singleton<GameController>.Instance.dictTargetOrder2.Add(nextOrderView.targetList[i].ItemType, nextOrderView.targetList[i].transform);
            }
        }
    }

    private IEnumerator SetPosTargetOrder3()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < tempOrderView.targetList.Count; i++)
        {
            if (tempOrderView.targetList[i].gameObject.activeSelf)
            {
                Singleton<GameController>.Instance.dictTargetOrder3.Add(tempOrderView.targetList[i].ItemType, tempOrderView.targetList[i].transform);
            }
        }
    }

    private IEnumerator SetPosTargetOrder4()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < tempOrderView.targetList.Count; i++)
        {
            if (tempOrderView.targetList[i].gameObject.activeSelf)
            {
                Singleton<GameController>.Instance.dictTargetOrder4.Add(tempOrderView.targetList[i].ItemType, tempOrderView.targetList[i].transform);
            }
        }
    }
    private IEnumerator SetPosTargetOrder5()
    {
        // Every order from the fifth on shares this dictionary, so a later order's view is kept and
        // its targets wait until the order before it has taken all of its items.
        OrderView orderView = tempOrderView;
        yield return new WaitForEndOfFrame();
        while (Singleton<GameController>.Instance.dictTargetOrder5.Count > 0)
        {
            yield return null;
        }
        for (int i = 0; i < orderView.targetList.Count; i++)
        {
            if (orderView.targetList[i].gameObject.activeSelf)
            {
                Singleton<GameController>.Instance.dictTargetOrder5.Add(orderView.targetList[i].ItemType, orderView.targetList[i].transform);
            }
        }
    }

    /// <summary>
    /// Raises the current view's sorting order and starts both views moving from where they stand
    /// to the current and next positions.
    /// </summary>
    public void StartMoveOrder()
    {
        currentOrderView.sortingLayer.sortingOrder = 2;
        currentOrderView.SetUp(currentOrderView.transform.position, targetController.CurrentOrderPosition, 2.5f,false,0);
        nextOrderView.SetUp(nextOrderView.transform.position, targetController.NextOrderPosition, 2f,false,.5f);
    }

    /// <summary>
    /// Does nothing once the current order is completed or when no unmet target matches. Counts are
    /// clamped at zero, so 3 remaining with 5 matched leaves 0. When a target reaches zero, its
    /// item type is removed from a target dictionary 0.2 s later. When the whole order is done,
    /// score is added, the view is queued and the next order is set up.
    /// </summary>
    public void UpdateTarget(byte targetType, byte itemType, int count)
    {
        if (currentOrder.IsCompleted)
        {
            return;
        }
        Target target = FindTarget(targetType, itemType);
        if (target != null && target.remainingCount > 0)
        {
            target.remainingCount -= count;
            target.remainingCount = target.remainingCount >= 0 ? target.remainingCount : 0;
            currentOrderView.UpdateInfo(currentOrder);
            Singleton<AudioManager>.Instance.PlayTarget();

            if (target.remainingCount <= 0)
            {
                if (currentOrder.IsOrderCompleted())
                {
                    targetController.InscreaseScore(Singleton<GameManager>.Instance.gameConfig.orderPoint);
                    // Only the first pending completion raises the take-cake event directly. Later
                    // ones are raised by CheckQueueOrderViewCompleted after each receive.
                    if (queueOrderViewCompleted.Count <= 0)
                    {
                        EventManager.Instance.Raise(new CharTakeCakeEvent());
                    }
                    queueOrderViewCompleted.Enqueue(currentOrderView);
                    if (orderIndex == targetController.OrderList.Count - 1)
                    {
                        Singleton<GameController>.Instance.IsFinishAllTargets = true;
                    }

                    SetupNextOrder();
                    Singleton<GameController>.Instance.IndexOrder++;
                }
                Singleton<GameController>.Instance.StartCoroutine(WaitRemoveTargerOrder(itemType));
            }
        }
    }

    /// <summary>
    /// Removes the item type only from the first non-empty dictionary, checked in order 1 to 5, so
    /// earlier orders' dictionaries drain first.
    /// </summary>
    private IEnumerator WaitRemoveTargerOrder(byte itemType)
    {
        yield return waitUpdateTarget;
        if (Singleton<GameController>.Instance.dictTargetOrder1.Count > 0)
        {
            Singleton<GameController>.Instance.dictTargetOrder1.Remove(itemType);
        }
        else if (Singleton<GameController>.Instance.dictTargetOrder2.Count > 0)
        {
            Singleton<GameController>.Instance.dictTargetOrder2.Remove(itemType);
        }
        else if (Singleton<GameController>.Instance.dictTargetOrder3.Count > 0)
        {
            Singleton<GameController>.Instance.dictTargetOrder3.Remove(itemType);
        }
        else if (Singleton<GameController>.Instance.dictTargetOrder4.Count > 0)
        {
            Singleton<GameController>.Instance.dictTargetOrder4.Remove(itemType);
        }
        else if (Singleton<GameController>.Instance.dictTargetOrder5.Count > 0)
        {
            Singleton<GameController>.Instance.dictTargetOrder5.Remove(itemType);
        }
    }

    /// <summary>
    /// Runs before orderIndex advances, so an order two places ahead exists when orderIndex &lt;
    /// Count − 2. With 5 orders, index 0 prepares order 2's view and index 3 prepares none. The
    /// first two prepared views fill dictionaries 3 and 4, and all later ones share dictionary 5.
    /// </summary>
    private void SetupNextOrder()
    {
        if (nextOrderView != null)
        {
            nextOrderView.ShowQuantity();
        }
        if (orderIndex < targetController.OrderList.Count - 2)
        {
            tempOrderView = Singleton<GameController>.Instance.Pooler.InstantiateOrderView(targetController.StartOrderPosition);
            tempOrderView.customer.Init();
            tempOrderView.SetInfo(targetController.OrderList[orderIndex + 2], false);
            if (!isSetupOrder3)
            {
                isSetupOrder3 = true;
                targetController.StartCoroutine(SetPosTargetOrder3());
            }
            else if (!isSetupOrder4)
            {
                isSetupOrder4 = true;
                targetController.StartCoroutine(SetPosTargetOrder4());
            }
            else
            {
                targetController.StartCoroutine(SetPosTargetOrder5());
            }
        }
        else
        {
            tempOrderView = null;
        }

        SetNextOrder();
    }

    private void RunAnimationCustomer()
    {

    }

    /// <summary>
    /// Advances to the next order. Past the last order, it flags all targets finished and switches
    /// to GameOver if the LevelCompleted state is already current. Otherwise the next order becomes
    /// current and its view is queued to move, and the view prepared in SetupNextOrder becomes the
    /// new next view. With 3 orders, reaching index 1 makes order 2 the next order, and reaching
    /// index 2 leaves the next order null.
    /// </summary>
    public void SetNextOrder()
    {
        if (!currentOrder.IsCompleted)
        {
            return;
        }
        orderIndex++;
        if (orderIndex >= targetController.OrderList.Count)
        {
            Singleton<GameController>.Instance.IsFinishAllTargets = true;
            if (Singleton<GameController>.Instance.GameFsm.GetCurrentState() == MasterChief.GameState.LevelCompleted)
            {
                Singleton<GameController>.Instance.ChangeState(MasterChief.GameState.GameOver);
            }
            currentOrderView = null;
            return;
        }
        currentOrder = nextOrder;
        currentOrderView = nextOrderView;
        queueOrderViewCur.Enqueue(currentOrderView);
        currentOrderView.ActiveDialog(true);
        if (orderIndex < targetController.OrderList.Count - 1)
        {
            nextOrder = targetController.OrderList[orderIndex + 1];
            nextOrderView = tempOrderView;
            queueOrderViewNext.Enqueue(nextOrderView);
        }
        else
        {
            nextOrder = null;
            nextOrderView = null;
        }
    }

    /// <summary>
    /// True only if every order is completed, and in that case it also sets the finish flag. An
    /// empty order list returns true.
    /// </summary>
    public bool CheckFinishAllTargets()
    {
        for (int i = 0; i < targetController.OrderList.Count; i++)
        {
            if (!targetController.OrderList[i].IsCompleted)
            {
                return false;
            }
        }
        Singleton<GameController>.Instance.IsFinishAllTargets = true;
        return true;
    }

    /// <summary>
    /// Returns the first target of the current order whose type and chip both match, or null if
    /// none does.
    /// </summary>
    private Target FindTarget(byte targetType, byte itemType)
    {
        for (int i = 0; i < currentOrder.TargetList.Count; i++)
        {
            if (currentOrder.TargetList[i].targetInfo.Type == targetType && currentOrder.TargetList[i].targetInfo.Chip == itemType)
            {
                return currentOrder.TargetList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Each receive event moves at most one view from each queue. The follow-up check is scheduled
    /// even when no completed view was waiting.
    /// </summary>
    private void OnCustomerReciveCakeEvent(CustomerReciveCakeEvent data)
    {
        if (queueOrderViewCompleted.Count > 0)
        {
            OrderView orderViewCompleted = queueOrderViewCompleted.Dequeue();
            orderViewCompleted.customer.SetAniReciveCake();
            orderViewCompleted.ActiveDialog(false);
            orderViewCompleted.sortingLayer.sortingOrder = 0;
            orderViewCompleted.SetUp(orderViewCompleted.transform.position, targetController.EndOrderPosition, 2.5f,true,1.5f);
            if (queueOrderViewCur.Count > 0)
            {
                OrderView cur = queueOrderViewCur.Dequeue();
                cur.sortingLayer.sortingOrder = 2;
                cur.SetUp(cur.transform.position, targetController.CurrentOrderPosition, 1f,false,1.5f);
            }
            if (queueOrderViewNext.Count > 0)
            {
                OrderView next = queueOrderViewNext.Dequeue();
                next.SetUp(next.transform.position, targetController.NextOrderPosition, 1.2f,false,1.5f);
            }
        }
        Singleton<GameController>.Instance.StartCoroutine(CheckQueueOrderViewCompleted());
    }

    /// <summary>
    /// Removes the listener added in Init.
    /// </summary>
    public void Destroy()
    {
        EventManager.Instance.RemoveListener<CustomerReciveCakeEvent>(OnCustomerReciveCakeEvent);
    }

    private IEnumerator SetAniMove(CustomerAnimation cus)
    {
        yield return waitAniMove;
        cus.SetAniMove();
    }

    /// <summary>
    /// Serves customers one at a time: after the take-cake wait, another event is raised if
    /// completed views remain.
    /// </summary>
    private IEnumerator CheckQueueOrderViewCompleted()
    {
        yield return waitAniTakeCake;
        if (queueOrderViewCompleted.Count > 0)
        {
            EventManager.Instance.Raise(new CharTakeCakeEvent());
        }
    }
}
