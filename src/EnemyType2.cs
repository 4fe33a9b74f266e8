/*
 * Enemy that moves like EnemyType1 and, every skillCooldownTurn turns, fires a projectile at a
 * random simple chip. Attack launches the shot along a parabola. When it lands, the pooler shows
 * the jelly-appear effect. When a FinishEffJellyAppearEvent arrives, CreatBlockJelly gives the
 * target chip a Jelly block. The target is shared between these steps through randomSimpleChip,
 * and the isAttack flag joins them. The handler is registered only while the object is enabled.
 */
using UnityEngine;
using MasterChief;

public class EnemyType2 : EnemyType1
{
	/// <summary>
	/// Turns between shots, set in the inspector.
	/// </summary>
	[SerializeField] protected int skillCooldownTurn;

	/// <summary>
	/// Decremented on each Normal turn; reset after a shot and after a stun ends.
	/// </summary>
	protected int curSkillCooldownTurn;

	private Chip randomSimpleChip;

	bool isAttack;
    #region Unity_Method

    private void OnEnable()
    {
        EventManager.Instance.AddListener<FinishEffJellyAppearEvent>(FinishEffJellyAppear);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<FinishEffJellyAppearEvent>(FinishEffJellyAppear);
    }



    #endregion Unity_Method

    public override void SetInfo(ItemInfo _info)
	{
		base.SetInfo(_info);
		curSkillCooldownTurn = skillCooldownTurn;
	}

	/// <summary>
	/// Example: with skillCooldownTurn 3, the first two calls take the counter to 2 and 1 and
	/// return false, and the third reaches 0 and fires. If no simple chip exists, the counter stays
	/// at 0 or below, so the next turn tries again.
	/// </summary>
	protected override bool Attack()
	{
        curSkillCooldownTurn--;
        if (curSkillCooldownTurn > 0) {
			return false;
		}
		randomSimpleChip = Singleton<GameController>.Instance.GetRandomChipOnField(ChipCategoryMask.SimpleChipMask);
		if (randomSimpleChip == null)
		{
			return false;
		}
		SetAnimation (ANI_ATTACK, false, 1);
        Singleton<AudioManager>.Instance.PlayEnemySneezing();
        isAttack = true;
        GameObject effShoot = Singleton<GameController>.Instance.Pooler.InstanceEffectEnemyShootJelly(Slot.transform.position);
        // A random launch angle from 30 to 55 degrees varies the arc of each shot.
        float firingAngle = Random.Range(30f, 55f);
        // On arrival the enemy smiles and input is re-enabled; the projectile goes back to the
        // pooler and the appear effect starts on the target's slot.
        ParabolaMovement.Instance.MoveParabola (effShoot.transform, transform.position, randomSimpleChip.Slot.transform.position, firingAngle, Singleton<GameManager>.Instance.gameConfig.speedAttackEnemy, 0, true, () => {
			SetAnimation (ANI_SMILE, false, 1);
			Singleton<GameController>.Instance.IsCanTakeInput = true;
            Singleton<GameController>.Instance.Pooler.DestroyEffectEnemyShootJelly(effShoot);
            Singleton<GameController>.Instance.Pooler.InstanceEffectJellyAppear(randomSimpleChip.Slot.transform.position);
        });
        // Restarting the cooldown here means a shot always waits the full count before the next
        // one.
        curSkillCooldownTurn = skillCooldownTurn;
		return true;
	}

	/// <summary>
	/// After a stun the cooldown restarts in full.
	/// </summary>
	protected override bool ResetAfterStun()
	{
		bool result = base.ResetAfterStun();
		curSkillCooldownTurn = skillCooldownTurn;
		return result;
	}

    /// <summary>
    /// Uses the field rather than event data, so it acts on the chip chosen by the latest Attack.
    /// </summary>
    private void FinishEffJellyAppear(FinishEffJellyAppearEvent data) {
        CreatBlockJelly(randomSimpleChip);
    }

    void CreatBlockJelly(Chip randomSimpleChip) {
        // isAttack keeps this from acting on finish events raised for other shots, and a chip that
        // already has a block is left alone, though the shot still ends.
        if (!isAttack) return;
        if (randomSimpleChip.Block != null)
        {
            isAttack = false;
            Singleton<GameController>.Instance.IsEnemyAttack = false;
            return;
        }
        // The block is created at the chip's slot and parented to that slot's transform.
        Block blockDynamic = Singleton<GameController>.Instance.Pooler.InstantiateBlock(BlockType.Jelly, randomSimpleChip.Slot.transform.position, randomSimpleChip.Slot.transform);

        // The block is tied to the chip, not the slot; if it sticks to chips, it is reparented so
        // it travels with the chip.
        blockDynamic.Slot = null;
        ItemInfo blockInfo = new ItemInfo((byte)ItemLayer.Block, (byte)BlockType.Jelly);
        blockDynamic.SetInfo(blockInfo);

        randomSimpleChip.Block = blockDynamic;
        if (blockDynamic.IsStickToChip())
        {
            blockDynamic.transform.parent = randomSimpleChip.transform;
        }
        
        // Clearing both flags ends the attack, so GameController no longer sees an enemy attack in
        // progress.
        isAttack = false;
        Singleton<GameController>.Instance.IsEnemyAttack = false;
    }
}
