/*
 * Editor asset that maps each chip type to enemy stats (hit points, which attacks can damage it,
 * stun rules and reward points), plus two shared damage values. Lookups take a raw byte, cast it
 * to the chip enum and return null when no entry exists, so callers must check the result. The
 * EnemyData copy constructor gives a separate instance whose fields can change without altering
 * the asset's entry. An ordered-dictionary type with an editable-entry wrapper lets the same kind
 * of map be edited in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using Rotorz.Extras.Collections;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Enemy Configuration", menuName = "Master Chief/Enemy Configuration", order = 4)]
public class EnemyDataCollection : SerializedScriptableObject
{
    public Dictionary<MasterChief.ChipType, EnemyData> enemyDataList;
    

    public int normalDamage;
    public int specialItemDamage;
    
    /// <summary>
    /// Example: a byte of 3 is cast to the ChipType whose underlying value is 3, and if the
    /// dictionary has no such key, null is returned.
    /// </summary>
    public EnemyData GetEnemyData(byte enemyType)
    {
        EnemyData enemyData;
        if (enemyDataList.TryGetValue((MasterChief.ChipType)enemyType, out enemyData))
        {
            return enemyData;
        }

        return null;
    }
}

[System.Serializable]
public class EnemyData
{
    public int hp;
    public bool attackedByNeighbor;
    public bool attackedBySpecialElement;
    public bool isStunnedByAttack;
    public int stunnedTurn;
    public int rewardPoint;

    /// <summary>
    /// Copies every field one by one, so later changes to this instance leave the base entry
    /// untouched. A null argument throws.
    /// </summary>
    public EnemyData(EnemyData baseEnemyData)
    {
        hp = baseEnemyData.hp;
        attackedByNeighbor = baseEnemyData.attackedByNeighbor;
        attackedBySpecialElement = baseEnemyData.attackedBySpecialElement;
        isStunnedByAttack = baseEnemyData.isStunnedByAttack;
        stunnedTurn = baseEnemyData.stunnedTurn;
        rewardPoint = baseEnemyData.rewardPoint;
    }

    public EnemyData(MasterChief.ChipType enemyType, int hp, bool attackedByNeighbor, bool attackedBySpecialElement, bool isStunnedByAttack, byte stunnedTurn, int rewardPoint)
    {
        this.hp = hp;
        this.attackedByNeighbor = attackedByNeighbor;
        this.attackedBySpecialElement = attackedBySpecialElement;
        this.isStunnedByAttack = isStunnedByAttack;
        // stunnedTurn arrives as a byte and is widened to the int field, so values run from 0 to
        // 255.
        this.stunnedTurn = stunnedTurn;
        this.rewardPoint = rewardPoint;
    }
}

public sealed class EnemyDataDictionaryEditable : EditableEntry<EnemyDataDictionary> {}

[System.Serializable]
[EditableEntry(typeof(EnemyDataDictionaryEditable))]
public sealed class EnemyDataDictionary : OrderedDictionary<MasterChief.ChipType, EnemyData> {}
