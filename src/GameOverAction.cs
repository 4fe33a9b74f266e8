/*
 * Ends a level: on entering, it hides the bottom banner, counts the play, decides victory from the
 * targets and the remaining moves, and on a loss takes a life and raises the lose counters. It
 * then starts CheckBonus, which waits for the conveyor when needed, runs the level bonus and
 * counts stars on a win, and logs balance events, including a lose-reason bucket from
 * CheckPercentComplete. Finally it shows either the rate popup or an interstitial followed by the
 * game-over panel. CheckPercentComplete compares remaining target counts against a fresh copy of
 * the targets that GetOriginalOrderList builds from the level info.
 */
using System.Collections;
using System.Collections.Generic;
using Common.FSM;
using MasterChief;
using UnityEngine;
using ALLATRO.Sdk.Services.Manager;

public class GameOverAction : FSMAction 
{
	/// <summary>
	/// Rebuilt from the level info every time CheckPercentComplete runs; readable from outside, set
	/// only here.
	/// </summary>
	public List<Order> OriginalOrderList { get; private set; }

	private bool isFinishAllTargets;
    private GameController levelController;
    /// <summary>
    /// Set to 0 on entering and counted up in CheckBonus only on a win.
    /// </summary>
    private int star;

    bool isVictory;
    
    public GameOverAction(FSMState owner) : base(owner)
    {
    }

    public void Init(GameController _controller)
    {
        levelController = _controller;
    }

    public override void OnEnter()
    {
        SdkManager.Instance.AdsManager.HideBanner((int)SDKDefine.BannerAlign.Bottom);
        // Counts every finished play, win or loss.
        Singleton<GameManager>.Instance.numberPlay++;

        // A win needs every target finished with Moves, cast to int, at 0 or more, so finishing on
        // the last move still wins.
        if (levelController.IsFinishAllTargets && (int)levelController.Moves >= 0)
        {
            isVictory = true;
            star = 0;
        }
        else
        {
            isVictory = false;

            star = 0;
            Singleton<PlayerDataManager>.Instance.loseLive();
            // When Helper.CheckPeriodTime returns true for the current time and this level's
            // first-lose time, the level's lose count restarts from 0, so after the increment
            // below it reads 1.
            if(Helper.CheckPeriodTime(System.DateTime.Now.ToString(),Singleton<PlayerDataManager>.Instance.GetTimeFirstLose(Singleton<GameManager>.Instance.currentPlayLevel),12)) 
            {
				Singleton<PlayerDataManager>.Instance.SetNumberLoseLevel(Singleton<GameManager>.Instance.currentPlayLevel, 0);
            }

            var currentNumberLose = Singleton<PlayerDataManager>.Instance.GetNumberLoseLevel(Singleton<GameManager>.Instance.currentPlayLevel);
            Singleton<PlayerDataManager>.Instance.SetNumberLoseLevel(Singleton<GameManager>.Instance.currentPlayLevel, currentNumberLose +1);
            // The no-reset count and the global lose count are raised on every loss, whatever that
            // check returned.
            var numberLoseNoReset = Singleton<PlayerDataManager>.Instance.GetNumberLoseLevelNoReset(Singleton<GameManager>.Instance.currentPlayLevel);
            Singleton<PlayerDataManager>.Instance.SetNumberLoseNoResetLevel(Singleton<GameManager>.Instance.currentPlayLevel, numberLoseNoReset + 1);
            Singleton<PlayerDataManager>.Instance.SaveNumberLose(Singleton<PlayerDataManager>.Instance.GetNumberLose() + 1);

        }
        // Everything after the outcome, including reports and UI, happens in this coroutine on the
        // controller.
        levelController.StartCoroutine(CheckBonus());

    }
    private void ShowAds()
    {
        if (IsShowAds())
        {
            SdkManager.Instance.AdsManager.ShowInterstitial(PlacementID.LEVEL_COMPLETE);
            Debug.Log("Show Ads game over");
        }
    }

    private bool IsShowAds()
    {
        // Returns true on the first call for any level index of 0 or more, then on every third
        // call after it: the stored counter defaults to 1 and goes to 2 and 3, and on reading 3 it
        // resets to 1 and returns true.
        if (PlayerPrefs.GetInt("CheckFirstShowAds", 0) == 0 
            && Singleton<GameManager>.Instance.currentPlayLevel + 1 >= 1)
        {
            PlayerPrefs.SetInt("CheckFirstShowAds",1);
            return true;
        }
        var check = PlayerPrefs.GetInt("CheckShowAds", 1);
        if ( check == 3 ) 
        {
            PlayerPrefs.SetInt("CheckShowAds",1);
            return true;
        } 
        check ++;
        PlayerPrefs.SetInt("CheckShowAds",check);
        return false;
    }

