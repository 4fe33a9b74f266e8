/*
 * Hands out and takes back scene objects through FastPoolManager, where each prefab reference
 * picks its own pool through GetPool. Typed arrays are indexed by casting an enum to byte, so the
 * order of elements in each array must follow that enum's values. Each Instantiate or Instance
 * method has a matching Destroy method that uses the same prefab or index to return the object to
 * the pool it came from. Only the timed InstantiateEffect returns its object on its own. The temp
 * field is shared scratch space that every spawn overwrites.
 */
using System.Collections.Generic;
using MasterChief;
using Rotorz.Extras.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "Object Pooler", menuName = "Master Chief/Object Pooler", order = 1)]
public class ObjectPooler : ScriptableObject
{
    /// <summary>
    /// Each single prefab field backs one pool, and each array backs one pool per element.
    /// </summary>
    [SerializeField]
    private GameObject emptySlot;
    [SerializeField]
    private GameObject slotHighlight;
    [SerializeField]
    private GameObject chipScoreText;
    [SerializeField]
    private GameObject orderView;

    /// <summary>
    /// Indexed by (byte)ChipType when spawning and by item.Info.itemType in DestroyItem, so both
    /// must refer to the same element order.
    /// </summary>
    [SerializeField]
    private GameObject[] chipList;
    /// <summary>
    /// Also serves items on the ChipBlock layer when they are destroyed. Indexed by
    /// (byte)BlockType.
    /// </summary>
    [SerializeField]
    private GameObject[] blockList;
    [SerializeField]
    private GameObject[] obstacleList;
    [SerializeField]
    private GameObject[] effectList;
    [SerializeField]
    private GameObject[] specialSlotList;
   [SerializeField]
    private GameObject[] explosionChipSimpleList;
    /// <summary>
    /// Indexed by (byte)ExplosionBlockerType in both the spawn and the destroy method.
    /// </summary>
    [SerializeField]
    public GameObject[] explosionBlockerList;
    [SerializeField]
    private GameObject effectSpawnSpecialElement;
    [SerializeField]
    private GameObject effectDestroyElement;
    [SerializeField]
    private GameObject effectCollisonRock;
    [SerializeField]
    private GameObject effectJellyAppear;
    [SerializeField]
    private GameObject effectEnemyShootJelly;
    [SerializeField]
    private GameObject effectBombExplosion;
    [SerializeField]
    private GameObject boosterFire;
    [SerializeField]
    private GameObject fireExplosion;
    [SerializeField]
    private GameObject objClearOneSlot;

    /// <summary>
    /// Indexed by (byte)TypeHonor.
    /// </summary>
    [SerializeField]
    private GameObject[] listEffHonor;

    /// <summary>
    /// Holds only the most recently spawned object. The next spawn call replaces it, so it must not
    /// be read later as a handle.
    /// </summary>
    private GameObject temp;

    /// <summary>
    /// The position is set again after FastInstantiate, so the returned object ends up at the
    /// requested world position. A null name keeps whatever name the pooled object already had.
    /// </summary>
    public Slot InstantiateSlot(Vector3 position, Transform parent, string name = null)
    {
		temp = FastPoolManager.GetPool(emptySlot).FastInstantiate(position, Quaternion.identity, parent);
		temp.transform.position = position;
		if (name != null)
			temp.name = name;

        return temp.GetComponent<Slot>();
    }

    public Chip InstantiateChip(ChipType type, Vector3 position, Transform parent = null, string name = null)
    {	
		// A type value at or beyond chipList's length throws IndexOutOfRangeException, so every
		// ChipType used needs a prefab at its index.
		temp = FastPoolManager.GetPool(chipList[(byte)type]).FastInstantiate(position, Quaternion.identity, parent);
		temp.transform.position = position;
		if (name != null)
			temp.name = name;
		return temp.GetComponent<Chip>();
    }

    public Block InstantiateBlock(BlockType type, Vector3 position,Transform parent, string name = null)
    {
		// Follows the same steps as InstantiateChip: pick the pool by type, set the position
		// again, then rename if a name is given.
		temp = FastPoolManager.GetPool(blockList[(byte)type]).FastInstantiate(position, Quaternion.identity, parent);
		temp.transform.position = position;
		if (name != null)
			temp.name = name;

		return temp.GetComponent<Block>();
    }

