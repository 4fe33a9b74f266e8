/*
 * Keeps the in-game booster bar in step with saved booster counts and the current level. Each
 * UpdateUIBoosterEvent rebuilds the type-to-booster lookup from saved quantities, shows or hides
 * the whole bar by displayed level, and may start the level 9 tutorial for booster 1. A later
 * PlaceBoosterEvent either spends one booster or, during the tutorial, ends it and grants the
 * saved stock.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using MasterChief;

public class BoosterPanel : MonoBehaviour {

	[SerializeField] ToggleGroup toggleGroup;
	[SerializeField] Image imgPanel;
	[SerializeField] List<Booster> boosterList;
	/// <summary>
	/// Keyed by the booster type cast to byte. It is null until the first UpdateUIBoosterEvent, so
	/// every lookup here depends on InitPanel having run.
	/// </summary>
	Dictionary<byte, Booster> boosterDict;
	/// <summary>
	/// Set only by CheckTutorialBooster and cleared by UpdateUIFinishedTut. It sends the next
	/// placement down the tutorial path.
	/// </summary>
	bool isShowingTut = false;

	[SerializeField] Image imgIconBooster;
	[SerializeField] Text txtName;
	[SerializeField] Text txtDes;

	void Start(){
		EventManager.Instance.AddListener<PlaceBoosterEvent> (OffAllToogle);
		EventManager.Instance.AddListener<UpdateUIBoosterEvent> (OnUpdateUIBooster);
		EventManager.Instance.AddListener<ShowBoosterEvent> (OnShowBooster);
	}

    private void OnDestroy() {
        EventManager.Instance.RemoveListener<PlaceBoosterEvent>(OffAllToogle);
        EventManager.Instance.RemoveListener<UpdateUIBoosterEvent>(OnUpdateUIBooster);
        EventManager.Instance.RemoveListener<ShowBoosterEvent>(OnShowBooster);
    }

    void InitPanel(){
		// Rebuilt on every call, so no entries carry over from an earlier refresh. Add throws if
		// two list entries share a type.
		boosterDict = new Dictionary<byte, Booster> (boosterList.Count);
		for (int i = 0; i < boosterList.Count; i++) {
			// Saved player data wins. The shared quantity table is overwritten whenever it
			// differs, so each Booster starts from the persisted count.
			if (GameManager.Instance.boosterQuantities[(byte)boosterList [i].Type] != PlayerDataManager.Instance.getBooster ((byte)boosterList [i].Type)) {
				GameManager.Instance.boosterQuantities [(byte)boosterList [i].Type] = PlayerDataManager.Instance.getBooster ((byte)boosterList [i].Type);
			}
			boosterList [i].Init (GameManager.Instance.boosterQuantities[(byte)boosterList [i].Type]);
			boosterDict.Add((byte)boosterList [i].Type, boosterList [i]);
		}
		// Example: currentPlayLevel 4 is displayed level 5, which is in the hidden set, so the
		// boosters and the panel image are hidden.
		if (IsUnlockAllBooster ()) {
			UnlockAllBooster ();
		} else {
			LockAllBooster ();
		}
	}

	/// <summary>
	/// Placing a booster uses one of it; a failed placement uses none. While a tutorial is
	/// showing, the tutorial path runs instead and nothing is subtracted.
	/// </summary>
	void OffAllToogle(PlaceBoosterEvent placeEventData){
		if (isShowingTut) {
			UpdateUIFinishedTut ();
		} else if (placeEventData.IsSuccess) {
			boosterDict [(byte)placeEventData.Type].DecreaseQuantity ();
		}
		// Runs on every placement event, successful or not, so no booster stays selected
		// afterwards.
		toggleGroup.SetAllTogglesOff ();
	}

	void OnUpdateUIBooster(UpdateUIBoosterEvent data){
		InitPanel ();
		CheckTutorialBooster ();
	}

	/// <summary>
	/// Displayed level 9 teaches booster 1 until it is unlocked: one is given to try, and placing it
	/// finishes the tutorial (UpdateUIFinishedTut).
	/// </summary>
	void CheckTutorialBooster(){
		if (GameManager.Instance.currentPlayLevel + 1 == 9 && !Helper.CheckUnlockBoosters (1)) {
			isShowingTut = true;
			// The trial count of one goes only into the in-memory quantity table, not into player
			// data.
			UnlockBooster (1, 1);
		}
	}

	public void LockAllBooster(){
		for (int i = 0; i < boosterList.Count; i++) {
			boosterList [i].gameObject.SetActive (false);
		}
		imgPanel.enabled = false;
	}

	void UnlockBooster(byte type, int count){
		boosterDict [type].gameObject.SetActive (true);
		boosterDict [type].Init (count);
		GameManager.Instance.boosterQuantities [type] = count;
	}

	public void UnlockAllBooster(){
		for (int i = 0; i < boosterList.Count; i++) {
			boosterList [i].gameObject.SetActive (true);
		}
		imgPanel.enabled = true;
	}

	void UpdateUIFinishedTut(){
		isShowingTut = false;
		if (GameManager.Instance.currentPlayLevel + 1 == 9) {
			UnlockAllBooster ();
			if (!Helper.CheckUnlockBoosters (1)) {
				// The first completion marks booster 1 unlocked and saves a stock of three,
				// replacing the trial count of one. If it was already unlocked, the saved count is
				// restored instead.
				Helper.SetUnlockBooster (1);
				PlayerDataManager.Instance.updateBooster (1, 3);
				GameManager.Instance.boosterQuantities [1] = 3;
				boosterDict [1].Init (3);
			} else {
				int savedCount = PlayerDataManager.Instance.getBooster (1);
				GameManager.Instance.boosterQuantities [1] = savedCount;
				boosterDict [1].Init (savedCount);
			}
		}
		Helper.isUseBooster = false;
		TutorialEvent tutData = new TutorialEvent ();
		tutData.Level = GameManager.Instance.currentPlayLevel + 1;
		EventManager.Instance.Raise (tutData);
	}

	/// <summary>
	/// Returns false for displayed levels 1, 3, 5, 6, 8 and 11 and true for every other level. The
	/// displayed level is currentPlayLevel plus one.
	/// </summary>
	bool IsUnlockAllBooster(){
		if (GameManager.Instance.currentPlayLevel + 1 == 1 || GameManager.Instance.currentPlayLevel + 1 == 3 || 
			GameManager.Instance.currentPlayLevel + 1 == 5 || GameManager.Instance.currentPlayLevel + 1 == 6 ||
			GameManager.Instance.currentPlayLevel + 1 == 8 || GameManager.Instance.currentPlayLevel + 1 == 11) {
			return false;
		}
		return true;
	}

	void OnShowBooster(ShowBoosterEvent data){
		UnlockAllBooster();
	}

	public void SetInfoBooster(BoosterType type){
		imgIconBooster.sprite = GameController.Instance.boosterData.boosterDict [type].iconBooster;
		// Resizes the icon to the new sprite's own pixel size, so icons of different sizes are not
		// stretched.
		imgIconBooster.SetNativeSize ();
		txtName.text = GameController.Instance.boosterData.boosterDict [type].nameBooster;
		txtDes.text = GameController.Instance.boosterData.boosterDict [type].description;

	}
}
