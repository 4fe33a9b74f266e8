/*
 * Represents one grid cell, which holds up to one chip, block, obstacle and special slot, and
 * finds straight matches through that cell. FindMatches starts a one-axis recursive walk from this
 * cell through the neighbor lookups, which ask GameController for the slot at a column and row; it
 * collects chips of the same type family and assigns a combine shape from the run lengths. For
 * falling, SetItemDropTarget asks GetDropTarget for the farthest reachable cell, and GetDropTarget
 * records every step in the moving chip's DropPath. Breaking clears layered contents from the top
 * down and reports to the target controller. Awake must run before SetLayer because SetLayer
 * writes to the renderer that Awake fetches, and Init and SetBorder read row and col, so those
 * fields must be set before either is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents a tile on the map.
/// </summary>
public class Slot : MonoBehaviour
{
    /// Constants.
    private const int MAX_COUNTED_NODES = 9; // If you count more than 3 in each direction, there will be a max of 9 overlapping nodes in diagonal configuration.
    public bool isPreviewingPathClear;
    public bool isNotCheckFirstBottom;
    /// <summary>
    /// Row on the map
    /// </summary>
    [HideInInspector]
    public int row;
    /// <summary>
    /// Column on the map
    /// </summary>
    [HideInInspector]
    public int col;
    /// <summary>
    /// Sprites of border.
    /// </summary>
    [SerializeField]
    public List<SpriteRenderer> borders;
    /// <summary>
    /// Indexed from 0 to 8 by the four border methods, so it needs at least nine sprites.
    /// </summary>
    [SerializeField]
    private List<Sprite> borderSpriteList;
    /// <summary>
    /// Each slot have a base...
    /// </summary>
    public Chip chip;
    /// <summary>
    /// A block whose IsStickToChip is true travels with the chip when the chip drops or is swapped,
    /// and it moves to the chip's new slot.
    /// </summary>
    public Block block;
    /// <summary>
    /// An obstacle whose IsChipCanDropThrough is true lets falling chips pass through this cell but
    /// never lets them stop here. Any other obstacle stops a fall.
    /// </summary>
    public Obstacle obstacle;
    public SpecialSlot specialSlot;
    public GameObject highlight;
    /// <summary>
    /// Init writes the checkerboard background to this serialized renderer, but SetLayer uses the
    /// render property, which is fetched in Awake.
    /// </summary>
    [SerializeField]
    private SpriteRenderer _renderer;
    /// <summary>
    /// Init picks oddBG or evenBG from the parity of col + row.
    /// </summary>
    [SerializeField]
    private Sprite oddBG;
    [SerializeField]
    private Sprite evenBG;

    /// <summary>
    /// Assigned in Awake from this object's SpriteRenderer. SetLayer dereferences it.
    /// </summary>
    public SpriteRenderer render { get; set; }

    /// Private variables.
    /// <summary>
    /// Discovered nodes in a horizontal direction.
    /// </summary>
    private List<Item> countedNodesH = new List<Item>(MAX_COUNTED_NODES);
    /// <summary>
    /// The vertical counterpart of countedNodesH. Both lists are fields reused by every FindMatches
    /// call on this slot and cleared at its start. MAX_COUNTED_NODES only sets their starting
    /// capacity, and the lists grow past it if a run is longer.
    /// </summary>
    private List<Item> countedNodesV = new List<Item>(MAX_COUNTED_NODES);
    /// <summary>
    /// Called to setup this cell.
    /// </summary>
    private void Awake() 
    {
        // Caches the component so that sorting-layer changes do not look it up again.
        render = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
    }

    /// <summary>
    /// Goes around neighbors to find all sprites that can match.
    /// Neighbors can be ignored if they are not matchable, they are currently being swapped,
    /// or they were already discovered.
    /// </summary>
    /// <returns> Combine object containing the matched items </returns>
    public Combine FindMatches(MasterChief.FindDirection direction = MasterChief.FindDirection.Both, int matches = 3)
	{
        // Returns null, and takes no Combine from the pool, when the cell is empty, the chip is
        // not matchable, or the chip is neither a simple chip nor a special chip.
        if (this.chip == null || !this.chip.IsMatchable() 
            || (this.chip.GetChipCategory() != MasterChief.ChipCategory.SimpleChip && this.chip.GetChipCategory() != MasterChief.ChipCategory.SpeicialChip))
        {
            return null;
        }
        // Clear the discovered nodes for the new search.
        countedNodesH.Clear();
        countedNodesV.Clear();

        // The combine is pooled and taken before any searching. When a matchable chip finds no
        // qualifying run, it is still returned, with only Key set.
        Combine combine = GameController.Instance.CombinePool.Get();
        combine.Key = this.chip;
        // Start seaching for nodes in each valid direction.

		if (direction != MasterChief.FindDirection.Vertical)
		{
			// The walk starts at this slot, so the key chip itself is the first entry and counts
			// toward the run. For example, a row of three matching chips gives a count of 3.
			countedNodesH = FindMoreMatches(chip.Info.itemType, countedNodesH, MasterChief.FindDirection.Horizontal);
		}

		// Runs shorter than matches are discarded. With the default of 3, two neighbors of the
		// same type give a count of 2, and the list is cleared so it adds nothing to the merged
		// result.
		if (countedNodesH.Count < matches)
		{
			countedNodesH.Clear();
		}
		else
		{
            // An exact-length run gets the plain None shape. Longer runs are shaped below.
            if (countedNodesH.Count == matches)
            {
                combine.Shape = MasterChief.CombineShape.None;
            }
			
			// A horizontal run of exactly four picks the StraightFour…Ver shape for the key's item
			// type, because index 0 is the key chip. Item types outside the six listed cases leave
			// the shape as it was.
			if (countedNodesH.Count == 4)
			{
                
				switch (countedNodesH[0].Info.itemType)
				{
					case (int)MasterChief.ItemType.Cheese:
                        combine.Shape = MasterChief.CombineShape.StraightFourCheeseVer;
						break;
					case (int)MasterChief.ItemType.Chocolate:
                        combine.Shape = MasterChief.CombineShape.StraightFourChocolateVer;
						break;
					case (int)MasterChief.ItemType.Egg:
                        combine.Shape = MasterChief.CombineShape.StraightFourEggVer;
						break;
					case (int)MasterChief.ItemType.Water:
                        combine.Shape = MasterChief.CombineShape.StraightFourWaterVer;
						break;
					case (int)MasterChief.ItemType.Milk:
                        combine.Shape = MasterChief.CombineShape.StraightFourMilkVer;
						break;
					case (int)MasterChief.ItemType.Flour:
                        combine.Shape = MasterChief.CombineShape.StraightFourFlourVer;
						break;
					default:
						break;
				}
			}
			// Five or more in the row gives StraightFive.
			if (countedNodesH.Count > 4)
			{
                combine.Shape = MasterChief.CombineShape.StraightFive;
			}
		}

		// The vertical pass runs second, so any shape it sets replaces the one from the horizontal
		// pass.
		if (direction != MasterChief.FindDirection.Horizontal)
		{
			countedNodesV = FindMoreMatches(chip.Info.itemType, countedNodesV, MasterChief.FindDirection.Vertical);
		}

		if (countedNodesV.Count < matches)
		{
			countedNodesV.Clear();
		}
		else
		{
            if (countedNodesV.Count == matches)
            {
                // Sets None only when the current shape value is below zero. Otherwise the shape
                // set by the horizontal pass is kept.
                combine.Shape = combine.Shape < 0 ? MasterChief.CombineShape.None : combine.Shape;
            }
			
			if (countedNodesV.Count == 4)
			{
                // A vertical run of exactly four overrides the horizontal result with the
                // StraightFour…Hor shape for the same item type.
                switch (countedNodesV[0].Info.itemType)
				{
					case (int)MasterChief.ItemType.Cheese:
                        combine.Shape = MasterChief.CombineShape.StraightFourCheeseHor;
						break;
					case (int)MasterChief.ItemType.Chocolate:
                        combine.Shape = MasterChief.CombineShape.StraightFourChocolateHor;
						break;
					case (int)MasterChief.ItemType.Egg:
                        combine.Shape = MasterChief.CombineShape.StraightFourEggHor;
						break;
					case (int)MasterChief.ItemType.Water:
                        combine.Shape = MasterChief.CombineShape.StraightFourWaterHor;
						break;
					case (int)MasterChief.ItemType.Milk:
                        combine.Shape = MasterChief.CombineShape.StraightFourMilkHor;
						break;
					case (int)MasterChief.ItemType.Flour:
                        combine.Shape = MasterChief.CombineShape.StraightFourFlourHor;
						break;
					default:
						break;
				}
			}
			if (countedNodesV.Count > 4)
			{
                // Replaces the shape with StraightFive only when its byte value is below 25, and
                // keeps shapes at 25 or above. The unconditional check further down can still
                // force StraightFive afterwards.
                combine.Shape = (byte)combine.Shape < 25 ? MasterChief.CombineShape.StraightFive : combine.Shape;
			}
		}
		// When both axes reach the required length, a T shape for the key's type replaces every
		// earlier choice. For example, a row of 3 and a column of 4 through the key gives the T
		// shape, not a straight four.
		if (countedNodesH.Count >= matches && countedNodesV.Count >= matches)
		{
            switch (countedNodesH[0].Info.itemType)
			{
				case (int)MasterChief.ItemType.Cheese:
                    combine.Shape = MasterChief.CombineShape.TShapeCheese;
					break;
				case (int)MasterChief.ItemType.Chocolate:
                    combine.Shape = MasterChief.CombineShape.TShapeChocolate;
					break;
				case (int)MasterChief.ItemType.Egg:
                    combine.Shape = MasterChief.CombineShape.TShapeEgg;
					break;
				case (int)MasterChief.ItemType.Water:
                    combine.Shape = MasterChief.CombineShape.TShapeWater;
					break;
				case (int)MasterChief.ItemType.Milk:
                    combine.Shape = MasterChief.CombineShape.TShapeMilk;
					break;
				case (int)MasterChief.ItemType.Flour:
                    combine.Shape = MasterChief.CombineShape.TShapeFlour;
					break;
				default:
					break;
			}
		}
        // Applied last, so any run longer than four wins over a T shape. For example, a row of 5
        // crossing a column of 3 ends as StraightFive.
        if (countedNodesH.Count > 4 || countedNodesV.Count > 4)
        {
            combine.Shape = MasterChief.CombineShape.StraightFive;
        }
        // The vertical hits are appended to the horizontal list, and that merged field list is
        // what goes into the combine.
        countedNodesH.AddRange(countedNodesV);

        // Both lists are empty here, so the combine is returned with a key but no items.
        if (countedNodesH.Count == 0)
            return combine;

        combine.SetItems(countedNodesH);

		return combine;
	}

    /// <summary>
    /// A recursive function that starts firstly in the left-most direction.
    /// Then it continues to go right, up, and down.
    /// </summary>
    /// <param name="chipType"> The type of this chip. </param>
    /// <param name="countedNodes"> A reference to the current list of discovered nodes. </param>
    /// <returns></returns>
    private List<Item> FindMoreMatches(int chipType, List<Item> countedNodes, MasterChief.FindDirection direction)
    {
        // Sanity check: Tile must not be null, and must be the same sprite.
        // Add it to list, then call recursively across orthagonal neighbors. 
        if (this.chip == null)
        {
            // An empty cell ends this branch of the walk without adding anything.
            return countedNodes;
        }
        // Two item types belong to the same family when they differ by exactly 0, 6, 12 or 18 in
        // either direction. With chipType 3, types 3, 9, 15 and 21 match; type 27 differs by 24
        // and does not.
        if (this.chip.Info.itemType == chipType || this.chip.Info.itemType == chipType + 6 || this.chip.Info.itemType == chipType + 12 || this.chip.Info.itemType == chipType + 18
            || this.chip.Info.itemType - 6 == chipType || this.chip.Info.itemType - 12 == chipType || this.chip.Info.itemType - 18 == chipType
            || this.chip.Info.itemType + 6 == chipType || this.chip.Info.itemType + 12 == chipType || this.chip.Info.itemType + 18 == chipType)
            {
            // The Contains check is what ends the recursion: each slot walks both ways, so a
            // neighbor would otherwise walk straight back. Chips that are not matchable, or that
            // have no Slot, stop the run at this cell.
            if (!countedNodes.Contains(this.chip) && this.chip.IsMatchable() && this.chip.Slot != null)
            {
                if (!countedNodes.Contains(this.chip))
                {
                    countedNodes.Add(this.chip);
                }
                // Only one axis is walked per call, so bends such as L shapes are found only by
                // combining two separate passes in FindMatches. Rows grow upward, because Top is
                // row + 1.
                if (direction == MasterChief.FindDirection.Vertical)
                {
                    if (this.TopNeighbor() != null)
                    {
                        // The same list is passed on and returned through every recursive call.
                        // For a column at rows 4, 5 and 6 with the key at 5, the walk adds 5, then
                        // 6, stops at 7, and then adds 4, for a count of 3.
                        countedNodes = this.TopNeighbor().FindMoreMatches(chipType, countedNodes, MasterChief.FindDirection.Vertical);
                    }
                    if (this.BottomNeighbor() != null)
                    {
                        countedNodes = this.BottomNeighbor().FindMoreMatches(chipType, countedNodes, MasterChief.FindDirection.Vertical);
                    }
                }
                else if (direction == MasterChief.FindDirection.Horizontal)
                {
                    if (this.LeftNeighbor() != null)
                    {
                        countedNodes = this.LeftNeighbor().FindMoreMatches(chipType, countedNodes, MasterChief.FindDirection.Horizontal);
                    }
                    if (this.RightNeighbor() != null)
                    {
                        countedNodes = this.RightNeighbor().FindMoreMatches(chipType, countedNodes, MasterChief.FindDirection.Horizontal);
                    }
                }
            }
        }

        // A slot whose chip is outside the family returns the list unchanged, which ends the run
        // on that side.
        return countedNodes;
    }
    /// <summary>
    /// Takes item from the slot and drops them as low as possible.
    /// </summary>
    /// <returns> Distance covered (in number of slot units). </returns>
    public int SetItemDropTarget(MasterChief.DropDirection dropDirection)
    {
        // Slot invalid.
        if (this.chip == null || this.obstacle != null)
        {
            // There is nothing to move from an empty cell, and a chip sitting under an obstacle is
            // not moved.
            return 0;
        }

        // Ignore if this item cannot be dropped.
        if (!this.chip.IsMovable())
        {
            return 0;
        }

        // The distance we end up dropping in slots.
        // Get farthest vertical slot this can drop into.
        Slot target = this.GetDropTarget(dropDirection, this.chip);
        // Zero means the chip stays where it is.
        if (target == null)
        {
            return 0;
        }

        // The distance is the number of entries in DropPath, including any that were present
        // before GetDropTarget appended this fall's steps.
        int distance = this.chip.DropPath.Count;
        // Set this new slot's (more specffically (target)) item as this item.
        target.chip = this.chip;
        // The chip is linked to its new slot before this slot drops its own reference at the end.
        // Reordering these steps would lose the chip.
        this.chip.Slot = target;
        // Only a sticky block follows the chip. Any other block stays in this slot.
        if (this.block != null && this.block.IsStickToChip())
        {
            target.block = this.block;
            this.block.Slot = target;
            this.block = null;
        }

        // Make this item a child of the tile it is going into.
#pragma warning disable CS0618 // Type or member is obsolete
        target.chip.transform.parent = target.transform;
#pragma warning restore CS0618 // Type or member is obsolete

        // No more item here...
        this.chip = null;

        return distance;
    }
    /// <summary>
    /// Returns the next cell one step along a fall from curTarget, or null. Bottom looks only
    /// straight down. Left and Right prefer straight down and otherwise try a diagonal, with Left
    /// trying bottom-left first and Right trying bottom-right first.
    /// </summary>
    private Slot GetNextDropTarget(Slot curTarget, MasterChief.DropDirection dropDirection)
    {
        Slot dropTarget = null;
        if (dropDirection == MasterChief.DropDirection.Bottom)
        {
            dropTarget = curTarget.BottomNeighbor();
        }
        else if (dropDirection == MasterChief.DropDirection.Left)
        {
            // Straight down is taken only when IsCheckPermisionMoveBottom finds an open landing
            // cell further down the column.
            if (IsCheckPermisionMoveBottom(curTarget))
            {
                dropTarget = curTarget.BottomNeighbor();
            }
            if (dropTarget == null || dropTarget.CanGoThrough() == false)
            {
                // Chips never move diagonally out of a cell that has an obstacle.
                if (curTarget.obstacle == null)
                {
                    if (IsCheckDropLeftOrRight(curTarget, curTarget.LeftNeighbor()))
                    {
                        // The bottom-left diagonal is allowed only when IsCheckDropLeftOrRight
                        // accepts the left neighbor.
                        if (dropTarget == null || dropTarget.CanGoThrough() == false)
                        {
                            dropTarget = curTarget.BottomLeftNeighbor();
                        }
                    }
                    if (IsCheckDropLeftOrRight(curTarget, curTarget.RightNeighbor()))
                    {
                        // This check matters because bottom-left may already have been chosen.
                        // Bottom-right is taken only if that choice is missing or blocked.
                        if (dropTarget == null || dropTarget.CanGoThrough() == false)
                        {
                            dropTarget = curTarget.BottomRightNeighbor();
                        }
                    }
                    // A diagonal step may not land on any obstacle, including one that chips can
                    // pass through.
                    if (dropTarget != null && dropTarget.obstacle != null)
                    {
                        dropTarget = null;
                    }
                }
            }
        }
        else if (dropDirection == MasterChief.DropDirection.Right)
        {
            if (IsCheckPermisionMoveBottom(curTarget))
            {
                dropTarget = curTarget.BottomNeighbor();
            }
            if (dropTarget == null || dropTarget.CanGoThrough() == false)
            {
                if (curTarget.obstacle == null)
                {
                    if (IsCheckDropLeftOrRight(curTarget, curTarget.RightNeighbor()))
                    {
                        if (dropTarget == null || dropTarget.CanGoThrough() == false)
                        {
                            dropTarget = curTarget.BottomRightNeighbor();
                        }
                    }
                    if (IsCheckDropLeftOrRight(curTarget, curTarget.LeftNeighbor()))
                    {
                        if (dropTarget == null || dropTarget.CanGoThrough() == false)
                        {
                            dropTarget = curTarget.BottomLeftNeighbor();
                        }
                    }
                    if (dropTarget != null && dropTarget.obstacle != null)
                    {
                        dropTarget = null;
                    }
                }
            }
        }
        // A final filter: every result must pass CanGoThrough, or the step is rejected.
        if (dropTarget != null && dropTarget.CanGoThrough() == false)
        {
            dropTarget = null;
        }
        return dropTarget;
    }
    /// <summary>
    /// Gets the bottom most slot an item can fit in.
    /// </summary>
    /// <returns> The cloest tile an item can go in. </returns>
    public Slot GetDropTarget(MasterChief.DropDirection dropDirection, Chip _chip, bool isFromGeneratedSlot = false)
    {
        // target is the farthest cell reached, and lastMoveSlot is the farthest one without an
        // obstacle. obstacleCount counts the pass-through obstacle cells passed since
        // lastMoveSlot.
        Slot target = null;
        Slot lastTarget = null;
        Slot lastMoveSlot = null;
        int obstacleCount = 0;
        // A generated item starts its path at this cell itself, if the cell is passable. Otherwise
        // the walk starts one step beyond it.
        if (isFromGeneratedSlot)
        {
            if (CanGoThrough())
            {
                lastTarget = this;
            }
        }
        else
        {
            lastTarget = GetNextDropTarget(this, dropDirection);
        }
        // Follows GetNextDropTarget step by step and appends each cell's position to the chip's
        // DropPath.
        while (lastTarget != null && (lastTarget.obstacle == null
            || (lastTarget.obstacle != null && lastTarget.obstacle.IsChipCanDropThrough())))
        {
            target = lastTarget;
            if (target.obstacle == null)
            {
                lastMoveSlot = target;
                obstacleCount = 0;
            }
            else
            {
                obstacleCount++;
            }
            _chip.DropPath.Add(target.transform.position);
            lastTarget = GetNextDropTarget(lastTarget, dropDirection);
        }
        
        // A chip must not come to rest inside a pass-through obstacle. For example, with a path A,
        // B, C where B and C hold such obstacles, DropPath holds A, B and C and obstacleCount is
        // 2, so target becomes A and two positions are removed. If no obstacle-free cell was
        // passed, target becomes null.
        if (target != null && target.obstacle != null && target.obstacle.IsChipCanDropThrough())
        {
            target = lastMoveSlot;
            for (int i = 0; i < obstacleCount; i++)
            {
                _chip.DropPath.RemoveAt(_chip.DropPath.Count - 1);
            }
        }
        return target;
    }
    /// <summary>
    /// Breaks only the outermost layer of the cell and returns 1 only when a simple chip is
    /// destroyed, and 0 otherwise.
    /// </summary>
    public int Break(bool forceBreakSpecialChip = false, bool breakBySpecialChip = false)
    {
        // Variable to track of point to be added for each match.
        int score = 0;
        bool canExit = true;
        // Blank the slot.
        if (this.chip != null && this.chip.Block != null)
        {
            // A block attached to the chip itself absorbs the hit. Once its Break result is zero
            // or less it is detached, and the chip stays.
            if (this.chip.Block.Break() <= 0)
            {
                this.chip.Block = null;
            }
            
            canExit = false;
        }
        if (!canExit)
        {
            return score;
        }

        if (this.block != null)
        {
            // A slot block breaks the chip under it only if it can hold simple chips. The block
            // then takes the hit either way.
            if (this.block.CanContainChip(MasterChief.ChipCategory.SimpleChip))
            {
                score = BreakChip(forceBreakSpecialChip, breakBySpecialChip);
            }
            this.block.Break();
            
            canExit = false;
        }
        if (!canExit)
        {
            return score;
        }
        // With no block in the way, the chip takes the hit.
        score = BreakChip(forceBreakSpecialChip, breakBySpecialChip);
        return score;
    }

    private int BreakChip(bool forceBreakSpecialChip = false, bool breakBySpecialChip = false)
    {
        int score = 0;
        // An empty cell scores 0.
        if (chip == null)
        {
            return score;
        }
        switch (this.chip.GetChipCategory())
        {
            case MasterChief.ChipCategory.SimpleChip:
                // The item type is reported with a count of 1 before the chip is destroyed.
                GameController.Instance.TargetController.UpdateTarget((int)MasterChief.TargetType.Chip, this.chip.Info.itemType, 1);
                this.chip.Destroy(true, false);
                score = 1;
                break;
            case MasterChief.ChipCategory.SpeicialChip:
                // Special and rainbow chips survive ordinary breaks and are destroyed only when
                // forceBreakSpecialChip is set. They never add score.
                if (forceBreakSpecialChip)
                {
                    this.chip.Destroy(false, false);
                }
                break;
            case MasterChief.ChipCategory.SpecialRainbowChip:
                if (forceBreakSpecialChip)
                {
                    this.chip.Destroy(false, false);
                }
                break;
            case MasterChief.ChipCategory.Enemy:
                // Enemies are always destroyed, and breakBySpecialChip is passed through to their
                // Destroy call. They score 0.
                this.chip.Destroy(true, breakBySpecialChip);
                break;
        }

        return score;
    }

    /// <summary>
    /// Clears the chip and the slot block in one pass, ignoring the layering that Break applies. A
    /// block attached to the chip and any obstacle are left alone. Targets are reported only when
    /// CountOnTarget is set.
    /// </summary>
    public void BreakEverything(bool isBreakSpecialChip = true, bool CountOnTarget = false)
    {
        if (this.chip != null)
        {
            switch (this.chip.GetChipCategory())
            {
                case MasterChief.ChipCategory.Enemy:
                    if (CountOnTarget)
                    {
                        GameController.Instance.TargetController.UpdateTarget((int)MasterChief.TargetType.Enemy, this.chip.Info.itemType, 1);
                    }
                    this.chip.Destroy(true, true);
                    break;
                case MasterChief.ChipCategory.SimpleChip:
                    if (CountOnTarget)
                    {
                        GameController.Instance.TargetController.UpdateTarget((int)MasterChief.TargetType.Chip, this.chip.Info.itemType, 1);
                    }
                    this.chip.Destroy(true, false);
                    break;
                case MasterChief.ChipCategory.SpeicialChip:
                case MasterChief.ChipCategory.SpecialRainbowChip:
                    // Special and rainbow chips are kept when isBreakSpecialChip is false. They
                    // are never reported as targets here.
                    if (isBreakSpecialChip)
                    {
                        this.chip.Destroy(true, false);
                    }
                    break;
            }
        }
        if (this.block != null)
        {
            if (CountOnTarget)
            {
                // A Locked block is reported under the Cream block type rather than under its own
                // type.
                if (block.Info.itemType == (byte)MasterChief.BlockType.Locked)
                {
                    GameController.Instance.TargetController.UpdateTarget((int)MasterChief.TargetType.Block, (byte)MasterChief.BlockType.Cream, 1);
                }
                else
                {
                    GameController.Instance.TargetController.UpdateTarget((int)MasterChief.TargetType.Block, this.block.Info.itemType, 1);
                }
            }
            this.block.Destroy(true, false);
        }
    }

    /// <summary>
    /// Swap this tile's item with another
    /// </summary>
    public void Swap(Slot other)
    {
        if (this.chip != null)
        {
            // When Chip.Swap returns false, this slot re-links its chip to other by setting the
            // chip's Slot and its transform parent.
            if (!this.chip.Swap(other.chip))
            {
                this.chip.Slot = other;
#pragma warning disable CS0618 // Type or member is obsolete
                this.chip.transform.parent = other.transform;
#pragma warning restore CS0618 // Type or member is obsolete
            }
        }
            
        // The slot references are exchanged whatever the chip swap returned, including when either
        // side is empty.
        Chip chipCache = this.chip;
        this.chip = other.chip;
        other.chip = chipCache;

        // If either block is sticky, both block references are exchanged, so a non-sticky block on
        // the other side moves as well.
        if ((this.block != null && this.block.IsStickToChip()) || (other.block != null && other.block.IsStickToChip()))
		{
            if (this.block != null && other.block != null)
            {
                this.block.Swap(other.block);
            }
            else if (this.block != null)
            {
                this.block.Slot = other;
            }
            else if (other.block != null)
            {
                other.block.Slot = this;
            }
            Block blockCache = this.block;
            this.block = other.block;
            other.block = blockCache;
        }
    }

    /// <summary>
    /// Checks if this tile contains a chip that can move.
    /// </summary>
    /// <returns> Whether this tile holds a movable chip. </returns>
    public bool IsContainMovableChip()
    {
        // True only for a chip that is present and movable.
        if (this.chip == null || !this.chip.IsMovable())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True only for a chip that is present and matchable.
    /// </summary>
    public bool IsContainMatchableChip()
    {
        if (this.chip == null || !this.chip.IsMatchable())
        {
            return false;
        }
        return true;
    }
    #region Slot Neighbors
    /// <summary>
    /// Finds neighbor to the west.
    /// </summary>
    public Slot LeftNeighbor()
    {
        // GetSlot takes the column first and the row second. Callers null-check the result, since
        // an edge cell may have no slot on that side.
        return GameController.Instance.GetSlot(this.col - 1, this.row);
    }

    /// <summary>
    /// Finds neighbor to the east.
    /// </summary>
    public Slot RightNeighbor()
    {
        return GameController.Instance.GetSlot(this.col + 1, this.row);
    }

    /// <summary>
    /// Finds neighbor to the north.
    /// </summary>
    public Slot TopNeighbor()
    {
        // Rows increase upward, so the neighbor above is at row + 1.
        return GameController.Instance.GetSlot(this.col, this.row + 1);
    }

    /// <summary>
    /// Finds neighbor to the north-west.
    /// </summary>
    public Slot TopLeftNeighbor()
    {
        return GameController.Instance.GetSlot(this.col - 1, this.row + 1);
    }

    /// <summary>
    /// Finds neighbor to the north-east.
    /// </summary>
    public Slot TopRightNeighbor()
    {
        return GameController.Instance.GetSlot(this.col + 1, this.row + 1);
    }

    /// <summary>
    /// Finds neighbor to the south.
    /// </summary>
    public Slot BottomNeighbor()
    {
        // Falling moves toward lower row numbers.
        return GameController.Instance.GetSlot(this.col, this.row - 1);
    }

    /// <summary>
    /// Finds neighbor to the south-west.
    /// </summary>
    public Slot BottomLeftNeighbor()
    {
        return GameController.Instance.GetSlot(this.col - 1, this.row - 1);
    }

    /// <summary>
    /// Finds neighbor to the south-east.
    /// </summary>
    public Slot BottomRightNeighbor()
	{
		return GameController.Instance.GetSlot(this.col + 1, this.row - 1);
	}
    #endregion

    /// <summary>
    /// A cell is passable for a falling chip when it has no chip, any obstacle is pass-through, and
    /// any block can hold a simple chip.
    /// </summary>
    private bool CanGoThrough()
    {
        if (this.chip != null || (this.obstacle != null && !this.obstacle.IsChipCanDropThrough()))
        {
            return false;
        }
        if (this.block != null && !this.block.CanContainChip(MasterChief.ChipCategory.SimpleChip))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The same as CanGoThrough except that obstacles are not checked.
    /// </summary>
    public bool CanGenerateItem()
    {
        if (this.block != null && !this.block.CanContainChip(MasterChief.ChipCategory.SimpleChip))
        {
            return false;
        }
        if (this.chip != null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks if another tile is along the same axis as this (i.e. column and row)
    /// </summary>
    /// <param name="other"> Tile to be compared. </param>
    /// <returns> Whether it is in the same row or column as this tile. </returns>
    public bool IsInSameRowOrSameColumn(Slot other)
    {
        // Also true when other is this slot itself.
        return this.row == other.row || this.col == other.col;
    }

    /// <summary>
    /// Uses the same type-family rule as FindMoreMatches, for example 2 and 14. Returns false when
    /// either cell is empty.
    /// </summary>
    public bool IsContainSameChipType(Slot other)
    {
        if (other.chip == null)
        {
            return false;
        }
        if (this.chip == null)
        {
            return false;
        }
        if (this.chip.Info.itemType == other.chip.Info.itemType || this.chip.Info.itemType == other.chip.Info.itemType + 6 || this.chip.Info.itemType == other.chip.Info.itemType + 12 || this.chip.Info.itemType == other.chip.Info.itemType + 18
            || this.chip.Info.itemType - 6 == other.chip.Info.itemType || this.chip.Info.itemType - 12 == other.chip.Info.itemType || this.chip.Info.itemType - 18 == other.chip.Info.itemType
            || this.chip.Info.itemType + 6 == other.chip.Info.itemType || this.chip.Info.itemType + 12 == other.chip.Info.itemType || this.chip.Info.itemType + 18 == other.chip.Info.itemType)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Checks if another tile is adjacent to this in the same orthogonal plane. 
    /// </summary>
    /// <param name="other"> Tile to be compared. </param>
    /// <returns> Whether it is adjacent to this tile ignoring diagonal planes. </returns>
    public bool IsNeighborhood(Slot other)
    {
        // True only for cells one step away orthogonally. A diagonal cell or the same cell gives
        // false; for example, from (3,3), (4,3) is true and (4,4) is false.
        return (other.row == row && Math.Abs(other.col - col) == 1) ||
               (other.col == col && Math.Abs(other.row - row) == 1);
    }

    /// <summary>
    /// Collects orthogonal neighbors that have no chip and a block that cannot hold simple chips.
    /// </summary>
    public Slot GetRandomNearbyAvaiableBlock()
    {
        List<Slot> slots = new List<Slot>(4);
        Slot tempSlot = this.TopNeighbor();
        if (tempSlot != null && tempSlot.chip == null && tempSlot.block != null && !tempSlot.block.CanContainChip(MasterChief.ChipCategory.SimpleChip))
        {
            slots.Add(tempSlot);
        }
        tempSlot = this.BottomNeighbor();
        if (tempSlot != null && tempSlot.chip == null && tempSlot.block != null && !tempSlot.block.CanContainChip(MasterChief.ChipCategory.SimpleChip))
        {
            slots.Add(tempSlot);
        }
        tempSlot = this.LeftNeighbor();
        if (tempSlot != null && tempSlot.chip == null && tempSlot.block != null && !tempSlot.block.CanContainChip(MasterChief.ChipCategory.SimpleChip))
        {
            slots.Add(tempSlot);
        }
        tempSlot = this.RightNeighbor();
        if (tempSlot != null && tempSlot.chip == null && tempSlot.block != null && !tempSlot.block.CanContainChip(MasterChief.ChipCategory.SimpleChip))
        {
            slots.Add(tempSlot);
        }
        if (slots.Count == 0)
        {
            return null;
        }
        // Integer Random.Range excludes its upper bound, so the index covers every candidate
        // equally.
        int index = UnityEngine.Random.Range(0, slots.Count);
        return slots[index];
    }

    /// <summary>
    /// A neighbor qualifies if it is completely empty, or holds a non-enemy chip with no block of
    /// its own, or holds a chip whose block allows swapping. Returns null when none qualify.
    /// </summary>
    public Slot GetRandomNearbyAvaiableSlot(MasterChief.ChipCategory chipCat)
    {
        List<Slot> slots = new List<Slot>(4);
        Slot tempSlot = this.TopNeighbor();
        if (IsSlotEmpty(tempSlot) || IsSlotContainSimpleChip(tempSlot) || IsSlotContainChipBlockCanSwap(tempSlot))
        {
            slots.Add(tempSlot);
        }
        tempSlot = this.BottomNeighbor();
        if (IsSlotEmpty(tempSlot) || IsSlotContainSimpleChip(tempSlot) || IsSlotContainChipBlockCanSwap(tempSlot))
        {
            slots.Add(tempSlot);
        }
        tempSlot = this.LeftNeighbor();
        if (IsSlotEmpty(tempSlot) || IsSlotContainSimpleChip(tempSlot) || IsSlotContainChipBlockCanSwap(tempSlot))
        {
            slots.Add(tempSlot);
        }
        tempSlot = this.RightNeighbor();
        if (IsSlotEmpty(tempSlot) || IsSlotContainSimpleChip(tempSlot) || IsSlotContainChipBlockCanSwap(tempSlot))
        {
            slots.Add(tempSlot);
        }
        if (slots.Count == 0)
        {
            return null;
        }
        
        int index = UnityEngine.Random.Range(0, slots.Count);
        return slots[index];
    }

    public void Init()
    {
        // Checkerboard pattern: (0,0) and (1,1) get evenBG, while (1,0) gets oddBG.
        if((col + row) %2 == 0)
        {
            _renderer.sprite = evenBG;
        }
        else
        {
            _renderer.sprite = oddBG;
        }
    }

    /// <summary>
    /// The left border shows when there is no left slot, or when the left slot holds a pass-through
    /// obstacle, which is drawn as if outside the board.
    /// </summary>
    private void SetLeftBorder()
    {
        if (LeftNeighbor() == null || (LeftNeighbor() != null && LeftNeighbor().obstacle != null && LeftNeighbor().obstacle.IsChipCanDropThrough()))
        {
            borders[(int)MasterChief.SlotBorderDirection.Left].gameObject.SetActive(true);
            // Chooses a sprite index from 0 to 8 from whether the top-left, bottom-left, top and
            // bottom neighbors are normal according to IsSlotNormal.
            if (IsSlotNormal(TopLeftNeighbor()))
            {
                if (IsSlotNormal(BottomLeftNeighbor()))
                {
                    borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[0];
                }
                else
                {
                    // This branch tests only whether a bottom slot exists.
                    if (BottomNeighbor() != null)
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[1];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[2];
                    }
                }
            }
            else
            {
                if (IsSlotNormal(TopNeighbor()))
                {
                    if (IsSlotNormal(BottomLeftNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[3];
                    }
                    else if(IsSlotNormal(BottomNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[4];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[5];
                    }
                }
                else
                {
                    if (IsSlotNormal(BottomLeftNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[6];
                    }
                    else if (IsSlotNormal(BottomNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[7];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[8];
                    }
                }
            }
            // Applied after the main choice: if the top or bottom neighbor is not normal, index 3
            // is used when bottom-left is normal, or else index 4 when top-left is not normal. For
            // example, a left-edge cell with normal top and bottom keeps its earlier choice.
            if (!IsSlotNormal(TopNeighbor()) || !IsSlotNormal(BottomNeighbor()))
            {
                if (IsSlotNormal(BottomLeftNeighbor()))
                {
                    borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[3];
                }
                else if (!IsSlotNormal(TopLeftNeighbor()))
                {
                    borders[(int)MasterChief.SlotBorderDirection.Left].sprite = borderSpriteList[4];
                }
            }
            
        }
    }

    private void SetRightBorder()
    {
        // Mirrors SetLeftBorder, using the right-hand diagonals and the same final override.
        if (RightNeighbor() == null || (RightNeighbor() != null && RightNeighbor().obstacle != null && RightNeighbor().obstacle.IsChipCanDropThrough()))
        {
            borders[(int)MasterChief.SlotBorderDirection.Right].gameObject.SetActive(true);
            if (IsSlotNormal(TopRightNeighbor()))
            {
                if (IsSlotNormal(BottomRightNeighbor()))
                {
                    borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[0];
                }
                else
                {
                    if (IsSlotNormal(BottomNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[1];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[2];
                    }
                }
            }
            else
            {
                if (IsSlotNormal(TopNeighbor()))
                {
                    if (IsSlotNormal(BottomRightNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[3];
                    }
                    else if (IsSlotNormal(BottomNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[4];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[5];
                    }
                }
                else
                {
                    if (IsSlotNormal(BottomRightNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[6];
                    }
                    else if (IsSlotNormal(BottomNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[7];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[8];
                    }
                }
            }
            if (!IsSlotNormal(TopNeighbor()) || !IsSlotNormal(BottomNeighbor()))
            {
                if (IsSlotNormal(BottomRightNeighbor()))
                {
                    borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[3];
                }
                else if (!IsSlotNormal(TopRightNeighbor()))
                {
                    borders[(int)MasterChief.SlotBorderDirection.Right].sprite = borderSpriteList[4];
                }
            }
        }
    }

    private void SetTopBorder()
    {
        // A top edge chooses its sprite from the top-right, top-left, right and left neighbors.
        // Unlike the side borders, it has no final override.
        if (TopNeighbor() == null || (TopNeighbor() != null && TopNeighbor().obstacle != null && TopNeighbor().obstacle.IsChipCanDropThrough()))
        {
            borders[(int)MasterChief.SlotBorderDirection.Top].gameObject.SetActive(true);
            if (IsSlotNormal(TopRightNeighbor()))
            {
                if (IsSlotNormal(TopLeftNeighbor()))
                {
                    borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[0];
                }
                else
                {
                    if (IsSlotNormal(LeftNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[1];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[2];
                    }
                }
            }
            else
            {
                if (IsSlotNormal(RightNeighbor()))
                {
                    if (IsSlotNormal(TopLeftNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[3];
                    }
                    else if (IsSlotNormal(LeftNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[4];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[5];
                    }
                }
                else
                {
                    if (IsSlotNormal(TopLeftNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[6];
                    }
                    else if (IsSlotNormal(LeftNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[7];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Top].sprite = borderSpriteList[8];
                    }
                }
            }
        }
    }

    private void SetBottomBorder()
    {
        // A bottom edge chooses from the bottom-left, bottom-right, left and right neighbors, with
        // no override.
        if (BottomNeighbor() == null || (BottomNeighbor() != null && BottomNeighbor().obstacle != null && BottomNeighbor().obstacle.IsChipCanDropThrough()))
        {
            borders[(int)MasterChief.SlotBorderDirection.Bottom].gameObject.SetActive(true);
            if (IsSlotNormal(BottomLeftNeighbor()))
            {
                if (IsSlotNormal(BottomRightNeighbor()))
                {
                    borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[0];
                }
                else
                {
                    if (IsSlotNormal(RightNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[1];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[2];
                    }
                }
            }
            else
            {
                if (IsSlotNormal(LeftNeighbor()))
                {
                    if (IsSlotNormal(BottomRightNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[3];
                    }
                    else if (IsSlotNormal(RightNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[4];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[5];
                    }
                }
                else
                {
                    if (IsSlotNormal(BottomRightNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[6];
                    }
                    else if (IsSlotNormal(RightNeighbor()))
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[7];
                    }
                    else
                    {
                        borders[(int)MasterChief.SlotBorderDirection.Bottom].sprite = borderSpriteList[8];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Borders are only ever switched on here, and the borders list must be ordered to match the
    /// SlotBorderDirection values used as indexes.
    /// </summary>
    public void SetBorder()
    {
        SetLeftBorder();
        SetRightBorder();
        SetTopBorder();
        SetBottomBorder();
    }
    public void Highlight(bool isHighlight)
    {
        highlight.SetActive(isHighlight);
    }

    public void ActiveCoating(bool isActive)
    {
        if (isActive == false)
        {
            // Deactivating lifts the slot to the UI layer at order 1 and its chip to order 3, so
            // the chip draws above the slot.
            SetLayer("UI", 1);
            if (chip != null)
            {
                chip.SetLayer("UI", 3);
            }
        }
        else
        {
            if (chip != null)
            {
                // Activating only blurs the chip. Layers are not restored here.
                chip.ShowBlur();
            }
        }
    }

    public void SetLayerWhenUseBooster(bool isUse)
    {
        if (isUse)
        {
            // Booster mode raises the cell onto the UI layer. The sorting orders are slot 1, then
            // block, obstacle and special slot at 2, then the chip at 3, then the chip's own block
            // at 4.
            SetLayer("UI", 1);
            if (chip != null)
            {
                chip.SetLayer("UI", 3);
            }
            if (block != null)
            {
                block.SetLayer("UI", 2);
            }
            if (obstacle != null)
            {
                obstacle.SetLayer("UI", 2);
            }
            if (chip != null && chip.Block != null)
            {
                chip.Block.SetLayer("UI", 4);
            }
            if (specialSlot != null)
            {
                specialSlot.SetLayer("UI", 2);
            }
        }
        else
        {
            // Restores the Chip layer. There the slot is at -3, the block and special slot at -2,
            // the chip and obstacle both at 1, and the chip's own block at 2.
            SetLayer("Chip", -3);
            if (chip != null)
            {
                chip.SetLayer("Chip", 1);
            }
            if (block != null)
            {
                block.SetLayer("Chip", -2);
            }
            if (obstacle != null)
            {
                obstacle.SetLayer("Chip", 1);
            }
            if (chip != null && chip.Block != null)
            {
                chip.Block.SetLayer("Chip", 2);
            }
            if (specialSlot != null)
            {
                specialSlot.SetLayer("Chip", -2);
            }
        }
    }

    /// <summary>
    /// Scans down from curTarget for the first cell with no obstacle, no chip, and a block that is
    /// absent or allows dropping. For example, if the cell below holds a pass-through obstacle and
    /// every cell below that holds a chip, the scan ends on the last chip, CanGoThrough fails, and
    /// straight-down movement is refused.
    /// </summary>
    private bool IsCheckPermisionMoveBottom(Slot curTarget)
    {
        Slot target = curTarget;
        Slot lastTarget = target.BottomNeighbor();
        while (lastTarget != null)
        {
            target = lastTarget;
            if (target != null && target.obstacle == null && target.chip == null && (target.block == null || (target.block != null && target.block.CanChipDrop())))
            {
                break;
            }
            lastTarget = target.BottomNeighbor();
        }
        // Reaching the column's end on a pass-through obstacle also refuses the move.
        if (target != null && target.obstacle != null && target.obstacle.IsChipCanDropThrough())
        {
            return false;
        }
        if (target != null && target.CanGoThrough() == false)
        {
            return false;
        }
        return true;
    }

    private bool IsCheckDropLeftOrRight(Slot curSlot, Slot slotCondition)
    {
        // && binds tighter than ||. The result is true when the side cell exists and is blocked,
        // or when the cell above curSlot exists, has no chip and is impassable while the side cell
        // exists and has no chip.
        if (slotCondition != null && slotCondition.CanGoThrough() == false 
            ||
            curSlot.TopNeighbor() != null && curSlot.TopNeighbor().chip == null && curSlot.TopNeighbor().CanGoThrough() == false && slotCondition != null && slotCondition.chip == null)
        {
            return true;
        }
        return false;
    }

    private bool IsSlotEmpty(Slot slot)
    {
        // Empty means no block, no obstacle and no chip. A null slot is not empty.
        if (slot != null && slot.block == null && slot.obstacle == null && slot.chip == null)
        {
            return true;
        }
        return false;
    }

    private bool IsSlotContainSimpleChip(Slot slot)
    {
        // Accepts any chip that has no block of its own and is not an Enemy, including special
        // chips.
        if (slot != null && slot.chip != null && slot.chip.Block == null && slot.chip.GetChipCategory() != MasterChief.ChipCategory.Enemy)
        {
            return true;
        }
        return false;
    }

    private bool IsSlotContainChipBlockCanSwap(Slot slot)
    {
        if (slot != null && slot.chip != null && slot.chip.Block != null && slot.chip.Block.CanChipSwap())
        {
            return true;
        }
        return false;
    }

    private bool IsSlotNormal(Slot slot)
    {
        if (slot != null)
        {
            // A slot counts as normal when it exists and has no obstacle or a solid one. Cells
            // with pass-through obstacles are treated like missing cells when borders are drawn.
            if (slot.obstacle == null || (slot.obstacle != null && slot.obstacle.IsChipCanDropThrough() == false))
            {
                return true;
            }
        }
        return false;
    }

    public void SetLayer(string name, int sortingOrder)
    {
        // The layer name must match a sorting layer defined in the Unity project.
        render.sortingLayerName = name;
        render.sortingOrder = sortingOrder;
    }
}
