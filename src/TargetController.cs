/*
 * Sets up a level's goals and routes progress to a stage-specific target executor for order
 * stages, normal stages with one combined order, or score stages. It also updates the score and
 * move counters on GameController and raises UI events for them, reusing one event object each.
 * Init must run first, as it creates the executor the other calls forward to.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using MasterChief;
using UnityEngine;
using UnityEngine.UI;

public class TargetController : MonoBehaviour
{
    public GameStage Stage { get; private set; }

    public List<Order> OrderList { get; private set; }

    [SerializeField] private List<OrderView> orderViewList;
    public List<OrderView> OrderViewList { get => orderViewList; set => orderViewList = value; }
    public OrderView targetNomarl;
    [SerializeField] private GameObject orderViewListGo;
    [SerializeField] private GameObject targetScore;
    #region Order Position
    [Header("OderView Position")]
    [SerializeField] private Transform startOrderPosition;

    [SerializeField] private Transform endOrderPosition;
    [SerializeField] private Transform currentOrderPosition;
    [SerializeField] private Transform nextOrderPosition;

    public Vector3 StartOrderPosition { get => startOrderPosition.position; }
    public Vector3 EndOrderPosition { get => endOrderPosition.position; }
    public Vector3 CurrentOrderPosition { get => currentOrderPosition.position; }
    public Vector3 NextOrderPosition { get => nextOrderPosition.position; }
    #endregion 

    public EnergyBarAccessor energyBarAccessor;

    private ITargetExecutor targetExecutor;
    private int scoreTarget;

    [SerializeField] private Text txtScoreTarget;

    UpdateMovesEvent updateMoveData = new UpdateMovesEvent();
    UpdateScoreEvent updateScoreData = new UpdateScoreEvent();


    public void Init(LevelSetting setting)
    {
        Stage = setting.gameStage;
        if (setting.gameStage == GameStage.Order)
        {
            // Order stages hide the single target view and disable the horizontal layout on the
            // order view container.
            targetNomarl.gameObject.SetActive(false);
            orderViewListGo.GetComponent<HorizontalLayoutGroup>().enabled = false;
            OrderList = new List<Order>(10);
            for (int i = 0; i < setting.orders.Count; i++)
            {
                OrderList.Add(new Order(setting.orders[i]));
            }
            targetExecutor = new OrderExecutor(this);
        }
        else if (setting.gameStage == GameStage.Normal)
        {
            OrderList = new List<Order>();
            // All level targets go into one order, which SimpleTargetExecutor treats as its
            // current order.
            Order sampleOrder = new Order();
            for (int i = 0; i < setting.targets.Count; i++)
            {
                sampleOrder.TargetList.Add(new Target(setting.targets[i]));
            }
            OrderList.Add(sampleOrder);
            targetExecutor = new SimpleTargetExecutor(this);
            txtScoreTarget.text = string.Empty;
        }
        else
        {
            // OrderList is not assigned in this branch; the score target is shown and the single
            // target view hidden.
            targetExecutor = new ScoreTagetExcutor(this);
            scoreTarget = setting.targetScore;
            txtScoreTarget.text = scoreTarget.ToString();
            targetNomarl.gameObject.SetActive(false);
            targetScore.SetActive(true);
        }

        targetExecutor.Init();
    }

    public void InscreaseScore(int addedScore)
    {
        // The same amount feeds the energy bar, and the score event carries the total cast to int.
        Singleton<GameController>.Instance.Score += addedScore;
        energyBarAccessor.setSpeed(addedScore);
        updateScoreData.Score = (int)Singleton<GameController>.Instance.Score;
        EventManager.Instance.Raise(updateScoreData);
    }

    public void DecreaseMove()
    {
        // Moves stop at 0, but the event is still raised; the per-move item counter read by
        // SimpleTargetExecutor restarts here.
        if (Singleton<GameController>.Instance.Moves > 0)
        {
            Singleton<GameController>.Instance.Moves--;
        }
        updateMoveData.moves = (int)Singleton<GameController>.Instance.Moves;
        EventManager.Instance.Raise(updateMoveData);

        // Reset Total Count Collect Item One Move
        Singleton<GameController>.Instance.TotalItemCollectOneMove = 0;
    }

    public void UpdateTarget(byte targetType, byte itemType, int count = 1)
    {
        targetExecutor.UpdateTarget(targetType, itemType, count);
    }

    public void StartMoveOrder()
    {
        targetExecutor.StartMoveOrder();
    }

    private void OnDestroy()
    {
        targetExecutor.Destroy();
    }

    /// <summary>
    /// Zero unless Init ran for a score stage.
    /// </summary>
    public int GetScoreTarget()
    {
        return scoreTarget;
    }
}
