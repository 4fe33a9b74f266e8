/*
 * Shows the no-matches indicator, waits half a second, reshuffles the board with a Shuffler bound
 * to the level controller and returns to waiting for the user.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Common.FSM;
using MasterChief;

public class ShuffleAction : FSMAction
{
    private GameController levelController;
    private Shuffler shuffler;

    public ShuffleAction(FSMState owner) : base(owner)
    {
    }

    public void Init(GameController _controller)
    {
        levelController = _controller;
        shuffler = new Shuffler(levelController);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        levelController.objNoMatches.SetActive(true);
        // The coroutine runs on the controller, so Init must have set it before this state is
        // entered.
        levelController.StartCoroutine(Shuffle());
    }

    private IEnumerator Shuffle()
    {
        yield return new WaitForSeconds(0.5f);
        shuffler.Shuffle();
        Singleton<AudioManager>.Instance.PlayShuffle();
        levelController.ChangeState(GameState.WaitingUser);
    }
}
