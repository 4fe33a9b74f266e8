/*
 * Base behaviour for a board chip: it tracks its Slot and an optional Block over it, checks with
 * those blocks whether it may move or match, swaps slots with another chip, and animates falls
 * along DropPath in FixedUpdate. Scoring, flying copies toward the order targets and the return to
 * the pooler all run from Destroy, which must call SetNextItem while Slot is still set so a
 * pending special chip (NextItemType, set by Combine.SetSpecialChip) can spawn in the same slot.
 * The virtual category, highlight, preview and ability hooks here are empty or give defaults;
 * special chips such as BombChip override them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MasterChief;
using UnityEngine;

/// <summary>
/// Chip item like candies
/// </summary>
public class Chip : Item, IChip
{
    [HideInInspector]
    public bool isKeySwap = false;

    public Slot slotToSwapMatch;

    /// <summary>
    /// Set by SetLayer when the sorting order is 3, and cleared in OnDisable, which restores layer
    /// "Chip" with order 1.
    /// </summary>
    public bool isRestLayer = false;

    /// <summary>
    /// End points of the fall segment now being lerped; Drop sets the first segment and FixedUpdate
    /// moves both on at each waypoint.
    /// </summary>
    private Vector3 destination = Vector3.zero;
    private Vector3 start = Vector3.zero;

    /// <summary>
    /// Read by overrides such as BombChip.Highlight, which only plays its sound when this is false.
    /// </summary>
    public bool isHolded { get; set; }
    /// <summary>
    /// Waypoints of a pending fall, in world space. Drop puts the current position in front of
    /// them, and they are cleared on landing and on destroy.
    /// </summary>
    public List<Vector3> DropPath { get; set; }
    public int ShownIndex { get; set; }
    public SwipeDirection SpecialAbilityDirection { get; set; }

    public Block Block { get; set; }

    /// <summary>
    /// Drives the Land trigger after a fall, the IsShaking flag while a clear path is previewed,
    /// and IsSelected in overrides.
    /// </summary>
    [SerializeField]
    protected Animator animator;

    public Rigidbody2D rigidBody;

    /// <summary>
    /// Gates all drop movement in FixedUpdate; only Drop sets it and only landing on the last
    /// waypoint clears it.
    /// </summary>
    private bool isDroping = false;

    private float startTime;

    /// <summary>
    /// Delay counted down in fixed steps before the fall starts; while it is positive FixedUpdate
    /// returns early.
    /// </summary>
    private float dropWaitingTime;

    private float totalDistance;

    private Vector3 scaleMax = new Vector3(1.3f, 1.3f, 1f);

    private Vector3 scaleNormal = Vector3.one;

    /// <summary>
    /// One cached 0.2 s wait that subclasses yield after they trigger an ability, so no new
    /// WaitForSeconds is allocated for each use.
    /// </summary>
    protected WaitForSeconds waitSpecialChip = new WaitForSeconds(0.2f);
    /// <summary>
    /// Delay before a destroyed simple chip or enemy goes back to the pooler, which leaves time for
    /// its hide and explosion effects.
    /// </summary>
    private WaitForSeconds waitDestroy = new WaitForSeconds(1.0f);
    [HideInInspector]
    public float dropWaitTeleportTime = 0;

    private float distCovered;
    private float fracJourney;
    

    /// <summary>
    /// Index in DropPath of the current destination; it starts at 1 because index 0 is the start
    /// position that Drop inserts.
    /// </summary>
    private int curIndex;

    /// <summary>
    /// Order of this chip within its falling column; Drop adds indexDropInCol × timeWaitDrop to the
    /// start delay, and it is reset to 0 on landing and on destroy.
    /// </summary>
    public int indexDropInCol;

    /// <summary>
    /// Handle of the running hint tween, kept so that CancelHint can stop it by id.
    /// </summary>
    private LTDescr hintLt;

    private new void Awake()
    {
        // Capacity 10 is reserved up front so that typical paths do not regrow the list while
        // chips are reused.
        DropPath = new List<Vector3>(10);
    }

    private new void Start()
    {
        NextItemType = 0;
        LeanTween.init();
        // One event object is reused for every flight to a target; MoveItemToTarget sets its Type
        // just before each Raise.
        completedMoveTargetEvent = new CompletedMoveTarget();
    }

    private void OnDisable()
    {
        // Reverses the Show(false, true) that Destroy applies to simple chips, so a disabled chip
        // is shown again the next time it is used.
        Show(true, true);
        if (isRestLayer) //Truong hop cac chip dang o ben ngoai khung -> can reset lại trước khi return vào cụm chip.
        {
            isRestLayer = false;
            SetLayer("Chip", 1);
        }
    }

    /// <summary>
    /// Checks drop path every FixedUpdate call.
    /// </summary>
    private void FixedUpdate()
    {
        if (isDroping)
        {
            // The countdown runs on the fixed step. When it reaches zero, startTime is reset so
            // the lerp fraction begins at 0 and not at the time the chip already waited.
            if (dropWaitingTime > 0)
            {
                dropWaitingTime -= Time.fixedDeltaTime;
                if (dropWaitingTime <= 0)
                {
                    startTime = Time.time;
                }
                return;
            }

            // Distance is elapsed time × DropSpeed. For example, with DropSpeed 5 and a 1-unit
            // segment, 0.1 s gives distCovered 0.5 and fracJourney 0.5; Vector3.Lerp clamps the
            // fraction to 1.
            distCovered = (Time.time - startTime) * Singleton<GameController>.Instance.DropSpeed;
            // Fraction of journey completed equals current distance divided by total distance.
            fracJourney = distCovered / totalDistance;
            // Set our position as a fraction of the distance between the markers.
            rigidBody.MovePosition(Vector3.Lerp(start, destination, fracJourney));

            // At the end of a segment, either land on the last waypoint or start the next segment
            // from the reached point.
            if (fracJourney >= 1)
            {
                if (curIndex == DropPath.Count - 1)
                {
                    // Item has stopped at the destination
                    transform.position = DropPath[curIndex];
                    isDroping = false;
                    DropPath.Clear();
                    indexDropInCol = 0;

                    // Enemies and toppings land without the Land trigger; the return also skips
                    // CheckAniShaking for this step.
                    if (GetChipCategory() == ChipCategory.Enemy || GetChipCategory() == ChipCategory.Topping)
                    {
                        return;
                    }

                    if (animator != null)
                    {
                        animator.SetTrigger(AnimatorParameters.Land);
                    }
                    return;
                }
 
                // Advance to the next waypoint and restart timing, so each segment moves at the
                // same DropSpeed whatever its length.
                curIndex++;
                startTime = Time.time;
                start = destination;
                destination = DropPath[curIndex];
                distCovered = 0;
                fracJourney = 0;
                totalDistance = Vector3.Distance(start, destination);
            }
        }


        // Reached only when the chip is not waiting to fall, so a chip in its delay does not
        // update its shake state.
        CheckAniShaking();
    }

    private void CheckAniShaking()
    {
        // Only simple chips shake. Each fixed step copies the slot's isPreviewingPathClear flag
        // into the IsShaking animator flag, so the shake stops as soon as the preview is cleared.
        if (GetChipCategory() != ChipCategory.SimpleChip)
        {
            return;
        }

        if (Slot != null)
        {
            if (Slot.isPreviewingPathClear)
            {
                animator.SetBool(AnimatorParameters.IsShaking, true);
            }
            else
            {
                animator.SetBool(AnimatorParameters.IsShaking, false);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The chip becomes visible once it enters a collider tagged Border.
        if (other.gameObject.CompareTag("Border"))
        {
            Show(true);
        }
    }

    public void WaitToSwap()
    {
    }

    public void AttachToNewSlot(Slot newSlot)
    {
        // The new slot takes this chip first, then the old slot drops its reference, and only then
        // does Slot change, so the old slot can still be found.
        newSlot.chip = this;

        if (Slot != null)
            Slot.chip = null;
        Slot = newSlot;
    }

    /// <summary>
    /// Determines if Item is neighborhood.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool IsNeighborhood(Item other)
    {
        // True only for orthogonal neighbours: slots (row 2, col 3) and (row 2, col 4) are
        // neighbours, (row 3, col 4) is not. Both chips must have a Slot.
        return (other.Slot.row == Slot.row && Math.Abs(other.Slot.col - Slot.col) == 1)
            || (other.Slot.col == Slot.col && Math.Abs(other.Slot.row - Slot.row) == 1);
    }

    /// <summary>
    /// Returns the Chip Category.
    /// </summary>
    /// <returns></returns>
    public virtual ChipCategory GetChipCategory()
    {
        // Default for plain chips; AddScore, CheckAniShaking and the drop landing all branch on
        // this value.
        return ChipCategory.SimpleChip;
    }

    /// <summary>
    /// Returns the Type Special Chip.
    /// </summary>
    /// <returns></returns>
    public virtual TypeSpecialChip GetTypeSpecialChip()
    {
        return TypeSpecialChip.None;
    }

    public virtual void Highlight(bool isHighlight)
    {
    }

    /// <summary>
    /// Executes special ability
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="isActiveByPlayer"></param>
    /// <returns></returns>
    public virtual IEnumerator ExecuteSpecialAbility(SwipeDirection direction, bool isActiveByPlayer)
    {
        // Yields one frame and does nothing; overrides give the real effect.
        yield return 0;
    }

    public virtual SwipeDirection GetRandomDirection()
    {
        return SwipeDirection.None;
    }

    public virtual void PreviewClearPath(SwipeDirection direction, bool isActiveByPlayer)
    {
    }

    /// <summary>
    /// Determines whether this Instance is movable.
    /// </summary>
    /// <returns></returns>
    public bool IsMovable()
    {
        if (Slot == null)
        {
            Debug.Log("Slot null me no roi");
            return false;
        }

        // A slot block that can hold this chip's category locks the chip only when it allows
        // neither swap nor drop; either one alone is enough to stay movable.
        if (Slot.block != null && Slot.block.CanContainChip(GetChipCategory()) && !Slot.block.CanChipSwap() && !Slot.block.CanChipDrop())
        {
            return false;
        }

        // The same rule for the block lying over the chip itself.
        if (Block != null && !Block.CanChipSwap() && !Block.CanChipDrop())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Swaps parent component (Item component) by the other.
    /// </summary>
    /// <param name="other">The other.</param>
    public bool Swap(Chip other)
    {
        if (other == null)
        {
            return false;
        }

        // Swaps only the Slot references and the transform parents. Setting a parent keeps world
        // position, so the chips are not moved here, and the slots' chip fields are left
        // unchanged.
        Slot tempSlot = Slot;
        Slot = other.Slot;
        other.Slot = tempSlot;

        // update parent of chip sprite item
        transform.parent = Slot.transform;
        other.transform.parent = other.Slot.transform;

        return true;
    }

    /// <summary>
    /// Determines whether this instance is matchable only use for CheckMatch
    /// </summary>
    /// <returns></returns>
    public bool IsMatchable()
    {
        // A chip is matchable only when neither its own block nor its slot's block forbids it; a
        // chip without a slot never matches.
        if (Block != null && !Block.IsChipMatchable())
        {
            return false;
        }

        if (Slot == null) // this case can zom zom cham cham some chip will be null
        {
            Debug.Log("Null con match the eo noa duoc");
            return false;
        }

        if (Slot.block != null && !Slot.block.IsChipMatchable())
        {
            return false;
        }

        return true;
    }

    public void SetNextItem(bool inheritedDropPath = false)
    {
        if (Slot == null)
        {
            return;
        }
        // A non-zero NextItemType means a match chose this chip to become a special chip, which is
        // created in the same slot at this position and then the type is reset.
        if (NextItemType != 0)
        {
            var special = Singleton<GameController>.Instance.GenerateSpecificChip(NextItemType, Slot, transform.position);
            // Lets the new special chip go on with the fall this chip had planned.
            if (inheritedDropPath)
            {
                special.DropPath.Clear();
                special.DropPath.AddRange(DropPath);
            }
            NextItemType = 0;

            GameObject effect = Singleton<GameController>.Instance.Pooler.InstanceEffectSpawnSpecialElement(transform.position);
            effect.SetActive(true);
        }
        else
        {
            // With no pending special chip the slot is simply emptied.
            Slot.chip = null;
        }
    }

    /// <summary>
    /// Drops this instance.
    /// </summary>
    /// <returns>The number of steps drop</returns>
    public int Drop(int belowChipDrop)
    {
        // An empty path means no fall: it returns 0 and leaves isDroping unchanged.
        if (DropPath.Count == 0)
        {
            return 0;
        }
        // Start ad point we drop
        DropPath.Insert(0, transform.position);
        // Step count including the start point. With 2 waypoints, stepGoUp is 3.
        int stepGoUp = DropPath.Count; // Include vertical and diagonal drop, we slow chip position have stop animation

        // Chips with a shorter path wait for the longer fall below them. With stepGoUp 3 and
        // belowChipDrop 5, the wait is 2 × TimeItemDropDiagonal.
        if (belowChipDrop > stepGoUp)
        {
            dropWaitingTime = (belowChipDrop - stepGoUp) * Singleton<GameController>.Instance.TimeItemDropDiagonal;
        }
        else
        {
            dropWaitingTime = 0;
        }

        // Chips higher in the same column start later, one timeWaitDrop per index.
        dropWaitingTime += indexDropInCol * Singleton<GameManager>.Instance.gameConfig.timeWaitDrop;

        startTime = Time.time;
        start = DropPath[0];
        destination = DropPath[1];
        curIndex = 1;
        distCovered = 0;
        fracJourney = 0;
        totalDistance = Vector3.Distance(start, destination);

        isDroping = true;

        // Gives the larger of the two counts (5 in the example above), so the caller can pass it
        // on as belowChipDrop for the chips above.
        return (stepGoUp > belowChipDrop ? stepGoUp : belowChipDrop); // Mean will return the higher step between the diagonal steps and the y steps
    }

    public void PlayHintAnim()
    {
        // Scales to 1.3 over 0.3 s and back, ping-ponging three times.
        hintLt = LeanTween.scale(gameObject, scaleMax, 0.3f).setLoopType(LeanTweenType.linear).setLoopPingPong(3);
    }
    public void CancelHint()
    {
        // Scale is set back to normal because a cancelled tween stops wherever it is.
        if (hintLt != null)
        {
            LeanTween.cancel(hintLt.id);
            transform.localScale = scaleNormal;
        }
    }

    /// <summary>
    /// enemy hoac shell hoac simple se cong vao score hoac ceam, topping chi cong vao ceam.
    /// </summary>
    public virtual void AddScore()
    {
        // Other categories, such as special chips, add no score here.
        switch (GetChipCategory())
        {
            case ChipCategory.Enemy:
                AddScoreEnemy();
                break;
            case ChipCategory.Topping:
                AddScoreTopping();
                break;
            case ChipCategory.SimpleChip:
                AddScoreSimpleChip();
                break;
        }
    }

    void AddScoreTopping()
    {
        SetScore(TypePoint.ToppingPoint, Singleton<GameManager>.Instance.gameConfig.toppingPoint);
    }

    void AddScoreSimpleChip()
    {
        SetScore(TypePoint.SimpleChipPoint, Singleton<GameManager>.Instance.gameConfig.simpleChipPoint);
        Singleton<GameController>.Instance.TotalElementsMatched++;
    }

    void AddScoreEnemy()
    {
        // Item types other than the four enemy types add no score.
        switch ((MasterChief.ChipType)Info.itemType)
        {
            case ChipType.Enemy1:
                SetScore(TypePoint.Enemy1Point, Singleton<GameManager>.Instance.gameConfig.enemy1Point);
                break;
            case ChipType.Enemy2:
                SetScore(TypePoint.Enemy2Point, Singleton<GameManager>.Instance.gameConfig.enemy2Point);
                break;
            case ChipType.Enemy3:
                SetScore(TypePoint.Enemy3Point, Singleton<GameManager>.Instance.gameConfig.enemy3Point);
                break;
            case ChipType.Enemy4:
                SetScore(TypePoint.Enemy4Point, Singleton<GameManager>.Instance.gameConfig.enemy4Point);
                break;
        }
    }

    void SetScore(TypePoint typeScore, int score)
    {
        Singleton<GameController>.Instance.TargetController.InscreaseScore(score);
        // Floating score text needs the slot's position, so Destroy must call AddScore before it
        // clears Slot.
        if (Slot != null)
        {
            var scoreItem = Singleton<GameController>.Instance.Pooler.InstantiateChipScoreText(Slot.transform.position);
            scoreItem.SetInfo((int)typeScore);
        }
    }

    public override void Destroy(bool isCalculateScore = false, bool destroyBySpecialItem = false)
    {
        // Score and the flight to a target both run before the cleanup below, while Info and Slot
        // are still valid.
        if (isCalculateScore)
        {
            AddScore();
            MoveItemToTarget();
        }
        
        // Chip types with a generation percent of 0 are listed in NonRegenerateChip, so they are
        // taken out of that list when destroyed.
        if (Singleton<GameController>.Instance.AllChipGenPercentDict[Info.itemType] == 0)
        {
            Singleton<GameController>.Instance.NonRegenerateChip.Remove(this);
        }

        // A block lying over the chip is destroyed along with it.
        if (Block != null)
        {
            Block.Destroy(true);
            Block = null;
        }

        // Must come before Slot is cleared, because SetNextItem needs the slot to spawn a special
        // chip or to empty it.
        SetNextItem();
        Slot = null;
        DropPath.Clear();
        indexDropInCol = 0;
        NextItemType = 0;
        transform.parent = null;

        // Simple chips hide, explode and return to the pooler after waitDestroy. The delayed
        // return only starts while the object is active.
        if (GetChipCategory() == ChipCategory.SimpleChip)
        {
            Show(false, true);
            if (gameObject.activeSelf)
            {
                StartCoroutine(DestroyChip());
            }

            Singleton<GameController>.Instance.Pooler.InstantiateExplosionChipSimple((ExplosionChipType)Info.itemType, transform.position);
        }
        else
        {
            // Special chips, enemies and toppings are taken out of RemaingSpecialChip. Enemies
            // wait for waitDestroy and set a 0.3 s TimeWaitEnemyDie; the rest go back to the
            // pooler at once.
            Singleton<GameController>.Instance.RemaingSpecialChip.Remove(this);
            if (GetChipCategory() == ChipCategory.Enemy)
            {
                if (gameObject.activeSelf)
                {
                    StartCoroutine(DestroyChip());
                    Singleton<GameController>.Instance.TimeWaitEnemyDie = 0.3f;
                }
            }
            else
            {
                FinishDestroyAnimation();
            }
        }
    }

    public void DestroyWithoutAnimation(bool inheritedDropPath = false)
    {
        // Same cleanup as Destroy but with no score, target flight, block handling or effects;
        // inheritedDropPath lets a spawned special chip take over this chip's fall.
        dropWaitTeleportTime = 0;
        SetNextItem(inheritedDropPath);
        if (Singleton<GameController>.Instance.AllChipGenPercentDict[Info.itemType] == 0)
        {
            Singleton<GameController>.Instance.NonRegenerateChip.Remove(this);
        }
        Slot = null;
        DropPath.Clear();
        indexDropInCol = 0;
        NextItemType = 0;
        transform.parent = null;
        FinishDestroyAnimation();
    }

    public void FinishDestroyAnimation()
    {
        Singleton<GameController>.Instance.Pooler.DestroyItem(this);
    }

    IEnumerator DestroyChip()
    {
        yield return waitDestroy;
        FinishDestroyAnimation();
    }

    public override void SetLayer(string name, int order)
    {
        base.SetLayer(name, order);

        // Order 3 marks the chip so that OnDisable resets its layer before it is reused.
        if (order == 3)
        {
            isRestLayer = true;
        }
    }

    private void MoveItemToTarget()
    {
        // Copies fly only when the level collects items, and never in the Score stage.
        if (!Singleton<GameController>.Instance.IsTargetItemCollect || Singleton<GameController>.Instance.Setting.gameStage == GameStage.Score)
        {
            return;
        }

        // The Normal stage uses only the first order, with a flat 2–5° arc; the other stages walk
        // orders 1 to 5 with 30–50° arcs.
        if (Singleton<GameController>.Instance.Setting.gameStage == GameStage.Normal)
        {
            if (Singleton<GameController>.Instance.dictTargetOrder1.ContainsKey(Info.itemType))
            {
                var itemChip = Singleton<GameController>.Instance.Pooler.InstantiateChip((MasterChief.ChipType)Info.itemType, transform.position);
                itemChip.SetInfo(new ItemInfo(1, Info.itemType));

                float firingAngle = UnityEngine.Random.Range(2f, 5f);
                ParabolaMovement.Instance.MoveParabola(itemChip.transform, transform.position, Singleton<GameController>.Instance.dictTargetOrder1[Info.itemType].position,
              firingAngle, Singleton<GameManager>.Instance.gameConfig.speedMoveTarget, 0, false, () =>
              {
                  // When the flight ends, the copy goes back to the pooler and the shared event
                  // reports which item type arrived.
                  Singleton<GameController>.Instance.Pooler.DestroyItem(itemChip);
                  completedMoveTargetEvent.Type = Info.itemType;
                  EventManager.Instance.Raise(completedMoveTargetEvent);
              });
            }
        }
        else
        {
            // In the walk, the first order that contains the type gets the flight. Reaching a
            // non-empty order equal to IndexOrder stops the walk: with IndexOrder 2, a type found
            // only in order 3 flies nowhere while order 2 still has entries.
            if (Singleton<GameController>.Instance.dictTargetOrder1.ContainsKey(Info.itemType))
            {
                var itemChip = Singleton<GameController>.Instance.Pooler.InstantiateChip((MasterChief.ChipType)Info.itemType, transform.position);
                itemChip.SetInfo(new ItemInfo(1, Info.itemType));

                float firingAngle = UnityEngine.Random.Range(30f, 50f);
                ParabolaMovement.Instance.MoveParabola(itemChip.transform, transform.position, Singleton<GameController>.Instance.dictTargetOrder1[Info.itemType].position,
              firingAngle, Singleton<GameManager>.Instance.gameConfig.speedMoveTarget, 0, false, () =>
              {
                  Singleton<GameController>.Instance.Pooler.DestroyItem(itemChip);
                  completedMoveTargetEvent.Type = Info.itemType;
                  EventManager.Instance.Raise(completedMoveTargetEvent);
              });
            }
            else if (Singleton<GameController>.Instance.dictTargetOrder1.Count > 0 && Singleton<GameController>.Instance.IndexOrder == 1)
            {
                return;
            }
            else if (Singleton<GameController>.Instance.dictTargetOrder2.ContainsKey(Info.itemType))
            {
                var itemChip = Singleton<GameController>.Instance.Pooler.InstantiateChip((MasterChief.ChipType)Info.itemType, transform.position);
                itemChip.SetInfo(new ItemInfo(1, Info.itemType));

                float firingAngle = UnityEngine.Random.Range(30f, 50f);
                ParabolaMovement.Instance.MoveParabola(itemChip.transform, transform.position, Singleton<GameController>.Instance.dictTargetOrder2[Info.itemType].position,
              firingAngle, Singleton<GameManager>.Instance.gameConfig.speedMoveTarget, 0, false, () =>
              {
                  Singleton<GameController>.Instance.Pooler.DestroyItem(itemChip);
                  completedMoveTargetEvent.Type = Info.itemType;
                  EventManager.Instance.Raise(completedMoveTargetEvent);
              });
            }
            else if (Singleton<GameController>.Instance.dictTargetOrder2.Count > 0 && Singleton<GameController>.Instance.IndexOrder == 2)
            {
                return;
            }
            else if (Singleton<GameController>.Instance.dictTargetOrder3.ContainsKey(Info.itemType))
            {
                var itemChip = Singleton<GameController>.Instance.Pooler.InstantiateChip((MasterChief.ChipType)Info.itemType, transform.position);
                itemChip.SetInfo(new ItemInfo(1, Info.itemType));

                float firingAngle = UnityEngine.Random.Range(30f, 50f);
                ParabolaMovement.Instance.MoveParabola(itemChip.transform, transform.position, Singleton<GameController>.Instance.dictTargetOrder3[Info.itemType].position,
              firingAngle, Singleton<GameManager>.Instance.gameConfig.speedMoveTarget, 0, false, () =>
              {
                  Singleton<GameController>.Instance.Pooler.DestroyItem(itemChip);
                  completedMoveTargetEvent.Type = Info.itemType;
                  EventManager.Instance.Raise(completedMoveTargetEvent);
              });
            }
            else if (Singleton<GameController>.Instance.dictTargetOrder3.Count > 0 && Singleton<GameController>.Instance.IndexOrder == 3)
            {
                return;
            }
            else if (Singleton<GameController>.Instance.dictTargetOrder4.ContainsKey(Info.itemType))
            {
                var itemChip = Singleton<GameController>.Instance.Pooler.InstantiateChip((MasterChief.ChipType)Info.itemType, transform.position);
                itemChip.SetInfo(new ItemInfo(1, Info.itemType));

                float firingAngle = UnityEngine.Random.Range(30f, 50f);
                ParabolaMovement.Instance.MoveParabola(itemChip.transform, transform.position, Singleton<GameController>.Instance.dictTargetOrder4[Info.itemType].position,
              firingAngle, Singleton<GameManager>.Instance.gameConfig.speedMoveTarget, 0, false, () =>
              {
                  Singleton<GameController>.Instance.Pooler.DestroyItem(itemChip);
                  completedMoveTargetEvent.Type = Info.itemType;
                  EventManager.Instance.Raise(completedMoveTargetEvent);
              });
            }
            else if (Singleton<GameController>.Instance.dictTargetOrder4.Count > 0 && Singleton<GameController>.Instance.IndexOrder == 4)
            {
                return;
            }
            else if (Singleton<GameController>.Instance.dictTargetOrder5.ContainsKey(Info.itemType))
            {
                var itemChip = Singleton<GameController>.Instance.Pooler.InstantiateChip((MasterChief.ChipType)Info.itemType, transform.position);
                itemChip.SetInfo(new ItemInfo(1, Info.itemType));

                float firingAngle = UnityEngine.Random.Range(30f, 50f);
                ParabolaMovement.Instance.MoveParabola(itemChip.transform, transform.position, Singleton<GameController>.Instance.dictTargetOrder5[Info.itemType].position,
              firingAngle, Singleton<GameManager>.Instance.gameConfig.speedMoveTarget, 0, false, () =>
              {
                  Singleton<GameController>.Instance.Pooler.DestroyItem(itemChip);
                  completedMoveTargetEvent.Type = Info.itemType;
                  EventManager.Instance.Raise(completedMoveTargetEvent);
              });
            }
        }
    }
    
    /// <summary>
    /// Executes the combo candy.
    /// </summary>
    /// <param name="isActiveByPlayer"></param>
    /// <returns></returns>          
    public virtual IEnumerator ExcuteComboCandy(bool isActiveByPlayer, Slot slotSecond)
    {
        // The combo hooks below are empty by default and yield one frame; special chips override
        // the ones they support, as BombChip does with ExcuteComboWrapWrap.
        yield return 0;
    }

    /// <summary>
    /// Executes the combo striped wrap.
    /// </summary>
    /// <param name="isActiveByPlayer"></param>
    /// <param name="slotSpecialSecond"></param>
    /// <returns></returns>
    public virtual IEnumerator ExcuteComboStripedWrap(bool isActiveByPlayer, Slot slotSpecialSecond)
    {
        yield return 0;
    }

    /// <summary>
    /// Executes the combo wrap wrap.
    /// </summary>
    /// <param name="isActiveByPlayer"></param>
    /// <param name="slotSpecialSecond"></param>
    /// <returns></returns>
    public virtual IEnumerator ExcuteComboWrapWrap(bool isActiveByPlayer, Slot slotSpecialSecond)
    {
        yield return 0;
    }

    /// <summary>
    /// Executes the combo rainbow wrap.
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator ExcuteComboRainbowWrap(bool isActiceByPlayer)
    {
        yield return 0;
    }

    /// <summary>
    /// Executes the combo rainbow striped rainbow.
    /// </summary>
    /// <param name="isActiceByPlayer"></param>
    /// <returns></returns>
    public virtual IEnumerator ExcuteComboRainbowStripedRainbow(bool isActiceByPlayer)
    {
        yield return 0;
    }

    /// <summary>
    /// Executes the combo rainbow.
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator ExcuteComboRainbow()
    {
        yield return 0;
    }
}
