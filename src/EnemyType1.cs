/*
 * Enemy that moves by swapping places with a random neighbouring slot. Move picks the neighbour,
 * tweens this chip and any chip already there into each other's positions, and swaps the slots at
 * once. After the tween, the enemy smiles one time in four. It returns true only when a neighbour
 * was found, and EnemyType2 and EnemyType4 inherit this movement.
 */
using UnityEngine;

public class EnemyType1 : Enemy {

    WaitForSeconds waitToSwap;

    public override void SetInfo(ItemInfo _info)
    {
        base.SetInfo(_info);
        // Built from gameConfig.swapTime once per SetInfo.
        waitToSwap = new WaitForSeconds(Singleton<GameManager>.Instance.gameConfig.swapTime);
    }

    protected override bool Move()
    {
        bool result = false;
        Slot randomNearbyEmptySlot = null;
		// On a block that cannot hold a simple chip, the target comes from the available-block
		// search; otherwise the search runs for the Enemy chip category.
		if (Slot.block != null && !Slot.block.CanContainChip(MasterChief.ChipCategory.SimpleChip)) {
			randomNearbyEmptySlot = Slot.GetRandomNearbyAvaiableBlock();
        } else {
            randomNearbyEmptySlot = Slot.GetRandomNearbyAvaiableSlot(MasterChief.ChipCategory.Enemy);
			
		}

        if (randomNearbyEmptySlot != null)
        {
			SetAnimation (ANI_MOVE, false, 1);
			// An occupied neighbour's chip is tweened into this slot so the two pieces trade
			// places visually.
			if(randomNearbyEmptySlot.chip != null){
				LeanTween.move (randomNearbyEmptySlot.chip.gameObject, this.Slot.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase (Singleton<GameManager>.Instance.gameConfig.swapEaseType);
			}
			LeanTween.move(this.Slot.chip.gameObject, randomNearbyEmptySlot.transform.position, Singleton<GameManager>.Instance.gameConfig.swapTime).setEase(Singleton<GameManager>.Instance.gameConfig.swapEaseType).setOnComplete(() => {
				// A roll from 0 to 1 at or below 0.25 gives about a one-in-four smile after the
				// move.
				float roll = Random.Range(0f, 1f);
                if (roll <= 0.25f)
                {
                    SetAnimation(ANI_SMILE, false, 1);
                }
            });
			// Board state swaps immediately while the tweens are still running, so later logic
			// sees the new slots.
			this.Slot.Swap(randomNearbyEmptySlot);
			result = true;
        }

		return result;
    }
}
