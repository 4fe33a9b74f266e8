/*
 * Drives enemy turns: every registered enemy gets its per-turn update, and if any reports
 * activity, the conveyor and input are blocked, a wait runs, and the controller switches to the
 * Execution state. The constructor caches the swap-time wait and raises the shared maximum
 * execution wait so that it is at least that swap time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController
{
    GameController levelController;

    private List<Enemy> enemyList;
    private WaitForSeconds waitToUpdate;

    public EnemyController(GameController _levelController)
    {
        levelController = _levelController;
        enemyList = new List<Enemy>(20);
        waitToUpdate = new WaitForSeconds(Singleton<GameManager>.Instance.gameConfig.swapTime);
        // Keeps the larger of the two values. A stored 0.2 with swapTime 0.3 becomes 0.3, while a
        // stored 0.5 stays 0.5.
        Singleton<GameController>.Instance.TimeWaitMaxToExcution = Singleton<GameController>.Instance.TimeWaitMaxToExcution >
            Singleton<GameManager>.Instance.gameConfig.swapTime
            ? Singleton<GameController>.Instance.TimeWaitMaxToExcution
            : Singleton<GameManager>.Instance.gameConfig.swapTime;
    }

    public IEnumerator UpdatePerTurn()
    {
        var shouldWait = false;
        // Every enemy is updated even after one has returned true; the flag only records that at
        // least one did.
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i].UpdatePerTurn())
            {
                shouldWait = true;
            }
        }

        // With no active enemy the coroutine ends at once, and input, conveyor and state are left
        // as they were.
        if (shouldWait)
        {
            levelController.IsExcuteConveyor = false;

            levelController.IsCanTakeInput = false;

            // An attacking enemy gets the longer shared wait; otherwise the cached swap-time wait
            // is reused.
            if (Singleton<GameController>.Instance.IsEnemyAttack)
            {
                yield return new WaitForSeconds(Singleton<GameController>.Instance.TimeWaitMaxToExcution);
            }
            else
            {
                yield return waitToUpdate;
            }

            levelController.ShouldDecreaseMove = false;

            levelController.IsCanTakeInput = true;

            levelController.ChangeState(MasterChief.GameState.Execution);
        }
    }

    public void AddEnemy(Enemy enemy)
    {
        if (!enemyList.Contains(enemy)) enemyList.Add(enemy);
    }

    public void RemoveEnemy(Enemy enemy)
    {
        enemyList.Remove(enemy);
    }
}