    /// <summary>
    /// Unlike slots, chips and blocks, obstacles are neither repositioned after spawning nor
    /// renamed.
    /// </summary>
    public Obstacle InstantiateObstacle(ObstacleType type, Vector3 position, Transform parent)
    {
        temp = FastPoolManager.GetPool(obstacleList[(byte)type]).FastInstantiate(position, Quaternion.identity, parent);
        return temp.GetComponent<Obstacle>();
    }

    public SpecialSlot InstantiateSpecialSlot(SlotSpecialType type, Vector3 position, Transform parent, Quaternion direct)
    {
        // The only spawn here that takes a rotation, passed in as direct.
        temp = FastPoolManager.GetPool(specialSlotList[(byte)type]).FastInstantiate(position, direct, parent);
        return temp.GetComponent<SpecialSlot>();
    }

    /// <summary>
    /// Picks the pool from the item's layer. Block and ChipBlock both return to the block pool, and
    /// Chip returns to the chip pool. Any other layer matches no case and nothing is returned.
    /// </summary>
    public void DestroyItem(Item item)
    {
        switch ((ItemLayer)item.Info.layer)
        {
            case ItemLayer.Block:
            case ItemLayer.ChipBlock:
                FastPoolManager.GetPool(blockList[item.Info.itemType]).FastDestroy(item);
                break;
            case ItemLayer.Chip:
                FastPoolManager.GetPool(chipList[item.Info.itemType]).FastDestroy(item);
                break;
        }

    }

    /// <summary>
    /// For callers that hold only the GameObject and its BlockType rather than an Item.
    /// </summary>
    public void DestroyItem(BlockType type, GameObject chipGo)
    {
        FastPoolManager.GetPool(blockList[(byte)type]).FastDestroy(chipGo);
    }

    public GameObject InstantiateSlotHighlight(Vector3 position)
    {       
        // Spawned with no parent, so the highlight is not moved along with any board object.
        return  FastPoolManager.GetPool(slotHighlight).FastInstantiate(position, Quaternion.identity, null);
    }

    public void DestroySlotHighlight(GameObject _slotHighlight)
    {
        FastPoolManager.GetPool(slotHighlight).FastDestroy(_slotHighlight);
    }

    public ItemScore InstantiateChipScoreText(Vector3 position)
    {
        return FastPoolManager.GetPool(chipScoreText).FastInstantiate(position, Quaternion.identity, null).GetComponent<ItemScore>();
    }

    public void DestroyChipScoreText(ItemScore scoreText)
    {
        // Takes the component, but the pool receives its gameObject, the same object
        // InstantiateChipScoreText spawned.
        FastPoolManager.GetPool(chipScoreText).FastDestroy(scoreText.gameObject);
    }

    #region OrderView 
    public OrderView InstantiateOrderView(Vector3 position)
    {
		temp = FastPoolManager.GetPool(orderView).FastInstantiate(position, Quaternion.identity, null);
		temp.transform.position = position;
        return temp.GetComponent<OrderView>();
    }

    public void DestroyOrderView(OrderView _orderView)
    {
        // Reset is called before the view goes back to the pool, so the next InstantiateOrderView
        // receives it after that reset.
        _orderView.Reset();
        FastPoolManager.GetPool(orderView).FastDestroy(_orderView);
    }
    #endregion

    public GameObject InstantiateEffect(EffectType type, Vector3 position,float duration)
    {
        temp = FastPoolManager.GetPool(effectList[(byte)type]).FastInstantiate(position, Quaternion.identity, null);

        // Goes back to its pool once the duration has passed.
        GameObject effect = temp;
        // The lambda captures the local effect, not temp, because any spawn before the tween ends
        // overwrites temp. For example, with a duration of 2 the tween runs from 0 to 1 over two
        // seconds, then DestroyEffect returns that same object to effectList[(byte)type].
        LeanTween.value(effect, 0f, 1f, duration).setOnComplete(() => DestroyEffect(type, effect));

        return temp.gameObject;
    }