    IEnumerator CheckBonus()
    {
        // In conveyor mode the end sequence first waits gameConfig.timeConveyor.
        if(levelController.IsModeConveyor)
      	{
          	yield return new WaitForSeconds(Singleton<GameManager>.Instance.gameConfig.timeConveyor);
      	}
        if (isVictory)
        {
            // Stars are counted after the bonus coroutine finishes, so the score read below
            // includes whatever the bonus changed.
            yield return levelController.LevelBonus.StartBonus();
            // Counts thresholds from the start of starPoint and stops at the first one not
            // reached; e.g. thresholds 1000, 3000 and 5000 with a score of 3500 give 2 stars.
            for (int i = 0; i < levelController.Setting.starPoint.Count; i++)
            {
                if ((int)levelController.Score >= levelController.Setting.starPoint[i])
                {
                    star++;
                }
                else
                {
                    break;
                }
            }
            //************ For Report
            Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_Stars,
                StringParameters.LevelBalance_Stars_Level_ + Singleton<GameManager>.Instance.currentPlayLevel,
                star + StringParameters._Star);
            Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_WinLose,
                StringParameters.Level_Win, StringParameters.Level_Win_Level_ + Singleton<GameManager>.Instance.currentPlayLevel);
            // Logs the moves spent, limitMoves minus the moves left; e.g. 20 and 5 give 15.
            Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_Moves,
                StringParameters.LevelBalance_Moves_Level_ + Singleton<GameManager>.Instance.currentPlayLevel,
                levelController.Setting.limitMoves - (int)levelController.Moves + StringParameters._Move);
            Singleton<PlayerDataManager>.Instance.saveGame(Singleton<GameManager>.Instance.currentPlayLevel, star ,(int)levelController.Score);
        }
        else
        {
            //************ For Report
            Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_WinLose,
                StringParameters.Level_Failed, StringParameters.Level_Failed_Level_ + Singleton<GameManager>.Instance.currentPlayLevel);
            // Loss reasons are bucketed by completion percent, which each branch computes again; a
            // loss above 99.99 percent logs no reason.
            if (CheckPercentComplete() <= 20f)
            {
                Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_LoseReason,
                            StringParameters.LevelBalance_LoseReason_Level_, StringParameters.Target_20);
            }
            else if (CheckPercentComplete() <= 40f)
            {
                Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_LoseReason,
                            StringParameters.LevelBalance_LoseReason_Level_, StringParameters.Target_40);
            }
            else if (CheckPercentComplete() <= 60f)
            {
                Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_LoseReason,
                            StringParameters.LevelBalance_LoseReason_Level_, StringParameters.Target_60);
            }
            else if (CheckPercentComplete() <= 80f)
            {
                Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_LoseReason,
                            StringParameters.LevelBalance_LoseReason_Level_, StringParameters.Target_80);
            }
            else if (CheckPercentComplete() <= 99.99f)
            {
                Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_LoseReason,
                            StringParameters.LevelBalance_LoseReason_Level_, StringParameters.Target_99);
            }
        }
        Singleton<PlayerDataManager>.Instance.LogEvent(StringParameters.LevelBalance_WinLose, StringParameters.Level_Play, StringParameters.Level_Play_Level_ + Singleton<GameManager>.Instance.currentPlayLevel);
        // The rate popup is tried only for a win above 1-based level 10. If ShowPopupRate returns
        // true, the stars are stored on the controller and neither the interstitial nor the
        // game-over panel is shown here.
        if (isVictory && Singleton<GameManager>.Instance.currentPlayLevel + 1 > 10 &&
            Singleton<UIController>.Instance.ShowPopupRate())
        {
            levelController.Star = star;
        }
        else
        {
            ShowAds();
            Singleton<UIController>.Instance.ShowGameOverPanel(isVictory, star, (int) levelController.Score);
        }
    }
	
	float CheckPercentComplete()
	{
		// Returns the percent of target counts already done; e.g. an original total of 40 with 10
		// remaining gives 100 - 25 = 75. The Normal stage sums only the first order, the Order
		// stage sums all orders, and the original totals come from a fresh copy of the level's
		// targets.
		float original = 0;
		float remaining = 0;
		var listOrder = levelController.TargetController.OrderList;

		if (levelController.TargetController.Stage == GameStage.Normal)
			{
				var list = listOrder[0].TargetList;
				for (int j = 0; j < list.Count; j++)
				{
					remaining += list[j].remainingCount;
				}
			}
			else if (levelController.TargetController.Stage == GameStage.Order)
			{
				for (int i = 0; i < listOrder.Count; i++)
				{
					var list = listOrder[i].TargetList;
					for (int j = 0; j < list.Count; j++)
					{
						remaining += list[j].remainingCount;
					}
				}
			}

		OriginalOrderList = GetOriginalOrderList(Singleton<GameManager>.Instance.LevelInfo);
			if (levelController.TargetController.Stage == GameStage.Normal)
				{
					var list = OriginalOrderList[0].TargetList;
					for (int j = 0; j < list.Count; j++)
					{
						original += list[j].remainingCount;
					}
				}
				else if (levelController.TargetController.Stage == GameStage.Order)
				{
					for (int i = 0; i < OriginalOrderList.Count; i++)
					{
						var list = OriginalOrderList[i].TargetList;
						for (int j = 0; j < list.Count; j++)
						{
							original += list[j].remainingCount;
						}
					}
				}

		return 100 - ((remaining/original)*100);
	}
	
	List<Order> GetOriginalOrderList(LevelSetting setting)
	{
		// Builds new Order objects from the level setting: in the Order stage one copy per
		// configured order, otherwise a single Order holding a copy of every target, which is why
		// the Normal branches read index 0.
		List<Order>  ListOrderBegin = new List<Order>();

		if (setting.gameStage == MasterChief.GameStage.Order)
		{
			ListOrderBegin = new List<Order>(10);
			for (int i = 0; i < setting.orders.Count; i++)
			{
				var order = setting.orders[i];
				ListOrderBegin.Add(new Order(order));
			}
		}
			else
			{
				ListOrderBegin = new List<Order>();
				Order order = new Order();
				for (int i = 0; i < setting.targets.Count; i++)
				{
					var target = setting.targets[i];
					order.TargetList.Add(new Target(target));
				}
				ListOrderBegin.Add(order);
			}

		return ListOrderBegin;
	}
}
