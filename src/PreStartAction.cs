/*
 * Shows the pre-start panel and hides the ad banner on entry, then hides the panel again on exit.
 */
using UnityEngine;
using Common.FSM;
using ALLATRO.Sdk.Services.Manager;
using MasterChief;

public class PreStartAction : FSMAction
{
    private GameController levelController;

    public PreStartAction(FSMState owner) : base(owner)
    {
    }

    public void Init(GameController _controller)
    {
        levelController = _controller;
    }

    public override void OnEnter()
    {
        Singleton<UIController>.Instance.ShowPreStartPanel(true);
        SdkManager.Instance.AdsManager.HideBanner(1);
    }

    public override void OnUpdate()
    {
    }

    public override void OnExit()
    {
        Singleton<UIController>.Instance.ShowPreStartPanel(false);
        // Order-stage levels start moving their order targets only when the pre-start screen
        // closes.
        if (Singleton<GameController>.Instance.Setting.gameStage == GameStage.Order)
        {
            Singleton<GameController>.Instance.TargetController.StartMoveOrder();
        }
    }
}
