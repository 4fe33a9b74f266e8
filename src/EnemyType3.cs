/*
 * Enemy that moves by jumping onto a random simple or special chip anywhere on the field. Move
 * destroys that chip, puts the enemy in its slot, empties the old slot and sets ChangeToExecution.
 * The move animation starts at once, and a coroutine may add a smile 0.4 seconds later. It returns
 * false when no such chip exists.
 */
using MasterChief;
using System.Collections;
using UnityEngine;

public class EnemyType3 : Enemy {

    WaitForSeconds waitTimeSetSmile = new WaitForSeconds(0.4f);

    /// <summary>
    /// Both slots are captured before the target is destroyed. The enemy is then placed in the
    /// target slot in board data, position and transform parent.
    /// </summary>
    protected override bool Move()
    {
        Chip randomSimpleChip = Singleton<GameController>.Instance.GetRandomChipOnField((ChipCategoryMask.SimpleChipMask | ChipCategoryMask.SpeicialChipMask));

		if (randomSimpleChip == null)
		{
			return false;
		}
        SetAnimation(ANI_MOVE, false, 1f);
        StartCoroutine(SetAniSmile());
        Slot targetSlot = randomSimpleChip.Slot;
        Slot enemySlot = this.Slot;

		randomSimpleChip.Destroy();
		targetSlot.chip = this;
		this.Slot = targetSlot;
		transform.position = targetSlot.transform.position;
		transform.parent = targetSlot.transform;

		enemySlot.chip = null;
		ChangeToExecution = true;
		return true;
    }

    /// <summary>
    /// After the cached 0.4-second wait, the enemy smiles one time in four.
    /// </summary>
    IEnumerator SetAniSmile() {
        yield return waitTimeSetSmile;
        float roll = Random.Range(0f, 1f);
        if (roll <= 0.25f)
        {
            SetAnimation(ANI_SMILE, false, 1f);
        }
    }
}
