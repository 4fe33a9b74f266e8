/*
 * Drives the chef's Spine animations from game events and carries the order cake to the customer.
 * Event handlers set looping or one-shot animations on track 0, and the Complete callback returns
 * one-shots to idle. Flags record what is playing, so a later event does not cut across it. A
 * result that arrives during the give-cake animation is stored and applied when that animation
 * completes, which then raises CustomerReciveCakeEvent and hides the cake shortly after.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using Spine;
using MasterChief;

public class ChefController : MonoBehaviour {
	public SkeletonAnimation skeletonAnimation;

	[SpineAnimation]
	public string ANI_IDLE_NORMAL;

	[SpineAnimation]
	public string ANI_IDLE_SMILE;

	[SpineAnimation]
	public string ANI_IDLE_SAD;

	[SpineAnimation]
	public string ANI_GIVE_CAKE;

	[SpineAnimation]
	public string ANI_VICTORY;

	[SpineAnimation]
	public string ANI_WORKING;

	[SpineAnimation]
	public string ANI_YEAH_1;

	[SpineAnimation]
	public string ANI_YEAH_2;

	/// <summary>
	/// The Normal stage puts the chef at x 0. Every other stage shifts it left to x -3.94 at the
	/// same height (see SetPositionChar).
	/// </summary>
	Vector3 positionModeNormal = new Vector3(0, 7.06f, 0);
	Vector3 positionModeOrder = new Vector3(-3.94f, 7.06f, 0);

	public GameObject cakeOrder;
	public GameObject startCakeOrder;
	public GameObject endCakeOrder;

	bool isShowingAniHappy;
	float timeShowAniHappy;
	bool isShowingAniYear = false;
	bool isShowingGiveCake = false;
	bool isShowSad = false;
	bool isShowVictory = false;

	// Use this for initialization
	void Start () {
		// Subscribed before any event can start an animation, so every one-shot reaches
		// OnCompleted.
		skeletonAnimation.state.Complete += OnCompleted;
		EventManager.Instance.AddListener<StartLevelEvent> (OnStartLevelEvent);
		EventManager.Instance.AddListener<ShowAniHappyEvent> (OnShowAniHappyEvent);
		EventManager.Instance.AddListener<ShowAniYearEvent> (OnShowAniYearEvent);
		EventManager.Instance.AddListener<CompletedTargetEvent> (OnCompletedTargetEvent);
		EventManager.Instance.AddListener<CharTakeCakeEvent> (OnCharTakeCakeEvent);
		SetPositionChar (GameController.Instance.Setting.gameStage);
	}

	private void OnDestroy() {
		EventManager.Instance.RemoveListener<StartLevelEvent> (OnStartLevelEvent);
		EventManager.Instance.RemoveListener<ShowAniHappyEvent> (OnShowAniHappyEvent);
		EventManager.Instance.RemoveListener<ShowAniYearEvent> (OnShowAniYearEvent);
		EventManager.Instance.RemoveListener<CompletedTargetEvent> (OnCompletedTargetEvent);
		EventManager.Instance.RemoveListener<CharTakeCakeEvent> (OnCharTakeCakeEvent);
	}
	
	// Update is called once per frame
	void Update () {
		// The smile lasts the configured number of seconds and then returns to idle, unless the
		// give-cake animation has taken over (a result pose ends it at once).
		if (isShowingAniHappy) {
			//delay time
			timeShowAniHappy += Time.deltaTime;
			if (timeShowAniHappy > GameManager.Instance.gameConfig.timeShowAniHappy) {
				isShowingAniHappy = false;
				timeShowAniHappy = 0;
				// This check keeps the smile timer from interrupting the cake hand-over.
				if (!isShowingGiveCake) {
					skeletonAnimation.state.SetAnimation (0, ANI_IDLE_NORMAL, true);
				}
			}
		}
	}

	void OnStartLevelEvent(StartLevelEvent data){
		// Plays the first cheer without setting the cheer flag, so a cheer event during it still
		// replaces it.
		skeletonAnimation.state.SetAnimation (0, ANI_YEAH_1, false);
		AudioManager.Instance.PlayStartLevel();
	}

	void OnShowAniHappyEvent(ShowAniHappyEvent data){
		skeletonAnimation.state.SetAnimation (0, ANI_IDLE_SMILE, true);
		isShowingAniHappy = true;
	}

	void OnShowAniYearEvent(ShowAniYearEvent data){
		// While a cheer is playing, further cheer events are ignored. The flag is cleared when
		// either cheer completes.
		if (isShowingAniYear) {
			return;
		}
		isShowingAniYear = true;
		// The integer overload of Random.Range excludes its upper bound, so this yields 0 or 1 and
		// each cheer is picked about half the time.
		float random = UnityEngine.Random.Range (0, 2);
		if (random == 0) {
			skeletonAnimation.state.SetAnimation (0, ANI_YEAH_1, false);
		} else {
			skeletonAnimation.state.SetAnimation (0, ANI_YEAH_2, false);
		}
	}

	void OnCompletedTargetEvent(CompletedTargetEvent data){
		// The result pose ends the smile, so its timer does not return the chef to idle. While the
		// cake is being handed over, the result is only recorded; it is shown once that animation
		// ends.
		isShowingAniHappy = false;
		if (isShowingGiveCake) {
			if (data.IsCompleted) {
				isShowVictory = true;
			} else {
				isShowSad = true;
			}
			return;
		}
		if (data.IsCompleted) {
			skeletonAnimation.state.SetAnimation (0, ANI_VICTORY, true);
		} else {
			skeletonAnimation.state.SetAnimation (0, ANI_IDLE_SAD, true);
		}
	}

	void OnCharTakeCakeEvent(CharTakeCakeEvent data){
		skeletonAnimation.state.SetAnimation (0, ANI_GIVE_CAKE, false);
		isShowingGiveCake = true;
		MoveCakeOrder ();
	}

	void OnCompleted(TrackEntry entry){
		if (entry.animation.name.Equals (ANI_YEAH_1) || entry.animation.name.Equals (ANI_YEAH_2)) {
			isShowingAniYear = false;
			skeletonAnimation.state.SetAnimation (0, ANI_IDLE_NORMAL, true);
		}
		if (entry.animation.name.Equals (ANI_GIVE_CAKE)) {
			isShowingGiveCake = false;
			// Idle is set first and then replaced by any stored result pose, so the chef ends on
			// victory, sad or idle.
			skeletonAnimation.state.SetAnimation (0, ANI_IDLE_NORMAL, true);
			if (isShowSad) {
				isShowSad = false;
				skeletonAnimation.state.SetAnimation (0, ANI_IDLE_SAD, true);
			}
			if (isShowVictory) {
				isShowVictory = false;
				skeletonAnimation.state.SetAnimation (0, ANI_VICTORY, true);
			}
			// Raised only after the chef's animation finishes. This is when CustomerController
			// makes the current customer take the cake.
			EventManager.Instance.Raise (new CustomerReciveCakeEvent ());

			StartCoroutine (DisableCakeOrder ());
		}
	}

	void SetPositionChar(GameStage stage){
		if (stage == GameStage.Normal) {
			this.gameObject.transform.position = positionModeNormal;
		} else {
			this.gameObject.transform.position = positionModeOrder;
		}
	}

	void MoveCakeOrder(){
		cakeOrder.transform.position = startCakeOrder.transform.position;
		cakeOrder.SetActive (true);
		// The cake travels for 1.5 seconds. DisableCakeOrder hides it 0.2 seconds after the
		// give-cake animation completes.
		LeanTween.move (cakeOrder, endCakeOrder.transform.position, 1.5f);
	}

	IEnumerator DisableCakeOrder(){
		yield return new WaitForSeconds (0.2f);
		cakeOrder.SetActive (false);
	}
}
