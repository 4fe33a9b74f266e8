/*
 * Editor asset of gameplay tuning: swap, drop and wait timings, points per piece, level-completion
 * bonus, cake completion thresholds, character settings, an honor score list and a gold amount per
 * product id. Every value is a plain serialized field read elsewhere. Only timeConveyor and the
 * three percentage thresholds have defaults in code.
 */
using UnityEngine;
using System.Collections.Generic;
using Rotorz.Extras.Collections;
using System;


[CreateAssetMenu(fileName = "Game Configuration", menuName = "Master Chief/Game Configuration", order = 3)]
public class GameConfig : ScriptableObject
{
	public float swapTime;
	public LeanTweenType swapEaseType;
	public float dropTime;
	public float waitShowHintTime;
	public float swapPreviewDeltaTime;
	public float timeToSwipe;
	public float timeConveyor = 0.5f;
	public float speedAttackEnemy;
	public float speedMoveTarget;
	public float timeWaitExcuteSpecialElement;
	public float timeWaitDrop;

	[Header("Level Completed Bonus")]
	public int SpecialItemBonusPerTurn;
	public int PerSpecialItemBonusScore;

	[Header("Point")]
	public int simpleChipPoint;
	public int blockPoint;
	public int orderPoint;
	public int toppingPoint;
	public int enemy1Point;
	public int enemy2Point;
	public int enemy3Point;
	public int enemy4Point;

	[Header("Percent complete cake")]
	public int percentCompleteLevel1 = 30;
	public int percentCompleteLevel2 = 60;
	public int percentCompleteLevel3 = 90;

	[Header("Character")]
	public int totalItemCollectOneMove;
	public float timeShowAniHappy;

	[Header("Honor")]
	public int[] listScoreHonor;

	[Header("Payment")]
	public GoldPayment goldPaymentDict;

	/// <summary>
	/// The EditableEntry attribute on GoldPayment points to this class, letting the ordered map
	/// from ProductIdType to gold amount be edited.
	/// </summary>
	public sealed class GoldPaymentDictionaryEditable : EditableEntry<GameConfig.GoldPayment> { }

	[Serializable]
	[EditableEntry(typeof(GameConfig.GoldPaymentDictionaryEditable))]
	public sealed class GoldPayment : OrderedDictionary<ProductIdType, int> { }
}