    /// <summary>
    /// Takes a raw index with no automatic return. The caller returns the object with
    /// DestroyEffect, whose EffectType cast to byte must equal this index.
    /// </summary>
    public SpecialChipEffect InstantiateEffect(int type, Vector3 position)
    {
        temp = FastPoolManager.GetPool(effectList[type]).FastInstantiate(position, Quaternion.identity, null);
        return temp.GetComponent<SpecialChipEffect>();
    }

    public void DestroyEffect(EffectType type, GameObject effect)
    {
        FastPoolManager.GetPool(effectList[(byte)type]).FastDestroy(effect);
    }

    public GameObject InstantiateExplosionChipSimple(ExplosionChipType type, Vector3 position)
    {
        // No automatic return here. Callers pair this with DestroyExplosionChipSimple and the same
        // type.
        temp = FastPoolManager.GetPool(explosionChipSimpleList[(byte)type]).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }
     public GameObject InstantiateExplosionBlocker(ExplosionBlockerType type, Vector3 position)
    {
        // Pair with DestroyExplosionBlocker and the same type, or the object reaches a different
        // pool.
        temp = FastPoolManager.GetPool(explosionBlockerList[(byte)type]).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }

    public void DestroyExplosionBlocker(ExplosionBlockerType type, GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(explosionBlockerList[(byte)type]).FastDestroy(prefabExplosion);

    }

    public void DestroyExplosionChipSimple(ExplosionChipType type, GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(explosionChipSimpleList[(byte)type]).FastDestroy(prefabExplosion);
    }

    /// <summary>
    /// This and each single-prefab effect below spawn at the given position with identity rotation
    /// and no parent. Each stays active until its matching Destroy method returns it to that
    /// prefab's pool.
    /// </summary>
    public GameObject InstanceEffectSpawnSpecialElement(Vector3 position)
    {
        temp = FastPoolManager.GetPool(effectSpawnSpecialElement).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }
     public void DestroyEffectSpawnElementSpecial(GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(effectSpawnSpecialElement).FastDestroy(prefabExplosion);
    }

    /// <summary>
    /// Return with DestroyEffectDestroyElement.
    /// </summary>
    public GameObject InstanceEffectDestroyElement(Vector3 position)
    {
        temp = FastPoolManager.GetPool(effectDestroyElement).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }
     public void DestroyEffectDestroyElement(GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(effectDestroyElement).FastDestroy(prefabExplosion);
    }

   /// <summary>
   /// Return with DestroyEffectCollisonRock.
   /// </summary>
   public GameObject InstanceEffectCollisonRock(Vector3 position)
    {
        temp = FastPoolManager.GetPool(effectCollisonRock).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }
     public void DestroyEffectCollisonRock(GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(effectCollisonRock).FastDestroy(prefabExplosion);
    }

        /// <summary>
        /// Return with DestroyEffectJellyAppear.
        /// </summary>
        public GameObject InstanceEffectJellyAppear(Vector3 position)
    {
        temp = FastPoolManager.GetPool(effectJellyAppear).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }
     public void DestroyEffectJellyAppear(GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(effectJellyAppear).FastDestroy(prefabExplosion);
    }

       /// <summary>
       /// Return with DestroyEffectEnemyShootJelly.
       /// </summary>
       public GameObject InstanceEffectEnemyShootJelly(Vector3 position)
    {
        temp = FastPoolManager.GetPool(effectEnemyShootJelly).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }
     public void DestroyEffectEnemyShootJelly(GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(effectEnemyShootJelly).FastDestroy(prefabExplosion);
    }
     /// <summary>
     /// Return with DestroyEffectBombExplosion.
     /// </summary>
     public GameObject InstanceEffectBombExplosion(Vector3 position)
    {
        temp = FastPoolManager.GetPool(effectBombExplosion).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }
     public void DestroyEffectBombExplosion(GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(effectBombExplosion).FastDestroy(prefabExplosion);
    }

