/*
 * Handles topping chips by collecting those that reach slot (column, 0) or a registered collect
 * slot, then respawning as many toppings by turning random newly generated chips into them.
 * CollectTopping counts each collected topping toward its Chip target and records its type as
 * owed. SetNewTopping then pays the debt, capped by what GameController.ToppingChip still allows.
 * It works on the chip list the caller passes in, so it sees that list's current contents.
 */
using System.Collections.Generic;
using System.Linq;
using MasterChief;
using Random = UnityEngine.Random;

public class ToppingController
{
    private Dictionary<byte, int> needToGenerateChips;

    private GameController levelController;
    private List<Chip> newGeneratedChip;

    public List<CollectTopping> listSlotCollectTopping;

    public ToppingController(GameController _levelController, List<Chip> _newGeneratedChip)
    {
        this.levelController = _levelController;
        needToGenerateChips = new Dictionary<byte, int>(20);
        newGeneratedChip = new List<Chip>(81);
        newGeneratedChip = _newGeneratedChip;
        listSlotCollectTopping = new List<CollectTopping>(10);
    }

    public void SetNewTopping()
    {
        // Iterates a copy of the keys because the loop writes back into the same dictionary.
        List<byte> chipTypes = needToGenerateChips.Keys.ToList();
        foreach (var chipType in chipTypes)
        {
            if (needToGenerateChips[chipType] == 0)
            {
                continue;
            }

            // Types absent from ToppingChip keep their owed count for a later call.
            if (!levelController.ToppingChip.ContainsKey(chipType))
            {
                continue;
            }

            // Owed is capped by what remains: 3 owed with 2 left converts 2, and 0 left clears the
            // debt.
            if (levelController.ToppingChip[chipType] == 0)
            {
                needToGenerateChips[chipType] = 0;
            }
            else if (levelController.ToppingChip[chipType] < needToGenerateChips[chipType])
            {
                needToGenerateChips[chipType] = levelController.ToppingChip[chipType];
            }

            for (int i = 0; i < needToGenerateChips[chipType]; i++)
            {
                SetToppingToRandomChip(chipType);
            }

            needToGenerateChips[chipType] = 0;
        }
    }

    public bool CollectTopping()
    {
        bool isCollectTopping = false;

        // Every slot is checked without stopping at the first hit, so all toppings present are
        // collected in one call.
        for (int i = 0; i < levelController.Setting.totalColumns; i++)
        {
            var slot = levelController.GetSlot(i, 0);
            if (IsCheckCollectTopping(slot))
            {
                isCollectTopping = true;
            }
        }
        // SLOT COLLECT TOPPING
        int count = listSlotCollectTopping.Count;
        if(count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Slot slot = listSlotCollectTopping[i].Slot;
                if (IsCheckCollectTopping(slot))
                {
                    isCollectTopping = true;
                }
            }
        }
        if (isCollectTopping)
        {
            Singleton<AudioManager>.Instance.PlayToppingCollected();
        }

        return isCollectTopping;
    }

    private bool IsCheckCollectTopping(Slot slot)
    {
        if (slot != null && slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.Topping)
        {
            // The topping counts as one item toward its Chip target before it is destroyed with
            // scoring.
            levelController.TargetController.UpdateTarget((byte)TargetType.Chip, slot.chip.Info.itemType, 1);

            if (needToGenerateChips.ContainsKey(slot.chip.Info.itemType))
            {
                needToGenerateChips[slot.chip.Info.itemType]++;
            }
            else
            {
                needToGenerateChips.Add(slot.chip.Info.itemType, 1);
            }

            slot.chip.Destroy(true, false);
            return true;
        }
        return false;
    }

    private void SetToppingToRandomChip(byte toppingType)
    {
        // Keeps drawing until it lands on a non-topping chip, so the list needs at least one.
        int count = newGeneratedChip.Count;
        int randomIndex = Random.Range(0, count);

        while (newGeneratedChip[randomIndex].GetChipCategory() == ChipCategory.Topping)
        {
            randomIndex = Random.Range(0, count);
        }
        // The chosen chip is set to become the topping type, then destroyed without animation.
        newGeneratedChip[randomIndex].NextItemType = toppingType;
        newGeneratedChip[randomIndex].DestroyWithoutAnimation(true);
    }

    // SLOT COLLECT TOPPING
    public void AddSlotCollectTopping(CollectTopping slotCollectTopping)
    {
        // A collect slot is registered once, and removing one that is not registered changes
        // nothing.
        if(!listSlotCollectTopping.Contains(slotCollectTopping))
        {
            listSlotCollectTopping.Add(slotCollectTopping);
        }
    }

    public void RemoveSlotCollectTopping(CollectTopping slotCollectTopping)
    {
        listSlotCollectTopping.Remove(slotCollectTopping);
    }
}
