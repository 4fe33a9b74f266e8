/*
 * Moves chips one cell along a line of conveyor cells each turn. ConveyorController first calls
 * SetTarget to pick the neighbor in the belt's direction, CheckIsStartConveyor to see whether any
 * neighbor feeds in, and SetChipBeforConvey to take a snapshot of this slot's chip. Execute then
 * keeps that chip, destroys it, or hands it to the target slot and starts a move. FixedUpdate
 * drives the move by elapsed time until the chip lands, and then reloads the snapshot from this
 * slot's own chip. SlotTarget and the start and end flags are fields of the SpecialSlot base.
 */
using System.Collections;
using UnityEngine;

public class Conveyor : SpecialSlot
{
    private bool isMoving = false;
    private float startTime;
    private float totalDistance;
    private float distCovered;
    private float fracJourney;
    private Vector3 destination = Vector3.zero;
    private Vector3 start = Vector3.zero;
    private Rigidbody2D rigidBody;
    /// <summary>
    /// Snapshot of the chip this conveyor will move. An upstream conveyor writes into this slot's
    /// chip during the same pass, but this conveyor moves the snapshot, so a chip passed in is not
    /// moved twice.
    /// </summary>
    public Chip ChipBeforConvey { get; set; }

    private void FixedUpdate()
    {
        if (isMoving)
        {
            // Distance is elapsed time times speed, and the fraction is that distance over the
            // total. With speed 4 and a one-unit gap, 0.1 s in gives 0.4 of the way.
            distCovered = (Time.time - startTime) * Singleton<GameController>.Instance.MoveConveyorSpeed;
            fracJourney = distCovered / totalDistance;
            // Vector3.Lerp clamps the fraction to 1, so a frame that overshoots still lands
            // exactly on the destination.
            rigidBody.MovePosition(Vector3.Lerp(start, destination, fracJourney));
            // When the move is done, the chip is snapped and parented to the target slot. A start
            // conveyor has no feeder to refill its slot, so its slot and snapshot are cleared. Any
            // other conveyor reloads its snapshot from the chip its upstream neighbor wrote into
            // this slot.
            if (fracJourney >= 1f)
            {
                ChipBeforConvey.transform.position = SlotTarget.transform.position;
                ChipBeforConvey.transform.parent = SlotTarget.transform;
                if (IsStartConveyor)
                {
                    ChipBeforConvey = null;
                    Slot.chip = null;
                }
                SetChipBeforConvey(Slot);
                isMoving = false;
            }
        }
    }


    /// <summary>
    /// Marks this conveyor as a chain start when no neighbor points into it. Types other than the
    /// four conveyor directions leave IsStartConveyor unchanged.
    /// </summary>
    public void CheckIsStartConveyor()
    {
        switch (typeSlotSpecial)
        {
            case MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_BOTTOM:
                IsStartConveyor = IsCheckConveyorBottom();
                break;
            case MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_LEFT:
                IsStartConveyor = IsCheckConveyorLeft();
                break;
            case MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_RIGHT:
                IsStartConveyor = IsCheckConveyorRight();
                break;
            case MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_TOP:
                IsStartConveyor = IsCheckConveyorTop();
                break;
        }
    }

