/*
 * Enemy piece on the board, built on Chip and drawn by a Spine skeleton. SetInfo reads base stats
 * for the item type from the GameManager and keeps a working EnemyData in CurrentEnemyData. The
 * turn step is UpdatePerTurn: a Normal enemy tries Attack and then Move, and a Stunned one counts
 * down its stun turns. Subclasses change behaviour by overriding Move, Attack and ResetAfterStun.
 * Destroy applies damage instead of removing the enemy outright. Finished animations are chained
 * in OnCompleted, and Update switches between the scare and idle loops from the slot's preview
 * flag.
 */
using UnityEngine;
using System.Collections;
using MasterChief;
using Spine.Unity;
using Spine;

public class Enemy : Chip {

    public SkeletonAnimation skeleton;
    /// <summary>
    /// Spine animation names, set in the inspector; OnCompleted compares finished tracks against
    /// them to choose the next animation.
    /// </summary>
    [SpineAnimation] public string ANI_IDLE, ANI_MOVE, ANI_HIT, ANI_STUN, ANI_SMILE, ANI_SCARE, ANI_DEAD, ANI_ATTACK;

    /// <summary>
    /// Template stats for this item type; hp and stunnedTurn are reset from here, while
    /// CurrentEnemyData takes the damage.
    /// </summary>
    protected EnemyData baseEnemyData;
    public EnemyData CurrentEnemyData
    {
        get;set;
    }

    /// <summary>
    /// Cleared in SetInfo; EnemyType3 sets it true after moving onto another chip's slot.
    /// </summary>
    public bool ChangeToExecution{
        get;set;
    }

    /// <summary>
    /// True while the scare loop plays because the slot is previewing a path clear, so Update sets
    /// an animation only when the flag changes and OnCompleted stays off idle.
    /// </summary>
    private bool isPermissionSetIdle = false;

    /// <summary>
    /// Local offsets for the skeleton; it sits higher when its slot holds a block.
    /// </summary>
    private Vector3 posDefault = new Vector3 (0, -0.5f, 0), posWhenStandOnBlock = new Vector3 (0, -0.23f, 0);

    public MasterChief.EnemyState State{
        get;set;
    }

    /// <summary>
    /// base.SetInfo must run first because Info.itemType selects the base data. The working data is
    /// a new EnemyData constructed from that entry.
    /// </summary>
    public override void SetInfo(ItemInfo _info)
    {
        base.SetInfo(_info);
        baseEnemyData = Singleton<GameManager>.Instance.enemyData.GetEnemyData(Info.itemType);
		CurrentEnemyData = new EnemyData(baseEnemyData);
        State = MasterChief.EnemyState.Normal;
		ChangeToExecution = false;
		SetAnimation (ANI_IDLE, true, 1);
		SetPosition ();

		skeleton.state.Complete += OnCompleted;
    }

    public override MasterChief.ChipCategory GetChipCategory()
    {
        return MasterChief.ChipCategory.Enemy;
    }

    public override IEnumerator ExecuteSpecialAbility(SwipeDirection direction, bool isActiveByPlayer)
    {
        yield return null;
    }

    /// <summary>
    /// Returns true when the enemy acted this turn. For example, with stunnedTurn 2, the first call
    /// leaves 1 and returns false, and the second reaches 0 and calls ResetAfterStun. States other
    /// than Normal and Stunned return false.
    /// </summary>
    public virtual bool UpdatePerTurn()
    {
        bool result = false;
		switch (State) {
        case MasterChief.EnemyState.Normal:
            
            result = Attack();
            if (result == false)
            {
                result = Move();
                
            } else {
				// Only a successful Attack sets this; EnemyType2 clears it again once its jelly
				// block is placed.
				Singleton<GameController>.Instance.IsEnemyAttack = true;
			}
            break;
        case MasterChief.EnemyState.Stunned:
            CurrentEnemyData.stunnedTurn--;
            if (CurrentEnemyData.stunnedTurn <= 0)
            {
                result = ResetAfterStun();
            }
            break;
        }

        return result;
    }

    /// <summary>
    /// The base enemy neither moves nor attacks; both return false so UpdatePerTurn reports no
    /// action.
    /// </summary>
    protected virtual bool Move() { 
        return false;
    }

    protected virtual bool Attack()
    {
        return false;
    }

    /// <summary>
    /// Refills hp to the base value and returns false, so the recovery turn counts as no action.
    /// </summary>
    protected virtual bool ResetAfterStun()
    {
        
		CurrentEnemyData.hp = baseEnemyData.hp;
		State = MasterChief.EnemyState.Normal;
		SetAnimation (ANI_SMILE, false, 1);
		return false;
    }

