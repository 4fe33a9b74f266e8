/*
 * Represents a board blocker that sits on a slot and takes one or more hits before it breaks.
 * Break counts down a hit counter, swapping in damage sprites, and on the last hit calls Destroy.
 * Destroy plays the effect, optionally scores and sends a copy flying to its target icon, then
 * detaches from the slot and returns to the pool. Inspector flags answer the board's queries about
 * whether chips may swap, drop, be contained or match on this block.
 */
using System.Collections.Generic;
using MasterChief;
using UnityEngine;

public class Block : Item, IBlock
{
    /// <summary>
    /// Hits needed to break; Reset and OnEnable copy it into curBreakTime, which Break counts down.
    /// </summary>
    [SerializeField] private int totalBreakTime;
    private int curBreakTime;
    [SerializeField] private bool canContainChip;
    [SerializeField] private bool canChipSwap;
    [SerializeField] private bool canChipDrop;
    [SerializeField] private bool breakByNeighbor;
    [SerializeField] private bool isChipMatchable;
    [SerializeField] private bool isStickToChip;
    [SerializeField] private bool isNotBreakByPreStartBooster;
    [SerializeField] private List<Sprite> brokenSpriteList;
    [SerializeField] private Sprite normalSprite;
    [SerializeField] [HideInInspector] private List<byte> chipCategoryList;

    public List<byte> ChipCategoryList { get => chipCategoryList; set => chipCategoryList = value; }

    /// <summary>
    /// Restores only the hit counter; OnEnable also restores the undamaged sprite.
    /// </summary>
    public void Reset()
    {
        curBreakTime = totalBreakTime;
    }

    /// <summary>
    /// The explosion effect and sound play first, while the block still has its board position.
    /// Scoring and the flying copy happen only when isCalculateScore is true, as Break requests.
    /// </summary>
    public override void Destroy(bool isCalculateScore = false, bool destroyBySpecialItem = false)
    {
        Singleton<GameController>.Instance.Pooler.InstantiateExplosionBlocker((ExplosionBlockerType)Info.itemType, transform.position);
        PlayAudio((ExplosionBlockerType)Info.itemType);

        if (isCalculateScore)
        {
            AddScore();
            MoveItemToTarget();
        }

        if (Slot != null)
        {
            // An enemy chip sharing the slot is sent back to its default position once the block
            // on it is gone.
            if (Slot.chip != null && Slot.chip.GetChipCategory() == ChipCategory.Enemy)
            {
                Slot.chip.GetComponent<Enemy>().MoveToDefaultPosition();
            }
            Slot.block = null;
        }
        // Unparented before pooling so it is no longer a child of the slot when handed back to the
        // pool.
        transform.parent = null;

        Singleton<GameController>.Instance.Pooler.DestroyItem(this);

        // The tutorial event fires only when this flag has been cleared elsewhere, and once until
        // it is cleared again; the level sent is currentPlayLevel plus one.
        if(!Helper.isBreakBlockerFinished)
        {
            Helper.isBreakBlockerFinished = true;
            TutorialEvent tutorialEvent = new TutorialEvent();
            tutorialEvent.Level = Singleton<GameManager>.Instance.currentPlayLevel + 1;
            EventManager.Instance.Raise(tutorialEvent);
        }
    }

    /// <summary>
    /// Locked and Cream blocks give no points; any other type adds gameConfig.blockPoint and shows
    /// a score popup at the block.
    /// </summary>
    public virtual void AddScore()
    {
        if(Info.itemType == (byte)BlockType.Locked)
        {
            return;
        }
        else if(Info.itemType == (byte)BlockType.Cream)
        {
            return;
        }

        Singleton<GameController>.Instance.TargetController.InscreaseScore(Singleton<GameManager>.Instance.gameConfig.blockPoint);

        // SHOW TEXT SCORE
        ItemScore itemScore = Singleton<GameController>.Instance.Pooler.InstantiateChipScoreText(transform.position);
        itemScore.SetInfo(1);
    }

    /// <summary>
    /// Exchanges the two blocks' slot references. A block stuck to its chip keeps its current
    /// parent, and any other block is reparented under its new slot.
    /// </summary>
    public void Swap(Block other)
    {
        Slot tempSlot = this.Slot;
        this.Slot = other.Slot;
        other.Slot = tempSlot;
        if (!isStickToChip)
        {
            this.transform.parent = this.Slot.transform;
        }

        if (!other.isStickToChip)
        {
            other.transform.parent = other.Slot.transform;
        }
    }

    /// <summary>
    /// Returns the hits left after this one. Zero or less means the block was destroyed and its
    /// target advanced by one item.
    /// </summary>
    public int Break()
    {
        Singleton<GameController>.Instance.Pooler.InstantiateExplosionBlocker((ExplosionBlockerType)Info.itemType, transform.position);
        PlayAudio((ExplosionBlockerType)Info.itemType);

        curBreakTime--;
        int result = curBreakTime;
        if (curBreakTime <= 0)
        {
            Destroy(true, false);

            // MAH Ô KHOÁ -> BROKEN ->  UPDATE TARGET 
            Singleton<GameController>.Instance.TargetController.UpdateTarget(2, TargetType, 1);
        }
        else
        {
            DoBreakAnimation();
        }
        return result;
    }

