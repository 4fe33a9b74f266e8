/*
 * Shows one order's targets and slides itself between two points after a delay, driving a
 * customer's walk and idle animations. SetInfo fills the target views, UpdateInfo refreshes their
 * counts, and SetUp starts a move that Update advances each frame. A move marked for destroy ends
 * by returning the view to the pool, and Reset prepares it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class OrderView : MonoBehaviour, IPoolable
{
    [SerializeField] public List<SimpleTarget> targetList;
    [SerializeField] private GameObject dialogTarget;
    [SerializeField] private SpriteRenderer spriteDialogTarget;

    [HideInInspector] public SortingGroup sortingLayer;
    public CustomerAnimation customer;

    private Order orderInfo;

    Vector2 sizeSmall = new Vector2(2.51f, 1.492f);
    Vector2 sizeMedium = new Vector2(2.51f, 2.611f);
    Vector2 sizeBig = new Vector2(2.51f, 3.73f);

    private bool isMove = false;
    private float distCovered = 0;
    private float fracJourney = 0;
    private float startTime;
    private float totalDistance;
    private Vector3 destination;
    private Vector3 start;
    private float speed;
    private bool isDestroy;
    private float timeDelay = 1.5f;

    private void Awake()
    {
        sortingLayer = GetComponent<SortingGroup>();
    }

    private void OnEnable()
    {
        if (sortingLayer != null)
        {
            // Each time the pooled view is enabled, its sorting order goes back to 1.
            sortingLayer.sortingOrder = 1;
        }
    }
    /// <summary>
    /// Target views are filled by index. An order with more targets than views logs an error and
    /// shows only the first ones, and unused views stay hidden until Reset reactivates them.
    /// </summary>
    public void SetInfo(Order _orderInfo, bool showQuantity = true)
    {
        orderInfo = _orderInfo;
        for (int i = 0; i < orderInfo.TargetList.Count; i++)
        {
            if (i >= targetList.Count)
            {
                Debug.LogError("no more target to view");
                break;
            }
            targetList[i].SetInfo(orderInfo.TargetList[i].targetInfo, showQuantity);
        }
        if (targetList.Count > orderInfo.TargetList.Count)
        {
            for (int i = orderInfo.TargetList.Count; i < targetList.Count; i++)
            {
                targetList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Like UpdateInfo, this expects at least as many target views as the order has targets.
    /// </summary>
    public void ShowQuantity()
    {
        for (int i = 0; i < orderInfo.TargetList.Count; i++)
        {
            targetList[i].ShowQuantity();
        }
    }

    /// <summary>
    /// Uses the order passed in, not the one stored by SetInfo.
    /// </summary>
    public void UpdateInfo(Order orderInfo)
    {
        for (int i = 0; i < orderInfo.TargetList.Count; i++)
        {
            targetList[i].UpdateQuantityLogic(orderInfo.TargetList[i].remainingCount);
        }
    }

    public void Reset()
    {
        isMove = false;
        timeDelay = 1.5f;
        distCovered = 0;
        fracJourney = 0;
        isDestroy = false;
        for (int i = 0; i < targetList.Count; i++)
        {
            targetList[i].gameObject.SetActive(true);
        }
    }

    public void ActiveDialog(bool isActive)
    {
        dialogTarget.SetActive(isActive);
    }

    void Update()
    {
        if (isMove)
        {
            // When the delay crosses zero the clock restarts, so the travel time excludes the
            // wait. The walk animation starts only for a move that does not end in destruction.
            if (timeDelay > 0)
            {
                timeDelay -= Time.deltaTime;
                if (timeDelay <= 0)
                {
                    startTime = Time.time;
                    if (!isDestroy)
                    {
                        customer.SetAniMove();
                    }
                }
                return;
            }
            MoveToTarget();
        }
    }

    /// <summary>
    /// Position follows elapsed time times speed: a 6-unit trip with timeMove 2 runs at 3 units per
    /// second and is halfway after 1 s. At a fraction of 1 or more it snaps to the destination and
    /// either returns to the pool or goes idle.
    /// </summary>
    private void MoveToTarget()
    {
        distCovered = (Time.time - startTime) * speed;
        fracJourney = distCovered / totalDistance;
        transform.position = Vector3.Lerp(start, destination, fracJourney);
        if (fracJourney >= 1)
        {
            isMove = false;
            transform.position = destination;
            if (isDestroy)
            {
                Singleton<GameController>.Instance.Pooler.DestroyOrderView(this);
            }
            else
            {
                customer.SetAniIdle();
            }
        }
    }

    /// <summary>
    /// A delay of zero or less skips the wait in Update, so movement starts at once and the walk
    /// animation is not triggered.
    /// </summary>
    public void SetUp(Vector3 _start, Vector3 _destination, float timeMove, bool _isDestroy, float _timeDelay = 1.5f)
    {
        start = _start;
        destination = _destination;
        totalDistance = Vector3.Distance(start, destination);
        speed = totalDistance / timeMove;
        isMove = true;
        isDestroy = _isDestroy;
        timeDelay = _timeDelay;
        startTime = Time.time;
    }
}