    public override void Destroy(bool isCalculateScore = false, bool destroyBySpecialItem = false)
    {
		// Without neighbour damage or a special item, the enemy only plays its attack animation
		// and takes no damage.
		if (!CurrentEnemyData.attackedByNeighbor && !destroyBySpecialItem) {
			SetAnimation (ANI_ATTACK, false, 1);
			return;
		} else {
			// Example: hp 3 with normalDamage 1 leaves hp 2, which may stun the enemy; a special
			// item uses specialItemDamage instead.
			int damage = destroyBySpecialItem ? Singleton<GameManager>.Instance.enemyData.specialItemDamage :  Singleton<GameManager>.Instance.enemyData.normalDamage;
        
			CurrentEnemyData.hp -= damage;
			if (CurrentEnemyData.hp <= 0) {
				Singleton<GameController>.Instance.EnemyController.RemoveEnemy (this);
				Singleton<GameController>.Instance.TargetController.UpdateTarget (3, Info.itemType, 1);
				SetAnimation (ANI_DEAD, false, 1);
				Singleton<AudioManager>.Instance.PlayEnemyDie ();
				base.Destroy (isCalculateScore, destroyBySpecialItem);
				// With the tutorial flag set, a kill raises a no-dialog TutorialEvent for the next
				// level and clears the flag.
				if (Helper.isDestroyEnemy) {
					Helper.isDestroyEnemy = false;
					TutorialEvent tutorialEvent = new TutorialEvent ();
					tutorialEvent.IsShowDialog = false;
					tutorialEvent.Level = Singleton<GameManager>.Instance.currentPlayLevel + 1;
					EventManager.Instance.Raise (tutorialEvent);
				}
			} else {
				// Only non-special damage that leaves the enemy alive can stun it, and the stun
				// lasts the full base stunnedTurn; the tutorial dialog event leaves
				// Helper.isDestroyEnemy set.
				if (!destroyBySpecialItem && CurrentEnemyData.isStunnedByAttack) {
                    
					CurrentEnemyData.stunnedTurn = baseEnemyData.stunnedTurn;
					State = MasterChief.EnemyState.Stunned;
					SetAnimation (ANI_HIT, false, 1);
					Singleton<AudioManager>.Instance.PlayEnemyShock ();
					if (Helper.isDestroyEnemy) {
						TutorialEvent tutorialEvent = new TutorialEvent ();
						tutorialEvent.IsShowDialog = true;
						tutorialEvent.Level = Singleton<GameManager>.Instance.currentPlayLevel + 1;
						EventManager.Instance.Raise (tutorialEvent);
					}
                    
				}
			}
		}
    }

    /// <summary>
    /// Polled each frame so the enemy looks scared while its slot previews a clear and goes back to
    /// idle afterwards.
    /// </summary>
    protected virtual void Update() {
		if (Slot == null) return;
		if (Slot.isPreviewingPathClear) {
			if (!isPermissionSetIdle) {
				isPermissionSetIdle = true;
				SetAnimation (ANI_SCARE, true, 1);
			}
		} else {
			if (isPermissionSetIdle)
			{
				isPermissionSetIdle = false;
				SetAnimation (ANI_IDLE, true, 1);
			}
		}
    }

	public void SetPosition(){
		if (Slot == null) return;
		if (Slot.block != null) {
			skeleton.gameObject.transform.localPosition = posWhenStandOnBlock;
		} else {
			skeleton.gameObject.transform.localPosition = posDefault;
		}
	}

	/// <summary>
	/// Plays scare once while tweening the skeleton to posDefault over 0.2 seconds; OnCompleted
	/// returns it to idle unless previewing.
	/// </summary>
	public void MoveToDefaultPosition(){
		SetAnimation (ANI_SCARE, false, 1);
        LeanTween.moveLocal(skeleton.gameObject, posDefault, 0.2f);
	}

	/// <summary>
	/// Chains animations: move, smile and attack go back to the idle loop, hit goes to the stun
	/// loop, and scare goes to idle only when not previewing.
	/// </summary>
	private void OnCompleted(TrackEntry entry){
		if (entry.Animation.Name.Equals(ANI_MOVE) || entry.Animation.Name.Equals(ANI_SMILE) || entry.Animation.Name.Equals(ANI_ATTACK))
        {
            SetAnimation(ANI_IDLE, true, 1);
        }
		if (entry.Animation.Name.Equals(ANI_HIT)) {
			SetAnimation (ANI_STUN, true, 1);
		}
		if (entry.Animation.Name.Equals(ANI_SCARE) && isPermissionSetIdle == false) {
			SetAnimation (ANI_IDLE, true, 1);
		}
	}

	/// <summary>
	/// Replaces whatever plays on track 0. Setting smile also plays its sound, so every caller gets
	/// both.
	/// </summary>
	public void SetAnimation(string name, bool loop, float timeScale){
		skeleton.state.SetAnimation (0, name, loop);
        if(name == ANI_SMILE)
        {
            Singleton<AudioManager>.Instance.PlayEnemySmile();
        }
    }
}
