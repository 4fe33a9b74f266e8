/*
 * Plays one customer's Spine animations. After the take-cake one-shot completes, the customer
 * turns to face right and loops the walk-out animation. Enabling the object resets it to face left
 * with the cake hidden, so a reused customer starts fresh.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class CustomerAnimation : MonoBehaviour {
	public SkeletonAnimation skeletonAnimation;

	[SpineAnimation]
	public string ANI_TAKE_CAKE;

	[SpineAnimation]
	public string ANI_IDLE;

	[SpineAnimation]
	public string ANI_MOVE;

	[SpineAnimation]
	public string ANI_MOVE_OUT;

	public GameObject cake;

	private void OnEnable(){
		this.gameObject.transform.localScale = new Vector3 (1, 1, 0);	//flip left
		if (cake != null) {
			cake.SetActive (false);
		}
	}

	// Use this for initialization
	void Start () {
		skeletonAnimation.state.Complete += OnCompleted;
	}

	public void Init(){
		skeletonAnimation.state.SetAnimation (0, ANI_MOVE, true);
	}

	public void SetAniIdle(){
		skeletonAnimation.state.SetAnimation (0, ANI_IDLE, true);
	}

	public void SetAniReciveCake(){
		// Shows the cake before the take-cake animation. This requires cake to be assigned, unlike
		// OnEnable, which checks it for null.
		cake.SetActive (true);
		skeletonAnimation.state.SetAnimation (0, ANI_TAKE_CAKE, false);
	}

	public void SetAniMove(){
		skeletonAnimation.state.SetAnimation (0, ANI_MOVE, true);
	}

	void OnCompleted(TrackEntry entry){
		if (entry.animation.name.Equals (ANI_TAKE_CAKE)) {
			FlipRight ();
			skeletonAnimation.state.SetAnimation (0, ANI_MOVE_OUT, true);
		}
	}

	public void FlipRight(){
		this.gameObject.transform.localScale = new Vector3 (-1, 1, 0);	//flip right
	}
}