    /// <summary>
    /// From Break this runs only while at least one hit remains, so curBreakTime - 1 is 0 or more.
    /// With three hits and three damage sprites, the first Break leaves 2 and shows sprite 1, and
    /// the second leaves 1 and shows sprite 0. When the list is shorter than that, the last sprite
    /// is reused.
    /// </summary>
    public virtual void DoBreakAnimation()
    {
        if (curBreakTime - 1  < brokenSpriteList.Count)
        {
            _renderer.sprite = brokenSpriteList[curBreakTime - 1];
        }
        else
        {
            _renderer.sprite = brokenSpriteList[brokenSpriteList.Count - 1];
        }
    }

    public bool CanChipSwap()
    {
        return canChipSwap;
    }

    public bool CanChipDrop()
    {
        return canChipDrop;
    }

    /// <summary>
    /// Both the flag and a listed category are required; the category defaults to SimpleChip.
    /// </summary>
    public bool CanContainChip(ChipCategory chipCategory = ChipCategory.SimpleChip)
    {
        return canContainChip && chipCategoryList.Contains((byte)chipCategory);
    }

    public bool IsStickToChip()
    {
        return isStickToChip;
    }

    public bool IsBrokenByNeighbor()
    {
        return breakByNeighbor;
    }

    public bool IsChipMatchable()
    {
        return isChipMatchable;
    }

    public bool IsBlockNotBreakByPreStartBooster()
    {
        return isNotBreakByPreStartBooster;
    }

    private void Start()
    {
        // The completion event object is created once and reused by every flight this block
        // launches.
        completedMoveTargetEvent = new CompletedMoveTarget();
    }

    private void OnEnable()
    {
        curBreakTime = totalBreakTime;
        _renderer.sprite = normalSprite;
    }

    /// <summary>
    /// Only four explosion types have a sound, and any other type plays nothing. The block's item
    /// type byte is read directly as an ExplosionBlockerType here, in Destroy and in Break.
    /// </summary>
    private void PlayAudio(ExplosionBlockerType type)
    {
        switch (type)
        {
            case ExplosionBlockerType.Explosion_Ice:
                Singleton<AudioManager>.Instance.PlayIceBroken();
                break;
            case ExplosionBlockerType.Explosion_Jelly:
                Singleton<AudioManager>.Instance.PlayJellyBroken();
                break;
            case ExplosionBlockerType.Explosion_Brick:
                Singleton<AudioManager>.Instance.PlayBeeswaxBroken();
                break;
            case ExplosionBlockerType.Explosion_Brick2:
                Singleton<AudioManager>.Instance.PlayLidBroken();
                break;
            default:
                break;
        }
    }
    
    /// <summary>The block target a broken block counts towards: its own type, the cream target for a lock.</summary>
    private byte TargetType
    {
        get { return Info.itemType == (byte)BlockType.Locked ? (byte)BlockType.Cream : Info.itemType; }
    }

    private void MoveItemToTarget()
    {
        // Skipped while a target collect is running, in score stages, or once all targets are
        // finished.
        if (Singleton<GameController>.Instance.IsTargetItemCollect || Singleton<GameController>.Instance.Setting.gameStage == GameStage.Score
                               || Singleton<GameController>.Instance.IsFinishAllTargets)
        {
            return;
        }

        // A block flies to the icon of the target it counts towards.
        byte targetType = TargetType;
        // dictTargetOrder1 holds the icon positions registered by SimpleTargetExecutor. It drops a
        // type shortly after that target is filled, so later breaks of that type do not fly.
        if (Singleton<GameController>.Instance.dictTargetOrder1.ContainsKey(targetType))
        {
            // The flying item is a fresh pooled block, not this one, which Destroy returns to the
            // pool right after.
            Block itemBlock = Singleton<GameController>.Instance.Pooler.InstantiateBlock((BlockType)targetType, transform.position, null, null);
            itemBlock.SetInfo(new ItemInfo(2, targetType));

            // A random firing angle of 2 to 5 degrees staggers flights when several blocks break together.
            float firingAngle = Random.Range(2f, 5f);

            ParabolaMovement.Instance.MoveParabola(itemBlock.transform, transform.position, Singleton<GameController>.Instance.dictTargetOrder1[targetType].position, firingAngle, Singleton<GameManager>.Instance.gameConfig.speedMoveTarget, 0f, false, () =>
            {
                // On arrival the copy goes back to the pool before the shared event is raised with
                // the target type.
                Singleton<GameController>.Instance.Pooler.DestroyItem(itemBlock);

                //Update target
                completedMoveTargetEvent.Type = targetType;
                EventManager.Instance.Raise(completedMoveTargetEvent);
            });
        }
    }
}