    /// <summary>
    /// Return with DestroyBoosterFire, which uses the boosterFire pool.
    /// </summary>
    public GameObject InstanceBoosterFire(Vector3 pos)
    {
        temp = FastPoolManager.GetPool(boosterFire).FastInstantiate(pos, Quaternion.identity, null);

        return temp.gameObject;
    }
    public void DestroyBoosterFire(GameObject prefabBooster)
    {
        FastPoolManager.GetPool(boosterFire).FastDestroy(prefabBooster);
    }
    /// <summary>
    /// Return with DestroyFireExplosion. It shares the parameter naming of the booster methods but
    /// has its own pool.
    /// </summary>
    public GameObject InstanceFireExplosion(Vector3 pos)
    {
        temp = FastPoolManager.GetPool(fireExplosion).FastInstantiate(pos, Quaternion.identity, null);
        return temp.gameObject;
    }

    public void DestroyFireExplosion(GameObject prefabBooster)
    {
        FastPoolManager.GetPool(fireExplosion).FastDestroy(prefabBooster);
    }

    /// <summary>
    /// Return with DestroyClearOneSlotn, which uses the objClearOneSlot pool.
    /// </summary>
    public GameObject InstanceClearOneSlot(Vector3 pos)
    {
        temp = FastPoolManager.GetPool(objClearOneSlot).FastInstantiate(pos, Quaternion.identity, null);
        return temp.gameObject;
    }

    public void DestroyClearOneSlotn(GameObject prefabs)
    {
        FastPoolManager.GetPool(objClearOneSlot).FastDestroy(prefabs);
    }

    #region Sfx
    /// <summary>
    /// Same pairing as the explosion arrays: spawn and destroy must pass the same TypeHonor so the
    /// object returns to listEffHonor at that index.
    /// </summary>
    public GameObject InstantiateEffHonor(TypeHonor type, Vector3 position)
    {
        temp = FastPoolManager.GetPool(listEffHonor[(byte)type]).FastInstantiate(position, Quaternion.identity, null);
        return temp.gameObject;
    }
    public void DestroyEffHonor(TypeHonor type, GameObject prefabExplosion)
    {
        FastPoolManager.GetPool(listEffHonor[(byte)type]).FastDestroy(prefabExplosion);
    }
    #endregion

    #region STRUCT
    /// <summary>
    /// Each sealed EditableEntry subclass is named in the EditableEntry attribute of the dictionary
    /// below it.
    /// </summary>
    internal sealed class ChipGameObjectDictionaryEditable : EditableEntry<ChipDictionary> { }

    /// <summary>
    /// Serializable gives Unity a concrete, non-generic type to store an ordered ChipType-to-prefab
    /// map.
    /// </summary>
    [System.Serializable]
    [EditableEntry(typeof(ChipGameObjectDictionaryEditable))]
    internal class ChipDictionary : OrderedDictionary<ChipType, GameObject> { }

    internal sealed class BlockGameObjectDictionaryEditable : EditableEntry<BlockDictionary> { }

    /// <summary>
    /// Same pairing as ChipDictionary, keyed by BlockType.
    /// </summary>
    [System.Serializable]
    [EditableEntry(typeof(BlockGameObjectDictionaryEditable))]
    internal class BlockDictionary : OrderedDictionary<BlockType, GameObject> { }

    internal sealed class ObstacleGameObjectDictionaryEditable : EditableEntry<ObstacleDictionary> { }

    /// <summary>
    /// Same pairing, keyed by ObstacleType.
    /// </summary>
    [System.Serializable]
    [EditableEntry(typeof(ObstacleGameObjectDictionaryEditable))]
    internal class ObstacleDictionary : OrderedDictionary<ObstacleType, GameObject> { }

    internal sealed class EffectGameObjectDictionaryEditable : EditableEntry<EffectDictionary> { }

    /// <summary>
    /// Same pairing, keyed by EffectType.
    /// </summary>
    [System.Serializable]
    [EditableEntry(typeof(EffectGameObjectDictionaryEditable))]
    internal class EffectDictionary : OrderedDictionary<EffectType, GameObject> { }

    #endregion
}
