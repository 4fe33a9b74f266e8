/*
 * Fills the end-of-level panel and handles its buttons. SetInfo must run before the canvas is
 * enabled: it stores the result and star count, switches the win or lose panels and buttons, and
 * lists targets by game stage. OnEnableCanvas then reads the stored values to show stars and the
 * victory effect. The button methods load the next scene through LoadingManager and play the
 * button sound.
 */
using UnityEngine;
using System.Collections.Generic;
using MasterChief;
using UnityEngine.UI;

public class GameOverPanel : UICanvas
{
	[SerializeField] GameObject victoryPanel, losePanel, backLight;
	[SerializeField] List<GameObject> starList;
	[SerializeField] List<TargetItem> targetList;
	[SerializeField] Text score;
	[SerializeField] GameObject nextButton, replayButton, retryButton;

	[Header("Title")]
	[SerializeField] Text title;
	[SerializeField] Image creamBar;
	[SerializeField] Sprite winningBar, failBar;

	[SerializeField] GameObject victoryEffect;
	bool isVictory;
	int starCount;

	WaitForSeconds WaitStarToAppear;

	[SerializeField] GameObject RankingPanel;
	[SerializeField] GameObject Title;
	[SerializeField] GameObject GroupBtn;
	[SerializeField] GameObject btnClose;
	[SerializeField] GameObject objTargetNormal;
	[SerializeField] GameObject objTargetScore;
	[SerializeField] Text txtTargetScore;
	[SerializeField] Text txtYourScore;

	public void SetInfo(bool isVictory, int star, int _score)
	{
		title.text = "Level " + (GameManager.Instance.currentPlayLevel + 1);
		WaitStarToAppear = new WaitForSeconds(0.5f);
		this.isVictory = isVictory;
		Title.SetActive (true);
		GroupBtn.SetActive (true);
		btnClose.SetActive (true);
		if (isVictory) {
			score.text = _score.ToString();
			victoryPanel.SetActive (true);
			losePanel.SetActive (false);
			retryButton.SetActive (false);
			backLight.SetActive (true);
			AudioManager.Instance.PlayLevelComplete ();
		} else {
			victoryPanel.SetActive (false);
			losePanel.SetActive (true);
			nextButton.SetActive (false);
			replayButton.SetActive (false);
			backLight.SetActive (false);
			// After a loss, the pre-start booster choice is shown for the next attempt.
			// GotoLevelMap turns it off again.
			GameManager.Instance.IsShowPreStartBooster = true;

			AudioManager.Instance.PlayLevelFail ();
		}
		if (star > 0) {
			// A star count of zero or less keeps the earlier value, which starts at 0, so no stars
			// show.
			starCount = star;
		}

		if (GameController.Instance.Setting.gameStage == GameStage.Order) {
			bool isFinishAllTargets = GameController.Instance.IsFinishAllTargets;
			// The Order stage uses only the first target item, showing the number of orders and
			// whether all were finished. The other items are hidden.
			targetList [0].SetInfo (GameController.Instance.Setting.orders.Count, isFinishAllTargets);
			for (int i = 1; i < targetList.Count; i++) {
				targetList [i].gameObject.SetActive (false);
			}
		} else if (GameController.Instance.Setting.gameStage == GameStage.Normal) {
			// The Normal stage shows one item per target of the first order, marked finished once
			// its remainingCount is zero or less. targetList must hold at least as many items as
			// there are targets.
			for (int i = 0; i < GameController.Instance.TargetController.OrderList [0].TargetList.Count; i++) {
				bool isFinish = GameController.Instance.TargetController.OrderList [0].TargetList [i].remainingCount <= 0;
				targetList [i].SetInfo (GameController.Instance.TargetController.OrderList [0].TargetList [i].targetInfo, isFinish);
			}

			if (targetList.Count > GameController.Instance.TargetController.OrderList [0].TargetList.Count) {
				for (int i = GameController.Instance.TargetController.OrderList [0].TargetList.Count; i < targetList.Count; i++) {
					targetList [i].gameObject.SetActive (false);
				}
			}

		} else if(!isVictory){
			objTargetNormal.SetActive (false);
			objTargetScore.SetActive (true);
			txtTargetScore.text = GameController.Instance.Setting.targetScore.ToString ();
			txtYourScore.text = GameController.Instance.Score.ToString ();
		}
	}

	void SetStar()
	{
		for (int i = 0; i < starCount; ++i) {
			if (i < starList.Count) {
				starList [i].SetActive (true);
			} else {
				// Stars beyond the list are not shown, because the loop stops at the first missing
				// one.
				Debug.LogError ("starList is out of range");
				break;
			}
		}
	}

	public override void OnEnableCanvas()
	{
		base.OnEnableCanvas ();
		if (isVictory)
		{
			SetStar ();
			victoryEffect.SetActive (true);
		}
	}

	public override void OnDisableCanvas()
	{
	}

	public void NextLevel()
	{
		GameManager.Instance.NextLevel (-1);
		// Example: currentPlayLevel 5 with getLevelReached 5 gives 4 < 5, so the playing scene
		// loads. With 4 reached, level selection loads and isAnimationMoveTarget is set.
		if (GameManager.Instance.currentPlayLevel - 1 < PlayerDataManager.Instance.getLevelReached ()) {
			LoadingManager.Instance.LoadLevelAsync ((int)SceneBuilds.LEVEL_PLAYING);
        } else {
            LoadingManager.Instance.LoadLevelAsync((int)SceneBuilds.LEVEL_SELECTION);
            GameManager.Instance.isAnimationMoveTarget = true;
        }
		AudioManager.Instance.PlayButton ();
	}

	public void Replay()
	{
		// A replay needs a remaining life or infinite lives. Otherwise the level map opens with
		// Helper.isShowAskLive set.
		if (TimerManager.Instance.lives > 0 || PlayerDataManager.Instance.getInfinityLiveStatus ()) {
            LoadingManager.Instance.LoadLevelAsync((int)SceneBuilds.LEVEL_PLAYING);
        } else {
            Helper.isShowAskLive = true;
            LoadingManager.Instance.LoadLevelAsync((int)SceneBuilds.LEVEL_SELECTION);
        }
		AudioManager.Instance.PlayButton ();
	}

	public void GotoLevelMap()
	{
        LoadingManager.Instance.LoadLevelAsync((int)SceneBuilds.LEVEL_SELECTION);
		GameManager.Instance.IsShowPreStartBooster = false;
		AudioManager.Instance.PlayButton ();
	}
}