    /// <summary>
    /// A downward belt is fed by a top neighbor moving down, a right neighbor moving left or a left
    /// neighbor moving right, and any of these makes it not a start. The bottom neighbor is not
    /// checked because this belt feeds it.
    /// </summary>
    private bool IsCheckConveyorBottom()
    {
        Slot left = Slot.LeftNeighbor();
        Slot right = Slot.RightNeighbor();
        Slot top = Slot.TopNeighbor();

        if (top != null && top.specialSlot != null && top.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_BOTTOM
            || (right != null && right.specialSlot != null && right.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_LEFT)
            || left != null && left.specialSlot != null && left.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_RIGHT)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same test for a rightward belt: its feeders are a bottom neighbor moving up, a left neighbor
    /// moving right and a top neighbor moving down. The right neighbor is its target.
    /// </summary>
    private bool IsCheckConveyorRight()
    {
        Slot left = Slot.LeftNeighbor();
        Slot bottom = Slot.BottomNeighbor();
        Slot top = Slot.TopNeighbor();

        if (bottom != null && bottom.specialSlot != null && bottom.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_TOP
        || (left != null && left.specialSlot != null && left.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_RIGHT)
        || (top != null && top.specialSlot != null && top.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_BOTTOM))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Leftward belt: its feeders are a bottom neighbor moving up, a right neighbor moving left and
    /// a top neighbor moving down.
    /// </summary>
    private bool IsCheckConveyorLeft()
    {
        Slot bottom = Slot.BottomNeighbor();
        Slot right = Slot.RightNeighbor();
        Slot top = Slot.TopNeighbor();

        if (bottom != null && bottom.specialSlot != null && bottom.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_TOP
        || (right != null && right.specialSlot != null && right.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_LEFT)
        || (top != null && top.specialSlot != null && top.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_BOTTOM))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Upward belt: its feeders are a bottom neighbor moving up, a right neighbor moving left and a
    /// left neighbor moving right.
    /// </summary>
    private bool IsCheckConveyorTop()
    {
        Slot left = Slot.LeftNeighbor();
        Slot right = Slot.RightNeighbor();
        Slot bottom = Slot.BottomNeighbor();

        if (bottom != null && bottom.specialSlot != null && bottom.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_TOP
        || (right != null && right.specialSlot != null && right.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_LEFT)
        || (left != null && left.specialSlot != null && left.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_RIGHT))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The target is the neighbor in the belt's direction, kept only if that slot holds a special
    /// slot other than COLLECT_TOPPING. Otherwise it is null and this conveyor ends its chain. A
    /// non-null SlotTarget therefore has a non-null specialSlot, which later checks rely on.
    /// </summary>
    public void SetTarget()
    {
        switch (typeSlotSpecial)
        {
            case MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_BOTTOM:
                SlotTarget = Slot.BottomNeighbor();
                break;
            case MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_LEFT:
                SlotTarget = Slot.LeftNeighbor();
                break;
            case MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_RIGHT:
                SlotTarget = Slot.RightNeighbor();
                break;
            case MasterChief.TYPE_SLOT_SPECIAL.CONVEYOR_TOP:
                SlotTarget = Slot.TopNeighbor();
                break;
        }
        if (SlotTarget != null)
        {
            if (SlotTarget.specialSlot == null
            || (SlotTarget.specialSlot != null && SlotTarget.specialSlot.typeSlotSpecial == MasterChief.TYPE_SLOT_SPECIAL.COLLECT_TOPPING))
            {
                SlotTarget = null;
            }
        }
    }

    /// <summary>
    /// Runs one step. An end conveyor holding a special or blocked chip keeps it. A chip with no
    /// target, or one facing an end conveyor that holds such a chip, is destroyed. Otherwise the
    /// snapshot is written into the target slot and its move begins.
    /// </summary>
    public override IEnumerator Execute(Slot slot)
    {
        if (IsEndConveyorContainSpecialChip())
        {
            yield break;
        }
        if (IsCheckTargetContainSpecialChipOrNull())
        {
            DestroyChip(slot);
            yield break;
        }
        // This is written even when the snapshot is null, which clears the target slot's chip
        // reference for this pass.
        SlotTarget.chip = ChipBeforConvey;
        if (ChipBeforConvey == null)
        {
            //Khi kh có item trong slot trc thì set lại itei cũ
            SetChipBeforConvey(slot);
            yield break;
        }
        ChipBeforConvey.Slot = SlotTarget;
        SetUpBeforMoveConveyor();
    }

    /// <summary>
    /// A chip counts as special when it is not a SimpleChip or when it carries a Block.
    /// </summary>
    private bool IsEndConveyorContainSpecialChip()
    {
        if (IsEndConveyor && ChipBeforConvey != null)
        {
            if (ChipBeforConvey.GetChipCategory() != MasterChief.ChipCategory.SimpleChip || ChipBeforConvey.Block != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when there is no target, or when the target is an end conveyor already holding a
    /// special or blocked chip. The specialSlot access is reached only for a non-null target, which
    /// SetTarget keeps only when it has one.
    /// </summary>
    private bool IsCheckTargetContainSpecialChipOrNull()
    {
        // An end conveyor that holds no chip (e.g. its chip was destroyed) takes this chip.
        if (SlotTarget == null || (SlotTarget.specialSlot.IsEndConveyor && SlotTarget.chip != null && (SlotTarget.chip.GetChipCategory() != MasterChief.ChipCategory.SimpleChip || SlotTarget.chip.Block != null)))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Plays explosion and destroy effects at this conveyor's position, then detaches the chip from
    /// its slot, drop path and parent. The item type is cast directly to an explosion type, so the
    /// two enums must line up.
    /// </summary>
    private void DestroyChip(Slot slot)
    {
        //phá hủy nguyên liệu
        if (ChipBeforConvey != null)
        {
            ChipBeforConvey.Slot = null;
            Singleton<GameController>.Instance.Pooler.InstantiateExplosionChipSimple((MasterChief.ExplosionChipType)ChipBeforConvey.Info.itemType, this.transform.position);
            Singleton<GameController>.Instance.Pooler.InstanceEffectDestroyElement(this.transform.position);
            ChipBeforConvey.DropPath.Clear();
            ChipBeforConvey.FinishDestroyAnimation();
            ChipBeforConvey.transform.parent = null;
        }
        // A start conveyor has no feeder, so its slot is emptied. Other conveyors keep whatever
        // chip upstream wrote there, and the snapshot then picks it up.
        if (IsStartConveyor)
        {
            slot.chip = null;
        }
        SetChipBeforConvey(slot);
    }

    public void SetChipBeforConvey(Slot slot)
    {
        ChipBeforConvey = slot.chip;
    }

    /// <summary>
    /// Records the start time and the endpoints that FixedUpdate interpolates between. The move
    /// starts from this conveyor's position rather than the chip's, and it drives the chip's own
    /// Rigidbody2D.
    /// </summary>
    private void SetUpBeforMoveConveyor()
    {
        startTime = Time.time;
        start = transform.position;
        rigidBody = ChipBeforConvey.rigidBody;
        destination = SlotTarget.transform.position;
        distCovered = 0;
        fracJourney = 0;
        totalDistance = Vector3.Distance(start, destination);
        isMoving = true;
    }
}
